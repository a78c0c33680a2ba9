/*
 * Connects the play editor to a running Visio instance: it keeps two collections of libraries
 * (shapes and drawings), pastes library items onto the active page with styling, and runs a
 * step-by-step wizard through a WizardManager. Adding an item follows one path: the item copies
 * itself to the clipboard, the page pastes it, and the pasted selection is restyled, flipped,
 * re-layered and sometimes grouped with the shape it targets. Shape and drawing collections stay
 * null until loaded and are reset to null when closed. Wizard lookups search the drawing
 * collection, so drawing libraries must be loaded before StartWizard or OpenWizard, and most
 * wizard members use _wizardManager without a null check. Each Visio object the code fetches is
 * released with Marshal.ReleaseComObject once it is no longer needed.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.PlayEditing;
using MileNor.Visio.Helpers;
using MileNor.Visio.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace MileNor.Visio.Controllers
{
    /// <summary>
    /// Every IPlayEditorController member is implemented explicitly, so callers reach them only
    /// through the interface, while the private helpers below are shared among them.
    /// </summary>
    public class VisioPlayEditorController : IPlayEditorController
    {
        /// <summary>
        /// Host application wrapper; every page, window, document and undo-scope access goes
        /// through it.
        /// </summary>
        private readonly IVApplication _application;
        /// <summary>
        /// Read only by CanRunEditWizard.
        /// </summary>
        private readonly ILicenseManager _licenseManager;
        /// <summary>
        /// Null means the shape libraries are not loaded; LoadShapeLibraries builds it only while
        /// it is null, and CloseShapeLibraries sets it back to null.
        /// </summary>
        private IEnumerable<IPlayEditorLibrary> _shapeLibraries;
        /// <summary>
        /// Same null-means-unloaded rule as _shapeLibraries, managed by LoadDrawingLibraries and
        /// CloseDrawingLibraries.
        /// </summary>
        private IEnumerable<IPlayEditorLibrary> _drawingLibraries;
        /// <summary>
        /// Null while no wizard runs; StartWizard and OpenWizard replace it, and CloseWizard clears
        /// it.
        /// </summary>
        private WizardManager _wizardManager;
        /// <summary>
        /// Styling captured by StartWizard or OpenWizard; StartWizard uses it when pasting the
        /// background drawing.
        /// </summary>
        private ItemStyling _styling;
        /// <summary>
        /// Raised at the end of every LoadShapeLibraries call, including calls that find the
        /// collection already built.
        /// </summary>
        public event EventHandler ShapesLoaded;
        /// <summary>
        /// Raised at the end of every LoadDrawingLibraries call, whether or not the collection was
        /// rebuilt.
        /// </summary>
        public event EventHandler DrawingsLoaded;
        /// <summary>
        /// Raised after the wizard manager's state changes, so listeners can read the new current
        /// library and shapes.
        /// </summary>
        public event EventHandler WizardLibraryChanged;

        // The module creates it with the host application and its licence manager, which no other member sets.
        public VisioPlayEditorController(IVApplication application, ILicenseManager licenseManager)
        {
            _application = application;
            _licenseManager = licenseManager;
        }

        /// <summary>
        /// Passes the name of the single selected shape to the wizard manager; an empty selection
        /// or one with several shapes leaves the name empty, and then nothing happens.
        /// </summary>
        void IPlayEditorController.SelectionChanged(dynamic hostObj)
        {
            var name = string.Empty;
            // ActiveWindow can be null when no drawing window is open, so the whole lookup is
            // skipped in that case.
            var activeWindow = _application.ActiveWindow;
            if (activeWindow != null)
            {
                var selection = activeWindow.Selection;
                // Visio collections are 1-based, so selection[1] is the first and only shape here.
                if (selection.Count == 1)
                {
                    var shape = selection[1];
                    name = shape.Name;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow);
            }

            // No event is raised when no shape name was found or no wizard is active.
            if (!string.IsNullOrEmpty(name))
            {
                if (_wizardManager != null)
                {
                    _wizardManager.SelectionChanged(name);
                    // The manager is updated before the event fires, so handlers see its new
                    // state.
                    WizardLibraryChangedInternal();
                }
            }
        }

        private void WizardLibraryChangedInternal()
        {
            // The null-conditional call means an event with no subscribers does nothing.
            this.WizardLibraryChanged?.Invoke(this, EventArgs.Empty);
        }

        bool IPlayEditorController.Loading { get; set; }

        /// <summary>
        /// Whether the edit wizard may run depends only on the licence manager's flag.
        /// </summary>
        bool IPlayEditorController.CanRunEditWizard => _licenseManager.AllowPlayEditorExtension;

        /// <summary>
        /// Returns null until LoadShapeLibraries has run, and again after CloseShapeLibraries.
        /// </summary>
        IEnumerable<IPlayEditorLibrary> IPlayEditorController.ShapeLibraries => _shapeLibraries;
        IEnumerable<IPlayEditorLibrary> IPlayEditorController.DrawingLibraries => _drawingLibraries;

        /// <summary>
        /// Null while no wizard is active, because of the null-conditional on _wizardManager.
        /// </summary>
        IEnumerable<PlayLibrary> IPlayEditorController.WizardLibraries => _wizardManager?.DrawingLibraries;
        /// <summary>
        /// Reports true when there is no active page, as well as when the page has zero shapes.
        /// </summary>
        bool IPlayEditorController.PageIsEmpty()
        {
            var result = true;
            var page = _application.ActivePage;
            if (page != null)
            {
                result = page.Shapes.Count == 0;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
            }
            return result;
        }

        /// <summary>
        /// Forwards to the private loader, which keeps an existing collection and only raises
        /// DrawingsLoaded again.
        /// </summary>
        void IPlayEditorController.LoadDrawingLibraries(IEnumerable<MileNor.Core.PlayEditing.PlayLibrary> libraries)
        {
            LoadDrawingLibraries(libraries);
        }
        /// <summary>
        /// Forwards to the private loader; a collection that is already built is not replaced.
        /// </summary>
        void IPlayEditorController.LoadShapeLibraries(IEnumerable<MileNor.Core.PlayEditing.PlayLibrary> libraries)
        {
            LoadShapeLibraries(libraries);
        }

        /// <summary>
        /// Opens a library file in Visio for editing and, when an item is given, shows that item. A
        /// .vssx stencil is opened read-write and docked, and the item's master is opened in its
        /// own drawing window. Any other file is opened as a document: for a drawing item the
        /// active window switches to the page with the item's name, and for other items the named
        /// shape on page 1 is selected. The extension comparison is exact, so ".VSSX" takes the
        /// second branch.
        /// </summary>
        void IPlayEditorController.EditLibrary(string library, IPlayEditorItem selectedItem)
        {
            var documents = _application.Documents;
            if (Path.GetExtension(library) == ".vssx")
            {
                // OpenEx takes its flags as a short, so the two enum flags are OR-ed together and
                // cast.
                var doc = documents.OpenEx(library, (short) (VisOpenSaveArgs.visOpenRW | VisOpenSaveArgs.visOpenDocked));
                var masters = doc.Masters;
                // An empty stencil, or no selected item, leaves the stencil open with no master
                // window.
                if (masters.Count > 0 && selectedItem != null)
                {
                    try
                    {
                        // Looking up a master by a name that is not in the stencil throws; the
                        // empty catch then leaves the stencil open without a master window.
                        var master = masters[selectedItem.Name];
                        var window = master.OpenDrawWindow();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(master);
                    }
                    catch { }
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(masters);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(doc);
            }
            else
            {
                var doc = documents.Open(library);
                if (selectedItem != null)
                {
                    var pages = doc.Pages;
                    if (selectedItem.Type == ItemType.Drawing)
                    {
                        var found = false;
                        // Pages are 1-based; the loop stops at the first page whose name matches,
                        // and every page fetched along the way is released.
                        for (var i = 1; i <= pages.Count; i++)
                        {
                            var page = pages[i];
                            if (page.Name == selectedItem.Name)
                            {
                                _application.ActiveWindow.Page = page;
                                found = true;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                            if (found)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        var window = _application.ActiveWindow;
                        if (window != null)
                        {
                            // The shape lookup runs only when the active window's type differs
                            // from visSheet; in a sheet window nothing is selected.
                            if (window.Type != (short)VisWinTypes.visSheet)
                            {
                                // Only the document's first page is searched for the shape.
                                var page = pages[1];
                                var shapes = page.Shapes;
                                try
                                {
                                    // Looking up an unknown shape name throws, and the empty catch
                                    // then skips the selection step.
                                    var shape = shapes[selectedItem.Name];
                                    window.DeselectAll();
                                    window.Select(shape, (short) VisSelectArgs.visSelect);
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                                }
                                catch { }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                        }
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(doc);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
        }

        /// <summary>
        /// Closing first clears _shapeLibraries, so the loader's null guard lets the new list be
        /// built.
        /// </summary>
        void IPlayEditorController.ReLoadShapeLibraries(IEnumerable<MileNor.Core.PlayEditing.PlayLibrary> libraries)
        {
            CloseShapeLibraries();
            LoadShapeLibraries(libraries);
        }
        /// <summary>
        /// Same close-then-load order as for shapes, so the drawing collection is rebuilt rather
        /// than kept.
        /// </summary>
        void IPlayEditorController.ReLoadDrawingLibraries(IEnumerable<MileNor.Core.PlayEditing.PlayLibrary> libraries)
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
        /// Reloads only the library that is the same instance as the given one; an unknown library,
        /// or unloaded shape libraries, lead to no change.
        /// </summary>
        void IPlayEditorController.ReLoadShapeLibrary(IPlayEditorLibrary library, PlayLibrary settings)
        {
            if (_shapeLibraries != null)
            {
                // The == on interface-typed values compares references, so an equal-looking but
                // separate library object will not match.
                var lib = _shapeLibraries.Where(x => x == library).FirstOrDefault();
                if (lib != null)
                {
                    lib.ReloadLibrary(settings);
                }
            }
        }

        /// <summary>
        /// Same reference lookup as ReLoadShapeLibrary, applied to the drawing collection.
        /// </summary>
        void IPlayEditorController.ReLoadDrawingLibrary(IPlayEditorLibrary library, PlayLibrary settings)
        {
            if (_drawingLibraries != null)
            {
                var lib = _drawingLibraries.Where(x => x == library).FirstOrDefault();
                if (lib != null)
                {
                    lib.ReloadLibrary(settings);
                }
            }
        }

        void IPlayEditorController.AddShape(IPlayEditorItem item, ItemStyling styling)
        {
            AddShapeInternal(item, styling);
        }

        /// <summary>
        /// Pastes a library item either once at the page centre, when nothing is selected, or once
        /// for each selected shape, placed relative to that shape. For each target it deletes the
        /// shape's previous route, strips any shade group, pastes at a position chosen by the item
        /// type, sets z-order, and optionally groups the paste with its target. All pastes share
        /// one undo scope, and the resulting shapes are selected at the end. Items whose CanCopy is
        /// false, or calls made without an active page and window, do nothing.
        /// </summary>
        private void AddShapeInternal(IPlayEditorItem item, ItemStyling styling)
        {
            if (item.CanCopy)
            {
                var page = _application.ActivePage;
                var window = _application.ActiveWindow;
                if (page != null && window != null)
                {
                    var selection = window.Selection;
                    var pageSize = PageHelper.GetPageSize(page);
                    // Centre of the page: for an 11 by 8.5 page this is (5.5, 4.25).
                    var center = new PointF((float)pageSize.Width / 2f, (float)pageSize.Height / 2f);
                    // Lines that are not sent to the back and whose library z-order is not 1 get
                    // 0, so PasteShape leaves their z-order alone and the Line case below sets it.
                    // Everything else uses the library value; for example, a Shape from a library
                    // with ZOrder -1 gets -1 and is sent to the back inside PasteShape.
                    var zOrder = (item.Type == ItemType.Line && !styling.SendLineToBack && item.Library.ZOrder != 1) ? 0 : item.Library.ZOrder;
                    // The item's offset depends on the flip and route-direction settings, so a
                    // flipped play places the item mirrored.
                    var moveTo = item.GetPosition(styling.FlipHorizontal, styling.FlipVertical, styling.DrawRouteDown);
                    // Example: centre (5.5, 4.25) plus offset (1, -0.5) gives (6.5, 3.75), used
                    // only when nothing is selected.
                    var moveCenter = new PointF(center.X + moveTo.X, center.Y + moveTo.Y);
                    // Every edit below sits in one undo scope, and the finally block commits it
                    // even if a paste throws, so the user undoes the whole add in one step.
                    var id = _application.BeginUndoScope("Add Shape");
                    try
                    {
                        Selection pastedShape = null;
                        // The item is copied once; each paste in the loop reuses the same
                        // clipboard content.
                        item.Copy();
                        if (selection.Count > 0)
                        {
                            var shapes = new List<Microsoft.Office.Interop.Visio.Shape>();
                            for (var i = 1; i <= selection.Count; i++)
                            {
                                Microsoft.Office.Interop.Visio.Shape shape = selection[i];
                                // Deleting the shape's recorded route first makes adding a new
                                // route replace the old one instead of stacking another on top.
                                RemoveExistingRoute(page, shape);
                                // For shade items this can return the inner shape of an ungrouped
                                // shade group, and that shape becomes the new target.
                                shape = RemoveShade(shape, item.Type);
                                var shapePosition = new SizePosition(shape);
                                var shapeLocation = shapePosition.ToRectangleF();
                                // Example: a shape at X 2, Y 3 with size 1 by 2 has its midpoint
                                // at (2.5, 4).
                                var shapeMid = new PointF(shapeLocation.X + (shapeLocation.Width / 2f), shapeLocation.Y + (shapeLocation.Height / 2f));
                                switch (item.Type)
                                {
                                    // Each shade is inset by half the item's size from the named
                                    // side of the shape's rectangle. Example: Left 2 with item
                                    // width 0.5 gives x 2.25, so the shade's edge lines up with
                                    // the shape's edge.
                                    case ItemType.ShadeLeft:
                                        pastedShape = PasteShape(page, window, null, shape, new PointF((shapeLocation.Left + (item.Size.Width / 2f)), shapeMid.Y));
                                        break;
                                    case ItemType.ShadeRight:
                                        pastedShape = PasteShape(page, window, null, shape, new PointF((shapeLocation.Right - (item.Size.Width / 2f)), shapeMid.Y));
                                        break;
                                    case ItemType.ShadeTop:
                                        pastedShape = PasteShape(page, window, null, shape, new PointF(shapeMid.X, (shapeLocation.Top + (item.Size.Height / 2f))));
                                        break;
                                    case ItemType.ShadeBottom:
                                        pastedShape = PasteShape(page, window, null, shape, new PointF(shapeMid.X, (shapeLocation.Bottom - (item.Size.Height / 2f))));
                                        break;
                                    case ItemType.ShadeCenter:
                                        pastedShape = PasteShape(page, window, null, shape, shapeMid);
                                        break;
                                    // Items that are not shades anchor on the shape's vertical
                                    // midpoint, moved by half the shape's height for "top" (added)
                                    // or for any other value except "center" (subtracted).
                                    // Example: mid y 4 and height 1 give 4.5 for "top" and 3.5 for
                                    // "bottom".
                                    default:
                                        float y = shapeMid.Y;
                                        if (styling.RouteLocation != "center")
                                        {
                                            var size = shape.GetShapeSize();
                                            if (styling.RouteLocation == "top")
                                            {
                                                y = y + ((float)size.Height / 2f);
                                            }
                                            else
                                            {
                                                y = y - ((float)size.Height / 2f);
                                            }
                                        }
                                        var move = new PointF(shapeMid.X + moveTo.X, y + moveTo.Y);
                                        // Only this branch passes styling, z-order and the line
                                        // flag, so shade pastes get no colour, line or flip
                                        // settings.
                                        pastedShape = PasteShape(page, window, styling, shape, move, zOrder, item.Type == ItemType.Line);
                                        break;
                                }
                                // Pumps the Windows message queue between the paste and the
                                // z-order and grouping steps.
                                System.Windows.Forms.Application.DoEvents();
                                switch (item.Type)
                                {
                                    // A line goes to the back when SendLineToBack is set, to the
                                    // front when its library z-order is 1, and otherwise to one z
                                    // position below its target shape.
                                    case ItemType.Line:
                                        if (styling.SendLineToBack)
                                        {
                                            pastedShape.SendToBack();
                                        }
                                        else if (item.Library.ZOrder == 1)
                                        {
                                            pastedShape.BringToFront();
                                        }
                                        else
                                        {
                                            var shapeOrder = MileNor.Visio.Helpers.ShapeHelper.GetZOrder(shape);
                                            var newOrder = MileNor.Visio.Helpers.ShapeHelper.GetZOrder(pastedShape);
                                            // Example: a target at z-order 5 puts the line at 4,
                                            // directly beneath the shape it belongs to.
                                            MileNor.Visio.Helpers.ShapeHelper.SetZOrder(pastedShape, shapeOrder - 1);
                                        }
                                        // GroupShapes releases both inputs and returns the new
                                        // group, so the group takes the place of shape, and
                                        // pastedShape is set to null to keep it from being
                                        // released a second time.
                                        if (styling.GroupLine)
                                        {
                                            System.Windows.Forms.Application.DoEvents();
                                            shape = GroupShapes(pastedShape, shape);
                                            pastedShape = null;
                                        }
                                        break;
                                    // Shades are grouped with their shape in every case, unlike
                                    // lines and shapes, which group only when their styling flag
                                    // asks for it.
                                    case ItemType.ShadeLeft:
                                    case ItemType.ShadeRight:
                                    case ItemType.ShadeTop:
                                    case ItemType.ShadeBottom:
                                    case ItemType.ShadeCenter:
                                        shape = GroupShapes(pastedShape, shape);
                                        pastedShape = null;
                                        break;
                                    case ItemType.Shape:
                                        if (styling.GroupShape)
                                        {
                                            shape = GroupShapes(pastedShape, shape);
                                            pastedShape = null;
                                        }
                                        break;
                                }
                                System.Windows.Forms.Application.DoEvents();
                                // The list collects each final target (the group or the original
                                // shape) so all of them can be selected together afterwards.
                                shapes.Add(shape);
                                // Only a paste that was not consumed by GroupShapes still needs
                                // releasing here.
                                if (pastedShape != null)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pastedShape);
                                }
                            }
                            // The selection is replaced by the resulting shapes, and each wrapper
                            // is released right after it is selected.
                            if (shapes.Count > 0)
                            {
                                window.DeselectAll();
                                foreach (Microsoft.Office.Interop.Visio.Shape shape in shapes)
                                {
                                    window.Select(shape, (short) VisSelectArgs.visSelect);
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                                }
                            }
                        }
                        else
                        {
                            // With nothing selected there is no target shape, so one paste lands
                            // at the page centre plus the item offset.
                            pastedShape = PasteShape(page, window, styling, null, moveCenter, zOrder);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pastedShape);
                        }
                        // After all pastes, the shapes on locked layers are pushed behind the new
                        // content.
                        page.SendLockedLayersToBack();
                    }
                    finally
                    {
                        _application.EndUndoScope(id, true);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                }
            }
        }

        /// <summary>
        /// Each shape can record the name of the route pasted for it; that shape is deleted if it
        /// still exists on the page, while an empty name or a missing shape leaves the page
        /// unchanged.
        /// </summary>
        private void RemoveExistingRoute(Microsoft.Office.Interop.Visio.Page page, Microsoft.Office.Interop.Visio.Shape shape)
        {
            var routeShape = shape.GetRouteShape();
            if (!string.IsNullOrEmpty(routeShape))
            {
                if (page.TryGetShapeByName(routeShape, out var route))
                {
                    route.Delete();
                }
            }
        }

        /// <summary>
        /// Only a group of exactly two shapes under a marker item type is changed. The group is
        /// ungrouped only when one part's name starts with "SHADE" (case-insensitive). That part
        /// is then deleted and the other part is returned.
        /// </summary>
        private Microsoft.Office.Interop.Visio.Shape RemoveShade(Microsoft.Office.Interop.Visio.Shape shape, ItemType type)
        {
            // Defaults to the input, so shapes that are not groups, and items that are not shades,
            // pass through unchanged.
            var result = shape;
            if (shape.Type == (short)VisShapeTypes.visTypeGroup && (type == ItemType.ShadeLeft || type == ItemType.ShadeRight || type == ItemType.ShadeTop || type == ItemType.ShadeBottom || type == ItemType.ShadeCenter)) // Group
            {
                // Groups of any other size are returned as they are.
                if (shape.Shapes.Count == 2)
                {
                    Shape shape1 = shape.Shapes[1];
                    Shape shape2 = shape.Shapes[2];
                    if (shape1.Name.ToUpper().StartsWith("SHADE") || shape2.Name.ToUpper().StartsWith("SHADE"))
                    {
                        // Ungrouping first makes the part that stays a top-level shape before its
                        // partner is deleted.
                        shape.Ungroup();
                    }
                    // When both part names start with "SHADE", only the first part is deleted.
                    if (shape1.Name.ToUpper().StartsWith("SHADE"))
                    {
                        shape1.Delete();
                        result = shape2;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape1);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    else if (shape2.Name.ToUpper().StartsWith("SHADE"))
                    {
                        shape2.Delete();
                        result = shape1;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape2);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    else
                    {
                        // No part is a shade: the group stays intact and is returned, and only the
                        // two child wrappers are released.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape1);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape2);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds the target shape to the pasted selection and groups them. Both inputs are released,
        /// so the caller must use only the returned group afterwards.
        /// </summary>
        private Microsoft.Office.Interop.Visio.Shape GroupShapes(Selection pastedShape, Microsoft.Office.Interop.Visio.Shape shape)
        {
            pastedShape.Select(shape, (short) VisSelectArgs.visSelect);
            var group = pastedShape.Group();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pastedShape);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            return group;
        }

        /// <summary>
        /// Pastes the clipboard at moveTo, takes the window's new selection as the pasted shapes,
        /// and moves the first pasted shape exactly onto moveTo. It then records that shape's name
        /// on matchShape as its route, applies styling, flips around moveTo, and sets z-order from
        /// zOrder. The returned selection belongs to the caller, who releases it or passes it to
        /// GroupShapes.
        /// </summary>
        private Microsoft.Office.Interop.Visio.Selection PasteShape(Microsoft.Office.Interop.Visio.Page page, Microsoft.Office.Interop.Visio.Window window, ItemStyling styling, Microsoft.Office.Interop.Visio.Shape matchShape, PointF moveTo, int zOrder = 0, bool isLine = false)
        {
            page.PasteToLocation(moveTo.X, moveTo.Y);
            var pastedShape = window.Selection;
            if (pastedShape != null && pastedShape.Count > 0)
            {
                var psh = pastedShape[1];
                psh.MoveToLocation(moveTo);
                // The stored route name is what RemoveExistingRoute later reads to delete this
                // paste when the shape is given a new item or cleared.
                matchShape.SetRouteShape(psh.Name);
                if (styling != null)
                {
                    // "Match" copies colours from the target shape. When it has a fill colour, a
                    // line takes the first of fill, line and text colour that is not white, and a
                    // shape takes the fill. With no fill, the text colour is used; otherwise the
                    // line colour; and a line with none of these gets the theme value. Example:
                    // white fill with a blue line colour gives a blue line.
                    if (styling.LineColor == "Match" && matchShape != null)
                    {
                        System.Windows.Media.Color? lineColor = matchShape.GetLineColor();
                        System.Windows.Media.Color? textColor = matchShape.GetTextColor();
                        System.Windows.Media.Color? fillColor = matchShape.GetFillColor();
                        if (fillColor != null)
                        {
                            if (isLine)
                            {
                                if (fillColor != null)
                                {
                                    if (fillColor.Value != System.Windows.Media.Colors.White)
                                    {
                                        psh.SetLineColor(fillColor.Value);
                                    }
                                    else if (lineColor != null && lineColor.Value != System.Windows.Media.Colors.White)
                                    {
                                        psh.SetLineColor(lineColor.Value);
                                    }
                                    else if (textColor != null && textColor.Value != System.Windows.Media.Colors.White)
                                    {
                                        psh.SetLineColor(textColor.Value);
                                    }
                                }
                            }
                            else
                            {
                                psh.SetFillColor(fillColor.Value);
                            }
                        }
                        else if (textColor != null)
                        {
                            if (isLine)
                            {
                                psh.SetLineColor(textColor.Value);
                            }
                            else
                            {
                                psh.SetTextColor(textColor.Value);
                            }
                        }
                        else if (lineColor != null)
                        {
                            psh.SetLineColor(lineColor.Value);
                        }
                        else if (isLine)
                        {
                            psh.SetLineAsThemeValue();
                        }
                    }
                    else if (styling.LineColor != "Default")
                    {
                        if (TryGetColor(styling.LineColor, out var color))
                        {
                            psh.SetLineColor(color);
                        }
                    }
                    // The thickness must parse as a float in the current culture; an empty or
                    // non-numeric value leaves the width unchanged.
                    if (TryGetLineThickness(styling.LineThickness, out var thickness))
                    {
                        psh.SetLineWidth(thickness);
                    }
                    // Unknown dash names leave the line pattern unchanged.
                    if (TryGetDashType(styling.LineDashType, out var lineStyle))
                    {
                        psh.SetLineStyle(lineStyle);
                    }
                    // Arrowheads are set only on lines, never on plain shapes or routes pasted as
                    // shapes.
                    if (isLine)
                    {
                        if (this.TryGetEndType(styling.LineEnd, out var endArrowType))
                        {
                            psh.SetEndArrowType(endArrowType);
                        }
                        if (this.TryGetEndTypeSize(styling.LineEndSize, out var endArrowSize))
                        {
                            psh.SetEndArrowSize(endArrowSize);
                        }
                    }
                }
                // Flipping around moveTo keeps the pasted shape anchored on its target point;
                // vertical is applied before horizontal.
                if (styling != null)
                {
                    if (styling.FlipVertical)
                    {
                        pastedShape.FlipShapes(VisFlipDirection.visFlipVertical, moveTo);
                    }
                    if (styling.FlipHorizontal)
                    {
                        pastedShape.FlipShapes(VisFlipDirection.visFlipHorizontal, moveTo);
                    }
                }
                // Only -1 and 1 change the z-order; any other value leaves the pasted shapes where
                // the paste put them.
                switch (zOrder)
                {
                    case -1:
                        pastedShape.SendToBack();
                        break;
                    case 1:
                        pastedShape.BringToFront();
                        break;
                }
                System.Windows.Forms.Application.DoEvents();
                // Only the first-shape wrapper is released here; the selection itself goes back to
                // the caller.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(psh);
            }
            return pastedShape;
        }

        /// <summary>
        /// Expects exactly four comma-separated parts and builds RGB from parts 1 to 3; part 0 is
        /// not read. Example: "A,10,20,30" gives RGB (10, 20, 30). Any other part count returns
        /// false with Transparent, while a part that is not a number from 0 to 255 makes byte.Parse
        /// throw.
        /// </summary>
        private static bool TryGetColor(string color, out System.Windows.Media.Color value)
        {
            var result = false;
            value = System.Windows.Media.Colors.Transparent;
            var parts = color.Split(new char[] { ',' });
            if (parts.Length == 4)
            {
                var r = byte.Parse(parts[1]);
                var g = byte.Parse(parts[2]);
                var b = byte.Parse(parts[3]);
                value = System.Windows.Media.Color.FromRgb(r, g, b);
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Returns false with weight 0 for null, empty or non-numeric input.
        /// </summary>
        private bool TryGetLineThickness(string lineThickness, out float weight)
        {
            return float.TryParse(lineThickness, out weight);
        }
        /// <summary>
        /// Maps four dash names to the integer patterns that SetLineStyle takes; any other name,
        /// null included, returns false with style 1.
        /// </summary>
        private bool TryGetDashType(string lineDashType, out int style)
        {
            var result = true;
            style = 1;
            switch (lineDashType)
            {
                case "Solid":
                    style = 1;
                    break;
                case "SquareDot":
                    style = 23;
                    break;
                case "RoundDot":
                    style = 3;
                    break;
                case "Dash":
                    style = 2;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Maps six end names to the integer arrow types that SetEndArrowType takes; unknown names
        /// return false with style 0.
        /// </summary>
        private bool TryGetEndType(string lineEnd, out int style)
        {
            var result = true;
            style = 0;
            switch (lineEnd)
            {
                case "None":
                    style = 0;
                    break;
                case "Arrow":
                    style = 4;
                    break;
                case "OpenArrow":
                    style = 3;
                    break;
                case "StealthArrow":
                    style = 5;
                    break;
                case "Diamond":
                    style = 22;
                    break;
                case "Oval":
                    style = 10;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Maps Size1 to Size9 onto arrow sizes 0 to 6: Size1 and Size2 both give 0, and Size8 and
        /// Size9 both give 6. Unknown names return false with the value 3.
        /// </summary>
        private bool TryGetEndTypeSize(string lineEndSize, out double arrowSize)
        {
            var result = true;
            arrowSize = 3d;
            switch (lineEndSize)
            {
                case "Size1":
                    arrowSize = 0d;
                    break;
                case "Size2":
                    arrowSize = 0d;
                    break;
                case "Size3":
                    arrowSize = 1d;
                    break;
                case "Size4":
                    arrowSize = 2d;
                    break;
                case "Size5":
                    arrowSize = 3d;
                    break;
                case "Size6":
                    arrowSize = 4d;
                    break;
                case "Size7":
                    arrowSize = 5d;
                    break;
                case "Size8":
                    arrowSize = 6d;
                    break;
                case "Size9":
                    arrowSize = 6d;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Pastes a whole drawing item, flips it around its own bounds, applies the library's
        /// z-order, locks the item's layers on the page, and resizes the page to its contents, all
        /// inside one undo scope.
        /// </summary>
        void IPlayEditorController.AddDrawing(IPlayEditorItem item, ItemStyling styling, string backgroundFile)
        {
            if (item.CanCopy)
            {
                var page = _application.ActivePage;
                var window = _application.ActiveWindow;
                if (page != null && window != null)
                {
                    var pageSize = PageHelper.GetPageSize(page);
                    item.Copy();
                    var id = _application.BeginUndoScope("Add Drawing");
                    try
                    {
                        page.PasteToLocation(pageSize.Height / 2d, pageSize.Height / 2d);
                        var shape = window.Selection;
                        if (shape != null)
                        {
                            var shapePosition = new SizePosition(shape);
                            if (styling.FlipVertical)
                            {
                                // Unlike PasteShape, which flips around a point, this pivot is the
                                // pasted selection's own size and position, so the drawing mirrors
                                // in place.
                                shape.FlipShapes(VisFlipDirection.visFlipVertical, shapePosition);
                            }
                            if (styling.FlipHorizontal)
                            {
                                shape.FlipShapes(VisFlipDirection.visFlipHorizontal, shapePosition);
                            }
                            // The library's ZOrder decides placement: -1 sends the drawing back, 1
                            // brings it front, and any other value leaves it as pasted.
                            switch (item.Library.ZOrder)
                            {
                                case -1:
                                    shape.SendToBack();
                                    break;
                                case 1:
                                    shape.BringToFront();
                                    break;
                            }
                            // Locks on the page each layer the item lists as locked.
                            foreach (var layer in item.LockedLayers)
                            {
                                page.LockLayer(layer);
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                        }
                        page.ResizeToFitContents();
                    }
                    finally
                    {
                        _application.EndUndoScope(id, true);
                    }
                }
                // Page and window are released separately with null checks, because either one may
                // be null when the paste was skipped.
                System.Windows.Forms.Application.DoEvents();
                if (page != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                }
                if (window != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
                }
            }
        }

        /// <summary>
        /// Tags each selected shape outside the given layers with the drawing library name, and
        /// with the shape library name when one is given; GetShapeLibraries reads these tags back
        /// when a wizard is reopened. Nothing is tagged when drawingLibrary is empty.
        /// </summary>
        private void TagShapesWithLibraryName(Microsoft.Office.Interop.Visio.Page page, Microsoft.Office.Interop.Visio.Selection selection, string drawingLibrary, string shapeLibrary, IEnumerable<string> layerNames)
        {
            if (!string.IsNullOrEmpty(drawingLibrary))
            {
                for (int i = 1; i <= selection.Count; i++)
                {
                    var shape = selection[i];
                    if (!shape.ShapeIsInLayer(layerNames))
                    {
                        shape.SetDrawingLibraryName(drawingLibrary);
                        if (!string.IsNullOrEmpty(shapeLibrary))
                        {
                            shape.SetShapeLibraryName(shapeLibrary);
                        }
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Builds the shape collection only while it is null, adding only libraries whose file
        /// exists on disk, then raises ShapesLoaded in either case.
        /// </summary>
        private void LoadShapeLibraries(IEnumerable<PlayLibrary> libraries)
        {
            if (_shapeLibraries == null)
            {
                var collection = new List<IPlayEditorLibrary>();
                foreach (var library in libraries)
                {
                    if (File.Exists(library.FileName))
                    {
                        collection.Add(new PlayEditorShapesLibrary(_application, library));
                    }
                }
                _shapeLibraries = collection;
            }
            this.ShapesLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each library is closed before the field is cleared, so a later load starts a fresh
        /// collection.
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
        /// Same once-only build as for shapes, creating drawing libraries for files that exist,
        /// then raising DrawingsLoaded.
        /// </summary>
        private void LoadDrawingLibraries(IEnumerable<PlayLibrary> libraries)
        {
            if (_drawingLibraries == null)
            {
                var collection = new List<IPlayEditorLibrary>();
                foreach (var library in libraries)
                {
                    if (File.Exists(library.FileName))
                    {
                        collection.Add(new PlayEditorDrawingsLibrary(_application, library));
                    }
                }
                _drawingLibraries = collection;
            }
            this.DrawingsLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closes each drawing library and clears the field so the next load rebuilds it.
        /// </summary>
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
        /// Resolves the wizard's current library name in the drawing or the shape collection, as
        /// IsDrawingLibrary decides; it returns null when the name is empty or matches nothing.
        /// </summary>
        IPlayEditorLibrary IPlayEditorController.CurrentWizardLibrary
        {
            get
            {
                IPlayEditorLibrary result = null;
                var name = _wizardManager.CurrentLibraryName;
                if (!string.IsNullOrEmpty(name))
                {
                    if (_wizardManager.IsDrawingLibrary)
                    {
                        result = _drawingLibraries.FirstOrDefault(x => x.Name == name);
                    }
                    else
                    {
                        result = _shapeLibraries.FirstOrDefault(x => x.Name == name);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Reads the wizard id stored on the active page, which StartWizard writes.
        /// </summary>
        string IPlayEditorController.WizardId
        {
            get
            {
                var page = _application.ActivePage;
                var result = page.GetWizardId();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                return result;
            }
        }
        /// <summary>
        /// Stamps the active page with the wizard id and loads the libraries the config names. If
        /// the first library has exactly one item and more than one drawing library is loaded, that
        /// item is pasted at once as a locked background and the wizard steps start at the second
        /// library; otherwise every library is a step. Example: config [A, B, C] where A has one
        /// item gives a pasted A and steps [B, C].
        /// </summary>
        void IPlayEditorController.StartWizard(MileNor.Core.PlayEditing.PlayWizard config, ItemStyling styling, string backgroundFile)
        {
            _styling = styling;
            var page = _application.ActivePage;
            page.SetWizardId(config.Id);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
            LoadWizardLibraries(config);
            var firstLibrary = config.Libraries.FirstOrDefault();
            if (firstLibrary != null)
            {
                var library = _drawingLibraries.FirstOrDefault(x => x.Name == firstLibrary.Name);
                if (library != null && library.Items.Count() == 1 && _drawingLibraries.Count() > 1)
                {
                    // The manager is created before the background paste because
                    // AddWizardDrawingInternal asks _wizardManager for the shapes to replace.
                    _wizardManager = new WizardManager(true, config.Libraries.Skip(1));
                    var backgroundItem = library.Items.First();
                    AddWizardDrawingInternal(backgroundItem, _styling, true, firstLibrary);
                }
                else
                {
                    _wizardManager = new WizardManager(false, config.Libraries);
                }
                // Lets the manager ask the controller to select shapes by name on the page.
                _wizardManager.SelectShape += WizardManager_SelectShape;
            }
            // Raised even when the config has no libraries and no new manager was created.
            this.WizardLibraryChangedInternal();
        }

        /// <summary>
        /// Resumes a wizard on a page that already holds tagged shapes: it rebuilds the manager
        /// with every config library as a step and feeds it the shapes found per drawing library,
        /// fed in reverse of the order GetShapeLibraries returns them. It then calls
        /// InitializeShapes before subscribing and notifying.
        /// </summary>
        void IPlayEditorController.OpenWizard(MileNor.Core.PlayEditing.PlayWizard config, ItemStyling styling)
        {
            _styling = styling;
            LoadWizardLibraries(config);
            _wizardManager = new WizardManager(false, config.Libraries);
            var shapeLibraries = GetShapeLibraries();
            foreach (var shapeLibrary in shapeLibraries.Reverse())
            {
                _wizardManager.AddShapes(shapeLibrary.Value.Shapes, shapeLibrary.Value.Name, shapeLibrary.Key);
            }
            _wizardManager.InitializeShapes();
            _wizardManager.SelectShape += WizardManager_SelectShape;
            this.WizardLibraryChangedInternal();
        }

        /// <summary>
        /// Loads each config library found among the drawing libraries, together with its default
        /// shape library when that is loaded; config entries with no matching drawing library are
        /// skipped along with their shape library.
        /// </summary>
        private void LoadWizardLibraries(PlayWizard config)
        {
            foreach (var library in config.Libraries)
            {
                var drawing = _drawingLibraries.FirstOrDefault(x => x.Name == library.Name);
                if (drawing != null)
                {
                    drawing.LoadLibrary();
                    if (library.DefaultShapeLibrary != null)
                    {
                        var shapes = _shapeLibraries.FirstOrDefault(x => x.Name == library.DefaultShapeLibrary.Name);
                        if (shapes != null)
                        {
                            shapes.LoadLibrary();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans every shape on the active page outside the "SKIP" layer and groups shape names by
        /// their drawing-library tag. The shape-library name for each group comes from the first
        /// tagged shape seen, and untagged shapes are ignored.
        /// </summary>
        private Dictionary<string, WizardLibraryShapes> GetShapeLibraries()
        {
            var dictionary = new Dictionary<string, WizardLibraryShapes>();
            var page = _application.ActivePage;
            var shapes = page.Shapes;
            var layerNames = new string[] { "SKIP" };
            for (int i = 1; i <= shapes.Count; i++)
            {
                var shape = shapes[i];
                if (!shape.ShapeIsInLayer(layerNames))
                {
                    var dl = shape.GetDrawingLibraryName();
                    var sl = shape.GetShapeLibraryName();
                    if (!string.IsNullOrEmpty(dl))
                    {
                        if (!dictionary.ContainsKey(dl))
                        {
                            dictionary.Add(dl, new WizardLibraryShapes(sl));
                        }
                        dictionary[dl].Add(shape.Name);
                    }
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
            return dictionary;
        }

        /// <summary>
        /// Replaces the window selection with the named shapes; names not found on the page are
        /// skipped.
        /// </summary>
        private void WizardManager_SelectShape(object sender, IEnumerable<string> shapeNames)
        {
            var page = _application.ActivePage;
            var window = _application.ActiveWindow;
            window.DeselectAll();
            foreach (var shapeName in shapeNames)
            {
                if (page.TryGetShapeByName(shapeName, out var shape))
                {
                    window.Select(shape, (short) VisSelectArgs.visSelect);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
        }

        /// <summary>
        /// Unsubscribes before dropping the manager so it can no longer drive selection; _styling
        /// and the page's wizard id stay as they are.
        /// </summary>
        void IPlayEditorController.CloseWizard()
        {
            _wizardManager.SelectShape -= WizardManager_SelectShape;
            _wizardManager = null;
        }
        /// <summary>
        /// Moves the manager forward one step, then notifies listeners.
        /// </summary>
        void IPlayEditorController.NextWizardLibrary()
        {
            _wizardManager.Next();
            WizardLibraryChangedInternal();
        }
        /// <summary>
        /// Moves the manager back one step, then notifies listeners.
        /// </summary>
        void IPlayEditorController.PreviousWizardLibrary()
        {
            _wizardManager.Previous();
            WizardLibraryChangedInternal();
        }

        /// <summary>
        /// Jumps the manager to the named drawing library, then notifies listeners.
        /// </summary>
        void IPlayEditorController.GotoWizardDrawingLibrary(string name)
        {
            _wizardManager.GotoDrawing(name);
            WizardLibraryChangedInternal();
        }

        /// <summary>
        /// True when the manager holds at least one shape library.
        /// </summary>
        bool IPlayEditorController.HasWizardShapes => _wizardManager.ShapeLibraries.Any();

        /// <summary>
        /// Switches the manager into its shape state, then notifies listeners.
        /// </summary>
        void IPlayEditorController.EnableWizardStateShape()
        {
            _wizardManager.EnableShapeState();
            WizardLibraryChangedInternal();
        }

        /// <summary>
        /// In a drawing step, deletes every shape the manager recorded for the current library,
        /// together with their routes. In a shape step, it deletes only the route of the single
        /// selected shape.
        /// </summary>
        void IPlayEditorController.ClearWizardSelection()
        {
            var page = _application.ActivePage;
            if (_wizardManager.IsDrawingLibrary)
            {
                if (!string.IsNullOrEmpty(_wizardManager?.CurrentLibraryName))
                {
                    RemoveExistingLibrary(page, _wizardManager.GetShapes(_wizardManager.CurrentLibraryName));
                }
            }
            else
            {
                var window = _application.ActiveWindow;
                var selection = window.Selection;
                if (selection.Count == 1)
                {
                    var shape = selection[1];
                    RemoveExistingRoute(page, shape);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
        }

        /// <summary>
        /// A null item is ignored. Drawing steps paste with the manager's locked-shape flag and
        /// current library settings, and shape steps use the normal shape add; after either, the
        /// wizard advances one step.
        /// </summary>
        void IPlayEditorController.AddWizardItem(IPlayEditorItem item, ItemStyling styling)
        {
            if(item != null)
            {
                if (_wizardManager.IsDrawingLibrary)
                {
                    AddWizardDrawingInternal(item, styling, _wizardManager.AddLockedShapes, _wizardManager.Current);
                }
                else
                {
                    AddShapeInternal(item, styling);
                }
                System.Windows.Forms.Application.DoEvents();
                _wizardManager.Next();
                this.WizardLibraryChangedInternal();
            }
        }

        /// <summary>
        /// Replaces any shapes already recorded for the item's library, so choosing another drawing
        /// in the same step swaps it. With includeLocked, the item's locked layers are first
        /// removed from the page, then the whole item is copied and pasted at the page centre.
        /// Otherwise the copy gets the page's layer names and lands at the item's own copy
        /// location. The pasted shapes are flipped, placed in z-order, tagged and registered with
        /// the manager in the library's navigation order.
        /// </summary>
        private void AddWizardDrawingInternal(IPlayEditorItem item, ItemStyling styling, bool includeLocked, PlayLibrary library)
        {
            if (item.CanCopy)
            {
                var page = _application.ActivePage;
                var window = _application.ActiveWindow;
                if (page != null && window != null)
                {
                    RemoveExistingLibrary(page, _wizardManager.GetShapes(item.Library.Name));

                    var pageSize = PageHelper.GetPageSize(page);
                    if (includeLocked)
                    {
                        // Removing the old locked layers first leaves the page with only the newly
                        // pasted copy of those layers.
                        PageHelper.RemoveLayers(page, item.LockedLayers);
                        item.Copy();
                    }
                    else
                    {
                        // Without locked content, the copy is given the names of the layers
                        // already on the page.
                        item.Copy(PageHelper.GetLayerNames(page, false));
                    }
                    var id = _application.BeginUndoScope("Add Wizard Drawing");
                    try
                    {
                        // Example: an 11 by 8.5 page gives (5.5, 4.25) for a full paste with
                        // locked layers.
                        var place = includeLocked ? new PointF((float)pageSize.Width / 2f, (float)pageSize.Height / 2f) : item.GetCopyLocation();
                        page.PasteToLocation(place.X, place.Y);
                        var shape = window.Selection;
                        if (shape != null)
                        {
                            var shapePosition = new SizePosition(shape);
                            if (styling.FlipVertical)
                            {
                                shape.FlipShapes(VisFlipDirection.visFlipVertical, shapePosition);
                            }
                            if (styling.FlipHorizontal)
                            {
                                shape.FlipShapes(VisFlipDirection.visFlipHorizontal, shapePosition);
                            }
                            switch (item.Library.ZOrder)
                            {
                                case -1:
                                    shape.SendToBack();
                                    break;
                                case 1:
                                    shape.BringToFront();
                                    break;
                            }
                            if (includeLocked)
                            {
                                foreach (var layer in item.LockedLayers)
                                {
                                    page.LockLayer(layer);
                                }
                            }
                            // Tagging must precede registration so that reopening the wizard later
                            // finds the same shapes by their tags.
                            this.TagShapesWithLibraryName(page, shape, item.Library.Name, library.DefaultShapeLibrary?.Name, item.LockedLayers);
                            SetWizardDrawingShapes(shape, library.DefaultShapeLibrary?.Name, item.Library?.Name, item.LockedLayers, library.NavOrder);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                        }
                        // The page is resized only when the locked background was replaced.
                        if (includeLocked)
                        {
                            page.ResizeToFitContents();
                        }
                        page.SendLockedLayersToBack();
                    }
                    finally
                    {
                        _application.EndUndoScope(id, true);
                    }
                }
                System.Windows.Forms.Application.DoEvents();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Removes each named shape and the route recorded on it; names not on the page are
        /// skipped. The route goes first because its name is read from the shape before the shape
        /// is deleted.
        /// </summary>
        private void RemoveExistingLibrary(Microsoft.Office.Interop.Visio.Page page, IEnumerable<string> shapeNames)
        {
            foreach (var item in shapeNames)
            {
                if (page.TryGetShapeByName(item, out var shape))
                {
                    RemoveExistingRoute(page, shape);
                    shape.Delete();
                }
            }
        }

        /// <summary>
        /// Excludes the item's locked layers and "SKIP", orders the remaining shapes, and registers
        /// their names with the manager under the given shape and drawing library names.
        /// </summary>
        private void SetWizardDrawingShapes(Microsoft.Office.Interop.Visio.Selection selection, string shapeLibrary, string drawingLibrary, IEnumerable<string> layerNames, string orderType)
        {
            var excludedLayers = layerNames.ToList();
            excludedLayers.Add("SKIP");
            var names = SelectAndOrderShapes(selection, excludedLayers, orderType);
            _wizardManager.AddShapes(names, shapeLibrary, drawingLibrary);
        }

        /// <summary>
        /// Gives each shape outside the excluded layers an integer sort key, sorts by it, and
        /// restacks the shapes so that z-order follows the same order. "navigation" uses the
        /// shape's own order, or the previous key plus 1 when it has none. "lefttoright" uses Left
        /// times 100, and "righttoleft" the negated value. Any other orderType leaves every key at
        /// 0, and the stable OrderBy then keeps selection order.
        /// </summary>
        private List<string> SelectAndOrderShapes(Microsoft.Office.Interop.Visio.Selection selection, IEnumerable<string> layersToExclude, string orderType)
        {
            var list = new List<(Shape, string, int)>();
            var classicValue = 0;
            var secondaryClassicValue = 0;
            for (int i = 1; i <= selection.Count; i++)
            {
                var shape = selection[i];
                if (!shape.ShapeIsInLayer(layersToExclude))
                {
                    switch (orderType)
                    {
                        case "navigation":
                            var no = shape.GetNavigationOrder();
                            if (no != null)
                            {
                                // Example: navigation orders [3, none, none, 1] give keys 3, 4, 5,
                                // 1, so the fourth shape comes first.
                                classicValue = no.Value;
                                secondaryClassicValue = classicValue;
                            }
                            else
                            {
                                secondaryClassicValue += 1;
                                classicValue = secondaryClassicValue;
                            }
                            break;
                        case "lefttoright":
                        case "righttoleft":
                            var num = (orderType == "lefttoright") ? 1 : -1;
                            var position = new SizePosition(shape);
                            if (position.Left != null)
                            {
                                // Example: Left 1.25 gives 125, or -125 right-to-left, so the
                                // rightmost shape sorts first in that mode.
                                classicValue = (int)((position.Left * 100) * num);
                            }
                            else
                            {
                                // A shape without a Left value steps a separate counter by 1 or -1
                                // instead, starting from 0.
                                secondaryClassicValue += num;
                                classicValue = secondaryClassicValue;
                            }
                            break;
                    }
                    list.Add((shape, shape.Name, classicValue));
                }
            }
            var ordered = list.OrderBy(x => x.Item3);
            // Sending to the back from the highest key down leaves the lowest key backmost.
            // Example: keys 1, 2, 3 send 3, then 2, then 1 to the back, so stacking runs 1, 2, 3
            // from back to front.
            var reversed = ordered.Reverse();
            foreach (var item in reversed)
            {
                item.Item1.SendToBack();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(item.Item1);
            }
            // ordered is a deferred query, so it is sorted again here; that pass reads only the
            // stored names and keys, never the released shapes.
            var names = ordered.Select(x => x.Item2).ToList();
            return names;
        }
    }
}
