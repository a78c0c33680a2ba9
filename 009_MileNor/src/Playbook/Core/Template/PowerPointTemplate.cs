using Microsoft.Office.Interop.PowerPoint;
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
    /// A slide read as a template: its shapes tagged by the template editor (type and group
    /// number) make its slots, numbered by group; tagged shapes with no group number are the
    /// slide's own play info boxes.
    /// </summary>
    public class PowerPointTemplate : ITemplate
    {
        private readonly _Application _app;
        private readonly string _presentationId;
        private readonly int _slideId;

        private PowerPointTemplate(_Application app, string presentationId, int slideId)
        {
            _app = app;
            _presentationId = presentationId;
            _slideId = slideId;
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
                WithSlide(slide => result = string.Equals(slide.GetTag(TemplateShapeTags.ResetNumbering), "true", StringComparison.OrdinalIgnoreCase));
                return result;
            }
        }

        /// <summary>
        /// Stores the pressed state on the slide; true when it changed.
        /// </summary>
        public bool ResetNumberChanged(bool pressed)
        {
            if (ResetNumber == pressed)
                return false;

            WithSlide(slide => slide.SetTag(TemplateShapeTags.ResetNumbering, pressed ? "true" : "false"));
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

        public bool IsSamePresentation(string presentationId)
        {
            return string.Equals(_presentationId, presentationId, StringComparison.Ordinal);
        }

        public bool IsSameSlide(string presentationId, int slideId)
        {
            return IsSamePresentation(presentationId) && _slideId == slideId;
        }

        /// <summary>
        /// Reads the slide's slots. clearText empties the slot shapes' placeholder text, as when a
        /// template has just been put on the slide.
        /// </summary>
        public static ITemplate Initialize(_Application app, string presentationId, Slide slide, bool clearText = false)
        {
            if (app == null) throw new ArgumentNullException(nameof(app));
            if (slide == null) throw new ArgumentNullException(nameof(slide));

            var template = new PowerPointTemplate(app, presentationId, slide.SlideID);
            Shapes shapes = null;
            try
            {
                shapes = slide.Shapes;
                foreach (var tagged in GetTaggedShapes(shapes))
                {
                    if (clearText && (tagged.Index > 0 || tagged.Type != TemplateShapeValues.DRAWING))
                        shapes.ClearShapeText(tagged.Name);

                    if (tagged.Index > 0)
                    {
                        if (!template.Slots.TryGetValue(tagged.Index, out var slot))
                        {
                            slot = new PowerPointTemplateSlot(app, template, presentationId, slide.SlideID, tagged.Index);
                            template.Slots.Add(tagged.Index, slot);
                        }
                        ((TemplateSlot)slot).RegisterShape(tagged.Type, tagged.Name, tagged.Library, tagged.File);
                    }
                    else
                    {
                        template.PlayInfo[tagged.Type] = tagged.Name;
                    }
                }

                foreach (PowerPointTemplateSlot slot in template.Slots.Values)
                {
                    foreach (var info in template.PlayInfo)
                        slot.PlayInfo[info.Key] = info.Value;
                    slot.LoadState(shapes);
                }
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }

            return template;
        }

        /// <summary>
        /// The slide's slots as they stand, read for numbering.
        /// </summary>
        public static ITemplate GetTemplateCounters(_Application app, string presentationId, Slide slide)
        {
            return Initialize(app, presentationId, slide, false);
        }

        /// <summary>
        /// The plays that the slide's filled slots hold, in slot order: a blank, a partner play or
        /// the play's file.
        /// </summary>
        public static IEnumerable<ILibraryItem> GetTemplateItems(Slide slide)
        {
            var items = new List<ILibraryItem>();
            foreach (var container in GetContainers(slide))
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
        /// The files of the plays that the slide's slots hold.
        /// </summary>
        public static IEnumerable<string> GetTemplateFilenames(Slide slide)
        {
            return GetContainers(slide)
                .Select(x => x.Tags.TryGetValue(TemplateShapeTags.FileName, out var fileName) ? fileName : null)
                .Where(x => !string.IsNullOrEmpty(x))
                .ToList();
        }

        private static IEnumerable<TaggedShape> GetContainers(Slide slide)
        {
            Shapes shapes = null;
            try
            {
                shapes = slide.Shapes;
                return GetTaggedShapes(shapes).Where(x => x.Index > 0 && x.Type == TemplateShapeValues.DRAWING).OrderBy(x => x.Index).ToList();
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// The slide's shapes that carry a template type tag, with their tags.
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

        private void WithSlide(Action<Slide> action)
        {
            Slide slide = null;
            try
            {
                slide = _app.GetSlideById(_presentationId, _slideId);
                if (slide != null) action(slide);
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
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
