using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using MileNor.Playbook.Core.Template;
using MileNor.Core;

namespace MileNor.Playbook.Core.Services
{
    using Visio = Microsoft.Office.Interop.Visio;
    /// <summary>
    /// Visio-specific implementation of template export functionality.
    /// </summary>
    public class VisioTemplateExportService : TemplateExportService
    {
        #region Private Fields

        /// <summary>
        /// Held but never released here; the caller owns the application object and its lifetime.
        /// </summary>
        private readonly Visio.IVApplication _app;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the VisioTemplateExportService class.
        /// </summary>
        /// <param name="application">The Visio application instance.</param>
        /// <exception cref="ArgumentNullException">Thrown when the application parameter is null.</exception>
        public VisioTemplateExportService(Visio.IVApplication application)
        {
            // Fails fast so that every later use of the application can assume it is set.
            _app = application ?? throw new ArgumentNullException(nameof(application));
        }

        #endregion

        #region Protected Methods - Implementation of abstract methods

        /// <summary>
        /// Converts a single library item to a Visio template by filling the first empty template slot.
        /// </summary>
        /// <param name="templatePath">The path to the template file.</param>
        /// <param name="item">The library item to convert to a template.</param>
        /// <param name="fillOptions">The options for filling the template.</param>
        /// <returns>The path to the saved template file.</returns>
        protected override string ItemToTemplate(string templatePath, ILibraryItem item, FillOptions fillOptions, int? counter)
        {
            // The helper is resolved on each call, so it must be registered before any export
            // runs.
            IOfficeApplicationService appHelper = ServiceRegistry.Get<IOfficeApplicationService>();

            // These start as null so the finally block releases only what was actually obtained.
            Visio.Document newDocument = null;
            Visio.Pages newDocumentPages = null;
            Visio.Page newPage = null;
            // If no new document opens, newPage stays null and the calls below fail; the finally
            // block still runs.
            try
            {
                // Ensure we have a document instance
                if (appHelper.TryOpenNewDocument(false, false, out newDocument))
                {
                    // Ensure we have a page instance
                    newDocumentPages = newDocument.Pages;
                    // Visio pages collections are 1-based, so an empty document gets a page added
                    // and otherwise the first page is index 1.
                    if (newDocumentPages.Count == 0)
                    {
                        newPage = newDocumentPages.Add();
                    }
                    else
                    {
                        newPage = newDocumentPages[1];
                    }
                }

                // Paste the template to the new document's first page
                ApplyTemplateToPage(templatePath, newPage);
                
                // Create a template object for the new document
                ITemplate template = VisioTemplate.Initialize(_app, newDocument.GetDocumentId(), newPage, true);

                // Get the next empty slot in the template
                ITemplateSlot slot = template.GetNextEmptySlot();
                // A template with no empty slot is still saved, just unfilled.
                if (slot != null)
                {
                    slot.Fill(item, fillOptions, counter);
                }

                // Save the file with a random name
                string newDocFilePath = FileHelper.GetRandomFilePathForExtension(".vsdx");
                
                // Save the document
                newDocument.SaveAs(newDocFilePath);

                // The document is closed in finally after this return, so the caller receives only
                // a path to a file that is already on disk.
                return newDocFilePath;
            }
            finally
            {
                // Release COM interfaces
                if (newPage != null) Marshal.ReleaseComObject(newPage);
                // The pages collection is not released in this method, unlike in ItemsToTemplate.
                if (newDocument != null)
                {
                    newDocument.Close();
                    Marshal.ReleaseComObject(newDocument);
                }
            }
        }

