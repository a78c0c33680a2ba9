/*
 * Exports a diagram file with Aspose.Diagram into a folder and returns the paths it wrote. Either
 * the whole file, or a subset of its pages, goes into one VSDX or PDF, or each requested page goes
 * into its own file, with a waiting panel showing progress. A page can be tagged on its page sheet
 * from TagPlayData, matched by zero-based page index. A second overload supplies page names and
 * forwards to the first. A third writes one VSDX of a single named page for each play-data slot,
 * each with a different tag value.
 */
using Aspose.Diagram;
using Aspose.Diagram.Saving;
using MileNor.Core.Extensions.AsposeDiagrams;
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MileNor.Core.Helpers
{
    public static class AsposeDiagramsHelper
    {
        /// <summary>
        /// Pages in range are 1-based. A null range in per-page mode is filled from
        /// ExportRange.GetRangeForCount. An empty range saves the whole file in single-file mode
        /// and writes nothing in per-page mode. Output names go through
        /// FileHelper.GetUniqueFilePath, so existing files are not overwritten.
        /// </summary>
        public static IEnumerable<string> Export(string fileToExport, string exportFolder, string pageOrFile, string fileType, List<string> pageNames, bool numberPrefix, int[] range, TagPlayData playData)
        {
            // A PowerPoint request is served as a VSDX, so every later fileType comparison sees
            // vsdx.
            if (fileType?.ToLower() == "pptx") fileType = "vsdx";

            bool hasPageNames = pageNames != null && pageNames.Count > 0;

            var results = new List<string>();

            if (!Directory.Exists(exportFolder)) { Directory.CreateDirectory(exportFolder); }

            using (Diagram temp = new Diagram(fileToExport))
            {
                string fileName = Path.GetFileNameWithoutExtension(fileToExport);

                // Single-file mode needs both a pageOrFile value other than slide and a type of
                // vsdx or pdf. PNG and SVG always take the per-page path, whatever pageOrFile
                // says.
                if (pageOrFile != "slide" && (fileType.ToLower() == "vsdx" || fileType.ToLower() == "pdf"))
                {
                    string outPath = Path.Combine(exportFolder, $"{fileName}.{fileType.ToLower()}");
                    string fullPath = FileHelper.GetUniqueFilePath(outPath);

                    var format = fileType.ToLower() == "vsdx" ? SaveFileFormat.VSDX : SaveFileFormat.PDF;

                    if (range == null || range.Length == 0)
                    {
                        if (format == SaveFileFormat.PDF)
                        {
                            temp.Save(fullPath, format);
                        }
                        else
                        {
                            temp.Save(fullPath, format);
                        }

                        results.Add(fullPath);
                    }
                    else
                    {
                        // A new empty diagram collects only the requested pages, so only those
                        // pages reach the output file.
                        using (Diagram copy = new Diagram())
                        {
                            copy.Pages.Clear();

                            foreach (int num in range)
                            {
                                // Numbers outside 1..page count are skipped silently. For example,
                                // range {2, 9} on a 3-page file copies only page 2.
                                if (num >= 1 && num <= temp.Pages.Count)
                                {
                                    var original = temp.Pages[num - 1];
                                    // Pages.Add returns the index of the imported page. That page
                                    // is fetched back so ApplySize can be called on the source
                                    // page with it.
                                    int newIndex = copy.Pages.Add(original);
                                    var newPage = copy.Pages[newIndex];
                                    original.ApplySize(newPage);
                                }
                            }

                            // save entire diagram
                            if (format == SaveFileFormat.PDF)
                            {
                                copy.Save(fullPath, format);
                            }
                            else
                            {
                                copy.Save(fullPath, format);
                            }
                            
                            results.Add(fullPath);
                        }
                    }
                }
                else
                {
                    int totalPages = temp.Pages.Count;

                    if (range == null)
                    {
                        // The range is filled before the loop only when it is null, so an empty
                        // array given by the caller stays empty.
                        range = ExportRange.GetRangeForCount(temp.Pages.Count);
                    }

                    // Keep existing waiting service (do not hide if already showing)
                    bool shouldHideWaiting = !ServiceRegistry.WaitingService.IsShowing;
                    // The try/finally hides the panel even when an export throws. It hides only
                    // when this call opened it, so a panel already showing for an outer operation
                    // stays up.
                    try
                    {
                        ServiceRegistry.WaitingService.ShowPanelWait("Starting slide export...");

                        foreach (int pageNum in range)
                        {
                            // Update waiting service with current slide progress
                            ServiceRegistry.WaitingService.UpdateMessage($"Exporting slide {pageNum} of {totalPages}...");

                            int i = pageNum;
                            var currentPage = temp.Pages[pageNum - 1];

                            // A custom name applies only when the list has an entry at the page's
                            // zero-based position and that entry is not empty. Otherwise the
                            // source file name is used.
                            bool hasCustomName = hasPageNames && (i - 1) < pageNames.Count && !string.IsNullOrEmpty(pageNames[i - 1]);

                            string baseNameSource = hasCustomName ? pageNames[i - 1] : fileName;
                            string safeBase = FileHelper.MakeValidFileName(baseNameSource, "_");

                            string paddedIndex = FormatHelper.GetPaddedNumber(i, totalPages);

                            string name;
                            if (hasCustomName)
                            {
                                // If a custom name exists then do not append slide number.
                                // Keep requested numberPrefix behavior (prefix vs suffix).
                                name = numberPrefix ? $"{paddedIndex}-{safeBase}" : $"{safeBase}";
                            }
                            else
                            {
                                // With file plan, page index text P and numberPrefix true, the
                                // name is P-plan; with numberPrefix false it is planP. A custom
                                // name Intro gives P-Intro or just Intro, and GetUniqueFilePath
                                // keeps repeats apart.
                                name = numberPrefix ? $"{paddedIndex}-{safeBase}" : $"{safeBase}{paddedIndex}";
                            }

                            string outPath = Path.Combine(exportFolder, $"{name}.{fileType.ToLower()}");
                            string fullPath = FileHelper.GetUniqueFilePath(outPath);

                            try
                            {
                                if (fileType.ToLower() == "vsdx")
                                {
                                    // VSDX pages go through SaveSinglePageCopy, which reloads the
                                    // source and trims it, instead of copying the page into a new
                                    // diagram.
                                    SaveSinglePageCopy(fileToExport, i, fullPath, playData);
                                    results.Add(fullPath);
                                }
                                else
                                {
                                    using (Diagram single = new Diagram())
                                    {
                                        single.Pages.Clear();
                                        int newIndex = single.Pages.Add(currentPage);
                                        var newPage = single.Pages[newIndex];
                                        currentPage.ApplySize(newPage);

                                        // Play data is looked up by the zero-based page index, so
                                        // page 3 reads slot 2.
                                        if (playData != null && playData.TryGetPlayData(i - 1, out string playVal))
                                        {
                                            newPage.PageSheet.Users.SetTag(playData.TagName, playVal);
                                        }

                                        switch (fileType.ToLower())
                                        {
                                            case "vsdx":
                                            case "pdf":
                                                // Direct save for common formats
                                                SaveFileFormat format = fileType.ToLower() == "vsdx" ? SaveFileFormat.VSDX : SaveFileFormat.PDF;

                                                // Use a 64KB buffer to stream data directly to disk
                                                int bufferSize = 65536;
                                                // The file is created or truncated with
                                                // FileShare.None, and the buffered stream is flushed
                                                // before both streams are disposed.
                                                using (var fileStream = new FileStream(fullPath, FileMode.Create, FileAccess.Write, FileShare.None, bufferSize, FileOptions.SequentialScan))
                                                using (var bufferedStream = new BufferedStream(fileStream, bufferSize))
                                                {
                                                    if (fileType.ToLower() == "pdf")
                                                    {
                                                        single.Save(bufferedStream, SaveFileFormat.PDF);
                                                    }
                                                    else if (fileType.ToLower() == "vsdx")
                                                    {
                                                        single.Save(bufferedStream, SaveFileFormat.VSDX);
                                                    }
                                                    else
                                                    {
                                                    }

                                                    // Flush the streams to ensure the file is released immediately
                                                    bufferedStream.Flush();
                                                    fileStream.Flush();
                                                }
                                                results.Add(fullPath);
                                                break;
                                            case "png":
                                                // For PNG, use ImageSaveOptions with high resolution
                                                ImageSaveOptions pngOptions = new ImageSaveOptions(SaveFileFormat.PNG);
                                                // The one-page diagram holds the page at index 0, so
                                                // PageIndex 0 renders that page.
                                                pngOptions.PageIndex = 0;
                                                pngOptions.Resolution = 300; // High resolution
                                                single.Save(fullPath, pngOptions);
                                                results.Add(fullPath);
                                                break;
                                            case "svg":
                                                // For SVG, use SVGSaveOptions
                                                SVGSaveOptions svgOptions = new SVGSaveOptions();
                                                svgOptions.PageIndex = 0;
                                                single.Save(fullPath, svgOptions);
                                                results.Add(fullPath);
                                                break;
                                            default:
                                                throw new NotSupportedException("Unsupported file type: " + fileType);
                                        }
                                    }
                                }

                                // Force garbage collection after each page to reduce memory pressure
                                GC.Collect();
                                // Collecting and waiting for finalizers after each page frees one
                                // page's diagram before the next page is built.
                                GC.WaitForPendingFinalizers();
                            }
                            catch (OutOfMemoryException)
                            {
                                // Force GC and retry once
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                // After an out-of-memory failure, the collector runs and there is
                                // a short pause before the page is rebuilt once. In the retry, a
                                // VSDX page is also copied into a new diagram rather than going
                                // through SaveSinglePageCopy.
                                Thread.Sleep(100);

                                try
                                {
                                    using (Diagram single = new Diagram())
                                    {
                                        single.Pages.Clear();
                                        int newIndex = single.Pages.Add(currentPage);
                                        var newPage = single.Pages[newIndex];
                                        currentPage.ApplySize(newPage);

                                        if (playData != null && playData.TryGetPlayData(i - 1, out string playVal))
                                        {
                                            newPage.PageSheet.Users.SetTag(playData.TagName, playVal);
                                        }

                                        if (fileType.ToLower() == "png")
                                        {
                                            single.Save(fullPath, new ImageSaveOptions(SaveFileFormat.PNG) { PageIndex = 0, Resolution = 300 });
                                        }
                                        else if (fileType.ToLower() == "svg")
                                        {
                                            single.Save(fullPath, new SVGSaveOptions { PageIndex = 0 });
                                        }
                                        else if (fileType.ToLower() == "pdf")
                                        {
                                            single.Save(fullPath, SaveFileFormat.PDF);
                                        }
                                        else
                                        {
                                            single.Save(fullPath, SaveFileFormat.VSDX);
                                        }

                                        results.Add(fullPath);
                                    }

                                    GC.Collect();
                                    GC.WaitForPendingFinalizers();
                                }
                                catch (OutOfMemoryException ex)
                                {
                                    // Log and skip this page if still failing
                                    System.Diagnostics.Trace.TraceError($"OOM exporting slide {i} from '{fileToExport}': {ex.Message}");
                                    // If the retry also runs out of memory, the page is logged and
                                    // any partial file is removed. The loop then moves on, so that
                                    // page is missing from the results.
                                    try { if (File.Exists(fullPath)) File.Delete(fullPath); } catch { }
                                }
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                    finally
                    {
                        // Runs after the last page or after an exception, for example the
                        // NotSupportedException thrown for an unknown type.
                        if (shouldHideWaiting) ServiceRegistry.WaitingService.Hide();
                    }
                }
            }

            return results;
        }

        // Helper method to save a single page as a separate file
        private static void SaveSinglePageCopy(string fileToExport, int pageNum, string fullPath, TagPlayData playData)
        {
            // Loads a fresh copy of the source so that removing pages leaves the caller's open
            // diagram unchanged.
            using (Diagram copy = new Diagram(fileToExport))
            {
                // Remove all pages except target
                var pagesToRemove = new List<Aspose.Diagram.Page>();
                // Pages to drop are gathered before any removal. Removing inside this index loop
                // would shift later pages and skip some of them.
                for (int j = 0; j < copy.Pages.Count; j++)
                {
                    if (j != pageNum - 1)
                        pagesToRemove.Add(copy.Pages[j]);
                }

                foreach (var page in pagesToRemove)
                {
                    copy.Pages.Remove(page);
                }

                // After trimming, the kept page sits at index 0, but its play data is read with
                // its original zero-based index, pageNum - 1.
                if (playData != null && copy.Pages.Count > 0)
                {
                    if (playData.TryGetPlayData(pageNum - 1, out string playVal))
                    {
                        copy.Pages[0].PageSheet.Users.SetTag(playData.TagName, playVal);
                    }
                }

                copy.Save(fullPath, SaveFileFormat.VSDX);
            }
        }

        /// <summary>
        /// Here useNotes fills the custom names from each page's Name property. The first overload
        /// then names each exported page after its page rather than the file.
        /// </summary>
        public static IEnumerable<string> Export(string fileToExport, string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData)
        {
            List<string> pageNames = null;

            if (useNotes)
            {
                using (Diagram temp = new Diagram(fileToExport))
                {
                    int totalPages = temp.Pages.Count;

                    // The list is created with one null entry per page so that entries can be set
                    // by index.
                    pageNames = new List<string>(new string[totalPages]);

                    // read the name of each page
                    for (int i = 0; i < totalPages; i++)
                    {
                        pageNames[i] = temp.Pages[i].Name;
                    }       
                }
            }

            // When useNotes is false, pageNames stays null, so every page is named from the file
            // name.
            return Export(fileToExport, exportFolder, pageOrFile, fileType, pageNames, numberPrefix, range, playData);
        }



        /// <summary>
        /// Here fileName is the source diagram path and name selects one of its pages. Play data is
        /// required: the loop reads its Data count, and each slot with a value produces one VSDX.
        /// </summary>
        public static IEnumerable<string> Export(string exportFolder, string fileName, string name, TagPlayData playData)
        {
            if (!Directory.Exists(exportFolder)) { Directory.CreateDirectory(exportFolder); }

            var result = new List<string>();

            // File name only from current selection
            string fullName = Path.GetFileName(fileName);

            // Single place to read all pages once
            using (Diagram source = new Diagram(fileName))
            {
                // Locate the selected page by name
                var page = source.Pages.GetPage(name);

                // An unknown page name leads to no files and an empty result.
                if (page != null)
                {
                    // One export per play-data slot
                    for (int i = 0; i < playData.Data.Count; i++)
                    {                        
                        // Slots without a value are skipped, yet the index is still used for
                        // naming, so the output numbers can have gaps.
                        if (playData.TryGetPlayData(i, out string playVal))
                        {
                            // Build name
                            string paddedIndex = FormatHelper.GetPaddedNumber(i, playData.Data.Count);
                            // The name is the zero-based slot index, padded against the slot
                            // count, a hyphen, then the source file name with its extension. For
                            // example, slot 0 of plan.vsdx gives the padded 0, a hyphen, then
                            // plan.vsdx.
                            string exportFileName = $"{paddedIndex}-{fullName}";

                            // One diagram per export
                            using (Diagram single = new Diagram())
                            {
                                single.Pages.Clear();

                                int newIndex = single.Pages.Add(page);
                                var newPage = single.Pages[newIndex];
                                page.ApplySize(newPage);

                                // Each copy differs only in this tag value on the page sheet.
                                newPage.PageSheet.Users.SetTag(playData.TagName, playVal);

                                //Save
                                string exportFile = Path.Combine(exportFolder, $"{exportFileName}");

                                // The path does not go through GetUniqueFilePath, so an existing
                                // file with the same name in the folder is written over.
                                single.Save(exportFile, SaveFileFormat.VSDX);
                                result.Add(exportFile);
                            }
                        }
                    }
                }
            }

            // Holds one path for each slot that had play data, in slot order.
            return result;
        }

        
    }
}
