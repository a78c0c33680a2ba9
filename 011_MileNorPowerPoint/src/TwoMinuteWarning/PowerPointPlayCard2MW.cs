/*
 * Turns two-minute-warning tracking and play data into a PowerPoint play card. The constructor
 * parses the inputs onto the card, then derives a vertical offset from the quarterback or from the
 * line of scrimmage. It then positions players at one third of a point per foot. A static
 * constructor first assigns the static transform a group holding only a unit scale.
 */
using MileNor.Core.Models;
using MileNor.Core.TwoMinuteWarning;
using MileNor.PowerPoint.Models;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Linq;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using System.Windows;
using System.Windows.Media;

namespace MileNor.PowerPoint.TwoMinuteWarning
{
    public class PowerPointPlayCard2MW : PowerPointPlayCard
    {
        private const double fieldOffsetY = 60;

        private readonly IEnumerable<PlayTrackingData> playTrackingData;
        private readonly PlayData playData;
        private readonly string fileName;

        static PowerPointPlayCard2MW()
        {
            var personalTransform = new TransformGroup();
            personalTransform.Children.Add(new ScaleTransform(1, 1));

            transform = personalTransform;
        }

        internal PowerPointPlayCard2MW(
            _Application application,
            IEnumerable<PlayTrackingData> playTrackingData,
            PlayData playData,
            string fileName,
            ImportOptions options) : base(application, options)
        {
            this.playTrackingData = playTrackingData;
            this.playData = playData;
            this.fileName = fileName;

            Initialize();

            // The offset is computed after Initialize, from whatever Players and LineOfScrimmage
            // the parse left on the card.
            double offsetY;

            // FirstOrDefault yields null when no player is a quarterback, which selects the
            // line-of-scrimmage fallback below.
            var quarterback = Players.Where(x => x.Position == PositionType.Quarterback).FirstOrDefault();

            if (quarterback!= null)
            {
                offsetY = quarterback.Bounds.Top * -3;
            }
            else
            {

                 // Example: LineOfScrimmage -20 gives (100 - 20) * -3 - 38 = -278, and
                 // LineOfScrimmage 30 gives 30 * -3 - 38 = -128.
                 offsetY = (LineOfScrimmage < 0
             ? (100 + LineOfScrimmage) * -3 // shift the top (identified by a negative number) of the map to remain around the los
             : LineOfScrimmage * -3)
             - 38;
            }
            PositionAndScalePlayers(1 / 3.0,
                new Point(0, offsetY),
                0.1);
        }

        private void Initialize()
        {
            PlayCard2MW.Parse(this, playTrackingData, playData, fileName, ImportOptions);
        }

        /// <summary>
        /// Runs three steps in a fixed order: identify positions, then place players on the field
        /// with the given scale and offset, then size them; compareRange is not used here.
        /// </summary>
        protected override void PositionAndScalePlayers(double pointsPerFoot, Point offset, double compareRange)
        {
            IdentifyPlayerPositions();
            IntitializeFieldLocations(pointsPerFoot, offset);
            InitializeSize();
        }
    }
}
