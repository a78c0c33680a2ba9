/*
 * Implements the playbook controller's operations against a running Visio instance through COM
 * interop, with every query and change going through the one application object held in _app.
 * Template operations copy the first page of a template file onto a target page and then build a
 * VisioTemplate over that page. Slot operations (insert, slide up, renumber) move library items
 * between the ITemplateSlot objects of consecutive pages. Export, merge and Excel-read paths open
 * other files invisibly, work on their pages and close them again. COM objects are fetched into
 * locals declared before a try and released with Marshal.ReleaseComObject in its finally block, so
 * that a failing COM call does not leave references behind.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Export;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Template;
using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Application = Microsoft.Office.Interop.Visio.Application;
using Path = System.IO.Path;

namespace MileNor.Playbook.Controllers
{
  // Inside the namespace, so that MileNor.Playbook.Pages does not hide it.
  using Pages = Microsoft.Office.Interop.Visio.Pages;
  /// <summary>
  /// Holds no state beyond the Visio application, so each property re-reads the active document or
  /// page at call time and reflects whatever window is in front at that moment.
  /// </summary>
  public class VisioPlayBookController : PlayBookController
  {
    /// <summary>
    /// Passed in rather than created here, and never released by this class, unlike the documents,
    /// pages and shapes it fetches from it.
    /// </summary>
    private readonly Application _app;

    /// <summary>
    /// Rejects a null application at construction, so later members can use _app without checking
    /// it.
    /// </summary>
    public VisioPlayBookController(Application application)
    {
      _app = application ?? throw new ArgumentNullException(nameof(application));
    }

    /// <summary>
    /// Runs body inside a VisioFlipScope and reads UnflippedFallbackCount while the scope is still
    /// open. A warning naming that count, with description inserted into the message, is shown only
    /// when the count is positive. If body throws, the using block still disposes the scope and no
    /// warning is shown.
    /// </summary>
    protected override void RunFlip(string description, Action body)
    {
      int missed;

      using (var scope = VisioFlipScope.Begin(_app))
      {
        body();

        missed = scope.UnflippedFallbackCount;
      }

      if (missed > 0)
      {
        ServiceRegistry.AlertService.ShowWarning(
          $"{missed} drawing(s) could not be flipped {description} because no Visio drawing was open to flip in, and were added unflipped.",
          "Unable to flip");
      }
    }

    /// <summary>
    /// Full path of the active document, or null when there is none; the document reference is
    /// released whether or not reading FullName succeeds.
    /// </summary>
    protected override string ActiveFilename
    {
      get
      {
        Document document = null;
        try
        {
          return _app.TryGetActiveDocument(out document) ? document.FullName : null;
        }
        finally
        {
          if (document != null) Marshal.ReleaseComObject(document);
        }
      }
    }


    /// <summary>
    /// Page count of the active document, or null when there is no active document or its Pages
    /// collection is null; the collection is released before the document that owns it.
    /// </summary>
    protected override int? Count
    {
      get
      {
        Document document = null;
        Pages documentPages = null;
        try
        {
          if (_app.TryGetActiveDocument(out document))
          {
            documentPages = document.Pages;
            if (documentPages != null)
            {
              return documentPages.Count;
            }
          }

          return null;
        }
        finally
        {
          if (documentPages != null) Marshal.ReleaseComObject(documentPages);
          if (document != null) Marshal.ReleaseComObject(document);
        }
      }
    }

    /// <summary>
    /// Size of the active page as returned by GetPointSizeF; with no active page the fixed size 940
    /// by 540 is returned instead.
    /// </summary>
    protected override SizeF Size
    {
      get
      {
        if (_app.TryGetActivePage(out Page page))
        {
          try
          {
            return page.GetPointSizeF();
          }
          finally
          {
            if (page != null) Marshal.ReleaseComObject(page);
          }
        }
        return new SizeF(940, 540);
      }
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so with no active document the result is false and IsReadOnly
    /// is never called.
    /// </summary>
    protected override bool IsReadonly
    {
      get
      {
        Document document = null;
        try
        {
          return _app.TryGetActiveDocument(out document) && document.IsReadOnly();
        }
        finally
        {
          if (document != null) Marshal.ReleaseComObject(document);
        }
      }
    }

    /// <summary>
    /// Only the success of the lookup matters; the document it yields is released straight away.
    /// </summary>
    protected override bool HasActiveDocument
    {
      get
      {
        Document document = null;
        try
        {
          return _app.TryGetActiveDocument(out document);
        }
        finally
        {
          if (document != null) Marshal.ReleaseComObject(document);
        }
      }
    }

    /// <summary>
    /// Differs from ActiveFilename in that a COMException while reading FullName yields null
    /// instead of propagating; the document is released in every case.
    /// </summary>
    protected override string GetActiveDocumentFullName()
    {
      if (!_app.TryGetActiveDocument(out Document document)) return null;
      try
      {
        return document.FullName;
      }
      catch (COMException)
      {
        return null;
      }
      finally
      {
        Marshal.ReleaseComObject(document);
      }
    }

    /// <summary>
    /// Uses the lookup purely as a presence test: the found document is released at once and only
    /// true or false is returned.
    /// </summary>
    protected override bool IsFileOpenInHost(string filename)
    {
      if (!_app.TryGetOpenDocument(filename, out Document openDocument)) return false;
      Marshal.ReleaseComObject(openDocument);
      return true;
    }

    /// <summary>
    /// When hostObj is not a Document (including null), the active document is used instead and
    /// this method owns that reference, releasing it at the end; a Document passed in stays the
    /// caller's to release. With neither, it returns without doing anything. A warning naming the
    /// document is raised only when EnsureUniqueDocumentId reports that it assigned a new id.
    /// </summary>
    protected override void EnsureUniqueFileId(object hostObj)
    {
      var document = hostObj as Document;
      var ownsDocument = false;
      if (document == null)
      {
        if (!_app.TryGetActiveDocument(out document)) return;
        ownsDocument = true;
      }

      try
      {
        if (_app.EnsureUniqueDocumentId(document))
        {
          ServiceRegistry.MessageService.HandleWarning(
            $"'{document.Name}' was opened with the same JALRITEC document id as another open document (a copy of the same playbook). It was given a new id.");
        }
      }
      finally
      {
        if (ownsDocument && document != null) Marshal.ReleaseComObject(document);
      }
    }


    /// <summary>
    /// Builds diagnostic text: a header giving the number of drawing documents, then one line per
    /// drawing with its name and stored id, where "(none)" stands in for a missing id.
    /// </summary>
    protected override IEnumerable<string> DescribeOpenDocuments()
    {
      var rows = new List<(string Id, string Name)>();

      Documents documents = null;
      try
      {
        documents = _app.Documents;
        for (var i = 1; i <= documents.Count; i++)
        {
          Document doc = null;
          try
          {
            doc = documents[i];
            // Stencils and other non-drawing documents are skipped; the finally below still
            // releases them because continue leaves through it.
            if (doc.Type != VisDocumentTypes.visTypeDrawing) continue;
            rows.Add((doc.GetStoredDocumentId() ?? "(none)", doc.Name));
          }
          catch (COMException)
          {
          }
          finally
          {
            if (doc != null) Marshal.ReleaseComObject(doc);
          }
        }
      }
      catch (COMException)
      {
        // A failure on the collection itself replaces the whole report with a single line, while a
        // failure on one document only drops that document.
        return new[] { "Open documents: (unavailable)" };
      }
      finally
      {
        if (documents != null) Marshal.ReleaseComObject(documents);
      }

      // Ids shared by two or more rows are flagged, leaving out the "(none)" placeholder so that
      // documents without a stored id never count as duplicates. Example: rows (A, x), (A, y),
      // (none, z) mark x and y as duplicates and z not.
      var duplicates = new HashSet<string>(
        rows.GroupBy(r => r.Id)
            .Where(g => g.Key != "(none)" && g.Count() > 1)
            .Select(g => g.Key));

      var lines = new List<string> { $"Open documents: {rows.Count}" };
      lines.AddRange(rows.Select(r =>
        $"Document {r.Name}: id {r.Id}{(duplicates.Contains(r.Id) ? " (DUPLICATE ID: another open document has this id)" : string.Empty)}"));
      return lines;
    }

    /// <summary>
    /// Puts a template on the active page when that page is empty, otherwise on a new blank page,
    /// then activates the page and returns a template built over it, all inside one
    /// BeginUpdate/EndUpdate pair.
    /// </summary>
    protected override ITemplate AddTemplate(ITemplateItem item)
    {
      Page page = null;

      try
      {
        _app.BeginUpdate();
        var useNewPage = true;
        // useNewPage stays true when there is no active page, so a fresh page is added; only an
        // empty active page is reused.
        if (_app.TryGetActivePage(out page)) if (page != null) useNewPage = !page.IsPageEmpty();
        if (useNewPage)
        {
          // The old page is released before TryAddBlankPage overwrites the variable, so its
          // reference is not lost.
          if (page != null) Marshal.ReleaseComObject(page);
          _app.TryAddBlankPage(out page);
        }
        else
        {
          page.ClearPage();
        }
        ApplyTemplateToPage(item, page);
        _app.ActivatePage(page);
        var newActiveTemplate = VisioTemplate.Initialize(_app, _app.GetActiveDocumentId(), page, true);
        return newActiveTemplate;
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
        // EndUpdate sits in the finally so that it is paired with BeginUpdate even when applying
        // the template throws.
        _app.EndUpdate();
      }
    }

    /// <summary>
    /// Unlike AddTemplate, always clears and reuses the active page, adds a page only when there is
    /// none, and does not activate it afterwards.
    /// </summary>
    protected override ITemplate UpdateTemplate(ITemplateItem item)
    {
      Page page = null;
      try
      {
        _app.BeginUpdate();
        if (!_app.TryGetActivePage(out page))
        {
          _app.TryAddBlankPage(out page);
        }
        page.ClearPage();
        ApplyTemplateToPage(item, page);
        return VisioTemplate.Initialize(_app, _app.GetActiveDocumentId(), page, true);
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
        _app.EndUpdate();
      }
    }


    /// <summary>
    /// Places a library item's drawing on the active page, first adding and activating a blank page
    /// when the active page already has content. Nothing is placed unless both an active document
    /// and an active page exist.
    /// </summary>
    protected override void AddToPage(ILibraryItem selectedItem, bool flipHorizontal, bool flipVertical)
    {
      Document document = null;
      Page page = null;
      try
      {
        if (!selectedItem.HasContent)
        {
          // An item without drawing content cannot become a new page.
          ServiceRegistry.MessageService.HandleWarning(
            $"The selected item '{selectedItem.NameToEdit}' ({selectedItem.ItemType}) has no drawing content and cannot be added as a new page. Select a play from the library instead. This happens when the Play Editor is open and 'Add Drawing to Slide (Play Editor)' is checked in Application Settings — uncheck it if you meant to fill a playbook slot.",
            "Cannot Add Item", false);
          return;
        }

        if (_app.TryGetActiveDocument(out document) && _app.TryGetActivePage(out page))
        {
          if (!page.IsPageEmpty())
          {
            // The non-empty page is released before the variable is reused for the new blank page.
            Marshal.ReleaseComObject(page);
            if (_app.TryAddBlankPage(out page))
            {
              _app.ActivatePage(page.ID);
            }
          }

          ApplyItemToPage(selectedItem, page, flipHorizontal, flipVertical);
          // The page takes the item's editable name, so a play added this way appears under its
          // own name in the page tabs.
          page.Rename(selectedItem.NameToEdit);
          // Pumps pending window messages, so queued work from the insertion is handled before the
          // page is resized to fit its contents.
          System.Windows.Forms.Application.DoEvents();
          page.ResizeToFitContents();
        }
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Names of the active document's pages in index order, walking the one-based COM collection
    /// from 1 to Count; the list is empty when no document is active.
    /// </summary>
    protected override List<string> GetPageNames()
    {
      var names = new List<string>();

      Document document = null;
      Pages documentPages = null;
      Page documentPage = null;
      try
      {
        if (_app.TryGetActiveDocument(out document))
        {
          documentPages = document.Pages;

          for (var count = 1; count <= documentPages.Count; count++)
          {
            try
            {
              documentPage = documentPages[count];
              names.Add(documentPage.Name);
            }
            finally
            {
              // Each page is released inside the loop, so only one page reference is held at a
              // time.
              Marshal.ReleaseComObject(documentPage);
            }
          }
        }

        return names;
      }
      finally
      {
        if (documentPages != null) Marshal.ReleaseComObject(documentPages);
        if (document != null) Marshal.ReleaseComObject(document);
      }
    }

    protected override string GetActiveFileId()
    {
      return _app.GetActiveDocumentId();
    }

    protected override List<string> GetSelectedShapes()
    {
      return _app.GetSelectedShapes();
    }

    /// <summary>
    /// Reads the start number stored in User.StartNumber. A missing, empty or non-integer value
    /// gives null, so "12" gives 12 and "abc" gives null; callers such as UpdateNumbering then use
    /// 1.
    /// </summary>
    protected override int? GetStartNumber()
    {
      var result = _app.GetUserPropertyAsString("User.StartNumber");
      if (!string.IsNullOrEmpty(result))
      {
        if (int.TryParse(result, out var value))
        {
          return value;
        }
      }
      return null;
    }

    /// <summary>
    /// Builds a template for a specific page found by file id and page id; the page reference is
    /// released once the template has been built.
    /// </summary>
    protected override ITemplate Initialize(string fileId, int pageId)
    {
      Page page = null;
      try
      {
        page = _app.GetPageById(fileId, pageId);
        var result = VisioTemplate.Initialize(_app, fileId, page);
        return result;
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Returns the template for the active page, reusing currentActiveTemplate when it still
    /// describes the same page, unless force asks for a rebuild.
    /// </summary>
    protected override ITemplate Initialize(ITemplate currentActiveTemplate = null, bool force = false)
    {
      Page page = null;
      try
      {
        if (!_app.TryGetActivePage(out page))
        {
          // No active page. The only valid Template is when the Visio window is closed.
          var currentVisioTemplate = currentActiveTemplate as VisioTemplate;
          var isStillValid = false;
          if (currentVisioTemplate != null)
          {
            Document document = null;
            try
            {
              isStillValid = _app.TryGetActiveDocument(out document) && currentVisioTemplate.IsSameDocument(document.GetDocumentId(), document.FullName);
              return isStillValid ? currentActiveTemplate : null;
            }
            finally
            {
              if (document != null) Marshal.ReleaseComObject(document);
            }
          }
          return currentActiveTemplate;
        }

        var fileId = _app.GetActiveDocumentId();
        var currentTemplate = currentActiveTemplate as VisioTemplate;
        // IsSamePage compares file id, page id and the page's document path; a match
        // short-circuits the rebuild, which force skips.
        if (currentTemplate != null && !force && currentTemplate.IsSamePage(fileId, page.ID, VisioTemplate.GetDocumentPath(page)))
        {
          return currentActiveTemplate;
        }
        var template = VisioTemplate.Initialize(_app, fileId, page);
        return template;
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Writes the value to the same User.StartNumber property that GetStartNumber reads; a null
    /// value is passed straight through.
    /// </summary>
    protected override void SetStartNumber(int? startNumber)
    {
      _app.SetUserProperty("User.StartNumber", startNumber);
    }


    /// <summary>
    /// Inserts item at slot and pushes the items that follow one slot further on, spilling onto
    /// later pages. Slots are collected from slot's index onward on its page, then from the first
    /// slot of each later page, stopping at the first empty one, which absorbs the shift.
    /// </summary>
    protected override void Insert(ITemplateSlot slot, ILibraryItem item)
    {
      if (slot == null) return;

      var pages = GetPageTemplatesFromSlot(slot);

      var list = new List<ITemplateSlot>();

      var startingIndex = slot.Index;
      var foundEmptySlot = false;
      foreach (var page in pages)
      {
        // Only slots whose key is at or after startingIndex are taken, so slots before the
        // insertion point on the first page never move.
        var items = page.Slots.Where(x => x.Key >= startingIndex).Select(x => x.Value);
        foreach (var pageSlot in items)
        {
          list.Add(pageSlot);
          if (!pageSlot.IsFilled)
          {
            foundEmptySlot = true;
            break;
          }
        }
        if (foundEmptySlot) break;
        // After the first page the index is reset to 0, so later pages contribute from their first
        // slot.
        startingIndex = 0;
      }

      // When no empty slot was found, or nothing was collected, a new page is built from
      // _selectedTemplate and its first empty slot is appended, giving the last shifted item
      // somewhere to go.
      if (list.Count == 0 || list[list.Count - 1].IsFilled)
      {
        // Add a new book page
        Page newPage = null;
        try
        {
          if (_app.TryAddBlankPage(out newPage))
          {
            ApplyTemplateToPage(_selectedTemplate, newPage);
            var template = VisioTemplate.Initialize(_app, slot.FileId, newPage, true);
            list.Add(template.GetNextEmptySlot());
          }
        }
        finally
        {
          if (newPage != null) Marshal.ReleaseComObject(newPage);
        }
      }

      var playbookSettings = ServiceRegistry.Get<IPlaybookSettings>();
      var fillOptions = playbookSettings.FillOptions;

      // Walks backward so that each slot takes its predecessor's item, recreated from the
      // predecessor's Filename through LibraryFactory or as a BlankItem, before that predecessor
      // is overwritten. Index 0 is left out here. Example: [A, B, empty] becomes [A, A, B], then
      // the fill below gives [new, A, B].
      for (var i = list.Count - 1; i > 0; i--)
      {
        var current = list[i];
        var previous = list[i - 1];
        ILibraryItem nextItem = previous.IsBlank ? new BlankItem() : LibraryFactory.CreateItem(previous.Filename);

        current.Clear(false);
        current.Fill(nextItem, fillOptions);
      }

      // The target slot itself is cleared and filled with the new item last, after every later
      // item has been moved out of the way.
      slot.Clear(false);
      slot.Fill(item, fillOptions);
    }

    /// <summary>
    /// Removes the item at slot by moving each later item one slot back through the rest of the
    /// book and clearing the final slot. Unlike SlideUpPage it does not stop at gaps: an empty next
    /// slot just leaves the current one cleared. Example: [X, A, empty, B] becomes [A, empty, B,
    /// empty].
    /// </summary>
    protected override void SlideUpBook(ITemplateSlot slot)
    {
      if (slot == null) return;

      var pages = GetPageTemplatesFromSlot(slot);

      var list = new List<ITemplateSlot>();

      var startingIndex = slot.Index;
      foreach (var page in pages)
      {
        // Same collection rule as Insert: from slot's index on its own page, then from the first
        // slot of every later page.
        var items = page.Slots.Where(x => x.Key >= startingIndex).Select(x => x.Value);
        list.AddRange(items);
        startingIndex = 0;
      }

      var playbookSettings = ServiceRegistry.Get<IPlaybookSettings>();
      var fillOptions = playbookSettings.FillOptions;

      if (list.Count > 1)
      {
        for (var i = 0; i < list.Count - 1; i++)
        {
          var current = list[i];
          var next = list[i + 1];
          current.Clear(false);
          if (next.IsFilled)
          {
            ILibraryItem next1 = next.IsBlank ? new BlankItem() : LibraryFactory.CreateItem(next.Filename);
            current.Fill(next1, fillOptions);
          }
        }
      }

      if (list.Count > 0)
      {
        list[list.Count - 1].Clear(false);
      }
    }

    /// <summary>
    /// Same shift as SlideUpBook, but limited to ActiveTemplate's slots and to the run of filled
    /// slots that starts at slot, so nothing beyond the first gap moves. Example: [X, A, B, empty,
    /// C] becomes [A, B, empty, empty, C]. If slot itself is empty, the list is empty and nothing
    /// changes.
    /// </summary>
    protected override void SlideUpPage(ITemplateSlot slot)
    {
      if (slot == null) return;

      var list = new List<ITemplateSlot>();

      var startingIndex = slot.Index;

      var items = ActiveTemplate.Slots.Where(x => x.Key >= startingIndex).Select(x => x.Value);

      foreach (var pageSlot in items)
      {
        if (!pageSlot.IsFilled) break;
        list.Add(pageSlot);
      }

      var playbookSettings = ServiceRegistry.Get<IPlaybookSettings>();
      var fillOptions = playbookSettings.FillOptions;

      if (list.Count > 1)
      {
        for (var i = 0; i < list.Count - 1; i++)
        {
          var current = list[i];
          var next = list[i + 1];
          ILibraryItem next1 = next.IsBlank ? new BlankItem() : LibraryFactory.CreateItem(next.Filename);
          current.Clear(false);
          current.Fill(next1, fillOptions);
        }
      }

      if (list.Count > 0)
      {
        list[list.Count - 1].Clear(false);
      }
    }


    /// <summary>
    /// Gathers the slots of every page of the active document; it returns false with an empty
    /// sequence when the document has no id or no page yields a slot.
    /// </summary>
    protected override bool TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots)
    {
      var result = new List<ITemplateSlot>();
      var fileId = _app.GetActiveDocumentId();
      if (!string.IsNullOrEmpty(fileId))
      {
        // Helper to get pages of the active document
        var pages = _app.GetActiveDocumentPages();
        foreach (var currentPage in pages)
        {
          var template = VisioTemplate.Initialize(_app, fileId, currentPage);
          result.AddRange(template.Slots.Values);
          Marshal.ReleaseComObject(currentPage);
        }
      }
      slots = result;
      return slots.Count() > 0;
    }

    /// <summary>
    /// Lists the active document's foreground pages with id, position, name and emptiness. It
    /// returns false with an empty list when the active document has no id or has no foreground
    /// pages.
    /// </summary>
    protected override bool TryGetPlaybookPages(out List<MileNor.Playbook.Core.Models.PlaybookPageInfo> pages)
    {
      pages = new List<MileNor.Playbook.Core.Models.PlaybookPageInfo>();
      var fileId = _app.GetActiveDocumentId();
      if (string.IsNullOrEmpty(fileId)) return false;

      foreach (var page in _app.GetActiveDocumentPages())
      {
        try
        {
          // Skip background pages used for decoration
          if (page.Background != 0) continue;

          pages.Add(new MileNor.Playbook.Core.Models.PlaybookPageInfo
          {
            PageId = page.ID,
            Ordinal = page.Index,
            Name = page.Name,
            IsEmpty = IsEmptyPage(page)
          });
        }
        finally
        {
          Marshal.ReleaseComObject(page);
        }
      }

      // Sorted by Ordinal, so callers get document order whatever order the page helper returns.
      pages = pages.OrderBy(p => p.Ordinal).ToList();
      return pages.Count > 0;
    }

    private static bool IsEmptyPage(Page page)
    {
      try
      {
        return page.IsPageEmpty();
      }
      catch (COMException)
      {
        // Conservative: if we cannot determine emptiness, treat as not droppable.
        return false;
      }
    }

    /// <summary>
    /// Success means the file exists after the export, not merely that no exception was thrown; any
    /// failure is logged and reported as false.
    /// </summary>
    protected override bool TryExportPageImage(long pageId, string filePath)
    {
      Page page = null;
      try
      {
        // The long page id is narrowed to int, the type GetPageById takes.
        page = _app.GetPageById(_app.GetActiveDocumentId(), (int)pageId);
        if (page == null) return false;
        // Use the retry helper: Visio's PNG export can fail right after a page is added.
        page.ExportRetry(filePath, false);
        return File.Exists(filePath);
      }
      catch (Exception ex)
      {
        ServiceRegistry.AddInLogService.AddError($"Failed to export page image for page id {pageId}.", ex);
        return false;
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Setting a page's Index moves it to that position; any failure is logged and reported as
    /// false.
    /// </summary>
    protected override bool TryMovePage(long pageId, int newOrdinal)
    {
      Page page = null;
      try
      {
        page = _app.GetPageById(_app.GetActiveDocumentId(), (int)pageId);
        if (page == null) return false;
        page.Index = (short)newOrdinal;
        return true;
      }
      catch (Exception ex)
      {
        ServiceRegistry.AddInLogService.AddError($"Failed to move page id {pageId} to position {newOrdinal}.", ex);
        return false;
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// newPageId stays -1 on every failure path. The template built over the new page is discarded,
    /// and only the page id is returned.
    /// </summary>
    protected override bool TryAddTemplatePage(ITemplateItem item, out long newPageId)
    {
      newPageId = -1;
      Page page = null;
      try
      {
        _app.BeginUpdate();
        if (!_app.TryAddBlankPage(out page) || page == null) return false;
        ApplyTemplateToPage(item, page);
        VisioTemplate.Initialize(_app, _app.GetActiveDocumentId(), page, true);
        newPageId = page.ID;
        return true;
      }
      catch (Exception ex)
      {
        ServiceRegistry.AddInLogService.AddError($"Failed to add template page from {item?.Name}.", ex);
        return false;
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
        _app.EndUpdate();
      }
    }

    /// <summary>
    /// The by-id counterpart of UpdateTemplate: it clears the page, reapplies the template and
    /// rebuilds its template, logging failures instead of throwing.
    /// </summary>
    protected override bool TryUpdateTemplatePage(long pageId, ITemplateItem item)
    {
      Page page = null;
      try
      {
        _app.BeginUpdate();
        var fileId = _app.GetActiveDocumentId();
        page = _app.GetPageById(fileId, (int)pageId);
        if (page == null) return false;
        page.ClearPage();
        ApplyTemplateToPage(item, page);
        VisioTemplate.Initialize(_app, fileId, page, true);
        return true;
      }
      catch (Exception ex)
      {
        ServiceRegistry.AddInLogService.AddError($"Failed to update page id {pageId} with template {item?.Name}.", ex);
        return false;
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
        _app.EndUpdate();
      }
    }

    protected override bool TryRenamePage(long pageId, string newName)
    {
      Page page = null;
      try
      {
        page = _app.GetPageById(_app.GetActiveDocumentId(), (int)pageId);
        if (page == null) return false;
        page.Rename(newName);
        return true;
      }
      catch (Exception ex)
      {
        ServiceRegistry.AddInLogService.AddError($"Failed to rename page id {pageId} to '{newName}'.", ex);
        return false;
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    protected override bool TryDeletePage(long pageId)
    {
      Page page = null;
      try
      {
        page = _app.GetPageById(_app.GetActiveDocumentId(), (int)pageId);
        if (page == null) return false;
        // The argument 1 asks Visio to renumber the remaining pages after the deletion.
        page.Delete(1);
        return true;
      }
      catch (Exception ex)
      {
        ServiceRegistry.AddInLogService.AddError($"Failed to delete page id {pageId}.", ex);
        return false;
      }
      finally
      {
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Exports just the slot's container shape, found by name on the page whose id is slot.Parent
    /// in slot.FileId. It returns false when the slot has no container name or when the page or
    /// shape cannot be found.
    /// </summary>
    protected override bool TryExportSlotImage(ITemplateSlot slot, string filePath)
    {
      if (slot == null || string.IsNullOrEmpty(slot.Container)) return false;

      Page page = null;
      Shapes shapes = null;
      Shape shape = null;
      try
      {
        page = _app.GetPageById(slot.FileId, (int)slot.Parent);
        if (page == null) return false;
        shapes = page.Shapes;

        // Find the slot's container shape by name (the slot key is the shape name).
        if (!shapes.TryGetShapeByName(slot.Container, out shape) || shape == null)
        {
          return false;
        }

        shape.Export(filePath);
        return File.Exists(filePath);
      }
      catch (Exception ex)
      {
        ServiceRegistry.AddInLogService.AddError($"Failed to export slot image for slot {slot.Container} on page id {slot.Parent}.", ex);
        return false;
      }
      finally
      {
        // Released in reverse order of acquisition: shape, then the Shapes collection, then the
        // page.
        if (shape != null) Marshal.ReleaseComObject(shape);
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }


    /// <summary>
    /// Slot data for the active document's pages, limited to range, or an empty result when the
    /// active document has no id.
    /// </summary>
    protected override Core.Models.DocumentSlots GetDocumentSlots(int[] range)
    {
      var result = new Core.Models.DocumentSlots();

      var fileId = _app.GetActiveDocumentId();
      if (!string.IsNullOrEmpty(fileId))
      {
        var exportFolder = FileHelper.GetTemporaryFolderPath("JALRITECPlaybookExports");
        // Helper to get pages of the active document
        var documentPages = _app.GetActiveDocumentPages();
        return GetDocumentSlotsFromPages(documentPages, fileId, range);
      }

      return result;
    }

    /// <summary>
    /// Opens filename invisibly, reads its slots and closes it again; an error from Close is
    /// swallowed so that the release still happens.
    /// </summary>
    protected override Core.Models.DocumentSlots GetDocumentSlots(string filename, int[] range)
    {
      var result = new Core.Models.DocumentSlots();

      Document document = null;
      Pages documentPages = null;
      var officeApplicationService = ServiceRegistry.Get<IOfficeApplicationService>();
      try
      {
        if (officeApplicationService.TryOpenVisioInvisibleFile(filename, true, out document))
        {
          var documentId = document.GetDocumentId();

          documentPages = document.Pages;
          // Materialised into an array so that GetDocumentSlotsFromPages can index pages by their
          // one-based number.
          var pages = documentPages.Cast<Page>().ToArray();
          return GetDocumentSlotsFromPages(pages, documentId, range);
        }

        return result;
      }
      finally
      {
        if (documentPages != null) Marshal.ReleaseComObject(documentPages);
        if (document != null)
        {
          try { document.Close(); } catch (COMException) { }
          Marshal.ReleaseComObject(document);
        }
      }
    }

    /// <summary>
    /// range holds one-based page numbers; null stands for the range ExportRange gives for all
    /// pages. For each number the whole page goes to a new, uniquely named PNG in a temporary
    /// folder, paired with that page's filled, non-blank slots. Example: range {2, 3} uses pages[1]
    /// and pages[2].
    /// </summary>
    private Core.Models.DocumentSlots GetDocumentSlotsFromPages(Page[] pages, string documentId, int[] range)
    {
      var result = new Core.Models.DocumentSlots();
      var exportFolder = FileHelper.GetTemporaryFolderPath("JALRITECPlaybookExports");
      if (range == null) range = ExportRange.GetRangeForCount(pages.Length);

      foreach (var number in range)
      {
        var page = pages[number - 1];
        var template = VisioTemplate.Initialize(_app, documentId, page);
        // We cannot export the slot as it could contain overlapping shapes. Exporting the whole page is more reliable
        var filename = Path.Combine(exportFolder, $"{Guid.NewGuid()}.png");
        page.ExportRetry(filename, false);
        result.AddDocumentSlot(filename, template.Slots.Values.Where(x => x.IsFilled && !x.IsBlank));
        Marshal.ReleaseComObject(page);
      }

      return result;
    }

    /// <summary>
    /// Reads page names, and optionally the plays and their titles, for an export. An already open
    /// copy of the file is reused; otherwise the file is opened invisibly and closed afterwards.
    /// Only foreground pages are counted, and pageCount is their number.
    /// </summary>
    protected override IList<ExcelExportPage> ReadExcelExportPages(string filename, int[] range, bool readPlays, out int pageCount)
    {
      Document document = null;
      Pages documentPages = null;
      var pages = new List<Page>();
      var openedByUs = false;

      try
      {
        document = FindOpenDocument(filename);
        if (document == null)
        {
          if (!ServiceRegistry.Get<IOfficeApplicationService>().TryOpenVisioInvisibleFile(filename, true, out document))
          {
            throw new InvalidOperationException("Unable to open " + Path.GetFileName(filename) + ".");
          }
          openedByUs = true;
        }
        var fileId = document.GetDocumentId();
        documentPages = document.Pages;
        for (var i = 1; i <= documentPages.Count; i++)
        {
          var docPage = documentPages[i];
          if (docPage.Background != 0)
          {
            // Background/decoration pages are not playbook pages.
            Marshal.ReleaseComObject(docPage);
            continue;
          }
          pages.Add(docPage);
        }

        pageCount = pages.Count;
        var result = new List<ExcelExportPage>();
        // Numbers outside 1..pageCount are skipped rather than failing. Example: with 5 pages of
        // which one is a background page, pageCount is 4, and a range of {1, 5} yields only page
        // 1.
        foreach (var number in range ?? ExportRange.GetRangeForCount(pageCount))
        {
          if (number < 1 || number > pageCount) continue;

          var page = pages[number - 1];
          var pageResult = new ExcelExportPage { Number = number, Name = page.Name };

          if (readPlays)
          {
            var template = VisioTemplate.Initialize(_app, fileId, page);
            foreach (var slot in template.Slots.Values.Where(x => x.IsFilled && !x.IsBlank))
            {
              var play = new ExcelExportPlay { FilePath = slot.Filename };
              // The title comes from the text of the page shape named by slot.Title, and only for
              // slots marked as titled.
              if (slot.IsTitled && page.TryGetShapeByName(slot.Title, out var titleShape))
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
              pageResult.Plays.Add(play);
            }
          }

          result.Add(pageResult);
        }

        return result;
      }
      finally
      {
        // Every foreground page gathered is released here, including pages that were outside the
        // range.
        foreach (var page in pages) Marshal.ReleaseComObject(page);
        if (documentPages != null) Marshal.ReleaseComObject(documentPages);
        if (document != null)
        {
          if (openedByUs)
          {
            // We opened it off-screen: close it without leaving any document open in Visio.
            try
            {
              // Marking the document saved lets Close go ahead without a save prompt, discarding
              // any change made while reading it.
              if (!document.Saved) document.Saved = true;
              document.Close();
            }
            catch (COMException)
            {
            }
          }
          Marshal.ReleaseComObject(document);
        }
      }
    }

    /// <summary>
    /// Returns the first open document whose FullName matches filename or its local path, ignoring
    /// case; the match is handed to the caller unreleased, and the caller must release it.
    /// Non-matching documents are released as the loop passes them, and a FullName that cannot be
    /// read counts as no match.
    /// </summary>
    private Document FindOpenDocument(string filename)
    {
      var localPath = OneDriveHelper.ToLocalPath(filename);

      Documents documents = null;
      try
      {
        documents = _app.Documents;
        for (var i = 1; i <= documents.Count; i++)
        {
          var document = documents[i];
          string fullName = null;
          try { fullName = document.FullName; } catch (COMException) { }
          // A web path matches only when both its last segment, taken after turning '/' into '\',
          // and the local path it maps to equal those of filename. For example, a path ending in
          // "/A.vsdx" that maps to another folder's A.vsdx is rejected.
          if (!string.IsNullOrEmpty(fullName)
              && (string.Equals(fullName, filename, StringComparison.OrdinalIgnoreCase)
                  || string.Equals(fullName, localPath, StringComparison.OrdinalIgnoreCase)
                  // Also match a web URL by the document's name, unless it maps to a different
                  // local path (another copy whose URL merely ends with the same file name).
                  || (fullName.StartsWith("http", StringComparison.OrdinalIgnoreCase)
                      && string.Equals(Path.GetFileName(fullName.Replace('/', '\\')), Path.GetFileName(localPath), StringComparison.OrdinalIgnoreCase)
                      && string.Equals(OneDriveHelper.ToLocalPath(fullName), localPath, StringComparison.OrdinalIgnoreCase))))
          {
            return document;
          }
          Marshal.ReleaseComObject(document);
        }
        return null;
      }
      finally
      {
        if (documents != null) Marshal.ReleaseComObject(documents);
      }
    }

    /// <summary>
    /// Renumbers the counter shapes on every page of the slot's document, or of the active document
    /// when slot is null, starting from the stored start number or 1. Only slots that are numbered,
    /// filled and not blank count. Example: start 1, no resets, two numbered plays on page 1 and
    /// one on page 2 give 1, 2, 3.
    /// </summary>
    protected override void UpdateNumbering(ITemplateSlot slot)
    {
      var settings = ServiceRegistry.Get<IPlaybookSettings>();
      var resetNumbering = settings.ResetNumbering;

      var fileId = slot?.FileId ?? GetActiveFileId();
      var pages = _app.GetDocumentPages(fileId);
      if (pages == null || pages.Length == 0) return;

      var start = GetStartNumber() ?? 1;
      var counter = start;

      for (var i = 0; i < pages.Length; i++)
      {
        var page = pages[i];
        // The counter restarts on each page when the ResetNumbering setting is on, and also on any
        // page whose template sets ResetNumber.
        if (resetNumbering)
        {
          counter = start;
        }

        Shapes shapes = null;
        try
        {
          shapes = page.Shapes;
          var template = VisioTemplate.GetTemplateCounters(_app, fileId, page);
          if (template.ResetNumber)
          {
            counter = start;
          }

          foreach (var currentSlot in template.Slots.Values)
          {
            if (currentSlot.IsNumbered && currentSlot.IsFilled && !currentSlot.IsBlank)
            {
              if (!currentSlot.IsNumberingSkipped)
              {
                // The counter advances only when the counter shape exists, so a slot without one
                // does not use up a number.
                if (TrySetNumber(shapes, currentSlot.Counter, counter))
                {
                  counter += 1;
                }
              }
              else
              {
                // Skipped slots have their counter text cleared and do not advance the counter.
                TrySetNumber(shapes, currentSlot.Counter);
              }
            }
          }
        }

        finally
        {
          if (shapes != null) Marshal.ReleaseComObject(shapes);
          // Each page from GetDocumentPages is released here once its counters are written.
          Marshal.ReleaseComObject(page);
        }
      }
    }

    /// <summary>
    /// Opens the template file and copies its first page's page setup and shapes onto page with no
    /// translation, so the shapes keep their positions. It throws when the template has no pages or
    /// its first page has no shapes, and does nothing when the file cannot be opened.
    /// </summary>
    private void ApplyTemplateToPage(ITemplateItem item, Page page)
    {
      Document document = null;
      Pages pages = null;
      Page pageToCopy = null;
      Shapes shapes = null;
      var officeApplicationService = ServiceRegistry.Get<IOfficeApplicationService>();
      try
      {
        if (officeApplicationService.TryOpenVisioFile(item.FilePath, true, false, out document))
        {
          pages = document.Pages;
          if (pages.Count < 1)
          {
            throw new InvalidOperationException("The selected template does not contain any pages.");
          }

          pageToCopy = pages[1];
          shapes = pageToCopy.Shapes;
          if (shapes.Count < 1)
          {
            throw new InvalidOperationException("The selected template does not contain any shapes.");
          }

          page.ApplyPageSetup(pageToCopy);

          Dictionary<string, object> clipboardStore = null;
          try
          {
            // The user's clipboard contents are stored before the copy and restored after the
            // paste, even when the paste fails.
            clipboardStore = ServiceRegistry.ClipboardService.Store();
            pageToCopy.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNoTranslate);
            page.PasteRetry(VisCutCopyPasteCodes.visCopyPasteNoTranslate);
          }
          finally
          {
            if (clipboardStore != null) ServiceRegistry.ClipboardService.Restore(clipboardStore);
          }
        }
      }
      finally
      {
        // The template document is closed before the references taken from it are released.
        if (document != null) document.Close();
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (pageToCopy != null) Marshal.ReleaseComObject(pageToCopy);
        if (pages != null) Marshal.ReleaseComObject(pages);
        if (document != null) Marshal.ReleaseComObject(document);
      }
    }

    /// <summary>
    /// Writes number as the shape's text, or clears the text when number is null. It returns false
    /// only when no shape named counterName exists, which UpdateNumbering uses to decide whether to
    /// advance.
    /// </summary>
    private bool TrySetNumber(Shapes shapes, string counterName, int? number = null)
    {
      if (shapes.TryGetShapeByName(counterName, out var shape))
      {
        if (number.HasValue)
        {
          shape.SetText(number.Value.ToString());
        }
        else
        {
          shape.ClearText();
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Templates for the slot's page and every page after it, in the order GetDocumentPages returns
    /// them. Earlier pages are skipped and every page is released; when no page id equals
    /// slot.Parent the list is empty.
    /// </summary>
    private List<ITemplate> GetPageTemplatesFromSlot(ITemplateSlot slot)
    {
      var result = new List<ITemplate>();
      var pages = _app.GetDocumentPages(slot.FileId);
      var start = false;
      foreach (var page in pages)
      {
        if (start || page.ID == slot.Parent)
        {
          start = true;
          result.Add(VisioTemplate.Initialize(_app, slot.FileId, page));
        }
        Marshal.ReleaseComObject(page);
      }

      return result;
    }


    /// <summary>
    /// A VisioItem is copied page to page. Otherwise the EMF image is imported, falling back to the
    /// raster image when Visio throws COMException and a raster image exists. Without a raster
    /// image that exception propagates, and an item with neither image places nothing.
    /// </summary>
    private void ApplyItemToPage(ILibraryItem item, Page page, bool flipHorizontal, bool flipVertical)
    {
      var visioItem = item as VisioItem;
      if (visioItem != null)
      {
        // Copy the contents of the page
        ApplyPageToPage(visioItem, page, flipHorizontal, flipVertical);
        return;
      }

      if (item.HasEMFImage)
      {
        try
        {
          ImportItemImage(page, ".emf", imageFilename =>
          {
            using (var image = item.ImageAsEMF)
            {
              image.Save(imageFilename);
            }
          });
          // Flipping is applied after the import, so it acts on the placed image.
          page.FlipPlay(flipHorizontal, flipVertical);
          return;
        }
        catch (COMException ex) when (item.HasImage)
        {
          // Visio occasionally rejects an EMF placement. Fall back to the raster image
          // rather than failing the page, so the slot is still filled.
          ServiceRegistry.MessageService.HandleException(
            $"Visio could not place the metafile for '{item.NameToEdit}', falling back to the raster image.",
            ex);
        }
      }

      if (item.HasImage)
      {
        ImportItemImage(page, ".png", imageFilename =>
        {
          using (var image = item.Image)
          {
            image.Save(imageFilename);
          }
        });
        page.FlipPlay(flipHorizontal, flipVertical);
      }
    }

    /// <summary>
    /// Saves an item image to a temporary file and imports it into the page.
    /// </summary>
    private void ImportItemImage(Page page, string extension, Action<string> saveImage)
    {
      var imageFilename = FileHelper.GetRandomFilePathForExtension(extension);
      try
      {
        // The temporary file is deleted in every case, including when saving the image or
        // importing it throws.
        saveImage(imageFilename);
        AddImageToPage(imageFilename, page);
      }
      finally
      {
        if (!string.IsNullOrEmpty(imageFilename) && File.Exists(imageFilename))
        {
          try { File.Delete(imageFilename); } catch { /* Temp file; safe to ignore. */ }
        }
      }
    }

    /// <summary>
    /// Imports the image file and moves the resulting shape's pin to 0.1 in on both axes, setting
    /// each cell only when the shape has it.
    /// </summary>
    private void AddImageToPage(string imageFilename, Page page)
    {
      Shape shape = null;
      Cell cell1 = null;
      Cell cell2 = null;

      try
      {
        shape = page.Import(imageFilename);
        // The import may fail and return null, so guard every use.
        if (shape != null)
        {
          if (shape.CellExistsU["PinX", 1] != 0)
          {
            cell1 = shape.Cells["PinX"];
            cell1.FormulaU = "0.1 in";
          }

          if (shape.CellExistsU["PinY", 1] != 0)
          {
            cell2 = shape.Cells["PinY"];
            cell2.FormulaU = "0.1 in";
          }
        }
      }
      finally
      {
        if (cell2 != null) Marshal.ReleaseComObject(cell2);
        if (cell1 != null) Marshal.ReleaseComObject(cell1);
        if (shape != null) Marshal.ReleaseComObject(shape);
      }
    }

    /// <summary>
    /// Like ApplyTemplateToPage, but pastes in normal mode, applies the flips, locks the
    /// "Background" layer and copies the source page's user properties. The whole copy runs inside
    /// one BeginUpdate/EndUpdate pair.
    /// </summary>
    private void ApplyPageToPage(VisioItem visioItem, Page page, bool flipHorizontal, bool flipVertical)
    {
      Document document = null;
      Pages pages = null;
      Page pageToCopy = null;
      Shapes shapes = null;
      var officeApplicationService = ServiceRegistry.Get<IOfficeApplicationService>();
      try
      {
        _app.BeginUpdate();
        if (officeApplicationService.TryOpenVisioInvisibleFile(visioItem.FilePath, true, out document))
        {
          pages = document.Pages;
          if (pages.Count < 1)
          {
            throw new InvalidOperationException("The selected document does not contain any pages.");
          }

          pageToCopy = pages[1];
          shapes = pageToCopy.Shapes;
          if (shapes.Count < 1)
          {
            throw new InvalidOperationException("The selected document page does not contain any shapes.");
          }
          // The clipboard is stored before the try, so Restore runs only once Store has succeeded.
          var clipboardStore = ServiceRegistry.ClipboardService.Store();
          try
          {
            pageToCopy.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNormal);
            page.PasteRetry(VisCutCopyPasteCodes.visCopyPasteNormal);
            page.FlipPlay(flipHorizontal, flipVertical);
            page.LockLayers(new List<string>() { "Background" });
          }
          finally
          {
            ServiceRegistry.ClipboardService.Restore(clipboardStore);
          }

          // Copy user properties
          pageToCopy.CopyUserProperties(page);
        }
      }
      finally
      {
        if (document != null) document.Close();
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (pageToCopy != null) Marshal.ReleaseComObject(pageToCopy);
        if (pages != null) Marshal.ReleaseComObject(pages);
        if (document != null) Marshal.ReleaseComObject(document);
        _app.EndUpdate();
      }
    }

    /// <summary>
    /// Appends every page of each existing input file, in list order, either to the active document
    /// or to a new .vsdx saved as OutputFile, and returns the path of the document merged into.
    /// Missing input files are skipped without notice.
    /// </summary>
    protected override string MergeFiles(MergeOptions options)
    {
      var filesToMerge = options.FilesToMerge;
      var playEditor = options.PlayEditorFile;
      var mergeIntoActiveDocument = options.MergeIntoActiveDocument;

      if (filesToMerge == null || filesToMerge.Count == 0)
        throw new ArgumentException("Input files list cannot be null or empty.", nameof(options));

      if (!mergeIntoActiveDocument && string.IsNullOrWhiteSpace(options.OutputFile))
        throw new ArgumentException("Output file path is required.", nameof(options));

      string outputFile = null;
      Document targetDocument = null;
      Documents documents = null;
      Pages targetPages = null;

      var pageNumber = 1;
      // A new target starts with one empty page, which the first copied page takes over; the
      // active document keeps its pages, so every source page is appended.
      var targetHasPage = mergeIntoActiveDocument;
      string scratchFile = null;

      try
      {
        if (mergeIntoActiveDocument)
        {
          if (!_app.TryGetActiveDocument(out targetDocument))
            throw new InvalidOperationException("There is no open document to merge into.");

          if (targetDocument.IsReadOnly())
            throw new InvalidOperationException("The open document is read-only and cannot be merged into.");
        }
        else
        {
          // The output path is given a .vsdx extension before it is resolved to a full path.
          outputFile = FileHelper.GetFullFilePath(FileHelper.EnsureExtension(options.OutputFile, ".vsdx"), true);

          // Create the merge target as a new .vsdx through Visio, saved to a scratch file.
          scratchFile = FileHelper.GetRandomFilePathForExtension(".vsdx");
          // The new target is a blank document saved to a scratch file and reopened from it; the
          // scratch file is deleted at the end, after the result has been saved as outputFile.
          documents = _app.Documents;
          var blank = documents.Add(string.Empty);
          blank.SaveAs(scratchFile);
          blank.Close();
          Marshal.ReleaseComObject(blank);
          targetDocument = _app.OpenDocument(scratchFile, false, false);
        }

        targetPages = targetDocument.Pages;
        if (mergeIntoActiveDocument)
        {
          // Page numbering continues after the existing pages, so with three pages present the
          // first merged "Page-n" page becomes "Page-4".
          pageNumber = targetPages.Count + 1;
        }

        foreach (var file in filesToMerge)
        {
          if (!File.Exists(file))
          {
            continue;
          }

          var tempFilePath = FileHelper.GetRandomFilePathForExtension(".vsdx");
          Document sourceDocument = null;
          Pages sourcePages = null;

          try
          {
            // Each source is copied to a temporary file and opened read-only, so Visio never opens
            // the input file itself; the copy is deleted after use.
            File.Copy(file, tempFilePath, true);
            // Open the copy as read-only.
            sourceDocument = _app.OpenDocument(tempFilePath, true, false);
            sourcePages = sourceDocument.Pages;
            var sourceName = Path.GetFileNameWithoutExtension(file);

            for (var pageIndex = 1; pageIndex <= sourcePages.Count; pageIndex++)
            {
              Page sourcePage = null;
              Page targetPage = null;
              try
              {
                sourcePage = sourcePages[pageIndex];

                // The first page takes over an empty target page; every other page is added to the end.
                if (!targetHasPage)
                {
                  targetPage = targetPages[1];
                  targetHasPage = true;
                }
                else
                {
                  targetPage = targetPages.Add();
                }

                sourcePage.CopyTo(targetPage, false);

                if (playEditor)
                {
                  // Play Editor merges keep the old "Page-n" naming scheme.
                  var targetPageName = sourcePage.Name;
                  // Names of the form "Page-" plus an integer are renumbered to the running
                  // pageNumber; other names are kept. Example: a source "Page-1" arriving as the
                  // second merged page becomes "Page-2".
                  if (targetPageName.StartsWith("Page-") && int.TryParse(targetPageName.Substring("Page-".Length), out _))
                  {
                    targetPageName = $"Page-{pageNumber}";
                  }
                  // If the target page already has the wanted name it is kept; otherwise
                  // GetUniquePageName adds a " (n)" suffix when another page uses it, so "Page-2"
                  // may become "Page-2 (1)".
                  targetPage.Name = string.Equals(targetPage.Name, targetPageName, StringComparison.OrdinalIgnoreCase) ? targetPageName : GetUniquePageName(targetDocument, targetPageName);
                }
                else
                {
                  targetPage.Name = string.Equals(targetPage.Name, sourcePage.Name, StringComparison.OrdinalIgnoreCase) ? sourcePage.Name : GetUniquePageName(targetDocument, sourcePage.Name);
                }

                pageNumber++;
              }
              finally
              {
                if (targetPage != null) Marshal.ReleaseComObject(targetPage);
                if (sourcePage != null) Marshal.ReleaseComObject(sourcePage);
              }
            }
          }
          finally
          {
            if (sourcePages != null) Marshal.ReleaseComObject(sourcePages);
            if (sourceDocument != null)
            {
              try { sourceDocument.Close(); } catch { }
              Marshal.ReleaseComObject(sourceDocument);
            }
            FileHelper.SafeDeleteFile(tempFilePath);
          }
        }

        if (!mergeIntoActiveDocument)
        {
          targetDocument.SaveAs(outputFile);
        }
      }
      finally
      {
        if (targetPages != null) Marshal.ReleaseComObject(targetPages);
        if (targetDocument != null)
        {
          if (!mergeIntoActiveDocument)
          {
            // Only a target created here is closed; when merging into the active document it stays
            // open.
            try { targetDocument.Close(); } catch { }
          }
          Marshal.ReleaseComObject(targetDocument);
        }
        if (documents != null) Marshal.ReleaseComObject(documents);

        if (scratchFile != null) FileHelper.SafeDeleteFile(scratchFile);
      }

      return mergeIntoActiveDocument ? ActiveFilename : outputFile;
    }

    /// <summary>
    /// Tries desiredName, then "desiredName (1)", "desiredName (2)" and so on until GetPage finds
    /// no page with that name.
    /// </summary>
    private static string GetUniquePageName(Aspose.Diagram.Diagram diagram, string desiredName)
    {
      var baseName = desiredName;
      var currentName = desiredName;
      var counter = 1;
      while (diagram.Pages.GetPage(currentName) != null)
      {
        currentName = $"{baseName} ({counter})";
        counter++;
      }

      return currentName;
    }

    /// <summary>
    /// Same suffix scheme as the Aspose overload, but it checks the Visio document by scanning
    /// every page name, ignoring case, on each try. Example: with "Plays" and "Plays (1)" present
    /// it returns "Plays (2)".
    /// </summary>
    private static string GetUniquePageName(Document document, string desiredName)
    {
      var baseName = desiredName;
      var currentName = desiredName;
      var counter = 1;

      Pages pages = null;
      try
      {
        pages = document.Pages;

        while (true)
        {
          var nameExists = false;

          for (var i = 1; i <= pages.Count; i++)
          {
            Page page = null;
            try
            {
              page = pages[i];
              if (string.Equals(page.Name, currentName, StringComparison.OrdinalIgnoreCase))
              {
                nameExists = true;
                break;
              }
            }
            finally
            {
              if (page != null) Marshal.ReleaseComObject(page);
            }
          }

          if (!nameExists)
          {
            break;
          }

          currentName = $"{baseName} ({counter})";
          counter++;
        }
      }
      finally
      {
        if (pages != null) Marshal.ReleaseComObject(pages);
      }

      return currentName;
    }

    /// <summary>
    /// Points every slot in the active document whose Filename equals the original item's path,
    /// ignoring case, at the new item's path; each page is released after its slots have been
    /// checked.
    /// </summary>
    protected override void RenameItem(ILibraryItem originalItem, ILibraryItem newItem)
    {
      // Update all pages of the active document.
      var fileId = GetActiveFileId();
      // Helper to get pages of the active document
      var pages = _app.GetDocumentPages(fileId);
      foreach (var currentPage in pages)
      {
        try
        {
          // Helper to initialize a template from a page
          var template = VisioTemplate.Initialize(_app, fileId, currentPage);
          foreach (var slot in template.Slots.Values)
          {
            if (string.Equals(slot.Filename, originalItem.FilePath, StringComparison.OrdinalIgnoreCase))
            {
              slot.Filename = newItem.FilePath;
            }
          }
        }
        finally
        {
          // Helper to release COM object
          Marshal.ReleaseComObject(currentPage);
        }
      }
    }

    protected override bool TryToPrepareToPresent(Core.Models.FillOptions fillOptions, bool offline, out string filePath)
    {
      ServiceRegistry.AlertService.ShowWarning("This feature has not been implemented for Visio playbooks.", "Not Implemented");
      filePath = null;
      return false;
    }

    protected override void Present(string filePath)
    {
      ServiceRegistry.AlertService.ShowWarning("This feature has not been implemented for Visio playbooks.", "Not Implemented");
      return;
    }

    /// <summary>
    /// Layer names of the active page, or an empty sequence when no page is active.
    /// </summary>
    protected override IEnumerable<string> GetLayers()
    {
      if(_app.TryGetActivePage(out Page page))
      {
        try
        {
          return page.GetLayerNames();
        }
        finally
        {
          Marshal.ReleaseComObject(page);
        }
      }
      return Enumerable.Empty<string>();
    }
  }
}
