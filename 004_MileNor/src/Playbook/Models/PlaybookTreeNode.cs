/*
 * Models one node in the playbook tree: a root, a page or a slot. Factory methods build each kind
 * and set only the fields that kind uses. The derived flags then tell the node's state from which
 * references are present: a slot with no slot and no library item is a placeholder, a slot
 * carrying only a library item is pending, and a page carrying only a template is a pending page.
 * ApplyResolvedFilePath later refreshes a node once a new path for its file is known.
 */
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using System.Collections.Generic;
using System.IO;

namespace MileNor.Playbook.Models
{
    public class PlaybookTreeNode
    {
        public PlaybookTreeNodeType NodeType { get; set; }
        public string Caption { get; set; }
        public string ToolTip { get; set; }
        public PlaybookPageInfo PageInfo { get; set; }
        public ITemplateItem TemplateItem { get; set; }
        /// <summary>
        /// True for nodes made by ForEmptySlot, which set neither Slot nor LibraryItem.
        /// </summary>
        public bool IsPlaceholderSlot => NodeType == PlaybookTreeNodeType.Slot && Slot == null && LibraryItem == null;
        /// <summary>
        /// True for nodes made by ForTemplatePage, which have a template but no page in the
        /// document yet.
        /// </summary>
        public bool IsPendingPage => NodeType == PlaybookTreeNodeType.Page && PageInfo == null && TemplateItem != null;
        public PlaybookPageInfo ReplacesPage { get; set; }
        /// <summary>
        /// Falls back to ReplacesPage when the node has no PageInfo of its own.
        /// </summary>
        public PlaybookPageInfo DocumentPage => PageInfo ?? ReplacesPage;
        public string PendingRename { get; set; }
        public ITemplateSlot Slot { get; set; }
        public List<PlaybookTreeNode> Children { get; } = new List<PlaybookTreeNode>();
        public ILibraryItem LibraryItem { get; set; }
        /// <summary>
        /// True for nodes made by ForLibraryItem, which carry a library item instead of a slot.
        /// </summary>
        public bool IsPending => NodeType == PlaybookTreeNodeType.Slot && Slot == null && LibraryItem != null;
        public bool IsFileMissing { get; set; }
        /// <summary>
        /// The slot's filename wins over the library item's path; null when the node has neither.
        /// </summary>
        public string FilePath => Slot?.Filename ?? LibraryItem?.FilePath;
        /// <summary>
        /// With a slot, the path is written into the slot and the caption is rebuilt, so it shows
        /// the new file name after the "#index: " prefix. Any other node just takes the bare file
        /// name as its caption. Either way the tooltip becomes the full path and the missing flag
        /// is cleared.
        /// </summary>
        public void ApplyResolvedFilePath(string newPath)
        {
            if (Slot != null)
            {
                Slot.Filename = newPath;
                Caption = BuildSlotCaption(Slot);
            }
            else
            {
                Caption = System.IO.Path.GetFileName(newPath);
            }
            ToolTip = newPath;
            IsFileMissing = false;
        }

        // Total slot count for a pending template page, or -1 if not applicable / unknown.
        // Set by ForTemplatePage to drive the "(new page, 3 slots)" caption.
        public int SlotCount { get; set; } = -1;

        /// <summary>
        /// The caption is the file name without its extension, or "Playbook" when the name is null
        /// or empty.
        /// </summary>
        public static PlaybookTreeNode ForRoot(string activeFilename)
            => new PlaybookTreeNode
            {
                NodeType = PlaybookTreeNodeType.Root,
                Caption = string.IsNullOrEmpty(activeFilename)
                    ? "Playbook"
                    : System.IO.Path.GetFileNameWithoutExtension(activeFilename),
                ToolTip = activeFilename
            };

        public static PlaybookTreeNode ForPage(PlaybookPageInfo pageInfo)
            => new PlaybookTreeNode
            {
                NodeType = PlaybookTreeNodeType.Page,
                Caption = pageInfo.Name,
                PageInfo = pageInfo
            };

        public static PlaybookTreeNode ForSlot(ITemplateSlot slot)
        {
            var caption = BuildSlotCaption(slot);
            var tooltip = slot.Filename;

            return new PlaybookTreeNode
            {
                NodeType = PlaybookTreeNodeType.Slot,
                Caption = caption,
                ToolTip = tooltip,
                Slot = slot
            };
        }

        public static PlaybookTreeNode ForTemplatePage(ITemplateItem template, int slotCount = -1)
            => new PlaybookTreeNode
            {
                NodeType = PlaybookTreeNodeType.Page,
                Caption = BuildTemplatePageCaption(template.NameToEdit ?? template.Name, slotCount),
                ToolTip = template.FilePath,
                TemplateItem = template,
                SlotCount = slotCount
            };

        /// <summary>
        /// For example, name "Intro" with 3 slots gives "Intro (new slide, 3 slots)" when
        /// OfficeType is "ppt". With 1 slot the result is "Intro (new slide, 1 slot)". A count of 0
        /// or -1 drops the count, giving "Intro (new page)" outside "ppt".
        /// </summary>
        public static string BuildTemplatePageCaption(string name, int slotCount)
        {
            var unit = MileNor.Core.Models.AddInSettings.OfficeType == "ppt" ? "slide" : "page";
            return slotCount > 0
                ? $"{name} (new {unit}, {slotCount} slot{(slotCount == 1 ? "" : "s")})"
                : $"{name} (new {unit})";
        }

        public static PlaybookTreeNode ForEmptySlot(int index)
            => new PlaybookTreeNode
            {
                NodeType = PlaybookTreeNodeType.Slot,
                Caption = $"#{index}: (empty)"
            };

        public static PlaybookTreeNode ForLibraryItem(ILibraryItem item)
            => new PlaybookTreeNode
            {
                NodeType = PlaybookTreeNodeType.Slot,
                Caption = (item.NameToEdit ?? item.Name) + " (new)",
                ToolTip = item.FilePath,
                LibraryItem = item
            };

        /// <summary>
        /// The checks run in order: filename, then blank, then unfilled, then title text. For index
        /// 2 and filename "C:\a\b.docx", the caption is "#2: b.docx".
        /// </summary>
        private static string BuildSlotCaption(ITemplateSlot slot)
        {
            var prefix = $"#{slot.Index}: ";
            if (!string.IsNullOrEmpty(slot.Filename))
                return prefix + System.IO.Path.GetFileName(slot.Filename);
            if (slot.IsBlank)
                return prefix + "(blank)";
            if (!slot.IsFilled)
                return prefix + "(empty)";
            return prefix + (slot.TitleText ?? slot.Title ?? string.Empty);
        }
    }
}
