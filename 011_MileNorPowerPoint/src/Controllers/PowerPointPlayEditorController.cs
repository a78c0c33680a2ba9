/*
 * Provides the PowerPoint side of the play editor. It loads shape and drawing libraries from
 * files, opens a library presentation for editing, and pastes library items onto the active slide
 * of the host application. The shape and drawing lists stay null until loaded and return to null
 * when closed, and each load raises ShapesLoaded or DrawingsLoaded. AddShape and AddDrawing first
 * have the library item copy itself, then paste through ShapeHelper.PasteSpecial. For shapes the
 * paste goes through PasteShape, which places, styles and orders the paste. COM objects taken from
 * the host are released with Marshal.ReleaseComObject once their step is done, and
 * Application.DoEvents runs between the copy, paste and grouping steps.
 */
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Models;
using MileNor.Core.PlayEditing;
using MileNor.PowerPoint.Helpers;
using MileNor.PowerPoint.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace MileNor.PowerPoint.Controllers
{
    public class PowerPointPlayEditorController : IPlayEditorController
    {
        /// <summary>
        /// Host PowerPoint application, used for windows, presentations, paging and undo entries;
        /// it is assigned only in the constructor.
        /// </summary>
        private readonly _Application _application;
        private readonly ILicenseManager _licenseManager;
        /// <summary>
        /// Null until LoadShapeLibraries runs and null again after CloseShapeLibraries.
        /// ShapeLibraries returns this field directly, so readers see null before the first load.
        /// It holds only the libraries whose file existed at load time.
        /// </summary>
        private IEnumerable<IPlayEditorLibrary> _shapeLibraries;
        /// <summary>
        /// Same lifecycle as _shapeLibraries, but filled with PlayEditorDrawingsLibrary instances.
        /// </summary>
        private IEnumerable<IPlayEditorLibrary> _drawingLibraries;

        /// <summary>
        /// Raised at the end of every LoadShapeLibraries call, including calls that keep an already
        /// built list.
        /// </summary>
        public event EventHandler ShapesLoaded;
        public event EventHandler DrawingsLoaded;
        public event EventHandler WizardLibraryChanged;

        // The module creates it with the host application and its licence manager, which no other member sets.
        public PowerPointPlayEditorController(_Application application, ILicenseManager licenseManager)
        {
            _application = application;
            _licenseManager = licenseManager;
        }

        /// <summary>
        /// Ignores hostObj and only raises WizardLibraryChanged.
        /// </summary>
        void IPlayEditorController.SelectionChanged(object hostObj)
        {
            WizardLibraryChanged?.Invoke(this, EventArgs.Empty);
        }

        IEnumerable<IPlayEditorLibrary> IPlayEditorController.ShapeLibraries => _shapeLibraries;

        IEnumerable<IPlayEditorLibrary> IPlayEditorController.DrawingLibraries => _drawingLibraries;

        IEnumerable<PlayLibrary> IPlayEditorController.WizardLibraries => throw new NotImplementedException();

        /// <summary>
        /// Stored by the controller; no other member of this class reads or writes it.
        /// </summary>
        bool IPlayEditorController.Loading { get; set; }
        /// <summary>
        /// True only when the licence manager's AllowPlayEditorExtension flag is set.
        /// </summary>
        bool IPlayEditorController.CanRunEditWizard => _licenseManager.AllowPlayEditorExtension;

        IPlayEditorLibrary IPlayEditorController.CurrentWizardLibrary => null; // the wizard is Visio only: the shapes panel reads no library as none

        bool IPlayEditorController.PageIsEmpty()
        {
            throw new NotImplementedException();
        }

        void IPlayEditorController.LoadShapeLibraries(IEnumerable<PlayLibrary> libraries)
        {
            LoadShapeLibraries(libraries);
        }

        void IPlayEditorController.LoadDrawingLibraries(IEnumerable<PlayLibrary> libraries)
        {
            LoadDrawingLibraries(libraries);
        }

        /// <summary>
        /// Closing first resets _shapeLibraries to null. Without that, LoadShapeLibraries would
        /// keep the old list and only raise ShapesLoaded.
        /// </summary>
        void IPlayEditorController.ReLoadShapeLibraries(IEnumerable<PlayLibrary> libraries)
        {
            CloseShapeLibraries();
            LoadShapeLibraries(libraries);
        }

        /// <summary>
        /// Same close-then-load order as ReLoadShapeLibraries, applied to the drawing list.
        /// </summary>
        void IPlayEditorController.ReLoadDrawingLibraries(IEnumerable<PlayLibrary> libraries)
        {
            CloseDrawingLibraries();
            LoadDrawingLibraries(libraries);
        }

        void IPlayEditorController.CloseShapeLibraries()
        {
            CloseShapeLibraries();
        }

        void IPlayEditorController.CloseDrawingLibraries()
        {
            CloseDrawingLibraries();
        }

        /// <summary>
        /// Finds the given instance by reference (== on interface types) in the loaded list and
        /// reloads it with the new settings. A library not held here, or a call made before
        /// loading, does nothing.
        /// </summary>
        void IPlayEditorController.ReLoadShapeLibrary(IPlayEditorLibrary library, PlayLibrary settings)
        {
            if (_shapeLibraries != null)
            {
                var target = _shapeLibraries.Where(x => x == library).FirstOrDefault();
                if (target != null)
                {
                    target.ReloadLibrary(settings);
                }
            }
        }

        void IPlayEditorController.ReLoadDrawingLibrary(IPlayEditorLibrary library, PlayLibrary settings)
        {
            if (_drawingLibraries != null)
            {
                var target = _drawingLibraries.Where(x => x == library).FirstOrDefault();
                if (target != null)
                {
                    target.ReloadLibrary(settings);
                }
            }
        }

        /// <summary>
        /// When an item is given, points the editor at it after opening. Drawings are found by
        /// their notes text and the matching slide is shown; other items are found by shape name on
        /// slide 1 and selected. With a null item the presentation is only opened.
        /// </summary>
        void IPlayEditorController.EditLibrary(string library, IPlayEditorItem selectedItem)
        {
            var presentations = _application.Presentations;
            // Open arguments are FileName, ReadOnly false, Untitled false and WithWindow true, so
            // the library opens editable in its own window.
            var presentation = presentations.Open(library, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
            if (selectedItem != null)
            {
                var slides = presentation.Slides;
                if (selectedItem.Type == ItemType.Drawing)
                {
                    // -1 means no match; slide indexes are 1-based, so any match is at least 1.
                    int activeSlideIdx = -1;
                    for (int idx = 1; idx <= slides.Count; idx++)
                    {
                        var slide = slides[idx];
                        if (slide.HasNotesPage == MsoTriState.msoTrue)
                        {
                            var notesPage = slide.NotesPage;
                            var notesPageShapes = notesPage.Shapes;
                            // The second shape on the notes page holds the text compared with the
                            // item name. The comparison is ordinal and case-sensitive, so an item
                            // named "Drive" matches only notes reading exactly "Drive".
                            var notesPageShape = notesPageShapes[2];
                            if (notesPageShape.HasTextFrame == MsoTriState.msoTrue)
                            {
                                var textFrame = notesPageShape.TextFrame;
                                var textRange = textFrame.TextRange;
                                if (textRange.Text == selectedItem.Name)
                                {
                                    activeSlideIdx = idx;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(notesPageShape);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(notesPageShapes);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(notesPage);
                        }
                        // Stops at the first matching slide, so later slides with the same notes
                        // text are never chosen.
                        if (activeSlideIdx >= 0)
                        {
                            break;
                        }
                    }
                    // When no slide matches, the opened presentation stays on whatever slide it
                    // shows.
                    if (activeSlideIdx >= 0)
                    {
                        // SetActiveSlide acts on _application.ActiveWindow, not on a window taken
                        // from the opened presentation object.
                        SetActiveSlide(activeSlideIdx);
                    }
                }
                else
                {
                    // Non-drawing items are looked up by name on the first slide only.
                    var slide = slides[1];
                    var shapes = slide.Shapes;
                    var editorShape = shapes[selectedItem.Name];
                    editorShape.Select(MsoTriState.msoTrue);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(editorShape);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                }
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(presentations);
        }

        /// <summary>
        /// Does nothing unless the item can be copied and an active slide exists. Otherwise it
        /// copies the item once and pastes it either onto each selected shape, positioned by item
        /// type, or once near the slide centre when no usable selection exists. All of these pastes
        /// follow one new undo entry.
        /// </summary>
        void IPlayEditorController.AddShape(IPlayEditorItem item, ItemStyling styling)
        {
            if (item.CanCopy)
            {
                // With no active window this is null and nothing is added. In normal view,
                // GetActiveSlide also activates the second pane.
                var slide = GetActiveSlide();
                if (slide != null)
                {
                    var window = _application.ActiveWindow;
                    // The window's Selection is taken here, before the item is copied. Its type
                    // decides below between per-shape pastes and a single centred paste.
                    var selection = window.Selection;
                    var presentation = _application.ActivePresentation;
                    var pageSetup = presentation.PageSetup;
                    // Slide centre in points. For example, a 960 x 540 slide gives (480, 270);
                    // with an item offset of (-20, -10), the centred paste gets its top-left at
                    // (460, 260).
                    var slideCenter = new PointF(pageSetup.SlideWidth / 2, pageSetup.SlideHeight / 2);
                    // Library z-order code, used unchanged for the centred paste: -1 sends to
                    // back, 1 brings to front, and any other value leaves the paste where it lands
                    // (see PasteShape).
                    var zOrder = item.Library.ZOrder;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pageSetup);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(window);

                    // The offset depends on the flips, so the same flip flags go here and to Flip
                    // below.
                    var offset = item.GetPosition(styling.FlipHorizontal, styling.FlipVertical);
                    var whereTo = new PointF(slideCenter.X + offset.X, slideCenter.Y + offset.Y);

                    //Copy
                    item.Flip(styling.FlipHorizontal, styling.FlipVertical);
                    // Copy runs between two Flip calls with the same arguments. Whatever Flip does
                    // to the item is in effect while the clipboard copy is taken, and it is
                    // applied again straight after.
                    item.Copy();
                    item.Flip(styling.FlipHorizontal, styling.FlipVertical);
                    // Lets pending Windows messages be handled between the copy and the first
                    // paste.
                    Application.DoEvents();

                    // Starts a new undo entry after the copy and before any slide change.
                    _application.StartNewUndoEntry();
                    //Paste copy over active shape
                    if (selection.Type == PpSelectionType.ppSelectionShapes || selection.Type == PpSelectionType.ppSelectionText)
                    {
                        var shapeRange = selection.ShapeRange;
                        // A shapes or text selection with an empty range falls back to the single
                        // centred paste, as does any other selection type.
                        if (shapeRange.Count > 0)
                        {
                            // Lines that are neither sent to back nor from a bring-to-front
                            // library get 0, so PasteShape leaves their z-order alone and the Line
                            // case below moves them. For example, a line from a library with
                            // ZOrder -1 and SendLineToBack false gets 0 here; other items keep the
                            // library value.
                            zOrder = ((item.Type == ItemType.Line && !styling.SendLineToBack && item.Library.ZOrder != 1) ? 0 : item.Library.ZOrder);
                            for (int idx = 1; idx <= shapeRange.Count; idx++)
                            {
                                var shape = shapeRange[idx];
                                // For shade items, a grouped target first loses a part named
                                // SHADE, so the paste is placed against the shape without that
                                // part. From here on, shape may be a different COM object from the
                                // selected one.
                                shape = RemoveShade(shape, item.Type);
                                ShapeRange paste;
                                switch (item.Type)
                                {
                                    case ItemType.ShadeLeft:
                                        // ShadeLeft sits on the left edge, centred vertically.
                                        // With Left 100, Top 50, Height 200 and an item 40 high,
                                        // the top-left is (100, 50 + (200 - 40) / 2) = (100, 130).
                                        // Null styling keeps the paste's copied formatting.
                                        paste = PasteShape(null
                                            , shape, new PointF(shape.Left, shape.Top + ((shape.Height - item.Size.Height) / 2)));
                                        break;
                                    case ItemType.ShadeRight:
                                        // ShadeRight puts the item's right edge on the shape's
                                        // right edge. For example, Left 100, Width 300 and item
                                        // width 30 give x = 370, with y centred as for ShadeLeft.
                                        paste = PasteShape(null
                                            , shape, new PointF(shape.Left + shape.Width - item.Size.Width, shape.Top + ((shape.Height - item.Size.Height) / 2)));
                                        break;
                                    case ItemType.ShadeTop:
                                        // ShadeTop and ShadeBottom centre the item horizontally.
                                        // ShadeTop sits on the top edge; ShadeBottom aligns the
                                        // item's bottom with the shape's bottom.
                                        paste = PasteShape(null
                                            , shape, new PointF(shape.Left + ((shape.Width - item.Size.Width) / 2), shape.Top));
                                        break;
                                    case ItemType.ShadeBottom:
                                        paste = PasteShape(null
                                            , shape, new PointF(shape.Left + ((shape.Width - item.Size.Width) / 2), shape.Top + shape.Height - item.Size.Height));
                                        break;
                                    case ItemType.ShadeCenter:
                                        // ShadeCenter uses the shape centre plus the item offset,
                                        // with no styling and z-order 0.
                                        var qbCenter = ShapeHelper.GetShapeCenter(shape);
                                        var qbMoveTo = new PointF(qbCenter.X + offset.X, qbCenter.Y + offset.Y);
                                        paste = PasteShape(null
                                            , shape, qbMoveTo, 0, false);
                                        break;
                                    default:
                                        // All other item types put the paste's top-left at the
                                        // target's centre plus the item offset and get full
                                        // styling. Only ItemType.Line gets the arrowhead settings.
                                        var center = ShapeHelper.GetShapeCenter(shape);
                                        var moveTo = new PointF(center.X + offset.X, center.Y + offset.Y);
                                        paste = PasteShape(styling
                                            , shape
                                            , moveTo
                                            , zOrder
                                            , (item.Type == ItemType.Line));
                                        break;
                                }
                                Application.DoEvents();
                                switch (item.Type)
                                {
                                    case ItemType.Line:
                                        // Line z-order precedence: SendLineToBack comes first,
                                        // then a bring-to-front library; otherwise the loop below
                                        // steps the line backward.
                                        if (styling.SendLineToBack)
                                        {
                                            paste.ZOrder(MsoZOrderCmd.msoSendToBack);
                                        }
                                        else if (item.Library.ZOrder == 1)
                                        {
                                            paste.ZOrder(MsoZOrderCmd.msoBringToFront);
                                        }
                                        else
                                        {
                                            // Steps back one position at a time until the line is
                                            // below the target. For example, a line at 7 over a
                                            // target at 5 takes three steps, 7 to 6 to 5 to 4. The
                                            // loop also stops once ZOrderPosition reaches 0 or
                                            // less.
                                            while (paste.ZOrderPosition >= shape.ZOrderPosition)
                                            {
                                                paste.ZOrder(MsoZOrderCmd.msoSendBackward);
                                                if (paste.ZOrderPosition <= 0)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        // Groups the line with its target only when GroupLine is
                                        // set. DoEvents first processes pending messages after the
                                        // z-order steps.
                                        if (styling.GroupLine)
                                        {
                                            Application.DoEvents();
                                            GroupShapes(paste, shape);
                                        }
                                        break;
                                    case ItemType.ShadeLeft:
                                    case ItemType.ShadeRight:
                                    case ItemType.ShadeTop:
                                    case ItemType.ShadeBottom:
                                        // Edge shades are always grouped with their target.
                                        // ShadeCenter and other types not listed here are never
                                        // grouped, and ItemType.Shape is grouped only when
                                        // GroupShape is set.
                                        GroupShapes(paste, shape);
                                        break;
                                    case ItemType.Shape:
                                        if (styling.GroupShape)
                                        {
                                            GroupShapes(paste, shape);
                                        }
                                        break;
                                }
                                Application.DoEvents();
                                // Releases the paste and the target each iteration, including a
                                // target that RemoveShade replaced. The shape range itself is
                                // released after the loop.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(paste);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                            }
                        }
                        else
                        {
                            //Nothing selected, copy shape into center of slide
                            var newShape = PasteShape(styling, null, whereTo, zOrder);
                            // The centred paste has no target, so a "Match" line colour has
                            // nothing to read. isLine also stays false here, so arrowheads are not
                            // set even for line items.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(newShape);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeRange);
                    }
                    else
                    {
                        //Nothing selected, copy shape into center of slide
                        var newShape = PasteShape(styling, null, whereTo, zOrder);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(newShape);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Builds the list only when none is held. Each PlayLibrary whose FileName exists on disk
        /// becomes a PlayEditorShapesLibrary; the others are dropped without notice. A null
        /// libraries argument with no list held throws when enumerated.
        /// </summary>
        private void LoadShapeLibraries(IEnumerable<PlayLibrary> libraries)
        {
            if (_shapeLibraries == null)
            {

                var temp = new List<IPlayEditorLibrary>();
                foreach (var library in libraries)
                {
                    if (File.Exists(library.FileName))
                    {
                        temp.Add(new PlayEditorShapesLibrary(_application, library));
                    }
                }
                _shapeLibraries = temp;
            }

            // Raised even when the existing list was kept, so listeners hear about every load
            // call.
            ShapesLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closes each library and clears the field, so the next load builds a fresh list. Calling
        /// it when nothing is loaded does nothing.
        /// </summary>
        private void CloseShapeLibraries()
        {
            if (_shapeLibraries != null)
            {
                foreach (var library in _shapeLibraries)
                {
                    library.CloseLibrary();
                }
                _shapeLibraries = null;
            }
        }

        /// <summary>
        /// Same rules as LoadShapeLibraries, but it creates PlayEditorDrawingsLibrary instances and
        /// raises DrawingsLoaded.
        /// </summary>
        private void LoadDrawingLibraries(IEnumerable<PlayLibrary> libraries)
        {
            if (_drawingLibraries == null)
            {
                var temp = new List<IPlayEditorLibrary>();
                foreach (var library in libraries)
                {
                    if (File.Exists(library.FileName))
                    {
                        temp.Add(new PlayEditorDrawingsLibrary(_application, library));
                    }
                }
                _drawingLibraries = temp;
            }

            DrawingsLoaded?.Invoke(this, EventArgs.Empty);
        }

        private void CloseDrawingLibraries()
        {
            if (_drawingLibraries != null)
            {
                foreach (var library in _drawingLibraries)
                {
                    library.CloseLibrary();
                }
                _drawingLibraries = null;
            }
        }

        /// <summary>
        /// Groups the pasted range with the target shape on the active slide. The paste first gets
        /// a new GUID suffix, for example "Arrow" becomes "Arrow_" plus a GUID. This way the name
        /// lookup in Shapes.Range matches this paste and not another shape that shares its old
        /// name.
        /// </summary>
        private void GroupShapes(ShapeRange pastedShape, Shape shape)
        {
            pastedShape.Name = $"{pastedShape.Name}_{Guid.NewGuid()}";
            string[] names = new string[] { pastedShape.Name, shape.Name };
            var slide = GetActiveSlide();
            var shapes = slide.Shapes;
            var range = shapes.Range(names);
            var grp = range.Group();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(grp);
        }

        /// <summary>
        /// Returns the original shape when nothing is ungrouped. When the group was ungrouped but no
        /// part is named "SHADE", or it does not have exactly two parts, the group is rebuilt and
        /// the rebuilt group is returned.
        /// </summary>
        private Shape RemoveShade(Shape shape, ItemType type)
        {
            Shape result = shape;
            // Only groups are changed, and only for the five shade item types. Any other shape or
            // type returns the input object unchanged.
            if (shape.Type == MsoShapeType.msoGroup
                && (type == ItemType.ShadeLeft || type == ItemType.ShadeRight || type == ItemType.ShadeTop || type == ItemType.ShadeBottom || (type == ItemType.ShadeCenter)))
            {
                var ungrouped = shape.Ungroup();
                // Only a group of exactly two shapes is handled. Other groups are rebuilt as they
                // were.
                if (ungrouped.Count == 2)
                {
                    var shape1 = ungrouped[1];
                    var shape2 = ungrouped[2];
                    // StartsWith is case-sensitive and checks shape1 first. If both parts start
                    // with SHADE, only the first is deleted and the second is returned.
                    if (shape1.Name.StartsWith("SHADE"))
                    {
                        shape1.Delete();
                        result = shape2;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape1);
                        // The caller's original group reference is released here, so callers must
                        // continue with the returned shape.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    else if (shape2.Name.StartsWith("SHADE"))
                    {
                        shape2.Delete();
                        result = shape1;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape2);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    else
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape1);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape2);
                        result = ungrouped.Regroup();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ungrouped);
                }
                else
                {
                    result = ungrouped.Regroup();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ungrouped);
                }
            }
            return result;
        }

        /// <summary>
        /// Sets a blank layout, may set a picture background, then pastes the drawing item as one
        /// positioned block. With no active slide it does nothing, not even start an undo entry.
        /// </summary>
        void IPlayEditorController.AddDrawing(IPlayEditorItem item, ItemStyling styling, string backgroundFile)
        {
            var slide = GetActiveSlide();
            if (slide != null)
            {
                // The layout is set to blank on every call that has an active slide, before the
                // undo entry starts.
                slide.Layout = PpSlideLayout.ppLayoutBlank;
                var shapeRange = slide.Background;
                var background = shapeRange.Fill;
                _application.StartNewUndoEntry();
                // The background is replaced when OverwriteBackground is set or the current fill
                // is not a picture. An existing picture background therefore survives unless
                // overwriting is requested.
                if (styling.OverwriteBackground || (background.Type != MsoFillType.msoFillPicture))
                {
                    if (item.TryGetBackground(backgroundFile, styling.FlipVertical, out string target, out bool isTemp))
                    {
                        // The target must be non-empty, must exist, and must have a lower-cased
                        // extension listed in PowerPointImageExtensions; otherwise the background
                        // is left as it was.
                        if (!string.IsNullOrEmpty(target) && File.Exists(target) && MileNor.Core.Constants.PowerPointImageExtensions.Contains(Path.GetExtension(target.ToLower())))
                        {
                            // Turns off FollowMasterBackground so the slide's own fill, set next,
                            // is the one shown.
                            slide.FollowMasterBackground = MsoTriState.msoFalse;
                            background.UserPicture(target);
                            background.Visible = MsoTriState.msoTrue;
                            try
                            {
                                // Only files that TryGetBackground marks as temporary are deleted,
                                // after UserPicture has read them. A failed delete is swallowed.
                                if (isTemp) File.Delete(target);
                            }
                            catch
                            {
                                //Ignore delete failure... not a major issue...
                            }
                        }
                    }
                }
                Application.DoEvents();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(background);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeRange);

                if (item.CanCopy)
                {
                    var slideShapes = slide.Shapes;
                    //Copy
                    item.Flip(styling.FlipHorizontal, styling.FlipVertical);
                    item.Copy();
                    item.Flip(styling.FlipHorizontal, styling.FlipVertical);
                    Application.DoEvents();

                    // The pasted parts are grouped only to move them together. The group's
                    // top-left goes to the item offset in slide coordinates, not relative to the
                    // centre as in AddShape. The group is then ungrouped so the parts stay
                    // separate shapes.
                    var shapes = ShapeHelper.PasteSpecial(slideShapes, PpPasteDataType.ppPasteDefault);
                    var grp = shapes.Group();
                    var offset = item.GetPosition(styling.FlipHorizontal, styling.FlipVertical);
                    grp.Left = offset.X;
                    grp.Top = offset.Y;
                    var ungrp = grp.Ungroup();
                    // Same codes as PasteShape: -1 sends to back, 1 brings to front, and other
                    // values keep the pasted order.
                    switch (item.Library.ZOrder)
                    {
                        case -1:
                            ungrp.ZOrder(MsoZOrderCmd.msoSendToBack);
                            break;
                        case 1:
                            ungrp.ZOrder(MsoZOrderCmd.msoBringToFront);
                            break;
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ungrp);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(grp);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slideShapes);
                }
                Application.DoEvents();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }

        /// <summary>
        /// Pastes the clipboard onto the active slide and puts the range's top-left at moveTo. It
        /// applies line styling only when styling is given, then applies the z-order code. The
        /// caller owns the returned range and must release it; the slide, shapes, line and colour
        /// objects are released here.
        /// </summary>
        private ShapeRange PasteShape(ItemStyling styling
            , Shape matchShape
            , PointF moveTo
            , int zOrder = 0
            , bool isLine = false)
        {
            var slide = GetActiveSlide();
            var shapes = slide.Shapes;
            var paste = ShapeHelper.PasteSpecial(shapes, PpPasteDataType.ppPasteDefault);
            paste.Left = moveTo.X;
            paste.Top = moveTo.Y;
            var line = paste.Line;
            var color = line.ForeColor;
            if (styling != null)
            {
                // "Match" takes the colour from matchShape: font colour for text boxes and text
                // effects, line colour for freeforms, and fill colour for anything else. Without a
                // matchShape it falls to the next branch, where "Match" splits into one part and
                // is ignored.
                if (styling.LineColor == "Match" && matchShape != null)
                {
                    if (matchShape.Type == MsoShapeType.msoTextBox || matchShape.Type == MsoShapeType.msoTextEffect)
                    {
                        var tf = matchShape.TextFrame;
                        var tr = tf.TextRange;
                        var ft = tr.Font;
                        var fg = ft.Color;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ft);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(tr);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
                        color.RGB = fg.RGB;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fg);
                    }
                    else if (matchShape.Type == MsoShapeType.msoFreeform)
                    {
                        var l = matchShape.Line;
                        var fg = l.ForeColor;
                        color.RGB = fg.RGB;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(l);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fg);
                    }
                    else
                    {
                        var fill = matchShape.Fill;
                        var fg = fill.ForeColor;
                        color.RGB = fg.RGB;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fill);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fg);
                    }
                }
                else if (styling.LineColor != "Default" && TryGetRGB(styling.LineColor, out int rgb))
                {
                    color.RGB = rgb;
                }
                // Thickness, dash style and arrowheads are each applied only when their string
                // parses. An unknown value leaves that property as pasted.
                if (TryGetLineThickness(styling.LineThickness, out float weight))
                {
                    line.Weight = weight;
                }
                if (TryGetDashType(styling.LineDashType, out MsoLineDashStyle style))
                {
                    line.DashStyle = style;
                }
                // Arrowheads are set only on the line's end, and only when the caller passes
                // isLine.
                if (isLine)
                {
                    if (TryGetEndType(styling.LineEnd, out MsoArrowheadStyle endStyle))
                    {
                        line.EndArrowheadStyle = endStyle;
                    }
                    if (TryGetEndTypeSize(styling.LineEndSize, out MsoArrowheadLength endLength, out MsoArrowheadWidth endWidth))
                    {
                        line.EndArrowheadLength = endLength;
                        line.EndArrowheadWidth = endWidth;
                    }
                }
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(line);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            // The z-order code is applied after the COM helpers are released. Codes other than -1
            // and 1, such as 0, leave the paste where it landed.
            switch (zOrder)
            {
                case -1:
                    paste.ZOrder(MsoZOrderCmd.msoSendToBack);
                    break;
                case 1:
                    paste.ZOrder(MsoZOrderCmd.msoBringToFront);
                    break;
            }
            return paste;
        }

        /// <summary>
        /// Uses float.TryParse with the current culture. For example, "2.25" gives a weight of 2.25
        /// points where "." is the decimal separator; an empty or null string returns false.
        /// </summary>
        private bool TryGetLineThickness(string lineThickness, out float weight)
        {
            return float.TryParse(lineThickness, out weight);
        }

        /// <summary>
        /// Maps the four dash names. Any other string, including null, returns false and the out
        /// value goes unused.
        /// </summary>
        private bool TryGetDashType(string lineDashType, out MsoLineDashStyle style)
        {
            bool result = true;
            style = MsoLineDashStyle.msoLineSolid;
            switch (lineDashType)
            {
                case "Solid":
                    style = MsoLineDashStyle.msoLineSolid;
                    break;
                case "SquareDot":
                    style = MsoLineDashStyle.msoLineSquareDot;
                    break;
                case "RoundDot":
                    style = MsoLineDashStyle.msoLineRoundDot;
                    break;
                case "Dash":
                    style = MsoLineDashStyle.msoLineDash;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Size1 to Size9 form a 3 x 3 grid. Length cycles short, medium, long within each group of
        /// three, and width steps narrow, medium, wide from group to group. For example, Size5
        /// gives medium length and medium width, and Size7 gives short and wide.
        /// </summary>
        private bool TryGetEndTypeSize(string lineEndSize, out MsoArrowheadLength endLength, out MsoArrowheadWidth endWidth)
        {
            bool result = true;
            endLength = MsoArrowheadLength.msoArrowheadShort;
            endWidth = MsoArrowheadWidth.msoArrowheadNarrow;
            switch (lineEndSize)
            {
                case "Size1":
                    endLength = MsoArrowheadLength.msoArrowheadShort;
                    endWidth = MsoArrowheadWidth.msoArrowheadNarrow;
                    break;
                case "Size2":
                    endLength = MsoArrowheadLength.msoArrowheadLengthMedium;
                    endWidth = MsoArrowheadWidth.msoArrowheadNarrow;
                    break;
                case "Size3":
                    endLength = MsoArrowheadLength.msoArrowheadLong;
                    endWidth = MsoArrowheadWidth.msoArrowheadNarrow;
                    break;
                case "Size4":
                    endLength = MsoArrowheadLength.msoArrowheadShort;
                    endWidth = MsoArrowheadWidth.msoArrowheadWidthMedium;
                    break;
                case "Size5":
                    endLength = MsoArrowheadLength.msoArrowheadLengthMedium;
                    endWidth = MsoArrowheadWidth.msoArrowheadWidthMedium;
                    break;
                case "Size6":
                    endLength = MsoArrowheadLength.msoArrowheadLong;
                    endWidth = MsoArrowheadWidth.msoArrowheadWidthMedium;
                    break;
                case "Size7":
                    endLength = MsoArrowheadLength.msoArrowheadShort;
                    endWidth = MsoArrowheadWidth.msoArrowheadWide;
                    break;
                case "Size8":
                    endLength = MsoArrowheadLength.msoArrowheadLengthMedium;
                    endWidth = MsoArrowheadWidth.msoArrowheadWide;
                    break;
                case "Size9":
                    endLength = MsoArrowheadLength.msoArrowheadLong;
                    endWidth = MsoArrowheadWidth.msoArrowheadWide;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps six end names to arrowhead styles, with "Arrow" giving the triangle head. Unknown
        /// names and null return false.
        /// </summary>
        private bool TryGetEndType(string lineEnd, out MsoArrowheadStyle style)
        {
            bool result = true;
            style = MsoArrowheadStyle.msoArrowheadNone;
            switch (lineEnd)
            {
                case "None":
                    style = MsoArrowheadStyle.msoArrowheadNone;
                    break;
                case "Arrow":
                    style = MsoArrowheadStyle.msoArrowheadTriangle;
                    break;
                case "OpenArrow":
                    style = MsoArrowheadStyle.msoArrowheadOpen;
                    break;
                case "StealthArrow":
                    style = MsoArrowheadStyle.msoArrowheadStealth;
                    break;
                case "Diamond":
                    style = MsoArrowheadStyle.msoArrowheadDiamond;
                    break;
                case "Oval":
                    style = MsoArrowheadStyle.msoArrowheadOval;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Accepts only strings with exactly four comma-separated parts. The first part is skipped
        /// and the next three are read as red, green and blue. A non-numeric part throws
        /// FormatException from int.Parse instead of returning false, and a null string throws as
        /// well.
        /// </summary>
        private static bool TryGetRGB(string color, out int rgb)
        {
            bool result = false;
            rgb = 0;
            var parts = color.Split(',');
            if (parts.Length == 4)
            {
                int r = int.Parse(parts[1]);
                int g = int.Parse(parts[2]);
                int b = int.Parse(parts[3]);
                // For example, parts 10, 20 and 30 give 30 * 65536 + 20 * 256 + 10 = 1971210.
                rgb = (b * 65536) + (g * 256) + r;//macros use RGB strings but GetRGB needs numeric = (blue * 65536) + (green * 256) + red:
                result = true;
            }
            return result;
        }

        private bool SlideHasBackground(Slide slide)
        {
            var shapeRange = slide.Background;
            var background = shapeRange.Fill;
            var result = (background.Type == MsoFillType.msoFillBackground);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(background);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeRange);
            return result;
        }

        /// <summary>
        /// Returns the slide shown in the active window, or null when no window is active. In
        /// normal view the second pane is activated first, so View.Slide answers for that pane
        /// rather than whichever pane had focus. The caller owns the returned slide and releases
        /// it.
        /// </summary>
        private Slide GetActiveSlide()
        {
            Slide result = null;
            var window = _application.ActiveWindow;
            if (window != null)
            {
                if (window.ViewType == PpViewType.ppViewNormal)
                {
                    var panes = window.Panes;
                    panes[2].Activate();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(panes);
                }
                var windowView = window.View;
                result = windowView.Slide;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(windowView);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
            return result;
        }

        /// <summary>
        /// Moves the active window to a 1-based slide index, using the same pane activation as
        /// GetActiveSlide. Without an active window it does nothing.
        /// </summary>
        private void SetActiveSlide(int slideIdx)
        {
            var window = _application.ActiveWindow;
            if (window != null)
            {
                if (window.ViewType == PpViewType.ppViewNormal)
                {
                    var panes = window.Panes;
                    panes[2].Activate();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(panes);
                }
                var windowView = window.View;
                windowView.GotoSlide(slideIdx);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(windowView);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        #region Wizards

        string IPlayEditorController.WizardId => throw new NotImplementedException();

        void IPlayEditorController.StartWizard(PlayWizard config, ItemStyling styling, string backgroundFile)
        {
            throw new NotImplementedException();
        }

        void IPlayEditorController.OpenWizard(PlayWizard config, ItemStyling itemStyling)
        {
            throw new NotImplementedException();
        }

        void IPlayEditorController.CloseWizard()
        {
            throw new NotImplementedException();
        }

        void IPlayEditorController.NextWizardLibrary()
        {
            throw new NotImplementedException();
        }

        void IPlayEditorController.PreviousWizardLibrary()
        {
            throw new NotImplementedException();
        }

        void IPlayEditorController.GotoWizardDrawingLibrary(string name)
        {
            throw new NotImplementedException();
        }

        bool IPlayEditorController.HasWizardShapes => throw new NotImplementedException();

        void IPlayEditorController.EnableWizardStateShape()
        {
            throw new NotImplementedException();
        }

        void IPlayEditorController.ClearWizardSelection()
        {
            throw new NotImplementedException();
        }

        void IPlayEditorController.AddWizardItem(IPlayEditorItem item, ItemStyling styling)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
