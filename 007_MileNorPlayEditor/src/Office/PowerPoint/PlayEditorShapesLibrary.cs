/*
 * Loads a PowerPoint shape library. The .pptx is checked, copied under a randomized name to a temp
 * folder, and the copy is opened without a window; each shape on its first slide then becomes an
 * item. Opening and item creation are lazy: Items and LoadLibrary both go through
 * LoadLibraryInternal, which opens the file on demand and builds the items once. CloseLibrary
 * releases every item, closes the presentation and deletes the temp copy, and ReloadLibrary closes
 * before taking new settings and reopening.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;

namespace MileNor.PlayEditor.Office.PowerPoint;

internal class PlayEditorShapesLibrary : IPlayEditorLibrary
{
    private readonly _Application _application;

    private string _name;
    private string _libraryFilename;
    private string _libraryFilenameCopy;
    private int _zOrder;
    /// <summary>
    /// Built once per open by InitializeShapes; null when no library is open or the library has no
    /// slides.
    /// </summary>
    private IEnumerable<MileNor.PlayEditor.Office.PowerPoint.PlayEditorShapesItem> _items;
    /// <summary>
    /// Presentation opened from the temp copy; null until OpenLibrary succeeds and again after
    /// CloseLibrary.
    /// </summary>
    private Presentation _library = null;


    internal PlayEditorShapesLibrary(_Application application, PlayEditorLibrarySettings library)
    {
        _application = application;
        _name = library.Name;
        _libraryFilename = library.FileName;
        _zOrder = library.ZOrder;
    }

    public string Name => _name;
    string IPlayEditorLibrary.Filename => _libraryFilename;
    int IPlayEditorLibrary.ZOrder => _zOrder;
    string IPlayEditorLibrary.LibraryType => "ShapeLibrary";

    void IPlayEditorLibrary.SetZOrder(int zOrder)
    {
        _zOrder = zOrder;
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
    /// Only the presentation is reopened here; the items are rebuilt on the next Items or
    /// LoadLibrary call.
    /// </summary>
    void IPlayEditorLibrary.ReloadLibrary(PlayEditorLibrarySettings settings)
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
        // A failed open leaves _library null, so each later access tries to open it again.
        if (_library == null)
        {
            OpenLibrary();
        }

        if (_library != null && _items == null)
            InitializeShapes();
    }

    void IPlayEditorLibrary.CloseLibrary()
    {
        CloseLibrary();
    }

    /// <summary>
    /// The clone shares the application but starts unopened, and it makes its own temp copy once
    /// loaded.
    /// </summary>
    Interfaces.IPlayEditorLibrary IPlayEditorLibrary.Clone()
    {
        return new PlayEditorShapesLibrary(_application, new PlayEditorLibrarySettings
        {
            Name = _name,
            FileName = _libraryFilename,
            ZOrder = _zOrder,
        });
    }

    private void OpenLibrary()
    {
        // Each check below that fails shows a warning and returns with _library still null.
        var tempDir = Path.Combine(Path.GetTempPath(), "JALRITECPlayEditorShapesLibrary");

        if (!Directory.Exists(tempDir)) Directory.CreateDirectory(tempDir);

        var extension = Path.GetExtension(_libraryFilename);

        // The library is copied to the temp folder, keeping its own extension,
        // and PowerPoint opens that copy rather than the original.
        if (!string.Equals(extension, ".pptx", StringComparison.OrdinalIgnoreCase))
        {
            ServiceRegistry.MessageService.HandleWarning(
                $"The library file '{Path.GetFileName(_libraryFilename)}' is not a PowerPoint file ({extension}). Only .pptx files can be used as shape libraries in PowerPoint.");
            return;
        }

        if (!OneDriveHelper.TryEnsureLibraryFileReady(_libraryFilename, out var effectivePath, out var reason))
        {
            ServiceRegistry.MessageService.HandleWarning(reason);
            return;
        }

        if (OfficeFileCheck.IsDamagedPackage(effectivePath))
        {
            OfficeFileCheck.WarnDamaged(effectivePath);
            return;
        }

        // An 8-character hex suffix from a new GUID keeps copies unique; for example, "Plays.pptx"
        // becomes "Plays_3f2a9c1b.pptx".
        var text = Path.GetFileNameWithoutExtension(effectivePath) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + extension;
        _libraryFilenameCopy = Path.Combine(tempDir, text);
        if (!OneDriveHelper.TryCopyLocalFile(effectivePath, _libraryFilenameCopy, ref reason, 3, 500))
        {
            ServiceRegistry.MessageService.HandleWarning(reason);
            return;
        }

        // Up to three open attempts: COM errors on the first two wait 300 ms and then 600 ms
        // before retrying, and a third failure deletes the temp copy and throws with the HRESULT
        // in hex.
        for (var attempt = 0; attempt < 3; attempt++)
        {
            Presentations presentations = null;
            try
            {
                presentations = _application.Presentations;
                // The arguments open the copy as editable (ReadOnly false), untitled, and without
                // a window.
                _library = presentations.Open(_libraryFilenameCopy, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                LogLibraryOpenDiagnostics();
                ClearDocumentReadOnly();
                return;
            }
            catch (COMException ex)
            {
                if (attempt < 2)
                {
                    System.Threading.Thread.Sleep(300 * (attempt + 1));
                    continue;
                }

                if (File.Exists(_libraryFilenameCopy))
                {
                    try { File.Delete(_libraryFilenameCopy); } catch { /* leave it */ }
                }

                throw new InvalidOperationException(
                    $"PowerPoint could not open the library file '{Path.GetFileName(_libraryFilename)}'. This can occur when the file is on a cloud drive (Google Drive, OneDrive or SharePoint) and hasn't fully synced, or when PowerPoint is busy with another operation. Please ensure the file is available offline and try again. (0x{ex.HResult:X8})",
                    ex);
            }
            finally
            {
                // The Presentations collection is released on every attempt, including the one
                // that returns successfully.
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }
        }
    }

    // Logs what PowerPoint reported when it opened the library's temp copy.
    private void LogLibraryOpenDiagnostics()
    {
        if (_library == null) return;
        // Each property is read in its own try, so one failing read leaves "?" for that value
        // only.
        string presentationReadOnly = "?", finalFlag = "?", readOnlyRecommended = "?", fileAttributes = "?";
        try { presentationReadOnly = _library.ReadOnly.ToString(); } catch { }
        try { finalFlag = _library.Final.ToString(); } catch { }
        // ReadOnlyRecommended is reached through dynamic, so it is resolved at run time instead of
        // through the interop type.
        try { readOnlyRecommended = ((bool)((dynamic)_library).ReadOnlyRecommended).ToString(); } catch { }
        try { fileAttributes = File.GetAttributes(_libraryFilenameCopy).ToString(); } catch { }

        ServiceRegistry.MessageService.HandleInformation(
            $"Shapes library '{_name}' opened. ReadOnly={presentationReadOnly}, Final={finalFlag}, ReadOnlyRecommended={readOnlyRecommended}, CopyAttrs={fileAttributes}");
    }

    // Clears the Final and read-only-recommended flags on the opened copy and
    // warns when the library is still read-only afterwards.
    private void ClearDocumentReadOnly()
    {
        if (_library == null) return;
        try
        {
            if (_library.Final)
                _library.Final = false;
        }
        catch { /* best effort */ }
        try
        {
            ((dynamic)_library).ReadOnlyRecommended = false;
        }
        catch { /* best effort */ }

        try
        {
            // Checked after the flags are cleared, so the warning covers only the read-only state
            // that remains.
            if (_library.IsReadonly())
            {
                ServiceRegistry.MessageService.HandleWarning(
                    $"The shape library '{_name}' is read-only or protected, so shapes can't be added from it. Open the library file in PowerPoint and clear Protect Presentation → Mark as Final (or save a local editable copy), then try again.");
            }
        }
        catch { /* best effort */ }
    }

    private void CloseLibrary()
    {
        if (_items != null)
        {
            foreach (IPlayEditorItem x in _items)
            {
                x.Release();
            }

            _items = null;
        }

        if (_library != null)
        {
            _library.Close();
            Marshal.ReleaseComObject(_library);
            _library = null;
            // The temp copy is deleted only after Close, while the presentation no longer has the
            // file open.
            if (File.Exists(_libraryFilenameCopy)) File.Delete(_libraryFilenameCopy);
        }
    }

    private void InitializeShapes()
    {
        var slides = _library.Slides;

        if (slides.Count > 0)
        {
            // COM collections are 1-based, so this is the first slide; any later slides are
            // ignored.
            var slide = slides[1];
            var shapes = slide.Shapes;
            var enumerable = shapes.Cast<Shape>();
            var maxY = enumerable.Select(x => x.Height).DefaultIfEmpty(0f).Max();
            var maxX = enumerable.Select(x => x.Width).DefaultIfEmpty(0f).Max();
            // Every item gets the same square size, the largest width or height of any shape:
            // shapes of 40×90 and 120×30 give 120.
            int squareSize = (int)Math.Max(maxX, maxY);

            var items = new List<PlayEditorShapesItem>();
            foreach (var shape in enumerable)
            {
                // A shape whose item fails to build is reported and skipped, so the remaining
                // shapes still load.
                try { items.Add(new MileNor.PlayEditor.Office.PowerPoint.PlayEditorShapesItem(this, _application, shape, squareSize)); }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException($"A shape in the '{_name}' library could not be loaded and was skipped.", ex);
                }
            }
            // Reversed so that the last shape in the slide's collection is listed first.
            items.Reverse();
            _items = items;
            Marshal.ReleaseComObject(shapes);
        }

        Marshal.ReleaseComObject(slides);
    }

    /// <summary>
    /// PowerPoint measures in points, 72 per inch, so 144 points give 2 inches.
    /// </summary>
    float IPlayEditorLibrary.ToInches(double asPoints)
    {
        return (float)(asPoints / 72.0);
    }
}
