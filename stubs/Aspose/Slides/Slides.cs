// Stands in for Aspose.Slides: presentations, slides, shapes (auto shapes, pictures, groups,
// video frames), text, tags, notes and slide size, loaded from and saved to real .pptx files
// through the shared OpenXml core (PptxCore.cs); PDF, SVG and image exports draw the slides with
// System.Drawing. Mono cannot record EMF, so WriteAsEmf writes the drawn slide as PNG.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Slides.Export;
using DocumentFormat.OpenXml;
using OpenXmlStandIn;

namespace Aspose.Slides
{
    /// <summary>
    /// Presentation, slide, shape, text and image objects of Aspose.Slides, read from and written
    /// to a shared document model, which keeps the slides, shapes, runs, tags and notes and does
    /// the saving and drawing. Slide and shape objects are cached on the model's nodes, so asking
    /// twice for the same node gives the same object.
    /// </summary>
    public enum SlideLayoutType { Custom = -1, Title = 0, Text = 1, TwoColumnText = 2, Table = 3, TextAndChart = 4, ChartAndText = 5, Diagram = 6, Chart = 7, TextAndClipArt = 8, ClipArtAndText = 9, TitleOnly = 10, Blank = 11 }
    public enum ShapeType { NotDefined = -1, Custom = 0, Line = 1, Rectangle = 5, RoundCornerRectangle = 6, Ellipse = 35, Triangle = 7 }
    public enum FillType { NotDefined = -1, NoFill = 0, Solid = 1, Gradient = 2, Pattern = 3, Picture = 4, Group = 5 }
    public enum SlideSizeType { OnScreen = 0, LetterPaper = 1, A4Paper = 2, Custom = 12, OnScreen16x9 = 14, OnScreen16x10 = 15, Widescreen = 16 }
    public enum SlideSizeScaleType { DoNotScale = 0, EnsureFit = 1, Maximize = 2 }
    public enum SlideOrientation { Landscape = 0, Portrait = 1 }
    public enum NullableBool { NotDefined = -1, False = 0, True = 1 }
    public enum ImageFormat { Bmp, Jpeg, Png, Gif, Tiff, Emf, Wmf, Icon, Exif }
    public enum TextAlignment { NotDefined = -1, Left = 0, Center = 1, Right = 2, Justify = 3 }
    public enum TextAnchorType { NotDefined = -1, Top = 0, Center = 1, Bottom = 2, Justified = 3, Distributed = 4 }
    public enum ShapeThumbnailBounds { Slide, Shape, Appearance }
    public enum VideoPlayModePreset { Auto, OnClick, AllSlides, InClickSequence, Mixed }
    public enum LoadingStreamBehavior { ReadStreamAndRelease, KeepLocked }
    public enum BackgroundType { NotDefined = -1, Themed = 0, OwnBackground = 1 }

    public class License
    {
        /// <summary>Registers nothing: the stand-in needs no licence file.</summary>
        public void SetLicense(string licenseName) { }
    }

    public static class FontsLoader
    {
        public static readonly List<string> Folders = new List<string>();

        /// <summary>
        /// The folders are only stored in this stub, and no fonts are read from them, unlike
        /// Aspose.Slides, which loads the fonts there for rendering and export.
        /// </summary>
        public static void LoadExternalFonts(string[] folders) { Folders.AddRange(folders); }
    }

    public interface IFontData { string FontName { get; } }

    public class FontData : IFontData
    {
        public FontData(string fontName) { FontName = fontName; }
        public string FontName { get; private set; }
    }

    public interface IHyperlink { string ExternalUrl { get; } }

    public class Hyperlink : IHyperlink
    {
        public Hyperlink(string url) { ExternalUrl = url; }
        public string ExternalUrl { get; private set; }
    }

    #region Presentation, slides, layouts, size

    public interface IPresentation : IDisposable
    {
        ISlideCollection Slides { get; }
        ISlideSize SlideSize { get; }
        IImageCollection Images { get; }
        IVideoCollection Videos { get; }
        ILayoutSlideCollection LayoutSlides { get; }
        IMasterSlideCollection Masters { get; }
    }

    public interface IMasterSlide { IBackground Background { get; } }

    public interface IMasterSlideCollection : IEnumerable<IMasterSlide> { int Count { get; } }

