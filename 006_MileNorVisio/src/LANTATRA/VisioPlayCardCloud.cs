/*
 * Wraps a play card already loaded from the cloud as a Visio play card: the constructor passes the
 * application and import options to the base class, then copies every piece of the cloud card's
 * state onto this instance, from info and error fields to players, data and field geometry.
 */
using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using MileNor.Visio.Helpers;
using MileNor.Visio.Models;
using Microsoft.Office.Interop.Visio;
using System.Windows;

namespace MileNor.Visio.LANTATRA
{
    class VisioPlayCardCloud : VisioPlayCard
    {
        public VisioPlayCardCloud(IVApplication application, ImportOptions options, PlayCardCloud cloudPlayCard)
            : base(application, options)
        {
            Info = cloudPlayCard.Info;

            // Error state is taken over unchanged, so a card that failed to load stays marked as
            // failed here.
            HasError = cloudPlayCard.HasError;
            ErrorMsg = cloudPlayCard.ErrorMsg;
            Error = cloudPlayCard.Error;
            Players = cloudPlayCard.Players;

            Data = cloudPlayCard.Data;
            LantatraData = cloudPlayCard.LantatraData;
            LineOfScrimmage = cloudPlayCard.LineOfScrimmage;
            ScaledLineOfScrimmage = cloudPlayCard.ScaledLineOfScrimmage;
            OLineBox = cloudPlayCard.OLineBox;
            OLinePlayerWidth = cloudPlayCard.OLinePlayerWidth;
            OLineSeperation = cloudPlayCard.OLineSeperation;
            CenterOfField = cloudPlayCard.CenterOfField;
            Size = cloudPlayCard.Size;

            Hash = cloudPlayCard.Hash;
            Filename = cloudPlayCard.Filename;
        }

        protected override void PositionAndScalePlayers(double pointsPerFoot, Point offset, double compareRange)
        {
        }
    }
}
