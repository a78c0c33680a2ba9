using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Playbook.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace MileNor.Playbook.Core.Template
{
    /// <summary>
    /// A page read as a template: its shapes' user cells make its slots.
    /// </summary>
    public class VisioTemplate : SlotTemplate
    {
        private readonly IVApplication _app;
        private readonly string _documentId;
        private readonly int _pageId;
        private readonly string _documentPath;

        private VisioTemplate(IVApplication app, string documentId, int pageId, string documentPath)
        {
            _app = app;
            _documentId = documentId;
            _pageId = pageId;
            _documentPath = documentPath;
        }

        /// <summary>
        /// The same document: by its id, or by its path when saved.
        /// </summary>
        public bool IsSameDocument(string documentId, string documentPath)
        {
            return string.Equals(_documentId, documentId, StringComparison.Ordinal)
                || (!string.IsNullOrEmpty(_documentPath) && string.Equals(_documentPath, documentPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The same page of the same document; a document saved under another path (a copy with
        /// the same id) is another page.
        /// </summary>
        public bool IsSamePage(string documentId, int pageId, string documentPath)
        {
            return string.Equals(_documentId, documentId, StringComparison.Ordinal) && _pageId == pageId
                && string.Equals(_documentPath ?? string.Empty, documentPath ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The full path of the page's document (empty until it is saved).
        /// </summary>
        public static string GetDocumentPath(Page page)
        {
            Document document = null;
            try
            {
                document = page.Document;
                return document.FullName;
            }
            finally
            {
                if (document != null) Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Reads the page's slots. clearText empties the slot shapes' placeholder text, as when a
        /// template has just been put on the page.
        /// </summary>
        public static ITemplate Initialize(IVApplication app, string documentId, Page page, bool clearText = false)
        {
            if (app == null) throw new ArgumentNullException(nameof(app));
            if (page == null) throw new ArgumentNullException(nameof(page));

            var template = new VisioTemplate(app, documentId, page.ID, GetDocumentPath(page));
            Shapes shapes = null;
            try
            {
                shapes = page.Shapes;
                var tagged = GetTaggedShapes(shapes);
                foreach (var shape in tagged)
                {
                    if (clearText && shape.ClearsText && shapes.TryGetShapeByName(shape.Name, out var textShape))
                    {
                        try { textShape.ClearText(); }
                        finally { Marshal.ReleaseComObject(textShape); }
                    }
                }

                template.AddShapes(tagged, index => new VisioTemplateSlot(app, template, documentId, page.ID, index));
                foreach (VisioTemplateSlot slot in template.Slots.Values)
                {
                    foreach (var info in template.PlayInfo)
                        slot.PlayInfo[info.Key] = info.Value;
                    slot.LoadState(page, shapes);
                }
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }

            return template;
        }

        /// <summary>
        /// The page's slots as they stand, read for numbering.
        /// </summary>
        public static ITemplate GetTemplateCounters(IVApplication app, string documentId, Page page)
        {
            return Initialize(app, documentId, page, false);
        }

        /// <summary>
        /// The plays that the page's filled slots hold, in slot order.
        /// </summary>
        public static IEnumerable<ILibraryItem> GetTemplateItems(Page page)
        {
            return GetItems(GetTaggedShapes(page));
        }

        /// <summary>
        /// The files of the plays that the page's slots hold.
        /// </summary>
        public static IEnumerable<string> GetTemplateFilenames(Page page)
        {
            return GetFilenames(GetTaggedShapes(page));
        }

        protected override string GetResetNumbering()
        {
            string result = null;
            WithPage(page => result = page.GetUserPropertyAsString(TemplateShapeTags.ResetNumbering));
            return result;
        }

        protected override void SetResetNumbering(string value)
        {
            WithPage(page => page.SetUserProperty(TemplateShapeTags.ResetNumbering, value));
        }

        private static List<TaggedShape> GetTaggedShapes(Page page)
        {
            Shapes shapes = null;
            try
            {
                shapes = page.Shapes;
                return GetTaggedShapes(shapes);
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        private static List<TaggedShape> GetTaggedShapes(Shapes shapes)
        {
            var result = new List<TaggedShape>();
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape shape = null;
                try
                {
                    shape = shapes[i];
                    var tagged = TaggedShape.From(shape.Name, shape.TagsToDictionary());
                    if (tagged != null) result.Add(tagged);
                }
                finally
                {
                    if (shape != null) Marshal.ReleaseComObject(shape);
                }
            }
            return result;
        }

        private void WithPage(Action<Page> action)
        {
            Page page = null;
            try
            {
                page = _app.GetPageById(_documentId, _pageId);
                if (page != null) action(page);
            }
            finally
            {
                if (page != null) Marshal.ReleaseComObject(page);
            }
        }
    }
}
