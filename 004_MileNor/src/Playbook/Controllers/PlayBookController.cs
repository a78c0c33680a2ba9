using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.ClientAPIs;
using MileNor.Core.Helpers;
using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Models.Export;
using MileNor.Core.Models.Settings;
using MileNor.Core.Services;
using MileNor.Core.Structs;
using MileNor.Playbook.Core;
using MileNor.Playbook.Core.Enums;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Forms;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using MileNor.Playbook.Core.Services;
using MileNor.Playbook.Forms;
using MileNor.Playbook.Interfaces;
using MileNor.PlayEditor.Interfaces;
using MileNor.Shared.Models.Folder;
using MileNor.Shared.Models.Packages;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;

namespace MileNor.Playbook.Controllers
{
    public abstract class PlayBookController : IPlaybookController, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Tracks template slots that are open for editing.
        /// </summary>
        private readonly SlotEditManager slotsOpenForEdit = new SlotEditManager();

        /// <summary>
        /// Tracks slots waiting for their drawing to close so the play can be refreshed from the host.
        /// </summary>
        private readonly HashSet<EditSlot> _editsWaitingForClose = new HashSet<EditSlot>();

        /// <summary>
        /// Gets a value indicating whether the selection changed event should be ignored.
        /// </summary>
        private bool ignoreSelectionChanged = false;

        /// <summary>
        /// The UI controller.
        /// </summary>
        private IPlaybookUIController _uiController = null;

        /// <summary>
        /// The play editor UI controller.
        /// </summary>
        private IPlayEditorUIController _playEditorUIController = null;

        /// <summary>
        /// Shape production settings.
        /// </summary>
        private IPlaybookSettings __playbookSettings = null;

        /// <summary>
        /// The reason the last add to a slot found no slot.
        /// </summary>
        private NoSlotReason _noSlotReason = NoSlotReason.NoEmptySlot;

        #endregion

        #region Protected Properties

        /// <summary>
        /// Controls the UI.
        /// </summary>
        protected IPlaybookUIController UIController
        {
            get
            {
                // The service is looked up on first use and kept after that.
                if (_uiController == null)
                {
                    _uiController = ServiceRegistry.Get<IPlaybookUIController>();
                }

                return _uiController;
            }
        }

        /// <summary>
        /// Controls the PQDs UI.
        /// </summary>
        protected IPlayEditorUIController PlayEditorUIController
        {
            get
            {
                if (_playEditorUIController == null)
                {
                    _playEditorUIController = ServiceRegistry.Get<IPlayEditorUIController>();
                }

                return _playEditorUIController;
            }
        }

        /// <summary>
        /// Gets or sets the active template. A <c>null</c> represents no template.
        /// </summary>
        protected ITemplate ActiveTemplate { get; private set; } = null;

        /// <summary>
        /// Shape production settings.
        /// </summary>
        private IPlaybookSettings _playbookSettings
        {
            get
            {
                // The settings are fetched once on first use, then reused.
                if (__playbookSettings == null)
                {
                    __playbookSettings = ServiceRegistry.Get<IPlaybookSettings>();
                }
                return __playbookSettings;
            }
        }

        /// <summary>
        /// Gets or sets the seleceted template. A <c>null</c> represents no template selected.
        /// </summary>
        protected ITemplateItem _selectedTemplate = null;

        #endregion

        #region Host Members

        /// <summary>
        /// Adds the template to the active document.
        /// </summary>
        protected abstract ITemplate AddTemplate(ITemplateItem item);

        /// <summary>
        /// Updates the active document with the template.
        /// </summary>
        protected abstract ITemplate UpdateTemplate(ITemplateItem item);

        /// <summary>
        /// Initializes the template for a file and page.
        /// </summary>
        protected abstract ITemplate Initialize(string fileId, int pageId);

        /// <summary>
        /// Initializes the template from the current selection.
        /// </summary>
        protected abstract ITemplate Initialize(ITemplate currentActiveTemplate = null, bool force = false);

        /// <summary>
        /// Gets the selected shape names.
        /// </summary>
        protected abstract List<string> GetSelectedShapes();

        /// <summary>
        /// Sets the start number.
        /// </summary>
        protected abstract void SetStartNumber(int? startNumber);

        /// <summary>
        /// Gets the start number.
        /// </summary>
        protected abstract int? GetStartNumber();

        /// <summary>
        /// Gets the active filename.
        /// </summary>
        protected abstract string ActiveFilename { get; }

        /// <summary>
        /// Gets the count of pages.
        /// </summary>
        protected abstract int? Count { get; }

        /// <summary>
        /// Gets the size of the content.
        /// </summary>
        protected abstract SizeF Size { get; }

        /// <summary>
        /// Gets a value indicating whether the active document is read only.
        /// </summary>
        protected abstract bool IsReadonly { get; }

        /// <summary>
        /// Gets a value indicating whether there is an active document.
        /// </summary>
        protected abstract bool HasActiveDocument { get; }

        /// <summary>
        /// Gets the id of the active file.
        /// </summary>
        protected abstract string GetActiveFileId();

        /// <summary>
        /// Inserts the item at the slot.
        /// </summary>
        protected abstract void Insert(ITemplateSlot slot, ILibraryItem item);

        /// <summary>
        /// Clears the slot and slides the page up.
        /// </summary>
        protected abstract void SlideUpPage(ITemplateSlot slot);

        /// <summary>
        /// Clears the slot and slides the book up.
        /// </summary>
        protected abstract void SlideUpBook(ITemplateSlot slot);

        /// <summary>
        /// Updates the numbering.
        /// </summary>
        protected abstract void UpdateNumbering(ITemplateSlot slot = null);

