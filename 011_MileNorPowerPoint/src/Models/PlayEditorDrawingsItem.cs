/*
 * Represents one slide of a drawings library as a single placeable item whose content is every
 * shape on that slide. The constructor reads an Aspose slide to fix the item's name, bounding box
 * and thumbnail. The owning library later attaches the matching PowerPoint interop slide through
 * SetSlide. Copy, Flip and TryGetBackground then act on that interop slide. Positions can be
 * mirrored against the slide size, and Release frees the interop slide and the thumbnail.
 */
using Aspose.Slides;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.PowerPoint.Helpers;
using Office = Microsoft.Office.Core;
using PointF = System.Drawing.PointF;
using SizeF = System.Drawing.SizeF;
using Size = System.Windows.Size;

namespace MileNor.PowerPoint.Models
{
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    class PlayEditorDrawingsItem : IPlayEditorItem
    {
        /// <summary>
        /// PowerPoint interop slide, null until SetSlide runs; Copy and Flip use it without a null
        /// check, so it must be attached first.
        /// </summary>
        private PowerPoint.Slide _slidePPT;

        private readonly IPlayEditorLibrary _library;
        private readonly ISlide _slide;
        private readonly Image _image;
        /// <summary>
        /// Full slide dimensions, the frame that GetPosition and the flips mirror against.
        /// </summary>
        private readonly Size _slideSize;
        private readonly string _name;
        /// <summary>
        /// Top-left of the box around all shapes, or the slide centre when the slide has no shapes.
        /// </summary>
        private readonly PointF _position;
        private readonly SizeF _size;
        private readonly bool _canCopy;

        /// <summary>
        /// Top-left of the last copied range; stays (0,0) until a copy finds shapes.
        /// </summary>
        private PointF _copyLocation;

        internal PlayEditorDrawingsItem(IPlayEditorLibrary library, ISlide slide, Image image, SizeF size)
        {
            _library = library;
            _slide = slide;
            _image = image;
            _slideSize = new Size(size.Width, size.Height);
            // The name is the notes text when the slide has a notes slide with a text frame;
            // otherwise it falls back to "Slide" plus the slide number.
            if (_slide.NotesSlideManager.NotesSlide != null)
            {
                var notesSlide = _slide.NotesSlideManager.NotesSlide;
                if (notesSlide.NotesTextFrame != null)
                {
                    _name = notesSlide.NotesTextFrame.Text;
                }
                else
                {
                    _name = string.Format("Slide {0}", _slide.SlideNumber);
                }
            }
            else
            {
                _name = string.Format("Slide {0}", _slide.SlideNumber);
            }

            // The box spans every shape: for shapes at (10,20) sized 50x30 and at (100,5) sized
            // 20x10, x is 10, y is 5, the right edge is 120 and the bottom is 50, giving a 110x45
            // size.
            if (_slide.Shapes.Count > 0)
            {
                float x = _slide.Shapes.Min(s => s.X);
                float y = _slide.Shapes.Min(s => s.Y);
                float width = _slide.Shapes.Max(s => s.X + s.Width);
                float height = _slide.Shapes.Max(s => s.Y + s.Height);
                _position = new PointF(x, y);
                _size = new SizeF(width - x, height - y);
                _canCopy = true;
            }
            else
            {
                // A slide with no shapes centres on the slide, claims the whole slide size and
                // cannot be copied.
                _position = new PointF(size.Width / 2, size.Height / 2);
                _size = new SizeF(size.Width, size.Height);
                _canCopy = false;
            }
        }

        IPlayEditorLibrary IPlayEditorItem.Library
        {
            get { return _library; }
        }

        string IPlayEditorItem.Name
        {
            get { return _name; }
        }

        ItemType IPlayEditorItem.Type
        {
            get { return ItemType.Drawing; }
        }

        SizeF IPlayEditorItem.Size
        {
            get { return _size; }
        }

        Image IPlayEditorItem.Image
        {
            get { return _image; }
        }

        /// <summary>
        /// Lets the library pair this item with the interop slide that carries the same ID.
        /// </summary>
        internal long SlideId
        {
            get { return _slide.SlideId; }
        }

        /// <summary>
        /// Mirrors the box inside the slide: horizontal alone mirrors x, vertical alone mirrors
        /// both x and y, and both together mirror only y. With a slide 720 wide, x 100 and width
        /// 200, the mirrored x is 720 - 100 - 200 = 420.
        /// </summary>
        PointF IPlayEditorItem.GetPosition(bool horizontal, bool vertical, bool i)
        {
            float x = _position.X;
            float y = _position.Y;

            if (horizontal && !vertical) x = (float)_slideSize.Width - _position.X - _size.Width;
            if (vertical)
            {
                y = (float)_slideSize.Height - _position.Y - _size.Height;
                if (!horizontal) x = (float)_slideSize.Width - _position.X - _size.Width;
            }
            return new PointF(x, y);
        }

        bool IPlayEditorItem.CanCopy
        {
            get { return _canCopy; }
        }

        PointF IPlayEditorItem.GetCopyLocation()
        {
            return _copyLocation;
        }

        /// <summary>
        /// No layers are reported as locked, so the layer list given to Copy plays no part.
        /// </summary>
        IEnumerable<string> IPlayEditorItem.LockedLayers
        {
            get { return new List<string>(); }
        }

        bool IPlayEditorItem.Copy()
        {
            return CopyInternal();
        }

        bool IPlayEditorItem.Copy(IEnumerable<string> i)
        {
            return CopyInternal();
        }

        /// <summary>
        /// Range() with no arguments takes every shape on the interop slide. On a slide with
        /// shapes, the group's left and top are stored for GetCopyLocation before ShapeHelper.Copy
        /// gets the range. Both COM references are released on either path.
        /// </summary>
        private bool CopyInternal()
        {
            PowerPoint.Shapes drawings = _slidePPT.Shapes;
            PowerPoint.ShapeRange rng = drawings.Range();
            bool result = rng.Count > 0;
            if (result)
            {
                _copyLocation = new PointF(rng.Left, rng.Top);
                ShapeHelper.Copy(rng);
            }
            Marshal.ReleaseComObject(rng);
            Marshal.ReleaseComObject(drawings);
            return result;
        }

        /// <summary>
        /// The vertical flip is applied before the horizontal one, each over all shapes within the
        /// slide frame; with neither flag set nothing is touched.
        /// </summary>
        void IPlayEditorItem.Flip(bool horizontal, bool vertical)
        {
            if ((horizontal || vertical))
            {
                var drawings = _slidePPT.Shapes;
                if (vertical)
                {
                    ShapeHelper.FlipShapes(drawings, _slideSize, true);
                }
                if (horizontal)
                {
                    ShapeHelper.FlipShapes(drawings, _slideSize, false);
                }
                Marshal.ReleaseComObject(drawings);
            }
        }

        /// <summary>
        /// Frees the interop slide and the thumbnail; the item is not usable afterwards.
        /// </summary>
        void IPlayEditorItem.Release()
        {
            if (_slidePPT != null) Marshal.ReleaseComObject(_slidePPT);
            if (_image != null) _image.Dispose();
        }

        /// <summary>
        /// Produces a background image file and, through delete, tells the caller whether that file
        /// is a temporary it must remove.
        /// </summary>
        bool IPlayEditorItem.TryGetBackground(string defaultBackground, bool flip, out string backgroundFilename, out bool delete)
        {
            bool result = false;
            backgroundFilename = string.Empty;
            delete = true;
            PowerPoint.ShapeRange background = null;
            PowerPoint.FillFormat backgroundFill = null;
            if (_slidePPT != null)
            {
                background = _slidePPT.Background;
                backgroundFill = background.Fill;
                Marshal.ReleaseComObject(background);
            }
            // Only a picture fill is exported from the slide; any other fill, or no attached
            // slide, falls back to defaultBackground.
            if (backgroundFill != null && backgroundFill.Type == Office.MsoFillType.msoFillPicture)
            {
                Marshal.ReleaseComObject(backgroundFill);
                var shapes = _slidePPT.Shapes;
                var invisibles = new List<PowerPoint.Shape>();
                // Interop collections are one-based. Visible shapes are hidden so the export shows
                // only the background; shapes that are already hidden are released at once.
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    if (shape.Visible == Office.MsoTriState.msoTrue)
                    {
                        shape.Visible = Office.MsoTriState.msoFalse;
                        invisibles.Add(shape);
                    }
                    else
                    {
                        Marshal.ReleaseComObject(shape);
                    }
                }
                backgroundFilename = PlayFile.GetRandomFilePathForExtension(".png");
                _slidePPT.Export(backgroundFilename, "png");
                // Restores the shapes hidden above and releases them.
                foreach (var shape in invisibles)
                {
                    shape.Visible = Office.MsoTriState.msoTrue;
                    Marshal.ReleaseComObject(shape);
                }
                Marshal.ReleaseComObject(shapes);
                // The flipped image replaces the export; a failed delete of the unflipped export
                // is ignored.
                if (flip)
                {
                    string flippedFilename = FlipImage(backgroundFilename);
                    try
                    {
                        File.Delete(backgroundFilename);
                    }
                    catch { }
                    backgroundFilename = flippedFilename;
                }
                result = true;
                delete = true;
            }
            else
            {
                // A flipped default is a new temporary file, so it is marked for deletion; the
                // result is false when FlipImage had no file to read.
                if (flip)
                {
                    backgroundFilename = FlipImage(defaultBackground);
                    delete = true;
                    result = backgroundFilename != null;
                }
                else
                {
                    // The unflipped default is the caller's own file, so it is not marked for
                    // deletion, and success requires that it exists.
                    backgroundFilename = defaultBackground;
                    delete = false;
                    result = !string.IsNullOrEmpty(backgroundFilename) && File.Exists(backgroundFilename);
                }
            }
            return result;

        }

        internal void SetSlide(PowerPoint.Slide slide)
        {
            _slidePPT = slide;
        }

        /// <summary>
        /// Rotates the image 180 degrees, which mirrors both axes, into a random temporary path
        /// with the same extension; returns null for an empty or missing filename.
        /// </summary>
        private string FlipImage(string filename)
        {
            string tempFilename = null;
            if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
            {
                tempFilename = PlayFile.GetRandomFilePathForExtension(Path.GetExtension(filename));
                using (var image = Image.FromFile(filename))
                {
                    image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    image.Save(tempFilename);
                }
            }
            return tempFilename;
        }
    }
}
