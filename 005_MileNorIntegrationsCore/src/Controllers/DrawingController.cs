using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.LANTATRA;
using System.Windows.Media;
using System.Collections.Generic;
using System.IO;
using DRAW = System.Drawing;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using PlayerShape = MileNor.Core.Models.PlayerShape;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Base for drawing plays into a host document; the interface calls forward to the abstract
    /// members, and an export batch sets the fast path.
    /// </summary>
    public abstract class DrawingController : IDrawingController
    {
        private DrawingBatch _batch;

        /// <summary>
        /// Create a drawing based on the LANTATRA Play Card.
        /// </summary>
        /// <param name="playCard">The PlayCard object with data to build the drawing.</param>
        /// <param name="settings">Settings for the Play Diagram.</param>
        /// <param name="configuration">Nullable override of all the values of the play diagram. Null will use the existing settings.</param>
        /// <param name="names">Naming options for the file.</param>
        /// <returns>File Path location of the file.</returns>
        protected abstract string CreateDrawing(PlayCardSvg playCard, PlayDiagramSettings settings, ConfigurationOverride configuration, AutoNames names);

        /// <summary>
        /// Check if there is an active document that plays can be added to.
        /// </summary>
        /// <returns>True if there is an open document.</returns>
        protected abstract bool GetHasActiveDocument();

        /// <summary>
        /// Get the name of the active document without the extension.
        /// </summary>
        /// <returns>Name of the currently open document without the extension.</returns>
        protected abstract string GetActiveDocumentName();

        /// <summary>
        /// Get a list of plays from the active document in the order they are found.
        /// </summary>
        /// <returns>List of plays in order they appear in the current open document.</returns>
        protected abstract List<ActivePlayDiagram> GetActiveDocumentPlaysInternal();

        /// <summary>
        /// Create a new Document.
        /// </summary>
        /// <returns>If the document was created successfully.</returns>
        protected abstract bool CreateActiveDocument();

        /// <summary>
        /// Add drawing to the currently open document with a LANTATRA PlayCard.
        /// </summary>
        /// <param name="filePath">File path to the SVG file.</param>
        /// <param name="playCard">The PlayCard object with data to build the drawing.</param>
        /// <param name="settings">Settings for the Play Diagram.</param>
        /// <param name="names">Options for file names and paths.</param>
        /// <returns>Was the file added successfully.</returns>
        protected abstract bool AddToActiveDocument(string filePath, PlayCardSvg playCard, PlayDiagramSettings settings, AutoNames names);

        /// <summary>
        /// Add drawing to the currently open document from an existing document.
        /// </summary>
        /// <param name="filePath">File path to the SVG file.</param>
        /// <param name="settings">Settings for the Play Diagram.</param>
        /// <param name="name">Name of the play to name the cutup.</param>
        /// <returns>Was the file added successfully.</returns>
        protected abstract bool AddFileToActiveDocument(string filePath, PlayDiagramSettings settings, string name);

        /// <summary>The shared batch of an ongoing export, or null when not exporting.</summary>
        protected DrawingBatch ActiveBatch => _batch;

        /// <summary>
        /// True while in an export: drawing behavior switches to the faster per-export approach.
        /// </summary>
        protected bool FastPath => _batch != null;

        string IDrawingController.Create(PlayCardSvg playCard, PlayDiagramSettings settings, ConfigurationOverride configuration, AutoNames names)
        {
            // Build in a temp folder so a concurrent export can't claim this drawing's file name,
            // then move the finished file into the requested folder.
            string tempDir = Path.Combine(Path.GetTempPath(), "JALRITECDrawings", System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDir);

            try
            {
                // The drawer writes into the temp folder while keeping the caller's name and file
                // name.
                string tempPath = CreateDrawing(playCard, settings, configuration, new AutoNames(tempDir, names.Name, names.Filename));

                // A null, empty or missing result is passed back unchanged and nothing is copied.
                if (string.IsNullOrEmpty(tempPath) || !File.Exists(tempPath))
                {
                    return tempPath;
                }

                string destinationPath = Path.Combine(names.Path, Path.GetFileName(tempPath));
                // The old file is removed first; the copy also overwrites, so the destination ends
                // up holding the new drawing.
                MileNor.Core.Helpers.FileHelper.SafeDeleteFile(destinationPath);
                File.Copy(tempPath, destinationPath, true);
                // The play index is told about the file at its final path, not the temp one.
                MileNor.Core.Indexing.PlayIndexChanges.FileChanged(destinationPath);
                return destinationPath;
            }
            finally
            {
                // Cleanup failures are ignored so they cannot hide the result or an exception from
                // the build.
                try { Directory.Delete(tempDir, true); } catch { }
            }
        }

        bool IDrawingController.HasActiveDocument => GetHasActiveDocument();

        string IDrawingController.ActiveDocumentName => GetActiveDocumentName();

        List<ActivePlayDiagram> IDrawingController.GetActiveDocumentPlays()
        {
            // Never returns null to callers; a null list becomes an empty one.
            return GetActiveDocumentPlaysInternal() ?? new List<ActivePlayDiagram>();
        }

        bool IDrawingController.TryCreateActiveDocument()
        {
            return CreateActiveDocument();
        }

        bool IDrawingController.TryAddToActiveDocument(string filePath, PlayCardSvg playCard, PlayDiagramSettings settings, AutoNames names)
        {
            return AddToActiveDocument(filePath, playCard, settings, names);
        }

        bool IDrawingController.TryAddFileToActiveDocument(string filePath, PlayDiagramSettings settings, string name)
        {
            return AddFileToActiveDocument(filePath, settings, name);
        }

        System.IDisposable IDrawingController.BeginDrawingBatch()
        {
            // Returns null when mirroring is off or a batch is already active, so callers must
            // accept null, which a using block does.
            if (!MileNor.Integrations.Core.Helpers.MirrorEngine.IsEnabled) return null;
            if (_batch != null) return null; // Nested exports share the outer session.

            var batch = CreateBatch();
            // Clears the field only if this batch is still the active one, so a late dispose
            // cannot drop a newer batch.
            batch.Closed = () => { if (ReferenceEquals(_batch, batch)) _batch = null; };
            _batch = batch;
            return batch;
        }

        protected virtual DrawingBatch CreateBatch() => new DrawingBatch();

        /// <summary>
        /// Converts a color from the default System.Drawing color system to System.Windows.Media
        /// </summary>
        protected Color ToMediaColor(DRAW.Color color)
        {
            Color newColor = Color.FromArgb(color.A, color.R, color.G, color.B);

            return newColor;
        }

        protected static bool SupportsShadeGlyph(PlayerShape shape)
        {
            // Only these four shapes take a shade glyph; every other shape returns false.
            return shape == PlayerShape.Circle || shape == PlayerShape.Oval || shape == PlayerShape.Rectangle || shape == PlayerShape.Square;
        }

        /// <summary>
        /// The player's box: its pre-snap spot while it has motion not drawn at the end, else its snap spot.
        /// </summary>
        protected static System.Windows.Rect GetPlayerBounds(IPlayer player, bool motionEnd)
        {
            return (player.PreSnap != null && player.PreSnap.Route != null && !motionEnd) ? player.PreSnap.ScaledBounds : player.AtSnap.ScaledBounds;
        }

        /// <summary>
        /// The motionEnd flag for a player's own box and shade: its snap spot when motion is drawn at the end or not
        /// drawn at all.
        /// </summary>
        protected static bool PlayerAtSnap(MileNor.Core.Models.PlayDiagramSettings settings) => settings.MotionAtEnd || !settings.DisplayMotion;

        /// <summary>
        /// The shaded part of a player's box: the lineman's gap (a centered strip) for head-up, the whole
        /// box for a circular player (its half is cut by the host's shape), else the shaded half.
        /// </summary>
        protected static System.Windows.Rect GetShadeBounds(System.Windows.Rect posHolder, ShadeSide side, bool circular)
        {
            if (side == ShadeSide.HeadUp)
            {
                double gapWidth = posHolder.Width * 0.22;
                // Circular players inset the strip by 1% of the height so it stays inside the
                // outline. For example, with a height of 20 the strip starts 0.2 below the
                // top.
                double edge = circular ? (posHolder.Height * 0.01) : 0;
                return new System.Windows.Rect(posHolder.Left + (posHolder.Width / 2) - (gapWidth / 2), posHolder.Top + edge, gapWidth, posHolder.Height - (2 * edge));
            }

            if (circular) return posHolder;

            // For non-circular shapes, any side other than Left shades the right half.
            double left = (side == ShadeSide.Left) ? posHolder.Left : (posHolder.Left + (posHolder.Width / 2));
            return new System.Windows.Rect(left, posHolder.Top, posHolder.Width / 2, posHolder.Height);
        }

        /// <summary>
        /// The targeted indicator's box: a circle set outside the route's end point, stepped along the end tangent.
        /// </summary>
        protected static System.Windows.Rect GetTargetedBounds(System.Windows.Point endPoint, System.Windows.Point endTangent, double lineWidth)
        {
            // The radius is twice the route width, and the center sits radius + 3 points beyond
            // the end along the tangent. For example, a width of 2 gives a 4-point radius centered
            // 7 points past the end.
            double radius = lineWidth * 2;
            var outward = new System.Windows.Vector(endTangent.X, endTangent.Y);
            // A zero tangent is left unnormalized, which puts the circle centered on the end point
            // itself.
            if (outward.Length > 0) outward.Normalize();

            var centerX = endPoint.X + (outward.X * (radius + 3));
            var centerY = endPoint.Y + (outward.Y * (radius + 3));
            return new System.Windows.Rect(centerX - radius, centerY - radius, radius * 2, radius * 2);
        }

        /// <summary>
        /// The depth label's box: above the depth point, right of it or, for the left side, ending at it.
        /// </summary>
        protected System.Windows.Rect GetDepthBounds(IRoute route, System.Drawing.Font font)
        {
            System.Windows.Size depthSize = MeasureLabel(route.Depth.ToString(), font);

            double left = route.DepthLocation.X;
            if (route.DepthSide == MileNor.Core.Models.DepthSide.Left)
            {
                left = route.DepthLocation.X - depthSize.Width;
            }

            return new System.Windows.Rect(left, route.DepthLocation.Y - depthSize.Height, depthSize.Width, depthSize.Height);
        }

        /// <summary>
        /// Attached and None splits get no label, and neither does empty text.
        /// </summary>
        protected static bool HasSplitLabel(IRenderDetails details)
        {
            return !string.IsNullOrEmpty(details.SplitText) && details.Split != SplitMark.Attached && details.Split != SplitMark.None;
        }

        /// <summary>
        /// The split label's box under the player: centered for the at-snap split, right-aligned to the
        /// player's right edge for the pre-snap one.
        /// </summary>
        protected System.Windows.Rect GetSplitBounds(IRenderDetails details, System.Drawing.Font font, bool centered)
        {
            System.Windows.Rect position = details.ScaledBounds;
            System.Windows.Size size = MeasureLabel(details.SplitText, font);
            double newLeft = centered ? position.Left + (position.Width / 2) - (size.Width / 2) : position.Left + position.Width - size.Width;
            return new System.Windows.Rect(newLeft, position.Bottom, size.Width, size.Height);
        }

        protected System.Windows.Size MeasureLabel(string text, System.Drawing.Font font)
        {
            // The fast path measures text through the batch, while the slow path measures it with
            // WPF. Both give sizes in the drawing's units.
            return FastPath ? ActiveBatch.MeasureText(text, font) : MileNor.Core.Helpers.WPFHelper.GetSizeForTextWPF(text, font);
        }
    }
}