        /// <summary>
        /// Converts multiple library items to Visio templates, creating multiple pages as needed.
        /// </summary>
        /// <param name="templatePath">The path to the template file.</param>
        /// <param name="items">The library items to convert to templates.</param>
        /// <param name="filename">The output filename for the combined templates.</param>
        /// <param name="readOnly">Whether the output file should be read-only.</param>
        /// <param name="fillOptions">The options for filling the templates.</param>
        protected override void ItemsToTemplate(string templatePath, IEnumerable<ILibraryItem> items, string filename, bool readOnly, FillOptions fillOptions)
        {
            // Every step runs between VisioBeginUpdate and VisioEndUpdate; the finally block keeps
            // that pair balanced even on failure.
            IOfficeApplicationService appHelper = ServiceRegistry.Get<IOfficeApplicationService>();

            Visio.Document newDocument = null;
            Visio.Pages newDocumentPages = null;
            Visio.Page newPage = null;
            // The template stays open for the whole loop so that its first page can be pasted
            // again whenever a new page is added.
            Visio.Document templateDoc = null;
            Visio.Pages templatePages = null;
            Visio.Page templatePage = null;
            // The clipboard is backed up before the first paste and restored in finally, since
            // every page copy goes through it.
            Dictionary<string, object> clipBackup = null;
            try
            {
                appHelper.VisioBeginUpdate();
                
                // Open the template and setup the page
                templatePage = OpenTemplatePage(templatePath, out templateDoc, out templatePages);

                // Ensure we have a document and page instance
                if (appHelper.TryOpenNewDocument(false, false, out newDocument))
                {
                    newDocumentPages = newDocument.Pages;
                    if (newDocumentPages.Count == 0)
                    {
                        newPage = newDocumentPages.Add();
                    }
                    else
                    {
                        newPage = newDocumentPages[1];
                    }
                }

                // Read once and reused so that every page initialised below belongs to the same
                // document.
                string documentId = newDocument.GetDocumentId();
                
                // Backup the clipboard to avoid overwriting user data
                clipBackup = ServiceRegistry.ClipboardService.Store();

                // Paste the template to the new page
                ApplyTemplatePageToPage(templatePage, newPage);

                // Create a template object
                ITemplate template = VisioTemplate.Initialize(_app, documentId, newPage, true);

                int itemNumber = 0;
                // Only non-null items that can fill count toward the progress total, so the "N of
                // M" message matches the items actually placed.
                int totalItemCount = items.Count(x => x != null && x.CanFill);
                foreach (ILibraryItem item in items)
                {
                    if (item != null && item.CanFill)
                    {
                        itemNumber++;
                        ServiceRegistry.WaitingService.UpdateMessage($"Adding play {itemNumber} of {totalItemCount} to the template...");
                        // Find the next empty slot in the template
                        ITemplateSlot slot = template.GetNextEmptySlot();

                        // If no more slots available, add a new page
                        if (slot == null)
                        {
                            // The previous page is released before the variable is reassigned,
                            // otherwise its COM reference would never be freed.
                            if (newPage != null) Marshal.ReleaseComObject(newPage);
                            newPage = newDocumentPages.Add();
                            ApplyTemplatePageToPage(templatePage, newPage);

                            template = VisioTemplate.Initialize(_app, documentId, newPage, true);
                            slot = template.GetNextEmptySlot();
                        }
                        // If even a freshly pasted page has no slot the template can never hold an
                        // item, so this stops instead of adding pages forever.
                        if (slot == null)
                        {
                            throw new InvalidOperationException($"The template {templatePath} does not contain any fillable slots. Please verify the template is a valid MileNor template.");
                        }

                        // Fill the slot with the current item
                        slot.Fill(item, fillOptions, itemNumber);
                    }
                }

                // Save the document
                newDocument.SaveAs(filename);
            }
            finally
            {
                // Restore the clipboard and release the template pasted on the original page
                if (clipBackup != null)
                    ServiceRegistry.ClipboardService.Restore(clipBackup);

                // Release COM interfaces
                if (newPage != null) Marshal.ReleaseComObject(newPage);
                // Pages are released before the document is closed, so no child reference outlives
                // its document.
                if (newDocumentPages != null) Marshal.ReleaseComObject(newDocumentPages);
                if (newDocument != null)
                {
                    // Marking it saved makes Close discard changes without a prompt, including
                    // when an exception interrupts the export before SaveAs.
                    if (!newDocument.Saved) newDocument.Saved = true;
                    newDocument.Close();
                    Marshal.ReleaseComObject(newDocument);
                }

                // Runs after the new document is closed so that the template reference stays valid
                // during every paste.
                CloseTemplate(templateDoc, templatePages, templatePage);
                
                // Last step, so updates resume only after all documents have been closed and
                // released.
                appHelper.VisioEndUpdate();
            }
        }

