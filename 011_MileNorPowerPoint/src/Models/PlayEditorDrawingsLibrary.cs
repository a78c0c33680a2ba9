/*
 * Exposes a presentation file as a library of drawing items, one per slide, loaded on first use.
 * Loading first reads a temporary copy with Aspose to build each item's thumbnail, name and
 * bounding box. It then opens a second temporary copy in the running PowerPoint application and
 * attaches each interop slide to the item with the same slide ID. Closing releases the items,
 * closes that presentation and deletes its copy. Reloading closes the library and takes new
 * settings, leaving the next Items access to load again.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Office = Microsoft.Office.Core;
using Aspose.Slides;
using MileNor.Core.PlayEditing;
using MileNor.Core.Models;

namespace MileNor.PowerPoint.Models
{
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    class PlayEditorDrawingsLibrary : IPlayEditorLibrary
    {
        private readonly PowerPoint._Application _application;

        private string _libraryFilename;
        private string _libraryFilenameCopy;
        private string _name;
        private int _zOrder;

        /// <summary>
        /// Null until loaded and again after closing; LoadLibraryInternal uses null as its cue to
        /// load.
        /// </summary>
        private IEnumerable<PlayEditorDrawingsItem> _items;

        /// <summary>
        /// Hidden PowerPoint presentation opened from _libraryFilenameCopy and kept open so the
        /// items can work on their slides.
        /// </summary>
        private PowerPoint.Presentation _library;

        internal PlayEditorDrawingsLibrary(PowerPoint._Application application, PlayLibrary library)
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
        /// The width and height come from the largest thumbnail width and the largest height, which
        /// may belong to different items; the items must already be loaded.
        /// </summary>
        Size IPlayEditorLibrary.LargeImageSize
        {
            get
            {
                int width = _items.Max(x => ((IPlayEditorItem)x).Image.Width);
                int height = _items.Max(x => ((IPlayEditorItem)x).Image.Height);
                return new Size(width, height);
            }
        }

        /// <summary>
        /// Half the largest size, using integer division: 960x540 gives 480x270, and the quarter
        /// size below gives 240x135.
        /// </summary>
        Size IPlayEditorLibrary.MediumImageSize
        {
            get
            {
                int width = _items.Max(x => ((IPlayEditorItem)x).Image.Width) / 2;
                int height = _items.Max(x => ((IPlayEditorItem)x).Image.Height) / 2;
                return new Size(width, height);
            }
        }

        Size IPlayEditorLibrary.SmallImageSize
        {
            get
            {
                int width = _items.Max(x => ((IPlayEditorItem)x).Image.Width) / 4;
                int height = _items.Max(x => ((IPlayEditorItem)x).Image.Height) / 4;
                return new Size(width, height);
            }
        }

        void IPlayEditorLibrary.LoadLibrary()
        {
            LoadLibraryInternal();
        }

        private void LoadLibraryInternal()
        {
            // Initialize must run before initializeSlides, which walks the items that Initialize
            // creates.
            if (_items == null)
            {
                Initialize();
                initializeSlides();
            }
        }

        void IPlayEditorLibrary.ReloadLibrary(PlayLibrary settings)
        {
            CloseLibrary();
            _name = settings.Name;
            _libraryFilename = settings.FileName;
            _zOrder = settings.ZOrder;
        }

        void IPlayEditorLibrary.CloseLibrary()
        {
            CloseLibrary();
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

            // The temporary copy is deleted only after the presentation is closed and released;
            // the temp folder is kept.
            if (_library != null)
            {
                _library.Close();
                Marshal.ReleaseComObject(_library);
                _library = null;
                if (File.Exists(_libraryFilenameCopy)) File.Delete(_libraryFilenameCopy);
            }
        }

        private void Initialize()
        {
            var items = new List<PlayEditorDrawingsItem>();
            // Aspose reads its own copy, which is deleted in the finally block along with the
            // folder; removing the folder fails quietly if anything else remains in it.
            string tempSubFolder = Path.Combine(Path.GetTempPath(), "JALRITECPlayEditorDrawings");
            if (!Directory.Exists(tempSubFolder)) Directory.CreateDirectory(tempSubFolder);
            string folderedFilename = Path.Combine(tempSubFolder, Path.GetFileName(_libraryFilename));
            File.Copy(_libraryFilename, folderedFilename, true);
            try
            {
                using (var pres = new Presentation(folderedFilename))
                {
                    foreach (ISlide slide in pres.Slides)
                    {
                        var image = slide.GetThumbnail();
                        // pres.SlideSize.Size becomes each item's slide frame for mirroring
                        // positions.
                        items.Add(new PlayEditorDrawingsItem(this, slide, image, pres.SlideSize.Size));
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

        private void initializeSlides()
        {
            // The interop presentation is opened only once, and later loads reuse it. Open makes
            // it read-only, untitled and without a window.
            if (_library == null)
            {
                string tempSubFolder = Path.Combine(Path.GetTempPath(), "JALRITECPlayEditorDrawingsLibrary");
                if (!Directory.Exists(tempSubFolder)) Directory.CreateDirectory(tempSubFolder);
                _libraryFilenameCopy = Path.Combine(tempSubFolder, Path.GetFileName(_libraryFilename));
                File.Copy(_libraryFilename, _libraryFilenameCopy, true);

                var libraries = _application.Presentations;
                _library = libraries.Open(_libraryFilenameCopy,
                      Office.MsoTriState.msoTrue, Office.MsoTriState.msoTrue, Office.MsoTriState.msoFalse);
                Marshal.ReleaseComObject(libraries);
            }

            var slides = _library.Slides;
            if (slides.Count > 0)
            {
                // The cast is lazy, so each item's search walks the slides collection again; an
                // item with no matching ID gets a null slide.
                var sliedes = slides.Cast<PowerPoint.Slide>();
                foreach (var item in _items)
                {
                    var slide = sliedes.Where(x => x.SlideID == item.SlideId).FirstOrDefault();
                    item.SetSlide(slide);
                }
            }
            Marshal.ReleaseComObject(slides);
        }

        float IPlayEditorLibrary.ToInches(double asPoints)
        {
            // There are 72 points per inch, so 144 points gives 2 inches.
            return (float)(asPoints / 72.0);
        }
    }
}
