using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Core.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace MileNor.Playbook.Core.Template
{
    /// <summary>
    /// A page read as a template: its shapes tagged by the template editor (type and group
    /// number user cells) make its slots, numbered by group; tagged shapes with no group number
    /// are the page's own play info boxes.
    /// </summary>
    public class VisioTemplate : ITemplate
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

        public SortedDictionary<int, ITemplateSlot> Slots { get; } = new SortedDictionary<int, ITemplateSlot>();

        public Dictionary<string, string> PlayInfo { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool IsFull => GetNextEmptySlot() == null;

        public bool IsValidTemplate => Slots.Count > 0 && Slots.Values.All(x => x.IsValid);

        public bool ResetNumber
        {
            get
            {
                bool result = false;
                WithPage(page => result = string.Equals(page.GetUserPropertyAsString(TemplateShapeTags.ResetNumbering), "true", StringComparison.OrdinalIgnoreCase));
                return result;
            }
        }

        /// <summary>
        /// Stores the pressed state on the page; true when it changed.
        /// </summary>
        public bool ResetNumberChanged(bool pressed)
        {
            if (ResetNumber == pressed)
                return false;

            WithPage(page => page.SetUserProperty(TemplateShapeTags.ResetNumbering, pressed ? "true" : "false"));
            return true;
        }

        public ITemplateSlot GetNextEmptySlot()
        {
            return Slots.Values.FirstOrDefault(x => !x.IsFilled);
        }

        public bool TryGetSlotForShape(string selectedShapeName, out ITemplateSlot slot)
        {
            slot = Slots.Values.FirstOrDefault(x => x.IsSlotShape(selectedShapeName));
            return slot != null;
        }

        /// <summary>
        /// Numbers the filled, numbered slots that are not skipped from startNumber on, in slot
        /// order; returns the number that the next slot would take.
        /// </summary>
        public int UpdateNumbering(int startNumber)
        {
            foreach (var slot in Slots.Values)
            {
                if (slot.IsFilled && slot.IsNumbered && !slot.IsNumberingSkipped && slot.TrySetNumber(startNumber))
                    startNumber++;
            }
            return startNumber;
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
                foreach (var tagged in GetTaggedShapes(shapes))
                {
                    if (clearText && (tagged.Index > 0 || tagged.Type != TemplateShapeValues.DRAWING) && shapes.TryGetShapeByName(tagged.Name, out var textShape))
                    {
                        try { textShape.ClearText(); }
                        finally { Marshal.ReleaseComObject(textShape); }
                    }

                    if (tagged.Index > 0)
                    {
                        if (!template.Slots.TryGetValue(tagged.Index, out var slot))
                        {
                            slot = new VisioTemplateSlot(app, template, documentId, page.ID, tagged.Index);
                            template.Slots.Add(tagged.Index, slot);
                        }
                        ((TemplateSlot)slot).RegisterShape(tagged.Type, tagged.Name, tagged.Library, tagged.File);
                    }
                    else
                    {
                        template.PlayInfo[tagged.Type] = tagged.Name;
                    }
                }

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
        /// The plays that the page's filled slots hold, in slot order: a blank, a partner play or
        /// the play's file.
        /// </summary>
        public static IEnumerable<ILibraryItem> GetTemplateItems(Page page)
        {
            var items = new List<ILibraryItem>();
            foreach (var container in GetContainers(page))
            {
                if (!string.Equals(container.Tags.TryGetValue(TemplateShapeTags.Filled, out var filled) ? filled : null, "true", StringComparison.OrdinalIgnoreCase))
                    continue;

                if (string.Equals(container.Tags.TryGetValue(TemplateShapeTags.Blank, out var blank) ? blank : null, "true", StringComparison.OrdinalIgnoreCase))
                    items.Add(new BlankItem());
                else if (container.Tags.TryGetValue(PlayDataTags.VideoInfoIndex, out var videoInfo) && !string.IsNullOrEmpty(videoInfo))
                    items.Add(LibraryFactory.CreateItem(JsonSerializer.Deserialize<VideoInfo>(JsonTagHelper.TagToJson(videoInfo))));
                else if (container.Tags.TryGetValue(TemplateShapeTags.FileName, out var fileName) && !string.IsNullOrEmpty(fileName) && LibraryFactory.IsSupportedFile(fileName))
                    items.Add(LibraryFactory.CreateItem(fileName));
            }
            return items;
        }

        /// <summary>
        /// The files of the plays that the page's slots hold.
        /// </summary>
        public static IEnumerable<string> GetTemplateFilenames(Page page)
        {
            return GetContainers(page)
                .Select(x => x.Tags.TryGetValue(TemplateShapeTags.FileName, out var fileName) ? fileName : null)
                .Where(x => !string.IsNullOrEmpty(x))
                .ToList();
        }

        private static IEnumerable<TaggedShape> GetContainers(Page page)
        {
            Shapes shapes = null;
            try
            {
                shapes = page.Shapes;
                return GetTaggedShapes(shapes).Where(x => x.Index > 0 && x.Type == TemplateShapeValues.DRAWING).OrderBy(x => x.Index).ToList();
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// The page's shapes that carry a template type tag, with their tags.
        /// </summary>
        private static List<TaggedShape> GetTaggedShapes(Shapes shapes)
        {
            var result = new List<TaggedShape>();
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape shape = null;
                try
                {
                    shape = shapes[i];
                    var tags = shape.TagsToDictionary();
                    if (tags.TryGetValue(TemplateShapeTags.ShapeType, out var type) && !string.IsNullOrEmpty(type))
                    {
                        tags.TryGetValue(TemplateShapeTags.ShapeValue, out var value);
                        tags.TryGetValue(TemplateShapeTags.ShapeTemplateLibrary, out var library);
                        tags.TryGetValue(TemplateShapeTags.ShapeTemplateFile, out var file);
                        result.Add(new TaggedShape
                        {
                            Name = shape.Name,
                            Type = type,
                            Index = int.TryParse(value, out int index) ? index : 0,
                            Library = library,
                            File = file,
                            Tags = tags
                        });
                    }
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

        private class TaggedShape
        {
            public string Name;
            public string Type;
            public int Index;
            public string Library;
            public string File;
            public Dictionary<string, string> Tags;
        }
    }
}
