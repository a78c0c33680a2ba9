/*
 * Draws arrowheads for the line shapes of the active slide as one picture overlay, and flips a
 * single selected line. ShowLineEnds exports the slide to a temporary .pptx, opens it hidden,
 * ungroups its shapes, deletes every shape that is not a line, and restyles each line with a short
 * green stealth end arrowhead. It then exports that slide as EMF and inserts the picture at the
 * back of the original slide under the name "LineEndRange". That name is the only shared state:
 * ToggleLineEnds removes the overlay when it is found and builds it otherwise, and FlipLineEnds
 * rebuilds an existing overlay so its arrows follow the flipped line. COM references taken along
 * the way are released in finally blocks.
 */
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Service to manage line operations in PowerPoint.
    /// </summary>
    public class PowerPointLineService : ILineService
    {
        #region Private Fields

        /// <summary>
        /// PowerPoint application every slide, selection and hidden presentation is taken from; the
        /// constructor rejects null.
        /// </summary>
        private readonly _Application _app;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PowerPointLineService class.
        /// </summary>
        /// <param name="application">The PowerPoint application instance.</param>
        public PowerPointLineService(_Application application)
        {
            _app = application ?? throw new ArgumentNullException(nameof(application));
        }

        #endregion

        #region ILineService

        /// <summary>
        /// Flips the ends of selected line shapes.
        /// </summary>
        void ILineService.FlipLineEnds(IEnumerable<string> ignoreLayers)
        {
            try
            {
                // Non-null only when exactly one shape is selected and it is a line; otherwise the
                // flip is skipped.
                Shape selectedLine = GetSelectedLine();
                if (selectedLine != null)
                {
                     selectedLine.FlipLine();
                }

                Slide slide = null;
                Shape lineEndRange = null;
                try
                {
                    // The overlay refresh runs whether or not a line was flipped, and only when an
                    // overlay already exists.
                    if (_app.TryGetActiveSlide(out slide))
                    {
                        if (slide.TryGetShapeByName("LineEndRange", out lineEndRange))
                        {
                            // The old picture is deleted first; ShowLineEnds always adds a new
                            // one, so without this two overlays with the same name would stack.
                            HideLineEnds(slide);
                            ShowLineEnds(slide, null);
                        }
                    }
                }
                finally
                {
                    if (slide != null) Marshal.ReleaseComObject(slide);
                    if (lineEndRange != null) Marshal.ReleaseComObject(lineEndRange);
                }
            }
            catch (Exception ex)
            {
                // Covers both the flip and the overlay rebuild; errors are reported, not rethrown.
                ServiceRegistry.MessageService.HandleException($"An Exception occurred trying to flip line ends.",ex);
            }
        }

        /// <summary>
        /// Toggles the visibility of line ends in the current slide.
        /// </summary>
        void ILineService.ToggleLineEnds(IEnumerable<string> ignoreLayers)
        {
            Slide slide = null;
            Shape lineEndRange = null;
            try
            {
                if (_app.TryGetActiveSlide(out slide))
                {
                    // Finding the named picture decides the toggle direction: present means hide,
                    // absent means build.
                    if (slide.TryGetShapeByName("LineEndRange", out lineEndRange))
                    {
                        // HideLineEnds looks the shape up again and deletes it; the reference
                        // found here is still released in finally.
                        HideLineEnds(slide);
                    }
                    else
                    {
                        ShowLineEnds(slide,null);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"An Exception occurred trying to toggle line ends.\r\n" + ex.ToString(), ex);
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
                if (lineEndRange != null) Marshal.ReleaseComObject(lineEndRange);

            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Hides the line end ranges in the specified slide.
        /// </summary>
        /// <param name="slide">The slide to hide line ends on.</param>
        private void HideLineEnds(Slide slide)
        {
            Shape lineEndRange = null;
            try
            {
                // A slide with no overlay is left untouched.
                if (slide.TryGetShapeByName("LineEndRange", out lineEndRange))
                {
                    lineEndRange.Delete();
                }
            }
            finally
            {
                if (lineEndRange != null) Marshal.ReleaseComObject(lineEndRange);
            }
        }

        /// <summary>
        /// Shows line ends by exporting, modifying, and importing the slide back.
        /// </summary>
        /// <param name="slide">The slide to show line ends on.</param>
        private void ShowLineEnds(Slide slide,IEnumerable<string> ignoreLayers)
        {
            // Export current slide to temporary file
            string tempPPTX = FileHelper.GetRandomFilePathForExtension(".pptx");
            string tempEMFFile = null;
            Presentation tempPres = null;
            Slides tempSlides = null;
            Slide tempSlide = null;
            Shapes slideShapes = null;
            Shape emfShape = null;

            try
            {
                // Exports only this slide, so the opened copy holds it as its first slide.
                slide.Export(tempPPTX, "pptx");

                // Open the exported presentation
                tempPres = _app.OpenHiddenPresentation(tempPPTX, false);

                tempSlides = tempPres.Slides;
                // PowerPoint collections are 1-based, so index 1 is the exported slide.
                tempSlide = tempSlides[1];

                // Ungrouping exposes lines nested in groups so they can be styled one by one
                // instead of being deleted along with their group.
                var shapes = tempSlide.GetAndUngroupAllShapes();

                foreach (Shape shape in shapes)
                {
                    // Each shape has its own try so one failing shape does not stop the rest.
                    try
                    {
                        if (shape.IsLine())
                        {
                            LineFormat lineFormat = shape.Line;
                            // Short stealth arrowhead in green at weight 0.05 so the picture shows
                            // mostly the arrowheads.
                            lineFormat.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadStealth;
                            lineFormat.EndArrowheadLength = MsoArrowheadLength.msoArrowheadShort;
                            lineFormat.ForeColor.RGB = Color.Green.ToArgb();
                            lineFormat.Weight = 0.05f;
                            Marshal.ReleaseComObject(lineFormat);
                        }
                        else
                        {
                            // Non-line shapes are removed so the exported picture holds only the
                            // lines.
                            shape.Delete();
                        }
                        Marshal.ReleaseComObject(shape);
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.IgnoreException(ex);
                    }
                }

                // Export the modified slide as EMF
                tempEMFFile = FileHelper.GetRandomFilePathForExtension("emf");
                // The copy with only restyled lines becomes a vector picture.
                tempSlide.Export(tempEMFFile, "emf");

                // Insert the EMF back into the original slide
                slideShapes = slide.Shapes;
                // Not linked, saved with the document, placed at 0,0; width and height of -1 keep
                // the picture's own size.
                emfShape = slideShapes.AddPicture(
                    tempEMFFile,
                    MsoTriState.msoFalse,
                    MsoTriState.msoTrue,
                    0,
                    0,
                    -1,
                    -1);

                // Sent behind every existing shape so the original content stays on top.
                emfShape.ZOrder(MsoZOrderCmd.msoSendToBack);

                // This name is what ToggleLineEnds, FlipLineEnds and HideLineEnds search for.
                emfShape.Name = "LineEndRange";
            }
            finally
            {
                // The EMF can go once inserted, since the picture is saved inside the document.
                FileHelper.SafeDeleteFile(tempEMFFile);
                if (emfShape != null) Marshal.ReleaseComObject(emfShape);
                if (tempSlide != null) Marshal.ReleaseComObject(tempSlide);
                if (tempSlides != null) Marshal.ReleaseComObject(tempSlides);
                if (tempPres != null)
                {
                    // The hidden copy is closed before its exported file is deleted.
                    tempPres.Close();
                    Marshal.ReleaseComObject(tempPres);
                    // Clean up temporary files
                    FileHelper.SafeDeleteFile(tempPPTX);
                }
            }
        }

        /// <summary>
        /// Retrieves the currently selected line shape.
        /// </summary>
        /// <returns>The selected line shape or null.</returns>
        private Shape GetSelectedLine()
        {
            ShapeRange lineShapes = null;
            try
            {
                if (_app.TryGetSelectionAsShapeRange(out lineShapes))
                {
                    // Zero or several selected shapes give null.
                    if (lineShapes.Count == 1)
                    {
                        Shape selectedShape = lineShapes[1];
                        if (selectedShape.IsLine())
                        {
                            // Returned unreleased; the caller owns this reference.
                            return selectedShape;
                        }
                        // A selected non-line shape is released here because it is not returned.
                        Marshal.ReleaseComObject(selectedShape);
                    }
                }

                return null;
            }
            catch (COMException)
            {
                // A COM failure while reading the selection also yields null.
                return null;
            }
            finally
            {
                // Releases the range on every path; a returned shape is a separate reference.
                if (lineShapes != null) Marshal.ReleaseComObject(lineShapes);
            }
        }

        #endregion
    }
}
