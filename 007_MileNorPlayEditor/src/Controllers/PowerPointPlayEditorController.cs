/*
 * Adapts a PowerPoint application to the play editor controller contract. Library loading reads
 * entries from the registered play editor settings, keeps only .pptx files, and wraps each entry
 * as a shapes or drawings library bound to the same application. Reload and settings lookup find
 * entries by library name. EditLibrary opens a library file and brings the chosen item into view,
 * releasing every COM object it acquires. Export calls go through the registry's export service
 * and then report the written files to the play index.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Models;
using MileNor.PlayEditor.Models;
using MileNor.PlayEditor.Interfaces;
using IPlayEditorItem = MileNor.PlayEditor.Interfaces.IPlayEditorItem;
using IPlayEditorLibrary = MileNor.PlayEditor.Interfaces.IPlayEditorLibrary;
using IPlayEditorController = MileNor.PlayEditor.Interfaces.IPlayEditorController;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MileNor.Core;

namespace MileNor.PlayEditor.Controllers
{
    /// <summary>
    /// Class that defines standard functionality for a PlayEditor.
    /// </summary>
    public class PowerPointPlayEditorController : IPlayEditorController
    {
        #region Private Fields

        /// <summary>
        /// Every library this controller creates receives this same application instance, so they
        /// all act on one PowerPoint process.
        /// </summary>
        private readonly Microsoft.Office.Interop.PowerPoint._Application _app;
        /// <summary>
        /// The expression body builds a new one-element collection on each read. Only .pptx is
        /// accepted, and LoadPlayEditorLibraries compares it case-insensitively.
        /// </summary>
        private IEnumerable<string> _supportedExtensions => [".pptx"];
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="app">The PowerPoint application instance.</param>
        /// <exception cref="ArgumentNullException">Thrown if the PowerPoint application reference is null.</exception>
        public PowerPointPlayEditorController(Microsoft.Office.Interop.PowerPoint._Application app)
        {
            // Rejecting null here lets every other member use _app without checking it.
            _app = app ?? throw new ArgumentNullException(nameof(app), "PowerPoint application instance cannot be null.");
        }

        #endregion Constructors

        #region IPlayEditorController Interface

        /// <summary>
        /// Each read queries the live application, so the count follows whichever presentation is
        /// currently active.
        /// </summary>
        int IPlayEditorController.ActiveFilePageCount => _app.GetActiveSlideCount();
        string IPlayEditorController.OfficeType => "ppt";
        IEnumerable<string> IPlayEditorController.SupportedExtensions => _supportedExtensions;
        /// <summary>
        /// Returns an empty list, never null, when libraryType is empty, selectedLibrary is null,
        /// or the type name is unrecognised.
        /// </summary>
        IEnumerable<IPlayEditorLibrary> IPlayEditorController.LoadPlayEditorLibraries(string libraryType, JALRITECLibrary selectedLibrary)
        {
            if (!string.IsNullOrEmpty(libraryType) && selectedLibrary != null)
            {
                var settings = ServiceRegistry.Get<IPlayEditorSettings>();
                // Settings already receive the supported extensions, but the result is filtered
                // again by file name. For example, "Plays.PPTX" gives ".PPTX", which matches
                // ".pptx" under OrdinalIgnoreCase and is kept, while "Plays.vsdx" is dropped.
                var libraries = settings.GetPlayEditorSettingsForJALRITECLibrary(libraryType, selectedLibrary, _supportedExtensions)
                    .Where(x => _supportedExtensions.Contains(Path.GetExtension(x.FileName), StringComparer.OrdinalIgnoreCase));

                // Type names are compared exactly, so "shapelibrary" falls through to the empty
                // result.
                if (libraryType == "ShapeLibrary")
                {
                    // ToList creates each library wrapper once. Without it, every enumeration by
                    // the caller would construct new wrappers over the same files.
                    return libraries.Select(x => new Office.PowerPoint.PlayEditorShapesLibrary(_app, x)).ToList();
                }
                else if (libraryType == "DrawingLibrary")
                {
                    return libraries.Select(x => new Office.PowerPoint.PlayEditorDrawingsLibrary(_app, x)).ToList();
                }
                else if (libraryType == "WalkThroughLibrary")
                {
                    // A walk-through list mixes both kinds, so each entry's own LibraryType
                    // decides the wrapper. Any value other than exactly "ShapeLibrary" becomes a
                    // drawings library.
                    return libraries.Select(x => x.LibraryType == "ShapeLibrary"
                        ? (IPlayEditorLibrary)new Office.PowerPoint.PlayEditorShapesLibrary(_app, x)
                        : new Office.PowerPoint.PlayEditorDrawingsLibrary(_app, x))
                    .ToList();
                }
                else
                {
                    return [];
                }
            }
            else
            {
                return [];
            }
        }

        void IPlayEditorController.UnLoadPlayEditorLibraries(IEnumerable<IPlayEditorLibrary> libraries)
        {
            if (libraries != null)
            {
                // Each library is closed inside its own try, so one failing close does not stop
                // the remaining libraries from closing.
                foreach (var library in libraries)
                {
                    try
                    {
                        library.CloseLibrary();
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException($"An error occurred closing the library '{library.Name}'.", ex, null, true, null);
                    }
                }
            }
        }

        void IPlayEditorController.ReloadLibrary(string libraryType, JALRITECLibrary selectedLibrary, IPlayEditorLibrary library)
        {
            // If any argument is missing, the call does nothing and the library keeps its current
            // contents.
            if (!string.IsNullOrEmpty(libraryType) && selectedLibrary != null && library != null)
            {
                var settings = ServiceRegistry.Get<IPlayEditorSettings>();
                var libraryList = settings.GetPlayEditorSettingsForJALRITECLibrary(libraryType, selectedLibrary, _supportedExtensions);
                // A match needs the same name and a file that exists on disk. Without a match, the
                // library is silently left unchanged.
                PlayEditorLibrarySettings librarySettings = libraryList
                    .FirstOrDefault(x => !string.IsNullOrEmpty(x.FileName) && File.Exists(x.FileName) && x.Name == library.Name);
                if (librarySettings != null)
                {
                    library.ReloadLibrary(librarySettings);
                }
            }
        }

        /// <summary>
        /// Returns null when an argument is missing, when the settings list is null, or when no
        /// entry has the selected library's name.
        /// </summary>
        PlayEditorLibrarySettings IPlayEditorController.GetLibrarySettings(string libraryType, JALRITECLibrary library, IPlayEditorLibrary selectedLibrary)
        {
            var retVal = default(PlayEditorLibrarySettings);
            if (!string.IsNullOrEmpty(libraryType) && selectedLibrary != null && library != null)
            {
                var settings = ServiceRegistry.Get<IPlayEditorSettings>();
                var librarySettings = settings.GetPlayEditorSettingsForJALRITECLibrary(libraryType, library, _supportedExtensions);
                if (librarySettings != null)
                {
                    // Only the first entry with a matching name is used, so entries with duplicate
                    // names beyond it are ignored.
                    retVal = librarySettings.FirstOrDefault(x => x.Name == selectedLibrary.Name);
                }
            }
            return retVal;
        }

        void IPlayEditorController.EditLibrary(string libraryType, IPlayEditorLibrary selectedLibrary, IPlayEditorItem selectedItem)
        {
            Presentation presentation = null;
            Slides slides = null;
            try
            {
                // The file is opened even when selectedItem is null, in which case nothing is
                // selected afterwards.
                presentation = _app.OpenPresentation(selectedLibrary.Filename, false);
                if (selectedItem != null)
                {
                    slides = presentation.Slides;
                    if (libraryType == "DrawingLibrary")
                    {
                        // Drawing items are identified by the text of each slide's note. The
                        // variable pos stays -1 when no slide's note equals the item name.
                        var pos = -1;
                        // PowerPoint collections are 1-based, so the loop runs from 1 to Count
                        // inclusive.
                        for (var i = 1; i <= slides.Count; i++)
                        {
                            Slide slide = null;
                            try
                            {
                                slide = slides[i];
                                var name = slide.GetSlideNote();
                                if (name == selectedItem.Name)
                                {
                                    pos = i;
                                    break;
                                }
                            }
                            catch (COMException)
                            {
                            }
                            finally
                            {
                                // Each slide is released on every iteration, including the one
                                // that breaks out, so references do not pile up across the search.
                                if (slide != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                            }
                        }
                        if (pos > 0)
                        {
                            // The first matching slide is activated. For example, if the item's
                            // note is on slide 3, SetActiveSlide(3) is called.
                            _app.SetActiveSlide(pos);
                        }
                    }
                    else
                    {
                        Slide slide = null;
                        Shapes shapes = null;
                        Shape shape = null;
                        try
                        {
                            // Shape items are expected on the first slide and are looked up by
                            // shape name. A missing name or an empty deck throws a COMException,
                            // which the catch below absorbs, so nothing is selected.
                            slide = slides[1];
                            shapes = slide.Shapes;
                            shape = shapes[selectedItem.Name];
                            shape.Select(MsoTriState.msoTrue);
                        }
                        catch (COMException)
                        {
                        }
                        finally
                        {
                            // Objects are released in reverse order of acquisition, and only those
                            // actually obtained before any failure.
                            if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                            if (shapes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                            if (slide != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                        }
                    }
                }
            }
            finally
            {
                // The outer finally runs even if opening the file or reading Slides throws, so
                // partially acquired objects are still released.
                if (slides != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slides);
                if (presentation != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
            }
        }

        void IPlayEditorController.ExportActiveFile()
        {
            try
            {
                var activeSlideCount = _app.GetActiveSlideCount();
                // When TryGetExportSettings returns false, nothing is exported and no message is
                // shown. The range it fills in is passed to the export.
                if (Forms.ExportForm.TryGetExportSettings(activeSlideCount, "ppt", out int[] range))
                {
                    try
                    {
                        var settings = ServiceRegistry.Get<IPlayEditorSettings>();
                        // All export options come from the registered settings, and the play data
                        // argument is null here.
                        var files = ServiceRegistry.ExportService.ExportActiveFile(settings.ExportFolder, settings.PageFile, settings.FileType, settings.UseNotes, settings.NumberPrefix, range, null);
                        // The index is told about the written files before the success alert
                        // appears, so an indexing failure goes to the inner catch instead of
                        // reporting success.
                        Core.Indexing.PlayIndexChanges.FilesChanged(files);
                        ServiceRegistry.AlertService.ShowSuccess("The presentation was successfully exported.", "Export Successful");
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("An error occurred while exporting the presentation", ex, null, false, null);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while attempting to get export settings", ex, null, false, null);
            }
        }

        /// <summary>
        /// Follows the Try pattern. Failures are reported through the message service, files is set
        /// to null, and the method returns false instead of throwing.
        /// </summary>
        bool IPlayEditorController.TryExportActiveFile(string folder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, Core.Models.TagPlayData playData, out IEnumerable<string> files)
        {
            try
            {
                files = ServiceRegistry.ExportService.ExportActiveFile(folder, pageOrFile, fileType, useNotes, numberPrefix, range, playData);
                Core.Indexing.PlayIndexChanges.FilesChanged(files);
                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while exporting the presentation", ex, null, false, null);
                files = null;
                return false;
            }
        }

        /// <summary>
        /// This method does not catch exceptions, so export errors reach the caller. A null or
        /// empty result counts as failure.
        /// </summary>
        bool IPlayEditorController.TryExportHandDrawCards(string exportFolder, string filename, string name, Core.Models.TagPlayData tagPlayData, out IEnumerable<string> exportedFiles)
        {
            exportedFiles = ServiceRegistry.ExportService.Export(exportFolder, filename, name, tagPlayData);
            return exportedFiles != null && exportedFiles.Any();
        }

        bool IPlayEditorController.HandleKeyDown(int keyDown)
        {
            // Only the FocusShape key is handled here. Returning true tells the caller the key was
            // consumed.
            if (keyDown == VirtualKeys.FocusShape)
            {
                _app.RefocusSlide();
                return true;
            }
            return false;
        }

        #endregion IPlayEditorController Interface
    }
}
