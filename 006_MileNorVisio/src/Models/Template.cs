/*
 * Wraps a Visio page that acts as a template made of slots and title text boxes. The constructor
 * reads the slots already on the page and keeps their text. ApplyTemplate replaces the page's
 * shapes with a copy of another window's first page, then re-reads the slots with their text
 * cleared and fills the title boxes. The Slots list is the shared state that every query and the
 * numbering pass read. A per-page numbering reset flag is kept as an integer user property on the
 * page.
 */
using MileNor.Core.Helpers;
using MileNor.Visio.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;




namespace MileNor.Visio.Models
{
    internal class Template : IDisposable
    {
        /// <summary>
        /// Set by InitializeSlots, both in the constructor and after a template is applied; every
        /// query still checks it for null.
        /// </summary>
        private IList<Slot> Slots = null;

        public Template(Microsoft.Office.Interop.Visio.Page page)
        {
            Page = page;
            InitializeSlots(false);
            // True only if the page already carries slots; otherwise it stays false until
            // ApplyTemplate succeeds.
            IsTemplateSet = Slots.Count > 0;
        }

        public string Name 
        {
            get { return Page.Name; }
            set { Page.Name = value; }
        }

        public Microsoft.Office.Interop.Visio.Page Page { get; private set; }
        public bool IsTemplateSet { get; private set; }

        public bool HasSlots
        {
            get 
            {
                if (Slots != null)
                    return Slots.Count > 0;
                return false;
            }
        }

        public bool IsFull
        {
            get 
            {
                // Full means no slot is both unfilled and non-blank, so a page with no slots also
                // counts as full.
                return GetNextAvailableSlot() == null;
            }
        }

        public bool ResetNumbering 
        {
            get 
            {
                if (Page != null)
                {
                    // Only a stored value of 1 means true; a missing property or any other value
                    // gives false.
                    int? state = PageHelper.GetUserProperyAsInt(Page, "resetnumbering");
                    if (state.HasValue)
                        return state.Value == 1;
                }
                return false;
            }
            // Convert.ToInt32 writes true as 1 and false as 0, which matches what the getter
            // tests.
            private set { PageHelper.SetUserProperty(Page, "resetnumbering", Convert.ToInt32(value)); }
        }
#region Spawned Methods

        internal void ApplyTemplate(Microsoft.Office.Interop.Visio.Window template, Dictionary<int, string> textBoxes = null)
        {
            // Copying must come first so that InitializeSlots reads the pasted shapes; passing
            // true clears their text.
            CopyTemplate(template);
            InitializeSlots(true);

            // By this point the page's shapes have already been replaced, so the throw leaves the
            // copied content in place.
            if (!(Slots.Count > 0))
                throw new Exception("The selected template is invalid, no slots where found.  Ensure the selected file is a JALRITEC Template and that your Template Library setting is correct.");

            InitializeTextBoxes(textBoxes, true);
            IsTemplateSet = true;
        }

