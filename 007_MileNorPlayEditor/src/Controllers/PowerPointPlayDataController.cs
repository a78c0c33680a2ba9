/*
 * Implements the play-data controller against a running PowerPoint instance through COM interop.
 * Play data is kept in a JSON tag named ScoutPlayData on the active presentation. Slide names come
 * from slide notes, with "Slide n" as the fallback, and thumbnails are made by exporting each
 * slide to a temporary PNG. Each COM object fetched here is released with Marshal.ReleaseComObject
 * in a finally block. PowerPoint's file events arrive as presentation objects and are turned into
 * the base class's events keyed by full file name.
 */
using DevExpress.XtraEditors.Controls;
using MileNor.PlayEditor.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace MileNor.PlayEditor.Controllers
{
    using DevExpress.XtraEditors;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using MileNor.Core.Extensions;
    using System.Text.Json;
    using System.Windows.Forms;
    using MileNor.Core.Helpers;
    using System.Linq;
    using MileNor.Core.Indexing;

    public class PowerPointPlayDataController : PlayDataController
    {
        /// <summary>
        /// A null application throws at once, because every member below reads from _app.
        /// </summary>
        public PowerPointPlayDataController(_Application app)
        {
            _app = app ?? throw new ArgumentNullException(nameof(app), "PowerPoint application instance cannot be null.");
        }

        /// <summary>
        /// Returns the active presentation's full path, or null when no presentation is active.
        /// </summary>
        protected override string ActiveFileName
        {
            get
            {
                Presentation presentation = null;
                try
                {
                    if (_app.TryGetActivePresentation(out presentation))
                    {
                        return presentation.FullName;
                    }
                    return null;

                }
                finally
                {
                    if (presentation != null) Marshal.ReleaseComObject(presentation);
                }
            }
        }
        /// <summary>
        /// Is true only when exactly one PowerPoint document window is open.
        /// </summary>
        protected override bool LastDocument
        {
            get
            {
                DocumentWindows windows = null;
                try
                {
                    windows = _app.Windows;
                    return windows.Count == 1; // True if this is the last instance
                }
                finally
                {
                    if (windows != null) Marshal.ReleaseComObject(windows);
                }
            }
        }
        /// <summary>
        /// Builds a new thumbnail set each time the property is read, so the caller owns the
        /// returned object and its images. Returns null when no window is open.
        /// </summary>
        protected override PlayDataThumbnails Thumbnails
        {
            get
            {
                DocumentWindows windows = null;
                Presentation presentation = null;
                Slides slides = null;

                try
                {
                    windows = _app.Windows;
                    if (windows.Count > 0) // Ensure there are open documents
                    {
                        presentation = _app.ActivePresentation;
                        slides = presentation.Slides;
                        var thumbnails = new PlayDataThumbnails();
                        for (int i = 1; i <= slides.Count; i++) // Slides are 1-indexed
                        {
                            Slide slide = null;
                            string imagePath = null;
                            try
                            {
                                imagePath = FileHelper.GetRandomFilePathForExtension(".png");
                                slide = slides[i];
                                var slideName = slide.GetSlideNote();
                                if (string.IsNullOrEmpty(slideName))
                                {
                                    slideName = $"Slide {i}"; // Fallback if no note is found
                                }
                                slide.Export(imagePath, "PNG", 0, 0);

                                using (var fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read))
                                using (var sourceImage = Image.FromStream(fileStream))
                                {
                                    // Copying into a new Bitmap lets the stream and source image
                                    // close here. That allows the temp PNG to be deleted in
                                    // finally while the thumbnail stays usable.
                                    var image = new Bitmap(sourceImage);
                                    thumbnails.Add(slideName, image);
                                }
                            }
                            finally
                            {
                                try
                                {
                                    if (File.Exists(imagePath))
                                        File.Delete(imagePath); // Clean up the file
                                }
                                catch
                                {
                                    // Suppress errors when deleting temp files
                                }

                                if (slide != null) Marshal.ReleaseComObject(slide);
                            }
                        }

                        return thumbnails;
                    }

                    return null; // No presentations are open
                }
                finally
                {
                    if (slides != null) Marshal.ReleaseComObject(slides);
                    if (presentation != null) Marshal.ReleaseComObject(presentation);
                    if (windows != null) Marshal.ReleaseComObject(windows);
                }
            }
        }
        /// <summary>
        /// Returns false only on Cancel. Yes saves and then closes the presentation. No marks it
        /// saved so closing it does not prompt again, then closes it. An already-saved presentation
        /// is closed directly. With no windows open it returns true and does nothing.
        /// </summary>
        protected override bool EnsureFileSavedInternal() // PlayDataController
        {
            DocumentWindows windows = null;
            Presentation activePresentation = null;

            try
            {
                windows = _app.Windows;
                if (windows.Count > 0) // Ensure there are open documents
                {
                    activePresentation = _app.ActivePresentation;
                    if (activePresentation.Saved == MsoTriState.msoFalse)
                    {
                        var result = XtraMessageBox.Show(
                            "Do you want to save your changes to the file before continuing?",
                            "Unsaved Presentation",
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question);

                        switch (result)
                        {
                            case DialogResult.Yes:
                                activePresentation.Save();
                                activePresentation.Close();
                                return true;

                            case DialogResult.No:
                                activePresentation.Saved = MsoTriState.msoTrue; // Mark the presentation as saved without writing
                                activePresentation.Close();
                                return true;

                            case DialogResult.Cancel:
                                // User canceled the operation. Exit the method.
                                return false;

                            default:
                                return true;
                        }
                    }
                    activePresentation.Close();
                }
                return true;
            }
            finally
            {
                if (activePresentation != null) Marshal.ReleaseComObject(activePresentation);
                if (windows != null) Marshal.ReleaseComObject(windows);
            }
        }

        protected override void OpenPracticeFileInternal(string practiceFile) // PlayDataController
        {
            Presentation presentation = null;
            try
            {
                // Per PowerPoint's Open signature, the file is opened not read-only, not untitled
                // and with a window. The returned reference is only released, so the presentation
                // stays open.
                presentation = _app.Presentations.Open(practiceFile, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
            }
            finally
            {
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        protected override void SetPlayData(string json) // PlayDataController
        {
            _app.SetActivePresentationJsonTag("ScoutPlayData", json);
        }

        protected override string GetPlayDataAsJson() // PlayDataController
        {
            return _app.GetActivePresentationJsonTag("ScoutPlayData");
        }

        /// <summary>
        /// Splits the stored tag into one tag string per row. The tag is turned into JSON and
        /// parsed as a list of objects, and each object is reserialized without indentation and
        /// turned back into tag form. An empty tag or a null parse result gives an empty list.
        /// </summary>
        protected override List<string> GetPlayDataAsJsonList() // PlayDataController
        {
            var tag = _app.GetActivePresentationJsonTag("ScoutPlayData");
            if (string.IsNullOrEmpty(tag)) return new List<string>();
            var json = JsonTagHelper.TagToJson(tag);
            var data = JsonSerializer.Deserialize<List<Dictionary<string, object>>>(json);
            return data?.Select(d => JsonTagHelper.JsonToTag(JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = false }))).ToList() ?? new List<string>();
        }

        protected override void FileOpened(object hostObj) // PlayDataController
        {
            // Only presentations for which IsVisible returns true raise the opened event.
            if (hostObj is Presentation presentation && presentation.IsVisible())
            {
                RaiseActiveFileOpened(this, new ScoutFileOpenedEventArgs(presentation.FullName));
            }
        }

        protected override void FileClosed(object hostObj) // PlayDataController
        {
            // COM errors that match the listed message or HResult are swallowed. Any other
            // exception propagates to the caller.
            try
            {
                if (hostObj is Presentation presentation)
                {
                    string fileName = presentation.FullName;
                    RaiseActiveFileClosed(this, new ScoutFileClosedEventArgs(fileName));
                }
            }
            catch (COMException ex) when (ex.Message.Contains("Automation rights are not granted") || ex.HResult == -2146827284)
            {
                // Ignore the error caused by PowerPoint's COM being accessed on another thread.
            }
        }
        protected override void BeforeSave(object hostObj) // PlayDataController
        {
            try
            {
                if (hostObj is Presentation presentation)
                {
                    string fileName = presentation.FullName;
                    RaiseActiveFileBeforeSave(this, new ScoutFileBeforeSaveEventArgs(fileName));
                    // After subscribers have run, the saved file name is passed to
                    // PlayIndexChanges along with a 20-second span.
                    PlayIndexChanges.FilesChanged(new[] { fileName }, TimeSpan.FromSeconds(20));
                }
            }
            catch (COMException ex) when (ex.Message.Contains("Automation rights are not granted") || ex.HResult == -2146827284)
            {
                // Ignore the error caused by PowerPoint's COM being accessed on another thread.
            }
        }

        /// <summary>
        /// Takes a 1-based index, so the first slide is idx 1 here but 0 from GetIndexForSelected.
        /// An out-of-range index or no active presentation returns false with slideName left as
        /// "Not Found".
        /// </summary>
        protected override bool TryGetSlideNameForIndex(int idx, out string slideName) // PlayDataController
        {
            slideName = "Not Found";
            Presentation presentation = null;
            Slides slides = null;
            Slide slide = null;
            try
            {
                if (_app.TryGetActivePresentation(out presentation))
                {
                    slides = presentation.Slides;
                    if (idx >= 1 && idx <= slides.Count)
                    {
                        slide = slides[idx];
                        // Use the extension method
                        string slideNameFromNote = slide.GetSlideNote();
                        slideName = string.IsNullOrEmpty(slideNameFromNote) ? $"Slide {idx}" : slideNameFromNote;
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        protected override int GetIndexForSelected() // PlayDataController
        {
            if (_app.TryGetActiveSlideIndex(out var result))
            {
                // Converts PowerPoint's 1-based index: slide 3 is reported as 2.
                return result-1; // zero-based
            }
            return -1; // No slide selected or slide view not active

        }
        protected override bool TrySelectSlide(int index) // PlayDataController
        {
            return _app.TrySelectActivePresentationSlide(index);
        }
        private readonly _Application _app;
        protected override int ImageIndex => 2; // PlayDataController
        protected override string FileFilter => "*.pptx"; // PlayDataController
    }
}
