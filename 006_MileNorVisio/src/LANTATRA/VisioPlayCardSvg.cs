/*
 * Loads a play card from an SVG stream for Visio. The constructor keeps the stream, filename and
 * three string dictionaries, has PlayCardSvg.Parse fill this card from them, and then positions
 * and scales the players at 6 points per foot with no offset and a compare range of 1.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using MileNor.Visio.Models;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace MileNor.Visio.LANTATRA
{
    public class VisioPlayCardSvg : VisioPlayCard
    {
        protected readonly Stream stream;
        protected readonly string filename;
        protected readonly Dictionary<string, string> data;
        protected readonly Dictionary<string, string> off;
        protected readonly Dictionary<string, string> def;

        internal VisioPlayCardSvg(IVApplication application, Stream stream, string filename, ImportOptions options, Dictionary<string, string> data, Dictionary<string, string> off, Dictionary<string, string> def)
            : base(application, options)
        {
            this.stream = stream;
            this.filename = filename;
            this.data = data;
            this.off = off;
            this.def = def;

            Initialize();
            // Parsing comes first, so the scaling pass works on whatever Players holds after
            // parsing.
            PositionAndScalePlayers(6, new Point(0, 0), 1);
        }

        private void Initialize()
        {
            PlayCardSvg.Parse(this, stream, filename, ImportOptions, data, off, def);
        }

        protected override void PositionAndScalePlayers(double pointsPerFoot, Point offset, double compareRange)
        {
            // Runs the base class player steps one after another on the same Players list;
            // attached players use compareRange, while snap and render locations use pointsPerFoot
            // and offset.
            base.InitializeOffensivePlayerPositions(Players);
            base.InitializeAttachedPlayers(Players, compareRange);
            base.InitializePlayerSnapLocation(Players, pointsPerFoot, offset);
            base.AdjustPlayerSlotPositions(Players);
            base.InitializeRouteDepth(Players);
            base.InitializePlayerRenderSizeLocation(Players, pointsPerFoot, offset);
            base.AdjustPlayerSplitPositions(Players);
            base.ScalePreSnapRoutes(Players);
        }
    }
}
