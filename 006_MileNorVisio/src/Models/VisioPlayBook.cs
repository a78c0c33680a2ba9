/*
 * Manages a Visio playbook made of pages whose template slots hold plays, and keeps those slots,
 * their numbering and their exports in step. Window supplies the document, and ActiveTemplate
 * caches the template of the page last reported through ViewChanged. Most slot edits work on that
 * template, or on fresh Template objects built per page, and then call CacheSlots and
 * UpdateNumbering so counters match the new contents. Insert and delete walk slots across pages
 * and shift each slot's contents by one place. Other members read file names and slot info for
 * export, refill or flip plays, append pages from another file, build a PowerPoint deck with
 * Aspose.Slides, and turn video slots into playable media.
 */
using Aspose.Slides;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Enums;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using VideoInfo = MileNor.Core.VideoInfo;
using MileNor.Core.Services;
using MileNor.Core.ThunderCloud;
using MileNor.Visio.Extensions;
using MileNor.Visio.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Window = Microsoft.Office.Interop.Visio.Window;

namespace MileNor.Visio.Models
{
    public partial class VisioPlayBook : IPlayBook
    {
        /// <summary>
        /// Every member reaches the Visio document and its pages through this window, so it must
        /// stay valid for the object's lifetime.
        /// </summary>
        public Window Window { get; private set; }
        /// <summary>
        /// Flags passed to Documents.OpenEx when AppendFile opens the file whose pages are copied
        /// in.
        /// </summary>
        private const short openHiddenROFlags = 65 + 8 + 1;
        /// <summary>
        /// Document name captured at construction, shown later as the original file in the
        /// ConvertToPowerPoint completion dialog.
        /// </summary>
        private readonly string? filename = null;
        /// <summary>
        /// Template of the page last passed to ViewChanged. The members that use the null-forgiving
        /// operator on it need ViewChanged to have run first.
        /// </summary>
        internal Template? ActiveTemplate { get; set; } = null;
        /// <summary>
        /// Set only by UpdateNumbering(bool, string), and passed to every SetCounterValue call so
        /// counters show letters instead of digits.
        /// </summary>
        private bool useLettering = false;
        /// <summary>
        /// Numbering seed. UpdateNumbering and ConvertToPowerPoint both start their count at
        /// startNumber - 1.
        /// </summary>
        private int startNumber = 1;
        /// <summary>
        /// Kept only in memory, unlike startNumber, which is also stored as a document property.
        /// </summary>
        private bool resetNumberingAllPages = false;

        /// <summary>
        /// Reads the saved start number from the document sheet, falling back to 1 when the
        /// property is missing or not an integer.
        /// </summary>
        public VisioPlayBook(Window window)
        {
            Window = window;
            var doc = window.Document;
            // UpdateNumbering writes the start number as text (quoted), so it is read back as text.
            if (int.TryParse(ShapeHelper.GetUserProperyAsString(doc.DocumentSheet, "StartNumber"), out int n))
                startNumber = n;
            else
                startNumber = 1;
            filename = doc.Name;
            // The Document wrapper is released right after use. Window is kept and re-queried for
            // its document whenever one is needed.
            Marshal.ReleaseComObject(doc);
        }

        bool IPlayBook.IsFull
        {
            get
            {
                // An empty document counts as full, so result starts as true.
                var result = true;
                var document = Window.Document;
                var pages = document.Pages;
                Marshal.ReleaseComObject(document);
                if (pages != null && pages.Count > 0)
                {
                    // Pages are 1-based, so pages[pages.Count] is the last page, and only that
                    // page decides fullness.
                    var page = pages[pages.Count];
                    var template = new Template(page);
                    result = template.IsFull;
                    if (page != null) Marshal.ReleaseComObject(page);
                }
                if (pages != null) Marshal.ReleaseComObject(pages);
                return result;
            }
        }

        // this should indicate if we are in template mode, which could mean applying templates or
        // concepts later on.
        bool IPlayBook.IsTemplatePlaybook => ActiveTemplate != null ? ActiveTemplate.HasSlots : ActiveTemplate is not null;

        /// <summary>
        /// With no active template there is nowhere to place a play, so it reports full.
        /// </summary>
        bool IPlayBook.IsActiveFull => ActiveTemplate == null ? true : ActiveTemplate.IsFull;

        bool IPlayBook.ResetNumbering
        {
            get => ActiveTemplate != null ? ActiveTemplate.ResetNumbering : false;
            // Has no effect when no page is active. Otherwise the page's flag changes and the
            // whole document is renumbered, because a reset on one page changes the counts on
            // every later page.
            set
            {
                if (ActiveTemplate != null)
                {
                    ActiveTemplate.SetResetNumbering(value);
                    UpdateNumbering();
                }
            }
        }

        bool IPlayBook.ResetNumberingAllPages
        {
            get => resetNumberingAllPages;
            // The whole document is renumbered at once, so counters reflect the new mode
            // immediately.
            set
            {
                resetNumberingAllPages = value;
                UpdateNumbering();
            }
        }

        /// <summary>
        /// Views that are not Visio pages are ignored. The template is rebuilt when the page
        /// changes, or when force asks for a reload of the same page, and the old one is disposed
        /// first.
        /// </summary>
        void IPlayBook.ViewChanged(object view, bool force)
        {
            if (view is Page page)
            {
                if (ActiveTemplate != null)
                {
                    if (force || page != ActiveTemplate.Page)
                    {
                        ActiveTemplate.Dispose();
                        ActiveTemplate = null;
                        ActiveTemplate = new Template(page);
                    }
                }
                else
                {
                    ActiveTemplate = new Template(page);
                }
            }
        }