        /// <summary>
        /// Tries to get the slots of the document.
        /// </summary>
        protected abstract bool TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots);

        /// <summary>
        /// Tries to get the playbook pages.
        /// </summary>
        protected abstract bool TryGetPlaybookPages(out List<PlaybookPageInfo> pages);

        /// <summary>
        /// Renders a page to an image file.
        /// </summary>
        protected abstract bool TryExportPageImage(long pageId, string filePath);

        /// <summary>
        /// Renders a slot's drawing to an image file.
        /// </summary>
        protected abstract bool TryExportSlotImage(ITemplateSlot slot, string filePath);

        /// <summary>
        /// Moves a page to a new position.
        /// </summary>
        protected abstract bool TryMovePage(long pageId, int newOrdinal);

        /// <summary>
        /// Adds a page from a template item.
        /// </summary>
        protected abstract bool TryAddTemplatePage(ITemplateItem item, out long newPageId);

        /// <summary>
        /// Replaces a page with one built from a template item.
        /// </summary>
        protected abstract bool TryUpdateTemplatePage(long pageId, ITemplateItem item);

        /// <summary>
        /// Deletes a page.
        /// </summary>
        protected abstract bool TryDeletePage(long pageId);

        /// <summary>
        /// Renames a page.
        /// </summary>
        protected abstract bool TryRenamePage(long pageId, string newName);

        /// <summary>
        /// Gets the slots of the active document.
        /// </summary>
        protected abstract DocumentSlots GetDocumentSlots(int[] range);

        /// <summary>
        /// Gets the slots of a file.
        /// </summary>
        protected abstract DocumentSlots GetDocumentSlots(string filename, int[] range);

        /// <summary>
        /// Adds the item to a new page.
        /// </summary>
        protected abstract void AddToPage(ILibraryItem selectedItem, bool flipHorizontal, bool flipVertical);

        /// <summary>
        /// Gets the page names.
        /// </summary>
        protected abstract List<string> GetPageNames();

        /// <summary>
        /// Merges files and returns the merged file.
        /// </summary>
        protected abstract string MergeFiles(MergeOptions options);

        /// <summary>
        /// Reads the pages for an Excel export.
        /// </summary>
        protected abstract IList<ExcelExportPage> ReadExcelExportPages(string filename, int[] range, bool readPlays, out int pageCount);

        /// <summary>
        /// Renames an item in the host.
        /// </summary>
        protected abstract void RenameItem(ILibraryItem originalItem, ILibraryItem newItem);

        /// <summary>
        /// Tries to prepare the playbook for presenting.
        /// </summary>
        protected abstract bool TryToPrepareToPresent(FillOptions fillOptions, bool offline, out string filePath);

        /// <summary>
        /// Presents the file.
        /// </summary>
        protected abstract void Present(string filePath);

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the controller and starts watching slots that are open for editing.
        /// </summary>
        public PlayBookController()
        {
            // The handler is attached before Start so that no close reported right after starting
            // is missed.
            slotsOpenForEdit.FileClosed += SlotsOpenForEdit_FileClosed;

            slotsOpenForEdit.Start();
        }

        /// <summary>
        /// The add-in's shutdown disposes its services: the watcher stops with it.
        /// </summary>
        public void Dispose()
        {
            slotsOpenForEdit.Stop();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Describes the documents currently open in the host, for diagnostics. Override in host subclasses.
        /// </summary>
        /// <returns>One line per open document.</returns>
        protected virtual IEnumerable<string> DescribeOpenDocuments()
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Gets the layers of the host. Override in host subclasses.
        /// </summary>
        protected virtual IEnumerable<string> GetLayers()
        {
            return new List<string>();
        }

        /// <summary>
        /// Gets a value indicating whether the file is open in the host. Override in host subclasses.
        /// </summary>
        protected virtual bool IsFileOpenInHost(string filename)
        {
            return false;
        }

        /// <summary>
        /// Gets the full name of the active document. Override in host subclasses.
        /// </summary>
        protected virtual string GetActiveDocumentFullName()
        {
            return null;
        }

        /// <summary>
        /// Makes sure the opened host object has its own file id. Override in host subclasses.
        /// </summary>
        protected virtual void EnsureUniqueFileId(object hostObj)
        {
        }

        /// <summary>
        /// Starts editing the selected slot.
        /// </summary>
        /// <param name="item">The selected item to edit.</param>
        /// <param name="slot">The selected slot.</param>
        private void StartEdit(ILibraryItem item, ITemplateSlot slot)
        {
            try
            {
                // Warn when the document's cloud folder is not synced.
                OneDriveHelper.WarnIfFolderNotSynced(GetActiveDocumentFullName());
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("The cloud-file check before an edit failed.", ex, null, true);
            }

            // The edit is keyed by the active file id, so the close handler can tell whether this
            // playbook is still active when the edit ends.
            slotsOpenForEdit.EditSlotItem(item, new EditSlot(GetActiveFileId(), slot));
        }

        /// <summary>
        /// Called when a file is closed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void SlotsOpenForEdit_FileClosed(object sender, OnSlotEditFileClosedEventArgs e)
        {
            // Runs each time the edit watcher reports the drawing closed. The host can still hold
            // the file, so the closing of the drawing and the refresh of the play are two separate
            // checks.
            var slot = e.Slot.TemplateSlot;
            var stillOpenWatch = Stopwatch.StartNew();
            var stillOpen = IsFileOpenInHost(slot.Filename);
            ServiceRegistry.MessageService.HandleDebug("Play refresh after editing: the edit watcher reported '" + slot.Filename + "' closed; the host says it is " + (stillOpen ? "still open" : "closed") + " (" + stillOpenWatch.ElapsedMilliseconds + " ms).");

            // While the host still has the drawing open, report it again so the refresh
            // happens once it has closed.
            if (stillOpen)
            {
                // HashSet.Add returns true only the first time, so the waiting message is logged
                // once per edit and not on every report.
                if (_editsWaitingForClose.Add(e.Slot)) ServiceRegistry.MessageService.HandleDebug("Play refresh after editing is waiting: the drawing is still open (" + slot.Filename + ").");
                // Returning here without a refresh makes the watcher report this slot again, so
                // the method runs again until the host has closed the drawing.
                slotsOpenForEdit.ReportAgain(e.Slot);
                return;
            }

            // Remove returns true only when the slot had been waiting, so the continuing message
            // is logged only for edits that actually waited.
            if (_editsWaitingForClose.Remove(e.Slot)) ServiceRegistry.MessageService.HandleDebug("Play refresh after editing is continuing: the drawing has closed (" + slot.Filename + ").");

            // The refresh only runs when the playbook that contained the play is still active.
            var sourceActive = string.Equals(e.Slot.FileId, GetActiveFileId(), StringComparison.OrdinalIgnoreCase);
            // A different playbook may be active now. Refreshing or numbering would then touch the
            // wrong document, so the steps below that need the source are guarded by sourceActive.
            if (!sourceActive) ServiceRegistry.MessageService.HandleWarning("Skipping play refresh after editing: the playbook that contained the play is no longer active (" + slot.Filename + ").");

            if (slot.IsFilled)
            {
                if (sourceActive)
                {
                    // The slot may hold a cloud path. The wait and the refresh read the local
                    // synced copy.
                    var toLocalPath = OneDriveHelper.ToLocalPath(slot.Filename);
                    var readyWatch = Stopwatch.StartNew();
                    // Polls every 500 ms for up to 15000 ms, so about 30 checks. The refresh still
                    // runs when the file is not ready; the result is only logged.
                    var isReady = OneDriveHelper.WaitForFileReady(toLocalPath, 15000, 500);
                    if (ServiceRegistry.AddInLogService.IsDebugEnabled) ServiceRegistry.MessageService.HandleDebug($"Play refresh after editing: waited {readyWatch.ElapsedMilliseconds} ms for the drawing file, ready={isReady}. {OneDriveHelper.GetDiagnosticSnapshot(toLocalPath)} ({slot.Filename})");

                    var refreshWatch = Stopwatch.StartNew();
                    try
                    {
                        // A failure in the refresh is reported without rethrowing, so the
                        // numbering update and template re-initialization below still run.
                        slot.Refresh(_playbookSettings.FillOptions, false, false);
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("An error occurred refreshing the play after editing: " + slot.Filename, ex, null, true);
                    }

                    ServiceRegistry.MessageService.HandleDebug($"Play refresh after editing: the refresh took {refreshWatch.ElapsedMilliseconds} ms ({slot.Filename}).");
                    ProcessResourceProbe.Log("after the refresh that follows an edit");
                }

                // Runs even when the source playbook is no longer active, so the edit instance is
                // released whether or not a refresh happened.
                try { ServiceRegistry.Get<IOfficeApplicationService>()?.QuitVisioAppIfIdle(); }
                catch (Exception ex) { ServiceRegistry.MessageService.HandleException("An error occurred releasing the Visio edit instance.", ex, null, true); }
            }

            if (sourceActive) UpdateNumbering(slot);
            // Forces re-initialization so the active template reflects the edited or replaced
            // drawing, even when the selection did not change.
            ActiveTemplate = Initialize(ActiveTemplate, true);
        }

        /// <summary>
        /// Gets the start number.
        /// </summary>
        int? IPlaybookController.StartNumber
        {
            get
            {
                return GetStartNumber();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the selected slot should be skipped.
        /// </summary>
        bool IPlaybookController.SkipDrawing
        {
            get
            {
                bool retVal = false;

                if (TryGetSelectedSlot(out ITemplateSlot slot))
                {
                    retVal = slot.IsNumberingSkipped;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the numbering of the active template is reset.
        /// </summary>
        bool IPlaybookController.ResetNumbering
        {
            get
            {
                return ActiveTemplate?.ResetNumber ?? false;
            }
        }

        /// <summary>
        /// Gets the active filename.
        /// </summary>
        string IPlaybookController.ActiveFilename
        {
            get
            {
                return ActiveFilename;
            }
        }

        /// <summary>
        /// Gets the count of slots on the current page.
        /// </summary>
        int? IPlaybookController.Count
        {
            get
            {
                return Count;
            }
        }

        /// <summary>
        /// Gets the sizes of the content being played.
        /// </summary>
        SizeF IPlaybookController.Size
        {
            get
            {
                return Size;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the active instance is read only.
        /// </summary>
        bool IPlaybookController.IsReadonly
        {
            get
            {
                return IsReadonly;
            }
        }

        /// <summary>
        /// Adds the selected library item.
        /// </summary>
        /// <param name="selectedItem">The library item to add.</param>
        bool IPlaybookController.AddItem(ILibraryItem selectedItem)
        {
            return AddItem(selectedItem, false, false);
        }

        /// <summary>
        /// Adds the selected library item.
        /// </summary>
        /// <param name="selectedItem">The library item to add.</param>
        /// <param name="flipHorizontal"></param>
        /// <param name="flipVertical"></param>
        bool IPlaybookController.AddItem(ILibraryItem selectedItem, bool flipHorizontal, bool flipVertical)
        {
            return AddItem(selectedItem, flipHorizontal, flipVertical);
        }

        /// <summary>
        /// Adds the selected library item.
        /// </summary>
        /// <param name="selectedItem">The library item to add.</param>
        private bool AddItem(ILibraryItem selectedItem, bool flipHorizontal, bool flipVertical)
        {
            if (!HasActiveDocument)
            {
                ServiceRegistry.AlertService.ShowWarning(
                        "Open a playbook document before adding drawings. If the document is open in Protected View, click Enable Editing first.",
                        "No document open");
                return false;
            }

            if (IsReadonly)
            {
                ServiceRegistry.AlertService.ShowWarning(
                        "The current document is read-only. Please make the document editable before adding drawings.",
                        "Document is read-only");
                return false;
            }

            if (selectedItem == null)
            {
                ServiceRegistry.AlertService.ShowWarning("No drawing selected", "Please select a drawing before adding.");
                return false;
            }

            try
            {
                if (_selectedTemplate == null)
                {
                    ServiceRegistry.AlertService.ShowWarning("Please select a template before adding drawings.", "No template selected");
                    return false;
                }

                // With the play editor open and AddToNewPage set, the drawing goes to a new page,
                // and no check for an empty slot is made.
                if (PlayEditorUIController.PlayEditorVisible && _playbookSettings.AddToNewPage)
                {
                    AddToPage(selectedItem, flipHorizontal, flipVertical);
                    ProcessResourceProbe.Log($"after adding {selectedItem.Name} to a page");
                }
                else
                {
                    if (AddToSlot(selectedItem, flipHorizontal, flipVertical) == null)
                    {
                        WarnNoEmptySlot();
                        return false;
                    }

                    ProcessResourceProbe.Log($"after adding {selectedItem.Name}");
                }

                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred adding the selected drawing " + selectedItem.NameToEdit, ex);
                return false;
            }
        }

        /// <summary>
        /// Adds the selected template.
        /// </summary>
        void IPlaybookController.AddTemplate()
        {
            if (!HasActiveDocument)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "Open a playbook document before adding a template. If the document is open in Protected View, click Enable Editing first.",
                    "No document open");
                return;
            }

            if (_selectedTemplate != null)
            {
                ActiveTemplate = AddTemplate(_selectedTemplate);
            }
            else
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "No template selected",
                    "Please select a template before adding.");
            }
        }

        /// <summary>
        /// Clears the selected slot.
        /// </summary>
        /// <param name="clearType">The type of clear.</param>
        void IPlaybookController.Clear(ClearTypes clearType)
        {
            List<string> selectedShapes = GetSelectedShapes();

            if (selectedShapes.Count <= 0)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a slot shape to update.", "No shapes selected");
                return;
            }

            if (selectedShapes.Count > 1)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select only one slot shape to update.", "Multiple shapes selected");
                return;
            }

            try
            {
                var shape = selectedShapes[0];

                if (!TryResolveSlot(shape, "clear", out var slot))
                {
                    return;
                }

                // The file id is captured before the change, so re-initialization targets the same
                // file and page even if the host's active document shifts.
                var currentUID = GetActiveFileId();
                switch (clearType)
                {
                    case ClearTypes.SlideUpPage:
                    case ClearTypes.SlideUpBook:
                        try
                        {
                            ServiceRegistry.WaitingService.ShowPanelWait("Clearing and sliding up...");
                            // Suppresses SelectionChanged and FileOpened while the host moves
                            // shapes. Otherwise those handlers could re-initialize the template
                            // halfway through the slide.
                            ignoreSelectionChanged = true;
                            if (clearType == ClearTypes.SlideUpPage)
                            {
                                SlideUpPage(slot);
                            }
                            else
                            {
                                SlideUpBook(slot);
                            }
                        }
                        finally
                        {
                            // Runs in finally so the template is rebuilt for the slot's page and
                            // the suppression is lifted even when the slide fails.
                            ActiveTemplate = Initialize(currentUID, (int)slot.Parent);
                            ignoreSelectionChanged = false;
                            ServiceRegistry.WaitingService.Hide();
                        }
                        break;
                    default:
                        // A plain clear, with true passed to Clear, still needs the template
                        // re-initialized, because the slot contents changed.
                        slot.Clear(true);
                        ActiveTemplate = Initialize(currentUID, (int)slot.Parent);
                        break;
                }

                // The numbering is renumbered from the cleared slot after any kind of clear.
                UpdateNumbering(slot);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred clearing the selected slot", ex);
            }
        }

        /// <summary>
        /// Edits the selected template.
        /// </summary>
        void IPlaybookController.Edit()
        {
            if (!TryGetSelectedSlot("edit", out var slot))
            {
                return;
            }

            try
            {
                if (!slot.IsFilled)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "The selected slot is empty. Please add a drawing before editing.",
                        "Empty slot selected");

                    return;
                }

                if (!slot.IsEditable)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "The selected slot is not editable. Please select a different slot to edit.",
                        "Non-editable slot selected");

                    return;
                }

                if (slot.IsFileValid())
                {
                    ILibraryItem item = LibraryFactory.CreateItem(slot.Filename);
                    item.Stencils = _playbookSettings.SelectedStencils;
                    StartEdit(item, slot);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred editing the selected slot", ex);
            }
        }

        /// <summary>
        /// Saves a copy of the selected slot's drawing and edits the copy in its place.
        /// </summary>
        void IPlaybookController.SaveAs()
        {
            if (IsReadonly)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "The current document is read-only. Please make the document editable before saving a copy.",
                    "Document is read-only");

                return;
            }

            List<string> selectedShapes = GetSelectedShapes();

            if (selectedShapes.Count <= 0)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a slot shape.", "No shapes selected");
                return;
            }

            if (selectedShapes.Count > 1)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select only one slot shape.", "Multiple shapes selected");
                return;
            }

            try
            {
                var shape = selectedShapes[0];
                if (!TryResolveSlot(shape, "save a copy", out var slot))
                {
                    return;
                }

                if (!slot.IsFilled)
                {
                    ServiceRegistry.AlertService.ShowWarning("The selected slot is empty. Please add a drawing before trying to save a copy.", "Empty slot selected");
                    return;
                }

                if (!slot.IsEditable)
                {
                    ServiceRegistry.AlertService.ShowWarning("The selected slot is not editable. Please select a different slot to save a copy.", "Non-editable slot selected");
                    return;
                }

                if (slot.IsFileValid())
                {
                    var toLocalPath = OneDriveHelper.ToLocalPath(slot.Filename);
                    if (OfficeApplicationService.TryCopyOfficeFile(toLocalPath, out var copiedFile))
                    {
                        var copiedLocalPath = OneDriveHelper.ToLocalPath(copiedFile);
                        // Waits up to 10000 ms, polling every 500 ms, for the copy to be ready.
                        // The result is not checked.
                        OneDriveHelper.WaitForFileReady(copiedLocalPath, 10000, 500);

                        ILibraryItem item = LibraryFactory.CreateItem(copiedLocalPath);
                        item.Stencils = _playbookSettings.SelectedStencils;
                        // The slot is pointed at the copy before the edit starts, so the refresh
                        // after the edit reads the copy and not the original.
                        slot.Filename = copiedLocalPath;
                        StartEdit(item, slot);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred trying to save a copy the selected slot", ex);
            }
        }

        /// <summary>
        /// Saves a copy of the selected slot's drawing and places the copy in the next empty slot.
        /// </summary>
        void IPlaybookController.Duplicate()
        {
            if (IsReadonly)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "The current document is read-only. Please make the document editable before duplicating.",
                    "Document is read-only");

                return;
            }

            List<string> selectedShapes = GetSelectedShapes();

            if (selectedShapes.Count <= 0)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a slot shape to duplicate.", "No shapes selected");
                return;
            }

            if (selectedShapes.Count > 1)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select only one slot shape to duplicate.", "Multiple shapes selected");
                return;
            }

            try
            {
                var shape = selectedShapes[0];
                if (!TryResolveSlot(shape, "duplicate", out var slot))
                {
                    return;
                }

                if (!slot.IsFilled)
                {
                    ServiceRegistry.AlertService.ShowWarning("The selected slot is empty. Please add a drawing before trying to duplicate.", "Empty slot selected");
                    return;
                }

                if (!slot.IsEditable)
                {
                    ServiceRegistry.AlertService.ShowWarning("The selected slot is not editable. Please select a different slot to duplicate.", "Non-editable slot selected");
                    return;
                }

                if (slot.IsFileValid())
                {
                    var toLocalPath = OneDriveHelper.ToLocalPath(slot.Filename);
                    if (OfficeApplicationService.TryCopyOfficeFile(toLocalPath, out var copiedFile))
                    {
                        var copiedLocalPath = OneDriveHelper.ToLocalPath(copiedFile);
                        OneDriveHelper.WaitForFileReady(copiedLocalPath, 10000, 500);

                        ILibraryItem item = LibraryFactory.CreateItem(copiedLocalPath);
                        item.Stencils = _playbookSettings.SelectedStencils;

                        // The copy is placed in a new slot. When there is none, the copy stays on
                        // disk and its path is shown to the user.
                        var newSlot = AddToSlot(item);
                        if (newSlot == null)
                        {
                            ServiceRegistry.AlertService.ShowWarning(
                                "The copy was saved to " + copiedLocalPath + ", but there is no empty slot to put it in. " +
                                "Select and apply a template, then add it from the library.",
                                "No empty slot");

                            return;
                        }

                        // The filename is set again to the local path of the copy, the same path
                        // the item was created from.
                        newSlot.Filename = copiedLocalPath;
                        StartEdit(item, newSlot);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred duplicating the selected slot", ex);
            }
        }

        /// <summary>
        /// Edits the selected item and adds it to the current template.
        /// </summary>
        /// <param name="selectedItem">The library item to be edited and added.</param>
        void IPlaybookController.EditAndAddItem(ILibraryItem selectedItem)
        {
            if (IsReadonly)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "The current document is read-only. Please make the document editable before editing and adding drawings.",
                    "Document is read-only");

                return;
            }

            if (selectedItem == null)
            {
                ServiceRegistry.AlertService.ShowWarning("No drawing selected", "Please select a drawing before adding.");
                return;
            }

            if (_selectedTemplate == null)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a template before adding drawings.", "No template selected");
                return;
            }

            try
            {
                var slot = AddToSlot(selectedItem);
                if (slot == null)
                {
                    WarnNoEmptySlot();
                    return;
                }

                selectedItem.Stencils = _playbookSettings.SelectedStencils;
                // The stencils are set on the caller's item before the edit starts. The item is
                // already in the slot at this point.
                StartEdit(selectedItem, slot);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred editing and adding the selected drawing " + selectedItem.NameToEdit, ex);
            }
        }

        /// <summary>
        /// Refreshes the active template based when a new Document has been opened in MS.
        /// </summary>
        void IPlaybookController.FileOpened(object hostObj, string officeAppName)
        {
            // The file id is checked before the active playbook is refreshed.
            try { EnsureUniqueFileId(hostObj); }
            catch (Exception ex) { ServiceRegistry.MessageService.HandleException("An error occurred checking the opened file's id.", ex, null, true); }

            // Like SelectionChanged, this does not re-initialize while an insert or clear is in
            // progress.
            if (ignoreSelectionChanged) return;

            ActiveTemplate = Initialize(ActiveTemplate, false);
        }

        /// <summary>
        /// Tries to get the selected slot, warning the user when there is none.
        /// </summary>
        bool IPlaybookController.TryGetSelectedSlot(string text, out ITemplateSlot slot)
        {
            return TryGetSelectedSlot(text, out slot);
        }

        /// <summary>
        /// Tries to get the filled slots on the current page.
        /// </summary>
        bool IPlaybookController.TryGetPageSlots(string text, out IEnumerable<ITemplateSlot> slots)
        {
            return TryGetPageSlots(text, out slots);
        }

        /// <summary>
        /// Tries to get the slots of the document.
        /// </summary>
        bool IPlaybookController.TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots)
        {
            return TryGetDocumentSlots(out slots);
        }

        /// <summary>
        /// Gets the playbook pages from the active document.
        /// </summary>
        bool IPlaybookController.TryGetPlaybookPages(out List<PlaybookPageInfo> pages)
        {
            return TryGetPlaybookPages(out pages);
        }

        /// <summary>
        /// Renders a playbook page to an image file.
        /// </summary>
        bool IPlaybookController.TryExportPageImage(long pageId, string filePath)
        {
            return TryExportPageImage(pageId, filePath);
        }

        /// <summary>
        /// Renders a slot's drawing to an image file.
        /// </summary>
        bool IPlaybookController.TryExportSlotImage(ITemplateSlot slot, string filePath)
        {
            return TryExportSlotImage(slot, filePath);
        }

        /// <summary>
        /// Moves a playbook page to a new position.
        /// </summary>
        bool IPlaybookController.TryMovePage(long pageId, int newOrdinal)
        {
            return TryMovePage(pageId, newOrdinal);
        }

        /// <summary>
        /// Adds a page in the current playbook's own file from a template item.
        /// </summary>
        bool IPlaybookController.TryAddTemplatePage(ITemplateItem item, out long newPageId)
        {
            return TryAddTemplatePage(item, out newPageId);
        }

        /// <summary>
        /// Replaces a playbook page with a new one built from a template item.
        /// </summary>
        bool IPlaybookController.TryUpdateTemplatePage(long pageId, ITemplateItem item)
        {
            return TryUpdateTemplatePage(pageId, item);
        }

        /// <summary>
        /// Deletes a playbook page from the current playbook's own file.
        /// </summary>
        bool IPlaybookController.TryDeletePage(long pageId)
        {
            return TryDeletePage(pageId);
        }

        /// <summary>
        /// Renames a playbook page in the current playbook's own file.
        /// </summary>
        bool IPlaybookController.TryRenamePage(long pageId, string newName)
        {
            return TryRenamePage(pageId, newName);
        }

        /// <summary>
        /// Gets the selected shape names.
        /// </summary>
        List<string> IPlaybookController.GetSelectedShapes()
        {
            return GetSelectedShapes();
        }

        /// <summary>
        /// Inserts the selected library item.
        /// </summary>
        /// <param name="selectedItem">The library item to add.</param>
        void IPlaybookController.InsertItem(ILibraryItem selectedItem)
        {
            if (selectedItem == null)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a drawing before inserting.", "No drawing selected");
                return;
            }

            if (_selectedTemplate == null)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a template before inserting drawing.", "No template selected");
                return;
            }

            List<string> selectedShapes = GetSelectedShapes();

            if (selectedShapes.Count <= 0)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a slot shape to insert.", "No shapes selected");
                return;
            }

            if (selectedShapes.Count > 1)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select only one slot shape to insert.", "Multiple shapes selected");
                return;
            }

            try
            {
                var shape = selectedShapes[0];
                if (!TryResolveSlot(shape, "insert", out var slot))
                {
                    return;
                }

                ServiceRegistry.WaitingService.ShowPanelWait("Inserting drawing...");
                var currentUID = GetActiveFileId();
                try
                {
                    // Same suppression as in Clear: the insert changes the selection in the host,
                    // and the finally block always restores the template and the flag.
                    ignoreSelectionChanged = true;
                    Insert(slot, selectedItem);
                    UpdateNumbering(slot);
                }
                finally
                {
                    ActiveTemplate = Initialize(currentUID, (int)slot.Parent);
                    ignoreSelectionChanged = false;
                    ServiceRegistry.WaitingService.Hide();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred inserting the selected drawing " + selectedItem.NameToEdit, ex);
            }
        }

        /// <summary>
        /// Tries to get the selected slot.
        /// </summary>
        /// <param name="slot">The selected slot.</param>
        private bool TryGetSelectedSlot(out ITemplateSlot slot)
        {
            // This is the silent variant: no warnings and no read-only check. It is used by the
            // SkipDrawing state query.
            var toRetun = false;
            slot = null;

            List<string> selectedShapes = GetSelectedShapes();
            if (selectedShapes.Count == 1 && ActiveTemplate != null)
            {
                toRetun = ActiveTemplate.TryGetSlotForShape(selectedShapes[0], out slot);
            }

            return toRetun;
        }

        /// <summary>
        /// Tries to get the selected slot.
        /// </summary>
        /// <param name="text">The text to display to the user.</param>
        /// <param name="slot">The selected slot.</param>
        /// <returns><c>True</c> if there is a selected slot in the shape collection; otherwise <c>False</c>.</returns>
        private bool TryGetSelectedSlot(string text, out ITemplateSlot slot)
        {
            // The read-only check comes first, so no selection is read for a document that cannot
            // be changed.
            if (IsReadonly)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "The current document is read-only. Please make the document editable before trying to " + text + " a slot.",
                    "Document is read-only");

                slot = null;
                return false;
            }

            var toRetun = false;
            slot = null;

            List<string> selectedShapes = GetSelectedShapes();

            if (selectedShapes.Count <= 0)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a slot shape to " + text + ".", "No shapes selected");
                return toRetun;
            }

            if (selectedShapes.Count > 1)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select only one slot shape to " + text + ".", "Multiple shapes selected");
                return toRetun;
            }

            // A failure during resolving is reported and the method returns false instead of
            // throwing to the caller.
            try
            {
                var shape = selectedShapes[0];
                toRetun = TryResolveSlot(shape, text, out slot);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred during " + text + " of the selected slot", ex);
            }

            return toRetun;
        }

        /// <summary>
        /// Tries to validate the shape as a slot.
        /// </summary>
        /// <param name="selectedShapeName">The shape from the UI.</param>
        /// <param name="action">The text to display to the user.</param>
        /// <param name="slot">The selected slot.</param>
        private bool TryResolveSlot(string selectedShapeName, string action, out ITemplateSlot slot)
        {
            slot = null;
            // The template is re-initialized before every lookup so the slot reflects the page
            // that is selected now, not the one from an earlier selection.
            ActiveTemplate = Initialize(ActiveTemplate, false);

            if (ActiveTemplate == null)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "Please select and apply a template before trying to " + action + " a slot.",
                    "No template selected");

                return false;
            }

            if (!ActiveTemplate.TryGetSlotForShape(selectedShapeName, out slot))
            {
                // The breakdown is logged before the warning, while ActiveTemplate still describes
                // the page that failed.
                LogSlotLookupFailure(action, selectedShapeName);
                ServiceRegistry.AlertService.ShowWarning(
                    "The selected shape is not a valid slot shape. Please select a valid slot shape to " + action + ".",
                    "Invalid shape selected");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Logs a diagnostic breakdown of a failed slot lookup: the active template's
        /// page and the shape's registered container names. Only called on a failure
        /// path, and only when debug logging is on, so the cost is negligible.
        /// </summary>
        /// <param name="action">The action that triggered the lookup (for the message).</param>
        /// <param name="selectedShapeName">The shape name that failed to resolve.</param>
        private void LogSlotLookupFailure(string action, string selectedShapeName)
        {
            // Returns early when no logging service is registered or debug logging is off, so the
            // slot list is never built in normal use.
            if (!ServiceRegistry.TryGet<IAddInLoggingService>(out var log) || !log.IsDebugEnabled)
            {
                return;
            }

            // A template spans all pages, so the page comes from any one of its slots.
            var slots = ActiveTemplate?.Slots.Values;
            var page = slots?.FirstOrDefault()?.Parent;
            var slotContainers = slots == null
                ? string.Empty
                : string.Join(", ", slots.Select(s => $"#{s.Index}:{s.Container}"));

            log.AddDebug($"Slot lookup failed for {action}: shape '{selectedShapeName}' is not a slot shape on page {page} (containers: {slotContainers})");
        }

        /// <summary>
        /// Describes the current selection and the host's open documents, for diagnostics.
        /// </summary>
        /// <param name="text">The diagnostic text.</param>
        /// <returns><c>True</c> if the host reported the selection.</returns>
        bool IPlaybookController.TryDescribeSelection(out string text)
        {
            var lines = new List<string>();
            try
            {
                var shapes = GetSelectedShapes();
                lines.Add("Selected shapes: " + (shapes.Count == 0 ? "(none)" : string.Join(", ", shapes)));

                // Show the template, and resolve the slot for a single selected shape against it.
                var template = ActiveTemplate;
                if (template == null)
                {
                    lines.Add("Active template: (none)");
                }
                else
                {
                    var sampleSlot = template.Slots.Values.FirstOrDefault();
                    lines.Add($"Active template: page/slide id {(sampleSlot != null ? sampleSlot.Parent.ToString() : "?")}, file id {sampleSlot?.FileId}, {template.Slots.Count} slot(s)");
                    if (shapes.Count == 1)
                    {
                        if (template.TryGetSlotForShape(shapes[0], out var resolved))
                        {
                            lines.Add($"Resolved slot: #{resolved.Index} (container {resolved.Container})");
                        }
                        else
                        {
                            lines.Add("Resolved slot: (not resolved: the selected shape is not a slot shape on the active template page)");
                        }
                    }
                }

                lines.AddRange(DescribeOpenDocuments());
                text = string.Join(Environment.NewLine, lines);
                return true;
            }
            catch (Exception ex)
            {
                lines.Add("(selection unavailable: " + ex.Message + ")");
                text = string.Join(Environment.NewLine, lines);
                return false;
            }
        }

        /// <summary>
        /// Refreshes the selected slot.
        /// </summary>
        void IPlaybookController.Refresh()
        {
            if (TryGetSelectedSlot("refresh", out var slot))
            {
                slot.Refresh(_playbookSettings.FillOptions, false, false);
                UpdateNumbering(slot);
                ProcessResourceProbe.Log($"after refreshing a slot");
            }
        }

        /// <summary>
        /// Refreshes the slots on the current page.
        /// </summary>
        void IPlaybookController.RefreshPage()
        {
            if (IsReadonly)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "The current document is read-only. Please make the document editable before trying to refresh.",
                    "Document is read-only");

                return;
            }

            if (TryGetPageSlots("refresh", out IEnumerable<ITemplateSlot> slots))
            {
                var count = 0;
                foreach (var slot in slots)
                {
                    slot.Refresh(_playbookSettings.FillOptions, false, false);
                    count++;
                }

                // Numbering is renumbered from the first refreshed slot. An empty sequence passes
                // null.
                UpdateNumbering(slots.FirstOrDefault());
                ProcessResourceProbe.Log($"after refreshing {count} slots on the page");
            }
        }

        /// <summary>
        /// Refreshes the slots in the document.
        /// </summary>
        void IPlaybookController.RefreshDocument()
        {
            if (IsReadonly)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "The current document is read-only. Please make the document editable before trying to refresh.",
                    "Document is read-only");

                return;
            }

            if (TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots))
            {
                var count = 0;
                foreach (var slot in slots)
                {
                    slot.Refresh(_playbookSettings.FillOptions, false, false);
                    count++;
                }

                // Same as the page refresh: renumbering starts from the first slot of the
                // document.
                UpdateNumbering(slots.FirstOrDefault());
                ProcessResourceProbe.Log($"after refreshing {count} slots in the document");
            }
            else
            {
                ServiceRegistry.AlertService.ShowWarning("No drawings found to refresh.", "No drawings found");
            }
        }

        /// <summary>
        /// Selected template has been changed in the UI.
        /// </summary>
        /// <param name="item">The selected template item from the UI.</param>
        void IPlaybookController.SelectedTemplateChanged(ITemplateItem item)
        {
            // A null item throws instead of clearing the selection. Only a non-null template can
            // be selected here.
            _selectedTemplate = item ?? throw new ArgumentNullException(nameof(item), "Selected template cannot be null.");
        }

        /// <summary>
        /// Gets the selected template.
        /// </summary>
        ITemplateItem IPlaybookController.SelectedTemplate
        {
            get
            {
                return _selectedTemplate;
            }
        }

        /// <summary>
        /// Selection in the UI has been changed.
        /// </summary>
        void IPlaybookController.SelectionChanged()
        {
            // Skipped while Clear or InsertItem is changing the document; those methods
            // re-initialize the template themselves.
            if (ignoreSelectionChanged) return;

            // A read-only document has no active template, so actions that need one show their
            // warning.
            if (IsReadonly)
            {
                ActiveTemplate = null;
            }
            else
            {
                ActiveTemplate = Initialize(ActiveTemplate, false);
            }
        }

        /// <summary>
        /// Start number changed in the UI.
        /// </summary>
        /// <param name="text">New start number.</param>
        void IPlaybookController.StartNumberChanged(string text)
        {
            // With no active template, a change of the start number does nothing at all, not even
            // renumbering.
            if (ActiveTemplate != null)
            {
                // Text that is not a whole number, including empty text, sets the start number to
                // null.
                if (int.TryParse(text, out var digits))
                {
                    SetStartNumber(digits);
                }
                else
                {
                    SetStartNumber(null);
                }

                UpdateNumbering(null);
            }
        }

        /// <summary>
        /// Updates the selected item.
        /// </summary>
        /// <param name="selectedItem">The selected item to update with.</param>
        void IPlaybookController.UpdateItem(ILibraryItem selectedItem)
        {
            if (IsReadonly)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "The current document is read-only. Please make the document editable before updating drawings.",
                    "Document is read-only");

                return;
            }

            if (selectedItem == null)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a drawing before updating.", "No drawing selected");
                return;
            }

            // Try from the active template.
            ActiveTemplate = Initialize(ActiveTemplate, false);

            if (ActiveTemplate == null)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select and apply a template before updating items.", "No template selected");
                return;
            }

            List<string> selectedShapes = GetSelectedShapes();

            if (selectedShapes.Count <= 0)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a slot shape to update.", "No shapes selected");
                return;
            }

            if (selectedShapes.Count > 1)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select only one slot shape to update.", "Multiple shapes selected");
                return;
            }

            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Updating drawing...");
                var shape = selectedShapes[0];
                if (!TryResolveSlot(shape, "update", out var slot))
                {
                    return;
                }

                Update(slot, selectedItem);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred updating the selected drawing " + selectedItem.NameToEdit, ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Updates the selected template.
        /// </summary>
        void IPlaybookController.UpdateTemplate()
        {
            if (_selectedTemplate != null)
            {
                ActiveTemplate = UpdateTemplate(_selectedTemplate);
            }
            else
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a template before updating.", "No template selected");
            }
        }

        /// <summary>
        /// Runs a flip pass. Host subclasses may override this to wrap the pass.
        /// </summary>
        /// <param name="description">The description of the pass for the UI overlay.</param>
        /// <param name="body">The flip pass.</param>
        protected virtual void RunFlip(string description, Action body)
        {
            body();
        }

        /// <summary>
        /// Flips the selected drawing vertically.
        /// </summary>
        void IPlaybookController.FlipVertical()
        {
            if (TryGetSelectedSlot("flip vertical", out var slot))
            {
                RunFlip("vertical", () =>
                {
                    slot.Refresh(_playbookSettings.FillOptions, true, false);
                    UpdateNumbering(slot);
                });
            }
        }

        /// <summary>
        /// Flips drawings vertically on the current page.
        /// </summary>
        void IPlaybookController.FlipPageVertical()
        {
            if (TryGetPageSlots("flip vertical", out IEnumerable<ITemplateSlot> slots))
            {
                RunFlip("vertical", () =>
                {
                    foreach (var slot in slots)
                    {
                        slot.Refresh(_playbookSettings.FillOptions, true, false);
                    }

                    UpdateNumbering(slots.FirstOrDefault());
                });
            }
        }

        /// <summary>
        /// Flips drawings vertically in the document.
        /// </summary>
        void IPlaybookController.FlipDocumentVertical()
        {
            if (TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots))
            {
                RunFlip("vertical", () =>
                {
                    foreach (var slot in slots)
                    {
                        slot.Refresh(_playbookSettings.FillOptions, true, false);
                    }

                    UpdateNumbering(slots.FirstOrDefault());
                });
            }
            else
            {
                ServiceRegistry.AlertService.ShowWarning("No drawings found to flip vertical.", "No drawings found");
            }
        }

        /// <summary>
        /// Flips the selected drawing horizontally.
        /// </summary>
        void IPlaybookController.FlipHorizontal()
        {
            if (TryGetSelectedSlot("flip horizontal", out var slot))
            {
                RunFlip("horizontal", () =>
                {
                    slot.Refresh(_playbookSettings.FillOptions, false, true);
                    UpdateNumbering(slot);
                });
            }
        }

        /// <summary>
        /// Flips drawings horizontally on the current page.
        /// </summary>
        void IPlaybookController.FlipPageHorizontal()
        {
            if (TryGetPageSlots("flip horizontal", out IEnumerable<ITemplateSlot> slots))
            {
                RunFlip("horizontal", () =>
                {
                    foreach (var slot in slots)
                    {
                        slot.Refresh(_playbookSettings.FillOptions, false, true);
                    }

                    UpdateNumbering(slots.FirstOrDefault());
                });
            }
        }

        /// <summary>
        /// Flips drawings horizontally in the document.
        /// </summary>
        void IPlaybookController.FlipDocumentHorizontal()
        {
            if (TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots))
            {
                RunFlip("horizontal", () =>
                {
                    foreach (var slot in slots)
                    {
                        slot.Refresh(_playbookSettings.FillOptions, false, true);
                    }

                    UpdateNumbering(slots.FirstOrDefault());
                });
            }
            else
            {
                ServiceRegistry.AlertService.ShowWarning("No drawings found to flip horizontal.", "No drawings found");
            }
        }

        /// <summary>
        /// A layout was applied in the UI.
        /// </summary>
        void IPlaybookController.LayoutApplied()
        {
            UpdateNumbering(null);
            ActiveTemplate = Initialize(ActiveTemplate, true);
        }

        /// <summary>
        /// Warns the user that the drawing could not be put in a slot.
        /// </summary>
        private void WarnNoEmptySlot()
        {
            // The template name is quoted in the message only when a template is selected;
            // otherwise that part is empty.
            var templateName = _selectedTemplate != null ? " '" + _selectedTemplate.NameToEdit + "'" : "";

            if (_noSlotReason == NoSlotReason.NoDrawingArea)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "The template" + templateName + " has a slot with a title or count but no drawing area, so the play cannot be added to it. Add a drawing shape to the slot in the Template Editor, or select another template.",
                    "No drawing area");
            }
            else
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "There is no empty slot to put the drawing in. Check the selected template" + templateName + " or select another one.",
                    "No empty slot");
            }

            // Puts the reason back to the default after warning, so a later failure does not show
            // a stale message about the drawing area.
            _noSlotReason = NoSlotReason.NoEmptySlot;
        }

        /// <summary>
        /// Adds the item to the next empty slot.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <returns>The filled slot, or <c>null</c> if there is none.</returns>
        private ITemplateSlot AddToSlot(ILibraryItem item)
        {
            return AddToSlot(item, false, false);
        }

        /// <summary>
        /// Adds the item to the next empty slot, adding a template page when the current one is full.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <param name="flipHorizontal"><c>True</c> to flip the drawing horizontally.</param>
        /// <param name="flipVertical"><c>True</c> to flip the drawing vertically.</param>
        /// <returns>The filled slot, or <c>null</c> if there is none.</returns>
        private ITemplateSlot AddToSlot(ILibraryItem item, bool flipHorizontal, bool flipVertical)
        {
            // The reason is reset on every call, so a NoDrawingArea from an earlier add does not
            // decide the warning for this one.
            _noSlotReason = NoSlotReason.NoEmptySlot;

            // With no active template the initialization is forced; otherwise the existing
            // template is only refreshed from the current selection.
            if (ActiveTemplate == null)
            {
                ActiveTemplate = Initialize(null, true);
            }
            else
            {
                ActiveTemplate = Initialize(ActiveTemplate, false);
            }

            if (ActiveTemplate == null)
            {
                return null;
            }

            // When the current page has no empty slot, a new page is added from the selected
            // template and the search is repeated once on it.
            var slot = ActiveTemplate.GetNextEmptySlot();
            if (slot == null)
            {
                ActiveTemplate = AddTemplate(_selectedTemplate);
                slot = ActiveTemplate?.GetNextEmptySlot();
            }

            if (slot == null)
            {
                var log = ServiceRegistry.AddInLogService;
                if (log.IsDebugEnabled)
                {
                    log.AddDebug("Add to slot: the new template page has no empty slot.", new
                    {
                        Template = _selectedTemplate?.FilePath,
                        SlotCount = ActiveTemplate?.Slots.Count,
                        Item = item?.Name
                    });
                }

                _noSlotReason = NoSlotReason.NoEmptySlot;
                return null;
            }

            // A slot without a container has a title or a count but nowhere to draw. This is
            // recorded so WarnNoEmptySlot can explain it.
            if (string.IsNullOrEmpty(slot.Container))
            {
                _noSlotReason = NoSlotReason.NoDrawingArea;
                return null;
            }

            // Update clears the slot, fills it and renumbers it. A flip therefore has to come
            // after it, as a refresh of the filled drawing.
            Update(slot, item);

            if (flipVertical || flipHorizontal)
            {
                slot.Refresh(_playbookSettings.FillOptions, flipVertical, flipHorizontal);
            }

            return slot;
        }

        /// <summary>
        /// Tries to skip the numbering of the selected slot.
        /// </summary>
        /// <param name="pressed"><c>True</c> to skip numbering.</param>
        bool IPlaybookController.TrySkipNumbering(bool pressed)
        {
            if (TryGetSelectedSlot("skip", out var slot))
            {
                // The skip flag is set before the renumbering, so the renumbering leaves this slot
                // out.
                slot.IsNumberingSkipped = pressed;
                UpdateNumbering(slot);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries to reset the numbering of the active template.
        /// </summary>
        /// <param name="pressed"><c>True</c> to reset numbering.</param>
        bool IPlaybookController.TryResetNumbering(bool pressed)
        {
            if (ActiveTemplate != null && ActiveTemplate.ResetNumberChanged(pressed))
            {
                // Renumbering starts from the first slot of the template, so the reset applies
                // from the start.
                UpdateNumbering(ActiveTemplate.Slots.Values.FirstOrDefault());
                return true;
            }

            // The warning shows only when turning the reset on fails, not when turning it off.
            if (pressed)
            {
                ServiceRegistry.AlertService.ShowWarning("No template found to reset numbering.", "No template found");
            }

            return false;
        }

        /// <summary>
        /// The reset numbering state changed.
        /// </summary>
        void IPlaybookController.ResetNumberingChanged()
        {
            UpdateNumbering(null);
        }

        /// <summary>
        /// Gets the page names of the active file.
        /// </summary>
        List<string> IPlaybookController.GetFileNames()
        {
            return GetPageNames();
        }

        /// <summary>
        /// Exports the active file.
        /// </summary>
        void IPlaybookController.ExportFile()
        {
            var name = ActiveFilename;
            if (string.IsNullOrEmpty(name))
            {
                ServiceRegistry.AlertService.ShowWarning("No active file found to export.", "No active file");
                return;
            }

            name = Path.GetFileNameWithoutExtension(name);
            var count = Count;
            // Also catches a null count, because a comparison with null is false.
            if (!(count > 0))
            {
                ServiceRegistry.AlertService.ShowWarning(name + " has no pages to export.", "No pages found");
                return;
            }

            if (!ExportForm.TryGetExportOptions(name, count.Value, out var options))
            {
                return;
            }

            ServiceRegistry.WaitingService.ShowPanelWait("Exporting " + name + " to file " + options.Filename + "...");
            var emfs = new List<string>();
            try
            {
                var settings = options.ExportSettings;
                // Page names are read only when notes are used. A null here means no names are
                // passed to the export.
                var pageNames = settings.UseNotes ? GetPageNames() : null;

                if (settings.ExportTemplate)
                {
                    var exportService = ServiceRegistry.Get<ITemplateExportService>();
                    var extension = Path.GetExtension(options.Filename);
                    // The template export goes to a random temporary file, which is deleted once
                    // it has been turned into EMFs.
                    var templateFilePath = FileHelper.GetRandomFilePathForExtension("JALRITECExport", extension);

                    var fillOptions = _playbookSettings.FillOptions;
                    fillOptions.FlipDrawingLos = settings.FlipLos;

                    exportService.ActiveFileToNewTemplate(settings.SelectedTemplate, templateFilePath, fillOptions, options.Range);
                    emfs = ServiceRegistry.ExportService.FileToEmfs(templateFilePath);
                    // The transposed pages hold other plays than the pages of the same number, so
                    // they are named for the plays they hold.
                    if (pageNames != null) pageNames = MileNor.Playbook.Core.Template.PlaybookFileMetadataRewriter.GetPagePlayNames(templateFilePath);
                    FileHelper.SafeDeleteFile(templateFilePath);

                    var powerPointFile = AsposeSlidesHelper.EmfsToPowerPointTemplate(options.Filename, emfs, settings.SlideSize);
                    AsposeSlidesHelper.Export(powerPointFile, settings.ExportFolder, settings.PageFile, settings.FileType, pageNames, settings.NumberPrefix, null, null);
                    PlayIndexChanges.FolderChanged(settings.ExportFolder);
                    FileHelper.SafeDeleteFile(powerPointFile);
                }
                else
                {
                    emfs = ServiceRegistry.ExportService.ActiveFileToEmfs(options.Range);
                    var powerPointFile = AsposeSlidesHelper.EmfsToPowerPointTemplate(options.Filename, emfs, settings.SlideSize);

                    // Only the names of the exported pages are used.
                    if (pageNames != null && options.Range != null && options.Range.Length != 0)
                    {
                        // The range is one-based. For example, with names [A, B, C] and range {2,
                        // 5}, the names become [B, null], because 5 is past the end.
                        var allPageNames = pageNames;
                        pageNames = options.Range
                            .Select(page => page >= 1 && page <= allPageNames.Count ? allPageNames[page - 1] : null)
                            .ToList();
                    }

                    AsposeSlidesHelper.Export(powerPointFile, settings.ExportFolder, settings.PageFile, settings.FileType, pageNames, settings.NumberPrefix, null, null);
                    PlayIndexChanges.FolderChanged(settings.ExportFolder);
                    FileHelper.SafeDeleteFile(powerPointFile);
                }

                // The wait panel is hidden before the question box so the box is not covered. The
                // later Hide calls also cover the error path.
                ServiceRegistry.WaitingService.Hide();
                if (XtraMessageBox.Show("Export has successfully completed.  Did you want to view the output folder?", "Export Completed", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    FileHelper.ExploreFolder(settings.ExportFolder, true);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleException("An error occurred exporting the file " + name + ".", ex);
            }
            finally
            {
                // The EMF files are always deleted, even when the export failed partway through.
                foreach (var emf in emfs)
                {
                    FileHelper.SafeDeleteFile(emf);
                }

                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Converts the active file to a PowerPoint template.
        /// </summary>
        void IPlaybookController.ConvertToPowerPoint()
        {
            var name = ActiveFilename;
            if (string.IsNullOrEmpty(name))
            {
                ServiceRegistry.AlertService.ShowWarning("No active file found to convert.", "No active file");
                return;
            }

            name = Path.GetFileNameWithoutExtension(name);
            var count = Count;
            if (!(count > 0))
            {
                ServiceRegistry.AlertService.ShowWarning(name + " has no pages to convert.", "No pages found");
                return;
            }

            var settings = Settings.LoadPowerPointSettings();
            if (settings == null)
            {
                ServiceRegistry.AlertService.ShowWarning("Could not find PowerPoint settings, cannot convert.", "No PowerPoint Settings");
                return;
            }

            var libraries = settings.Libraries["Templates"];
            if (libraries == null || libraries.Count == 0)
            {
                ServiceRegistry.AlertService.ShowWarning("No PowerPoint template libraries found, cannot convert.", "No PowerPoint Libraries");
                return;
            }

            if (!ConvertDocumentToPowerPointForm.TryGetConvertOptions(libraries, out var options))
            {
                return;
            }

            var waitText = "Converting " + name + " to PowerPoint template " + Path.GetFileNameWithoutExtension(options.Template) + "...";
            ServiceRegistry.WaitingService.ShowPanelWait(waitText);
            try
            {
                var exportService = ServiceRegistry.Get<ITemplateExportService>();
                // The range covers every page, from the page count.
                var items = exportService.GetItemsFromActiveFile(ExportRange.GetRangeForCount(count.Value));

                // Missing files are resolved with the wait panel hidden.
                ServiceRegistry.WaitingService.Hide();
                items = ResolveMissingItemPaths(items);
                ServiceRegistry.WaitingService.ShowPanelWait(waitText);
                // Paths are normalized after the user has located any missing files, so the
                // located paths are resolved too.
                items = NormalizeItemPaths(items);

                if (items.Count > 0)
                {
                    PowerPointTemplateExportService.ItemsToPowerPointTemplate(options.Template, items, options.Filename, false, _playbookSettings.FillOptions);
                    PlayIndexChanges.FileChanged(options.Filename);
                    ServiceRegistry.WaitingService.Hide();
                    FileHelper.OpenFileWaitForSync(options.Filename, "Conversion has successfully completed.  Did you want to view the new file " + options.Filename + "?", "Conversion Completed", 4, 5000, 500);
                }
                else
                {
                    ServiceRegistry.WaitingService.Hide();
                    ServiceRegistry.AlertService.ShowWarning("No files where found, please ensure the active document has JALRITEC Templates.", "No Files");
                }
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Converts the active file to another template.
        /// </summary>
        void IPlaybookController.ConvertTemplate()
        {
            var name = ActiveFilename;
            if (string.IsNullOrEmpty(name))
            {
                ServiceRegistry.AlertService.ShowWarning("No active file found to export.", "No active file");
                return;
            }

            name = Path.GetFileNameWithoutExtension(name);
            var count = Count;
            if (!(count > 0))
            {
                ServiceRegistry.AlertService.ShowWarning(name + " has no pages to export.", "No pages found");
                return;
            }

            if (!ConvertDocumentTemplateForm.TryGetConvertOptions(out var options))
            {
                return;
            }

            ServiceRegistry.WaitingService.ShowPanelWait("Converting " + name + " to template " + Path.GetFileNameWithoutExtension(options.Template) + "...");
            try
            {
                var exportService = ServiceRegistry.Get<ITemplateExportService>();

                var fillOptions = _playbookSettings.FillOptions;
                fillOptions.FlipDrawingLos = options.FlipLos;

                var range = ExportRange.GetRangeForCount(count.Value);
                exportService.ActiveFileToNewTemplate(options.Template, options.Filename, fillOptions, range);
                PlayIndexChanges.FileChanged(options.Filename);
                FileHelper.OpenFileWaitForSync(options.Filename, "Conversion has successfully completed.  Did you want to view the new file " + options.Filename + "?", "Conversion Completed", 4, 5000, 500);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred converting the file " + name + ".", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Merges files selected by the user.
        /// </summary>
        void IPlaybookController.MergeFiles()
        {
            try
            {
                if (MergeFilesForm.TryGetFilesToMerge(out var options))
                {
                    var waitText = options.MergeIntoActiveDocument
                        ? "Merging files into the open document..."
                        : "Merging files to " + Path.GetFileNameWithoutExtension(options.OutputFile) + "...";
                    ServiceRegistry.WaitingService.ShowPanelWait(waitText);

                    string mergedFile;
                    try
                    {
                        // The wait panel is hidden before the result is shown, whether or not the
                        // merge succeeded.
                        mergedFile = MergeFiles(options);
                    }
                    finally
                    {
                        ServiceRegistry.WaitingService.Hide();
                    }

                    if (options.MergeIntoActiveDocument)
                    {
                        ServiceRegistry.AlertService.ShowSuccess("The selected files were merged into " + Path.GetFileName(mergedFile) + ".", "Merge Completed");
                    }
                    else
                    {
                        FileHelper.OpenFileWaitForSync(mergedFile, "Merge has successfully completed.  Did you want to view the new file " + Path.GetFileName(mergedFile) + "?", "Merge Completed", 4, 5000, 500);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred merging the files.", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Exports the pages and plays of a file to Excel.
        /// </summary>
        void IPlaybookController.ExportToExcel()
        {
            try
            {
                var filename = ActiveFilename;
                if (string.IsNullOrEmpty(filename))
                {
                    ServiceRegistry.AlertService.ShowWarning("No active file found to export.", "No active file");
                    return;
                }

                if (!ExportToExcelForm.TryGetOptions(filename, out var options))
                {
                    return;
                }

                ServiceRegistry.WaitingService.ShowPanelWait("Reading " + Path.GetFileName(options.SourceFile) + "...");
                IList<ExcelExportPage> pages;
                int pageCount;
                try
                {
                    // Plays are read only when a column needs play data. A name-only export reads
                    // just the pages.
                    var readPlays = options.IncludeTitle || options.IncludeFileName || options.IncludeFullPath;
                    pages = ReadExcelExportPages(options.SourceFile, options.Range, readPlays, out pageCount);
                }
                finally
                {
                    ServiceRegistry.WaitingService.Hide();
                }

                var unit = AddInSettings.OfficeType == "vis" ? "pages" : "slides";
                var sourceName = Path.GetFileName(options.SourceFile);
                if (pages.Count == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning($"Nothing to export. {sourceName} has {pageCount} {unit}.", "Export to Excel");
                    return;
                }

                // Out-of-range numbers cause only this warning. The pages that were read are still
                // exported.
                if (options.Range != null && options.Range.Any(n => n < 1 || n > pageCount))
                {
                    ServiceRegistry.AlertService.ShowWarning($"{sourceName} has {pageCount} {unit}. Numbers outside 1-{pageCount} were skipped.", "Export to Excel");
                }

                var table = BuildExcelExportTable(options, pages);
                ServiceRegistry.Get<IExportDataTableService>().WriteDataTable(options.OutputFile, Path.GetFileNameWithoutExtension(options.SourceFile), table);
                FileHelper.OpenFileWaitForSync(options.OutputFile, "Export to Excel has completed.  Did you want to open " + Path.GetFileName(options.OutputFile) + "?", "Export Completed", 4, 5000, 500);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred exporting to Excel.", ex);
            }
        }

        /// <summary>
        /// Builds the table for an Excel export, one row per play.
        /// </summary>
        /// <param name="options">The export options.</param>
        /// <param name="pages">The pages to export.</param>
        /// <returns>The table.</returns>
        private static DataTable BuildExcelExportTable(ExportToExcelOptions options, IList<ExcelExportPage> pages)
        {
            var nameColumn = ServiceRegistry.Get<IPlaybookUIController>().ExportUIText.ExcelNameColumn;
            var table = new DataTable();

            if (options.IncludeName) table.Columns.Add(nameColumn, typeof(string));
            if (options.IncludeTitle) table.Columns.Add("Title", typeof(string));
            if (options.IncludeFileName) table.Columns.Add("File Name", typeof(string));
            if (options.IncludeFullPath) table.Columns.Add("Full Path", typeof(string));

            foreach (var page in pages)
            {
                // A page without plays still gets a row.
                var plays = page.Plays.Count > 0
                    ? page.Plays
                    : new List<ExcelExportPlay> { new ExcelExportPlay() };

                foreach (var play in plays)
                {
                    // Play paths are converted to local paths before the file name and full path
                    // columns are filled. A missing path gives empty cells.
                    var localPath = string.IsNullOrEmpty(play.FilePath) ? string.Empty : OneDriveHelper.ToLocalPath(play.FilePath);
                    var row = table.NewRow();

                    if (options.IncludeName) row[nameColumn] = page.Name?.Trim() ?? string.Empty;
                    if (options.IncludeTitle) row["Title"] = play.Title?.Trim() ?? string.Empty;
                    if (options.IncludeFileName) row["File Name"] = string.IsNullOrEmpty(localPath) ? string.Empty : Path.GetFileName(localPath);
                    if (options.IncludeFullPath) row["Full Path"] = localPath;

                    table.Rows.Add(row);
                }
            }

            return table;
        }

        /// <summary>
        /// Fills the slot with the item.
        /// </summary>
        /// <param name="slot">The slot.</param>
        /// <param name="item">The item.</param>
        private void Update(ITemplateSlot slot, ILibraryItem item)
        {
            // The slot is cleared before it is filled, so no earlier drawing stays behind under
            // the new one.
            slot.Clear(false);
            slot.Fill(item, _playbookSettings.FillOptions, null);
            UpdateNumbering(slot);
        }

        /// <summary>
        /// Tries to find the slots on the current page.
        /// </summary>
        /// <param name="text">The name of the action.</param>
        /// <param name="slots">The enumeration of slots.</param>
        private bool TryGetPageSlots(string text, out IEnumerable<ITemplateSlot> slots)
        {
            var toRetun = false;
            slots = null;

            if (ActiveTemplate != null)
            {
                // The filter is lazy. Count() enumerates it here, and each caller enumerates it
                // again, so the template's slots must not change between these two steps.
                slots = ActiveTemplate.Slots.Values.Where(s => s.IsFilled && !s.IsBlank);
                if (slots.Count() == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning("No drawings found to " + text + ".", "No drawings found");
                }
                else
                {
                    toRetun = true;
                }
            }
            else
            {
                ServiceRegistry.AlertService.ShowWarning("No drawings found to " + text + ".", "No drawings found");
            }

            return toRetun;
        }

        /// <summary>
        /// Add from the active page to the current set of items to add.
        /// </summary>
        IEnumerable<ILibraryItem> IPlaybookController.AddFromPage()
        {
            IEnumerable<ILibraryItem> advancedItems;

            try
            {
                var exportService = ServiceRegistry.Get<ITemplateExportService>();
                var items = exportService.GetItemsFromActivePage();

                if (items.Count > 0)
                {
                    // Only items with CanFill are kept. The filter is lazy and runs when the
                    // caller enumerates the result.
                    advancedItems = items.Where(x => x.CanFill);
                }
                else
                {
                    ServiceRegistry.AlertService.ShowWarning("No drawings found to add from current page.", "No drawings found");
                    advancedItems = new List<ILibraryItem>();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred adding items from the current page.", ex);
                advancedItems = new List<ILibraryItem>();
            }

            return advancedItems;
        }

        /// <summary>
        /// Add from the active document to the current set of items to add.
        /// </summary>
        IEnumerable<ILibraryItem> IPlaybookController.AddFromDocument()
        {
            IEnumerable<ILibraryItem> advancedItems;

            try
            {
                var exportService = ServiceRegistry.Get<ITemplateExportService>();
                var items = exportService.GetItemsFromActiveFile();

                if (items.Count > 0)
                {
                    advancedItems = items.Where(x => x.CanFill);
                }
                else
                {
                    ServiceRegistry.AlertService.ShowWarning("No drawings found to add from the current file.", "No drawings found");
                    advancedItems = new List<ILibraryItem>();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred adding items from the current document.", ex);
                advancedItems = new List<ILibraryItem>();
            }

            return advancedItems;
        }

        /// <summary>
        /// Updates the current page with the supplied items.
        /// </summary>
        /// <param name="advancedItems">The enumeration of items.</param>
        void IPlaybookController.UpdatePage(IEnumerable<ILibraryItem> advancedItems)
        {
            try
            {
                var exportService = ServiceRegistry.Get<ITemplateExportService>();
                exportService.UpdateActivePage(advancedItems, _playbookSettings.FillOptions);
                // The page is renumbered and then the template re-initialized by force, because
                // the host content was replaced.
                UpdateNumbering();
                ActiveTemplate = Initialize(ActiveTemplate, true);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred updating the current page.", ex);
            }
        }

        /// <summary>
        /// Updates the current document with the supplied items.
        /// </summary>
        /// <param name="advancedItems">The enumeration of items.</param>
        void IPlaybookController.UpdateDocument(IEnumerable<ILibraryItem> advancedItems)
        {
            try
            {
                var exportService = ServiceRegistry.Get<ITemplateExportService>();
                exportService.UpdateActiveDocument(advancedItems, _playbookSettings.FillOptions);
                UpdateNumbering();
                ActiveTemplate = Initialize(ActiveTemplate, true);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred updating the current file.", ex);
            }
        }

        /// <summary>
        /// Adds the items as drawings to the open document.
        /// </summary>
        void IPlaybookController.AddToDocument(IEnumerable<ILibraryItem> advancedItems)
        {
            AddToDocument(advancedItems, false, false);
        }

        /// <summary>
        /// Adds the items as drawings to the open document.
        /// </summary>
        void IPlaybookController.AddToDocument(IEnumerable<ILibraryItem> advancedItems, bool flipHorizontal, bool flipVertical)
        {
            AddToDocument(advancedItems, flipHorizontal, flipVertical);
        }

        private void AddToDocument(IEnumerable<ILibraryItem> advancedItems, bool flipHorizontal, bool flipVertical)
        {
            try
            {
                if (IsReadonly)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "The current file is read-only, cannot add drawings.",
                        "File is read-only");

                    return;
                }

                var addedCount = 0;
                foreach (var selectedItem in advancedItems)
                {
                    // The same choice is made for every item, so a batch may put some items on new
                    // pages and others in slots if the editor's visibility changes.
                    if (PlayEditorUIController.PlayEditorVisible && _playbookSettings.AddToNewPage)
                    {
                        AddToPage(selectedItem, flipHorizontal, flipVertical);
                    }
                    else
                    {
                        if (_selectedTemplate == null)
                        {
                            ServiceRegistry.AlertService.ShowWarning("Please select a template before adding drawings.", "No template selected");
                            // Returning here skips the batch renumbering below. A break instead
                            // still renumbers the items added before it.
                            return;
                        }

                        if (AddToSlot(selectedItem, flipHorizontal, flipVertical) == null)
                        {
                            WarnNoEmptySlot();
                            // The batch stops at the first item that finds no slot, so later items
                            // are not tried.
                            break;
                        }
                    }

                    addedCount++;
                    // The resource probe logs every 10 items, so long batches leave progress
                    // entries.
                    if (addedCount % 10 == 0) ProcessResourceProbe.Log($"after adding {addedCount} drawings of a batch");
                }

                UpdateNumbering();
                ProcessResourceProbe.Log($"after adding a batch of {addedCount} drawings");
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred adding drawings", ex);
            }
        }

        /// <summary>
        /// Converts list of play book plays to play book play list that will be rendered.
        /// </summary>
        /// <param name="plays">The plays.</param>
        /// <returns>Play book play list.</returns>
        List<PlayBookPlayList> IPlaybookController.ToPlayList(IEnumerable<Play> plays)
        {
            // plays.Count() is evaluated for every element, so the sequence is enumerated once per
            // play. Every play gets the same width, based on the total.
            return plays.Select((play, i) => new PlayBookPlayList()
            {
                PlayId = play.Id, 
                FormattedNo = string.Format(BuildPlayNumberFormat(plays.Count()), i + 1) 
            }).ToList();
        }

        /// <summary>
        /// Converts the active playbook to play book play list that will be rendered.
        /// </summary>
        /// <param name="editName">The file name for the base PQP.</param>
        /// <param name="exportRange">The export range.</param>
        /// <param name="tempFolder">The temporary folder.</param>
        /// <param name="pageNames">The page names.</param>
        /// <returns>Play book play list.</returns>
        List<PlayBookPlayList> IPlaybookController.PlaybookToPlayList(string editName, int[] exportRange, string tempFolder, IReadOnlyList<string> pageNames)
        {
            try
            {
                using (var documentSlots = GetDocumentSlots(exportRange))
                {
                    return PlaybookToPlayList(documentSlots, editName, exportRange, tempFolder, pageNames);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred creating the play list from the playbook.", ex);
                return new List<PlayBookPlayList>();
            }
        }

        /// <summary>
        /// Converts a transformed playbook to play book play list that will be rendered.
        /// </summary>
        /// <param name="playbookName">The playbook name to get the Play list from</param>
        /// <param name="editName">The file name for the base PQP.</param>
        /// <param name="exportRange">The export range.</param>
        /// <param name="tempFolder">The temporary folder.</param>
        /// <param name="pageNames">The page names.</param>
        /// <returns>Play book play list.</returns>
        List<PlayBookPlayList> IPlaybookController.PlaybookToPlayList(string playbookName, string editName, int[] exportRange, string tempFolder, IReadOnlyList<string> pageNames)
        {
            try
            {
                using (var documentSlots = GetDocumentSlots(playbookName, exportRange))
                {
                    return PlaybookToPlayList(documentSlots, editName, exportRange, tempFolder, pageNames);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred creating the play list from the transformed playbook.", ex);
                return new List<PlayBookPlayList>();
            }
        }

        /// <summary>
        /// Tries to get the root package folder.
        /// </summary>
        /// <param name="partner">The partner id</param>
        /// <param name="packageRootResponse">The package root folder response.</param>
        /// <returns><c>True</c> if the package root folder returned; otherwise <c>False</c>.</returns>
        private bool TryGetPackageRoot(string partner, out PackageRootResponse packageRootResponse)
        {
            packageRootResponse = null;

            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Loading...");
                var packageAPI = ServiceRegistry.Get<IPackageAPI>();
                packageRootResponse = packageAPI.GetRootPackage(partner);
                
                // Success needs both a response and its Success flag. A null response gives a null
                // Message in the warning.
                return packageRootResponse != null && packageRootResponse.Success;
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Manage the package users.
        /// </summary>
        /// <param name="partner">The partner id</param>
        void IPlaybookController.ManagePackageUsers(string partner)
        {
            if (TryGetPackageRoot(partner, out PackageRootResponse packageRootResponse))
            {
                MileNor.Integrations.Core.Forms.IntegrationPackageUserForm.ManageUsers(packageRootResponse.Data.PackageFolderId);
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning("There was a problem getting the root package folder " + packageRootResponse?.Message);
            }
        }

        /// <summary>
        /// Manage the package groups.
        /// </summary>
        void IPlaybookController.ManagePackageGroups(string partner)
        {
            if (TryGetPackageRoot(partner, out var packageRootResponse))
            {
                MileNor.Integrations.Core.Forms.IntegrationPackageGroupForm.ManageGroups(packageRootResponse.Data.PackageFolderId);
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning("There was a problem getting the root package folder " + packageRootResponse?.Message);
            }
        }

        /// <summary>
        /// Creates a player package from the playbook.
        /// </summary>
        /// <param name="partner">The partner id.</param>
        /// <param name="columnSet">The column set.</param>
        void IPlaybookController.PlaybookToPlayerPackage(string partner, JALRITECColumnSet columnSet)
        {
            try
            {
                if (TryGetPackageRoot(partner, out var packageRootResponse))
                {
                    var packageParent = new FolderItem()
                    {
                        Name = packageRootResponse.Data.Name,
                        FolderItemId = packageRootResponse.Data.FolderItemId,
                        HasChildren = packageRootResponse.Data.HasChildren
                    };

                    if (MileNor.Integrations.Core.Forms.IntegrationPackageForm.TryGetUploadOptions(partner, Path.GetFileNameWithoutExtension(ActiveFilename), packageRootResponse.Data.PackageFolderId, packageParent, out var uploadOptions))
                    {
                        try
                        {
                            ServiceRegistry.WaitingService.ShowPanelWait("Creating player package...");
                            var tempFolderName = FileHelper.MakeValidFileName($"{partner}-{uploadOptions.PackageName}", "_");
                            var tempFolderPath = FileHelper.GetTemporaryFolderPath(tempFolderName);
                            // A null range takes all pages. The slots are disposed when the upload
                            // finishes or fails.
                            using (var documentSlots = GetDocumentSlots(null))
                            {
                                var playList = PlaybookToPlayList(documentSlots, uploadOptions.PackageName, null, tempFolderPath);

                                var packageService = ServiceRegistry.Get<MileNor.Integrations.Core.Interfaces.IPackageService>();
                                packageService.Upload(uploadOptions, columnSet, playList, tempFolderPath);
                            }
                        }
                        finally
                        {
                            ServiceRegistry.WaitingService.Hide();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred creating the player package from the playbook.", ex);
            }
        }

        /// <summary>
        /// Creating a player package from a transformed playbook by name does nothing.
        /// </summary>
        /// <param name="partner">The partner id.</param>
        /// <param name="playbookName">The name of the playbook.</param>
        /// <param name="columnSet">The column set.</param>
        void IPlaybookController.PlaybookToPlayerPackage(string partner, string playbookName, JALRITECColumnSet columnSet)
        {
        }

        /// <summary>
        /// Creates a player package from a playbook within a folder.
        /// </summary>
        /// <param name="partner">The partner id.</param>
        /// <param name="folder">The folder where the customer wants to store the package.</param>
        /// <param name="packageName">The package name.</param>
        /// <param name="columnSet">The column set.</param>
        /// <param name="range">The range of plays.</param>
        void IPlaybookController.PlaybookToPlayerPackage(string partner, string folder, string packageName, JALRITECColumnSet columnSet, int[] range)
        {
            try
            {
                // The partner and the package name together make up the temp folder name, with
                // invalid characters replaced by "_".
                var tempFolderName = FileHelper.MakeValidFileName($"{partner}-{packageName}", "_");
                var tempFolderPath = FileHelper.GetTemporaryFolderPath(tempFolderName);
                using (var documentSlots = GetDocumentSlots(range))
                {
                    var playList = PlaybookToPlayList(documentSlots, packageName, range, tempFolderPath);

                    var playbookPackage = PlaybookPackage.ToPackage(partner, packageName, columnSet, playList, tempFolderPath);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred creating the player package from the playbook.", ex);
            }
        }

        /// <summary>
        /// Creates a player package from a transformed playbook within a folder.
        /// </summary>
        /// <param name="partner">The partner id.</param>
        /// <param name="playbookName">The playbook name.</param>
        /// <param name="folder">The folder where the customer wants to store the package.</param>
        /// <param name="packageName">The package name.</param>
        /// <param name="columnSet">The column set.</param>
        /// <param name="range">The range of plays.</param>
        void IPlaybookController.PlaybookToPlayerPackage(string partner, string playbookName, string folder, string packageName, JALRITECColumnSet columnSet, int[] range)
        {
            try
            {
                var tempFolderName = FileHelper.MakeValidFileName($"{partner}-{packageName}", "_");
                var tempFolderPath = FileHelper.GetTemporaryFolderPath(tempFolderName);
                using (var documentSlots = GetDocumentSlots(playbookName, range))
                {
                    var playList = PlaybookToPlayList(documentSlots, packageName, range, tempFolderPath);

                    var playbookPackage = PlaybookPackage.ToPackage(partner, packageName, columnSet, playList, tempFolderPath);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred creating the player package from the transformed playbook.", ex);
            }
        }

        /// <summary>
        /// Converts the slots from a document to play book play list that will be rendered.
        /// </summary>
        /// <param name="documentSlots">The document slots.</param>
        /// <param name="editName">The file name for the base PQP.</param>
        /// <param name="exportRange">The export range.</param>
        /// <param name="tempFolder">The temporary folder.</param>
        /// <param name="pageNames">The page names in page order, or <c>null</c>.</param>
        /// <returns>Play book play list.</returns>
        private List<PlayBookPlayList> PlaybookToPlayList(DocumentSlots documentSlots, string editName, int[] exportRange, string tempFolder, IReadOnlyList<string> pageNames=null)
        {
            var playList = new List<PlayBookPlayList>();

            // loop is the zero-based page position used to index pageNames. j counts only the
            // pages that produce a page image entry.
            var loop = -1;                            
            var j = 0;

            foreach (var item in documentSlots.Items)
            {
                loop++;

                // The page names come in page order; a page past the end of the list has no name.
                var pageName = pageNames != null && loop < pageNames.Count ? pageNames[loop] : null;

                // filledSlots stays lazy and is enumerated again by Count and by AddRange below.
                var filledSlots = item.Slots.Select(x => x.VideoInfo).Where(x => x != null);
                // A page gets its own image entry when it has no slots, or when at least one slot
                // has no video. A page whose every slot has a video is represented only by its
                // videos.
                if (item.Slots.Count() == 0 || filledSlots.Count() < item.Slots.Count())
                {
                    // j starts at 1 for the first image page. With editName "Book", the slide
                    // files are "Book-1.png", "Book-2.png" and so on, and pages skipped above
                    // leave no gap.
                    j++;

                    // Without a page name, fall back to the slot's title and then its
                    // drawing file name.
                    var firstSlot = item.Slots.FirstOrDefault();
                    // Title order: the trimmed page name, then the slot title when the slot is
                    // titled, then the drawing file name without extension.
                    string title = string.IsNullOrWhiteSpace(pageName) ? null : pageName.Trim();
                    if (string.IsNullOrEmpty(title) && firstSlot != null)
                    {
                        if (firstSlot.IsTitled)
                        {
                            title = firstSlot.TitleText;
                        }

                        if (string.IsNullOrEmpty(title))
                        {
                            title = Path.GetFileNameWithoutExtension(firstSlot.Filename);
                        }
                    }

                    var slideFile = string.Format("{0}-{1}.png", editName, j);

                    // Without any page names the slide file name is the last fallback.
                    if (string.IsNullOrEmpty(title) && pageNames == null)
                    {
                        title = Path.GetFileNameWithoutExtension(slideFile);
                    }

                    string fileName = Path.GetFileName(item.DocumentImage);
                    // The page image is copied into the temp folder under its own file name,
                    // overwriting any earlier copy. SlideGuid holds that name so the entry can
                    // find the file.
                    File.Copy(item.DocumentImage, Path.Combine(tempFolder, fileName), true);
                    var pbl = new PlayBookPlayList()
                    {
                        Name = title,
                        SlideFile = slideFile,
                        SlideGuid = fileName
                    };

                    playList.Add(pbl);
                }

                // Add all the videos.
                playList.AddRange(filledSlots.Select(x => new PlayBookPlayList()
                {
                    PlayId = x.Id,
                    Name = x.Name,
                    ViewAngles = x.ViewAngles,
                    PlayAsJson = x.PlayAsJson,
                }));
            }

            // Build the formatted play numbers now that the final playbook + videos count is known.
            var format = BuildPlayNumberFormat(playList.Count);
            for (var i = 0; i < playList.Count; i++)
            {
                playList[i].FormattedNo = string.Format(format, i + 1);
            }

            return playList;
        }
        /// <summary>
        /// Pads numbers to the digit count of the total. For example, count 7 gives "{0:0}" and 1
        /// becomes "1"; count 12 gives "{0:00}" and 1 becomes "01"; count 100 gives "{0:000}".
        /// Count 0 still gives one digit.
        /// </summary>
        private string BuildPlayNumberFormat(int count)
        {
            return "{0:" + new string('0', count.ToString().Length) + "}";
        }

        /// <summary>
        /// Transforms the active playbook.
        /// </summary>
        /// <param name="transformTemplateFilePath">The path to the transform template.</param>
        /// <param name="exportRange">The export range.</param>
        /// <param name="flipDrawing"><c>True</c> if the drawing should be flipped in landscape orientation; otherwise <c>False</c>.</param>
        /// <returns>The transform file path.</returns>
        string IPlaybookController.TransformActivePlaybook(string transformTemplateFilePath, int[] exportRange, bool flipDrawing)
        {
            ServiceRegistry.WaitingService.ShowPanelWait("Transforming playbook...");
            try
            {
                var extension = Path.GetExtension(transformTemplateFilePath);
                var destinationFilePath = FileHelper.GetRandomFilePathForExtension("JALRITECTransformPlaybook", extension);

                var fillOptions = _playbookSettings.FillOptions;
                fillOptions.FlipDrawingLos = flipDrawing;

                var exportService = ServiceRegistry.Get<ITemplateExportService>();

                var items = exportService.GetItemsFromActiveFile(exportRange);
                if (items.Count > 0)
                {
                    // Resolve any missing files with the wait panel hidden, so the prompt
                    // is not put behind the modal indicator, then show the wait panel
                    // again for the actual transform.
                    ServiceRegistry.WaitingService.Hide();
                    // The missing files are resolved only when the file has items. Otherwise the
                    // whole active file is converted to the new template directly.
                    items = ResolveMissingItemPaths(items);
                    ServiceRegistry.WaitingService.ShowPanelWait("Transforming playbook...");
                    exportService.ItemsToTemplate(transformTemplateFilePath, items, destinationFilePath, false, fillOptions);
                }
                else
                {
                    exportService.ActiveFileToNewTemplate(transformTemplateFilePath, destinationFilePath, fillOptions, exportRange);
                }

                return destinationFilePath;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred transforming the active playbook.", ex);
                // The caller gets null when the transform fails, after the error has been
                // reported.
                return null;
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Renames a specific item from the library.
        /// </summary>
        /// <param name="originalItem">The original item from the library.</param>
        /// <param name="newItem">The new item from the library after a rename activity.</param>
        void IPlaybookController.RenameItem(ILibraryItem originalItem, ILibraryItem newItem)
        {
            if (ActiveTemplate != null)
            {
                // Slot filenames that match the old path, ignoring case, are switched to the new
                // path before the host renames its copy.
                foreach (var item in ActiveTemplate.Slots.Values)
                {
                    if (string.Equals(item.Filename, originalItem.FilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        item.Filename = newItem.FilePath;
                    }
                }
            }

            RenameItem(originalItem, newItem);
        }

        /// <summary>
        /// Prepares the active playbook for presenting.
        /// </summary>
        void IPlaybookController.PrepareToPresent()
        {
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Preparing playbook for presenting...");

                if (TryToPrepareToPresent(_playbookSettings.FillOptions, false, out var filePath))
                {
                    Present(filePath);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred preparing the playbook for presenting.", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Prepares the active playbook for offline.
        /// </summary>
        void IPlaybookController.PrepareForOffline()
        {
            try
            {
                var folderPicker = new FolderPicker();
                folderPicker.Title = "Select folder to export offline playbook tor";
                folderPicker.InputPath = ServiceRegistry.AddInEnvironment.AppDocumentsPath;
                if (folderPicker.ShowDialog(IntPtr.Zero, false) == true)
                {
                    var destinationFolder = folderPicker.ResultPath;

                    ServiceRegistry.WaitingService.ShowPanelWait("Preparing playbook for offline...");

                    if (TryToPrepareToPresent(_playbookSettings.FillOptions, true, out string offlinePath))
                    {
                        var source = Path.GetFileNameWithoutExtension(offlinePath);
                        var path = Path.GetDirectoryName(offlinePath);
                        var fileName = Path.Combine(destinationFolder, source + ".zip");
                        // ZipFile.CreateFromDirectory throws when the zip already exists, so an
                        // old archive is deleted first. A failed delete then shows up as the zip
                        // error.
                        if (File.Exists(fileName))
                        {
                            try
                            {
                                File.Delete(fileName);
                            }
                            catch { }
                        }

                        // The whole folder that holds the prepared file is zipped, and then the
                        // folder is deleted. A failed delete is ignored.
                        ZipFile.CreateFromDirectory(path, fileName);
                        try
                        {
                            Directory.Delete(path, true);
                        }
                        catch
                        {
                        }

                        // Close the wait panel before showing the location dialog so the
                        // modal indicator never blocks it.
                        ServiceRegistry.WaitingService.Hide();
                        MileNor.Playbook.Core.Forms.OpenFileLocationForm.ShowFileLocation("Playbook ready for offline", "The Playbook has been archived to the zip file " + Path.GetFileName(fileName) + " for offline use at the following file path:", fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred preparing the playbook for offline use.", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Gets the layers in the current active file.
        /// </summary>
        IEnumerable<string> IPlaybookController.GetLayers()
        {
            var items = ServiceRegistry.Get<ITemplateExportService>().GetItemsFromActiveFile();
            // Layer names are merged ignoring case, so "Offense" and "offense" count as one layer.
            var layers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var item in items)
            {
                foreach (var layer in item.GetLayers())
                {
                    layers.Add(layer);
                }
            }

            return layers;
        }

        private readonly List<ILibraryItem> _advanceItems = new List<ILibraryItem>();
        /// <summary>
        /// Gets the advance items.
        /// </summary>
        IEnumerable<ILibraryItem> IPlaybookController.AdvanceItems
        {
            get
            {
                return _advanceItems;
            }
        }

        /// <summary>
        /// Adds items for advance.
        /// </summary>
        /// <param name="items">The items to be added.</param>
        void IPlaybookController.AddItemsForAdvance(IEnumerable<ILibraryItem> items)
        {
            if (items != null)
            {
                // Items are appended. Nothing here removes duplicates; ClearAdvanceItems empties
                // the list.
                _advanceItems.AddRange(items);
            }
        }

        /// <summary>
        /// Clears advance items.
        /// </summary>
        void IPlaybookController.ClearAdvanceItems()
        {
            _advanceItems.Clear();
        }

        /// <summary>
        /// Re-resolves paths on items that came from the host so they target the
        /// current local sync location.
        /// </summary>
        /// <param name="items">The enumerable of items returned by the host</param>
        /// <returns>Items with normalized paths.</returns>
        private List<ILibraryItem> NormalizeItemPaths(List<ILibraryItem> items)
        {
            if (items == null || items.Count == 0) return items;

            var libraryFileService = ServiceRegistry.Get<ILibraryFileService>();
            var toReturn = new List<ILibraryItem>(items.Count);

            foreach (var item in items)
            {
                if (string.IsNullOrEmpty(item.FilePath))
                {
                    toReturn.Add(item);
                    continue;
                }

                // A path is replaced only when the file exists and resolves to a path that is not
                // empty. Otherwise the item is kept as it was.
                if (libraryFileService.TryFileExists(item.FilePath, out var exists, out var resolved)
                        && exists && !string.IsNullOrEmpty(resolved))
                {
                    var newItem = LibraryFactory.CreateItem(resolved);
                    if (item.Stencils != null)
                    {
                        newItem.Stencils = item.Stencils;
                    }
                    toReturn.Add(newItem);
                }
                else
                {
                    toReturn.Add(item); // leave unchanged if unresolvable.
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Ensure that all saved items that have a path can be located.
        /// </summary>
        /// <param name="items">The enumerable of items returned by the host</param>
        /// <returns>Items with normalized paths.</returns>
        private List<ILibraryItem> ResolveMissingItemPaths(List<ILibraryItem> items)
        {
            if (items == null || items.Count == 0) return items;

            var libraryFileService = ServiceRegistry.Get<ILibraryFileService>();
            var toReturn = new List<ILibraryItem>(items.Count);
            var missing = new List<string>();

            foreach (var item in items)
            {
                // Null items, fillable items and items without a file path are kept as they are.
                if (item == null || item.CanFill || string.IsNullOrEmpty(item.FilePath))
                {
                    toReturn.Add(item);
                    continue;
                }

                // As in NormalizeItemPaths, a resolved path is accepted only when exists is true.
                if (libraryFileService.TryFileExists(item.FilePath, out var exists, out var resolved)
                    && exists && !string.IsNullOrEmpty(resolved))
                {
                    var newItem = LibraryFactory.CreateItem(resolved);
                    if (item.Stencils != null) newItem.Stencils = item.Stencils;
                    toReturn.Add(newItem);
                    continue;
                }

                var requestedPath = item.FilePath;

                var message = $"The file below could not be found.  Would you like to locate it?{Environment.NewLine}{Environment.NewLine}{requestedPath}";
                var caption = "Source file not found";
                if (XtraMessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    using (var dialog = new OpenFileDialog())
                    {
                        dialog.Title = $"Locate {Path.GetFileName(requestedPath)}";
                        dialog.DefaultExt = FileHelper.GetExtensionNoDot(requestedPath);
                        try
                        {
                            // When no filter is known for the extension, the dialog falls back to
                            // all files.
                            dialog.Filter = OfficeSettingTypes.GetFilterByExtension(dialog.DefaultExt);
                        }
                        catch
                        {
                            dialog.Filter = "All files (*.*)|*.*";
                        }

                        dialog.FileName = Path.GetFileName(requestedPath);
                        if (dialog.ShowDialog() == DialogResult.OK
                                && !string.IsNullOrEmpty(dialog.FileName)
                                && File.Exists(dialog.FileName))
                        {
                            // Remember this mapping for the remainder of the process so
                            // subsequent lookups resolve to the user-picked location.
                            libraryFileService.AddPathMapping(requestedPath, dialog.FileName);

                            var located = LibraryFactory.CreateItem(dialog.FileName);
                            if (item.Stencils != null) located.Stencils = item.Stencils;
                            toReturn.Add(located);
                            continue;
                        }
                    }
                }

                missing.Add(requestedPath);
                // An item that was not found stays in the list, so the positions of the other
                // items do not shift.
                toReturn.Add(item); // keep the slot so numbering stays aligned.
            }

            if (missing.Count > 0)
            {
                var message = $"The following {missing.Count} source file{(missing.Count == 1 ? string.Empty : "s")} could not be located and will be skipped:{Environment.NewLine}{Environment.NewLine}{string.Join(Environment.NewLine, missing)}";
                ServiceRegistry.AlertService.ShowWarning(message, "Missing source files");
            }

            return toReturn;
        }

        /// <summary>
        /// Why an item could not be added to a slot.
        /// </summary>
        private enum NoSlotReason
        {
            /// <summary>
            /// NoEmptySlot is the default and is what a reset sets the reason back to.
            /// </summary>
            NoEmptySlot = 0,
            NoDrawingArea = 1,
        }

        #endregion
    }
}
