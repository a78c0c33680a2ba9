// Stands in for Syncfusion.Presentation, Syncfusion.Drawing.ImageFormat and
// Syncfusion.Licensing: presentations opened from and saved to real .pptx files through the
// shared OpenXml core (../Aspose/Slides/PptxCore.cs), slides, shapes with text, fills and
// backgrounds, and slides drawn to images. Mono cannot record EMF, so an EMF image is a PNG.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OpenXmlStandIn;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>Registers the key for the process; the stand-in checks nothing with it.</summary>
        public static void RegisterLicense(string licenseKey) { RegisteredKey = licenseKey; }

        internal static string RegisteredKey { get; private set; }
    }
}

namespace Syncfusion.Drawing
{
    public enum ImageFormat { Unknown, Bmp, Emf, Gif, Jpeg, Png, Wmf, Icon, Exif, Tiff }
}

namespace Syncfusion.Presentation
{
    public enum SlideLayoutType { Title, SectionHeader, TitleAndContent, TwoContent, Comparison, TitleOnly, Blank, ContentWithCaption, PictureWithCaption, Custom }
    public enum FillType { Automatic, None, Solid, Gradient, Pattern, Picture, Texture }
    public enum SlideSizeType { Custom, OnScreen, OnScreen16x9, OnScreen16x10, Widescreen, A4Paper, LetterPaper }
    public enum AutoShapeType { Unknown, Rectangle, RoundedRectangle, Oval, Line }
    public enum TileMode { None, Tile, Stretch }
    public enum TextCapsType { None, Small, All }
    public enum TextUnderlineType { None, Single, Double, Dash, Dotted, Wavy }

    public static class Presentation
    {
        public static IPresentation Open(string fileName)
        {
            using (var fs = File.OpenRead(fileName)) return new Pres(PDoc.Load(fs));
        }

        public static IPresentation Open(Stream stream) { return new Pres(PDoc.Load(stream)); }

        /// <summary>A new presentation with no slides.</summary>
        public static IPresentation Create() { return new Pres(new PDoc()); }
    }

    public interface IPresentation : IDisposable
    {
        ISlides Slides { get; }
        ISlideSize SlideSize { get; }
        void Save(string fileName);
        void Save(Stream stream);
    }

    public interface ISlides : IEnumerable<ISlide>
    {
        int Count { get; }
        ISlide this[int index] { get; }
        ISlide Add(SlideLayoutType layoutType);
        void Remove(ISlide slide);
    }

    public interface ISlideSize
    {
        SlideSizeType Type { get; set; }
        double Width { get; set; }
        double Height { get; set; }
    }

    public interface ISlide
    {
        IShapes Shapes { get; }
        ISlideSize SlideSize { get; }
        IBackground Background { get; }
        string Name { get; set; }
        Stream ConvertToImage(Syncfusion.Drawing.ImageFormat imageFormat);
    }

    public interface IBackground { IFill Fill { get; } }

    public interface IFill
    {
        FillType FillType { get; set; }
        IPictureFill PictureFill { get; }
        IColor SolidFill { get; }
    }

    public interface IPictureFill
    {
        byte[] ImageBytes { get; set; }
        TileMode TileMode { get; set; }
    }

    public interface IColor
    {
        byte R { get; }
        byte G { get; }
        byte B { get; }
    }

    public interface ISlideItem
    {
        string ShapeName { get; set; }
        double Left { get; set; }
        double Top { get; set; }
        double Width { get; set; }
        double Height { get; set; }
    }

    public interface IShape : ISlideItem
    {
        ITextBody TextBody { get; }
        IFill Fill { get; }
        ILineFormat LineFormat { get; }
    }

    public interface ILineFormat { IFill Fill { get; } }

    public interface IShapes : IEnumerable<ISlideItem>
    {
        int Count { get; }
        ISlideItem this[int index] { get; }
        IShape AddShape(AutoShapeType shapeType, double left, double top, double width, double height);
        int Add(ISlideItem item);
        void Remove(ISlideItem item);
    }

    public interface ITextBody
    {
        string Text { get; set; }
        IParagraphs Paragraphs { get; }
    }

    public interface IParagraphs : IEnumerable<IParagraph>
    {
        int Count { get; }
        IParagraph this[int index] { get; }
    }

    public interface IParagraph
    {
        string Text { get; }
        ITextParts TextParts { get; }
    }

    public interface ITextParts : IEnumerable<ITextPart>
    {
        int Count { get; }
        ITextPart this[int index] { get; }
    }

    public interface ITextPart
    {
        string Text { get; set; }
        IFont Font { get; }
    }

    public interface IFont
    {
        string FontName { get; set; }
        float FontSize { get; set; }
        IColor Color { get; }
        TextCapsType CapsType { get; set; }
        bool Bold { get; set; }
        bool Italic { get; set; }
        TextUnderlineType Underline { get; set; }
    }

    internal class Pres : IPresentation, ISlides, ISlideSize
    {
        internal readonly PDoc Doc;
        internal Pres(PDoc doc) { Doc = doc; }

