/*
 * Reads and fills a template slide of a presentation file through Aspose.Slides, with no
 * PowerPoint running. Initialize turns the shapes' names and custom tags into tagged shapes, can
 * empty their placeholder text, lets the base class group them into slots, and then has each slot
 * load its counter and container state from the tags. A slot finds its shapes by name and stores
 * its values as custom tags. A fill adds the play's picture as a new picture frame and records the
 * frame's name in a tag on the container, so the next fill or clear can find the frame and remove
 * it.
 */
using Aspose.Slides;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Core.Template
{
    /// <summary>
    /// A slide of a presentation file read as a template without PowerPoint (a template filled
    /// into a file, as a template's picture in another template): its shapes' custom tags make
    /// its slots.
    /// </summary>
    public class AsposeSlidesTemplate : SlotTemplate
    {
        private readonly ISlide _slide;

        private AsposeSlidesTemplate(ISlide slide)
        {
            _slide = slide;
        }

        /// <summary>
        /// Reads the slide's slots; clearText empties the slot shapes' placeholder text.
        /// </summary>
        public static ITemplate Initialize(ISlide slide, bool clearText = false)
        {
            var template = new AsposeSlidesTemplate(slide ?? throw new ArgumentNullException(nameof(slide)));
            // Shapes that do not yield a tagged shape are dropped here, so they never join a slot.
            var tagged = slide.Shapes.Select(x => TaggedShape.From(x.Name, x.CustomData.Tags)).Where(x => x != null).ToList();
            if (clearText)
            {
                foreach (var shape in tagged.Where(x => x.ClearsText))
                {
                    // Shapes are found by name, so when names repeat only the first match is
                    // cleared; shapes that are not text shapes are left as they are.
                    if (slide.Shapes.FirstOrDefault(x => x.Name == shape.Name) is IAutoShape autoShape && autoShape.TextFrame != null)
                        autoShape.TextFrame.Text = string.Empty;
                }
            }

            // LoadState reads the slot's Counter and Container shape names, so it runs only after
            // AddShapes has built the slots.
            template.AddShapes(tagged, index => new AsposeSlidesTemplateSlot(slide, template, index));
            foreach (AsposeSlidesTemplateSlot slot in template.Slots.Values)
                slot.LoadState();

            return template;
        }

        protected override string GetResetNumbering() => _slide.CustomData.Tags[TemplateShapeTags.ResetNumbering];

        protected override void SetResetNumbering(string value) => _slide.CustomData.Tags[TemplateShapeTags.ResetNumbering] = value;
    }

    /// <summary>
    /// A template slot on a slide of a presentation file: the shapes' values are their custom
    /// tags, and a fill adds the play's picture as a picture frame over the container.
    /// </summary>
    public class AsposeSlidesTemplateSlot : TemplateSlot
    {
        /// <summary>
        /// A custom tag on the container that holds the name of the picture frame a fill added,
        /// linking the two shapes.
        /// </summary>
        private const string DrawingTag = "User.MileNorDrawing";

        private readonly ISlide _slide;
        private readonly ITemplate _template;

        public AsposeSlidesTemplateSlot(ISlide slide, ITemplate template, int index)
        {
            _slide = slide;
            _template = template;
            FileId = slide.SlideId.ToString();
            Parent = slide.SlideId;
            Index = index;
        }

        public override int MemberShapeCount
        {
            get
            {
                // -1 means the slot has no container shape; otherwise the result is 1 when the
                // recorded picture frame is still on the slide and 0 when no such frame is found.
                var container = Find(Container);
                if (container == null) return -1;
                return Find(container.CustomData.Tags[DrawingTag]) != null ? 1 : 0;
            }
        }

        public override void Clear(bool select = false)
        {
            // Empties the texts, the skip flag, the container tags and the added picture, then
            // reloads state so the slot's properties match the emptied tags.
            SetText(Counter, string.Empty);
            SetText(Title, string.Empty);
            Find(Counter)?.CustomData.Tags.Remove(TemplateShapeTags.Skipped);

            var container = Find(Container);
            if (container != null)
            {
                foreach (var tag in TagsToClear)
                    container.CustomData.Tags.Remove(tag);
                RemoveDrawing(container);
            }

            foreach (var shapeName in SlotPlayInfo.Values)
                SetText(shapeName, string.Empty);

            LoadState();
        }

        public override bool TrySetNumber(int? number)
        {
            return SetText(Counter, number.HasValue ? number.Value.ToString() : string.Empty);
        }

        protected override void Fill(ILibraryItem item, FillOptions fillOptions, int? counter = null)
        {
            // The picture goes into the presentation as bytes read from the drawing file, so the
            // fill item can be disposed when this block ends without affecting the slide.
            using var itemToAdd = item.GenerateFillItem(IsTitled, fillOptions, TemplateFilename, counter);
            if (itemToAdd != null)
                Fill(item, itemToAdd, fillOptions, counter);
        }

        protected override void Fill(ILibraryItem item, FillItem itemToAdd, FillOptions fillOptions, int? counter = null)
        {
            var container = Find(Container);
            if (container != null)
            {
                // The old picture is removed even when the new item is blank or its drawing file
                // is missing, which leaves the container empty.
                RemoveDrawing(container);
                if (!itemToAdd.IsBlank && File.Exists(itemToAdd.Drawing))
                {
                    var image = _slide.Presentation.Images.AddImage(File.ReadAllBytes(itemToAdd.Drawing));
                    // An empty drawing size falls back to the container's own size; the helper
                    // then fits that size into the container's rectangle according to AlignPlay.
                    var size = itemToAdd.DrawingSize.IsEmpty ? new SizeF(container.Width, container.Height) : itemToAdd.DrawingSize;
                    var bounds = SizePositionHelper.GetSize(new RectangleF(container.X, container.Y, container.Width, container.Height), size, fillOptions.AlignPlay);
                    var picture = _slide.Shapes.AddPictureFrame(Aspose.Slides.ShapeType.Rectangle, bounds.X, bounds.Y, bounds.Width, bounds.Height, image);
                    container.CustomData.Tags[DrawingTag] = picture.Name;
                }
            }

            // The counter is written only when a number is given and the slot is numbered with
            // numbering not skipped; otherwise its text stays as it was.
            if (counter.HasValue && IsNumbered && !IsNumberingSkipped)
                SetText(Counter, counter.Value.ToString());
            if (IsTitled)
                SetText(Title, itemToAdd.Title ?? string.Empty);

            Filename = item.FilePath;
            IsFilled = true;
            // Blank is judged by the library item's type, not by the fill item's IsBlank flag.
            IsBlank = item.ItemType == "blank";
            VideoInfo = itemToAdd.VideoInfo;
        }

        /// <summary>
        /// Null when the title shape is missing, is not a text shape, or has no text frame.
        /// </summary>
        protected override string GetTitleText() => (Find(Title) as IAutoShape)?.TextFrame?.Text;

        /// <summary>
        /// A file made without PowerPoint holds no video; the drawing stays.
        /// </summary>
        protected override void ToVideo(string videoFilePath, FillOptions fillOptions)
        {
        }

        protected override string GetStringValue(string shapeName, string key) => Find(shapeName)?.CustomData.Tags[key];

        protected override string GetJsonValue(string shapeName, string key)
        {
            var tag = GetStringValue(shapeName, key);
            // Tags hold JSON in the form JsonTagHelper converts; an empty or missing tag reads as
            // null and is not passed to the converter.
            return string.IsNullOrEmpty(tag) ? null : JsonTagHelper.TagToJson(tag);
        }

        protected override Dictionary<string, string> GetValues(string shapeName)
        {
            var shape = Find(shapeName);
            // Keys in the returned copy compare case-insensitively; a missing shape gives an empty
            // dictionary.
            return shape == null ? new Dictionary<string, string>() : shape.CustomData.Tags.ToDictionary(x => x.Key, x => x.Value, StringComparer.OrdinalIgnoreCase);
        }

        protected override void SetValue(string shapeName, string key, string value)
        {
            var shape = Find(shapeName);
            if (shape == null || string.IsNullOrEmpty(key)) return;
            // A null value removes the tag instead of storing an empty one; a missing shape or an
            // empty key is ignored.
            if (value == null) shape.CustomData.Tags.Remove(key);
            else shape.CustomData.Tags[key] = value;
        }

        protected override void SetJsonValue(string shapeName, string key, string value)
        {
            SetValue(shapeName, key, value == null ? null : JsonTagHelper.JsonToTag(value));
        }

        protected override bool IsSlotShapeInternal(string shapeName)
        {
            // Only the container, counter, title and play-info shapes belong to the slot; the
            // picture frame added by a fill does not.
            return !string.IsNullOrEmpty(shapeName) && (shapeName == Container || shapeName == Counter || shapeName == Title || SlotPlayInfo.Values.Contains(shapeName));
        }

        internal void LoadState()
        {
            var counter = Find(Counter);
            // The counter's and the container's tags feed the base class's state; when a shape is
            // missing, its part is not loaded.
            if (counter != null) InitializeCounterValues(counter.CustomData.Tags.ToDictionary(x => x.Key, x => x.Value, StringComparer.OrdinalIgnoreCase));
            var container = Find(Container);
            if (container != null) InitializeContainerValues(container.CustomData.Tags.ToDictionary(x => x.Key, x => x.Value, StringComparer.OrdinalIgnoreCase));
        }

        private void RemoveDrawing(IShape container)
        {
            // The container's tag names the frame; the tag is removed as well, so a later lookup
            // never uses a stale name.
            var drawing = Find(container.CustomData.Tags[DrawingTag]);
            if (drawing != null) _slide.Shapes.Remove(drawing);
            container.CustomData.Tags.Remove(DrawingTag);
        }

        private bool SetText(string shapeName, string text)
        {
            // False when the shape is missing or has no text frame, and TrySetNumber passes that
            // result on to its caller.
            if (!(Find(shapeName) is IAutoShape shape) || shape.TextFrame == null) return false;
            shape.TextFrame.Text = text;
            return true;
        }

        private IShape Find(string shapeName)
        {
            // Lookup is by name and takes the first match; a null or empty name finds nothing.
            return string.IsNullOrEmpty(shapeName) ? null : _slide.Shapes.FirstOrDefault(x => x.Name == shapeName);
        }
    }
}