        /// <summary>
        /// Applies a template to a Visio page by copying and pasting.
        /// </summary>
        /// <param name="templatePath">The path to the template file.</param>
        /// <param name="page">The page to apply the template to.</param>
        private void ApplyTemplateToPage(string templatePath, Visio.Page page)
        {
            Visio.Document templateDoc = null;
            Visio.Pages templatePages = null;
            Visio.Page templatePage = null;
            Dictionary<string, object> clipBackup = null;
            try
            {
                // Open the template and setup the page
                templatePage = OpenTemplatePage(templatePath, out templateDoc, out templatePages);

                // Backup the clipboard to avoid overwriting user data
                clipBackup = ServiceRegistry.ClipboardService.Store();

                // Apply the template
                ApplyTemplatePageToPage(templatePage, page);
            }
            finally
            {
                // Restore the clipboard and release the template pasted on the original page
                if (clipBackup != null)
                    ServiceRegistry.ClipboardService.Restore(clipBackup);

                CloseTemplate(templateDoc, templatePages, templatePage);
            }
        }

        /// <summary>
        /// On success the caller owns the returned page and both out parameters and must pass them
        /// to CloseTemplate; on failure they are already closed and set to null.
        /// </summary>
        private static Visio.Page OpenTemplatePage(string templatePath, out Visio.Document templateDocument, out Visio.Pages templatePages)
        {
            IOfficeApplicationService appHelper = ServiceRegistry.Get<IOfficeApplicationService>();

            templateDocument = null;
            templatePages = null;
            Visio.Page templatePage = null;
            Visio.Shapes templateShapes = null;

            // Open the template file
            try
            {
                // readOnly false keeps the file writable even though the content is only copied
                // from it.
                if (!appHelper.TryOpenVisioFile(templatePath, false, true, out templateDocument))
                {
                    throw new InvalidOperationException($"The template {templatePath} could not be opened.");
                }

                // Get the pages collection
                templatePages = templateDocument.Pages;
                // Get the first page
                if (templatePages.Count < 1)
                {
                    throw new InvalidOperationException($"The template {templatePath} does not contain any pages.");
                }
                // Index 1 is the first page because Visio collections are 1-based.
                templatePage = templatePages[1];

                // Verify that there are shapes on the template page
                templateShapes = templatePage.Shapes;
                // A template with no shapes has nothing to copy, so it is rejected before any
                // paste happens.
                if (templateShapes.Count < 1)
                {
                    throw new InvalidOperationException($"The template {templatePath} does not contain any shapes.");
                }

                return templatePage;
            }
            catch
            {
                // Cleans up whatever was opened before the failure and nulls the out parameters so
                // the caller never closes them a second time.
                CloseTemplate(templateDocument, templatePages, templatePage);
                templateDocument = null;
                templatePages = null;
                throw;
            }
            finally
            {
                // Release interfaces no longer needed
                if (templateShapes != null) Marshal.ReleaseComObject(templateShapes);
            }
        }

        /// <summary>
        /// Page setup goes first so the pasted shapes land on a page with the template's size and
        /// scale.
        /// </summary>
        private static void ApplyTemplatePageToPage(Visio.Page templatePage, Visio.Page page)
        {
            // Copy page setup
            page.ApplyPageSetup(templatePage);
            // Then paste
            templatePage.CopyRetry(Visio.VisCutCopyPasteCodes.visCopyPasteNoTranslate);
            // NoTranslate keeps the shapes at their source coordinates so they line up with the
            // template slots.
            page.PasteRetry(Visio.VisCutCopyPasteCodes.visCopyPasteNoTranslate);
        }

        /// <summary>
        /// Accepts nulls, so it can run after a partial open.
        /// </summary>
        private static void CloseTemplate(Visio.Document templateDocument, Visio.Pages templatePages, Visio.Page templatePage)
        {
            // Close the template without saving and release interfaces
            if (templateDocument != null)
            {
                // Close errors are ignored so the Release calls below still run.
                try
                {
                    templateDocument.Close();
                }
                catch { }
            }
            // Released child first and document last, the reverse of how they were obtained.
            if (templatePage != null) Marshal.ReleaseComObject(templatePage);
            if (templatePages != null) Marshal.ReleaseComObject(templatePages);
            if (templateDocument != null) Marshal.ReleaseComObject(templateDocument);
        }

