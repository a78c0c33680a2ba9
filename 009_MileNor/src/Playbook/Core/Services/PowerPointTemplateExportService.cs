/*
 * Fills MileNor-style slide templates with library items in two ways: ItemToTemplate builds a
 * one-slide .pptx in memory with Aspose.Slides, while the other members drive a live PowerPoint
 * instance over COM. The COM export copies the template's first-slide shapes to the clipboard
 * once, pastes them onto a new slide whenever the current slide runs out of empty slots, and fills
 * one slot per fillable item. Other members read items back from, or refill slots on, the active
 * slide or presentation, pairing items with slots by position. COM wrappers are released in
 * finally blocks, and the clipboard is saved before copying and restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Aspose.Slides.Export;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using MileNor.Playbook.Core.Template;
using Aspose.Slides;
using PpSaveAsFileType = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;
using MileNor.Core;

namespace MileNor.Playbook.Core.Services
{
    /// <summary>
    ///     TemplateExportService implementation for PowerPoint (.pptx and .ppt) templates.
    /// </summary>
    public class PowerPointTemplateExportService : TemplateExportService
    {
        /// <summary>
        ///     PowerPoint application in use.
        /// </summary>
        private readonly Microsoft.Office.Interop.PowerPoint._Application _app;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="application">PowerPoint application in use.</param>
        public PowerPointTemplateExportService(Microsoft.Office.Interop.PowerPoint._Application application)
        {
            // A null application is rejected here, so the members that use _app can rely on it
            // being set.
            _app = application ?? throw new ArgumentNullException(nameof(application));
        }

        /// <summary>
        ///     Generates a file from an ILibraryItem and a template.
        /// </summary>
        /// <param name="templatePath">Path to the template file.</param>
        /// <param name="item">Library item to convert to file.</param>
        /// <param name="fillOptions">Options for the template fill.</param>
        /// <returns>Path to the generated file.</returns>
        protected override string ItemToTemplate(string templatePath, ILibraryItem item, FillOptions fillOptions,
            int? counter = null)
        {
            using Aspose.Slides.Presentation presentation = new(templatePath);
            using Aspose.Slides.Presentation template = new();
            // A new Aspose presentation starts with one blank slide; removing it leaves the cloned
            // template slide as the only slide in the output.
            template.Slides.First().Remove();
            ISlide slide = presentation.Slides[0];
            ISlideSize slideSize = presentation.SlideSize;
            // Orientation and dimensions are copied while the output has no slides, and DoNotScale
            // sets the size without resizing content, so the clone lands on a page matching the
            // template's.
            template.SlideSize.Orientation = slideSize.Orientation;
            template.SlideSize.SetSize(slideSize.Size.Width, slideSize.Size.Height, SlideSizeScaleType.DoNotScale);
            // AddClone copies only the template's first slide, with its shapes; any further slides
            // in the template file are ignored.
            ISlide newSlide = template.Slides.AddClone(slide);
            ITemplate jalritecTemplate = AsposeSlidesTemplate.Initialize(newSlide, true);
            // Only the first empty slot is filled; if the cloned slide has none, slot is null and
            // the file is saved with no item in it.
            ITemplateSlot slot = jalritecTemplate.GetNextEmptySlot();
            slot?.Fill(item, fillOptions, counter);
            // The caller gets a randomly named path and owns the saved file; both Aspose
            // presentations are disposed when the method returns.
            string templateFile = FileHelper.GetRandomFilePathForExtension(".pptx");
            template.Save(templateFile, SaveFormat.Pptx);
            return templateFile;
        }

        /// <summary>
        /// Generates a PowerPoint document from a collection of library items and a template.
        /// </summary>
        /// <param name="templatePath">Path to the template file.</param>
        /// <param name="items">Library items to convert to file.</param>
        /// <param name="filename">The filename to be the default.</param>
        /// <param name="readOnly">Whether or not the file will be read-only.</param>
        /// <param name="fillOptions">Options for the template fill.</param>
        protected override void ItemsToTemplate(string templatePath, IEnumerable<ILibraryItem> items, string filename,
            bool readOnly, FillOptions fillOptions)
        {
            // Delegates to the static method, which gets its own PowerPoint instance from the
            // service registry rather than using _app.
            ItemsToPowerPointTemplate(templatePath, items, filename, readOnly, fillOptions);
        }

        /// <summary>
        /// Generates a PowerPoint document from a collection of library items and a template.
        /// </summary>
        /// <param name="templatePath">Path to the template file.</param>
        /// <param name="items">Library items to convert to file.</param>
        /// <param name="filename">The filename to be the default.</param>
        /// <param name="readOnly">Whether or not the file will be read-only.</param>
        /// <param name="fillOptions">Options for the template fill.</param>
        public static void ItemsToPowerPointTemplate(string templatePath, IEnumerable<ILibraryItem> items, string filename,
            bool readOnly, FillOptions fillOptions)
        {
            IOfficeApplicationService service = ServiceRegistry.Get<IOfficeApplicationService>();
            // Every COM reference starts as null so the finally block can release whichever ones
            // were actually obtained, no matter which step throws.
            Presentation presentation = null;
            string structurePath = null;
            Slides templateSlides = null;
            Slide templateSlide = null;
            Shapes templateShapes = null;
            Dictionary<string, object> clipboardState = null;
            Presentation exportPresentation = null;
            Slides exportSlides = null;
            Slide exportSlide = null;
            Shapes exportShapes = null;
            ShapeRange templateRange = null;
            ShapeRange targetRange = null;

            // If TryGetPowerPointApp fails, nothing is opened and the else branch throws.
            if (service.TryGetPowerPointApp(out Microsoft.Office.Interop.PowerPoint._Application app))
            {
                try
                {
                    // The template is opened as a writable copy; structurePath receives that
                    // copy's path, which is deleted at the end of the finally block.
                    presentation = PowerPointPresentationExtensions.OpenWritablePresentationCopy(app, templatePath, out structurePath);
                    if (presentation != null)
                    {
                        templateSlides = presentation.Slides;
                        if (templateSlides.Count < 1)
                        {
                            throw new InvalidOperationException("The selected template does not contain any slides.");
                        }

                        // PowerPoint collections are 1-based, so index 1 is the template's first
                        // slide, and only that slide is used.
                        templateSlide = templateSlides[1];
                        templateShapes = templateSlide.Shapes;
                        templateRange = templateShapes.Range();
                        if (templateShapes.Count < 1)
                        {
                            throw new InvalidOperationException("The selected template does not contain any shapes.");
                        }

                        // A new presentation receives the output; its first slide is reused, or a
                        // slide is added if it has none.
                        bool newPresentation = service.TryOpenNewPresentation(false, out exportPresentation);
                        if (newPresentation)
                        {
                            exportSlides = exportPresentation.Slides;
                            if (exportSlides.Count == 0)
                            {
                                exportSlide = exportPresentation.AddSlide();
                            }
                            else
                            {
                                exportSlide = exportSlides[1];
                            }
                        }

                        // The id is read once and passed to every PowerPointTemplate.Initialize
                        // call in this export.
                        string presentationId = exportPresentation.GetPresentationId();
                        // Page setup and background come from the template, so the pasted shapes
                        // sit on a page with the template's size and look.
                        exportPresentation.ApplyPageSetup(presentation);
                        exportSlide.ApplyBackground(templateSlide);

                        // The clipboard is saved here but restored only in the outer finally,
                        // because the template shapes copied next must stay on it: the loop pastes
                        // them again for each extra slide without copying anew.
                        clipboardState = ServiceRegistry.ClipboardService.Store();
                        try
                        {
                            // The template's shapes are pasted onto the output's first slide; the
                            // pasted range isn't used afterwards, so it is released at once.
                            templateRange.CopyRetry();
                            exportShapes = exportSlide.Shapes;
                            targetRange = exportShapes.PasteRetry();
                        }
                        finally
                        {
                            if (exportShapes != null) Marshal.ReleaseComObject(exportShapes);
                            if (targetRange != null) Marshal.ReleaseComObject(targetRange);
                            // Nulling after release stops a later finally from releasing the same
                            // wrappers a second time if the next assignment to them throws.
                            exportShapes = null;
                            targetRange = null;
                        }

                        ITemplate iTemplate = MileNor.Playbook.Core.Template.PowerPointTemplate.Initialize(
                            app,
                            presentationId,
                            exportSlide,
                            true);

                        // counter numbers the fillable items from 1 and is passed to each Fill;
                        // numberOfTemplates only feeds the progress text.
                        int counter = 0;
                        // Null items and items with CanFill false fail the property pattern and
                        // are skipped both here and in the loop, so items is enumerated twice and
                        // must yield the same items both times. Example: [A fillable, null, B not
                        // fillable, C fillable] gives 2, and the messages read "1 of 2" then "2 of
                        // 2".
                        int numberOfTemplates = items.Count(x => x is { CanFill: true });
                        foreach (ILibraryItem item in items)
                        {
                            if (item is { CanFill: true })
                            {
                                counter++;
                                ServiceRegistry.WaitingService.UpdateMessage(
                                    string.Format("Adding play {0} of {1} to the template...", counter, numberOfTemplates));
                                ITemplateSlot slot = iTemplate.GetNextEmptySlot();
                                // No empty slot is left on the current slide, so a slide is added,
                                // the template shapes still on the clipboard are pasted onto it,
                                // and a fresh template is built over it so its slots can be found.
                                if (slot == null)
                                {
                                    // The old slide wrapper is released before the variable is
                                    // reused, since the outer finally releases only the last
                                    // slide.
                                    if (exportSlide != null) Marshal.ReleaseComObject(exportSlide);
                                    exportSlide = exportPresentation.AddSlide();
                                    try
                                    {
                                        exportShapes = exportSlide.Shapes;
                                        targetRange = exportShapes.PasteRetry();
                                    }
                                    finally
                                    {
                                        if (exportShapes != null) Marshal.ReleaseComObject(exportShapes);
                                        if (targetRange != null) Marshal.ReleaseComObject(targetRange);
                                        exportShapes = null;
                                        targetRange = null;
                                    }

                                    iTemplate = MileNor.Playbook.Core.Template.PowerPointTemplate.Initialize(
                                        app,
                                        presentationId,
                                        exportSlide,
                                        true);
                                    slot = iTemplate.GetNextEmptySlot();
                                }

                                // A slot still null after pasting onto a fresh slide means the
                                // template defines no fillable slots at all; the export stops, and
                                // the finally block closes both presentations without saving.
                                if (slot == null)
                                {
                                    throw new InvalidOperationException(
                                        string.Format(
                                            "The template {0} does not contain any fillable slots. Please verify the template is a valid MileNor template.",
                                            templatePath));
                                }

                                // Example: with four slots per slide and six fillable items, items
                                // 1–4 fill the first slide, the fifth finds no slot, so a second
                                // slide is pasted, and items 5 and 6 fill its first two slots.
                                slot.Fill(item, fillOptions, counter);
                            }
                        }

                        // The output is saved in PowerPoint's default format; a failed save
                        // throws, and the finally block still closes everything.
                        if (!exportPresentation.TrySaveAs(filename, PpSaveAsFileType.ppSaveAsDefault))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    "Could not save the exported playbook to {0}. Verify the file is not open in PowerPoint, is not locked by OneDrive/SharePoint sync, and that you have permission to write to the destination folder, then try again.",
                                    filename));
                        }
                    }
                }
                finally
                {
                    // The clipboard is restored only if it was saved, that is, only if the export
                    // got as far as the copy step.
                    if (clipboardState != null)
                    {
                        ServiceRegistry.ClipboardService.Restore(clipboardState);
                    }

                    // Sub-objects are released first, then each presentation is closed before its
                    // final release.
                    if (templateRange != null) Marshal.ReleaseComObject(templateRange);
                    if (templateShapes != null) Marshal.ReleaseComObject(templateShapes);
                    if (templateSlide != null) Marshal.ReleaseComObject(templateSlide);
                    if (templateSlides != null) Marshal.ReleaseComObject(templateSlides);
                    if (exportSlide != null) Marshal.ReleaseComObject(exportSlide);
                    if (exportSlides != null) Marshal.ReleaseComObject(exportSlides);
                    if (exportPresentation != null)
                    {
                        // Marking an unsaved presentation as saved lets Close discard it without a
                        // save prompt; by now either SaveAs has written the output or the export
                        // has failed.
                        if (exportPresentation.Saved == MsoTriState.msoFalse)
                            exportPresentation.Saved = MsoTriState.msoTrue;
                        exportPresentation.Close();
                        Marshal.ReleaseComObject(exportPresentation);
                    }
                    if (presentation != null)
                    {
                        // The writable template copy is closed the same way, without saving.
                        if (presentation.Saved == MsoTriState.msoFalse) presentation.Saved = MsoTriState.msoTrue;
                        presentation.Close();
                        Marshal.ReleaseComObject(presentation);
                    }
                    // The copy's file is deleted only after its presentation was closed above, so
                    // PowerPoint no longer has it open.
                    if (!string.IsNullOrEmpty(structurePath)) FileHelper.SafeDeleteFile(structurePath);
                }
            }
            else
            {
                throw new InvalidOperationException("Could not get PowerPoint application instance.");
            }
        }

        /// <summary>
        ///     Fills a Slide using a MileNor PowerPoint template.
        /// </summary>
        /// <param name="filePath">Path to the template file.</param>
        /// <param name="slide">Slide to have the template applied.</param>
        private void ApplyTemplateToSlide(string filePath, Slide slide)
        {
            // Unlike the static export, this uses the injected _app and fills no slots: it only
            // copies setup, background and shapes onto the slide, leaving the slide's existing
            // shapes in place.
            Presentation presentation = null;
            string structurePath = null;
            Slides templateSlides = null;
            Slide templateSlide = null;
            Shapes templateShapes = null;
            Presentation activePresentation = null;
            Shapes slideShapes = null;
            ShapeRange templateRange = null;
            ShapeRange targetRange = null;

            try
            {
                slideShapes = slide.Shapes;

                presentation = PowerPointPresentationExtensions.OpenWritablePresentationCopy(_app, filePath, out structurePath);
                templateSlides = presentation.Slides;
                if (templateSlides.Count < 1)
                {
                    throw new InvalidOperationException("The selected template does not contain any slides.");
                }

                templateSlide = templateSlides[1];
                templateShapes = templateSlide.Shapes;
                if (templateShapes.Count < 1)
                {
                    throw new InvalidOperationException("The selected template does not contain any shapes.");
                }

                // Page setup is applied to the active presentation, so the slide passed in is
                // expected to belong to it, as it does when called from ActiveFileToTemplate.
                activePresentation = _app.ActivePresentation;
                activePresentation.ApplyPageSetup(presentation);
                slide.ApplyBackground(templateSlide);

                // Copying and pasting uses the clipboard.
                // Save whatever was there and put it back when we're done.
                Dictionary<string, object> clipboardState = ServiceRegistry.ClipboardService.Store();
                templateRange = templateShapes.Range();
                templateRange.CopyRetry();
                targetRange = slideShapes.PasteRetry();
                // Restore follows the paste directly, since nothing later in this method pastes
                // again.
                ServiceRegistry.ClipboardService.Restore(clipboardState);
            }
            finally
            {
                // The template copy is closed before its wrapper is released and before its
                // temporary file is deleted on the last line.
                presentation?.Close();
                if (slideShapes != null) Marshal.ReleaseComObject(slideShapes);
                if (activePresentation != null) Marshal.ReleaseComObject(activePresentation);
                if (templateRange != null) Marshal.ReleaseComObject(templateRange);
                if (templateShapes != null) Marshal.ReleaseComObject(templateShapes);
                if (templateSlide != null) Marshal.ReleaseComObject(templateSlide);
                if (templateSlides != null) Marshal.ReleaseComObject(templateSlides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
                if (targetRange != null) Marshal.ReleaseComObject(targetRange);
                if (!string.IsNullOrEmpty(structurePath)) FileHelper.SafeDeleteFile(structurePath);
            }
        }

        /// <summary>
        /// Converts the active presentation to a template by applying the template to its first
        /// slide, adding a blank slide when it has none.
        /// </summary>
        protected override void ActiveFileToTemplate(string template, string fileName, FillOptions fillOptions)
        {
            Presentation presentation = null;
            Slides slides = null;
            Slide slide = null;
            try
            {
                // If no presentation is active, nothing is done.
                if (MileNor.Core.Extensions.PowerPointPresentationExtensions.TryGetActivePresentation(_app, out presentation))
                {
                    slides = presentation.Slides;
                    // An empty presentation gets a blank slide at position 1; otherwise its
                    // existing first slide receives the template.
                    slide = slides.Count == 0 ? slides.Add(1, PpSlideLayout.ppLayoutBlank) : slides[1];
                    ApplyTemplateToSlide(template, slide);
                }
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        ///     Gets a list of plays from the slides in the active PowerPoint presentation.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        protected override List<ILibraryItem> GetItemsFromActiveFile(int[] range)
        {
            // Stays empty when no presentation is active.
            List<ILibraryItem> items = [];
            Presentation presentation = null;
            Slides slides = null;
            try
            {
                if (MileNor.Core.Extensions.PowerPointPresentationExtensions.TryGetActivePresentation(_app, out presentation))
                {
                    slides = presentation.Slides;
                    // A null range defaults to one built from the slide count; each value is used
                    // directly as a 1-based PowerPoint slide index, so 0 or a value above Count
                    // makes the indexer throw.
                    range ??= MileNor.Core.Helpers.ExportRange.GetRangeForCount(slides.Count);
                    foreach (int slideIndex in range)
                    {
                        Slide slide = null;
                        try
                        {
                            slide = slides[slideIndex];
                            // Items are appended slide by slide in range order, and each slide
                            // wrapper is released right after it is read.
                            items.AddRange(MileNor.Playbook.Core.Template.PowerPointTemplate.GetTemplateItems(slide));
                        }
                        finally
                        {
                            if (slide != null) Marshal.ReleaseComObject(slide);
                        }
                    }
                }

                // Returning inside try still runs the finally, so slides and presentation are
                // released after the list is built.
                return items;
            }
            finally
            {
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }

                if (presentation != null)
                {
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }

        /// <summary>
        ///     Gets a list of plays from the active slides in the active PowerPoint presentation.
        /// </summary>
        protected override List<ILibraryItem> GetItemsFromActivePage()
        {
            List<ILibraryItem> items = [];
            Slide slide = null;
            try
            {
                // Only the active slide is read; with no active slide the list comes back empty.
                if (MileNor.Core.Extensions.PowerPointPresentationExtensions.TryGetActiveSlide(_app, out slide))
                {
                    items.AddRange(MileNor.Playbook.Core.Template.PowerPointTemplate.GetTemplateItems(slide));
                }

                return items;
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }

        /// <summary>
        /// Updates the active page's slots with the provided items.
        /// </summary>
        /// <param name="advancedItems">The items to update in the template.</param>
        /// <param name="fillOptions">Options for the template fill.</param>
        protected override void UpdateActivePage(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions)
        {
            Slide slide = null;
            try
            {
                if (MileNor.Core.Extensions.PowerPointPresentationExtensions.TryGetActiveSlide(_app, out slide))
                {
                    // Initialize is given false here, where the export paths pass true, and the
                    // template is built over the slots already on the active slide.
                    ITemplate template = MileNor.Playbook.Core.Template.PowerPointTemplate.Initialize(
                        _app,
                        MileNor.Core.Extensions.PowerPointPresentationExtensions.GetActivePresentationId(_app),
                        slide,
                        false);
                    if (template.Slots.Count > 0)
                    {
                        // Items pair with slots by position in the Slots dictionary's value order,
                        // and extras on either side are left alone. Example: 5 items and 3 slots
                        // refill 3 slots and ignore items 4 and 5; 2 items and 3 slots leave the
                        // third slot as it was.
                        int slotCount = Math.Min(advancedItems.Count(), template.Slots.Count);
                        ITemplateSlot[] slotArray = [.. template.Slots.Values];
                        for (int i = 0; i < slotCount; i++)
                        {
                            ILibraryItem item = advancedItems.ElementAt(i);
                            ITemplateSlot slot = slotArray[i];
                            // Each slot is cleared first so the new item replaces the old content;
                            // Fill gets no counter here, unlike the export.
                            slot.Clear();
                            slot.Fill(item, fillOptions);
                        }
                    }
                    else
                    {
                        // A slide with no slots raises only a warning with logOnly set, and the
                        // method returns normally.
                        ServiceRegistry.MessageService.HandleWarning(
                            "The current slide does not contain any template slots to update.",
                            logOnly: true);
                    }
                }
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }

        /// <summary>
        /// Updates the active document's slots with the provided items.
        /// </summary>
        /// <param name="advancedItems">The items to update in the template.</param>
        /// <param name="fillOptions">Options for the template fill.</param>
        protected override void UpdateActiveDocument(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions)
        {
            Presentation presentation = null;
            Slides slides = null;
            // Slots from every slide are gathered into one list in slide order, so one item
            // sequence can span several slides.
            List<ITemplateSlot> slots = [];
            try
            {
                if (MileNor.Core.Extensions.PowerPointPresentationExtensions.TryGetActivePresentation(_app, out presentation))
                {
                    slides = presentation.Slides;
                    // Slides are read 1-based, from 1 through Count.
                    for (int i = 1; i <= slides.Count; i++)
                    {
                        Slide slide = null;
                        try
                        {
                            slide = slides[i];
                            ITemplate template = MileNor.Playbook.Core.Template.PowerPointTemplate.Initialize(
                                _app,
                                MileNor.Core.Extensions.PowerPointPresentationExtensions.GetActivePresentationId(_app),
                                slide,
                                false);
                            slots.AddRange(template.Slots.Values.ToList());
                        }
                        finally
                        {
                            if (slide != null) Marshal.ReleaseComObject(slide);
                        }
                    }

                    if (slots.Count > 0)
                    {
                        // Example: slides with 2 and 3 slots give 5 slots; 4 items refill both
                        // slots on the first slide and the first two on the second, leaving its
                        // third slot untouched.
                        int slotCount = Math.Min(advancedItems.Count(), slots.Count);
                        for (int i = 0; i < slotCount; i++)
                        {
                            ILibraryItem item = advancedItems.ElementAt(i);
                            ITemplateSlot slot = slots[i];
                            slot.Clear();
                            slot.Fill(item, fillOptions);
                        }
                    }
                    else
                    {
                        ServiceRegistry.MessageService.HandleWarning(
                            "The current presentation does not contain any template slots to update.",
                            logOnly: true);
                    }
                }
            }
            finally
            {
                // Only the collection and the presentation are released here; each slide was
                // released inside the loop.
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

    }
}
