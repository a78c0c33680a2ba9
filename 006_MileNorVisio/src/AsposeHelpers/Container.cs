/*
 * Treats one slide shape as a slot that can hold a picture or a video. The slot's state is kept as
 * custom-data tags on the shape through TagHelper: file name, filled, blank, flip flags, video
 * info and play data. Filling goes through AddImage or AddMedia. These build a new group on the
 * slide from a clone of the slot's non-media shape plus a picture or video frame, delete the old
 * shape, and copy the old name and all tags onto the group, so Shape refers to a different object
 * after each fill. JSON values are stored in tags with double quotes swapped for pipes, and
 * swapped back on read.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing;
using Aspose.Slides;
using Newtonsoft.Json;
using System.Collections.Generic;
using MileNor.Core.Models;
using VideoInfo = MileNor.Core.VideoInfo;
using Microsoft.WindowsAPICodePack.Shell;
using System;
using ShapeType = Aspose.Slides.ShapeType;

namespace MileNor.Visio.AsposeHelpers
{
    internal class Container
    {
        /// <summary>
        /// Slide that owns Shape; replacement groups are added to it and replaced shapes are
        /// removed from it.
        /// </summary>
        readonly ISlide slide;

        public IShape Shape { get; private set; }

        /// <summary>
        /// Cache for the file-name tag; null means not read yet, so a tag that reads back as null
        /// is read again on every get.
        /// </summary>
        string _fileName = null;

        public Container(ISlide slide, IShape shape)
        {
            this.slide = slide;
            this.Shape = shape;
        }

        public string FileName
        {
            get
            {
                if (_fileName == null)
                {
                    _fileName = TagHelper.GetTagString(Shape, "User.MileNorFileName");
                }
                return _fileName;
            }
            set
            {
                TagHelper.SetTag(Shape, "User.MileNorFileName", value);
                _fileName = value;
            }
        }

        /// <summary>
        /// Any failure reading the filled tag counts as not filled. Setting true also sets IsBlank
        /// false; setting false leaves IsBlank alone, so the two setters never call each other in a
        /// loop.
        /// </summary>
        public bool IsFilled
        {
            get
            {
                try { return TagHelper.GetTagBool(Shape, "User.Filled"); /* This can throw if the tag doesn't exist. */ }
                catch { return false; }
            }
            private set
            {
                TagHelper.SetTag(Shape, "User.Filled", value);
                if (value) IsBlank = false;
            }
        }

        public bool IsFlippedLos
        {
            get
            {
                try { return TagHelper.GetTagBool(Shape, "User.Flipped"); /* This can throw if the tag doesn't exist. */ }
                catch { return false; }
            }
            set
            {
                // A flip is stored as true only on a filled slot; on an unfilled slot the tag is
                // forced to false whatever value was assigned.
                if (IsFilled) { TagHelper.SetTag(Shape, "User.Flipped", value); }
                else { TagHelper.SetTag(Shape, "User.Flipped", false); }
            }
        }

        public bool IsFlippedHash
        {
            get
            {
                try { return TagHelper.GetTagBool(Shape, "User.FlippedHash"); /* This can throw if the tag doesn't exist. */ }
                catch { return false; }
            }
            set
            {
                if (IsFilled) { TagHelper.SetTag(Shape, "User.FlippedHash", value); }
                else { TagHelper.SetTag(Shape, "User.FlippedHash", false); }
            }
        }


        /// <summary>
        /// Setting true also sets IsFilled false, so these setters never leave a slot tagged both
        /// blank and filled.
        /// </summary>
        public bool IsBlank
        {
            get { return TagHelper.GetTagBool(Shape, "User.Blank"); }
            private set
            {
                TagHelper.SetTag(Shape, "User.Blank", value);
                if (value) IsFilled = false;
            }
        }

        public int SlideId => (int)slide.SlideId;

        public Shape CenterShape { get; private set; }

        public Shape ToBoxSizePos { get; private set; }

        /// <summary>
        /// Resets the slot. It empties the text of a plain AutoShape, swaps in the default template
        /// picture aligned to the top, writes a null video info and marks the slot unfilled.
        /// AddImage replaces Shape with a new group, so the tag writes after it land on that group.
        /// </summary>
        internal void ClearSlot()
        {
            if (Shape != null)
            {
                if (Shape is AutoShape autoShape)
                {
                    autoShape.TextFrame.Text = "";
                }
                using (FileStream fileStream = new FileStream(defaultTemplatePicture, FileMode.Open, FileAccess.Read))
                {
                    AddImage(fileStream, "Top");
                }
                SetVideoInfo(null);
                IsFilled = false;
            }
        }

        /// <summary>
        /// Template picture is loaded from the folder of the running assembly, not from the working
        /// directory.
        /// </summary>
        private static readonly string defaultTemplatePicture = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Slide1.emf");

        /// <summary>
        /// Returns null for an empty tag; otherwise turns the pipes written by SetVideoInfo back
        /// into quotes before deserializing.
        /// </summary>
        internal VideoInfo GetVideoInfo()
        {
            string jsonString = TagHelper.GetTagString(Shape, "VideoInfo");
            if (!string.IsNullOrEmpty(jsonString))
            {
                jsonString = jsonString.Replace("|", "\"");

                return JsonConvert.DeserializeObject<VideoInfo>(jsonString);
            }
            return null;
        }

        /// <summary>
        /// Passing null writes a null tag value instead of JSON.
        /// </summary>
        internal void SetVideoInfo(VideoInfo info)
        {
            string jsonString = null;
            if (info != null)
            {
                jsonString = JsonConvert.SerializeObject(info);
                jsonString = jsonString.Replace("\"", "|");
            }

            TagHelper.SetTag(Shape, "VideoInfo", jsonString);
        }


        /// <summary>
        /// Reverses SetPlayData in the opposite order: pipes become quotes first, then the !$!
        /// marker becomes a literal pipe. Example: stored {|k|:|a!$!b|} becomes {"k":"a!$!b"} and
        /// then {"k":"a|b"}.
        /// </summary>
        public Dictionary<string, string> GetPlayData()
        {
            string jsonString = TagHelper.GetTagString(Shape, "PlayData");
            if (!string.IsNullOrEmpty(jsonString))
            {
                jsonString = jsonString.Replace("|", "\"");
                jsonString = jsonString.Replace("!$!", "|");

                return JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonString);
            }
            return null;
        }

        /// <summary>
        /// Literal pipes in the data are escaped as !$! before quotes turn into pipes, so each
        /// stored pipe stands for a quote. Swapping these two steps would turn real pipes into
        /// quotes on read. Nothing is written when slide is null.
        /// </summary>
        public void SetPlayData(Dictionary<string, string> data)
        {
            if (slide != null)
            {
                string jsonString = null;
                if (data != null)
                {
                    jsonString = JsonConvert.SerializeObject(data);
                    jsonString = jsonString.Replace("|", "!$!");
                    jsonString = jsonString.Replace("\"", "|");
                }

                TagHelper.SetTag(Shape, "PlayData", jsonString);
            }
        }

        /// <summary>
        /// Clears the slot, then writes a dotted placeholder into the group's first child that is
        /// neither a picture nor a video frame. The placeholder is right aligned and anchored to
        /// the bottom. Tagging the slot blank also untags it as filled.
        /// </summary>
        internal void BlankSlot()
        {
            if (Shape != null)
            {
                ClearSlot();
                if (Shape is GroupShape groupShape)
                {
                    IShape firstAs = groupShape.Shapes.FirstOrDefault(x => !(x is IPictureFrame || x is IVideoFrame));
                    if (firstAs is AutoShape autoShape)
                    {
                        autoShape.TextFrame.Text = ".....";
                        autoShape.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = TextAlignment.Right;
                        autoShape.TextFrame.TextFrameFormat.AnchoringType = TextAnchorType.Bottom;
                    }
                }
                IsBlank = true;
            }
        }

        // *** Paste Actions ***
        internal void PasteEmf(FillOptions fillOptions, EMFExport emf)
        {
            // Loads the EMF file at emf.Play into the slot with the play alignment, then marks it
            // filled; does nothing without a shape.
            if (Shape != null)
            {
                // From Emf file
                using (FileStream emfStream = new FileStream(emf.Play, FileMode.Open, FileAccess.Read))
                {
                    AddImage(emfStream, fillOptions.AlignPlay);

                }
                IsFilled = true;
            }
        }

        /// <summary>
        /// Same as the path overload, but reads from a stream the caller owns; the stream is not
        /// disposed here.
        /// </summary>
        internal void PasteEmf(Stream stream, FillOptions fillOptions)
        {
            if (Shape != null)
            {
                AddImage(stream, fillOptions.AlignPlay);
                IsFilled = true;
            }
        }

        /// <summary>
        /// The file name is read before AddImage replaces Shape and is written back afterwards, so
        /// the new group's file-name tag holds the value read from the old shape.
        /// </summary>
        internal void PastePlay(FillOptions fillOptions, string imagePath)
        {
            if (Shape != null)
            {
                string savedFileName = FileName;

                // From Playart file
                using (FileStream emfStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read))
                {
                    AddImage(emfStream, fillOptions.AlignPlay);
                }

                // restore FileName
                FileName = savedFileName;

                IsFilled = true;
            }
        }

        /// <summary>
        /// Stream variant of PastePlay; the caller keeps ownership of the stream.
        /// </summary>
        internal void PastePlay(FillOptions fillOptions, Stream stream)
        {
            if (Shape != null)
            {
                string savedFileName = FileName;

                // From Playart file
                AddImage(stream, fillOptions.AlignPlay);

                // restore FileName
                FileName = savedFileName;

                IsFilled = true;
            }
        }

        /// <summary>
        /// Resets the slot to the template picture, then gives the first non-picture, non-video
        /// child a click hyperlink to FileName. That value comes from the cache or from the tags
        /// ClearSlot carried over to the new group.
        /// </summary>
        internal void AddThunder(FillOptions fillOptions)
        {
            if (Shape != null)
            {
                ClearSlot();

                if (Shape is IGroupShape groupShape)
                {
                    IShape vector = groupShape.Shapes.FirstOrDefault(x => !(x is IPictureFrame || x is IVideoFrame));
                    if (vector != null)
                    {
                        vector.HyperlinkClick = new Hyperlink(FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Embeds the video file at FileName and rebuilds the slot as a group holding a clone of
        /// its non-media shape and a video frame. The frame plays on click and optionally full
        /// screen. It is sized from the video's pixel dimensions and the play alignment. The
        /// slide-level clone is only a step toward the copy inside the group and is removed with
        /// the old shape. Unlike AddImage, the clone keeps its click hyperlink.
        /// </summary>
        internal void AddMedia(FillOptions fillOptions)
        {
            string shapeName = Shape.Name;
            Dictionary<string, string> dictCustomData = Shape.CustomData.Tags.ToDictionary(k => k.Key, v => v.Value);

            // Add video to presentation
            using (FileStream inFile = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                // ReadStreamAndRelease makes Aspose read the whole stream now, so the file can
                // close when the using block ends.
                IVideo video = Shape.Presentation.Videos.AddVideo(inFile, LoadingStreamBehavior.ReadStreamAndRelease);

                RectangleF rectangle = SlideHelper.GetSize(Shape, GetVideoDimensions(FileName), fillOptions.AlignPlay);

                // 4 : Create a group and put oldShape and the new video shape in it.
                IShape newShape = null;

                if (Shape is IGroupShape groupShape)
                {
                    IShape vector = groupShape.Shapes.FirstOrDefault(x => !(x is IPictureFrame || x is IVideoFrame));
                    newShape = slide.Shapes.AddClone(vector);
                }
                else
                {
                    newShape = slide.Shapes.AddClone(Shape);
                }
                IGroupShape newGroup = slide.Shapes.AddGroupShape();
                newGroup.Shapes.AddClone(newShape);
                IVideoFrame videoFrame = newGroup.Shapes.AddVideoFrame(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, video);

                // Configure Playback options
                videoFrame.PlayMode = VideoPlayModePreset.OnClick;
                if (fillOptions.PlayFullScreen)
                {
                    videoFrame.FullScreenMode = true;
                }

                // delete old shape
                slide.Shapes.Remove(newShape);
                slide.Shapes.Remove(Shape);

                // Set up this object with the new data.
                this.Shape = newGroup;

                // restore name
                Shape.Name = shapeName;

                // restore old properties
                TagHelper.ToTags(Shape.CustomData.Tags, dictCustomData);
            }

            IsFilled = true;
        }

        /// <summary>
        /// Adds the image to the presentation's image collection and sizes it to the slot with the
        /// given alignment. Shape is then replaced by a new group holding a clone of the non-media
        /// shape and a picture frame. The clone's click hyperlink is cleared, so a filled slot no
        /// longer links to a file. The name and every custom tag are captured before the old shape
        /// is removed, then written onto the group.
        /// </summary>
        private void AddImage(Stream stream, string alignPlay)
        {
            string shapeName = Shape.Name;
            Dictionary<string, string> dictCustomData = Shape.CustomData.Tags.ToDictionary(k => k.Key, v => v.Value);


            IPPImage iPPImage = Shape.Presentation.Images.AddImage(stream);

            RectangleF rectangle = SlideHelper.GetSize(Shape, iPPImage, alignPlay);

            // 4 : Create a group and put oldShape and the new image in it.
            IShape newShape = null;

            if (Shape is IGroupShape groupShape)
            {
                IShape vector = groupShape.Shapes.FirstOrDefault(x => !(x is IPictureFrame || x is IVideoFrame));
                newShape = slide.Shapes.AddClone(vector);
            }
            else
            {
                newShape = slide.Shapes.AddClone(Shape);
            }
            newShape.HyperlinkClick = null;
            IGroupShape newGroup = slide.Shapes.AddGroupShape();
            newGroup.Shapes.AddClone(newShape);
            IPictureFrame pictureFrame = newGroup.Shapes.AddPictureFrame(ShapeType.Rectangle, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, iPPImage);

            // delete old shape
            slide.Shapes.Remove(newShape);
            slide.Shapes.Remove(Shape);

            // Set up this object with the new data.
            this.Shape = newGroup;

            // restore name
            Shape.Name = shapeName;

            // restore old properties
            TagHelper.ToTags(Shape.CustomData.Tags, dictCustomData);
        }



        /// <summary>
        /// Reads the frame width and height from the file's Windows shell properties and returns
        /// them as a rectangle at the origin. If the lookup throws, or either value is missing so
        /// that .Value throws, the error is logged to the console and 300 by 200 is returned.
        /// </summary>
        public static RectangleF GetVideoDimensions(string videoPath)
        {
            try
            {
                using (var shellFile = ShellFile.FromFilePath(videoPath))
                {
                    uint? width = shellFile.Properties.System.Video.FrameWidth.Value;
                    uint? height = shellFile.Properties.System.Video.FrameHeight.Value;
                    return new RectangleF(0, 0, width.Value, height.Value);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error accessing video properties: " + ex.Message);
                return new RectangleF(0, 0, 300, 200);
            }
        }
    }
}
