/*
 * Turns the first page of a PowerPoint or Visio file into an EMF file at a random path, optionally
 * taking a title out of the drawing first, and returns the paths and title in an EMFExport. The
 * PowerPoint route works in memory with Aspose.Slides. The Visio route drives a Visio application
 * over COM and releases COM objects as it finishes with them. Both routes drop off-page shapes and
 * remove a found title shape so it is not drawn into the main EMF. A third routine renders a
 * diagram straight to EMF with Aspose.Diagram.
 */
using System.IO;
using System.Linq;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using Aspose.Slides;
using Microsoft.Office.Interop.Visio;
using static MileNor.Visio.Helpers.PageHelper;
using System.Text;
using System.Data;
using MileNor.Visio.Helpers;
using ShapeHelper = MileNor.Visio.Helpers.ShapeHelper;

namespace MileNor.Visio.AsposeHelpers
{
    /// <summary>
    /// Play is the main EMF path, Title plain title text, EmfTitle the path of a separate title
    /// EMF, and SvgTitle the title as SVG markup. Which title member gets set depends on the fill
    /// options.
    /// </summary>
    internal class EMFExport 
    {
        public string Play { get; set; } = null;
        public string Title { get; set; } = null;
        public string EmfTitle { get; set; } = null;
        public string SvgTitle { get; set; } = null;
    }

    internal static class DocumentHelper
    {
        /// <summary>
        /// Only the first slide is exported. When isTitled is set, UseFileName gives the file name
        /// without extension. Otherwise the topmost text shape becomes SVG markup with
        /// UsePlayTitleStyle, or plain text without it, and is removed from the slide. With no such
        /// shape, the file name is used.
        /// </summary>
        public static EMFExport PowerPointExportToEmf(string filename, FillOptions fillOptions, bool isTitled)
        {
            EMFExport eMFExport = new EMFExport();
            using (Presentation presentation = new Presentation(filename))
            {
                ISlide slide = presentation.Slides[0];

                SlideHelper.RemoveShapesNotOnPage(slide, presentation.SlideSize);
                // Removes only the first shape with this name.
                SlideHelper.RemoveShapeByName(slide, "LineEndRange");

                if (isTitled)
                {
                    if (fillOptions.UseFileName)
                    {
                        eMFExport.Title = Path.GetFileNameWithoutExtension(filename);
                    }
                    else
                    {
                        AutoShape firstTitleAs = SlideHelper.FindTitleShape(slide.Shapes);
                        if (firstTitleAs != null)
                        {
                            if (fillOptions.UsePlayTitleStyle)
                            {
                                using (var outputStream = new MemoryStream())
                                {
                                    firstTitleAs.WriteAsSvg(outputStream);
                                    outputStream.Position = 0;
                                    // SVG bytes are decoded as UTF-8 into a string.
                                    eMFExport.SvgTitle = Encoding.UTF8.GetString(outputStream.ToArray());
                                }
                            }
                            else
                            {
                                eMFExport.Title = firstTitleAs.TextFrame.Text;
                            }
                            slide.Shapes.Remove(firstTitleAs);
                        }
                        else
                        {
                            eMFExport.Title = Path.GetFileNameWithoutExtension(filename);
                        }
                    }
                }

                // The EMF is written after the title shape has been removed, so the title is not
                // part of the picture.
                eMFExport.Play = PlayFile.GetRandomFilePathForExtension("emf");
                using (FileStream newOutputFS = new FileStream(eMFExport.Play, FileMode.Create, FileAccess.Write))
                {
                    slide.WriteAsEmf(newOutputFS);
                }
            }
            return eMFExport;
        }

