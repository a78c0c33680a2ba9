/*
 * Defines the shapes that System.Text.Json reads a playbook file into: personnel groups,
 * formations, huddles, route trees, plays and drills, each tied to an exact JSON property name by
 * JsonPropertyName. A play links an offensive and a defensive formation to per-player path data
 * made of segments, control points and decorators, plus pre-play indices. Lists with an
 * initializer stay empty when their property is missing from the JSON, while lists without one
 * stay null, so readers must check those for null. GetFieldType turns the first ParentData entry's
 * numeric field type into a standard field type.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Linq;
using MileNor.Core.Models;

namespace MileNor.Integrations.Core.Models.GoArmyEdge
{
    /// <summary>
    /// One player entry, used by personnel groups, formations and huddles; Type and StanceName stay
    /// as raw strings.
    /// </summary>
    public class PlayerList
    {
        [JsonPropertyName("Index")]
        public int Index { get; set; }

        [JsonPropertyName("Type")]
        public string Type { get; set; }

        [JsonPropertyName("Label")]
        public string Label { get; set; }

        [JsonPropertyName("Position")]
        public Position Position { get; set; }

        [JsonPropertyName("StanceName")]
        public string StanceName { get; set; }
    }

    public class PersonnelGroup
    {
        [JsonPropertyName("Guid")]
        public string Guid { get; set; }

        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonPropertyName("UnitType")]
        public string UnitType { get; set; }

        /// <summary>
        /// Has no initializer, so it is null when the JSON omits PlayerList, unlike the list in
        /// Formation.
        /// </summary>
        [JsonPropertyName("PlayerList")]
        public List<PlayerList> PlayerList { get; set; }
    }

    /// <summary>
    /// A two-dimensional point; the lowercase x and y names must match the JSON exactly because the
    /// default reader compares names case-sensitively.
    /// </summary>
    public class Position
    {
        [JsonPropertyName("x")]
        public double X { get; set; }

        [JsonPropertyName("y")]
        public double Y { get; set; }
    }

    public class Formation
    {
        [JsonPropertyName("Guid")]
        public string Guid { get; set; }

        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonPropertyName("UnitType")]
        public string UnitType { get; set; }

        [JsonPropertyName("PersonnelGroupName")]
        public string PersonnelGroupName { get; set; }

        [JsonPropertyName("PossessionIndex")]
        public int PossessionIndex { get; set; }

        /// <summary>
        /// Stays an empty list when the JSON omits PlayerList; an explicit null in the JSON still
        /// sets it to null.
        /// </summary>
        [JsonPropertyName("PlayerList")]
        public List<PlayerList> PlayerList { get; set; } = new List<PlayerList>();
    }

    public class FocusPoint
    {
        [JsonPropertyName("x")]
        public double X { get; set; }

        [JsonPropertyName("y")]
        public double Y { get; set; }
    }

    /// <summary>
    /// Has the same fields as Formation plus focus-point data, but its PlayerList has no
    /// initializer and is null when missing.
    /// </summary>
    public class Huddle
    {
        [JsonPropertyName("Guid")]
        public string Guid { get; set; }

        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonPropertyName("UnitType")]
        public string UnitType { get; set; }

        [JsonPropertyName("PersonnelGroupName")]
        public string PersonnelGroupName { get; set; }

        [JsonPropertyName("PossessionIndex")]
        public int PossessionIndex { get; set; }

        [JsonPropertyName("PlayerList")]
        public List<PlayerList> PlayerList { get; set; }

        /// <summary>
        /// Read independently of FocusPoint, which is null whenever the JSON omits it, whatever
        /// this flag says.
        /// </summary>
        [JsonPropertyName("IsFocusPoint")]
        public bool IsFocusPoint { get; set; }

        [JsonPropertyName("FocusPoint")]
        public FocusPoint FocusPoint { get; set; }

        [JsonPropertyName("FocusLineDistance")]
        public double FocusLineDistance { get; set; }
    }

    /// <summary>
    /// The root object of a playbook file.
    /// </summary>
    public class PlayBook
    {
        [JsonPropertyName("PersonnelGroups")]
        public List<PersonnelGroup> PersonnelGroups { get; set; } = new List<PersonnelGroup>();

        [JsonPropertyName("Formations")]
        public List<Formation> Formations { get; set; } = new List<Formation>();

        [JsonPropertyName("Huddles")]
        public List<Huddle> Huddles { get; set; } = new List<Huddle>();

        [JsonPropertyName("RouteTrees")]
        public List<RouteTree> RouteTrees { get; set; } = new List<RouteTree>();

        [JsonPropertyName("Plays")]
        public List<Play> Plays { get; set; } = new List<Play>();

        /// <summary>
        /// Unlike the other lists here, Drills has no initializer, so it is null when the file has
        /// no Drills property.
        /// </summary>
        [JsonPropertyName("Drills")]        
        public List<Drill> Drills { get; set; }

        /// <summary>
        /// Falls back to HighSchool when playbook, ParentData or its first entry is null, or when
        /// ParentData is empty. Otherwise the first entry's FieldType decides: 0 gives HighSchool,
        /// 1 gives College and 2 gives NFL, while any other number such as 3 or -1 keeps the
        /// HighSchool fallback. Entries after the first are never read.
        /// </summary>
        public static StandardFieldTypes GetFieldType(PlayBook playbook)
        {
            StandardFieldTypes fieldType = StandardFieldTypes.HighSchool;//HS default
            if (playbook != null && playbook.ParentData != null && playbook.ParentData.Count > 0)
            {
                // FirstOrDefault can still return null when the JSON list holds a null element,
                // which is why the check below is needed.
                var item = playbook.ParentData.FirstOrDefault();
                if (item != null)
                {
                    switch (item.FieldType)
                    {
                        case 0: fieldType = StandardFieldTypes.HighSchool; break;
                        case 1: fieldType = StandardFieldTypes.College; break;
                        case 2: fieldType = StandardFieldTypes.NFL; break;
                    }
                }
            }
            return fieldType;
        }

        /// <summary>
        /// Only its first entry is read, by GetFieldType.
        /// </summary>
        [JsonPropertyName("ParentData")]
        public List<ParentData> ParentData { get; set; }
    }

    public class StartingOffset
    {
        [JsonPropertyName("x")]
        public double X { get; set; }

        [JsonPropertyName("y")]
        public double Y { get; set; }

        [JsonPropertyName("z")]
        public double Z { get; set; }
    }

    public class ControlPoint
    {
        [JsonPropertyName("x")]
        public double X { get; set; }

        [JsonPropertyName("y")]
        public double Y { get; set; }

        [JsonPropertyName("z")]
        public double Z { get; set; }
    }

    public class Rotation
    {
        [JsonPropertyName("x")]
        public double X { get; set; }

        [JsonPropertyName("y")]
        public double Y { get; set; }

        [JsonPropertyName("z")]
        public double Z { get; set; }

        [JsonPropertyName("w")]
        public double W { get; set; }
    }

    public class FirstSteps
    {
        [JsonPropertyName("Type")]
        public string Type { get; set; }

        [JsonPropertyName("Direction")]
        public int Direction { get; set; }
    }

    public class RootMotion
    {
        [JsonPropertyName("Mirrored")]
        public bool Mirrored { get; set; }

        [JsonPropertyName("Rotation")]
        public Rotation Rotation { get; set; }

        /// <summary>
        /// Typed as object lists, so System.Text.Json fills X, Y and Z with JsonElement values that
        /// callers must convert themselves.
        /// </summary>
        [JsonPropertyName("X")]
        public List<object> X { get; set; }

        [JsonPropertyName("Y")]
        public List<object> Y { get; set; }

        [JsonPropertyName("Z")]
        public List<object> Z { get; set; }

        [JsonPropertyName("FirstSteps")]
        public FirstSteps FirstSteps { get; set; }
    }

    /// <summary>
    /// The flags and SpeedFactor are nullable, so a property missing from the JSON stays null and
    /// can be told apart from false or zero. Control points, root motion, the decorator and the
    /// position list are each null when absent.
    /// </summary>
    public class SegmentList
    {
        [JsonPropertyName("IsStraightLine")]
        public bool? IsStraightLine { get; set; }

        [JsonPropertyName("IsInternalSection")]
        public bool? IsInternalSection { get; set; }

        [JsonPropertyName("IsRootMotion")]
        public bool? IsRootMotion { get; set; }

        [JsonPropertyName("SpeedFactor")]
        public double? SpeedFactor { get; set; }

        [JsonPropertyName("ControlPoints")]
        public List<ControlPoint> ControlPoints { get; set; }

        [JsonPropertyName("RootMotion")]
        public RootMotion RootMotion { get; set; }

        [JsonPropertyName("Decorator")]
        public Decorator Decorator { get; set; }

        [JsonPropertyName("PositionList")]
        public List<PositionList> PositionList { get; set; }
    }

    public class DirectionValue
    {
        [JsonPropertyName("x")]
        public double X { get; set; }

        [JsonPropertyName("y")]
        public double Y { get; set; }

        [JsonPropertyName("z")]
        public double Z { get; set; }
    }

    public class DecoratorList
    {
        [JsonPropertyName("Type")]
        public string Type { get; set; }

        [JsonPropertyName("PathStartDistance")]
        public double PathStartDistance { get; set; }

        [JsonPropertyName("DirectionPathSegmentIndex")]
        public int DirectionPathSegmentIndex { get; set; }

        /// <summary>
        /// DirectionType and DirectionTransition stay raw integers, with no enum mapping in this
        /// type.
        /// </summary>
        [JsonPropertyName("DirectionType")]
        public int DirectionType { get; set; }

        [JsonPropertyName("DirectionTransition")]
        public int DirectionTransition { get; set; }

        [JsonPropertyName("DirectionValue")]
        public DirectionValue DirectionValue { get; set; }

        [JsonPropertyName("IsUsingIK")]
        public bool IsUsingIK { get; set; }

        [JsonPropertyName("PauseTime")]
        public double PauseTime { get; set; }
    }

    public class RoutePath
    {
        [JsonPropertyName("StartingAngle")]
        public double StartingAngle { get; set; }

        [JsonPropertyName("StartingOffset")]
        public StartingOffset StartingOffset { get; set; }

        [JsonPropertyName("SegmentList")]
        public List<SegmentList> SegmentList { get; set; }

        /// <summary>
        /// Its items are untyped, so they arrive as JsonElement values.
        /// </summary>
        [JsonPropertyName("CutList")]
        public List<object> CutList { get; set; }

        [JsonPropertyName("DecoratorList")]
        public List<DecoratorList> DecoratorList { get; set; }
    }

    public class RouteList
    {
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonPropertyName("Path")]
        public RoutePath Path { get; set; }
    }

    /// <summary>
    /// A named set of routes for one player type string, where each RouteList entry pairs a name
    /// with a path.
    /// </summary>
    public class RouteTree
    {
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonPropertyName("PlayerType")]
        public string PlayerType { get; set; }

        [JsonPropertyName("RouteList")]
        public List<RouteList> RouteList { get; set; }
    }

    /// <summary>
    /// Both members start non-null, so a path without StartingOffset or SegmentList in the JSON
    /// gives an all-zero offset and no segments instead of null.
    /// </summary>
    public class PathData
    {
        [JsonPropertyName("StartingOffset")]
        public StartingOffset StartingOffset { get; set; } = new StartingOffset();

        [JsonPropertyName("SegmentList")]
        public List<SegmentList> SegmentList { get; set; } = new List<SegmentList>();
    }

    public class DefensePreplayData
    {
        [JsonPropertyName("DefenseIndex")]
        public int DefenseIndex { get; set; }

        /// <summary>
        /// Spelled exactly as the JSON property it must match.
        /// </summary>
        [JsonPropertyName("DefenseSegementEnd")]
        public int DefenseSegementEnd { get; set; }
    }

    /// <summary>
    /// The defaults of -1 and 0 apply only when the JSON omits these properties; an explicit JSON
    /// null sets them to null, which the nullable type keeps.
    /// </summary>
    public class PrePlayData
    {
        [JsonPropertyName("OffensePreplayIndex")]
        public int? OffensePreplayIndex { get; set; } = -1;

        [JsonPropertyName("OffensePreplaySegmentEnd")]
        public int? OffensePreplaySegmentEnd { get; set; } = 0;

        [JsonPropertyName("DefensePreplayData")]
        public List<DefensePreplayData> DefensePreplayData { get; set; }
    }

    /// <summary>
    /// MovementType and Speed are free strings; nothing in this type limits them to the names in
    /// MovementTypes or Speeds.
    /// </summary>
    public class Decorator
    {
        [JsonPropertyName("SegmentIndex")]
        public int SegmentIndex { get; set; }

        [JsonPropertyName("MovementType")]
        public string MovementType { get; set; }

        [JsonPropertyName("Speed")]
        public string Speed { get; set; }
    }

    public class PositionList
    {
        [JsonPropertyName("x")]
        public double X { get; set; }

        [JsonPropertyName("y")]
        public double Y { get; set; }
    }

    public class Play
    {
        [JsonPropertyName("Guid")]
        public string Guid { get; set; }

        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonPropertyName("YardLine")]
        public double YardLine { get; set; }

        [JsonPropertyName("HashPosition")]
        public double HashPosition { get; set; }

        /// <summary>
        /// The JSON names are "Oformation" and "Dformation" with a lowercase f, and the default
        /// reader matches names case-sensitively, so the attribute spelling must stay exactly as it
        /// is.
        /// </summary>
        [JsonPropertyName("Oformation")]
        public Formation OFormation { get; set; }

        [JsonPropertyName("Dformation")]
        public Formation DFormation { get; set; }

        /// <summary>
        /// OPathData and DPathData have no initializer and are null when missing from the JSON.
        /// </summary>
        [JsonPropertyName("OPathData")]
        public List<PathData> OPathData { get; set; }

        [JsonPropertyName("DPathData")]
        public List<PathData> DPathData { get; set; }

        [JsonPropertyName("PrePlayData")]
        public PrePlayData PrePlayData { get; set; }

        [JsonPropertyName("OHuddle")]
        public Huddle OHuddle { get; set; }

        [JsonPropertyName("DHuddle")]
        public Huddle DHuddle { get; set; }
    }

    /// <summary>
    /// Holds named string values as static readonly fields rather than const, so they are read at
    /// run time and not copied into calling assemblies; the struct has no instance state.
    /// </summary>
    public struct MovementTypes
    {
        public static readonly string DownPath = "DownPath";
        public static readonly string Backpedal = "Backpedal";
        public static readonly string StrafeLeft = "StrafeLeft";
        public static readonly string StrafeRight = "StrafeRight";
        public static readonly string PassBlock = "PassBlock";
        public static readonly string PassDrop = "PassDrop";
        public static readonly string DriveBlock = "DriveBlock";
    }

    /// <summary>
    /// Follows the same pattern as MovementTypes and names four speed strings.
    /// </summary>
    public struct Speeds
    {
        public static readonly string Quarter = "Quarter";
        public static readonly string Half = "Half";
        public static readonly string ThreeQuarters = "ThreeQuarters";
        public static readonly string Full = "Full";
    }

    /// <summary>
    /// Per-drill playback settings whose defaults equal the matching properties in GAESettings;
    /// these defaults apply when a drill's SettingsData omits a property.
    /// </summary>
    public class SettingsData
    {
        [JsonPropertyName("ShowPlayInfo")]
        public bool ShowPlayInfo { get; set; } = false;

        [JsonPropertyName("TapToContinueDrillCards")]
        public bool TapToContinueDrillCards { get; set; } = true;

        [JsonPropertyName("PreplayDrillCardTime")]
        public double PreplayDrillCardTime { get; set; } = 3;

        [JsonPropertyName("PostplayDrillCardTime")]
        public double PostplayDrillCardTime { get; set; } = 3;

        [JsonPropertyName("TimeBeforePlaybackStarts")]
        public double TimeBeforePlaybackStarts { get; set; } = 3;

        [JsonPropertyName("TimeAfterPlaybackEnds")]
        public double TimeAfterPlaybackEnds { get; set; } = 0;

        [JsonPropertyName("TimePerDrillArtifact")]
        public double TimePerDrillArtifact { get; set; } = 3;

        [JsonPropertyName("Autoplay")]
        public bool Autoplay { get; set; } = true;

        [JsonPropertyName("Show3DRoutes")]
        public bool Show3DRoutes { get; set; } = false;

        [JsonPropertyName("PausePlayAtEnd")]
        public bool PausePlayAtEnd { get; set; } = false;
    }

    /// <summary>
    /// Guid and GroupGuid are plain strings, and nothing in this type links them to a play or a
    /// group.
    /// </summary>
    public class DrillItem
    {
        [JsonPropertyName("Guid")]
        public string Guid { get; set; }

        [JsonPropertyName("Note")]
        public string Note { get; set; }

        [JsonPropertyName("PossessionIndex")]
        public int PossessionIndex { get; set; }

        [JsonPropertyName("GroupGuid")]
        public string GroupGuid { get; set; }
    }

    /// <summary>
    /// SettingsData and DrillItems are null when the JSON omits them.
    /// </summary>
    public class Drill
    {
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonPropertyName("SettingsData")]
        public SettingsData SettingsData { get; set; }

        [JsonPropertyName("DrillItems")]
        public List<DrillItem> DrillItems { get; set; }
    }

    /// <summary>
    /// GetFieldType reads FieldType as 0, 1 or 2; any other number is accepted here and falls back
    /// to HighSchool there.
    /// </summary>
    public class ParentData
    {
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonPropertyName("FieldType")]
        public int FieldType { get; set; }
    }

}
