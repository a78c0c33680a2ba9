/*
 * Connects the add-in's playbook commands to PowerPoint through COM interop. It keeps the active
 * presentation wrapped as a PowerPointPlayBook and routes slot commands (add, insert, update,
 * clear, blank) to it. When the active slide is full it adds or re-applies a template slide, then
 * refreshes the view. The export methods take PagesToExport and turn those slides into image
 * files, combined or per-slide presentations or PDFs, partner uploads, or a new presentation
 * rebuilt slot by slot on another template. Visio support uses static fields shared by all
 * instances: one hidden or visible Visio application and one blank document, started on the first
 * OpenVisio call and shut down by Unload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Hudl;
using MileNor.Core.LearnToWin;
using MileNor.Core.Models;
using VideoInfo = MileNor.Core.VideoInfo;
using MileNor.Core.Models.PlayVideoData;
using PlayBookPlayList = MileNor.Playbook.Core.Models.PlayBookPlayList;
using MileNor.Core.PlayParser;
using MileNor.Core.QwikCut;
using MileNor.Core.Services;
using MileNor.Core.StatusPro;
using MileNor.Core.GoArmyEdge;
using MileNor.Core.ThunderCloud;
using MileNor.PowerPoint.Helpers;
using MileNor.PowerPoint.Models;
using MileNor.Core.WPFViewer;
using Microsoft.Office.Core;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PPT = Microsoft.Office.Interop.PowerPoint;
using VIO = Microsoft.Office.Interop.Visio;
using Draw = System.Drawing.Imaging;
using File = System.IO.File;
using GEN = MileNor.Core;
using System.Diagnostics;
using System.Runtime.CompilerServices;


using ClipRequest = MileNor.Integrations.Core.Models.FFMpeg.ClipRequest;

namespace MileNor.PowerPoint.Controllers
{
    public class PowerPointPlayBookController : PlayBookController
    {
        /// <summary>
        /// Open flags that OpenVisio passes to Documents.OpenEx when a drawing will be changed and
        /// saved (UpdatePlayData, ApplyPlayData) and for high-resolution thumbnails. The value is
        /// handed to Visio as it is and is not interpreted here.
        /// </summary>
        const short flags = 328;
        /// <summary>
        /// Open flags used by default in Open, for read-only lookups in TryGetPlayInfoData, and for
        /// the blank document that InitializeVisio creates with AddEx. They only take effect on the
        /// OpenEx path; when Open is called with show set, Documents.Open is used and the flags are
        /// ignored.
        /// </summary>
        const short flagsRO = 330;

        /// <summary>
        /// Static, so the static Visio helpers and every controller share one PowerPoint
        /// application, and each constructor call replaces it. Presentations, windows and the main
        /// HWND are all read through it.
        /// </summary>
        public static PPT._Application Application { get; private set; }
        /// <summary>
        /// Playbook wrapper for the presentation the user is working in. SelectionChanged replaces
        /// it when Application.ActivePresentation is a different object. ActivePlayBook exposes it,
        /// so while it is null most command methods do nothing.
        /// </summary>
        protected PowerPointPlayBook ActivePPTPlayBook { get; set; } = null;

        private readonly IPanelMenuController panelMenuController;
        /// <summary>
        /// Checks slot file paths before edit, save-as, refresh and re-import. TryFileExists can
        /// report a moved file, and in that case the slot's FileName is rewritten to the new path.
        /// </summary>
        private readonly ILibraryFileManager libraryFileManager;

        /// <summary>
        /// Progress form of the current transform export. TransformExport creates it,
        /// TransformDoWork shows it, and TransformWorkCompleted closes, disposes and resets it to
        /// null.
        /// </summary>
        private TransformProgress transformForm = null;

        /// <summary>
        /// Static flag shared by all instances. The constructor sets it, and InitializeVisio clears
        /// it when no Visio application can be created. After that, Visio paths throw or take the
        /// non-Visio route.
        /// </summary>
        private static bool visioInstalled = false;
        /// <summary>
        /// OpenVisio calls InitializeVisio only while this is false. It turns true once a Visio
        /// application and its blank document exist.
        /// </summary>
        private static bool visioIsInitialized = false;
        /// <summary>
        /// Visible Visio instance. It is created when a caller asks to show Visio on first use, or
        /// as the hidden fallback when the invisible instance can't be created.
        /// </summary>
        private static Microsoft.Office.Interop.Visio.Application visioApp = null;
        /// <summary>
        /// Invisible Visio instance. OpenVisio and CreateAppControllerWithVisio use it in
        /// preference to visioApp whenever it is set.
        /// </summary>
        private static VIO.InvisibleApp visioInvApp = null;
        /// <summary>
        /// Blank document created along with whichever Visio instance started. It stays open until
        /// CloseVisio marks it saved and closes it.
        /// </summary>
        private static Microsoft.Office.Interop.Visio.Document visioDoc = null;

        /// <summary>
        /// Inputs that TransformExport gathers for TransformDoWork: the output name, the template
        /// the plays are laid onto, the slots to copy in order, and the two option objects.
        /// </summary>
        private class TransformArgument
        {
            public string FileName { get; set; }
            public string TemplateName { get; set; }
            public IEnumerable<SlotInfo> SlotInfo { get; set; }
            public FillOptions FillOptions { get; set; }
            public ExportOptions ExportOptions { get; set; }
        }

        /// <summary>
        /// Outcome handed to TransformWorkCompleted. On success Presentation holds the newly built
        /// presentation. When the build threw, Presentation is null and Exception holds the error.
        /// </summary>
        private class TransformResult
        {
            public string FileName { get; set; }
            public FillOptions FillOptions { get; set; }
            public ExportOptions ExportOptions { get; set; }
            public PPT.Presentation Presentation { get; set; }
            public Exception Exception { get; set; }
        }

        /// <summary>
        /// The constructor only stores references. The PowerPoint application and the Visio flag go
        /// into static fields, so a later instance replaces them for every instance. Visio itself
        /// is not started until the first OpenVisio call.
        /// </summary>
        public PowerPointPlayBookController(PPT._Application application, IPanelMenuController panelMenuController, ILicenseManager licenseManager, ILibraryFileManager libraryFileManager, bool visioInstalled) : base(licenseManager)
        {
            Application = application;
            this.panelMenuController = panelMenuController;
            this.libraryFileManager = libraryFileManager;

            PowerPointPlayBookController.visioInstalled = visioInstalled;
        }

        /// <summary>
        /// Opens a Visio drawing through the shared Visio instance, starting it on first use. With
        /// show true, the first start uses a visible instance and the file opens with
        /// Documents.Open; otherwise OpenEx is used with the given flags. Throws when Visio is
        /// flagged as unavailable. The caller owns the returned document and must close and release
        /// it.
        /// </summary>
        public static VIO.Document Open(string filename, short flags = flagsRO, bool show = false)
        {
            if (visioInstalled)
            {
                return OpenVisio(filename, flags, show);
            }
            else
            {
                throw new Exception("Cannot detect a Visio installation on this machine.  Please ensure Visio is installed before attempting to add Visio drawings.");
            }
        }

        /// <summary>
        /// Shuts down the shared Visio instance and its blank document. When InitializeVisio has
        /// cleared visioInstalled, nothing is closed here.
        /// </summary>
        public override void Unload()
        {
            if (visioInstalled)
            {
                CloseVisio();
            }
        }

        /// <summary>
        /// The Visio object is passed to the app controller only when Visio is flagged as
        /// installed; otherwise the controller gets null.
        /// </summary>
        public override IAppController CreateAppController()
        {
            if (visioInstalled)
            {
                return CreateAppControllerWithVisio();
            }
            else
            {
                return new PowerPointAppController(Application, null);
            }
        }

        /// <summary>
        /// Passes the invisible Visio instance when one exists, otherwise the visible one. If Visio
        /// hasn't been started yet, both are null and the app controller receives null.
        /// </summary>
        private IAppController CreateAppControllerWithVisio()
        {
            object app = visioInvApp;
            if (visioInvApp == null)
            {
                app = visioApp;
            }

            return new PowerPointAppController(Application, app);
        }

        /// <summary>
        /// Environment.SpecialFolder.Personal resolves to the user's Documents folder.
        /// </summary>
        public override string DefaultDrawingFolder => Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public override IPlayBook ActivePlayBook => ActivePPTPlayBook;
        public override string[] SupportImageTypes => Constants.PowerPointImageExtensions;
        public override string[] SupportVideoTypes => Constants.PowerPointMediaExtensions;

        /// <summary>
        /// Video commands are offered for PowerPoint playbooks without any further check.
        /// </summary>
        public override bool SuportsVideo => true;

        #region Command Methods

        /// <summary>
        /// When the active slide is full, a new slide is added only if the slide holds shapes other
        /// than placeholders; otherwise the template is re-applied in place. Example: four shapes
        /// that are all placeholders give requireNew false and UpdateTemplate. Four shapes of which
        /// three are placeholders give true and AddTemplate. An empty slide also gives false. The
        /// play then goes through the playbook's own next-empty-slot logic.
        /// </summary>
        public override void AddPlayToNextEmptySlot(FileHelper selectedFileInfo)
        {
            if (ActivePlayBook != null)
            {
                if (ActivePlayBook.IsActiveFull)
                {
                    bool requireNew = false;

                    Slide activeSlide = GetActiveSlide();
                    if (activeSlide != null)
                    {
                        PPT.Shapes shapes = activeSlide.Shapes;
                        if (shapes != null)
                        {
                            Placeholders placeholders = shapes.Placeholders;
                            // True only when the slide has content and not every shape is a
                            // placeholder, which means the template already holds something and a
                            // fresh slide is needed.
                            requireNew = shapes.Count > 0 && placeholders.Count != shapes.Count;
                            Marshal.ReleaseComObject(placeholders);
                            Marshal.ReleaseComObject(shapes);
                        }
                        Marshal.ReleaseComObject(activeSlide);
                    }

                    if (requireNew)
                    {
                        AddTemplate();
                    }
                    else
                    {
                        UpdateTemplate();
                    }
                }

                // A per-call copy of FillOptions carries the background file from the file's
                // import options, or null when there are none. The shared options are not given
                // that background.
                FillOptions options = FillOptions.MakeCopy(selectedFileInfo.ImportOptions?.BackgroundFile);
                ActivePlayBook.AddPlayToNextEmptySlot(selectedFileInfo, options);
            }
        }

        /// <summary>
        /// Adds a template slide first when the whole playbook is full, then inserts the play at
        /// the slot the user had selected.
        /// </summary>
        public override void InsertSelectedSlotWithPlay(FileHelper selectedFileInfo)
        {
            if (ActivePlayBook != null)
            {
                // Read before AddTemplate, which ends with ChangeActiveSlot, so the insert still
                // targets the slot that was selected when the command started.
                ISlot slot = ActiveSlot;

                if (ActivePlayBook.IsFull)
                {
                    AddTemplate();
                }

                ActivePlayBook?.InsertSlotWithPlay(selectedFileInfo, slot, FillOptions);

                // Forced refresh so the playbook re-reads the slide after the insert. ActiveSlot
                // is cleared, so the next slot command needs a new selection.
                ViewChanged(true);
                ActiveSlot = null;
            }
        }

        /// <summary>
        /// Replaces the play in the selected slot in place. Unlike insert, no template is added,
        /// the view isn't refreshed and the selection is kept. With no active playbook nothing
        /// happens.
        /// </summary>
        public override void UpdateSelectedSlotWithPlay(FileHelper selectedFileInfo)
        {
            ActivePlayBook?.UpdateSlotWithPlay(selectedFileInfo, ActiveSlot, FillOptions);
        }

        /// <summary>
        /// Pairs the given files with slots in slide order across the whole presentation. A file
        /// fills its slot, a null entry blanks it, and slots past the last file are cleared with
        /// DeleteType.Leave. Files left over once all slots are used get one new template slide and
        /// are then added one at a time. Example: 3 slides of 4 slots and 14 files fill 12 slots,
        /// leave index at 12, add a slide, and send files 13 and 14 to AddPlayToNextEmptySlot. With
        /// 5 files, slots 6 to 12 are cleared and no slide is added.
        /// </summary>
        public override void UpdatePlaybookWithPlays(IEnumerable<FileHelper> selectedFileInfo)
        {
            PPT.Presentation presentation = Application.ActivePresentation;
            // When the slides can't be read, nothing is updated and only the presentation
            // reference is released.
            if (SlideHelper.TryGetSlides(presentation, out PPT.Slides slides))
            {
                int index = 0;
                FileHelper[] fileHelpers = selectedFileInfo.ToArray();

                // PowerPoint collections are 1-based, so slides run from 1 to Count.
                for (int i = 1; i <= slides.Count; i++)
                {
                    PPT.Slide slide = slides[i];
                    var slots = TemplateHelper.GetSlots(slide, false);
                    foreach (var slot in slots)
                    {
                        if (index < fileHelpers.Length)
                        {
                            if (fileHelpers[index] != null)
                            {
                                ActivePlayBook?.UpdateSlotWithPlay(fileHelpers[index], slot, FillOptions);
                            }
                            else
                            {
                                ActivePlayBook?.MakeSlotBlank(slot);
                            }
                        }
                        else
                        {
                            ActivePlayBook?.ClearSlot(slot, DeleteType.Leave, FillOptions);
                        }
                        // index advances per slot, not per file, so after the loop it equals the
                        // total slot count.
                        index++;
                    }
                    Marshal.ReleaseComObject(slide);
                }
                Marshal.ReleaseComObject(slides);

                // Only one template is added here. AddPlayToNextEmptySlot adds further slides
                // itself whenever the active slide fills up.
                if (index < fileHelpers.Length)
                {
                    AddTemplate();
                }

                for (int i = index; i < fileHelpers.Length; i++)
                {
                    AddPlayToNextEmptySlot(fileHelpers[i]);
                }

                ViewChanged(true);
                ActiveSlot = null;
            }
            Marshal.ReleaseComObject(presentation);
        }

        /// <summary>
        /// Applies the same pairing as UpdatePlaybookWithPlays, but only to the active slide. When
        /// there are more files than slots it refuses instead of adding slides. Example: 4 slots
        /// and 3 files fill slots 1 to 3 and clear slot 4; 4 slots and 5 files show a warning and
        /// change nothing.
        /// </summary>
        public override void UpdatePlaybookActivePageWithPlays(IEnumerable<FileHelper> selectedFileInfo)
        {
            PPT.Slide activeSlide = GetActiveSlide();
            IEnumerable<Slot> slots = TemplateHelper.GetSlots(activeSlide, false);
            int index = 0;
            FileHelper[] fileHelpers = selectedFileInfo.ToArray();
            // Equal counts are accepted. A shorter list leaves the trailing slots to be cleared.
            if(fileHelpers.Length <= slots.Count())
            {
                foreach (var slot in slots)
                {
                    if (index < fileHelpers.Length)
                    {
                        if (fileHelpers[index] != null)
                        {
                            ActivePlayBook?.UpdateSlotWithPlay(fileHelpers[index], slot, FillOptions);
                        }
                        else
                        {
                            ActivePlayBook?.MakeSlotBlank(slot);
                        }
                    }
                    else
                    {
                        ActivePlayBook?.ClearSlot(slot, DeleteType.Leave, FillOptions);
                    }
                    index++;
                }

                ViewChanged(true);
                ActiveSlot = null;
            }
            else
            {
                MessageHandler.HandleWarning(Constants.VideoHost, $"Cannot update the slide, there are only {slots.Count()} slots available to update with {fileHelpers.Length} drawings.");
            }

            // Released on both branches, because GetActiveSlide leaves releasing the slide to its
            // caller.
            Marshal.ReleaseComObject(activeSlide);
        }

        /// <summary>
        /// Clears the selected slot using the given delete type, then forces a view refresh and
        /// drops the selection.
        /// </summary>
        public override void ClearSelectedSlot(DeleteType deleteType)
        {
            ActivePlayBook?.ClearSlot(ActiveSlot, deleteType, FillOptions);

            ViewChanged(true);
            ActiveSlot = null;
        }

        /// <summary>
        /// Unlike plays, a full active slide always triggers AddTemplate here, without checking for
        /// a placeholder-only slide.
        /// </summary>
        public override void AddVideoToNextEmptySlot(VideoInfo video)
        {
            if (ActivePlayBook != null)
            {
                if (ActivePlayBook.IsActiveFull)
                {
                    AddTemplate();
                }

                // Videos are placed using a copy of FillOptions with background adding turned off
                // and the background excluded. The shared options are left unchanged.
                FillOptions options = FillOptions.MakeCopy();
                options.AddBackground = false;
                options.ExcludeBackground = true;
                ActivePlayBook.AddVideoToNextEmptySlot(video, options);
            }
        }

        /// <summary>
        /// Same sequence as InsertSelectedSlotWithPlay: capture the selected slot, add a template
        /// if the playbook is full, insert, force a refresh and clear the selection. The shared
        /// FillOptions are used as they are, background settings included.
        /// </summary>
        public override void InsertSelectedSlotWithVideo(VideoInfo video)
        {
            if (ActivePlayBook != null)
            {
                ISlot slot = ActiveSlot;

                if (ActivePlayBook.IsFull)
                {
                    AddTemplate();
                }

                ActivePlayBook?.InsertSlotWithVideo(video, slot, FillOptions);

                ViewChanged(true);
                ActiveSlot = null;
            }
        }

        /// <summary>
        /// Updates the selected slot with the video using the same background-off copy as
        /// AddVideoToNextEmptySlot, without refreshing the view.
        /// </summary>
        public override void UpdateSelectedSlotWithVideo(VideoInfo video)
        {
            FillOptions options = FillOptions.MakeCopy();
            options.AddBackground = false;
            options.ExcludeBackground = true;
            ActivePlayBook?.UpdateSlotWithVideo(video, ActiveSlot, options);
        }

        /// <summary>
        /// Builds a portable zip of the presentation with its video. A copy is saved into a fresh
        /// temp folder, opened without a window, prepared with media linked relatively into that
        /// folder, and saved; then the whole folder is zipped into the target folder. Example:
        /// Week1.pptx and target folder Out give Out\Week1.zip holding 'Week1 (Offline).pptx' plus
        /// the prepared media. Returns true when the playbook has video and no step throws; returns
        /// false when there is no playbook or no video.
        /// </summary>
        public override bool PrepareVideoForOffline(string folder, string hostType, FillOptions fillOptions)
        {
            bool result = false;
            if (ActivePlayBook != null)
            {
                if (ActivePlayBook.HasVideo)
                {
                    result = true;

                    // Wraps PowerPoint's main window handle so the progress form is owned by
                    // PowerPoint's window.
                    WindowWrapper hwnd = new WindowWrapper(new IntPtr(Application.HWND));
                    using (PrepareProgress form = new PrepareProgress())
                    {
                        form.Show(hwnd);
                        // Lets the progress form paint before the long COM calls block the UI
                        // thread.
                        System.Windows.Forms.Application.DoEvents();

                        var presentation = ((PowerPointPlayBook)ActivePlayBook).Presentation;
                        var fileTitle = Path.GetFileNameWithoutExtension(presentation.FullName);

                        // A random name gives each run its own temp folder, so the zip only picks
                        // up files from this run.
                        string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                        if (!Directory.Exists(tempFolder))
                        {
                            Directory.CreateDirectory(tempFolder);
                        }

                        string saveFile = fileTitle + " (Offline).pptx";
                        string playBookPath = Path.Combine(tempFolder, saveFile);
                        // SaveCopyAs writes the copy without changing the user's open presentation
                        // or its file path.
                        presentation.SaveCopyAs(playBookPath);

                        var presentations = Application.Presentations;
                        // The Presentations.Open arguments are ReadOnly, Untitled and WithWindow.
                        // The copy opens writable, untitled and with no window, which is why it is
                        // later written back with SaveAs and an explicit path.
                        var newPresentation = presentations.Open(playBookPath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse);

                        // Set on the caller's FillOptions object and not reset afterwards, so it
                        // stays true for later uses of that object.
                        fillOptions.RelativeLinkMedia = true;
                        IPlayBook playBook = new PowerPointPlayBook(newPresentation);
                        // No player settings are passed here; the prepared media goes into the
                        // temp folder that gets zipped.
                        playBook.PrepareVideoForPresentation(form, null, tempFolder, fillOptions, LicenseManager);

                        form.PerformStep();
                        form.FileName = "Zipping Presentation and video files...";
                        // Overwrites the copy at the same path with the prepared media links
                        // before the copy is closed.
                        newPresentation.SaveAs(playBookPath);
                        newPresentation.Close();

                        Marshal.ReleaseComObject(newPresentation);
                        System.Windows.Forms.Application.DoEvents();

                        string zipFile = Path.Combine(folder, fileTitle + ".zip");
                        // ZipFile.CreateFromDirectory throws when the destination exists, so an
                        // earlier zip is removed first. If the removal fails, that error is
                        // swallowed and creating the zip then throws.
                        if (File.Exists(zipFile))
                        {
                            try
                            {
                                File.Delete(zipFile);
                            }
                            catch { }
                        }
                        System.IO.Compression.ZipFile.CreateFromDirectory(tempFolder, zipFile);

                        try
                        {
                            // The temp folder only stages the zip. A failed delete is ignored and
                            // leaves the folder in the temp directory.
                            Directory.Delete(tempFolder, true);
                        }
                        catch { }

                        Marshal.ReleaseComObject(presentations);

                        // The completion dialog is owned by the progress form, which stays shown
                        // until this dialog closes and the using block disposes it.
                        using (PrepareComplete complete = new PrepareComplete(Path.GetFileName(presentation.FullName), saveFile, hostType, zipFile))
                        {
                            complete.ShowDialog(new WindowWrapper(form.Handle));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Prepares a slide-show copy and starts it. The copy goes into a per-title folder under
        /// PrepareAndPresentFolder, has its video prepared with the player settings, and is saved.
        /// It is then reopened with a window, optionally set to play media full screen, and run as
        /// a slide show. Example: Week1.pptx gives PrepareAndPresentFolder\Week1\Week1
        /// (Slideshow).pptx. Returns true when the playbook has video and no step throws.
        /// </summary>
        public override bool PrepareVideoForPresentation(ThunderPlayerSettings playerSettings, FillOptions fillOptions)
        {
            bool result = false;
            if(ActivePlayBook != null)
            {
                if (ActivePlayBook.HasVideo)
                {
                    result = true;

                    WindowWrapper hwnd = new WindowWrapper(new IntPtr(Application.HWND));

                    using (PrepareProgress form = new PrepareProgress())
                    {
                        form.Show(hwnd);
                        System.Windows.Forms.Application.DoEvents();

                        var presentation = ((PowerPointPlayBook)ActivePlayBook).Presentation;
                        var fileTitle = Path.GetFileNameWithoutExtension(presentation.FullName);

                        // The folder is keyed by the presentation title and reused. A rerun for
                        // the same title writes into the same folder and overwrites the same
                        // slide-show file.
                        string mediaFolder = Path.Combine(ThunderCloudSettings.PrepareAndPresentFolder, fileTitle);
                        if (!Directory.Exists(mediaFolder))
                        {
                           Directory.CreateDirectory(mediaFolder);
                        }

                        string saveFile = fileTitle + " (Slideshow).pptx";
                        string playBookPath = Path.Combine(mediaFolder, saveFile);
                        presentation.SaveCopyAs(playBookPath);

                        var presentations = Application.Presentations;
                        // Opened writable, untitled and without a window while the video is
                        // prepared. It is saved by path and closed before being reopened for the
                        // show.
                        var newPresentation = presentations.Open(playBookPath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse);

                        IPlayBook playBook = new PowerPointPlayBook(newPresentation);
                        playBook.PrepareVideoForPresentation(form, playerSettings, mediaFolder, fillOptions, LicenseManager);

                        form.PerformStep();
                        form.FileName = "Opening Slide Show...";

                        newPresentation.SaveAs(playBookPath);
                        newPresentation.Close();

                        Marshal.ReleaseComObject(newPresentation);

                        // Second open: not read-only, titled and with a window, because
                        // SlideShowSettings.Run needs a presentation that can be displayed.
                        var readOnlyPresentation = presentations.Open(playBookPath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);

                        // Full-screen media playback is set on the reopened copy, through the
                        // application's command bars, before the show starts.
                        if (fillOptions.PlayFullScreen)
                        {
                            var commandBars = Application.CommandBars;
                            SlideHelper.SetMediaToPlayFullScreen(readOnlyPresentation, commandBars);
                        }

                        var slideShowSettings = readOnlyPresentation.SlideShowSettings;
                        // Run starts the show and returns its window, which is then brought to the
                        // front.
                        var slideShowWindow = slideShowSettings.Run();
                        slideShowWindow.Activate();

                        // Hands the slide-show file path and PowerPoint's window handle to
                        // LaunchPresentationWatcher, which the base class provides.
                        LaunchPresentationWatcher(playBookPath, hwnd.Handle);
                        System.Windows.Forms.Application.DoEvents();

                        // Marking the copy as saved means PowerPoint treats it as having no
                        // unsaved changes when it is later closed.
                        readOnlyPresentation.Saved = MsoTriState.msoTrue;

                        Marshal.ReleaseComObject(slideShowWindow);
                        Marshal.ReleaseComObject(slideShowSettings);
                        Marshal.ReleaseComObject(readOnlyPresentation);
                        Marshal.ReleaseComObject(presentations);
                    }
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Builds '&lt;path&gt;\&lt;name&gt;&lt;option&gt;.pptx' after MakeValidFileName cleans the
        /// name. Example: path Plays, name 'Trips Right' and option ' (2)' give Plays\Trips Right
        /// (2).pptx when the name needs no cleaning.
        /// </summary>
        public override string BuildPlaceHolderFilePath(string path, string name, string option = "")
        {
            var baseName = PlayFile.MakeValidFileName(name);

            return Path.Combine(path, $"{baseName}{option}.pptx");
        }

        /// <summary>
        /// Creates the one-slide, windowless placeholder presentation for a video at
        /// videoInfo.PlaceholderFilename. The slide carries the play data and a bold, centered
        /// caption with the file's title. Below the caption it shows either a second caption naming
        /// the application or the video's image fitted to the slide. The file is saved and closed
        /// and its path returned; TransformDoWork deletes it after use.
        /// </summary>
        public override string BuildPlaceHolder(VideoInfo videoInfo)
        {
            string path = videoInfo.PlaceholderFilename;
            Presentations presentations = Application.Presentations;
            // Add(msoFalse) creates the presentation with no window, so nothing appears on screen
            // while it is built.
            Presentation presentation = presentations.Add(MsoTriState.msoFalse);
            PageSetup pageSetup = presentation.PageSetup;
            if (SlideHelper.TryGetSlides(presentation, out Slides slides))
            {
                // Blank layout, so the only shapes on the slide are the ones added below.
                Slide slide = slides.Add(1, PpSlideLayout.ppLayoutBlank);

                // The play data is written to the slide before any shapes are added.
                PlayHelper.SetPlayData(slide, videoInfo.PlayData);

                PPT.Shapes shapes = slide.Shapes;
                // Full-width text box, 30 points high, whose top sits 60 points above the slide's
                // vertical middle. Example: on a 540-point-high slide it starts at top 210.
                PPT.Shape text = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, (pageSetup.SlideHeight / 2) - 60, pageSetup.SlideWidth, 30);
                TextEffectFormat textEffect1 = text.TextEffect;
                textEffect1.Text = System.IO.Path.GetFileNameWithoutExtension(videoInfo.PlaceholderFilename);
                textEffect1.FontBold = MsoTriState.msoTrue;
                textEffect1.FontSize = 20;
                textEffect1.Alignment = MsoTextEffectAlignment.msoTextEffectAlignmentCentered;
                Marshal.ReleaseComObject(textEffect1);
                Marshal.ReleaseComObject(text);

                if (string.IsNullOrEmpty(videoInfo.ImageFileName))
                {
                    // The second caption sits directly under the first: its top is 30 points above
                    // the middle, which is where the 30-point-high first box ends. Example: on a
                    // 540-point slide the first box spans 210 to 240 and this one starts at 240.
                    PPT.Shape text2 = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, (pageSetup.SlideHeight / 2) - 30, pageSetup.SlideWidth, 30);
                    TextEffectFormat textEffect2 = text2.TextEffect;
                    textEffect2.Text = $"{videoInfo.ApplicationName} Video Placeholder";
                    textEffect2.FontBold = MsoTriState.msoTrue;
                    textEffect2.FontSize = 20;
                    textEffect2.Alignment = MsoTextEffectAlignment.msoTextEffectAlignmentCentered;
                    Marshal.ReleaseComObject(textEffect2);
                    Marshal.ReleaseComObject(text2);
                }
                else
                {
                    // Embedded, not linked (LinkToFile false, SaveWithDocument true). A width and
                    // height of -1 insert the picture at its native size, which is then read back
                    // as the image rectangle.
                    PPT.Shape shape = shapes.AddPicture(videoInfo.ImageFileName, MsoTriState.msoFalse, MsoTriState.msoTrue, 0.0f, 0.0f, -1f, -1f);
                    // Width is passed as the rectangle's width and height as its height. The image
                    // rectangle below uses the same order, so SizePosition compares like with
                    // like.
                    System.Drawing.RectangleF parentSize = new System.Drawing.RectangleF(0, 0, pageSetup.SlideWidth, pageSetup.SlideHeight);
                    System.Drawing.RectangleF imageSize = new System.Drawing.RectangleF(0f, 0f, shape.Width, shape.Height);
                    // SizePosition.GetSize receives the slide and picture rectangles with the
                    // 'Center' option. Its returned rectangle supplies the size and the top-left
                    // corner used below.
                    RectangleF resizedImage = SizePosition.GetSize(parentSize, imageSize, "Center");
                    // With the aspect ratio locked, each of the Width and Height assignments also
                    // rescales the other side. The last assignment, Height, therefore decides the
                    // final size while the picture keeps its proportions.
                    shape.LockAspectRatio = MsoTriState.msoTrue;
                    shape.Width = resizedImage.Width;
                    shape.Height = resizedImage.Height;
                    shape.Top = resizedImage.Top;
                    shape.Left = resizedImage.Left;
                    Marshal.ReleaseComObject(shape);
                }

                // Saved to the path taken from videoInfo before anything is released; the same
                // path is returned.
                presentation.SaveAs(path);
                presentation.Close();

                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(slide);
                Marshal.ReleaseComObject(presentation);
            }
            Marshal.ReleaseComObject(pageSetup);
            Marshal.ReleaseComObject(presentation);
            Marshal.ReleaseComObject(presentations);

            return path;
        }

        /// <summary>
        /// Creates a one-slide presentation at '&lt;path&gt;\&lt;clean name&gt;.pptx'. Its slide
        /// size comes from pageSize, its slide master background is the given image, and the play
        /// data is stored on the slide. Example: a 720 by 405 size gives a custom 720 by 405 slide.
        /// When imageFile doesn't exist, the background keeps the new presentation's default and
        /// the file is still saved.
        /// </summary>
        public override string BuildFieldBackgroundPlay(string path, string name, string imageFile, System.Windows.Size pageSize, Dictionary<string, string> playData)
        {
            string baseName = PlayFile.MakeValidFileName(name);

            string notePath = System.IO.Path.Combine(path, $"{baseName}.pptx");

            Presentations presentations = Application.Presentations;
            Presentation presentation = presentations.Add(MsoTriState.msoFalse);
            PageSetup pageSetup = presentation.PageSetup;
            // The size type is switched to custom before the dimensions are set. The width and
            // height are pageSize's values cast to float and used as PowerPoint slide units.
            pageSetup.SlideSize = PpSlideSizeType.ppSlideSizeCustom;
            pageSetup.SlideWidth = (float)pageSize.Width;
            pageSetup.SlideHeight = (float)pageSize.Height;
            Marshal.ReleaseComObject(pageSetup);

            if (SlideHelper.TryGetSlides(presentation, out Slides slides))
            {
                Slide slide = slides.Add(1, PpSlideLayout.ppLayoutBlank);
                PlayHelper.SetPlayData(slide, playData);

                // The picture is set on the slide master's background, so it shows on every slide
                // that follows the master, not only on this slide.
                PPT.Master master = presentation.SlideMaster;
                PPT.ShapeRange shapes = master.Background;
                PPT.FillFormat fill = shapes.Fill;

                if (File.Exists(imageFile))
                {
                    fill.UserPicture(imageFile);
                }

                presentation.SaveAs(notePath);
                presentation.Close();

                Marshal.ReleaseComObject(fill);
                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(master);
                Marshal.ReleaseComObject(slide);
                Marshal.ReleaseComObject(presentation);
            }
            Marshal.ReleaseComObject(presentation);
            Marshal.ReleaseComObject(presentations);

            return notePath;
        }


        #region Selection Events

        /// <summary>
        /// Rebuilds the playbook wrapper only when there is none or the active presentation is a
        /// different object. It then refreshes the view without forcing and looks up the slot under
        /// the selection. Any hostObj that isn't a PowerPoint Selection leaves ActiveSlot null.
        /// </summary>
        public override void SelectionChanged(object hostObj)
        {
            if (ActivePPTPlayBook == null || ActivePPTPlayBook.Presentation != Application.ActivePresentation)
            {
                ActivePPTPlayBook = new PowerPointPlayBook(Application.ActivePresentation);
            }

            ViewChanged(false);
            // Cleared before the lookup, so a non-selection event, or a selection outside any
            // slot, ends with no active slot.
            ActiveSlot = null;

            if (hostObj is PPT.Selection selection)
            {
                ActiveSlot = ActivePlayBook?.GetSlotForSelection(selection);
            }
        }


        /// <summary>
        /// Passes the host object on without forcing; the playbook decides whether anything needs
        /// redrawing.
        /// </summary>
        public override void ViewChanged(object hostObj)
        {
            if (ActivePlayBook != null)
            {
                ActivePlayBook.ViewChanged(hostObj, false);
            }
        }

        #endregion

        #region Other Menu Command Methods

        /// <summary>
        /// Adds a template slide first when the active slide is full, so the blank has a slot to go
        /// into.
        /// </summary>
        public override void MakeBlankToNextEmptySlot()
        {
            if (ActivePlayBook != null)
            {
                if (ActivePlayBook.IsActiveFull)
                {
                    AddTemplate();
                }
                ActivePlayBook?.MakeBlankToNextEmptySlot();
            }
        }

        /// <summary>
        /// Blanks the selected slot in place, with no refresh; the selection is kept.
        /// </summary>
        public override void MakeSelectedSlotBlank()
        {
            ActivePlayBook?.MakeSlotBlank(ActiveSlot);
        }

        /// <summary>
        /// Appends a blank slide at the end and applies SelectedTemplate to it, carrying over the
        /// title box texts of the previous last slide. It then moves the window to the new slide
        /// and refreshes the active slot. Does nothing when no template is selected. Example: with
        /// 5 slides, the titles come from slide 5, the new slide is number 6 and the view goes to
        /// slide 6.
        /// </summary>
        public override void AddTemplate()
        {
            if (SelectedTemplate != null)
            {
                Presentation presentation = Application.ActivePresentation;
                if (SlideHelper.TryGetSlides(presentation, out Slides slides))
                {
                    Dictionary<int, string> txBoxes = null;
                    if (slides.Count > 0)
                    {
                        Slide lastSlide = slides[slides.Count];
                        // Title texts keyed by box number. They are read before the new slide
                        // exists, so they come from the old last slide; with no slides they stay
                        // null.
                        txBoxes = TemplateHelper.GetTitleBoxesText(lastSlide);
                        Marshal.ReleaseComObject(lastSlide);
                    }

                    // Count + 1 appends at the end, whichever slide is active.
                    Slide newSlide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);
                    // ApplyTemplate hands the template to ActivePPTPlayBook, so the playbook is
                    // switched to the new slide first.
                    ActivePlayBook?.ViewChanged(newSlide);

                    DocumentWindow window = Application.ActiveWindow;
                    if (window != null)
                    {
                        PPT.View view = window.View;
                        // After the Add, Count already includes the new slide, so this shows the
                        // appended slide.
                        view.GotoSlide(slides.Count);

                        // Runs only when there is an active window; without one, the new slide is
                        // left blank.
                        ApplyTemplate(txBoxes);

                        Marshal.ReleaseComObject(view);
                        Marshal.ReleaseComObject(window);
                    }
                    Marshal.ReleaseComObject(slides);
                }
                Marshal.ReleaseComObject(presentation);

                // Runs whether or not the slide could be added, and works out ActiveSlot again for
                // the current view.
                ChangeActiveSlot();
            }
        }

        /// <summary>
        /// Re-applies SelectedTemplate to the current slide, carrying title texts over from the
        /// slide just before the active one. Example: active slide 4 takes its texts from slide 3;
        /// the first slide, or a one-slide presentation, gets null texts. Does nothing when no
        /// template is selected.
        /// </summary>
        public override void UpdateTemplate()
        {
            if (SelectedTemplate != null)
            {
                Dictionary<int, string> txBoxes = null;
                Presentation presentation = Application.ActivePresentation;
                if (SlideHelper.TryGetSlides(presentation, out Slides slides))
                {
                    if (slides.Count > 1)
                    {
                        Slide activeSlide = GetActiveSlide();
                        // Slide indices are 1-based, so a previous slide exists only from index 2
                        // onwards.
                        if (activeSlide.SlideIndex > 1)
                        {
                            Slide activeTemplateSlide = slides[activeSlide.SlideIndex - 1];
                            txBoxes = TemplateHelper.GetTitleBoxesText(activeTemplateSlide);
                            Marshal.ReleaseComObject(activeTemplateSlide);
                        }
                        Marshal.ReleaseComObject(slides);
                    }
                }
                Marshal.ReleaseComObject(presentation);

                // Applied even when the slides couldn't be read; the texts then stay null.
                ApplyTemplate(txBoxes);
                ChangeActiveSlot();
            }
        }

        /// <summary>
        /// Returns the slide shown in the active window, or null when there is no window. The
        /// caller owns the returned slide and must release it.
        /// </summary>
        private Slide GetActiveSlide()
        {
            Slide result = null;
            DocumentWindow window = Application.ActiveWindow;
            if (window != null)
            {
                PPT.View view = null;

                // In Normal view the window has several panes. The second one is activated before
                // View.Slide is read, so the view is read from that pane.
                if (window.ViewType == PpViewType.ppViewNormal)
                {
                    Panes panes = window.Panes;
                    panes[2].Activate();
                    Marshal.ReleaseComObject(panes);
                }

                view = window.View;
                result = view.Slide;
                Marshal.ReleaseComObject(view);
                Marshal.ReleaseComObject(window);
            }
            return result;
        }

        /// <summary>
        /// Opens the selected template file (writable, titled, no window) and lets the active
        /// playbook copy it onto its current slide with the given title texts. Once opened, the
        /// template is closed in every case, marked saved first so nothing done during the copy is
        /// written back. An error while marking it saved is ignored and the close still happens.
        /// Errors from opening propagate after the finally, which then has nothing to close.
        /// </summary>
        private void ApplyTemplate(Dictionary<int, string> texBoxes)
        {
            Presentation presentation = null;
            try
            {
                Presentations presentations = Application.Presentations;
                presentation = presentations.Open(SelectedTemplate.Filename, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                Marshal.ReleaseComObject(presentations);

                ActivePPTPlayBook?.ApplyTemplate(presentation, texBoxes);
            }
            finally
            {
                if (presentation != null)
                {
                    try
                    {
                        if (presentation.Saved != MsoTriState.msoTrue)
                            presentation.Saved = MsoTriState.msoTrue;
                    }
                    catch { }
                    finally
                    {
                        presentation.Close();
                        Marshal.ReleaseComObject(presentation);
                        presentation = null;
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the playbook; useLettering and startNumber are passed through unchanged.
        /// </summary>
        public override void UpdateNumbering(bool useLettering, string startNumber)
        {
            ActivePlayBook?.UpdateNumbering(useLettering, startNumber);
        }

        #endregion

        #region Exports

        /// <summary>
        /// Collects the slots of the chosen pages, optionally including blanks, and rebuilds them
        /// in a new presentation using templateName. TransformDoWork is called directly rather than
        /// on a worker, so the whole transform, export and any SaveAs finish before this method
        /// returns. When no slots are found, an information message is shown instead.
        /// </summary>
        private void TransformExport(string fileName, string templateName, FillOptions fillOptions, ExportOptions exportOptions)
        {
            var transformSlots = ActivePlayBook.GetSlotInfo(exportOptions.PagesToExport, exportOptions.IncludeBlanks);
            // The slot sequence is counted here and enumerated again later by TransformDoWork.
            if (transformSlots.Count() > 0)
            {
                transformForm = new TransformProgress();
                transformForm.PlayCount = transformSlots.Count();
                transformForm.TemplateName = Path.GetFileNameWithoutExtension(templateName);

                TransformArgument argument = new TransformArgument
                {
                    FileName = fileName,
                    TemplateName = templateName,
                    SlotInfo = transformSlots,
                    FillOptions = fillOptions,
                    ExportOptions = exportOptions
                };

                TransformDoWork(argument);
            }
            else
            {
                MessageHandler.HandleInformation("PowerPoint", "Could not find plays to transform.  Please ensure you are using a Presentation with MileNor templates", false);
            }
        }

        /// <summary>
        /// Closes the progress form, then either reports the captured exception or exports the new
        /// presentation. PagesToExport is replaced by the page numbers of the new presentation,
        /// because the original numbers referred to the source. Example: a built presentation of 3
        /// slides gets PagesToExport [1, 2, 3]. When ExportTo doesn't handle the conversion type it
        /// returns false, and the presentation is saved under result.FileName instead.
        /// </summary>
        private void TransformWorkCompleted(TransformResult result)
        {
            transformForm.Close();
            transformForm.Dispose();
            transformForm = null;

            try
            {
                if (result.Exception != null)
                {
                    MessageHandler.HandleException("PowerPoint", result.Exception.Message, result.Exception, false);
                }
                else if (result.Presentation != null)
                {
                    PPT.Slides slides = result.Presentation.Slides;
                    List<int> pages = new List<int>();
                    for (int i = 0; i < slides.Count; i++)
                    {
                        pages.Add(i + 1);
                    }
                    Marshal.ReleaseComObject(slides);

                    // This writes into the ExportOptions object the caller passed in, so the
                    // caller's page list has changed after the call.
                    result.ExportOptions.PagesToExport = pages.ToArray();

                    if(!ExportTo(
                        result.FileName, 
                        result.Presentation, 
                        result.FillOptions, 
                        result.ExportOptions)
                      )
                    {
                        result.Presentation.SaveAs(result.FileName);
                    }                    
                }
            }
            finally
            {
                if (result.Presentation != null)
                {
                    // For these four conversion types the built presentation is only an
                    // intermediate step, so it is marked saved and closed. For the other types it
                    // stays open in PowerPoint and only this reference is released.
                    if(result.ExportOptions.ConvertType == ExportConversion.PowerPointImages ||
                        result.ExportOptions.ConvertType == ExportConversion.ImageFolder ||
                        result.ExportOptions.ConvertType == ExportConversion.L2WUpload ||
                        result.ExportOptions.ConvertType == ExportConversion.MileNorPdf)
                    {
                        result.Presentation.Saved = MsoTriState.msoTrue;
                        result.Presentation.Close();
                    }
                    Marshal.ReleaseComObject(result.Presentation);
                }
            }
        }

        /// <summary>
        /// Builds a new presentation from the selected slots. The template file opens read-only,
        /// untitled and windowless, while the new presentation gets a window. One template slide is
        /// added first, and another whenever the current template fills. Each slot is then blanked
        /// or filled with a video placeholder, an extracted image, or the drawing file. At the end
        /// the plays are renumbered from "1" without lettering. Any exception is captured into the
        /// result instead of thrown, and TransformWorkCompleted runs from the finally.
        /// </summary>
        private void TransformDoWork(TransformArgument param)
        {
            var fileName = param.FileName;
            var templateName = param.TemplateName;
            var slots = param.SlotInfo;
            var fillOptions = param.FillOptions;
            var exportOptions = param.ExportOptions;

            // Kept because the drawing branch overwrites fillOptions.FlipDrawingLos for each slot;
            // the finally puts this value back on the caller's object.
            bool flipDrawingLos = fillOptions.FlipDrawingLos;
            PPT.Presentation templatePresentation = null;
            PPT.Presentation newPresentation = null;
            Exception exception = null;
            try
            {
                templatePresentation = Application.Presentations.Open(templateName, MsoTriState.msoTrue, MsoTriState.msoTrue, MsoTriState.msoFalse);

                PPT.Presentations presentations = Application.Presentations;
                // Add(msoTrue) gives the new presentation a window, unlike the template opened
                // above.
                newPresentation = presentations.Add(MsoTriState.msoTrue);
                Marshal.ReleaseComObject(presentations);

                PPT.Slides slidesToUpdate = newPresentation.Slides;

                PowerPointPlayBook playBook = new PowerPointPlayBook(newPresentation);

                // Shown only now, after both presentations are open, and owned by PowerPoint's
                // main window.
                transformForm.Show(new WindowWrapper(new IntPtr(Application.HWND)));

                // Appended after any existing slides. A Template wraps the slide and becomes the
                // playbook's active template before the design is copied onto it.
                PPT.Slide slide = slidesToUpdate.Add(slidesToUpdate.Count + 1, PpSlideLayout.ppLayoutBlank);
                Template template = new Template(slide);
                playBook.ActiveTemplate = template;
                playBook.ApplyTemplate(templatePresentation, null);

                foreach (var slotInfo in slots)
                {
                    // A new slide and template are started only when the current one has no slot
                    // left, so slots fill slide by slide in source order.
                    if (template.IsFull)
                    {
                        Marshal.ReleaseComObject(slide);
                        slide = slidesToUpdate.Add(slidesToUpdate.Count + 1, PpSlideLayout.ppLayoutBlank);
                        template = new Template(slide);
                        playBook.ActiveTemplate = template;
                        playBook.ApplyTemplate(templatePresentation, null);
                        System.Windows.Forms.Application.DoEvents();
                    }

                    ISlot nextSlot = template.GetNextAvailableSlot();

                    // A slot info with no file name becomes a blank slot, keeping the position it
                    // had in the source.
                    if (string.IsNullOrEmpty(slotInfo.Filename))
                    {
                        nextSlot.BlankSlot();
                    }
                    else
                    {
                        // For a video slot, a placeholder presentation is built for the video and
                        // used to fill the slot, with the background image removed on a copy of
                        // the options. The slot is then tagged with the video info and the
                        // placeholder file is deleted.
                        if (slotInfo.VideoInfo != null)
                        {
                            var videoInfo = VideoHelper.GetPlayVideoInfo(slotInfo.VideoInfo, LicenseManager);
                            var newFillOptions = fillOptions.MakeCopy();
                            newFillOptions.BackgroundImage = null;

                            BuildPlaceHolder(videoInfo);

                            nextSlot.FillSlot(videoInfo.PlaceholderFilename, newFillOptions, true, true);
                            nextSlot.SetVideoInfo(videoInfo);

                            videoInfo.DeletePlaceholderFile();
                        }
                        else if (PlayFile.GetTypeForFile(slotInfo.Filename) == PlayFileType.Image)
                        {
                            var imageFilename = slotInfo.Slot.ExtractImage(slotInfo.Filename);
                            nextSlot.FillSlot(imageFilename, fillOptions, true, true);

                            try
                            {
                                File.Delete(imageFilename);
                            }
                            catch { }
                        }
                        else
                        {
                            // The export-wide flip combines with the slot's own flip as an
                            // exclusive or. Example: export flip on and slot already flipped gives
                            // false; export flip on and slot not flipped gives true; export flip
                            // off keeps the slot's value. The result is recorded on the new slot.
                            fillOptions.FlipDrawingLos = flipDrawingLos ? !slotInfo.FlipDrawing : slotInfo.FlipDrawing;
                            nextSlot.FillSlot(slotInfo.Filename, fillOptions, true, true);
                            nextSlot.IsFlippedLos = fillOptions.FlipDrawingLos;
                        }
                    }

                    // The loop runs on the UI thread, so DoEvents keeps the progress form
                    // repainting between slots.
                    System.Windows.Forms.Application.DoEvents();
                    transformForm.PerformStep();
                }

                ((IPlayBook)playBook).UpdateNumbering(false, "1");

                Marshal.ReleaseComObject(slide);
                Marshal.ReleaseComObject(slidesToUpdate);
            }
            catch (Exception ex)
            {
                // On failure the result carries no presentation, so TransformWorkCompleted only
                // reports the exception.
                newPresentation = null;
                exception = ex;
            }
            finally
            {
                // The template presentation is marked saved and closed whether or not the build
                // succeeded; an error while marking it is ignored.
                if (templatePresentation != null)
                {
                    try
                    {
                        if (templatePresentation.Saved != MsoTriState.msoTrue)
                            templatePresentation.Saved = MsoTriState.msoTrue;
                    }
                    catch { }
                    finally
                    {
                        templatePresentation.Close();
                        Marshal.ReleaseComObject(templatePresentation);
                        templatePresentation = null;
                    }
                }

                // Restores the caller's flip setting that the per-slot loop overwrote.
                fillOptions.FlipDrawingLos = flipDrawingLos;

                // Called from the finally, so the progress form is closed and the outcome reported
                // on both success and failure.
                TransformWorkCompleted(new TransformResult { FileName = fileName, FillOptions = fillOptions, ExportOptions = exportOptions, Presentation = newPresentation, Exception = exception });
            }
        }

        /// <summary>
        /// Fills a slot with media fetched for a video, chosen by VideoType. Catapult fills from an
        /// image file returned by ThunderCloudApplicationService. CatapultEmbed downloads one clip
        /// per view angle and merges them. Hudl and QuickCut request all angles in one
        /// FFmpegService call. Any other type leaves the slot as it is.
        /// </summary>
        private void GetVideoForSlot(ISlot slot, VideoInfo info, FillOptions fillOptions, ThunderPlayerSettings playerSettings, string folder)
        {
            switch (info.VideoType)
            {
                case VideoTypes.Catapult:
                    {
                        var imageFilename = ThunderCloudApplicationService.PresentationThunderCommand(playerSettings, info.Id, info.ViewAngles.Select(x => x.Name));
                        slot.FillSlot(imageFilename, fillOptions, true, true);
                    }
                    break;
                case VideoTypes.CatapultEmbed:
                    {
                        List<string> clipFiles = new List<string>();
                        foreach (var viewAngle in info.ViewAngles)
                        {
                            var urls = ThunderCloudAPIService.GetUrlsForElement(viewAngle.Id);
                            // Only the first URL returned for the element is used; when there is
                            // none, null is passed to GetClip.
                            var url = urls.FirstOrDefault();
                            string clipFile = null;
                            // A frame range is preferred over a time range, and an angle with
                            // neither is left out of the merge. When StartFrame has a value,
                            // EndFrame must have one too, and likewise for Start and End.
                            if (viewAngle.StartFrame.HasValue)
                            {
                                clipFile = FFmpegService.GetClip(folder, $"{info.Name} ({viewAngle.Name})", url, viewAngle.StartFrame.Value, viewAngle.EndFrame.Value);
                            }
                            else if (viewAngle.Start.HasValue)
                            {
                                clipFile = FFmpegService.GetClip(folder, $"{info.Name} ({viewAngle.Name})", url, viewAngle.Start.Value, viewAngle.End.Value);
                            }
                            if (!string.IsNullOrEmpty(clipFile))
                            {
                                clipFiles.Add(clipFile);
                            }
                        }

                        var clipFilename = FFmpegService.MergeClips(folder, info.Name, clipFiles);
                        slot.FillSlot(clipFilename, fillOptions, true, true);
                    }
                    break;
                case VideoTypes.Hudl:
                case VideoTypes.QuickCut:
                    {
                        // Each angle request takes the angle's name and URL directly, with Extract
                        // set to false.
                        IEnumerable<ClipRequest> requests = info.ViewAngles.Select(x => new ClipRequest { Angle = x.Name, Url = x.Url, Extract = false });
                        var clipFilename = FFmpegService.GetClip(folder, info.Name, requests, LicenseManager);
                        slot.FillSlot(clipFilename, fillOptions, true, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// The export name is the active presentation's file name without folder or extension.
        /// Example: Week1.pptx exports under 'Week1'. The transform path builds a new presentation
        /// first; otherwise the current presentation is exported as it is. Does nothing without an
        /// active playbook.
        /// </summary>
        public override void ExportToFolder(FillOptions fillOptions, ExportOptions exportOptions)
        {
            if (ActivePPTPlayBook != null)
            {
                var presentation = ActivePPTPlayBook.Presentation;
                var fileName = Path.GetFileNameWithoutExtension(presentation.FullName);

                if (exportOptions.TransformExport)
                {
                    TransformExport(fileName, exportOptions.TransformTemplate, fillOptions, exportOptions);
                }
                else
                {
                    ExportTo(fileName, presentation, fillOptions, exportOptions);
                }
            }
        }

        /// <summary>
        /// Dispatches on the conversion type. PowerPointImages and MileNorPdf share
        /// ExportToVideoFolder, which picks the save format itself. Returns false only for a type
        /// with no case here, which TransformWorkCompleted uses to fall back to a plain SaveAs.
        /// </summary>
        private bool ExportTo(string fileName, PPT.Presentation presentation, FillOptions fillOptions, ExportOptions exportOptions)
        {
            bool result = true;
            switch (exportOptions.ConvertType)
            {
                case ExportConversion.PowerPointImages:
                case ExportConversion.MileNorPdf:
                    ExportToVideoFolder(fileName, presentation, fillOptions, exportOptions);
                    break;
                case ExportConversion.ImageFolder:
                    ExportToImageFolder(fileName, presentation, exportOptions);
                    break;
                case ExportConversion.L2WUpload:
                    UploadToL2WFolder(fileName, presentation, exportOptions);
                    break;
                case ExportConversion.HudlPlaylist:
                case ExportConversion.QwikCutPlaylist:
                    UploadPlaylist(fileName, presentation, exportOptions);
                    break;
                case ExportConversion.HublisherPlaylist:
                    UploadPlaylistToHublisher(fileName, presentation, exportOptions);
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Exports each listed page that has shapes as one image in the export folder, and copies
        /// any video file held in its slots next to it. Files are named
        /// '&lt;name&gt;-NN&lt;ext&gt;' by page position, or after the slide note when UsePageName
        /// is set and a note exists. Example: PagesToExport [2, 5], extension .png and name Week1
        /// give Week1-01.png from slide 2 and Week1-02.png from slide 5. A video clip.mp4 in slot 3
        /// of slide 5 is copied as Week1-02-S03.mp4.
        /// </summary>
        private void ExportToImageFolder(string fileName, PPT.Presentation presentation, ExportOptions exportOptions)
        {
            int page = 0;
            PPT.Slides slides = presentation.Slides;
            foreach (var slidePage in exportOptions.PagesToExport)
            {
                var slide = slides[slidePage];
                // page counts every listed page, including empty ones that export no image. An
                // empty page therefore leaves a gap in the numbers and is still counted in the
                // final message.
                page++;

                PPT.Shapes shapes = slide.Shapes;
                if (shapes.Count > 0)
                {
                    var imageFile = $"{fileName}-{page:00}{exportOptions.ExportFileExtension}";
                    if (exportOptions.UsePageName)
                    {
                        var pageName = SlideHelper.GetSlideNote(slide);
                        if (!string.IsNullOrEmpty(pageName))
                        {
                            imageFile = $"{PlayFile.MakeValidFileName(pageName)}{exportOptions.ExportFileExtension}";
                        }
                    }
                    var imagePath = System.IO.Path.Combine(exportOptions.ExportFolder, imageFile);
                    // Slide.Export takes the filter name without the dot, so '.png' becomes 'png'.
                    slide.Export(imagePath, exportOptions.ExportFileExtension.Replace(".", ""));
                }

                // Slot containers are read while the shapes collection is still held. The keys are
                // slot numbers and form the SKK part of copied media names.
                var templateSlots = TemplateHelper.GetTemplateSlots(shapes, false);

                Marshal.ReleaseComObject(shapes);

                foreach (var templateSlot in templateSlots)
                {
                    var container = new MileNor.PowerPoint.Models.Container(slide, templateSlot.Value.Container);

                    if (PlayFile.GetTypeForFile(container.FileName) == PlayFileType.Video)
                    {
                        var extension = System.IO.Path.GetExtension(container.FileName);
                        var mediaFile = $"{fileName}-{page:00}-S{templateSlot.Key:00}{extension}";
                        var mediaPath = System.IO.Path.Combine(exportOptions.ExportFolder, mediaFile);

                        // Overwrites any existing file of the same name. Videos in slots are
                        // copied even when the page produced no image.
                        System.IO.File.Copy(container.FileName, mediaPath, true);
                    }
                }

                Marshal.ReleaseComObject(slide);
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("Exported ");
            sb.Append(page);
            sb.Append(" file(s) to the folder ");
            sb.Append(exportOptions.ExportFolder);

            // With page names the files can't be described as a numbered range, so only the count
            // and folder are reported.
            if (!exportOptions.UsePageName)
            {
                if (page > 1)
                {
                    sb.Append(".  Filenames ");
                    sb.Append($"{fileName}-{1:00}{exportOptions.ExportFileExtension}");
                    sb.Append(" - ");
                    sb.Append($"{fileName}-{page:00}{exportOptions.ExportFileExtension}");
                }
                else
                {
                    sb.Append(".  Filename ");
                    sb.Append($"{fileName}-{1:00}{exportOptions.ExportFileExtension}");
                }
            }
            sb.Append(".");
            MessageHandler.HandleInformation("PowerPoint", sb.ToString(), false);
        }

        /// <summary>
        /// Uploads each listed page as a PNG to L2WExportFolder through LearnToWinAPIService, then
        /// uploads the video of each slot. Remote videos are first downloaded into a temp folder
        /// (and merged across angles for the two Catapult types); local video files are uploaded
        /// from where they are. Failed uploads are collected and reported together at the end as a
        /// warning.
        /// </summary>
        private void UploadToL2WFolder(string fileName, PPT.Presentation presentation, ExportOptions exportOptions)
        {
            int count = 0;
            PPT.Slides slides = presentation.Slides;
            string tempPath = System.IO.Path.GetTempPath();
            List<string> failedUploads = new List<string>();

            using (UploadProgress form = new UploadProgress())
            {
                form.Show(new WindowWrapper(new IntPtr(Application.HWND)));
                form.FileCount = exportOptions.PagesToExport.Length;
                form.Folder = exportOptions.L2WExportFolder.Title;
                System.Windows.Forms.Application.DoEvents();

                foreach (var slidePage in exportOptions.PagesToExport)
                {
                    PPT.Slide slide = slides[slidePage];

                    PPT.Shapes shapes = slide.Shapes;
                    var templateSlots = TemplateHelper.GetTemplateSlots(shapes, false);
                    string imageName = fileName;
                    // The default name is '<name>-NN.png', where NN is the running upload count. A
                    // slide with exactly one slot that holds a file uses that file's name instead.
                    // Example: Week1 with count 3 gives Week1-03.png; a one-slot slide holding
                    // Trips.vsdx gives Trips.png.
                    string imageFormat = "{0}-{2:00}{1}";

                    if (templateSlots.Count == 1)
                    {
                        // GetTemplateSlots is keyed by slot number, so key 1 is the single slot.
                        var container = new MileNor.PowerPoint.Models.Container(slide, templateSlots[1].Container);
                        string containerFile = container.FileName;
                        if (!string.IsNullOrEmpty(containerFile))
                        {
                            imageName = System.IO.Path.GetFileNameWithoutExtension(containerFile);
                            imageFormat = "{0}{1}";
                        }
                    }

                    if (shapes.Count > 0)
                    {
                        // count is shared with the video uploads below, so image numbers skip the
                        // numbers the videos took. Example: page 1 gives 01, its two videos take 2
                        // and 3, and page 2's image is 04.
                        count++;
                        string imageFile = string.Format(imageFormat, imageName, ".png", count);
                        string imagePath = System.IO.Path.Combine(tempPath, imageFile);
                        form.FileName = imageFile;
                        System.Windows.Forms.Application.DoEvents();

                        slide.Export(imagePath, "png");
                        // A failed upload is recorded and the loop carries on; the temp image is
                        // deleted either way.
                        if (!LearnToWinAPIService.UploadFile(exportOptions.L2WExportFolder.Id, imagePath))
                        {
                            failedUploads.Add(imageFile);
                        }
                        form.PerformStep();

                        try
                        {
                            System.IO.File.Delete(imagePath);
                        }
                        catch { }
                    }

                    // The slots are read again through a Template so that each slot's stored video
                    // info can be checked.
                    Template template = new Template(slide);
                    foreach (var slot in template.GetSlots())
                    {
                        var container = slot.Container;
                        var videoInfo = slot.GetVideoInfo();
                        if (videoInfo != null)
                        {
                            count++;
                            // FileCount started at the number of pages, so it grows here as videos
                            // are found.
                            form.FileCount++;
                            form.FileName = $"{videoInfo.Name} ({videoInfo.ViewAnglesAsString})";

                            // One fixed temp folder name, created for each video and deleted with
                            // its contents after that upload.
                            string videoFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PQDL2W");
                            if (!Directory.Exists(videoFolder))
                            {
                                Directory.CreateDirectory(videoFolder);
                            }

                            switch (videoInfo.VideoType)
                            {
                                case VideoTypes.Catapult:
                                case VideoTypes.CatapultEmbed:
                                    {
                                        List<string> clipFiles = new List<string>();
                                        foreach (var viewAngle in videoInfo.ViewAngles)
                                        {
                                            var urls = ThunderCloudAPIService.GetUrlsForElement(viewAngle.Id);
                                            var url = urls.FirstOrDefault();
                                            string clipFile = null;
                                            if (viewAngle.StartFrame.HasValue)
                                            {
                                                clipFile = FFmpegService.GetClip(videoFolder, $"{videoInfo.Name} ({viewAngle.Name})", url, viewAngle.StartFrame.Value, viewAngle.EndFrame.Value);
                                            }
                                            else if (viewAngle.Start.HasValue)
                                            {
                                                clipFile = FFmpegService.GetClip(videoFolder, $"{videoInfo.Name} ({viewAngle.Name})", url, viewAngle.Start.Value, viewAngle.End.Value);
                                            }
                                            if (!string.IsNullOrEmpty(clipFile))
                                            {
                                                clipFiles.Add(clipFile);
                                            }
                                        }

                                        var mergedFile = FFmpegService.MergeClips(videoFolder, videoInfo.Name, clipFiles);
                                        if (!LearnToWinAPIService.UploadFile(exportOptions.L2WExportFolder.Id, mergedFile))
                                        {
                                            failedUploads.Add(mergedFile);
                                        }
                                    }
                                    break;
                                case VideoTypes.Hudl:
                                case VideoTypes.QuickCut:
                                    {
                                        IEnumerable<ClipRequest> requests = videoInfo.ViewAngles.Select(x => new ClipRequest { Angle = x.Name, Url = x.Url, Extract = false });
                                        var clipFilename = FFmpegService.GetClip(videoFolder, videoInfo.Name, requests, LicenseManager);
                                        if (!LearnToWinAPIService.UploadFile(exportOptions.L2WExportFolder.Id, clipFilename))
                                        {
                                            failedUploads.Add(clipFilename);
                                        }
                                    }
                                    break;
                            }

                            // A failure to delete the folder propagates out of the whole upload.
                            Directory.Delete(videoFolder, true);
                            form.PerformStep();
                        }
                        else if (PlayFile.GetTypeForFile(container.FileName) == PlayFileType.Video)
                        {
                            count++;
                            form.FileCount++;
                            string mediaName = System.IO.Path.GetFileName(container.FileName);
                            form.FileName = mediaName;
                            System.Windows.Forms.Application.DoEvents();

                            if (!LearnToWinAPIService.UploadFile(exportOptions.L2WExportFolder.Id, container.FileName))
                            {
                                failedUploads.Add(mediaName);
                            }
                            form.PerformStep();
                        }
                    }

                    Marshal.ReleaseComObject(shapes);
                    Marshal.ReleaseComObject(slide);
                }
            }

            // Every counted item was either uploaded or added to failedUploads, so the difference
            // is the success count. Example: 6 counted with 1 failure reports 5 of 6.
            int numSuccess = count - failedUploads.Count;

            StringBuilder sb = new StringBuilder();
            sb.Append("Uploaded ");
            sb.Append(numSuccess);
            sb.Append(" file(s) of ");
            sb.Append(count);
            sb.Append(" to the LearnToWin folder ");
            sb.Append(exportOptions.L2WExportFolder.Title);
            sb.Append(".");

            if (failedUploads.Count > 0)
            {
                sb.AppendLine();
                sb.Append("The following files encountered errors during upload:");
                foreach (var item in failedUploads)
                {
                    sb.AppendLine();
                    sb.Append(item);
                }
                sb.AppendLine();
                sb.Append("Please check the log for more details.");
            }

            if (failedUploads.Count > 0)
            {
                MessageHandler.HandleWarning("PowerPoint", sb.ToString());
            }
            else
            {
                MessageHandler.HandleInformation("PowerPoint", sb.ToString(), false);
            }
        }

        /// <summary>
        /// Builds the ordered playlist for a partner upload. For each listed page it adds a
        /// slide-image entry when the page has shapes and either has no slots or not all of them
        /// hold videos, followed by one entry per video slot. Images are exported to tempPath under
        /// a GUID name, and each entry's SlideFile is '&lt;UploadName&gt;-&lt;n&gt;.png', with n
        /// counting image entries only. Finally each entry gets a FormattedNo padded to the number
        /// of digits in the list size.
        /// </summary>
        private List<PlayBookPlayList> GetPlayBookPlayList(string fileName, PPT.Presentation presentation, ExportOptions exportOptions, string tempPath)
        {
            List<PlayBookPlayList> playList = new List<PlayBookPlayList>();
            PPT.Slides slides = presentation.Slides;
            var index = 0;
            foreach (var slidePage in exportOptions.PagesToExport)
            {
                var slide = slides[slidePage];
                PPT.Shapes shapes = slide.Shapes;

                Template template = new Template(slide);
                var slots = template.GetSlots();
                var videos = slots.Select(x => x.GetVideoInfo()).Where(x => x != null);

                // Example: 4 slots of which 2 hold videos give an image entry plus 2 video
                // entries; 4 slots that all hold videos give only the 4 video entries; a page
                // without shapes gives no image entry.
                if ((slots.Count == 0 || videos.Count() < slots.Count) && shapes.Count > 0)
                {
                    index++;
                    // The entry's name comes from the first slot's title text, otherwise from its
                    // file name without extension. With no slots, or no usable name, it falls back
                    // to the image file name below.
                    Slot firstSlot = slots.FirstOrDefault();
                    string name = null;
                    if (firstSlot != null)
                    {
                        if(firstSlot.Title != null)
                        {
                            TextEffectFormat textEffect = firstSlot.Title.TextEffect;
                            name = textEffect.Text;
                            Marshal.ReleaseComObject(textEffect);
                        }
                        if (string.IsNullOrEmpty(name))
                        {
                            name = System.IO.Path.GetFileNameWithoutExtension(firstSlot.FileName);
                        }
                    }

                    string imageFileName = $"{exportOptions.UploadOptions.Name}-{index}.png";
                    if (string.IsNullOrEmpty(name))
                    {
                        name = System.IO.Path.GetFileNameWithoutExtension(imageFileName);
                    }

                    // A GUID file name keeps each export distinct in the shared temp folder;
                    // callers find the image again through SlideGuid.
                    var imageGuid = $"{Guid.NewGuid()}.png";
                    var fullName = System.IO.Path.Combine(tempPath, imageGuid);
                    slide.Export(fullName, "png");

                    var pb = new PlayBookPlayList
                    {
                        Name = name,
                        SlideFile = imageFileName,
                        SlideGuid = imageGuid
                    };

                    playList.Add(pb);
                }

                // Video entries carry the play id and name but no SlideFile, which is how callers
                // tell them apart from slide images.
                playList.AddRange(videos.Select(x => new PlayBookPlayList
                {
                    PlayId = x.Id,
                    Name = x.Name
                }));

                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(slide);
            }

            // Pads to the number of digits in the list size. Example: 12 entries give the format
            // {0:00} and numbers 01 to 12; 9 entries give {0:0} and 1 to 9.
            var nf = "{0:" + new string('0', playList.Count.ToString().Length) + "}";
            for (int i = 0; i < playList.Count; i++)
            {
                playList[i].FormattedNo = string.Format(nf, i + 1);
            }

            return playList;
        }

        /// <summary>
        /// Sends the playlist to the Hub. It builds the playlist (exporting slide images to temp),
        /// requires at least one video entry, and gets an SSO result for the playlist name from
        /// ThunderCloudAPIService. Entries become HubPlayList items (videos by play id, slides by
        /// temp image path), which go with the file name to HublisherOpenFile.
        /// </summary>
        private void UploadPlaylistToHublisher(string fileName, PPT.Presentation presentation, ExportOptions exportOptions)
        {
            string tempPath = System.IO.Path.GetTempPath();
            List<PlayBookPlayList> playList = new List<PlayBookPlayList>();
            int files = 0;
            int videos = 0;
            playList = GetPlayBookPlayList(fileName, presentation, exportOptions, tempPath);

            var fileSlides = playList.Where(x => !string.IsNullOrEmpty(x.SlideFile)).ToList();
            files = fileSlides.Count;

            var playVideos = playList.Where(x => string.IsNullOrEmpty(x.SlideFile)).Select(x => x.PlayId).ToList();
            videos = playVideos.Count;

            // Without a video entry nothing is uploaded, and an information message explains why.
            if (playList.Count > 0 && videos > 0)
            {
                using (UploadProgress form = new UploadProgress())
                {
                    form.Format = "{1}";
                    form.Show(new WindowWrapper(new IntPtr(Application.HWND)));
                    form.Folder = "Preparing slides for upload...";
                    System.Windows.Forms.Application.DoEvents();

                    // The progress bar is driven as three fixed steps: authentication, upload and
                    // completion.
                    form.FileCount = 3;
                    form.Folder = $"Getting Hub authentication for Playlist {exportOptions.UploadOptions.Name}...";
                    System.Windows.Forms.Application.DoEvents();
                    form.PerformStep();

                    ThunderEditResult result = ThunderCloudAPIService.GetHubSSO(exportOptions.UploadOptions.Name);

                    form.Folder = $"Uploading Slides and Plays in Playlist {exportOptions.UploadOptions.Name} to Hub...";
                    System.Windows.Forms.Application.DoEvents();
                    form.PerformStep();

                    List<HubPlayList> hubPlayList = new List<HubPlayList>();
                    foreach (var item in playList)
                    {
                        if(string.IsNullOrEmpty(item.SlideFile))
                        {
                            hubPlayList.Add(new HubPlayList { Description = item.Name, Id = item.PlayId });
                        }
                        else
                        {
                            // Slide items point at the GUID-named image that GetPlayBookPlayList
                            // exported into the same temp folder.
                            hubPlayList.Add(new HubPlayList { Description = item.Name, Path = System.IO.Path.Combine(tempPath, item.SlideGuid) });
                        }
                    }

                    ThunderCloudApplicationService.HublisherOpenFile(fileName, result, hubPlayList);

                    form.PerformStep();
                }

                StringBuilder sb = new StringBuilder();
                sb.Append($"Uploaded Playlist {exportOptions.UploadOptions.Name} to the Hub - {files} Slide Image(s) and {videos} Play Video(s)");
                MessageHandler.HandleInformation("PowerPoint", sb.ToString(), false);
            }
            else
            {
                MessageHandler.HandleInformation("PowerPoint", "You must have at least one Video Play in your Presentation to upload to Catapult Hub.", false);
            }
        }

        /// <summary>
        /// Uploads a playlist for ExportConversion.HudlPlaylist or QwikCutPlaylist. Slide images
        /// are uploaded one at a time; for QwikCut each image is first turned into an MP4. Then a
        /// job holding the whole playlist, videos included, is created with the partner service.
        /// Failed slide uploads are logged and listed in the final message, and they remain in the
        /// job's playlist.
        /// </summary>
        private void UploadPlaylist(string fileName, PPT.Presentation presentation, ExportOptions exportOptions)
        {
            string tempPath = System.IO.Path.GetTempPath();
            List<string> failedUploads = new List<string>();
            List<PlayBookPlayList> playList = new List<PlayBookPlayList>();
            int files = 0;
            int videos = 0;

            using (UploadProgress form = new UploadProgress())
            {
                form.Format = "{1}";
                PageSetup pageSetup = presentation.PageSetup;
                // Slide size is converted from points to pixels at 96 DPI for the image-to-video
                // step. Example: a 720 by 540 point slide gives 960 by 720.
                System.Windows.Size slideSize = new System.Windows.Size(pageSetup.SlideWidth * 96.0/72.0, pageSetup.SlideHeight * 96.0/72.0);
                Marshal.ReleaseComObject(pageSetup);

                form.Show(new WindowWrapper(new IntPtr(Application.HWND)));
                form.Folder = "Preparing slides for upload...";
                System.Windows.Forms.Application.DoEvents();

                playList = GetPlayBookPlayList(fileName, presentation, exportOptions, tempPath);

                // The progress count covers slide images only, since video entries are not
                // uploaded here.
                form.FileCount = playList.Where(x => !string.IsNullOrEmpty(x.SlideFile)).Count();
                form.Folder = $"Uploading Slides for {exportOptions.UploadOptions.Name}";
                System.Windows.Forms.Application.DoEvents();

                var fileSlides = playList.Where(x => !string.IsNullOrEmpty(x.SlideFile)).ToList();
                files = fileSlides.Count;

                var playVideos = playList.Where(x => string.IsNullOrEmpty(x.SlideFile)).Select(x => x.PlayId).ToList();
                videos = playVideos.Count;

                foreach (var item in fileSlides)
                {
                    form.FileName = item.Name;

                    string fullName = System.IO.Path.Combine(tempPath, item.SlideGuid);
                    try
                    {
                        // Upload Slide Image to the partner
                        switch (exportOptions.ConvertType)
                        {
                            case ExportConversion.HudlPlaylist:
                                HudlAPIService.UploadPng(fullName);
                                break;
                            case ExportConversion.QwikCutPlaylist:
                                string imageFilename = System.IO.Path.Combine(tempPath, item.SlideGuid);
                                // Produces an MP4 from the slide image at the slide's pixel size;
                                // the two boolean arguments are passed to FFmpegService as given.
                                string videoFilename = FFmpegService.ImageToVideo(imageFilename, slideSize, false, true);

                                try
                                {
                                    QwikCutAPIService.UploadMP4(videoFilename);
                                    // After a successful upload the entry is rewritten to the MP4
                                    // names, so the job refers to the video. Example: SlideFile
                                    // 'Book-2.png' becomes 'Book-2.mp4', and SlideGuid becomes the
                                    // MP4's file name.
                                    item.SlideFile = System.IO.Path.GetFileNameWithoutExtension(item.SlideFile) + ".mp4";
                                    item.SlideGuid = System.IO.Path.GetFileName(videoFilename);
                                }
                                finally
                                {
                                    // Clean up temp video file
                                    try
                                    {
                                        System.IO.File.Delete(videoFilename);
                                    }
                                    catch { }
                                }
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        MessageHandler.HandleException("PowerPoint", $"An Exception Occured uploading Image to {exportOptions.UploadOptions.Partner}!", e, true);
                        // The error is reported with the last argument set to true, and the loop
                        // continues with the next slide.
                        failedUploads.Add(item.SlideFile);
                    }
                    finally
                    {
                        // Clean up temp files
                        try
                        {
                            // Removes the exported PNG whatever happened; for QwikCut the MP4 was
                            // already removed in the inner finally.
                            System.IO.File.Delete(fullName);
                        }
                        catch { }
                    }
                    form.PerformStep();
                    System.Windows.Forms.Application.DoEvents();
                }

                // The job carries every playlist entry, including slide entries whose upload
                // failed.
                var job = new UploadPlayListJob
                {
                    Name = exportOptions.UploadOptions.Name,
                    Email = exportOptions.UploadOptions.Email,
                    Partner = exportOptions.UploadOptions.Partner,
                    RootId = exportOptions.UploadOptions.RootId,
                    PlayBookFolderId = exportOptions.UploadOptions.PlayBookFolderId,
                    PlayList = playList
                };

                switch (exportOptions.ConvertType)
                {
                    case ExportConversion.HudlPlaylist:
                        job.HudlFolder = exportOptions.UploadOptions.HudlFolder;
                        HudlAPIService.CreateJob(job);
                        break;
                    case ExportConversion.QwikCutPlaylist:
                        job.QwikCutFolder = exportOptions.UploadOptions.QwikCutFolder;
                        QwikCutAPIService.CreateJob(job);
                        break;
                }
            }

            // Example: 5 slide images with 1 failure and 3 videos report 'Uploaded 7 Play Playlist
            // - 4 Slide Image(s) and 3 Play Video(s)'.
            int numSuccess = files - failedUploads.Count;

            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("Uploaded {0} Play Playlist - {1} Slide Image(s) and {2} Play Video(s)", numSuccess + videos, numSuccess, videos));
            sb.Append($".  Job initiated to create {exportOptions.UploadOptions.Partner} Playlist {exportOptions.UploadOptions.Name} to Folder {exportOptions.UploadOptions.FolderName}.  An email will be sent to {exportOptions.UploadOptions.Email} when completed.");

            if (failedUploads.Count > 0)
            {
                sb.AppendLine();
                sb.Append("The following Slide Images encountered errors during upload:");
                foreach (var item in failedUploads)
                {
                    sb.AppendLine();
                    sb.Append(item);
                }
                sb.AppendLine();
                sb.Append("Please check the log for more details.");
            }

            if (failedUploads.Count > 0)
            {
                MessageHandler.HandleWarning("PowerPoint", sb.ToString());
            }
            else
            {
                MessageHandler.HandleInformation("PowerPoint", sb.ToString(), false);
            }
        }

        /// <summary>
        /// Turns the listed pages into presentations or PDFs sized for video export. Each slide is
        /// exported as an EMF, inserted as a picture on a blank slide of a new presentation sized
        /// by ExportSlideSize, scaled to fit and centered. With ExportOneFile all slides go into
        /// one file, '&lt;name&gt;-01&lt;ext&gt;'; otherwise each page becomes its own file. Pages
        /// without shapes are skipped.
        /// </summary>
        private void ExportToVideoFolder(string fileName, PPT.Presentation presentation, FillOptions options, ExportOptions exportOptions)
        {
            int page = 0;
            // Save format: PDF for MileNorPdf, a presentation for VideoExportFormat.PowerPoint,
            // otherwise PowerPoint's default format.
            PpSaveAsFileType saveFileType = PpSaveAsFileType.ppSaveAsDefault;
            PageSetup sourcePageSetup = presentation.PageSetup;

            if (exportOptions.ConvertType == ExportConversion.MileNorPdf)
            {
                saveFileType = PpSaveAsFileType.ppSaveAsPDF;
            }
            else if (exportOptions.ExportFormat == VideoExportFormat.PowerPoint)
            {
                saveFileType = PpSaveAsFileType.ppSaveAsPresentation;
            }

            if (exportOptions.ExportOneFile)
            {
                // The single file is numbered 01, so page stays 1 for the message.
                page++;

                // Create new Presentation
                var presentations = Application.Presentations;
                var newPresentation = presentations.Add(MsoTriState.msoFalse);
                var slides = newPresentation.Slides;

                // Get slide size for new Presentation
                var pageSetup = newPresentation.PageSetup;
                pageSetup.SlideOrientation = Office.MsoOrientation.msoOrientationHorizontal;
                // The target width and height are looked up by the chosen ExportSlideSize in the
                // two Constants tables.
                pageSetup.SlideWidth = Constants.VideoExportWidth[options.ExportSlideSize];
                pageSetup.SlideHeight = Constants.VideoExportHeight[options.ExportSlideSize];


                // Export slides to pptx
                PPT.Slides sourceSlides = presentation.Slides;
                foreach (var slidePage in exportOptions.PagesToExport)
                {
                    var sourceSlide = sourceSlides[slidePage];
                    PPT.Shapes shapes = sourceSlide.Shapes;
                    if (shapes.Count > 0)
                    {
                        var newSlide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);
                        var newShapes = newSlide.Shapes;

                        // The EMF is written into the export folder as a temporary file and
                        // deleted once inserted. In this branch page stays 1, so every slide
                        // reuses the name '<name>-01.emf'.
                        var filePath = $"{fileName}-{page:00}{".emf"}";
                        var fullPath = System.IO.Path.Combine(exportOptions.ExportFolder, filePath);
                        sourceSlide.Export(fullPath, "emf");
                        PPT.Shape shape = newShapes.AddPicture(fullPath, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, -1, -1);
                        System.Windows.Forms.Application.DoEvents();
                        try
                        {
                            System.IO.File.Delete(fullPath);
                        }
                        catch { }

                        float shapeWidth = shape.Width;
                        float shapeHeight = shape.Height;

                        // A negative size read back from the picture falls back to the source
                        // slide's size.
                        if (shapeWidth < 0)
                        {
                            shapeWidth = sourcePageSetup.SlideWidth;
                        }

                        if (shapeHeight < 0)
                        {
                            shapeHeight = sourcePageSetup.SlideHeight;
                        }

                        // Scales by the smaller of the two ratios so the picture fits inside the
                        // slide, then centers it. Example: a 720 by 540 picture on a 960 by 540
                        // slide gives vScale 1.0 and hScale 1.33, so 1.0 is used; the picture
                        // stays 720 by 540 at left 120, top 0.
                        float vScale = pageSetup.SlideHeight / shapeHeight;
                        float hScale = pageSetup.SlideWidth / shapeWidth;

                        float height;
                        float width;

                        if (vScale < hScale)
                        {
                            height = shapeHeight * vScale;
                            width = shapeWidth * vScale;
                        }
                        else
                        {
                            height = shapeHeight * hScale;
                            width = shapeWidth * hScale;
                        }

                        float left = (pageSetup.SlideWidth - width) / 2.0f;
                        float top = (pageSetup.SlideHeight - height) / 2.0f;

                        shape.Height = height;
                        shape.Width = width;
                        shape.Left = left;
                        shape.Top = top;

                        Marshal.ReleaseComObject(shape);
                        Marshal.ReleaseComObject(newShapes);
                        Marshal.ReleaseComObject(newSlide);
                    }
                    Marshal.ReleaseComObject(shapes);
                    Marshal.ReleaseComObject(sourceSlide);
                }

                string pptFile = $"{fileName}-{1:00}{exportOptions.ExportFileExtension}";
                var pptFullPath = System.IO.Path.Combine(exportOptions.ExportFolder, pptFile);
                try
                {
                    // Only an IOException, such as a file already open elsewhere, is reported;
                    // other errors propagate. The presentation is closed in either case.
                    newPresentation.SaveAs(pptFullPath, saveFileType);
                }
                catch (Exception ex) when (ex is IOException)
                {
                    MessageHandler.HandleException("Visio", $"An error occurred while trying to export {pptFullPath} to your video folder.  Please ensure the file is not open in another window.", ex, false);
                }
                finally
                {
                    newPresentation.Close();
                }

                Marshal.ReleaseComObject(pageSetup);
                Marshal.ReleaseComObject(slides);
                Marshal.ReleaseComObject(newPresentation);
                Marshal.ReleaseComObject(presentations);
            }
            else
            {
                // One new presentation per exported page, created, saved and closed inside the
                // loop.
                try
                {
                    PPT.Slides sourceSlides = presentation.Slides;
                    foreach (var slidePage in exportOptions.PagesToExport)
                    {
                        var sourceSlide = sourceSlides[slidePage];

                        // Counts every listed page, skipped ones included, so numbering follows
                        // the position in PagesToExport.
                        page++;

                        PPT.Shapes shapes = sourceSlide.Shapes;
                        // Range() with no argument covers every shape. Its Type is msoPlaceholder
                        // only when all shapes are placeholders, because a range of mixed types
                        // reports a mixed type, so a slide with any non-placeholder shape is
                        // exported.
                        PPT.ShapeRange shapeRange = shapes.Range();

                        // Skip blank and placeholder slides
                        if (shapes.Count > 0 && shapeRange.Count > 0 && shapeRange.Type != MsoShapeType.msoPlaceholder)
                        {
                            // Create new Presentation
                            var presentations = Application.Presentations;
                            var newPresentation = presentations.Add(MsoTriState.msoFalse);
                            var slides = newPresentation.Slides;

                            // Add new Slide
                            var newSlide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);

                            // Get slide size for new Presentation
                            var pageSetup = newPresentation.PageSetup;
                            pageSetup.SlideOrientation = Office.MsoOrientation.msoOrientationHorizontal;
                            pageSetup.SlideWidth = Constants.VideoExportWidth[options.ExportSlideSize];
                            pageSetup.SlideHeight = Constants.VideoExportHeight[options.ExportSlideSize];

                            // Copy slide as enhanced meta file
                            var newShapes = newSlide.Shapes;

                            var filePath = $"{fileName}-{page:00}{".emf"}";
                            var fullPath = System.IO.Path.Combine(exportOptions.ExportFolder, filePath);
                            sourceSlide.Export(fullPath, "emf");
                            PPT.Shape shape = newShapes.AddPicture(fullPath, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, -1, -1);
                            System.Windows.Forms.Application.DoEvents();
                            try
                            {
                                System.IO.File.Delete(fullPath);
                            }
                            catch { }

                            float shapeWidth = shape.Width;
                            float shapeHeight = shape.Height;

                            if (shapeWidth < 0)
                            {
                                shapeWidth = sourcePageSetup.SlideWidth;
                            }

                            if (shapeHeight < 0)
                            {
                                shapeHeight = sourcePageSetup.SlideHeight;
                            }

                            float vScale = pageSetup.SlideHeight / shapeHeight;
                            float hScale = pageSetup.SlideWidth / shapeWidth;

                            float height;
                            float width;

                            if (vScale < hScale)
                            {
                                height = shapeHeight * vScale;
                                width = shapeWidth * vScale;
                            }
                            else
                            {
                                height = shapeHeight * hScale;
                                width = shapeWidth * hScale;
                            }

                            float left = (pageSetup.SlideWidth - width) / 2.0f;
                            float top = (pageSetup.SlideHeight - height) / 2.0f;

                            shape.Height = height;
                            shape.Width = width;
                            shape.Left = left;
                            shape.Top = top;

                            // Named '<name>-NN<ext>' by page position, or after the slide note
                            // when UsePageName is set and a note exists.
                            var pptFile = $"{fileName}-{page:00}{exportOptions.ExportFileExtension}";
                            if (exportOptions.UsePageName)
                            {
                                var pageName = SlideHelper.GetSlideNote(sourceSlide);
                                if (!string.IsNullOrEmpty(pageName))
                                {
                                    pptFile = $"{PlayFile.MakeValidFileName(pageName)}{exportOptions.ExportFileExtension}";
                                }
                            }
                            string pptFullPath = System.IO.Path.Combine(exportOptions.ExportFolder, pptFile);
                            try
                            {
                                newPresentation.SaveAs(pptFullPath, saveFileType);
                            }
                            catch (Exception ex) when (ex is IOException)
                            {
                                MessageHandler.HandleException("Visio", $"An error occurred while trying to export {pptFullPath} to your video folder.  Please ensure the file is not open in another window.", ex, false);
                            }
                            finally
                            {
                                newPresentation.Close();
                            }

                            Marshal.ReleaseComObject(newShapes);
                            Marshal.ReleaseComObject(pageSetup);
                            Marshal.ReleaseComObject(newSlide);
                            Marshal.ReleaseComObject(slides);
                            Marshal.ReleaseComObject(newPresentation);
                            Marshal.ReleaseComObject(presentations);
                        }

                        Marshal.ReleaseComObject(shapeRange);
                        Marshal.ReleaseComObject(shapes);
                        Marshal.ReleaseComObject(sourceSlide);
                    }
                }
                finally
                {
                }
            }

            // Released after both branches, since both read the source slide size from it.
            Marshal.ReleaseComObject(sourcePageSetup);

            StringBuilder sb = new StringBuilder();
            sb.Append("Exported ");
            sb.Append(page);
            sb.Append(" file(s) to the folder ");
            sb.Append(exportOptions.ExportFolder);

            // The reported range runs from 01 to page, which covers both the single-file case (01
            // only) and the per-page numbering.
            if (!exportOptions.UsePageName)
            {
                if (page > 1)
                {
                    sb.Append(".  Filenames ");
                    sb.Append($"{fileName}-{1:00}{exportOptions.ExportFileExtension}");
                    sb.Append(" - ");
                    sb.Append($"{fileName}-{page:00}{exportOptions.ExportFileExtension}");
                }
                else
                {
                    sb.Append(".  Filename ");
                    sb.Append($"{fileName}-{1:00}{exportOptions.ExportFileExtension}");
                }
            }
            sb.Append(".");
            MessageHandler.HandleInformation("PowerPoint", sb.ToString(), false);
        }

        /// <summary>
        /// Title of the active presentation without folder or extension; ActivePPTPlayBook must be
        /// set.
        /// </summary>
        private string GetPresentationName()
        {
            var presentation = ActivePPTPlayBook.Presentation;
            var fileName = System.IO.Path.GetFileNameWithoutExtension(presentation.FullName);

            return fileName;
        }

        /// <summary>
        /// Parses each SVG page into a play card and writes the cards with ExportToStatusPro.Export
        /// into StatusProExportFolder under the presentation's title. It then cleans up the cards
        /// and reports the output file along with any cards that had errors. Does nothing without
        /// an active playbook.
        /// </summary>
        public override void ExportToStatusPro(IEnumerable<SVGPage> svgPages, PlayDiagramSettings playDiagramSettings)
        {
            if(ActivePPTPlayBook != null)
            {
                var playSheetName = GetPresentationName();
                var playCards = svgPages.Select(x => SvgParser.Process(x)).ToList();
                string outputFile = MileNor.Core.StatusPro.ExportToStatusPro.Export(playCards, StatusProExportFolder, playSheetName, playDiagramSettings);
                CleanUpPlayCards(playCards);

                var message = BuildCompleteMessage(outputFile, playCards.Count, playCards.Where(x => x.HasError));
                MessageHandler.HandleInformation("PowerPoint", message, false);
            }
        }
        /// <summary>
        /// Same flow as ExportToStatusPro but using ExportToGoArmyEdge.Export with the given
        /// extension; the output also goes into StatusProExportFolder.
        /// </summary>
        public override void ExportToGoArmyEdge(IEnumerable<SVGPage> svgPages, string extension)
        {
            if (ActivePPTPlayBook != null)
            {
                var playSheetName = GetPresentationName();
                var playCards = svgPages.Select(x => SvgParser.Process(x)).ToList();
                string outputFile = MileNor.Core.GoArmyEdge.ExportToGoArmyEdge.Export(playCards, StatusProExportFolder, playSheetName, extension);
                CleanUpPlayCards(playCards);

                var errors = playCards.Where(x => x.HasError).Select(x => x.Error);
                var message = BuildCompleteMessage(outputFile, playCards.Count, playCards.Where(x => x.HasError));
                MessageHandler.HandleInformation("PowerPoint", message, false);
            }
        }

        /// <summary>
        /// Shows the parsed play cards in a modal viewer, then disposes each card's thumbnail and,
        /// when present, its title image. No active playbook is needed.
        /// </summary>
        public override void ExportTo3DViewer(IEnumerable<SVGPage> svgPages)
        {
            var playCards = svgPages.Select(x => SvgParser.Process(x)).ToList();

            using (Viewer viewer = new Viewer(playCards))
            {
                viewer.ShowDialog();
            }

            foreach (var playCard in playCards)
            {
                playCard.Thumbnail.Dispose();
                if (playCard.TitleAsImage != null)
                {
                    playCard.TitleAsImage.Dispose();
                }
            }
        }
        #endregion

        #region Edit Metods

        /// <summary>
        /// No layers are offered for PowerPoint playbooks.
        /// </summary>
        public override IEnumerable<string> AvalableLayers => null;

        /// <summary>
        /// Opens the selected play for editing in its own application after checking its file; the
        /// library manager may supply a moved path, which is written back to the slot. The slot's
        /// current LOS and hash flips are copied into fillOptions so the later refill keeps them.
        /// Missing files, unknown types and Visio drawings without Visio throw instead of showing a
        /// message. Nothing happens without a selected slot.
        /// </summary>
        public override void EditActivePlay(List<string> stencils, FillOptions fillOptions)
        {
            if (ActiveSlot != null)
            {
                if (libraryFileManager.TryFileExists(ActiveSlot.FileName, out bool changed, out string newFilename))
                {
                    if (changed)
                    {
                        ActiveSlot.FileName = newFilename;
                    }
                }
                else
                {
                    throw new Exception($"The associated play does not exist at the file location {ActiveSlot.FileName}.  Cannot perform Edit function.");
                }

                ISlot slot = ActiveSlot;
                fillOptions.FlipDrawingLos = slot.IsFlippedLos;
                fillOptions.FlipDrawingHash = slot.IsFlippedHash;
                switch (ActiveSlot.FileType)
                {
                    case PlayFileType.Visio:
                        {
                            if (!visioInstalled)
                            {
                                throw new Exception("Cannot edit the selected play, Visio is not installed on this machine.");
                            }
                            VisioEdit(slot, stencils, fillOptions);
                        }
                        break;
                    case PlayFileType.PowerPoint:
                       PowerPointEdit(slot, fillOptions);
                        break;
                    default:
                        throw new Exception("Unknown file type, cannot open file for editing.");
                }
            }
        }

        /// <summary>
        /// Saves the selected play under a new name via SaveFileAs, puts that file into the slot,
        /// calls ChangeDrawingPath, then opens the slot's play for editing. Only the LOS flip is
        /// copied into fillOptions here, not the hash flip. When SaveFileAs returns false, nothing
        /// further happens.
        /// </summary>
        public override void SaveAsActivePlay(List<string> stencils, FillOptions fillOptions)
        {
            if (ActiveSlot != null)
            {
                if (libraryFileManager.TryFileExists(ActiveSlot.FileName, out bool changed, out string newFilename))
                {
                    if (changed)
                    {
                        ActiveSlot.FileName = newFilename;
                    }
                }
                else
                {
                    throw new Exception($"The associated play does not exist at the file location {ActiveSlot.FileName}.  Cannot perform Save As function.");
                }

                ISlot slot = ActiveSlot;
                fillOptions.FlipDrawingLos = slot.IsFlippedLos;

                switch (ActiveSlot.FileType)
                {
                    case PlayFileType.Visio:
                        {
                            if (!visioInstalled)
                            {
                                throw new Exception("Cannot edit the selected play, Visio is not installed on this machine.");
                            }

                            if (SaveFileAs(ActiveSlot.FileName, out string outputFile))
                            {
                                ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(outputFile), ActiveSlot, fillOptions);
                                ChangeDrawingPath();

                                VisioEdit(slot, stencils, fillOptions);
                            }
                        }
                        break;
                    case PlayFileType.PowerPoint:
                        {
                            if (SaveFileAs(ActiveSlot.FileName, out string outputFile))
                            {
                                ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(outputFile), ActiveSlot, fillOptions);
                                ChangeDrawingPath();

                                PowerPointEdit(slot, fillOptions);
                            }
                        }
                        break;
                    default:
                        throw new Exception("Unknown file type, cannot process SaveAs request.");
                }
            }
        }

        /// <summary>
        /// Reads the selected play from its file back into its slot with the slot's flips, then
        /// redraws the playbook's active template slide. Both file types take the same steps; the
        /// Visio case also requires Visio to be installed.
        /// </summary>
        public override void RefreshActivePlay(FillOptions fillOptions)
        {
            if (ActiveSlot != null)
            {
                if (libraryFileManager.TryFileExists(ActiveSlot.FileName, out bool changed, out string newFilename))
                {
                    if (changed)
                    {
                        ActiveSlot.FileName = newFilename;
                    }
                }
                else
                {
                    throw new Exception($"The associated play does not exist at the file location {ActiveSlot.FileName}.  Cannot perform Refresh function.");
                }

                ISlot slot = ActiveSlot;
                fillOptions.FlipDrawingLos = slot.IsFlippedLos;
                fillOptions.FlipDrawingHash = slot.IsFlippedHash;
                switch (ActiveSlot.FileType)
                {
                    case PlayFileType.Visio:
                        {
                            if (!visioInstalled)
                            {
                                throw new Exception("Cannot refresh the selected play, Visio is not installed on this machine.");
                            }
                            ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(slot.FileName), slot, fillOptions);
                            ActivePlayBook.ViewChanged(ActivePPTPlayBook.ActiveTemplate.Slide);
                        }
                        break;
                    case PlayFileType.PowerPoint:
                        {
                            ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(slot.FileName), slot, fillOptions);
                            ActivePlayBook.ViewChanged(ActivePPTPlayBook.ActiveTemplate.Slide);
                        }
                        break;
                    default:
                        throw new Exception("Unknown file type, can't refresh the file.");
                }
            }
        }

        /// <summary>
        /// Opens a play file for the user to work on. A Visio file starts a separate Visio
        /// application from its class id instead of using the shared instance; the references are
        /// released, but the application and document stay open. A PowerPoint file opens writable,
        /// titled and with a window in the current PowerPoint, which is then activated.
        /// </summary>
        public override void OpenPlay(string fileName, List<string> stencils)
        {
            switch(PlayFile.GetTypeForFile(fileName))
            {
                case PlayFileType.Visio:
                {
                    if (!visioInstalled)
                    {
                        throw new Exception("Cannot edit the selected play, Visio is not installed on this machine.");
                    }
                    Microsoft.Office.Interop.Visio.Application visioApp = (Microsoft.Office.Interop.Visio.Application)Activator.CreateInstance(
                        Marshal.GetTypeFromCLSID(new Guid("00021A20-0000-0000-C000-000000000046")));

                    var openFile = visioApp.Documents.Open(fileName);
                    visioApp.Window.Activate();

                    Marshal.ReleaseComObject(openFile);
                    Marshal.ReleaseComObject(visioApp);
                }
                break;
                case PlayFileType.PowerPoint:
                {
                    var presentations = Application.Presentations;
                    var presentation = presentations.Open(fileName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
                    Application.Activate();

                    Marshal.ReleaseComObject(presentation);
                    Marshal.ReleaseComObject(presentations);
                }
                break;
                default:
                    throw new Exception("Unknown file type, cannot open file for editing.");
            }
        }

        /// <summary>
        /// Re-imports the selected slot's LANTATRA play after checking its file. It uses the play
        /// info, play data and roster dictionaries read from the play's first page or slide.
        /// </summary>
        public override void ReimportActiveLANTATRAPlayDiagram(IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions)
        {
            if (ActiveSlot != null)
            {
                if (libraryFileManager.TryFileExists(ActiveSlot.FileName, out bool changed, out string newFilename))
                {
                    if (changed)
                    {
                        ActiveSlot.FileName = newFilename;
                    }
                }
                else
                {
                    throw new Exception($"The associated play does not exist at the file location {ActiveSlot.FileName}.  Cannot perform Refresh LANTATRA Play Diagram function.");
                }

                // A slot whose file is neither Visio nor PowerPoint yields false and is skipped.
                if (TryGetPlayInfoData(ActiveSlot, out IPlayInfo info, out Dictionary<string, string> data, out Dictionary<string, string> off, out Dictionary<string, string> def))
                {
                    ReimportActiveLANTATRAPlayDiagram(info, data, off, def, ActiveSlot, importController, importOptions, fillOptions);
                }
            }
        }

        /// <summary>
        /// Re-imports every slot that has a LANTATRA play id across all slides, then renumbers the plays
        /// once.
        /// </summary>
        public override void ReimportLANTATRAPlayDiagrams(IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions)
        {
            // Each slot's re-import refreshes the view for that slot; numbering is updated once,
            // after every slide is done.
            PPT.Presentation presentation = Application.ActivePresentation;
            if (presentation != null)
            {
                PPT.Slides slides = presentation.Slides;
                if (slides != null)
                {
                    for (int i = 1; i <= slides.Count; i++)
                    {
                        PPT.Slide slide = slides[i];
                        Template template = new Template(slide);
                        foreach (var slot in template.GetSlots())
                        {
                            if (TryGetPlayInfoData(slot, out IPlayInfo info, out Dictionary<string, string> data, out Dictionary<string, string> off, out Dictionary<string, string> def))
                            {
                                ReimportActiveLANTATRAPlayDiagram(info, data, off, def, slot, importController, importOptions, fillOptions);
                            }
                        }
                        Marshal.ReleaseComObject(slide);
                    }
                    Marshal.ReleaseComObject(slides);

                    ActivePlayBook.UpdateNumbering();
                }
            }
            Marshal.ReleaseComObject(presentation);
        }

        /// <summary>
        /// Reads play info, play data and the dictionaries from GetLANTATRARosterOff and
        /// GetLANTATRARosterDef from the first page of a Visio drawing or the first slide of a
        /// PowerPoint play, then closes the file. Returns false with all outputs null for a null
        /// slot or any other file type. Throws for Visio drawings when Visio isn't available.
        /// </summary>
        private bool TryGetPlayInfoData(ISlot slot, out IPlayInfo info, out Dictionary<string, string> data, out Dictionary<string, string> off, out Dictionary<string, string> def)
        {
            bool found = false;

            info = null;
            data = null;
            off = null;
            def = null;

            if (slot != null)
            {
                switch (slot.FileType)
                {
                    case PlayFileType.Visio:
                        {
                            if (!visioInstalled)
                            {
                                throw new Exception("Cannot Play Data for the selected play, Visio is not installed on this machine.");
                            }

                            // Opened with the read-only flags; FillOptions.ShowRefresh decides
                            // whether a first-time Visio start is visible.
                            VIO.Document masterDrawing = Open(slot.FileName, flagsRO, FillOptions.ShowRefresh);
                            VIO.Page page = masterDrawing.Pages[1];
                            info = PlayHelper.GetPlayInfo(page);
                            data = PlayHelper.GetPlayData(page);
                            off = PlayHelper.GetLANTATRARosterOff(page);
                            def = PlayHelper.GetLANTATRARosterDef(page);
                            found = true;
                            Marshal.ReleaseComObject(page);
                            masterDrawing.Close();
                            Marshal.ReleaseComObject(masterDrawing);
                        }
                        break;
                    case PlayFileType.PowerPoint:
                        {
                            PPT.Presentations presentations = Application.Presentations;
                            // Opened read-only, untitled and without a window, only to read
                            // values; it is closed without saving.
                            PPT.Presentation template = presentations.Open(slot.FileName, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                            PPT.Slide slide = template.Slides[1];
                            info = PlayHelper.GetPlayInfo(slide);
                            data = PlayHelper.GetPlayData(slide);
                            off = PlayHelper.GetLANTATRARosterOff(slide);
                            def = PlayHelper.GetLANTATRARosterDef(slide);
                            found = true;
                            Marshal.ReleaseComObject(slide);
                            template.Close();
                            Marshal.ReleaseComObject(template);
                            Marshal.ReleaseComObject(presentations);
                        }
                        break;
                }
            }

            return found;
        }

        /// <summary>
        /// Rewrites a play file's stored data. It opens the file writable, reads the current data
        /// when none is given, asks TryGetPlayData for an updated set using the LANTATRA id column,
        /// and writes that set back. The file is saved and closed even when nothing changed.
        /// Returns true only when new data was written; other file types return false.
        /// </summary>
        private bool UpdatePlayData(string filename, Dictionary<string, string> data = null, string lantatraPlayIdColumn = null)
        {
            bool result = false;

            switch (PlayFile.GetTypeForFile(filename))
            {
                case PlayFileType.Visio:
                    {
                        if (!visioInstalled)
                        {
                            throw new Exception("Cannot Play Data for the selected play, Visio is not installed on this machine.");
                        }

                        VIO.Document masterDrawing = Open(filename, flags, FillOptions.ShowRefresh);
                        VIO.Page page = masterDrawing.Pages[1];

                        if(data == null)
                        {
                            data = PlayHelper.GetPlayData(page);
                        }

                        if (TryGetPlayData(data, filename, lantatraPlayIdColumn, out Dictionary<string, string> updateData))
                        {
                            PlayHelper.SetPlayData(page, updateData);
                            result = true;
                        }
                        Marshal.ReleaseComObject(page);
                        // Saved whether or not the data changed, then closed.
                        masterDrawing.Save();
                        masterDrawing.Close();
                        Marshal.ReleaseComObject(masterDrawing);
                    }
                    break;
                case PlayFileType.PowerPoint:
                    {
                        PPT.Presentations presentations = Application.Presentations;
                        // Opened untitled, so it is written back with SaveAs to the original path
                        // instead of with Save.
                        PPT.Presentation template = presentations.Open(filename, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                        PPT.Slide slide = template.Slides[1];
                        if (data == null)
                        {
                            data = PlayHelper.GetPlayData(slide);
                        }
                        if (TryGetPlayData(data, filename, lantatraPlayIdColumn, out Dictionary<string, string> updateData))
                        {
                            PlayHelper.SetPlayData(slide, updateData);
                            result = true;
                        }
                        Marshal.ReleaseComObject(slide);
                        // EmbedTrueTypeFonts is passed as msoTriStateMixed, and the default save
                        // format keeps the file a presentation.
                        template.SaveAs(filename, PPT.PpSaveAsFileType.ppSaveAsDefault, Office.MsoTriState.msoTriStateMixed);
                        template.Close();
                        Marshal.ReleaseComObject(template);
                        Marshal.ReleaseComObject(presentations);
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Downloads the play again by its LANTATRA id into the folder of the current file and puts the
        /// download in the slot. It needs the import settings to be set up. Plays with no LANTATRA id
        /// are skipped silently.
        /// </summary>
        private void ReimportActiveLANTATRAPlayDiagram(IPlayInfo info, Dictionary<string, string> data, Dictionary<string, string> off, Dictionary<string, string> def, ISlot slot, IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions)
        {
            // When the import settings aren't set up, a warning is shown and the slot is left
            // unchanged.
            if (info != null && info.LANTATRAPlayId != null)
            {
                if (importOptions.IsSetup)
                {
                    // Changes the caller's ImportOptions: ToFolder becomes the folder of the
                    // slot's current file and stays that way after the call.
                    importOptions.ToFolder = System.IO.Path.GetDirectoryName(slot.FileName);

                    // The LANTATRA id is passed as a string, and the existing play data goes along
                    // as the field values.
                    var playToDownload = new PlayToDownload { LantatraPlayId = info.LANTATRAPlayId.ToString(), PlayFieldValues = data };
                    var filename = importController.DownloadPlay(playToDownload, importOptions);

                    // The slot is filled from the downloaded file, then the playbook's active
                    // template slide is redrawn.
                    ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(filename), slot, fillOptions);
                    ActivePlayBook.ViewChanged(ActivePPTPlayBook.ActiveTemplate.Slide);
                }
                else
                {
                    MessageHandler.HandleWarning("PowerPoint", "Please setup your LANTATRA Import Settings before trying to Re-import a LANTATRA Play Diagram.");
                }
            }
        }

        /// <summary>
        /// Refreshes the stored play data of the selected play's file. When the data changed, it
        /// refills the slot from the file and redraws the active template slide. The file path is
        /// checked first, as in the other edit commands.
        /// </summary>
        public override void RefreshActivePlayData(FillOptions fillOptions)
        {
            if (ActiveSlot != null)
            {
                ISlot slot = ActiveSlot;

                if (libraryFileManager.TryFileExists(slot.FileName, out bool changed, out string newFilename))
                {
                    if (changed)
                    {
                        slot.FileName = newFilename;
                    }
                }
                else
                {
                    throw new Exception($"The associated play does not exist at the file location {ActiveSlot.FileName}.  Cannot perform Refresh Play Data function.");
                }

                if (slot != null && UpdatePlayData(slot.FileName, lantatraPlayIdColumn: fillOptions.LantatraPlayId))
                {
                    ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(slot.FileName), slot, fillOptions);
                    ActivePlayBook.ViewChanged(ActivePPTPlayBook.ActiveTemplate.Slide);
                }
            }
        }

        /// <summary>
        /// Updates one file's play data with the given dictionary; the boolean result is not used.
        /// </summary>
        public override void RefreshPlayData(string fileName, Dictionary<string, string> data, string lantatraPlayIdColumn)
        {
            UpdatePlayData(fileName, data, lantatraPlayIdColumn);
        }

        /// <summary>
        /// Refreshes the play data of every slot on every slide, refilling and redrawing each slot
        /// whose data changed, then renumbers once at the end.
        /// </summary>
        public override void RefreshPlayData(FillOptions fillOptions)
        {
            PPT.Presentation presentation = Application.ActivePresentation;

            if (presentation != null)
            {
                PPT.Slides slides = presentation.Slides;
                if (slides != null)
                {
                    for (int i = 1; i <= slides.Count; i++)
                    {
                        PPT.Slide slide = slides[i];
                        Template template = new Template(slide);

                        foreach (var slot in template.GetSlots())
                        {
                            // Files of types UpdatePlayData doesn't handle return false, so their
                            // slots are skipped.
                            if (UpdatePlayData(slot.FileName, lantatraPlayIdColumn: fillOptions.LantatraPlayId))
                            {
                                ActivePlayBook.UpdateSlotWithPlay((FileHelper)new FileInfo(slot.FileName), slot, fillOptions);
                                ActivePlayBook.ViewChanged(ActivePPTPlayBook.ActiveTemplate.Slide);
                            }
                        }
                        Marshal.ReleaseComObject(slide);
                    }
                    Marshal.ReleaseComObject(slides);
                    ActivePlayBook.UpdateNumbering();
                }
            }
            Marshal.ReleaseComObject(presentation);
        }

        /// <summary>
        /// Writes the given play data to the first page or slide of the file and saves it, without
        /// comparing it with what is already stored. Other file types are left untouched.
        /// </summary>
        public override void ApplyPlayData(System.IO.FileInfo fileInfo, Dictionary<string, string> playData)
        {
            switch (PlayFile.GetTypeForFile(fileInfo.FullName))
            {
                case PlayFileType.Visio:
                    {
                        if (!visioInstalled)
                        {
                            throw new Exception("Cannot Set Play Data for the selected play, Visio is not installed on this machine.");
                        }

                        VIO.Document masterDrawing = Open(fileInfo.FullName, flags, FillOptions.ShowRefresh);
                        VIO.Page page = masterDrawing.Pages[1];
                        PlayHelper.SetPlayData(page, playData);
                        Marshal.ReleaseComObject(page);
                        masterDrawing.Save();
                        masterDrawing.Close();
                        Marshal.ReleaseComObject(masterDrawing);
                    }
                    break;
                case PlayFileType.PowerPoint:
                    {
                        PPT.Presentations presentations = Application.Presentations;
                        PPT.Presentation template = presentations.Open(fileInfo.FullName, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                        PPT.Slide slide = template.Slides[1];
                        PlayHelper.SetPlayData(slide, playData);
                        Marshal.ReleaseComObject(slide);
                        template.SaveAs(fileInfo.FullName, PPT.PpSaveAsFileType.ppSaveAsDefault, Office.MsoTriState.msoTriStateMixed);
                        template.Close();
                        Marshal.ReleaseComObject(template);
                        Marshal.ReleaseComObject(presentations);
                    }
                    break;
            }
        }

        /// <summary>
        /// Delegates to the playbook, then forces a view refresh so the current slide is redrawn.
        /// </summary>
        public override void RefreshPlays(FillOptions fillOptions)
        {
            ActivePlayBook.RefreshPlays(fillOptions);
            ViewChanged(true);
        }

        /// <summary>
        /// Same as RefreshPlays but limited to the active page.
        /// </summary>
        public override void RefreshActivePagePlays(FillOptions fillOptions)
        {
            ActivePlayBook.RefreshActivePagePlays(fillOptions);
            ViewChanged(true);
        }

        /// <summary>
        /// The playbook flips every play's LOS; the forced refresh then redraws the current slide.
        /// </summary>
        public override void FlipPlaysLos(FillOptions fillOptions)
        {
            ActivePlayBook.FlipPlaysLos(fillOptions);
            ViewChanged(true);
        }

        /// <summary>
        /// For high resolution with Visio available, page 1 of the drawing is exported through
        /// Visio to a temp PNG and loaded. Otherwise the thumbnail stored inside the file package
        /// is read without Visio. Returns null when the package has no thumbnail part.
        /// </summary>
        protected override Image GetVisioThumbnail(string filePath, bool highRes)
        {
            Image result = null;
            // A bitwise & on two bools gives the same result as &&, only without short-circuiting.
            if (visioInstalled & highRes)
            {
                VIO.Document masterDrawing = Open(filePath, PowerPointPlayBookController.flags, FillOptions.ShowRefresh);
                VIO.Page page = masterDrawing.Pages[1];
                var fileName = $"{Guid.NewGuid()}.png";
                var fullPath = Path.Combine(Path.GetTempPath(), fileName);
                page.Export(fullPath);

                result = Image.FromFile(fullPath);
                try
                {
                    File.Delete(fullPath);
                }
                catch { }

                Marshal.ReleaseComObject(page);
                // The drawing is marked saved before closing, so the export leaves nothing to
                // save.
                masterDrawing.Saved = true;
                masterDrawing.Close();
                Marshal.ReleaseComObject(masterDrawing);
            }
            else
            {
                // The drawing file is opened as an OPC package, which works without Visio.
                using (Package package = Package.Open(filePath))
                {
                    Uri uri = new Uri("/docProps/thumbnail.emf", UriKind.Relative);
                    if (package.PartExists(uri))
                    {
                        PackagePart part = package.GetPart(uri);
                        if (part != null)
                        {
                            using (Image originalImage = Image.FromStream(part.GetStream()))
                            {
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    // The EMF thumbnail is re-encoded as PNG in memory, and a new
                                    // Image is created from those bytes.
                                    originalImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                                    result = Image.FromStream(ms);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The playbook flips every play's hash; the forced refresh then redraws the current slide.
        /// </summary>
        public override void FlipPlaysHash(FillOptions fillOptions)
        {
            ActivePlayBook.FlipPlaysHash(fillOptions);
            ViewChanged(true);
        }

        /// <summary>
        /// Forces a view refresh first, then runs the transform with destination as the output
        /// name.
        /// </summary>
        public override void ConvertTemplate(string destination, string template, FillOptions fillOptions, ExportOptions exportOptions)
        {
            ViewChanged(true);
            TransformExport(destination, template, fillOptions, exportOptions);
        }

        /// <summary>
        /// PowerPoint playbooks don't support this conversion; the call throws.
        /// </summary>
        public override void ConvertToPowerPoint(string filename, string template, bool useNewVisioFill, FillOptions options)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Opens the play presentation with a window in the current PowerPoint and starts a worker
        /// that waits until the file is released, after which the slot is refilled. If opening
        /// throws an IOException, the worker isn't started, its handlers are removed and a message
        /// is shown. Other exceptions propagate after the references are released.
        /// </summary>
        private void PowerPointEdit(ISlot slot, FillOptions fillOptions)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += BackgroundWorker_DoWork;
            worker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;

            FileEditArgument argument = new FileEditArgument
            {
                BackgroundWorker = worker,
                View = ActivePPTPlayBook.ActiveTemplate.Slide,
                Slot = slot,
                FillOptions = fillOptions
            };

            Presentations presentations = Application.Presentations;
            // PowerPoint's main window handle travels with the argument to the worker.
            argument.Hwnd = new IntPtr(Application.HWND);
            Presentation presentation = null;
            try
            {
                // Writable, titled and with a window, so the user edits and saves the real file.
                presentation = presentations.Open(slot.FileName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
                Application.Activate();

                worker.RunWorkerAsync(argument);
            }
            catch(IOException ex)
            {
                worker.DoWork -= BackgroundWorker_DoWork;
                worker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
                MessageHandler.HandleException("PowerPoint", $"An error occurred while trying to edit {slot.FileName}.  Please ensure the file is not open in another window.", ex, false);
            }
            finally
            {
                if (presentation != null)
                    Marshal.ReleaseComObject(presentation);

                if (presentations != null)
                    Marshal.ReleaseComObject(presentations);
            }
        }

        /// <summary>
        /// Same as PowerPointEdit but for Visio. A separate Visio application is created from its
        /// class id, the drawing is opened there and that window activated, and its window handle
        /// goes into the argument. The local references are released, but Visio keeps running with
        /// the drawing open.
        /// </summary>
        private void VisioEdit(ISlot slot, List<string> stencil, FillOptions fillOptions)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += BackgroundWorker_DoWork;
            worker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;

            FileEditArgument argument = new FileEditArgument
            {
                BackgroundWorker = worker,
                View = ActivePPTPlayBook.ActiveTemplate.Slide,
                Slot = slot,
                FillOptions = fillOptions
            };

            Microsoft.Office.Interop.Visio.Application visioApp = (Microsoft.Office.Interop.Visio.Application)Activator.CreateInstance(
                Marshal.GetTypeFromCLSID(new Guid("00021A20-0000-0000-C000-000000000046")));

            Microsoft.Office.Interop.Visio.Document openVisio = null;
            try
            {
                openVisio = visioApp.Documents.Open(slot.FileName);

                argument.Hwnd = new IntPtr(visioApp.WindowHandle32);

                visioApp.Window.Activate();

                worker.RunWorkerAsync(argument);
            }
            catch (IOException ex)
            {
                worker.DoWork -= BackgroundWorker_DoWork;
                worker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
                MessageHandler.HandleException("Visio", $"An error occurred while trying to edit {slot.FileName}.  Please ensure the file is not open in another window.", ex, false);
            }
            finally
            {
                if (openVisio != null)
                    Marshal.ReleaseComObject(openVisio);

                if (visioApp != null)
                    Marshal.ReleaseComObject(visioApp);
            }
        }

        /// <summary>
        /// The edit runs in its own window: the worker waits until the play is closed there (its file is no
        /// longer held open by the editing application).
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var argument = (FileEditArgument)e.Argument;
            // Polls every 500 ms on the worker thread. The loop ends once the file can be opened
            // exclusively or no longer exists.
            while (IsFileOpen(argument.Slot.FileName))
            {
                Thread.Sleep(500);
            }
            // The argument is passed through as the result for RunWorkerCompleted.
            e.Result = argument;
        }

        /// <summary>
        /// Once the edited play is closed, its slot is filled again from the play and the slide shown again.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The handlers are detached first, on the error path too, so the worker holds no
            // further reference to this controller.
            var worker = (BackgroundWorker)sender;
            worker.DoWork -= BackgroundWorker_DoWork;
            worker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
            if (e.Error != null)
            {
                // An error from the wait loop is reported, and the slot is not refilled.
                MessageHandler.HandleException("PowerPoint", e.Error.Message, e.Error);
                return;
            }
            var argument = (FileEditArgument)e.Result;
            // The slot is refilled from the edited file using the fill options captured when the
            // edit started. Then the slide that was active at that time is redrawn with force.
            ActivePlayBook?.UpdateSlotWithPlay((FileHelper)new FileInfo(argument.Slot.FileName), argument.Slot, argument.FillOptions);
            ActivePlayBook?.ViewChanged(argument.View, true);
        }

        /// <summary>
        /// True only when an exclusive read-write open fails with an IOException and the file still
        /// exists. Example: a file held by PowerPoint gives a sharing IOException and true; a
        /// deleted file gives FileNotFoundException, which is an IOException, and false. Other
        /// exceptions, such as UnauthorizedAccessException, propagate.
        /// </summary>
        private static bool IsFileOpen(string path)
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

        /// <summary>
        /// Reads the slide in the active window when it is in Normal view, and uses null in any
        /// other view or on any COM error. The slide goes to the playbook when forced, when the
        /// playbook has no active template yet, or when the slide differs from the template's
        /// slide. Example: moving from slide 2 to slide 3 in Normal view passes slide 3; staying on
        /// slide 3 passes nothing unless forced.
        /// </summary>
        private void ViewChanged(bool force = false)
        {
            PPT.Slide slide = null;
            PPT.DocumentWindow window = null;
            PPT.View view = null;
            try
            {
                window = Application.ActiveWindow;
                view = window.View;
                if (view.Type == PpViewType.ppViewNormal)
                {
                    slide = view.Slide;
                }
            }
            catch
            {
                slide = null;
            }
            finally
            {
                if(view != null) Marshal.ReleaseComObject(view);
                if (window != null) Marshal.ReleaseComObject(window);
            }

            if(ActivePPTPlayBook != null)
            {
                if (force || ActivePPTPlayBook.ActiveTemplate == null || (slide != null && slide != ActivePPTPlayBook.ActiveTemplate.Slide))
                {
                    ActivePlayBook.ViewChanged(slide, force);
                }
            }
        }

        /// <summary>
        /// Starts the shared Visio instance and its blank document. With show, a visible
        /// application and Documents.Add("") are used. Otherwise an invisible application with
        /// AddEx and the read-only flags is tried first, and if that fails, a visible application
        /// that is then hidden. Any failure that leaves no instance clears visioInstalled and
        /// reports the error.
        /// </summary>
        private static void InitializeVisio(bool show)
        {
            if (show)
            {
                try
                {
                    // Cleared so that OpenVisio and CreateAppControllerWithVisio pick the visible
                    // instance.
                    visioInvApp = null;
                    visioApp = (Microsoft.Office.Interop.Visio.Application)Activator.CreateInstance(
                        Marshal.GetTypeFromCLSID(new Guid("00021A20-0000-0000-C000-000000000046")));

                    Microsoft.Office.Interop.Visio.Documents documents = visioApp.Documents;
                    // The blank document is kept in visioDoc for as long as the instance runs.
                    visioDoc = documents.Add("");
                    Marshal.ReleaseComObject(documents);
                    visioIsInitialized = true;
                }
                catch (Exception ex)
                {
                    // Visio is not installed, there is no way to support Visio references.
                    visioInstalled = false;
                    visioIsInitialized = false;
                    MessageHandler.HandleException("PowerPoint", $"An error occurred while trying to initialize Visio, repairing your Visio installation may correct this error.  Message: {ex.Message}", ex, false);
                }
            }
            else
            {
                try
                {
                    visioInvApp = (VIO.InvisibleApp)Activator.CreateInstance(
                        Marshal.GetTypeFromCLSID(new Guid("000D0A26-0000-0000-C000-000000000046")));

                    Microsoft.Office.Interop.Visio.Documents documents = visioInvApp.Documents;
                    // AddEx arguments: an empty file name, the default measurement system, the
                    // read-only flags and language 0.
                    visioDoc = documents.AddEx("", VIO.VisMeasurementSystem.visMSDefault, flagsRO, 0);
                    Marshal.ReleaseComObject(documents);
                    visioIsInitialized = true;
                }
                catch (Exception ex)
                {
                    try
                    {
                        MessageHandler.HandleException("PowerPoint", $"An error occurred while trying to initialize Invisible Visio App, trying to open visible Visio and hide.  Message: {ex.Message}", ex, true);
                        visioInvApp = null;
                        visioApp = (Microsoft.Office.Interop.Visio.Application)Activator.CreateInstance(
                            Marshal.GetTypeFromCLSID(new Guid("00021A20-0000-0000-C000-000000000046")));
                        // Hidden straight away so this fallback behaves like the invisible
                        // instance.
                        visioApp.Visible = false;

                        Microsoft.Office.Interop.Visio.Documents documents = visioApp.Documents;
                        visioDoc = documents.AddEx("", VIO.VisMeasurementSystem.visMSDefault, flagsRO, 0);
                        Marshal.ReleaseComObject(documents);
                        visioIsInitialized = true;
                    }
                    catch (Exception exe)
                    {
                        // Visio is not installed, there is no way to support Visio references.
                        visioInstalled = false;
                        visioIsInitialized = false;
                        MessageHandler.HandleException("PowerPoint", $"An error occurred while trying to initialize Visio, repairing your Visio installation may correct this error.  Message: {exe.Message}", exe, false);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a drawing in the shared Visio instance, starting the instance first when needed.
        /// Fetching Documents and opening the file are each tried up to three times, 500 ms apart,
        /// but only for one specific HResult. The third failure is rethrown, and other exceptions
        /// propagate at once. Example: two busy failures followed by success wait about one second.
        /// Returns null when no Visio instance could be started.
        /// </summary>
        private static VIO.Document OpenVisio(string filename, short flags, bool show)
        {
            if (!visioIsInitialized)
            {
                InitializeVisio(show);
            }

            VIO.Document result = null;
            VIO.Documents documents = null;
            int count = 0;
            const int maxRetry = 3;
            bool complete = false;
            // count runs 0, 1, 2; a failure while count is 2 rethrows instead of waiting again.
            while (count < maxRetry && !complete)
            {
                try
                {
                    // The invisible instance is preferred whenever both exist.
                    if (visioInvApp != null)
                    {
                        documents = visioInvApp.Documents;
                    }
                    else if (visioApp != null)
                    {
                        documents = visioApp.Documents;
                    }
                    complete = true;
                }
                catch (COMException ex) when(ex.HResult == -2147418111)
                {
                    // RPCServer Busy Error.  Retry
                    if (count == maxRetry - 1) throw;

                    // Messages are pumped before the sleep so the UI keeps responding while Visio
                    // is busy.
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(500);
                    count++;
                }
            }

            if (documents != null)
            {
                count = 0;
                complete = false;

                while (count < maxRetry && !complete)
                {
                    try
                    {
                        // A shown open ignores flags; the hidden route passes them to OpenEx.
                        if (show)
                        {
                            result = documents.Open(filename);
                        }
                        else
                        {
                            result = documents.OpenEx(filename, flags);
                        }
                        complete = true;
                    }
                    catch (COMException ex) when (ex.HResult == -2147418111)
                    {
                        // RPCServer Busy Error.  Retry
                        if (count == maxRetry - 1) throw;

                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(500);
                        count++;
                    }
                }
                
                // Only the collection is released here; the document belongs to the caller, who
                // closes and releases it.
                Marshal.ReleaseComObject(documents);
            }

            return result;
        }

        /// <summary>
        /// Closes the blank document and quits whichever Visio instance exists, marking the
        /// document saved first so it closes without saving. Errors from setting Saved and from
        /// Quit are swallowed, and the references are released and set to null in either case.
        /// </summary>
        private void CloseVisio()
        {
            if (visioInvApp != null)
            {
                try
                {
                    visioDoc.Saved = true;
                }
                catch { }
                finally
                {
                    visioDoc.Close();
                    Marshal.ReleaseComObject(visioDoc);
                    visioDoc = null;
                }

                try
                {
                    visioInvApp.Quit();
                }
                catch { }
                finally
                {
                    Marshal.ReleaseComObject(visioInvApp);
                    visioInvApp = null;
                }
            }
            if (visioApp != null)
            {
                try
                {
                    visioDoc.Saved = true;
                }
                catch { }
                finally
                {
                    visioDoc.Close();
                    Marshal.ReleaseComObject(visioDoc);
                    visioDoc = null;
                }

                try
                {
                    visioApp.Quit();
                }
                catch { }
                finally
                {
                    Marshal.ReleaseComObject(visioApp);
                    visioApp = null;
                }
            }
        }
        #endregion
    }
}
