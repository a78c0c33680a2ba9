/*
 * Exports the open drawing's play diagrams to files using partner-specific export settings. The
 * Catapult entry point reads the Catapult settings, makes sure a diagram export settings object
 * exists, and passes a DiagramExportContext to the context overload, which does the work. That
 * overload checks for an open document with plays and lets the form edit the settings, which it
 * then saves. It then resolves the page range and either exports with note-based names or builds
 * one name per play through GetPageName and GetFieldName. A wait panel covers the export, and any
 * exception is reported through the message service.
 */
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Exports the play diagrams of the open document to files, with the partner's export
    /// settings: a file per page or one file, named automatically (by play id), from a play data
    /// column or from the page notes.
    /// </summary>
    public class LANTATRADiagramExportController : IPFFDiagramExportController
    {
        /// <summary>
        /// The Catapult export: its settings and play id key come from the Catapult settings.
        /// </summary>
        void IPFFDiagramExportController.ExportActiveDocument(JALRITECColumnSet columnSet)
        {
            if (!ServiceRegistry.TryGet<ICatapultSettings>(out var service) || service.CatapultSettings == null)
            {
                ServiceRegistry.AlertService.ShowWarning("The Catapult settings are not available.", "Operation Failed");
                return;
            }

            var settings = service.CatapultSettings;
            // Storing the new object on the Catapult settings means the form's edits land on it,
            // so settings.Save, passed below as SaveSettings, keeps them.
            if (settings.DiagramExport == null) settings.DiagramExport = new LANTATRADiagramExportSettings();

            ((IPFFDiagramExportController)this).ExportActiveDocument(new DiagramExportContext
            {
                PartnerDisplayName = "LANTATRA",
                ColumnSetPartnerName = "Catapult",
                Settings = settings.DiagramExport,
                SaveSettings = settings.Save,
                PlayIdKey = settings.LANTATRAPlayId,
                ColumnSet = columnSet
            });
        }

        void IPFFDiagramExportController.ExportActiveDocument(DiagramExportContext context)
        {
            try
            {
                // All three services are required, and a missing playbook controller gets the same
                // no-document warning as a missing drawing.
                if (!ServiceRegistry.TryGet<IDrawingController>(out var drawingController) || !drawingController.HasActiveDocument
                    || !ServiceRegistry.TryGet<IPlaybookController>(out var playbook))
                {
                    ServiceRegistry.AlertService.ShowWarning("Please open a document with play diagrams to export.", "No Document Open");
                    return;
                }

                // The plays are sorted by Position, and the pageNames list below is built in this
                // order.
                var plays = drawingController.GetActiveDocumentPlays().OrderBy(x => x.Position).ToList();
                if (plays.Count == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning("The open document has no play diagrams to export.", "No Plays Found");
                    return;
                }

                // When the form returns false, the export ends before the settings are saved.
                if (!LANTATRADiagramExportForm.TryGetExportSettings(context.PartnerDisplayName, context.Settings))
                    return;
                // Saving happens before the range is checked, so edited settings are kept even
                // when the range turns out invalid.
                context.SaveSettings?.Invoke();

                var settings = context.Settings;
                int[] range;
                if (settings.ExportAll)
                {
                    range = ExportRange.GetRangeForCount(plays.Count);
                }
                else if (!ExportRange.TryGetPageRange(settings.RangeText, plays.Count, out range))
                {
                    ServiceRegistry.AlertService.ShowWarning("The page range is not valid.", "Invalid Range");
                    return;
                }

                // Creates any missing folders in the path and does nothing if the folder already
                // exists.
                Directory.CreateDirectory(settings.ExportFolder);
                ServiceRegistry.WaitingService.ShowPanelWait($"Exporting {context.PartnerDisplayName} play diagrams...");
                IEnumerable<string> files;
                try
                {
                    // With names taken from the notes, the active file is exported directly, with
                    // no name list.
                    if (settings.NameSource == LANTATRADiagramExportSettings.NameSourceNotes)
                    {
                        files = ServiceRegistry.ExportService.ExportActiveFile(settings.ExportFolder, settings.PageFile, settings.FileType, true, settings.NumberPrefix, range);
                    }
                    else
                    {
                        // The names are given per page; the pages are read from the saved file.
                        var key = settings.NameSource == LANTATRADiagramExportSettings.NameSourceColumn
                            ? GetFieldName(context.ColumnSet, settings.NameColumn)
                            : context.PlayIdKey;
                        // Every play gets a name, whether or not it falls in the range; the range
                        // is passed separately.
                        var pageNames = plays.Select(x => GetPageName(x, key)).ToList();
                        files = ServiceRegistry.ExportService.ExportFile(playbook.ActiveFilename, settings.ExportFolder, settings.PageFile, settings.FileType, pageNames, settings.NumberPrefix, range);
                    }
                }
                finally
                {
                    // Hiding in finally closes the wait panel even when the export throws; the
                    // exception then reaches the outer catch.
                    ServiceRegistry.WaitingService.Hide();
                }

                // A null result is reported as 0 files.
                ServiceRegistry.AlertService.ShowSuccess($"{files?.Count() ?? 0} file(s) exported to {settings.ExportFolder}.", "Export Complete");
            }
            catch (Exception ex)
            {
                // The null-conditional keeps the report itself from throwing when the context is
                // null.
                ServiceRegistry.MessageService.HandleException($"Error Exporting {context?.PartnerDisplayName} Play Diagrams", ex);
            }
        }

        /// <summary>
        /// A page's file name: the play's value under the key, else its note, else its position.
        /// </summary>
        internal static string GetPageName(ActivePlayDiagram play, string key)
        {
            // Keys match case-insensitively; with no matching key or a null value, the result is
            // null.
            var value = play.PlayData?.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)).Value?.ToString();
            if (string.IsNullOrWhiteSpace(value)) value = play.Note;
            // For example, a play at position 3 with no value and a blank note is named "Play 3".
            if (string.IsNullOrWhiteSpace(value)) value = "Play " + play.Position;
            // Characters not allowed in file names are handled by the helper, with "_" as the
            // replacement.
            return FileHelper.MakeValidFileName(value, "_");
        }

        /// <summary>
        /// The column set may label a field by its template name; the play data is keyed by name.
        /// </summary>
        private static string GetFieldName(JALRITECColumnSet columnSet, string column)
        {
            // Matches the column's TemplateName case-insensitively and returns that column's Name;
            // with no match or no column set, the column text is returned unchanged.
            return columnSet?.Columns?.FirstOrDefault(x => string.Equals(x.TemplateName, column, StringComparison.OrdinalIgnoreCase))?.Name ?? column;
        }
    }
}
