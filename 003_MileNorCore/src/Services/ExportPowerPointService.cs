/*
 * Exports PowerPoint slides through a COM _Application passed in at construction. The ExportFile
 * overloads pass straight to AsposeSlidesHelper, and ExportActiveFile saves a temp copy of the
 * open presentation and hands that copy to the same helper. Export opens a writable copy, deletes
 * every slide but the one whose notes match a name, then saves one file per play-data entry with a
 * tag set on that slide. The EMF and PNG methods walk a slide range of either the active
 * presentation or a hidden-opened file. COM objects obtained here are released in finally blocks,
 * and only presentations this class opened itself are closed.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using _Application = Microsoft.Office.Interop.PowerPoint._Application;

namespace MileNor.Core.Services
{
    public class ExportPowerPointService : IExportService
    {
        /// <summary>
        /// The PowerPoint application that every COM call here goes through; this class stores it
        /// but never closes or releases it.
        /// </summary>
        private _Application _app;

        public ExportPowerPointService(_Application app)
        {
            this._app = app;
        }

        /// <summary>
        /// Throws InvalidOperationException when there is no active presentation or the copy cannot
        /// be saved. The finally block deletes the temp copy even if the Aspose export throws, and
        /// it only releases the active presentation, never closes it.
        /// </summary>
        IEnumerable<string> IExportService.ExportActiveFile(string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData)
        {
            List<string> result = new List<string>();
            Presentation presentation = null;
            string tempCopyPath = null;

            try
            {
                if (_app.TryGetActivePresentation(out presentation))
                {
                    // Export from a saved temp copy of the active presentation rather than
                    // the active presentation itself.
                    tempCopyPath = FileHelper.GetTempPathForFile("JALRITECPlayEditorExport", presentation.FullName, ".pptx");
                    // Clears any file already at the temp path so the copy is written fresh.
                    FileHelper.SafeDeleteFile(tempCopyPath);
                    if (!presentation.TrySaveCopyAs(tempCopyPath, PpSaveAsFileType.ppSaveAsDefault))
                    {
                        throw new InvalidOperationException($"Failed to save a working copy of the active presentation to '{tempCopyPath}'.");
                    }

                    // The finally block still runs after this return, so the temp copy is deleted
                    // once Export has returned.
                    return AsposeSlidesHelper.Export(tempCopyPath, exportFolder, pageOrFile, fileType, useNotes, numberPrefix, range, playData);
                }

                // Reached only when TryGetActivePresentation reports no active presentation.
                throw new InvalidOperationException("No active presentation found.");
            }
            finally
            {
                if (!string.IsNullOrEmpty(tempCopyPath) && File.Exists(tempCopyPath))
                {
                    try { File.Delete(tempCopyPath); } catch { /* ignore */ }
                }

                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        IEnumerable<string> IExportService.ExportFile(string fileToExport, string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData)
        {
            return AsposeSlidesHelper.Export(fileToExport, exportFolder, pageOrFile, fileType, useNotes, numberPrefix, range, playData);
        }

        /// <summary>
        /// Passes page names in place of the notes flag and null play data, so nothing is tagged in
        /// this overload.
        /// </summary>
        IEnumerable<string> IExportService.ExportFile(string fileToExport, string exportFolder, string pageOrFile, string fileType, List<string> pageNames, bool numberPrefix, int[] range)
        {
            return AsposeSlidesHelper.Export(fileToExport, exportFolder, pageOrFile, fileType, pageNames, numberPrefix, range, null);
        }

        /// <summary>
        /// Returns an empty list when no slide's notes match name; otherwise it returns the full
        /// paths of the files it saved, in play-data order.
        /// </summary>
        IEnumerable<string> IExportService.Export(string exportFolder, string fileName, string name, TagPlayData playData)
        {
            if (!Directory.Exists(exportFolder))
            {
                Directory.CreateDirectory(exportFolder);
            }

            var result = new List<string>();
            // Path.GetFileName keeps the extension, so each output is the padded number, a hyphen,
            // then the source file name.
            string baseName = Path.GetFileName(fileName);

            Presentation presentation = null;
            string tempCopyPath = null;
            Slides slides = null;
            Slide keepSlide = null;

            try
            {
                // open a writable copy of the file
                presentation = _app.OpenWritablePresentationCopy(fileName, out tempCopyPath);

                slides = presentation.Slides;

                // find slide with note tag equal to name
                int slideId = FindSlideByNote(slides, name);

                // only want to work on slide that has the note tag we selected
                if (slideId < 1)
                {
                    return result;
                }

                // delete all slides except the slide we want
                for (int i = slides.Count; i >= 1; i--)
                {
                    if (i == slideId) continue; // not this one

                    Slide s = null;
                    try
                    {
                        s = slides[i];
                        s.Delete();
                    }
                    finally
                    {
                        if (s != null) Marshal.ReleaseComObject(s);
                    }
                }

                // Only the matched slide remains after the loop, so it is always at index 1.
                keepSlide = slides[1];

                // The same slide is reused on each pass: the tag is overwritten and a fresh copy
                // saved, so each output file holds one slide differing only in that tag value.
                for (int i = 0; i < playData.Data.Count; i++)
                {
                    // get text, only export playdata that has valid data
                    if (!playData.TryGetPlayData(i, out string tagText))
                    {
                        continue; // skip null data
                    }

                    // write exported slides with padded numbers for easy sorting
                    string paddedNum = FormatHelper.GetPaddedNumber(i, playData.Data.Count);
                    string newName = Path.Combine(exportFolder, $"{paddedNum}-{baseName}");

                    // set tag, already selected on export form
                    keepSlide.SetTag(playData.TagName, tagText);

                    // save individual file
                    if (!presentation.TrySaveCopyAs(newName, PpSaveAsFileType.ppSaveAsDefault))
                    {
                        // The message reports i + 1 so the play number reads as one-based.
                        throw new InvalidOperationException($"Failed to save Hand Draw play {i + 1} of {playData.Data.Count} to '{newName}'.");
                    }

                    result.Add(newName);
                }

                return result;
            }
            finally
            {
                // The slide and Slides collection are released before the presentation is closed.
                if (keepSlide != null) Marshal.ReleaseComObject(keepSlide);
                if (slides != null) Marshal.ReleaseComObject(slides);

                // discard, never Save(): we modified a copy on disk, not the source file
                if (presentation != null)
                {
                    try
                    {
                        // Marking the copy saved lets Close drop the edits without saving them; a
                        // COMException from Close is swallowed so the release and temp-file
                        // deletion below still run.
                        if (presentation.Saved == MsoTriState.msoFalse) presentation.Saved = MsoTriState.msoTrue;
                        presentation.Close();
                    }
                    catch (COMException)
                    {
                        // ignore
                    }
                    Marshal.ReleaseComObject(presentation);
                }

                if (!string.IsNullOrEmpty(tempCopyPath)) FileHelper.SafeDeleteFile(tempCopyPath);
            }
        }

        // Find the 1-based index of the first slide whose notes text exactly equals `name`,
        // or 0 when none match.
        private static int FindSlideByNote(Slides slides, string name)
        {
            // Slides are indexed from 1. The finally block releases each slide even when the match
            // returns early.
            for (int i = 1; i <= slides.Count; i++)
            {
                Slide s = null;
                try
                {
                    s = slides[i];
                    string slnote = s.GetSlideNote();
                    if (slnote == name) return i;
                }
                finally
                {
                    if (s != null) Marshal.ReleaseComObject(s);
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns an empty list when nothing is open; the active presentation is released but left
        /// open.
        /// </summary>
        List<string> IExportService.ActiveFileToEmfs(int[] range)
        {
            Presentation presentation = null;

            try
            {
                if (_app.TryGetActivePresentation(out presentation))
                {
                    return PresentationToEmfs(presentation, range);
                }

                return new List<string>();
            }
            finally
            {
                if (presentation != null)
                {
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }

        List<string> IExportService.FileToEmfs(string filePath)
        {
            Presentation presentation = null;

            try
            {
                // Unlike the active-file variants, this presentation was opened here, so it is
                // closed as well as released.
                presentation = _app.OpenHiddenPresentation(filePath, true);
                return PresentationToEmfs(presentation);
            }
            finally
            {
                if (presentation != null)
                {
                    try { presentation.Close(); } catch (COMException) { /* ignore */ }
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }

        /// <summary>
        /// Returns an empty list when nothing is open; the active presentation is released but left
        /// open.
        /// </summary>
        List<string> IExportService.ActiveFileToPngs(int[] range)
        {
            Presentation presentation = null;

            try
            {
                if (_app.TryGetActivePresentation(out presentation))
                {
                    return PresentationToPngs(presentation, range);
                }

                return new List<string>();
            }
            finally
            {
                if (presentation != null)
                {
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }

        List<string> IExportService.FileToPngs(string filePath)
        {
            Presentation presentation = null;

            try
            {
                // Unlike the active-file variants, this presentation was opened here, so it is
                // closed as well as released.
                presentation = _app.OpenHiddenPresentation(filePath, true);
                return PresentationToPngs(presentation);
            }
            finally
            {
                if (presentation != null)
                {
                    try { presentation.Close(); } catch (COMException) { /* ignore */ }
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }

        /// <summary>
        /// Each entry in range is used directly as a one-based slide index, and results come back
        /// in the order of range, one path per entry.
        /// </summary>
        private List<string> PresentationToEmfs(Presentation presentation, int[] range = null)
        {
            List<string> result = new List<string>();
            Slides slides = null;

            try
            {
                slides = presentation.Slides;

                // if no range is selected, save all slides
                if (range == null || range.Length == 0)
                {
                    // A null or empty range is replaced with the range ExportRange builds from the
                    // slide count, so every slide is exported.
                    range = ExportRange.GetRangeForCount(slides.Count);
                }

                foreach (int slideNumber in range)
                {
                    Slide s = null;
                    try
                    {
                        s = slides[slideNumber];
                        // Each slide is exported and released before the next one is fetched.
                        result.Add(s.ExportToEmf("JALRITECExportEmf"));
                    }
                    finally
                    {
                        if (s != null) Marshal.ReleaseComObject(s);
                    }
                }

                return result;
            }
            finally
            {
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }
            }
        }

        private List<string> PresentationToPngs(Presentation presentation, int[] range = null)
        {
            List<string> result = new List<string>();
            Slides slides = null;

            try
            {
                slides = presentation.Slides;

                // if no range is selected, save all slides
                if (range == null || range.Length == 0)
                {
                    // A null or empty range is replaced with the range ExportRange builds from the
                    // slide count, so every slide is exported.
                    range = ExportRange.GetRangeForCount(slides.Count);
                }

                foreach (int slideNumber in range)
                {
                    Slide s = null;
                    try
                    {
                        s = slides[slideNumber];
                        // Unlike the EMF export, the slide number is passed along with the folder
                        // name.
                        result.Add(s.ExportToPng("JALRITECExportPng", slideNumber));
                    }
                    finally
                    {
                        if (s != null) Marshal.ReleaseComObject(s);
                    }
                }

                return result;
            }
            finally
            {
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }
            }
        }
    }
}
