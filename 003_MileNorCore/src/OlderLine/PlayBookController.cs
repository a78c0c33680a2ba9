using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.PlayParser;
using MileNor.Core.ThunderCloud;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Base of the older line's playbook controllers (VisioPlayBookController, PowerPointPlayBookController):
    /// holds the selected template, the active slot and the drawing folder and tells the panels when they
    /// change; the host classes fill and change the playbook. Written from its subclasses and callers; no
    /// file of the project held it.
    /// </summary>
    public abstract class PlayBookController : IPlayBookController
    {
        protected readonly ILicenseManager licenseManager;
        private string drawingFolder;

        protected PlayBookController(ILicenseManager licenseManager)
        {
            this.licenseManager = licenseManager;
        }

        public event EventHandler ActiveSlotChanged;
        public event EventHandler DrawingPathChanged;

        public ILicenseManager LicenseManager => licenseManager;

        public ISlot ActiveSlot { get; protected set; }

        /// <summary>The page template that new pages get; null until the user picks one.</summary>
        public TemplateFile SelectedTemplate { get; set; }

        public string StatusProExportFolder { get; set; }

        /// <summary>How plays are put into the slots: the add-in keeps it in step with its ribbon and settings.</summary>
        public FillOptions FillOptions { get; set; } = new FillOptions();

        /// <summary>
        /// An empty setting falls back to DefaultDrawingFolder; a change is told to the panels.
        /// </summary>
        public string DrawingFolder
        {
            get { return string.IsNullOrEmpty(drawingFolder) ? DefaultDrawingFolder : drawingFolder; }
            set
            {
                drawingFolder = value;
                ChangeDrawingPath();
            }
        }

        public abstract string DefaultDrawingFolder { get; }
        public abstract IPlayBook ActivePlayBook { get; }
        public abstract string[] SupportImageTypes { get; }
        public abstract string[] SupportVideoTypes { get; }
        public abstract bool SuportsVideo { get; }
        public abstract IEnumerable<string> AvalableLayers { get; }

        public abstract void Unload();
        public abstract IAppController CreateAppController();
        public abstract void SelectionChanged(object hostObj);
        public abstract void ViewChanged(object hostObj);

        public abstract void AddPlayToNextEmptySlot(FileHelper selectedFileInfo);
        public abstract void InsertSelectedSlotWithPlay(FileHelper selectedFileInfo);
        public abstract void UpdateSelectedSlotWithPlay(FileHelper selectedFileInfo);
        public abstract void UpdatePlaybookWithPlays(IEnumerable<FileHelper> selectedFileInfo);
        public abstract void UpdatePlaybookActivePageWithPlays(IEnumerable<FileHelper> selectedFileInfo);
        public abstract void ClearSelectedSlot(DeleteType deleteType);
        public abstract void MakeBlankToNextEmptySlot();
        public abstract void MakeSelectedSlotBlank();

        public abstract void AddVideoToNextEmptySlot(VideoInfo video);
        public abstract void InsertSelectedSlotWithVideo(VideoInfo video);
        public abstract void UpdateSelectedSlotWithVideo(VideoInfo video);
        public abstract bool PrepareVideoForOffline(string folder, string hostType, FillOptions fillOptions);
        public abstract bool PrepareVideoForPresentation(ThunderPlayerSettings playerSettings, FillOptions fillOptions);
        public abstract string BuildPlaceHolderFilePath(string path, string name, string option = "");
        public abstract string BuildPlaceHolder(VideoInfo videoInfo);
        public abstract string BuildFieldBackgroundPlay(string path, string name, string imageFile, System.Windows.Size pageSize, Dictionary<string, string> playData);

        public abstract void AddTemplate();
        public abstract void UpdateTemplate();
        public abstract void UpdateNumbering(bool useLettering, string startNumber);

        public abstract void ExportToFolder(FillOptions fillOptions, ExportOptions exportOptions);
        public abstract void ExportToStatusPro(IEnumerable<SVGPage> svgPages, PlayDiagramSettings playDiagramSettings);
        public abstract void ExportToGoArmyEdge(IEnumerable<SVGPage> svgPages, string extension);
        public abstract void ExportTo3DViewer(IEnumerable<SVGPage> svgPages);

        public abstract void EditActivePlay(List<string> stencils, FillOptions fillOptions);
        public abstract void SaveAsActivePlay(List<string> stencils, FillOptions fillOptions);
        public abstract void OpenPlay(string fileName, List<string> stencils);
        public abstract void RefreshActivePlay(FillOptions fillOptions);
        public abstract void RefreshActivePlayData(FillOptions fillOptions);
        public abstract void RefreshPlayData(FillOptions fillOptions);
        public abstract void RefreshPlayData(string fileName, Dictionary<string, string> data, string lantatraPlayIdColumn);
        public abstract void ApplyPlayData(FileInfo fileInfo, Dictionary<string, string> playData);
        public abstract void RefreshPlays(FillOptions fillOptions);
        public abstract void RefreshActivePagePlays(FillOptions fillOptions);
        public abstract void FlipPlaysLos(FillOptions fillOptions);
        public abstract void FlipPlaysHash(FillOptions fillOptions);
        public abstract void ReimportActiveLANTATRAPlayDiagram(IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions);
        public abstract void ReimportLANTATRAPlayDiagrams(IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions);

        public abstract void ConvertTemplate(string destination, string template, FillOptions fillOptions, ExportOptions exportOptions);
        public abstract void ConvertToPowerPoint(string filename, string template, bool useNewVisioFill, FillOptions options);

        /// <summary>The thumbnail of a Visio drawing, read by the host that can open it.</summary>
        protected abstract Image GetVisioThumbnail(string filePath, bool highRes);

        /// <summary>The play files of the active playbook's slots, in page order.</summary>
        public IEnumerable<string> GetFileNames(bool includeBlanks = true)
        {
            return ActivePlayBook?.GetFileNames(includeBlanks) ?? Enumerable.Empty<string>();
        }

        /// <summary>The play files of the given pages (1-based; null for all).</summary>
        public IEnumerable<string> GetFileNames(int[] pagesToExport, bool includeBlanks)
        {
            return ActivePlayBook?.GetFileNames(pagesToExport, includeBlanks) ?? Enumerable.Empty<string>();
        }

        /// <summary>
        /// A play's preview: a Visio drawing's from the host, a presentation's from its package, an image itself.
        /// Null when the file has none.
        /// </summary>
        public Image GetThumbnail(string filePath, bool highRes)
        {
            switch (PlayFile.GetTypeForFile(filePath))
            {
                case PlayFileType.Visio:
                    return GetVisioThumbnail(filePath, highRes);
                case PlayFileType.PowerPoint:
                    using (var package = Package.Open(filePath, FileMode.Open, FileAccess.Read))
                    {
                        var uri = new Uri("/docProps/thumbnail.jpeg", UriKind.Relative);
                        if (!package.PartExists(uri)) return null;
                        using (var stream = package.GetPart(uri).GetStream())
                        {
                            return LoadImage(stream);
                        }
                    }
            }
            if (SupportImageTypes.Contains(Path.GetExtension(filePath).ToLowerInvariant()))
            {
                using (var stream = File.OpenRead(filePath))
                {
                    return LoadImage(stream);
                }
            }
            return null;
        }

        /// <summary>
        /// Renames the play file and points the playbook's slots that show it at the new name.
        /// </summary>
        public void RenameFile(string fileName, string newFileName)
        {
            File.Move(fileName, newFileName);
            ActivePlayBook?.RenameFile(fileName, newFileName);
        }

        protected void ChangeActiveSlot()
        {
            ActiveSlotChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void ChangeDrawingPath()
        {
            DrawingPathChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks where to save a copy of the play file and copies it there; false when the user cancels.
        /// </summary>
        protected bool SaveFileAs(string fileName, out string outputFile)
        {
            outputFile = null;
            using (var dialog = new SaveFileDialog())
            {
                var extension = Path.GetExtension(fileName);
                dialog.InitialDirectory = Path.GetDirectoryName(fileName);
                dialog.FileName = Path.GetFileNameWithoutExtension(fileName) + " (Copy)" + extension;
                dialog.Filter = $"Play (*{extension})|*{extension}";
                dialog.DefaultExt = extension;
                if (dialog.ShowDialog() != DialogResult.OK) return false;
                outputFile = dialog.FileName;
            }
            File.Copy(fileName, outputFile, true);
            return true;
        }

        /// <summary>
        /// The play's current values from Catapult, found by the LANTATRA play id that the play's data holds under
        /// lantatraPlayIdColumn (whatever its case), with the play's own values that Catapult lacks kept, so no field is lost; false when
        /// the play has no id or Catapult has no values for it.
        /// </summary>
        protected bool TryGetPlayData(Dictionary<string, string> data, string filename, string lantatraPlayIdColumn, out Dictionary<string, string> updateData)
        {
            updateData = null;
            string playId = data?.FirstOrDefault(x => string.Equals(x.Key, lantatraPlayIdColumn, StringComparison.OrdinalIgnoreCase)).Value;
            if (string.IsNullOrEmpty(lantatraPlayIdColumn) || string.IsNullOrEmpty(playId))
                return false;
            updateData = ThunderCloudAPIService.GetPlayData(playId);
            if (updateData == null || updateData.Count == 0)
                return false;
            foreach (var item in data)
            {
                if (!updateData.ContainsKey(item.Key))
                    updateData.Add(item.Key, item.Value);
            }
            return true;
        }

        /// <summary>
        /// Waits in the background until the slide show of the prepared copy is closed, then brings the host's
        /// window back to the front.
        /// </summary>
        protected void LaunchPresentationWatcher(string playBookPath, IntPtr hostWindow)
        {
            var watcher = new Thread(() =>
            {
                while (IsFileInUse(playBookPath))
                {
                    Thread.Sleep(1000);
                }
                SetForegroundWindow(hostWindow);
            });
            watcher.IsBackground = true;
            watcher.Start();
        }

        protected void CleanUpPlayCards(IEnumerable<PlayParser.PlayCard> playCards)
        {
            foreach (var playCard in playCards)
            {
                playCard.Thumbnail?.Dispose();
                playCard.TitleAsImage?.Dispose();
            }
        }

        /// <summary>
        /// The message shown when an export ends, naming the plays that failed.
        /// </summary>
        protected string BuildCompleteMessage(string outputFile, int count, IEnumerable<PlayParser.PlayCard> failed)
        {
            var failedCards = failed.ToList();
            return PlayController.CompleteMessage(outputFile, count, failedCards.Count, failedCards.Select(x => $"{x.Name}: {x.Error?.Message}"));
        }

        private static Image LoadImage(Stream stream)
        {
            // A System.Drawing image keeps reading its stream: it is copied so that the file can be closed.
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            return Image.FromStream(copy);
        }

        private static bool IsFileInUse(string path)
        {
            try
            {
                using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (IOException)
            {
                return File.Exists(path);
            }
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
