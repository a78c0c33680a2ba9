/*
 * Extension methods over the Visio interop types that find, open, create and export documents and
 * pages, read and write document-level user properties, and work with the active window, page and
 * selection. Documents are told apart by a GUID kept in a user property on the document sheet.
 * GetDocumentId creates that GUID on demand, and EnsureUniqueDocumentId replaces it when another
 * open drawing carries the same value. GetPresentationById, GetPageById and the page lookups then
 * resolve documents and pages through it. Intermediate COM objects are released with
 * Marshal.ReleaseComObject in finally blocks, while objects handed back to the caller are left for
 * the caller to release. Many Try methods turn a COMException into a false result so callers can
 * probe Visio state without handling errors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Helpers;

namespace MileNor.Core.Extensions
{
    using Pages = Microsoft.Office.Interop.Visio.Pages;
    public static class VisioDocumentExtensions
    {
        /// <summary>
        /// Holds the user-property name under which the document id is stored. The name joins the
        /// User. prefix with JALRITECDocumentId, and every id method passes it to the
        /// document-sheet property helpers.
        /// </summary>
        private struct DocumentTags
        {
            private const string User = "User.";
            public const string DocumentId = User + "JALRITECDocumentId";
        }

        /// <summary>
        /// Write-mode flags for OpenDocumentHidden and OpenHiddenDocument: they open a copy of the
        /// file, keep it off the recent-files list and keep it out of the workspace.
        /// </summary>
        const short _writeable = (short)(VisOpenSaveArgs.visOpenCopy | VisOpenSaveArgs.visOpenDontList | VisOpenSaveArgs.visOpenNoWorkspace);
        /// <summary>
        /// The writeable flags plus visOpenRO. OpenDocument and NewDocument use these whenever
        /// readOnly is true, so a read-only open there is always a copy kept off the recent list
        /// and the workspace.
        /// </summary>
        const short _readOnly = (short)(VisOpenSaveArgs.visOpenCopy | VisOpenSaveArgs.visOpenRO | VisOpenSaveArgs.visOpenDontList | VisOpenSaveArgs.visOpenNoWorkspace);
        /// <summary>
        /// Added to the read-only or read-write flags when a document must open without a window,
        /// that is when visible is false.
        /// </summary>
        const short _hidden = (short)VisOpenSaveArgs.visOpenHidden;

        /// <summary>
        /// Source unit for PixelToUnit and target unit for UnitToPoint. Visio's ConvertResult
        /// interprets the string, so values passed to those methods are taken as points.
        /// </summary>
        const string pixelUnit = "pt";

        /// <summary>
        /// Returns the stored id without ever creating one. An empty or missing value becomes null,
        /// so callers test for absence with one null check. Unlike GetDocumentId it never writes to
        /// the document, and COM errors are not caught.
        /// </summary>
        public static string GetStoredDocumentId(this Document document)
        {
            var documentId = document.GetUserPropertyAsString(DocumentTags.DocumentId);
            return string.IsNullOrEmpty(documentId) ? null : documentId;
        }

        /// <summary>
        /// Gives the document a fresh GUID when another open drawing already holds the same id, for
        /// example a drawing and a copy of its file open together. Returns true only when a new id
        /// was written. Non-drawings, read-only documents, documents without an id, COM failures
        /// and the absence of any duplicate all return false.
        /// </summary>
        public static bool EnsureUniqueDocumentId(this IVApplication application, Document document)
        {
            if (document == null) return false;

            string documentId;
            string ownPath;

            try
            {
                // Only writable drawings qualify, because the new id must be written into the
                // document. The full path is read here so the scan below can recognise and skip
                // the document itself.
                if (document.Type != VisDocumentTypes.visTypeDrawing || document.IsReadOnly()) return false;
                documentId = document.GetStoredDocumentId();
                ownPath = document.FullName;
            }
            catch (COMException)
            {
                return false;
            }

            // A document without a stored id has nothing that could collide, so no scan is needed.
            if (string.IsNullOrEmpty(documentId)) return false;

            var duplicate = false;
            Documents documents = null;
            try
            {
                documents = application.Documents;
                // Collection indexes are 1-based. The loop stops at the first drawing with an
                // equal id, because one collision is enough to require a new id.
                for (var i = 1; i <= documents.Count && !duplicate; i++)
                {
                    Document other = null;
                    try
                    {
                        other = documents[i];
                        if (other.Type != VisDocumentTypes.visTypeDrawing) continue;
                        // The document itself is also in the collection. It is recognised by its
                        // path, compared ignoring case, and skipped so it never matches its own
                        // id.
                        if (string.Equals(other.FullName, ownPath, StringComparison.OrdinalIgnoreCase)) continue;
                        // Ids are compared ordinally. A drawing without an id yields null, which
                        // never equals the non-empty id held here.
                        duplicate = string.Equals(other.GetStoredDocumentId(), documentId, StringComparison.Ordinal);
                    }
                    catch (COMException)
                    {
                        // An inaccessible document cannot be compared, so it can't be a proven duplicate.
                    }
                    finally
                    {
                        // Each document fetched from the collection is released in every
                        // iteration, including skipped ones and ones that threw.
                        if (other != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(other);
                    }
                }
            }
            finally
            {
                if (documents != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
            }

            if (!duplicate) return false;

            try
            {
                // Preserve the document's dirty state: assigning an id is not a user edit, and
                // writing the property marks the document save-required.
                var wasSaved = document.Saved;
                document.SetUserProperty(DocumentTags.DocumentId, Guid.NewGuid().ToString());
                document.Saved = wasSaved;
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }

        /// <summary>
        /// True only when the document has a non-empty stored id equal to documentId under ordinal
        /// comparison. A document without an id never matches, even when documentId is null or
        /// empty. Any COMException while reading the property counts as no match.
        /// </summary>
        public static bool EqualsId(this Document document, string documentId)
        {
            try
            {
                var thisDocumentId = document.GetUserPropertyAsString(DocumentTags.DocumentId);
                return !string.IsNullOrEmpty(thisDocumentId) && thisDocumentId == documentId;
            }
            catch (COMException)
            {
                return false;
            }
        }

        /// <summary>
        /// Finds an open document by its stored id. The active document is checked first, then
        /// every document in collection order, and the first match is returned for the caller to
        /// release. Returns null when nothing matches.
        /// </summary>
        public static Document GetPresentationById(this IVApplication application, string documentId)
        {
            Document activeDocument = null;
            try
            {
                // The active document is tried first. A COMException while reading or comparing it
                // is ignored and the full scan below runs instead.
                activeDocument = application.ActiveDocument;
                if (activeDocument != null && activeDocument.EqualsId(documentId))
                {
                    var found = activeDocument;
                    activeDocument = null; // ownership passes to the caller
                    return found;
                }
            }
            catch (COMException) { }
            finally
            {
                if (activeDocument != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(activeDocument);
            }

            Documents documents = null;
            try
            {
                documents = application.Documents;
                Document result = null;
                // Unlike the active-document check, exceptions from reading the collection or its
                // items are not caught here and reach the caller. The finally still releases the
                // collection and the current item.
                for (int index = 1; index <= documents.Count; index++)
                {
                    Document document = null;
                    try
                    {
                        document = documents[index];
                        if (document.EqualsId(documentId))
                        {
                            result = document;
                            document = null; // ownership passes to the caller
                            break;
                        }
                    }
                    finally
                    {
                        if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                    }
                }

                return result;
            }
            finally
            {
                if (documents != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
            }
        }

        /// <summary>
        /// Returns all pages of the active document, or an empty array when none is active. The
        /// Page objects in the array come from enumerating the collection and are left to the
        /// caller; only the Pages collection and the document are released.
        /// </summary>
        public static Page[] GetActiveDocumentPages(this Application application)
        {
            Document document = null;
            Pages pages = null;
            try
            {
                if (application.TryGetActiveDocument(out document))
                {
                    pages = document.Pages;
                    return pages.Cast<Page>().ToArray();
                }

                return new Page[0];
            }
            finally
            {
                if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Same as GetActiveDocumentPages, but for the open document whose stored id is
        /// presentationId. An unknown id yields an empty array.
        /// </summary>
        public static Page[] GetDocumentPages(this Application application, string presentationId)
        {
            Document document = null;
            Pages pages = null;
            try
            {
                document = GetPresentationById(application, presentationId);
                if (document == null)
                {
                    return new Page[0];
                }

                pages = document.Pages;
                return pages.Cast<Page>().ToArray();
            }
            finally
            {
                if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Narrows the active window's selection to one shape: the selection's primary item when
        /// there is one, otherwise its first item. Nothing changes when there is no active window
        /// or the selection is empty.
        /// </summary>
        public static void SelectPrimaryShape(this Application application)
        {
            Window window = null;
            Selection selection = null;
            Shape primary = null;
            Shape fallback = null;
            try
            {
                window = application.ActiveWindow;
                if (window == null)
                {
                    return;
                }

                selection = window.Selection;
                if (selection.Count == 0)
                {
                    return;
                }

                // Both candidates are read before the window's selection is cleared below. The
                // first item is fetched even when a primary item exists, so it is released in the
                // finally as well.
                primary = selection.PrimaryItem;
                fallback = selection[1];

                window.DeselectAll();

                if (primary != null)
                {
                    window.Select(primary, (short)VisSelectArgs.visSelect);
                }
                else if (fallback != null)
                {
                    window.Select(fallback, (short)VisSelectArgs.visSelect);
                }
            }
            finally
            {
                if (fallback != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fallback);
                if (primary != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(primary);
                if (selection != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Resolves the document by stored id, then the page by its Page ID inside it. Returns null
        /// when either is missing. The returned page belongs to the caller, while the document is
        /// released here.
        /// </summary>
        public static Page GetPageById(this IVApplication application, string documentId, long pageId)
        {
            Documents documents = null;
            try
            {
                documents = application.Documents;
                var document = GetPresentationById(application, documentId);
                try
                {
                    if (document != null)
                    {
                        return document.GetPageById(pageId);
                    }
                }
                finally
                {
                    if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }

                return null;
            }
            finally
            {
                if (documents != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
            }
        }

        /// <summary>
        /// Scans pages in order and returns the first whose ID equals pageId. Pages that do not
        /// match are released as the scan passes them, so only the returned page stays referenced.
        /// The comparison uses the page's ID, not its position.
        /// </summary>
        public static Page GetPageById(this Document document, long pageId)
        {
            Pages pages = null;
            try
            {
                pages = document.Pages;
                for (int index = 1; index <= pages.Count; index++)
                {
                    var page = pages[index];
                    if (page != null)
                    {
                        if (page.ID == pageId)
                        {
                            return page;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                    }
                }

                return null;
            }
            finally
            {
                if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
            }
        }

        /// <summary>
        /// Shows the page with the given Page ID in the active window. Does nothing when there is
        /// no active window or the active document has no such page.
        /// </summary>
        public static void ActivatePage(this Application application, int pageId)
        {
            Window window = null;
            Page page = null;
            try
            {
                if (application.TryGetActiveWindow(out window) && application.TryGetPageById(pageId, out page))
                {
                    window.Page = page;
                }
            }
            finally
            {
                if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Same as the Application overload, for the IVApplication interface.
        /// </summary>
        public static void ActivatePage(this IVApplication application, int pageId)
        {
            Window window = null;
            Page page = null;
            try
            {
                if (application.TryGetActiveWindow(out window) && application.TryGetPageById(pageId, out page))
                {
                    window.Page = page;
                }
            }
            finally
            {
                if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Unlike ActivatePage, this resolves pageId as a 1-based position through
        /// TryGetPageByIndex, not as a Page ID, and it returns whether the window was switched.
        /// Example: pageId 2 shows the second page of the active document.
        /// </summary>
        public static bool TryActivatePage(this IVApplication application, int pageId)
        {
            Window window = null;
            Page page = null;
            try
            {
                if (application.TryGetActiveWindow(out window) && application.TryGetPageByIndex(pageId, out page))
                {
                    window.Page = page;
                    return true;
                }

                return false;
            }
            finally
            {
                if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Returns the active document's id through GetDocumentId, so the call may create and store
        /// an id or return the read-only sentinel. Returns null when no document is active.
        /// </summary>
        public static string GetActiveDocumentId(this Application application)
        {
            Document document = null;
            try
            {
                document = application.ActiveDocument;
                return document != null ? document.GetDocumentId() : null;
            }
            finally
            {
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// IVApplication twin of the method above, with the same create-on-demand behaviour.
        /// </summary>
        public static string GetActiveDocumentId(this IVApplication application)
        {
            Document document = null;
            try
            {
                document = application.ActiveDocument;
                return document != null ? document.GetDocumentId() : null;
            }
            finally
            {
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Reads the active window. Returns false when there is none or when reading it throws a
        /// COMException. On true the caller owns the window and must release it.
        /// </summary>
        public static bool TryGetActiveWindow(this IVApplication application, out Window window)
        {
            var activeWindow = false;
            window = null;

            try
            {
                window = application.ActiveWindow;
                activeWindow = window != null;
            }
            catch (COMException)
            {
                activeWindow = false;
            }

            return activeWindow;
        }

        /// <summary>
        /// Same pattern for the active document: false when none is active or the read throws, and
        /// on true the caller releases the document.
        /// </summary>
        public static bool TryGetActiveDocument(this IVApplication application, out Document document)
        {
            var activeDocument = false;
            document = null;

            try
            {
                document = application.ActiveDocument;
                activeDocument = document != null;
            }
            catch (COMException)
            {
                activeDocument = false;
            }

            return activeDocument;
        }

        /// <summary>
        /// Creates a new document and marks it saved, so a blank drawing is not reported as having
        /// unsaved changes. On success the caller owns the document; a COMException gives false.
        /// </summary>
        public static bool TryAddNewDocument(this Application application, out Document document)
        {
            bool result = false;
            document = null;
            Documents documents = null;
            try
            {
                documents = application.Documents;
                document = documents.Add("");
                document.Saved = true;
                result = document != null;
            }
            catch (COMException)
            {
                result = false;
            }
            finally
            {
                if (documents != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
            }
            return result;
        }

        /// <summary>
        /// Looks in the active document for the page whose Page ID equals pageId, and on true the
        /// caller owns page. Each non-matching page is released and page is reset, so on false page
        /// is null.
        /// </summary>
        public static bool TryGetPageById(this IVApplication application, int pageId, out Page page)
        {
            page = null;
            Document document = null;
            Pages pages = null;

            if (application.TryGetActiveDocument(out document))
            {
                try
                {
                    pages = document.Pages;
                    for (var index = 1; index <= pages.Count; index++)
                    {
                        page = pages[index];

                        if (page.ID == pageId)
                        {
                            return true;
                        }
                        else
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                            page = null;
                        }
                    }
                }
                finally
                {
                    if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                    if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the page at a 1-based position in the active document, and on true the caller
        /// owns page. Indexes outside 1 to Count give false; for example 0, or Count plus 1.
        /// </summary>
        public static bool TryGetPageByIndex(this IVApplication application, int index, out Page page)
        {
            page = null;
            Document document = null;
            Pages pages = null;

            if (application.TryGetActiveDocument(out document))
            {
                try
                {
                    pages = document.Pages;
                    if (index >= 1 && index <= pages.Count)
                    {
                        page = pages[index];
                        return true;
                    }
                }
                finally
                {
                    if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                    if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
            }

            return false;
        }

        /// <summary>
        /// Gives the active page's 1-based Index. Returns -1 with false when no drawing window has
        /// an active page.
        /// </summary>
        public static bool TryGetActivePageIndex(this IVApplication application, out int index)
        {
            Page page = null;
            try
            {
                if (application.TryGetActivePage(out page))
                {
                    index = page.Index;
                    return true;
                }

                index = -1;
                return false;
            }
            finally
            {
                if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
            }
        }

        /// <summary>
        /// Only a drawing window has an active page, so other window types give false. The window
        /// is released here, and the page belongs to the caller on true.
        /// </summary>
        public static bool TryGetActivePage(this IVApplication application, out Page page)
        {
            var result = false;
            page = null;

            Window window;
            if (application.TryGetActiveWindow(out window))
            {
                try
                {
                    if (window.Type == (short)VisWinTypes.visDrawing)
                    {
                        page = application.ActivePage;
                        result = (page != null);
                    }
                }
                finally
                {
                    if (window != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the first page whose Name equals name, ignoring case; on true the caller owns
        /// page. Pages that do not match are released inside the loop.
        /// </summary>
        public static bool TryGetPageByName(this Document document, string name, out Page page)
        {
            bool result = false;
            Pages pages = null;
            page = null;

            try
            {
                pages = document.Pages;
                for (int index = 1; index <= pages.Count; index++)
                {
                    var tmpPage = pages[index];
                    if (string.Equals(tmpPage.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        page = tmpPage;
                        result = true;
                        break;
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tmpPage);
                }
            }
            finally
            {
                if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
            }

            return result;
        }


        /// <summary>
        /// Reports the active window's ID. Returns -1 with false when there is no window or reading
        /// it throws a COMException.
        /// </summary>
        public static bool TryGetActiveWindowId(this IVApplication application, out int id)
        {
            bool result = false;
            id = -1;

            Window window = null;
            try
            {
                window = application.ActiveWindow;
                if (window != null)
                {
                    id = window.ID;
                }
                result = window != null;
            }
            catch (COMException)
            {
                result = false;
            }
            finally
            {
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }

            return result;
        }

        /// <summary>
        /// Returns the document's id, creating and storing a new GUID the first time one is needed.
        /// A read-only document, or one whose property cannot be written, gets the fixed string
        /// NoIdReadonly instead. All such documents share that value and cannot be told apart by
        /// it.
        /// </summary>
        public static string GetDocumentId(this Document document)
        {
            if (document.IsReadOnly())
            {
                return "NoIdReadonly";
            }

            var documentId = document.GetUserPropertyAsString(DocumentTags.DocumentId);

            if (string.IsNullOrEmpty(documentId))
            {
                // Saved is captured before the write and restored right after it, the same way
                // EnsureUniqueDocumentId does.
                var wasSaved = document.Saved;

                documentId = Guid.NewGuid().ToString();

                try
                {
                    document.SetUserProperty(DocumentTags.DocumentId, documentId);
                    document.Saved = wasSaved;
                }
                catch (COMException)
                {
                    // When the write fails, the freshly generated GUID is dropped and the sentinel
                    // is returned, so a later call generates a different GUID.
                    return "NoIdReadonly";
                }
            }

            return documentId;
        }

        /// <summary>
        /// Stores json on the active document under tag after converting it with
        /// JsonTagHelper.JsonToTag; GetActiveDocumentJsonTag reverses this with TagToJson. Does
        /// nothing when no document is active.
        /// </summary>
        public static void SetActiveDocumentJsonTag(this IVApplication application, string tag, string json)
        {
            Document document = null;
            try
            {
                if (application.TryGetActiveDocument(out document))
                {
                    json = JsonTagHelper.JsonToTag(json);
                    document.SetUserProperty(tag, json);
                }
            }
            finally
            {
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Returns null both when no document is active and when the property is empty or missing,
        /// so callers cannot tell the two cases apart.
        /// </summary>
        public static string GetActiveDocumentJsonTag(this IVApplication application, string tag)
        {
            Document document = null;
            try
            {
                if (application.TryGetActiveDocument(out document))
                {
                    var value = document.GetUserPropertyAsString(tag);
                    if (!string.IsNullOrEmpty(value))
                    {
                        return JsonTagHelper.TagToJson(value);
                    }
                }
                return null;
            }
            finally
            {
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Writes a document-level user property on the active document. Silently does nothing when
        /// none is active.
        /// </summary>
        public static void SetUserProperty(this Application application, string property, string value)
        {
            Document document = null;
            try
            {
                if (application.TryGetActiveDocument(out document))
                {
                    document.SetUserProperty(property, value);
                }
            }
            finally
            {
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Integer variant of the overload above. A null value is passed on unchanged to the
        /// document-sheet helper.
        /// </summary>
        public static void SetUserProperty(this Application application, string property, int? value)
        {
            Document document = null;
            try
            {
                if (application.TryGetActiveDocument(out document))
                {
                    document.SetUserProperty(property, value);
                }
            }
            finally
            {
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Document-level user properties live on the document sheet. This method and the getters
        /// below fetch that sheet, delegate to the Shape extension of the same name, and release
        /// the sheet afterwards.
        /// </summary>
        public static void SetUserProperty(this Document document, string property, string value)
        {
            Shape shape = null;
            try
            {
                shape = document.DocumentSheet;
                shape.SetUserProperty(property, value);
            }
            finally
            {
                if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }

        public static void SetUserProperty(this Document document, string property, int? value)
        {
            Shape shape = null;
            try
            {
                shape = document.DocumentSheet;
                shape.SetUserProperty(property, value);
            }
            finally
            {
                if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// No exception is caught here, so failures from the document sheet or the Shape helper
        /// reach the caller.
        /// </summary>
        public static string GetUserPropertyAsString(this Document document, string property)
        {
            Shape shape = null;
            try
            {
                shape = document.DocumentSheet;
                return shape.GetUserPropertyAsString(property);
            }
            finally
            {
                if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }

        public static int? GetUserPropertyAsInt(this Document document, string property)
        {
            Shape shape = null;
            try
            {
                shape = document.DocumentSheet;
                return shape.GetUserPropertyAsInt(property);
            }
            finally
            {
                if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }

        public static bool? GetUserPropertyAsBool(this Document document, string property)
        {
            Shape shape = null;
            try
            {
                shape = document.DocumentSheet;
                return shape.GetUserPropertyAsBool(property);
            }
            finally
            {
                if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// Reads a document-level user property of the active document, or returns null when none
        /// is active.
        /// </summary>
        public static string GetUserPropertyAsString(this Application application, string property)
        {
            Document document = null;
            try
            {
                if (application.TryGetActiveDocument(out document))
                {
                    return document.GetUserPropertyAsString(property);
                }

                return null;
            }
            finally
            {
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        // Snapshot of all open Visio documents, for diagnostics (why does the presentation lookup fail?).
        // Reads properties defensively: this runs while COM might be busy, and a diagnostic must
        // never throw over the actual operation.
        public static string GetDiagnosticSnapshot(this IVApplication application)
        {
            var drawings = new List<string>();
            var otherDocuments = 0;

            Documents documents = null;
            try
            {
                documents = application.Documents;
                for (var i = 1; i <= documents.Count; i++)
                {
                    Document document = null;
                    try
                    {
                        document = documents[i];
                        if (document.Type != VisDocumentTypes.visTypeDrawing)
                        {
                            otherDocuments++;
                            continue;
                        }

                        // Each drawing contributes its full name and its raw ReadOnly and Saved
                        // values. A document that throws while being read still appears, as
                        // (unreadable), so it counts among the drawings.
                        drawings.Add($"'{document.FullName}' readOnly={document.ReadOnly} saved={document.Saved}");
                    }
                    catch (COMException)
                    {
                        drawings.Add("(unreadable)");
                    }
                    finally
                    {
                        if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                    }
                }
            }
            catch (COMException)
            {
                drawings.Add("(documents unavailable)");
            }
            finally
            {
                if (documents != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
            }

            // The active document's name is read inside SafeRead with its own release, so a
            // failure here shows as a question mark instead of ending the snapshot.
            var activeDocumentName = SafeRead(() =>
            {
                Document document = null;
                try { document = application.ActiveDocument; return document?.Name; }
                finally { if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document); }
            });

            // Produces one line of comma-separated key=value pairs. Each application property is
            // read through SafeRead, so one failing read does not hide the others. Example: one
            // drawing and one stencil open gives drawings=1 with that drawing in brackets, and
            // otherDocuments=1.
            return "build=" + SafeRead(() => application.Build) + ", currentScope=" + SafeRead(() => application.CurrentScope) +
                   ", undoingOrRedoing=" + SafeRead(() => application.IsUndoingOrRedoing) + ", undoEnabled=" + SafeRead(() => application.UndoEnabled) +
                   ", eventsEnabled=" + SafeRead(() => application.EventsEnabled) + ", deferRecalc=" + SafeRead(() => application.DeferRecalc) +
                   ", screenUpdating=" + SafeRead(() => application.ScreenUpdating) + ", alertResponse=" + SafeRead(() => application.AlertResponse) + ", " +
                $"activeDocument='{activeDocumentName}', drawings={drawings.Count} [{string.Join("; ", drawings)}], otherDocuments={otherDocuments}";
        }

        /// <summary>
        /// Turns any failure of the read into a question mark and any value into its string form
        /// through Convert.ToString. A null value becomes an empty string.
        /// </summary>
        internal static string SafeRead(Func<object> read)
        {
            try { return Convert.ToString(read()); }
            catch (Exception) { return "?"; }
        }

        /// <summary>
        /// Finds an open drawing whose full name matches filename, either as given or after
        /// OneDriveHelper.ToLocalPath; on true the caller owns document. An empty filename returns
        /// false at once. Non-drawing documents are skipped, and a document that throws a
        /// COMException is passed over.
        /// </summary>
        public static bool TryGetOpenDocument(this IVApplication application, string filename, out Document document)
        {
            document = null;
            if (string.IsNullOrEmpty(filename)) return false;

            // Names and paths are compared canonically: drawings of a OneDrive/SharePoint-synced
            // library may be open through their cloud URL while the add-in refers to the local
            // sync path (and vice versa) - matching the raw strings fails in that case.
            List<string> diagnostics = ServiceRegistry.AddInLogService?.IsDebugEnabled == true ? new List<string>() : null;
            // The stopwatch and the found flag feed the debug line in the finally block. That
            // block also runs on the early return, so a successful lookup is logged with
            // found=True and its elapsed time.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var found = false;
            var localPath = OneDriveHelper.ToLocalPath(filename);

            Documents documents = null;
            try
            {
                documents = application.Documents;
                for (var i = 1; i <= documents.Count; i++)
                {
                    Document other = null;
                    try
                    {
                        other = documents[i];
                        if (other.Type != VisDocumentTypes.visTypeDrawing) continue;
                        var otherFullName = other.FullName;
                        var comparedName = otherFullName;
                        // First comes a direct comparison against both forms of the requested
                        // name. On a match comparedName stays the raw name, and the test below
                        // succeeds.
                        if (string.Equals(otherFullName, filename, StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(otherFullName, localPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // drawing already located by its plain name, nothing more to do
                        }
                        else if (otherFullName.StartsWith("http", StringComparison.OrdinalIgnoreCase) &&
                                 SameFileName(otherFullName, filename))
                        {
                            // Only names that start with http and share their last segment with
                            // the requested file name are mapped to a local path, so the
                            // conversion runs only for likely candidates. Example: a cloud name
                            // ending in My%20Plan.vsdx and a path ending in My Plan.vsdx share
                            // that file name, so the cloud name is converted and compared again.
                            comparedName = OneDriveHelper.ToLocalPath(otherFullName);
                        }

                        // Every inspected drawing is recorded for the log, with its mapped name
                        // added when the mapping changed it.
                        diagnostics?.Add(string.Equals(otherFullName, comparedName, StringComparison.Ordinal)
                            ? $"'{otherFullName}'"
                            : $"'{otherFullName}' -> '{comparedName}'");

                        // This second test covers both the direct match and the mapped cloud name.
                        if (string.Equals(comparedName, filename, StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(comparedName, localPath, StringComparison.OrdinalIgnoreCase))
                        {
                            document = other;
                            other = null; // keep the document alive - the caller owns this reference
                            found = true;
                            return true;
                        }
                    }
                    catch (COMException)
                    {
                    }
                    finally
                    {
                        if (other != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(other);
                    }
                }
            }
            catch (COMException)
            {
            }
            finally
            {
                if (documents != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                if (diagnostics != null)
                {
                    // The log line lists every drawing inspected before the loop ended, or none,
                    // together with the original and local forms of the name.
                    ServiceRegistry.AddInLogService.AddDebug($"Open-document check for '{filename}' (local '{localPath}'): found={found} in {watch.ElapsedMilliseconds} ms. Open drawings: " +
                        (diagnostics.Count == 0 ? "none" : string.Join(" | ", diagnostics)));
                }
            }

            return false;
        }

        // True when the last segment of the cloud name and the file name of the path are the same.
        private static bool SameFileName(string cloudName, string path)
        {
            try
            {
                // LastIndexOfAny returns -1 when there is no separator, so the whole name is
                // taken. The segment is then URL-unescaped, turning My%20Plan.vsdx into My
                // Plan.vsdx, and compared ignoring case with Path.GetFileName of the path.
                var cloudNameLastSegment = cloudName.Substring(cloudName.LastIndexOfAny(new[] { '/', '\\' }) + 1);
                var cloudAsLocal = System.Uri.UnescapeDataString(cloudNameLastSegment);
                var pathFileName = System.IO.Path.GetFileName(path);
                return string.Equals(cloudAsLocal, pathFileName, StringComparison.OrdinalIgnoreCase);
            }
            catch (ArgumentException)
            {
                return true; // unparsable URL - don't filter it out on that account
            }
        }

        // Brings an already-open document's Visio window to the foreground.
        // Returns true if a window for that document was found and activated.
        public static bool TryActivateWindow(this Document document)
        {
            // Windows are matched by comparing document IDs. The first window showing the document
            // is activated; false means none was found or a COMException occurred.
            if (document == null) return false;

            Application application = null;
            Windows windows = null;
            try
            {
                application = document.Application;
                var targetId = document.ID;
                windows = application.Windows;

                for (short index = 1; index <= windows.Count; index++)
                {
                    Window window = null;
                    Document windowDocument = null;
                    try
                    {
                        window = windows[index];
                        try
                        {
                            // A window that throws when asked for its document is treated as
                            // showing none and is skipped.
                            windowDocument = window.Document;
                        }
                        catch (COMException)
                        {
                            windowDocument = null;
                        }

                        if (windowDocument != null && windowDocument.ID == targetId)
                        {
                            window.Activate();
                            return true;
                        }
                    }
                    finally
                    {
                        if (windowDocument != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(windowDocument);
                        if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                    }
                }

                return false;
            }
            catch (COMException)
            {
                return false;
            }
            finally
            {
                if (windows != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(windows);
                // document.Application was obtained by this method, so it is released together
                // with the Windows collection.
                if (application != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(application);
            }
        }

        /// <summary>
        /// Opens a file in the visible application. It opens read-write by default, or as a
        /// read-only copy kept off the recent list and the workspace when readOnly is set. Setting
        /// visible to false adds the hidden flag.
        /// </summary>
        public static Document OpenDocument(this Application application, string filename, bool readOnly = false, bool visible = true)
        {
            Documents documents = null;

            try
            {
                documents = application.Documents;

                var openFlags = readOnly ? _readOnly : (short)VisOpenSaveArgs.visOpenRW;
                if (!visible)
                {
                    openFlags = (short)(openFlags + _hidden);
                }

                // The opened document is returned to the caller, who owns it; only the Documents
                // collection is released here.
                return documents.OpenEx(filename, openFlags);
            }
            finally
            {
                if (documents != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Opens a stencil read-write and docked, not as its own drawing window; the caller owns
        /// the result.
        /// </summary>
        public static Document OpenStencil(this Application application, string filename)
        {
            Documents documents = null;

            try
            {
                documents = application.Documents;

                var openFlags = (short)(VisOpenSaveArgs.visOpenRW | VisOpenSaveArgs.visOpenDocked);
                return documents.OpenEx(filename, openFlags);
            }
            finally
            {
                if (documents != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// IVApplication twin of OpenDocument above, with the same flag logic.
        /// </summary>
        public static Document OpenDocument(this IVApplication application, string filename, bool readOnly = false, bool visible = true)
        {
            Documents documents = null;

            try
            {
                documents = application.Documents;

                var openFlags = readOnly ? _readOnly : (short)VisOpenSaveArgs.visOpenRW;
                if (!visible)
                {
                    openFlags = (short)(openFlags + _hidden);
                }

                return documents.OpenEx(filename, openFlags);
            }
            finally
            {
                if (documents != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Opens the file itself, not a copy: read-write, hidden, off the recent list and outside
        /// the workspace. This is what lets Save in SetJsonTagForPage write back to that file.
        /// </summary>
        public static Document OpenDocumentForWrite(this InvisibleApp application, string filename)
        {
            Documents documents = null;

            try
            {
                documents = application.Documents;

                var openFlags = (short)(VisOpenSaveArgs.visOpenNoWorkspace | VisOpenSaveArgs.visOpenHidden | VisOpenSaveArgs.visOpenRW | VisOpenSaveArgs.visOpenDontList);
                return documents.OpenEx(filename, openFlags);
            }
            finally
            {
                if (documents != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Writes one user property on the first page of a file without showing it. The name is
        /// converted to a local path and the cloud file must be available; the file is then opened
        /// hidden for writing, the property is set, and the document is saved and closed.
        /// </summary>
        public static void SetJsonTagForPage(this InvisibleApp application, string filename, string tagName, object value)
        {
            // The local form of the name is used for the readiness check, the open and any
            // message.
            filename = OneDriveHelper.ToLocalPath(filename);

            // EnsureCloudFileReady receives the local path and true. Only the CloudUnavailable
            // result stops the write: an information message with diagnostics is sent and
            // CloudFileUnavailableException is thrown before anything is opened.
            var readiness = OneDriveHelper.EnsureCloudFileReady(filename, true, out var unavailableReason);
            if (readiness == OneDriveHelper.CloudFileReadiness.CloudUnavailable)
            {
                ServiceRegistry.MessageService.HandleInformation("[OneDrive] Content unavailable for '" + filename + "'. " + unavailableReason + " | " + OneDriveHelper.GetDiagnosticSnapshot(filename));
                throw new CloudFileUnavailableException(filename, OneDriveHelper.GetCloudUnavailableUserMessage(filename, unavailableReason));
            }

            Document document = null;
            Pages pages = null;
            Page page = null;
            try
            {
                document = application.OpenDocumentForWrite(filename);
                pages = document.Pages;
                // Pages are 1-based, so index 1 is the first page; only that page receives the
                // property.
                page = pages[1];

                page.SetUserProperty(tagName, value);

                document.Save();
            }
            finally
            {
                if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);

                if (document != null)
                {
                    // Close runs in the finally, so the hidden document is closed even when
                    // setting the property or saving throws.
                    document.Close();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
            }
        }

        /// <summary>
        /// Creates a new document with the default measurement system and the same flag choice as
        /// OpenDocument; the caller owns the result.
        /// </summary>
        public static Document NewDocument(this Application application, bool readOnly = false, bool visible = true)
        {
            Documents documents = null;

            try
            {
                documents = application.Documents;

                var openFlags = readOnly ? _readOnly : (short)VisOpenSaveArgs.visOpenRW;
                if (!visible)
                {
                    openFlags = (short)(openFlags + _hidden);
                }

                return documents.AddEx("", VisMeasurementSystem.visMSDefault, openFlags);
            }
            finally
            {
                if (documents != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// IVApplication twin of the method above.
        /// </summary>
        public static Document NewDocument(this IVApplication application, bool readOnly = false, bool visible = true)
        {
            Documents documents = null;

            try
            {
                documents = application.Documents;

                var openFlags = readOnly ? _readOnly : (short)VisOpenSaveArgs.visOpenRW;
                if (!visible)
                {
                    openFlags = (short)(openFlags + _hidden);
                }

                return documents.AddEx("", VisMeasurementSystem.visMSDefault, openFlags);
            }
            finally
            {
                if (documents != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Creates a new document in the given application with either the read-only copy flags or
        /// read-write flags; no hidden flag is added here.
        /// </summary>
        public static Document NewHiddenDocument(this IVInvisibleApp application, bool readOnly = false)
        {
            Documents documents = null;

            try
            {
                documents = application.Documents;

                var openFlags = readOnly ? _readOnly : (short)VisOpenSaveArgs.visOpenRW;

                return documents.AddEx("", VisMeasurementSystem.visMSDefault, openFlags);
            }
            finally
            {
                if (documents != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Opens a copy of the file in either mode. readOnly picks the read-only copy flags,
        /// otherwise the writeable copy flags are used; both keep the file off the recent list and
        /// outside the workspace.
        /// </summary>
        public static Document OpenDocumentHidden(this InvisibleApp application, string filename, bool readOnly)
        {
            Documents documents = null;

            try
            {
                short openFlags;
                if (readOnly)
                {
                    openFlags = _readOnly;
                }
                else
                {
                    openFlags = _writeable;
                }

                documents = application.Documents;

                return documents.OpenEx(filename, openFlags);
            }
            finally
            {
                if (documents != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Same flags as OpenDocumentHidden but on the IVInvisibleApp interface, and readOnly
        /// defaults to true.
        /// </summary>
        public static Document OpenHiddenDocument(this IVInvisibleApp application, string filename, bool readOnly = true)
        {
            Documents documents = null;

            try
            {
                short openFlags;
                if (readOnly)
                {
                    openFlags = _readOnly;
                }
                else
                {
                    openFlags = _writeable;
                }

                documents = application.Documents;

                return documents.OpenEx(filename, openFlags);
            }
            finally
            {
                if (documents != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Returns the Win32 handle of a window showing the document, or IntPtr.Zero when none
        /// does. The loop does not stop at a match, so when several windows show the document the
        /// last one wins. COM errors are not caught and reach the caller.
        /// </summary>
        public static IntPtr GetWindowHandle(this Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            IntPtr windowHandle = IntPtr.Zero;

            var application = document.Application;
            var windows = application.Windows;

            try
            {
                for (short index = 1; index <= windows.Count; index++)
                {
                    var window = windows[index];

                    try
                    {
                        var windowDocument = window.Document;

                        try
                        {
                            if (windowDocument.ID == document.ID)
                            {
                                // WindowHandle32 is a 32-bit integer and is wrapped into an IntPtr
                                // here.
                                windowHandle = new IntPtr(window.WindowHandle32);
                            }
                        }
                        finally
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(windowDocument);
                        }
                    }
                    finally
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                    }
                }
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(windows);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(application);
            }

            return windowHandle;
        }

        /// <summary>
        /// Appends a page to the active document; on true the caller owns the new page. Returns
        /// false with a null page when no document is active.
        /// </summary>
        public static bool TryAddBlankPage(this Application application, out Page page)
        {
            var result = false;
            page = null;
            Document document = null;
            Pages pages = null;

            try
            {
                if (application.TryGetActiveDocument(out document))
                {
                    pages = document.Pages;
                    page = pages.Add();
                    return true;
                }

                return result;
            }
            finally
            {
                // Page ownership passes to the caller (they must release it); only the
                // intermediate collection and document are released here
                if (pages != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                    if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
            }
        }

        /// <summary>
        /// Shows page in a window of its own document and activates that window. It first scans all
        /// windows for one whose document ID matches, then checks the active window, and returns
        /// false when neither shows the document. Failures to switch the page or activate the
        /// window are swallowed, and true is still returned once a matching window was found.
        /// </summary>
        public static bool ActivatePage(this Application application, Page page)
        {
            if (application == null) throw new ArgumentNullException(nameof(application));
            if (page == null) throw new ArgumentNullException(nameof(page));

            Document document = null;
            Windows windows = null;
            try
            {
                document = page.Document;
                if (document == null) return false;

                var targetId = document.ID;
                windows = application.Windows;

                // Find any open Visio window whose document matches this page's document
                for (short index = 1; index <= windows.Count; index++)
                {
                    Window window = null;
                    Document windowDocument = null;
                    try
                    {
                        window = windows[index];
                        if (window == null) continue;
                        // The bare catch treats any failure to read the window's document as no
                        // document, so such windows are skipped.
                        try { windowDocument = window.Document; } catch { windowDocument = null; }

                        if (windowDocument != null && windowDocument.ID == targetId)
                        {
                            try { window.Page = page; } catch { }
                            try { window.Activate(); } catch { }
                            return true;
                        }
                    }
                    finally
                    {
                        if (windowDocument != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(windowDocument);
                        if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                    }
                }

                // If not found, try the application's active window
                Window activeWindow = null;
                try
                {
                    // Second chance through the active window. Its document is compared by ID as
                    // above, and a mismatch or a missing window leaves the result false.
                    activeWindow = application.ActiveWindow;
                    if (activeWindow != null)
                    {
                        Document activeDocument = null;
                        try
                        {
                            activeDocument = activeWindow.Document;
                            if (activeDocument != null && activeDocument.ID == targetId)
                            {
                                try { activeWindow.Page = page; } catch { }
                                try { activeWindow.Activate(); } catch { }
                                return true;
                            }
                        }
                        finally
                        {
                            if (activeDocument != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(activeDocument);
                        }
                    }
                }
                finally
                {
                    if (activeWindow != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow);
                }
                return false;
            }
            finally
            {
                if (windows != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(windows);
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Lists the universal names (NameU) of the shapes selected in the active drawing window.
        /// Returns an empty list when there is no window, no open document, or the window is not a
        /// drawing.
        /// </summary>
        public static List<string> GetSelectedShapes(this Application application)
        {
            var selectedShapeIds = new List<string>();
            Window window = null;
            Selection selection = null;
            Shapes shapes = null;
            try
            {
                if (application.ActiveWindow == null || application.Documents.Count == 0)
                {
                    return selectedShapeIds;
                }
                window = application.ActiveWindow;
                if (window.Type != (short)VisWinTypes.visDrawing)
                {
                    return selectedShapeIds;
                }
                selection = window.Selection;
                if (selection.Count == 0)
                {
                    // When nothing is selected at top level, the selection is switched to report
                    // only subselected shapes inside groups, skipping their parents. A shape
                    // picked within a group is then still listed.
                    selection.IterationMode = (short)(VisSelectMode.visSelModeSkipSuper | VisSelectMode.visSelModeOnlySub);
                }
                if (selection.Count > 0)
                {
                    for (int counter = 1; counter <= selection.Count; counter++)
                    {
                        Shape shape = null;
                        try
                        {
                            shape = selection[counter];
                            selectedShapeIds.Add(shape.NameU);
                        }
                        finally
                        {
                            if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                        }
                    }
                }
                return selectedShapeIds;
            }
            finally
            {
                if (shapes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                if (selection != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Searches the active selection for a shape whose NameU or Name equals nameU ordinally;
        /// the first hit is returned and owned by the caller. An empty nameU, no active window or a
        /// COM failure gives false.
        /// </summary>
        public static bool TryGetSelectedShapeByName(this IVApplication application, string nameU, out Shape shape)
        {
            shape = null;
            if (string.IsNullOrEmpty(nameU))
            {
                return false;
            }

            Selection selection = null;
            try
            {
                if (!application.TryGetActiveSelection(out selection) || selection == null)
                {
                    return false;
                }

                for (int index = 1; index <= selection.Count; index++)
                {
                    Shape candidate = null;
                    try
                    {
                        candidate = selection[index];
                        if (string.Equals(candidate.NameU, nameU, StringComparison.Ordinal) ||
                            string.Equals(candidate.Name, nameU, StringComparison.Ordinal))
                        {
                            shape = candidate;
                            // Clearing candidate stops the finally from releasing the shape that
                            // is being handed out.
                            candidate = null;
                            return true;
                        }
                    }
                    finally
                    {
                        if (candidate != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(candidate);
                    }
                }

                return false;
            }
            catch (COMException)
            {
                if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                shape = null;
                return false;
            }
            finally
            {
                if (selection != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
            }
        }

        /// <summary>
        /// Succeeds only when exactly one shape is selected in a drawing window, counting
        /// subselected shapes when nothing is selected at top level. Two selected shapes give
        /// false. On true the caller owns shape.
        /// </summary>
        public static bool TryGetSelectedShape(this IVApplication application, out Shape shape)
        {
            shape = null;
            Window window = null;
            Selection selection = null;
            try
            {
                if (!application.TryGetActiveWindow(out window))
                {
                    return false;
                }

                if (window.Type != (short)VisWinTypes.visDrawing)
                {
                    return false;
                }

                selection = window.Selection;
                if (selection.Count == 0)
                {
                    selection.IterationMode = (short)(VisSelectMode.visSelModeSkipSuper | VisSelectMode.visSelModeOnlySub);
                }

                if (selection.Count != 1)
                {
                    return false;
                }

                shape = selection[1];
                return shape != null;
            }
            catch (COMException)
            {
                if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                shape = null;
                return false;
            }
            finally
            {
                if (selection != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Converts a size given in points to the requested Visio unit, width and height
        /// separately. Example: 144 by 72 converted to in gives 2 by 1.
        /// </summary>
        public static SizeF SizeForUnit(this Application application, Size size, string unit)
        {
            return SizeForUnit(application, size.Width, size.Height, unit);
        }

        public static SizeF SizeForUnit(this Application application, int width, int height, string unit)
        {
            var visWidth = PixelToUnit(application, width, unit);
            var visHeight = PixelToUnit(application, height, unit);

            return new SizeF(visWidth, visHeight);
        }

        /// <summary>
        /// Same conversion for a point. Each coordinate is converted on its own, with no offset
        /// applied.
        /// </summary>
        public static PointF PointForUnit(this Application application, Point point, string unit)
        {
            return PointForUnit(application, point.X, point.Y, unit);
        }

        public static PointF PointForUnit(this Application application, int x, int y, string unit)
        {
            var visX = PixelToUnit(application, x, unit);
            var visY = PixelToUnit(application, y, unit);

            return new PointF(visX, visY);
        }

        /// <summary>
        /// Uses Application.ConvertResult from pixelUnit to toUnit and narrows the double result to
        /// float.
        /// </summary>
        public static float PixelToUnit(this Application application, int value, string toUnit)
        {
            return (float)application.ConvertResult(value, pixelUnit, toUnit);
        }

        /// <summary>
        /// Inverse of PixelToUnit: converts to points and truncates toward zero. For example, 0.1
        /// in is 7.2 points and becomes 7.
        /// </summary>
        public static int UnitToPoint(this Application application, double value, string fromUnit)
        {
            return (int)application.ConvertResult(value, fromUnit, pixelUnit);
        }

        /// <summary>
        /// Turns off screen updating and change display so a batch of edits is drawn once. Pair
        /// every call with EndUpdate, or both settings stay off.
        /// </summary>
        public static void BeginUpdate(this Application application)
        {
            application.ScreenUpdating = 0;  // 0 = false
            application.ShowChanges = false;
        }

        public static void EndUpdate(this Application application)
        {
            application.ScreenUpdating = 1;  // 1 = true
            application.ShowChanges = true;
        }

        /// <summary>
        /// IVApplication twin of BeginUpdate, with the same pairing rule.
        /// </summary>
        public static void BeginUpdate(this IVApplication application)
        {
            application.ScreenUpdating = 0;  // 0 = false
            application.ShowChanges = false;
        }

        public static void EndUpdate(this IVApplication application)
        {
            application.ScreenUpdating = 1;  // 1 = true
            application.ShowChanges = true;
        }

        /// <summary>
        /// Deletes every page of the document, walking from the last index down so the indexes of
        /// the pages not yet deleted stay valid.
        /// </summary>
        public static void ClearPages(this Document document)
        {
            Pages pages = null;
            try
            {
                pages = document.Pages;
                for (int index = pages.Count; index >= 1; index--)
                {
                    Page page = pages[index];
                    page.Delete(1);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                }
            }
            finally
            {
                if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
            }
        }

        /// <summary>
        /// Exports page into a new file. A hidden new document gets a page with the source page
        /// setup, and the shapes are copied across. Locked layers and user properties are carried
        /// over, an optional tag is set, and the document is saved as filename and closed.
        /// </summary>
        public static void ExportPage(this IVApplication application, Page page, string filename, bool clipboard = true, string tagName = null, string json = null)
        {
            Document document = null;
            Pages pages = null;
            Page newPage = null;
            Dictionary<string, object> formats = null;

            try
            {
                document = application.NewDocument(readOnly: false, visible: false);
                if (document != null)
                {
                    pages = document.Pages;
                    // Uses the new document's first page, or adds one when it has none, so newPage
                    // is set before the setup is applied.
                    if (pages.Count == 0)
                    {
                        newPage = pages.Add();
                    }
                    else
                    {
                        newPage = pages[1];
                    }

                    newPage.ApplyPageSetup(page);

                    // Copy and paste go through the system clipboard. When clipboard is true its
                    // contents are stored first and restored in the finally below, even if copying
                    // fails.
                    if (clipboard) formats = ServiceRegistry.ClipboardService.Store();

                    try
                    {
                        // Locked layer names are read from the source before copying, and they are
                        // locked on the new page only after the paste, once the pasted shapes are
                        // on it.
                        var sourceLockedLayers = page.GetLayerNames(locked: true);
                        page.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNoTranslate);
                        newPage.PasteRetry(VisCutCopyPasteCodes.visCopyPasteNoTranslate);
                        newPage.LockLayers(sourceLockedLayers);
                    }
                    finally
                    {
                        if (formats != null) ServiceRegistry.ClipboardService.Restore(formats);
                    }

                    page.CopyUserProperties(newPage);

                    if (!string.IsNullOrEmpty(tagName) && !string.IsNullOrEmpty(json))
                    {
                        newPage.SetUserProperty(tagName, json);
                    }
                }
            }
            finally
            {
                // The save runs in the finally, and saved records whether it succeeded. If the
                // save failed, a COMException from Close is swallowed; after a successful save, a
                // Close failure reaches the caller. The COM references are released last in every
                // case.
                var saved = false;
                try
                {
                    if (document != null)
                    {
                        document.SaveAs(filename);
                        saved = true;
                    }
                }
                finally
                {
                    try
                    {
                        if (document != null) document.Close();
                    }
                    catch (COMException) when (!saved)
                    {
                        // The save error is the one that propagates.
                    }
                    finally
                    {
                        if (newPage != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(newPage);
                        if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                        if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                    }
                }
            }
        }

        /// <summary>
        /// ReadOnly is compared with 1; any other value counts as writable.
        /// </summary>
        public static bool IsReadOnly(this Document document)
        {
            return document.ReadOnly == 1;
        }

        /// <summary>
        /// Returns the active window's selection, switched to subselection mode when nothing is
        /// selected at top level. The window is released here and the selection belongs to the
        /// caller. The result is true even when the selection is empty.
        /// </summary>
        public static bool TryGetActiveSelection(this IVApplication application, out Selection selection)
        {
            Window window = null;
            try
            {
                if (application.TryGetActiveWindow(out window))
                {
                    selection = window.Selection;
                    if (selection.Count == 0)
                    {
                        selection.IterationMode = (short)(VisSelectMode.visSelModeSkipSuper | VisSelectMode.visSelModeOnlySub);
                    }

                    return true;
                }
                else
                {
                    selection = null;
                    return false;
                }
            }
            finally
            {
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Returns the ID of the document font named like font.Name. When that lookup throws a
        /// COMException, 1 is returned instead.
        /// </summary>
        public static int GetFontId(this Document document, System.Drawing.Font font)
        {
            Fonts fonts = null;
            Microsoft.Office.Interop.Visio.Font visioFont = null;
            try
            {
                fonts = document.Fonts;
                visioFont = fonts[font.Name];
                return visioFont.ID;
            }
            catch (COMException)
            {
            }
            finally
            {
                if (visioFont != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(visioFont);
                if (fonts != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fonts);
            }

            return 1;
        }

        /// <summary>
        /// Same lookup in the active document; 1 is also returned when no document is active.
        /// </summary>
        public static int GetFontId(this IVApplication application, System.Drawing.Font font)
        {
            Document document = null;
            Fonts fonts = null;
            Microsoft.Office.Interop.Visio.Font visioFont = null;

            if (application.TryGetActiveDocument(out document))
            {
                try
                {
                    fonts = document.Fonts;
                    visioFont = fonts[font.Name];
                    return visioFont.ID;
                }
                catch (COMException)
                {
                }
                finally
                {
                    if (visioFont != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(visioFont);
                    if (fonts != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fonts);
                    if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
            }

            return 1;
        }

        /// <summary>
        /// Returns the active document's page count, or 0 when none is active.
        /// </summary>
        public static int GetActivePageCount(this Application application)
        {
            Document document = null;
            Pages pages = null;

            try
            {
                if (!application.TryGetActiveDocument(out document))
                {
                    return 0;
                }

                pages = document.Pages;
                return pages.Count;
            }
            finally
            {
                if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                if (document != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// An iterator: nothing runs until enumeration starts, and a null document yields an empty
        /// sequence. The Pages collection is released when enumeration ends or the enumerator is
        /// disposed, as foreach does. Each page is held only while its name is being yielded.
        /// </summary>
        public static IEnumerable<string> GetPageNames(this Document document)
        {
            if (document == null)
            {
                yield break;
            }
            Pages pages = null;

            try
            {
                pages = document.Pages;
                var pageCount = pages.Count;
                for (var i = 1; i <= pageCount; i++)
                {
                    // Just grab the name, then release the Page immediately.
                    Page page = null;
                    try
                    {
                        page = pages[i];
                        yield return page.Name;
                    }
                    finally
                    {
                        if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                    }
                }
            }
            finally
            {
                if (pages != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
            }
        }

        // Brings the active Visio window back into the foreground.
        public static void RefocusPage(this Application application)
        {
            Window window = null;
            try
            {
                window = application.ActiveWindow;
                if (window == null) return;

                // WindowHandle32 is an integer, cast to IntPtr for the Win32 call. The desktop
                // window is brought forward first, then the Visio window.
                var windowHandle = window.WindowHandle32;
                User32.SetForegroundWindow(User32.GetDesktopWindow());
                User32.SetForegroundWindow((IntPtr)windowHandle);
            }
            finally
            {
                if (window != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }
    }
}
