/*
 * Builds a PowerPoint play card from a cloud play card by assigning each of the cloud card's
 * values to this card after the base constructor runs. The positioning override has an empty body,
 * so players keep the positions the cloud card already had.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using MileNor.PowerPoint.Models;
using System.Windows;

namespace MileNor.PowerPoint.LANTATRA
{
    public class PowerPointPlayCardCloud : PowerPointPlayCard
    {

        /// <summary>
        /// The base constructor receives the application and options before any cloud values are
        /// assigned, so every value here comes from the cloud card.
        /// </summary>
        public PowerPointPlayCardCloud(_Application application, ImportOptions options, PlayCardCloud cloudPlayCard) : base(application, options)
        {
            Info = cloudPlayCard.Info;
            Players = cloudPlayCard.Players;
            HasError = cloudPlayCard.HasError;
            ErrorMsg = cloudPlayCard.ErrorMsg;
            Error = cloudPlayCard.Error;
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
        /// <summary>
        /// Empty body: no snap, route or size adjustment runs for cloud cards.
        /// </summary>
        protected override void PositionAndScalePlayers(double pointsPerFoot, Point offset, double compareRange)
        {

        }
    }
}
