/*
 * Reads and writes the User-section cells that tag Visio shapes as parts of numbered template
 * slots, and assembles slots from those tags. Setters create a named User row only when it is
 * missing, then write its value; getters return a default when the shape or cell is absent.
 * GetTemplateSlots walks a page's shapes, groups them by the number in User.MileNorValue and lets
 * TemplateSlot assign each a role from User.MileNorType. GetSlots turns the result into sorted
 * Slot objects. Other methods collect TitleBox shapes or text, read guides into alignment points,
 * and delete all shapes on a page.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Helpers;
using MileNor.Visio.Models;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MileNor.Visio.Helpers
{
    internal static class TemplateHelper
    {
        /// <summary>
        /// Row type that GetTemplateGridlines requires on row 1 of a shape's Guide section.
        /// </summary>
        private static readonly short infiniteLine = 141;
        /// <summary>
        /// Marks the shape as a PlayCard Slot Filename holder
        /// </summary>
        /// <param name="container">the shape or grouped shape is a Slot Filename holder</param>
        /// <param name="filename">The Slot's Filename</param>
        public static void SetFilename(this Shape container, string filename)
        {
            if (container != null)
            {
                // Reuses an existing User.MileNorFileName row, so repeated calls never add a
                // second one; AddNamedRow returns the new row's index.
                short index = 0;
                //Find the next available cell index that is not in use.
                if (container.get_CellExistsU("User.MileNorFileName", (short)VisExistsFlags.visExistsAnywhere) == 0)
                {
                    index = container.AddNamedRow((short)VisSectionIndices.visSectionUser, "MileNorFileName", (short)VisRowTags.visTagDefault);
                }
                else
                {
                    index = container.get_CellsRowIndex("User.MileNorFileName");
                }
                Cell cell = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, index, (short)VisCellIndices.visUserValue);
                // Stored via QuoteString and read back by GetFilename through UnQuoteString, so
                // the two must stay paired or a round trip could change the text.
                cell.FormulaU = filename.QuoteString();
                // Each Cell proxy is released right after use, so no COM reference outlives the
                // call.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
            }
        }

        /// <summary>
        /// Gets the filename stored in the Slot Filename holder
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static string GetFilename(this Shape container)
        {
            // Stays null when the container is null or has no User.MileNorFileName cell; callers
            // treat null and empty alike.
            string tmp = null;
            if (container != null)
            {
                if (container.get_CellExistsU("User.MileNorFileName", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    // The row index is looked up by name because the row may sit anywhere in the
                    // User section.
                    Cell cell = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, container.get_CellsRowIndex("User.MileNorFileName"), (short)VisCellIndices.visUserValue);
                    tmp = cell.FormulaU.UnQuoteString();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                }
            }
            return tmp;
        }


        /// <summary>
        /// Stores the flag as 1 or 0 in User.Flipped, adding the row on first use; GetIsFlippedLos
        /// reads it back.
        /// </summary>
        public static void SetIsFlippedLos(this Shape container, bool isFlippedLos)
        {
            if (container != null)
            {
                short index;
                //Find the next available cell index that is not in use.
                if (container.get_CellExistsU("User.Flipped", (short)VisExistsFlags.visExistsAnywhere) == 0)
                {
                    index = container.AddNamedRow((short)VisSectionIndices.visSectionUser, "Flipped", (short)VisRowTags.visTagDefault);
                }
                else
                {
                    index = container.get_CellsRowIndex("User.Flipped");
                }
                Cell cell = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, index, (short)VisCellIndices.visUserValue);
                // ResultIUForce writes the result even if the cell's formula is guarded.
                // Convert.ToInt32 maps true to 1 and false to 0.
                cell.ResultIUForce = System.Convert.ToInt32(isFlippedLos);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
            }
        }

        /// <summary>
        /// Gets the flipped flag stored in the Slot holder
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static bool GetIsFlippedLos(this Shape container)
        {
            // Defaults to false when the shape is null or carries no User.Flipped cell.
            bool isFlipped = false;
            if (container != null)
            {
                if (container.get_CellExistsU("User.Flipped", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    Cell cell = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, container.get_CellsRowIndex("User.Flipped"), (short)VisCellIndices.visUserValue);
                    // Any nonzero result reads as true, so 1 gives true and 0 gives false.
                    isFlipped = System.Convert.ToBoolean(cell.ResultIU);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                }
            }
            return isFlipped;
        }

        /// <summary>
        /// Same pattern as SetIsFlippedLos but on its own User.FlippedHash row, so the two flags
        /// are independent.
        /// </summary>
        public static void SetIsFlippedHash(this Shape container, bool isFlippedHash)
        {
            if (container != null)
            {
                short index;
                //Find the next available cell index that is not in use.
                if (container.get_CellExistsU("User.FlippedHash", (short)VisExistsFlags.visExistsAnywhere) == 0)
                {
                    index = container.AddNamedRow((short)VisSectionIndices.visSectionUser, "FlippedHash", (short)VisRowTags.visTagDefault);
                }
                else
                {
                    index = container.get_CellsRowIndex("User.FlippedHash");
                }
                Cell cell = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, index, (short)VisCellIndices.visUserValue);
                cell.ResultIUForce = System.Convert.ToInt32(isFlippedHash);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
            }
        }

        /// <summary>
        /// Gets the flipped hash flag stored in the Slot holder
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static bool GetIsFlippedHash(this Shape container)
        {
            // False when the shape is null or has no User.FlippedHash cell; otherwise any nonzero
            // result means true.
            bool isFlipped = false;
            if (container != null)
            {
                if (container.get_CellExistsU("User.FlippedHash", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    Cell cell = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, container.get_CellsRowIndex("User.FlippedHash"), (short)VisCellIndices.visUserValue);
                    isFlipped = System.Convert.ToBoolean(cell.ResultIU);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                }
            }
            return isFlipped;
        }

        /// <summary>
        /// Tags a shape as the Blank part of slot number value. User.MileNorValue holds the number
        /// and User.MileNorType holds the quoted type Blank, which is how GetTemplateSlots finds
        /// it.
        /// </summary>
        public static void SetAsBlank(this Shape blank, int value)
        {
            if (blank != null)
            {
                short index;
                //Find the next available cell index that is not in use.
                if (blank.get_CellExistsU("User.MileNorValue", (short)VisExistsFlags.visExistsAnywhere) == 0)
                {
                    index = blank.AddNamedRow((short)VisSectionIndices.visSectionUser, "MileNorValue", (short)VisRowTags.visTagDefault);
                }
                else
                {
                    index = blank.get_CellsRowIndex("User.MileNorValue");
                }
                Cell cell = blank.get_CellsSRC((short)VisSectionIndices.visSectionUser, index, (short)VisCellIndices.visUserValue);
                // Written as a bare number, not quoted, because GetTemplateSlots parses this
                // formula with int.TryParse. Value 3 gives formula 3 and slot 3.
                cell.FormulaU = value.ToString();


                // The index variable is reused for the type row, which is added if MileNorType is
                // missing and otherwise located by name.
                if (blank.get_CellExistsU("User.MileNorType", (short)VisExistsFlags.visExistsAnywhere) == 0)
                {
                    index = blank.AddNamedRow((short)VisSectionIndices.visSectionUser, "MileNorType", (short)VisRowTags.visTagDefault);
                }
                else
                {
                    index = blank.get_CellsRowIndex("User.MileNorType");
                }
                Cell tcell = blank.get_CellsSRC((short)VisSectionIndices.visSectionUser, index, (short)VisCellIndices.visUserValue);
                // GetTemplateSlots unquotes this Blank value, and TemplateSlot.SetShape routes it
                // to the Blank role.
                tcell.FormulaU = "Blank".QuoteString();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(tcell);
            }
        }


        /// <summary>
        /// Builds slots from a list of shape names parsed by TagSlot instead of from User cells.
        /// Each name whose tag Number is above zero gets a slot keyed by that number. Its Counter,
        /// Title, Container and Blank shapes are fetched from the Shapes collection by name.
        /// Container takes the Drawing role, so Resize is BestFit. Unlike the cell-based overload,
        /// no IsValid filter is applied.
        /// </summary>
        internal static Dictionary<int, TemplateSlot> GetTemplateSlots(Shapes shapes, IEnumerable<string> slotShapeNames, bool clearText)
        {
            try
            {
                Dictionary<int, TemplateSlot> slotList = new Dictionary<int, TemplateSlot>();
                // A null name list yields an empty dictionary.
                if (slotShapeNames != null)
                {
                    foreach (string name in slotShapeNames)
                    {
                        TagSlot tag = new TagSlot(name);
                        if(tag.Number > 0)
                        {
                            TemplateSlot slot = new TemplateSlot();
                            if (!string.IsNullOrEmpty(tag.CounterName))
                            {
                                slot.SetShape("Count", shapes[tag.CounterName], clearText);
                            }
                            if (!string.IsNullOrEmpty(tag.TitleName))
                            {
                                slot.SetShape("Title", shapes[tag.TitleName], clearText);
                            }
                            if (!string.IsNullOrEmpty(tag.ContainerName))
                            {
                                slot.SetShape("Drawing", shapes[tag.ContainerName], clearText);
                            }
                            if (!string.IsNullOrEmpty(tag.BlankName))
                            {
                                slot.SetShape("Blank", shapes[tag.BlankName], clearText);
                            }
                            // Add throws on a second name with the same Number, which sends
                            // control to the catch below.
                            slotList.Add(tag.Number, slot);
                        }
                    }
                }
                return slotList;
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a repeated number or a name the Shapes collection rejects,
                // is reported, and the cell-based scan is returned instead. Shapes handled before
                // the failure keep any text already cleared.
                MileNor.Core.Helpers.MessageHandler.HandleException("Visio", ex.Message, ex, true);
                return GetTemplateSlots(shapes, clearText);
            }
        }


        /// <summary>
        /// Returns the page's slots as Slot objects carrying the page ID, ordered by Number. ToList
        /// runs the projection before returning, so page.ID and the slot shapes are read during
        /// this call.
        /// </summary>
        public static IEnumerable<Slot> GetSlots(Page page, bool clearText = false)
        {
            Shapes shapes = page.Shapes;
            Dictionary<int, TemplateSlot> slots = GetTemplateSlots(shapes, clearText);
            // Only the Shapes collection proxy is released; the shapes held by each slot stay live
            // for the returned Slot objects.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            // Sorting is done here because the enumeration order of the Dictionary that
            // GetTemplateSlots returns is not guaranteed.
            return slots.Select(x => new Slot(page.ID)
            {
                Number = x.Key,
                Counter = x.Value.Counter,
                Title = x.Value.Title,
                Container = x.Value.Container,
                Resize = x.Value.Resize,
                Blank = x.Value.Blank,
                PlayInfo = x.Value.PlayInfo,
            }).OrderBy(y => y.Number).ToList();
        }


        /// <summary>
        /// Groups shapes by the integer in User.MileNorValue and gives each one a slot role from
        /// User.MileNorType. A number that ends with no Counter, Title, Container or Blank is
        /// dropped, so a page without tagged shapes yields an empty dictionary.
        /// </summary>
        public static Dictionary<int, TemplateSlot> GetTemplateSlots(Shapes shapes, bool clearText)
        {
            // A SortedDictionary keeps the numbers in ascending order while shapes from anywhere
            // on the page are merged into the same slot.
            SortedDictionary<int, TemplateSlot> slotDic = new SortedDictionary<int, TemplateSlot>();
            // Indexes run from 1 to Count because Visio collections are 1-based.
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape shape = shapes[i];
                //check if it has milenor user variable
                if (shape.get_CellExistsU("User.MileNorValue", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    //MileNorValue becomes the number on the Slot - Part of the key into dictionary
                    Cell numberCell = shape.get_CellsU("User.MileNorValue");
                    // The formula text itself is parsed. A plain number such as 3 yields slot 3,
                    // while an expression such as 1+2 fails TryParse and the shape is skipped.
                    string strVal = numberCell.FormulaU;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(numberCell);
                    int val;
                    if (int.TryParse(strVal, out val))
                    {
                        // A number's slot is created the first time the number is seen, so later
                        // shapes with the same number add roles to that same slot.
                        if (!slotDic.ContainsKey(val))
                        {
                            slotDic.Add(val, new TemplateSlot());
                        }
                        // A numbered shape with no MileNorType cell leaves its slot empty, and the
                        // IsValid filter at the end drops that slot unless another shape fills a
                        // role.
                        if (shape.get_CellExistsU("User.MileNorType", (short)VisExistsFlags.visExistsAnywhere) != 0)
                        {
                            Cell typeCell = shape.get_CellsU("User.MileNorType");
                            strVal = typeCell.FormulaU;
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(typeCell);
                            if (!string.IsNullOrEmpty(strVal))
                            {
                                string type = strVal.UnQuoteString();
                                // SetShape picks the role. For Counter, Title, Container and
                                // Blank, a later shape with the same number and role replaces an
                                // earlier one.
                                slotDic[val].SetShape(type, shape, clearText);
                            }
                            else
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                            }
                        }
                    }
                    else
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                }
                else
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }
            // Keeps only slots with at least one of Counter, Title, Container or Blank; a slot
            // holding only PlayInfo shapes is dropped.
            return slotDic.Where(x => x.Value.IsValid).ToDictionary(x => x.Key, x => x.Value);
        }


        /// <summary>
        /// Maps each TitleBox number to that shape's text. A match requires MileNorType to unquote
        /// to exactly TitleBox and MileNorValue to parse as an int. If two TitleBoxes share a
        /// number, the later one in page order wins. A null page gives an empty dictionary.
        /// </summary>
        public static Dictionary<int, string> GetTitleBoxesText(Page page)
        {
            Dictionary<int, string> dic = new Dictionary<int, string>();
            if (page != null)
            {
                Shapes shapes = page.Shapes;
                
                for(int j = 1; j <= shapes.Count; j++)
                {
                    Shape shape = shapes[j];
                    if (shape.get_CellExistsU("User.MileNorType", (short)VisExistsFlags.visExistsAnywhere) != 0)
                    {
                        Cell typeCell = shape.get_CellsU("User.MileNorType");
                        string strVal = typeCell.FormulaU;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(typeCell);
                        if (!string.IsNullOrEmpty(strVal))
                        {
                            string type = strVal.UnQuoteString();
                            if(type == "TitleBox")
                            {
                                if (shape.get_CellExistsU("User.MileNorValue", (short)VisExistsFlags.visExistsAnywhere) != 0)
                                {
                                    //MileNorValue becomes the number on the Slot - Part of the key into dictionary
                                    Cell valueCell = shape.get_CellsU("User.MileNorValue");
                                    strVal = valueCell.FormulaU;
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(valueCell);
                                    int val;
                                    if (int.TryParse(strVal, out val))
                                    {
                                        if (dic.ContainsKey(val))
                                        {
                                            dic[val] = shape.Text;
                                        }
                                        else
                                        {
                                            dic.Add(val, shape.Text);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Every shape proxy is released here because only its text is kept.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            }
            return dic;
        }

        /// <summary>
        /// Works like GetTitleBoxesText but returns the live Shape objects, optionally blanking
        /// their text first. Matched shapes are not released here, so the caller holds those COM
        /// references; every other shape is released. A repeated number keeps the later shape in
        /// the dictionary.
        /// </summary>
        public static Dictionary<int, Shape> GetTitleBoxShapes(Page page, bool clearText)
        {
            Dictionary<int, Shape> dic = new Dictionary<int, Shape>();
            if (page != null)
            {
                Shapes shapes = page.Shapes;

                for (int j = 1; j <= shapes.Count; j++)
                {
                    Shape shape = shapes[j];
                    bool keephandle = false;
                    if (shape.get_CellExistsU("User.MileNorType", (short)VisExistsFlags.visExistsAnywhere) != 0)
                    {
                        Cell typeCell = shape.get_CellsU("User.MileNorType");
                        string strVal = typeCell.FormulaU;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(typeCell);
                        if (!string.IsNullOrEmpty(strVal))
                        {
                            string type = strVal.UnQuoteString();
                            if (type == "TitleBox")
                            {
                                if (shape.get_CellExistsU("User.MileNorValue", (short)VisExistsFlags.visExistsAnywhere) != 0)
                                {
                                    //MileNorValue becomes the number on the Slot - Part of the key into dictionary
                                    Cell valueCell = shape.get_CellsU("User.MileNorValue");
                                    strVal = valueCell.FormulaU;
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(valueCell);
                                    int val;
                                    if (int.TryParse(strVal, out val))
                                    {
                                        // clearText empties the text of the shape in the document
                                        // itself, not just in the returned value.
                                        if (clearText)
                                            shape.Text = null;

                                        keephandle = true;
                                        if (dic.ContainsKey(val))
                                        {
                                            dic[val] = shape;
                                        }
                                        else
                                        {
                                            dic.Add(val, shape);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (!keephandle)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            }
            return dic;
        }

        /// <summary>
        /// Builds a selection of all shapes on the page with visSelModeSkipSuper and deletes it
        /// only when it is non-empty.
        /// </summary>
        public static void ClearAllShapes(Page page)
        {
            Selection selection = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper);
            if (selection.Count > 0)
            {
                selection.Delete();
            }
        }

        /// <summary>
        /// Collects guides from the page and returns every crossing of a horizontal guide with a
        /// non-horizontal one. A shape counts as a guide when its Guide section has exactly two
        /// rows and row 1 has the infiniteLine type. Angle 0 or 180 contributes the shape's PinY,
        /// and any other angle contributes its PinX. Cells that can't be read are skipped.
        /// </summary>
        internal static List<PointF> GetTemplateGridlines(Page page)
        {
            //Generate the AlignmentBox List
            List<double> alignPinX = new List<double>();
            List<double> alignPinY = new List<double>();

            if (page != null && page.Shapes != null)
            {
                //get all the shape on the page.
                foreach (Shape shape in page.Shapes)
                {
                    short count = shape.get_RowCount((short)VisSectionIndices.visSectionGuide);

                    if (count == 2)
                    {
                        if (shape.get_RowType((short)VisSectionIndices.visSectionGuide, 1) == infiniteLine)
                        {
                            double angle;
                            if(TryGetCell(shape, "Angle", out angle))
                            {
                                // Only exactly 0 and 180 count as horizontal; every other angle,
                                // not just vertical ones, goes to the PinX list.
                                if(angle == 0 || angle == 180)
                                {
                                    double pinY;
                                    if(TryGetCell(shape, "PinY", out pinY))
                                    {
                                        alignPinY.Add(pinY);
                                    }
                                }
                                else
                                {
                                    double pinX;
                                    if (TryGetCell(shape, "PinX", out pinX))
                                    {
                                        alignPinX.Add(pinX);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Builds the grid from all y-by-x combinations. Guides at y 1 and 3 with guides at x
            // 2, 4 and 6 give six points. If either list is empty, the result is empty.
            List<PointF> alignPoints = new List<PointF>();
            foreach (double y in alignPinY)
            {
                foreach (double x in alignPinX)
                {
                    alignPoints.Add(new PointF((float)x, (float)y));
                }
            }
            return alignPoints;
        }


        /// <summary>
        /// Returns true with the cell's ResultIU when the cell exists. Returns false and leaves
        /// value at double.MinValue when the cell does not exist or when any exception occurs.
        /// </summary>
        private static bool TryGetCell(Shape shape, string cell, out double value)
        {
            value = double.MinValue;
            try
            {
                if (shape.get_CellExistsU(cell, (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    value = shape.get_CellsU(cell).ResultIU;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
