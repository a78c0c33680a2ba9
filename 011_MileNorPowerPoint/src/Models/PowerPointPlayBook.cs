/*
 * Implements IPlayBook over a PowerPoint presentation: each slide is wrapped in a Template whose
 * slots hold plays (files) or videos, and the methods fill, blank, insert, clear, rename, flip,
 * refresh and export those slots. Most operations that change slots finish with UpdateNumbering,
 * which walks every slide and rewrites the counter of each filled, numbered, non-skipped slot from
 * startNumber, honouring per-page reset tags and the all-pages reset flag. ActiveTemplate follows
 * the slide shown in the view and is replaced only by ViewChanged and RenameFile; the
 * next-empty-slot and selection operations act on it, while insert, clear, refresh and flip walk
 * all slides. Most COM objects taken from the interop are released with Marshal.ReleaseComObject
 * once used. AppendFile copies slides in from another presentation through the clipboard, and
 * PrepareVideoForPresentation turns video slots into player commands or local clip files.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using VideoInfo = MileNor.Core.VideoInfo;
using MileNor.Core.Services;
using MileNor.Core.ThunderCloud;
using MileNor.PowerPoint.Helpers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using ClipRequest = MileNor.Integrations.Core.Models.FFMpeg.ClipRequest;

namespace MileNor.PowerPoint.Models
{
    /// <summary>
    /// Wraps one presentation and keeps the numbering settings that UpdateNumbering applies to all
    /// of its slides.
    /// </summary>
    public class PowerPointPlayBook : IPlayBook
    {
        /// <summary>
        /// Reads the start number saved in the presentation's "User.StartNumber" tag, so a value
        /// stored by UpdateNumbering(bool, string) comes back when the presentation is wrapped
        /// again; without the tag numbering starts at 1.
        /// </summary>
        public PowerPointPlayBook(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
        {
            Presentation = presentation;
            var tagStartNumber = TagHelper.GetTagInt(presentation.Tags, "User.StartNumber");
            if (tagStartNumber.HasValue) startNumber = tagStartNumber.Value; else startNumber = 1;
        }

        public Microsoft.Office.Interop.PowerPoint.Presentation Presentation { get; private set; }

        /// <summary>
        /// Template for the slide currently in the view, or null when the view is not a slide;
        /// next-empty-slot, selection, template and active-page file name operations all go through
        /// it.
        /// </summary>
        internal Template ActiveTemplate { get; set; } = null;
        /// <summary>
        /// Set only by UpdateNumbering(bool, string) and passed to SetCounterValue with every
        /// counter value; it is not read back from a tag, so it starts false for each new wrapper.
        /// </summary>
        private bool useLettering = false;
        /// <summary>
        /// First counter value shown on the first numbered slot; comes from the tag in the
        /// constructor or from UpdateNumbering(bool, string).
        /// </summary>
        private int startNumber = 1;
        /// <summary>
        /// When true, every page restarts its numbering at 1; the value is kept only in this field
        /// and is not written to a tag.
        /// </summary>
        private bool resetNumberingAllPages = false;

        #region Helpers

        /// <summary>
        /// Pairs a slot with the video it holds so PrepareVideoForPresentation can collect the ids
        /// of a whole run of grouped videos.
        /// </summary>
        private class VideoSlot
        {
            public ISlot Slot { get; set; }

            public VideoInfo Info { get; set; }
        }

        /// <summary>
        /// One run of consecutive slots of the grouped video type, in document order.
        /// </summary>
        private class VideoSlotGroup
        {
            public List<VideoSlot> Group { get; private set; } = new List<VideoSlot>();
        }

        /// <summary>
        /// Returns the slide shown in the active window, or null when there is no presentation or
        /// no active window; the caller owns the returned Slide and releases it, as
        /// RefreshActivePagePlays does.
        /// </summary>
        private Slide GetActiveSlide()
        {
            Slide result = null;
            if (Presentation != null)
            {
                Microsoft.Office.Interop.PowerPoint.Application application = Presentation.Application;
                DocumentWindow activeWindow = application.ActiveWindow;
                if (activeWindow != null)
                {
                    // In normal view the second pane, the slide pane, is activated first so
                    // View.Slide reads the slide being edited whichever pane had focus.
                    if (activeWindow.ViewType == PpViewType.ppViewNormal)
                    {
                        Panes panes = activeWindow.Panes;
                        panes[2].Activate();
                        Marshal.ReleaseComObject(panes);
                    }
                    Microsoft.Office.Interop.PowerPoint.View view = activeWindow.View;
                    result = view.Slide;
                    Marshal.ReleaseComObject(view);
                    Marshal.ReleaseComObject(activeWindow);
                }
                Marshal.ReleaseComObject(application);
            }
            return result;
        }

        /// <summary>
        /// Collects the slots of every slide in document order, one Template per slide, so the
        /// result runs from the first slot of slide 1 to the last slot of the last slide.
        /// </summary>
        private IEnumerable<ISlot> GetSlots()
        {
            var result = new List<ISlot>();
            if (Presentation != null)
            {
                var slides = Presentation.Slides;
                if (slides != null)
                {
                    for (int i = 1; i <= slides.Count; i++)
                    {
                        var slide = slides[i];
                        Template template = new Template(slide);
                        result.AddRange(template.GetSlots());
                    }
                    Marshal.ReleaseComObject(slides);
                    // Renumbering happens here as a side effect, so HasVideo and
                    // PrepareVideoForPresentation also rewrite every counter when they read the
                    // slots.
                    UpdateNumbering();
                }
            }
            return result;
        }

        #endregion Helpers

        #region IPlayBook

        /// <summary>
        /// Judges fullness by the last slide only, because new plays are appended at the end; a
        /// presentation with no slides counts as full.
        /// </summary>
        bool IPlayBook.IsFull
        {
            get
            {
                bool result = true;
                var slides = Presentation.Slides;
                if (slides.Count > 0)
                {
                    Template template = new Template(slides[slides.Count]);
                    result = template.IsFull;
                }
                return result;
            }
        }
        /// <summary>
        /// With no active template the page counts as full, so callers do not try to add into a
        /// missing page.
        /// </summary>
        bool IPlayBook.IsActiveFull
        {
            get { return ActiveTemplate == null || ActiveTemplate.IsFull; }
        }

        /// <summary>
        /// True only when an active page exists and its template reports slots.
        /// </summary>
        bool IPlayBook.IsTemplatePlaybook
        {
            get
            {
                if (ActiveTemplate != null)
                {
                    return ActiveTemplate.HasSlots;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads and writes the reset flag of the active page only; with no active template the
        /// getter returns false and the setter does nothing, not even a renumber.
        /// </summary>
        bool IPlayBook.ResetNumbering
        {
            get
            {
                if (ActiveTemplate != null)
                {
                    return ActiveTemplate.ResetNumbering;
                }
                return false;
            }
            set
            {
                if (ActiveTemplate != null)
                {
                    ActiveTemplate.SetResetNumbering(value);
                    UpdateNumbering();
                }
            }
        }
        /// <summary>
        /// Stored in memory only; setting it renumbers the whole presentation at once so the
        /// counters match the new mode.
        /// </summary>
        bool IPlayBook.ResetNumberingAllPages
        {
            get { return resetNumberingAllPages; }
            set
            {
                resetNumberingAllPages = value;
                UpdateNumbering();
            }
        }

        /// <summary>
        /// The old template is disposed before the new one is created, and a view that is not a
        /// Slide leaves ActiveTemplate null; the force argument is not read.
        /// </summary>
        void IPlayBook.ViewChanged(object view, bool force)
        {
            // Always dispose the old template to free the reference
            if(ActiveTemplate != null)
            {
                ActiveTemplate.Dispose();
                ActiveTemplate = null;
            }

            Slide slide = view as Slide;
            
            if (slide != null)
            {
                ActiveTemplate = new Template(slide);
            }
        }

        /// <summary>
        /// A null file is ignored; the target is the active page's next available slot, and a null
        /// slot is ignored in turn by UpdateSlotWithPlay.
        /// </summary>
        void IPlayBook.AddPlayToNextEmptySlot(FileHelper selectedFileInfo, FillOptions fillOptions)
        {
            if (selectedFileInfo != null)
            {
                ((IPlayBook)this).UpdateSlotWithPlay(selectedFileInfo, ActiveTemplate.GetNextAvailableSlot(), fillOptions);
            }
        }

        /// <summary>
        /// Assigns the play data before filling so the slot carries it when FillSlot runs, then
        /// renumbers because a newly filled slot may take a counter; a null file or slot leaves
        /// everything unchanged.
        /// </summary>
        void IPlayBook.UpdateSlotWithPlay(FileHelper selectedFileInfo, ISlot slot, FillOptions fillOptions)
        {
            if (selectedFileInfo != null && slot != null)
            {
                slot.PlayData = selectedFileInfo.PlayData;
                slot.FillSlot(selectedFileInfo.FullName, fillOptions, true, true);
                UpdateNumbering();
            }
        }

        /// <summary>
        /// Inserts a play at slotToInsert by pushing later content one slot toward the end of the
        /// document, using up the nearest empty slot after the target; a null file makes the target
        /// blank instead.
        /// </summary>
        void IPlayBook.InsertSlotWithPlay(FileHelper selectedFileInfo, ISlot slotToInsert, FillOptions fillOptions)
        {
            Microsoft.Office.Interop.PowerPoint.Slides slides = Presentation.Slides;
            var templates = new List<Template>();
            try
            {
                if (slides.Count > 0)
                {
                    var slots = new List<Slot>();
                    var index = slides.Count;
                    bool found = false;
                    Slot insertSlot = null;
                    // Walks slides backwards from the last, collecting slots in reverse, until the
                    // slot with the same ParentId and Number as slotToInsert is reached or slide 1
                    // has been read; slots therefore runs from the document's last slot back to
                    // the target.
                    while (!found)
                    {
                        Template lastPageTemplate = new Template(slides[index]);
                        templates.Add(lastPageTemplate);

                        var reversedPageSlots = lastPageTemplate.GetSlotsInReverse();
                        foreach (Slot slot in reversedPageSlots)
                        {
                            slots.Add(slot);

                            if (slot.ParentId == slotToInsert.ParentId && slot.Number == slotToInsert.Number)
                            {
                                insertSlot = slot;
                                found = true;

                                break;
                            }
                        }
                        index--;
                        if (index == 0) found = true;
                    }

                    var indexOffset = 1;
                    // Picks the empty slot (neither filled nor blank) nearest to the target in
                    // document order; if the target itself is empty it is that slot, indexOffset
                    // becomes slots.Count and nothing shifts.
                    var lastBlankSlot = slots.Where(x => !x.IsFilled && !x.IsBlank).LastOrDefault();
                    if(lastBlankSlot != null)
                    {
                        indexOffset = slots.IndexOf(lastBlankSlot) + 1;
                    }

                    // Each slot takes the content of the slot just before it in the document.
                    // Example: slots = [S5 filled, S4 empty, S3 filled, S2 target]; S4 is the
                    // chosen empty slot at index 1, so indexOffset is 2, S4 gets S3 and S3 gets
                    // S2, leaving S5 untouched; with no empty slot indexOffset is 1 and the last
                    // slot gets the content of the one before it.
                    for (index = indexOffset; index < slots.Count; index++)
                    {
                        slots[index - 1].FillSlot(slots[index], fillOptions);
                    }
                    if (insertSlot != null)
                    {
                        // Plays can' be null to blank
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
                // Runs even if a fill throws, so every template created in the walk is disposed,
                // the Slides collection released and the numbering rebuilt.
                foreach (var template in templates)
                {
                    template.Dispose();
                }
                if (slides != null) Marshal.ReleaseComObject(slides);
                UpdateNumbering();
            }
        }

        /// <summary>
        /// Blanks the active page's next available slot; this relies on ActiveTemplate having been
        /// set by ViewChanged, and a null slot is ignored.
        /// </summary>
        void IPlayBook.MakeBlankToNextEmptySlot()
        {
            MakeSlotBlank(ActiveTemplate.GetNextAvailableSlot());
        }

        void IPlayBook.MakeSlotBlank(ISlot slot)
        {
            MakeSlotBlank(slot);
        }

        /// <summary>
        /// Marks the slot blank and renumbers, since a blank slot no longer takes part in counting
        /// as a filled one; a null slot does nothing.
        /// </summary>
        private void MakeSlotBlank(ISlot slot)
        {
            if (slot != null)
            {
                slot.BlankSlot();
                UpdateNumbering();
            }
        }

        void IPlayBook.ClearSlot(ISlot slotToDelete, DeleteType deleteType, FillOptions fillOptions)
        {
            if (slotToDelete != null)
            {
                var templates = new List<Template>();
                var slides = Presentation.Slides;

                // The target slot is cleared first. When deleteType is Leave, that is all that
                // happens.
                slotToDelete.ClearSlot(true);

                try
                {
                    // With no slides nothing shifts, but the cleared target still gets renumbered
                    // in the finally block.
                    if (slides.Count > 0 && deleteType != DeleteType.Leave)
                    {
                        var slots = new List<Slot>();
                        bool found = false;
                        Slot foundSlot = null;

                        // Collects the target slot and every slot after it in document order. With
                        // DeleteType.ScrollUpPage the walk stops at the end of the page holding the
                        // target, so only that page closes up; otherwise all following pages shift
                        // as well.
                        for (int i = 1; i <= slides.Count; i++)
                        {
                            Template template = new Template(slides[i]);
                            templates.Add(template);

                            var pageSlots = template.GetSlots();

                            foreach (Slot slot in pageSlots)
                            {
                                if (slot.ParentId == slotToDelete.ParentId && slot.Number == slotToDelete.Number)
                                {
                                    foundSlot = slot;
                                    found = true;
                                }

                                if (found)
                                {
                                    slots.Add(slot);
                                }
                            }

                            if (found && deleteType == DeleteType.ScrollUpPage)
                            {
                                break;
                            }
                        }

                        // Pulls later content one slot earlier, overwriting the cleared target
                        // first. Example: target S2 on a page holding S1 to S4 with ScrollUpPage
                        // gives slots [S2, S3, S4]; S2 takes S3, S3 takes S4, then S4 is cleared.
                        for (int i = 0; i < slots.Count - 1; i++)
                        {
                            slots[i].FillSlot(slots[i + 1], fillOptions);
                        }

                        // The last collected slot would otherwise keep a copy of what just moved
                        // up into the slot before it.
                        slots[slots.Count - 1].ClearSlot(true); 
                    }
                }
                finally
                {
                    // Runs even when the shift throws, so templates are disposed, the Slides
                    // collection released and numbering rebuilt.
                    foreach(var template in templates)
                    {
                        template.Dispose();
                    }
                    if (slides != null) Marshal.ReleaseComObject(slides);
                    UpdateNumbering();
                }
            }
        }

        /// <summary>
        /// Finds the slot behind the current shape selection in the active window; the passed
        /// selection argument is not used, and the result is the first selected shape, in selection
        /// order, that the active template maps to a slot, or null.
        /// </summary>
        ISlot IPlayBook.GetSlotForSelection(dynamic selectionDontUse)
        {
            ISlot selectedSlot = null;
            ShapeRange selectedShapes = null;
            Microsoft.Office.Interop.PowerPoint.Application application = Presentation.Application;
            DocumentWindows windows = application.Windows;
            if (windows.Count > 0)
            {
                DocumentWindow activeWin = application.ActiveWindow;
                Microsoft.Office.Interop.PowerPoint.Selection selection = activeWin.Selection;
                // Only shape selections are considered; text or slide selections return null.
                if (selection != null && selection.Type == PpSelectionType.ppSelectionShapes)
                {
                    // A failed ShapeRange read is treated the same as an empty selection.
                    try
                    {
                        selectedShapes = selection.ShapeRange;
                    }
                    catch
                    {
                        selectedShapes = null;
                    }
                    if (selectedShapes != null && selectedShapes.Count > 0)
                    {
                        // Shapes can only be matched against the active page, so with no active
                        // template nothing is found.
                        if (ActiveTemplate != null)
                        {
                            for (int i = 1; i <= selectedShapes.Count; i++)
                            {
                                Shape selectedShape = selectedShapes[i];
                                Slot slot = ActiveTemplate.GetSlotForShape(selectedShape);
                                Marshal.ReleaseComObject(selectedShape);
                                if (slot != null)
                                {
                                    selectedSlot = slot;
                                    break;
                                }
                            }
                        }
                    }
                }
                Marshal.ReleaseComObject(selection);
            }

            Marshal.ReleaseComObject(windows);
            Marshal.ReleaseComObject(application);
            if (selectedShapes != null)
            {
                Marshal.ReleaseComObject(selectedShapes);
            }

            return selectedSlot;
        }

        /// <summary>
        /// Applies another presentation as a template to the active page using this presentation's
        /// page setup; with no active page nothing is applied, but the PageSetup object is still
        /// obtained and released.
        /// </summary>
        internal void ApplyTemplate(Microsoft.Office.Interop.PowerPoint.Presentation template, Dictionary<int, string> textBoxes)
        {
            var pageSetup = Presentation.PageSetup;
            ActiveTemplate?.ApplyTemplate(template, pageSetup, textBoxes);
            Marshal.ReleaseComObject(pageSetup);
        }

        void IPlayBook.UpdateNumbering()
        {
            UpdateNumbering();
        }

        /// <summary>
        /// Sets lettering and the start value from user text, then renumbers everything.
        /// </summary>
        void IPlayBook.UpdateNumbering(bool useLettering, string startNumber)
        {
            this.useLettering = useLettering;
            if (useLettering)
            {
                // In lettering mode the text is converted with LetterConverter.ToNumber and there
                // is no fallback to 1 here, unlike the numeric branch.
                this.startNumber = LetterConverter.ToNumber(startNumber);
            }
            else
            {
                int number;
                // Numeric text that does not parse, including empty text, falls back to a start of
                // 1.
                if(int.TryParse(startNumber, out number))
                {
                    this.startNumber = number;
                }
                else
                {
                    this.startNumber = 1;
                }
            }
            // The tag keeps the converted number, not the text as entered, so that the constructor
            // reads a start letter back as its number.
            TagHelper.SetTag(Presentation.Tags, "User.StartNumber", this.startNumber.ToString());
            UpdateNumbering();
        }

        /// <summary>
        /// Lists the file names of the active page's slots in slot order; empty slots become "Play
        /// N" with the slot's Number when includeBlanks is true and are skipped otherwise, and with
        /// no active page the list is empty.
        /// </summary>
        IEnumerable<string> IPlayBook.GetFileNames(bool includeBlanks)
        {
            List<string> result = new List<string>();

            if (ActiveTemplate != null)
            {
                var slots = ActiveTemplate.GetSlots();

                foreach (var slot in slots)
                {
                    if (string.IsNullOrEmpty(slot.FileName))
                    {
                        if (includeBlanks)
                        {
                            result.Add("Play " + slot.Number);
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
        /// Lists file names for the given 1-based slide indexes in the order given; null means
        /// every slide. Names are read through Container objects built from TemplateHelper slots,
        /// so with includeBlanks empty slots contribute null or empty entries.
        /// </summary>
        IEnumerable<string> IPlayBook.GetFileNames(int[] pagesToExport, bool includeBlanks)
        {
            List<string> result = new List<string>();
            if (Presentation != null)
            {
                var slides = Presentation.Slides;

                if (slides != null)
                {
                    if (pagesToExport == null)
                    {
                        // Example: a presentation with 3 slides yields pagesToExport [1, 2, 3].
                        pagesToExport = GetAllPlays(slides.Count);
                    }

                    foreach (var i in pagesToExport)
                    {
                        var slide = slides[i];
                        var slideTags = slide.Tags;
                        var shapes = slide.Shapes;
                        var slots = TemplateHelper.GetTemplateSlots(shapes, false);
                        var files = slots.Values.Select(x => new Container(slide, x.Container).FileName);
                        if (includeBlanks)
                        {
                            result.AddRange(files);
                        }
                        else
                        {
                            result.AddRange(files.Where(x => !string.IsNullOrEmpty(x)));
                        }
                        Marshal.ReleaseComObject(shapes);
                        Marshal.ReleaseComObject(slideTags);
                        Marshal.ReleaseComObject(slide);
                    }
                    Marshal.ReleaseComObject(slides);
                }
            }
            return result;
        }

        /// <summary>
        /// Produces one FilenamesNotes per requested slide that has a notes page, so slides without
        /// notes add nothing and the result can be shorter than pagesToExport; null means every
        /// slide.
        /// </summary>
        IEnumerable<FilenamesNotes> IPlayBook.GetFileNamesAndNotes(int[] pagesToExport)
        {
            var result = new List<FilenamesNotes>();
            if (Presentation != null)
            {
                var slides = Presentation.Slides;

                if (slides != null)
                {
                    if (pagesToExport == null)
                    {
                        pagesToExport = GetAllPlays(slides.Count);
                    }

                    foreach (var i in pagesToExport)
                    {
                        var slide = slides[i];
                        if (slide.HasNotesPage == MsoTriState.msoTrue)
                        {
                            var range = slide.NotesPage;
                            var note = new FilenamesNotes(range);
                            result.Add(note);
                            Marshal.ReleaseComObject(range);
                        }
                        var shapes = slide.Shapes;
                        var slots = TemplateHelper.GetTemplateSlots(shapes, false);
                        var files = slots.Values.Select(x => new Container(slide, x.Container).FileName);
                        Marshal.ReleaseComObject(shapes);
                        Marshal.ReleaseComObject(slide);
                    }
                    Marshal.ReleaseComObject(slides);
                }
            }
            return result;
        }

        /// <summary>
        /// Renames the file reference of every slot on every slide whose FileName equals fileName
        /// exactly, using an ordinal, case-sensitive comparison.
        /// </summary>
        void IPlayBook.RenameFile(string fileName, string newFileName)
        {
            if (Presentation != null)
            {
                var slides = Presentation.Slides;
                if (slides != null)
                {
                    for (int i = 1; i <= slides.Count; i++)
                    {
                        var slide = slides[i];
                        var slots = TemplateHelper.GetSlots(slide, false);
                        foreach (var slot in slots)
                        {
                            if (slot.FileName == fileName)
                            {
                                slot.FileName = newFileName;
                            }
                        }
                        Marshal.ReleaseComObject(slide);
                    }
                    Marshal.ReleaseComObject(slides);
                    // ActiveTemplate is replaced with a new Template over the same slide once
                    // renaming is done, without a renumber.
                    if (ActiveTemplate != null)
                    {
                        ActiveTemplate = new Template(ActiveTemplate.Slide);
                    }
                }
            }

        }

        /// <summary>
        /// Builds SlotInfo rows for the requested 1-based slides, null meaning all; PageNumber is
        /// the slide index and SlotNumber the 1-based position within that page.
        /// </summary>
        IEnumerable<SlotInfo> IPlayBook.GetSlotInfo(int[] pagesToExport, bool includeBlanks)
        {
            List<SlotInfo> result = new List<SlotInfo>();
            if (Presentation != null)
            {
                var slides = Presentation.Slides;

                if (slides != null)
                {
                    if (pagesToExport == null)
                    {
                        pagesToExport = GetAllPlays(slides.Count);
                    }

                    foreach (var i in pagesToExport)
                    {
                        var slide = slides[i];
                        var slideTags = slide.Tags;
                        var shapes = slide.Shapes;
                        var template = new Template(slide);
                        var slots = template.GetSlots();
                        int slotNo = 0;
                        // Select is lazy, so slotNo is advanced only when AddRange enumerates
                        // pageInfos; it is enumerated exactly once per page, and the blank filter
                        // still walks every slot, so filtered rows keep their original position
                        // numbers. Enumerating pageInfos a second time would keep counting past
                        // the page's slot count.
                        var pageInfos = slots.Select(x =>
                        {
                            slotNo++;
                            return new SlotInfo
                            {
                                Slot = x,
                                Filename = x.FileName,
                                FlipDrawing = x.IsFlippedLos,
                                PageNumber = i,
                                SlotNumber = slotNo,
                                VideoInfo = x.GetVideoInfo()
                            };
                        });
                        if (includeBlanks)
                        {
                            result.AddRange(pageInfos);
                        }
                        else
                        {
                            result.AddRange(pageInfos.Where(x => !string.IsNullOrEmpty(x.Filename)));
                        }
                        Marshal.ReleaseComObject(shapes);
                        Marshal.ReleaseComObject(slideTags);
                        Marshal.ReleaseComObject(slide);
                    }
                    Marshal.ReleaseComObject(slides);
                }
            }
            return result;
        }

        /// <summary>
        /// Refills every filled, non-blank slot on every slide from its own file so the drawings
        /// are rebuilt, then renumbers.
        /// </summary>
        void IPlayBook.RefreshPlays(FillOptions fillOptions)
        {
            if (Presentation != null)
            {

                var slides = Presentation.Slides;
                if (slides != null)
                {
                    for (int i = 1; i <= slides.Count; i++)
                    {
                        var slide = slides[i];
                        var template = new Template(slide);
                        foreach (var slot in template.GetSlots())
                        {
                            if (!slot.IsBlank && slot.IsFilled)
                            {
                                // Each slot's current flip states are copied into the shared
                                // fillOptions before its refill, so orientation is kept; the
                                // caller's fillOptions is left holding the flags of the last slot
                                // refilled.
                                fillOptions.FlipDrawingLos = slot.IsFlippedLos;
                                fillOptions.FlipDrawingHash = slot.IsFlippedHash;
                                slot.FillSlot(slot.FileName, fillOptions, true, true);
                            }
                        }
                        Marshal.ReleaseComObject(slide);
                    }
                    Marshal.ReleaseComObject(slides);
                    UpdateNumbering();
                }
            }
        }

        /// <summary>
        /// Same refill as RefreshPlays but only for the slide returned by GetActiveSlide rather
        /// than ActiveTemplate, and without renumbering.
        /// </summary>
        void IPlayBook.RefreshActivePagePlays(FillOptions fillOptions)
        {
            Slide activeSlide = GetActiveSlide();
            if (activeSlide != null)
            {
                var template = new Template(activeSlide);
                foreach (var slot in template.GetSlots())
                {
                    if (!slot.IsBlank && slot.IsFilled)
                    {
                        fillOptions.FlipDrawingLos = slot.IsFlippedLos;
                        fillOptions.FlipDrawingHash = slot.IsFlippedHash;
                        slot.FillSlot(slot.FileName, fillOptions, true, true);
                    }
                }
                Marshal.ReleaseComObject(activeSlide);
            }
        }

        /// <summary>
        /// Inverts the Los flip of every filled, non-blank slot: the slot is refilled with the
        /// inverted flag while keeping its Hash flip, and the new flag is written to the slot after
        /// the refill; the caller's fillOptions is changed along the way.
        /// </summary>
        void IPlayBook.FlipPlaysLos(FillOptions fillOptions)
        {
            if (Presentation != null)
            {

                var slides = Presentation.Slides;
                if (slides != null)
                {
                    for (int i = 1; i <= slides.Count; i++)
                    {
                        var slide = slides[i];
                        var template = new Template(slide);
                        foreach (var slot in template.GetSlots())
                        {
                            if (!slot.IsBlank && slot.IsFilled)
                            {
                                var flipped = !slot.IsFlippedLos;
                                fillOptions.FlipDrawingLos = flipped;
                                fillOptions.FlipDrawingHash = slot.IsFlippedHash;
                                slot.FillSlot(slot.FileName, fillOptions, true, true);
                                slot.IsFlippedLos = flipped;
                            }
                        }
                        Marshal.ReleaseComObject(slide);
                    }
                    Marshal.ReleaseComObject(slides);
                    UpdateNumbering();
                }
            }
        }

        /// <summary>
        /// Mirror of FlipPlaysLos for the Hash flip: the Hash flag is inverted and the Los flag
        /// kept for each filled, non-blank slot, then the presentation is renumbered.
        /// </summary>
        void IPlayBook.FlipPlaysHash(FillOptions fillOptions)
        {
            if (Presentation != null)
            {

                var slides = Presentation.Slides;
                if (slides != null)
                {
                    for (int i = 1; i <= slides.Count; i++)
                    {
                        var slide = slides[i];
                        var template = new Template(slide);
                        foreach (var slot in template.GetSlots())
                        {
                            if (!slot.IsBlank && slot.IsFilled)
                            {
                                var flipped = !slot.IsFlippedHash;
                                fillOptions.FlipDrawingHash = flipped;
                                fillOptions.FlipDrawingLos = slot.IsFlippedLos;
                                slot.FillSlot(slot.FileName, fillOptions, true, true);
                                slot.IsFlippedHash = flipped;
                            }
                        }
                        Marshal.ReleaseComObject(slide);
                    }
                    Marshal.ReleaseComObject(slides);
                    UpdateNumbering();
                }
            }
        }

        /// <summary>
        /// Appends every slide of another presentation to the end of this one as a new blank slide
        /// carrying copies of its shapes, its file name in the notes when playEditoryLibrary is
        /// set, and its picture background; fileNo is not read.
        /// </summary>
        void IPlayBook.AppendFile(FileInfo fileInfo, int fileNo, bool playEditoryLibrary)
        {
            Microsoft.Office.Interop.PowerPoint.Application app = Presentation.Application;
            Microsoft.Office.Interop.PowerPoint.Presentations presentations = app.Presentations;
            Microsoft.Office.Interop.PowerPoint.Presentation playBook = null;
            Microsoft.Office.Interop.PowerPoint.Slides slides = Presentation.Slides;
            try
            {
                // The user's clipboard is saved because shapes are copied through it below, and it
                // is restored in the finally block even if the copy fails.
                Clipboard.Store();
                // Opens the source read-only, untitled and without a window, so it never appears
                // to the user and cannot be saved over.
                playBook = presentations.Open(fileInfo.FullName, MsoTriState.msoTrue, MsoTriState.msoTrue, MsoTriState.msoFalse);
                var playSlides = playBook.Slides;
                for (int i = 1; i <= playSlides.Count; i++)
                {
                    var sourceSlide = playSlides[i];
                    var sourceShapes = sourceSlide.Shapes;
                    var sourceRange = sourceShapes.Range();
                    var newSlide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);
                    // Shapes are copied only when there are any and the range is not of
                    // placeholder type; otherwise the new slide stays empty apart from the
                    // background.
                    if (sourceShapes.Count > 0 && sourceRange.Count > 0 && sourceRange.Type != MsoShapeType.msoPlaceholder)
                    {
                        var newShapes = newSlide.Shapes;
                        ShapeHelper.Copy(sourceRange);
                        var pasted = ShapeHelper.PasteSpecial(newShapes, PpPasteDataType.ppPasteDefault);
                        Marshal.ReleaseComObject(pasted);
                        Marshal.ReleaseComObject(newShapes);
                    }
                    if (playEditoryLibrary)
                    {
                        var sr = newSlide.NotesPage;
                        var shapes = sr.Shapes;
                        // A notes page with shapes uses its second shape as the notes text; one
                        // with none gets a zero-size rectangle to hold the text.
                        Shape note = shapes.Count == 0 ? shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 0, 0) : shapes[2];
                        var textFrame = note.TextFrame;
                        var textRange = textFrame.TextRange;
                        textRange.Text = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                        Marshal.ReleaseComObject(textRange);
                        Marshal.ReleaseComObject(textFrame);
                        Marshal.ReleaseComObject(note);
                        Marshal.ReleaseComObject(shapes);
                        Marshal.ReleaseComObject(sr);
                    }
                    string filename;
                    if (TryGetBackground(sourceSlide, out filename))
                    {
                        // The exported background is applied only if the file exists and its
                        // extension, lower-cased, is in Constants.PowerPointImageExtensions; the
                        // temporary file is then deleted and a failed delete is ignored.
                        if (!string.IsNullOrEmpty(filename) && File.Exists(filename) && Constants.PowerPointImageExtensions.Contains(Path.GetExtension(filename.ToLower())))
                        {
                            newSlide.FollowMasterBackground = MsoTriState.msoFalse;
                            var background = newSlide.Background;
                            var fill = background.Fill;
                            fill.UserPicture(filename);
                            fill.Visible = MsoTriState.msoTrue;
                            Marshal.ReleaseComObject(background);
                            Marshal.ReleaseComObject(fill);
                            try
                            {
                                File.Delete(filename);
                            }
                            catch
                            { }
                        }
                    }
                    Marshal.ReleaseComObject(newSlide);
                    Marshal.ReleaseComObject(sourceRange);
                    Marshal.ReleaseComObject(sourceShapes);
                    Marshal.ReleaseComObject(sourceSlide);
                }
                Marshal.ReleaseComObject(playSlides);
                Marshal.ReleaseComObject(presentations);
                Marshal.ReleaseComObject(app);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (playBook != null)
                {
                    // Marking the source as saved lets Close run without a save prompt for the
                    // read-only copy.
                    playBook.Saved = MsoTriState.msoTrue;
                    playBook.Close();
                    Marshal.ReleaseComObject(playBook);
                }
                Clipboard.Restore();
            }
        }

        /// <summary>
        /// Only a picture-filled background counts: every visible shape is hidden, the slide is
        /// exported to a new random .png path so the image shows the background alone, then those
        /// shapes are made visible again. Returns true with the path on success, false with null
        /// otherwise.
        /// </summary>
        private bool TryGetBackground(Slide slide, out string backgroundFilename)
        {
            bool result = false;
            backgroundFilename = null;
            var backgroundRange = slide.Background;
            var backgroundfill = backgroundRange.Fill;
            if (backgroundfill.Type == MsoFillType.msoFillPicture)
            {
                var shapes = slide.Shapes;
                var visible = new List<Shape>();
                for (int i = 1; i <= shapes.Count; i++)
                {
                    Shape shape = shapes[i];
                    if (shape.Visible == MsoTriState.msoTrue)
                    {
                        shape.Visible = MsoTriState.msoFalse;
                        visible.Add(shape);
                    }
                    else
                    {
                        Marshal.ReleaseComObject(shape);
                    }
                }
                backgroundFilename = PlayFile.GetRandomFilePathForExtension(".png");
                slide.Export(backgroundFilename, "png");
                foreach (Shape shape in visible)
                {
                    shape.Visible = MsoTriState.msoTrue;
                    Marshal.ReleaseComObject(shape);
                }
                Marshal.ReleaseComObject(shapes);
                result = true;
            }
            Marshal.ReleaseComObject(backgroundfill);
            Marshal.ReleaseComObject(backgroundRange);
            return result;
        }

        /// <summary>
        /// Returns the 1-based indexes 1 to pageCount; a count of 0 gives an empty array.
        /// </summary>
        private int[] GetAllPlays(int pageCount)
        {
            var result = new List<int>();
            for (var i = 0; i < pageCount; i++)
            {
                result.Add(i + 1);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Renumbers every filled, numbered, non-skipped slot in document order; nothing happens
        /// when SlideHelper.TryGetSlides fails.
        /// </summary>
        private void UpdateNumbering()
        {

            Microsoft.Office.Interop.PowerPoint.Slides slides;
            if (SlideHelper.TryGetSlides(Presentation, out slides))
            {
                // The counter starts one below startNumber so the first numbered slot shows
                // startNumber itself: with startNumber 5 the first filled slot reads "5", the next
                // "6" ("E" and "F" with lettering). When every page restarts, the counter starts at 0
                // so each page begins at 1.
                int counter = resetNumberingAllPages ? 0 : startNumber - 1;
                for (int i = 1; i <= slides.Count; i++)
                {
                    var slide = slides[i];
                    var slideTags = slide.Tags;
                    // A slide tagged "User.Resetnumbering" sets the counter to 0 before its slots
                    // are numbered. Example with startNumber 1: page 1 with three filled slots
                    // reads 1, 2, 3, and a reset page 2 with two filled slots reads 1, 2.
                    var reset = TagHelper.GetTagBool(slideTags, "User.Resetnumbering");
                    var slots = TemplateHelper.GetSlots(slide, false);
                    if (reset) counter = 0;
                    foreach (var slot in slots)
                    {
                        // Blank, unnumbered, empty and skipped slots leave the counter unchanged,
                        // so the next counted slot takes the following value.
                        if (slot.IsFilled && slot.IsNumbered && !slot.Counter.IsSkipped)
                        {
                            counter++;
                            slot.SetCounterValue(counter, useLettering);
                        }
                    }
                    // In all-pages mode the counter goes back to 0 after each page, so the next
                    // page starts at 1.
                    if (resetNumberingAllPages) counter = 0;
                    Marshal.ReleaseComObject(slideTags);
                }
                Marshal.ReleaseComObject(slides);
            }
        }

        /// <summary>
        /// Inserts through the play path with the video's FileHelper, shifting later slots just as
        /// for a play, then attaches the video info to slotToInsert; a null video does nothing.
        /// </summary>
        void IPlayBook.InsertSlotWithVideo(VideoInfo video, ISlot slotToInsert, FillOptions fillOptions)
        {
            if (video != null)
            {
                ((IPlayBook)this).InsertSlotWithPlay(video.AsFileHelper(), slotToInsert, fillOptions);
                slotToInsert.SetVideoInfo(video);
            }
        }

        /// <summary>
        /// Fills the slot through the play path, then attaches the video info; the info is attached
        /// only when slot is not null, so a null slot leaves nothing changed.
        /// </summary>
        void IPlayBook.UpdateSlotWithVideo(VideoInfo video, ISlot slot, FillOptions fillOptions)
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
        /// Targets the active page's next available slot, so it needs ActiveTemplate set by
        /// ViewChanged.
        /// </summary>
        void IPlayBook.AddVideoToNextEmptySlot(VideoInfo video, FillOptions fillOptions)
        {
            ((IPlayBook)this).UpdateSlotWithVideo(video, ActiveTemplate.GetNextAvailableSlot(), fillOptions);
        }

        /// <summary>
        /// Scans every slot on every slide for video info; reading the slots through GetSlots also
        /// renumbers the presentation.
        /// </summary>
        bool IPlayBook.HasVideo
        {
            get
            {
                var slots = GetSlots();
                foreach (var slot in slots)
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
        /// Replaces every video slot with presentable content: grouped-type videos become one
        /// player command per slot, embed-type videos become merged clip files, and the two clip
        /// types become clip files cut from their URLs. fillOptions.LinkMedia is set to true on the
        /// caller's object before any fill.
        /// </summary>
        void IPlayBook.PrepareVideoForPresentation(PrepareProgress progress, ThunderPlayerSettings playerSettings, string folder, FillOptions fillOptions, ILicenseManager licenseManager)
        {
            fillOptions.LinkMedia = true;
            var slots = GetSlots();
            var slotGroups = new List<VideoSlotGroup>();
            var totalVideos = 0;
            var videoSlots = new Dictionary<ISlot, VideoInfo>();
            VideoSlotGroup group = null;
            // Consecutive Catapult slots in document order form one group, and any other slot
            // ends the current group. Example: Catapult, Catapult, play, Catapult makes two groups
            // of 2 and 1.
            foreach (var slot in slots)
            {
                var video = slot.GetVideoInfo();
                if (video != null && video.VideoType == VideoTypes.Catapult)
                {
                    videoSlots.Add(slot, video);
                    if (group == null)
                    {
                        group = new VideoSlotGroup();
                    }
                    group.Group.Add(new VideoSlot { Slot = slot, Info = video });
                    totalVideos++;
                }
                else
                {
                    if (video != null)
                    {
                        videoSlots.Add(slot, video);
                        totalVideos++;
                    }
                    if (group != null)
                    {
                        slotGroups.Add(group);
                        group = null;
                    }
                }
            }
            if (group != null)
            {
                slotGroups.Add(group);
            }

            // Progress counts every video slot, grouped or not, and advances once per slot before
            // its work begins.
            progress.VideoCount = videoSlots.Count;
            foreach (var item in videoSlots)
            {
                var slot = item.Key;
                var video = item.Value;
                progress.TitleFormat = video.VideoType == VideoTypes.Catapult ? "Processing {0} Catapult Plays..." : "Extracting and downloading {0} video clips...";
                progress.FileName = video.Name;
                progress.PerformStep();
                // Lets the message loop run between slots so the progress display can repaint
                // during long clip work.
                System.Windows.Forms.Application.DoEvents();
                switch(video.VideoType)
                {
                    case VideoTypes.Catapult:
                        IEnumerable<string> ids = null;

                        // Finds the run holding this slot; every slot in a run gets a command
                        // built from all the run's video ids, while the view angle names come from
                        // the slot's own video.
                        foreach (var slotGroup in slotGroups)
                        {
                            if(slotGroup.Group.Any(x => x.Slot == slot))
                            {
                                ids = slotGroup.Group.Select(x => x.Info.Id);
                                break;
                            }
                        }

                        string url;
                        // A slot of the grouped type is always placed in some run above, so the
                        // single-video command in the else branch is reached only if that grouping
                        // changes.
                        if (ids != null)
                        {
                            url = ThunderCloudApplicationService.ThunderCommand(playerSettings, ids, video.ViewAngles.Select(x => x.Name));
                        }
                        else
                        {
                            url = ThunderCloudApplicationService.PresentationThunderCommand(playerSettings, video.Id, video.ViewAngles.Select(x => x.Name));
                        }

                        slot.FillSlot(url, fillOptions, true, true);
                        break;
                    case VideoTypes.CatapultEmbed:
                        var filePaths = new List<string>();
                        // One clip per view angle: the first URL returned for the angle's element
                        // is cut by frame range when StartFrame is set, otherwise by time range
                        // when Start is set; angles with neither, and cuts returning no path, are
                        // left out of the merge.
                        foreach (var videoSelection in video.ViewAngles)
                        {
                            var urls = ThunderCloudAPIService.GetUrlsForElement(videoSelection.Id);
                            var videoUrl = urls.FirstOrDefault();
                            string clip = null;
                            if (videoSelection.StartFrame.HasValue)
                            {
                                clip = FFmpegService.GetClip(folder, $"{video.Name} ({videoSelection.Name})", videoUrl, videoSelection.StartFrame.Value, videoSelection.EndFrame.Value);
                            }
                            else if (videoSelection.Start.HasValue)
                            {
                                clip = FFmpegService.GetClip(folder, $"{video.Name} ({videoSelection.Name})", videoUrl, videoSelection.Start.Value, videoSelection.End.Value);
                            }
                            if (!string.IsNullOrEmpty(clip))
                            {
                                filePaths.Add(clip);
                            }
                        }
                        // The clips are merged into one file in folder named after the video, and
                        // the slot is refilled with that file.
                        var merged = FFmpegService.MergeClips(folder, video.Name, filePaths);
                        slot.FillSlot(merged, fillOptions, true, true);
                        break;
                    case VideoTypes.Hudl:
                    case VideoTypes.QuickCut:
                        // Each view angle becomes a ClipRequest with its name and URL and Extract
                        // false, and one GetClip call with the license manager produces a single
                        // file for the slot.
                        var clips = video.ViewAngles.Select(x => new ClipRequest { Angle = x.Name, Url = x.Url, Extract = false });
                        string clipped = FFmpegService.GetClip(folder, video.Name, clips, licenseManager);
                        slot.FillSlot(clipped, fillOptions, true, true);
                        break;
                    // Other video types leave their slot unchanged, though they were still counted
                    // in progress.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Not supported for this playbook; every call throws NotSupportedException.
        /// </summary>
        void IPlayBook.ConvertToPowerPoint(string filename, string templatePath, bool useNewVisioFill, FillOptions options)
        {
            throw new System.NotSupportedException();
        }
        #endregion IPlayBook
    }
}