        /// <summary>
        /// Needs an active template. When GetNextAvailableSlot returns null, UpdateSlotWithPlay
        /// does nothing.
        /// </summary>
        void IPlayBook.AddPlayToNextEmptySlot(FileHelper? selectedFileInfo, FillOptions fillOptions)
        {
            if (selectedFileInfo != null)
            {
                ((IPlayBook)this).UpdateSlotWithPlay(selectedFileInfo, ActiveTemplate!.GetNextAvailableSlot(), fillOptions);
            }
        }

        /// <summary>
        /// Nothing changes unless both a file and a slot are supplied.
        /// </summary>
        void IPlayBook.UpdateSlotWithPlay(FileHelper? selectedFileInfo, ISlot? slot, FillOptions fillOptions)
        {
            if (selectedFileInfo != null && slot != null)
            {
                // PlayData is set before FillSlot, so the slot already holds the play's data when
                // it is filled.
                slot.PlayData = selectedFileInfo.PlayData;
                slot.FillSlot(selectedFileInfo.FullName, fillOptions, true, true);
                // The cached slot list is refreshed before renumbering, so numbering sees the
                // newly filled slot.
                ActiveTemplate?.CacheSlots();
                UpdateNumbering();
            }
        }

        /// <summary>
        /// Inserts a play at the target slot by pushing existing plays one slot toward the end of
        /// the document, using the nearest empty slot after the target as room. A null file leaves
        /// the target blank instead.
        /// </summary>
        void IPlayBook.InsertSlotWithPlay(FileHelper? selectedFileInfo, ISlot? slotToInsert, FillOptions fillOptions)
        {
            var document = Window.Document;
            var pages = document.Pages;
            Marshal.ReleaseComObject(document);
            var templates = new List<Template>();
            try
            {
                // With no pages, only the finally block runs.
                if (pages.Count > 0)
                {
                    var allSlots = new List<Slot>();
                    var currentPageCount = pages.Count;
                    var stopWalk = false;
                    Slot? insertSlot = null;

                    // Walks pages from the last one backwards, reading each page's slots in
                    // reverse, until the target slot is found by ParentId and Number. allSlots
                    // therefore lists slots from the document's end back to the target, and the
                    // target comes last.
                    while (!stopWalk)
                    {
                        var template = new Template(pages[currentPageCount]);
                        templates.Add(template);
                        var slots = template.GetSlotsInReverse();
                        foreach (var slot in slots)
                        {
                            allSlots.Add(slot);
                            if (slot.ParentId == slotToInsert!.ParentId
                                && slot.Number == slotToInsert!.Number)
                            {
                                insertSlot = slot;
                                stopWalk = true;
                                break;
                            }
                        }
                        currentPageCount--;
                        // Stops at the first page even when the target is never found. insertSlot
                        // then stays null and only the shifting runs.
                        if (currentPageCount == 0)
                            stopWalk = true;
                    }
                    // Finds the last entry in allSlots that is neither filled nor blank, which is
                    // the empty slot nearest after the target. Shifting starts from there, so
                    // slots beyond it keep their plays.
                    var start = 1;
                    var lastFilledSlot = allSlots.Where(x => !x.IsFilled && !x.IsBlank).LastOrDefault();
                    if (lastFilledSlot != null)
                    {
                        start = allSlots.IndexOf(lastFilledSlot) + 1;
                    }

                    // Each slot takes the contents of the next entry, which lies one place earlier
                    // in the document. Example: allSlots = [s9, s8 empty, s7, s6, s5 target] gives
                    // start 2, so s8 gets s7, s7 gets s6 and s6 gets s5, which frees s5. With no
                    // empty slot, start stays 1 and shifting begins at the document's last slot,
                    // whose contents are replaced.
                    for (currentPageCount = (short)start;
                        currentPageCount < allSlots.Count;
                        currentPageCount++)
                    {
                        allSlots[currentPageCount - 1].FillSlot(allSlots[currentPageCount], fillOptions);
                    }

                    // After the shift, the target slot receives the new play, or is blanked when
                    // no file was supplied.
                    if (insertSlot != null)
                    {
                        if (selectedFileInfo != null)
                        {
                            insertSlot.FillSlot(selectedFileInfo.FullName, fillOptions, true, true);
                        }
                        else
                        {
                            insertSlot.BlankSlot();
                        }
                    }
                }
            }
            finally
            {
                // Runs even when shifting throws, so every walked template is disposed and the
                // active page's cache and numbering are refreshed.
                foreach (var template in templates)
                {
                    template.Dispose();
                }
                if (pages != null) Marshal.ReleaseComObject(pages);
                ActiveTemplate?.CacheSlots();
                UpdateNumbering();
            }
        }

        /// <summary>
        /// Needs an active template. A null next slot is ignored by MakeSlotBlank.
        /// </summary>
        void IPlayBook.MakeBlankToNextEmptySlot()
        {
            MakeSlotBlank(ActiveTemplate!.GetNextAvailableSlot());
        }

        void IPlayBook.MakeSlotBlank(ISlot? slot)
        {
            MakeSlotBlank(slot);
        }

