/*
 * Turns Visio and PowerPoint play documents into SVGPage results, each carrying the rendered page,
 * a title, and settings merged from the caller's export defaults and values read from the page
 * itself. There are two entry points. One takes file paths and routes each file by type to a
 * per-file converter that reads only the first page or slide. The other takes page numbers and
 * exports from the document open in the running host. Documents are read through a hidden
 * read-only open or a temporary copy, and COM objects are released explicitly with
 * Marshal.ReleaseComObject. For PowerPoint, the SVG itself is written by Aspose.Slides from the
 * saved copy after the interop pass has closed it.
 */
using Aspose.Slides;
using Microsoft.Office.Core;
using MileNor.Core.Enums;
using MileNor.Core.RenlaNo;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.PlayParser;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using DocumentPowerPoint = Microsoft.Office.Interop.PowerPoint.Presentation;
using VisioApp = Microsoft.Office.Interop.Visio.Application;
using VisioDoc = Microsoft.Office.Interop.Visio.Document;
using SourceType = MileNor.Core.PlayParser.SourceType;

namespace MileNor.Helpers
{
    internal static class SVGHelper
    {
        /// <summary>
        /// Runs once before the first use of any member, so the license is set before any
        /// Aspose.Slides Presentation is created below.
        /// </summary>
        static SVGHelper()
        {
            //Set the license of Aspose.Slides to use without evaluation limitation
            License license = new License();
            license.SetLicense("Aspose.Slides.NET.lic");            
        }
        /// <summary>
        /// Convert a file to an SVG based on Host Type
        /// </summary>
        /// <param name="filenames">Path to play file (Either pptx or vsdx)</param>
        public static IEnumerable<SVGPage> ToSVG(IEnumerable<string> filenames, PlaySettings exportSettings, GAESettings exportGAESettings, ParserSettings exportParserSettings, FillOptions fillOptions, IAppController appController)
        {
            List<SVGPage> pages = new List<SVGPage>();
            // Each file contributes at most one page, its first. Files of other types fall through
            // the switch and are skipped, so the result can be shorter than filenames. A document
            // with no pages adds a null entry.
            foreach (string file in filenames)
            {
                var fileType = PlayFile.GetTypeForFile(file);
                switch (fileType)
                {
                    case PlayFileType.Visio:
                        pages.Add(VisioToSVG(file, exportSettings, exportGAESettings, exportParserSettings, fillOptions, appController));                        
                        break;

                    case PlayFileType.PowerPoint:
                        pages.Add(PowerPointToSVG(file, exportSettings, exportGAESettings, exportParserSettings, fillOptions, appController));                       
                        break;
                }
            }
            return pages;
        }

        public static IEnumerable<SVGPage> ToSVG(int[] pagesToExport, PlaySettings exportSettings, GAESettings exportGAESettings, ParserSettings exportParserSettings, FillOptions fillOptions, IAppController appController)
        {
            // Page numbers are 1-based positions in the document open in the running host, and
            // null means every page. Hosts other than Visio and PowerPoint throw instead of
            // returning an error page.
            switch (AddinModule.CurrentInstance.HostType)
            {
                case AddinExpress.MSO.ADXOfficeHostApp.ohaVisio:
                    return VisioToSVG(pagesToExport, exportSettings, exportGAESettings, exportParserSettings, fillOptions, appController);                    
                case AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint:
                    return PowerPointToSVG(pagesToExport, exportSettings, exportGAESettings, exportParserSettings, fillOptions, appController);                    
                default:
                    throw new Exception($"{AddinModule.CurrentInstance.HostType} is not a supported Host Type!");
            }
        }

