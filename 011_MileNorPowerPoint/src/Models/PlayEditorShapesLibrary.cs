/*
 * Exposes the shapes on the first slide of a presentation file as a library of items, one per
 * shape. Loading reads a temporary copy with Aspose to render a square thumbnail for each shape.
 * It then uses a hidden PowerPoint presentation, opened from a second temporary copy, to bind each
 * item to the interop shape with the same ID, dropping items that have no match. Thumbnail sizes
 * are fixed. Closing releases the items and the presentation. Reloading closes, takes new settings
 * and reopens the presentation at once, while the items are rebuilt on the next access.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Office = Microsoft.Office.Core;
using Aspose.Slides;
using MileNor.Core.PlayEditing;
using MileNor.Core.Models;
using MileNor.Core.Helpers;

namespace MileNor.PowerPoint.Models
{
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    class PlayEditorShapesLibrary : IPlayEditorLibrary
    {
        private readonly PowerPoint._Application _application;

        private string _name;
        private string _libraryFilename;
        private string _libraryFilenameCopy;
        private int _zOrder;

        /// <summary>
        /// An IList rather than an IEnumerable because initializeShapes removes unmatched items
        /// from it.
        /// </summary>
        private IList<PlayEditorShapesItem> _items;

        private PowerPoint.Presentation _library;

        internal PlayEditorShapesLibrary(PowerPoint._Application application, PlayLibrary library)
        {
            _application = application;
            _name = library.Name;
            _libraryFilename = library.FileName;
            _zOrder = library.ZOrder;
        }

        string IPlayEditorLibrary.Filename
        {
            get { return _libraryFilename; }
        }

        string IPlayEditorLibrary.Name
        {
            get { return _name; }
        }

        int IPlayEditorLibrary.ZOrder
        {
            get { return _zOrder; }
        }

        IEnumerable<IPlayEditorItem> IPlayEditorLibrary.Items
        {
            get
            {
                LoadLibraryInternal();
                return _items;
            }
        }

        /// <summary>
        /// Fixed at 128 square regardless of the shapes; the medium and small sizes below halve it
        /// twice.
        /// </summary>
        Size IPlayEditorLibrary.LargeImageSize
        {
            get { return new Size(128, 128); }
        }

        Size IPlayEditorLibrary.MediumImageSize
        {
            get { return new Size(64, 64); }
        }

        Size IPlayEditorLibrary.SmallImageSize
        {
            get { return new Size(32, 32); }
        }

        /// <summary>
        /// Here the presentation is reopened while _items stays null, so the next access rebuilds
        /// the items and binds them to this already open presentation.
        /// </summary>
        void IPlayEditorLibrary.ReloadLibrary(PlayLibrary settings)
        {
            CloseLibrary();
            _name = settings.Name;
            _libraryFilename = settings.FileName;
            _zOrder = settings.ZOrder;
            OpenLibrary();
        }

        void IPlayEditorLibrary.LoadLibrary()
        {
            LoadLibraryInternal();
        }

        private void LoadLibraryInternal()
        {
            // init is read before Initialize sets _items. Binding runs only after a fresh
            // Initialize and once the presentation is open; after ReloadLibrary the open step is
            // skipped, but binding still happens.
            bool init = _items == null;
            if (init) Initialize();
            if (_library == null)
            {
                OpenLibrary();
            }
            if (init) initializeShapes();
        }

        void IPlayEditorLibrary.CloseLibrary()
        {
            CloseLibrary();
        }

        /// <summary>
        /// Overwrites any previous copy with the same name and opens it read-only, untitled and
        /// without a window; both callers reach this only when no presentation is held.
        /// </summary>
        private void OpenLibrary()
        {
            string tempSubFolder = Path.Combine(Path.GetTempPath(), "JALRITECPlayEditorShapesLibrary");
            if (!Directory.Exists(tempSubFolder)) Directory.CreateDirectory(tempSubFolder);
            _libraryFilenameCopy = Path.Combine(tempSubFolder, Path.GetFileName(_libraryFilename));
            File.Copy(_libraryFilename, _libraryFilenameCopy, true);

            var libraries = _application.Presentations;
            _library = libraries.Open(_libraryFilenameCopy,
                  Office.MsoTriState.msoTrue, Office.MsoTriState.msoTrue, Office.MsoTriState.msoFalse);
            Marshal.ReleaseComObject(libraries);
        }

        private void CloseLibrary()
        {
            if (_items != null)
            {
                foreach (IPlayEditorItem item in _items)
                {
                    item.Release();
                }
                _items = null;
            }

            if (_library != null)
            {
                _library.Close();
                Marshal.ReleaseComObject(_library);
                _library = null;
                // The copy is removed only after the presentation is closed and released.
                if (File.Exists(_libraryFilenameCopy)) File.Delete(_libraryFilenameCopy);
            }
        }

        private void Initialize()
        {
            var items = new List<PlayEditorShapesItem>();
            string tempSubFolder = Path.Combine(Path.GetTempPath(), "JALRITECPlayEditorShapes");
            // Starts from an empty folder by deleting leftovers recursively; the non-recursive
            // delete at the end fails quietly if other files remain.
            if (Directory.Exists(tempSubFolder)) Directory.Delete(tempSubFolder, true);
            Directory.CreateDirectory(tempSubFolder);
            string folderedFilename = Path.Combine(tempSubFolder, Path.GetFileName(_libraryFilename));
            File.Copy(_libraryFilename, folderedFilename, true);
            try
            {
                using (var pres = new Presentation(folderedFilename))
                {
                    // Only the first slide is read. A file with no slides fails on this index; a
                    // slide with no shapes gives no items.
                    var firstSlide = pres.Slides[0];
                    float maxHeight = firstSlide.Shapes.Select(x => x.Height).DefaultIfEmpty(0f).Max();
                    float maxWidth = firstSlide.Shapes.Select(x => x.Width).DefaultIfEmpty(0f).Max();
                    // The thumbnail square is the largest height or width, truncated: a tallest
                    // shape of 80.6 and a widest of 120.3 give 120.
                    int size = (int)Math.Max(maxHeight, maxWidth);
                    // Items are listed from the last shape in the collection to the first.
                    foreach (IShape shape in firstSlide.Shapes.Reverse())
                    {
                        // A missing thumbnail is replaced by a white bitmap sized to the largest
                        // shape width and height.
                        var image = shape.GetThumbnail(ShapeThumbnailBounds.Appearance, 1, 1);
                        if (image == null)
                        {
                            image = new Bitmap((int)maxWidth, (int)maxHeight);
                            using (var g = Graphics.FromImage(image))
                            {
                                g.Clear(Color.White);
                            }
                        }
                        // Images.CenterForImageList places the thumbnail into the shared square
                        // size; only its result is kept, so the source image is disposed.
                        var center = Images.CenterForImageList(image, size);
                        image.Dispose();
                        items.Add(new PlayEditorShapesItem(this, shape, center));
                    }
                }
            }
            finally
            {
                try
                {
                    if (File.Exists(folderedFilename)) File.Delete(folderedFilename);
                    if (Directory.Exists(tempSubFolder)) Directory.Delete(tempSubFolder);
                }
                catch { }
            }
            _items = items;
        }

        private void initializeShapes()
        {
            var slides = _library.Slides;
            if (slides.Count > 0)
            {
                // Interop collections are one-based, so index 1 is the same first slide that
                // Aspose read at index 0.
                var slide = slides[1];
                var sliedes = slide.Shapes;
                var shapes = sliedes.Cast<PowerPoint.Shape>();
                var missing = new List<PlayEditorShapesItem>();
                foreach (var item in _items)
                {
                    // Shapes are matched by ID; a shape found in the Aspose read but not here puts
                    // its item in missing.
                    var shape = shapes.Where(x => x.Id == item.ShapId).FirstOrDefault();
                    if (shape != null)
                    {
                        item.SetShape(shape);
                    }
                    else
                    {
                        missing.Add(item);
                    }
                }

                // Removal waits until the loop ends, because changing a List while enumerating it
                // throws.
                foreach (var item in missing)
                {
                    _items.Remove(item);
                }

                Marshal.ReleaseComObject(sliedes);
            }
            Marshal.ReleaseComObject(slides);
        }

        float IPlayEditorLibrary.ToInches(double asPoints)
        {
            // There are 72 points per inch, so 36 points gives 0.5 inch.
            return (float)(asPoints / 72.0);
        }
    }
}
