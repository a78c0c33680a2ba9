/*
 * Defines the position and shape types for a player in a play diagram and the IPlayer contract
 * that combines them. Geometry uses WPF types from System.Windows, so Rect, Point and Size hold
 * double values. Each player carries two IRenderDetails, one before the snap and one at the snap.
 */
using System.Windows;

namespace MileNor.Core.Models
{
    public enum PositionType
    {
        /// <summary>
        /// NotFound is -1, so Quarterback is 0 and each member after it is one higher; Center, for
        /// example, is 4.
        /// </summary>
        NotFound = -1,
        Quarterback,
        Runningback,
        TightEnd,
        WideReciever,
        Center,
        LeftGuard,
        RightGuard,
        LeftTackle,
        RightTackle,
        /// <summary>
        /// Offense and Defense are general values placed among the specific positions. The
        /// defensive groups follow them, and then the kicking-game positions.
        /// </summary>
        Offense,
        Defense,
        DefensiveLine,
        Linebacker,
        DefensiveBack,
        PlaceKicker,
        KickOffOutSideLeft,
        KickOffOutSideRight,
        KickOffCovLeft,
        KickOffCovRight,
        KickOffRtnr,
        KickOffBlk,
        KickOffTeam,
        PuntLongSnapper,
        Punter,
        PuntProt,
        PuntLeftGaurd,
        PuntRightGaurd,
        PuntLeftTackle,
        PuntRightTackle,
        PuntLeftWing,
        PuntRightWing,
        PuntGunner,
        PuntRtnr,
        PuntRtnBlk,
        PuntRtnLos,
        PuntRtnLB,
        PuntRtnVice,
        FGLongSnapper,
        FGKicker,
        Holder,
        FGLeftGaurd,
        FGRightGaurd,
        FGLeftTackle,
        FGRightTackle,
        FGLeftWing,
        FGRightWing,
        FGLeftEnd,
        FGRightEnd,
        FGDLeftLos,
        FGDRightLos,
        FGDBlk
    }

    /// <summary>
    /// This ShapeType is separate from the PlayParser enum of the same name, so a file that imports
    /// both namespaces may need to qualify it.
    /// </summary>
    public enum ShapeType
    {
        Ellipse,
        Rectangle,
        Text
    };

    public interface IPlayer
    {
        string Jersey { get; set; }
        string Label { get; set; }
        PositionType Position { get; set; }
        /// <summary>
        /// The team flags and all geometry members are read-only. Only the jersey, label, position,
        /// shape and the two render details can be assigned.
        /// </summary>
        bool IsOffense { get;  }
        bool IsDefense { get;  }
        ShapeType Shape { get; set; }
        IRenderDetails AtSnap { get; set; }
        IRenderDetails PreSnap { get; set; }
        Rect Bounds { get;  }
        Point Center { get;  }
        Point Location { get;  }
        Size Size { get;  }
        Point StartCenter { get;  }
    }
}
