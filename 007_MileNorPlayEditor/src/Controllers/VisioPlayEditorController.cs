/*
 * Implements the Visio side of a play editor. It turns library settings into shape or drawing
 * library objects and opens a stencil master or drawing page for editing. It also exports the
 * active drawing or a hand-drawn card to vsdx, pdf, png or svg files. Visio objects are reached
 * from the single Application passed to the constructor, and settings, messages, wait panels and
 * the clipboard come from ServiceRegistry. Export requests go through ExportActiveDocument into
 * ExportDocument, which chooses whole-document or per-page output, and the written paths are
 * reported to PlayIndexChanges. Most COM references taken along the way are released in finally
 * blocks, in roughly reverse order of acquisition.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.PlayEditor.Forms;
using MileNor.PlayEditor.Interfaces;
using IPlayEditorItem = MileNor.PlayEditor.Interfaces.IPlayEditorItem;
using IPlayEditorLibrary = MileNor.PlayEditor.Interfaces.IPlayEditorLibrary;
using IPlayEditorController = MileNor.PlayEditor.Interfaces.IPlayEditorController;
using MileNor.PlayEditor.Models;
using MileNor.PlayEditor.Office.Visio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MileNor.Core;

namespace MileNor.PlayEditor.Controllers
{
    public class VisioPlayEditorController : IPlayEditorController
    {
        /// <summary>
        /// The Visio instance that every library object, document open and export in this class
        /// works through; the constructor rejects null, so later members never check it.
        /// </summary>
        private readonly Application _app;
        /// <summary>
        /// Builds a new list on each read, holding the same two extensions as the public
        /// SupportedExtensions property; used to ask the settings service for matching files and to
        /// filter its results.
        /// </summary>
        private IEnumerable<string> _supportedExtensions => new List<string> { ".vsdx", ".vssx" };
        public VisioPlayEditorController(Application app)
        {
            _app = app ?? throw new ArgumentNullException(nameof(app), "Visio application instance cannot be null.");
        }

        #region Interface Implementation

        /// <summary>
        /// Delegates to an Application extension, so the count reflects whichever document is
        /// active at the moment of the read.
        /// </summary>
        int IPlayEditorController.ActiveFilePageCount => _app.GetActivePageCount();

        string IPlayEditorController.OfficeType => "vis";

        IEnumerable<string> IPlayEditorController.SupportedExtensions => new List<string> { ".vsdx", ".vssx" };

        /// <summary>
        /// Returns an empty sequence when the type is null or empty, when no library is selected,
        /// or when the type is not one of the three names handled below.
        /// </summary>
        IEnumerable<IPlayEditorLibrary> IPlayEditorController.LoadPlayEditorLibraries(string libraryType, JALRITECLibrary selectedLibrary)
        {
            if (!string.IsNullOrEmpty(libraryType) && selectedLibrary != null)
            {
                var lib = ServiceRegistry.Get<IPlayEditorSettings>();

                // Settings are filtered again by file extension, ignoring case, so a setting whose
                // file is neither a drawing nor a stencil is dropped even if the service returned
                // it.
                var playEditorLibrarySettings = lib.GetPlayEditorSettingsForJALRITECLibrary(libraryType, selectedLibrary, _supportedExtensions)
                    .Where(x => _supportedExtensions.Contains(Path.GetExtension(x.FileName), StringComparer.OrdinalIgnoreCase));

                if (libraryType == "ShapeLibrary")
                {
                    // ToList forces the lazy filter to run now, so each library object is created
                    // once rather than on every enumeration by the caller.
                    return playEditorLibrarySettings.Select(x => (IPlayEditorLibrary)new PlayEditorShapesLibrary(_app, x)).ToList();
                }

                if (libraryType == "DrawingLibrary")
                {
                    return playEditorLibrarySettings.Select(x => (IPlayEditorLibrary)new PlayEditorDrawingsLibrary(_app, x)).ToList();
                }

                if (libraryType == "WalkThroughLibrary")
                {
                    // A walk-through list mixes both kinds: each setting's own LibraryType
                    // decides, and anything other than "ShapeLibrary" becomes a drawing library.
                    return playEditorLibrarySettings.Select(x => x.LibraryType == "ShapeLibrary"
                        ? new PlayEditorShapesLibrary(_app, x)
                        : (IPlayEditorLibrary)new PlayEditorDrawingsLibrary(_app, x)).ToList();
                }

                return Enumerable.Empty<IPlayEditorLibrary>();
            }

            return Enumerable.Empty<IPlayEditorLibrary>();
        }

        /// <summary>
        /// Opens the library file in Visio and brings the selected item into view: a stencil master
        /// opens in its edit window, a drawing page is made active, and any other item is selected
        /// as a shape on page one.
        /// </summary>
        void IPlayEditorController.EditLibrary(string libraryType, IPlayEditorLibrary selectedLibrary, IPlayEditorItem selectedItem)
        {
            Document visioDocument = null;
            Masters masters = null;
            Master master = null;
            Window window = null;
            Microsoft.Office.Interop.Visio.Pages pages = null;

            try
            {
                // The comparison is exact and case-sensitive, unlike the filter in
                // LoadPlayEditorLibraries, so only a lowercase ".vssx" takes the stencil branch.
                if (Path.GetExtension(selectedLibrary.Filename) == ".vssx")
                {
                    // Open the stencil file (VSSX)
                    visioDocument = _app.OpenDocument(selectedLibrary.Filename, false, true);
                    masters = visioDocument.Masters;

                    // An empty stencil or no selected item leaves the stencil open without opening
                    // a master.
                    if (masters.Count > 0 && selectedItem != null)
                    {
                        // Indexing Masters by a name that does not exist throws, and the empty
                        // catch means a missing master simply leaves the stencil open with no edit
                        // window.
                        try
                        {
                            // Retrieve the master by its name
                            master = masters[selectedItem.Name];

                            // Open the master in edit mode (redirects to the first page in edit mode)
                            window = master.OpenDrawWindow();
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // Open the drawing file (VSDX)
                    visioDocument = _app.OpenDocument(selectedLibrary.Filename, false, true);

                    // With no selected item the drawing is only opened and no page or shape is
                    // looked up.
                    if (selectedItem != null)
                    {
                        pages = visioDocument.Pages;

                        // Only a drawing library matches items to pages; any other type treats the
                        // item name as a shape on the first page.
                        if (libraryType == "DrawingLibrary")
                        {
                            // Find the page by its name and activate it
                            for (int i = 1; i <= pages.Count; i++)
                            {
                                // Visio collections are 1-based, so the loop runs from 1 to Count
                                // inclusive.
                                Page page = null;
                                try
                                {
                                    page = pages[i];
                                    if (page.Name == selectedItem.Name)
                                    {
                                        Window activeWindow = null;
                                        try
                                        {
                                            // If Visio reports no active window the matching page
                                            // is found but not shown, and the loop still stops.
                                            if (_app.TryGetActiveWindow(out activeWindow))
                                            {
                                                activeWindow.Page = page;
                                            }
                                        }
                                        finally
                                        {
                                            if (activeWindow != null) Marshal.ReleaseComObject(activeWindow);
                                        }
                                        // The break leaves the loop after the first page with a
                                        // matching name, and the enclosing finally still releases
                                        // that page.
                                        break;
                                    }
                                }
                                catch (COMException)
                                {
                                }
                                finally
                                {
                                    // A COMException on one page is swallowed and the search moves
                                    // on to the next page, so a single bad page does not stop the
                                    // lookup.
                                    if (page != null) Marshal.ReleaseComObject(page);
                                }
                            }
                        }
                        else
                        {
                            Page page = null;
                            Shapes shapes = null;
                            Shape shape = null;
                            Window activeWindow = null;

                            try
                            {
                                // Find the shape by its ID on the first page and select it
                                page = pages[1];
                                shapes = page.Shapes;
                                // Indexing Shapes by the item name throws a COMException when no
                                // such shape exists, which the catch below absorbs.
                                shape = shapes[selectedItem.Name];

                                if (_app.TryGetActiveWindow(out activeWindow))
                                {
                                    // Clearing the selection first leaves the found shape as the
                                    // only selected object.
                                    activeWindow.DeselectAll();
                                    activeWindow.Select(shape, (short)VisSelectArgs.visSelect);
                                }
                            }
                            catch (COMException)
                            {
                                // If the shape is not found, we ignore it (Hard coded TagPlay Playlist refrences)
                            }
                            finally
                            {
                                if (activeWindow != null) Marshal.ReleaseComObject(activeWindow);
                                if (shape != null) Marshal.ReleaseComObject(shape);
                                if (shapes != null) Marshal.ReleaseComObject(shapes);
                                if (page != null) Marshal.ReleaseComObject(page);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Releasing these references does not close the document or the master edit
                // window; they stay open in Visio for the user.
                if (window != null) Marshal.ReleaseComObject(window);
                if (master != null) Marshal.ReleaseComObject(master);
                if (pages != null) Marshal.ReleaseComObject(pages);
                if (visioDocument != null) Marshal.ReleaseComObject(visioDocument);
            }
        }

        /// <summary>
        /// Returns null when any argument is missing or when no setting has the same Name as the
        /// selected library; unlike LoadPlayEditorLibraries, the results are not filtered by
        /// extension.
        /// </summary>
        PlayEditorLibrarySettings IPlayEditorController.GetLibrarySettings(string libraryType, JALRITECLibrary library, IPlayEditorLibrary selectedLibrary)
        {
            PlayEditorLibrarySettings playEditorLibrarySettings = null;

            if (!string.IsNullOrEmpty(libraryType) && selectedLibrary != null && library != null)
            {
                var lib = ServiceRegistry.Get<IPlayEditorSettings>();
                var settings = lib.GetPlayEditorSettingsForJALRITECLibrary(libraryType, library, _supportedExtensions);

                // If several settings share the name, the first one returned by the service wins.
                playEditorLibrarySettings = settings.FirstOrDefault(x => x.Name == selectedLibrary.Name);
            }

            return playEditorLibrarySettings;
        }

        /// <summary>
        /// Looks up fresh settings for an already loaded library by name and hands them to the
        /// library so it can refresh itself.
        /// </summary>
        void IPlayEditorController.ReloadLibrary(string libraryType, JALRITECLibrary selectedLibrary, IPlayEditorLibrary library)
        {
            if (!string.IsNullOrEmpty(libraryType) && selectedLibrary != null && library != null)
            {
                var lib = ServiceRegistry.Get<IPlayEditorSettings>();
                var settings = lib.GetPlayEditorSettingsForJALRITECLibrary(libraryType, selectedLibrary, _supportedExtensions);

                // Find the library in the updated settings
                var reloadedLibrarySettings = settings.FirstOrDefault(x =>
                        !string.IsNullOrEmpty(x.FileName) &&
                        File.Exists(x.FileName) &&
                        x.Name == library.Name);

                // When nothing matched, reloadedLibrarySettings is null, and that null is passed
                // to the library as is.
                if (lib != null)
                {
                    // Use the ReloadLibrary method to update the library
                    library.ReloadLibrary(reloadedLibrarySettings);
                }
            }
        }

        /// <summary>
        /// Closes each library in turn; a null sequence is a no-op.
        /// </summary>
        void IPlayEditorController.UnLoadPlayEditorLibraries(IEnumerable<IPlayEditorLibrary> libraries)
        {
            // Ensure the libraries parameter is not null
            if (libraries != null)
            {
                // Iterate through the libraries and close each one
                foreach (var library in libraries)
                {
                    // Each close is wrapped separately, so one library that fails to close is
                    // reported and the rest are still closed.
                    try
                    {
                        library.CloseLibrary();
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException($"An error occurred closing the library '{library.Name}'.", ex, null, true, null);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the user for a page range through the export form and exports with the folder, type
        /// and naming options stored in the settings service.
        /// </summary>
        void IPlayEditorController.ExportActiveFile()
        {
            try
            {
                int[] range;
                // The page count passed in lets the form offer ranges for the active document; if
                // the user cancels, nothing is exported and no message is shown.
                if (ExportForm.TryGetExportSettings(_app.GetActivePageCount(), "vis", out range))
                {
                    var settings = ServiceRegistry.Get<IPlayEditorSettings>();

                    // No tag play data is passed and hideWait keeps its default of true, so a
                    // per-page export hides its wait panel when done.
                    var files = ExportActiveDocument(settings.ExportFolder, settings.PageFile, settings.FileType, settings.UseNotes, settings.NumberPrefix, range, null);
                    PlayIndexChanges.FilesChanged(files);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one in the settings or index update, is reported here and
                // not rethrown to the caller.
                ServiceRegistry.MessageService.HandleException("An error occurred while exporting the document", ex, null, false, null);
            }
        }

        /// <summary>
        /// Export for callers that supply all options; returns false with null files on any
        /// exception, after the error has been reported.
        /// </summary>
        bool IPlayEditorController.TryExportActiveFile(string folder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData, out IEnumerable<string> files)
        {
            try
            {
                // hideWait is false here, so a per-page export leaves its wait panel showing and
                // the caller must hide it.
                files = ExportActiveDocument(folder, pageOrFile, fileType, useNotes, numberPrefix, range, playData, false);
                PlayIndexChanges.FilesChanged(files);

                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while exporting the document", ex, null, false, null);
                files = null;

                return false;
            }
        }

        /// <summary>
        /// Writes one vsdx file per tag value, each holding a copy of the card page with that value
        /// stored as a user property.
        /// </summary>
        bool IPlayEditorController.TryExportHandDrawCards(string exportFolder, string filename, string cardName, TagPlayData tagPlayData, out IEnumerable<string> exportedFiles)
        {
            Document document = null;
            Page sourcePage = null;

            // There is no catch here, so an exception from opening, copying or saving reaches the
            // caller instead of producing false; the finally still releases the source references.
            try
            {
                var files = new List<string>();

                // Ensure the export folder exists
                if (!Directory.Exists(exportFolder))
                    Directory.CreateDirectory(exportFolder);

                // Open the source document
                string baseFileName = Path.GetFileName(filename);
                // The source file is opened as its own document rather than taken from the active
                // window, so the user's active drawing is untouched.
                document = _app.OpenDocument(filename, true, false);

                // Find the page with the matching card name
                if (document.TryGetPageByName(cardName, out sourcePage))
                {
                    var docService = ServiceRegistry.Get<IOfficeApplicationService>();

                    // Iterate through the tag play data and export each page with the updated properties
                    for (int i = 0; i < tagPlayData.Data.Count; i++)
                    {
                        // Indexes whose value cannot be read are skipped, so fewer files than data
                        // entries may be written without an error.
                        if (tagPlayData.TryGetPlayData(i, out var tagValue))
                        {
                            // Create the export filename with the padded number prefix
                            string paddedNumber = FormatHelper.GetPaddedNumber(i, tagPlayData.Data.Count);
                            string exportedFilename = $"{paddedNumber}-{baseFileName}";
                            string filePath = Path.Combine(exportFolder, exportedFilename);

                            Document exportDocument = null;
                            Microsoft.Office.Interop.Visio.Pages exportPages = null;
                            Page exportPage = null;

                            try
                            {
                                // Create a new document and copy the page into it
                                if (docService.TryOpenNewDocument(false, false, out exportDocument))
                                {
                                    exportPages = exportDocument.Pages;
                                    // A new document is expected to start with one page, which
                                    // receives the copy; any other pages it has are saved along
                                    // with it.
                                    exportPage = exportPages[1];
                                    sourcePage.CopyTo(exportPage, false);

                                    // The tag name is the same for every file; only the value
                                    // changes with the index.
                                    exportPage.SetUserProperty(tagPlayData.TagName, tagValue);
                                    exportDocument.SaveAs(filePath);
                                    files.Add(filePath);
                                }
                            }
                            finally
                            {
                                if (exportPage != null) Marshal.ReleaseComObject(exportPage);
                                if (exportPages != null) Marshal.ReleaseComObject(exportPages);
                                if (exportDocument != null)
                                {
                                    // Marking the document as saved before Close lets it close
                                    // without a save prompt, including when SaveAs was never
                                    // reached.
                                    if (!exportDocument.Saved) exportDocument.Saved = true;
                                    exportDocument.Close();
                                    Marshal.ReleaseComObject(exportDocument);
                                }
                            }
                        }
                    }

                    exportedFiles = files;
                    // True only when at least one file was written, so data with no readable
                    // values returns false even though the card was found.
                    return files.Count > 0;
                }
            }
            finally
            {
                if (sourcePage != null) Marshal.ReleaseComObject(sourcePage);
                if (document != null) Marshal.ReleaseComObject(document);
            }

            exportedFiles = null;
            return false;
        }

        #endregion

        #region Export Steps

        /// <summary>
        /// Exports whichever document is active; the document reference is released here after
        /// ExportDocument returns, so ExportDocument must not keep it.
        /// </summary>
        private IEnumerable<string> ExportActiveDocument(string folder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData = null, bool hideWait = true)
        {
            Document document = null;
            // tempPath is never set in this method, so the cleanup block below does not run.
            string tempPath = null;

            try
            {
                // Check for an active document
                if (_app.TryGetActiveDocument(out document))
                {
                    // Export the document
                    return ExportDocument(document, folder, pageOrFile, fileType, useNotes, numberPrefix, range, playData, hideWait);
                }
                else
                {
                    // A missing active document is a warning, not an error: an empty list comes
                    // back and callers still report it to the index.
                    ServiceRegistry.MessageService.HandleWarning("No active document found to export.", null, false);
                    return new List<string>();
                }
            }
            finally
            {
                // Clean up temporary file
                if (!string.IsNullOrEmpty(tempPath) && File.Exists(tempPath))
                {
                    try
                    {
                        File.Delete(tempPath);
                    }
                    catch
                    {
                        // Ignore errors during cleanup
                    }
                }

                if (document != null) Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Chooses between writing the whole document as one file and writing one file per page,
        /// then shows a success alert and returns the written paths.
        /// </summary>
        private IEnumerable<string> ExportDocument(Document document, string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData = null, bool hideWait = true)
        {
            List<string> files = new List<string>();

            // Get the page names from the document.
            List<string> pageNames = null;
            // Page names are read only when useNotes is set; otherwise every per-page file is
            // named after the document.
            if (useNotes)
            {
                pageNames = document.GetPageNames().ToList();
            }
            // Check if we actually retrieved any slide names.
            bool hasSlideNames = pageNames != null && pageNames.Count > 0;

            // The type is lowercased first, so "PDF" and "pdf" behave the same, and a "pptx"
            // request is treated as a Visio drawing.
            fileType = fileType.ToLower();
            if (fileType == "pptx") fileType = "vsdx";

            // Ensure the target folder exists
            if (!Directory.Exists(exportFolder))
            {
                Directory.CreateDirectory(exportFolder);
            }

            // Save the document
            string baseFileName = Path.GetFileNameWithoutExtension(document.FullName);

            // If exporting the whole document, skip pages
            if (pageOrFile != "slide" && (fileType == "vsdx" || fileType == "pdf"))
            {
                // Ensure the export file name is valid
                string pathName = Path.Combine(exportFolder, $"{baseFileName}.{fileType}");
                // The unique path avoids overwriting an existing export of the same name.
                string uniquePathName = FileHelper.GetUniqueFilePath(pathName);

                // A vsdx export always builds a temporary document holding the requested pages
                // (all of them when no range is given), so the open document keeps its own name.
                if (fileType == "vsdx" && (range == null || range.Length == 0))
                {
                    // The page count is read once and the Pages reference released straight away,
                    // since only the number is needed to build the range.
                    var documentPages = document.Pages;
                    int documentPageCount = documentPages.Count;
                    Marshal.ReleaseComObject(documentPages);
                    range = ExportRange.GetRangeForCount(documentPageCount);
                }

                // A null or empty range exports a pdf of the document as it stands; any other
                // range builds a temporary document holding just those pages.
                if (range == null || range.Length == 0)
                {
                    // Most export options don't work with macros disabled, instead stnadard SaveAs must be used
                    if (fileType == "pdf")
                    {
                        // Prints every page of the open document to a single pdf without building
                        // a copy.
                        document.ExportAsFixedFormat(
                        VisFixedFormatTypes.visFixedFormatPDF,
                        uniquePathName,
                        VisDocExIntent.visDocExIntentPrint,
                        VisPrintOutRange.visPrintAll,
                        1,
                        -1,
                        false,
                        true,
                        true,
                        true,
                        false);
                    }
                    else
                    {
                        document.SaveAs(uniquePathName);
                    }

                    files.Add(uniquePathName);
                }
                else
                {
                    // The selected pages are copied into a new hidden document, which is saved
                    // under the export name and then closed without touching the original.
                    Document newDocument = null;
                    Microsoft.Office.Interop.Visio.Pages newPages = null;
                    Microsoft.Office.Interop.Visio.Pages pages = null;
                    Dictionary<string, object> selectionState = null;

                    try
                    {
                        pages = document.Pages;
                        newDocument = _app.NewDocument(false, false);
                        newPages = newDocument.Pages;

                        // Preserve the current selection state in the new document
                        selectionState = ServiceRegistry.ClipboardService.Store();

                        // Iterate through the range of pages to export and copy them
                        int position = 0;
                        foreach (int i in range)
                        {
                            Page sourcePage = null;
                            Page exportPage = null;
                            position++;
                            try
                            {
                                sourcePage = pages[i];

                                // Add or retrieve the corresponding page in the new document
                                if (newPages.Count < position)
                                {
                                    // add a new page
                                    exportPage = newPages.Add();
                                }
                                else
                                {
                                    // get the existing page
                                    exportPage = newPages[position];
                                }

                                // Copy the source page, and its name, to the new document
                                sourcePage.CopyTo(exportPage, false);
                                // Copying the content does not carry the page name, so it is set
                                // afterwards to keep the source names.
                                exportPage.Name = sourcePage.Name;

                                // Apply user properties to the copied page
                                if (playData != null && playData.TryGetPlayData(i - 1, out var tagValue))
                                {
                                    exportPage.SetUserProperty(playData.TagName, tagValue);
                                }
                            }
                            finally
                            {
                                if (sourcePage != null) Marshal.ReleaseComObject(sourcePage);
                                if (exportPage != null) Marshal.ReleaseComObject(exportPage);
                            }
                        }

                        // Most export options don't work with macros disabled, instead stnadard SaveAs must be used
                        if (fileType == "pdf")
                        {
                            newDocument.ExportAsFixedFormat(
                                VisFixedFormatTypes.visFixedFormatPDF,
                                uniquePathName,
                                VisDocExIntent.visDocExIntentPrint,
                                VisPrintOutRange.visPrintAll,
                                1,
                                -1,
                                false,
                                true,
                                true,
                                true,
                                false);
                        }
                        else
                        {
                            newDocument.SaveAs(uniquePathName);
                        }

                        files.Add(uniquePathName);
                    }
                    finally
                    {
                        // Restore the original selection state
                        if (selectionState != null)
                            ServiceRegistry.ClipboardService.Restore(selectionState);

                        if (newPages != null) Marshal.ReleaseComObject(newPages);
                        if (pages != null) Marshal.ReleaseComObject(pages);
                        if (newDocument != null)
                        {
                            // The temporary document is marked as saved before Close so closing it
                            // cannot raise a save prompt.
                            if (!newDocument.Saved) newDocument.Saved = true;
                            newDocument.Close();
                            Marshal.ReleaseComObject(newDocument);
                        }
                    }
                }
            }
            else
            {
                Microsoft.Office.Interop.Visio.Pages pages = null;
                try
                {
                    // The wait panel is shown before any page work so the user sees progress
                    // across a long page loop.
                    ServiceRegistry.WaitingService.ShowPanelWait("Starting page export...");
                    pages = document.Pages;

                    int pageCount = pages.Count;
                    // Only a null range is replaced with the full page count; an empty array
                    // exports no pages and ends with an empty list.
                    if (range == null) range = ExportRange.GetRangeForCount(pageCount);

                    foreach (int i in range)
                    {
                        Page page = null;
                        ServiceRegistry.WaitingService.UpdateMessage($"Exporting slide {i} of {pageCount}...");

                        // This page reference is not released explicitly; the forced collection at
                        // the end of each iteration lets its wrapper be finalized.
                        page = pages[i];

                        // Construct the page name using the slide name or fallback to the base file name
                        string fileNameText = hasSlideNames && !string.IsNullOrEmpty(pageNames[i - 1])
                            ? pageNames[i - 1]
                            : baseFileName;

                        // Make the file name valid
                        string validFileName = FileHelper.MakeValidFileName(fileNameText, "_");

                        // Add the padded number to the file name
                        string paddedNumber = FormatHelper.GetPaddedNumber(i, pageCount);
                        string pageName;

                        // If we actually got a valid slide name
                        if (hasSlideNames && !string.IsNullOrEmpty(pageNames[i - 1]))
                        {
                            // A real page name is numbered only when numberPrefix is set. Page 3
                            // named "Kickoff" with the prefix becomes "{padded}-Kickoff"; without
                            // it, just "Kickoff".
                            pageName = numberPrefix ? $"{paddedNumber}-{validFileName}" : validFileName;
                        }
                        else
                        {
                            // Without a page name the number is always added, before or after the
                            // document name, so files for different pages still get different
                            // names.
                            pageName = numberPrefix ? $"{paddedNumber}-{validFileName}" : $"{validFileName}{paddedNumber}";
                        }

                        // Construct the full path for the exported file
                        string paprepPathName = Path.Combine(exportFolder, $"{pageName}.{fileType.ToLower()}");
                        string uniquePathName = FileHelper.GetUniqueFilePath(paprepPathName);

                        try
                        {
                            switch (fileType)
                            {
                                case "vsdx":
                                    string tagValue = null;
                                    string tagName = null;

                                    if (playData != null)
                                    {
                                        tagName = playData.TagName;
                                        playData.TryGetPlayData(i - 1, out tagValue);
                                    }

                                    // Export using macro with updated user properties
                                    _app.ExportPage(page, uniquePathName, false, tagName, tagValue);

                                    files.Add(uniquePathName);
                                    break;

                                case "pdf":
                                    // Exports only page i, from i to i, out of the original
                                    // document into its own pdf.
                                    document.ExportAsFixedFormat(
                                        VisFixedFormatTypes.visFixedFormatPDF,
                                        uniquePathName,
                                        VisDocExIntent.visDocExIntentPrint,
                                        VisPrintOutRange.visPrintFromTo,
                                        i, i,
                                        false,
                                        true,
                                        true,
                                        true,
                                        false);
                                    files.Add(uniquePathName);
                                    break;
                                    
                                case "png":
                                    _app.ExportPageAsPngScaled(page, uniquePathName);
                                    files.Add(uniquePathName);
                                    break;

                                case "svg":
                                    // Unlike the other types, svg export is called on the page
                                    // itself, with the retry arguments passed as they stand.
                                    page.ExportRetry(uniquePathName, false, 5, 200, 300);
                                    files.Add(uniquePathName);
                                    break;

                                default:
                                    // Any other type, such as "jpg", ends the loop with an
                                    // exception; files already written stay on disk but the list
                                    // is not returned.
                                    throw new NotSupportedException($"Unsupported file type: {fileType}");
                            }

                            // Collecting and waiting for finalizers after each page frees the COM
                            // wrappers left by that page before the next one starts.
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        }
                        catch (Exception)
                        {
                            // Rethrowing with throw keeps the original stack trace; the first
                            // failing page ends the whole export.
                            throw;
                        }
                    }
                }
                finally
                {
                    // When hideWait is false the panel stays visible and closing it is left to the
                    // caller.
                    if (hideWait) ServiceRegistry.WaitingService.Hide();
                }
            }

            // The alert is shown after both the whole-document and the per-page paths, including
            // when the range produced no files.
            ServiceRegistry.AlertService.ShowSuccess(
                $"The document {Path.GetFileName(document.FullName)} was successfully exported.",
                "Export Successful");

            return files;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Handles the one key this editor reacts to and tells the caller whether the key was
        /// consumed.
        /// </summary>
        bool IPlayEditorController.HandleKeyDown(int keyDown)
        {
            // Check for the backslash key press
            if (keyDown == (int)System.Windows.Forms.Keys.Oem5)
            {
                // RefocusPage is an Application extension called only for the Oem5 key; every
                // other key is left to the host.
                _app.RefocusPage();
                // Return true to indicate the event was handled
                return true;
            }

            // Return false to indicate the event was not handled
            return false;
        }

        #endregion
    }
}
