using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using MileNor.PowerPoint.Models;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace MileNor.PowerPoint.LANTATRA
{
    /// <summary>
    /// Play card parsed from an SVG stream plus data, offense and defense lookup tables.
    /// </summary>
    public class PowerPointPlayCardSvg : PowerPointPlayCard
    {
        protected readonly Stream stream;
        protected readonly string filename;
        protected readonly Dictionary<string, string> data;
        protected readonly Dictionary<string, string> off;
        protected readonly Dictionary<string, string> def;

        internal PowerPointPlayCardSvg(
            _Application application,
            Stream stream,
            string filename,
            ImportOptions options,
            Dictionary<string, string> data,
            Dictionary<string, string> off,
            Dictionary<string, string> def) : base(application, options)
        {
            this.stream = stream;
            this.filename = filename;
            this.data = data;
            this.off = off;
            this.def = def;

            Initialize();
            // Six points per foot with no offset; a compare range of 1 is passed to
            // attached-player detection.
            PositionAndScalePlayers(
                6,
                new Point(0, 0),
                1);
        }

        private void Initialize()
        {
            PlayCardSvg.Parse(this, stream, filename, ImportOptions, data, off, def);
        }

        protected override void PositionAndScalePlayers(double pointsPerFoot, Point offset, double compareRange)
        {
            // Offensive positions and attached players must be known before snap locations are set
            // from them.
            InitializeOffensivePlayerPositions(Players);
            InitializeAttachedPlayers(Players, compareRange);
            InitializePlayerSnapLocation(Players, pointsPerFoot, offset);
            // force slot players to be on field
            AdjustPlayerSlotPositions(Players);
            // dont change order; the route locations need to be initialized relative to the player positions
            InitializeRouteDepth(Players);
            // Render locations depend on the route depths set just above, so this step must follow
            // them.
            InitializePlayerRenderSizeLocation(Players, pointsPerFoot, offset);
            // inside wr cant be outside of the tight end
            AdjustPlayerSplitPositions(Players);
            // scale pre snap routes to better represent which direction they are going
            ScalePreSnapRoutes(Players);
        }
    }
}