        /// <summary>
        /// Converts the active Visio file to a template by applying a template to the first page.
        /// </summary>
        /// <param name="template">The path to the template file.</param>
        /// <param name="fileName">The output filename (not used in this implementation).</param>
        /// <param name="fillOptions">The options for filling the templates.</param>
        protected override void ActiveFileToTemplate(string template, string fileName, FillOptions fillOptions)
        {
            // The helper is fetched but never used in this method.
            IOfficeApplicationService appHelper = ServiceRegistry.Get<IOfficeApplicationService>();

            Visio.Document activeDocument = null;
            Visio.Pages activeDocumentPages = null;
            Visio.Page newPage = null;
            try
            {
                // Ensure we have a document instance
                if (_app.TryGetActiveDocument(out activeDocument))
                {
                    // Ensure we have a page instance
                    activeDocumentPages = activeDocument.Pages;
                    if (activeDocumentPages.Count == 0)
                    {
                        newPage = activeDocumentPages.Add();
                    }
                    else
                    {
                        newPage = activeDocumentPages[1];
                    }
                }

                // Paste the template to the new document's first page
                ApplyTemplateToPage(template, newPage);
            }
            finally
            {
                // Release COM interfaces
                if (newPage != null) Marshal.ReleaseComObject(newPage);
                // The user's active document stays open with the template applied.
                if (activeDocument != null)
                {
                    Marshal.ReleaseComObject(activeDocument);
                }
            }
        }

        /// <summary>
        /// Retrieves library items from the active Visio file within the specified page range.
        /// </summary>
        /// <param name="range">The page range to retrieve items from.</param>
        /// <returns>A list of library items with template data.</returns>
        protected override List<ILibraryItem> GetItemsFromActiveFile(int[] range)
        {
            List<ILibraryItem> templateItems = new List<ILibraryItem>();
            Visio.Document activeDocument = null;
            Visio.Pages activeDocumentPages = null;

            // Batch Visio operations for better performance
            try
            {
                // BeginUpdate and EndUpdate stay paired through finally even if reading a page
                // throws.
                _app.BeginUpdate();
                
                if (_app.TryGetActiveDocument(out activeDocument))
                {
                    activeDocumentPages = activeDocument.Pages;
                    // A null range means every page, as produced by ExportRange for the current
                    // page count.
                    if (range == null)
                    {
                        range = ExportRange.GetRangeForCount(activeDocumentPages.Count);
                    }

                    // Range values go straight to the 1-based pages collection, so they must be
                    // 1-based.
                    foreach (int pageIndex in range)
                    {
                        Visio.Page page = null;
                        try
                        {
                            // Each page is released right after it is read, so references do not
                            // pile up on large documents.
                            page = activeDocumentPages[pageIndex];
                            templateItems.AddRange(VisioTemplate.GetTemplateItems(page));
                        }
                        finally
                        {
                            if (page != null) Marshal.ReleaseComObject(page);
                        }
                    }
                }

                // An empty list is returned when no document is active.
                return templateItems;
            }
            finally
            {
                // Release interfaces no longer needed
                if (activeDocumentPages != null)
                {
                    Marshal.ReleaseComObject(activeDocumentPages);
                }
                if (activeDocument != null)
                {
                    Marshal.ReleaseComObject(activeDocument);
                }
                
                // End batching
                _app.EndUpdate();
            }
        }

        /// <summary>
        /// Retrieves library items from the active Visio page.
        /// </summary>
        /// <returns>A list of library items with template data.</returns>
        protected override List<ILibraryItem> GetItemsFromActivePage()
        {
            List<ILibraryItem> templateItems = new List<ILibraryItem>();
            Visio.Page activePage = null;
            try
            {
                // With no active page the result is an empty list rather than null.
                if (_app.TryGetActivePage(out activePage))
                {
                    // Extract data from the page
                    templateItems.AddRange(VisioTemplate.GetTemplateItems(activePage));
                }

                return templateItems;
            }
            finally
            {
                // Only the page is released; the application is owned by the caller.
                if (activePage != null) Marshal.ReleaseComObject(activePage);
            }
        }

