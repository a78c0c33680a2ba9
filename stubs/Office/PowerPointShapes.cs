// Stands in for PowerPoint's shapes (Microsoft.Office.Interop.PowerPoint.Shape, Shapes, ShapeRange,
// GroupShapes, ShapeNodes, Adjustments, ConnectorFormat, PlaceholderFormat, ActionSettings) kept in
// memory: add, delete, copy and paste, duplicate, group and ungroup, z-order, name, position, size,
// rotation, flip, fill, line, text and tags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// The shapes of a slide, master or group, in z-order (first is at the back).
    /// </summary>
    public class ShapesClass : Shapes
    {
        internal readonly List<Shape> Items = new List<Shape>();
        internal readonly Presentation Presentation;
        private readonly object _owner;

        internal ShapesClass(Presentation presentation, object owner)
        {
            Presentation = presentation;
            _owner = owner;
        }

        internal Slide Slide => _owner as Slide ?? (_owner as Shape)?.Slide;

        internal Shape Group => _owner as Shape;

        public Application Application => Presentation.Application;

        public dynamic Parent => _owner is Shape group ? group.Parent : _owner;

        public int Count => Items.Count;

        public Shape this[object Index] => Find(Items, Index, "Shapes");

        internal static Shape Find(List<Shape> items, object index, string what)
        {
            if (index is string name)
                return items.FirstOrDefault(s => s.Name == name) ?? throw new COMException($"Item '{name}' not found in the {what} collection.");
            int i = Convert.ToInt32(index);
            if (i < 1 || i > items.Count) throw new COMException($"{what} index {i} out of range.");
            return items[i - 1];
        }

        internal Shape Add(Shape shape)
        {
            shape.Owner = this;
            Items.Add(shape);
            Presentation.Changed();
            return shape;
        }

        internal Shape AddCopy(Shape source) => Add(source.Clone(Presentation));

        internal Shape AddPlaceholder(PpPlaceholderType type, string name)
        {
            var shape = new Shape(Presentation, MsoShapeType.msoPlaceholder) { Name = name };
            shape.PlaceholderFormat.Type = type;
            return Add(shape);
        }

        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height)
            => Add(new Shape(Presentation, MsoShapeType.msoAutoShape, Type, Left, Top, Width, Height));

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            var shape = new Shape(Presentation, MsoShapeType.msoTextBox, MsoAutoShapeType.msoShapeRectangle, Left, Top, Width, Height);
            shape.TextFrame.Orientation = Orientation;
            shape.Fill.Visible = MsoTriState.msoFalse;
            shape.Line.Visible = MsoTriState.msoFalse;
            return Add(shape);
        }

        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY)
        {
            var shape = new Shape(Presentation, MsoShapeType.msoLine, MsoAutoShapeType.msoShapeMixed,
                Math.Min(BeginX, EndX), Math.Min(BeginY, EndY), Math.Abs(EndX - BeginX), Math.Abs(EndY - BeginY));
            shape.SetFlipState(EndX < BeginX, EndY < BeginY);
            shape.Connector = MsoTriState.msoTrue;
            return Add(shape);
        }

        public Shape AddPolyline(object SafeArrayOfPoints) => AddFreeform(SafeArrayOfPoints, MsoSegmentType.msoSegmentLine);

        public Shape AddCurve(object SafeArrayOfPoints) => AddFreeform(SafeArrayOfPoints, MsoSegmentType.msoSegmentCurve);

        private Shape AddFreeform(object points, MsoSegmentType segmentType)
        {
            var array = (Array)points;
            var list = new List<(float X, float Y)>();
            for (int i = 0; i < array.GetLength(0); i++)
                list.Add((Convert.ToSingle(array.GetValue(i, 0)), Convert.ToSingle(array.GetValue(i, 1))));
            float left = list.Min(p => p.X), top = list.Min(p => p.Y);
            var shape = new Shape(Presentation, MsoShapeType.msoFreeform, MsoAutoShapeType.msoShapeNotPrimitive,
                left, top, list.Max(p => p.X) - left, list.Max(p => p.Y) - top);
            shape.NodeList.AddRange(list.Select(p => new ShapeNode(shape, p.X - left, p.Y - top, segmentType)));
            return Add(shape);
        }

        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1f, float Height = -1f)
        {
            if (!System.IO.File.Exists(FileName)) throw new COMException($"The picture {FileName} was not found.");
            if (Width < 0 || Height < 0)
            {
                var size = StandInImage.PictureSize(FileName);
                if (Width < 0) Width = size.Width;
                if (Height < 0) Height = size.Height;
            }
            // SaveWithDocument is ignored in this stub: a picture that is not linked is always
            // kept by StandInImage.Keep, and a linked one only records its path, while PowerPoint
            // uses SaveWithDocument to decide whether a linked picture is also stored in the
            // presentation.
            var linked = LinkToFile == MsoTriState.msoTrue;
            var shape = new Shape(Presentation, linked ? MsoShapeType.msoLinkedPicture : MsoShapeType.msoPicture, MsoAutoShapeType.msoShapeRectangle, Left, Top, Width, Height);
            shape.PictureFile = linked ? FileName : StandInImage.Keep(FileName, "StandInPowerPoint");
            shape.Line.Visible = MsoTriState.msoFalse;
            return Add(shape);
        }

        /// <summary>
        /// A video or sound file as a media shape (PowerPoint's default 320 x 240 when no size is given).
        /// </summary>
        public Shape AddMediaObject2(string FileName, MsoTriState LinkToFile = MsoTriState.msoFalse, MsoTriState SaveWithDocument = MsoTriState.msoTrue, float Left = 0, float Top = 0, float Width = -1, float Height = -1)
        {
            if (!System.IO.File.Exists(FileName)) throw new COMException($"The media file {FileName} was not found.");
            var shape = new Shape(Presentation, MsoShapeType.msoMedia, MsoAutoShapeType.msoShapeRectangle, Left, Top, Width < 0 ? 320 : Width, Height < 0 ? 240 : Height);
            shape.Linked = LinkToFile == MsoTriState.msoTrue;
            shape.PictureFile = shape.Linked ? FileName : StandInImage.Keep(FileName, "StandInPowerPoint");
            return Add(shape);
        }

        public ShapeRange Range(object Index = null)
        {
            if (Index == null || Index == Type.Missing) return new ShapeRange(Items.ToList());
            if (Index is Array array) return new ShapeRange(array.Cast<object>().Select(i => this[i]).ToList());
            return new ShapeRange(new List<Shape> { this[Index] });
        }

        public ShapeRange Paste()
        {
            if (Application.Clipboard.Count == 0) throw new COMException("The clipboard is empty or contains data which may not be pasted here.");
            return new ShapeRange(Application.Clipboard.Select(AddCopy).ToList());
        }

        public ShapeRange PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteDefault, MsoTriState DisplayAsIcon = MsoTriState.msoFalse, string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse)
        {
            var pasted = Paste();
            // Any other data type becomes one PNG picture here, and DisplayAsIcon, the icon
            // arguments and Link are ignored, whereas PowerPoint pastes in the format that
            // DataType asks for, such as text or an embedded or linked object.
            if (DataType == PpPasteDataType.ppPasteDefault || DataType == PpPasteDataType.ppPasteShape) return pasted;
            // A picture format pastes one picture of what was copied, in its place.
            float left = pasted.Left, top = pasted.Top, width = Math.Max(1, pasted.Width), height = Math.Max(1, pasted.Height);
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "StandInPowerPoint", Guid.NewGuid().ToString("N") + ".png");
            pasted.Export(file, PpShapeFormat.ppShapeFormatPNG);
            pasted.Delete();
            var picture = new Shape(Presentation, MsoShapeType.msoPicture, MsoAutoShapeType.msoShapeRectangle, left, top, width, height) { PictureFile = file };
            picture.Line.Visible = MsoTriState.msoFalse;
            return new ShapeRange(new List<Shape> { Add(picture) });
        }

        public Placeholders Placeholders => new Placeholders(Items.Where(s => s.ShapeType == MsoShapeType.msoPlaceholder).ToList());

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class Placeholders : IEnumerable
    {
        private readonly List<Shape> _items;

        internal Placeholders(List<Shape> items) => _items = items;

        public int Count => _items.Count;

        public Shape this[int Index] => _items[Index - 1];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class Shape
    {
        private readonly Presentation _presentation;
        private float _rotation;

        internal Shape(Presentation presentation, MsoShapeType type, MsoAutoShapeType autoShapeType = MsoAutoShapeType.msoShapeRectangle,
            float left = 0, float top = 0, float width = 0, float height = 0)
        {
            _presentation = presentation;
            ShapeType = type;
            AutoShapeType = autoShapeType;
            Id = presentation.NextShapeId++;
            Name = DefaultName(type, autoShapeType) + " " + (Id - 1);
            LeftValue = left;
            TopValue = top;
            WidthValue = width;
            HeightValue = height;
            Fill = new FillFormatClass(this);
            Line = new LineFormatClass(this);
            TextFrame = new TextFrame(this);
            TextEffect = new TextEffectFormat(this);
            ThreeD = new ThreeDFormat(this);
            PlaceholderFormat = new PlaceholderFormat();
            Adjustments = new Adjustments(this);
            ConnectorFormat = new ConnectorFormat(this);
            GroupList = new ShapesClass(presentation, this);
        }

        private static string DefaultName(MsoShapeType type, MsoAutoShapeType autoShapeType)
        {
            switch (type)
            {
                case MsoShapeType.msoTextBox: return "TextBox";
                case MsoShapeType.msoLine: return "Straight Connector";
                case MsoShapeType.msoFreeform: return "Freeform";
                case MsoShapeType.msoPicture: return "Picture";
                case MsoShapeType.msoGroup: return "Group";
                case MsoShapeType.msoPlaceholder: return "Placeholder";
            }
            return autoShapeType == MsoAutoShapeType.msoShapeOval ? "Oval" : "Rectangle";
        }

        internal ShapesClass Owner { get; set; }
        internal float LeftValue, TopValue, WidthValue, HeightValue;
        internal MsoShapeType ShapeType;
        internal readonly List<ShapeNode> NodeList = new List<ShapeNode>();
        internal readonly ShapesClass GroupList;
        internal string PictureFile;
        internal bool Linked; // a media shape that links to PictureFile rather than holding it
        internal string TextValue = "";
        internal FontClass TextFontValue;
        internal bool Deleted;

        internal Slide Slide => Owner?.Slide;

        internal Shape ParentGroupShape => Owner?.Group;

        internal Shape TopLevel => ParentGroupShape?.TopLevel ?? this;

        internal Presentation Presentation => _presentation;

        internal void Changed() => _presentation.Changed();

        public Application Application => _presentation.Application;

        public dynamic Parent => (object)Slide ?? _presentation.SlideMaster;

        public int Id { get; }

        public string Name { get; set; }

        public string Title { get; set; } = "";

        public MsoShapeType Type => ShapeType;

        public MsoAutoShapeType AutoShapeType { get; set; }

        public float Left
        {
            get => LeftValue;
            set { Move(value - LeftValue, 0); }
        }

        public float Top
        {
            get => TopValue;
            set { Move(0, value - TopValue); }
        }

        public float Width
        {
            get => WidthValue;
            set { Scale(value, HeightValue, LockAspectRatio == MsoTriState.msoTrue); }
        }

        public float Height
        {
            get => HeightValue;
            set { Scale(WidthValue, value, LockAspectRatio == MsoTriState.msoTrue, true); }
        }

        internal void Move(float dx, float dy)
        {
            LeftValue += dx;
            TopValue += dy;
            foreach (var child in GroupList.Items) child.Move(dx, dy);
            Changed();
        }

        private void Scale(float width, float height, bool keepAspect, bool byHeight = false)
        {
            if (keepAspect && WidthValue > 0 && HeightValue > 0)
            {
                if (byHeight) width = WidthValue * height / HeightValue;
                else height = HeightValue * width / WidthValue;
            }
            float sx = WidthValue == 0 ? 1 : width / WidthValue, sy = HeightValue == 0 ? 1 : height / HeightValue;
            foreach (var child in GroupList.Items)
            {
                child.LeftValue = LeftValue + (child.LeftValue - LeftValue) * sx;
                child.TopValue = TopValue + (child.TopValue - TopValue) * sy;
                child.Scale(child.WidthValue * sx, child.HeightValue * sy, false);
            }
            foreach (var node in NodeList)
            {
                node.X *= sx;
                node.Y *= sy;
            }
            WidthValue = width;
            HeightValue = height;
            Changed();
        }

        public float Rotation
        {
            get => _rotation;
            set
            {
                _rotation = ((value % 360) + 360) % 360;
                Changed();
            }
        }

        public void IncrementRotation(float Increment) => Rotation += Increment;

        public void IncrementTop(float Increment) => Top += Increment;

        public MsoTriState HorizontalFlip { get; private set; } = MsoTriState.msoFalse;

        public MsoTriState VerticalFlip { get; private set; } = MsoTriState.msoFalse;

        internal void SetFlipState(bool horizontal, bool vertical)
        {
            HorizontalFlip = horizontal ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            VerticalFlip = vertical ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        }

        /// <summary>
        /// Mirrors the shape in place; a group mirrors its members' places inside it too.
        /// </summary>
        public void Flip(MsoFlipCmd FlipCmd)
        {
            bool horizontal = FlipCmd == MsoFlipCmd.msoFlipHorizontal;
            if (horizontal) HorizontalFlip = HorizontalFlip == MsoTriState.msoTrue ? MsoTriState.msoFalse : MsoTriState.msoTrue;
            else VerticalFlip = VerticalFlip == MsoTriState.msoTrue ? MsoTriState.msoFalse : MsoTriState.msoTrue;
            foreach (var child in GroupList.Items)
            {
                if (horizontal) child.LeftValue = LeftValue + WidthValue - (child.LeftValue - LeftValue) - child.WidthValue;
                else child.TopValue = TopValue + HeightValue - (child.TopValue - TopValue) - child.HeightValue;
                child.Flip(FlipCmd);
            }
            foreach (var node in NodeList)
            {
                if (horizontal) node.X = WidthValue - node.X;
                else node.Y = HeightValue - node.Y;
            }
            if (_rotation != 0) _rotation = (360 - _rotation) % 360;
            Changed();
        }

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;

        // Read late-bound (InvokeMember "Locked") by the parts' lock checks.
        public MsoTriState Locked { get; set; } = MsoTriState.msoFalse;

        public FillFormat Fill { get; }

        public LineFormat Line { get; }

        public TextFrame TextFrame { get; }

        public TextEffectFormat TextEffect { get; }

        public ThreeDFormat ThreeD { get; }

        public TextFrame2 TextFrame2 => new TextFrame2(TextFrame);

        public MsoTriState HasTextFrame => ShapeType == MsoShapeType.msoPicture || ShapeType == MsoShapeType.msoLine || ShapeType == MsoShapeType.msoGroup
            ? MsoTriState.msoFalse : MsoTriState.msoTrue;

        /// <summary>
        /// HasChart, HasSmartArt and HasTable are fixed at msoFalse in this stub, so no shape ever
        /// reports a chart, SmartArt graphic or table, unlike PowerPoint, which reports msoTrue for
        /// shapes that hold one.
        /// </summary>
        public MsoTriState HasChart => MsoTriState.msoFalse;

        public MsoTriState HasSmartArt => MsoTriState.msoFalse;

        public MsoTriState HasTable => MsoTriState.msoFalse;

        public PlaceholderFormat PlaceholderFormat { get; }

        public Adjustments Adjustments { get; }

        public MsoTriState Connector { get; internal set; } = MsoTriState.msoFalse;

        public ConnectorFormat ConnectorFormat { get; }

        public ShapeNodes Nodes => new ShapeNodes(NodeList);

        public Tags Tags { get; } = new Tags();

        public ActionSettings ActionSettings { get; } = new ActionSettings();

        public LinkFormat LinkFormat => ShapeType == MsoShapeType.msoLinkedPicture || Linked ? new LinkFormat(this) : throw new COMException("This shape is not linked.");

        public GroupShapes GroupItems => ShapeType == MsoShapeType.msoGroup ? new GroupShapes(GroupList.Items) : throw new COMException("This member can only be accessed for a group.");

        public Shape ParentGroup => ParentGroupShape ?? throw new COMException("This shape is not in a group.");

        public MsoTriState Child => ParentGroupShape != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public int ZOrderPosition => Owner == null ? 0 : Owner.Items.IndexOf(this) + 1;

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            var items = Owner.Items;
            int index = items.IndexOf(this);
            items.RemoveAt(index);
            switch (ZOrderCmd)
            {
                case MsoZOrderCmd.msoBringToFront:
                case MsoZOrderCmd.msoBringInFrontOfText: items.Add(this); break;
                case MsoZOrderCmd.msoSendToBack:
                case MsoZOrderCmd.msoSendBehindText: items.Insert(0, this); break;
                case MsoZOrderCmd.msoBringForward: items.Insert(Math.Min(index + 1, items.Count), this); break;
                case MsoZOrderCmd.msoSendBackward: items.Insert(Math.Max(index - 1, 0), this); break;
            }
            Changed();
        }

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            var window = ActiveWindowOf(_presentation);
            window.Selection.Select(new[] { this }, Replace != MsoTriState.msoFalse);
        }

        internal static DocumentWindow ActiveWindowOf(Presentation presentation)
        {
            var application = presentation.Application;
            foreach (DocumentWindow window in application.Windows)
                if (window.Presentation == presentation && window == application.ActiveWindow) return window;
            foreach (DocumentWindow window in application.Windows)
                if (window.Presentation == presentation) return window;
            throw new COMException("The presentation has no window to select in.");
        }

        public void Delete()
        {
            if (Owner == null) return;
            Owner.Items.Remove(this);
            foreach (DocumentWindow window in _presentation.Application.Windows) window.Selection.Forget(this);
            Deleted = true;
            Changed();
        }

        /// <summary>
        /// The copy goes to an in-memory list on the stub Application, not to the Windows clipboard
        /// as in PowerPoint, so only Paste calls on this stub can read it.
        /// </summary>
        public void Copy() => Application.Clipboard = new List<Shape> { Clone(_presentation) };

        public void Cut()
        {
            Copy();
            Delete();
        }

        public ShapeRange Duplicate()
        {
            var copy = Clone(_presentation);
            copy.LeftValue += 10;
            copy.TopValue += 10;
            copy.Move(0, 0);
            Owner.Add(copy);
            return new ShapeRange(new List<Shape> { copy });
        }

        public ShapeRange Ungroup()
        {
            if (ShapeType != MsoShapeType.msoGroup) throw new COMException("This member can only be accessed for a group.");
            var owner = Owner;
            int index = owner.Items.IndexOf(this);
            owner.Items.RemoveAt(index);
            var children = GroupList.Items.ToList();
            GroupList.Items.Clear();
            foreach (var child in children)
            {
                child.Owner = owner;
                owner.Items.Insert(index++, child);
            }
            Deleted = true;
            Changed();
            return new ShapeRange(children);
        }

        public void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppRelativeToSlide)
            => StandInImage.Write(PathName, Math.Max(1, WidthValue), Math.Max(1, HeightValue), ScaleWidth, ScaleHeight,
                g => { g.TranslateTransform(-LeftValue, -TopValue); StandInImage.DrawShape(g, this); });

        internal void CopyFormatTo(Shape target)
        {
            ((FillFormatClass)Fill).CopyTo((FillFormatClass)target.Fill);
            ((LineFormatClass)Line).CopyTo((LineFormatClass)target.Line);
            target.Changed();
        }

        internal Shape Clone(Presentation presentation)
        {
            var copy = new Shape(presentation, ShapeType, AutoShapeType, LeftValue, TopValue, WidthValue, HeightValue)
            {
                Name = Name,
                _rotation = _rotation,
                HorizontalFlip = HorizontalFlip,
                VerticalFlip = VerticalFlip,
                Visible = Visible,
                LockAspectRatio = LockAspectRatio,
                Connector = Connector,
                PictureFile = PictureFile,
                Linked = Linked,
                TextValue = TextValue,
                Title = Title
            };
            CopyFormatTo(copy);
            TextFrame.CopyTo(copy.TextFrame);
            copy.PlaceholderFormat.Type = PlaceholderFormat.Type;
            Adjustments.CopyTo(copy.Adjustments);
            Tags.CopyTo(copy.Tags);
            copy.NodeList.AddRange(NodeList.Select(n => new ShapeNode(copy, n.X, n.Y, n.SegmentType)));
            foreach (var child in GroupList.Items) copy.GroupList.AddCopy(child);
            return copy;
        }
    }

    public class ShapeRange : IEnumerable
    {
        internal readonly List<Shape> Items;

        internal ShapeRange(List<Shape> items) => Items = items;

        public int Count => Items.Count;

        public Shape this[object Index] => ShapesClass.Find(Items, Index, "ShapeRange");

        private Shape First => Items.Count > 0 ? Items[0] : throw new COMException("The shape range is empty.");

        public string Name
        {
            get => First.Name;
            set { foreach (var s in Items) s.Name = value; }
        }

        public MsoShapeType Type => Items.Count == 1 ? First.Type : Items.Select(s => s.Type).Distinct().Count() == 1 ? First.Type : MsoShapeType.msoShapeTypeMixed;

        public float Left
        {
            get => Items.Min(s => s.Left);
            set { float dx = value - Left; foreach (var s in Items) s.Move(dx, 0); }
        }

        public float Top
        {
            get => Items.Min(s => s.Top);
            set { float dy = value - Top; foreach (var s in Items) s.Move(0, dy); }
        }

        public float Width => Items.Max(s => s.Left + s.Width) - Left;

        public float Height => Items.Max(s => s.Top + s.Height) - Top;

        public void IncrementTop(float Increment) { foreach (var s in Items) s.Move(0, Increment); }

        public void IncrementLeft(float Increment) { foreach (var s in Items) s.Move(Increment, 0); }

        public MsoTriState Visible
        {
            get => Items.All(s => s.Visible == MsoTriState.msoTrue) ? MsoTriState.msoTrue : Items.Any(s => s.Visible == MsoTriState.msoTrue) ? MsoTriState.msoTriStateMixed : MsoTriState.msoFalse;
            set { foreach (var s in Items) s.Visible = value; }
        }

        public FillFormat Fill => new FillFormatRange(Items.Select(s => (FillFormatClass)s.Fill).ToList());

        /// <summary>
        /// Only the first shape's line format is returned, so setting a property through it changes
        /// that one shape, while in PowerPoint a ShapeRange's Line applies the setting to every
        /// shape in the range.
        /// </summary>
        public LineFormat Line => First.Line;

        public int ZOrderPosition => First.ZOrderPosition;

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            var ordered = ZOrderCmd == MsoZOrderCmd.msoSendToBack || ZOrderCmd == MsoZOrderCmd.msoSendBackward
                ? Items.OrderByDescending(s => s.ZOrderPosition) : Items.OrderBy(s => s.ZOrderPosition);
            foreach (var s in ordered.ToList()) s.ZOrder(ZOrderCmd);
        }

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            if (Items.Count == 0) return;
            Shape.ActiveWindowOf(Items[0].Presentation).Selection.Select(Items, Replace != MsoTriState.msoFalse);
        }

        public void Delete() { foreach (var s in Items.ToList()) s.Delete(); }

        public void Copy() => Application.Clipboard = Items.Select(s => s.Clone(s.Presentation)).ToList();

        public void Flip(MsoFlipCmd FlipCmd) { foreach (var s in Items) s.Flip(FlipCmd); }

        public ShapeRange Duplicate() => new ShapeRange(Items.Select(s => s.Duplicate()[1]).ToList());

        /// <summary>
        /// Groups the shapes into one group shape, placed where the front-most of them was.
        /// </summary>
        public Shape Group()
        {
            if (Items.Count < 2) throw new COMException("Grouping needs at least two shapes.");
            var owner = Items[0].Owner;
            var first = Items[0];
            float left = Left, top = Top, width = Width, height = Height;
            int index = Items.Max(s => owner.Items.IndexOf(s));
            var group = new Shape(first.Presentation, MsoShapeType.msoGroup, MsoAutoShapeType.msoShapeMixed, left, top, width, height);
            group.Owner = owner;
            owner.Items.Insert(index + 1, group);
            foreach (var s in Items.OrderBy(s => owner.Items.IndexOf(s)).ToList())
            {
                owner.Items.Remove(s);
                s.Owner = group.GroupList;
                group.GroupList.Items.Add(s);
            }
            owner.Presentation.Changed();
            return group;
        }

        public ShapeRange Ungroup() => new ShapeRange(Items.SelectMany(s => s.Ungroup().Items).ToList());

        /// <summary>Groups again the shapes that an Ungroup gave; the stand-in makes a new group of them.</summary>
        public Shape Regroup() => Group();

        /// <summary>
        /// Merges the shapes into one freeform: with msoMergeIntersect it covers the area they all
        /// share, otherwise the area of all of them. The result is the newest shape on the slide.
        /// </summary>
        public void MergeShapes(MsoMergeCmd MergeCmd, Shape PrimaryShape = null)
        {
            if (Items.Count < 2) throw new COMException("Merging needs at least two shapes.");
            var owner = Items[0].Owner;
            float left = Left, top = Top, right = Left + Width, bottom = Top + Height;
            // The stub merges only bounding boxes: the result is a plain rectangle over the union
            // or the overlap of the shapes' boxes, and every command other than msoMergeIntersect
            // gives the union. PowerPoint instead computes the real outlines for union, combine,
            // fragment, intersect and subtract.
            if (MergeCmd == MsoMergeCmd.msoMergeIntersect)
            {
                left = Items.Max(s => s.Left); top = Items.Max(s => s.Top);
                right = Items.Min(s => s.Left + s.Width); bottom = Items.Min(s => s.Top + s.Height);
            }
            var primary = PrimaryShape ?? Items[0];
            var merged = new Shape(primary.Presentation, MsoShapeType.msoFreeform, MsoAutoShapeType.msoShapeNotPrimitive, left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
            primary.CopyFormatTo(merged);
            foreach (var s in Items.ToList()) s.Delete();
            if (merged.WidthValue > 0 && merged.HeightValue > 0) owner.Add(merged);
        }

        public void Align(MsoAlignCmd AlignCmd, MsoTriState RelativeTo)
        {
            float left = Left, top = Top, right = Left + Width, bottom = Top + Height;
            if (RelativeTo == MsoTriState.msoTrue)
            {
                var setup = Items[0].Presentation.PageSetup;
                left = 0; top = 0; right = setup.SlideWidth; bottom = setup.SlideHeight;
            }
            foreach (var s in Items)
            {
                switch (AlignCmd)
                {
                    case MsoAlignCmd.msoAlignLefts: s.Left = left; break;
                    case MsoAlignCmd.msoAlignCenters: s.Left = (left + right - s.Width) / 2; break;
                    case MsoAlignCmd.msoAlignRights: s.Left = right - s.Width; break;
                    case MsoAlignCmd.msoAlignTops: s.Top = top; break;
                    case MsoAlignCmd.msoAlignMiddles: s.Top = (top + bottom - s.Height) / 2; break;
                    case MsoAlignCmd.msoAlignBottoms: s.Top = bottom - s.Height; break;
                }
            }
        }

        public void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppRelativeToSlide)
        {
            float left = Left, top = Top;
            StandInImage.Write(PathName, Math.Max(1, Width), Math.Max(1, Height), ScaleWidth, ScaleHeight,
                g => { g.TranslateTransform(-left, -top); foreach (var s in Items) StandInImage.DrawShape(g, s); });
        }

        /// <summary>
        /// This method does nothing in this stub, while PowerPoint makes the formatting of the
        /// range the default for shapes added afterwards.
        /// </summary>
        public void SetShapesDefaultProperties() { }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class GroupShapes : IEnumerable
    {
        private readonly List<Shape> _items;

        internal GroupShapes(List<Shape> items) => _items = items;

        public int Count => _items.Count;

        public Shape this[object Index] => ShapesClass.Find(_items, Index, "GroupShapes");

        public ShapeRange Range(object Index)
        {
            if (Index is Array array) return new ShapeRange(array.Cast<object>().Select(i => this[i]).ToList());
            return new ShapeRange(new List<Shape> { this[Index] });
        }

        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    public class ShapeNodes : IEnumerable
    {
        private readonly List<ShapeNode> _items;

        internal ShapeNodes(List<ShapeNode> items) => _items = items;

        public int Count => _items.Count;

        public ShapeNode this[int Index] => _items[Index - 1];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>
    /// A node of a freeform; X and Y are kept relative to the shape's top left corner.
    /// </summary>
    public class ShapeNode
    {
        private readonly Shape _shape;
        internal float X, Y;

        internal ShapeNode(Shape shape, float x, float y, MsoSegmentType segmentType)
        {
            _shape = shape;
            X = x;
            Y = y;
            SegmentType = segmentType;
        }

        public MsoSegmentType SegmentType { get; }

        /// <summary>
        /// The node's slide position as a 1x2 array, as PowerPoint gives it.
        /// </summary>
        public object Points
        {
            get
            {
                var points = new float[1, 2];
                points[0, 0] = _shape.LeftValue + X;
                points[0, 1] = _shape.TopValue + Y;
                return points;
            }
        }
    }

    public class Adjustments
    {
        private readonly Shape _shape;
        private readonly Dictionary<int, float> _values = new Dictionary<int, float>();

        internal Adjustments(Shape shape) => _shape = shape;

        /// <summary>
        /// Count here is the highest index that has been set, or 0 when none has been set, and an
        /// index that was never set reads as 0. In PowerPoint, the number of adjustments and their
        /// starting values come from the shape's geometry, such as the corner size of a rounded
        /// rectangle.
        /// </summary>
        public int Count => _values.Count == 0 ? 0 : _values.Keys.Max();

        public float this[int Index]
        {
            get => _values.TryGetValue(Index, out var value) ? value : 0f;
            set => _values[Index] = value;
        }

        internal void CopyTo(Adjustments other)
        {
            foreach (var kv in _values) other._values[kv.Key] = kv.Value;
        }
    }

    public class ConnectorFormat
    {
        private readonly Shape _shape;

        internal ConnectorFormat(Shape shape) => _shape = shape;

        public MsoTriState BeginConnected => BeginConnectedShape != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public MsoTriState EndConnected => EndConnectedShape != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public Shape BeginConnectedShape { get; internal set; }

        public Shape EndConnectedShape { get; internal set; }

        public int BeginConnectionSite { get; internal set; }

        public int EndConnectionSite { get; internal set; }

        public void BeginConnect(Shape ConnectedShape, int ConnectionSite)
        {
            BeginConnectedShape = ConnectedShape;
            BeginConnectionSite = ConnectionSite;
        }

        public void EndConnect(Shape ConnectedShape, int ConnectionSite)
        {
            EndConnectedShape = ConnectedShape;
            EndConnectionSite = ConnectionSite;
        }

        public void BeginDisconnect()
        {
            BeginConnectedShape = null;
            BeginConnectionSite = 0;
        }

        public void EndDisconnect()
        {
            EndConnectedShape = null;
            EndConnectionSite = 0;
        }
    }

    public class PlaceholderFormat
    {
        public PpPlaceholderType Type { get; internal set; } = PpPlaceholderType.ppPlaceholderMixed;

        /// <summary>
        /// ContainedType is fixed at msoAutoShape in this stub, whatever the placeholder holds,
        /// whereas PowerPoint reports the type of the shape actually in the placeholder, such as a
        /// picture or a chart.
        /// </summary>
        public MsoShapeType ContainedType => MsoShapeType.msoAutoShape;
    }

    public class ActionSettings
    {
        private readonly Dictionary<PpMouseActivation, ActionSetting> _items = new Dictionary<PpMouseActivation, ActionSetting>();

        public ActionSetting this[PpMouseActivation Index] => _items.TryGetValue(Index, out var a) ? a : (_items[Index] = new ActionSetting());
    }

    public class ActionSetting
    {
        public PpActionType Action { get; set; } = PpActionType.ppActionNone;

        public Hyperlink Hyperlink { get; } = new Hyperlink();
    }

    public class Hyperlink
    {
        public string Address { get; set; } = "";

    }

    public class LinkFormat
    {
        private readonly Shape _shape;

        internal LinkFormat(Shape shape) => _shape = shape;

        public string SourceFullName
        {
            get => _shape.PictureFile;
            set => _shape.PictureFile = value;
        }
    }
}
