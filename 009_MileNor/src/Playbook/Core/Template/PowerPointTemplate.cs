/*
 * Reads template slots from a slide of a running PowerPoint through COM interop. Initialize and
 * the static readers take the slide's Shapes collection, copy each shape's name and tags into a
 * tagged shape, and release each COM object they fetch in finally blocks. The template keeps only
 * the application, the presentation id and the slide id, and it fetches the slide again by id each
 * time it reads or writes the reset-numbering tag.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Extensions;
using MileNor.Playbook.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MileNor.Playbook.Core.Template
{
    /// <summary>
    /// A slide read as a template: its shapes' tags make its slots.
    /// </summary>
    public class PowerPointTemplate : SlotTemplate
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

        public bool IsSamePresentation(string presentationId)
        {
            // Presentation ids must match exactly, including case.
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
                var tagged = GetTaggedShapes(shapes);
                if (clearText)
                {
                    foreach (var shape in tagged)
                        if (shape.ClearsText) shapes.ClearShapeText(shape.Name);
                }

                // Each slot receives the ids, not this Shapes object, which is released in the
                // finally block below.
                template.AddShapes(tagged, index => new PowerPointTemplateSlot(app, template, presentationId, slide.SlideID, index));
                foreach (PowerPointTemplateSlot slot in template.Slots.Values)
                {
                    // Template-wide play info is copied into every slot before its state loads,
                    // overwriting any slot entry with the same key.
                    foreach (var info in template.PlayInfo)
                        slot.PlayInfo[info.Key] = info.Value;
                    // The same Shapes collection is passed on, so the slots do not fetch it again.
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
            // Initialize without clearing text, so reading the counters leaves the slide's text as
            // it is.
            return Initialize(app, presentationId, slide, false);
        }

        /// <summary>
        /// The plays that the slide's filled slots hold, in slot order.
        /// </summary>
        public static IEnumerable<ILibraryItem> GetTemplateItems(Slide slide)
        {
            return GetItems(GetTaggedShapes(slide));
        }

        /// <summary>
        /// The files of the plays that the slide's slots hold.
        /// </summary>
        public static IEnumerable<string> GetTemplateFilenames(Slide slide)
        {
            return GetFilenames(GetTaggedShapes(slide));
        }

        protected override string GetResetNumbering()
        {
            string result = null;
            // The result stays null when the slide can no longer be found by its id.
            WithSlide(slide => result = slide.GetTag(TemplateShapeTags.ResetNumbering));
            return result;
        }

        protected override void SetResetNumbering(string value)
        {
            WithSlide(slide => slide.SetTag(TemplateShapeTags.ResetNumbering, value));
        }

        private static List<TaggedShape> GetTaggedShapes(Slide slide)
        {
            Shapes shapes = null;
            try
            {
                shapes = slide.Shapes;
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
            // COM collections are indexed from 1, so the loop runs from 1 to Count inclusive.
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape shape = null;
                try
                {
                    // Each shape is released right after its name and tags are copied out, whether
                    // or not it yields a tagged shape.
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

        private void WithSlide(Action<Slide> action)
        {
            Slide slide = null;
            try
            {
                // When the slide is not found the action is skipped, so setting the tag does
                // nothing and reading it gives null.
                slide = _app.GetSlideById(_presentationId, _slideId);
                if (slide != null) action(slide);
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }
    }
}
