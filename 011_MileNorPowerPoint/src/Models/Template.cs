/*
 * Wraps one slide that serves as a layout of numbered slots. The constructor reads the existing
 * slots. ApplyTemplate replaces the slide's background, page size and shapes with those of the
 * first slide of a template presentation, then re-reads the slots with their text cleared and
 * fills the title boxes. Callers place content into GetNextAvailableSlot, and UpdateNumbering
 * carries a counter across templates. The Template owns its Slide COM reference and releases it in
 * Dispose.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Models;
using MileNor.PowerPoint.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace MileNor.PowerPoint.Models
{
    internal class Template : IDisposable
    {
        public Slide Slide { get; private set; } = null;
        private IList<Slot> Slots = null;

        /// <summary>
        /// IsTemplateSet is true only when TemplateHelper finds at least one slot on the slide.
        /// Text on the slide is left untouched here.
        /// </summary>
        public Template(Slide slide)
        {
            Slide = slide;
            InitializeSlots(false);
            IsTemplateSet = (Slots.Count > 0);
        }

        public string Name
        {
            get
            {
                return Slide.Name;
            }

            set
            {
                Slide.Name = value;
            }
        }

        public bool IsTemplateSet { get; private set; }

        public bool HasSlots
        {
            get
            {
                if (Slots != null)
                {
                    return (Slots.Count > 0);
                }

                return false;
            }
        }

        /// <summary>
        /// Also true when there are no slots at all, since GetNextAvailableSlot then returns null.
        /// </summary>
        public bool IsFull
        {
            get
            {
                return GetNextAvailableSlot() == null;
            }
        }

        /// <summary>
        /// Stored as a boolean tag on the slide, so it is saved with the presentation. Reads false
        /// when there is no slide.
        /// </summary>
        public bool ResetNumbering
        {
            get
            {
                if (Slide != null)
                {
                    return TagHelper.GetTagBool(Slide.Tags, "User.Resetnumbering");
                }

                return false;
            }

            private set
            {
                if (Slide != null)
                {
                    TagHelper.SetTag(Slide.Tags, "User.Resetnumbering", value);
                }
            }
        }

        /// <summary>
        /// Order matters: slots must be read after the copy so they come from the pasted shapes.
        /// When none are found this throws, leaving the slide already altered by CopyTemplate.
        /// textBoxes maps title-box keys to text, and keys without a matching box are ignored.
        /// </summary>
        internal void ApplyTemplate(Presentation template, PageSetup pageSetup, Dictionary<int, string> textBoxes = null)
        {
            CopyTemplate(template, pageSetup);
            InitializeSlots(true);

            if (Slots.Count <= 0)
            {
                throw new System.Exception("The selected template is invalid, no slots where found. " +
                    " Ensure the selected file is a JALRITEC Template and that your Template Library setting is correct.");
            }

            InitializeTextBoxes(textBoxes, true);
            IsTemplateSet = true;
        }

        /// <summary>
        /// count carries the last number used by earlier templates, and the new last number is
        /// returned for the next template. For example, count 4 with three filled, numbered slots,
        /// one of them skipped, gives the values 5 and 6 and returns 6. With ResetNumbering set,
        /// the same slots get 1 and 2. Slots are visited in the list order TemplateHelper returned,
        /// not sorted by Number.
        /// </summary>
        internal int UpdateNumbering(int count, bool letter)
        {
            if (ResetNumbering)
            {
                count = 0;
            }

            if ((Slide != null) && (Slots != null) && (Slots.Count > 0))
            {
                foreach (Slot slot in Slots)
                {
                    if (slot.IsFilled && slot.IsNumbered && !slot.IsNumberingSkipped)
                    {
                        count++;
                        slot.SetCounterValue(count, letter);
                    }
                }
            }

            return count;
        }

        internal Slot GetSlotForShape(Shape shape)
        {
            if (Slots != null)
            {
                foreach (Slot slot in Slots)
                {
                    if (slot.HasShape(shape))
                    {
                        return slot;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Blank slots are skipped as well as filled ones. Returns the first match in list order,
        /// or null.
        /// </summary>
        internal ISlot GetNextAvailableSlot()
        {
            if (Slots != null)
            {
                return Slots.FirstOrDefault(x => !x.IsFilled && !x.IsBlank);
            }

            return null;
        }

        /// <summary>
        /// Boxes whose key is absent from textBoxes keep their text, or stay cleared when clearText
        /// is true.
        /// </summary>
        private void InitializeTextBoxes(Dictionary<int, string> textBoxes, bool clearText)
        {
            var titleTextBoxes = TemplateHelper.GetTitleBoxShapes(Slide, clearText);

            if (textBoxes != null)
            {
                foreach (var textBox in titleTextBoxes)
                {
                    if (textBoxes.ContainsKey(textBox.Key))
                    {
                        textBox.Value.TextEffect.Text = textBoxes[textBox.Key];
                    }
                }
            }
        }

        private void InitializeSlots(bool clearText)
        {
            Slots = TemplateHelper.GetSlots(Slide, clearText).ToList();
        }

        /// <summary>
        /// Uses slide 1 of the template, since COM collections are 1-based. FollowMasterBackground
        /// is turned off before the colours are set, so the slide shows its own fill. Page setup is
        /// copied only when the source slide has shapes.
        /// </summary>
        private void CopyTemplate(Presentation template, PageSetup pageSetup)
        {
            Slides slides = template.Slides;

            if (template != null && slides != null && slides.Count > 0)
            {
                Slide src = slides[1];

                var shapes = src.Shapes;
                var srcb = src.Background;
                var destb = Slide.Background;

                var srcFill = srcb.Fill;
                var destFill = destb.Fill;
                var srcForeColor = srcFill.ForeColor;
                var destForeColor = destFill.ForeColor;
                var srcBackColor = srcFill.BackColor;
                var destBackColor = destFill.BackColor;

                Slide.FollowMasterBackground = MsoTriState.msoFalse;
                destForeColor.RGB = srcForeColor.RGB;
                destBackColor.RGB = srcBackColor.RGB;
                destFill.Transparency = srcFill.Transparency;

                Marshal.ReleaseComObject(destBackColor);
                Marshal.ReleaseComObject(srcBackColor);
                Marshal.ReleaseComObject(destForeColor);
                Marshal.ReleaseComObject(srcForeColor);
                Marshal.ReleaseComObject(destFill);
                Marshal.ReleaseComObject(srcFill);
                Marshal.ReleaseComObject(destb);
                Marshal.ReleaseComObject(srcb);

                if (shapes != null && shapes.Count > 0)
                {
                    pageSetup.SlideOrientation = template.PageSetup.SlideOrientation;
                    pageSetup.SlideHeight = template.PageSetup.SlideHeight;
                    pageSetup.SlideWidth = template.PageSetup.SlideWidth;

                    // The copy and paste go through the system clipboard, so its content is saved
                    // first and restored in the finally block even if pasting fails.
                    try
                    {
                        Core.Helpers.Clipboard.Store();

                        ShapeRange range = shapes.Range();
                        var destShapes = Slide.Shapes;
                        var existingShapes = destShapes.Range();

                        // Existing shapes are removed so the pasted ones fully replace them, and
                        // the "MileNorSlots" tag is emptied before pasting.
                        if (existingShapes.Count > 0)
                        {
                            existingShapes.Delete();
                        }

                        var tags = Slide.Tags;
                        TagHelper.SetTag(tags, "MileNorSlots", string.Empty);

                        ShapeHelper.Copy(range);
                        ShapeHelper.Paste(destShapes);

                        Marshal.ReleaseComObject(tags);
                        Marshal.ReleaseComObject(existingShapes);
                        Marshal.ReleaseComObject(destShapes);
                        Marshal.ReleaseComObject(range);
                        Marshal.ReleaseComObject(shapes);
                    }
                    finally
                    {
                        Core.Helpers.Clipboard.Restore();
                    }
                }

                Marshal.ReleaseComObject(src);
            }

            Marshal.ReleaseComObject(slides);
        }

        /// <summary>
        /// Returns a new list, so sorting or changing it leaves the template's own slots
        /// unaffected.
        /// </summary>
        internal List<Slot> GetSlotsInReverse()
        {
            List<Slot> slots = new List<Slot>();

            if (Slots != null)
            {
                slots.AddRange(Slots.OrderByDescending(x => x.Number));
            }

            return slots;
        }

        internal List<Slot> GetSlots()
        {
            List<Slot> slots = new List<Slot>();

            if (Slots != null)
            {
                slots.AddRange(Slots.OrderBy(x => x.Number));
            }

            return slots;
        }

        internal void SetResetNumbering(bool reset)
        {
            ResetNumbering = reset;
        }        

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// After Dispose, the Slide property still holds the released reference, and that reference
        /// must not be used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Slide != null)
                {
                    Marshal.ReleaseComObject(Slide);
                }
            }
        }
    }
}
