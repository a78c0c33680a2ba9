/*
 * Runs a playbook kept in a Visio drawing. Selection events keep one VisioPlayBook bound to the
 * active drawing window and map the selected shape to a slot, and each slot command goes to that
 * playbook with the controller's fill options. Commands for the whole drawing walk the document's
 * pages in order, get each page's slots from TemplateHelper, and release the COM objects they
 * fetch. Exports turn pages into PNG pictures and either upload them or place them on
 * Aspose.Slides presentations. Play files are opened as separate Visio documents for editing and
 * for reading or writing play data, and a BeforeDocumentClose handler fills a slot again after its
 * play is edited.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.Services;
using PlayBookPlayList = MileNor.Playbook.Core.Models.PlayBookPlayList;
using VideoInfo = MileNor.Core.VideoInfo;
using MileNor.Core.PlayParser;
using MileNor.Core.ThunderCloud;
using MileNor.Core.WPFViewer;
using MileNor.Visio.Helpers;
using MileNor.Visio.Models;
using Path = System.IO.Path;

namespace MileNor.Visio.Controllers
{
    /// <summary>
    /// The older add-in's playbook controller in Visio: the playbook is the active drawing window, its
    /// pages carry the template's slots, and each command hands on to the VisioPlayBook of that window.
    /// Written from its callers (the add-in module, its panels, the factory) and from
    /// PowerPointPlayBookController; no file of the project held it.
    /// </summary>
    public class VisioPlayBookController : PlayBookController
    {
        /// <summary>
        /// Static, so every instance and every static use shares one application, and each new
        /// controller overwrites it.
        /// </summary>
        public static IVApplication Application { get; private set; }

        private readonly IPanelMenuController panelMenuController;
        /// <summary>
        /// Used by CheckPlayFile to find a play file the library may have moved.
        /// </summary>
        private readonly ILibraryFileManager libraryFileManager;
        /// <summary>
        /// Static like Application and overwritten by each constructor; ConvertToPowerPoint refuses
        /// to run while it is false.
        /// </summary>
        private static bool powerPointInstalled;
        /// <summary>
        /// The playbook of the current drawing window. It is null when the active window is not a
        /// drawing, or after Unload. It is replaced only when the active window differs from its
        /// Window.
        /// </summary>
        private VisioPlayBook activeVisioPlayBook = null;
        /// <summary>The add-in's thread, on which a slot is filled again after its play was edited.</summary>
        private static System.Windows.Forms.Form editForm;

        /// <summary>
        /// Only stores its arguments; the license manager goes to the base controller.
        /// </summary>
        public VisioPlayBookController(IVApplication application, IPanelMenuController panelMenuController, ILicenseManager licenseManager, ILibraryFileManager libraryFileManager, bool powerPointInstalled) : base(licenseManager)
        {
            Application = application;
            this.panelMenuController = panelMenuController;
            this.libraryFileManager = libraryFileManager;
            VisioPlayBookController.powerPointInstalled = powerPointInstalled;
        }

        /// <summary>
        /// Personal resolves to the user's Documents folder.
        /// </summary>
        public override string DefaultDrawingFolder => Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public override IPlayBook ActivePlayBook => activeVisioPlayBook;
        public override string[] SupportImageTypes => Constants.VisioImageExtensions;
        /// <summary>
        /// No video file types are offered here, whatever SuportsVideo reports.
        /// </summary>
        public override string[] SupportVideoTypes => new string[0];
        public override bool SuportsVideo => true;

        public override IEnumerable<string> AvalableLayers
        {
            get
            {
                // The names are copied into a list before the document's COM reference is
                // released, so the result stays usable. With no document open, the result is null
                // rather than an empty list.
                var document = Application.ActiveDocument;
                if (document == null) return null;
                var layers = DocumentHelper.GetLayersNames(document).ToList();
                Marshal.ReleaseComObject(document);
                return layers;
            }
        }

        public override void Unload()
        {
            // Only the playbook reference is dropped; ActiveSlot keeps whatever value it had.
            activeVisioPlayBook = null;
        }

        public override IAppController CreateAppController()
        {
            // Each call makes a new VisioAppController over the shared application.
            return new VisioAppController(Application);
        }

        /// <summary>
        /// A new playbook is made when the active window is another one; the selection is then resolved to a slot.
        /// </summary>
        public override void SelectionChanged(object hostObj)
        {
            // With no window, or a window that is not a drawing (such as a stencil or ShapeSheet
            // window), the playbook and slot are unbound, and ChangeActiveSlot still runs with the
            // cleared slot.
            var window = Application.ActiveWindow;
            if (window == null || window.Type != (int)VisWinTypes.visDrawing)
            {
                activeVisioPlayBook = null;
                ActiveSlot = null;
                ChangeActiveSlot();
                return;
            }
            // The playbook is kept while its Window is the same reference as the active window;
            // any other window gets a new VisioPlayBook.
            if (activeVisioPlayBook == null || activeVisioPlayBook.Window != window)
            {
                activeVisioPlayBook = new VisioPlayBook(window);
            }
            // The playbook is first told the window's current page; only then is the selection
            // resolved to a slot on it.
            ViewChanged(window);
            ActiveSlot = ActivePlayBook.GetSlotForSelection(window.Selection);
            ChangeActiveSlot();
        }

        public override void ViewChanged(object hostObj)
        {
            if (ActivePlayBook != null)
            {
                // A Window is passed on as its Page, and any other object as it is. False is
                // passed here, while the template paths pass true.
                ActivePlayBook.ViewChanged(hostObj is Window window ? window.Page : hostObj, false);
            }
        }

        public override void AddPlayToNextEmptySlot(FileHelper selectedFileInfo)
        {
            if (ActivePlayBook != null)
            {
                // When the active page is full, a template page is added first, so the play lands
                // on the new page. If no template is selected, no page is added.
                if (ActivePlayBook.IsActiveFull)
                {
                    AddTemplate();
                }
                // The options passed are those FillOptions.MakeCopy returns for the play's
                // background file; that file is null when the play has no import options.
                ActivePlayBook.AddPlayToNextEmptySlot(selectedFileInfo, FillOptions.MakeCopy(selectedFileInfo.ImportOptions?.BackgroundFile));
            }
        }

        public override void InsertSelectedSlotWithPlay(FileHelper selectedFileInfo)
        {
            if (ActivePlayBook != null)
            {
                // The slot is captured before AddTemplate, which moves the window to a new page
                // and calls ChangeActiveSlot.
                ISlot slot = ActiveSlot;
                // This checks IsFull for the whole playbook, where the add commands check
                // IsActiveFull.
                if (ActivePlayBook.IsFull)
                {
                    AddTemplate();
                }
                ActivePlayBook.InsertSlotWithPlay(selectedFileInfo, slot, FillOptions);
                // The selection is dropped after an insert, as after a clear.
                ActiveSlot = null;
            }
        }

        public override void UpdateSelectedSlotWithPlay(FileHelper selectedFileInfo)
        {
            // With no playbook nothing happens; a null ActiveSlot is passed on as it is.
            ActivePlayBook?.UpdateSlotWithPlay(selectedFileInfo, ActiveSlot, FillOptions);
        }

        /// <summary>
        /// Fills the slots of the whole drawing in page order; a null entry blanks its slot, slots beyond the
        /// list are cleared, and plays left over go onto new template pages.
        /// </summary>
        public override void UpdatePlaybookWithPlays(IEnumerable<FileHelper> selectedFileInfo)
        {
            // Example: two pages of four slots and the list [A, null, B]. Slot 1 of page 1 gets A,
            // slot 2 is blanked, slot 3 gets B, and slot 4 and all of page 2 are cleared. With ten
            // plays, eight fill the slots and each of the other two is preceded by an AddTemplate
            // call.
            var document = Application.ActiveDocument;
            if (ActivePlayBook == null || document == null) return;
            // One queue serves all pages, so plays run on from one page to the next. A null list
            // throws here, before any slot changes.
            var plays = new Queue<FileHelper>(selectedFileInfo);
            var pages = document.Pages;
            // Visio's page collection is indexed from 1 to Count.
            for (int i = 1; i <= pages.Count; i++)
            {
                var page = pages[i];
                foreach (var slot in TemplateHelper.GetSlots(page))
                {
                    FillSlot(slot, plays);
                }
                Marshal.ReleaseComObject(page);
            }
            // Each leftover play first asks for a template page; AddTemplate adds none when no
            // template is selected or no playbook is bound.
            while (plays.Count > 0)
            {
                AddTemplate();
                ActivePlayBook.AddPlayToNextEmptySlot(plays.Dequeue(), FillOptions);
            }
            // Numbering is redone once, after every slot has been filled.
            ActivePlayBook.UpdateNumbering();
            Marshal.ReleaseComObject(pages);
            Marshal.ReleaseComObject(document);
        }

        public override void UpdatePlaybookActivePageWithPlays(IEnumerable<FileHelper> selectedFileInfo)
        {
            // Same fill as for the whole drawing, limited to the active page. Plays beyond its
            // slots are dropped and no page is added.
            var page = Application.ActivePage;
            if (ActivePlayBook == null || page == null) return;
            var plays = new Queue<FileHelper>(selectedFileInfo);
            foreach (var slot in TemplateHelper.GetSlots(page))
            {
                FillSlot(slot, plays);
            }
            ActivePlayBook.UpdateNumbering();
            Marshal.ReleaseComObject(page);
        }

        public override void ClearSelectedSlot(DeleteType deleteType)
        {
            ActivePlayBook?.ClearSlot(ActiveSlot, deleteType, FillOptions);
            // The selection is dropped even when no playbook is bound.
            ActiveSlot = null;
        }

        public override void MakeBlankToNextEmptySlot()
        {
            if (ActivePlayBook != null)
            {
                // Uses the same full-page check as AddPlayToNextEmptySlot before the blank goes
                // into the next empty slot.
                if (ActivePlayBook.IsActiveFull)
                {
                    AddTemplate();
                }
                ActivePlayBook.MakeBlankToNextEmptySlot();
            }
        }

        public override void MakeSelectedSlotBlank()
        {
            ActivePlayBook?.MakeSlotBlank(ActiveSlot);
        }

        /// <summary>
        /// These three video commands go straight to the playbook with the controller's own fill
        /// options.
        /// </summary>
        public override void AddVideoToNextEmptySlot(VideoInfo video) { ActivePlayBook?.AddVideoToNextEmptySlot(video, FillOptions); }
        public override void InsertSelectedSlotWithVideo(VideoInfo video) { ActivePlayBook?.InsertSlotWithVideo(video, ActiveSlot, FillOptions); }
        public override void UpdateSelectedSlotWithVideo(VideoInfo video) { ActivePlayBook?.UpdateSlotWithVideo(video, ActiveSlot, FillOptions); }
        // As in PowerPoint, a drawing with no video has nothing to prepare.
        public override bool PrepareVideoForOffline(string folder, string hostType, FillOptions fillOptions) { if (ActivePlayBook?.HasVideo != true) return false; throw VideoNotSupported(); }
        /// <summary>
        /// With no playbook, HasVideo reads as null, which is not true, so false is returned. A
        /// drawing that does have video throws instead.
        /// </summary>
        public override bool PrepareVideoForPresentation(ThunderPlayerSettings playerSettings, FillOptions fillOptions) { if (ActivePlayBook?.HasVideo != true) return false; throw VideoNotSupported(); }
        /// <summary>
        /// These builders have no Visio counterpart and always throw NotSupportedException.
        /// </summary>
        public override string BuildPlaceHolderFilePath(string path, string name, string option = "") { throw VideoNotSupported(); }
        public override string BuildPlaceHolder(VideoInfo videoInfo) { throw VideoNotSupported(); }
        public override string BuildFieldBackgroundPlay(string path, string name, string imageFile, System.Windows.Size pageSize, Dictionary<string, string> playData) { throw VideoNotSupported(); }

        /// <summary>
        /// Adds a page after the last one and gives it the selected template, carrying over the last page's
        /// title boxes. Nothing happens when no template is selected.
        /// </summary>
        public override void AddTemplate()
        {
            // Also returns when no playbook is bound, because the private overload moves that
            // playbook's window.
            if (SelectedTemplate == null || activeVisioPlayBook == null) return;
            AddTemplate(SelectedTemplate.Filename);
        }

        private void AddTemplate(string template)
        {
            // Title box text is read from the last page before the new page exists. When there are
            // no pages it stays null and no text is carried over.
            var document = Application.ActiveDocument;
            var pages = document.Pages;
            Dictionary<int, string> textBoxes = pages.Count > 0 ? TemplateHelper.GetTitleBoxesText(pages[pages.Count]) : null;
            // Pages.Add appends after the last page.
            var newPage = pages.Add();
            // The window is moved to the new page and the playbook told with true before
            // ApplyTemplate, which reads the page back from the window.
            activeVisioPlayBook.Window.Page = newPage;
            ActivePlayBook.ViewChanged(newPage, true);
            ApplyTemplate(textBoxes, template);
            Marshal.ReleaseComObject(newPage);
            Marshal.ReleaseComObject(pages);
            Marshal.ReleaseComObject(document);
            // Runs after the COM references are released, so listeners see the new page as the
            // current view.
            ChangeActiveSlot();
        }

        /// <summary>Gives the active page the selected template again.</summary>
        public override void UpdateTemplate()
        {
            if (SelectedTemplate == null || activeVisioPlayBook == null) return;
            // The window's current page is passed again, and ApplyTemplate gets null title text,
            // so the page's own title boxes are not carried over.
            ActivePlayBook.ViewChanged(activeVisioPlayBook.Window.Page, true);
            ApplyTemplate(null, SelectedTemplate.Filename);
            ChangeActiveSlot();
        }

        public override void UpdateNumbering(bool useLettering, string startNumber)
        {
            // Takes the lettering flag and start number; the fill commands instead call the
            // overload without arguments.
            ActivePlayBook?.UpdateNumbering(useLettering, startNumber);
        }

        /// <summary>
        /// The partner playlists and the video export go as PowerPoint's do; the LearnToWin export uploads a picture of each
        /// chosen page that has shapes, as PowerPoint's uploads its slides; the other exports go through PowerPoint.
        /// </summary>
        public override void ExportToFolder(FillOptions fillOptions, ExportOptions exportOptions)
        {
            // The playlist uploads are checked first, then the presentation and PDF exports. Only
            // the LearnToWin upload is handled below; any other conversion throws.
            if (exportOptions.ConvertType == ExportConversion.HudlPlaylist || exportOptions.ConvertType == ExportConversion.QwikCutPlaylist)
            {
                UploadPlaylist(exportOptions);
                return;
            }
            if (exportOptions.ConvertType == ExportConversion.PowerPointImages || exportOptions.ConvertType == ExportConversion.MileNorPdf)
            {
                ExportToVideoFolder(fillOptions, exportOptions);
                return;
            }
            if (exportOptions.ConvertType != ExportConversion.L2WUpload)
                throw new NotSupportedException("Visio does not support exporting the playbook to a folder; convert it to PowerPoint first.");
            // PagesToExport numbers index Visio's 1-based page collection directly. Count advances
            // for every chosen page, shapeless or not. Example: pages 2, 3 and 5 with page 3 empty
            // produce files numbered 01 and 03.
            var pages = Application.ActiveDocument.Pages;
            var failed = new List<string>();
            var count = 0;
            var uploads = 0;
            foreach (var pageNo in exportOptions.PagesToExport)
            {
                var page = pages[pageNo];
                count++;
                if (page.Shapes.Count > 0)
                {
                    uploads++;
                    // The count is padded to at least two digits, so page 7 gives "-07.png".
                    var imageFile = $"{DocumentName}-{count:00}.png";
                    var imagePath = Path.Combine(Path.GetTempPath(), imageFile);
                    page.Export(imagePath);
                    // A false return marks the file as failed. The temporary picture is deleted
                    // either way, and a failed delete is ignored.
                    if (!Core.LearnToWin.LearnToWinAPIService.UploadFile(exportOptions.L2WExportFolder.Id, imagePath))
                        failed.Add(imageFile);
                    try { File.Delete(imagePath); } catch { }
                }
                Marshal.ReleaseComObject(page);
            }
            Marshal.ReleaseComObject(pages);
            // Example: 3 pages with shapes and 1 failure give "Uploaded 2 file(s) of 3".
            var message = $"Uploaded {uploads - failed.Count} file(s) of {uploads} to the LearnToWin folder {exportOptions.L2WExportFolder.Title}.";
            if (failed.Count > 0)
                message += Environment.NewLine + "The following files encountered errors during upload:" + Environment.NewLine + string.Join(Environment.NewLine, failed);
            MessageHandler.HandleInformation("Visio", message, false);
        }

        /// <summary>
        /// As PowerPoint's playlist upload: a picture of each chosen page that has shapes and is not all videos goes to the
        /// partner (QwikCut takes it as a clip), the videos of its slots by their ids, and the partner's playlist job is made.
        /// </summary>
        private void UploadPlaylist(ExportOptions exportOptions)
        {
            var upload = exportOptions.UploadOptions;
            var pages = Application.ActiveDocument.Pages;
            var playList = new List<PlayBookPlayList>();
            var failed = new List<string>();
            foreach (var pageNo in exportOptions.PagesToExport)
            {
                var page = pages[pageNo];
                // The slots are listed once so they can be counted and searched for videos.
                var slots = TemplateHelper.GetSlots(page).ToList();
                var videos = slots.Select(x => x.GetVideoInfo()).Where(x => x != null).ToList();
                // A picture is made when the page has shapes and either has no slots or has at
                // least one slot without a video. Example: a page whose four slots all carry
                // videos adds only those four videos. A page with three videos and one play adds a
                // picture followed by the three videos.
                if ((slots.Count == 0 || videos.Count < slots.Count) && page.Shapes.Count > 0)
                {
                    // Pictures are numbered by the playlist items with a SlideFile so far, plus
                    // one. That gives 1, 2, 3 however many video items lie between them, and
                    // failed pictures still count.
                    var imageFile = $"{upload.Name}-{playList.Count(x => x.SlideFile != null) + 1}.png";
                    var first = slots.FirstOrDefault();
                    var name = first?.Title?.Text;
                    // The name is the first slot's title text if it has one, otherwise the first
                    // slot's file name without extension, otherwise the picture name without
                    // extension.
                    if (string.IsNullOrEmpty(name)) name = Path.GetFileNameWithoutExtension(first?.FileName ?? imageFile);
                    // SlideGuid gives the temporary file a unique name, so pictures from different
                    // pages never clash.
                    var item = new PlayBookPlayList { Name = name, SlideFile = imageFile, SlideGuid = $"{Guid.NewGuid()}.png" };
                    var imagePath = Path.Combine(Path.GetTempPath(), item.SlideGuid);
                    page.Export(imagePath);
                    try
                    {
                        if (exportOptions.ConvertType == ExportConversion.HudlPlaylist)
                        {
                            Core.Hudl.HudlAPIService.UploadPng(imagePath);
                        }
                        else
                        {
                            // ResultIU gives inches, Visio's internal unit, so multiplying by 96
                            // yields the page size in pixels at 96 per inch.
                            var size = new System.Windows.Size(page.PageSheet.get_CellsU("PageWidth").ResultIU * 96, page.PageSheet.get_CellsU("PageHeight").ResultIU * 96);
                            // The picture becomes a video at the page's pixel size. That video is
                            // uploaded and then deleted even if the upload throws, and the item is
                            // renamed to the .mp4 name and the video's file name.
                            var videoFile = FFmpegService.ImageToVideo(imagePath, size, false, true);
                            try { Core.QwikCut.QwikCutAPIService.UploadMP4(videoFile); }
                            finally { try { File.Delete(videoFile); } catch { } }
                            item.SlideFile = Path.GetFileNameWithoutExtension(imageFile) + ".mp4";
                            item.SlideGuid = Path.GetFileName(videoFile);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageHandler.HandleException("Visio", $"An Exception Occured uploading Image to {upload.Partner}!", e, true);
                        failed.Add(item.SlideFile);
                    }
                    try { File.Delete(imagePath); } catch { }
                    playList.Add(item);
                }
                // The page's videos follow its picture. They are identified by PlayId and have no
                // SlideFile.
                playList.AddRange(videos.Select(x => new PlayBookPlayList { PlayId = x.Id, Name = x.Name }));
                Marshal.ReleaseComObject(page);
            }
            Marshal.ReleaseComObject(pages);
            // Numbers are padded to the digit count of the playlist length. With 12 items the
            // format is {0:00} and numbers run 01 to 12; with 9 items they run 1 to 9.
            var format = "{0:" + new string('0', playList.Count.ToString().Length) + "}";
            for (int i = 0; i < playList.Count; i++) playList[i].FormattedNo = string.Format(format, i + 1);
            var job = new UploadPlayListJob { Name = upload.Name, Email = upload.Email, Partner = upload.Partner, RootId = upload.RootId, PlayBookFolderId = upload.PlayBookFolderId, PlayList = playList };
            // The playlist job goes to the partner named by the conversion, with that partner's
            // folder.
            if (exportOptions.ConvertType == ExportConversion.HudlPlaylist)
            {
                job.HudlFolder = upload.HudlFolder;
                Core.Hudl.HudlAPIService.CreateJob(job);
            }
            else
            {
                job.QwikCutFolder = upload.QwikCutFolder;
                Core.QwikCut.QwikCutAPIService.CreateJob(job);
            }
            // Images are the items with a SlideFile minus the failures; videos are the items
            // without one. Example: 3 pictures, 1 failed, and 5 videos report 7 uploaded, 2 images
            // and 5 videos.
            var images = playList.Count(x => x.SlideFile != null) - failed.Count;
            var videoCount = playList.Count(x => x.SlideFile == null);
            var message = $"Uploaded {images + videoCount} Play Playlist - {images} Slide Image(s) and {videoCount} Play Video(s).  Job initiated to create {upload.Partner} Playlist {upload.Name} to Folder {upload.FolderName}.  An email will be sent to {upload.Email} when completed.";
            if (failed.Count > 0)
                MessageHandler.HandleWarning("Visio", message + Environment.NewLine + "The following Slide Images encountered errors during upload:" + Environment.NewLine + string.Join(Environment.NewLine, failed) + Environment.NewLine + "Please check the log for more details.");
            else
                MessageHandler.HandleInformation("Visio", message, false);
        }

        /// <summary>
        /// As PowerPoint's video export: each chosen page that has shapes is drawn as one picture, fitted and centred on a
        /// slide of the export slide size, in a presentation of its own (or on the slides of one) in the export folder.
        /// </summary>
        private void ExportToVideoFolder(FillOptions options, ExportOptions exportOptions)
        {
            var fileName = DocumentName;
            // The PDF export saves as PDF; otherwise ExportFormat chooses between the .ppt and
            // .pptx formats. The file extension comes separately from ExportFileExtension.
            var format = exportOptions.ConvertType == ExportConversion.MileNorPdf ? Aspose.Slides.Export.SaveFormat.Pdf
                : exportOptions.ExportFormat == Core.Enums.VideoExportFormat.PowerPoint ? Aspose.Slides.Export.SaveFormat.Ppt : Aspose.Slides.Export.SaveFormat.Pptx;
            var pages = Application.ActiveDocument.Pages;
            var page = 0;
            Aspose.Slides.Presentation presentation = null;
            foreach (var pageNo in exportOptions.PagesToExport)
            {
                var source = pages[pageNo];
                // Page is the file number. When each page gets its own file, it advances for every
                // chosen page, so numbers skip shapeless pages. In one-file mode it is held at 1.
                if (!exportOptions.ExportOneFile) page++;
                else if (page == 0) page = 1;
                if (source.Shapes.Count > 0)
                {
                    // A new Presentation starts with one slide, which takes the first picture;
                    // each later picture in the same presentation gets an added empty slide.
                    var slide = presentation == null ? (presentation = new Aspose.Slides.Presentation()).Slides[0] : presentation.Slides.AddEmptySlide(null);
                    // Slide width and height come from the Constants tables indexed by the export
                    // slide size, and the size is set without scaling existing content.
                    float slideWidth = Constants.VideoExportWidth[options.ExportSlideSize], slideHeight = Constants.VideoExportHeight[options.ExportSlideSize];
                    presentation.SlideSize.SetSize(slideWidth, slideHeight, Aspose.Slides.SlideSizeScaleType.DoNotScale);
                    // The picture is written into the export folder under the file name and page
                    // number, read into the presentation, then deleted.
                    var imagePath = Path.Combine(exportOptions.ExportFolder, $"{fileName}-{page:00}.png");
                    source.Export(imagePath);
                    var image = presentation.Images.AddImage(File.ReadAllBytes(imagePath));
                    try { File.Delete(imagePath); } catch { }
                    // The picture is fitted inside the slide and centred. Example: a 960 by 540
                    // slide and a 1200 by 900 picture give scale min(0.8, 0.6) = 0.6, a 720 by 540
                    // frame, a left offset of 120 and a top offset of 0.
                    var scale = Math.Min(slideWidth / image.Width, slideHeight / image.Height);
                    slide.Shapes.AddPictureFrame(Aspose.Slides.ShapeType.Rectangle, (slideWidth - image.Width * scale) / 2, (slideHeight - image.Height * scale) / 2, image.Width * scale, image.Height * scale, image);
                    if (!exportOptions.ExportOneFile)
                    {
                        // In per-page mode each presentation is saved straight away and dropped,
                        // so the next page with shapes starts a new one.
                        presentation.Save(Path.Combine(exportOptions.ExportFolder, $"{fileName}-{page:00}{exportOptions.ExportFileExtension}"), format);
                        presentation = null;
                    }
                }
                Marshal.ReleaseComObject(source);
            }
            Marshal.ReleaseComObject(pages);
            // In one-file mode, the single presentation is saved as number 01 after the loop. When
            // no chosen page had shapes it is null, and nothing is saved.
            presentation?.Save(Path.Combine(exportOptions.ExportFolder, $"{fileName}-{1:00}{exportOptions.ExportFileExtension}"), format);
            // The message names a range of files when page passed 1, otherwise the single 01 file.
            var names = page > 1 ? $"Filenames {fileName}-{1:00}{exportOptions.ExportFileExtension} - {fileName}-{page:00}{exportOptions.ExportFileExtension}" : $"Filename {fileName}-{1:00}{exportOptions.ExportFileExtension}";
            MessageHandler.HandleInformation("Visio", $"Exported {page} file(s) to the folder {exportOptions.ExportFolder}.  {names}.", false);
        }

        public override void ExportToStatusPro(IEnumerable<SVGPage> svgPages, PlayDiagramSettings playDiagramSettings)
        {
            // Each SVG page is parsed into a play card. After the export, the cards are cleaned
            // up, and the count and the cards with HasError go to BuildCompleteMessage.
            var playCards = svgPages.Select(x => SvgParser.Process(x)).ToList();
            string outputFile = Core.StatusPro.ExportToStatusPro.Export(playCards, StatusProExportFolder, DocumentName, playDiagramSettings);
            CleanUpPlayCards(playCards);
            MessageHandler.HandleInformation("Visio", BuildCompleteMessage(outputFile, playCards.Count, playCards.Where(x => x.HasError)), false);
        }

        public override void ExportToGoArmyEdge(IEnumerable<SVGPage> svgPages, string extension)
        {
            var playCards = svgPages.Select(x => SvgParser.Process(x)).ToList();
            // Same path as the StatusPro export and the same output folder, with the caller's file
            // extension.
            string outputFile = Core.GoArmyEdge.ExportToGoArmyEdge.Export(playCards, StatusProExportFolder, DocumentName, extension);
            CleanUpPlayCards(playCards);
            MessageHandler.HandleInformation("Visio", BuildCompleteMessage(outputFile, playCards.Count, playCards.Where(x => x.HasError)), false);
        }

        public override void ExportTo3DViewer(IEnumerable<SVGPage> svgPages)
        {
            var playCards = svgPages.Select(x => SvgParser.Process(x)).ToList();
            // The viewer is shown modally and disposed before the cards are cleaned up.
            using (var viewer = new Viewer(playCards))
            {
                viewer.ShowDialog();
            }
            CleanUpPlayCards(playCards);
        }

        /// <summary>
        /// As in PowerPoint: the slot's file is checked first, and the slot's flips go into the options with which the
        /// slot is filled again once the edited play is closed.
        /// </summary>
        public override void EditActivePlay(List<string> stencils, FillOptions fillOptions)
        {
            if (ActiveSlot != null)
            {
                // A missing file throws before anything changes. A moved file updates the slot's
                // FileName, which the edit then opens.
                CheckPlayFile(ActiveSlot, "Edit");
                // The flips are written onto the caller's fillOptions object, which VisioEdit
                // keeps for the fill after editing.
                fillOptions.FlipDrawingLos = ActiveSlot.IsFlippedLos;
                fillOptions.FlipDrawingHash = ActiveSlot.IsFlippedHash;
                VisioEdit(ActiveSlot, stencils, fillOptions);
            }
        }

        /// <summary>Saves a copy of the selected slot's play, puts the copy in the slot and opens it for editing.</summary>
        public override void SaveAsActivePlay(List<string> stencils, FillOptions fillOptions)
        {
            if (ActiveSlot != null)
            {
                CheckPlayFile(ActiveSlot, "Save As");
                // The slot is held in a local before UpdateSlotWithPlay and ChangeDrawingPath run.
                // Only the LOS flip is taken from it; the hash flip stays as fillOptions has it.
                ISlot slot = ActiveSlot;
                fillOptions.FlipDrawingLos = slot.IsFlippedLos;
                // When SaveFileAs returns false, nothing more happens.
                if (SaveFileAs(slot.FileName, out string outputFile))
                {
                    ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(outputFile), slot, fillOptions);
                    ChangeDrawingPath();
                    VisioEdit(slot, stencils, fillOptions);
                }
            }
        }

        /// <summary>
        /// Opens the play in its own window. Where PowerPoint's edit waits in the background until the play's file is no
        /// longer open, this one follows the application's document events: when the play's document closes (after the
        /// user saved it, or not), the slot is filled again from the file through FillSlotInvoke, with the given options,
        /// on the add-in's thread once the close is done.
        /// </summary>
        private void VisioEdit(ISlot slot, List<string> stencils, FillOptions fillOptions)
        {
            // The play is opened even when the slot is not a Slot; in that case it is never filled
            // again automatically.
            OpenPlay(slot.FileName, stencils);
            if (!(slot is Slot edited)) return;
            // One form is created on first use and shared by every later edit. Reading Handle
            // forces its window handle to exist on the current thread, which BeginInvoke needs.
            if (editForm == null)
            {
                editForm = new System.Windows.Forms.Form();
                _ = editForm.Handle;
            }
            edited.EditWith(editForm, fillOptions);
            // The full path is taken now, so the handler can compare it with the closing
            // document's FullName case-insensitively.
            var fileName = Path.GetFullPath(slot.FileName);
            var application = (Microsoft.Office.Interop.Visio.Application)Application;
            // Declared null first, so the lambda can refer to itself and unhook after its first
            // match.
            EApplication_BeforeDocumentCloseEventHandler closed = null;
            closed = document =>
            {
                // Other documents closing are ignored and leave the handler attached; it stays
                // until the play's own document closes.
                if (!string.Equals(document.FullName, fileName, StringComparison.OrdinalIgnoreCase)) return;
                application.BeforeDocumentClose -= closed;
                // BeginInvoke posts the fill, so it runs after BeforeDocumentClose returns and on
                // the form's thread. Exceptions are reported instead of escaping into the posted
                // call.
                editForm.BeginInvoke(new System.Action(() =>
                {
                    try { edited.FillSlotInvoke(fileName, fillOptions, false); }
                    catch (Exception e) { MessageHandler.HandleException("Visio", e.Message, e); }
                }));
            };
            application.BeforeDocumentClose += closed;
        }

        public override void OpenPlay(string fileName, List<string> stencils)
        {
            // The play opens as a normal document and each stencil opens docked. All returned
            // documents are released at once, which leaves their windows open but holds no
            // references.
            var documents = Application.Documents;
            var document = documents.Open(fileName);
            // A null stencil list is treated as none.
            foreach (var stencil in stencils ?? new List<string>())
            {
                Marshal.ReleaseComObject(documents.OpenEx(stencil, (short)VisOpenSaveArgs.visOpenDocked));
            }
            Marshal.ReleaseComObject(document);
            Marshal.ReleaseComObject(documents);
        }

        public override void RefreshActivePlay(FillOptions fillOptions)
        {
            // Only a filled slot is refilled from its own file, keeping both of its current flips.
            if (ActiveSlot != null && ActiveSlot.IsFilled)
            {
                fillOptions.FlipDrawingLos = ActiveSlot.IsFlippedLos;
                fillOptions.FlipDrawingHash = ActiveSlot.IsFlippedHash;
                ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(ActiveSlot.FileName), ActiveSlot, fillOptions);
            }
        }

        public override void RefreshActivePlayData(FillOptions fillOptions)
        {
            // The slot is refilled only when UpdatePlayData wrote new data into the play file.
            if (ActiveSlot != null && UpdatePlayData(ActiveSlot, fillOptions.LantatraPlayId))
            {
                ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(ActiveSlot.FileName), ActiveSlot, fillOptions);
            }
        }

        public override void RefreshPlayData(FillOptions fillOptions)
        {
            var document = Application.ActiveDocument;
            if (ActivePlayBook == null || document == null) return;
            var pages = document.Pages;
            // Only filled slots are checked; numbering is redone once after all pages.
            for (int i = 1; i <= pages.Count; i++)
            {
                var page = pages[i];
                foreach (var slot in TemplateHelper.GetSlots(page).Where(x => x.IsFilled))
                {
                    if (UpdatePlayData(slot, fillOptions.LantatraPlayId))
                    {
                        ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(slot.FileName), slot, fillOptions);
                    }
                }
                Marshal.ReleaseComObject(page);
            }
            ActivePlayBook.UpdateNumbering();
            Marshal.ReleaseComObject(pages);
            Marshal.ReleaseComObject(document);
        }

        /// <summary>Writes the given play data, or Catapult's current data for the play, into the play file.</summary>
        public override void RefreshPlayData(string fileName, Dictionary<string, string> data, string lantatraPlayIdColumn)
        {
            // Nothing is written when TryGetPlayData yields no data for the file.
            if (TryGetPlayData(data, fileName, lantatraPlayIdColumn, out var updateData))
            {
                ApplyPlayData(new FileInfo(fileName), updateData);
            }
        }

        /// <summary>Stores the play data on the first page of the play file.</summary>
        public override void ApplyPlayData(FileInfo fileInfo, Dictionary<string, string> playData)
        {
            var documents = Application.Documents;
            // The play is opened hidden but writable, so the data can be saved; it is closed after
            // saving.
            var document = documents.OpenEx(fileInfo.FullName, (short)VisOpenSaveArgs.visOpenHidden);
            var pages = document.Pages;
            var page = pages[1];
            PlayHelper.SetPlayData(page, playData);
            document.Save();
            document.Close();
            Marshal.ReleaseComObject(page);
            Marshal.ReleaseComObject(pages);
            Marshal.ReleaseComObject(document);
            Marshal.ReleaseComObject(documents);
        }

        /// <summary>
        /// These four pass straight to the playbook with the caller's options; with no playbook
        /// they do nothing.
        /// </summary>
        public override void RefreshPlays(FillOptions fillOptions) { ActivePlayBook?.RefreshPlays(fillOptions); }
        public override void RefreshActivePagePlays(FillOptions fillOptions) { ActivePlayBook?.RefreshActivePagePlays(fillOptions); }
        public override void FlipPlaysLos(FillOptions fillOptions) { ActivePlayBook?.FlipPlaysLos(fillOptions); }
        public override void FlipPlaysHash(FillOptions fillOptions) { ActivePlayBook?.FlipPlaysHash(fillOptions); }

        public override void ReimportActiveLANTATRAPlayDiagram(IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions)
        {
            if (ActiveSlot != null)
            {
                // A missing play file throws before any download; a moved one is followed first.
                CheckPlayFile(ActiveSlot, "Refresh LANTATRA Play Diagram");
                ReimportLANTATRAPlayDiagram(ActiveSlot, importController, importOptions, fillOptions);
            }
        }

        public override void ReimportLANTATRAPlayDiagrams(IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions)
        {
            var document = Application.ActiveDocument;
            // Every filled slot on every page is reimported in page order; this path does not redo
            // numbering.
            if (ActivePlayBook == null || document == null) return;
            var pages = document.Pages;
            for (int i = 1; i <= pages.Count; i++)
            {
                var page = pages[i];
                foreach (var slot in TemplateHelper.GetSlots(page).Where(x => x.IsFilled))
                {
                    ReimportLANTATRAPlayDiagram(slot, importController, importOptions, fillOptions);
                }
                Marshal.ReleaseComObject(page);
            }
            Marshal.ReleaseComObject(pages);
            Marshal.ReleaseComObject(document);
        }

        /// <summary>
        /// As PowerPoint's convert: the chosen pages' plays (blank slots kept) are laid out again, in order, on pages of the
        /// given template in a new drawing, which is saved as the destination and left open. Each play keeps its slot's
        /// flip, turned over again when the fill options flip the plays.
        /// </summary>
        public override void ConvertTemplate(string destination, string template, FillOptions fillOptions, ExportOptions exportOptions)
        {
            // Slot info is read from the current playbook before the new drawing exists, because
            // SelectionChanged then rebinds to the active window, which by then is the new
            // drawing's.
            var slots = ActivePlayBook.GetSlotInfo(exportOptions.PagesToExport, true).ToList();
            // The caller's LOS flip is saved here, because it is overwritten for each play and
            // restored in the finally block.
            var flipDrawingLos = fillOptions.FlipDrawingLos;
            var document = Application.Documents.Add("");
            SelectionChanged(null);
            ActivePlayBook.ViewChanged(activeVisioPlayBook.Window.Page, true);
            ApplyTemplate(null, template);
            try
            {
                foreach (var slotInfo in slots)
                {
                    // A full page gets another page of the same template before the next slot is
                    // taken.
                    if (ActivePlayBook.IsActiveFull) AddTemplate(template);
                    var slot = activeVisioPlayBook.ActiveTemplate.GetNextAvailableSlot();
                    // A slot with no file name stays blank in the new drawing, so the positions of
                    // later plays are kept.
                    if (string.IsNullOrEmpty(slotInfo.Filename))
                    {
                        ActivePlayBook.MakeSlotBlank(slot);
                        continue;
                    }
                    // The fill option turns each slot's flip over. Example: with the option on, an
                    // unflipped slot becomes flipped and a flipped one becomes unflipped; with it
                    // off, each keeps its own flip.
                    fillOptions.FlipDrawingLos = flipDrawingLos ? !slotInfo.FlipDrawing : slotInfo.FlipDrawing;
                    ActivePlayBook.UpdateSlotWithPlay(new FileHelper(slotInfo.Filename), slot, fillOptions);
                    slot.IsFlippedLos = fillOptions.FlipDrawingLos;
                }
            }
            finally
            {
                fillOptions.FlipDrawingLos = flipDrawingLos;
            }
            ActivePlayBook.UpdateNumbering();
            // The new drawing is saved under the destination and stays open; only its reference is
            // released.
            document.SaveAs(destination);
            Marshal.ReleaseComObject(document);
        }

        public override void ConvertToPowerPoint(string filename, string template, bool useNewVisioFill, FillOptions options)
        {
            // The check uses the flag given at construction; nothing is checked again at this
            // point.
            if (!powerPointInstalled)
            {
                throw new Exception("Cannot detect a PowerPoint installation on this machine.  Please ensure PowerPoint is installed before converting to PowerPoint.");
            }
            ActivePlayBook?.ConvertToPowerPoint(filename, template, useNewVisioFill, options);
        }

        protected override Image GetVisioThumbnail(string filePath, bool highRes)
        {
            var documents = Application.Documents;
            // The play is opened hidden and read-only, only its first page is drawn, and it is
            // closed before the thumbnail is returned.
            var document = documents.OpenEx(filePath, (short)(VisOpenSaveArgs.visOpenHidden | VisOpenSaveArgs.visOpenRO));
            var pages = document.Pages;
            var page = pages[1];
            var image = PlayHelper.ToThumbnail(page);
            document.Close();
            Marshal.ReleaseComObject(page);
            Marshal.ReleaseComObject(pages);
            Marshal.ReleaseComObject(document);
            Marshal.ReleaseComObject(documents);
            return image;
        }

        /// <summary>
        /// The active document's name without its extension, used as the prefix of exported file
        /// names.
        /// </summary>
        private string DocumentName
        {
            get
            {
                var document = Application.ActiveDocument;
                var name = Path.GetFileNameWithoutExtension(document.Name);
                Marshal.ReleaseComObject(document);
                return name;
            }
        }

        /// <summary>The next play of the queue goes into the slot; an empty entry blanks it, and an empty queue clears it.</summary>
        private void FillSlot(ISlot slot, Queue<FileHelper> plays)
        {
            if (plays.Count == 0)
            {
                // Slots left after the queue runs out are cleared, while a null entry blanks only
                // its own slot.
                slot.ClearSlot();
                return;
            }
            var play = plays.Dequeue();
            if (play == null)
                slot.BlankSlot();
            else
                ActivePlayBook.UpdateSlotWithPlay(play, slot, FillOptions);
        }

        /// <summary>Catapult's current data for the play, found by the LANTATRA play id in the play file's data, goes into the play file (as in PowerPoint).</summary>
        private bool UpdatePlayData(ISlot slot, string lantatraPlayIdColumn)
        {
            var data = GetPlayData(slot.FileName);
            // Returns false, leaving the file as it is, when TryGetPlayData yields nothing new.
            if (!TryGetPlayData(data, slot.FileName, lantatraPlayIdColumn, out var updateData)) return false;
            ApplyPlayData(new FileInfo(slot.FileName), updateData);
            return true;
        }

        /// <summary>The play data on the first page of the play file (the older add-in's Export Data reads it too).</summary>
        public Dictionary<string, string> GetPlayData(string fileName)
        {
            // The play is opened hidden and read-only just long enough to read the first page's
            // data.
            var document = Application.Documents.OpenEx(fileName, (short)(VisOpenSaveArgs.visOpenHidden | VisOpenSaveArgs.visOpenRO));
            var data = document.Pages[1].GetPlayData();
            document.Close();
            Marshal.ReleaseComObject(document);
            return data;
        }

        /// <summary>
        /// Downloads the slot's play again, by the LANTATRA id in its file's play data, into the play's folder and puts it
        /// in the slot; plays with no id are skipped, and without import settings it says so (as in PowerPoint).
        /// </summary>
        private void ReimportLANTATRAPlayDiagram(ISlot slot, IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions)
        {
            var data = GetPlayData(slot.FileName);
            // The column named by LantatraPlayId must be in the data with a non-empty value;
            // otherwise the slot is left as it is.
            if (data != null && !string.IsNullOrEmpty(fillOptions.LantatraPlayId) && data.TryGetValue(fillOptions.LantatraPlayId, out var playId) && !string.IsNullOrEmpty(playId))
            {
                // The setup check comes after the id check, so plays without an id never warn. In
                // the whole-drawing loop, each later slot that has an id warns again.
                if (!importOptions.IsSetup)
                {
                    MessageHandler.HandleWarning("Visio", "Please setup your LANTATRA Import Settings before trying to Re-import a LANTATRA Play Diagram.");
                    return;
                }
                // ToFolder is set on the shared importOptions object, so after a whole-drawing
                // reimport it holds the last slot's folder.
                importOptions.ToFolder = Path.GetDirectoryName(slot.FileName);
                var filename = importController.DownloadPlay(new PlayToDownload { LantatraPlayId = playId, PlayFieldValues = data }, importOptions);
                ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(filename), slot, fillOptions);
            }
        }

        /// <summary>
        /// As in PowerPoint: the slot's play file is looked for (the library may have moved it, and the slot then follows it);
        /// a file that is gone stops the function with PowerPoint's message.
        /// </summary>
        private void CheckPlayFile(ISlot slot, string function)
        {
            // A moved file is reported through changed and newFilename.
            if (!libraryFileManager.TryFileExists(slot.FileName, out bool changed, out string newFilename))
                throw new Exception($"The associated play does not exist at the file location {slot.FileName}.  Cannot perform {function} function.");
            // The slot is pointed at the new path before the caller uses its FileName.
            if (changed) slot.FileName = newFilename;
        }

        private void ApplyTemplate(Dictionary<int, string> textBoxes, string templateFile)
        {
            // The playbook and its page are held first: opening the template makes its window the active one, which
            // the window events follow.
            var playBook = activeVisioPlayBook;
            var page = playBook.Window.Page;
            var documents = Application.Documents;
            // Opening the template makes its window active, and that window is passed to the
            // playbook's ApplyTemplate.
            var template = documents.Open(templateFile);
            var window = Application.ActiveWindow;
            ((IPlayBook)playBook).ViewChanged(page, true);
            playBook.ApplyTemplate(window, textBoxes);
            // Marked as saved, so Close discards the template without asking to save it.
            template.Saved = true;
            template.Close();
            // Restored in case window events during the open rebound or cleared
            // activeVisioPlayBook.
            activeVisioPlayBook = playBook;
            Marshal.ReleaseComObject(window);
            Marshal.ReleaseComObject(template);
            Marshal.ReleaseComObject(documents);
        }

        private static Exception VideoNotSupported()
        {
            // One message serves every video method Visio cannot carry out.
            return new NotSupportedException("Visio does not support preparing videos; convert the playbook to PowerPoint first.");
        }
    }
}
