/*
 * Drives a playbook kept in a PowerPoint presentation through the COM interop object model,
 * implementing the base controller's document operations for slides. Each slide is read as a
 * template of slots through PowerPointTemplate.Initialize. The slot operations insert, shift and
 * renumber plays across a slot's slide and the slides after it. Library templates and plays are
 * brought in by opening a copy of their source file, pasting the first slide's shapes and carrying
 * over its background and tags, while merging builds a new deck with Aspose.Slides. COM objects
 * taken from the application are released with Marshal.ReleaseComObject in finally blocks, and
 * presentations opened hidden for reading are closed before release.
 */
using DevExpress.Utils.Extensions;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Models.Export;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Template;
using MileNor.Playbook.Interfaces;
using MileNor.PlayEditor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using filehelper = MileNor.Core.Helpers.FileHelper;
using exportrange = MileNor.Core.Helpers.ExportRange;
using Office = Microsoft.Office.Core;

namespace MileNor.Playbook.Controllers
{
    public class PowerPointPlayBookController : PlayBookController
    {
        /// <summary>
        /// The PowerPoint application that every member works through. It is held for the
        /// controller's whole lifetime and is not released here, unlike the presentations, slides
        /// and shapes obtained from it.
        /// </summary>
        private readonly Microsoft.Office.Interop.PowerPoint._Application _app;
        public PowerPointPlayBookController(Microsoft.Office.Interop.PowerPoint._Application app)
        {
            // A null application is rejected at construction, so the other members can use _app
            // without checking it.
            _app = app ?? throw new ArgumentNullException(nameof(app), "PowerPoint application instance cannot be null.");
        }

        /// <summary>
        /// Runs a play-flip operation inside a <see cref="VisioFlipScope"/> and surfaces a user warning when
        /// any drawing could not be flipped because Visio was unavailable.
        /// </summary>
        protected override void RunFlip(string description, Action body)
        {
            // The fallback count is read inside the using block, before the scope is disposed. The
            // warning is shown only after the scope has closed, so the user gets one alert per
            // flip operation rather than one per drawing.
            int fallbackCount;
            using (var scope = VisioFlipScope.Begin())
            {
                body();
                fallbackCount = scope.UnflippedFallbackCount;
            }
            // Zero fallbacks shows nothing. If two drawings fell back, the user sees a single "2
            // drawing(s) could not be flipped ..." message with the given description inserted.
            if (fallbackCount > 0)
            {
                ServiceRegistry.AlertService.ShowWarning($"{fallbackCount} drawing(s) could not be flipped {description} because Visio was not available, and were added unflipped.", "Unable to flip");
            }
        }

        protected override string ActiveFilename
        {
            get
            {
                Presentation presentation = null;
                try
                {
                    // Returns null when no presentation is active. Whatever presentation wrapper
                    // was obtained is released in the finally, whether or not reading FullName
                    // succeeded.
                    return _app.TryGetActivePresentation(out presentation) ? presentation.FullName : null;
                }
                finally
                {
                    if (presentation != null) Marshal.ReleaseComObject(presentation);
                }
            }
        }
        protected override int? Count
        {
            get
            {
                Presentation presentation = null;
                Slides slides = null;
                try
                {
                    // Null means either that no presentation is active or that its Slides
                    // collection came back null, so callers can tell it apart from a real deck
                    // with zero slides.
                    if (_app.TryGetActivePresentation(out presentation))
                    {
                        slides = presentation.Slides;
                        if (slides != null)
                        {
                            return slides.Count;
                        }
                    }
                    return null;
                }
                finally
                {
                    if (slides != null) Marshal.ReleaseComObject(slides);
                    if (presentation != null) Marshal.ReleaseComObject(presentation);
                }
            }
        }
        protected override SizeF Size
        {
            get
            {
                if (_app.TryGetActivePresentation(out Presentation presentation))
                {
                    try
                    {
                        PageSetup ps = presentation.PageSetup;
                        // Slide width and height come from PageSetup in points, the same units
                        // FlipPlay receives in AddToPage.
                        return new SizeF(ps.SlideWidth, ps.SlideHeight);
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(presentation);
                    }
                }
                // With no active presentation the size falls back to 960 by 540, a 16:9 shape in
                // points.
                return new SizeF(960, 540);
            }
        }
        protected override bool IsReadonly
        {
            get
            {
                if (_app.TryGetActivePresentation(out Presentation presentation))
                {
                    try
                    {
                        return presentation.IsReadonly();
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(presentation);
                    }
                }
                // With no active presentation the deck is reported as writable.
                return false;
            }
        }

