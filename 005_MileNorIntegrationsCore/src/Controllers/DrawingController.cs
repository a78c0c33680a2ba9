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
    }
}
