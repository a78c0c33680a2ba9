// Stands in for Visio's application, documents, pages, masters and windows
// (Microsoft.Office.Interop.Visio.Application, InvisibleApp, Documents, Document, Pages, Page,
// Masters, Master, Windows, Window, EventList, Event, Fonts) kept in memory. The application raises its events
// (document created, opened, saved, before close; selection changed; window activated; window
// turned to page) when its state changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// Visio itself. `new Application()` gives an empty application; Documents.Add("") opens a new
    /// drawing in a window.
    /// </summary>
    public class Application : IVApplication
    {
        private static int _nextHandle = 0x2000;
        internal readonly List<Window> WindowList = new List<Window>();
        private Window _activeWindow;
        private int _undoScope;

        public Application()
        {
            Documents = new Documents(this);
            Windows = new Windows(WindowList, this, null);
            WindowHandle32 = _nextHandle++;
        }

        public event EApplication_DocumentCreatedEventHandler DocumentCreated;
        public event EApplication_DocumentOpenedEventHandler DocumentOpened;
        public event EApplication_BeforeDocumentCloseEventHandler BeforeDocumentClose;
        public event EApplication_SelectionChangedEventHandler SelectionChanged;
        public event EApplication_WindowActivatedEventHandler WindowActivated;
        public event EApplication_WindowTurnedToPageEventHandler WindowTurnedToPage;
        public event EApplication_BeforeWindowClosedEventHandler BeforeWindowClosed;
        public event EApplication_WindowOpenedEventHandler WindowOpened;
        public event EApplication_ViewChangedEventHandler ViewChanged;
        public event EApplication_BeforeDocumentSaveEventHandler BeforeDocumentSave;

        public Documents Documents { get; }

        public Windows Windows { get; }

        public Window ActiveWindow => _activeWindow;

        public Document ActiveDocument => _activeWindow?.Document ?? Documents.Items.LastOrDefault(d => d.Type == VisDocumentTypes.visTypeDrawing);

        public Page ActivePage => _activeWindow?.CurrentPage;

        /// <summary>
        /// The application's main window.
        /// </summary>
        public Window Window => _mainWindow ?? (_mainWindow = new Window(this, null, VisWinTypes.visDrawing, NewHandle()));

        private Window _mainWindow;

        public string Version => "16.0";

        public string Name => "Microsoft Visio";

        /// <summary>
        /// This stub reports the host program's base directory, unlike Visio, which reports the
        /// folder it is installed in.
        /// </summary>
        public string Path => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// This stub reports the id of the process it runs in, unlike Visio, which reports the id
        /// of its own separate process.
        /// </summary>
        public int ProcessID => System.Diagnostics.Process.GetCurrentProcess().Id;

        public int WindowHandle32 { get; set; } // the host example sets its window's handle

        /// <summary>
        /// Set by the host example: opens a real window for an add-on's anchored window (the new
        /// window, its nFlags and nWidth) and returns that window's handle.
        /// </summary>
        public Func<Window, int, int, int> AddonWindowOpening { get; set; }

        public short AlertResponse { get; set; }

        public short ScreenUpdating { get; set; } = -1;

        public short DeferRecalc { get; set; }

        public bool ShowChanges { get; set; } = true;

        public bool UndoEnabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        public ApplicationSettings Settings { get; } = new ApplicationSettings();

        /// <summary>
        /// This stub stores the value but raises every application event whatever it holds. In
        /// Visio, setting EventsEnabled to 0 stops events from being fired.
        /// </summary>
        public short EventsEnabled { get; set; } = -1;

        /// <summary>
        /// This stub always reports false, even while something is being undone or redone. Visio
        /// reports true during an undo or redo.
        /// </summary>
        public bool IsUndoingOrRedoing => false;

        /// <summary>
        /// This stub returns a fixed number, unlike Visio, which reports the build of the installed
        /// application.
        /// </summary>
        public int Build => 10000;

        /// <summary>
        /// The undo scope open now (0 when none).
        /// </summary>
        public int CurrentScope => _openScopes.Count == 0 ? 0 : _openScopes.Peek();

        private readonly Stack<int> _openScopes = new Stack<int>();

        public int BeginUndoScope(string bstrUndoScopeName)
        {
            _openScopes.Push(++_undoScope);
            return _undoScope;
        }

        /// <summary>
        /// This stub only pops the scope and ignores bCommit. In Visio, ending a scope with bCommit
        /// false rolls back the changes made inside that scope.
        /// </summary>
        public void EndUndoScope(int nScopeID, bool bCommit)
        {
            if (_openScopes.Count > 0 && _openScopes.Peek() == nScopeID) _openScopes.Pop();
        }

        /// <summary>
        /// Converts a value between units (names such as "pt", "in", "mm" or VisUnitCodes).
        /// </summary>
        public double ConvertResult(object StringOrNumber, object UnitsIn, object UnitsOut)
        {
            double value = StringOrNumber is string s ? CellStore.ToNumber(s) : Convert.ToDouble(StringOrNumber);
            return value * CellStore.UnitFactor(UnitsIn) / CellStore.UnitFactor(UnitsOut);
        }

        /// <summary>
        /// The file of a built-in stencil, written by the stand-in with its masters.
        /// </summary>
        public string GetBuiltInStencilFile(VisBuiltInStencilTypes StencilType, VisMeasurementSystem MeasurementSystem)
            => VisioFile.BuiltInStencil(StencilType.ToString().Replace("visBuiltInStencil", "") + (MeasurementSystem == VisMeasurementSystem.visMSMetric ? "_M" : "_U") + ".vssx");

        /// <summary>
        /// This stub closes each document and leaves the application object usable. Visio's Quit
        /// shuts the application down.
        /// </summary>
        public void Quit()
        {
            foreach (var document in Documents.Items.ToList()) document.Close();
        }

        /// <summary>
        /// The shapes last copied or cut, as copies, for Paste.
        /// </summary>
        internal List<Shape> Clipboard { get; set; } = new List<Shape>();

        internal Window OpenWindow(Document document)
        {
            var window = new Window(this, document, VisWinTypes.visDrawing, NewHandle());
            WindowList.Add(window);
            WindowOpened?.Invoke(window);
            ActivateWindow(window);
            return window;
        }

        internal void ActivateWindow(Window window)
        {
            if (_activeWindow == window) return;
            _activeWindow = window;
            WindowActivated?.Invoke(window);
        }

        internal static int NewHandle() => _nextHandle++;

        internal void CloseWindow(Window window)
        {
            BeforeWindowClosed?.Invoke(window);
            // Its anchored windows close with it, each telling its own event sinks.
            foreach (Window child in window.Windows) child.Close();
            WindowList.Remove(window);
            if (_activeWindow == window)
            {
                _activeWindow = null;
                var next = WindowList.LastOrDefault(w => w.Document != null && w.Visible);
                if (next != null) ActivateWindow(next);
            }
        }

        internal void Forget(Shape shape)
        {
            foreach (var window in WindowList)
                if (window.SelectedShapes.Remove(shape)) window.OnSelectionChanged();
        }

        internal void OnDocumentCreated(Document document) => DocumentCreated?.Invoke(document);
        internal void OnDocumentOpened(Document document) => DocumentOpened?.Invoke(document);
        internal void OnBeforeDocumentClose(Document document) => BeforeDocumentClose?.Invoke(document);
        internal void OnSelectionChanged(Window window) => SelectionChanged?.Invoke(window);
        internal void OnWindowTurnedToPage(Window window) => WindowTurnedToPage?.Invoke(window);
        internal void OnViewChanged(Window window) => ViewChanged?.Invoke(window);
        internal void OnBeforeDocumentSave(Document document) => BeforeDocumentSave?.Invoke(document);
    }

    public partial interface IVApplication
    {
        Page ActivePage { get; }
        Window ActiveWindow { get; }
        Windows Windows { get; }
        short AlertResponse { get; set; }
        short ScreenUpdating { get; set; }
        short DeferRecalc { get; set; }
        bool ShowChanges { get; set; }
        bool UndoEnabled { get; set; }
        short EventsEnabled { get; set; }
        bool IsUndoingOrRedoing { get; }
        int CurrentScope { get; }
        int Build { get; }
        string Version { get; }
        int WindowHandle32 { get; }
        int BeginUndoScope(string bstrUndoScopeName);
        void EndUndoScope(int nScopeID, bool bCommit);
        double ConvertResult(object StringOrNumber, object UnitsIn, object UnitsOut);
        string GetBuiltInStencilFile(VisBuiltInStencilTypes StencilType, VisMeasurementSystem MeasurementSystem);
    }

    public interface IVInvisibleApp : IVApplication
    {
    }

    /// <summary>
    /// A Visio with no windows, for working on files out of sight.
    /// </summary>
    public class InvisibleApp : Application, IVInvisibleApp
    {
        public InvisibleApp() => Visible = false;
    }

    /// <summary>
    /// The application's raster export settings, which Page.Export and Shape.Export follow.
    /// </summary>
    public class ApplicationSettings
    {
        private VisRasterExportResolution _resolution = VisRasterExportResolution.visRasterUseScreenResolution;
        private double _resolutionX = 96, _resolutionY = 96;
        private VisRasterExportResolutionUnits _resolutionUnits = VisRasterExportResolutionUnits.visRasterPixelsPerInch;
        private VisRasterExportSize _size = VisRasterExportSize.visRasterFitToSourceSize;
        private double _width, _height;
        private VisRasterExportSizeUnits _sizeUnits = VisRasterExportSizeUnits.visRasterPixel;

        public bool RasterExportUseTransparencyColor { get; set; }

        public uint RasterExportTransparencyColor { get; set; } = 0xFFFFFF;

        public void GetRasterExportResolution(out VisRasterExportResolution pResolution, out double pWidth, out double pHeight, out VisRasterExportResolutionUnits pResolutionUnits)
        {
            pResolution = _resolution;
            pWidth = _resolutionX;
            pHeight = _resolutionY;
            pResolutionUnits = _resolutionUnits;
        }

        public void SetRasterExportResolution(VisRasterExportResolution resolution, double width = 96, double height = 96, VisRasterExportResolutionUnits resolutionUnits = VisRasterExportResolutionUnits.visRasterPixelsPerInch)
        {
            _resolution = resolution;
            _resolutionX = width;
            _resolutionY = height;
            _resolutionUnits = resolutionUnits;
        }

        public void GetRasterExportSize(out VisRasterExportSize pSize, out double pWidth, out double pHeight, out VisRasterExportSizeUnits pSizeUnits)
        {
            pSize = _size;
            pWidth = _width;
            pHeight = _height;
            pSizeUnits = _sizeUnits;
        }

        public void SetRasterExportSize(VisRasterExportSize size, double width = 0, double height = 0, VisRasterExportSizeUnits sizeUnits = VisRasterExportSizeUnits.visRasterPixel)
        {
            _size = size;
            _width = width;
            _height = height;
            _sizeUnits = sizeUnits;
        }

        /// <summary>
        /// Pixels per inch of a raster export.
        /// </summary>
        internal double Dpi => _resolution == VisRasterExportResolution.visRasterUseCustomResolution
            ? (_resolutionUnits == VisRasterExportResolutionUnits.visRasterPixelsPerCm ? _resolutionX * 2.54 : _resolutionX)
            : _resolution == VisRasterExportResolution.visRasterUsePrinterResolution ? 300 : 96;
    }

    public class Documents : IVDocuments
    {
        internal readonly List<Document> Items = new List<Document>();
        private readonly Application _application;

        internal Documents(Application application) => _application = application;

        public Application Application => _application;

        public short Count => (short)Items.Count;

        public Document this[object Index]
        {
            get
            {
                if (Index is string name)
                    return Items.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(d.FullName, name, StringComparison.OrdinalIgnoreCase))
                        ?? throw new COMException($"Object name not found: {name}.");
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > Items.Count) throw new COMException($"Invalid document index {i}.");
                return Items[i - 1];
            }
        }

        public Document Add(string FileName) => AddEx(FileName);

        /// <summary>
        /// A new drawing (FileName ""), a new drawing based on a template or drawing file, or a new
        /// stencil (visAddStencil).
        /// </summary>
        public Document AddEx(string FileName, VisMeasurementSystem MeasurementSystem = VisMeasurementSystem.visMSDefault, int Flags = 0, int LangID = 0)
        {
            // This stub ignores MeasurementSystem and LangID. Visio uses them to choose the units
            // and language of the new document.
            bool stencil = (Flags & (int)VisOpenSaveArgs.visAddStencil) != 0;
            var document = new Document(_application, null, stencil ? VisDocumentTypes.visTypeStencil : VisDocumentTypes.visTypeDrawing);
            if (!string.IsNullOrEmpty(FileName)) VisioFile.Read(document, Resolve(FileName));
            else if (!stencil) document.Pages.Add();
            if (document.Type == VisDocumentTypes.visTypeTemplate) document.Type = VisDocumentTypes.visTypeDrawing;
            document.Saved = true;
            Items.Add(document);
            _application.OnDocumentCreated(document);
            if (!stencil && (Flags & (int)VisOpenSaveArgs.visAddHidden) == 0) _application.OpenWindow(document);
            return document;
        }

        public Document Open(string FileName) => OpenEx(FileName, 0);

        /// <summary>
        /// Opens a file the stand-in saved, or a built-in stencil by its name ("Basic Shapes.vss").
        /// A stencil opened docked goes into the active window's stencils.
        /// </summary>
        public Document OpenEx(string FileName, short Flags)
        {
            var path = Resolve(FileName);
            var open = Items.FirstOrDefault(d => string.Equals(d.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (open != null) return open;
            bool copy = (Flags & (short)VisOpenSaveArgs.visOpenCopy) != 0;
            var document = new Document(_application, copy ? null : path, VisDocumentTypes.visTypeDrawing);
            VisioFile.Read(document, path);
            document.ReadOnly = (short)((Flags & (short)VisOpenSaveArgs.visOpenRO) != 0 ? -1 : 0);
            document.Saved = true;
            Items.Add(document);
            _application.OnDocumentOpened(document);
            bool hidden = (Flags & (short)VisOpenSaveArgs.visOpenHidden) != 0;
            if (document.Type == VisDocumentTypes.visTypeStencil)
            {
                if ((Flags & (short)VisOpenSaveArgs.visOpenDocked) != 0 && _application.ActiveWindow != null) _application.ActiveWindow.Stencils.Add(document.FullName);
            }
            else if (!hidden) _application.OpenWindow(document);
            else _application.WindowList.Add(new Window(_application, document, VisWinTypes.visDrawing, Application.NewHandle()) { Visible = false }); // a hidden window, as Visio opens such a file in
            return document;
        }

        private static string Resolve(string fileName)
        {
            if (File.Exists(fileName)) return System.IO.Path.GetFullPath(fileName);
            var builtIn = VisioFile.BuiltInStencil(fileName);
            if (builtIn != null) return builtIn;
            throw new COMException($"File not found: {fileName}.");
        }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class Document : IVDocument
    {
        private static int _nextId = 1;
        private static int _untitled = 1;
        private string _fullName;
        private readonly string _untitledName;

        internal Document(Application application, string fullName, VisDocumentTypes type)
        {
            Application = application;
            _fullName = fullName;
            Type = type;
            ID = _nextId++;
            _untitledName = (type == VisDocumentTypes.visTypeStencil ? "Stencil" : "Drawing") + _untitled++;
            Pages = new Pages(this);
            Masters = new Masters(this);
            DocumentSheet = new Shape(null, null, 0, (short)VisShapeTypes.visTypeDoc) { SheetOf = this };
        }

        public Application Application { get; }

        public Pages Pages { get; }

        public Masters Masters { get; }

        public Fonts Fonts { get; } = new Fonts();

        public Colors Colors { get; } = new Colors();

        public Shape DocumentSheet { get; }

        public int ID { get; }

        public VisDocumentTypes Type { get; internal set; }

        public string Name => _fullName == null ? _untitledName : System.IO.Path.GetFileName(_fullName);

        public string FullName => _fullName ?? _untitledName;

        public string Path => _fullName == null ? "" : System.IO.Path.GetDirectoryName(_fullName) + System.IO.Path.DirectorySeparatorChar;

        public string Title { get; set; } = "";

        public short Index => (short)(Application.Documents.Items.IndexOf(this) + 1);

        public bool Saved { get; set; } = true;

        public short ReadOnly { get; internal set; }

        public VisDocVersions Version => _fullName == null ? VisDocVersions.visVersionUnsaved : VisDocVersions.visVersion140;

        internal bool Closed { get; private set; }

        internal void Changed() => Saved = false;

        public void Save()
        {
            if (_fullName == null) throw new COMException("The document has not been saved yet: use SaveAs.");
            if (ReadOnly != 0) throw new COMException("The document is read-only.");
            Application.OnBeforeDocumentSave(this);
            VisioFile.Write(this, _fullName);
            Saved = true;
        }

        public short SaveAs(string FileName)
        {
            var path = System.IO.Path.GetFullPath(FileName);
            if (ReadOnly != 0 && string.Equals(path, _fullName, StringComparison.OrdinalIgnoreCase)) throw new COMException("The document is read-only.");
            Application.OnBeforeDocumentSave(this);
            VisioFile.Write(this, path);
            _fullName = path;
            ReadOnly = 0;
            Saved = true;
            return 0;
        }

        public void Close()
        {
            if (Closed) return;
            Application.OnBeforeDocumentClose(this);
            foreach (var window in Application.WindowList.Where(w => w.Document == this).ToList()) Application.CloseWindow(window);
            Application.Documents.Items.Remove(this);
            Closed = true;
        }

        /// <summary>
        /// Writes the pages as a PDF (one page each) or an XPS-named file of the same content.
        /// </summary>
        public void ExportAsFixedFormat(VisFixedFormatTypes FixedFormat, string OutputFileName, VisDocExIntent Intent, VisPrintOutRange PrintRange,
            int FromPage = 1, int ToPage = -1, bool ColorAsBlack = false, bool IncludeBackground = true, bool IncludeDocumentProperties = true,
            bool IncludeStructureTags = true, bool UseISO19005_1 = false, object FixedFormatExtClass = null)
        {
            // This stub never reads FixedFormat, ColorAsBlack, IncludeBackground, the property and
            // tag flags or UseISO19005_1. A request for XPS therefore still writes PDF content,
            // whereas Visio writes a real XPS file and honours those options.
            var pages = Pages.Items.Where(p => p.Background == 0).ToList();
            if (PrintRange == VisPrintOutRange.visPrintFromTo)
                pages = pages.Skip(FromPage - 1).Take((ToPage == -1 ? pages.Count : ToPage) - FromPage + 1).ToList();
            else if (PrintRange == VisPrintOutRange.visPrintCurrentPage && Application.ActivePage != null)
                pages = new List<Page> { Application.ActivePage };
            var images = pages.Select(p =>
            {
                var temp = System.IO.Path.GetTempFileName() + ".jpg";
                p.Export(temp);
                var bytes = File.ReadAllBytes(temp);
                File.Delete(temp);
                return bytes;
            }).ToList();
            var first = pages.FirstOrDefault();
            StandInImage.WritePdf(OutputFileName, images, (first?.PageWidth ?? 8.5) * 72, (first?.PageHeight ?? 11) * 72);
        }

        internal Page ActiveOrFirstPage => Application.ActiveWindow?.Document == this ? Application.ActivePage : Pages.Items.FirstOrDefault();
    }

    public class Pages : IEnumerable
    {
        internal readonly List<Page> Items = new List<Page>();
        private readonly Document _document;
        internal int NextId;

        internal Pages(Document document) => _document = document;

        public Application Application => _document.Application;

        public Document Document => _document;

        public short Count => (short)Items.Count;

        public Page this[object Index]
        {
            get
            {
                if (Index is string name)
                    return Items.FirstOrDefault(p => p.Name == name) ?? Items.FirstOrDefault(p => p.NameU == name) ?? throw new COMException($"Object name not found: {name}.");
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > Items.Count) throw new COMException($"Invalid page index {i}.");
                return Items[i - 1];
            }
        }

        public Page get_ItemU(object Index) => this[Index];

        public Page get_ItemFromID(int ObjectID) => Items.FirstOrDefault(p => p.ID == ObjectID) ?? throw new COMException($"Invalid page ID {ObjectID}.");

        public Page Add()
        {
            var page = new Page(_document, NextId++) { Name = "Page-" + (Items.Count + 1) };
            var previous = Items.LastOrDefault();
            if (previous != null) previous.PageSheet.CellStore.CopyTo(page.PageSheet.CellStore);
            // As in Visio, the new page takes the page settings but none of the other pages' user cells.
            page.PageSheet.CellStore.DeleteSection((short)VisSectionIndices.visSectionUser);
            Items.Add(page);
            _document.Changed();
            return page;
        }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class Page : IVPage
    {
        private string _name;
        internal int NextId = 1;

        internal Page(Document document, int id)
        {
            Document = document;
            ID = id;
            Shapes = new Shapes(this);
            Layers = new Layers(this);
            PageSheet = new Shape(this, null, 0, (short)VisShapeTypes.visTypePage);
        }

        public Document Document { get; }

        /// <summary>
        /// The master whose shapes this page holds (null for a drawing page).
        /// </summary>
        internal Master Master { get; set; }

        public Application Application => Document.Application;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                Document.Changed();
            }
        }

        public string NameU
        {
            get => Name;
            set => Name = value;
        }

        public int ID { get; }

        /// <summary>
        /// The page's place among the document's pages; setting it moves the page.
        /// </summary>
        public short Index
        {
            get => (short)(Document.Pages.Items.IndexOf(this) + 1);
            set
            {
                var pages = Document.Pages.Items;
                pages.Remove(this);
                pages.Insert(Math.Max(0, Math.Min(pages.Count, value - 1)), this);
                Document.Changed();
            }
        }

        public Shapes Shapes { get; }

        public Layers Layers { get; }

        public Shape PageSheet { get; }

        public short Background { get; set; }

        public dynamic BackPage { get; set; }

        public bool AutoSize { get; set; } = true;

        internal double PageWidth => PageSheet.Get("PageWidth");

        internal double PageHeight => PageSheet.Get("PageHeight");

        internal Shape NewShape(Shapes parent, short type = (short)VisShapeTypes.visTypeShape) => new Shape(this, parent, NextId++, type);

        internal Shape Add(Shape shape)
        {
            shape.ParentShapes.Items.Add(shape);
            Document.Changed();
            return shape;
        }

        internal Shape AddClone(Shape source, Shapes parent = null)
        {
            var copy = source.Clone(this, parent ?? Shapes);
            if (source.LayerNames != null)
                foreach (var name in source.LayerNames) Layers.Add(name).Add(copy, 0);
            return Add(copy);
        }

        private Shape Box(double x1, double y1, double x2, double y2)
        {
            var shape = NewShape(Shapes);
            shape.Set("Width", Math.Abs(x2 - x1));
            shape.Set("Height", Math.Abs(y2 - y1));
            shape.Set("PinX", (x1 + x2) / 2);
            shape.Set("PinY", (y1 + y2) / 2);
            return shape;
        }

        public Shape DrawRectangle(double x1, double y1, double x2, double y2)
        {
            var shape = Box(x1, y1, x2, y2);
            shape.AddRectangleGeometry();
            return Add(shape);
        }

        public Shape DrawOval(double x1, double y1, double x2, double y2)
        {
            var shape = Box(x1, y1, x2, y2);
            shape.CellStore.Geometry.Add(new List<short> { (short)VisRowTags.visTagComponent, (short)VisRowTags.visTagEllipse });
            // Visio's ellipse row: its centre (X, Y), the end of one axis (A, B) and of the other (C, D).
            string[] cells = { "X", "Y", "A", "B", "C", "D" }, formulas = { "Width*0.5", "Height*0.5", "Width*1", "Height*0.5", "Width*0.5", "Height*1" };
            for (int i = 0; i < cells.Length; i++) shape.CellStore.Formulas[$"Geometry{shape.CellStore.Geometry.Count}.{cells[i]}1"] = formulas[i];
            return Add(shape);
        }

        public Shape DrawLine(double xBegin, double yBegin, double xEnd, double yEnd)
        {
            var shape = NewShape(Shapes);
            shape.SetOneD(xBegin, yBegin, xEnd, yEnd);
            double length = Math.Sqrt((xEnd - xBegin) * (xEnd - xBegin) + (yEnd - yBegin) * (yEnd - yBegin));
            shape.AddPath(new[] { new PointF(0, 0), new PointF((float)length, 0) }, false);
            return Add(shape);
        }

        /// <summary>
        /// This stub ignores Flags. In Visio those flags can, for example, make the shape
        /// one-dimensional.
        /// </summary>
        public Shape DrawPolyline(ref Array xyArray, short Flags) => Poly(xyArray.Cast<object>().Select(Convert.ToDouble).ToArray(), (short)VisRowTags.visTagLineTo);

        /// <summary>
        /// This stub ignores degree and Flags and stores the points as one path of NURBS rows.
        /// Visio uses degree to build the curve.
        /// </summary>
        public Shape DrawBezier(ref Array xyArray, short degree, short Flags) => Poly(xyArray.Cast<object>().Select(Convert.ToDouble).ToArray(), (short)VisRowTags.visTagNURBSTo);

        private Shape Poly(double[] xy, short tag)
        {
            var points = Enumerable.Range(0, xy.Length / 2).Select(i => new PointF((float)xy[i * 2], (float)xy[i * 2 + 1])).ToList();
            double left = points.Min(p => p.X), bottom = points.Min(p => p.Y);
            var shape = Box(left, bottom, points.Max(p => p.X), points.Max(p => p.Y));
            bool closed = points.Count > 2 && points[0] == points[points.Count - 1];
            shape.AddPath(points.Select(p => new PointF((float)(p.X - left), (float)(p.Y - bottom))).ToList(), closed, tag);
            return Add(shape);
        }

        /// <summary>
        /// A picture (or drawing file) as a foreign shape, centred on the page at its own size.
        /// </summary>
        public Shape Import(string FileName)
        {
            if (!File.Exists(FileName)) throw new COMException($"File not found: {FileName}.");
            SizeF size;
            try
            {
                size = StandInImage.PictureSize(FileName);
            }
            catch (Exception)
            {
                size = new SizeF(72, 72);
            }
            double w = size.Width / 72.0, h = size.Height / 72.0;
            var shape = Box(PageWidth / 2 - w / 2, PageHeight / 2 - h / 2, PageWidth / 2 + w / 2, PageHeight / 2 + h / 2);
            shape.Type = (short)VisShapeTypes.visTypeForeignObject;
            string extension = System.IO.Path.GetExtension(FileName).ToLowerInvariant();
            shape.ForeignType = extension == ".emf" || extension == ".wmf" || extension == ".svg" ? (int)VisForeignObjTypes.visTypeMetafile : (int)VisForeignObjTypes.visTypeBitmap;
            shape.PictureFile = StandInImage.Keep(FileName, "StandInVisio");
            shape.AddRectangleGeometry();
            return Add(shape);
        }

        /// <summary>
        /// Drops a master (its one shape, or a group of its shapes), a shape or a selection with its
        /// pin at xPos, yPos.
        /// </summary>
        public Shape Drop(object ObjectToDrop, double xPos, double yPos)
        {
            Shape shape;
            switch (ObjectToDrop)
            {
                case Master master:
                    if (master.Shapes.Items.Count == 1) shape = AddClone(master.Shapes.Items[0]);
                    else
                    {
                        var copies = master.Shapes.Items.Select(s => AddClone(s)).ToList();
                        shape = new Selection(this, copies).Group();
                    }
                    shape.Master = master;
                    shape.Name = Shapes.All().Any(s => s != shape && s.Name == master.Name) ? master.Name + "." + shape.ID : master.Name;
                    break;
                case Shape source:
                    shape = AddClone(source);
                    break;
                case Selection selection:
                    var clones = selection.Items.Select(s => AddClone(s)).ToList();
                    shape = clones.Count == 1 ? clones[0] : new Selection(this, clones).Group();
                    break;
                default:
                    throw new COMException("Drop needs a master, shape or selection.");
            }
            shape.Set("PinX", xPos);
            shape.Set("PinY", yPos);
            return shape;
        }

        /// <summary>
        /// Drops a container master round the target shape or selection (or in the middle of the
        /// page when there is none) and makes the target its members.
        /// </summary>
        public Shape DropContainer(object ObjectToDrop, object TargetShapes)
        {
            Shape container;
            if (ObjectToDrop is Master master) container = Drop(master, PageWidth / 2, PageHeight / 2);
            else
            {
                container = DrawRectangle(PageWidth / 2 - 1, PageHeight / 2 - 1, PageWidth / 2 + 1, PageHeight / 2 + 1);
            }
            container.IsContainer = true;
            container.CellStore.SetFormula("User.msvStructureType", "\"Container\"");
            if (TargetShapes != null)
            {
                container.ContainerProperties.AddMember(TargetShapes, VisMemberAddOptions.visMemberAddExpandContainer);
                container.SendToBack();
            }
            return container;
        }

        /// <summary>
        /// This stub ignores Flags. Visio reads them to choose how the clipboard contents are
        /// translated when pasted.
        /// </summary>
        public void Paste(object Flags = null) => PasteShapes(null);

        public void PasteToLocation(double x, double y, object Flags = null) => PasteShapes(new PointF((float)x, (float)y));

        private void PasteShapes(PointF? at)
        {
            var clipboard = Application.Clipboard;
            if (clipboard.Count == 0) throw new COMException("Requested operation is presently disabled: the clipboard is empty.");
            var pasted = clipboard.Select(s => AddClone(s)).ToList();
            for (int i = 0; i < pasted.Count; i++)
                pasted[i].ContainerMembers.AddRange(pasted.Where((s, j) => clipboard[i].ContainerMembers.Contains(clipboard[j].SourceId)).Select(s => s.ID));
            if (at.HasValue)
            {
                var box = new Selection(this, pasted).PageBounds();
                new Selection(this, pasted).Move(at.Value.X - (box.Left + box.Right) / 2, at.Value.Y - (box.Bottom + box.Top) / 2);
            }
            var window = Application.WindowList.FirstOrDefault(w => w.CurrentPage == this && w == Application.ActiveWindow)
                ?? Application.WindowList.FirstOrDefault(w => w.CurrentPage == this);
            if (window != null)
            {
                window.SelectedShapes.Clear();
                window.SelectedShapes.AddRange(pasted);
                window.OnSelectionChanged();
            }
        }

        public void Export(string FileName)
        {
            VisioImage.Export(FileName, Shapes.Items, new RectangleD(0, 0, PageWidth, PageHeight), true);
        }

        /// <summary>
        /// The page's shapes of one kind: all, none, those of a layer (Data = layer or its name) or
        /// of a master (Data = master).
        /// </summary>
        public Selection CreateSelection(VisSelectionTypes SelType, VisSelectMode IterationMode = VisSelectMode.visSelModeSkipSuper, object Data = null)
        {
            List<Shape> items;
            switch (SelType)
            {
                case VisSelectionTypes.visSelTypeAll: items = Shapes.Items.ToList(); break;
                case VisSelectionTypes.visSelTypeByLayer:
                    var layer = Data as Layer ?? Layers.Find(Data as string ?? "");
                    items = layer == null ? new List<Shape>() : Shapes.All().Where(s => s.LayerList.Contains(layer)).ToList();
                    break;
                case VisSelectionTypes.visSelTypeByMaster: items = Shapes.All().Where(s => s.Master == Data).ToList(); break;
                case VisSelectionTypes.visSelTypeByType: items = Shapes.All().Where(s => Data == null || s.Type == Convert.ToInt16(Data)).ToList(); break;
                default: items = new List<Shape>(); break;
            }
            return new Selection(this, items) { IterationMode = (int)IterationMode };
        }

        public void BoundingBox(short Flags, out double lpr8Left, out double lpr8Bottom, out double lpr8Right, out double lpr8Top)
            => new Selection(this, Shapes.Items.ToList()).BoundingBox(Flags, out lpr8Left, out lpr8Bottom, out lpr8Right, out lpr8Top);

        /// <summary>
        /// This stub returns the same box as BoundingBox. Visio's visual bounding box also takes in
        /// visual extents such as line thickness and line ends.
        /// </summary>
        public void VisualBoundingBox(short Flags, out double lpr8Left, out double lpr8Bottom, out double lpr8Right, out double lpr8Top)
            => BoundingBox(Flags, out lpr8Left, out lpr8Bottom, out lpr8Right, out lpr8Top);

        /// <summary>
        /// Sizes the page round its shapes (with a quarter inch round them) and moves them onto it.
        /// </summary>
        public void ResizeToFitContents()
        {
            var box = new Selection(this, Shapes.Items.ToList()).PageBounds();
            if (box.IsEmpty) return;
            const double margin = 0.25;
            PageSheet.Set("PageWidth", box.Width + 2 * margin);
            PageSheet.Set("PageHeight", box.Height + 2 * margin);
            new Selection(this, Shapes.Items.ToList()).Move(margin - box.Left, margin - box.Bottom);
        }

        /// <summary>
        /// This stub ignores fRenumberPages. In Visio, a nonzero value renumbers the default-named
        /// pages that follow the deleted one.
        /// </summary>
        public void Delete(short fRenumberPages)
        {
            foreach (var window in Application.WindowList.Where(w => w.CurrentPage == this).ToList()) window.Page = Document.Pages.Items.FirstOrDefault(p => p != this);
            Document.Pages.Items.Remove(this);
            Document.Changed();
        }

        public void Activate()
        {
            var window = Application.WindowList.FirstOrDefault(w => w.Document == Document);
            if (window != null) window.Page = this;
        }

        /// <summary>
        /// Reads cells of the page's shapes: SID_SRCStream holds sheet ID, section, row and cell for
        /// each; results are numbers in the units asked for, or formulas with visGetFormulasU.
        /// </summary>
        public void GetResults(ref Array SID_SRCStream, short Flags, ref Array UnitsNamesOrCodes, out Array ResultArray)
        {
            // This stub only honours the visGetFormulasU bit of Flags. Visio also supports flags
            // such as returning results as strings or truncated integers.
            var cells = Cells(SID_SRCStream);
            var results = new object[cells.Count];
            for (int i = 0; i < cells.Count; i++)
            {
                if ((Flags & (short)VisGetSetArgs.visGetFormulasU) != 0) results[i] = cells[i].FormulaU;
                else results[i] = cells[i].get_Result(UnitAt(UnitsNamesOrCodes, i));
            }
            ResultArray = results;
        }

        public int SetResults(ref Array SID_SRCStream, ref Array UnitsNamesOrCodes, ref Array ResultArray, short Flags)
        {
            // This stub ignores Flags. Every string in ResultArray is taken as a universal formula
            // and every other value as a number in the given units.
            var cells = Cells(SID_SRCStream);
            for (int i = 0; i < cells.Count; i++)
            {
                var value = ResultArray.GetValue(i);
                if (value is string formula) cells[i].FormulaU = formula;
                else cells[i].set_Result(UnitAt(UnitsNamesOrCodes, i), Convert.ToDouble(value));
            }
            return cells.Count;
        }

        private static object UnitAt(Array units, int i) => units == null || units.Length == 0 ? null : units.GetValue(Math.Min(i, units.Length - 1));

        private List<Cell> Cells(Array stream)
        {
            var cells = new List<Cell>();
            for (int i = 0; i + 3 < stream.Length; i += 4)
            {
                int id = Convert.ToInt32(stream.GetValue(i));
                var sheet = id == 0 ? PageSheet : Shapes.get_ItemFromID(id);
                cells.Add(sheet.get_CellsSRC(Convert.ToInt16(stream.GetValue(i + 1)), Convert.ToInt16(stream.GetValue(i + 2)), Convert.ToInt16(stream.GetValue(i + 3))));
            }
            return cells;
        }

        /// <summary>
        /// Inserts a file as an embedded object shape in the middle of the page.
        /// </summary>
        public Shape InsertFromFile(string FileName, short Flags)
        {
            // This stub ignores Flags and places a picture-sized foreign shape with embedded and
            // OLE type bits. Visio embeds or links a real OLE object, as the flags ask.
            var shape = Import(FileName);
            shape.ForeignType = (int)VisForeignObjTypes.visTypeIsEmbedded | (int)VisForeignObjTypes.visTypeIsOLE2;
            return shape;
        }

    }

    public class Masters : IEnumerable
    {
        internal readonly List<Master> Items = new List<Master>();
        private readonly Document _document;

        internal Masters(Document document) => _document = document;

        public short Count => (short)Items.Count;

        public Master this[object Index]
        {
            get
            {
                if (Index is string name)
                    return Items.FirstOrDefault(m => m.Name == name) ?? Items.FirstOrDefault(m => m.NameU == name) ?? throw new COMException($"Object name not found: {name}.");
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > Items.Count) throw new COMException($"Invalid master index {i}.");
                return Items[i - 1];
            }
        }

        public Master get_ItemU(object Index) => this[Index];

        public void GetNames(out Array NameArray) => NameArray = Items.Select(m => m.Name).ToArray();

        internal Master Add(string name)
        {
            var master = new Master(_document, Items.Count + 1) { Name = name };
            Items.Add(master);
            return master;
        }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    /// <summary>
    /// A master of a stencil or document: its shapes are what Drop copies onto a page.
    /// </summary>
    public class Master : IVMaster
    {
        internal Master(Document document, int id)
        {
            Document = document;
            ID = id;
            Page = new Page(document, -id) { Master = this };
            Shapes = Page.Shapes;
        }

        internal Page Page { get; }

        public Document Document { get; }

        public int ID { get; }

        public string Name { get; set; }

        public string NameU
        {
            get => Name;
            set => Name = value;
        }

        public short Index => (short)(Document.Masters.Items.IndexOf(this) + 1);

        public Shapes Shapes { get; }

        public Window OpenDrawWindow()
        {
            var window = Document.Application.OpenWindow(Document);
            window.Page = Page;
            return window;
        }

        public Selection CreateSelection(VisSelectionTypes SelType, VisSelectMode IterationMode = VisSelectMode.visSelModeSkipSuper, object Data = null)
            => Page.CreateSelection(SelType, IterationMode, Data);
    }

    public class Windows : IEnumerable
    {
        private readonly List<Window> _items;
        private readonly Application _application;
        private readonly Window _owner;

        internal Windows(List<Window> items, Application application, Window owner)
        {
            _items = items;
            _application = application;
            _owner = owner;
        }

        /// <summary>
        /// Opens an anchored window (an add-on's pane: nType visAnchorBarAddon) in the owner
        /// window, with its own window handle; nFlags' visWSVisible bit says whether it shows.
        /// </summary>
        public Window Add(object bstrCaption = null, object nFlags = null, object nType = null, object nLeft = null, object nTop = null,
            object nWidth = null, object nHeight = null, object bstrMergeID = null, object bstrMergeClass = null, object nMergePosition = null)
        {
            int flags = nFlags is IConvertible f ? Convert.ToInt32(f) : 0;
            var type = nType is IConvertible t ? (VisWinTypes)Convert.ToInt32(t) : VisWinTypes.visAnchorBarAddon;
            var window = new Window(_application, null, type, Application.NewHandle())
            {
                ParentWindow = _owner,
                Caption = bstrCaption as string ?? "",
                Visible = (flags & (int)VisWindowStates.visWSVisible) != 0
            };
            if (_application.AddonWindowOpening != null) window.WindowHandle32 = _application.AddonWindowOpening(window, flags, nWidth is IConvertible w ? Convert.ToInt32(w) : 0);
            _items.Add(window);
            return window;
        }

        internal bool Remove(Window window) => _items.Remove(window);

        public short Count => (short)_items.Count;

        public Window this[short Index] => _items[Index - 1];

        public Window get_ItemFromID(int nID) => _items.FirstOrDefault(w => w.ID == nID) ?? throw new COMException($"Invalid window ID {nID}.");

        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    public class Window
    {
        private static int _nextId = 1;
        private object _page;
        internal readonly List<Shape> SelectedShapes = new List<Shape>();
        internal readonly List<string> Stencils = new List<string>();

        internal Window(Application application, Document document, VisWinTypes type, int handle)
        {
            Application = application;
            Document = document;
            Type = (short)type;
            WindowHandle32 = handle;
            ID = _nextId++;
            _page = document?.Pages.Items.FirstOrDefault();
            Windows = new Windows(new List<Window>(), application, this);
            EventList = new EventList(this);
        }

        public Application Application { get; }

        public Document Document { get; }

        public int ID { get; }

        public short Type { get; }

        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool _visible = true;

        /// <summary>
        /// Raised when Visible is set and when the window closes (the host example shows, hides or
        /// removes its real window).
        /// </summary>
        public event EventHandler VisibleChanged, Closed;

        public int WindowHandle32 { get; internal set; }

        public string Caption { get; set; } = "";

        /// <summary>
        /// The window's zoom; changing it raises ViewChanged.
        /// </summary>
        public double Zoom
        {
            get => _zoom;
            set
            {
                _zoom = value;
                Application.OnViewChanged(this);
            }
        }

        private double _zoom = 1;

        public Window ParentWindow { get; internal set; }

        /// <summary>
        /// The windows anchored in this one (add-ons' panes).
        /// </summary>
        public Windows Windows { get; }

        /// <summary>
        /// The events that add-ons asked this window to tell them of (AddAdvise).
        /// </summary>
        public EventList EventList { get; }

        private bool _closed;

        /// <summary>
        /// The page the window shows; setting it turns the window to that page.
        /// </summary>
        public dynamic Page
        {
            get => _page;
            set
            {
                if (value is string name) value = Document.Pages[name];
                if (_page == value) return;
                _page = value;
                SelectedShapes.Clear();
                Application.OnWindowTurnedToPage(this);
            }
        }

        internal Page CurrentPage => _page as Page;

        /// <summary>
        /// A copy of the window's selection at the time of asking.
        /// </summary>
        public Selection Selection => new Selection(_page as Page, SelectedShapes.Where(s => !s.Deleted).ToList(), this);

        public void Select(object SheetObject, VisSelectArgs SelectAction) => Select(SheetObject, (short)SelectAction);

        /// <summary>
        /// This stub handles visDeselect and treats any other action as adding to the selection. In
        /// Visio, an action combined with visDeselectAll first clears the selection.
        /// </summary>
        public void Select(object SheetObject, short SelectAction)
        {
            var shape = (Shape)SheetObject;
            if (SelectAction == (short)VisSelectArgs.visDeselect) SelectedShapes.Remove(shape);
            else
            {
                if (shape.Page != null && shape.Page != _page) Page = shape.Page;
                if (!SelectedShapes.Contains(shape)) SelectedShapes.Add(shape);
            }
            OnSelectionChanged();
        }

        public void SelectAll()
        {
            SelectedShapes.Clear();
            if (_page is Page page) SelectedShapes.AddRange(page.Shapes.Items);
            OnSelectionChanged();
        }

        public void DeselectAll()
        {
            SelectedShapes.Clear();
            OnSelectionChanged();
        }

        /// <summary>
        /// Called by a Selection of this window when its shapes change.
        /// </summary>
        internal void OnSelectionChanged(Selection selection = null)
        {
            if (selection != null)
            {
                SelectedShapes.Clear();
                SelectedShapes.AddRange(selection.Items);
            }
            Application.OnSelectionChanged(this);
        }

        public void DockedStencils(out Array NameArray) => NameArray = Stencils.ToArray();

        /// <summary>
        /// Activating an anchored window brings its drawing window to the front; that one stays the
        /// application's active window.
        /// </summary>
        public void Activate() => Application.ActivateWindow(ParentWindow ?? this);

        /// <summary>
        /// Closes the window; an anchored one first raises its delete event (visEvtWindow + visEvtDel)
        /// to the sinks advised on its EventList, then leaves its parent's Windows.
        /// </summary>
        public void Close()
        {
            if (ParentWindow == null)
            {
                Application.CloseWindow(this);
                return;
            }
            if (_closed) return;
            _closed = true;
            foreach (Window child in Windows) child.Close();
            EventList.Raise((short)(VisEventCodes.visEvtWindow + (int)VisEventCodes.visEvtDel), this);
            ParentWindow.Windows.Remove(this);
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The event sinks advised on an object (Visio calls each IVisEventProc sink when the event
    /// happens to that object).
    /// </summary>
    public class EventList : IEnumerable
    {
        private static int _nextId = 1;
        private static int _sequence;
        private readonly List<Event> _items = new List<Event>();
        private readonly object _source;

        internal EventList(object source) => _source = source;

        public short Count => (short)_items.Count;

        public Event AddAdvise(short EventCode, object SinkIUnkOrIDisp, string IIDSink, string TargetArgs)
        {
            var advise = new Event(this, _nextId++, EventCode, SinkIUnkOrIDisp, TargetArgs);
            _items.Add(advise);
            return advise;
        }

        internal void Remove(Event advise) => _items.Remove(advise);

        internal void Raise(short eventCode, object subject, object moreInfo = null)
        {
            int sequence = ++_sequence;
            foreach (var advise in _items.Where(e => e.EventCode == eventCode && e.Enabled != 0).ToList())
                (advise.Sink as IVisEventProc)?.VisEventProc(eventCode, _source, advise.ID, sequence, subject, moreInfo);
        }

        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    public class Event
    {
        private readonly EventList _list;

        internal Event(EventList list, int id, short eventCode, object sink, string targetArgs)
        {
            _list = list;
            ID = id;
            EventCode = eventCode;
            Sink = sink;
            TargetArgs = targetArgs ?? "";
        }

        public int ID { get; }

        internal short EventCode { get; }

        internal string TargetArgs { get; }

        public short Enabled { get; set; } = -1;

        internal object Sink { get; }

        public void Delete() => _list.Remove(this);
    }

    /// <summary>
    /// The document's colour table: Visio's 24 standard colours, 0-based.
    /// </summary>
    public class Colors : IEnumerable
    {
        private readonly List<Color> _items = new[]
        {
            0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF, 0x800000, 0x008000, 0x000080, 0x808000,
            0x800080, 0x008080, 0xC0C0C0, 0xE6E6E6, 0xCDCDCD, 0xB3B3B3, 0x9A9A9A, 0x808080, 0x666666, 0x4D4D4D, 0x333333, 0x1A1A1A
        }.Select(rgb => new Color((short)(rgb >> 16), (short)((rgb >> 8) & 0xFF), (short)(rgb & 0xFF))).ToList();

        public int Count => _items.Count;

        public Color this[int Index] => _items[Index];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class Color
    {
        internal Color(short red, short green, short blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public short Red { get; set; }

        public short Green { get; set; }

        public short Blue { get; set; }
    }

    public class Fonts : IEnumerable
    {
        private readonly List<Font> _items = new List<Font>();

        internal Fonts()
        {
            foreach (var name in new[] { "Calibri", "Arial", "Times New Roman", "Segoe UI", "Courier New" }) _items.Add(new Font(_items.Count, name));
        }

        public short Count => (short)_items.Count;

        public Font this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    var font = _items.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (font == null) _items.Add(font = new Font(_items.Count, name));
                    return font;
                }
                return _items.FirstOrDefault(f => f.ID == Convert.ToInt32(Index)) ?? throw new COMException($"Invalid font index {Index}.");
            }
        }

        public Font get_ItemFromID(int nID) => this[nID];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class Font
    {
        internal Font(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; }

        public string Name { get; }
    }
}
