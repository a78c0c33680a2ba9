/*
 * Wraps Visio page COM operations: user properties stored on the page sheet, clipboard pastes that
 * retry on one transient error, line lookup, layer management (lock, hide, delete, measure), and
 * the page size, orientation and unit cells. Intermediate COM objects such as the page sheet,
 * Layers collections and cells are released with Marshal.ReleaseComObject after use. Methods that
 * return a Shape or Layer pass ownership of it to the caller. Checks by layer name go through
 * LayerExists first, then GetLayer or DeleteLayer, so a missing layer is skipped and not looked up
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VIO = Microsoft.Office.Interop.Visio;
using MileNor.Core.Helpers;
using System.Windows;
using MileNor.Visio.Models;
using System.Runtime.InteropServices;
using Application = System.Windows.Forms.Application;
using Microsoft.Office.Interop.Visio;

namespace MileNor.Visio.Helpers
{
	static class PageHelper
	{
        /// <summary>
        /// Section, row and cell indices used with CellsSRC to reach the page width and height
        /// cells in the page sheet.
        /// </summary>
        const short pageSection = (short)VIO.VisSectionIndices.visSectionObject;
        const short pageRow = (short)VIO.VisRowIndices.visRowPage;
        const short pageWidthCell = (short)VIO.VisCellIndices.visPageWidth;
        const short pageHeightCell = (short)VIO.VisCellIndices.visPageHeight;

        /// <summary>
        /// Returns null for a null page or an empty property, so callers must null-check rather
        /// than expect an empty sequence.
        /// </summary>
        public static IEnumerable<string> GetUserPropertyAsStringList(VIO.Page page, string property)
        {
            if(page != null)
            {
                string customProperty = ShapeHelper.GetUserProperyAsString(page.PageSheet, property);
                if(!string.IsNullOrEmpty(customProperty))
                {
                    // The ':' separator matches the join used by the Slot overload of
                    // SetUserProperty, so a value written there splits back into one tag per slot.
                    return customProperty.Split(':');
                }
            }

            return null;
        }

        /// <summary>
        /// Stores the id in the page sheet user property "WizardId"; GetWizardId reads the same key
        /// back.
        /// </summary>
        public static void SetWizardId(this VIO.Page page, string id)
        {
            PageHelper.SetUserProperty(page, "WizardId", id);
        }

        public static string GetWizardId(this VIO.Page page)
        {
            return PageHelper.GetUserProperyAsString(page, "WizardId");
        }

        /// <summary>
        /// Null slots are skipped. The page is used without a null check, unlike the other
        /// SetUserProperty overloads.
        /// </summary>
        public static void SetUserProperty(VIO.Page page, string name, IEnumerable<Slot> slots)
        {
            List<string> tags = new List<string>();
            foreach(Slot slot in slots)
            {
                if(slot != null)
                {
                    tags.Add(slot.ToTag());
                }
            }

            // With no non-null slots nothing is written, so any existing value for the property
            // stays as it was rather than being cleared.
            if(tags.Count > 0)
            {
                VIO.Shape pageSheet = page.PageSheet;
                ShapeHelper.SetUserProperty(pageSheet, name, string.Join(":", tags));
                Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Returns null when the page is null; otherwise the result comes from ShapeHelper on the
        /// page sheet, which is released afterwards.
        /// </summary>
        public static string GetUserProperyAsString(VIO.Page page, string property)
        {
            string value = null;
            if (page != null)
            {
                VIO.Shape shape = page.PageSheet;
                value = ShapeHelper.GetUserProperyAsString(shape, property);
                Marshal.ReleaseComObject(shape);
            }
            return value;
        }

        /// <summary>
        /// Same pattern as the string getter, but null can also mean ShapeHelper found no integer
        /// value.
        /// </summary>
        public static int? GetUserProperyAsInt(VIO.Page page, string property)
        {
            int? value = null;
            if (page != null)
            {
                VIO.Shape shape = page.PageSheet;
                value = ShapeHelper.GetUserProperyAsInt(shape, property);
                Marshal.ReleaseComObject(shape);
            }
            return value;
        }

        public static void SetUserProperty(VIO.Page page, string property, string value)
        {
            if (page != null)
            {
                VIO.Shape pageSheet = page.PageSheet;
                ShapeHelper.SetUserProperty(pageSheet, property, value);
                Marshal.ReleaseComObject(pageSheet);
            }
        }

        public static void SetUserProperty(VIO.Page page, string property, int value)
        {
            if (page != null)
            {
                VIO.Shape pageSheet = page.PageSheet;
                ShapeHelper.SetUserProperty(pageSheet, property, value);
                Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Retries Page.Paste while it fails with one specific COM error code, up to 10 retries,
        /// pumping the message loop between tries. Any other COM error, or the 11th matching
        /// failure, ends the loop.
        /// </summary>
        public static void Paste(VIO.Page page, VIO.VisCutCopyPasteCodes code)
        {
            int attempts = 0;
            while(true)
            {
                try
                {
                    page.Paste(code);
                    break;
                }
                catch(COMException e)
                {
                    attempts++;
                    // Only this exact HRESULT is treated as retryable; the unchecked cast is
                    // needed because the value is above int.MaxValue.
                    const int RetryErrorCode = unchecked((int)0x86DB098E);
                    if (attempts <= 10 && e.ErrorCode == RetryErrorCode)
                    {
                        // Application.DoEvents lets pending Windows messages run before the paste
                        // is tried again, with no delay in between.
                        Application.DoEvents();
                        continue;
                    }
                    string processName;
                    // When the clipboard owner process can be found, its name becomes the message
                    // of a new exception that wraps the COM error. Otherwise the original
                    // exception is rethrown.
                    if (MileNor.Core.Helpers.Clipboard.TryGetClipboardProcessInfo(out processName))
                    {
                        throw new Exception(processName, e);
                    }
                    throw e;
                }
            }
        }

        /// <summary>
        /// Same retry loop as Paste, but pastes at the given drawing coordinates.
        /// </summary>
        public static void PasteToLocation(this VIO.Page page, double xPos, double yPos, int compensateForTopLayerScale)
        {
            int attempts = 0;
            while (true)
            {
                try
                {
                    page.PasteToLocation(xPos, yPos, compensateForTopLayerScale);
                    break;
                }
                catch (COMException e)
                {
                    attempts++;
                    const int RetryErrorCode = unchecked((int)0x86DB098E);
                    if (attempts <= 10 && e.ErrorCode == RetryErrorCode)
                    {
                        Application.DoEvents();
                        continue;
                    }
                    string processName;
                    if (MileNor.Core.Helpers.Clipboard.TryGetClipboardProcessInfo(out processName))
                    {
                        throw new Exception(processName, e);
                    }
                    throw e;
                }
            }
        }

        /// <summary>
        /// Gathers every shape that ShapeHelper reports as a line and that is not on any of the
        /// ignored layers. The caller owns the returned shapes and must release them; all others
        /// are released here.
        /// </summary>
        public static IEnumerable<VIO.Shape> GetLines(VIO.Page page, IEnumerable<string> ignoreLayers)
        {
            List<VIO.Shape> lines = new List<VIO.Shape>();
            VIO.Shapes shapes = page.Shapes;
            var allShapes = ShapeHelper.GetAllShapes(shapes);
            // Only the Shapes collection is released here; the shapes in allShapes are handled one
            // by one in the loop.
            Marshal.ReleaseComObject(shapes);

            foreach (VIO.Shape shape in allShapes)
            {

                if(ShapeHelper.IsLine(shape) && !ShapeHelper.InLayer(shape, ignoreLayers))
                {
                    lines.Add(shape);
                }
                else
                {
                    Marshal.ReleaseComObject(shape);
                }
            }

            return lines;
        }

        /// <summary>
        /// Clears the lock cell of every layer on the page, so locked layers can be edited or
        /// deleted afterwards. A null page or layer collection is ignored.
        /// </summary>
        public static void UnlockLayers(this VIO.Page fromPage)
        {
            if(fromPage != null)
            {
                VIO.Layers layers = fromPage.Layers;
                if(layers != null)
                {
                    // Visio layer collections are 1-based, so the loop runs from 1 to Count
                    // inclusive.
                    for (int position = 1; position <= layers.Count; position++)
                    {
                        VIO.Layer layer = layers[position];
                        if(layer != null)
                        {
                            VIO.Cell locked = layer[(short)VIO.VisCellIndices.visLayerLock];
                            locked.ResultIU = 0;
                            Marshal.ReleaseComObject(layer);
                        }
                    }
                    Marshal.ReleaseComObject(layers);
                }
            }
        }

        /// <summary>
        /// With locked true, returns only layers whose lock cell reads 1, special layers included.
        /// With locked false, returns every layer except "Do.Not.Print.Layer" and
        /// "Display.Ends.Layer".
        /// </summary>
        public static IEnumerable<string> GetLayerNames(this VIO.Page page, bool locked = false)
        {
            List<string> layerNames = new List<string>();
            VIO.Layers layers = page.Layers;
            for(int position = 1; position <= layers.Count; position++)
            {
                VIO.Layer layer = layers[position];
                if(layer != null)
                {
                    // In locked mode the two special layers are not filtered out, because only the
                    // lock state decides.
                    if(locked)
                    {
                        VIO.Cell lockedCell = layer[(short)VIO.VisCellIndices.visLayerLock];
                        if(lockedCell != null)
                        {
                            if(lockedCell.ResultIU == 1)
                            {
                                layerNames.Add(layer.NameU);
                            }
                            Marshal.ReleaseComObject(lockedCell);
                        }
                    }
                    else if(layer.NameU != "Do.Not.Print.Layer" && layer.NameU != "Display.Ends.Layer")
                    {
                        layerNames.Add(layer.NameU);
                    }

                    Marshal.ReleaseComObject(layer);
                }
            }
            Marshal.ReleaseComObject(layers);

            return layerNames;
        }

        /// <summary>
        /// Always deletes "Display.Ends.Layer" if present, then each named field layer that exists.
        /// DeleteLayer also deletes the shapes assigned to those layers.
        /// </summary>
        public static void RemoveLayers(this VIO.Page page, IEnumerable<string> fieldLayers = null)
        {
            if(page != null)
             {
                // The existence check comes first because DeleteLayer fetches the layer by name
                // without a check.
                if(LayerExists(page, "Display.Ends.Layer"))
                {
                    DeleteLayer(page, "Display.Ends.Layer");
                }

                if (fieldLayers != null)
                {
                    foreach (string layerName in fieldLayers)
                    {
                        if (LayerExists(page, layerName))
                        {
                            DeleteLayer(page, layerName);
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Finds or creates "Do.Not.Print.Layer" and sets its print cell to 0 each time, so an
        /// existing layer is also excluded from printing. The caller must release the returned
        /// layer.
        /// </summary>
        public static VIO.Layer GetDoNotPrintPageLayer(this VIO.Page page)
        {
            VIO.Layer layer;

            if (LayerExists(page, "Do.Not.Print.Layer"))
            {
                layer = GetLayer(page, "Do.Not.Print.Layer");
            }
            else
            {
                layer = PageHelper.AddLayer(page, "Do.Not.Print.Layer");
            }

            layer[(short)VIO.VisCellIndices.visLayerPrint].ResultIU = 0;

            return layer;
        }

        /// <summary>
        /// Check if layer exists then check it is visible
        /// </summary>
        /// <param name="page"></param>
        /// <param name="layerName"></param>
        /// <returns></returns>
        public static bool LayerIsVisible(VIO.Page page, string layerName)
        {
            // A missing layer counts as not visible; a visible cell value of 1 is the only visible
            // state.
            bool visible = false;
            if( LayerExists(page, layerName))
            {
                VIO.Layer layer = GetLayer(page, layerName);
                visible = layer[visLayerVisible].ResultIU == 1;
                Marshal.ReleaseComObject(layer);
            }

            return visible;
        }

        /// <summary>
        /// No-op when the layer does not exist; otherwise sets its visible cell to 0.
        /// </summary>
        public static void HideLayer(VIO.Page page, string layerName)
        {
            if (LayerExists(page, layerName))
            {
                VIO.Layer layer = GetLayer(page, layerName);
                layer[visLayerVisible].ResultIU = 0;
                Marshal.ReleaseComObject(layer);
            }
        }

        /// <summary>
        /// Matches on the universal name (NameU) with exact, case-sensitive string equality and
        /// stops at the first match.
        /// </summary>
        private static bool LayerExists(VIO.Page page, string layerName)
        {
            bool exists = false;
            VIO.Layers layers = page.Layers;
            for (int position = 1; position <= layers.Count; position++)
            {
                VIO.Layer layer = page.Layers[position];
                if(layer.NameU == layerName)
                {
                    exists = true;
                    break;
                }
                Marshal.ReleaseComObject(layer);
            }

            return exists;
        }

        /// <summary>
        /// Adds the layer and returns it to the caller, who must release it; only the Layers
        /// collection is released here.
        /// </summary>
        public static VIO.Layer AddLayer(VIO.Page page, string layerName)
        {
            VIO.Layers layers = page.Layers;
            VIO.Layer layer = layers.Add(layerName);
            Marshal.ReleaseComObject(layers);

            return layer;
        }

        /// <summary>
        /// Indexes the collection by name and assumes the layer exists; callers check LayerExists
        /// first.
        /// </summary>
        private static VIO.Layer GetLayer(VIO.Page page, string layerName)
        {
            VIO.Layers layers = page.Layers;
            VIO.Layer layer = layers[layerName];
            Marshal.ReleaseComObject(layers);

            return layer;
        }

        /// <summary>
        /// Safe to call when the layer is absent; when present, the layer and the shapes assigned
        /// to it are deleted.
        /// </summary>
        public static void RemoveLayer(VIO.Page page, string layerName)
        {
            if(LayerExists(page, layerName))
            {
                DeleteLayer(page, layerName);
            }
        }

        /// <summary>
        /// Removes from the selection every shape on the named layer; the shapes stay on the page.
        /// </summary>
        public static void RemoveLayerFromSelection(VIO.Selection selection, string layerName)
        {
            // Runs from Count down to 1 so that deselecting a shape does not shift the indices
            // still to be visited.
            for (int position = selection.Count; position > 0; position--)
            {
                VIO.Shape shape = selection[position];
                if (ShapeHelper.InLayer(shape, layerName))
                {
                    selection.Select(shape, (short)VIO.VisSelectArgs.visDeselect);
                }
                Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// Returns the union of the bounding rectangles of the shapes on each existing named layer,
        /// or null when no layer exists or all are empty.
        /// </summary>
        public static Rect? GetLayerBounds(VIO.Page page, IEnumerable<string> layerNames)
        {
            Rect? result = null;
            foreach (string layerName in layerNames)
            {
                if (PageHelper.LayerExists(page, layerName))
                {
                    VIO.Layer layer = PageHelper.GetLayer(page, layerName);
                    VIO.Selection selection = page.CreateSelection(VIO.VisSelectionTypes.visSelTypeByLayer,
                        VIO.VisSelectMode.visSelModeSkipSuper, layer);
                    if (selection.Count > 0)
                    {
                        SizePosition shapeSP = new SizePosition(selection, false);
                        if (result != null)
                        {
                            // Example: bounds (0,0,2,2) and (3,1,1,1) as x, y, width, height union
                            // to (0,0,4,2).
                            result = Rect.Union(result.Value, shapeSP.RectBounds);
                        }
                        else
                        {
                            result = shapeSP.RectBounds;
                        }

                        // Deselecting before release leaves the selection object empty.
                        selection.DeselectAll();
                    }

                    Marshal.ReleaseComObject(selection);
                    Marshal.ReleaseComObject(layer);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the page scale formula and returns its unit part, for example "mm" from "25.4 mm".
        /// Falls back to "in" when the formula is empty or does not split into exactly two
        /// space-separated parts.
        /// </summary>
        public static string GetPageMeasurementUnits(this VIO.Page page)
        {
            VIO.Shape pageSheet = page.PageSheet;
            if (pageSheet != null)
            {
                VIO.Cell pageCell = pageSheet.CellsSRC[pageSection, pageRow, (short)VIO.VisCellIndices.visPageScale];
                string value = pageCell.FormulaU;
                Marshal.ReleaseComObject(pageCell);
                Marshal.ReleaseComObject(pageSheet);

                if (!string.IsNullOrEmpty(value))
                {
                    string[] values = value.Split(' ');
                    if (values.Length == 2)
                    {
                        return values[1];
                    }
                }
            }

            return "in";
        }

        /// <summary>
        /// Writes the integer as the formula of the print-properties orientation cell; a null page
        /// sheet is skipped.
        /// </summary>
        public static void SetPageOrientation(VIO.Page page, int orientation)
        {
            VIO.Shape pageSheet = page.PageSheet;
            if (pageSheet != null)
            {
                VIO.Cell pageCell = pageSheet.CellsSRC[pageSection, (short)VIO.VisRowIndices.visRowPrintProperties, (short)VIO.VisCellIndices.visPrintPropertiesPageOrientation];
                pageCell.FormulaU = orientation.ToString();
                Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Reads the same orientation cell as SetPageOrientation, truncated to int.
        /// </summary>
        public static int GetPageOrientation(VIO.Page page)
        {
            VIO.Shape pageSheet = page.PageSheet;
            VIO.Cell pageCell = pageSheet.CellsSRC[pageSection, (short)VIO.VisRowIndices.visRowPrintProperties, (short)VIO.VisCellIndices.visPrintPropertiesPageOrientation];
            int orientation = (int)pageCell.ResultIU;
            Marshal.ReleaseComObject(pageCell);
            Marshal.ReleaseComObject(pageSheet);

            return orientation;
        }

        /// <summary>
        /// Writes height and width as inch formulas, for example Size(11, 8.5) gives "8.5 in" for
        /// height and "11 in" for width. The Force variants write even when the cells are guarded.
        /// </summary>
        public static void SetPageSizeInInches(VIO.Page page, Size size)
        {
            VIO.Shape pageSheet = page.PageSheet;
            if (pageSheet != null)
            {
                VIO.Cell heightCell = pageSheet.CellsSRC[pageSection, pageRow, pageHeightCell];
                heightCell.FormulaForce = string.Format("{0} in", size.Height);

                VIO.Cell widthCell = pageSheet.CellsSRC[pageSection, pageRow, pageWidthCell];
                widthCell.FormulaForce = string.Format("{0} in", size.Width);

                // Fixed values for the drawing size type and drawing resize type cells, forced
                // like the size cells.
                VIO.Cell sameWidthCell = pageSheet.CellsSRC[pageSection, pageRow, (short)VIO.VisCellIndices.visPageDrawSizeType];
                sameWidthCell.ResultIUForce = 3;

                VIO.Cell ratioCell = pageSheet.CellsSRC[pageSection, pageRow, (short)VIO.VisCellIndices.visPageDrawResizeType];
                ratioCell.ResultIUForce = 2;

                Marshal.ReleaseComObject(ratioCell);
                Marshal.ReleaseComObject(sameWidthCell);
                Marshal.ReleaseComObject(heightCell);
                Marshal.ReleaseComObject(widthCell);
                Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Returns width and height in Visio internal units (inches), read from the page sheet.
        /// </summary>
        public static Size GetPageSize(this VIO.Page page)
        {
            VIO.Shape pageSheet = page.PageSheet;
            VIO.Cell heightCell = pageSheet.CellsSRC[pageSection, pageRow, pageHeightCell];
            double height = heightCell.ResultIU;
            VIO.Cell widthCell = pageSheet.CellsSRC[pageSection, pageRow, pageWidthCell];
            double width = widthCell.ResultIU;
            Marshal.ReleaseComObject(widthCell);
            Marshal.ReleaseComObject(heightCell);
            Marshal.ReleaseComObject(pageSheet);

            return new Size(width, height);
        }

        /// <summary>
        /// Uses get_ItemU, so the name is matched as a universal name, and sets the lock cell to 1.
        /// </summary>
        public static void LockLayer(this VIO.Page page, string layerName)
        {
            VIO.Layers layers = page.Layers;
            VIO.Layer layer = layers.get_ItemU(layerName);
            if(layer != null)
            {
                VIO.Cell locked = layer[(short)VIO.VisCellIndices.visLayerLock];
                locked.ResultIU = 1;
                Marshal.ReleaseComObject(locked);
                Marshal.ReleaseComObject(layer);
            }
            Marshal.ReleaseComObject(layers);
        }

        /// <summary>
        /// Same lookup as LockLayer but sets the lock cell to 0.
        /// </summary>
        public static void UnLockLayer(VIO.Page page, string layerName)
        {
            VIO.Layers layers = page.Layers;
            VIO.Layer layer = layers.get_ItemU(layerName);
            if (layer != null)
            {
                VIO.Cell locked = layer[(short)VIO.VisCellIndices.visLayerLock];
                locked.ResultIU = 0;
                Marshal.ReleaseComObject(locked);
                Marshal.ReleaseComObject(layer);
            }
            Marshal.ReleaseComObject(layers);
        }

        #region private methods

        /// <summary>
        /// Cell index of a layer's visible flag, used by LayerIsVisible, HideLayer and
        /// RemoveLayerFromShapes.
        /// </summary>
        private static short visLayerVisible = (short)VIO.VisCellIndices.visLayerVisible;

        /// <summary>
        /// Unlocks the layer first, so that a locked layer can still be deleted.
        /// </summary>
        private static void DeleteLayer(VIO.Page page, string layerName)
        {
            VIO.Layers layers = page.Layers;
            VIO.Layer layer = layers.get_ItemU(layerName);
            layer[(short)VIO.VisCellIndices.visLayerLock].ResultIU = 0;
            // An argument of 1 tells Visio to delete the shapes assigned to the layer along with
            // it.
            layer.Delete(1);
            Marshal.ReleaseComObject(layer);
            Marshal.ReleaseComObject(layers);
        }

        /// <summary>
        /// Returns the layer with the given universal name, adding it when none matches; the caller
        /// owns the result.
        /// </summary>
        private static VIO.Layer GetPageLayer(VIO.Page page, string layerName)
        {
            VIO.Layer result = null;
            VIO.Layers layers = page.Layers;
            for (int position = 1; position <= layers.Count; position++)
            {
                VIO.Layer layer = page.Layers[position];
                if (layer.NameU == layerName)
                {
                    result = layer;
                    break;
                }
                Marshal.ReleaseComObject(layer);
            }
            if (result == null)
            {
                result = page.Layers.Add(layerName);
            }

            Marshal.ReleaseComObject(layers);

            return result;
        }

        /// <summary>
        /// Sends every top-level shape on a locked layer to the back of the z-order, in page index
        /// order.
        /// </summary>
        internal static void SendLockedLayersToBack(VIO.Page page)
        {
            IEnumerable<string> lockedLayers = GetLayerNames(page, true);
            VIO.Shapes shapes = page.Shapes;
            for(int position = 1; position <= shapes.Count; position++)
            {
                VIO.Shape shape = shapes[position];
                if(ShapeHelper.ShapeIsInLayer(shape, lockedLayers))
                {
                    shape.SendToBack();
                }
                Marshal.ReleaseComObject(shape);
            }
            Marshal.ReleaseComObject(shapes);
        }

        /// <summary>
        /// Returns the first top-level shape whose Name equals shapeName exactly. A found shape is
        /// handed to the caller, who must release it; on failure value is null.
        /// </summary>
        internal static bool TryGetShapeByName(VIO.Page page, string shapeName, out VIO.Shape value)
        {
            bool found = false;
            value = null;
            VIO.Shapes shapes = page.Shapes;
            for(int position = 1; position <= shapes.Count; position++)
            {
                VIO.Shape shape = shapes[position];
                if(shape.Name == shapeName)
                {
                    found = true;
                    value = shape;
                    break;
                }

                Marshal.ReleaseComObject(shape);
            }

            Marshal.ReleaseComObject(shapes);

            return found;
        }

        /// <summary>
        /// Deletes every layer whose visible cell is 0, keeping the shapes that were assigned to
        /// those layers.
        /// </summary>
        internal static void RemoveLayerFromShapes(VIO.Page page)
        {
            if(page != null)
            {
                VIO.Layers layers = page.Layers;
                if(layers != null)
                {
                    // Iterates from Count down so that deleting a layer does not shift the indices
                    // still to be visited.
                    for(int position = layers.Count; position > 0; position--)
                    {
                        VIO.Layer layer = layers[position];
                        if(layer != null)
                        {
                            VIO.Cell visible = layer[PageHelper.visLayerVisible];
                            if(visible.ResultIU == 0)
                            {
                                // An argument of 0 removes only the layer and leaves its shapes on
                                // the page, unlike DeleteLayer.
                                layer.Delete(0);
                            }
                            Marshal.ReleaseComObject(visible);
                            Marshal.ReleaseComObject(layer);
                        }
                    }
                    Marshal.ReleaseComObject(layers);
                }
            }
        }

        #endregion
    }
}
