using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.LANTATRA;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Visio play diagram drawings
    /// </summary>
    public class VisioDrawingController : DrawingController
    {
        #region Instance Fields

        private readonly Application _app;

        #endregion Instance Fields

        #region Constructors

        public VisioDrawingController(Application application)
        {
            _app = application ?? throw new ArgumentNullException(nameof(application));
        }

        #endregion Constructors

        protected override DrawingBatch CreateBatch() => new VisioDrawingBatch();

        /// <summary>
        /// Creates a drawing directly as a Visio document holding one page for the play.
        /// </summary>
        protected override string CreateDrawing(
            PlayCardSvg playCard,
            PlayDiagramSettings settings,
            ConfigurationOverride configuration,
            JALRITECColumnSet.AutoNames names)
        {
            Document document = null;

            try
            {
                if (_app.TryAddNewDocument(out document))
                {
                    Microsoft.Office.Interop.Visio.Pages pages = document.Pages;
                    Page page = pages[1];

                    // Visio pages are sized in inches.
                    page.SetPageSizeInInches(settings.GetPageSize(1));
                    SetPlayMetadata(page, playCard);

                    string savePath = Path.Combine(names.Path, names.Filename + ".vsdx");
                    FileHelper.SafeDeleteFile(savePath);
                    document.SaveAs(savePath);

                    return savePath;
                }

                // A null result means no document could be created and nothing was saved.
                return null;
            }
            finally
            {
                if (document != null)
                {
                    // The drawing document is always closed, even after a failed save.
                    document.Close();
                    Marshal.ReleaseComObject(document);
                }
            }
        }

        protected override bool GetHasActiveDocument()
        {
            Document document = null;
            try { return _app.TryGetActiveDocument(out document); }
            finally { if (document != null) Marshal.ReleaseComObject(document); }
        }

        protected override string GetActiveDocumentName()
        {
            Document document = null;
            try { return _app.TryGetActiveDocument(out document) ? Path.GetFileNameWithoutExtension(document.Name) : null; }
            finally { if (document != null) Marshal.ReleaseComObject(document); }
        }

        protected override List<ActivePlayDiagram> GetActiveDocumentPlaysInternal()
        {
            var plays = new List<ActivePlayDiagram>();
            Page[] pages = _app.GetActiveDocumentPages();

            for (int i = 0; i < pages.Length; i++)
            {
                try
                {
                    // Page numbers are 1-based and stored as the play's position.
                    var play = new ActivePlayDiagram(i + 1, pages[i].Name);
                    if (pages[i].TryGetTagValueAsDictionary("PlayData", out Dictionary<string, object> playData))
                    {
                        play.SetPlayData(playData);
                    }

                    plays.Add(play);
                }
                finally
                {
                    Marshal.ReleaseComObject(pages[i]);
                }
            }

            return plays;
        }

        protected override bool CreateActiveDocument()
        {
            Document document = null;

            try
            {
                // The reference is only used to confirm creation, so it is released right away.
                return _app.TryAddNewDocument(out document);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Could not create a new drawing.", ex);
                return false;
            }
            finally
            {
                if (document != null) Marshal.ReleaseComObject(document);
            }
        }

        protected override bool AddToActiveDocument(string filePath, PlayCardSvg playCard, PlayDiagramSettings settings, JALRITECColumnSet.AutoNames names)
        {
            return InsertPlayFile(filePath, names?.Name, page => SetPlayMetadata(page, playCard));
        }

        protected override bool AddFileToActiveDocument(string filePath, PlayDiagramSettings settings, string name)
        {
            // The saved play file's page carries its metadata in user cells; CopyTo brings them along.
            return InsertPlayFile(filePath, name, page => { });
        }

        /// <summary>
        /// Writes the play card's metadata into the page's user cells (PowerPoint keeps them as slide tags).
        /// </summary>
        private static void SetPlayMetadata(Page page, PlayCardSvg playCard)
        {
            page.SetUserProperty("PlayInfo", playCard.Info);
            page.SetUserProperty("PlayData", playCard.Data);
            page.SetUserProperty("LantatraPlayData", playCard.LantatraData);
        }

        /// <summary>
        /// Copies the first page of a saved play file onto a new page at the end of the active document.
        /// An empty first page (e.g. in a fresh drawing) is used for the play instead.
        /// </summary>
        private bool InsertPlayFile(string filePath, string name, Action<Page> applyMetadata)
        {
            Document document = null;
            Document source = null;
            Documents documents = null;
            Page newPage = null;

            // Opening a temporary copy keeps the user's saved play file from being locked.
            string tempPath = FileHelper.GetRandomFilePathForExtension(".vsdx");

            try
            {
                if (!_app.TryGetActiveDocument(out document))
                {
                    ServiceRegistry.MessageService.HandleWarning("There is no open drawing to add the play diagram to.");
                    return false;
                }

                File.Copy(filePath, tempPath, true);

                Microsoft.Office.Interop.Visio.Pages pages = document.Pages;
                newPage = (pages.Count == 1 && pages[1].IsPageEmpty()) ? pages[1] : pages.Add();

                documents = _app.Documents;
                source = documents.Open(tempPath);
                Page sourcePage = source.Pages[1];
                sourcePage.CopyTo(newPage);
                sourcePage.CopyUserProperties(newPage);

                applyMetadata(newPage);
                if (!string.IsNullOrEmpty(name)) newPage.Rename(name);

                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"An error occurred while adding play diagram '{name}' to the open drawing.", ex);
                return false;
            }
            finally
            {
                if (source != null) { source.Close(); Marshal.ReleaseComObject(source); }
                if (documents != null) Marshal.ReleaseComObject(documents);
                if (newPage != null) Marshal.ReleaseComObject(newPage);
                if (document != null) Marshal.ReleaseComObject(document);

                FileHelper.SafeDeleteFile(tempPath);
            }
        }
    }
}
