/*
 * Exports Visio documents, either the active one or one opened from a path, into per-page files.
 * SVG requests go through the Visio pages themselves, with file names built from page names or the
 * document name. Every other type goes to AsposeDiagramsHelper.Export; for the active document
 * that export runs on a temporary .vsdx snapshot, so the open document is left as it is. EMF and
 * PNG methods write one temporary file per page and return the paths, and EMF pages are also
 * probed for debug logging. COM objects taken here are released in finally blocks, and documents
 * opened from a path are marked saved and closed.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace MileNor.Core.Services
{
    using Pages = Microsoft.Office.Interop.Visio.Pages;
    public class ExportVisioService : IExportService
    {
        /// <summary>
        /// Used to open, create and export documents; this class never releases or closes it.
        /// </summary>
        private IVApplication _app;
        public ExportVisioService(IVApplication app)
        {
            _app = app;
        }

        /// <summary>
        /// Whatever path is taken, the finally deletes any snapshot and releases the active
        /// document's COM reference without closing it. With no active document an
        /// InvalidOperationException is thrown.
        /// </summary>
        IEnumerable<string> IExportService.ExportActiveFile(string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData)
        {
            List<string> exportedPaths = new List<string>();
            Document documentToExport = null; // The active document.
            string snapshotPath = null;       // Set when we snapshot the active document to a temp file.
            try
            {
                if (VisioDocumentExtensions.TryGetActiveDocument(this._app, out documentToExport))
                {
                    // SVG is exported page by page straight from the active document; every other
                    // type is exported from a .vsdx snapshot copy of it.
                    if (IsSvg(fileType))
                    {
                        // With useNotes, page names are taken in page order and used by position
                        // as SVG file names; with null names the document name is used instead.
                        List<string> pageNames = useNotes ? documentToExport.GetPageNames().ToList() : null;
                        return ExportPagesToSvgFiles(documentToExport, exportFolder, pageNames,
                                                     numberPrefix, range);
                    }
                    snapshotPath = FileHelper.GetTempPathForFile("JALRITECPlayEditorExport", documentToExport.Name, ".vsdx");
                    // Clears any leftover file at the temp path before the snapshot is written
                    // there.
                    FileHelper.SafeDeleteFile(snapshotPath);
                    SnapshotDocument(documentToExport, snapshotPath);
                    // The returned paths come from exporting the snapshot; the finally runs only
                    // after this call finishes, so the snapshot exists for the whole export.
                    return AsposeDiagramsHelper.Export(snapshotPath, exportFolder, pageOrFile, fileType, useNotes, numberPrefix, range, playData);
                }
                throw new InvalidOperationException("No active document found.");
            }
            finally
            {
                // Delete failures are ignored so cleanup cannot replace the export result or its
                // exception.
                if (!string.IsNullOrEmpty(snapshotPath) && File.Exists(snapshotPath))
                {
                    try { File.Delete(snapshotPath); }
                    catch { }
                }
                if (documentToExport != null)
                    Marshal.ReleaseComObject(documentToExport);
            }
        }

        IEnumerable<string> IExportService.ExportFile(string fileToExport, string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData) 
        {
            if (IsSvg(fileType))
            {
                // No explicit names here, so useNotes alone decides whether
                // ExportFilePagesToSvgFiles reads page names from the opened file.
                return ExportFilePagesToSvgFiles(fileToExport, exportFolder, useNotes, null, numberPrefix, range);
            }
            else 
                return AsposeDiagramsHelper.Export(fileToExport, exportFolder, pageOrFile, fileType, useNotes, numberPrefix, range, playData);
        }

        /// <summary>
        /// Save the active document as a standalone .vsdx snapshot at targetPath.
        ///
        /// When the document is saved on disk, the file is copied directly. Otherwise a new
        /// document is built from copies of the source pages and saved to targetPath.
        /// </summary>
        private void SnapshotDocument(Document document, string targetPath)
        {
            // Fast path: the document is saved on disk, so its bytes are already a valid current
            // .vsdx, and a byte-copy snapshots it while leaving the active document untouched.
            if (document.Saved)
            {
                string liveFile = OneDriveHelper.ToLocalPath(document.FullName);
                // FullName is turned into a local path first; a web address, or a path with no
                // file on disk, falls through to the page-copy route below.
                if (!string.IsNullOrEmpty(liveFile) && !liveFile.StartsWith("http", StringComparison.OrdinalIgnoreCase)
                    && File.Exists(liveFile))
                {
                    File.Copy(liveFile, targetPath, overwrite: true);
                    return;
                }
            }

            // Fallback: build a fresh .vsdx from the source document's pages, leaving the source untouched.
            Document newDoc = null;
            Pages sourcePages = null;
            Pages newPages = null;
            try
            {
                sourcePages = document.Pages;
                // The new document is created in the same application and is closed in the finally
                // whether or not the copy succeeds.
                newDoc = VisioDocumentExtensions.NewDocument(this._app, false, false);
                newPages = newDoc.Pages;

                // Visio collections are 1-based, so i runs from 1 to Count.
                for (int i = 1; i <= sourcePages.Count; i++)
                {
                    Page sourcePage = null;
                    Page newPage = null;
                    try
                    {
                        sourcePage = sourcePages[i];
                        // Reuses any page the new document already has and adds the rest: if it
                        // starts with one page and the source has three, page 1 is reused and
                        // pages 2 and 3 are added.
                        if (newPages.Count < i) newPage = newPages.Add();
                        else newPage = newPages[i];
                        VisioPageExtensions.CopyTo(sourcePage, newPage, false);

                        // Give the copied page the source page's name.
                        try { newPage.Name = sourcePage.Name; } catch { }
                    }
                    finally
                    {
                        // Both page references are released on every pass, even when CopyTo
                        // throws.
                        if (newPage != null) Marshal.ReleaseComObject(newPage);
                        if (sourcePage != null) Marshal.ReleaseComObject(sourcePage);
                    }
                }

                // SaveAs must run before the finally closes the new document; if it throws, the
                // document is still closed without being saved.
                newDoc.SaveAs(targetPath);
            }
            finally
            {
                if (newPages != null) Marshal.ReleaseComObject(newPages);
                if (sourcePages != null) Marshal.ReleaseComObject(sourcePages);
                if (newDoc != null)
                {
                    // Mark the new document as saved so closing it never prompts.
                    if (!newDoc.Saved) newDoc.Saved = true;
                    newDoc.Close();
                    Marshal.ReleaseComObject(newDoc);
                }
            }
        }

        /// <summary>
        /// Overload with explicit page names: useNotes is fixed to false and playData to null, so
        /// the given list alone supplies the names.
        /// </summary>
        IEnumerable<string> IExportService.ExportFile(string fileToExport, string exportFolder, string pageOrFile, string fileType, List<string> pageNames, bool numberPrefix, int[] range) 
        {
            if (IsSvg(fileType))
            {
                return ExportFilePagesToSvgFiles(fileToExport, exportFolder, false, pageNames, numberPrefix, range);
            }
            else 
                return AsposeDiagramsHelper.Export(fileToExport, exportFolder, pageOrFile, fileType, pageNames, numberPrefix, range, null);
        }

        private static bool IsSvg(string fileType)
        {
            // Case-insensitive, so "SVG" also matches; null or any other type takes the
            // AsposeDiagramsHelper path.
            return string.Equals(fileType, "svg", StringComparison.OrdinalIgnoreCase);
        }

        private List<string> ExportFilePagesToSvgFiles(string fileToExport, string exportFolder, bool useNotes, List<string> pageNames, bool numberPrefix, int[] range)
        {
            Document document = null;
            try
            {
                // EndUpdate sits in the finally so each BeginUpdate is paired with it even when
                // opening or exporting throws.
                this._app.BeginUpdate();
                document = VisioDocumentExtensions.OpenDocument(this._app, fileToExport, true, true);

                // Explicit names win; names are read from the file only when useNotes is set and
                // none were given.
                if (useNotes && pageNames == null)
                {
                    pageNames = document.GetPageNames().ToList();
                }

                return ExportPagesToSvgFiles(document, exportFolder, pageNames, numberPrefix, range);
            }
            finally
            {
                if (document != null)
                {
                    // Any change made while the document was open is discarded so Close does not
                    // stop to ask about saving.
                    if (!document.Saved) document.Saved = true;
                    document.Close();
                    Marshal.ReleaseComObject(document);
                }
                this._app.EndUpdate();
            }
        }

        private List<string> ExportPagesToSvgFiles(Document document, string exportFolder, List<string> pageNames, bool numberPrefix, int[] range)
        {
            List<string> exportedPaths = new List<string>();
            if (!Directory.Exists(exportFolder)) Directory.CreateDirectory(exportFolder);

            Pages pages = null;
            // Only hide the wait panel at the end if it was not already showing.
            bool pageOwnsWait = !ServiceRegistry.WaitingService.IsShowing;
            try
            {
                // The panel is shown, or its message replaced, even when an outer caller already
                // shows it; only the final hide depends on pageOwnsWait.
                ServiceRegistry.WaitingService.ShowPanelWait("Starting page export...");
                pages = document.Pages;
                int total = pages.Count;
                // A null or empty range is replaced by the one ExportRange.GetRangeForCount builds
                // from the page count.
                if (range == null || range.Length == 0)
                    range = ExportRange.GetRangeForCount(total);

                string baseName = Path.GetFileNameWithoutExtension(document.Name);
                foreach (int pageNo in range)
                {
                    // Numbers outside 1..total are skipped silently: with total 5 and range {0, 2,
                    // 9} only page 2 is exported.
                    if (pageNo < 1 || pageNo > total) continue;
                    ServiceRegistry.WaitingService.UpdateMessage(
                        string.Format("Exporting page {0} of {1}...", pageNo, total));
                    Page page = null;
                    try
                    {
                        page = pages[pageNo];

                        // pageNames is indexed by pageNo - 1, so a list shorter than the page
                        // count, or an empty entry, leaves that page unnamed.
                        bool pageHasName = pageNames != null && pageNo - 1 < pageNames.Count && !string.IsNullOrEmpty(pageNames[pageNo - 1]);

                        string fileName = FileHelper.MakeValidFileName(pageHasName ? pageNames[pageNo - 1] : baseName, "_");
                        string paddedNumber = FormatHelper.GetPaddedNumber(pageNo, total);

                        string outputFileName;
                        // For padded number N and a document whose valid base name is "Plan", a
                        // page named "Intro" becomes "N-Intro" with numberPrefix or "Intro"
                        // without; an unnamed page becomes "N-Plan" or "PlanN", so unnamed pages
                        // always carry their number.
                        if (pageHasName)
                        {
                            outputFileName = numberPrefix
                                ? paddedNumber + "-" + fileName
                                : fileName;
                        }
                        else
                        {
                            outputFileName = numberPrefix
                                ? paddedNumber + "-" + fileName
                                : fileName + paddedNumber;
                        }

                        // The path returned by GetUniqueFilePath, not the requested one, is the
                        // one exported to and returned.
                        var filePathForPage = FileHelper.GetUniqueFilePath(
                            Path.Combine(exportFolder, outputFileName + ".svg"));

                        page.ExportRetry(filePathForPage, false, 5, 200, 300d);
                        exportedPaths.Add(filePathForPage);
                    }
                    finally
                    {
                        if (page != null) Marshal.ReleaseComObject(page);
                    }
                }

                return exportedPaths;
            }
            finally
            {
                if (pages != null) Marshal.ReleaseComObject(pages);
                if (pageOwnsWait) ServiceRegistry.WaitingService.Hide();
            }
        }

        IEnumerable<string> IExportService.Export(string exportFolder, string fileName, string name, TagPlayData playData)
        {
            // Passes straight to AsposeDiagramsHelper.Export; no Visio document is touched.
            return AsposeDiagramsHelper.Export(exportFolder, fileName, name, playData);
        }

        /// <summary>
        /// Opens filePath, exports every page number in the default range to EMF, then marks the
        /// document saved and closes it.
        /// </summary>
        List<string> IExportService.FileToEmfs(string filePath)
        {
            Document document = null;
            try
            {
                this._app.BeginUpdate();
                document = VisioDocumentExtensions.OpenDocument(this._app, filePath, true, true); // Open DocumentSilently

                return ExportPagesToEmf(document);
            }
            finally
            {
                if (document != null)
                {
                    if (!document.Saved) document.Saved = true;
                    document.Close();
                    Marshal.ReleaseComObject(document);
                }
                this._app.EndUpdate();
            }
        }

        /// <summary>
        /// Works on the active document, which is released but not closed; with no active document
        /// it returns an empty list rather than throwing.
        /// </summary>
        List<string> IExportService.ActiveFileToEmfs(int[] range)
        {
            Document document = null;
            try
            {
                this._app.BeginUpdate();
                if(VisioDocumentExtensions.TryGetActiveDocument(this._app, out document))
                {
                    return ExportPagesToEmf(document, range);
                }

                return new List<String>();
            }
            finally
            {
                if (document != null)
                {
                    Marshal.ReleaseComObject(document);
                }
                this._app.EndUpdate();
            }
        }


        /// <summary>
        /// Same open, export and close sequence as FileToEmfs, with PNG output.
        /// </summary>
        List<string> IExportService.FileToPngs(string filePath)
        {
            Document document = null;
            try
            {
                this._app.BeginUpdate();
                document = VisioDocumentExtensions.OpenDocument(this._app, filePath, true, true);
                return ExportPagesToPng(document);
            }
            finally
            {
                if (document != null)
                {
                    if (!document.Saved) document.Saved = true;
                    document.Close();
                    Marshal.ReleaseComObject(document);
                }
                this._app.EndUpdate();
            }
        }

        /// <summary>
        /// Like ActiveFileToEmfs: the active document is released but left open, and an empty list
        /// is returned when there is none.
        /// </summary>
        List<string> IExportService.ActiveFileToPngs(int[] range)
        {
            Document document = null;
            try
            {
                this._app.BeginUpdate();
                if (VisioDocumentExtensions.TryGetActiveDocument(this._app, out document))
                {
                    return ExportPagesToPng(document, range);
                }

                return new List<string>();
            }
            finally
            {
                if (document != null)
                {
                    Marshal.ReleaseComObject(document);
                }
                this._app.EndUpdate();
            }
        }


        /// <summary>
        /// Unlike the SVG loop, range entries are not checked here, so each must be a valid 1-based
        /// page number when it reaches pages[pageNo].
        /// </summary>
        private List<string> ExportPagesToEmf(Document document, int[] range = null)
        {
            List<string> exportedPaths = new List<string>();
            Pages pages = null;

            try
            {
                pages = document.Pages;

                if (range == null || range.Length == 0)
                {
                    range = ExportRange.GetRangeForCount(pages.Count);
                }

                foreach (var pageNo in range)
                {
                    Page page = null;
                    try
                    {
                        page = pages[pageNo];
                        // LogEmfProbe catches its own exceptions, so a probe failure never stops
                        // the path from being recorded.
                        var filePathForPage = page.ExportToEmf("JALRITECExportEmf");
                        LogEmfProbe(page, pageNo, filePathForPage);
                        exportedPaths.Add(filePathForPage);
                    }
                    finally
                    {
                        if (page != null) Marshal.ReleaseComObject(page);
                    }

                }

                return exportedPaths;
            }
            finally
            {
                if (pages != null)
                {
                    Marshal.ReleaseComObject(pages);
                }
            }
        }

        /// <summary>
        /// Debug-log diagnostics for an exported page: the result of rendering the EMF and
        /// the foreign shapes (pictures) found on the page. Only runs when debug logging is
        /// enabled and never changes behaviour.
        /// </summary>
        private static void LogEmfProbe(Page page, int pageNo, string emfPath)
        {
            try
            {
                IAddInLoggingService logging;
                // Returns before any COM or file work when no logging service is registered or
                // debug logging is off.
                if (!ServiceRegistry.TryGet(out logging)) return;
                if (!logging.IsDebugEnabled) return;

                string pageName = null;
                // A page whose name cannot be read shows up as '' in the line.
                try { pageName = page.Name; } catch (COMException) { }

                var probeOk = ImageHelper.TryRenderEmf(emfPath, out var probe);
                var foreign = DescribeForeignShapes(page);
                var line = $"EMF export page {pageNo} '{pageName}': {probe}; pictures: {foreign}";
                // A failed render is logged as a warning, yet this point is reached only while
                // debug logging is on.
                if (probeOk) logging.AddDebug(line, null);
                else logging.AddWarning(line);
            }
            catch (Exception ex)
            {
                // Even the fallback note is wrapped in a catch, so no exception leaves the probe.
                try { ServiceRegistry.AddInLogService?.AddDebug($"EMF export page {pageNo}: probe skipped ({ex.Message})", null); }
                catch { }
            }
        }

        /// <summary>
        /// Names every foreign shape on the page, including those inside groups,
        /// in the order Visio enumerates them.
        /// </summary>
        private static string DescribeForeignShapes(Page page)
        {
            List<string> lines = new List<string>();
            Shapes shapes = null;
            try
            {
                // The walk starts at depth 0 with the page's top-level shapes.
                shapes = page.Shapes;
                CollectForeignShapes(shapes, lines, 0);
            }
            catch (COMException ecom)
            {
                lines.Add($"(enumeration failed: {ecom.Message})");
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
            // Returns "none" when nothing was found, otherwise the entries joined by " | "; an
            // enumeration error becomes an entry rather than an exception.
            return lines.Count == 0 ? "none" : string.Join(" | ", lines);
        }

        private static void CollectForeignShapes(Shapes shapes, List<string> lines, int depth)
        {
            // Top-level shapes are depth 0, so shapes inside up to four levels of nested groups
            // are scanned and deeper ones are skipped.
            if (depth > 4) return; // defensive depth limit
            int count = shapes.Count;
            for (int index = 1; index <= count; index++)
            {
                Shape shape = null;
                try
                {
                    shape = shapes[index];
                    // Type is converted to int to compare with the VisShapeTypes constants; shapes
                    // that are neither foreign objects nor groups are ignored.
                    int turnsInto = Convert.ToInt32(shape.Type);
                    if (turnsInto == (int)VisShapeTypes.visTypeForeignObject)
                    {
                        lines.Add(DescribeForeignShape(shape));
                        // continue still runs the finally, so the shape is released.
                        continue; // do not recurse into foreign objects
                    }
                    else if (turnsInto == (int)VisShapeTypes.visTypeGroup)
                    {
                        Shapes children = null;
                        try
                        {
                            children = shape.Shapes;
                            if (children != null && children.Count > 0)
                                CollectForeignShapes(children, lines, depth + 1);
                        }
                        catch (COMException) { }
                        finally
                        {
                            if (children != null) Marshal.ReleaseComObject(children);
                        }
                    }
                }
                catch (COMException ecom)
                {
                    // A COM error on one shape, including one raised while DescribeForeignShape
                    // reads Name or ForeignType, is recorded with its index and the loop goes on
                    // with the next shape.
                    lines.Add($"(shape {index}: {ecom.Message})");
                }
                finally
                {
                    if (shape != null) Marshal.ReleaseComObject(shape);
                }
            }
        }

        private static string DescribeForeignShape(Shape shape)
        {
            string name = shape.Name;
            // ForeignType is a bit mask, tested below against six VisShapeTypes flags.
            int foreignType = shape.ForeignType;
            List<string> flags = new List<string>();
            foreach (var candidate in new[]
            {
                VisShapeTypes.visTypeMetafile,
                VisShapeTypes.visTypeBitmap,
                VisShapeTypes.visTypeIsLinked,
                VisShapeTypes.visTypeIsEmbedded,
                VisShapeTypes.visTypeIsControl,
                VisShapeTypes.visTypeIsOLE2
            })
            {
                // Set flags are named without their "visType" prefix in array order, so Bitmap and
                // IsEmbedded together read "Bitmap+IsEmbedded".
                if ((foreignType & (int)candidate) != 0) flags.Add(candidate.ToString().Replace("visType", ""));
            }
            // When no listed bit is set the text is "unknown"; the raw mask is still shown in hex.
            string flagText = flags.Count > 0 ? string.Join("+", flags) : "unknown";

            // Frame vs. native image size.
            string frame = $"{ReadCellInches(shape, "Width")}x{ReadCellInches(shape, "Height")}";
            string image = $"{ReadCellInches(shape, "ImgWidth")}x{ReadCellInches(shape, "ImgHeight")}";
            // The result reads like "Name [Bitmap 0x..] frame WxH in, image WxH in", with "-" or
            // "?" where a cell is missing or unreadable.
            return $"{name} [{flagText} 0x{foreignType:X}] frame {frame} in, image {image} in";
        }

        private static string ReadCellInches(Shape shape, string cellName)
        {
            Cell cell = null;
            try
            {
                // A missing cell gives "-" instead of an error.
                if (shape.get_CellExistsU(cellName, 0) == 0) return "-";
                cell = shape.get_CellsU(cellName);
                // ResultIU is the value in Visio internal units, which are inches; "0.###" keeps
                // up to three decimals in the current culture, so 1.23456 prints 1.235 and 2.5
                // prints 2.5.
                return cell.ResultIU.ToString("0.###");
            }
            catch (COMException ecom)
            {
                LogHelper.LogCOMException(nameof(ReadCellInches), ecom);
                // A COM error is logged and shown as "?" so one bad cell does not drop the whole
                // description.
                return "?";
            }
            finally
            {
                if (cell != null) Marshal.ReleaseComObject(cell);
            }
        }

        /// <summary>
        /// Same steps as ExportPagesToEmf without the probe; the page number is also passed to
        /// ExportToPng.
        /// </summary>
        private List<string> ExportPagesToPng(Document document, int[] range = null)
        {
            List<string> exportedPaths = new List<string>();
            Pages pages = null;

            try
            {
                pages = document.Pages;

                if (range == null || range.Length == 0)
                {
                    range = ExportRange.GetRangeForCount(pages.Count);
                }

                foreach (var pageNo in range)
                {
                    Page page = null;
                    try
                    {
                        page = pages[pageNo];
                        var filePathForPage = page.ExportToPng("JALRITECExportPng", pageNo);
                        exportedPaths.Add(filePathForPage);
                    }
                    finally
                    {
                        if (page != null) Marshal.ReleaseComObject(page);
                    }

                }

                return exportedPaths;
            }
            finally
            {
                if (pages != null)
                {
                    Marshal.ReleaseComObject(pages);
                }
            }
        }

        /// <summary>
        /// Writes each page in range to its own random .vsdx temp path through _app.ExportPage and
        /// returns those paths; range entries are not checked.
        /// </summary>
        private List<string> ExportPagesToVisio(Document document, int[] range = null)
        {
            List<string> exportedPaths = new List<string>();
            Pages pages = null;

            try
            {
                pages = document.Pages;

                if (range == null || range.Length == 0)
                {
                    range = ExportRange.GetRangeForCount(pages.Count);
                }

                foreach (var pageNo in range)
                {
                    Page page = null;
                    try
                    {
                        page = pages[pageNo];
                        var filePath = FileHelper.GetRandomFilePathForExtension("JALRITECExportVisioService", "vsdx");
                        this._app.ExportPage(page, filePath, true, null, null);

                        exportedPaths.Add(filePath);
                    }
                    finally
                    {
                        if (page != null) Marshal.ReleaseComObject(page);
                    }

                }

                return exportedPaths;
            }
            finally
            {
                if (pages != null)
                {
                    Marshal.ReleaseComObject(pages);
                }
            }
        }

        /// <summary>
        /// Exports each page in range through the page's ExportToSvg extension into temp files,
        /// unlike ExportPagesToSvgFiles, which names files after pages and writes to a chosen
        /// folder.
        /// </summary>
        private List<string> ExportPagesToSvg(Document document, int[] range = null)
        {
            List<string> exportedPaths = new List<string>();
            Pages pages = null;

            try
            {
                pages = document.Pages;

                if (range == null || range.Length == 0)
                {
                    range = ExportRange.GetRangeForCount(pages.Count);
                }

                foreach (var pageNo in range)
                {
                    Page page = null;
                    try
                    {
                        page = pages[pageNo];
                        var filePathForPage = page.ExportToSvg("JALRITECExportVisioService");
                        exportedPaths.Add(filePathForPage);
                    }
                    finally
                    {
                        if (page != null) Marshal.ReleaseComObject(page);
                    }

                }

                return exportedPaths;
            }
            finally
            {
                if (pages != null)
                {
                    Marshal.ReleaseComObject(pages);
                }
            }
        }
    }
}