        /// <summary>
        /// Convert a Visio file to SVG format
        /// </summary>
        /// <param name="filename">Path to file</param>
        /// <returns>SVG file info or error</returns>
        internal static SVGPage VisioToSVG(string filename, PlaySettings exportSettings, GAESettings exportGAESettings, ParserSettings exportParserSettings, FillOptions fillOptions, IAppController appController)
        {
            SVGPage retVal = null;
            VisioDoc doc = null;

            try
            {
                var docs = appController.Documents;
                // A null Documents collection is reported as an error page before anything is
                // opened, so the finally block has no document to close.
                if (docs == null) return new SVGPage() { Error = new Exception("Visio is not installed, cannot process play") };
                // The flags open the file read-only, hidden, without listing it among recent files
                // and without a workspace, so the user's file is neither changed nor shown.
                doc = docs.OpenEx(filename, (short)(Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenRO | Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenDontList | Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenHidden | Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenNoWorkspace));
                var pages = doc.Pages;
                {
                    if (pages != null && pages.Count > 0)
                    {
                        // Visio collections are 1-based, so index 1 is the first page; any later
                        // pages of the file are ignored.
                        var page = pages[1];
                        var fileSettings = Visio.Helpers.PlayHelper.GetPlaySettings(page);
                        var fileParserSettings = Visio.Helpers.PlayHelper.GetParserSettings(page);
                        var fileGAESettings = Visio.Helpers.PlayHelper.GetGAESettings(page);
                        var drillSettings = Visio.Helpers.PlayHelper.GetGAEDrillSettings(page);
                        // Merge combines the caller's defaults with the values stored on the page;
                        // which side wins is decided inside Merge.
                        var playSettings = exportSettings.Merge(fileSettings);
                        var parserSettings = exportParserSettings.Merge(fileParserSettings);
                        var gaeSettings = exportGAESettings.Merge(fileGAESettings);
                        retVal = Visio.Helpers.PlayHelper.ToSVGPage(page, fillOptions, parserSettings.IgnoreLayers);
                        // ToSVGPage reports the title Undefined when the page supplies none; the
                        // file name without its extension replaces it, so plays\Sweep.vsdx gives
                        // Sweep.
                        if (retVal.Title == "Undefined")
                        {
                            retVal.Title = Path.GetFileNameWithoutExtension(filename);
                        }
                        retVal.SourceType = SourceType.Visio;
                        retVal.PlaySettings = playSettings;
                        retVal.ParserSettings = parserSettings;
                        retVal.GAESettings = gaeSettings;
                        retVal.GAEDrillNotes = drillSettings;
                        retVal.WRSettings = Visio.Helpers.PlayHelper.GetWRSettings(page);
                        // Released in reverse order of acquisition; the document itself is closed
                        // and released in the finally block.
                        Marshal.ReleaseComObject(page);
                        Marshal.ReleaseComObject(pages);
                        Marshal.ReleaseComObject(docs);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from OpenEx, becomes an error page and is only
                // logged, so one bad file does not stop the loop in the file-path overload of
                // ToSVG.
                retVal = new SVGPage() { Error = ex };
                MessageHandler.HandleException("Visio", ex.Message, ex, logOnly: true);
            }
            finally
            {
                if (doc != null)
                {
                    // Marking the document as saved lets Close proceed without a save prompt.
                    doc.Saved = true;
                    doc.Close();
                    Marshal.ReleaseComObject(doc);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Exports chosen pages of the active Visio document from a hidden copy. Unlike the
        /// single-file overload, exceptions after the active document is found propagate to the
        /// caller, though the copy is still closed and deleted.
        /// </summary>
        internal static IEnumerable<SVGPage> VisioToSVG(int[] pagesToExport, PlaySettings exportSettings, GAESettings exportGAESettings, ParserSettings exportParserSettings, FillOptions fillOptions, IAppController appController)
        {
            List<SVGPage> retVal = new List<SVGPage>();

            var currentDoc = appController.ActiveDocument;
            if (currentDoc == null) return new List<SVGPage>() { new SVGPage() { Error = new Exception("Visio is not installed, cannot process plays") } };

            // Ensure actively open document is saved 
            string tempFilePath = PlayFile.GetRandomFilePathForExtension("vsdx");
            // An unsaved active document is saved first so the copy on disk includes the latest
            // edits; this is the one step here that writes to the user's file.
            if (!currentDoc.Saved) currentDoc.Save();
            string originalFilePath = currentDoc.FullName;
            File.Copy(currentDoc.FullName, tempFilePath, true);
            // The reference to the active document is dropped here; the same variable is reused
            // below for the hidden copy.
            Marshal.ReleaseComObject(currentDoc);
            try
            {
                var docs = appController.Documents;
                currentDoc = docs.OpenEx(tempFilePath, (short)(Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenRO | Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenDontList | Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenHidden | Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenNoWorkspace));
                var pages = currentDoc.Pages;
                if (pagesToExport == null)
                {
                    // A null selection means every page of the copy.
                    pagesToExport = GetAllPlays(pages.Count);
                }
                foreach (int pageNo in pagesToExport)
                {
                    var page = pages[pageNo];
                    var fileSettings = Visio.Helpers.PlayHelper.GetPlaySettings(page);
                    var fileParserSettings = Visio.Helpers.PlayHelper.GetParserSettings(page);
                    var fileGAESettings = Visio.Helpers.PlayHelper.GetGAESettings(page);
                    var drillSettings = Visio.Helpers.PlayHelper.GetGAEDrillSettings(page);
                    var playSettings = exportSettings.Merge(fileSettings);
                    var parserSettings = exportParserSettings.Merge(fileParserSettings);
                    var gaeSettings = exportGAESettings.Merge(fileGAESettings);
                    var svgPage = Visio.Helpers.PlayHelper.ToSVGPage(page, fillOptions, parserSettings.IgnoreLayers);
                    if (svgPage.Title == "Undefined")
                    {
                        // The original path supplies the fallback title, because the copy has a
                        // random name.
                        svgPage.Title = Path.GetFileNameWithoutExtension(originalFilePath);
                    }
                    svgPage.SourceType = SourceType.Visio;
                    svgPage.PlaySettings = playSettings;
                    svgPage.ParserSettings = parserSettings;
                    svgPage.GAESettings = gaeSettings;
                    svgPage.GAEDrillNotes = drillSettings;
                    svgPage.WRSettings = Visio.Helpers.PlayHelper.GetWRSettings(page);
                    Marshal.ReleaseComObject(page);
                    retVal.Add(svgPage);
                }
                if (pages != null) Marshal.ReleaseComObject(pages);
                if (docs != null) Marshal.ReleaseComObject(docs);

            }
            finally
            {
                //Desctruct the doc
                if (currentDoc != null)
                {
                    //Tell Visio not to do anything when closing, we don't want any errors
                    try { currentDoc.Saved = true; }
                    catch { }
                    finally
                    {
                        // Close and the deletion of the copy run even if setting Saved threw; a
                        // failed delete is ignored and leaves the copy on disk.
                        currentDoc.Close();
                        Marshal.ReleaseComObject(currentDoc);
                        try { File.Delete(tempFilePath); }
                        catch { }
                    }
                }
            }
            return retVal;
        }


        internal static SVGPage PowerPointToSVG(string filename, PlaySettings exportSettings, GAESettings exportGAESettings, ParserSettings exportParserSettings, FillOptions fillOptions, IAppController appController)
        {
            if (appController.PowerPointApp == null) return new SVGPage() { Error = new Exception("PowerPoint is not installed, cannot process play") };

            SVGPage retVal = null;

            // Copy the file to the temp directory

            string newPlayFileNameAndPath = PlayFile.GetRandomFilePathForExtension(Path.GetExtension(filename));
            Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;
            try
            {
                // The play is copied so PowerPoint opens, and later saves, only the copy; the copy
                // keeps the source file's extension.
                File.Copy(filename, newPlayFileNameAndPath, true);

                Microsoft.Office.Interop.PowerPoint.Presentations presentations = appController.PowerPointApp.Presentations;
                // The three flags are ReadOnly, Untitled and WithWindow, all false: the copy opens
                // writable, keeps its name, and has no window.
                presentation = presentations.Open(newPlayFileNameAndPath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                Microsoft.Office.Interop.PowerPoint.Slides oSlides = presentation.Slides;
                // If the presentation has no slides, retVal stays null and null is returned, as
                // the Visio export does for a document with no pages.
                if (oSlides != null && oSlides.Count > 0)
                {
                    // Interop Slides is 1-based, so this is the first slide; the SVG step below
                    // reads the same slide as Slides[0], since Aspose.Slides counts from 0.
                    var slide = oSlides[1];
                    var fileSettings = PowerPoint.Helpers.PlayHelper.GetPlaySettings(slide);
                    var fileParserSetting = PowerPoint.Helpers.PlayHelper.GetParserSettings(slide);
                    var fileGAESettings = PowerPoint.Helpers.PlayHelper.GetGAESettings(slide);
                    var drillSettings = PowerPoint.Helpers.PlayHelper.GetGAEDrillSettings(slide);
                    var playSettings = exportSettings.Merge(fileSettings);
                    var parserSettings = exportParserSettings.Merge(fileParserSetting);
                    var gaeSettings = exportGAESettings.Merge(fileGAESettings);
                    retVal = PowerPoint.Helpers.PlayHelper.ToSVGPage(slide, fillOptions);
                    if (retVal.Title == "Undefined")
                    {
                        retVal.Title = Path.GetFileNameWithoutExtension(filename);
                    }
                    retVal.SourceType = SourceType.PowerPoint;
                    retVal.PlaySettings = playSettings;
                    retVal.ParserSettings = parserSettings;
                    retVal.GAESettings = gaeSettings;
                    retVal.GAEDrillNotes = drillSettings;
                    retVal.WRSettings = PowerPoint.Helpers.PlayHelper.GetWRSettings(slide);
                    Marshal.ReleaseComObject(slide);
                    Marshal.ReleaseComObject(oSlides);
                    Marshal.ReleaseComObject(presentations);
                }
            }
            catch (Exception ex)
            {
                // The error is logged only and returned as an error page; the SVG step below is
                // then skipped.
                retVal = new SVGPage() { Error = ex };
                MessageHandler.HandleException("Visio", ex.Message, ex, logOnly: true);
            }
            finally
            {
                if (presentation != null)
                {
                    // The copy is saved and closed before Aspose.Slides opens the same path below,
                    // so PowerPoint no longer holds the file.
                    presentation.Save();
                    presentation.Close();
                    Marshal.ReleaseComObject(presentation);
                }
            }

            // Runs only when the interop pass produced a page without an error; a null or failed
            // result is returned as it is.
            if (retVal != null && retVal.Error == null)
            {
                // Write the file as an SVG
                try
                {
                    var filenameAndPath = PlayFile.GetRandomFilePathForExtension("svg");
                    // A second, independent load of the copy through Aspose.Slides renders the
                    // SVG; the interop objects have already been released at this point.
                    using (Presentation pres = new Presentation(newPlayFileNameAndPath))
                    {
                        using (FileStream fs = File.OpenWrite(filenameAndPath))
                        {

                            // Write the presentation as SVG to the file stream
                            pres.Slides[0].WriteAsSvg(fs);
                        }
                    }
                    // Filename is set only after WriteAsSvg returns and the stream is closed, so a
                    // page with a Filename had a finished write.
                    retVal.Filename = filenameAndPath;
                }
                catch (Exception ex)
                {
                    // A rendering failure keeps the title and settings already filled in and adds
                    // the error to them.
                    retVal.Error = ex;
                    MessageHandler.HandleException("Visio", ex.Message, ex, logOnly: true);
                }
                finally
                {
                    // The copy is deleted whether or not the SVG was written; an exception from
                    // Delete here is not caught.
                    File.Delete(newPlayFileNameAndPath);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Exports chosen slides of the active presentation in two passes over pagesToExport. The
        /// interop pass builds one SVGPage per number, and the Aspose.Slides pass then writes each
        /// SVG and fills in Filename by position. Exceptions propagate to the caller.
        /// </summary>
        internal static IEnumerable<SVGPage> PowerPointToSVG(int[] pagesToExport, PlaySettings exportSettings, GAESettings exportGAESettings, ParserSettings exportParserSettings, FillOptions fillOptions, IAppController appController)
        {
            if (appController.PowerPointApp == null) return new List<SVGPage>() { new SVGPage() { Error = new Exception("PowerPoint is not installed, cannot process plays") } };
            List<SVGPage> retVal = new List<SVGPage>();
            Microsoft.Office.Interop.PowerPoint.Presentation presentation = appController.PowerPointApp.ActivePresentation;
            string originalFilePath = presentation.FullName;
            var tempFilePath = PlayFile.GetRandomFilePathForExtension("pptx");
            // SaveCopyAs writes the current state, unsaved edits included, to the temp path
            // without changing the active presentation's own path or saved state.
            presentation.SaveCopyAs(tempFilePath, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
            Marshal.ReleaseComObject(presentation);
            // Setting this to null keeps the finally block below from closing the user's
            // presentation if Open fails.
            presentation = null;
            Microsoft.Office.Interop.PowerPoint.Presentations oPresSet = appController.PowerPointApp.Presentations;

            try
            {
                presentation = oPresSet.Open(tempFilePath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                Marshal.ReleaseComObject(oPresSet);

                Microsoft.Office.Interop.PowerPoint.Slides slides = presentation.Slides;

                if (pagesToExport == null)
                {
                    // A null selection means every slide, numbered from 1.
                    pagesToExport = GetAllPlays(slides.Count);
                }
                foreach (int pageNo in pagesToExport)
                {
                    var slide = slides[pageNo];
                    var fileSettings = PowerPoint.Helpers.PlayHelper.GetPlaySettings(slide);
                    var fileParserSettings = PowerPoint.Helpers.PlayHelper.GetParserSettings(slide);
                    var fileGAESettings = PowerPoint.Helpers.PlayHelper.GetGAESettings(slide);
                    var drillSettings = PowerPoint.Helpers.PlayHelper.GetGAEDrillSettings(slide);
                    var wrSettings = PowerPoint.Helpers.PlayHelper.GetWRSettings(slide);
                    var playSettings = exportSettings.Merge(fileSettings);
                    var parserSettings = exportParserSettings.Merge(fileParserSettings);
                    var gaeSettings = exportGAESettings.Merge(fileGAESettings);
                    var svgPage = PowerPoint.Helpers.PlayHelper.ToSVGPage(slide, fillOptions);
                    if (svgPage.Title == "Undefined")
                    {
                        svgPage.Title = Path.GetFileNameWithoutExtension(originalFilePath);
                    }
                    svgPage.SourceType = SourceType.PowerPoint;
                    svgPage.PlaySettings = playSettings;
                    svgPage.ParserSettings = parserSettings;
                    svgPage.GAESettings = gaeSettings;
                    svgPage.GAEDrillNotes = drillSettings;
                    svgPage.WRSettings = wrSettings;
                    retVal.Add(svgPage);

                    Marshal.ReleaseComObject(slide);
                }
                Marshal.ReleaseComObject(slides);
            }
            finally
            {
                if (presentation != null)
                {
                    // Saving the copy before closing it leaves it on disk for the Aspose.Slides
                    // pass below; the user's presentation is not touched.
                    presentation.Save();
                    presentation.Close();
                    Marshal.ReleaseComObject(presentation);
                }
            }

            using (Presentation pres = new Presentation(tempFilePath))
            {
                // The index i walks retVal in step with this loop. That works because both loops
                // iterate the same array in the same order and the first adds one page per number.
                // For example, {3, 1} fills retVal[0] from slide 3, read here as Slides[2], and
                // fills retVal[1] from Slides[0].
                int i = 0;
                // Write the file as an SVG
                foreach (int pageNo in pagesToExport)
                {
                    var slide = pres.Slides[pageNo - 1];
                    var filenameAndPath = PlayFile.GetRandomFilePathForExtension("svg");
                    using (FileStream fs = File.OpenWrite(filenameAndPath))
                    {

                        // Write the presentation as SVG to the file stream
                        slide.WriteAsSvg(fs);
                    }
                    retVal[i].Filename = filenameAndPath;
                    i++;
                }
            }

            // The copy is removed only after every SVG has been written; a failed delete is
            // ignored.
            try { File.Delete(tempFilePath); }
            catch { }

            return retVal;
        }

        /// <summary>
        /// Builds the 1-based page numbers 1 to pageCount, so 3 gives {1, 2, 3}; zero or a negative
        /// count gives an empty array, and nothing is exported.
        /// </summary>
        private static int[] GetAllPlays(int pageCount)
        {
            List<int> retVal = new List<int>();
            for (int i = 0; i < pageCount; i++)
            {
                retVal.Add(i + 1);
            }
            return retVal.ToArray();
        }
    }


}
