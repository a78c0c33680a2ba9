// Stands in for PowerPoint's slides (Microsoft.Office.Interop.PowerPoint.Slide, Slides, SlideRange,
// Master, CustomLayout) kept in memory: add, find, duplicate, move, delete, export to an image,
// background, notes page and tags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Slide : _Slide
    {
        internal Slide(Presentation presentation, int slideId, bool notes = false)
        {
            Presentation = presentation;
            SlideID = slideId;
            Name = "Slide" + slideId;
            ShapeList = new ShapesClass(presentation, this);
            BackgroundShape = new Shape(presentation, MsoShapeType.msoAutoShape) { Name = "Background" };
            if (notes)
            {
                ShapeList.AddPlaceholder(PpPlaceholderType.ppPlaceholderTitle, "Slide Image");
                ShapeList.AddPlaceholder(PpPlaceholderType.ppPlaceholderBody, "Notes Placeholder");
            }
        }

        internal Presentation Presentation { get; }

        internal Shape BackgroundShape { get; }

        internal bool Deleted { get; set; }

        private Slide _notesPage;

        internal ShapesClass ShapeList { get; }

        public Shapes Shapes => ShapeList;

        /// <summary>
        /// The slide's own background; while the slide follows its master it answers the master's,
        /// which it shows, as PowerPoint does.
        /// </summary>
        public ShapeRange Background
        {
            get
            {
                if (FollowMasterBackground == MsoTriState.msoTrue)
                {
                    var saved = Presentation.Saved; // reading changes nothing
                    Master.BackgroundShape.CopyFormatTo(BackgroundShape);
                    Presentation.Saved = saved;
                }
                return new ShapeRange(new List<Shape> { BackgroundShape });
            }
        }

        public int SlideID { get; }

        public PpSlideLayout Layout { get; set; } = PpSlideLayout.ppLayoutBlank;

        public int SlideIndex => ((SlidesClass)Presentation.Slides).IndexOf(this);

        /// <summary>
        /// SlideNumber is only the slide's position here; in PowerPoint it is offset by
        /// PageSetup.FirstSlideNumber.
        /// </summary>
        public int SlideNumber => SlideIndex;

        public MsoTriState FollowMasterBackground { get; set; } = MsoTriState.msoTrue;

        public string Name { get; set; }

        public Tags Tags { get; } = new Tags();

        public Master Master => Presentation.SlideMaster;

        public dynamic Parent => Presentation;

        public Application Application => Presentation.Application;

        public MsoTriState HasNotesPage => MsoTriState.msoTrue;

        public SlideRange NotesPage => new SlideRange(new List<Slide> { NotesSlide });

        private Slide NotesSlide => _notesPage ?? (_notesPage = new Slide(Presentation, 0, true));

        /// <summary>
        /// The text of the notes page's body placeholder.
        /// </summary>
        internal string NotesText
        {
            get => _notesPage?.ShapeList.Items.FirstOrDefault(s => s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderBody)?.TextValue;
            set => NotesSlide.ShapeList.Items.First(s => s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderBody).TextValue = value ?? "";
        }

        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            var setup = Presentation.PageSetup;
            // FilterName is ignored unless it begins with "ppt": StandInImage.FormatOf picks the
            // picture's format from the file name's extension, whereas PowerPoint uses the filter
            // that is named.
            if (FilterName.TrimStart('.').StartsWith("ppt", StringComparison.OrdinalIgnoreCase))
            {
                // The "pptx" filter writes the slide alone as a presentation.
                var single = new Presentation(Presentation.Application, FileName);
                single.PageSetup.SlideWidth = setup.SlideWidth;
                single.PageSetup.SlideHeight = setup.SlideHeight;
                ((SlidesClass)single.Slides).Insert(1, Copy(single));
                PowerPointFile.Write(single, FileName);
                return;
            }
            StandInImage.Write(FileName, setup.SlideWidth, setup.SlideHeight, ScaleWidth, ScaleHeight,
                g => StandInImage.DrawSlide(g, this));
        }

        public void Delete()
        {
            ((SlidesClass)Presentation.Slides).Remove(this);
            Deleted = true;
            Presentation.Changed();
        }

        public void MoveTo(int toPos)
        {
            var slides = (SlidesClass)Presentation.Slides;
            slides.Remove(this);
            slides.Insert(toPos, this);
            Presentation.Changed();
        }

        public SlideRange Duplicate()
        {
            var copy = Copy(Presentation);
            ((SlidesClass)Presentation.Slides).Insert(SlideIndex + 1, copy);
            Presentation.Changed();
            return new SlideRange(new List<Slide> { copy });
        }

        public void Select()
        {
            var window = Presentation.Windows.Cast<DocumentWindow>().FirstOrDefault();
            window?.View.GotoSlide(SlideIndex);
        }

        internal Slide Copy(Presentation target)
        {
            var copy = new Slide(target, target.NextSlideId++)
            {
                Layout = Layout,
                FollowMasterBackground = FollowMasterBackground
            };
            BackgroundShape.CopyFormatTo(copy.BackgroundShape);
            Tags.CopyTo(copy.Tags);
            if (NotesText != null) copy.NotesText = NotesText;
            foreach (Shape shape in ShapeList) copy.ShapeList.AddCopy(shape);
            return copy;
        }
    }

    public class SlidesClass : Slides
    {
        private readonly List<Slide> _items = new List<Slide>();
        private readonly Presentation _presentation;

        internal SlidesClass(Presentation presentation) => _presentation = presentation;

        public int Count => _items.Count;

        public Slide this[object Index]
        {
            get
            {
                if (Index is string name)
                    return _items.FirstOrDefault(s => s.Name == name) ?? throw new COMException($"Item '{name}' not found in the Slides collection.");
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > _items.Count) throw new COMException($"Slides index {i} out of range.");
                return _items[i - 1];
            }
        }

        /// <summary>
        /// A new slide at Index with the placeholders of its layout (title and subtitle, title and
        /// body, title only, or none for a blank slide).
        /// </summary>
        public Slide Add(int Index, PpSlideLayout Layout)
        {
            var slide = AddEmpty(Index, Layout);
            float w = _presentation.PageSetup.SlideWidth, h = _presentation.PageSetup.SlideHeight;
            // Placeholders sit at fixed fractions of the page width and height, not where the
            // master's layout places them as in PowerPoint.
            void Placeholder(PpPlaceholderType type, string name, float top, float height)
            {
                var shape = slide.ShapeList.AddPlaceholder(type, name);
                shape.LeftValue = w * 0.075f;
                shape.TopValue = top;
                shape.WidthValue = w * 0.85f;
                shape.HeightValue = height;
                shape.Fill.Visible = MsoTriState.msoFalse;
                shape.Line.Visible = MsoTriState.msoFalse;
            }
            switch (Layout)
            {
                case PpSlideLayout.ppLayoutTitle:
                    Placeholder(PpPlaceholderType.ppPlaceholderCenterTitle, "Title 1", h * 0.3f, h * 0.2f);
                    Placeholder(PpPlaceholderType.ppPlaceholderSubtitle, "Subtitle 2", h * 0.55f, h * 0.15f);
                    break;
                case PpSlideLayout.ppLayoutText:
                    Placeholder(PpPlaceholderType.ppPlaceholderTitle, "Title 1", h * 0.05f, h * 0.18f);
                    Placeholder(PpPlaceholderType.ppPlaceholderBody, "Content Placeholder 2", h * 0.27f, h * 0.65f);
                    break;
                case PpSlideLayout.ppLayoutTitleOnly:
                    Placeholder(PpPlaceholderType.ppPlaceholderTitle, "Title 1", h * 0.05f, h * 0.18f);
                    break;
            }
            return slide;
        }

        /// <summary>
        /// A new slide with no shapes (for a slide read from a file).
        /// </summary>
        internal Slide AddEmpty(int index, PpSlideLayout layout)
        {
            var slide = new Slide(_presentation, _presentation.NextSlideId++) { Layout = layout };
            // Insert moves an index below 1 or past the end to the nearest end, whereas PowerPoint
            // rejects an Index outside 1 to Count + 1.
            Insert(index, slide);
            _presentation.Changed();
            return slide;
        }

        public Slide FindBySlideID(int SlideID) => _items.FirstOrDefault(s => s.SlideID == SlideID) ?? throw new COMException($"No slide has the ID {SlideID}.");

        public SlideRange Range(object Index = null)
        {
            if (Index == null || Index == Type.Missing) return new SlideRange(_items.ToList());
            if (Index is Array array) return new SlideRange(array.Cast<object>().Select(i => this[i]).ToList());
            return new SlideRange(new List<Slide> { this[Index] });
        }

        /// <summary>
        /// This stub always throws, whatever the clipboard holds; PowerPoint's Slides.Paste inserts
        /// the slides that are on the clipboard.
        /// </summary>
        public SlideRange Paste(int Index = -1) => throw new COMException("The clipboard holds no slides.");

        /// <summary>
        /// Inserts slides of a file saved by the stand-in after position Index.
        /// </summary>
        public int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1)
        {
            var source = new Presentation(_presentation.Application, FileName);
            PowerPointFile.Read(source, FileName);
            var sourceSlides = (SlidesClass)source.Slides;
            if (SlideEnd == -1) SlideEnd = sourceSlides.Count;
            int inserted = 0;
            for (int i = SlideStart; i <= SlideEnd; i++)
            {
                Insert(Index + 1 + inserted, sourceSlides[i].Copy(_presentation));
                inserted++;
            }
            if (inserted > 0) _presentation.Changed();
            return inserted;
        }

        internal int IndexOf(Slide slide) => _items.IndexOf(slide) + 1;

        internal void Insert(int index, Slide slide) => _items.Insert(Math.Max(0, Math.Min(index - 1, _items.Count)), slide);

        internal void Remove(Slide slide) => _items.Remove(slide);

        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    public class SlideRange : IEnumerable
    {
        private readonly List<Slide> _items;

        internal SlideRange(List<Slide> items) => _items = items;

        public int Count => _items.Count;

        /// <summary>
        /// An index outside the range gives the list's ArgumentOutOfRangeException here, not the
        /// COMException that PowerPoint raises.
        /// </summary>
        public Slide this[object Index] => _items[Convert.ToInt32(Index) - 1];

        public Shapes Shapes => _items[0].Shapes;

        public int SlideID => _items[0].SlideID;

        public int SlideIndex => _items[0].SlideIndex;

        public void Delete()
        {
            foreach (var slide in _items) slide.Delete();
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>
    /// The slide master: its size follows the page setup, and it has its own background (white at first).
    /// </summary>
    public class Master
    {
        private readonly Presentation _presentation;
        private readonly Shape _background;

        internal Master(Presentation presentation)
        {
            _presentation = presentation;
            _background = new Shape(presentation, MsoShapeType.msoAutoShape) { Name = "Background" };
            _background.Fill.ForeColor.RGB = 0xFFFFFF; // PowerPoint's default master is white
            presentation.Saved = MsoTriState.msoTrue; // a new presentation is unchanged
            ShapeList = new ShapesClass(presentation, this);
        }

        public ShapeRange Background => new ShapeRange(new List<Shape> { _background });

        internal Shape BackgroundShape => _background;

        internal ShapesClass ShapeList { get; }

        public Shapes Shapes => ShapeList;

        public float Width => _presentation.PageSetup.SlideWidth;

        public float Height => _presentation.PageSetup.SlideHeight;

        public string Name { get; set; } = "Office Theme";
    }
}
