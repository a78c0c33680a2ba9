/*
 * Represents one play slot on a PowerPoint slide: a number, a Counter, an optional title shape, a
 * Container that holds the placed play, and named text shapes for play information. FillSlot
 * checks the file and clears the slot, except for thunder and media. It then records the file name
 * on the Container and dispatches by file type. Each fill helper sets the title, writes play
 * information into the PlayInfo shapes and hands the rendered content to the Container. ClearSlot
 * and BlankSlot undo this. A title style shape is tracked by name in a tag on the title through
 * TagHelper, so it can be found and removed later.
 */
using Aspose.Diagram;
using Aspose.Slides;
using Newtonsoft.Json;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using VideoInfo = MileNor.Core.VideoInfo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using ShapeType = Aspose.Slides.ShapeType;

namespace MileNor.Visio.AsposeHelpers
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "<Pending>")]
    internal class Slot
    {
        #region Properties

        /// <summary>
        /// Reports the owning slide by reading the Container's slide id, so it needs a Container to
        /// answer.
        /// </summary>
        public int ParentId
        {
            get { return Container.SlideId; }
        }

        public int Number { get; set; }
        public Counter Counter { get; set; }
        public IShape Title { get; set; }
        public Container Container { get; set; }

        /// <summary>
        /// Maps a play-information key to the shape that shows its text; FillPlayInfo, FillPlayData
        /// and ClearSlot write only into entries whose shape is an AutoShape and skip the rest.
        /// </summary>
        public Dictionary<string, IShape> PlayInfo { get; set; }

        public bool IsFilled
        {
            get
            {
                if (Container != null)
                {
                    return Container.IsFilled;
                }
                return false;
            }
        }

        public bool IsNumbered
        {
            get { return Counter.IsNumbered; }
        }

        /// <summary>
        /// Skipping only has meaning for a numbered slot: the getter reports false and the setter
        /// does nothing when the Counter is not numbered, so BlankSlot can set it without checking.
        /// </summary>
        public bool IsNumberingSkipped
        {
            get
            {
                if (IsNumbered)
                    return Counter.IsSkipped;
                return false;
            }
            set
            {
                if (IsNumbered)
                {
                    Counter.IsSkipped = value;
                }
            }
        }

        public bool IsTitled
        {
            get { return Title != null; }
        }

        /// <summary>
        /// Editable means the stored file name maps to the PowerPoint or Visio type; every other
        /// type PlayFile reports counts as not editable.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                PlayFileType type = PlayFile.GetTypeForFile(FileName);
                return (type == PlayFileType.PowerPoint) || (type == PlayFileType.Visio);
            }
        }

        public ResizeType Resize { get; set; }

        /// <summary>
        /// The file name lives on the Container; with no Container the getter yields null and
        /// assignments are dropped.
        /// </summary>
        public string FileName
        {
            get
            {
                if (Container != null)
                {
                    return Container.FileName;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (Container != null)
                {
                    Container.FileName = value;
                }
            }
        }

        public bool IsFlippedLos
        {
            get
            {
                if (Container != null)
                {
                    return Container.IsFlippedLos;
                }
                return false;
            }
            set
            {
                if (Container != null)
                {
                    Container.IsFlippedLos = value;
                }
            }
        }

        public bool IsFlippedHash
        {
            get
            {
                if (Container != null)
                {
                    return Container.IsFlippedHash;
                }
                return false;
            }
            set
            {
                if (Container != null)
                {
                    Container.IsFlippedHash = value;
                }
            }
        }

        /// <summary>
        /// Unlike IsEditable, this checks for a missing Container and returns Unknown instead of
        /// looking at a file name.
        /// </summary>
        public PlayFileType FileType
        {
            get
            {
                if (Container != null)
                {
                    return PlayFile.GetTypeForFile(Container.FileName);
                }
                return PlayFileType.Unknown;
            }
        }

        public bool IsBlank
        {
            get
            {
                if (Container != null)
                {
                    return Container.IsBlank;
                }
                return false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fill a slot with PowerPoint or EMF content
        /// </summary>
        public void FillSlot(string filename, FillOptions fillOptions, EMFExport emf = null, bool resetNumber = true, bool editable = true)
        {
            // Every failure, including the unknown-type exception below, is rewrapped with the
            // file name so the caller sees which file could not be placed.
            try
            {
                // A slot with no Container, an empty name or a file FileHelper does not find is
                // left untouched, with no error.
                if (Container != null)
                {
                    if (string.IsNullOrEmpty(filename)) return;
                    if (!FileHelper.Exists(filename)) return;

                    var fileType = PlayFile.GetTypeForFile(filename);
                    // Thunder and media content is added to what the slot already shows, so only
                    // the other types wipe the slot first; clearing must come before the FileName
                    // assignment because ClearSlot empties FileName.
                    if (fileType != PlayFileType.Thunder && fileType != PlayFileType.Media)
                    {
                        ClearSlot(resetNumber);
                    }
                    // The fill helpers read FileName to load the file and for the title fallback,
                    // so it is set before dispatch.
                    FileName = filename;
                    switch (fileType)
                    {
                        case PlayFileType.PowerPoint:
                            PowerPointFill(fillOptions);
                            break;
                        case PlayFileType.Visio:
                            // A Visio file uses a ready-made EMF export when the caller supplies
                            // one, and otherwise is rendered here through Aspose.Diagram.
                            if (emf != null)
                            {
                                EMFFill(emf, fillOptions);
                            }
                            else
                            {
                                AsposeDiagramFill(fillOptions);
                            }
                            break;
                        case PlayFileType.Image:
                            ImageFill(fillOptions);
                            break;
                        case PlayFileType.Media:
                            MediaFill(fillOptions);
                            break;
                        case PlayFileType.Thunder:
                            ThunderFill(fillOptions);
                            break;
                        // XPS is recognized but nothing is placed; the slot keeps only its cleared
                        // state and the new file name.
                        case PlayFileType.XPS:
                            break;
                        default:
                            throw new Exception("Unknown File Type: " + Path.GetExtension(filename));
                    }
                    // After this marker replaces the name, FileName no longer points at the source
                    // file, so the replacement has to follow the fill helpers that load from it.
                    if (!editable)
                    {
                        FileName = "readonly";
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An error occurred attempting fill slot with the file " + filename + ".", ex);
            }
        }

        /// <summary>
        /// Order matters: ClearSlot resets the skipped flag to false, so marking numbering as
        /// skipped has to come last for a blank slot to keep its number unused.
        /// </summary>
        public void BlankSlot()
        {
            ClearSlot(true);
            if (Container != null)
            {
                Container.BlankSlot();
            }
            IsNumberingSkipped = true;
        }

        public void ClearSlot(bool resetNumber = true)
        {
            // With resetNumber false the counter text and the skip flag survive, which is how a
            // refill can keep the slot's numbering.
            if (resetNumber)
            {
                if (IsNumbered)
                {
                    Counter.Text = null;
                    IsNumberingSkipped = false;
                }
            }
            // The title text is emptied, and SetTitleStyle(null) deletes any recorded style shape
            // from the slide and removes the tag.
            if (IsTitled)
            {
                if (Title is AutoShape autoShape)
                {
                    autoShape.TextFrame.Text = "";
                }
                SetTitleStyle(null, Title.Slide.Shapes);
            }
            if (PlayInfo != null)
            {
                foreach (var pair in PlayInfo)
                {
                    if (pair.Value is AutoShape autoShape)
                    {
                        autoShape.TextFrame.Text = string.Empty;
                    }
                }
            }
            // The file name is emptied before the Container clears its own content.
            FileName = string.Empty;
            if (Container != null)
            {
                Container.ClearSlot();
            }
        }

        /// <summary>
        /// Keeps at most one style shape per title: the shape named in the title's
        /// User.MileNorTitleStyle tag is removed from the given collection, then the tag is pointed
        /// at the new shape's name. A null style leaves an empty value, which TagHelper.SetTag
        /// treats as removing the tag. Example: the tag holds Picture 7 and frame Picture 9 is
        /// passed, so Picture 7 is deleted and the tag becomes Picture 9.
        /// </summary>
        private void SetTitleStyle(IShape style, IShapeCollection shapes)
        {
            string styleShapeName = TagHelper.GetTagString(Title, "User.MileNorTitleStyle");
            if (!string.IsNullOrEmpty(styleShapeName))
            {
                IShape shape = shapes.FirstOrDefault(x => x.Name == styleShapeName);
                if (shape != null)
                {
                    shapes.Remove(shape);
                }
            }
            TagHelper.SetTag(Title, "User.MileNorTitleStyle", style?.Name);
        }

        public void SetVideoInfo(VideoInfo info)
        {
            Container.SetVideoInfo(info);
        }

        public VideoInfo GetVideoInfo()
        {
            return Container.GetVideoInfo();
        }

        /// <summary>
        /// Key/value play data is stored by the Container; without one the getter returns null and
        /// the setter is ignored.
        /// </summary>
        public Dictionary<string, string> PlayData
        {
            get { return Container?.GetPlayData(); }
            set { if (Container != null) { Container.SetPlayData(value); } }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// letter selects the alphabetic form produced by LetterConverter; otherwise the value is
        /// written as decimal digits, so 12 becomes "12".
        /// </summary>
        internal void SetCounterValue(int value, bool letter)
        {
            if (letter)
            {
                Counter.Text = LetterConverter.ToLetter(value);
            }
            else
            {
                Counter.Text = value.ToString();
            }
        }

        /// <summary>
        /// Matching is by shape name only: against the title, its recorded style shape, the counter
        /// shape and the container shape. A null argument, or any exception while reading those
        /// shapes, is treated as no match.
        /// </summary>
        internal bool HasShape(IShape shape)
        {
            if (shape != null)
            {
                try
                {
                    if (IsTitled)
                    {
                        if (shape.Name == Title.Name)
                            return true;
                        if (shape.Name == TagHelper.GetTagString(Title, "User.MileNorTitleStyle"))
                            return true;
                    }
                    if (IsNumbered && shape.Name == Counter.Shape.Name)
                        return true;
                    if (Container != null && Container.Shape != null)
                    {
                        if (shape.Name == Container.Shape.Name)
                            return true;
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the slot as its number followed by pipe-separated parts for the counter (#+),
        /// title (T+) and container (C+) shape names, each left out when absent. For Number 3 with
        /// shapes Num3, Title3 and Box3 the result is 3|#+Num3|T+Title3|C+Box3.
        /// </summary>
        public string ToTag()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(Number);
            if (Counter.IsNumbered)
            {
                builder.Append("|");
                builder.Append("#+");
                builder.Append(Counter.Shape.Name);
            }
            if (IsTitled)
            {
                builder.Append("|");
                builder.Append("T+");
                builder.Append(Title.Name);
            }
            if (Container.Shape != null)
            {
                builder.Append("|");
                builder.Append("C+");
                builder.Append(Container.Shape.Name);
            }
            return builder.ToString();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Copies the Container's stored play data into the play-info shapes by exact key; shapes
        /// whose key has no stored value keep their current text.
        /// </summary>
        private void FillPlayData()
        {
            var data = PlayData;
            if (data != null && data.Count > 0 && PlayInfo != null)
            {
                // A slot without play-info shapes leaves the stored data unused.
                foreach (var pair in PlayInfo)
                {
                    if (data.TryGetValue(pair.Key, out var value))
                    {
                        if (pair.Value is AutoShape autoShape)
                        {
                            autoShape.TextFrame.Text = value ?? "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes two passes over the play-info shapes: first with values from the slide's PlayInfo
        /// tag, then with values from its PlayData tag. Where both supply a key, the PlayData value
        /// wins.
        /// </summary>
        private void FillPlayInfo(ISlide slide)
        {
            if (PlayInfo != null && PlayInfo.Count > 0)
            {
                var info = TagHelper.GetPlayInfo(slide);
                if (info != null)
                {
                    foreach (var pair in PlayInfo)
                    {
                        if (info.TryGetValue(pair.Key, out var value))
                        {
                            if (pair.Value is AutoShape autoShape)
                            {
                                autoShape.TextFrame.Text = value ?? "";
                            }
                        }
                    }
                }
                var data = TagHelper.GetPlayData(slide);
                if (data != null && data.Count > 0)
                {
                    foreach (var pair in PlayInfo)
                    {
                        // TagHelper.GetPlayData lower-cases every key, so the exact key only
                        // matches when it is already lower case; otherwise the lower-cased form is
                        // tried, and shape key Formation finds stored formation.
                        var key = data.ContainsKey(pair.Key) ? pair.Key : pair.Key.ToLower();
                        if (data.TryGetValue(key, out var value))
                        {
                            if (pair.Value is AutoShape autoShape)
                            {
                                autoShape.TextFrame.Text = value ?? "";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same two-pass merge as the slide overload, but play info and play data are read from the
        /// Visio page through PageHelper.
        /// </summary>
        private void FillPlayInfo(Page page)
        {
            if (PlayInfo != null && PlayInfo.Count > 0)
            {
                var info = PageHelper.GetPlayInfo(page);
                if (info != null)
                {
                    foreach (var pair in PlayInfo)
                    {
                        if (info.TryGetValue(pair.Key, out var value))
                        {
                            if (pair.Value is AutoShape autoShape)
                            {
                                autoShape.TextFrame.Text = value ?? "";
                            }
                        }
                    }
                }
                var data = PageHelper.GetPlayData(page);
                if (data != null && data.Count > 0)
                {
                    foreach (var pair in PlayInfo)
                    {
                        // Same case fallback as the slide overload: an exact-case key in the page
                        // data is preferred over its lower-cased form.
                        var key = data.ContainsKey(pair.Key) ? pair.Key : pair.Key.ToLower();
                        if (data.TryGetValue(key, out var value))
                        {
                            if (pair.Value is AutoShape autoShape)
                            {
                                autoShape.TextFrame.Text = value ?? "";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Images have no title of their own, so the title shows the file name without folder or
        /// extension; Sweep Right.png gives Sweep Right.
        /// </summary>
        private void ImageFill(FillOptions fillOptions)
        {
            if (IsTitled && Title is AutoShape shape1)
            {
                shape1.TextFrame.Text = Path.GetFileNameWithoutExtension(FileName);
            }
            FillPlayData();
            Container.PastePlay(fillOptions, FileName);
        }

        /// <summary>
        /// Media and thunder fills set only the title; neither pushes stored play data into the
        /// play-info shapes before the Container adds the content.
        /// </summary>
        private void MediaFill(FillOptions fillOptions)
        {
            if (IsTitled && Title is AutoShape shape1)
            {
                shape1.TextFrame.Text = Path.GetFileNameWithoutExtension(FileName);
            }
            Container.AddMedia(fillOptions);
        }

        private void ThunderFill(FillOptions fillOptions)
        {
            if (IsTitled && Title is AutoShape shape1)
            {
                shape1.TextFrame.Text = Path.GetFileNameWithoutExtension(FileName);
            }
            Container.AddThunder(fillOptions);
        }

        /// <summary>
        /// The title source is chosen in order: an existing EMF title file becomes a picture, else
        /// SVG title content becomes a picture, else the plain title text is written. Picture
        /// titles are centered on the title shape through SlideHelper.GetSize and recorded with
        /// SetTitleStyle, so a later clear removes them.
        /// </summary>
        private void EMFFill(EMFExport emf, FillOptions fillOptions)
        {
            if (IsTitled)
            {
                if (!string.IsNullOrEmpty(emf.EmfTitle) && File.Exists(emf.EmfTitle))
                {
                    // The file stream stays open until AddImage has read it into the
                    // presentation's image collection.
                    using (var stream = new FileStream(emf.EmfTitle, FileMode.Open, FileAccess.Read))
                    {
                        var shapes = Title.Slide.Shapes;
                        var image = Title.Presentation.Images.AddImage(stream);
                        var size = SlideHelper.GetSize(Title, image, "Center");
                        var picture = shapes.AddPictureFrame(ShapeType.Rectangle, size.X, size.Y, size.Width, size.Height, image);
                        SetTitleStyle(picture, shapes);
                    }
                }
                else if (!string.IsNullOrEmpty(emf.SvgTitle))
                {
                    var shapes = Title.Slide.Shapes;
                    var svgImage = new SvgImage(emf.SvgTitle);
                    var image = Title.Presentation.Images.AddImage(svgImage);
                    var size = SlideHelper.GetSize(Title, image, "Center");
                    var picture = shapes.AddPictureFrame(ShapeType.Rectangle, size.X, size.Y, size.Width, size.Height, image);
                    SetTitleStyle(picture, shapes);
                }
                else if (Title is AutoShape shape2)
                {
                    shape2.TextFrame.Text = emf.Title ?? "";
                }
            }
            FillPlayData();
            Container.PasteEmf(fillOptions, emf);
        }

        /// <summary>
        /// Uses only the first slide of the play file. Shapes outside the slide area and the shape
        /// named LineEndRange are removed, the title is taken from the slide and play info is
        /// filled. The rest of the slide is then rendered to EMF and handed to the Container.
        /// </summary>
        private void PowerPointFill(FillOptions fillOptions)
        {
            using (var presentation = new Presentation(FileName))
            {
                var slide = presentation.Slides[0];
                SlideHelper.RemoveShapesNotOnPage(slide, presentation.SlideSize);
                SlideHelper.RemoveShapeByName(slide, "LineEndRange");

                if (IsTitled)
                {
                    AutoShape playShape = null;
                    if (Title is AutoShape shape1)
                    {
                        playShape = shape1;
                    }
                    // UseFileName overrides any title found in the play; without it the play's own
                    // title shape is used, and the file name is the fallback only when no title
                    // shape is found.
                    if (fillOptions.UseFileName)
                    {
                        if (playShape != null)
                        {
                            playShape.TextFrame.Text = Path.GetFileNameWithoutExtension(FileName);
                        }
                    }
                    else
                    {
                        var titleShape = SlideHelper.FindTitleShape(slide.Shapes);
                        if (titleShape != null)
                        {
                            // With UsePlayTitleStyle the play's title shape is cloned onto the
                            // host slide, sized and centered relative to Title, and tracked as the
                            // style shape; otherwise only its text is copied.
                            if (fillOptions.UsePlayTitleStyle)
                            {
                                var shapes = Title.Slide.Shapes;
                                var size = SlideHelper.GetSize(Title, titleShape, "Center");
                                var clone = shapes.AddClone(titleShape, size.X, size.Y, size.Width, size.Height);
                                SetTitleStyle(clone, shapes);
                            }
                            else if (playShape != null)
                            {
                                playShape.TextFrame.Text = titleShape.TextFrame.Text;
                            }
                            // The title is removed from the source slide so it does not appear a
                            // second time inside the rendered picture.
                            slide.Shapes.Remove(titleShape);
                        }
                        else
                        {
                            if (playShape != null)
                            {
                                playShape.TextFrame.Text = Path.GetFileNameWithoutExtension(FileName);
                            }
                        }
                    }
                }
                FillPlayInfo(slide);

                // The stream is rewound before pasting because writing leaves its position at the
                // end; rendering and pasting both happen while the presentation is still open.
                using (MemoryStream stream = new MemoryStream())
                {
                    slide.WriteAsEmf(stream);
                    stream.Position = 0;
                    Container.PasteEmf(stream, fillOptions);
                }
            }
        }

        /// <summary>
        /// Visio counterpart of PowerPointFill, working on the first page. A diagram with no pages
        /// places nothing, even though FillSlot has already cleared the slot and set its name.
        /// </summary>
        private void AsposeDiagramFill(FillOptions fillOptions)
        {
            using (var diagram = new Diagram(FileName))
            {
                if (diagram.Pages.Count > 0)
                {
                    var page = diagram.Pages[0];
                    PageHelper.RemoveShapesNotOnPage(page);

                    if (IsTitled)
                    {
                        AutoShape playShape = null;
                        if (Title is AutoShape shape1)
                        {
                            playShape = shape1;
                        }
                        if (fillOptions.UseFileName)
                        {
                            if (playShape != null)
                            {
                                playShape.TextFrame.Text = Path.GetFileNameWithoutExtension(FileName);
                            }
                        }
                        else
                        {
                            var titleShape = PageHelper.FindTitleShape(page);
                            if (titleShape != null)
                            {
                                if (fillOptions.UsePlayTitleStyle)
                                {
                                    // The Visio title shape is rendered to its own EMF on a padded
                                    // page and inserted as a picture; the stream it returns is
                                    // disposed here.
                                    using (var shapeStream = ConvertShapeToEmfStream(titleShape))
                                    {
                                        IPPImage image = Title.Presentation.Images.AddImage(shapeStream);
                                        var size = SlideHelper.GetSize(Title, image, "Center");
                                        var shapes = Title.Slide.Shapes;
                                        var picture = shapes.AddPictureFrame(ShapeType.Rectangle, size.X, size.Y, size.Width, size.Height, image);
                                        SetTitleStyle(picture, shapes);
                                    }
                                }
                                else if (playShape != null)
                                {
                                    // Joins the Txt entries of the title text, each trimmed, one
                                    // per line, and skips other entry kinds. For entries "  Power
                                    // ", a non-text entry and "Left", the title becomes Power and
                                    // Left on two lines. An empty Txt after earlier text still
                                    // adds a line break.
                                    var sb = new StringBuilder();
                                    for (int i = 0; i < titleShape.Text.Value.Count; i++)
                                    {
                                        if (titleShape.Text.Value[i] is Aspose.Diagram.Txt txt)
                                        {
                                            if (sb.Length > 0)
                                            {
                                                sb.AppendLine();
                                            }
                                            if (!string.IsNullOrEmpty(txt.Text))
                                            {
                                                sb.Append(txt.Text.Trim());
                                            }
                                        }
                                    }
                                    playShape.TextFrame.Text = sb.ToString();
                                }
                                page.Shapes.Remove(titleShape);
                            }
                            else
                            {
                                if (playShape != null)
                                {
                                    playShape.TextFrame.Text = Path.GetFileNameWithoutExtension(FileName);
                                }
                            }
                        }
                    }
                    FillPlayInfo(page);

                    // The page is shrunk to the bounds of its remaining shapes, with a 0.02 margin
                    // argument, so the rendered picture is not padded by unused page area.
                    var bounds = PageHelper.CalculatePageBounds(page);
                    PageHelper.AdjustPageToShapeBounds(page, bounds, 0.02);

                    // Only page 0 is rendered, at 300 dpi and scale 1, with dual EMF and EMF+
                    // records and anti-aliased, bicubic drawing.
                    var saveOptions = new Aspose.Diagram.Saving.ImageSaveOptions(SaveFileFormat.EMF)
                    {
                        PageIndex = 0,
                        EnlargePage = false,
                        Resolution = 300f,
                        Scale = 1f,
                        EmfRenderSetting = Aspose.Diagram.EmfRenderSetting.EmfPlusDualRender,
                        SmoothingMode = Aspose.Diagram.Saving.SmoothingMode.AntiAlias,
                        InterpolationMode = Aspose.Diagram.Saving.InterpolationMode.HighQualityBicubic
                    };

                    using (var stream = new MemoryStream())
                    {
                        diagram.Save(stream, saveOptions);
                        stream.Position = 0;
                        Container.PasteEmf(stream, fillOptions);
                    }
                }
            }
        }
        #endregion

        #region Public Static Methods

        /// <summary>
        /// Adds the shape to a new single-page diagram, sizes the page to the shape plus 0.5 in
        /// each direction, centers the shape by its pin and saves the page as EMF. Example: a 2 by
        /// 1 shape gives a 2.5 by 1.5 page with the pin at 1.25, 0.75, leaving 0.25 on each side.
        /// The caller owns and disposes the returned stream. A null shape throws
        /// ArgumentNullException before the try; other failures come out as
        /// InvalidOperationException.
        /// </summary>
        public static MemoryStream ConvertShapeToEmfStream(Aspose.Diagram.Shape shape)
        {
            if (shape == null)
            {
                throw new ArgumentNullException(nameof(shape), "Shape cannot be null.");
            }
            try
            {
                using (var diagram = new Diagram())
                {
                    // Covers a new Diagram that starts with no page, so that index 0 below exists.
                    if (diagram.Pages.Count == 0)
                    {
                        diagram.Pages.Add(new Page());
                    }
                    var page = diagram.Pages[0];

                    // Add the shape to the page and get its index
                    int index = page.Shapes.Add(shape);
                    var addedShape = page.Shapes[index];

                    // Calculate the bounds of the shape
                    float shapeWidth = (float)addedShape.XForm.Width.Value;
                    float shapeHeight = (float)addedShape.XForm.Height.Value;

                    // Define padding
                    float padding = 0.5f; // 0.5 inches padding

                    // Calculate page dimensions with padding
                    float pageWidth = shapeWidth + padding;
                    float pageHeight = shapeHeight + padding;

                    // Set the page size to fit the shape with padding
                    page.PageSheet.PageProps.PageWidth.Value = pageWidth;
                    page.PageSheet.PageProps.PageHeight.Value = pageHeight;

                    // Position the shape to the center of the padded page
                    addedShape.XForm.PinX.Value = pageWidth / 2f;
                    addedShape.XForm.PinY.Value = pageHeight / 2f;

                    // Save to EMF
                    var memoryStream = new MemoryStream();
                    diagram.Save(memoryStream, SaveFileFormat.EMF);
                    // Rewound so the caller reads the EMF from its start; the stream outlives the
                    // disposed diagram.
                    memoryStream.Position = 0;

                    return memoryStream;
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Failed to convert shape to EMF stream.", ex);
            }
        }
        #endregion

    }
}
