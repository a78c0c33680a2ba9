using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Core.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MileNor.Playbook.Core.Template
{
    /// <summary>
    /// The host-independent part of a template: a page or slide whose shapes the template editor
    /// tagged with a type and a group number. Each group number makes a slot; tagged shapes with
    /// no group number are the page's own play info boxes. The host subclass reads the shapes'
    /// tags and keeps the reset-numbering choice on its page.
    /// </summary>
    public abstract class SlotTemplate : ITemplate
    {
        public SortedDictionary<int, ITemplateSlot> Slots { get; } = new SortedDictionary<int, ITemplateSlot>();

        public Dictionary<string, string> PlayInfo { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool IsFull => GetNextEmptySlot() == null;

        public bool IsValidTemplate => Slots.Count > 0 && Slots.Values.All(x => x.IsValid);

        public bool ResetNumber => string.Equals(GetResetNumbering(), "true", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Stores the pressed state on the page; true when it changed.
        /// </summary>
        public bool ResetNumberChanged(bool pressed)
        {
            if (ResetNumber == pressed)
                return false;

            SetResetNumbering(pressed ? "true" : "false");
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

        protected abstract string GetResetNumbering();

        protected abstract void SetResetNumbering(string value);

        /// <summary>
        /// Takes the page's tagged shapes: a numbered one joins its group's slot (made by
        /// createSlot for a new number), the others are play info boxes.
        /// </summary>
        protected void AddShapes(IEnumerable<TaggedShape> shapes, Func<int, TemplateSlot> createSlot)
        {
            foreach (var tagged in shapes)
            {
                if (tagged.Index > 0)
                {
                    if (!Slots.TryGetValue(tagged.Index, out var slot))
                    {
                        slot = createSlot(tagged.Index);
                        Slots.Add(tagged.Index, slot);
                    }
                    ((TemplateSlot)slot).RegisterShape(tagged.Type, tagged.Name, tagged.Library, tagged.File);
                }
                else
                {
                    PlayInfo[tagged.Type] = tagged.Name;
                }
            }
        }

        /// <summary>
        /// The plays that the filled slots among the shapes hold, in slot order: a blank, a
        /// partner play or the play's file.
        /// </summary>
        protected static IEnumerable<ILibraryItem> GetItems(IEnumerable<TaggedShape> shapes)
        {
            var items = new List<ILibraryItem>();
            foreach (var container in GetContainers(shapes))
            {
                if (!string.Equals(container.Value(TemplateShapeTags.Filled), "true", StringComparison.OrdinalIgnoreCase))
                    continue;

                var fileName = container.Value(TemplateShapeTags.FileName);
                var videoInfo = container.Value(PlayDataTags.VideoInfoIndex);
                if (string.Equals(container.Value(TemplateShapeTags.Blank), "true", StringComparison.OrdinalIgnoreCase))
                    items.Add(new BlankItem());
                else if (!string.IsNullOrEmpty(videoInfo))
                    items.Add(LibraryFactory.CreateItem(JsonSerializer.Deserialize<VideoInfo>(JsonTagHelper.TagToJson(videoInfo))));
                else if (!string.IsNullOrEmpty(fileName) && LibraryFactory.IsSupportedFile(fileName))
                    items.Add(LibraryFactory.CreateItem(fileName));
            }
            return items;
        }

        /// <summary>
        /// The files of the plays that the slots among the shapes hold.
        /// </summary>
        protected static IEnumerable<string> GetFilenames(IEnumerable<TaggedShape> shapes)
        {
            return GetContainers(shapes).Select(x => x.Value(TemplateShapeTags.FileName)).Where(x => !string.IsNullOrEmpty(x)).ToList();
        }

        private static IEnumerable<TaggedShape> GetContainers(IEnumerable<TaggedShape> shapes)
        {
            return shapes.Where(x => x.Index > 0 && x.Type == TemplateShapeValues.DRAWING).OrderBy(x => x.Index);
        }

        /// <summary>
        /// A shape with its template tags: type, group number, and a template frame's library and
        /// file.
        /// </summary>
        protected class TaggedShape
        {
            private readonly Dictionary<string, string> _tags;

            private TaggedShape(string name, Dictionary<string, string> tags)
            {
                Name = name;
                _tags = tags;
                Type = Value(TemplateShapeTags.ShapeType);
                Index = int.TryParse(Value(TemplateShapeTags.ShapeValue), out int index) ? index : 0;
                Library = Value(TemplateShapeTags.ShapeTemplateLibrary);
                File = Value(TemplateShapeTags.ShapeTemplateFile);
            }

            public string Name { get; }
            public string Type { get; }
            public int Index { get; }
            public string Library { get; }
            public string File { get; }

            /// <summary>
            /// A slot's shapes and the play info boxes start empty on a new template; a page's own
            /// frames keep their label.
            /// </summary>
            public bool ClearsText => Index > 0 || Type != TemplateShapeValues.DRAWING;

            public string Value(string key) => _tags.TryGetValue(key, out var value) ? value : null;

            /// <summary>
            /// The shape when it carries a template type, else null.
            /// </summary>
            public static TaggedShape From(string name, IEnumerable<KeyValuePair<string, string>> tags)
            {
                var dictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var tag in tags) dictionary[tag.Key] = tag.Value;
                var shape = new TaggedShape(name, dictionary);
                return string.IsNullOrEmpty(shape.Type) ? null : shape;
            }
        }
    }
}