        /// <summary>
        /// The target is cleared first. For Leave this is all that happens. For other types, every
        /// later slot moves back one place, and the freed last slot is cleared.
        /// </summary>
        void IPlayBook.ClearSlot(ISlot? slotToDelete, DeleteType deleteType, FillOptions fillOptions)
        {
            if (slotToDelete != null)
            {
                var templates = new List<Template>();
                var document = Window.Document;
                var pages = document.Pages;
                Marshal.ReleaseComObject(document);
                // The target is cleared before anything else, so with DeleteType.Leave the slot is
                // simply emptied and nothing shifts.
                slotToDelete.ClearSlot(true);
                try
                {
                    if (pages.Count > 0 && deleteType != DeleteType.Leave)
                    {
                        var allSlots = new List<Slot>();
                        var stopWalk = false;
                        Slot? deleteSlot = null;

                        // Walks pages in document order. Once the target is seen, stopWalk stays
                        // set, so allSlots holds the target followed by every later slot in the
                        // walked range.
                        for (var page = 1; page <= pages.Count; page++)
                        {
                            var template = new Template(pages[page]);
                            templates.Add(template);
                            var slots = template.GetSlots();

                            foreach (var slot in slots)
                            {
                                if (slot.ParentId == slotToDelete.ParentId
                                    && slot.Number == slotToDelete.Number)
                                {
                                    deleteSlot = slot;
                                    stopWalk = true;
                                }

                                if (stopWalk)
                                {
                                    allSlots.Add(slot);
                                }
                            }
                            // ScrollUpPage stops after the target's page, so only that page's slots shift.
                            // ScrollUpBook continues to the end of the document.
                            if (stopWalk && deleteType == DeleteType.ScrollUpPage)
                                break;
                        }

                        // Each slot takes the next slot's contents, and the last one is then
                        // cleared. Example: target s2 followed by s3 and s4 gives s2 ← s3, s3 ←
                        // s4, and s4 cleared.
                        for (var slot = 0; slot < allSlots.Count - 1; slot++)
                        {
                            allSlots[slot].FillSlot(allSlots[slot + 1], fillOptions);
                        }

                        allSlots[allSlots.Count - 1].ClearSlot(true);
                    }
                }
                finally
                {
                    // Templates are disposed, and the cache and numbering refreshed, whether or
                    // not the shift succeeded.
                    foreach (var template in templates)
                    {
                        template.Dispose();
                    }
                    if (pages != null) Marshal.ReleaseComObject(pages);
                    ActiveTemplate?.CacheSlots();
                    UpdateNumbering();
                }
            }
        }

