/*
 * Connects a host document application to the play-data features through the IPlayDataController
 * interface. Each explicit interface member either forwards to a protected abstract hook or runs
 * logic shared by all hosts, so a subclass supplies only the host-specific parts. Host file events
 * reach the FileOpened, FileClosed and BeforeSave hooks, and the subclass calls the Raise helpers,
 * which fire the subscribed interface events. Play data is stored as JSON through SetPlayData and
 * read back through GetPlayDataAsJson, and TryOpenPlayDataFile fills it from a spreadsheet or
 * delimited file. HandDraw and Export combine that data with drawings, write the generated files
 * to a temporary or library folder, and build a playbook through the template export service.
 */
using DevExpress.XtraGrid.Views.Grid;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.PlayEditor.Forms;
using MileNor.PlayEditor.Interfaces;
using IPlayEditorItem = MileNor.PlayEditor.Interfaces.IPlayEditorItem;
using IPlayEditorController = MileNor.PlayEditor.Interfaces.IPlayEditorController;
using MileNor.PlayEditor.Models;
using MileNor.Playbook.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core;

namespace MileNor.PlayEditor.Controllers
{
    /// <summary>
    /// Every interface member is implemented explicitly, so callers reach this behaviour only
    /// through an IPlayDataController reference, and subclasses reach it only through the protected
    /// members.
    /// </summary>
    public abstract class PlayDataController : IPlayDataController
    {
        /// <summary>
        /// EnsureFileSaved passes this result through unchanged, so returning false is how a host
        /// tells the caller to stop.
        /// </summary>
        protected abstract bool EnsureFileSavedInternal();
        protected abstract void OpenPracticeFileInternal(string practiceFile);
        protected abstract void SetPlayData(string json);
        protected abstract string GetPlayDataAsJson();
        /// <summary>
        /// Returns one JSON string per play-data row; HandDraw hands this list to the hand-draw
        /// form as its starting rows.
        /// </summary>
        protected abstract List<string> GetPlayDataAsJsonList();
        protected abstract void FileOpened(object hostObj);
        protected abstract void FileClosed(object hostObj);
        protected abstract void BeforeSave(object hostObj);
        protected abstract string ActiveFileName { get; }
        protected abstract bool LastDocument { get; }
        protected abstract PlayDataThumbnails Thumbnails { get; }
        /// <summary>
        /// The slide index convention is left to the subclass: the PowerPoint version takes 1-based
        /// indexes here but returns a 0-based index from GetIndexForSelected.
        /// </summary>
        protected abstract bool TryGetSlideNameForIndex(int idx, out string slideName);
        protected abstract int GetIndexForSelected();
        protected abstract bool TrySelectSlide(int index);
        protected abstract int ImageIndex { get; }
        protected abstract string FileFilter { get; }

        /// <summary>
        /// Backing delegates for the explicit interface events below. The add and remove accessors
        /// combine into these fields. The Raise methods invoke them with a null check, so raising
        /// an event with no subscribers does nothing.
        /// </summary>
        private EventHandler<ScoutFileOpenedEventArgs> _scoutFileOpened;
        private EventHandler<ScoutFileClosedEventArgs> _scoutFileClosed;
        private EventHandler<ScoutFileBeforeSaveEventArgs> _scoutFileBeforeSave;
        private EventHandler _selectedSlideChanged;
        private EventHandler _selectionChanged;

        event EventHandler<ScoutFileOpenedEventArgs> IPlayDataController.ScoutFileOpened
        {
            add => _scoutFileOpened += value;
            remove => _scoutFileOpened -= value;
        }
        event EventHandler<ScoutFileClosedEventArgs> IPlayDataController.ScoutFileClosed
        {
            add => _scoutFileClosed += value;
            remove => _scoutFileClosed -= value;
        }
        event EventHandler<ScoutFileBeforeSaveEventArgs> IPlayDataController.ScoutFileBeforeSave
        {
            add => _scoutFileBeforeSave += value;
            remove => _scoutFileBeforeSave -= value;
        }
        event EventHandler IPlayDataController.SelectedSlideChanged
        {
            add => _selectedSlideChanged += value;
            remove => _selectedSlideChanged -= value;
        }
        event EventHandler IPlayDataController.SelectionChanged
        {
            add => _selectionChanged += value;
            remove => _selectionChanged -= value;
        }

