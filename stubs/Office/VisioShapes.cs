// Stands in for Visio's shapes (Microsoft.Office.Interop.Visio.Shape, Shapes, Selection,
// ContainerProperties, Layer, Layers, Path, Paths, Characters) kept in memory: cells, text, position
// and size through PinX/PinY/Width/Height/Angle/FlipX/FlipY, groups, containers, layers, z-order,
// copy and paste, delete, and the window selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// The shapes of a page, master or group, in z-order (first is at the back).
    /// </summary>
    public class Shapes : IEnumerable
    {
        internal readonly List<Shape> Items = new List<Shape>();
        internal readonly object Owner;

        internal Shapes(object owner) => Owner = owner;

        public Application Application => (Owner as Page)?.Application ?? (Owner as Shape)?.Application ?? (Owner as Master)?.Document.Application;

        public short Count => (short)Items.Count;

        public Shape this[object Index]
        {
            get
            {
                if (Index is string name)
                    return Items.FirstOrDefault(s => s.Name == name) ?? Items.FirstOrDefault(s => s.NameU == name)
                        ?? throw new COMException($"Object name not found: {name}.");
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > Items.Count) throw new COMException($"Invalid sheet identifier: shape index {i}.");
                return Items[i - 1];
            }
        }

        public Shape get_ItemU(object Index) => this[Index];

        // An ID is unique on its page: a group's or container's collection finds any shape of the page by it, as Visio's does.
        public Shape get_ItemFromID(int nID) => All().Concat((Owner as Shape)?.ContainingPage?.Shapes.All() ?? Enumerable.Empty<Shape>()).FirstOrDefault(s => s.ID == nID) ?? throw new COMException($"Invalid sheet identifier: {nID}.");

        internal IEnumerable<Shape> All() => Items.SelectMany(s => new[] { s }.Concat(s.ShapeList.All()));

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class Shape : ICellHost
    {
        private string _name;
        private string _text = "";

        internal Shape(Page page, Shapes parent, int id, short type = (short)VisShapeTypes.visTypeShape)
        {
            Page = page;
            ParentShapes = parent;
            ID = id;
            Type = type;
            ShapeList = new Shapes(this);
            CellStore = new CellStore();
            CellStore.Changed = _ => Page?.Document.Changed();
            CellStore.Setting = Setting;
            CellStore.Resolve = Resolve;
            CellStore.Builtin = Builtin;
        }

        internal CellStore CellStore { get; }

        CellStore ICellHost.CellStore => CellStore;

        internal Page Page { get; set; }

        internal Shapes ParentShapes { get; set; }

        internal readonly Shapes ShapeList;

        internal Document SheetOf;

        internal string PictureFile;

        internal bool IsContainer;

        internal readonly List<Layer> LayerList = new List<Layer>();

        internal readonly List<int> ContainerMembers = new List<int>();

        internal VisContainerAutoResize ContainerResize = VisContainerAutoResize.visContainerAutoResizeExpand;

        internal bool Deleted;

        private string Builtin(string name)
        {
            if (Type == (short)VisShapeTypes.visTypePage)
            {
                // A page sheet whose size or scale cells were never set reads fixed letter-size
                // values here; in Visio these come from the document's template or drawing.
                if (name.Equals("PageWidth", StringComparison.OrdinalIgnoreCase)) return "8.5 in";
                if (name.Equals("PageHeight", StringComparison.OrdinalIgnoreCase)) return "11 in";
                if (name.Equals("PageScale", StringComparison.OrdinalIgnoreCase) || name.Equals("DrawingScale", StringComparison.OrdinalIgnoreCase)) return "1 in";
                if (name.Equals("DrawingSizeType", StringComparison.OrdinalIgnoreCase) || name.Equals("DrawingResizeType", StringComparison.OrdinalIgnoreCase)) return "0";
                if (name.Equals("PrintPageOrientation", StringComparison.OrdinalIgnoreCase)) return "1";
            }
            if (name.Equals("PinX", StringComparison.OrdinalIgnoreCase) || name.Equals("PinY", StringComparison.OrdinalIgnoreCase)
                || name.Equals("Width", StringComparison.OrdinalIgnoreCase) || name.Equals("Height", StringComparison.OrdinalIgnoreCase)) return "0 in";
            return null;
        }

        private string Resolve(string sheet, string cell)
        {
            var store = sheet.Equals("ThePage", StringComparison.OrdinalIgnoreCase) ? Page?.PageSheet.CellStore
                : sheet.Equals("TheDoc", StringComparison.OrdinalIgnoreCase) ? Page?.Document.DocumentSheet.CellStore
                : sheet.StartsWith("Sheet.", StringComparison.OrdinalIgnoreCase) && int.TryParse(sheet.Substring(6), out var id) ? Page?.Shapes.All().FirstOrDefault(s => s.ID == id)?.CellStore
                : null;
            return store != null && store.Exists(cell) ? store.GetFormula(cell) : null;
        }

        /// <summary>
        /// A 1-D shape keeps its ends: setting its PinX or PinY moves both ends.
        /// </summary>
        private bool Setting(string name, string formula)
        {
            if (OneD == 0 || !(name.Equals("PinX", StringComparison.OrdinalIgnoreCase) || name.Equals("PinY", StringComparison.OrdinalIgnoreCase))) return false;
            var temp = new CellStore();
            temp.Formulas["V"] = formula;
            double delta = temp.Number("V") - CellStore.Number(name);
            string axis = name.EndsWith("X", StringComparison.OrdinalIgnoreCase) ? "X" : "Y";
            CellStore.Formulas["Begin" + axis] = CellStore.Format(CellStore.Number("Begin" + axis) + delta);
            CellStore.Formulas["End" + axis] = CellStore.Format(CellStore.Number("End" + axis) + delta);
            CellStore.Changed(name);
            return true;
        }

        internal double Get(string name) => CellStore.Number(name);

        internal void Set(string name, double value) => CellStore.SetFormula(name, CellStore.Format(value));

        internal void SetOneD(double beginX, double beginY, double endX, double endY)
        {
            _oneD = -1;
            Set("BeginX", beginX);
            Set("BeginY", beginY);
            Set("EndX", endX);
            Set("EndY", endY);
            CellStore.Formulas["PinX"] = "(BeginX+EndX)/2";
            CellStore.Formulas["PinY"] = "(BeginY+EndY)/2";
            CellStore.Formulas["Width"] = "SQRT((EndX-BeginX)^2+(EndY-BeginY)^2)";
            CellStore.Formulas["Height"] = "0 in";
            CellStore.Formulas["Angle"] = "ATAN2(EndY-BeginY,EndX-BeginX)";
        }

        public Application Application => Page?.Application ?? SheetOf?.Application;

        public Document Document => Page?.Document ?? SheetOf;

        public Page ContainingPage => Page;

        internal Shape ContainingShape => ParentShapes?.Owner as Shape;

        /// <summary>
        /// The page, group or master the shape is in.
        /// </summary>
        public dynamic Parent => ParentShapes?.Owner is Page page && page.ID < 0 ? page.Master : ParentShapes?.Owner;

        public int ID { get; }

        public short ID16 => (short)ID;

        public string Name
        {
            get => _name ?? (Type == (short)VisShapeTypes.visTypeGroup ? "Sheet." + ID : "Sheet." + ID);
            set
            {
                _name = value;
                Document?.Changed();
            }
        }

        public string NameU
        {
            get => Name;
            set => Name = value;
        }

        public short Type { get; internal set; }

        /// <summary>
        /// -1 for a 1-D shape (a line between BeginX/BeginY and EndX/EndY), 0 for a 2-D one.
        /// Changing it keeps the shape where it is.
        /// </summary>
        public short OneD
        {
            get => _oneD;
            set
            {
                if ((value != 0) == (_oneD != 0)) return;
                if (value == 0)
                {
                    foreach (var cell in new[] { "PinX", "PinY", "Width", "Height", "Angle" }) CellStore.Formulas[cell] = CellStore.Format(Get(cell));
                    _oneD = 0;
                }
                else
                {
                    double w = Get("Width") / 2, a = Get("Angle"), x = Get("PinX"), y = Get("PinY");
                    SetOneD(x - w * Math.Cos(a), y - w * Math.Sin(a), x + w * Math.Cos(a), y + w * Math.Sin(a));
                }
                Document?.Changed();
            }
        }

        private short _oneD;

        internal short OneDValue { set => _oneD = value; }

        public int ForeignType { get; internal set; }

        public Master Master { get; internal set; }

        public string Text
        {
            get => _text;
            set
            {
                _text = value ?? "";
                Document?.Changed();
            }
        }

        public Shapes Shapes => ShapeList;

        public Cell get_CellsU(string localeIndependentCellName) => new Cell(this, localeIndependentCellName);

        public Cell get_CellsSRC(short Section, short Row, short Column) =>
            new Cell(this, CellStore.NameOf(CellStore, Section, Row, Column), Section, Row, Column);

        /// <summary>
        /// The default member, CellsSRC: shape[section, row, cell].
        /// </summary>
        public Cell this[short Section, short Row, short Column] => get_CellsSRC(Section, Row, Column);

        public CellsByName Cells => new CellsByName(this);

        public CellsByName CellsU => new CellsByName(this);

        public CellsBySRC CellsSRC => new CellsBySRC(this);

        /// <summary>
        /// fExistsLocally is ignored here, and a cell counts as existing only if the store holds
        /// it. In Visio this argument decides whether cells inherited from a master or style count
        /// as existing.
        /// </summary>
        public short get_CellExists(string localeSpecificCellName, short fExistsLocally) => (short)(CellStore.Exists(localeSpecificCellName) ? -1 : 0);

        public short get_CellExistsU(string localeIndependentCellName, short fExistsLocally) => (short)(CellStore.Exists(localeIndependentCellName) ? -1 : 0);

        public CellExistence CellExistsU => new CellExistence(this);

        /// <summary>
        /// A Character cell exists where the stand-in keeps it (a set or standard cell of a row that is there).
        /// </summary>
        public short get_CellsSRCExists(short Section, short Row, short Column, short fExistsLocally)
        {
            if (Section == (short)VisSectionIndices.visSectionObject) return (short)(CellStore.Exists(CellStore.NameOf(CellStore, Section, Row, Column)) ? -1 : 0);
            if (Section == (short)VisSectionIndices.visSectionCharacter)
                return (short)(Row < CellStore.RowCount(Section) && CellStore.Exists(CellStore.NameOf(CellStore, Section, Row, Column)) ? -1 : 0);
            return (short)(Row < CellStore.RowCount(Section) ? -1 : 0);
        }

        public CellsSRCExistence CellsSRCExists => new CellsSRCExistence(this);

        public short get_CellsRowIndex(string localeSpecificCellName) => (short)CellStore.RowIndex(localeSpecificCellName);

        internal short get_CellsRowIndexU(string localeIndependentCellName) => (short)CellStore.RowIndex(localeIndependentCellName);

        public CellsRowIndexByName CellsRowIndex => new CellsRowIndexByName(this);

        public short get_RowCount(short Section) => (short)CellStore.RowCount(Section);

        public short get_RowExists(short Section, short Row, short fExistsLocally) => (short)(Row < CellStore.RowCount(Section) ? -1 : 0);

        public short get_RowType(short Section, short Row) => CellStore.RowType(Section, Row);

        /// <summary>
        /// RowTag is ignored here, so the new row gets no row type from it. In Visio the tag sets
        /// the type of the added row.
        /// </summary>
        public short AddNamedRow(short Section, string RowName, short RowTag) => (short)CellStore.AddNamedRow(Section, RowName);

        public void DeleteRow(short Section, short Row) => CellStore.DeleteRow(Section, Row);

        public void DeleteSection(short Section) => CellStore.DeleteSection(Section);

        public short GeometryCount => (short)CellStore.Geometry.Count;

        /// <summary>
        /// A rectangle path of the shape's own size, as a new Geometry section.
        /// </summary>
        public void AddRectangleGeometry()
        {
            CellStore.Geometry.Add(new List<short> { (short)VisRowTags.visTagComponent, (short)VisRowTags.visTagMoveTo,
                (short)VisRowTags.visTagLineTo, (short)VisRowTags.visTagLineTo, (short)VisRowTags.visTagLineTo, (short)VisRowTags.visTagLineTo });
            int g = CellStore.Geometry.Count;
            string[] xs = { "0", "Width", "Width", "0", "0" }, ys = { "0", "0", "Height", "Height", "0" };
            for (int i = 0; i < 5; i++)
            {
                CellStore.Formulas[$"Geometry{g}.X{i + 1}"] = xs[i];
                CellStore.Formulas[$"Geometry{g}.Y{i + 1}"] = ys[i];
            }
        }

        internal void AddPath(IList<PointF> localPoints, bool closed, short lineTag = (short)VisRowTags.visTagLineTo)
        {
            var rows = new List<short> { (short)VisRowTags.visTagComponent, (short)VisRowTags.visTagMoveTo };
            rows.AddRange(Enumerable.Repeat(lineTag, localPoints.Count - 1));
            CellStore.Geometry.Add(rows);
            int g = CellStore.Geometry.Count;
            for (int i = 0; i < localPoints.Count; i++)
            {
                CellStore.Formulas[$"Geometry{g}.X{i + 1}"] = CellStore.Format(localPoints[i].X);
                CellStore.Formulas[$"Geometry{g}.Y{i + 1}"] = CellStore.Format(localPoints[i].Y);
            }
            if (!closed) CellStore.Formulas[$"Geometry{g}.NoFill"] = "TRUE";
        }

        /// <summary>
        /// The points of each geometry section, in the shape's own coordinates.
        /// </summary>
        internal List<List<PointF>> LocalPaths()
        {
            var paths = new List<List<PointF>>();
            for (int g = 1; g <= CellStore.Geometry.Count; g++)
            {
                var rows = CellStore.Geometry[g - 1];
                if (rows.Contains((short)VisRowTags.visTagEllipse))
                {
                    double w = Get("Width"), h = Get("Height");
                    paths.Add(Enumerable.Range(0, 37).Select(i => new PointF((float)(w / 2 + w / 2 * Math.Cos(i * Math.PI / 18)), (float)(h / 2 + h / 2 * Math.Sin(i * Math.PI / 18)))).ToList());
                    continue;
                }
                var points = new List<PointF>();
                for (int r = 1; r < rows.Count; r++)
                    points.Add(new PointF((float)CellStore.Number($"Geometry{g}.X{r}"), (float)CellStore.Number($"Geometry{g}.Y{r}")));
                paths.Add(points);
            }
            return paths;
        }

        public Paths Paths => new Paths(this, false);

        public Paths PathsLocal => new Paths(this, true);

        /// <summary>
        /// Maps a point of the shape's own coordinates to the page: about the local pin, flipped,
        /// turned by Angle, placed at the pin, then through the groups the shape is in.
        /// </summary>
        public void XYToPage(double x, double y, out double xPage, out double yPage)
        {
            ToParent(x, y, out xPage, out yPage);
            if (ContainingShape != null) ContainingShape.XYToPage(xPage, yPage, out xPage, out yPage);
        }

        internal void ToParent(double x, double y, out double px, out double py)
        {
            double lx = x - Get("LocPinX"), ly = y - Get("LocPinY");
            if (Get("FlipX") != 0) lx = -lx;
            if (Get("FlipY") != 0) ly = -ly;
            double angle = Get("Angle"), cos = Math.Cos(angle), sin = Math.Sin(angle);
            px = Get("PinX") + lx * cos - ly * sin;
            py = Get("PinY") + lx * sin + ly * cos;
        }

        internal RectangleD PageBounds()
        {
            if (OneD != 0 && ContainingShape == null)
            {
                double bx = Get("BeginX"), by = Get("BeginY"), ex = Get("EndX"), ey = Get("EndY");
                return new RectangleD(Math.Min(bx, ex), Math.Min(by, ey), Math.Max(bx, ex), Math.Max(by, ey));
            }
            double w = Get("Width"), h = Get("Height");
            var box = RectangleD.Empty;
            foreach (var (x, y) in new[] { (0.0, 0.0), (w, 0.0), (0.0, h), (w, h) })
            {
                XYToPage(x, y, out var px, out var py);
                box = box.Union(px, py);
            }
            return box;
        }

        /// <summary>
        /// Flags is ignored here, and the box always covers the shape's page bounds. In Visio the
        /// flags choose which extents are measured, such as the upright box or the path extents.
        /// </summary>
        public void BoundingBox(short Flags, out double lpr8Left, out double lpr8Bottom, out double lpr8Right, out double lpr8Top)
            => new Selection(Page, new List<Shape> { this }).BoundingBox(Flags, out lpr8Left, out lpr8Bottom, out lpr8Right, out lpr8Top);

        /// <summary>
        /// This gives the same box as BoundingBox. In Visio the visual box also covers what is
        /// drawn beyond the geometry, such as line width.
        /// </summary>
        public void VisualBoundingBox(short Flags, out double lpr8Left, out double lpr8Bottom, out double lpr8Right, out double lpr8Top)
            => BoundingBox(Flags, out lpr8Left, out lpr8Bottom, out lpr8Right, out lpr8Top);

        public void FlipHorizontal() => FlipOne(true);

        public void FlipVertical() => FlipOne(false);

        internal void FlipOne(bool horizontal)
        {
            string cell = horizontal ? "FlipX" : "FlipY";
            CellStore.SetFormula(cell, Get(cell) != 0 ? "FALSE" : "TRUE");
            double angle = Get("Angle");
            if (angle != 0) Set("Angle", -angle);
        }

        public void BringToFront() => ZOrder(true, true);

        public void SendToBack() => ZOrder(false, true);

        public void SendBackward() => ZOrder(false, false);

        private void ZOrder(bool front, bool all)
        {
            var items = ParentShapes.Items;
            int index = items.IndexOf(this);
            items.RemoveAt(index);
            items.Insert(all ? (front ? items.Count : 0) : Math.Max(0, Math.Min(items.Count, index + (front ? 1 : -1))), this);
            Document?.Changed();
        }

        public void Delete()
        {
            if (ParentShapes == null) return;
            ParentShapes.Items.Remove(this);
            foreach (var layer in LayerList.ToList()) layer.Remove(this, 0);
            Deleted = true;
            Document?.Changed();
            Application?.Forget(this);
        }

        /// <summary>
        /// Flags is ignored here. In Visio the copy and paste flags change how the copy is made.
        /// </summary>
        public void Copy(object Flags = null) => Application.Clipboard = new List<Shape> { Clone(null, null) };

        public void Cut(object Flags = null)
        {
            Copy();
            Delete();
        }

        public Shape Duplicate()
        {
            var copy = Page.AddClone(this, ParentShapes);
            copy.Set("PinX", Get("PinX") + 0.25);
            copy.Set("PinY", Get("PinY") - 0.25);
            return copy;
        }

        public void Ungroup()
        {
            if (Type != (short)VisShapeTypes.visTypeGroup) throw new COMException("Requested operation is presently disabled: the shape is not a group.");
            int index = ParentShapes.Items.IndexOf(this);
            foreach (var child in ShapeList.Items.ToList())
            {
                ToParent(child.Get("PinX"), child.Get("PinY"), out var px, out var py);
                child.Set("PinX", px);
                child.Set("PinY", py);
                child.Set("Angle", child.Get("Angle") + Get("Angle"));
                child.ParentShapes = ParentShapes;
                ParentShapes.Items.Insert(++index, child);
            }
            ShapeList.Items.Clear();
            ParentShapes.Items.Remove(this);
            Deleted = true;
            Document?.Changed();
            Application?.Forget(this);
        }

        public void Export(string FileName) => VisioImage.Export(FileName, new[] { this }, PageBounds());

        /// <summary>
        /// Replaces the picture of a foreign (imported) shape.
        /// </summary>
        public void ChangePicture(string FileName, int ChangePictureFlags)
        {
            if (!System.IO.File.Exists(FileName)) throw new COMException($"File not found: {FileName}.");
            PictureFile = StandInImage.Keep(FileName, "StandInVisio");
            Document?.Changed();
        }

        public ContainerProperties ContainerProperties => IsContainer || CellStore.Exists("User.msvStructureType") && CellStore.Evaluate("User.msvStructureType") as string == "Container"
            ? new ContainerProperties(this) : null;

        public int[] MemberOfContainers => Page == null ? new int[0]
            : Page.Shapes.All().Where(s => s.IsContainer && s.ContainerMembers.Contains(ID)).Select(s => s.ID).ToArray();

        public short LayerCount => (short)LayerList.Count;

        public Layer get_Layer(short Index) => LayerList[Index - 1];

        public Hyperlinks Hyperlinks { get; } = new Hyperlinks();

        /// <summary>
        /// Copies the shape (cells, text, sub-shapes) for another page, group or the clipboard.
        /// </summary>
        internal Shape Clone(Page page, Shapes parent)
        {
            var copy = new Shape(page, parent, page == null ? 0 : page.NextId++, Type)
            {
                _name = _name,
                _text = _text,
                _oneD = _oneD,
                ForeignType = ForeignType,
                Master = Master,
                PictureFile = PictureFile,
                IsContainer = IsContainer,
                ContainerResize = ContainerResize
            };
            CellStore.CopyTo(copy.CellStore);
            // A shape on the clipboard keeps its source's ID and members, so that a pasted container gets its pasted members.
            if (page == null) { copy.SourceId = ID; copy.ContainerMembers.AddRange(ContainerMembers); }
            foreach (var child in ShapeList.Items) copy.ShapeList.Items.Add(child.Clone(page, copy.ShapeList));
            if (page != null)
                foreach (var layer in LayerList)
                {
                    var target = page.Layers.Find(layer.Name) ?? page.Layers.Add(layer.Name);
                    target.Add(copy, 0);
                }
            else copy.LayerNames = LayerList.Select(l => l.Name).ToList();
            if (page == null && LayerNames != null) copy.LayerNames = LayerNames;
            return copy;
        }

        /// <summary>
        /// The layer names of a shape on the clipboard (which has no page).
        /// </summary>
        internal List<string> LayerNames;

        /// <summary>The ID of the shape that a shape on the clipboard was copied from.</summary>
        internal int SourceId;
    }

    internal struct RectangleD
    {
        public double Left, Bottom, Right, Top;

        public RectangleD(double left, double bottom, double right, double top)
        {
            Left = left;
            Bottom = bottom;
            Right = right;
            Top = top;
        }

        public static RectangleD Empty => new RectangleD(double.MaxValue, double.MaxValue, double.MinValue, double.MinValue);

        public bool IsEmpty => Left > Right;

        public double Width => IsEmpty ? 0 : Right - Left;

        public double Height => IsEmpty ? 0 : Top - Bottom;

        public RectangleD Union(double x, double y) => new RectangleD(Math.Min(Left, x), Math.Min(Bottom, y), Math.Max(Right, x), Math.Max(Top, y));

        public RectangleD Union(RectangleD other) => other.IsEmpty ? this : Union(other.Left, other.Bottom).Union(other.Right, other.Top);
    }

    /// <summary>
    /// shape.Cells["PinX"] / shape.CellsU["PinX"].
    /// </summary>
    public class CellsByName
    {
        private readonly Shape _shape;

        internal CellsByName(Shape shape) => _shape = shape;

        public Cell this[string name] => _shape.get_CellsU(name);
    }

    /// <summary>
    /// shape.CellsSRC[section, row, cell].
    /// </summary>
    public class CellsBySRC
    {
        private readonly Shape _shape;

        internal CellsBySRC(Shape shape) => _shape = shape;

        public Cell this[short Section, short Row, short Column] => _shape.get_CellsSRC(Section, Row, Column);
    }

    public class CellExistence
    {
        private readonly Shape _shape;

        internal CellExistence(Shape shape) => _shape = shape;

        public short this[string name, short fExistsLocally] => _shape.get_CellExistsU(name, fExistsLocally);
    }

    /// <summary>
    /// shape.CellsSRCExists[section, row, cell, fExistsLocally].
    /// </summary>
    public class CellsSRCExistence
    {
        private readonly Shape _shape;

        internal CellsSRCExistence(Shape shape) => _shape = shape;

        public short this[short Section, short Row, short Column, short fExistsLocally] => _shape.get_CellsSRCExists(Section, Row, Column, fExistsLocally);
    }

    public class CellsRowIndexByName
    {
        private readonly Shape _shape;

        internal CellsRowIndexByName(Shape shape) => _shape = shape;

        public short this[string name] => _shape.get_CellsRowIndexU(name);
    }

    public class Paths : IEnumerable
    {
        private readonly List<IVPath> _items;

        internal Paths(Shape shape, bool local) => _items = shape.LocalPaths().Select(p => (IVPath)new PathClass(shape, p, local)).ToList();

        public short Count => (short)_items.Count;

        public IVPath this[int Index] => _items[Index - 1];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>
    /// One path of a shape's geometry. Visio's object library calls it Path too; the stand-in
    /// gives only the interface, IVPath, so that Path stays System.IO.Path in files that import
    /// both namespaces.
    /// </summary>
    public interface IVPath
    {
        void Points(double Tolerance, out Array xyArray);
    }

    internal class PathClass : IVPath
    {
        private readonly Shape _shape;
        private readonly List<PointF> _points;
        private readonly bool _local;

        internal PathClass(Shape shape, List<PointF> points, bool local)
        {
            _shape = shape;
            _points = points;
            _local = local;
        }

        /// <summary>
        /// The path's points as x1, y1, x2, y2... (local to the shape for PathsLocal, else on the page).
        /// </summary>
        public void Points(double Tolerance, out Array xyArray)
        {
            // Tolerance is ignored here: the points are the stored vertices, plus 37 fixed points
            // for an ellipse. In Visio the tolerance decides how closely curves are approximated.
            var xy = new double[_points.Count * 2];
            for (int i = 0; i < _points.Count; i++)
            {
                double x = _points[i].X, y = _points[i].Y;
                if (!_local) _shape.XYToPage(x, y, out x, out y);
                xy[i * 2] = x;
                xy[i * 2 + 1] = y;
            }
            xyArray = xy;
        }
    }

    public class Hyperlinks : IEnumerable
    {
        private readonly List<Hyperlink> _items = new List<Hyperlink>();

        public short Count => (short)_items.Count;

        public Hyperlink this[object Index] => Index is string name ? _items.First(h => h.Name == name) : _items[Convert.ToInt32(Index) - 1];

        public Hyperlink Add()
        {
            var link = new Hyperlink { Name = "Row_" + (_items.Count + 1) };
            _items.Add(link);
            return link;
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class Hyperlink
    {
        public string Name { get; set; }

        public string Address { get; set; } = "";

        public string Description { get; set; } = "";
    }

    /// <summary>
    /// A container shape's list of member shapes and its resize setting.
    /// </summary>
    public class ContainerProperties
    {
        private readonly Shape _shape;

        internal ContainerProperties(Shape shape) => _shape = shape;

        public VisContainerAutoResize ResizeAsNeeded
        {
            get => _shape.ContainerResize;
            set => _shape.ContainerResize = value;
        }

        public int HeadingStyle { get; set; }

        public double Margin { get; private set; } = 0.25;

        public void SetMargin(VisUnitCodes MarginUnits, double Margin) => this.Margin = Margin * CellStore.UnitFactor((int)MarginUnits);

        public void AddMember(object ShapeOrSelection, VisMemberAddOptions Options)
        {
            var shapes = ShapeOrSelection is Selection selection ? selection.Items : new List<Shape> { (Shape)ShapeOrSelection };
            foreach (var shape in shapes)
                if (!_shape.ContainerMembers.Contains(shape.ID)) _shape.ContainerMembers.Add(shape.ID);
            bool expand = Options == VisMemberAddOptions.visMemberAddExpandContainer
                || Options == VisMemberAddOptions.visMemberAddUseResizeSetting && _shape.ContainerResize != VisContainerAutoResize.visContainerAutoResizeNone;
            if (expand) FitToContents();
            _shape.Document?.Changed();
        }

        /// <summary>
        /// Flags is ignored here, so every member ID still on the page is returned. In Visio the
        /// flags filter which members are returned, such as nested or hidden ones.
        /// </summary>
        public dynamic GetMemberShapes(int Flags) =>
            _shape.ContainerMembers.Where(id => _shape.Page?.Shapes.All().Any(s => s.ID == id) == true).ToArray();

        /// <summary>
        /// Grows or shrinks the container round its members, with its margin.
        /// </summary>
        internal void FitToContents()
        {
            var box = RectangleD.Empty;
            foreach (var id in _shape.ContainerMembers)
            {
                var member = _shape.Page?.Shapes.All().FirstOrDefault(s => s.ID == id);
                if (member != null) box = box.Union(member.PageBounds());
            }
            if (box.IsEmpty) return;
            _shape.Set("Width", box.Width + 2 * Margin);
            _shape.Set("Height", box.Height + 2 * Margin);
            _shape.Set("PinX", (box.Left + box.Right) / 2);
            _shape.Set("PinY", (box.Bottom + box.Top) / 2);
        }
    }

    public class Layers : IEnumerable
    {
        internal readonly List<Layer> Items = new List<Layer>();
        private readonly Page _page;

        internal Layers(Page page) => _page = page;

        public short Count => (short)Items.Count;

        public Layer this[object Index] => Index is string name
            ? Find(name) ?? throw new COMException($"Object name not found: {name}.")
            : Items[Convert.ToInt32(Index) - 1];

        public Layer get_ItemU(object Index) => this[Index];

        internal Layer Find(string name) => Items.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));

        public Layer Add(string LayerName)
        {
            var layer = Find(LayerName);
            if (layer != null) return layer;
            layer = new Layer(_page, LayerName);
            Items.Add(layer);
            _page.Document.Changed();
            return layer;
        }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class Layer : ICellHost
    {
        private readonly Page _page;

        internal Layer(Page page, string name)
        {
            _page = page;
            Name = name;
            CellStore.Builtin = cell => cell == "Visible" || cell == "Print" ? "1" : cell == "Lock" || cell == "Active" ? "0" : null;
        }

        internal CellStore CellStore { get; } = new CellStore();

        CellStore ICellHost.CellStore => CellStore;

        public string Name { get; set; }

        public string NameU
        {
            get => Name;
            set => Name = value;
        }

        public short Index => (short)(_page.Layers.Items.IndexOf(this) + 1);

        public short Row => (short)(Index - 1);

        public Page Page => _page;

        /// <summary>
        /// The layer's own cells (visLayerVisible, visLayerPrint, visLayerLock...).
        /// </summary>
        internal Cell get_CellsC(short Column)
        {
            string name = Column == (short)VisCellIndices.visLayerVisible ? "Visible" : Column == (short)VisCellIndices.visLayerPrint ? "Print"
                : Column == (short)VisCellIndices.visLayerLock ? "Lock" : Column == (short)VisCellIndices.visLayerActive ? "Active"
                : Column == (short)VisCellIndices.visLayerColor ? "Color" : "C" + Column;
            return new Cell(this, name, (short)VisSectionIndices.visSectionLayer, Row, Column);
        }

        /// <summary>
        /// The default member, CellsC: layer[cell].
        /// </summary>
        public Cell this[short Column] => get_CellsC(Column);

        public void Add(Shape SheetObject, short fPresMems)
        {
            if (!SheetObject.LayerList.Contains(this)) SheetObject.LayerList.Add(this);
            if (fPresMems == 0)
                foreach (var child in SheetObject.ShapeList.Items) Add(child, fPresMems);
            UpdateMember(SheetObject);
        }

        public void Remove(Shape SheetObject, short fPresMems)
        {
            // fPresMems is ignored here, so the members of a group keep their layers. Add, by
            // contrast, goes down into the members when it is 0, and in Visio a 0 also removes the
            // members.
            SheetObject.LayerList.Remove(this);
            UpdateMember(SheetObject);
        }

        private static void UpdateMember(Shape shape) =>
            shape.CellStore.Formulas["LayerMember"] = CellStore.Quote(string.Join(";", shape.LayerList.Select(l => l.Row)));

        public void Delete(short fDeleteShapes)
        {
            foreach (var shape in _page.Shapes.All().Where(s => s.LayerList.Contains(this)).ToList())
            {
                if (fDeleteShapes != 0) shape.Delete();
                else Remove(shape, 0);
            }
            _page.Layers.Items.Remove(this);
        }
    }

    /// <summary>
    /// A set of shapes of one page: the window's selection or one that CreateSelection made.
    /// </summary>
    public class Selection : IEnumerable
    {
        internal readonly List<Shape> Items;
        private readonly Window _window;

        internal Selection(Page page, List<Shape> items, Window window = null)
        {
            ContainingPage = page;
            Items = items;
            _window = window;
        }

        public Page ContainingPage { get; }

        public Application Application => ContainingPage?.Application;

        public Document Document => ContainingPage?.Document;

        public int Count => Items.Count;

        public Shape this[int Index] => Index >= 1 && Index <= Items.Count ? Items[Index - 1] : throw new COMException($"Invalid selection index {Index}.");

        public Shape PrimaryItem => Items.FirstOrDefault();

        /// <summary>
        /// IterationMode is only stored. Enumeration and the indexer always walk the selected
        /// shapes as they are, whereas in Visio the mode decides whether sub-shapes and
        /// super-shapes are visited.
        /// </summary>
        public int IterationMode { get; set; } = (int)VisSelectMode.visSelModeSkipSuper;

        public void Select(Shape SheetObject, VisSelectArgs SelectAction) => Select(SheetObject, (short)SelectAction);

        public void Select(Shape SheetObject, short SelectAction)
        {
            if (SelectAction == (short)VisSelectArgs.visDeselect) Items.Remove(SheetObject);
            else if (!Items.Contains(SheetObject)) Items.Add(SheetObject);
            Changed();
        }

        public void SelectAll()
        {
            Items.Clear();
            Items.AddRange(ContainingPage.Shapes.Items);
            Changed();
        }

        public void DeselectAll()
        {
            Items.Clear();
            Changed();
        }

        private void Changed() => _window?.OnSelectionChanged(this);

        public void Delete()
        {
            foreach (var shape in Items.ToList()) shape.Delete();
            Items.Clear();
        }

        public void Copy(object Flags = null) => Application.Clipboard = Items.Select(s => s.Clone(null, null)).ToList();

        public void Cut(object Flags = null)
        {
            Copy();
            Delete();
        }

        public void Duplicate()
        {
            var copies = Items.Select(s => s.Duplicate()).ToList();
            Items.Clear();
            Items.AddRange(copies);
            Changed();
        }

        public void BringToFront() { foreach (var s in Items.OrderBy(s => s.ParentShapes.Items.IndexOf(s)).ToList()) s.BringToFront(); }

        public void SendToBack() { foreach (var s in Items.OrderByDescending(s => s.ParentShapes.Items.IndexOf(s)).ToList()) s.SendToBack(); }

        public void SendBackward() { foreach (var s in Items.OrderBy(s => s.ParentShapes.Items.IndexOf(s)).ToList()) s.SendBackward(); }

        internal RectangleD PageBounds()
        {
            var box = RectangleD.Empty;
            foreach (var s in Items) box = box.Union(s.PageBounds());
            return box;
        }

        public void BoundingBox(short Flags, out double lpr8Left, out double lpr8Bottom, out double lpr8Right, out double lpr8Top)
        {
            var box = PageBounds();
            lpr8Left = box.Left;
            lpr8Bottom = box.Bottom;
            lpr8Right = box.Right;
            lpr8Top = box.Top;
        }

        public void VisualBoundingBox(short Flags, out double lpr8Left, out double lpr8Bottom, out double lpr8Right, out double lpr8Top)
            => BoundingBox(Flags, out lpr8Left, out lpr8Bottom, out lpr8Right, out lpr8Top);

        /// <summary>
        /// Moves the shapes by dx, dy (inches unless UnitsNameOrCode says otherwise).
        /// </summary>
        public void Move(double dx, double dy, object UnitsNameOrCode = null)
        {
            double factor = UnitsNameOrCode == null || UnitsNameOrCode == Type.Missing ? 1 : CellStore.UnitFactor(UnitsNameOrCode);
            foreach (var s in Items)
            {
                s.Set("PinX", s.Get("PinX") + dx * factor);
                s.Set("PinY", s.Get("PinY") + dy * factor);
            }
        }

        /// <summary>
        /// Flips each shape; visFlipSelection also mirrors their places across the selection's
        /// middle, visFlipSelectionWithPin across PinX/PinY of the primary shape.
        /// </summary>
        public void Flip(VisFlipDirection FlipDirection, VisFlipTypes FlipType = VisFlipTypes.visFlipSelection, bool fFlipInPlace = false, object PinX = null, object PinY = null, object UnitsNameOrCode = null)
        {
            bool horizontal = FlipDirection == VisFlipDirection.visFlipHorizontal;
            var box = PageBounds();
            double axis;
            if (FlipType == VisFlipTypes.visFlipSelectionWithPin && PinX != null && PinX != Type.Missing)
                axis = Convert.ToDouble(horizontal ? PinX : PinY) * (UnitsNameOrCode == null || UnitsNameOrCode == Type.Missing ? 1 : CellStore.UnitFactor(UnitsNameOrCode));
            else axis = horizontal ? (box.Left + box.Right) / 2 : (box.Bottom + box.Top) / 2;
            foreach (var s in Items)
            {
                s.FlipOne(horizontal);
                if (FlipType == VisFlipTypes.visFlipShapes || FlipType == VisFlipTypes.visFlipShapesWithPin) continue;
                string pin = horizontal ? "PinX" : "PinY";
                s.Set(pin, 2 * axis - s.Get(pin));
            }
        }

        /// <summary>
        /// Groups the shapes into a new group shape on their page and selects it.
        /// </summary>
        public Shape Group()
        {
            if (Items.Count == 0) throw new COMException("Requested operation is presently disabled: nothing is selected.");
            var page = ContainingPage;
            var box = PageBounds();
            var group = page.NewShape(page.Shapes, (short)VisShapeTypes.visTypeGroup);
            group.Set("Width", box.Width);
            group.Set("Height", box.Height);
            group.Set("PinX", (box.Left + box.Right) / 2);
            group.Set("PinY", (box.Bottom + box.Top) / 2);
            int index = Items.Max(s => page.Shapes.Items.IndexOf(s));
            page.Shapes.Items.Insert(Math.Max(0, index), group);
            foreach (var s in Items.OrderBy(s => s.ParentShapes.Items.IndexOf(s)).ToList())
            {
                s.XYToPage(s.Get("LocPinX"), s.Get("LocPinY"), out var px, out var py);
                s.ParentShapes.Items.Remove(s);
                s.Set("PinX", px - box.Left);
                s.Set("PinY", py - box.Bottom);
                s.ParentShapes = group.ShapeList;
                group.ShapeList.Items.Add(s);
            }
            page.Shapes.Items.Remove(group);
            page.Shapes.Items.Insert(Math.Min(page.Shapes.Items.Count, Math.Max(0, index - Items.Count + 1)), group);
            Items.Clear();
            Items.Add(group);
            Changed();
            page.Document.Changed();
            return group;
        }

        /// <summary>
        /// Combines the shapes into one shape holding all their paths, in the place of the first.
        /// </summary>
        public Shape Combine()
        {
            if (Items.Count == 0) throw new COMException("Requested operation is presently disabled: nothing is selected.");
            var page = ContainingPage;
            var box = PageBounds();
            var combined = page.NewShape(page.Shapes);
            combined.Set("Width", box.Width);
            combined.Set("Height", box.Height);
            combined.Set("PinX", (box.Left + box.Right) / 2);
            combined.Set("PinY", (box.Bottom + box.Top) / 2);
            foreach (var s in Items)
                foreach (var path in s.LocalPaths())
                    combined.AddPath(path.Select(p =>
                    {
                        s.XYToPage(p.X, p.Y, out var x, out var y);
                        return new PointF((float)(x - box.Left), (float)(y - box.Bottom));
                    }).ToList(), path.Count > 2 && path[0] == path[path.Count - 1]);
            int index = page.Shapes.Items.IndexOf(Items[0]);
            Delete();
            page.Shapes.Items.Insert(Math.Max(0, Math.Min(index, page.Shapes.Items.Count)), combined);
            Items.Add(combined);
            Changed();
            page.Document.Changed();
            return combined;
        }

        public void Ungroup()
        {
            foreach (var s in Items.ToList()) s.Ungroup();
            Items.Clear();
            Changed();
        }

        public void Export(string FileName)
        {
            VisioImage.Export(FileName, Items, PageBounds());
        }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }
}
