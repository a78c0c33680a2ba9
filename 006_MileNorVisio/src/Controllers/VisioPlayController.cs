/*
 * Acts as the Visio-side play controller: it reads the active window, page and document through
 * the wrapped Visio application and releases most COM objects it fetches with
 * Marshal.ReleaseComObject once done. The export methods parse each SVG page with SvgParser, hand
 * the results to the viewer or an exporter, then free the page images and report a summary.
 * Line-end markers live on the page layer "Display.Ends.Layer": ShowLineEnds draws them,
 * HideLineEnds removes the layer, and FlipLineEnds redraws them while that layer is visible. The
 * settings get/set pairs delegate to page extension methods on the active page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.PlayParser;
using MileNor.Core.StatusPro;
using MileNor.Core.WPFViewer;
using MileNor.Visio.Helpers;

namespace MileNor.Visio.Controllers
{
    public class VisioPlayController : PlayController
    {
        private readonly IVApplication _application;
        /// <summary>
        /// Static, so every instance shares one value and each new controller overwrites the value
        /// set by the previous one.
        /// </summary>
        private static bool _powerPointInstalled;

        public VisioPlayController(IVApplication application, bool powerPointInstalled)
        {
            _application = application;
            _powerPointInstalled = powerPointInstalled;
        }

        #region public

        /// <summary>
        /// True when the active selection holds at least one shape; false when there is no active
        /// window or the window is a stencil, ShapeSheet or icon window, since GetActiveSelection
        /// then returns null.
        /// </summary>
        public override bool ShapeSelected
        {
            get
            {
                var selection = GetActiveSelection();

                if (selection != null)
                {
                    var result = selection.Count > 0;
                    Marshal.ReleaseComObject(selection);
                    return result;
                }

                return false;
            }
        }

        /// <summary>
        /// True only when exactly one shape is selected and it is a line; the shape returned by
        /// GetSelectedLine is released here because only its presence matters.
        /// </summary>
        public override bool LineSelected
        {
            get
            {
                var selected = GetSelectedLine();
                var result = selected != null;

                if (selected != null)
                {
                    Marshal.ReleaseComObject(selected);
                }

                return result;
            }
        }

        public override void SelectionChanged(object hostObj)
        {
        }

        #endregion

        #region private

        /// <summary>
        /// Used as the base name for exports; for a document at C:\plays\Drill.vsdx this yields
        /// "Drill", and without an active document the literal "NoActiveDocument" is used instead.
        /// </summary>
        private string GetDocumentName()
        {
            var document = _application.ActiveDocument;
            var result = "NoActiveDocument";

            if (document != null)
            {
                result = System.IO.Path.GetFileNameWithoutExtension(document.FullName);
                Marshal.ReleaseComObject(document);
            }

            return result;
        }

        /// <summary>
        /// The caller owns the returned selection and must release it. Windows of stencil,
        /// ShapeSheet and icon type yield null, so callers treat them as having nothing selected.
        /// </summary>
        private Selection GetActiveSelection()
        {
            var window = _application.ActiveWindow;

            if (window != null)
            {
                var type = window.Type;
                if (type != (short)VisWinTypes.visStencil && type != (short)VisWinTypes.visSheet && type != (short)VisWinTypes.visIcon)
                {
                    var selection = window.Selection;

                    try
                    {
                        // On an empty selection the iteration mode is set to skip both
                        // superselected and subselected shapes before the selection is handed
                        // back.
                        if (selection.Count == 0)
                        {
                            selection.IterationMode = (int)VisSelectMode.visSelModeSkipSuper |
                                                      (int)VisSelectMode.visSelModeSkipSub;
                        }

                        return selection;
                    }
                    finally
                    {
                        // The finally block releases the window even if reading the selection
                        // count throws; the selection itself is returned unreleased.
                        Marshal.ReleaseComObject(window);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// ShowDialog blocks until the viewer closes, so thumbnails and title images are disposed
        /// only after the viewer has finished with them.
        /// </summary>
        public override void ExportTo3DViewer(IEnumerable<SVGPage> svgPages, string exportFolder)
        {
            var pages = svgPages.Select(x => SvgParser.Process(x)).ToList();

            using (var viewer = new Viewer(pages))
            {
                viewer.ShowDialog();
            }

            foreach (var page in pages)
            {
                // Thumbnail is disposed unconditionally, while TitleAsImage is checked first
                // because a page may have no title image.
                page.Thumbnail.Dispose();

                if (page.TitleAsImage != null)
                {
                    page.TitleAsImage.Dispose();
                }
            }
        }

        /// <summary>
        /// CleanUpPlayCards runs before the summary is built; only the page count and the HasError
        /// count are read afterwards. For example, 5 parsed pages with 2 in error give
        /// BuildCompleteMessage(message, 5, 2).
        /// </summary>
        public override void ExportToStatusPro(IEnumerable<SVGPage> svgPages, string exportFolder, PlayDiagramSettings playDiagramSettings)
        {
            var documentName = GetDocumentName();
            var pages = svgPages.Select(x => SvgParser.Process(x)).ToList();
            var exportMessage = MileNor.Core.StatusPro.ExportToStatusPro.Export(pages, exportFolder, documentName, playDiagramSettings);

            CleanUpPlayCards(pages);

            var footerMessage = BuildCompleteMessage(exportMessage, pages.Count, pages.Count(x => x.HasError));
            MessageHandler.HandleInformation("Visio", footerMessage, false);
        }

        /// <summary>
        /// Same flow as the StatusPro export, with the file extension passed straight through to
        /// the exporter.
        /// </summary>
        public override void ExportToGoArmyEdge(IEnumerable<SVGPage> svgPages, string exportFolder, string extension)
        {
            var documentName = GetDocumentName();
            var pages = svgPages.Select(x => SvgParser.Process(x)).ToList();
            var exportMessage = MileNor.Core.GoArmyEdge.ExportToGoArmyEdge.Export(pages, exportFolder, documentName, extension);

            CleanUpPlayCards(pages);

            var footerMessage = BuildCompleteMessage(exportMessage, pages.Count, pages.Count(x => x.HasError));
            MessageHandler.HandleInformation("Visio", footerMessage, false);
        }

        /// <summary>
        /// Returns null rather than an empty sequence when no document is active, so callers must
        /// check for null.
        /// </summary>
        public override IEnumerable<string> AvalableLayers
        {
            get
            {
                IEnumerable<string> layers = null;
                var document = _application.ActiveDocument;

                if (document != null)
                {
                    layers = document.GetLayersNames();
                    Marshal.ReleaseComObject(document);
                }

                return layers;
            }
        }

        /// <summary>
        /// Markers are redrawn only when FlipLine reports success, and RefreshLineEndDisplay
        /// redraws them only if they are currently visible.
        /// </summary>
        public override void FlipLineEnds()
        {
            var line = GetSelectedLine();

            if (line != null)
            {
                if (line.FlipLine())
                {
                    RefreshLineEndDisplay();
                }
            }
        }

        /// <summary>
        /// False when there is no active page.
        /// </summary>
        public override bool IsLineEndsVisible
        {
            get
            {
                var result = false;
                var page = _application.ActivePage;

                if (page != null)
                {
                    result = page.LayerIsVisible("Display.Ends.Layer");
                    Marshal.ReleaseComObject(page);
                }

                return result;
            }
        }

        /// <summary>
        /// Each line gets two diamond markers from the hidden Basic Shapes stencil: green at its
        /// begin point and red at its end point, both resized to 0.075 and placed on the display
        /// layer.
        /// </summary>
        public override void ShowLineEnds(IEnumerable<string> ignoreLayers)
        {
            var currentPage = _application.ActivePage;

            if (currentPage != null)
            {
                var displayLayer = currentPage.GetDisplayEndsLayer();
                var lines = currentPage.GetLines(ignoreLayers);

                // The stencil is opened only when there are lines, and it is closed after the loop
                // so it is not left open.
                if (lines.Count() > 0)
                {
                    var docs = _application.Documents;
                    var doc = docs.OpenEx("Basic Shapes.vss", (short)VisOpenSaveArgs.visOpenHidden);
                    var masters = doc.Masters;
                    var master = masters["Diamond"];

                    foreach (var line in lines)
                    {
                        var points = line.GetLinePoints();
                        var shape1 = currentPage.Drop(master, points.Begin.X, points.Begin.Y);

                        shape1.Resize(0.075, 0.075);
                        shape1.SetLineColor(System.Drawing.Color.Green);
                        shape1.SetFillColor(System.Drawing.Color.Green, 0.5);
                        displayLayer.Add(shape1, 0);

                        var shape2 = currentPage.Drop(master, points.End.X, points.End.Y);

                        shape2.Resize(0.075, 0.075);
                        shape2.SetLineColor(System.Drawing.Color.Red);
                        shape2.SetFillColor(System.Drawing.Color.Red, 0.5);
                        displayLayer.Add(shape2, 0);

                        // Marker shapes are released on every iteration, which keeps references
                        // from piling up on pages with many lines.
                        Marshal.ReleaseComObject(shape2);
                        Marshal.ReleaseComObject(shape1);
                    }

                    Marshal.ReleaseComObject(master);
                    Marshal.ReleaseComObject(masters);
                    doc.Close();
                    Marshal.ReleaseComObject(doc);
                    Marshal.ReleaseComObject(docs);
                }

                // Cell 4 of the display layer is set to 1 even when no lines were found.
                displayLayer[4].ResultIU = 1;

                Marshal.ReleaseComObject(displayLayer);
                Marshal.ReleaseComObject(currentPage);
            }
        }

        public override void HideLineEnds()
        {
            var page = _application.ActivePage;

            if (page != null)
            {
                // Removes the marker layer by name; there is no active page check beyond the null
                // test.
                page.RemoveLayer("Display.Ends.Layer");
                Marshal.ReleaseComObject(page);
            }
        }

        /// <summary>
        /// Mirrors every top-level shape on the active page, skipping superselected shapes.
        /// </summary>
        public override void FlipDrawing()
        {
            var page = _application.ActivePage;

            if (page == null)
            {
                return;
            }

            var pageBounds = page.GetPageSize();
            // The temporary page-sized rectangle is part of the select-all, so the selection's
            // bounds span the whole page and shapes mirror relative to the page rather than only
            // to their own extent; it is deleted right after the flip.
            var box = page.DrawRectangle(0, 0, pageBounds.Width, pageBounds.Height);

            var selection = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);

            selection.FlipShapes();

            box.Delete();

            Marshal.ReleaseComObject(box);
            Marshal.ReleaseComObject(selection);
            Marshal.ReleaseComObject(page);
        }

        /// <summary>
        /// With an active page this never returns null, because a missing stored value is replaced
        /// by a default PlaySettings; without one it returns null.
        /// </summary>
        public override PlaySettings GetPlaySettings()
        {
            PlaySettings settings = null;
            var page = _application.ActivePage;

            if (page != null)
            {
                settings = page.GetPlaySettings();

                if (settings == null)
                {
                    settings = new PlaySettings();
                }

                Marshal.ReleaseComObject(page);
            }

            return settings;
        }

        public override void SetPlaySettings(PlaySettings settings)
        {
            var page = _application.ActivePage;

            if (page != null)
            {
                page.SetPlaySettings(settings);
                Marshal.ReleaseComObject(page);
            }
        }

        /// <summary>
        /// Behaves like GetPlaySettings: a default GAESettings is returned when the page stores
        /// none, and null is returned when there is no active page.
        /// </summary>
        public override GAESettings GetGAESettings()
        {
            GAESettings settings = null;
            var page = _application.ActivePage;

            if (page != null)
            {
                settings = page.GetGAESettings();

                if (settings == null)
                {
                    settings = new GAESettings();
                }

                Marshal.ReleaseComObject(page);
            }

            return settings;
        }

        public override void SetGAESettings(GAESettings settings)
        {
            var page = _application.ActivePage;

            if (page != null)
            {
                page.SetGAESettings(settings);
                Marshal.ReleaseComObject(page);
            }
        }

        /// <summary>
        /// Unlike the play and GAE getters, no default is supplied, so null may come back from the
        /// page as well as when no page is active.
        /// </summary>
        public override List<GAEDrillNote> GetGAEDrillSettings()
        {
            List<GAEDrillNote> settings = null;
            var page = _application.ActivePage;

            if (page != null)
            {
                settings = page.GetGAEDrillSettings();
                Marshal.ReleaseComObject(page);
            }

            return settings;
        }

        public override void SetGAEDrillSettings(List<GAEDrillNote> settings)
        {
            var page = _application.ActivePage;

            if (page != null)
            {
                page.SetGAEDrillSettings(settings);
                Marshal.ReleaseComObject(page);
            }
        }

        /// <summary>
        /// Also returns the page value as is, null included; RefreshLineEndDisplay copes with this
        /// by passing a null ignore list on.
        /// </summary>
        public override ParserSettings GetParserSettings()
        {
            ParserSettings settings = null;
            var page = _application.ActivePage;

            if (page != null)
            {
                settings = page.GetParserSettings();
                Marshal.ReleaseComObject(page);
            }

            return settings;
        }

        public override void SetParserSettings(ParserSettings settings)
        {
            var page = _application.ActivePage;

            if (page != null)
            {
                page.SetParserSettings(settings);
                Marshal.ReleaseComObject(page);
            }
        }

        /// <summary>
        /// Returns the page's stored value unchanged, or null when no page is active.
        /// </summary>
        public override WRSettings GetWRSettings()
        {
            WRSettings settings = null;
            var page = _application.ActivePage;

            if (page != null)
            {
                settings = page.GetWRSettings();
                Marshal.ReleaseComObject(page);
            }

            return settings;
        }

        public override void SetWRSettings(WRSettings settings)
        {
            var page = _application.ActivePage;

            if (page != null)
            {
                page.SetWRSettings(settings);
                Marshal.ReleaseComObject(page);
            }
        }

        /// <summary>
        /// Redraws markers through ShowLineEnds only while the marker layer is visible, using the
        /// page's parser ignore layers if any are set.
        /// </summary>
        private void RefreshLineEndDisplay()
        {
            if (IsLineEndsVisible)
            {
                var parserSettings = GetParserSettings();
                ShowLineEnds(parserSettings?.IgnoreLayers);
            }
        }

        /// <summary>
        /// The caller owns and must release the returned line shape. Any exception from the COM
        /// calls is swallowed and yields null.
        /// </summary>
        private Shape GetSelectedLine()
        {
            Shape result = null;
            var selection = GetActiveSelection();

            try
            {
                if (selection != null && selection.Count == 1)
                {
                    // Visio selection indexing starts at 1, so this is the single selected shape.
                    var shape = selection[1];

                    if (shape.IsLine())
                    {
                        result = shape;
                    }
                    else
                    {
                        Marshal.ReleaseComObject(shape);
                    }

                    Marshal.ReleaseComObject(selection);
                }
            }
            catch
            {
            }

            return result;
        }

        #endregion
    }
}