        /// <summary>
        /// Continues a running count across pages: the caller passes the last number used and gets
        /// back the new last number. Example: with count 4, the flag off and three filled,
        /// numbered, unskipped slots, those slots get 5, 6 and 7 and the method returns 7. With the
        /// flag on they get 1, 2 and 3. Slots are numbered in list order, not by Number.
        /// </summary>
        internal int UpdateNumbering(int count, bool letter)
        {
            if (ResetNumbering)
                count = 0;

            if (Page != null && Slots != null && Slots.Count > 0)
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

        internal Slot GetSlotForShape(Microsoft.Office.Interop.Visio.Shape shape)
        {
            if (Slots != null)
            {
                foreach (Slot slot in Slots)
                {
                    // The first slot in list order that holds the shape wins.
                    if (slot.HasShape(shape))
                        return slot;
                }
            }
            return null;
        }

        internal Slot GetNextAvailableSlot()
        {
            if (Slots != null)
                return Slots.FirstOrDefault(x => !x.IsFilled && !x.IsBlank);
            return null;
        }

        internal void CacheSlots()
        {
        }
#endregion

#region Helper Methods
        private void InitializeTextBoxes(Dictionary<int, string> textBoxes, bool clearText)
        {
            // Only keys found both on the page and in textBoxes get new text; other boxes keep
            // whatever GetTitleBoxShapes left after clearing.
            Dictionary<int, Microsoft.Office.Interop.Visio.Shape> boxes = TemplateHelper.GetTitleBoxShapes(Page, clearText);
            if (textBoxes != null)
            {
                foreach (KeyValuePair<int, Microsoft.Office.Interop.Visio.Shape> kvp in boxes)
                {
                    if (textBoxes.ContainsKey(kvp.Key))
                    {
                        kvp.Value.Text = textBoxes[kvp.Key];
                    }
                }
            }
        }

        private void InitializeSlots(bool clearText)
        {
            Slots = TemplateHelper.GetSlots(Page, clearText).ToList();
            List<System.Drawing.PointF> gridlines = TemplateHelper.GetTemplateGridlines(Page);

            // Gridline centers are set only when the page has gridlines.
            if (gridlines != null && gridlines.Count > 0)
            {
                foreach (Slot slot in Slots)
                {
                    slot.SetGridlineCenter(gridlines);
                }
            }
        }


        private void CopyTemplate(Microsoft.Office.Interop.Visio.Window template)
        {
            // With no window, document or pages, the method returns without changing anything.
            if (template != null && template.Document != null && template.Document.Pages != null && template.Document.Pages.Count > 0)
            {
                Microsoft.Office.Interop.Visio.Document doc = template.Document;
                Microsoft.Office.Interop.Visio.Pages docpages = doc.Pages;
                // Visio collections are 1-based, so index 1 is the first page.
                Microsoft.Office.Interop.Visio.Page page = docpages[1];

                Marshal.ReleaseComObject(docpages);
                Marshal.ReleaseComObject(doc);

                string srcTheme = page.PageSheet.CellsSRC[1, 25, 16].FormulaU;
                string destTheme = Page.PageSheet.CellsSRC[1, 25, 16].FormulaU;
                // These three cells are copied only when the first one differs between the source
                // page and this page.
                if (srcTheme != destTheme)
                {
                    Page.PageSheet.CellsSRC[1, 25, 16].FormulaU = srcTheme;
                    string themeColors = page.PageSheet.CellsSRC[1, 10, 1].FormulaU;
                    string themeEffects = page.PageSheet.CellsSRC[1, 10, 0].FormulaU;
                    Page.PageSheet.CellsSRC[1, 10, 1].FormulaU = themeColors;
                    Page.PageSheet.CellsSRC[1, 10, 0].FormulaU = themeEffects;
                }

                try
                {
                    // The user's clipboard is saved before the copy, and the finally block
                    // restores it even if the paste fails.
                    Clipboard.Store();
                    template.SelectAll();
                    Microsoft.Office.Interop.Visio.Selection selection = template.Selection;
                    DocumentHelper.Copy(selection, Microsoft.Office.Interop.Visio.VisCutCopyPasteCodes.visCopyPasteNoTranslate);
                    Marshal.ReleaseComObject(selection);

                    // Existing shapes are removed before pasting, so the page ends up holding only
                    // the copied shapes.
                    TemplateHelper.ClearAllShapes(Page);
                    PageHelper.SetUserProperty(Page,"MileNorSlots", "");
                    PageHelper.Paste(Page, Microsoft.Office.Interop.Visio.VisCutCopyPasteCodes.visCopyPasteNoTranslate);
                }
                finally
                {
                    Clipboard.Restore();
                }
            }
        }
#endregion

        /// <summary>
        /// Returns a new list, so callers can change it without touching Slots; it is empty when
        /// Slots is null.
        /// </summary>
        internal List<Slot> GetSlotsInReverse()
        {
            List<Slot> org = new List<Slot>();

            if(Slots != null)
            {
                org.AddRange(Slots.OrderByDescending(x => x.Number));
            }

            return org;
        }

        /// <summary>
        /// Same as GetSlotsInReverse but sorted by ascending Number.
        /// </summary>
        internal List<Slot> GetSlots()
        {
            List<Slot> org = new List<Slot>();

            if (Slots != null)
            {
                org.AddRange(Slots.OrderBy(x => x.Number));
            }

            return org;
        }

        internal void SetResetNumbering(bool reset)
        {
            // The property setter is private, so this method is the only way for other code to
            // change the flag.
            ResetNumbering = reset;
        }



        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }
        #endregion
    }
}