        protected override bool HasActiveDocument
        {
            get
            {
                Presentation presentation = null;
                try
                {
                    return _app.TryGetActivePresentation(out presentation);
                }
                finally
                {
                    if (presentation != null) Marshal.ReleaseComObject(presentation);
                }
            }
        }
        protected override string GetActiveDocumentFullName()
        {
            // A COMException while reading FullName yields null, the same result as having no
            // active presentation. ActiveFilename, by contrast, lets such an exception propagate.
            if (!_app.TryGetActivePresentation(out Presentation presentation)) return null;
            try
            {
                return presentation.FullName;
            }
            catch (COMException)
            {
                return null;
            }
            finally
            {
                Marshal.ReleaseComObject(presentation);
            }
        }
        protected override ITemplate AddTemplate(ITemplateItem item)
        {
            Slide slide = null;
            try
            {
                // The active slide is reused only when it is empty, and it is cleared before the
                // template is applied. Otherwise, or when there is no active slide, a blank slide
                // is added, so existing content is not overwritten by a new template.
                bool addNewSlide = true;
                slide = _app.GetActiveSlide(true);
                if (slide != null)
                {
                    addNewSlide = !slide.IsSlideEmpty();
                }
                if (addNewSlide)
                {
                    // The non-empty active slide is released before the variable is reassigned,
                    // because the finally only releases whichever slide the variable holds at the
                    // end.
                    if (slide != null) Marshal.ReleaseComObject(slide);
                    slide = _app.AddBlankSlide();
                }
                else
                {
                    slide.ClearSlide();
                }
                ApplyTemplateToSlide(item, slide);
                // The view moves to the slide holding the new template before the template object
                // is built from that slide.
                _app.GoToSlide(slide.SlideNumber);
                return PowerPointTemplate.Initialize(_app, _app.GetActivePresentationId(), slide, true);
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }
        protected override string GetActiveFileId()
        {
            return _app.GetActivePresentationId();
        }

        protected override List<string> GetSelectedShapes()
        {
            return _app.GetSelectedShapeNames();
        }

        protected override int? GetStartNumber()
        {
            // Reads the deck-level start number from the "User.StartNumber" tag. A missing, empty
            // or non-integer value gives null, which UpdateNumbering turns into 1.
            string tagValue = _app.GetActivePresentationTag("User.StartNumber");
            if (!string.IsNullOrEmpty(tagValue) && int.TryParse(tagValue, out int startNumber))
            {
                return startNumber;
            }
            return null;
        }

        protected override ITemplate Initialize(string fileId, int slideId)
        {
            Slide slide = null;
            try
            {
                slide = _app.GetSlideById(fileId, slideId);
                // A slide id that cannot be found in the given presentation produces a warning and
                // a null template instead of an exception.
                if (slide == null)
                {
                    ServiceRegistry.MessageService.HandleWarning($"Could not find slide {slideId} in presentation {fileId}; the template was not re-initialized.");
                    return null;
                }

                return PowerPointTemplate.Initialize(_app, fileId, slide, false);
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }

        protected override ITemplate Initialize(ITemplate currentActiveTemplate = null, bool force = false)
        {
            Slide slide = null;
            try
            {
                slide = _app.GetActiveSlide(false);
                // Without an active slide, the passed template is returned as it is, including
                // null or a non-PowerPoint template. The only exception is a PowerPoint template
                // whose presentation is no longer the active one, which yields null.
                if (slide == null)
                {
                    // no active slide to initialize from
                    if (currentActiveTemplate is PowerPointTemplate ppCurrentTemplate)
                    {
                        // the caller thinks it has an open PowerPoint playbook;
                        // keep it only while that playbook is genuinely the active presentation
                        Presentation activePresentation = null;
                        try
                        {
                            if (!_app.TryGetActivePresentation(out activePresentation) ||
                                !ppCurrentTemplate.IsSamePresentation(activePresentation.GetPresentationId()))
                            {
                                return null;
                            }
                        }
                        finally
                        {
                            if (activePresentation != null) Marshal.ReleaseComObject(activePresentation);
                        }
                    }
                    return currentActiveTemplate;
                }
                string fileId = _app.GetActivePresentationId();
                // The held template is reused only if it belongs to this same slide and force is
                // false. For example, if the caller holds the template of slide id 256 and slide
                // 256 is still active, it is returned unchanged. After moving to slide 257, or
                // with force set, a fresh template is initialized from the active slide.
                if (currentActiveTemplate is PowerPointTemplate currentTemplate && !force && currentTemplate.IsSameSlide(fileId, slide.SlideID))
                {
                    return currentActiveTemplate;
                }
                return PowerPointTemplate.Initialize(_app, fileId, slide);
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }
        protected override void Insert(ITemplateSlot slot, ILibraryItem item)
        {
            if (slot == null)
            {
                // nothing to do
                return;
            }

            // Insert works like inserting into a list. The chain of slots from the given slot up
            // to and including the first empty one, across this slide and the following slides, is
            // collected and then shifted one place forward.
            List<ITemplate> slideTemplates = GetSlideTemplatesFromSlot(slot);
            List<ITemplateSlot> slots = [];
            int startingIndex = slot.Index;
            bool foundEmptySlot = false;
            foreach (ITemplate template in slideTemplates)
            {
                // On the slot's own slide, only slots keyed at or above the slot's Index take
                // part. Later slides contribute from key 0, which is why startingIndex is reset
                // after the first template.
                IEnumerable<ITemplateSlot> validSlots = template.Slots.Where(x => x.Key >= startingIndex).Select(x => x.Value);
                foreach (ITemplateSlot templateSlot in validSlots)
                {
                    slots.Add(templateSlot);
                    // The empty slot stays in the list as the final destination of the shift.
                    // Collecting stops there, so plays beyond it are untouched.
                    if (!templateSlot.IsFilled)
                    {
                        // found an available slot, stop here
                        foundEmptySlot = true;
                        break;
                    }
                }
                if (foundEmptySlot)
                {
                    break;
                }
                startingIndex = 0;
            }

            // When no empty slot was found, a blank slide built from the base class's currently
            // selected template is added. Its next empty slot becomes the end of the chain, so the
            // last play has somewhere to go. With an empty chain, that new slot is the only one.
            if (slots.Count == 0 || slots[slots.Count - 1].IsFilled)
            {
                // we need to add a new slide
                Slide slide = null;
                try
                {
                    slide = _app.AddBlankSlide();
                    ApplyTemplateToSlide(_selectedTemplate, slide);
                    ITemplate template = PowerPointTemplate.Initialize(_app, slot.FileId, slide, true);
                    slots.Add(template.GetNextEmptySlot());
                }
                finally
                {
                    if (slide != null) Marshal.ReleaseComObject(slide);
                }
            }

            // working backwards, copy slots into the next slot
            IPlaybookSettings settings = ServiceRegistry.Get<IPlaybookSettings>();
            FillOptions options = settings.FillOptions;
            // Walking from the end means each slot is overwritten only after its content has been
            // copied onward. Example: chain [A2, A3, B0, B1] with B1 empty. B1 gets B0's play, B0
            // gets A3's, A3 gets A2's, and finally A2 is cleared and receives the new item.
            for (int i = slots.Count - 1; i > 0; i--)
            {
                ITemplateSlot toSlot = slots[i];
                ITemplateSlot fromSlot = slots[i - 1];
                // The destination is refilled from a fresh library item built from the source
                // slot's file path, or from a BlankItem for blank placeholders, rather than by
                // moving shapes between slots.
                ILibraryItem slotItem = fromSlot.IsBlank ? new BlankItem() : LibraryFactory.CreateItem(fromSlot.Filename);
                toSlot.Clear(false);
                toSlot.Fill(slotItem, options);
            }

            // now we can insert the new item into the starting slot
            slot.Clear(false);
            slot.Fill(item, options);
        }
        protected override void SlideUpBook(ITemplateSlot slot)
        {
            if (slot == null)
            {
                // nothing to do
                return;
            }

            // SlideUpBook closes the gap at a slot by pulling every later slot back by one across
            // the slot's slide and all following slides, empty slots included. It then clears the
            // very last slot.
            List<ITemplate> slideTemplates = GetSlideTemplatesFromSlot(slot);
            List<ITemplateSlot> slots = [];
            int startingIndex = slot.Index;
            foreach (ITemplate template in slideTemplates)
            {
                // As in Insert, only the first slide is limited to keys at or above the slot's
                // Index.
                IEnumerable<ITemplateSlot> validSlots = template.Slots.Where(x => x.Key >= startingIndex).Select(x => x.Value);

                // add them all in case they are empty
                slots.AddRange(validSlots);

                startingIndex = 0;
            }

            IPlaybookSettings settings = ServiceRegistry.Get<IPlaybookSettings>();
            FillOptions options = settings.FillOptions;
            if (slots.Count > 1)
            {
                // skip the last slot, we're pulling from there
                for (int i = 0; i < slots.Count - 1; i++)
                {
                    ITemplateSlot toSlot = slots[i];
                    ITemplateSlot fromSlot = slots[i + 1];
                    toSlot.Clear(false);
                    // Each destination is cleared first, so an empty source leaves an empty
                    // destination and gaps move back along with the plays. Example: [X, Y, empty,
                    // Z] becomes [Y, empty, Z, empty].
                    if (fromSlot.IsFilled)
                    {
                        ILibraryItem slotItem = fromSlot.IsBlank ? new BlankItem() : LibraryFactory.CreateItem(fromSlot.Filename);
                        toSlot.Fill(slotItem, options);
                    }
                }
            }
            // clear out the last slot
            if (slots.Count > 0)
            {
                slots[slots.Count - 1].Clear(false);
            }
        }
        protected override void SlideUpPage(ITemplateSlot slot)
        {
            if (slot == null)
            {
                // nothing to do
                return;
            }

            List<ITemplateSlot> remainingSlots = [];
            int startingIndex = slot.Index;
            // Unlike SlideUpBook, this works only on the base class's ActiveTemplate and only on
            // the unbroken run of filled slots starting at the slot. The loop ends at the first
            // unfilled slot, so plays after a gap on the page stay where they are.
            IEnumerable<ITemplateSlot> validSlots = ActiveTemplate.Slots.Where(x => x.Key >= startingIndex).Select(x => x.Value);
            foreach (ITemplateSlot templateSlot in validSlots)
            {
                // If the starting slot itself is unfilled, the run is empty and nothing changes.
                // Example: slots 1 to 3 filled and slot 4 empty, starting at 1. Slot 1 takes slot
                // 2's play, slot 2 takes slot 3's, and slot 3 is cleared.
                if (!templateSlot.IsFilled)
                {
                    // skip on anything that isn't filled
                    break;
                }

                remainingSlots.Add(templateSlot);
            }

            IPlaybookSettings settings = ServiceRegistry.Get<IPlaybookSettings>();
            FillOptions options = settings.FillOptions;
            if (remainingSlots.Count > 1)
            {
                for (int i = 0; i < remainingSlots.Count - 1; i++)
                {
                    ITemplateSlot toSlot = remainingSlots[i];
                    ITemplateSlot fromSlot = remainingSlots[i + 1];
                    ILibraryItem slotItem = fromSlot.IsBlank ? new BlankItem() : LibraryFactory.CreateItem(fromSlot.Filename);
                    toSlot.Clear(false);
                    toSlot.Fill(slotItem, options);
                }
            }
            // clear out the last slot
            if (remainingSlots.Count > 0)
            {
                remainingSlots[remainingSlots.Count - 1].Clear(false);
            }
        }

        protected override bool TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots)
        {
            List<ITemplateSlot> allSlots = [];
            // Gathers the slots of every slide in the active presentation in the order the slides
            // are returned. With no presentation id, the list stays empty and the method returns
            // false.
            string presentationId = _app.GetActivePresentationId();
            if (!string.IsNullOrEmpty(presentationId))
            {
                Slide[] presentationSlides = _app.GetActivePresentationSlides();
                foreach (Slide presentationSlide in presentationSlides)
                {
                    ITemplate template = PowerPointTemplate.Initialize(_app, presentationId, presentationSlide);
                    allSlots.AddRange(template.Slots.Values);
                    // Each slide is released right after its template has been read, since only
                    // the slots are kept.
                    Marshal.ReleaseComObject(presentationSlide);
                }
            }

            slots = allSlots;
            return slots.Count() > 0;
        }

        protected override bool TryGetPlaybookPages(out List<PlaybookPageInfo> pages)
        {
            pages = [];
            string presentationId = _app.GetActivePresentationId();
            if (string.IsNullOrEmpty(presentationId))
            {
                return false;
            }

            Slide[] presentationSlides = _app.GetActivePresentationSlides();
            foreach (Slide presentationSlide in presentationSlides)
            {
                try
                {
                    // The page name is the slide's note text, trimmed, or "Slide N" when the note
                    // is blank. So a slide at position 4 without a note is listed as "Slide 4".
                    string name = presentationSlide.GetSlideNote();
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        name = $"Slide {presentationSlide.SlideNumber}";
                    }
                    pages.Add(new PlaybookPageInfo
                    {
                        PageId = presentationSlide.SlideID,
                        Ordinal = presentationSlide.SlideNumber,
                        Name = name.Trim(),
                        IsEmpty = IsEmptySlide(presentationSlide)
                    });
                }
                finally
                {
                    Marshal.ReleaseComObject(presentationSlide);
                }
            }

            // Sorting by slide number makes the list follow the deck's visible order, whatever
            // order the slides were enumerated in.
            pages = [.. pages.OrderBy(p => p.Ordinal)];
            return pages.Count > 0;
        }

        private static bool IsEmptySlide(Slide slide)
        {
            try
            {
                // A COMException while checking a slide counts as "not empty", so one unreadable
                // slide does not abort the page listing.
                return slide.IsSlideEmpty();
            }
            catch (COMException)
            {
                return false;
            }
        }

        protected override bool TryExportPageImage(long pageId, string filePath)
        {
            Slide slide = null;
            try
            {
                // Page ids are slide ids narrowed to int for the lookup. Success is judged by the
                // PNG actually existing on disk, and any exception is logged and reported as
                // false.
                slide = _app.GetSlideById(_app.GetActivePresentationId(), (int)pageId);
                if (slide == null) return false;
                slide.Export(filePath, "PNG", 0, 0);
                return File.Exists(filePath);
            }
            catch (Exception ex)
            {
                ServiceRegistry.AddInLogService.AddError($"Failed to export slide image for slide id {pageId}.", ex);
                return false;
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }

        protected override bool TryMovePage(long pageId, int newOrdinal)
        {
            Slide slide = null;
            try
            {
                slide = _app.GetSlideById(_app.GetActivePresentationId(), (int)pageId);
                if (slide == null) return false;
                // newOrdinal is the 1-based target position passed straight to MoveTo. An unknown
                // slide id returns false without logging.
                slide.MoveTo(newOrdinal);
                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.AddInLogService.AddError($"Failed to move slide id {pageId} to position {newOrdinal}.", ex);
                return false;
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }

        protected override bool TryAddTemplatePage(ITemplateItem item, out long newPageId)
        {
            // newPageId stays -1 unless the blank slide was added, the template applied and the
            // slot template initialized, in that order.
            newPageId = -1;
            Slide slide = null;
            try
            {
                slide = _app.AddBlankSlide();
                if (slide == null) return false;
                ApplyTemplateToSlide(item, slide);
                PowerPointTemplate.Initialize(_app, _app.GetActivePresentationId(), slide, true);
                newPageId = slide.SlideID;
                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.AddInLogService.AddError($"Failed to add template page from {item?.Name}.", ex);
                return false;
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }

        protected override bool TryUpdateTemplatePage(long pageId, ITemplateItem item)
        {
            Slide slide = null;
            try
            {
                string fileId = _app.GetActivePresentationId();
                slide = _app.GetSlideById(fileId, (int)pageId);
                if (slide == null) return false;
                // The page is rebuilt in place. Its content is cleared before the template is
                // applied, so old shapes don't remain under the new layout.
                slide.ClearSlide();
                ApplyTemplateToSlide(item, slide);
                PowerPointTemplate.Initialize(_app, fileId, slide, true);
                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.AddInLogService.AddError($"Failed to update slide id {pageId} with template {item?.Name}.", ex);
                return false;
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }
        protected override bool TryRenamePage(long pageId, string newName)
        {
            Slide slide = null;
            try
            {
                slide = _app.GetSlideById(_app.GetActivePresentationId(), (int)pageId);
                if (slide == null) return false;
                // The page name is stored as the slide's note, the same text TryGetPlaybookPages
                // and GetPageNames read back.
                slide.SetSlideNote(newName);
                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.AddInLogService.AddError($"Failed to rename slide id {pageId} to '{newName}'.", ex);
                return false;
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }
        protected override bool TryDeletePage(long pageId)
        {
            Slide slide = null;
            try
            {
                slide = _app.GetSlideById(_app.GetActivePresentationId(), (int)pageId);
                if (slide == null) return false;
                // An unknown slide id returns false without logging, while a COM failure during
                // lookup or deletion is logged.
                slide.Delete();
                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.AddInLogService.AddError($"Failed to delete slide id {pageId}.", ex);
                return false;
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }
        protected override bool TryExportSlotImage(ITemplateSlot slot, string filePath)
        {
            // Only the slot's container shape is exported, found by name on the slot's parent
            // slide. A slot with no container name fails before any COM call.
            if (slot == null || string.IsNullOrEmpty(slot.Container)) return false;
            Slide slide = null;
            Shapes slideShapes = null;
            Shape containerShape = null;
            try
            {
                slide = _app.GetSlideById(slot.FileId, (int)slot.Parent);
                if (slide == null) return false;
                slideShapes = slide.Shapes;
                if (!slideShapes.TryGetShapeByName(slot.Container, out containerShape) || containerShape == null)
                {
                    return false;
                }
                containerShape.Export(filePath, PpShapeFormat.ppShapeFormatPNG, 0, 0, PpExportMode.ppRelativeToSlide);
                return File.Exists(filePath);
            }
            catch (Exception ex)
            {
                ServiceRegistry.AddInLogService.AddError($"Failed to export slot image for slot {slot.Container} on slide id {slot.Parent}.", ex);
                return false;
            }
            finally
            {
                if (containerShape != null) Marshal.ReleaseComObject(containerShape);
                if (slideShapes != null) Marshal.ReleaseComObject(slideShapes);
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }

        protected override DocumentSlots GetDocumentSlots(int[] range)
        {
            DocumentSlots results = new();
            string presentationId = _app.GetActivePresentationId();
            // Reads slots and slide images from the active presentation. With no presentation id,
            // an empty DocumentSlots is returned.
            if (!string.IsNullOrEmpty(presentationId))
            {
                string pathForImages = filehelper.GetTemporaryFolderPath("JALRITECPlaybookExports");
                Slide[] slides = _app.GetActivePresentationSlides();
                return GetDocumentSlotsFromSlides(slides, presentationId, range);
            }
            return results;
        }
        protected override DocumentSlots GetDocumentSlots(string filename, int[] range)
        {
            Presentation presentation = null;
            Slides slides = null;
            try
            {
                // The file is opened hidden and always closed afterwards. A COMException from
                // Close is ignored so the release still runs.
                presentation = _app.OpenHiddenPresentation(filename);
                string presentationId = presentation.GetPresentationId();
                slides = presentation.Slides;
                // The COM Slides collection is copied into an array so GetDocumentSlotsFromSlides
                // can index it from zero.
                Slide[] presentationSlides = [.. slides.Cast<Slide>()];
                return GetDocumentSlotsFromSlides(presentationSlides, presentationId, range);
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null)
                {
                    try
                    {
                        presentation.Close();
                    }
                    catch (COMException)
                    {
                        // already closed
                    }
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }
        private DocumentSlots GetDocumentSlotsFromSlides(Slide[] slides, string presentationId, int[] range)
        {
            DocumentSlots results = new();
            // note that we need to export each slide as its on temp filename
            string pathForImages = filehelper.GetTemporaryFolderPath("JALRITECPlaybookExports");
            // Range entries are 1-based slide numbers, hence the minus one when indexing the
            // zero-based array. A null range is replaced by the range GetRangeForCount builds for
            // the slide count.
            if (range == null) range = exportrange.GetRangeForCount(slides.Length);
            foreach (int slideNumber in range)
            {
                Slide presentationSlide = slides[slideNumber - 1];
                ITemplate template = PowerPointTemplate.Initialize(_app, presentationId, presentationSlide);
                // Each slide image gets a new GUID file name, so exports from several calls or
                // decks do not overwrite each other in the shared temporary folder.
                string imageFile = Path.Combine(pathForImages, $"{Guid.NewGuid()}.png");
                presentationSlide.Export(imageFile, "png", 0, 0);
                // Only filled, non-blank slots are recorded against the slide image.
                results.AddDocumentSlot(imageFile, template.Slots.Values.Where(x => x.IsFilled && !x.IsBlank));
                Marshal.ReleaseComObject(presentationSlide);
            }
            return results;
        }
        protected override IList<ExcelExportPage> ReadExcelExportPages(string filename, int[] range, bool readPlays, out int pageCount)
        {
            Presentation presentation = null;
            Slides slides = null;
            bool openedByUs = false;
            try
            {
                // An already open copy of the file is reused, and only a presentation opened here
                // is closed afterwards. Reading a deck that is open in PowerPoint therefore does
                // not try to open it a second time.
                presentation = FindOpenPresentation(filename);
                if (presentation == null)
                {
                    presentation = _app.OpenHiddenPresentation(filename);
                    openedByUs = true;
                }
                string presentationId = presentation.GetPresentationId();
                slides = presentation.Slides;
                // pageCount is the deck's full slide count even when a range is given, so callers
                // learn the total.
                pageCount = slides.Count;
                List<ExcelExportPage> exportPages = [];
                foreach (int slideNumber in range ?? exportrange.GetRangeForCount(pageCount))
                {
                    // Out-of-range numbers are skipped rather than failing. For example, range [0,
                    // 2, 9] on a 5-slide deck reads only slide 2.
                    if (slideNumber < 1 || slideNumber > pageCount)
                    {
                        continue;
                    }
                    Slide slide = null;
                    try
                    {
                        // Here slide numbers index the 1-based COM collection directly, with no
                        // offset.
                        slide = slides[slideNumber];
                        ExcelExportPage page = new()
                        {
                            Number = slideNumber,
                            Name = slide.GetSlideNote()
                        };
                        if (readPlays)
                        {
                            ITemplate template = PowerPointTemplate.Initialize(_app, presentationId, slide);
                            foreach (ITemplateSlot filledSlot in template.Slots.Values.Where(x => x.IsFilled && !x.IsBlank))
                            {
                                ExcelExportPlay play = new()
                                {
                                    FilePath = filledSlot.Filename
                                };
                                Shape titleShape = null;
                                // A play title is read from the shape named by the slot's Title,
                                // but only when the slot is titled and that shape exists.
                                // Otherwise the play is exported with no title.
                                if (filledSlot.IsTitled && slide.TryGetShapeByName(filledSlot.Title, out titleShape))
                                {
                                    try
                                    {
                                        play.Title = titleShape.GetText();
                                    }
                                    finally
                                    {
                                        Marshal.ReleaseComObject(titleShape);
                                    }
                                }
                                page.Plays.Add(play);
                            }
                        }
                        exportPages.Add(page);
                    }
                    finally
                    {
                        if (slide != null) Marshal.ReleaseComObject(slide);
                    }
                }
                return exportPages;
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null)
                {
                    if (openedByUs)
                    {
                        try
                        {
                            presentation.Close();
                        }
                        catch (COMException)
                        {
                            // already closed
                        }
                    }
                    // A presentation that was found already open is released but not closed, so
                    // the user's window stays open.
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }

        /// <summary>
        /// Finds the already-open presentation backing the given file, so building the workbook
        /// doesn't fail with "file is locked" when the playbook is open in PowerPoint itself.
        /// </summary>
        private Presentation FindOpenPresentation(string filename)
        {
            // Paths are compared case-insensitively, both as given and after
            // OneDriveHelper.ToLocalPath. Two spellings that map to the same local path therefore
            // still match.
            string localTarget = MileNor.Core.Helpers.OneDriveHelper.ToLocalPath(filename);
            Presentations presentations = null;
            try
            {
                presentations = _app.Presentations;
                // COM collections are 1-based, hence the loop runs from 1 to Count inclusive.
                for (int i = 1; i <= presentations.Count; i++)
                {
                    Presentation candidate = presentations[i];
                    string candidatePath = null;
                    try
                    {
                        // A presentation whose FullName throws is left with a null path and can
                        // never match.
                        candidatePath = candidate.FullName;
                    }
                    catch (COMException)
                    {
                        // not yet saved to disk
                    }
                    if (!string.IsNullOrEmpty(candidatePath) &&
                        (string.Equals(candidatePath, filename, StringComparison.OrdinalIgnoreCase) ||
                         string.Equals(MileNor.Core.Helpers.OneDriveHelper.ToLocalPath(candidatePath), localTarget, StringComparison.OrdinalIgnoreCase)))
                    {
                        // The matching presentation is returned unreleased, so the caller owns it
                        // and must release it. Non-matching candidates are released as the loop
                        // moves on.
                        return candidate;
                    }
                    Marshal.ReleaseComObject(candidate);
                }
                return null;
            }
            finally
            {
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }
        }

        protected override void UpdateNumbering(ITemplateSlot slot)
        {
            IPlaybookSettings settings = ServiceRegistry.Get<IPlaybookSettings>();
            bool justifyReset = settings.ResetNumbering;
            // Renumbers the counter shapes of numbered plays from the slot's slide to the end of
            // the deck, or across the whole active deck when slot is null.
            string presentationId = slot != null ? slot.FileId : GetActiveFileId();

            Slide[] slides = _app.GetPresentationSlides(presentationId);
            if (slides == null || slides.Length == 0)
            {
                return;
            }

            int startNumber = GetStartNumber() ?? 1;
            // justificationCount holds the start number for the whole run and is what every reset
            // returns to. currentNumber is the running value.
            int justificationCount = startNumber;
            int currentNumber = startNumber;
            int startIndexOnSlide = 0;

            if (slot != null)
            {
                startIndexOnSlide = Array.FindIndex(slides, p => p.SlideID == slot.Parent);
                // If the slot's slide is not found, numbering restarts from the first slide.
                if (startIndexOnSlide < 0)
                {
                    startIndexOnSlide = 0;
                }
            }
            // This branch is only reached with a non-null slot, because startIndexOnSlide stays 0
            // otherwise, so slot.FileId is available here.
            if (startIndexOnSlide > 0)
            {
                // determine the starting number by looking at the previous slides
                for (int i = startIndexOnSlide - 1; i > -1; i--)
                {
                    Slide slide = slides[i];
                    ITemplate template = PowerPointTemplate.GetTemplateCounters(_app, slot.FileId, slide);
                    // For each earlier slide, only its last slot that would carry a number is
                    // checked. If that counter's text is not an integer, the search moves on to
                    // earlier slides. If nothing is found, numbering begins at the start number.
                    ITemplateSlot numberedSlot = template.Slots.Values.LastOrDefault(x => x.IsNumbered && !x.IsNumberingSkipped && x.IsFilled && !x.IsBlank);
                    if (numberedSlot != null)
                    {
                        // found the last number, start from here
                        Shapes shapes = null;
                        Shape shape = null;
                        try
                        {
                            shapes = slide.Shapes;
                            if (shapes.TryGetShapeByName(numberedSlot.Counter, out shape))
                            {
                                // found the last number, start from here
                                string numberText = shape.GetText();
                                if (int.TryParse(numberText, out int number))
                                {
                                    // Example: the last counter before the slot's slide reads "7",
                                    // so numbering continues at 8.
                                    currentNumber = number + 1;
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            if (shape != null) Marshal.ReleaseComObject(shape);
                            if (shapes != null) Marshal.ReleaseComObject(shapes);
                        }
                    }
                }
            }

            for (int i = startIndexOnSlide; i < slides.Length; i++)
            {
                Slide slide = slides[i];
                // With the ResetNumbering setting on, every slide starts over at the start number.
                // Independently of that setting, a template flagged ResetNumber restarts its own
                // slide.
                if (justifyReset)
                {
                    // reset only if the settings demand it
                    currentNumber = justificationCount;
                }
                Shapes slideShapes = null;
                try
                {
                    slideShapes = slide.Shapes;
                    ITemplate template = PowerPointTemplate.GetTemplateCounters(_app, presentationId, slide);
                    if (template.ResetNumber)
                    {
                        currentNumber = justificationCount;
                    }
                    foreach (ITemplateSlot templateSlot in template.Slots.Values)
                    {
                        // Only filled, non-blank numbered slots take part. A skipped slot has its
                        // counter text cleared instead of receiving a number.
                        if (templateSlot.IsNumbered && templateSlot.IsFilled && !templateSlot.IsBlank)
                        {
                            if (!templateSlot.IsNumberingSkipped)
                            {
                                // The number advances only when the counter shape was found, so a
                                // missing counter does not leave a hole. Example: start 1 on a
                                // slide with three numbered slots where the second is skipped;
                                // they show 1, blank and 2.
                                if (TrySetNumber(slideShapes, templateSlot.Counter, currentNumber))
                                {
                                    currentNumber++;
                                }
                            }
                            else
                            {
                                TrySetNumber(slideShapes, templateSlot.Counter);
                            }
                        }
                    }
                }
                finally
                {
                    if (slideShapes != null) Marshal.ReleaseComObject(slideShapes);
                    // Slides from the start index onward are released after each has been
                    // numbered.
                    Marshal.ReleaseComObject(slide);
                }
            }
        }

        protected override ITemplate UpdateTemplate(ITemplateItem item)
        {
            Slide slide = null;
            try
            {
                // Unlike AddTemplate, this overwrites the active slide even when it holds content.
                // A blank slide is added only when no slide is active.
                slide = _app.GetActiveSlide(true);
                if (slide == null)
                {
                    slide = _app.AddBlankSlide();
                }
                slide.ClearSlide();
                ApplyTemplateToSlide(item, slide);
                return PowerPointTemplate.Initialize(_app, _app.GetActivePresentationId(), slide, true);
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }
        /// <summary>
        /// Builds a slide from a play: a PowerPoint play is copied slide to slide, any other play
        /// (an .xps/.pdf/.vsdx, or a freshly captured drawing) is inserted as its image.
        /// </summary>
        private void ApplyItemToSlide(ILibraryItem item, Slide slide)
        {
            // A PowerPoint play is copied shape for shape. For other items, the EMF image is
            // preferred over the raster one, and the temporary image file is deleted whether or
            // not insertion succeeded. In every case, even when nothing could be inserted, the
            // slide's note is set to the item's NameToEdit.
            if (item is PowerPointItem playItem)
            {
                ApplySlideToSlide(playItem, slide);
            }
            else if (item.HasEMFImage)
            {
                // EMF is a true vector format, so it scales to any size without the blur a raster does
                string imageFile = filehelper.GetRandomFilePathForExtension(".emf");
                try
                {
                    using (Image image = item.ImageAsEMF)
                    {
                        // The image is saved to disk first because AddPicture takes a file name.
                        image.Save(imageFile);
                        AddImageToSlide(imageFile, slide);
                    }
                }
                finally
                {
                    if (!string.IsNullOrEmpty(imageFile) && File.Exists(imageFile))
                    {
                        try { File.Delete(imageFile); }
                        catch (Exception) { /* best effort */ }
                    }
                }
            }
            else if (item.HasImage)
            {
                string imageFile = filehelper.GetRandomFilePathForExtension(".png");
                try
                {
                    using (Image image = item.Image)
                    {
                        image.Save(imageFile);
                        AddImageToSlide(imageFile, slide);
                    }
                }
                finally
                {
                    if (!string.IsNullOrEmpty(imageFile) && File.Exists(imageFile))
                    {
                        try { File.Delete(imageFile); }
                        catch (Exception) { /* best effort */ }
                    }
                }
            }
            // any other format has no renderable image to insert
            slide.SetSlideNote(item.NameToEdit);
        }
        /// <summary>
        /// Inserts an image (EMF or PNG) onto the slide at its own size.
        /// </summary>
        private void AddImageToSlide(string imageFile, Slide slide)
        {
            Shapes slideShapes = null;
            Shape pictureShape = null;
            try
            {
                // The picture is embedded rather than linked (link false, save with document true)
                // and placed at 1,1 points. Only the COM wrappers are released; the picture stays
                // on the slide.
                slideShapes = slide.Shapes;
                // AddPicture(filename, linkToFile, saveWithDocument, left, top, width, height);
                // the sentinel width/height of -1 fall back to the image's own size
                pictureShape = slideShapes.AddPicture(imageFile, Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue, 1, 1, -1, -1);
            }
            finally
            {
                if (pictureShape != null) Marshal.ReleaseComObject(pictureShape);
                if (slideShapes != null) Marshal.ReleaseComObject(slideShapes);
            }
        }
        /// <summary>
        /// Copies a play straight from a source PowerPoint library file: applies the source background to the
        /// target slide, then copies and pastes all the source shapes at once and carries over the play tags.
        /// </summary>
        private void ApplySlideToSlide(PowerPointItem item, Slide slide)
        {
            Presentation sourcePresentation = null;
            Slides sourceSlides = null;
            Slide sourceSlide = null;
            Shapes sourceShapes = null;
            ShapeRange sourceShapeRange = null;
            Presentation activePresentation = null;
            Shapes slideShapes = null;
            ShapeRange pasteRange = null;
            string tempCopyPath = null;

            try
            {
                // Works on a copy opened through OpenWritablePresentationCopy. The copy's path
                // comes back in tempCopyPath and is deleted in the finally.
                sourcePresentation = OpenSourcePresentationCopy(item.FilePath, out tempCopyPath);

                sourceSlides = sourcePresentation.Slides;
                if (sourceSlides.Count < 1)
                {
                    throw new InvalidOperationException("The selected presentation does not contain any slides.");
                }

                // Only the first source slide is used; any further slides in the play file are
                // ignored.
                sourceSlide = sourceSlides[1];

                // extract the source background (image when possible) before applying it
                sourceShapes = sourceSlide.Shapes;
                // An extracted background image is preferred, and its temporary file is deleted
                // right after being applied. Otherwise the background is taken from the source
                // slide itself.
                if (sourcePresentation.TryExtractBackgroundImage(out string backgroundPath))
                {
                    slide.ApplyBackground(backgroundPath);
                    try { File.Delete(backgroundPath); } catch (Exception) { /* best effort */ }
                }
                else
                {
                    slide.ApplyBackground(sourceSlide);
                }

                // copy the source slide's shapes into the destination slide.
                // store the user's clipboard first — a multi-shape paste clobbers it — and restore it at the end
                Dictionary<string, object> savedClipboard = null;
                // A source slide with no shapes skips the copy and paste, and in that case the
                // clipboard is neither stored nor restored.
                if (sourceShapes.Count > 0)
                {
                    savedClipboard = ServiceRegistry.ClipboardService.Store();
                    slideShapes = slide.Shapes;
                    sourceShapeRange = sourceShapes.Range(Type.Missing);
                    sourceShapeRange.CopyRetry();
                    pasteRange = slideShapes.PasteRetry();
                }

                // keep slot-info tags on the destination slide so the imported play is recognized later
                string tag = sourceSlide.GetTag("User.PlayInfo");
                // Each tag is copied only when the source has a non-empty value, so a tag already
                // on the destination is not blanked by a missing source tag.
                if (!string.IsNullOrEmpty(tag))
                {
                    slide.SetTag("User.PlayInfo", tag);
                }
                // copy the play data too, so a vector (VSDX) play can still be opened in Visio for editing
                const string playDataTag = "PlayData";
                string playData = sourceSlide.GetTag(playDataTag);
                if (!string.IsNullOrEmpty(playData))
                {
                    slide.SetTag(playDataTag, playData);
                }
                // ...and the original .lantatra / HUDL IQ source, so a preserved-format play keeps its tagged copy
                const string lantatraPlayDataTag = "LantatraPlayData";
                string lantatraPlayData = sourceSlide.GetTag(lantatraPlayDataTag);
                if (!string.IsNullOrEmpty(lantatraPlayData))
                {
                    slide.SetTag(lantatraPlayDataTag, lantatraPlayData);
                }
                const string hudlIqPlayDataTag = "HudlIqPlayData";
                // The second of the two preserved-format source tags, copied under the same
                // non-empty rule as the others.
                string hudlIqPlayData = sourceSlide.GetTag(hudlIqPlayDataTag);
                if (!string.IsNullOrEmpty(hudlIqPlayData))
                {
                    slide.SetTag(hudlIqPlayDataTag, hudlIqPlayData);
                }

                // The user's clipboard is restored only after the paste and all tag copies have
                // completed.
                if (savedClipboard != null) ServiceRegistry.ClipboardService.Restore(savedClipboard);
            }
            finally
            {
                if (sourcePresentation != null)
                {
                    // The source copy is closed before its wrappers are released, and its
                    // temporary file is deleted only after it has been closed and released.
                    sourcePresentation.Close();
                }
                if (slideShapes != null) Marshal.ReleaseComObject(slideShapes);
                if (activePresentation != null) Marshal.ReleaseComObject(activePresentation);
                if (sourceShapeRange != null) Marshal.ReleaseComObject(sourceShapeRange);
                if (sourceShapes != null) Marshal.ReleaseComObject(sourceShapes);
                if (sourceSlide != null) Marshal.ReleaseComObject(sourceSlide);
                if (sourceSlides != null) Marshal.ReleaseComObject(sourceSlides);
                if (sourcePresentation != null) Marshal.ReleaseComObject(sourcePresentation);
                if (pasteRange != null) Marshal.ReleaseComObject(pasteRange);

                if (!string.IsNullOrEmpty(tempCopyPath))
                {
                    try { File.Delete(tempCopyPath); } catch (Exception) { /* best effort */ }
                }
            }
        }
        /// <summary>
        /// Applies a playbook TEMPLATE onto a slide: takes over the template's page size and background,
        /// then copies the template slide's shapes in.
        /// </summary>
        private void ApplyTemplateToSlide(ITemplateItem item, Slide slide)
        {
            Presentation sourcePresentation = null;
            Slides sourceSlides = null;
            Slide sourceSlide = null;
            Shapes sourceShapes = null;
            ShapeRange sourceShapeRange = null;
            Presentation activePresentation = null;
            Shapes slideShapes = null;
            ShapeRange pasteRange = null;
            string tempCopyPath = null;

            try
            {
                slideShapes = slide.Shapes;

                sourcePresentation = OpenSourcePresentationCopy(item.FilePath, out tempCopyPath);

                sourceSlides = sourcePresentation.Slides;
                if (sourceSlides.Count < 1)
                {
                    throw new InvalidOperationException("The selected template does not contain any slides.");
                }

                sourceSlide = sourceSlides[1];
                sourceShapes = sourceSlide.Shapes;
                // Unlike ApplySlideToSlide, a template source with no shapes throws here, so a
                // template always has something to paste.
                if (sourceShapes.Count < 1)
                {
                    throw new InvalidOperationException("The selected template does not contain any shapes.");
                }

                // bring the library template's page size to the playbook deck
                // before the template shapes are copied onto this slide
                activePresentation = _app.ActivePresentation;
                activePresentation.ApplyPageSetup(sourcePresentation);

                // apply the source slide's background, sized to the now-correct destination page
                slide.ApplyBackground(sourceSlide);

                // copy the source slide's shapes into the destination slide.
                // store the user's clipboard first — a multi-shape paste clobbers it — and restore it at the end
                Dictionary<string, object> savedClipboard = ServiceRegistry.ClipboardService.Store();
                sourceShapeRange = sourceShapes.Range(Type.Missing);
                sourceShapeRange.CopyRetry();
                pasteRange = slideShapes.PasteRetry();
                // Here the clipboard is stored and restored on every call, because the shape count
                // was checked above.
                ServiceRegistry.ClipboardService.Restore(savedClipboard);
            }
            finally
            {
                if (sourcePresentation != null)
                {
                    sourcePresentation.Close();
                }
                if (slideShapes != null) Marshal.ReleaseComObject(slideShapes);
                if (activePresentation != null) Marshal.ReleaseComObject(activePresentation);
                if (sourceShapeRange != null) Marshal.ReleaseComObject(sourceShapeRange);
                if (sourceShapes != null) Marshal.ReleaseComObject(sourceShapes);
                if (sourceSlide != null) Marshal.ReleaseComObject(sourceSlide);
                if (sourceSlides != null) Marshal.ReleaseComObject(sourceSlides);
                if (sourcePresentation != null) Marshal.ReleaseComObject(sourcePresentation);
                if (pasteRange != null) Marshal.ReleaseComObject(pasteRange);

                if (!string.IsNullOrEmpty(tempCopyPath))
                {
                    try { File.Delete(tempCopyPath); } catch (Exception) { /* best effort */ }
                }
            }
        }
        private Presentation OpenSourcePresentationCopy(string filePath, out string tempCopyPath)
        {
            // The single point where library source files are opened, shared by play copying and
            // template copying.
            return _app.OpenWritablePresentationCopy(filePath, out tempCopyPath);
        }
        /// <summary>
        /// Collects the templates of the slot's slide and of every slide after it, so slot operations
        /// can be scoped to them.
        /// </summary>
        private List<ITemplate> GetSlideTemplatesFromSlot(ITemplateSlot slot)
        {
            List<ITemplate> results = [];
            // Slides are walked in the order GetPresentationSlides returns them. Once the slot's
            // parent slide id is seen, that slide and all later slides are included. If the id
            // never appears, the list is empty: Insert then adds a new slide, and SlideUpBook does
            // nothing.
            Slide[] presentationSlides = _app.GetPresentationSlides(slot.FileId);
            bool found = false;
            foreach (Slide presentationSlide in presentationSlides)
            {
                if (found || presentationSlide.SlideID == slot.Parent)
                {
                    found = true;
                    results.Add(PowerPointTemplate.Initialize(_app, slot.FileId, presentationSlide));
                }
                // Every slide is released, matched or not, once its template has been built.
                Marshal.ReleaseComObject(presentationSlide);
            }
            return results;
        }
        private bool TrySetNumber(Shapes shapes, string counterName, int? number = null)
        {
            Shape counter;
            // Returns whether the named counter shape exists. A null number clears its text, which
            // is how skipped slots lose an old number.
            if (shapes.TryGetShapeByName(counterName, out counter))
            {
                if (number != null)
                {
                    counter.SetText(number.Value.ToString());
                }
                else
                {
                    counter.ClearText();
                }
                return true;
            }
            return false;
        }
        protected override void SetStartNumber(int? startNumber)
        {
            // Passes null as the tag value when no start number is given.
            _app.TrySetActivePresentationTag($"User.StartNumber", startNumber != null ? startNumber.Value.ToString() : null);
        }
        protected override void AddToPage(ILibraryItem selectedItem, bool flipHorizontal, bool flipVertical)
        {
            Presentation activePresentation = null;
            Slide activeSlide = null;
            try
            {
                // Items without drawing content are refused with a warning. With content but no
                // active presentation or slide, nothing happens and no message is shown.
                if (selectedItem.HasContent)
                {
                    // do we have an active slide?
                    if (_app.TryGetActivePresentation(out activePresentation) && _app.TryGetActiveSlide(out activeSlide))
                    {
                        // is the active slide empty?
                        if (!activeSlide.IsSlideEmpty())
                        {
                            // add a new slide and apply the item to it
                            Marshal.ReleaseComObject(activeSlide);
                            // The non-empty active slide is released before the variable is reused
                            // for the new slide, since the finally releases only the final one.
                            // The view then moves to the new slide.
                            activeSlide = _app.AddBlankSlide();
                            _app.GoToSlide(activeSlide.SlideNumber);
                        }
                        // PowerPoint slide add applies item to the slide
                        ApplyItemToSlide(selectedItem, activeSlide);
                        // The flip uses the deck's slide Size, so mirroring is measured against
                        // the page dimensions.
                        activeSlide.FlipPlay(Size, flipHorizontal, flipVertical);
                    }
                }
                else
                {
                    ServiceRegistry.MessageService.HandleWarning($"The selected item '{selectedItem.NameToEdit}' ({selectedItem.ItemType}) has no drawing content and cannot be added as a new slide. Select a play from the library instead. This happens when the Play Editor is open and 'Add Drawing to Slide (Play Editor)' is checked in Application Settings — uncheck it if you meant to fill a playbook slot.", "Cannot Add Item", false);
                }
            }
            finally
            {
                if (activeSlide != null) Marshal.ReleaseComObject(activeSlide);
                if (activePresentation != null) Marshal.ReleaseComObject(activePresentation);
            }
        }
        protected override List<string> GetPageNames()
        {
            List<string> pages = [];
            Presentation activePresentation = null;
            Slides slides = null;
            Slide slide = null;
            try
            {
                // Returns each slide's note text in slide order, one entry per slide, or an empty
                // list when no presentation is active.
                if (_app.TryGetActivePresentation(out activePresentation))
                {
                    slides = activePresentation.Slides;

                    for (int i = 1; i <= slides.Count; i++)
                    {
                        try
                        {
                            slide = slides[i];
                            pages.Add(slide.GetSlideNote());
                        }
                        finally
                        {
                            if (slide != null) Marshal.ReleaseComObject(slide);
                        }
                    }
                }
                return pages;
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (activePresentation != null) Marshal.ReleaseComObject(activePresentation);
            }
        }

        protected override string MergeFiles(MergeOptions options)
        {
            List<string> inputFiles = options.FilesToMerge;
            // An empty or null input list throws before anything is built, in both merge modes.
            if (inputFiles == null || inputFiles.Count == 0)
                throw new ArgumentException("Input files list cannot be null or empty.", nameof(options));

            if (options.MergeIntoActiveDocument)
            {
                // Merging into the open deck first builds the merged deck in a temporary .pptx,
                // which is deleted in every case afterwards.
                string tempFilePath = filehelper.GetRandomFilePathForExtension(".pptx");
                try
                {
                    BuildMergedPresentation(inputFiles, options.PlayEditorFile, tempFilePath);

                    Presentation activePresentation = null;
                    Slides activeSlides = null;
                    try
                    {
                        if (!_app.TryGetActivePresentation(out activePresentation))
                            throw new InvalidOperationException("There is no open presentation to merge into.");
                        // The read-only check runs after the temporary deck is built but before
                        // anything is inserted into the open presentation.
                        if (activePresentation.IsReadonly())
                            throw new InvalidOperationException("The open presentation is read-only and cannot be merged into.");

                        // splice the merged slides at the end of the open presentation
                        activeSlides = activePresentation.Slides;
                        // Using index Count inserts after the current last slide, taking slides
                        // from 1 through the last, signalled by -1.
                        activeSlides.InsertFromFile(tempFilePath, activeSlides.Count, 1, -1);
                    }
                    finally
                    {
                        if (activeSlides != null) Marshal.ReleaseComObject(activeSlides);
                        if (activePresentation != null) Marshal.ReleaseComObject(activePresentation);
                    }

                    // Returns the open deck's file name, not the temporary file's.
                    return ActiveFilename;
                }
                finally
                {
                    filehelper.SafeDeleteFile(tempFilePath);
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(options.OutputFile))
                    throw new ArgumentException("Output file path is required.", nameof(options));

                // The returned value is the name with its extension ensured, while the deck is
                // written to the resolved full path.
                string outputFile = filehelper.EnsureExtension(options.OutputFile, ".pptx");
                string fullPath = filehelper.GetFullFilePath(outputFile, true);
                // PlayEditorFile decides whether each merged slide gets a note named after its
                // source file.
                BuildMergedPresentation(inputFiles, options.PlayEditorFile, fullPath);
                return outputFile;
            }
        }

        private static void BuildMergedPresentation(List<string> inputFiles, bool useFileNameAsPageName, string fullOutputPath)
        {
            using (Aspose.Slides.Presentation combinedPresentation = new())
            {
                // remove the default empty slide
                if (combinedPresentation.Slides.Count > 0)
                {
                    // A new Aspose.Slides presentation starts with one empty slide, which would
                    // otherwise lead the merged deck.
                    combinedPresentation.Slides.RemoveAt(0);
                }

                bool slideSizeApplied = false;
                foreach (string inputFile in inputFiles)
                {
                    // Missing inputs are skipped silently. If none exist, the saved deck has no
                    // slides.
                    if (!File.Exists(inputFile))
                    {
                        // skip missing files
                        continue;
                    }

                    // copy file to temp file to avoid locking on the original
                    string tempFile = filehelper.GetRandomFilePathForExtension(".vsdx");
                    try
                    {
                        // Each source is read from a temporary copy so the original file is not
                        // held open. The copy is deleted in the finally.
                        File.Copy(inputFile, tempFile, overwrite: true);

                        using (Aspose.Slides.Presentation current = new(tempFile))
                        {
                            string fileName = Path.GetFileNameWithoutExtension(inputFile);

                            // adopt the page size of the FIRST source so the merged playbook is not cropped
                            if (!slideSizeApplied)
                            {
                                try
                                {
                                    // Only the first source that loads sets the slide size; later
                                    // sources do not change it.
                                    Aspose.Slides.ISlideSize sourceSize = current.SlideSize;
                                    if (sourceSize is not null)
                                    {
                                        // orientation first, then one SetSize without scaling; each part is
                                        // wrapped so one failure can't abort the other
                                        try
                                        {
                                            combinedPresentation.SlideSize.Orientation = sourceSize.Orientation;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        try
                                        {
                                            float width = sourceSize.Size.Width;
                                            float height = sourceSize.Size.Height;
                                            combinedPresentation.SlideSize.SetSize(width, height, Aspose.Slides.SlideSizeScaleType.DoNotScale);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        // slideSizeApplied is set even if both assignments threw,
                                        // so later files get no second attempt.
                                        slideSizeApplied = true;
                                        System.Diagnostics.Debug.WriteLine("Merged presentation slide size set from '" + inputFile + "'");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // never let a size failure abort the merge
                                    System.Diagnostics.Debug.WriteLine("Failed to set merged presentation slide size from '" + inputFile + "': " + ex.GetType().Name + " " + ex.Message);
                                }
                            }

                            for (int i = 0; i < current.Slides.Count; i++)
                            {
                                var oldSlide = current.Slides[i];
                                // AddClone copies each slide into the combined deck, keeping the
                                // source order file by file.
                                var newSlide = combinedPresentation.Slides.AddClone(oldSlide);

                                if (useFileNameAsPageName)
                                {
                                    // Example: "Plays.pptx" with one slide gives "Plays". With
                                    // three slides it gives "Plays-1", "Plays-2" and "Plays-3",
                                    // written as each slide's notes text.
                                    string pageName = current.Slides.Count == 1 ? fileName : $"{fileName}-{i + 1}";
                                    var notesSlide = newSlide.NotesSlideManager.NotesSlide ?? newSlide.NotesSlideManager.AddNotesSlide();
                                    notesSlide.NotesTextFrame.Text = pageName;
                                }
                            }
                        }
                    }
                    finally
                    {
                        filehelper.SafeDeleteFile(tempFile);
                    }
                }

                // FileMode.Create overwrites any existing file at the output path.
                using (FileStream fs = new(fullOutputPath, FileMode.Create, FileAccess.Write))
                {
                    combinedPresentation.Save(fs, Aspose.Slides.Export.SaveFormat.Pptx);
                }
            }
        }
        protected override void RenameItem(ILibraryItem originalItem, ILibraryItem newItem)
        {
            // find all slides with the item and update the slot
            string presentationid = GetActiveFileId();
            // Repoints every slot in the active deck whose file path matches the old item's path,
            // compared case-insensitively, to the new item's path. Slots holding other files are
            // untouched.
            Slide[] slides = _app.GetPresentationSlides(presentationid);
            foreach (Slide slide in slides)
            {
                try
                {
                    ITemplate template = PowerPointTemplate.Initialize(_app, presentationid, slide);
                    foreach (ITemplateSlot templateSlot in template.Slots.Values)
                    {
                        if (string.Equals(templateSlot.Filename, originalItem.FilePath, StringComparison.OrdinalIgnoreCase))
                        {
                            templateSlot.Filename = newItem.FilePath;
                        }
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(slide);
                }
            }
        }
        protected override bool TryToPrepareToPresent(FillOptions fillOptions, bool offline, out string filePath)
        {
            Presentation presentation = null;
            Presentation presentingPresentation = null;
            Slides slides = null;
            filePath = null;
            try
            {
                // Builds a separate copy of the active deck for presenting and prepares every slot
                // in it. The copy's path is returned through filePath.
                if (_app.TryGetActivePresentation(out presentation))
                {
                    string fileNameOnly = Path.GetFileNameWithoutExtension(presentation.FullName);
                    // Offline copies go under the temporary folder and others under the add-in's
                    // present folder, each in a subfolder named after the deck. Example:
                    // "Week1.pptx" offline becomes "<temp>\Week1\Week1 (Offline).pptx".
                    string rootPath = offline ? Path.GetTempPath() : ServiceRegistry.AddInEnvironment.AppPrepareAndPresent;
                    string folderPath = Path.Combine(rootPath, fileNameOnly);
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    // set up the new filename
                    string newFilename = $"{fileNameOnly} {(offline ? "(Offline)" : "(Slideshow)")}.pptx";
                    string newFullPath = Path.Combine(folderPath, newFilename);

                    // save a copy under the new filename; the preparation rewrites that copy, never the source deck
                    if (!presentation.TrySaveCopyAs(newFullPath, PpSaveAsFileType.ppSaveAsOpenXMLPresentation))
                    {
                        ServiceRegistry.MessageService.HandleWarning($"Failed to save a working copy of the presentation to '{newFullPath}'. This is often caused by OneDrive/SharePoint sync holding the destination file. Please wait for sync to finish (or pause it) and try again.", "Prepare for Presenting", false);
                        return false;
                    }
                    // open the file again
                    presentingPresentation = _app.OpenHiddenPresentation(newFullPath, false);
                    if (presentingPresentation != null)
                    {
                        // The presentation id inherited from the source is cleared before the
                        // copy's id is read, and that id is used to initialize the copy's slot
                        // templates.
                        presentingPresentation.ClearPresentationId();
                        // for each slide, prepare every slot for presenting
                        string presentId = presentingPresentation.GetPresentationId();
                        slides = presentingPresentation.Slides;
                        for (int i = 1; i <= slides.Count; i++)
                        {
                            Slide slide = null;
                            try
                            {
                                slide = slides[i];
                                ITemplate template = PowerPointTemplate.Initialize(_app, presentId, slide);
                                foreach (ITemplateSlot slot in template.Slots.Values)
                                {
                                    // The waiting dialog shows progress for each slot, e.g.
                                    // "Preparing slide 2 slot 3...".
                                    ServiceRegistry.WaitingService.UpdateMessage($"Preparing slide {i} slot {slot.Index}...");
                                    // Each slot is prepared with the fill options and the copy's
                                    // folder.
                                    slot.PrepareToPresent(fillOptions, folderPath);
                                }
                            }
                            finally
                            {
                                if (slide != null) Marshal.ReleaseComObject(slide);
                            }
                        }
                        filePath = newFullPath;
                        return true;
                    }
                    else
                    {
                        // Show a warning if the file could not be opened
                        ServiceRegistry.MessageService.HandleWarning("Failed to open the prepared presentation for presenting.", "Prepare for Presenting", false);
                    }
                }
                else
                {
                    // Show a warning if no active presentation found
                    ServiceRegistry.MessageService.HandleWarning("No active presentation found to prepare for presenting.", "Prepare for Presenting", false);
                }
                return false;
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentingPresentation != null)
                {
                    // The prepared copy is saved and closed in the finally, so work already done
                    // on it is kept even if a later slot throws.
                    presentingPresentation.Save();
                    presentingPresentation.Close();
                    Marshal.ReleaseComObject(presentingPresentation);
                }
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }
        protected override void Present(string filePath)
        {
            Presentation docToPresent = null;
            Office.CommandBars commandBars = null;
            SlideShowSettings slideShowSetting = null;
            SlideShowWindow slideShow = null;
            try
            {
                // Opens the prepared file and starts its slide show right away, then activates the
                // show window so it comes to the front.
                docToPresent = _app.OpenPresentation(filePath, true);
                if (docToPresent != null)
                {
                    // open the presentation and auto start the slideshow
                    commandBars = _app.CommandBars;
                    slideShowSetting = docToPresent.SlideShowSettings;
                    slideShow = slideShowSetting.Run();
                    slideShow.Activate();
                }
            }
            finally
            {
                if (slideShow != null) Marshal.ReleaseComObject(slideShow);
                if (slideShowSetting != null) Marshal.ReleaseComObject(slideShowSetting);
                if (commandBars != null) Marshal.ReleaseComObject(commandBars);
                if (docToPresent != null) Marshal.ReleaseComObject(docToPresent);
            }
        }
    }
}