        string IPlayDataController.Filename => ActiveFileName; // IPlayDataController

        bool IPlayDataController.LastDocument => LastDocument; // IPlayDataController

        /// <summary>
        /// Subclasses call this from their FileOpened hook. The pane is shown before any subscriber
        /// runs, and only when the active document already holds non-empty play data and a UI
        /// controller is registered. The event fires in every case.
        /// </summary>
        protected void RaiseActiveFileOpened(object sender, ScoutFileOpenedEventArgs e)
        {
            // A file opened with play data opens the Play Data pane (under the Accel extension), whose page loads it.
            if (!string.IsNullOrEmpty(GetPlayDataAsJson()) && ServiceRegistry.TryGet<IPlayEditorUIController>(out var ui))
                ui.ShowPlayDataPane();
            _scoutFileOpened?.Invoke(sender, e);
        }
        protected void RaiseActiveFileClosed(object sender, ScoutFileClosedEventArgs e)
        {
            _scoutFileClosed?.Invoke(sender, e);
        }
        protected void RaiseActiveFileBeforeSave(object sender, ScoutFileBeforeSaveEventArgs e)
        {
            _scoutFileBeforeSave?.Invoke(sender, e);
        }
        PlayDataThumbnails IPlayDataController.Thumbnails => Thumbnails; // IPlayDataController
        int IPlayDataController.ImageIndex => ImageIndex; // IPlayDataController
        string IPlayDataController.FileFilter => FileFilter; // IPlayDataController


        bool IPlayDataController.EnsureFileSaved() // IPlayDataController
        {
            return EnsureFileSavedInternal();
        }

        /// <summary>
        /// Lists only the immediate subfolders. A null or nonexistent folder returns an empty list
        /// rather than reaching Directory.EnumerateDirectories, which would throw.
        /// </summary>
        List<DirectoryInfo> IPlayDataController.GetFolders(string folder) // IPlayDataController
        {
            return folder != null && Directory.Exists(folder)
                ? Directory.EnumerateDirectories(folder).Select(d => new DirectoryInfo(d)).ToList()
                : new List<DirectoryInfo>();
        }

        void IPlayDataController.OpenPracticeFile(string practiceFile) // IPlayDataController
        {
            OpenPracticeFileInternal(practiceFile);
        }

        /// <summary>
        /// Unlike the file events, these two are raised by outside callers through the interface,
        /// and the sender is always this controller with empty event args.
        /// </summary>
        void IPlayDataController.RaiseSelectedSlideChanged() // IPlayDataController
        {
            _selectedSlideChanged?.Invoke(this, EventArgs.Empty);
        }

        void IPlayDataController.RaiseSelectionChanged() // IPlayDataController
        {
            _selectionChanged?.Invoke(this, EventArgs.Empty);
        }

        void IPlayDataController.SetPlayData(string json) // IPlayDataController
        {
            SetPlayData(json);
        }

        string IPlayDataController.GetPlayData() // IPlayDataController
        {
            return GetPlayDataAsJson();
        }

        void IPlayDataController.FileOpened(object hostObj)
        {
            FileOpened(hostObj);
        }

        void IPlayDataController.FileClosed(object hostObj)
        {
            FileClosed(hostObj);
        }
        void IPlayDataController.BeforeSave(object hostObj)
        {
            BeforeSave(hostObj);
        }

