/*
 * Presents a Visio drawing file as a play editor library whose items are its pages. Nothing is
 * opened until Items or LoadLibrary is used; then the file is copied to a temp folder, the copy is
 * opened hidden, and each page is resized to fit its contents and turned into a thumbnail item.
 * CloseLibrary releases the items, closes the copy and deletes it, while ReloadLibrary closes and
 * takes new settings, so the next load reads the new file.
 */
using MileNor.Core.Models;
using MileNor.Core.PlayEditing;
using MileNor.Visio.Helpers;
using Microsoft.Office.Interop.Visio;
using Document = Microsoft.Office.Interop.Visio.Document;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace MileNor.Visio.Models
{
    class PlayEditorDrawingsLibrary : IPlayEditorLibrary
    {
        private readonly IVApplication _application;
        private string _libraryFilename;
        private string _libraryFilenameCopy;
        private string _name;
        private int _zOrder;
        private IEnumerable<PlayEditorDrawingsItem> _items;
        private Document _library;

        internal PlayEditorDrawingsLibrary(IVApplication application, PlayLibrary library)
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
        /// Reads _items directly, so LoadLibrary or Items must have run first, and an empty item
        /// list makes Max throw; the largest thumbnail width and height are then capped by
        /// CheckSize.
        /// </summary>
        Size IPlayEditorLibrary.LargeImageSize
        {
            get
            {
                var width = _items.Max(x => ((IPlayEditorItem)x).Image.Width);
                var height = _items.Max(x => ((IPlayEditorItem)x).Image.Height);

                return CheckSize(width, height);
            }
        }
        Size IPlayEditorLibrary.MediumImageSize
        {
            get
            {
                // Half the largest width and height, e.g. 300 by 200 gives 150 by 100, then
                // capped.
                var width = _items.Max(x => ((IPlayEditorItem)x).Image.Width) / 2;
                var height = _items.Max(x => ((IPlayEditorItem)x).Image.Height) / 2;

                return CheckSize(width, height);
            }
        }
        Size IPlayEditorLibrary.SmallImageSize
        {
            get
            {
                // A quarter of the largest width and height by integer division, then capped.
                var width = _items.Max(x => ((IPlayEditorItem)x).Image.Width) / 4;
                var height = _items.Max(x => ((IPlayEditorItem)x).Image.Height) / 4;

                return CheckSize(width, height);
            }
        }
        /// <summary>
        /// Sizes of up to 255 on both sides stay as they are; otherwise the longer side becomes 255
        /// and the other keeps the ratio, e.g. 512 by 256 gives 255 by 127, and a square 300 by 300
        /// takes the else branch and gives 255 by 255.
        /// </summary>
        private Size CheckSize(int width, int height)
        {
            if (width > 255 || height > 255)
            {
                if (width > height)
                {
                    var ratio = (float)height / width;
                    width = 255;
                    height = (int)(255f * ratio);
                }
                else
                {
                    var ratio = (float)width / height;
                    height = 255;
                    width = (int)(255f * ratio);
                }
            }

            return new Size(width, height);
        }

        void IPlayEditorLibrary.LoadLibrary()
        {
            LoadLibraryInternal();
        }
        private void LoadLibraryInternal()
        {
            // Loads only once; later calls reuse _items until CloseLibrary clears it.
            if (_items == null)
            {
                InitializePages();
            }
        }
        void IPlayEditorLibrary.CloseLibrary()
        {
            CloseLibrary();
        }
        void IPlayEditorLibrary.ReloadLibrary(PlayLibrary settings)
        {
            // Settings are only stored here; since CloseLibrary cleared the document and items,
            // the new file is opened on the next load.
            CloseLibrary();
            _name = settings.Name;
            _libraryFilename = settings.FileName;
            _zOrder = settings.ZOrder;
        }
        private void CloseLibrary()
        {
            // Items are released before the document is closed, since each holds one of its pages.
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
                    // Marking the document saved lets it close without a save prompt; errors while
                    // closing are ignored so cleanup goes on.
                    _library.Saved = true;
                    _library.Close();

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(_library);
                }
                catch
                {
                }
                _library = null;

                try
                {
                    // The temp copy is deleted only after the document is closed, and a failed
                    // delete is ignored.
                    if (File.Exists(_libraryFilenameCopy)) File.Delete(_libraryFilenameCopy);
                }
                catch
                {

                }
            }
        }

        private void InitializePages()
        {
            if (_library == null)
            {
                // Visio opens a randomly named copy in a temp subfolder rather than the library
                // file itself, so each load gets its own file.
                var directory = Path.Combine(Path.GetTempPath(), "JALRITECPlayEditorDrawingsLibrary");
                if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
                _libraryFilenameCopy = Path.Combine(directory, Path.GetRandomFileName() + Path.GetExtension(_libraryFilename));

                File.Copy(_libraryFilename, _libraryFilenameCopy, true);

                var documents = _application.Documents;
                _library = documents.OpenEx(_libraryFilenameCopy, (short)(VisOpenSaveArgs.visOpenDontList | VisOpenSaveArgs.visOpenHidden));
                System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
            }

            var pages = _library.Pages;
            var items = new List<PlayEditorDrawingsItem>();

            if (pages.Count > 0)
            {
                var vPages = pages.Cast<Page>();
                foreach (var page in vPages)
                {
                    // Resizing pages changes the document, which is why Saved is set again after
                    // the loop.
                    page.ResizeToFitContents();
                    var image = PlayHelper.ToThumbnail(page);

                    items.Add(new PlayEditorDrawingsItem(this, page, image, PageHelper.GetPageSize(page)));
                }
            }

            _library.Saved = true;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);

            _items = items;
        }

        float IPlayEditorLibrary.ToInches(double asPoints)
        {
            throw new System.NotSupportedException();
        }
    }
}