    /// <summary>The one master the stand-in writes: a plain one, with no background of its own.</summary>
    public class MasterSlideCollection : IMasterSlideCollection, IMasterSlide
    {
        public MasterSlideCollection() { Background = new Background(new PSlide()); }
        public int Count { get { return 1; } }
        public IBackground Background { get; private set; }
        public IEnumerator<IMasterSlide> GetEnumerator() { yield return this; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Presentation : IPresentation
    {
        internal PDoc Doc;

        /// <summary>A new presentation holds one blank slide, as Aspose's does.</summary>
        public Presentation()
        {
            Doc = new PDoc();
            Doc.Slides.Add(new PSlide { Id = Doc.NewSlideId() });
            Init();
        }

        public Presentation(string path)
        {
            using (var fs = File.OpenRead(path)) Doc = PDoc.Load(fs);
            Init();
        }

        public Presentation(Stream stream)
        {
            Doc = PDoc.Load(stream);
            Init();
        }

        private void Init()
        {
            Slides = new SlideCollection(this);
            SlideSize = new SlideSize(Doc);
            Images = new ImageCollection();
            Videos = new VideoCollection();
            LayoutSlides = new LayoutSlideCollection();
            Masters = new MasterSlideCollection();
        }

        public ISlideCollection Slides { get; private set; }
        public ISlideSize SlideSize { get; private set; }
        public IImageCollection Images { get; private set; }
        public IVideoCollection Videos { get; private set; }
        public ILayoutSlideCollection LayoutSlides { get; private set; }
        public IMasterSlideCollection Masters { get; private set; }

        internal Slide Wrap(PSlide s) { return (Slide)(s.Facade ?? (s.Facade = new Slide(this, s))); }

        public void Save(string path, SaveFormat format) { Save(path, format, null); }

        public void Save(string path, SaveFormat format, ISaveOptions options)
        {
            using (var fs = File.Create(path)) Save(fs, format, options);
        }

        public void Save(Stream stream, SaveFormat format) { Save(stream, format, null); }

        public void Save(Stream stream, SaveFormat format, ISaveOptions options)
        {
            // Only PDF and the five package formats are written in this stub; Ppt, Pps, Xps, Tiff,
            // Odp and Html throw, unlike Aspose.Slides, which writes them. PDF pages here are
            // drawn slide images at SufficientResolution dpi, or 150 dpi without PdfOptions,
            // unlike the text and vector PDF of Aspose.Slides.
            if (format == SaveFormat.Pdf)
                Doc.SavePdf(stream, Doc.Slides, (options as PdfOptions)?.SufficientResolution ?? 150);
            else if (PackageTypes.TryGetValue(format, out var type))
                Doc.Save(stream, type);
            else
                throw new NotSupportedException("Save format " + format + " is not written by this stand-in.");
        }

        /// <summary>The package kind of each format written as a package: presentations, slide shows and templates, plain or with macros.</summary>
        private static readonly Dictionary<SaveFormat, PresentationDocumentType> PackageTypes = new Dictionary<SaveFormat, PresentationDocumentType>
        {
            [SaveFormat.Pptx] = PresentationDocumentType.Presentation, [SaveFormat.Pptm] = PresentationDocumentType.MacroEnabledPresentation,
            [SaveFormat.Ppsx] = PresentationDocumentType.Slideshow, [SaveFormat.Ppsm] = PresentationDocumentType.MacroEnabledSlideshow,
            [SaveFormat.Potx] = PresentationDocumentType.Template,
        };

        /// <summary>
        /// Disposing does nothing in this stub, unlike Aspose.Slides, which releases the
        /// presentation's resources.
        /// </summary>
        public void Dispose() { }
    }

    public interface ILayoutSlide { SlideLayoutType LayoutType { get; } }

    public class LayoutSlide : ILayoutSlide
    {
        internal LayoutSlide(SlideLayoutType type) { LayoutType = type; }
        public SlideLayoutType LayoutType { get; private set; }
    }

    public interface ILayoutSlideCollection { ILayoutSlide GetByType(SlideLayoutType type); }

    public class LayoutSlideCollection : ILayoutSlideCollection
    {
        // Every slide is written on one blank layout; the type asked for is kept on the object only.
        public ILayoutSlide GetByType(SlideLayoutType type) { return new LayoutSlide(type); }
    }

    public interface ISlideSize
    {
        SizeF Size { get; }
        SlideSizeType Type { get; }
        SlideOrientation Orientation { get; set; }
        void SetSize(SlideSizeType type, SlideSizeScaleType scaleType);
        void SetSize(float width, float height, SlideSizeScaleType scaleType);
    }

    public class SlideSize : ISlideSize
    {
        private readonly PDoc doc;
        internal SlideSize(PDoc doc) { this.doc = doc; }

        public SizeF Size { get { return new SizeF(doc.Width, doc.Height); } }
        public SlideSizeType Type { get; private set; }

        public SlideOrientation Orientation
        {
            get { return doc.Height > doc.Width ? SlideOrientation.Portrait : SlideOrientation.Landscape; }
            set { if (value != Orientation) { float w = doc.Width; doc.Width = doc.Height; doc.Height = w; } }
        }

        /// <summary>
        /// The scale type is ignored in this stub, and shapes keep their positions and sizes,
        /// unlike Aspose.Slides, which rescales the shapes for EnsureFit and Maximize.
        /// </summary>
        public void SetSize(SlideSizeType type, SlideSizeScaleType scaleType)
        {
            Type = type;
            switch (type)
            {
                case SlideSizeType.Widescreen: doc.Width = 960; doc.Height = 540; break;
                case SlideSizeType.OnScreen16x9: doc.Width = 720; doc.Height = 405; break;
                case SlideSizeType.OnScreen16x10: doc.Width = 720; doc.Height = 450; break;
                case SlideSizeType.LetterPaper: doc.Width = 720; doc.Height = 540; break;
                case SlideSizeType.A4Paper: doc.Width = 780; doc.Height = 540; break;
                default: doc.Width = 720; doc.Height = 540; break;
            }
        }

        /// <summary>
        /// The scale type is ignored here as well, so shapes are not refitted to the new width and
        /// height, as Aspose.Slides would refit them.
        /// </summary>
        public void SetSize(float width, float height, SlideSizeScaleType scaleType)
        {
            Type = SlideSizeType.Custom;
            doc.Width = width;
            doc.Height = height;
        }
    }

    public interface ISlideCollection : IEnumerable<ISlide>
    {
        int Count { get; }
        ISlide this[int index] { get; }
        void RemoveAt(int index);
        void Remove(ISlide slide);
        ISlide AddClone(ISlide source);
        ISlide AddEmptySlide(ILayoutSlide layout);
    }

    public class SlideCollection : ISlideCollection
    {
        private readonly Presentation pres;
        internal SlideCollection(Presentation pres) { this.pres = pres; }

        public int Count { get { return pres.Doc.Slides.Count; } }
        public ISlide this[int index] { get { return pres.Wrap(pres.Doc.Slides[index]); } }
        public void RemoveAt(int index) { pres.Doc.Slides.RemoveAt(index); }
        public void Remove(ISlide slide) { pres.Doc.Slides.Remove(((Slide)slide).Data); }

        public ISlide AddClone(ISlide source)
        {
            var copy = ((Slide)source).Data.Clone();
            copy.Id = pres.Doc.NewSlideId();
            pres.Doc.Slides.Add(copy);
            return pres.Wrap(copy);
        }

        /// <summary>
        /// The layout argument is ignored in this stub, and the new slide has no placeholders from
        /// it, unlike Aspose.Slides, which bases the slide on the given layout.
        /// </summary>
        public ISlide AddEmptySlide(ILayoutSlide layout)
        {
            var slide = new PSlide { Id = pres.Doc.NewSlideId() };
            pres.Doc.Slides.Add(slide);
            return pres.Wrap(slide);
        }

        public IEnumerator<ISlide> GetEnumerator() { return pres.Doc.Slides.ToList().Select(s => (ISlide)pres.Wrap(s)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface ISlide
    {
        string Name { get; set; }
        uint SlideId { get; }
        int SlideNumber { get; }
        IShapeCollection Shapes { get; }
        ICustomData CustomData { get; }
        INotesSlideManager NotesSlideManager { get; }
        IBackground Background { get; }
        IPresentation Presentation { get; }
        IImage GetImage();
        IImage GetImage(float scaleX, float scaleY);
        Bitmap GetThumbnail();
        Bitmap GetThumbnail(float scaleX, float scaleY);
        void WriteAsSvg(Stream stream);
        void WriteAsSvg(Stream stream, ISVGOptions options);
        void WriteAsEmf(Stream stream);
        void Remove();
    }

    public class Slide : ISlide
    {
        internal readonly Presentation Pres;
        internal readonly PSlide Data;

        internal Slide(Presentation pres, PSlide data)
        {
            Pres = pres;
            Data = data;
            Shapes = new ShapeCollection(this, data.Shapes, null);
            CustomData = new CustomData(data.Tags);
            NotesSlideManager = new NotesSlideManager(data);
            Background = new Background(data);
        }

        public string Name { get { return Data.Name; } set { Data.Name = value ?? ""; } }
        public uint SlideId { get { return Data.Id; } }
        public int SlideNumber { get { return Pres.Doc.Slides.IndexOf(Data) + 1; } }
        public IShapeCollection Shapes { get; private set; }
        public ICustomData CustomData { get; private set; }
        public INotesSlideManager NotesSlideManager { get; private set; }
        public IBackground Background { get; private set; }
        public IPresentation Presentation { get { return Pres; } }

        public IImage GetImage() { return GetImage(1, 1); }
        public IImage GetImage(float scaleX, float scaleY) { return new SlideImage(Pres.Doc.Render(Data, scaleX, scaleY)); }
        public Bitmap GetThumbnail() { return GetThumbnail(0.2f, 0.2f); }
        public Bitmap GetThumbnail(float scaleX, float scaleY) { return Pres.Doc.Render(Data, scaleX, scaleY); }
        public void WriteAsSvg(Stream stream) { WriteAsSvg(stream, null); }

        /// <summary>
        /// The options are ignored in this stub, unlike Aspose.Slides, which applies them to the
        /// SVG it writes.
        /// </summary>
        public void WriteAsSvg(Stream stream, ISVGOptions options)
        {
            byte[] svg = Encoding.UTF8.GetBytes(Pres.Doc.Svg(Data));
            stream.Write(svg, 0, svg.Length);
        }

        public void WriteAsEmf(Stream stream)
        {
            byte[] png = PDoc.Png(Pres.Doc.Render(Data, 96 / 72f, 96 / 72f));
            stream.Write(png, 0, png.Length);
        }

        public void Remove() { Pres.Doc.Slides.Remove(Data); }
    }

    public interface IBackground
    {
        BackgroundType Type { get; set; }
        IFillFormat FillFormat { get; }
    }

    public class Background : IBackground
    {
        internal Background(PSlide slide) { FillFormat = new FillFormat(() => slide.BackImage != null ? 3 : slide.BackColor != null ? 2 : 0, v => { if (v != 3) slide.BackImage = null; if (v != 2) slide.BackColor = null; else if (slide.BackColor == null) slide.BackColor = Color.White; }, () => slide.BackColor ?? Color.White, c => slide.BackColor = c, () => slide.BackImage); }
        public BackgroundType Type { get; set; }
        public IFillFormat FillFormat { get; private set; }
    }

    public interface INotesSlideManager
    {
        INotesSlide NotesSlide { get; }
        INotesSlide AddNotesSlide();
    }

    public class NotesSlideManager : INotesSlideManager
    {
        private readonly PSlide slide;
        internal NotesSlideManager(PSlide slide) { this.slide = slide; }

        public INotesSlide NotesSlide { get { return slide.Notes == null ? null : new NotesSlide(slide); } }

        public INotesSlide AddNotesSlide()
        {
            if (slide.Notes == null) slide.Notes = "";
            return new NotesSlide(slide);
        }
    }

    public interface INotesSlide { ITextFrame NotesTextFrame { get; } }

    public class NotesSlide : INotesSlide
    {
        internal NotesSlide(PSlide slide) { NotesTextFrame = new NotesTextFrame(slide); }
        public ITextFrame NotesTextFrame { get; private set; }
    }

    #endregion

    #region Tags

    public interface ICustomData { ITagCollection Tags { get; } }

    public class CustomData : ICustomData
    {
        internal CustomData(PTags tags) { Tags = new TagCollection(tags); }
        public ITagCollection Tags { get; private set; }
    }

    public interface ITagCollection : IEnumerable<KeyValuePair<string, string>>
    {
        int Count { get; }
        string this[string name] { get; set; }
        bool Contains(string name);
        int Add(string name, string value);
        void Remove(string name);
        void Clear();
        string GetNameByIndex(int index);
        string GetValueByIndex(int index);
    }

    public class TagCollection : ITagCollection
    {
        private readonly PTags tags;
        internal TagCollection(PTags tags) { this.tags = tags; }

        public int Count { get { return tags.Count; } }

        /// <summary>A missing tag reads as null; setting one adds or replaces it.</summary>
        public string this[string name] { get { return tags.Get(name); } set { tags.Set(name, value); } }

        public bool Contains(string name) { return tags.IndexOf(name) >= 0; }

        public int Add(string name, string value)
        {
            tags.Set(name, value);
            return tags.IndexOf(name);
        }

        public void Remove(string name) { tags.RemoveName(name); }
        public void Clear() { tags.Clear(); }
        public string GetNameByIndex(int index) { return tags[index].Key; }
        public string GetValueByIndex(int index) { return tags[index].Value; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return tags.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    #endregion

    #region Shapes

    public interface IShapeCollection : IEnumerable<IShape>
    {
        int Count { get; }
        IShape this[int index] { get; }
        void Remove(IShape shape);
        void RemoveAt(int index);
        int IndexOf(IShape shape);
        IShape AddClone(IShape source);
        IShape AddClone(IShape source, float x, float y, float width, float height);
        IAutoShape AddAutoShape(ShapeType shapeType, float x, float y, float width, float height);
        IPictureFrame AddPictureFrame(ShapeType shapeType, float x, float y, float width, float height, IPPImage image);
        IVideoFrame AddVideoFrame(float x, float y, float width, float height, IVideo video);
        IGroupShape AddGroupShape();
    }

    internal class ShapeCollection : IShapeCollection
    {
        internal readonly Slide Slide;
        private readonly List<PShape> list;
        private readonly PShape group;

        internal ShapeCollection(Slide slide, List<PShape> list, PShape group)
        {
            Slide = slide;
            this.list = list;
            this.group = group;
        }

        public int Count { get { return list.Count; } }
        public IShape this[int index] { get { return Shape.Wrap(Slide, list[index]); } }
        public void Remove(IShape shape) { list.Remove(((Shape)shape).Data); Fit(); }
        public void RemoveAt(int index) { list.RemoveAt(index); Fit(); }
        public int IndexOf(IShape shape) { return list.IndexOf(((Shape)shape).Data); }

        public IShape AddClone(IShape source) { return Add(((Shape)source).Data.Clone()); }

        public IShape AddClone(IShape source, float x, float y, float width, float height)
        {
            var copy = ((Shape)source).Data.Clone();
            float sx = copy.W > 0 ? width / copy.W : 1, sy = copy.H > 0 ? height / copy.H : 1;
            foreach (var s in copy.Flatten())
            {
                s.X = x + (s.X - copy.X) * sx; s.Y = y + (s.Y - copy.Y) * sy; s.W *= sx; s.H *= sy;
            }
            return Add(copy);
        }

        public IAutoShape AddAutoShape(ShapeType shapeType, float x, float y, float width, float height)
        {
            return (IAutoShape)Add(new PShape { Kind = PKind.Auto, Geometry = Geometry(shapeType), X = x, Y = y, W = width, H = height, Name = "Rectangle " + (Count + 1) });
        }

        public IPictureFrame AddPictureFrame(ShapeType shapeType, float x, float y, float width, float height, IPPImage image)
        {
            var img = (PPImage)image;
            return (IPictureFrame)Add(new PShape { Kind = PKind.Picture, X = x, Y = y, W = width, H = height, Image = img.BinaryData, ImageType = img.ContentType, Name = "Picture " + (Count + 1) });
        }

        /// <summary>
        /// The video is not attached to the frame in this stub, so a saved file holds no media for
        /// it, unlike Aspose.Slides, which links or embeds the given video.
        /// </summary>
        public IVideoFrame AddVideoFrame(float x, float y, float width, float height, IVideo video)
        {
            return (IVideoFrame)Add(new PShape { Kind = PKind.Video, X = x, Y = y, W = width, H = height, Name = "Video " + (Count + 1) });
        }

        public IGroupShape AddGroupShape() { return (IGroupShape)Add(new PShape { Kind = PKind.Group, Name = "Group " + (Count + 1) }); }

        private IShape Add(PShape s)
        {
            list.Add(s);
            Fit();
            return Shape.Wrap(Slide, s);
        }

        // A group's frame is the union of its members.
        private void Fit()
        {
            if (group == null || list.Count == 0) return;
            float l = list.Min(s => s.X), t = list.Min(s => s.Y);
            group.W = list.Max(s => s.X + s.W) - l;
            group.H = list.Max(s => s.Y + s.H) - t;
            group.X = l;
            group.Y = t;
        }

        private static string Geometry(ShapeType type)
        {
            switch (type)
            {
                case ShapeType.Ellipse: return "ellipse";
                case ShapeType.Line: return "line";
                case ShapeType.RoundCornerRectangle: return "roundRect";
                case ShapeType.Triangle: return "triangle";
                default: return "rect";
            }
        }

        public IEnumerator<IShape> GetEnumerator() { return list.ToList().Select(s => Shape.Wrap(Slide, s)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IShape
    {
        string Name { get; set; }
        float X { get; set; }
        float Y { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        float Rotation { get; set; }
        long OfficeInteropShapeId { get; }
        ICustomData CustomData { get; }
        IHyperlink HyperlinkClick { get; set; }
        IPresentation Presentation { get; }
        ISlide Slide { get; }
        Bitmap GetThumbnail();
        Bitmap GetThumbnail(ShapeThumbnailBounds bounds, float scaleX, float scaleY);
        void WriteAsSvg(Stream stream);
    }

    public abstract class Shape : IShape
    {
        internal readonly Slide Owner;
        internal readonly PShape Data;

        internal Shape(Slide owner, PShape data)
        {
            Owner = owner;
            Data = data;
            CustomData = new CustomData(data.Tags);
        }

        internal static IShape Wrap(Slide slide, PShape s)
        {
            if (s.Facade is Shape known && known.Owner == slide) return known;
            Shape made;
            switch (s.Kind)
            {
                case PKind.Group: made = new GroupShape(slide, s); break;
                case PKind.Picture: made = new PictureFrame(slide, s); break;
                case PKind.Video: made = new VideoFrame(slide, s); break;
                default: made = new AutoShape(slide, s); break;
            }
            s.Facade = made;
            return made;
        }

        public string Name { get { return Data.Name; } set { Data.Name = value ?? ""; } }

        public float X
        {
            get { return Data.X; }
            set { foreach (var s in Data.Flatten().Skip(1)) s.X += value - Data.X; Data.X = value; }
        }

        public float Y
        {
            get { return Data.Y; }
            set { foreach (var s in Data.Flatten().Skip(1)) s.Y += value - Data.Y; Data.Y = value; }
        }

        public float Width { get { return Data.W; } set { Data.W = value; } }
        public float Height { get { return Data.H; } set { Data.H = value; } }
        public float Rotation { get { return Data.Rotation; } set { Data.Rotation = value; } }

        /// <summary>The shape id in the file (PowerPoint's Shape.Id); 0 until the presentation is saved and reloaded.</summary>
        public long OfficeInteropShapeId { get { return Data.Id; } }
        public ICustomData CustomData { get; private set; }

        public IHyperlink HyperlinkClick
        {
            get { return Data.Hyperlink == null ? null : new Hyperlink(Data.Hyperlink); }
            set { Data.Hyperlink = value?.ExternalUrl; }
        }

        public IPresentation Presentation { get { return Owner.Pres; } }
        public ISlide Slide { get { return Owner; } }

        public Bitmap GetThumbnail() { return GetThumbnail(ShapeThumbnailBounds.Shape, 1, 1); }

        public Bitmap GetThumbnail(ShapeThumbnailBounds bounds, float scaleX, float scaleY)
        {
            return bounds == ShapeThumbnailBounds.Slide ? Owner.GetThumbnail(scaleX, scaleY) : Owner.Pres.Doc.Render(Owner.Data, scaleX, scaleY, Data);
        }

        public void WriteAsSvg(Stream stream)
        {
            byte[] svg = Encoding.UTF8.GetBytes(Owner.Pres.Doc.Svg(Owner.Data, Data));
            stream.Write(svg, 0, svg.Length);
        }
    }

    public interface IAutoShape : IShape
    {
        ITextFrame TextFrame { get; }
        IFillFormat FillFormat { get; }
        ILineFormat LineFormat { get; }
        ShapeType ShapeType { get; }
    }

    public class AutoShape : Shape, IAutoShape
    {
        internal AutoShape(Slide owner, PShape data) : base(owner, data)
        {
            TextFrame = new TextFrame(data);
            FillFormat = new FillFormat(() => data.Fill, v => data.Fill = v, () => data.FillColor, c => data.FillColor = c);
            LineFormat = new LineFormat(data);
        }

        public ITextFrame TextFrame { get; private set; }
        public IFillFormat FillFormat { get; private set; }
        public ILineFormat LineFormat { get; private set; }

        public ShapeType ShapeType
        {
            // Only ellipse, line and rect geometries map back to their own values in this stub. A
            // frame made as RoundCornerRectangle or Triangle reads as Custom, unlike
            // Aspose.Slides, which reports the type it was made with.
            get { return Data.Geometry == "ellipse" ? ShapeType.Ellipse : Data.Geometry == "line" ? ShapeType.Line : Data.Geometry == "rect" ? ShapeType.Rectangle : ShapeType.Custom; }
        }
    }

    public interface IGroupShape : IShape { IShapeCollection Shapes { get; } }

    public class GroupShape : Shape, IGroupShape
    {
        internal GroupShape(Slide owner, PShape data) : base(owner, data) { Shapes = new ShapeCollection(owner, data.Children, data); }
        public IShapeCollection Shapes { get; private set; }
    }

    public interface IPictureFrame : IShape { IPictureFillFormat PictureFormat { get; } }

    public class PictureFrame : Shape, IPictureFrame
    {
        internal PictureFrame(Slide owner, PShape data) : base(owner, data) { PictureFormat = new PictureFillFormat(() => data.Image); }
        public IPictureFillFormat PictureFormat { get; private set; }
    }

    public interface IVideoFrame : IPictureFrame
    {
        VideoPlayModePreset PlayMode { get; set; }
        bool FullScreenMode { get; set; }
    }

    public class VideoFrame : PictureFrame, IVideoFrame
    {
        internal VideoFrame(Slide owner, PShape data) : base(owner, data) { }
        /// <summary>
        /// PlayMode and FullScreenMode are kept only on this object in this stub, not in the model,
        /// so they are lost on save and on re-wrapping. Aspose.Slides writes them to the file.
        /// </summary>
        public VideoPlayModePreset PlayMode { get; set; }
        public bool FullScreenMode { get; set; }
    }

    public interface IPictureFillFormat { ISlidesPicture Picture { get; } }

    public interface ISlidesPicture { IPPImage Image { get; } }

    public class PictureFillFormat : IPictureFillFormat, ISlidesPicture
    {
        private readonly Func<byte[]> image;
        internal PictureFillFormat(Func<byte[]> image) { this.image = image; }
        public ISlidesPicture Picture { get { return this; } }
        public IPPImage Image { get { byte[] b = image(); return b == null ? null : new PPImage(b); } }
    }

    #endregion

    #region Text and formats

    public interface ITextFrame
    {
        string Text { get; set; }
        IParagraphCollection Paragraphs { get; }
        ITextFrameFormat TextFrameFormat { get; }
    }

    public class TextFrame : ITextFrame
    {
        internal readonly PShape Data;
        internal TextFrame(PShape data) { Data = data; }

        public virtual string Text { get { return Data.Text; } set { Data.Text = value; } }
        public IParagraphCollection Paragraphs { get { return new ParagraphCollection(Data); } }
        public ITextFrameFormat TextFrameFormat { get { return new TextFrameFormat(Data); } }
    }

    internal class NotesTextFrame : TextFrame
    {
        private readonly PSlide slide;
        internal NotesTextFrame(PSlide slide) : base(new PShape()) { this.slide = slide; }
        public override string Text { get { return slide.Notes; } set { slide.Notes = value ?? ""; } }
    }

    public interface ITextFrameFormat { TextAnchorType AnchoringType { get; set; } }

    public class TextFrameFormat : ITextFrameFormat
    {
        private readonly PShape data;
        internal TextFrameFormat(PShape data) { this.data = data; }

        public TextAnchorType AnchoringType
        {
            get { return data.Anchor == "t" ? TextAnchorType.Top : data.Anchor == "ctr" ? TextAnchorType.Center : data.Anchor == "b" ? TextAnchorType.Bottom : TextAnchorType.NotDefined; }
            set { data.Anchor = value == TextAnchorType.Top ? "t" : value == TextAnchorType.Center ? "ctr" : value == TextAnchorType.Bottom ? "b" : null; }
        }
    }

    public interface IParagraphCollection : IEnumerable<IParagraph>
    {
        int Count { get; }
        IParagraph this[int index] { get; }
        void RemoveAt(int index);
    }

    public class ParagraphCollection : IParagraphCollection
    {
        private readonly PShape data;
        internal ParagraphCollection(PShape data) { this.data = data; if (data.Paras.Count == 0) data.Paras.Add(new PPara()); }

        public int Count { get { return data.Paras.Count; } }
        public IParagraph this[int index] { get { return new Paragraph(data.Paras[index]); } }
        public void RemoveAt(int index) { data.Paras.RemoveAt(index); }
        public IEnumerator<IParagraph> GetEnumerator() { return data.Paras.Select(p => (IParagraph)new Paragraph(p)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IParagraph
    {
        string Text { get; }
        IPortionCollection Portions { get; }
        IParagraphFormat ParagraphFormat { get; }
    }

    public class Paragraph : IParagraph, IParagraphFormat
    {
        private readonly PPara data;
        internal Paragraph(PPara data) { this.data = data; if (data.Runs.Count == 0) data.Runs.Add(new PRun()); }

        public string Text { get { return data.Text; } }
        public IPortionCollection Portions { get { return new PortionCollection(data); } }
        public IParagraphFormat ParagraphFormat { get { return this; } }

        public TextAlignment Alignment
        {
            get { return data.Align == "l" ? TextAlignment.Left : data.Align == "ctr" ? TextAlignment.Center : data.Align == "r" ? TextAlignment.Right : data.Align == "just" ? TextAlignment.Justify : TextAlignment.NotDefined; }
            set { data.Align = value == TextAlignment.Left ? "l" : value == TextAlignment.Center ? "ctr" : value == TextAlignment.Right ? "r" : value == TextAlignment.Justify ? "just" : null; }
        }
    }

    public interface IParagraphFormat { TextAlignment Alignment { get; set; } }

    public interface IPortionCollection : IEnumerable<IPortion>
    {
        int Count { get; }
        IPortion this[int index] { get; }
        void RemoveAt(int index);
    }

    public class PortionCollection : IPortionCollection
    {
        private readonly PPara data;
        internal PortionCollection(PPara data) { this.data = data; }

        public int Count { get { return data.Runs.Count; } }
        public IPortion this[int index] { get { return new Portion(data.Runs[index]); } }
        public void RemoveAt(int index) { data.Runs.RemoveAt(index); }
        public IEnumerator<IPortion> GetEnumerator() { return data.Runs.Select(r => (IPortion)new Portion(r)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IPortion
    {
        string Text { get; set; }
        IPortionFormat PortionFormat { get; }
    }

    public interface IPortionFormat
    {
        float FontHeight { get; set; }
        NullableBool FontBold { get; set; }
        NullableBool FontItalic { get; set; }
        IFillFormat FillFormat { get; }
        IFontData LatinFont { get; set; }
    }

    public class Portion : IPortion, IPortionFormat
    {
        private readonly PRun run;
        internal Portion(PRun run) { this.run = run; FillFormat = new FillFormat(() => run.Color != null ? 2 : 0, v => { if (v != 2) run.Color = null; else if (run.Color == null) run.Color = Color.Black; }, () => run.Color ?? Color.Black, c => run.Color = c); }

        public string Text { get { return run.Text; } set { run.Text = value ?? ""; } }
        public IPortionFormat PortionFormat { get { return this; } }
        /// <summary>
        /// An unset size reads as 18 in this stub, unlike Aspose.Slides, which gives float.NaN for
        /// a height the portion inherits.
        /// </summary>
        public float FontHeight { get { return run.Size ?? 18; } set { run.Size = value; } }
        /// <summary>
        /// An unset value reads as False in this stub, and NotDefined is stored as False, unlike
        /// Aspose.Slides, which keeps and reports NotDefined for inherited bold and italic.
        /// </summary>
        public NullableBool FontBold { get { return run.Bold ? NullableBool.True : NullableBool.False; } set { run.Bold = value == NullableBool.True; } }
        public NullableBool FontItalic { get { return run.Italic ? NullableBool.True : NullableBool.False; } set { run.Italic = value == NullableBool.True; } }
        public IFillFormat FillFormat { get; private set; }
        public IFontData LatinFont { get { return run.Font == null ? null : new FontData(run.Font); } set { run.Font = value?.FontName; } }
    }

    public interface IColorFormat { Color Color { get; set; } }

    public interface IFillFormat
    {
        FillType FillType { get; set; }
        IColorFormat SolidFillColor { get; }
        IPictureFillFormat PictureFillFormat { get; }
    }

    /// <summary>A fill read and written through the owner's fill mode (0 default, 1 none, 2 solid, 3 picture), colour and picture.</summary>
    public class FillFormat : IFillFormat, IColorFormat
    {
        private readonly Func<int> getMode;
        private readonly Action<int> setMode;
        private readonly Func<Color> getColor;
        private readonly Action<Color> setColor;

        internal FillFormat(Func<int> getMode, Action<int> setMode, Func<Color> getColor, Action<Color> setColor, Func<byte[]> getImage = null)
        {
            this.getMode = getMode;
            this.setMode = setMode;
            this.getColor = getColor;
            this.setColor = setColor;
            PictureFillFormat = new PictureFillFormat(getImage ?? (() => null));
        }

        public FillType FillType
        {
            get { int m = getMode(); return m == 1 ? FillType.NoFill : m == 2 ? FillType.Solid : m == 3 ? FillType.Picture : FillType.NotDefined; }
            set { setMode(value == FillType.NoFill ? 1 : value == FillType.Solid ? 2 : value == FillType.Picture ? 3 : 0); }
        }

        public IColorFormat SolidFillColor { get { return this; } }
        public IPictureFillFormat PictureFillFormat { get; private set; }
        public Color Color { get { return getColor(); } set { setColor(value); if (getMode() != 2) setMode(2); } }
    }

    public interface ILineFormat
    {
        IFillFormat FillFormat { get; }
        double Width { get; set; }
    }

    public class LineFormat : ILineFormat
    {
        private readonly PShape data;
        internal LineFormat(PShape data) { this.data = data; FillFormat = new FillFormat(() => data.Line, v => data.Line = v, () => data.LineColor, c => data.LineColor = c); }
        public IFillFormat FillFormat { get; private set; }
        public double Width { get { return data.LineWidth; } set { data.LineWidth = (float)value; } }
    }

    #endregion

    #region Images and videos

    public interface IPPImage
    {
        int Width { get; }
        int Height { get; }
        int X { get; }
        int Y { get; }
        string ContentType { get; }
        byte[] BinaryData { get; }
    }

    public class PPImage : IPPImage
    {
        internal PPImage(byte[] data)
        {
            BinaryData = data;
            ContentType = PDoc.DetectType(data);
            var metafile = PDoc.MetafileSize(data);
            if (metafile != null)
            {
                Width = (int)Math.Round(metafile.Value.Width);
                Height = (int)Math.Round(metafile.Value.Height);
                return;
            }
            try
            {
                using (var ms = new MemoryStream(data)) using (var img = System.Drawing.Image.FromStream(ms))
                {
                    // Size in points, from the pixel size and the image's resolution.
                    Width = (int)Math.Round(img.Width * 72 / (img.HorizontalResolution > 0 ? img.HorizontalResolution : 96));
                    Height = (int)Math.Round(img.Height * 72 / (img.VerticalResolution > 0 ? img.VerticalResolution : 96));
                }
            }
            catch (Exception)
            {
                Width = Height = 0; // a format System.Drawing cannot read here
            }
        }

        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public int X { get { return 0; } }
        public int Y { get { return 0; } }
        public string ContentType { get; private set; }
        public byte[] BinaryData { get; private set; }
    }

    public interface IImageCollection
    {
        IPPImage AddImage(Stream stream);
        IPPImage AddImage(byte[] data);
        IPPImage AddImage(System.Drawing.Image image);
        IPPImage AddImage(ISvgImage image);
    }

    public interface ISvgImage { string SvgContent { get; } }

    public class SvgImage : ISvgImage
    {
        public SvgImage(string svgContent) { SvgContent = svgContent; }
        public SvgImage(Stream stream) { using (var r = new StreamReader(stream)) SvgContent = r.ReadToEnd(); }
        public string SvgContent { get; private set; }
    }

    public class ImageCollection : IImageCollection
    {
        public IPPImage AddImage(Stream stream)
        {
            using (var ms = new MemoryStream()) { stream.CopyTo(ms); return new PPImage(ms.ToArray()); }
        }

        public IPPImage AddImage(byte[] data) { return new PPImage(data); }

        /// <summary>An SVG image is kept as SVG; its size comes from the root's width and height (points).</summary>
        public IPPImage AddImage(ISvgImage image)
        {
            var img = new PPImage(Encoding.UTF8.GetBytes(image.SvgContent));
            var root = System.Xml.Linq.XElement.Parse(image.SvgContent);
            Func<string, int> size = n => int.TryParse(new string(((string)root.Attribute(n) ?? "0").TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()).Split('.')[0], out int v) ? v : 0;
            img.Width = size("width");
            img.Height = size("height");
            return img;
        }

        public IPPImage AddImage(System.Drawing.Image image)
        {
            using (var ms = new MemoryStream()) { image.Save(ms, System.Drawing.Imaging.ImageFormat.Png); return new PPImage(ms.ToArray()); }
        }
    }

    public interface IVideo { byte[] BinaryData { get; } }

    public class Video : IVideo
    {
        internal Video(byte[] data) { BinaryData = data; }
        public byte[] BinaryData { get; private set; }
    }

    public interface IVideoCollection { IVideo AddVideo(Stream stream, LoadingStreamBehavior behavior); }

    public class VideoCollection : IVideoCollection
    {
        /// <summary>
        /// The whole stream is always copied and released in this stub, whatever the behaviour,
        /// unlike Aspose.Slides, which keeps the stream for KeepLocked.
        /// </summary>
        public IVideo AddVideo(Stream stream, LoadingStreamBehavior behavior)
        {
            using (var ms = new MemoryStream()) { stream.CopyTo(ms); return new Video(ms.ToArray()); }
        }
    }

    public interface IImage : IDisposable
    {
        int Width { get; }
        int Height { get; }
        void Save(string path, ImageFormat format);
        void Save(Stream stream, ImageFormat format);
    }

    public class SlideImage : IImage
    {
        private readonly Bitmap bitmap;
        internal SlideImage(Bitmap bitmap) { this.bitmap = bitmap; }

        public int Width { get { return bitmap.Width; } }
        public int Height { get { return bitmap.Height; } }
        public void Save(string path, ImageFormat format) { bitmap.Save(path, Gdi(format)); }
        public void Save(Stream stream, ImageFormat format) { bitmap.Save(stream, Gdi(format)); }
        public void Dispose() { bitmap.Dispose(); }

        private static System.Drawing.Imaging.ImageFormat Gdi(ImageFormat format)
        {
            switch (format)
            {
                case ImageFormat.Jpeg: return System.Drawing.Imaging.ImageFormat.Jpeg;
                case ImageFormat.Bmp: return System.Drawing.Imaging.ImageFormat.Bmp;
                case ImageFormat.Gif: return System.Drawing.Imaging.ImageFormat.Gif;
                case ImageFormat.Tiff: return System.Drawing.Imaging.ImageFormat.Tiff;
                default: return System.Drawing.Imaging.ImageFormat.Png;
            }
        }
    }

    #endregion
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat { Ppt = 0, Pdf = 1, Xps = 2, Pptx = 3, Ppsx = 4, Tiff = 5, Odp = 6, Pptm = 7, Html = 13, Potx = 17, Pps = 18, Ppsm = 19 }
    public enum PdfCompliance { Pdf15, PdfA1b, PdfA1a, PdfUa, Pdf16, Pdf17, PdfA2a, PdfA2b, PdfA2u, PdfA3a, PdfA3b }
    public enum PdfTextCompression { None, Flate }

    public interface ISaveOptions { }

    public interface ISVGOptions { }

    public class SVGOptions : ISVGOptions { }

    /// <summary>PDF options: the stand-in draws each slide at SufficientResolution dpi; the rest are kept as set.</summary>
    public class PdfOptions : ISaveOptions
    {
        public bool SaveMetafilesAsPng { get; set; }
        public float SufficientResolution { get; set; } = 96;
        public int JpegQuality { get; set; } = 100;
        public PdfCompliance Compliance { get; set; }
        public bool EmbedFullFonts { get; set; }
        public bool RasterizeUnsupportedFontStyles { get; set; }
        public PdfTextCompression TextCompression { get; set; }
        public bool BestImagesCompressionRatio { get; set; }
        public bool EmbedTrueTypeFontsForASCII { get; set; }
    }
}

namespace Aspose.Slides.Util
{
    // Imported by 003 Helpers/AsposeSlidesHelper.cs, which calls none of its members.
    public static class SlideUtil { }
}

namespace Aspose.Slides.Charts
{
    // Imported by 005 ClientAPIs/PlayCardRenderFakeService.cs, which calls none of its members.
    public static class ChartTypeCharacterizer { }
}
