/*
 * Represents one page of a drawing library as an item the play editor can show and copy. The
 * library builds it from a page, a thumbnail and the page size, and the constructor fixes
 * position, size and whether copying is possible. Both Copy methods select shapes on the page,
 * record the centre of their bounding box for GetCopyLocation, and hand the selection to
 * DocumentHelper.Copy. Release frees the page COM object and the thumbnail when the library
 * closes.
 */
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Visio.Helpers;
using Microsoft.Office.Interop.Visio;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PointF = System.Drawing.PointF;

namespace MileNor.Visio.Models
{
    class PlayEditorDrawingsItem : IPlayEditorItem
    {
        private PlayEditorDrawingsLibrary _library;
        private Page _page;
        private string _name;
        private Image _image;
        private System.Windows.Size _pageSize;
        private readonly PointF _position;
        private readonly SizeF _size;
        private readonly bool _canCopy;
        private PointF _copyLocation;

        /// <summary>
        /// The same flags go to both bounding box calls, so copy and shape locations are measured
        /// alike.
        /// </summary>
        private static readonly short flags = 24579;

        public PlayEditorDrawingsItem(PlayEditorDrawingsLibrary library, Page page, Image image, System.Windows.Size pageSize)
        {
            _library = library;
            _page = page;
            _image = image;
            _pageSize = pageSize;
            _name = page.Name;

            // A page with shapes takes its pin and size from SizePosition; an empty page falls
            // back to the page centre and full page size, e.g. an 8.5 by 11 page gives position
            // (4.25, 5.5), and it cannot be copied.
            if (_page.Shapes.Count > 0)
            {
                var position = new SizePosition(page, false);
                _position = new PointF((float)position.PinX.Value, (float)position.PinY.Value);
                _size = new SizeF((float)position.Width.Value, (float)position.Height.Value);
                _canCopy = true;
            }
            else
            {
                _position = new PointF((float)(pageSize.Width / 2d), (float)(pageSize.Height / 2d));
                _size = new SizeF((float)pageSize.Width, (float)pageSize.Height);
                _canCopy = false;
            }
        }

        IPlayEditorLibrary IPlayEditorItem.Library => _library;
        string IPlayEditorItem.Name => _name;
        ItemType IPlayEditorItem.Type => ItemType.Drawing;
        SizeF IPlayEditorItem.Size => _size;
        Image IPlayEditorItem.Image => _image;
        bool IPlayEditorItem.CanCopy => _canCopy;

        private void SetCopyLocation(Selection selection)
        {
            // The location is half the sum of the first and third outputs, and of the second and
            // fourth, e.g. 2 and 6 give 4.
            selection.VisualBoundingBox(flags, out double vbX, out double vbY, out double vbWidth, out double vbHeight);
            var x = (float)(vbWidth + vbX) / 2.0f;
            var y = (float)(vbHeight + vbY) / 2.0f;
            _copyLocation = new PointF(x, y);
        }
        private PointF GetShapeLocation(Shape selection)
        {
            selection.VisualBoundingBox(flags, out double vbX, out double vbY, out double vbWidth, out double vbHeight);
            var x = (float)(vbWidth + vbX) / 2.0f;
            var y = (float)(vbHeight + vbY) / 2.0f;
            return new PointF(x, y);
        }

        PointF IPlayEditorItem.GetCopyLocation()
        {
            return _copyLocation;
        }
        IEnumerable<string> IPlayEditorItem.LockedLayers => _page.GetLayerNames(true);

        bool IPlayEditorItem.Copy()
        {
            var pageShapes = _page.Shapes;
            // On an empty page nothing is selected or copied, _copyLocation keeps its earlier
            // value, and false tells the caller nothing was copied.
            var hasShapes = pageShapes.Count > 0;
            if (hasShapes)
            {
                // Puts every shape on the page into one selection; its COM object is released once
                // the copy is done.
                var selection = ((IVPage)_page).CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper);

                SetCopyLocation(selection);
                DocumentHelper.Copy(selection, VisCutCopyPasteCodes.visCopyPasteNormal);

                System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pageShapes);
            return hasShapes;
        }
        bool IPlayEditorItem.Copy(IEnumerable<string> existingLayers)
        {
            var pageShapes = _page.Shapes;
            var drawingLayers = _page.GetLayerNames(true);
            // Merges the page's layer names with the caller's without duplicates and leaves out
            // "SKIP"; shapes in any remaining layer are left out of the copy.
            var usedLayers = drawingLayers.Union(existingLayers).Where(x => x != "SKIP");
            var selection = ((IVPage)_page).CreateSelection(VisSelectionTypes.visSelTypeEmpty, VisSelectMode.visSelModeSkipSuper);
            // Visio collections start at 1, so the loop runs from 1 to Count inclusive; each
            // shape's COM reference is released after the check, whether or not it was selected.
            for (int i = 1; i <= pageShapes.Count; i++)
            {
                var shape = pageShapes[i];
                if (!shape.ShapeIsInLayer(usedLayers))
                {
                    var point = GetShapeLocation(shape);
                    selection.Select(shape, (short)VisSelectArgs.visSelect);
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
            // When no shape qualifies, nothing is copied, the copy location stays as before, and
            // false is returned.
            var hasShapes = selection.Count > 0;
            if (hasShapes)
            {
                SetCopyLocation(selection);
                DocumentHelper.Copy(selection, VisCutCopyPasteCodes.visCopyPasteNormal);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pageShapes);
            return hasShapes;
        }
        void IPlayEditorItem.Flip(bool horizontal, bool vertical)
        {
        }
        PointF IPlayEditorItem.GetPosition(bool horizontal, bool vertical, bool a)
        {
            return new PointF(_position.X, _position.Y);
        }
        void IPlayEditorItem.Release()
        {
            // Fields are nulled after release, so a second call does nothing.
            if (_page != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_page);
                _page = null;
            }

            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }
        bool IPlayEditorItem.TryGetBackground(string defaultBackground, bool flip, out string backgroundFilename, out bool delete)
        {
            throw new System.NotSupportedException();
        }
    }
}