        /// <summary>
        /// Exports the selected drawing with each play-data row and merges the results into a
        /// playbook. The form starts from the rows stored on the document and may change them. The
        /// cards are exported to a temp folder, and each exported file becomes a library item that
        /// is placed into the chosen template. The temp folder is removed in finally whether or not
        /// the export succeeded. A null item shows only a warning.
        /// </summary>
        void IPlayDataController.HandDraw(IPlayEditorItem item) // IPlayDataController
        {
            if (item != null)
            {
                var names = GetPlayDataAsJsonList();
                using (var form = new ScoutHandDrawForm(item.Name, names))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // The same fixed temp subfolder name is used by Export. Because finally
                        // deletes it recursively, any files already in it are removed as well.
                        var exportFolder = Path.Combine(Path.GetTempPath(), "JALRITECScoutExport");
                        try
                        {
                            ServiceRegistry.WaitingService.ShowPanelWait("Exporting Accel File...");
                            // After OK, the rows come from the form rather than the document, so
                            // edits made in the dialog are what get exported.
                            names = form.PlayDataAsJsonList;
                            var templateFilename = form.ExportFilename;
                            var template = form.SelectedTemplate;
                            if (!Directory.Exists(exportFolder))
                            {
                                Directory.CreateDirectory(exportFolder);
                            }
                            var settings = ServiceRegistry.Get<IPlayEditorSettings>();
                            // A missing ScoutSettings object is replaced with a default one so the
                            // column-set lookup below can run. The new object is assigned into the
                            // shared settings instance, not just used locally.
                            if (settings.ScoutSettings == null) settings.ScoutSettings = new ScoutSettings();
                            // ColumnMappings is taken from the first configured column set only.
                            // If no column sets exist it is null.
                            var playData = new TagPlayData
                            {
                                TagName = "PlayData",
                                Data = names,
                                ColumnMappings = settings.ScoutSettings.ColumnSets.FirstOrDefault()?.ToDictionary()
                            };
                            ServiceRegistry.WaitingService.UpdateMessage($"Generating files using Drawing {item.Name} with data...");
                            var controller = ServiceRegistry.Get<IPlayEditorController>();
                            // A false result leads to the warning branch rather than an empty
                            // playbook, and the temp folder is still cleaned up.
                            if(controller.TryExportHandDrawCards(exportFolder, item.Library.Filename, item.Name, playData, out  var exported))
                            {
                                // Hand-draw output uses fixed fill options. Export instead reads
                                // alignment, title and line-of-scrimmage flips from the scout
                                // settings.
                                var options = new Playbook.Core.Models.FillOptions
                                {
                                    AlignPlay = "Center",
                                    UseFileName = false,
                                    UsePlayTitleStyle = false,
                                    FlipDrawingLos = false,
                                    FlipDrawingHash = false,
                                    BringPlayToFront = false,
                                    SendPlayToBack = true
                                };
                                ServiceRegistry.WaitingService.UpdateMessage($"Generating playbook {Path.GetFileNameWithoutExtension(templateFilename)} with template {Path.GetFileNameWithoutExtension(template)}...");
                                var service = ServiceRegistry.Get<ITemplateExportService>();
                                // Each exported file path becomes a library item, with null passed
                                // as the factory's second argument.
                                var items = exported.Select(x => Playbook.Core.Factories.LibraryFactory.CreateItem(x, null)).ToList();
                                 service.ItemsToTemplate(template, items, templateFilename, true, options);
                                // The wait panel is hidden before the completion dialog opens.
                                // finally hides it again, which also covers the warning and
                                // exception paths.
                                ServiceRegistry.WaitingService.Hide();
                                ScoutExportCompleteForm.ShowExportComplete(templateFilename, null, true);
                            }
                            else
                            {
                                ServiceRegistry.AlertService.ShowWarning("No files were exported for the Hand Draw plays.", null);
                            }

                        }
                        catch (Exception ex)
                        {
                            // Any failure, including folder creation and template fill, is
                            // reported here and not propagated. The finally block still deletes
                            // the temp folder.
                            ServiceRegistry.MessageService.HandleException("An error occurred while trying to export the Hand Draw plays.", ex, null, false, null);
                        }
                        finally
                        {
                            if (Directory.Exists(exportFolder))
                            {
                                Directory.Delete(exportFolder, true);
                            }
                            ServiceRegistry.WaitingService.Hide();
                        }
                    }
                }
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning("No drawing is currently selected for Hand Draw.", null, false);
            }
        }

        bool IPlayDataController.TryOpenPlayDataFile(JALRITECColumnSet columnSet, out DataTable dataTable) // IPlayDataController
        {
            return TryOpenPlayDataFile(columnSet, out dataTable);
        }
        /// <summary>
        /// Lets the user choose an Excel, CSV or tab-delimited file and reads it into a DataTable
        /// using the given column set. Its JSON is stored as the document's play data before the
        /// table is returned. Cancel, a path that no longer exists, or a read error all return
        /// false with a null table; a read error is also reported to the user, not thrown.
        /// </summary>
        private bool TryOpenPlayDataFile(JALRITECColumnSet columnSet, out DataTable dataTable)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                using (var dialog = new OpenFileDialog())
                {
                    dialog.Title = "Open Play Data File";
                    dialog.Filter = "Excel Files|*.xlsx|CSV Files|*.csv|Tab Delimited Files|*.txt;*.tab|All Files (*.*)|*.*";
                    dialog.DefaultExt = "xlsx";
                    dialog.Multiselect = false;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            var file = dialog.FileName;
                            if (File.Exists(file))
                            {
                                // The column set decides how the file's columns are read. A null
                                // columnSet is passed on as-is.
                                var data = JALRITECColumnSet.ReadFileToDataTable(file, columnSet);
                                var json = data.ToJson();
                                // The document's tag is updated before the table is handed back,
                                // so the caller's table and the stored play data match.
                                SetPlayData(json);
                                dataTable = data;
                                return true;
                            }
                        }
                        catch (Exception ex)
                        {
                            ServiceRegistry.MessageService.HandleException("An error occurred while trying to open the play data file.", ex, null, false, null);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // Reached on cancel, on a missing file, or after a caught exception. The out parameter
            // has to be assigned on every path that does not return early.
            dataTable = null;
            return false;
        }

        bool IPlayDataController.TryGetSlideNameForIndex(int idx, out string slideName) // IPlayDataController
        {
            return TryGetSlideNameForIndex(idx, out slideName);
        }

        int IPlayDataController.GetIndexForSelected() // IPlayDataController
        {
            return GetIndexForSelected();
        }
        bool IPlayDataController.TrySelectSlide(int index) // IPlayDataController
        {
            return TrySelectSlide(index);
        }
        /// <summary>
        /// Does nothing unless a file is active and the export dialog returns options. The options
        /// can select up to three outputs: an Excel script from the Excel template, slides exported
        /// with data to the library folder or a temp folder, and a playbook built from those
        /// slides. The completion dialog appears only when the slide export ran and succeeded, so
        /// an Excel-only export ends without it.
        /// </summary>
        void IPlayDataController.Export(TagPlayData playData) // IPlayDataController
        {
            bool completed = false;
            var activeFileName = ActiveFileName;
            if (!string.IsNullOrEmpty(activeFileName))
            {
                if (ScoutExportForm.TryGetExportOptions(activeFileName, out var options))
                {
                    try
                    {
                        ServiceRegistry.WaitingService.ShowPanelWait("Exporting Accel File...", "PlayData");
                        // The Excel script is written straight from playData and does not depend
                        // on the slide export below.
                        if (options.ExportExcelTemplate)
                        {
                            ServiceRegistry.WaitingService.UpdateMessage($"Generating script {Path.GetFileNameWithoutExtension(options.ExportTemplateFileName)} with template {Path.GetFileNameWithoutExtension(options.ExcelTemplateItem.FilePath)}...");
                            var service = ServiceRegistry.Get<ITemplateExportService>();
                            service.FilesToExcelTemplate(options.ExcelTemplateItem.FilePath, playData, options.ExportExcelTemplateFileName, options.TabForPeriod);
                        }
                        if (options.ExportToLibrary || options.ExportTemplate)
                        {
                            // With ExportToLibrary the slides go to the library path and stay
                            // there. Otherwise they go to the shared temp subfolder, which exists
                            // only to feed the template step.
                            string folder;
                            if (options.ExportToLibrary)
                            {
                                folder = options.LibraryPath;
                            }
                            else
                            {
                                folder = Path.Combine(Path.GetTempPath(), "JALRITECScoutExport");
                            }
                            ServiceRegistry.WaitingService.UpdateMessage($"Exporting drawings with data...");
                            var controller = ServiceRegistry.Get<IPlayEditorController>();
                            // Passes "slide" and "pptx" together with the notes and numbering
                            // choices. The returned file list feeds the template step, which runs
                            // only if this call succeeds.
                            completed = controller.TryExportActiveFile(folder, "slide", "pptx", options.UseNotes, options.UseNumber, null, playData, out var filesWithData);
                            if (options.ExportTemplate && completed)
                            {
                                // A missing ScoutSettings object is created here as in HandDraw,
                                // so the fill options below always have values to read.
                                var settings = ServiceRegistry.Get<IPlayEditorSettings>();
                                if (settings.ScoutSettings == null) settings.ScoutSettings = new ScoutSettings();
                                var optionsTemplate = new Playbook.Core.Models.FillOptions
                                {
                                    AlignPlay = settings.ScoutSettings.Alignment,
                                    UseFileName = settings.ScoutSettings.UseFileNameForTitle,
                                    UsePlayTitleStyle = settings.ScoutSettings.UsePlayTitleStyle,
                                    FlipDrawingLos = settings.ScoutSettings.FlipLos,
                                    FlipDrawingHash = false,
                                    BringPlayToFront = false,
                                    SendPlayToBack = true,
                                    VisioExcludeBackground = settings.ScoutSettings.ExcludeBackground
                                };
                                ServiceRegistry.WaitingService.UpdateMessage($"Generating playbook {Path.GetFileNameWithoutExtension(options.ExportTemplateFileName)} with template {Path.GetFileNameWithoutExtension(options.TemplateItem.FilePath)}...");
                                var service = ServiceRegistry.Get<ITemplateExportService>();
                                var items = filesWithData.Select(x => Playbook.Core.Factories.LibraryFactory.CreateItem(x, null)).ToList();
                                // The fourth argument is the inverse of ExportToLibrary, so it is
                                // true exactly when the source slides sit in the temp folder that
                                // is deleted next.
                                service.ItemsToTemplate(options.TemplateItem.FilePath, items, options.ExportTemplateFileName, !options.ExportToLibrary, optionsTemplate);
                            }
                            // Only the temp folder is deleted. A library folder keeps the exported
                            // slides.
                            if (!options.ExportToLibrary)
                            {
                                if (Directory.Exists(folder))
                                {
                                    Directory.Delete(folder, true);
                                }
                            }
                        }
                        // When both were produced, the playbook file takes precedence over the
                        // Excel script. With neither, the completion dialog receives null.
                        var exportedTemplatefile = options.ExportTemplate ? options.ExportTemplateFileName :
                                                   options.ExportExcelTemplate ? options.ExportExcelTemplateFileName : null;

                        var exportedLibraryPath = options.ExportToLibrary ? options.LibraryPath : null;
                        ServiceRegistry.WaitingService.Hide();
                        if (completed)
                        {
                            ScoutExportCompleteForm.ShowExportComplete(exportedTemplatefile, exportedLibraryPath, options.ExportTemplate);
                        }
                    }
                        
                    catch (Exception ex)
                    {
                        // Errors from any step are reported here. If one occurs before the delete
                        // step, the temp folder is left in place.
                        ServiceRegistry.MessageService.HandleException("There was an error exporting the scout file.", ex, null, false, null);
                    }
                    finally
                    {
                        ServiceRegistry.WaitingService.Hide();
                    }
                }
            }
        }
    }
}
