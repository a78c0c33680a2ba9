// Stands in for PowerPoint's formatting objects (Microsoft.Office.Interop.PowerPoint.ColorFormat,
// FillFormat, LineFormat, Font, TextFrame, TextRange, TextEffectFormat, ThreeDFormat) kept on the shape they
// belong to; the first four implement 009's embedded interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Formatting objects that hold their values in memory: color, fill-type, text and 3-D setters
    /// call the owning Shape's Changed, while line, font and frame settings are plain stored
    /// values; CopyTo methods copy settings from one shape to another, and FillFormatRange passes
    /// each write on to several fills.
    /// </summary>
    public class ColorFormatClass : ColorFormat
    {
        private readonly Shape _shape;
        private int _rgb;

        internal ColorFormatClass(Shape shape, int rgb)
        {
            _shape = shape;
            _rgb = rgb;
        }

        public int RGB
        {
            get => _rgb;
            set
            {
                _rgb = value;
                _shape?.Changed();
            }
        }
    }

    public class FillFormatClass : FillFormat
    {
        private readonly Shape _shape;

        internal FillFormatClass(Shape shape)
        {
            _shape = shape;
            ForeColor = new ColorFormatClass(shape, 0x9A5B2F);
            BackColor = new ColorFormatClass(shape, 0xFFFFFF);
        }

        public ColorFormat ForeColor { get; }

        public ColorFormat BackColor { get; }

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public float Transparency { get; set; }

        public MsoFillType Type { get; private set; } = MsoFillType.msoFillSolid;

        public MsoPatternType Pattern { get; private set; } = MsoPatternType.msoPatternMixed;

        internal string PictureFile { get; private set; }

        public void Solid()
        {
            Type = MsoFillType.msoFillSolid;
            Visible = MsoTriState.msoTrue;
            _shape.Changed();
        }

        public void Background()
        {
            Type = MsoFillType.msoFillBackground;
            _shape.Changed();
        }

        public void Patterned(MsoPatternType Pattern)
        {
            Type = MsoFillType.msoFillPatterned;
            this.Pattern = Pattern;
            Visible = MsoTriState.msoTrue;
            _shape.Changed();
        }

        public void UserPicture(string PictureFile)
        {
            Type = MsoFillType.msoFillPicture;
            this.PictureFile = StandInImage.Keep(PictureFile, "StandInPowerPoint");
            Visible = MsoTriState.msoTrue;
            _shape.Changed();
        }

        internal void CopyTo(FillFormatClass other)
        {
            other.ForeColor.RGB = ForeColor.RGB;
            other.BackColor.RGB = BackColor.RGB;
            other.Visible = Visible;
            other.Transparency = Transparency;
            other.Type = Type;
            other.Pattern = Pattern;
            other.PictureFile = PictureFile;
        }

        internal void Restore(MsoFillType type, MsoPatternType pattern, string pictureFile)
        {
            Type = type;
            Pattern = pattern;
            PictureFile = pictureFile;
        }
    }

    /// <summary>
    /// The fill of several shapes at once (ShapeRange.Fill): reads the first, sets all.
    /// </summary>
    internal class FillFormatRange : FillFormat
    {
        private readonly List<FillFormatClass> _fills;

        public FillFormatRange(List<FillFormatClass> fills) => _fills = fills;

        public ColorFormat ForeColor => new ColorRange(_fills.Select(f => f.ForeColor).ToList());

        public ColorFormat BackColor => new ColorRange(_fills.Select(f => f.BackColor).ToList());

        public MsoTriState Visible
        {
            // Reads only the first fill, so fills that differ give the first one's value, where
            // PowerPoint gives msoTriStateMixed; an empty list throws here.
            get => _fills[0].Visible;
            set { foreach (var f in _fills) f.Visible = value; }
        }

        public float Transparency
        {
            get => _fills[0].Transparency;
            set { foreach (var f in _fills) f.Transparency = value; }
        }

        public MsoFillType Type => _fills.Select(f => f.Type).Distinct().Count() == 1 ? _fills[0].Type : MsoFillType.msoFillMixed;

        /// <summary>
        /// Also reads only the first fill, where PowerPoint reports msoPatternMixed for shapes
        /// whose patterns differ.
        /// </summary>
        public MsoPatternType Pattern => _fills[0].Pattern;

        public void Solid() { foreach (var f in _fills) f.Solid(); }

        public void Background() { foreach (var f in _fills) f.Background(); }

        public void Patterned(MsoPatternType Pattern) { foreach (var f in _fills) f.Patterned(Pattern); }

        public void UserPicture(string PictureFile) { foreach (var f in _fills) f.UserPicture(PictureFile); }

        private class ColorRange : ColorFormat
        {
            private readonly List<ColorFormat> _colors;

            public ColorRange(List<ColorFormat> colors) => _colors = colors;

            public int RGB
            {
                get => _colors[0].RGB;
                set { foreach (var c in _colors) c.RGB = value; }
            }
        }
    }

    public class LineFormatClass : LineFormat
    {
        internal LineFormatClass(Shape shape)
        {
            ForeColor = new ColorFormatClass(shape, 0x6F4B2F);
            BackColor = new ColorFormatClass(shape, 0xFFFFFF);
        }

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public ColorFormat ForeColor { get; }

        public ColorFormat BackColor { get; }

        public float Weight { get; set; } = 0.75f;

        public MsoLineDashStyle DashStyle { get; set; } = MsoLineDashStyle.msoLineSolid;

        public MsoArrowheadStyle BeginArrowheadStyle { get; set; } = MsoArrowheadStyle.msoArrowheadNone;

        public MsoArrowheadStyle EndArrowheadStyle { get; set; } = MsoArrowheadStyle.msoArrowheadNone;

        public MsoArrowheadLength EndArrowheadLength { get; set; } = MsoArrowheadLength.msoArrowheadLengthMedium;

        public MsoArrowheadWidth EndArrowheadWidth { get; set; } = MsoArrowheadWidth.msoArrowheadWidthMedium;

        public float Transparency { get; set; }

        internal void CopyTo(LineFormatClass other)
        {
            other.Visible = Visible;
            other.ForeColor.RGB = ForeColor.RGB;
            other.BackColor.RGB = BackColor.RGB;
            other.Weight = Weight;
            other.DashStyle = DashStyle;
            other.BeginArrowheadStyle = BeginArrowheadStyle;
            other.EndArrowheadStyle = EndArrowheadStyle;
            other.EndArrowheadLength = EndArrowheadLength;
            other.EndArrowheadWidth = EndArrowheadWidth;
            other.Transparency = Transparency;
        }
    }

    public class FontClass : Font
    {
        internal FontClass(Shape shape) => Color = new ColorFormatClass(shape, 0);

        public ColorFormat Color { get; }

        public float Size { get; set; } = 18f;

        public string Name { get; set; } = "Calibri";

        public MsoTriState Bold { get; set; } = MsoTriState.msoFalse;

        public MsoTriState Italic { get; set; } = MsoTriState.msoFalse;

        public MsoTriState Underline { get; set; } = MsoTriState.msoFalse;

        internal void CopyTo(Font other)
        {
            other.Color.RGB = Color.RGB;
            other.Size = Size;
            other.Name = Name;
            other.Bold = Bold;
            other.Italic = Italic;
            other.Underline = Underline;
        }
    }

    public class TextFrame
    {
        private readonly Shape _shape;

        internal TextFrame(Shape shape)
        {
            _shape = shape;
            TextRange = new TextRange(shape);
        }

        public TextRange TextRange { get; }

        public MsoTriState HasText => string.IsNullOrEmpty(_shape.TextValue) ? MsoTriState.msoFalse : MsoTriState.msoTrue;

        public float MarginLeft { get; set; } = 7.2f;

        public float MarginRight { get; set; } = 7.2f;

        public float MarginTop { get; set; } = 3.6f;

        public float MarginBottom { get; set; } = 3.6f;

        public MsoTriState WordWrap { get; set; } = MsoTriState.msoTrue;

        public PpAutoSize AutoSize { get; set; } = PpAutoSize.ppAutoSizeNone;

        public MsoTextOrientation Orientation { get; set; } = MsoTextOrientation.msoTextOrientationHorizontal;

        public MsoVerticalAnchor VerticalAnchor { get; set; } = MsoVerticalAnchor.msoAnchorMiddle;

        public MsoHorizontalAnchor HorizontalAnchor { get; set; } = MsoHorizontalAnchor.msoAnchorNone;

        /// <summary>
        /// Text shrinks to fit the shape (set through TextFrame2.AutoSize).
        /// </summary>
        internal bool AutoSizeText { get; set; }

        internal void CopyTo(TextFrame other)
        {
            other.MarginLeft = MarginLeft;
            other.MarginRight = MarginRight;
            other.MarginTop = MarginTop;
            other.MarginBottom = MarginBottom;
            other.WordWrap = WordWrap;
            other.AutoSize = AutoSize;
            other.Orientation = Orientation;
            other.VerticalAnchor = VerticalAnchor;
            other.HorizontalAnchor = HorizontalAnchor;
            ((FontClass)TextRange.Font).CopyTo(other.TextRange.Font);
        }
    }

    /// <summary>
    /// The shape's text, or a part of it (Characters, Runs, Lines): a 1-based start and a length.
    /// The font is the shape's one font.
    /// </summary>
    public class TextRange
    {
        private readonly Shape _shape;
        private readonly int _start;
        private readonly int _length;

        internal TextRange(Shape shape, int start = 1, int length = -1)
        {
            _shape = shape;
            _start = start;
            _length = length;
            Font = shape.TextFontValue ?? (shape.TextFontValue = new FontClass(shape));
        }

        private int Begin => Math.Min(_start - 1, _shape.TextValue.Length);

        private int Count => _length < 0 ? _shape.TextValue.Length - Begin : Math.Min(_length, _shape.TextValue.Length - Begin);

        public string Text
        {
            get => _shape.TextValue.Substring(Begin, Count);
            set
            {
                _shape.TextValue = _shape.TextValue.Substring(0, Begin) + (value ?? "") + _shape.TextValue.Substring(Begin + Count);
                _shape.Changed();
            }
        }

        public int Start => _start;

        public int Length => Count;

        /// <summary>
        /// Every range of a shape returns the same FontClass, so setting Font.Bold on Characters(1,
        /// 3) bolds all of the shape's text, unlike PowerPoint, where a font change applies only to
        /// the range's characters.
        /// </summary>
        public Font Font { get; }

        public TextRange Characters(int Start = -1, int Length = -1) => new TextRange(_shape, Begin + Math.Max(1, Start), Length);

        public TextRange Runs(int Start = -1, int Length = -1) => Characters(Start, Length);

        /// <summary>
        /// Lines Start to Start + Length - 1 (lines end at a paragraph mark); a line past the end is
        /// added at the end.
        /// </summary>
        public TextRange Lines(int Start = -1, int Length = -1)
        {
            var text = Text;
            var lines = text.Split('\r');
            if (Start < 1) Start = 1;
            if (Start > lines.Length)
            {
                _shape.TextValue = _shape.TextValue.Substring(0, Begin + Count) + new string('\r', Start - lines.Length) + _shape.TextValue.Substring(Begin + Count);
                text = Text;
                lines = text.Split('\r');
            }
            int offset = lines.Take(Start - 1).Sum(l => l.Length + 1);
            int last = Length < 1 ? Start : Math.Min(lines.Length, Start + Length - 1);
            int length = lines.Skip(Start - 1).Take(last - Start + 1).Sum(l => l.Length + 1) - 1;
            return new TextRange(_shape, Begin + offset + 1, Math.Max(0, length));
        }
    }

    /// <summary>
    /// The newer text frame of a shape: the same settings as its TextFrame.
    /// </summary>
    public class TextFrame2
    {
        private readonly TextFrame _frame;

        internal TextFrame2(TextFrame frame) => _frame = frame;

        public MsoAutoSize AutoSize
        {
            get => _frame.AutoSize == PpAutoSize.ppAutoSizeShapeToFitText ? MsoAutoSize.msoAutoSizeShapeToFitText : _frame.AutoSizeText ? MsoAutoSize.msoAutoSizeTextToFitShape : MsoAutoSize.msoAutoSizeNone;
            set
            {
                _frame.AutoSize = value == MsoAutoSize.msoAutoSizeShapeToFitText ? PpAutoSize.ppAutoSizeShapeToFitText : PpAutoSize.ppAutoSizeNone;
                _frame.AutoSizeText = value == MsoAutoSize.msoAutoSizeTextToFitShape;
            }
        }

        public MsoVerticalAnchor VerticalAnchor
        {
            get => _frame.VerticalAnchor;
            set => _frame.VerticalAnchor = value;
        }

        public MsoTriState WordWrap
        {
            get => _frame.WordWrap;
            set => _frame.WordWrap = value;
        }
    }

    /// <summary>
    /// WordArt text: the same text as the shape's text frame, with its own font settings.
    /// </summary>
    /// <summary>
    /// The shape's 3-D rotation about the view axis and whether its text turns with it.
    /// </summary>
    public class ThreeDFormat
    {
        private readonly Shape _shape;
        private float _rotationZ;
        private MsoTriState _projectText = MsoTriState.msoTrue;

        internal ThreeDFormat(Shape shape) => _shape = shape;

        public float RotationZ
        {
            get => _rotationZ;
            set { _rotationZ = value; _shape.Changed(); }
        }

        public MsoTriState ProjectText
        {
            get => _projectText;
            set { _projectText = value; _shape.Changed(); }
        }
    }

    public class TextEffectFormat
    {
        private readonly Shape _shape;

        internal TextEffectFormat(Shape shape) => _shape = shape;

        public string Text
        {
            get => _shape.TextValue;
            set
            {
                _shape.TextValue = value ?? "";
                _shape.Changed();
            }
        }

        public float FontSize
        {
            get => _shape.TextFrame.TextRange.Font.Size;
            set => _shape.TextFrame.TextRange.Font.Size = value;
        }

        public MsoTriState FontBold
        {
            get => _shape.TextFrame.TextRange.Font.Bold;
            set => _shape.TextFrame.TextRange.Font.Bold = value;
        }

        public string FontName
        {
            get => _shape.TextFrame.TextRange.Font.Name;
            set => _shape.TextFrame.TextRange.Font.Name = value;
        }

        public MsoTextEffectAlignment Alignment { get; set; } = MsoTextEffectAlignment.msoTextEffectAlignmentCentered;
    }
}
