/*
 * Presents a Visio stencil or drawing file as a play editor library whose items are the shapes on
 * its first page. OpenLibrary copies the file to a temp folder and opens the copy hidden; a .vssx
 * stencil instead becomes a new document on which every master is regrouped and dropped as a named
 * shape. InitializeShapes then strips the page's layers, combines rotated shapes and renders each
 * shape to a centred thumbnail item in NavOrder. CloseLibrary releases the items, closes the
 * document and deletes the copy; ToInches uses the page units recorded during loading.
 */
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.PlayEditing;
using MileNor.Visio.Helpers;
using Microsoft.Office.Interop.Visio;
using Document = Microsoft.Office.Interop.Visio.Document;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace MileNor.Visio.Models
{
    class PlayEditorShapesLibrary : IPlayEditorLibrary
    {
        private readonly IVApplication _application;
        private string _libraryFilename;
        private string _libraryFilenameCopy;
        private string _name;
        private int _zOrder;
        private string _pageUnit;
        private IEnumerable<PlayEditorShapesItem> _items;
        private Document _library;

        internal PlayEditorShapesLibrary(IVApplication application, PlayLibrary library)
        {
            _application = application;
            _name = library.Name;
            _libraryFilename = library.FileName;
            _zOrder = library.ZOrder;
        }

        string IPlayEditorLibrary.Filename => _libraryFilename;
        string IPlayEditorLibrary.Name => _name;
        int IPlayEditorLibrary.ZOrder => _zOrder;
        IEnumerable<IPlayEditorItem> IPlayEditorLibrary.Items
        {
            get
            {
                LoadLibraryInternal();
                return _items;
            }
        }

        /// <summary>
        /// Thumbnail sizes are fixed here rather than derived from the images.
        /// </summary>
        Size IPlayEditorLibrary.LargeImageSize => new Size(128, 128);
        Size IPlayEditorLibrary.MediumImageSize => new Size(64, 64);
        Size IPlayEditorLibrary.SmallImageSize => new Size(32, 32);

        void IPlayEditorLibrary.LoadLibrary()
        {
            LoadLibraryInternal();
        }
        private void LoadLibraryInternal()
        {
            // Opening and building items are separate steps, so after ReloadLibrary, which opens
            // the new file at once, only the items are built here.
            if (_library == null)
            {
                OpenLibrary();
            }

            if (_items == null)
            {
                InitializeShapes();
            }
        }
        void IPlayEditorLibrary.CloseLibrary()
        {
            CloseLibrary();
        }
        void IPlayEditorLibrary.ReloadLibrary(PlayLibrary settings)
        {
            CloseLibrary();
            _name = settings.Name;
            _libraryFilename = settings.FileName;
            _zOrder = settings.ZOrder;

            OpenLibrary();
        }

        private void OpenLibrary()
        {
            var directory = Path.Combine(Path.GetTempPath(), "JALRITECPlayEditorShapesLibrary");
            if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
            // Each open uses a new random file name in a temp subfolder, so Visio only works on
            // the copy.
            _libraryFilenameCopy = Path.Combine(directory, Path.GetRandomFileName() + Path.GetExtension(_libraryFilename));

            File.Copy(_libraryFilename, _libraryFilenameCopy, true);

            var documents = _application.Documents;
            // The extension check is case-sensitive: only a lowercase ".vssx" takes the stencil
            // path, and anything else is opened as a document.
            if (Path.GetExtension(_libraryFilenameCopy) == ".vssx")
            {
                // AddEx creates a new document from the stencil copy, hidden and not listed, in
                // the default measurement system.
                _library = documents.AddEx(_libraryFilenameCopy, VisMeasurementSystem.visMSDefault, (short)(VisOpenSaveArgs.visOpenDontList | VisOpenSaveArgs.visOpenHidden), 0);

                var pages = _library.Pages;
                var page = pages[1];

                var element = _library.Masters;
                if (element.Count > 0)
                {
                    // Masters are numbered from 1. When a master's first shape is a group with
                    // sub-shapes, its nested groups and then the group itself are ungrouped, and
                    // all the master's shapes are regrouped into one group.
                    for (int i = 1; i <= element.Count; i++)
                    {
                        var master = element[i];
                        var msElements = master.Shapes;
                        if (msElements.Count > 0)
                        {
                            var msShape = msElements[1];
                            var element2 = msShape.Shapes;
                            if (element2.Count > 0)
                            {
                                element2.UngroupShapes();
                                msShape.Ungroup();

                                var selection = master.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper);
                                selection.Group();
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                            }

                            System.Runtime.InteropServices.Marshal.ReleaseComObject(element2);
                        }

                        // Each master is dropped at its own diagonal offset on the first page,
                        // e.g. the third at (30, 30).
                        var dropped = page.Drop(master, i * 10, i * 10);
                        // The "Master." prefix is renamed to "JALRITEC.Master."; other names are
                        // kept as they are.
                        if (master.Name.StartsWith("Master."))
                        {
                            dropped.Name = master.Name.Replace("Master.", "JALRITEC.Master.");
                        }
                        else
                        {
                            dropped.Name = master.Name;
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(dropped);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(msElements);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(master);
                    }
                }

                // Marking the document saved keeps these edits from prompting a save when it
                // closes.
                _library.Saved = true;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(element);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
            }
            else
            {
                _library = documents.OpenEx(_libraryFilenameCopy, (short)(VisOpenSaveArgs.visOpenDontList | VisOpenSaveArgs.visOpenHidden));
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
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
                try
                {
                    _library.Saved = true;
                    _library.Close();

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(_library);
                } catch
                {
                }

                _library = null;

                if (File.Exists(_libraryFilenameCopy))
                {
                    try
                    {
                        File.Delete(_libraryFilenameCopy);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void InitializeShapes()
        {
            var pages = _library.Pages;
            var items = new List<PlayEditorShapesItem>();

            if (pages.Count > 0)
            {
                var page = pages[1];
                // Only the first page is used; its measurement units are stored for ToInches,
                // which has no unit before this runs.
                _pageUnit = page.GetPageMeasurementUnits();
                var oldLayers = PageHelper.GetLayerNames(page, true);
                foreach (var layer in oldLayers)
                {
                    page.RemoveLayer(layer);
                }

                var shapes = page.Shapes;
                if (shapes.Count > 0)
                {
                    var shapeHelpers = new List<VisioShapeHelper>();
                    // Each shape is wrapped with its 1-based index before any shape is replaced,
                    // so the list keeps one entry per original shape.
                    for (int i = 1; i <= shapes.Count; i++)
                    {
                        shapeHelpers.Add(new VisioShapeHelper(shapes[i], i));
                    }

                    foreach (var shapeHelper in shapeHelpers)
                    {
                        // A shape with a non-zero Angle is selected alone and combined; the code
                        // takes the last shape on the page as the result, points the helper at it
                        // and gives back the original name.
                        if (shapeHelper.Angle != 0)
                        {
                            // Visio reports true as -1, and line style and cap are read before
                            // combining so they can be checked on the result.
                            var isArc = shapeHelper.Shape.OneD == -1;
                            var lineStyle = shapeHelper.Shape.GetLineStyle();
                            var capStyle = shapeHelper.Shape.GetLineCapStyle();

                            var selection = page.CreateSelection(VisSelectionTypes.visSelTypeEmpty, VisSelectMode.visSelModeSkipSuper);
                            selection.Select(shapeHelper.Shape, (short)VisSelectArgs.visSelect);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeHelper.Shape);

                            selection.Combine();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);

                            shapeHelper.Shape = page.Shapes[page.Shapes.Count] ;
                            shapeHelper.Shape.Name = shapeHelper.Name;

                            // When a one-dimensional shape had line style 23 and cap 0 before
                            // combining, cap 0 is set again on the combined shape.
                            if (isArc && lineStyle == 23 && capStyle == 0)
                            {
                                shapeHelper.Shape.SetLineCap(0);
                            }
                        }
                    }

                    // One square thumbnail size serves every item: the larger of the biggest
                    // height and width times 96, truncated, e.g. 0.5 and 1.25 give 120.
                    var height = shapeHelpers.Max(x => x.Height);
                    var width = shapeHelpers.Max(x => x.Width);
                    var size = (int)(Math.Max(height, width) * 96);

                    // Items are built in NavOrder, not in page order.
                    foreach (var shapeHelper in shapeHelpers.OrderBy(x => x.NavOrder))
                    {
                        var image = shapeHelper.Shape.ShapeToBitmap();
                        // When ShapeToBitmap returns null, a white bitmap sized from the largest
                        // width and height, at least 1 by 1, is used instead.
                        if (image == null)
                        {
                            image = new Bitmap(Math.Max(1, (int)(width * 96)), Math.Max(1, (int)(height * 96)));
                            using (var graphics = Graphics.FromImage(image))
                            {
                                graphics.Clear(System.Drawing.Color.White);
                            }
                        }

                        // The source image is disposed right after CenterForImageList, and only
                        // the returned image goes into the item.
                        var imageListImage = Images.CenterForImageList(image, size);
                        image.Dispose();
                        items.Add(new PlayEditorShapesItem(this, shapeHelper.Shape, imageListImage));
                    }
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
            }

            // Combining shapes and removing layers change the document, so it is marked saved
            // again before it can be closed.
            if (!_library.Saved) _library.Saved = true;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);

            _items = items;
        }

        /// <summary>
        /// Converts a point value with Visio's ConvertResult into the unit recorded from the first
        /// page in InitializeShapes.
        /// </summary>
        public float ToInches(double asPoints)
        {
            return (float)_application.ConvertResult(asPoints, "pt", _pageUnit);
        }
    }
}
