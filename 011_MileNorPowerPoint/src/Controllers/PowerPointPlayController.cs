/*
 * Connects a play-diagram controller to a running PowerPoint session and works on the slide in the
 * active window. Each settings getter or setter finds the active slide, passes it to PlayHelper
 * and then releases the COM reference. Line tools find a single selected line and flip it. They
 * can also overlay a preview image of arrowheads, named "LineEndRange", behind the slide's shapes.
 * The exports parse SVG pages into cards and hand them to external exporters or a modal viewer,
 * then report the outcome. The host application is held in static state, so a controller must be
 * constructed before any member runs, and the last instance built sets it for all instances.
 */
namespace MileNor.PowerPoint.Controllers
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Core.Helpers;
    using Core.Models;
    using Core.PlayParser;
    using Core.StatusPro;
    using Helpers;
    using System.Windows;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using Core.GoArmyEdge;
    using MileNor.Integrations.Core.Models.GoArmyEdge;
    using Core.WPFViewer;

    public class PowerPointPlayController : PlayController
    {


        /// <summary>
        /// Static, so each construction overwrites the value for every instance.
        /// </summary>
        private static bool visioInstalled;

        /// <summary>
        /// Every window, presentation and slide lookup below goes through this shared static
        /// reference.
        /// </summary>
        private static _Application Application { get; set; }
        public PowerPointPlayController(_Application application, bool visioInstalled)
        {
            Application = application;
            PowerPointPlayController.visioInstalled = visioInstalled;
        }
        /// <summary>
        /// This host never reports a general shape selection; only single lines are detected,
        /// through LineSelected.
        /// </summary>
        public override bool ShapeSelected => false;

        public override bool LineSelected
        {
            get
            {
                // GetSelectedLine hands back a live COM reference that the caller owns, so it is
                // released here because only its existence matters.
                var shape = GetSelectedLine();
                var result = shape != null;

                if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);

                return result;
            }
        }

        public override bool IsLineEndsVisible
        {
            get
            {
                var result = false;
                var slide = GetActiveSlide();

                if (slide != null)
                {
                    // Line ends count as visible only when a shape with this exact name exists, so
                    // the name must match the one ShowLineEnds assigns and HideLineEnds removes.
                    result = SlideHelper.ShapeExistsByName(slide, "LineEndRange");

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                }

                return result;
            }
        }

        /// <summary>
        /// This host has no layers, so callers always get an empty list.
        /// </summary>
        public override IEnumerable<string> AvalableLayers => new List<string>();

        public override void ExportTo3DViewer(IEnumerable<SVGPage> svgPages, string exportFolder)
        {
            // ToList parses each page once, so the same card objects are shown in the viewer and
            // then disposed below.
            var cards = svgPages.Select(x => SvgParser.Process(x)).ToList();
            using (var viewer = new Viewer(cards))
            {
                viewer.ShowDialog();
            }
            // After the modal viewer closes, each card's thumbnail is disposed, and its title
            // image is disposed as well when there is one.
            foreach (var card in cards)
            {
                card.Thumbnail.Dispose();
                if (card.TitleAsImage != null)
                {
                    card.TitleAsImage.Dispose();
                }
            }

        
        }
        
        public override void ExportToStatusPro(IEnumerable<SVGPage> svgPages, string exportFolder, PlayDiagramSettings playDiagramSettings)
        {
            // Falls back to "NoActivePresentation" when no presentation is open.
            var presentationName = this.GetPresentationName();

            var cards = svgPages.Select(x => SvgParser.Process(x)).ToList();
            // The exporter returns a failure dump, which goes into the completion message. For
            // example, with 10 pages and 2 cards flagged HasError, the message is built from
            // (dump, 10, 2).
            var failedDump = Core.StatusPro.ExportToStatusPro.Export(cards, exportFolder, presentationName, playDiagramSettings);
            // Cards are cleaned up before the message box is shown.
            this.CleanUpPlayCards(cards);

            var message = this.BuildCompleteMessage(failedDump, cards.Count, cards.Count(x => x.HasError));
            MessageHandler.HandleInformation("PowerPoint", message);
        }

        /// <summary>
        /// Follows the same parse, export, clean-up and report order as the export above, and also
        /// forwards the target file extension.
        /// </summary>
        public override void ExportToGoArmyEdge(IEnumerable<SVGPage> svgPages, string exportFolder, string extension)
        {
            var presentationName = this.GetPresentationName();

            var cards = svgPages.Select(x => SvgParser.Process(x)).ToList();
            var failedDump = Core.GoArmyEdge.ExportToGoArmyEdge.Export(cards, exportFolder, presentationName, extension);
            this.CleanUpPlayCards(cards);

            var message = this.BuildCompleteMessage(failedDump, cards.Count, cards.Count(x => x.HasError));
            Core.Helpers.MessageHandler.HandleInformation("PowerPoint", message);
        }

        public override void FlipLineEnds()
        {
            var line = this.GetSelectedLine();
            if (line != null)
            {
                if (line.Type == MsoShapeType.msoFreeform)
                {
                    // Freeform nodes are indexed from 1; each one is fetched and released straight
                    // away.
                    var nodes = line.Nodes;
                    for (var j = 1; j <= (nodes.Count); j++)
                    {
                        var node = nodes[j];

                        Marshal.ReleaseComObject(node);
                    }
                    Marshal.ReleaseComObject(nodes);
                }
                // A vertical flip followed by a horizontal flip mirrors the line through its
                // centre, so its start and end points swap places and the arrowheads move to the
                // opposite ends.
                line.Flip(MsoFlipCmd.msoFlipVertical);
                line.Flip(MsoFlipCmd.msoFlipHorizontal);
            }

            // An existing preview image would show the old direction, so it is removed and rebuilt
            // for the flipped line, with no ignored layers.
            if (IsLineEndsVisible)
            {
                HideLineEnds();
                ShowLineEnds(null);
            }

        }

        public override ParserSettings GetParserSettings()
        {
            // Returns null when no slide is active, and whatever PlayHelper returns otherwise; no
            // default is substituted.
            ParserSettings result = null;

            var slide = GetActiveSlide();

            if (slide != null)
            {
                result = PlayHelper.GetParserSettings(slide);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }

            return result;
        }

        public override PlaySettings GetPlaySettings()
        {
            PlaySettings result = null;
            var slide = GetActiveSlide();
            if (slide != null)
            {
                result = PlayHelper.GetPlaySettings(slide);
                // A slide with no stored play settings still yields a fresh default object, so
                // null means only that no slide is active.
                if (result == null)
                {
                    result = new PlaySettings();
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
            return result;
        }

        public override GAESettings GetGAESettings()
        {
            GAESettings result = null;
            var slide = GetActiveSlide();
            if (slide != null)
            {
                result = PlayHelper.GetGAESettings(slide);
                // As with play settings, null here can only mean that no slide is active.
                if (result == null)
                {
                    result = new GAESettings();
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
            return result;
        }
        
        public override List<GAEDrillNote> GetGAEDrillSettings()
        {
            // Unlike the other getters, this list stays null both when no slide is active and when
            // the helper finds nothing.
            List<GAEDrillNote> result = null;
            var slide = GetActiveSlide();
            if (slide != null)
            {
                result = PlayHelper.GetGAEDrillSettings(slide);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
            return result;
        }

        public override WRSettings GetWRSettings()
        {
            WRSettings result = null;
            var slide = GetActiveSlide();
            if (slide != null)
            {
                result = PlayHelper.GetWRSettings(slide);
                // A slide with no stored settings gets a fresh default object.
                if (result == null)
                {
                    result = new WRSettings();
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
            return result;
        }
        
        public override void SetParserSettings(ParserSettings settings)
        {
            var slide = GetActiveSlide();
            // Like every setter below, this one does nothing when no slide is active.
            if (slide != null)
            {
                PlayHelper.SetParserSettings(slide, settings);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }

        public override void SetPlaySettings(PlaySettings settings)
        {
            var slide = GetActiveSlide();
            if (slide != null)
            {
                PlayHelper.SetPlaySettings(slide, settings);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }

        public override void SetGAESettings(GAESettings settings)
        {
            var slide = GetActiveSlide();
            if (slide != null)
            {
                PlayHelper.SetGAESettings(slide, settings);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }

        public override void SetGAEDrillSettings(List<GAEDrillNote> settings)
        {
            var slide = GetActiveSlide();
            if (slide != null)
            {
                PlayHelper.SetGAEDrillSettings(slide, settings);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }

        public override void SetWRSettings(WRSettings settings)
        {
            var slide = GetActiveSlide();
            if (slide != null)
            {
                PlayHelper.SetWRSettings(slide, settings);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }

        /// <summary>
        /// Selection changes need no handling in this host.
        /// </summary>
        public override void SelectionChanged(object hostObj)
        {
           
        }

        public override void ShowLineEnds(IEnumerable<string> ignoreLayers)
        {
            var thisPresentation = Application.Presentations;
            var slide = GetActiveSlide();
            if (slide != null)
            {
                // The slide is copied into a temporary one-slide file and opened editable, titled
                // and without a window. The restyling below works on this copy, so the user's
                // slide is not altered.
                var tempFilename = PlayFile.GetRandomFilePathForExtension("pptx");
                slide.Export(tempFilename, "pptx");
                var lEPresentation = thisPresentation.Open(tempFilename, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);

                var slides = lEPresentation.Slides;
                var newSlide = slides[1];
                // Ungrouping brings nested lines to the top level so each one can be styled or
                // deleted on its own.
                var allShapes = SlideHelper.GetAndUngroupAllShapes(newSlide);
                foreach (var shape in allShapes)
                {
                    try
                    {
                        if (shape.IsLine())
                        {
                            LineFormat line = shape.Line;
                            // Each line gets a short stealth arrowhead at its end, a green colour
                            // and a 0.05 pt weight. All other shapes are deleted, so the exported
                            // image shows only the arrows.
                            line.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadStealth;
                            line.EndArrowheadLength = MsoArrowheadLength.msoArrowheadShort;
                            line.ForeColor.RGB = System.Drawing.Color.Green.ToArgb();
                            line.Weight = 0.05f;

                            System.Runtime.InteropServices.Marshal.ReleaseComObject(line);
                        }
                        else
                        {
                            shape.Delete();
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    catch (System.Exception ex)
                    {
                        // A failure on one shape is reported and the loop moves on to the next
                        // shape.
                        MessageHandler.HandleException("PowerPoint", "An Exception occure trying to ungroup shapes to show line ends.", ex, true);
                    }
                }

                // The restyled copy is rendered as an EMF image before the copy is closed.
                var tempFilename2 = PlayFile.GetRandomFilePathForExtension("emf");
                newSlide.Export(tempFilename2, "emf");

                lEPresentation.Close();

                Marshal.ReleaseComObject(newSlide);
                Marshal.ReleaseComObject(slides);
                Marshal.ReleaseComObject(lEPresentation);
                Marshal.ReleaseComObject(thisPresentation);

                var shapes = slide.Shapes;
                // The image is embedded rather than linked and placed at 0,0, which lines it up
                // with the source slide it was exported from. It goes to the back so the real
                // shapes stay on top, and its name is what IsLineEndsVisible and HideLineEnds look
                // for.
                var picture = shapes.AddPicture(tempFilename2, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0);
                picture.ZOrder(MsoZOrderCmd.msoSendToBack);
                picture.Name = "LineEndRange";

                // Both temporary files are deleted once the image is embedded, because with
                // linking off the presentation does not rely on the file.
                File.Delete(tempFilename2);
                File.Delete(tempFilename);

                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }

        private string GetPresentationName()
        {
            var presentation = Application.ActivePresentation;
            var name = "NoActivePresentation";
            if (presentation != null)
            {
                // Keeps only the file name without its extension; for example, a presentation
                // saved as "Week1.pptx" gives "Week1".
                name = Path.GetFileNameWithoutExtension(presentation.FullName);
                Marshal.ReleaseComObject(presentation);
            }
            return name;
        }

        public override void HideLineEnds()
        {
            var slide = GetActiveSlide();
            if (slide != null)
            {
                // Deletes the preview image by its fixed name.
                SlideHelper.RemoveShapeByName(slide, "LineEndRange");
                Marshal.ReleaseComObject(slide);
            }
        }

        /// <summary>
        /// Returns null unless exactly one line is selected, and returns null at once when no
        /// document windows are open. The caller owns the returned shape and must release it.
        /// </summary>
        private Shape GetSelectedLine()
        {
            Shape result = null;
            var dw = Application.Windows;
            if (dw.Count > 0)
            {
                var activeWindow = Application.ActiveWindow;
                var selection = activeWindow.Selection;
                ShapeRange range = null;


                // Reading the selection can throw in some states; the error is swallowed and range
                // stays null, which yields no line.
                try
                {
                    // The child shape range is preferred, so a line selected inside a group is
                    // found rather than the group itself.
                    if (selection.Type == PpSelectionType.ppSelectionShapes && selection.ShapeRange.Count == 1)
                    {
                        if (selection.HasChildShapeRange)
                        {
                            range = selection.ChildShapeRange;
                        }
                        else
                        {
                            range = selection.ShapeRange;
                        }
                    }

                }
                catch
                {
                    // ignore possible error
                }

                try
                {
                    // A shape that is not a line is released here because it will not be returned.
                    if (range != null && range.Count == 1)
                    {
                        var shape = range[1];
                        if (shape.IsLine())
                        {
                            result = shape;
                        }
                        else
                        {
                            Marshal.ReleaseComObject(shape);
                        }

                    }
                }
                catch
                {
                    // ignore possible error
                }
                Marshal.ReleaseComObject(selection);
                Marshal.ReleaseComObject(activeWindow);
            }
            Marshal.ReleaseComObject(dw);

            return result;
        }
        public override void FlipDrawing()
        {
            var presentation = Application.ActivePresentation;
            var pageSetup = presentation.PageSetup;
            // Only the slide's width and height are needed, so the page setup and presentation are
            // released before the slide is fetched.
            var size = new Size(pageSetup.SlideWidth, pageSetup.SlideHeight);

            Marshal.ReleaseComObject(pageSetup);
            Marshal.ReleaseComObject(presentation);

            var slide = GetActiveSlide();
            if (slide != null)
            {
                var shapes = slide.Shapes;
                // The slide size is passed so the shapes can be flipped against the whole slide's
                // extent.
                shapes.FlipShapes(size, true);
                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(slide);
            }
        }
        /// <summary>
        /// Returns the slide shown in the active window, or null when there is no window or no
        /// slide is shown. The caller owns the returned slide and must release it.
        /// </summary>
        private Slide GetActiveSlide()
        {
            Slide result = null;
            var activeWindow = Application.ActiveWindow;
            if (activeWindow != null)
            {
                if (activeWindow.ViewType == PpViewType.ppViewNormal)
                {
                    var panes = activeWindow.Panes;
                    // In Normal view the second pane (collections here are indexed from 1) is
                    // activated first, so View refers to the slide editing pane; this changes
                    // which pane has focus.
                    panes[2].Activate();
                    Marshal.ReleaseComObject(panes);
                }
                var view = activeWindow.View;
                try
                {
                    // Reading Slide throws when the view shows no slide, and that case is caught
                    // so the result stays null.
                    result = view.Slide;
                }
                catch
                {
                }

                Marshal.ReleaseComObject(view);
                Marshal.ReleaseComObject(activeWindow);
            }
            return result;
        }
    }
}