        /// <summary>
        /// Returns the slot for the first selected shape, in selection order, that the active
        /// template recognises. Anything that is not a Visio Selection, or a selection with no slot
        /// shapes, yields null.
        /// </summary>
        ISlot? IPlayBook.GetSlotForSelection(object selection)
        {
            ISlot? result = null;
            var visioSelection = selection as Selection;
            if (visioSelection != null)
            {
                if (visioSelection != null && visioSelection.Count > 0)
                {
                    // Visio selections are 1-based, so the loop runs from 1 to Count inclusive.
                    for (short i = 1; i <= visioSelection.Count; i++)
                    {
                        var shape = visioSelection[i];
                        var slot = ActiveTemplate?.GetSlotForShape(shape);
                        // Each shape is released right after lookup. The loop stops at the first
                        // match.
                        Marshal.ReleaseComObject(shape);
                        if (slot != null)
                        {
                            result = slot;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Has no effect when no page is active, because the call is null-conditional.
        /// </summary>
        internal void ApplyTemplate(Window template, Dictionary<int, string> textBoxes)
        {
            ActiveTemplate?.ApplyTemplate(template, textBoxes);
        }

        void IPlayBook.UpdateNumbering()
        {
            UpdateNumbering();
        }

        /// <summary>
        /// An unparseable number resets to 1. The converted number, not the raw string, is what
        /// gets saved in the StartNumber document property.
        /// </summary>
        void IPlayBook.UpdateNumbering(bool useLettering, string startNumber)
        {
            // Example without lettering: "7" gives 7 and "abc" gives 1. With lettering,
            // LetterConverter turns the text into the number.
            this.useLettering = useLettering;
            if (useLettering)
            {
                this.startNumber = LetterConverter.ToNumber(startNumber);
            }
            else
            {
                if (int.TryParse(startNumber, out int number))
                {
                    this.startNumber = number;
                }
                else
                {
                    this.startNumber = 1;
                }
            }
            var document = Window.Document;
            // Saving the value lets the constructor restore it the next time this document is
            // opened.
            DocumentHelper.SetUserProperty(document, "StartNumber", this.startNumber.ToString());
            Marshal.ReleaseComObject(document);
            // Every page is renumbered with the new seed and style.
            UpdateNumbering();
        }

        /// <summary>
        /// Covers only the active page, in the order the template returns its slots. An empty slot
        /// appears as "Play {Number}" when blanks are included, so slot 3 gives "Play 3".
        /// </summary>
        IEnumerable<string> IPlayBook.GetFileNames(bool includeBlanks)
        {
            var result = new List<string>();
            if (ActiveTemplate != null)
            {
                var slots = ActiveTemplate.GetSlots();
                foreach (var slot in slots)
                {
                    if (string.IsNullOrEmpty(slot.FileName))
                    {
                        if (includeBlanks)
                        {
                            result.Add($"Play {slot.Number}");
                        }
                    }
                    else
                    {
                        result.Add(slot.FileName);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads names straight from page shapes through TemplateHelper, without building Template
        /// objects. Page numbers are 1-based Visio indices.
        /// </summary>
        IEnumerable<string> IPlayBook.GetFileNames(int[]? pagesToExport, bool includeBlanks)
        {
            var result = new List<string>();
            var document = Window.Document;
            if (document != null)
            {
                var pages = document.Pages;
                if (pagesToExport == null)
                {
                    // A null list means every page, for example [1, 2, 3] for a three-page
                    // document.
                    pagesToExport = GetAllPlays(pages.Count);
                }
                foreach (var pageLocation in pagesToExport)
                {
                    var page = pages[pageLocation];
                    var shapes = page.Shapes;
                    var templateSlots = TemplateHelper.GetTemplateSlots(shapes, false);
                    var names = templateSlots.Values.Select(x => TemplateHelper.GetFilename(x.Container));
                    // With blanks included, empty or null names stay in the list as they are, so
                    // positions still match slots.
                    if (includeBlanks)
                    {
                        result.AddRange(names);
                    }
                    else
                    {
                        result.AddRange(names.Where(x => !string.IsNullOrEmpty(x)));
                    }
                    Marshal.ReleaseComObject(shapes);
                    Marshal.ReleaseComObject(page);
                }
                Marshal.ReleaseComObject(pages);
                Marshal.ReleaseComObject(document);
            }
            return result;
        }

        /// <summary>
        /// Always returns an empty list for Visio playbooks.
        /// </summary>
        IEnumerable<FilenamesNotes> IPlayBook.GetFileNamesAndNotes(int[]? pagesToExport)
        {
            return new List<FilenamesNotes>();
        }

        /// <summary>
        /// Renames every slot, on every page, whose stored file name exactly equals fileName. The
        /// comparison is case-sensitive.
        /// </summary>
        void IPlayBook.RenameFile(string fileName, string newFileName)
        {
            var document = Window.Document;
            if (document != null)
            {
                var pages = document.Pages;
                for (short index = 1; index <= pages.Count; index++)
                {
                    var page = pages[index];
                    var slots = TemplateHelper.GetSlots(page);
                    foreach (var slot in slots)
                    {
                        if (slot.FileName == fileName)
                        {
                            slot.FileName = newFileName;
                        }
                    }
                    Marshal.ReleaseComObject(page);
                }
                Marshal.ReleaseComObject(pages);
                Marshal.ReleaseComObject(document);

                // reset cached page
                if (ActiveTemplate != null)
                {
                    // The active template is rebuilt from the same page, so its cached slots show
                    // the new names.
                    ActiveTemplate = new Template(ActiveTemplate.Page);
                }
            }
        }

        /// <summary>
        /// Builds one SlotInfo per slot on the requested 1-based pages, including file name, LOS
        /// flip state and video info.
        /// </summary>
        IEnumerable<SlotInfo> IPlayBook.GetSlotInfo(int[]? pagesToExport, bool includeBlanks)
        {
            var result = new List<SlotInfo>();
            var document = Window.Document;
            if (document != null)
            {
                var pages = document.Pages;
                if (pagesToExport == null)
                {
                    pagesToExport = GetAllPlays(pages.Count);
                }
                foreach (var pageLocation in pagesToExport)
                {
                    var page = pages[pageLocation];
                    var shapes = page.Shapes;
                    // Each page's template is disposed at the end of its iteration by the using
                    // block.
                    using (var template = new Template(page))
                    {
                        var slots = template.GetSlots();
                        // SlotNumber is the zero-based position within its page. It is assigned
                        // before blanks are filtered out, so it keeps the slot's real position
                        // even when empty slots are left out.
                        var slotInfo = slots.Select((x, count) => new SlotInfo
                        {
                            Slot = x,
                            Filename = x.FileName,
                            FlipDrawing = x.IsFlippedLos,
                            VideoInfo = x.GetVideoInfo(),
                            SlotNumber = count
                        });
                        if (includeBlanks)
                        {
                            result.AddRange(slotInfo);
                        }
                        else
                        {
                            result.AddRange(slotInfo.Where(x => !string.IsNullOrEmpty(x.Filename)));
                        }
                    }
                    Marshal.ReleaseComObject(shapes);
                    Marshal.ReleaseComObject(page);
                }
                Marshal.ReleaseComObject(pages);
                Marshal.ReleaseComObject(document);
            }
            return result;
        }

        void IPlayBook.RefreshPlays(FillOptions fillOptions)
        {
            var document = Window.Document;
            if (document != null)
            {
                var pages = document.Pages;
                // Each page in turn is shown in the window while its plays are refilled from their
                // stored files.
                for (short page = 1; page <= pages.Count; page++)
                {
                    var pageObj = pages[page];
                    Window.Page = pageObj;
                    var template = new Template(pageObj);
                    foreach (var slot in template.GetSlots())
                    {
                        // Blank and empty slots are skipped. Only filled, non-blank slots are
                        // refilled.
                        if (!slot.IsBlank && slot.IsFilled)
                        {
                            // The shared options take each slot's own LOS flip state, so refilling
                            // keeps the drawing's current orientation.
                            fillOptions.FlipDrawingLos = slot.IsFlippedLos;
                            slot.FillSlot(slot.FileName, fillOptions, true, true);
                        }
                    }
                    Marshal.ReleaseComObject(pageObj);
                }
                Marshal.ReleaseComObject(pages);
                Marshal.ReleaseComObject(document);
                UpdateNumbering();
            }
        }

        /// <summary>
        /// Does the same refill as RefreshPlays for the window's current page only, and does not
        /// renumber.
        /// </summary>
        void IPlayBook.RefreshActivePagePlays(FillOptions fillOptions)
        {
            var activePage = Window.Page;
            if (activePage != null)
            {
                var template = new Template(activePage);
                foreach (var slot in template.GetSlots())
                {
                    if (!slot.IsBlank && slot.IsFilled)
                    {
                        fillOptions.FlipDrawingLos = slot.IsFlippedLos;
                        slot.FillSlot(slot.FileName, fillOptions, true, true);
                    }
                }
                Marshal.ReleaseComObject(activePage);
            }
        }

        void IPlayBook.FlipPlaysLos(FillOptions fillOptions)
        {
            var document = Window.Document;
            if (document != null)
            {
                var pages = document.Pages;
                for (short page = 1; page <= pages.Count; page++)
                {
                    var pageObj = pages[page];
                    Window.Page = pageObj;
                    var template = new Template(pageObj);
                    foreach (var slot in template.GetSlots())
                    {
                        if (!slot.IsBlank && slot.IsFilled)
                        {
                            // should use the current value and flip it.
                            var flipLos = !slot.IsFlippedLos;
                            // The LOS flag is inverted while the hash flag is kept, so a single
                            // call flips only one axis.
                            fillOptions.FlipDrawingLos = flipLos;
                            fillOptions.FlipDrawingHash = slot.IsFlippedHash;
                            slot.FillSlot(slot.FileName, fillOptions, true, true);
                            // The new state is stored on the slot only after the refill, so a
                            // later call inverts it again.
                            slot.IsFlippedLos = flipLos;
                        }
                    }
                    Marshal.ReleaseComObject(pageObj);
                }
                Marshal.ReleaseComObject(pages);
                Marshal.ReleaseComObject(document);
                UpdateNumbering();
            }
        }

        void IPlayBook.FlipPlaysHash(FillOptions fillOptions)
        {
            var document = Window.Document;
            if (document != null)
            {
                var pages = document.Pages;
                for (short page = 1; page <= pages.Count; page++)
                {
                    var pageObj = pages[page];
                    Window.Page = pageObj;
                    var template = new Template(pageObj);
                    foreach (var slot in template.GetSlots())
                    {
                        if (!slot.IsBlank && slot.IsFilled)
                        {
                            // should use the current value and flip it.
                            var flipHash = !slot.IsFlippedHash;
                            // Mirrors FlipPlaysLos: the hash flag is inverted and the LOS flag is
                            // kept as it is.
                            fillOptions.FlipDrawingHash = flipHash;
                            fillOptions.FlipDrawingLos = slot.IsFlippedLos;
                            slot.FillSlot(slot.FileName, fillOptions, true, true);
                            slot.IsFlippedHash = flipHash;
                        }
                    }
                    Marshal.ReleaseComObject(pageObj);
                }
                Marshal.ReleaseComObject(pages);
                Marshal.ReleaseComObject(document);
                UpdateNumbering();
            }
        }

        /// <summary>
        /// Appends every page of another Visio file to this document by adding a page for each
        /// source page and pasting its shapes. The user's clipboard is stored around the copy and
        /// restored afterwards.
        /// </summary>
        void IPlayBook.AppendFile(FileInfo fileInfo, int FileNo, bool playEditoryLibrary)
        {
            var app = Window.Application;
            var documentList = app.Documents;
            var document = Window.Document;
            Microsoft.Office.Interop.Visio.Document? openFileDocument = null;
            if (document != null)
            {
                var plays = document.Pages;

                // Holds the names of the pages that existed before the append, used to detect name
                // clashes. Only the keys matter.
                var pagebeforeCount = new Dictionary<string, int>();

                for (short originalCount = 1; originalCount <= plays.Count; originalCount++)
                {
                    var p = plays[originalCount];
                    pagebeforeCount.Add(p.Name, 0);
                    Marshal.ReleaseComObject(p);
                }

                // Clipboard.Store runs first, because the copy and paste below overwrite the
                // clipboard.
                try
                {
                    // store to clipboard
                    Core.Helpers.Clipboard.Store();

                    // open document hidden and read only
                    openFileDocument = documentList.OpenEx(fileInfo.FullName, openHiddenROFlags);
                    var openFilePages = openFileDocument.Pages;
                    // if the page number already exits on this doc change to page(fileno)
                    for (short openPageIndex = 1; openPageIndex <= openFilePages.Count; openPageIndex++)
                    {
                        // A new target page is added for each source page, in source order.
                        var pagewithinOpenFile = openFilePages[openPageIndex];
                        // prepare page for content
                        var currentPage = plays.Add();
                        // if there is not a name set then allow the original page name to stand
                        if (!pagewithinOpenFile.Name.StartsWith("Page-"))
                        {
                            // if the page already exits then add the file number to the page number
                            if (pagebeforeCount.ContainsKey(pagewithinOpenFile.Name))
                            {
                                // A clashing name gets the file number appended. Example: an
                                // existing "Offense" appended with FileNo 3 becomes "Offense(3)".
                                currentPage.Name = $"{pagewithinOpenFile.Name}({FileNo})";
                            }
                            else
                            {
                                currentPage.Name = pagewithinOpenFile.Name;
                            }
                        }

                        // setup page size and orientation
                        var sourceSetup = pagewithinOpenFile.PageSheet.get_CellsSRC(1, 25, 16);
                        // Compares the formula of the same ShapeSheet cell on source and target.
                        // When they differ, it is copied along with the two cells held in
                        // sourceWidth and sourceHeight.
                        var sourceSetupFormula = sourceSetup.FormulaU;
                        var targetSetup = currentPage.PageSheet.get_CellsSRC(1, 25, 16);
                        var targetSetupFormula = targetSetup.FormulaU;

                        if (sourceSetupFormula != targetSetupFormula)
                        {
                            currentPage.PageSheet.get_CellsSRC(1, 25, 16).FormulaU = sourceSetupFormula;
                            var sourceWidth = pagewithinOpenFile.PageSheet.get_CellsSRC(1, 10, 1);
                            var sourceWidthFormula = sourceWidth.FormulaU;
                            var sourceHeight = pagewithinOpenFile.PageSheet.get_CellsSRC(1, 10, 0);
                            var sourceHeightFormula = sourceHeight.FormulaU;
                            currentPage.PageSheet.get_CellsSRC(1, 10, 1).FormulaU = sourceWidthFormula;
                            currentPage.PageSheet.get_CellsSRC(1, 10, 0).FormulaU = sourceHeightFormula;
                        }

                        // ensure shape exits - "cloning" can have issues
                        var pageShapes = pagewithinOpenFile.Shapes;
                        // Copy and paste run only when the source page has shapes.
                        if (pageShapes.Count > 0)
                        {
                            // prepare selection - of shapes not on master page
                            var shapesToCopy = pagewithinOpenFile.CreateSelection(Microsoft.Office.Interop.Visio.VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper);
                            // store shapes
                            DocumentHelper.Copy(shapesToCopy, VisCutCopyPasteCodes.visCopyPasteNormal);
                            PageHelper.Paste(currentPage, VisCutCopyPasteCodes.visCopyPasteNormal);
                            Marshal.ReleaseComObject(shapesToCopy);
                        }
                        Marshal.ReleaseComObject(pageShapes);
                        Marshal.ReleaseComObject(currentPage);
                        Marshal.ReleaseComObject(pagewithinOpenFile);
                    }
                    Marshal.ReleaseComObject(openFilePages);
                    Marshal.ReleaseComObject(plays);
                    Marshal.ReleaseComObject(document);
                }
                finally
                {
                    // do not save after copying pages
                    if (openFileDocument != null)
                    {
                        // Marking the hidden copy as saved lets Close discard it without asking to
                        // save. This runs in finally, so the file is closed even if copying fails.
                        openFileDocument.Saved = true;
                        openFileDocument.Close();
                        Marshal.ReleaseComObject(openFileDocument);
                        openFileDocument = null;
                    }

                    // clear/restore clipboard
                    Core.Helpers.Clipboard.Restore();
                }
            }
        }

        /// <summary>
        /// Builds 1-based page numbers for every page. Example: pageCount 3 gives [1, 2, 3].
        /// </summary>
        private int[] GetAllPlays(short pageCount)
        {
            var result = new List<int>();
            for (int page = 0; page < pageCount; page++)
            {
                result.Add(page + 1);
            }
            return result.ToArray();
        }

        /// <summary>
        /// A null slot is ignored. Otherwise the slot is blanked and the cache and numbering are
        /// refreshed.
        /// </summary>
        private void MakeSlotBlank(ISlot? slot)
        {
            if (slot != null)
            {
                slot.BlankSlot();
                ActiveTemplate?.CacheSlots();
                UpdateNumbering();
            }
        }

        /// <summary>
        /// Numbers filled, numbered, non-skipped slots in slot order, with the count carried across
        /// pages. The count starts at startNumber - 1, so with startNumber 5 the first play shows
        /// 5 (E with lettering). A page whose Resetnumbering property is 1 restarts at 0, so its first play shows 1.
        /// Resetting on all pages ignores startNumber and restarts after every page.
        /// </summary>
        private void UpdateNumbering()
        {
            if (Window != null)
            {
                var doc = Window.Document;
                // The counter starts at 0 when every page resets. Otherwise it starts at
                // startNumber - 1, so the first increment gives startNumber.
                var resetNumberingPoint = resetNumberingAllPages ? 0 : startNumber - 1;
                short i = 1;
                if (doc != null)
                {
                    // Pages are visited in document order, so the running count carries from each
                    // page to the next.
                    while (i <= doc.Pages.Count)
                    {
                        var page = doc.Pages[i];
                        var shapes = page.Shapes;
                        var resetNumbering = PageHelper.GetUserProperyAsInt(page, "Resetnumbering");
                        var slots = TemplateHelper.GetTemplateSlots(shapes, false);
                        // Slot objects are rebuilt from the page's shapes and sorted by slot
                        // Number, so counters follow slot order rather than shape order.
                        var slotList = slots.Select(x => new Slot(page.ID)
                        {
                            Number = x.Key,
                            Counter = x.Value.Counter,
                            Title = x.Value.Title,
                            Container = x.Value.Container,
                            Resize = x.Value.Resize,
                            Blank = x.Value.Blank
                        }).OrderBy(y => y.Number).ToList();
                        // The page's own reset flag clears the count before its slots are
                        // numbered, so its first play shows 1.
                        if (resetNumbering == 1) resetNumberingPoint = 0;
                        foreach (var slot in slotList)
                        {
                            // Only filled, numbered slots that are not marked as skipped use up a
                            // number. Other slots leave the count unchanged.
                            if (slot.IsFilled && slot.IsNumbered && !slot.IsNumberingSkipped)
                            {
                                resetNumberingPoint++;
                                slot.SetCounterValue(resetNumberingPoint, useLettering);
                            }
                        }

                        if (resetNumberingAllPages) resetNumberingPoint = 0;

                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// A null video is ignored. The video becomes a play file, is inserted through
        /// InsertSlotWithPlay with its shifting, and its info is then attached to the given slot.
        /// </summary>
        void IPlayBook.InsertSlotWithVideo(VideoInfo? video, ISlot? slotToInsert, FillOptions fillOptions)
        {
            if (video != null)
            {
                ((IPlayBook)this).InsertSlotWithPlay(video.AsFileHelper(), slotToInsert, fillOptions);
                if (slotToInsert != null)
                {
                    slotToInsert.SetVideoInfo(video);
                }
            }
        }

        /// <summary>
        /// Fills the slot as UpdateSlotWithPlay does, then attaches the video info so HasVideo and
        /// PrepareVideoForPresentation can find it.
        /// </summary>
        void IPlayBook.UpdateSlotWithVideo(VideoInfo? video, ISlot? slot, FillOptions fillOptions)
        {
            if (video != null)
            {
                ((IPlayBook)this).UpdateSlotWithPlay(video.AsFileHelper(), slot, fillOptions);
                if (slot != null)
                {
                    slot.SetVideoInfo(video);
                }
            }
        }

        /// <summary>
        /// Needs an active template. The video goes into the next available slot on the active
        /// page.
        /// </summary>
        void IPlayBook.AddVideoToNextEmptySlot(VideoInfo? video, FillOptions fillOptions)
        {
            ((IPlayBook)this).UpdateSlotWithVideo(video, ActiveTemplate!.GetNextAvailableSlot(), fillOptions);
        }

        /// <summary>
        /// Gathers every slot on every page, in page order and then slot order.
        /// </summary>
        private IEnumerable<ISlot> GetSlots()
        {
            var slotList = new List<ISlot>();
            if (Window != null)
            {
                var doc = Window.Document;
                if (doc != null)
                {
                    var pages = doc.Pages;
                    Marshal.ReleaseComObject(doc);
                    if (pages != null)
                    {
                        for (short page = 1; page <= pages.Count; page++)
                        {
                            var pageObj = pages[page];
                            var template = new Template(pageObj);
                            slotList.AddRange(template.GetSlots());
                        }
                        Marshal.ReleaseComObject(pages);
                    }
                }
            }
            return slotList;
        }

        /// <summary>
        /// Returns true at the first slot anywhere in the document that has video info, and false
        /// for a document without any.
        /// </summary>
        bool IPlayBook.HasVideo
        {
            get
            {
                var slotList = GetSlots();
                foreach (var slot in slotList)
                {
                    if (slot.GetVideoInfo() != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Builds a PowerPoint file with one slide per group of slots, cloning the template's first
        /// slide and filling its slots in order. A completion dialog is shown afterwards.
        /// </summary>
        void IPlayBook.ConvertToPowerPoint(string filename, string templatePath, bool useNewVisioFill, FillOptions options)
        {
            // Wraps the Visio window handle so the progress and completion forms open over Visio.
            var windowWrapper = new WindowWrapper(Window.WindowHandle32);
            using (var template = new Presentation(templatePath))
            {
                using (var presentation = new Presentation())
                {
                    using (var progress = new PrepareProgress())
                    {
                        progress.Show(windowWrapper);
                        // A new Presentation starts with one default slide, which is removed so
                        // that only template clones remain.
                        presentation.Slides.First().Remove();
                        var originalSlide = template.Slides[0];
                        var originalShapes = originalSlide.Shapes;
                        // The slots of the template's first slide define how many plays fit on
                        // each generated slide.
                        var slots = AsposeHelpers.TemplateHelper.GetTemplateSlots(originalShapes, false);

                        var size = template.SlideSize;
                        presentation.SlideSize.Orientation = size.Orientation;
                        // The slide size is copied from the template without scaling, so cloned
                        // slides keep the template layout.
                        presentation.SlideSize.SetSize((float)size.Size.Width, (float)size.Size.Height, SlideSizeScaleType.DoNotScale);

                        // Blanks are included so every Visio slot keeps its place when slots are
                        // grouped per slide and matched by index.
                        var slotInfos = ((IPlayBook)this).GetSlotInfo(null, true);
                        var pageGroups = slotInfos.Split(slots.Count);
                        var app = Window.Application;
                        // Starts like UpdateNumbering's count. It runs across all generated
                        // slides, and page reset flags are not read here.
                        var counter = resetNumberingAllPages ? 0 : startNumber - 1;
                        progress.FileCount = slotInfos.Count();
                        foreach (var pageGroup in pageGroups)
                        {
                            var slide = presentation.Slides.AddClone(template.Slides[0]);
                            var slideSlots = AsposeHelpers.TemplateHelper.GetSlots(slide, true).ToList();
                            var pageSlots = pageGroup.ToList();
                            for (var index = 0; index < pageSlots.Count; index++)
                            {
                                progress.FileName = pageSlots[index].Filename;
                                progress.PerformStep();
                                // Blank slots and slots without a file are blanked on the slide.
                                if (!pageSlots[index].Slot.IsBlank && !string.IsNullOrEmpty(pageSlots[index].Filename))
                                {
                                    AsposeHelpers.EMFExport? emfExport = null;
                                    // When the newer fill is off and the extension ends in
                                    // lowercase "vsdx", the drawing is first exported to EMF
                                    // through Visio, and that export is passed to FillSlot.
                                    if (!useNewVisioFill && Path.GetExtension(pageSlots[index].Filename).EndsWith("vsdx"))
                                    {
                                        emfExport = AsposeHelpers.DocumentHelper.VisioExportToEmf(pageSlots[index].Filename, app, options, slideSlots[index].IsTitled);
                                    }
                                    slideSlots[index].FillSlot(pageSlots[index].Filename, options, emfExport, true, true);
                                    if (slideSlots[index].IsNumbered)
                                    {
                                        // The slide counter copies the Visio slot's skip flag, so
                                        // a skipped play uses up no number here either.
                                        slideSlots[index].Counter.IsSkipped = pageSlots[index].Slot.IsNumberingSkipped;
                                        if (!slideSlots[index].Counter.IsSkipped)
                                        {
                                            counter++;
                                            slideSlots[index].SetCounterValue(counter, useLettering);
                                        }
                                    }
                                    // The temporary EMF files are deleted once the slide slot has
                                    // been filled.
                                    if (emfExport != null)
                                    {
                                        if (File.Exists(emfExport.Play)) File.Delete(emfExport.Play);
                                        if (!string.IsNullOrEmpty(emfExport.EmfTitle) && File.Exists(emfExport.EmfTitle)) File.Delete(emfExport.EmfTitle);
                                    }
                                }
                                else
                                {
                                    slideSlots[index].BlankSlot();
                                }
                            }
                        }
                        Marshal.ReleaseComObject(app);
                        // Saved in PPTX format before the completion dialog opens.
                        presentation.Save(filename, Aspose.Slides.Export.SaveFormat.Pptx);
                    }
                }
            }
            using (var progressForm = new ConvertComplete())
            {
                progressForm.OriginalFile = this.filename;
                progressForm.TemplateName = templatePath;
                progressForm.OutputFile = filename;
                progressForm.ShowDialog(windowWrapper);
            }
        }

        /// <summary>
        /// Turns every video slot into playable media: Catapult plays get a player command, and
        /// other video types are cut, downloaded and merged into local files under folder. Media is
        /// linked rather than embedded.
        /// </summary>
        void IPlayBook.PrepareVideoForPresentation(PrepareProgress progress, ThunderPlayerSettings playerSettings, string folder, FillOptions fillOptions, ILicenseManager licenseManager)
        {
            fillOptions.LinkMedia = true;

            // Slots arrive in document order, which the grouping below depends on.
            var videoSlots = GetSlots();

            var videoGroup = new List<VideoSlotGroup>();

            var count = 0;
            // Every slot with video info goes here, whatever its type, and this drives the
            // progress count and processing.
            var videoList = new Dictionary<ISlot, VideoInfo>();
            VideoSlotGroup? slotGroup = null;
            // Consecutive Catapult slots form one group, and any other slot ends the current
            // group. For example, slots C C x C give groups [C, C] and [C].
            foreach (var slot in videoSlots)
            {
                var info = slot.GetVideoInfo();
                if (info != null && info.VideoType == VideoTypes.Catapult)
                {
                    videoList.Add(slot, info);
                    if (slotGroup == null)
                    {
                        slotGroup = new VideoSlotGroup();
                    }
                    slotGroup.Group.Add(new VideoSlot { Slot = slot, Info = info });
                    count++;
                }
                else
                {
                    if (info != null)
                    {
                        videoList.Add(slot, info);
                        count++;
                    }
                    if (slotGroup != null)
                    {
                        videoGroup.Add(slotGroup);
                        slotGroup = null;
                    }
                }
            }

            if (slotGroup != null)
            {
                videoGroup.Add(slotGroup);
            }

            progress.VideoCount = videoList.Count;
            foreach (var item in videoList)
            {
                var slot = item.Key;
                var info = item.Value;
                // The progress title depends on the type of the video being processed.
                progress.TitleFormat = info.VideoType == VideoTypes.Catapult ? "Processing {0} Catapult Plays..." : "Extracting and downloading {0} video clips...";
                progress.FileName = info.Name;
                progress.PerformStep();
                // Pumps the Windows message queue so the progress form repaints during long
                // downloads.
                System.Windows.Forms.Application.DoEvents();

                switch (info.VideoType)
                {
                    // Example: groups [A, B] and [D]. A and B each get a command covering both
                    // ids, while D, alone in its group, leaves list null and gets a single-play
                    // presentation command.
                    case VideoTypes.Catapult:

                        IEnumerable<string>? list = null;
                        foreach (var group in videoGroup)
                        {
                            // A Catapult slot in a group of several gets a command covering
                            // its whole group's ids. Otherwise it gets a single-play command.
                            if (group.Group.Any(x => x.Slot == slot))
                            {
                                if (group.Group.Count > 1)
                                    list = group.Group.Select(x => x.Info.Id);
                                break;
                            }
                        }
                        var command = list != null ? ThunderCloudApplicationService.ThunderCommand(playerSettings, list, info.ViewAngles.Select(x => x.Name)) : ThunderCloudApplicationService.PresentationThunderCommand(playerSettings, info.Id, info.ViewAngles.Select(x => x.Name));
                        slot.FillSlot(command, fillOptions, true, true);
                        break;
                    // Each view angle is cut from the first URL returned for its element, using
                    // frame bounds when present and otherwise time bounds. The successful cuts are
                    // then merged into one file named after the video.
                    case VideoTypes.CatapultEmbed:
                        var files = new List<string>();
                        foreach (var clip in info.ViewAngles)
                        {
                            var vidUrl = ThunderCloudAPIService.GetUrlsForElement(clip.Id).FirstOrDefault();
                            string? singleClip = null;
                            // The matching end value is assumed present whenever the start value
                            // is set.
                            if (clip.StartFrame.HasValue)
                            {
                                singleClip = FFmpegService.GetClip(folder, $"{info.Name} ({clip.Name})", vidUrl, clip.StartFrame.Value, clip.EndFrame!.Value);
                            }
                            else if (clip.Start.HasValue)
                            {
                                singleClip = FFmpegService.GetClip(folder, $"{info.Name} ({clip.Name})", vidUrl, clip.Start.Value, clip.End!.Value);
                            }
                            if (!string.IsNullOrEmpty(singleClip))
                            {
                                files.Add(singleClip);
                            }
                        }
                        var fileName = FFmpegService.MergeClips(folder, info.Name, files);
                        slot.FillSlot(fileName, fillOptions, true, true);
                        break;
                    // Hudl and QuickCut both send every angle's URL as a clip request, without
                    // extraction, and FFmpegService returns one merged file for the slot.
                    case VideoTypes.Hudl:
                    case VideoTypes.QuickCut:
                        // get the clips
                        var list2 = info.ViewAngles.Select(x => new MileNor.Integrations.Core.Models.FFMpeg.ClipRequest()
                        {
                            Angle = x.Name,
                            Url = x.Url,
                            Extract = false,
                        });
                        // The license manager is passed through to FFmpegService.GetClip.
                        var mergedFileName = FFmpegService.GetClip(folder, info.Name, list2, licenseManager);
                        slot.FillSlot(mergedFileName, fillOptions, true, true);
                        break;
                }
            }
        }

        /// <summary>
        /// A run of consecutive Catapult slots that share one multi-play command.
        /// </summary>
        private class VideoSlotGroup
        {
            public List<VideoSlot> Group { get; private set; } = new List<VideoSlot>();
        }

        /// <summary>
        /// Pairs a slot with its video info, so a group can list every member's id.
        /// </summary>
        private class VideoSlot
        {
            public ISlot Slot { get; set; }
            public VideoInfo Info { get; set; }
        }
    }
}