        /// <summary>
        /// Updates the active Visio page with new data by filling template slots.
        /// </summary>
        /// <param name="advancedItems">The items to populate in the template.</param>
        /// <param name="fillOptions">The options for filling the template.</param>
        protected override void UpdateActivePage(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions)
        {
            Visio.Page activePage = null;
            try
            {
                if (_app.TryGetActivePage(out activePage))
                {
                    ITemplate template = VisioTemplate.Initialize(_app, _app.GetActiveDocumentId(), activePage, false);
                    // Slots are filled in the order their dictionary returns them.
                    if (template.Slots.Count > 0)
                    {
                        int itemCount = advancedItems.Count();
                        int slotCount = template.Slots.Count;
                        // Extra items or extra slots are ignored; only the first min(items, slots)
                        // pairs are updated, so 5 items on 3 slots updates 3.
                        int updateCount = Math.Min(itemCount, slotCount);

                        ITemplateSlot[] slots = template.Slots.Values.ToArray();
                        for (int i = 0; i < updateCount; i++)
                        {
                            // ElementAt can walk the sequence from the start on every call, so
                            // large lazy inputs are costly here.
                            ILibraryItem item = advancedItems.ElementAt(i);
                            ITemplateSlot slot = slots[i];
                            // Clearing first keeps old content from mixing with the new fill.
                            slot.Clear(false);
                            slot.Fill(item, fillOptions, null);
                        }
                    }
                    else
                    {
                        ServiceRegistry.MessageService.HandleWarning("The current page does not contain any template slots to update.");
                    }
                }
            }
            finally
            {
                if (activePage != null) Marshal.ReleaseComObject(activePage);
            }
        }

        /// <summary>
        /// Updates all pages in the active Visio document with new data by filling template slots.
        /// </summary>
        /// <param name="advancedItems">The items to populate in the templates.</param>
        /// <param name="fillOptions">The options for filling the templates.</param>
        protected override void UpdateActiveDocument(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions)
        {
            Visio.Document activeDocument = null;
            Visio.Pages activeDocumentPages = null;
            // Slots from all pages are collected into one list so items fill across pages in page
            // order.
            List<ITemplateSlot> slots = new List<ITemplateSlot>();
            try
            {
                if (_app.TryGetActiveDocument(out activeDocument))
                {
                    activeDocumentPages = activeDocument.Pages;

                    // Update slots for each page and accumulate slots
                    for (int pageIndex = 1; pageIndex <= activeDocumentPages.Count; pageIndex++)
                    {
                        Visio.Page page = null;
                        try
                        {
                            page = activeDocumentPages[pageIndex];
                            // Pages are released in finally while their slots are kept, so later
                            // Clear and Fill calls must not need the released page reference.
                            ITemplate template = VisioTemplate.Initialize(_app, activeDocument.GetDocumentId(), page, false);
                            slots.AddRange(template.Slots.Values.ToList());
                        }
                        finally
                        {
                            if (page != null) Marshal.ReleaseComObject(page);
                        }
                    }

                    if (slots.Count > 0)
                    {
                        // Loop through all template slots and populate them
                        int itemsCount = advancedItems.Count();
                        // As in UpdateActivePage, only min(items, slots) slots change: 10 slots
                        // across two pages with 4 items fills the first 4.
                        int updateCount = Math.Min(itemsCount, slots.Count);
                        for (int i = 0; i < updateCount; i++)
                        {
                            ILibraryItem item = advancedItems.ElementAt(i);
                            ITemplateSlot slot = slots[i];
                            slot.Clear(false);
                            slot.Fill(item, fillOptions, null);
                        }
                    }
                    else
                    {
                        ServiceRegistry.MessageService.HandleWarning("The current document does not contain any template slots to update.");
                    }
                }
            }
            finally
            {
                if (activeDocumentPages != null) Marshal.ReleaseComObject(activeDocumentPages);
                if (activeDocument != null) Marshal.ReleaseComObject(activeDocument);
            }
        }

        #endregion
    }
}
