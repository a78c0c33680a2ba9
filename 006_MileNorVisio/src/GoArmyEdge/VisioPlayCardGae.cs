/*
 * Builds a play card from a Play and a field type. The static constructor installs a vertical flip
 * as the shared PlayCard transform, and the constructor parses the play into this card. Players
 * are then positioned by a custom sequence that skips the base logic.
 */
using Microsoft.Office.Interop.Visio;
using System.Windows;
using MileNor.Core.Models;
using MileNor.Visio.Models;
using System.Windows.Media;
using MileNor.Core.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoArmyEdge;

namespace MileNor.Visio.GoArmyEdge
{
    public class VisioPlayCardGae : VisioPlayCard
    {
        const double fieldOffsetX = 80;
        readonly Play play;
        readonly StandardFieldTypes fieldType;

        static VisioPlayCardGae()
        {
            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(new ScaleTransform(1, -1));
            PlayCard.transform = transformGroup;
        }
        internal VisioPlayCardGae(IVApplication application, Play play, StandardFieldTypes fieldType, ImportOptions options) : base(application, options)
        {
            this.play = play;
            this.fieldType = fieldType;
            // Initialize passes the play and fieldType fields to Parse, so they must be assigned
            // before it runs.
            Initialize();
            this.PositionAndScalePlayers(1.0 / 3.0, new Point{ X = fieldOffsetX, Y = 0 }, 0.1);
        }

        private void  Initialize()
        {
            PlayCardGae.Parse(this, play, fieldType, this.ImportOptions);
        }

        /// <summary>
        /// The compare argument is not used by this override.
        /// </summary>
        protected override void PositionAndScalePlayers(double pointsPerFoot, Point offset, double compare)
        {
            //do not call base - do the following
            this.IdentifyPlayerPositions();
            this.IntitializeFieldLocations(pointsPerFoot, offset);
            this.InitializeSize();
        }

    }
}
