using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.PlayEditor.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace MileNor.PlayEditor.Controllers
{
    /// <summary>
    /// Controller class root for PlayData functionality
    /// </summary>
    /// <seealso cref="MileNor.PlayEditor.Controllers.PlayDataController" />
    public class VisioPlayDataController : PlayDataController 
    {
        #region Private Fields



        /// <summary>
        /// Visio application wrapper. It is never null after construction.
        /// </summary>
        private readonly IVApplication _app;


        #endregion Private Fields


        #region Protected Fields

        /// <summary>
        /// Gets the name of the active file.
        /// </summary>
        /// <value>
        /// The name of the active file.
        /// </value>
        protected override string ActiveFileName
        {
            get
            {
                // The document is released in finally on every path, including when FullName
                // throws.
                Document activeDoc = null;
                try
                {
                    if (_app.TryGetActiveDocument(out activeDoc))
                    {
                        return activeDoc.FullName;
                    }
                    // Null means no document is active.
                    return null;
                }
                finally
                {
                    if (activeDoc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(activeDoc);
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is the last document.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is the last document; otherwise, <c>false</c>.
        /// </value>
        protected override bool LastDocument
        {
            get
            {
                Windows windows = null;
                try
                {
                    windows = _app.Windows;
                    // True only when exactly one Visio window is open. Any extra window, even on
                    // the same document, makes this false.
                    return windows.Count == 1;
                }
                finally
                {
                    if (windows != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(windows);
                }
            }
        }
        /// <summary>
        /// Gets the thumbnails to avoid active document being accesses outside the controller.
        /// </summary>
        /// <value>
        /// The thumbnails.
        /// </value>
        protected override PlayDataThumbnails Thumbnails
        {
            get
            {
                // Each read exports every page to a temporary PNG, so this is costly for large
                // documents. Returns null when no document is active.
                Document activeDoc = null;
                Microsoft.Office.Interop.Visio.Pages pages = null;
                try
                {
                    if (_app.TryGetActiveDocument(out activeDoc))
                    {
                        pages = activeDoc.Pages;
                        var retVal = new PlayDataThumbnails();
                        // Visio page collections are 1-based.
                        for (var i = 1; i <= pages.Count; i++)
                        {
                            Page page = null;
                            string tempPath = null;
                            try
                            {
                                tempPath = FileHelper.GetRandomFilePathForExtension(".png");
                                page = pages[i];
                                var name = page.Name;
                                if (string.IsNullOrEmpty(name))
                                {
                                    // An unnamed page gets a position-based label, for example
                                    // "Page 3" for the third page, the same fallback that
                                    // TryGetSlideNameForIndex uses.
                                    name = $"Page {i}";
                                }
                                // The export is retried because Visio can fail transiently while
                                // it is busy.
                                page.ExportRetry(tempPath, false, 5, 200, 300);
                                using (var fs = new FileStream(tempPath, FileMode.Open, FileAccess.Read))
                                {
                                    // The image is decoded while the stream is open. The temporary
                                    // file is deleted in finally right after, whether or not
                                    // loading succeeded.
                                    using (var loaded = System.Drawing.Image.FromStream(fs))
                                    {
                                        var image = new System.Drawing.Bitmap(loaded);
                                        retVal.Add(name, image);
                                    }
                                }
                            }
                            finally
                            {
                                try
                                {
                                    // A failure to delete the temporary file is ignored so that
                                    // thumbnail generation can continue with the next page.
                                    if (File.Exists(tempPath)) File.Delete(tempPath);
                                }
                                catch
                                {
                                }
                                if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                            }
                        }
                        return retVal;
                    }
                    return null;
                }
                finally
                {
                    if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                    if (activeDoc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(activeDoc);
                }
            }
        }

        #endregion Protected Fields

        #region Private Methods

        /// <summary>
        /// Handles the BeforeSave event of the Application control.
        /// </summary>
        /// <param name="hostObj">The document.</param>
        protected override void BeforeSave(object hostObj)
        {
            try
            {
                if (hostObj is Document closedDoc)
                {
                    var path = closedDoc.FullName;
                    RaiseActiveFileBeforeSave(this, new ScoutFileBeforeSaveEventArgs(path));
                    // The index update is passed a 20-second TimeSpan, which tells the index about
                    // the file being saved.
                    Core.Indexing.PlayIndexChanges.FilesChanged([path], TimeSpan.FromSeconds(20));
                }

            }
            catch (COMException ce) when (ce.Message.Contains("Automation rights are not granted") || ce.HResult == -2146827284) { /* Ignore Noted Error */ }

        }

        /// <summary>
        /// Ensures the active document has been saved.
        /// </summary>
        /// <returns></returns>
        protected override bool EnsureFileSavedInternal()
        {
            // Visio requires no save before play-data operations, so this always reports success.
            return true;

        }

        /// <summary>
        /// Handles the AfterClose event of the Document control.
        /// </summary>
        /// <param name="hostObj">The document.</param>
        protected override void FileClosed(object hostObj)
        {
            try
            {
                if (hostObj is Document closedDoc)
                {
                    var path = closedDoc.FullName;
                    RaiseActiveFileClosed(this, new ScoutFileClosedEventArgs(path));
                }
            }
            catch (COMException ce) when (ce.Message.Contains("Automation rights are not granted") || ce.HResult == -2146827284) { /* Ignore Noted Error */ }
        }


        /// <summary>
        /// Handles the AfterOpen event of the Document control.
        /// </summary>
        /// <param name="hostObj">The document.</param>
        protected override void FileOpened(object hostObj)
        {
            if (hostObj is Document closedDoc)
            {
                RaiseActiveFileOpened(this, new ScoutFileOpenedEventArgs(closedDoc.FullName));
            }
        }

        /// <summary>
        /// Gets the index for selected item.
        /// </summary>
        /// <returns></returns>
        protected override int GetIndexForSelected()
        {
            if(_app.TryGetActivePageIndex(out int idx))
            {
                // The active page index is converted from Visio's 1-based index to the 0-based
                // index expected by the base class. -1 means no active page.
                return idx - 1;
            }
            return -1;
        }

        /// <summary>
        /// Opens the practice file internal.
        /// </summary>
        /// <param name="practiceFile">The practice file.</param>
        protected override void OpenPracticeFileInternal(string practiceFile)
        {
            Document practiceDoc = null;
            try
            {
                // The document is opened only for the user. The local reference is released at
                // once and the document stays open.
                practiceDoc = _app.OpenDocument(practiceFile, false,true);
            }
            finally
            {
                if (practiceDoc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(practiceDoc);
            }
        }

        /// <summary>
        /// Sets the play data.
        /// </summary>
        /// <param name="json">The json.</param>
        protected override void SetPlayData(string json)
        {
            // Play data is stored as a JSON tag named "ScoutPlayData" on the active document. Get
            // and Set must use the same key.
            _app.SetActiveDocumentJsonTag("ScoutPlayData", json);
        }

        protected override string GetPlayDataAsJson()
        {
            return _app.GetActiveDocumentJsonTag("ScoutPlayData");
        }
        protected override List<string> GetPlayDataAsJsonList()
        {
            var tag = _app.GetActiveDocumentJsonTag("ScoutPlayData");
            // A missing or empty tag yields an empty list, never null.
            if (string.IsNullOrEmpty(tag)) return [];
            var json = JsonTagHelper.TagToJson(tag);
            // The tag is expected to hold a JSON array of objects. Each element is re-serialized
            // compactly and converted back to tag form, giving one tag string per play. A JSON
            // null gives an empty list.
            return System.Text.Json.JsonSerializer.Deserialize<List<Dictionary<string, object>>>(json)?.Select(d => JsonTagHelper.JsonToTag(System.Text.Json.JsonSerializer.Serialize(d, new System.Text.Json.JsonSerializerOptions { WriteIndented = false }))).ToList() ?? [];

        }
        /// <summary>
        /// Tries the type of the get slide name for index.
        /// </summary>
        /// <param name="idx">The index.</param>
        /// <param name="slideName">Name of the slide.</param>
        /// <returns></returns>
        protected override bool TryGetSlideNameForIndex(int idx, out string slideName)
        {
            Document activeDoc = null;
            Microsoft.Office.Interop.Visio.Pages pages = null;
            Page page = null;
            // The slide name stays "Not Found" whenever false is returned.
            slideName = "Not Found";
            try
            {
                if (_app.TryGetActiveDocument(out activeDoc))
                {
                    pages = activeDoc.Pages;
                    // idx is 1-based here, unlike the 0-based value returned by
                    // GetIndexForSelected. Indexes out of range return false.
                    if (idx >= 1 && idx <= pages.Count)
                    {
                        page = pages[idx];
                        var name = page.Name;
                        slideName = string.IsNullOrEmpty(name) ? $"Page {idx}" : name;
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                if (activeDoc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(activeDoc);
            }
        }
        /// <summary>
        /// Tries the type of the select slide.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        protected override bool TrySelectSlide(int index)
        {
            return _app.TryActivatePage(index);
        }



        #endregion Private Methods


        #region Public Methods
        /// <summary>
        /// Initializes a new instance of the <see cref="VisioPlayDataController"/> class.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <exception cref="ArgumentNullException">app - Visio application instance cannot be null.</exception>
        public VisioPlayDataController(IVApplication app)
        {
            _app = app ?? throw new ArgumentNullException(nameof(app), "Visio application instance cannot be null.");
        }




        #endregion Public Methods

        #region Protected Properties

        /// <summary>
        /// Gets the index of the image.
        /// </summary>
        /// <value>
        /// The index of the image.
        /// </value>
        protected override int ImageIndex => 3;

        /// <summary>
        /// Gets the file filter.
        /// </summary>
        /// <value>
        /// The file filter.
        /// </value>
        protected override string FileFilter => "*.vsdx";

        #endregion Protected Properties
    }
}