        public ISlides Slides { get { return this; } }
        public ISlideSize SlideSize { get { return this; } }

        public void Save(string fileName)
        {
            using (var fs = File.Create(fileName)) Save(fs);
        }

        public void Save(Stream stream) { Doc.Save(stream); }
        /// <summary>
        /// Does nothing in this stub, while Syncfusion's Dispose releases the resources the
        /// presentation holds.
        /// </summary>
        public void Dispose() { }

        public int Count { get { return Doc.Slides.Count; } }
        public ISlide this[int index] { get { return Wrap(Doc.Slides[index]); } }

        /// <summary>
        /// The layout type is ignored here, and the new slide starts with no shapes. Syncfusion
        /// adds the placeholders of the chosen layout, such as the title and subtitle boxes for
        /// Title.
        /// </summary>
        public ISlide Add(SlideLayoutType layoutType)
        {
            var slide = new PSlide { Id = Doc.NewSlideId() };
            Doc.Slides.Add(slide);
            return Wrap(slide);
        }

        public void Remove(ISlide slide) { Doc.Slides.Remove(((Slide)slide).Data); }
        internal Slide Wrap(PSlide s) { return (Slide)(s.Facade ?? (s.Facade = new Slide(this, s))); }
        public IEnumerator<ISlide> GetEnumerator() { return Doc.Slides.ToList().Select(s => (ISlide)Wrap(s)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public SlideSizeType Type { get; set; } = SlideSizeType.OnScreen;
        public double Width { get { return Doc.Width; } set { Doc.Width = (float)value; } }
        public double Height { get { return Doc.Height; } set { Doc.Height = (float)value; } }
    }

    internal class Slide : ISlide, IShapes, IBackground
    {
        internal readonly Pres Owner;
        internal readonly PSlide Data;

        internal Slide(Pres owner, PSlide data)
        {
            Owner = owner;
            Data = data;
            Fill = new Fill(() => data.BackImage != null ? FillType.Picture : data.BackColor != null ? FillType.Solid : FillType.Automatic,
                t => { if (t != FillType.Picture) data.BackImage = null; if (t != FillType.Solid) data.BackColor = null; else if (data.BackColor == null) data.BackColor = System.Drawing.Color.White; },
                () => data.BackColor ?? System.Drawing.Color.White, () => data.BackImage, b => data.BackImage = b);
        }

        public IShapes Shapes { get { return this; } }
        public ISlideSize SlideSize { get { return Owner; } }
        public IBackground Background { get { return this; } }
        public IFill Fill { get; private set; }
        public string Name { get { return Data.Name; } set { Data.Name = value ?? ""; } }

        public Stream ConvertToImage(Syncfusion.Drawing.ImageFormat imageFormat)
        {
            var format = imageFormat == Syncfusion.Drawing.ImageFormat.Jpeg ? System.Drawing.Imaging.ImageFormat.Jpeg
                : imageFormat == Syncfusion.Drawing.ImageFormat.Bmp ? System.Drawing.Imaging.ImageFormat.Bmp : System.Drawing.Imaging.ImageFormat.Png;
            var ms = new MemoryStream();
            using (var bmp = Owner.Doc.Render(Data, 96 / 72f, 96 / 72f)) bmp.Save(ms, format);
            ms.Position = 0;
            return ms;
        }

        public int Count { get { return Data.Shapes.Count; } }
        public ISlideItem this[int index] { get { return Shape.Wrap(Data.Shapes[index]); } }

        public IShape AddShape(AutoShapeType shapeType, double left, double top, double width, double height)
        {
            var s = new PShape { Kind = PKind.Auto, Geometry = shapeType == AutoShapeType.Oval ? "ellipse" : shapeType == AutoShapeType.Line ? "line" : shapeType == AutoShapeType.RoundedRectangle ? "roundRect" : "rect",
                X = (float)left, Y = (float)top, W = (float)width, H = (float)height, Name = "Shape " + (Count + 1) };
            Data.Shapes.Add(s);
            return (IShape)Shape.Wrap(s);
        }

        /// <summary>Adds a copy of a shape (from this or another presentation) and returns its index.</summary>
        public int Add(ISlideItem item)
        {
            Data.Shapes.Add(((Shape)item).Data.Clone());
            return Data.Shapes.Count - 1;
        }

        public void Remove(ISlideItem item) { Data.Shapes.Remove(((Shape)item).Data); }
        public IEnumerator<ISlideItem> GetEnumerator() { return Data.Shapes.ToList().Select(Shape.Wrap).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    internal class Shape : IShape, ILineFormat, ITextBody, IParagraphs
    {
        internal readonly PShape Data;

        private Shape(PShape data)
        {
            Data = data;
            Fill = new Fill(() => data.Fill == 1 ? FillType.None : data.Fill == 2 ? FillType.Solid : data.Image != null ? FillType.Picture : FillType.Automatic,
                t => data.Fill = t == FillType.None ? 1 : t == FillType.Solid ? 2 : 0, () => data.FillColor, () => data.Image, b => { data.Image = b; data.ImageType = PDoc.DetectType(b); });
            lineFill = new Fill(() => data.Line == 1 ? FillType.None : data.Line == 2 ? FillType.Solid : FillType.Automatic,
                t => data.Line = t == FillType.None ? 1 : t == FillType.Solid ? 2 : 0, () => data.LineColor, () => null, b => { });
        }

        private readonly Fill lineFill;

        internal static ISlideItem Wrap(PShape s) { return s.Facade as Shape ?? (Shape)(s.Facade = new Shape(s)); }

        public string ShapeName { get { return Data.Name; } set { Data.Name = value ?? ""; } }

        public double Left
        {
            get { return Data.X; }
            set { foreach (var c in Data.Flatten().Skip(1)) c.X += (float)value - Data.X; Data.X = (float)value; }
        }

        public double Top
        {
            get { return Data.Y; }
            set { foreach (var c in Data.Flatten().Skip(1)) c.Y += (float)value - Data.Y; Data.Y = (float)value; }
        }

        public double Width { get { return Data.W; } set { Data.W = (float)value; } }
        public double Height { get { return Data.H; } set { Data.H = (float)value; } }
        public ITextBody TextBody { get { return this; } }
        public IFill Fill { get; private set; }
        public ILineFormat LineFormat { get { return this; } }
        IFill ILineFormat.Fill { get { return lineFill; } }

        public string Text { get { return Data.Text; } set { Data.Text = value; } }
        public IParagraphs Paragraphs { get { return this; } }
        public int Count { get { return Data.Paras.Count; } }
        public IParagraph this[int index] { get { return new Paragraph(Data.Paras[index]); } }
        public IEnumerator<IParagraph> GetEnumerator() { return Data.Paras.Select(p => (IParagraph)new Paragraph(p)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    internal class Fill : IFill, IPictureFill, IColor
    {
        private readonly Func<FillType> getType;
        private readonly Action<FillType> setType;
        private readonly Func<System.Drawing.Color> color;
        private readonly Func<byte[]> getImage;
        private readonly Action<byte[]> setImage;

        internal Fill(Func<FillType> getType, Action<FillType> setType, Func<System.Drawing.Color> color, Func<byte[]> getImage, Action<byte[]> setImage)
        {
            this.getType = getType;
            this.setType = setType;
            this.color = color;
            this.getImage = getImage;
            this.setImage = setImage;
        }

        public FillType FillType { get { return getType(); } set { setType(value); } }
        public IPictureFill PictureFill { get { return this; } }
        public IColor SolidFill { get { return this; } }
        public byte[] ImageBytes { get { return getImage(); } set { setImage(value); } }
        /// <summary>
        /// Kept only on this wrapper object and never written into the slide or shape data, so in
        /// this stub Save drops it. In Syncfusion, a picture fill's tile mode is saved with the
        /// slide.
        /// </summary>
        public TileMode TileMode { get; set; }
        public byte R { get { return color().R; } }
        public byte G { get { return color().G; } }
        public byte B { get { return color().B; } }
    }

    internal class Paragraph : IParagraph, ITextParts
    {
        private readonly PPara data;
        internal Paragraph(PPara data) { this.data = data; if (data.Runs.Count == 0) data.Runs.Add(new PRun()); }

        public string Text { get { return data.Text; } }
        public ITextParts TextParts { get { return this; } }
        public int Count { get { return data.Runs.Count; } }
        public ITextPart this[int index] { get { return new TextPart(data.Runs[index]); } }
        public IEnumerator<ITextPart> GetEnumerator() { return data.Runs.Select(r => (ITextPart)new TextPart(r)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    internal class TextPart : ITextPart, IFont, IColor
    {
        private readonly PRun run;
        internal TextPart(PRun run) { this.run = run; }

        public string Text { get { return run.Text; } set { run.Text = value ?? ""; } }
        public IFont Font { get { return this; } }
        public string FontName { get { return run.Font ?? "Calibri"; } set { run.Font = value; } }
        public float FontSize { get { return run.Size ?? 18; } set { run.Size = value; } }
        public IColor Color { get { return this; } }
        public byte R { get { return (run.Color ?? System.Drawing.Color.Black).R; } }
        public byte G { get { return (run.Color ?? System.Drawing.Color.Black).G; } }
        public byte B { get { return (run.Color ?? System.Drawing.Color.Black).B; } }

        public TextCapsType CapsType
        {
            get { return run.AllCaps ? TextCapsType.All : run.SmallCaps ? TextCapsType.Small : TextCapsType.None; }
            set { run.AllCaps = value == TextCapsType.All; run.SmallCaps = value == TextCapsType.Small; }
        }

        public bool Bold { get { return run.Bold; } set { run.Bold = value; } }
        public bool Italic { get { return run.Italic; } set { run.Italic = value; } }
        /// <summary>
        /// Any underline type other than None is stored as one flag in this stub, so Double, Dash,
        /// Dotted or Wavy reads back as Single. Syncfusion keeps the type that was set.
        /// </summary>
        public TextUnderlineType Underline { get { return run.Underline ? TextUnderlineType.Single : TextUnderlineType.None; } set { run.Underline = value != TextUnderlineType.None; } }
    }
}
