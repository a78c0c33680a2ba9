/*
 * Declares what a playbook controller must provide: numbering and document state, template
 * selection, adding and updating library items, flips and refreshes, page management, conversion
 * and export. Page members share a long page id. TryAddTemplatePage hands a new id back through
 * its out parameter, and the move, update, delete, rename and export members take one. Many
 * members return a bool in Try style, and several also give their result through an out parameter.
 * AdvanceItems is get-only, so its items are added and cleared only through AddItemsForAdvance and
 * ClearAdvanceItems.
 */
using MileNor.Core.Models.Settings;
using MileNor.Playbook.Core.Enums;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MileNor.Playbook.Interfaces
{
    public interface IPlaybookController
    {
        /// <summary>
        /// Nullable, so an implementation can report that no start number exists.
        /// StartNumberChanged takes raw text, so turning it into a number is left to the
        /// implementation.
        /// </summary>
        Nullable<int> StartNumber { get; }
        bool SkipDrawing { get; }
        bool ResetNumbering { get; }
        String ActiveFilename { get; }
        int? Count { get; }
        SizeF Size { get; }
        bool IsReadonly { get; }
        void SelectedTemplateChanged(MileNor.Playbook.Core.Interfaces.ITemplateItem item);
        ITemplateItem SelectedTemplate { get; }
        void AddTemplate();
        void UpdateTemplate();
        void StartNumberChanged(string text);
        void SelectionChanged();
        List<string> GetSelectedShapes();
        bool AddItem(ILibraryItem selectedItem);
        /// <summary>
        /// Same as the single-argument overload, plus horizontal and vertical flip flags that are
        /// applied as the item is added.
        /// </summary>
        bool AddItem(ILibraryItem selectedItem, bool flipHorizontal, bool flipVertical);
        void EditAndAddItem(ILibraryItem selectedItem);
        void UpdateItem(ILibraryItem selectedItem);
        void Clear(ClearTypes clearType);
        void InsertItem(ILibraryItem selectedItem);
        void Edit();
        void Refresh();
        void RefreshPage();
        void RefreshDocument();
        /// <summary>
        /// Each flip direction has a plain member plus page and document variants, the same three
        /// scopes as the Refresh members above.
        /// </summary>
        void FlipVertical();
        void FlipPageVertical();
        void FlipDocumentVertical();
        void FlipHorizontal();
        void FlipPageHorizontal();
        void FlipDocumentHorizontal();
        /// <summary>
        /// The host comes in as Object together with an application name string, so the signature
        /// names no host-specific type.
        /// </summary>
        void FileOpened(Object hostObj, String officeAppName);
        void SaveAs();
        /// <summary>
        /// Callers should read the out value only after the returned bool is true.
        /// </summary>
        bool TryGetSelectedSlot(string text, out ITemplateSlot slot);
        bool TryDescribeSelection(out string text);
        bool TryGetPageSlots(string text, out IEnumerable<ITemplateSlot> slots);

        bool TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots);
        bool TryGetPlaybookPages(out List<PlaybookPageInfo> pages);
        bool TryExportPageImage(long pageId, string filePath);
        bool TryExportSlotImage(ITemplateSlot slot, string filePath);
        bool TryMovePage(long pageId, int newOrdinal);
        bool TryAddTemplatePage(ITemplateItem item, out long newPageId);
        bool TryUpdateTemplatePage(long pageId, ITemplateItem item);
        bool TryDeletePage(long pageId);
        bool TryRenamePage(long pageId, string newName);
        void LayoutApplied();
        bool TrySkipNumbering(bool pressed);
        bool TryResetNumbering(bool pressed);
        void ResetNumberingChanged();
        void Duplicate();
        void ExportFile();
        List<string> GetFileNames();
        void ConvertToPowerPoint();
        void ConvertTemplate();
        void MergeFiles();
        void ExportToExcel();
        IEnumerable<ILibraryItem> AddFromPage();
        IEnumerable<ILibraryItem> AddFromDocument();
        /// <summary>
        /// These take the same ILibraryItem sequences that AddFromPage and AddFromDocument return.
        /// </summary>
        void UpdatePage(IEnumerable<ILibraryItem> advancedItems);
        void UpdateDocument(IEnumerable<ILibraryItem> advancedItems);
        void AddToDocument(IEnumerable<ILibraryItem> advancedItems);
        void AddToDocument(IEnumerable<ILibraryItem> advancedItems, Boolean flipHorizontal, Boolean flipVertical);
        List<PlayBookPlayList> ToPlayList(IEnumerable<Play> plays);
        /// <summary>
        /// pageNames is optional and defaults to null. The overload below also takes an explicit
        /// playbookPath.
        /// </summary>
        List<PlayBookPlayList> PlaybookToPlayList(string editName, int[] exportRange, string tempFolder, IReadOnlyList<string> pageNames = null);
        List<PlayBookPlayList> PlaybookToPlayList(String playbookPath,string editName, int[] exportRange, string tempFolder, IReadOnlyList<string> pageNames = null);
        void ManagePackageUsers(string partner);
        void ManagePackageGroups(string partner);
        void PlaybookToPlayerPackage(string partner, JALRITECColumnSet columnSet);
        void PlaybookToPlayerPackage(string partner, string playbookName, JALRITECColumnSet columnSet);
        /// <summary>
        /// The four overloads build up: partner and column set first, then playbook name, folder
        /// and package name, and an int[] range.
        /// </summary>
        void PlaybookToPlayerPackage(string partner, string folder, string packageName, JALRITECColumnSet columnSet,
            int[] range);
        void PlaybookToPlayerPackage(string partner, string playbookName, string folder, string packageName,
            JALRITECColumnSet columnSet, int[] range);
        string TransformActivePlaybook(string transformTemplateFilePath, int[] exportRange, bool flipDrawing);
        void RenameItem(ILibraryItem originalItem, ILibraryItem newItem);
        void PrepareToPresent();
        void PrepareForOffline();
        IEnumerable<string> GetLayers();

        IEnumerable<ILibraryItem> AdvanceItems { get; }
        void AddItemsForAdvance(IEnumerable<ILibraryItem> items);
        void ClearAdvanceItems();
    }
}