        /// <summary>
        /// Visio counterpart of PowerPointExportToEmf with the same title rules, except that a
        /// styled title is exported as its own EMF file into EmfTitle. The document is opened
        /// read-only, hidden, unlisted and without a workspace, and the finally block closes it
        /// without saving.
        /// </summary>
        public static EMFExport VisioExportToEmf(string filename, IVApplication application, MileNor.Core.Models.FillOptions fillOptions, bool isTitled)
        {
            EMFExport eMFExport = new EMFExport();

            Document activeDocument = null;
            try
            {
                Documents documents = application.Documents;
                activeDocument = documents.OpenEx(filename, (short)(VisOpenSaveArgs.visOpenRO | VisOpenSaveArgs.visOpenDontList | VisOpenSaveArgs.visOpenHidden | VisOpenSaveArgs.visOpenNoWorkspace));

                // Visio collections are 1-based, so this is the first page.
                Page page = activeDocument.Pages[1];

                Windows windows = application.Windows;
                Window window = null;
                // Finds the window that shows the opened document. Every other window and each
                // document reference read in the loop are released straight away.
                for (short i = 1; i <= windows.Count; i++)
                {
                    Window window2 = windows[i];
                    Document document = window2.Document;
                    if (document.ID == activeDocument.ID)
                    {
                        window = window2;
                    }
                    else
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(window2);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }

                // SelectAll acts on the window's active page, so the window is switched to the
                // exported page first.
                if (window.Page != page)
                {
                    window.Page = page;
                }

                Helpers.PageHelper.UnlockLayers(page);
                Helpers.PageHelper.RemoveLayers(page, null);
                window.SelectAll();

                Selection selection = window.Selection;
                ShapeHelper.RemoveShapesNotOnPage(page, selection);
                ShapeHelper.AllowSelectResize(selection);
                ShapeHelper.ClearUserDefinedCells(selection, false);


                Helpers.PageHelper.RemoveLayerFromShapes(page);

                if (isTitled)
                {
                    if (fillOptions.UseFileName)
                    {
                        eMFExport.Title = Path.GetFileNameWithoutExtension(filename);
                    }
                    else
                    {
                        Microsoft.Office.Interop.Visio.Shape titleShape = ShapeHelper.FindTitleShape(page.Shapes);
                        if (titleShape != null)
                        {
                            if (fillOptions.UsePlayTitleStyle)
                            {
                                eMFExport.EmfTitle = PlayFile.GetRandomFilePathForExtension("emf");
                                titleShape.Export(eMFExport.EmfTitle);
                            }
                            else
                            {
                                eMFExport.Title = titleShape.Text;
                            }
                            selection.Select(titleShape, 1);
                            titleShape.Delete();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(titleShape);
                        }
                        else
                        {
                            eMFExport.Title = Path.GetFileNameWithoutExtension(filename);
                        }
                    }
                }

                eMFExport.Play = PlayFile.GetRandomFilePathForExtension("emf");
                // Visio picks the export format from the .emf extension of the path.
                selection.Export(eMFExport.Play);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                return eMFExport;
            }
            finally
            {
                if (activeDocument != null)
                {
                    // Marking the document saved keeps Close from asking to save the changes made
                    // above.
                    activeDocument.Saved = true;
                    activeDocument.Close();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activeDocument);
                }
            }
        }

        /// <summary>
        /// Renders the first page of a diagram to EMF at 300 dpi and scale 1 into a fixed folder,
        /// named after the input file, and returns that path. Returns null when the diagram has no
        /// pages.
        /// </summary>
        public static string AsposeExportToEmf(string filename, FillOptions fillOptions)
        {
            string emfFilepath = null;
            // Load diagram into an instance of Diagram class.

            using (Aspose.Diagram.Diagram diagram = new Aspose.Diagram.Diagram(filename))
            {
                if (diagram.Pages.Count > 0)
                {

                    // Get the first page of diagram.
                    Aspose.Diagram.Page page = diagram.Pages[0];

                    // Initialize ImageSaveOptions instance pre specifying the format as EMF.
                    Aspose.Diagram.Saving.ImageSaveOptions saveOption = new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.EMF)
                    {
                        PageIndex = 0,
                        Resolution = 300,
                        Scale = 1.0F,
                        EnlargePage = true,
                        EmfRenderSetting = Aspose.Diagram.EmfRenderSetting.ForCopy,
                        SmoothingMode = Aspose.Diagram.Saving.SmoothingMode.AntiAlias,
                        InterpolationMode = Aspose.Diagram.Saving.InterpolationMode.HighQualityBicubic
                    };

                    // Save the diagram from 1st page in EMF file
                    string emfFilename = Path.Combine("C:\\Emf\\Aspose.Diagram", Path.GetFileNameWithoutExtension(filename) + ".emf");
                    diagram.Save(emfFilename, saveOption);

                    emfFilepath = emfFilename;
                }
            }
            return emfFilepath;
        }
    }
}
