/*
 * Builds a PowerPoint play card from a Go Army Edge play: the constructor parses the play into
 * this card, then places the players through the card's own positioning override.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Core.Models;
using MileNor.PowerPoint.Models;
using System.Windows;
using System.Windows.Media;

namespace MileNor.PowerPoint.GoArmyEdge
{
    public class PowerPointPlayCardGae : PowerPointPlayCard
    {
        private const double fieldOffsetX = 80;

        private readonly Play play;
        private readonly StandardFieldTypes fieldType;

        /// <summary>
        /// Runs once, before this type is first used, and assigns the shared static
        /// PlayCard.transform a vertical flip that scales y by -1.
        /// </summary>
        static PowerPointPlayCardGae()
        {
            TransformGroup tg = new TransformGroup();
            tg.Children.Add(new ScaleTransform(1, -1));
            PlayCard.transform = tg;
        }

        internal PowerPointPlayCardGae(_Application application, Play play, StandardFieldTypes fieldType, ImportOptions options) : base(application, options)
        {
            this.play = play;
            this.fieldType = fieldType;

            Initialize();
            // Uses one third of a point per foot and shifts x by 80 plus three times
            // CenterOfField; a CenterOfField of 50 gives an x offset of 230.
            PositionAndScalePlayers(1d / 3d, new Point(fieldOffsetX + (CenterOfField * 3), 0), 0.1);
        }

        private void Initialize()
        {
            PlayCardGae.Parse(this, play, fieldType, ImportOptions);
        }

        /// <summary>
        /// The compare argument is not read here.
        /// </summary>
        protected override void PositionAndScalePlayers(double pointsPerFoot, Point offset, double compare)
        {
            IdentifyPlayerPositions();
            IntitializeFieldLocations(pointsPerFoot, offset);
            InitializeSize();
        }
    }
}
