/*
 * Treats a counter shape, a title shape, a container and a set of keyed text shapes on a
 * PowerPoint slide as one slot, which can be filled from a play file, blanked or cleared. FillSlot
 * sorts the file by type. PowerPoint and Visio files are opened through the running host
 * application. Their title and data text are copied into the slot's shapes, the drawing is
 * optionally flipped, and the result goes to Container.PastePlay. Image, media and Thunder files
 * are handed to the Container more directly. The file name, flip flags, filled and blank state and
 * play data all live on the Container, so Slot forwards to it and falls back to defaults when it
 * is null. COM objects taken from the object models are released with Marshal.ReleaseComObject as
 * soon as they are no longer needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Enums;
using MileNor.Core.Models;
using VideoInfo = MileNor.Core.VideoInfo;
using MileNor.Core.Helpers;
using MileNor.Core;
using MileNor.PowerPoint.Controllers;
using MileNor.PowerPoint.Helpers;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using TextEffectFormat = Microsoft.Office.Interop.PowerPoint.TextEffectFormat;

namespace MileNor.PowerPoint.Models
{
    /// <summary>
    /// A slot on a playbook slide; the Container holds most of its state, and Counter, Title and
    /// PlayInfo hold the shapes that Slot writes text into directly.
    /// </summary>
    class Slot : ISlot
    {
        /// <summary>
        /// Reads through Container without a null check, so Container must be set before this is
        /// read.
        /// </summary>
        public int ParentId => Container.SlideId;
        public int Number { get; set; }
        public Counter Counter { get; set; }
        public Shape Title { get; set; }
        public Container Container { get; set; }
        /// <summary>
        /// Maps a data key to the text shape that shows its value; the fill routines write into a
        /// shape only when its key is found in the source data.
        /// </summary>
        public Dictionary<string, Shape> PlayInfo { get; set; }

        /// <summary>
        /// The filled state is kept by the Container; a slot without one always reports false.
        /// </summary>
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
        /// <summary>
        /// Counter must be set before any numbering property is used, because this reads it without
        /// a null check.
        /// </summary>
        public bool IsNumbered => Counter.IsNumbered;
        /// <summary>
        /// Only a numbered slot carries a skip flag: reads return false and writes are ignored when
        /// IsNumbered is false, so BlankSlot's assignment has no effect on an unnumbered slot.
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
        public bool IsTitled => Title != null;
        /// <summary>
        /// Classifies the current FileName; only PowerPoint and Visio play files count as editable,
        /// and every other type, including Unknown, returns false.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                var type = PlayFile.GetTypeForFile(FileName);
                return type == PlayFileType.PowerPoint || type == PlayFileType.Visio;
            }
        }

        public ResizeType Resize { get; set; }

        /// <summary>
        /// The file name is stored on the Container, so without one reads return null and writes
        /// are silently dropped.
        /// </summary>
        public string FileName

        {
            get
            {
                if (this.Container != null)
                {
                    return this.Container.FileName;
                }
                else 
                {
                    return null;
                }
            }
            set
            {
                if (this.Container != null)
                {
                    this.Container.FileName = value;
                }
            }
        }
        /// <summary>
        /// The line-of-scrimmage flip flag is kept on the Container; it reads false and ignores
        /// writes when there is no Container.
        /// </summary>
        public bool IsFlippedLos
        {
            get
            {
                if (this.Container != null)
                {
                    return Container.IsFlippedLos;
                }
                return false;
            }
            set
            {
                if (this.Container != null)
                {
                    Container.IsFlippedLos = value;
                }
            }
        }
        /// <summary>
        /// Same forwarding rule as IsFlippedLos, for the hash flip flag.
        /// </summary>
        public bool IsFlippedHash
        {
            get
            {
                if (this.Container != null)
                {
                    return Container.IsFlippedHash;
                }
                return false;
            }
            set 
            { 
                if (this.Container != null)
                {
                    Container.IsFlippedHash = value;
                }
            
            }
        }
        /// <summary>
        /// Uses the same classification as IsEditable, but reports Unknown instead of reading a
        /// null file name when there is no Container.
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
        /// <summary>
        /// A blank slot is one marked by BlankSlot; the state is kept by the Container and is false
        /// when none is set.
        /// </summary>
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


        /// <summary>
        /// Delegates image extraction to the Container and returns null when there is none.
        /// </summary>
        public string ExtractImage(string filename)
        {
            if (Container != null)
            {
                return Container.ExtractImage(filename);
            }

            return null;

        }
        /// <summary>
        /// Fills the slot with the specified file.
        /// </summary>
        /// <param name="filename">The name of the file to fill the slot with.</param>
        /// <param name="fillOptions">Any options that modify the behavior.</param>
        public void FillSlot(string filename, FillOptions fillOptions, bool resetNumber = true, bool editable = true)
        {
            // Every failure, including the unknown-type exception thrown below, is rethrown
            // wrapped with the file name in the message and the original as the inner exception.
            try
            {
                // Without a Container the call does nothing, and a missing or empty file name also
                // returns quietly without changing the slot.
                if (this.Container != null)
                {
                    // Validate a filename was provided.
                    if (string.IsNullOrEmpty(filename))
                        return;

                    // Validate the file exists.
                    if (!FileHelper.Exists(filename))
                        return;

                    // Get the extension to determine the kind of file the filename is.
                    var type = PlayFile.GetTypeForFile(filename);
                    // Thunder and media fills skip ClearSlot, so the existing counter text, title,
                    // data text and container content stay in place while the Container adds the
                    // new item.
                    if (type != PlayFileType.Thunder && type != PlayFileType.Media)
                    {
                        // Clear any existing contents.
                        ClearSlot(resetNumber);
                    }

                    // Store the filename with the slot.
                    this.FileName = filename;

                    // Fill the slot with information.
                    switch (type)
                    {
                        // Each type routine reads FileName, which was set just above, so the
                        // assignment must come before this dispatch.
                        case PlayFileType.PowerPoint:
                            PowerPointFill(fillOptions);
                            break;
                        case PlayFileType.Visio:
                            VisioFill(fillOptions);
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
                        default:
                            // By this point ClearSlot has run and FileName holds the new path, so
                            // an unsupported extension leaves the slot cleared but naming the
                            // file, and then reaches the wrapping catch below.
                            throw new Exception($"Unknown File Type: {Path.GetExtension(filename)}");
                    }


                    // A filename of readonly signals that the file is protected and cannot be edited.
                    if (!editable)
                    {
                        // This replaces the real path only after the fill has finished, because
                        // the fill routines open the file by FileName.
                        this.FileName = "readonly";
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps the original exception as the inner exception, adding the file name to the
                // message.
                throw new Exception($"An error occurred attempting fill slot with the file {filename}.", ex);
            }
        }
        /// <summary>
        /// A specialized "Fill" method that preserves the numbering and things.
        /// </summary>
        internal void FillSlot(Slot slot, FillOptions fillOptions)
        {
            // Copies another slot's content into this one. A filled source is refilled from its
            // file, with resetNumber true, so the counter text is cleared and the skip flag is
            // then copied across. A blank source is blanked, and anything else is cleared.
            if (slot.IsFilled)
            {
                FillSlot(slot.FileName, fillOptions, true, true);
                IsNumberingSkipped = slot.IsNumberingSkipped;
            }
            else if (slot.IsBlank)
            {
                BlankSlot();
            }
            else
            {
                ClearSlot();
            }
        }

        /// <summary>
        /// Clears the slot with numbering reset, asks the Container to mark itself blank, then sets
        /// the skip flag. The flag is set last because ClearSlot resets it to false.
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
        /// <summary>
        /// Removes all shapes and information from the slot.
        /// </summary>
        public void ClearSlot(bool resetNumber = true)
        {
            // Counter text and the skip flag are reset only when asked for and only on a numbered
            // slot; FillSlot passes its own resetNumber here.
            if (resetNumber && IsNumbered)
            {
                Counter.Text = null;
                IsNumberingSkipped = false;
            }
            if (IsTitled)
            {
                // Empties the title text, then passes a null style to SetTitleStyle, which deletes
                // any title picture recorded in the title's tag and clears that tag.
                TextEffectFormat format = Title.TextEffect;
                format.Text = null;
                Marshal.ReleaseComObject(format);
                var slide = Title.GetContainingSlide();
                var shapes = slide.Shapes;
                SetTitleStyle(null, shapes);
                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(slide);
            }
            // Every data text shape is emptied, whatever its key.
            if (PlayInfo != null)
            {
                foreach (var dataShape in PlayInfo)
                {
                    TextEffectFormat format = dataShape.Value.TextEffect;
                    format.Text = null;
                    Marshal.ReleaseComObject(format);
                }
            }
            // Goes through the FileName setter, so this only takes effect when a Container exists.
            FileName = string.Empty;

            if (Container != null)
            {
                // The Container clears its own content last, after the slot's text shapes.
                Container.ClearSlot();
            }
        }

        /// <summary>
        /// Reads through Container without a null check, so the slot must have a Container.
        /// </summary>
        public void SetVideoInfo(VideoInfo info)
        {
            this.Container.SetVideoInfo(info);
            return;
        }
        public VideoInfo GetVideoInfo()
        {
            return this.Container.GetVideoInfo();

        }
        /// <summary>
        /// Play data comes from the Container and is null when there is none; setting it without a
        /// Container does nothing.
        /// </summary>
        public Dictionary<string, string> PlayData
        {
            get
            {
                return Container?.GetPlayData();
            }
            set
            {
                if (Container != null)
                {
                    Container.SetPlayData(value);
                }
            }
        }



        /// <summary>
        /// Writes the counter's text as a decimal number, or converted by LetterConverter when
        /// letter is true; Counter must be set.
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
        /// Matches by shape Name, not by reference, against the title, the recorded title-style
        /// picture, the counter shape and the container shape. Any exception while reading names is
        /// swallowed and the result is false.
        /// </summary>
        internal bool HasShape(Shape shape)
        {
            // Validate we were passed in a shape.
            if (shape != null)
            {
                try
                {

                    // Search the various portions of the slot for the passed in shape.
                    if (IsTitled)
                    {
                        if (shape.Name == Title.Name)
                            return true;

                        // There is supporting behavior that allows the name of 
                        // the title shape to be changed to match the play title shape.
                        // There is also supporting behavior that removes the title style shape.
                        // So, we have to check if the Shape is the title style shape as well.
                        if (shape.Name == Title.GetTagString("User.MileNorTitleStyle"))
                            return true;

                    }

                    // The counter is only compared when the slot is numbered, because IsNumbered
                    // guards the access to Counter.Shape.
                    if (IsNumbered && shape.Name == Counter.Shape.Name)
                        return true;


                    // Guards against both a missing Container and a Container without a shape.
                    if (Container != null && Container.Shape != null)
                    {
                        if (shape.Name == Container.Shape.Name)
                            return true;
                    }
                }
                catch { }
            }

            return false;

        }

        /// <summary>
        /// Creates a string of tags that represent the shapes associated with the 
        /// Slot object.
        /// </summary>
        /// <returns>A string representation of the tags.</returns>
        public string ToTag()
        {
            // The tags of the shapes are stored in the following format
            // 1|#+Number def ghi|T+Title jkl|C+Content mno
            StringBuilder builder = new StringBuilder();
            // The slot number always comes first, and each optional segment is appended only when
            // its shape exists. For example, Number 2 with counter shape "N1", title "T1" and
            // container shape "C1" gives "2|#+N1|T+T1|C+C1", and with no title it gives
            // "2|#+N1|C+C1".
            builder.Append(this.Number);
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
            // Container itself is dereferenced here without a null check, so ToTag needs a
            // Container.
            if (Container.Shape != null)
            {
                builder.Append("|");
                builder.Append("C+");
                builder.Append(Container.Shape.Name);
            }
            return builder.ToString();
        }
        /// <summary>
        /// Finds the associated PlayData and applies it to the slides data shapes.
        /// </summary>
        private void FillPlayData()
        {
            // Fills the data shapes from the slot's own stored play data, not from a file. Only
            // exact key matches are written, and shapes whose keys are absent keep their current
            // text.
            var data = this.PlayData;
            if (data != null && data.Count > 0)
            {
                foreach (var dataShape in this.PlayInfo)
                {
                    string fillData;
                    if (data.TryGetValue(dataShape.Key, out fillData))
                    {
                        var format = dataShape.Value.TextEffect;
                        format.Text = fillData;
                        Marshal.ReleaseComObject(format);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the data text shapes from the opened play slide in two passes: first from its play
        /// info, then from its play data. A key found in both ends up with the play data value,
        /// because the second pass overwrites the first.
        /// </summary>
        private void FillPlayInfo(Slide slide)
        {
            // Apply the info based on parameters.
            if (this.PlayInfo != null && this.PlayInfo.Count > 0)
            {
                var playInfo = slide.GetPlayInfo();
                if (playInfo != null)
                {
                    foreach (var dataShape in PlayInfo)
                    {
                        string fillData;
                        if (playInfo.TryGetValue(dataShape.Key, out fillData))
                        {
                            var format = dataShape.Value.TextEffect;
                            format.Text = fillData;
                            Marshal.ReleaseComObject(format);
                        }
                    }
                }

                var data = slide.GetPlayData();
                if (data != null && data.Count > 0)
                {
                    foreach (var dataShape in this.PlayInfo)
                    {
                        // Tries the key as written first, and otherwise its lower-case form. For
                        // example, a shape keyed "Formation" takes the value under "formation"
                        // when only that key exists.
                        string key = (data.ContainsKey(dataShape.Key) ? dataShape.Key : dataShape.Key.ToLower());
                        string fillData;
                        if (data.TryGetValue(key, out fillData))
                        {
                            var format = dataShape.Value.TextEffect;
                            format.Text = fillData;
                            Marshal.ReleaseComObject(format);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same two passes as the Slide overload, but for a Visio page. When the page has no play
        /// data, the second pass falls back to the slot's own PlayData, with the same lower-case
        /// key fallback.
        /// </summary>
        private void FillPlayInfo(Microsoft.Office.Interop.Visio.Page page)
        {
            // Apply the info based on parameters.
            if (PlayInfo != null && PlayInfo.Count > 0)
            {

                var playInfo = page.GetPlayInfo();
                if (playInfo != null)
                {
                    foreach (var dataShape in PlayInfo)
                    {
                        string fillData;
                        if (playInfo.TryGetValue(dataShape.Key, out fillData))
                        {
                            var format = dataShape.Value.TextEffect;
                            format.Text = fillData;
                            Marshal.ReleaseComObject(format);
                        }
                    }
                }

                var data = page.GetPlayData();
                if (data != null && data.Count > 0)
                {
                    foreach (var dataShape in PlayInfo)
                    {
                        string key = (data.ContainsKey(dataShape.Key) ? dataShape.Key : dataShape.Key.ToLower());
                        string fillData;
                        if (data.TryGetValue(key, out fillData))
                        {
                            var format = dataShape.Value.TextEffect;
                            format.Text = fillData;
                            Marshal.ReleaseComObject(format);
                        }
                    }
                }
                else
                {
                    var playData = PlayData;
                    if (playData != null && playData.Count > 0)
                    {
                        foreach (var dataShape in PlayInfo)
                        {
                            string key = (playData.ContainsKey(dataShape.Key) ? dataShape.Key : dataShape.Key.ToLower());
                            string fillData;
                            if (playData.TryGetValue(key, out fillData))
                            {
                                var format = dataShape.Value.TextEffect;
                                format.Text = fillData;
                                Marshal.ReleaseComObject(format);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Opens the PowerPoint play file, fills the title and data text from its first slide, and
        /// optionally adds a background frame and flips the drawing. It then copies every remaining
        /// shape to the clipboard and lets Container.PastePlay paste them into the slot. The
        /// finally block always closes the presentation and restores the clipboard, even when a
        /// step fails.
        /// </summary>
        private void PowerPointFill(FillOptions fillOptions)
        {
            Presentation presentation = null;

            try
            {
                // Store the clipboard so we don't overwrite something a user copied.
                Clipboard.Store();

                // Open the file by inserting it into the running instance of PowerPoint.
                // This allows us to interact with the OM and copy the content.
                var items = PowerPointPlayBookController.Application.Presentations;

                // Open the play file as a presentation. We use Office to do this rather
                // that inserting it to prevent potential style and template conflicts.
                presentation = items.Open(FileName, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
                Marshal.ReleaseComObject(items);


                // Only the first slide of the play file is used; any further slides are ignored.
                Slide throwaway = presentation.Slides[1];

                // Let's pull the first slide off the presentation.
                Slide slide = presentation.Slides[1];
                Marshal.ReleaseComObject(throwaway);

                // Let's remove the LineEndRange if it exists.
                slide.RemoveShapeByName("LineEndRange");


                // Copy stuff from the presentation to the slot.
                // Start with the title.
                if (IsTitled)
                {
                    // The title either takes the file name without its extension, a copy of the
                    // play's own title, or that title's text, chosen by the fill options.
                    var format = Title.TextEffect;
                    if (fillOptions.UseFileName)
                    {
                        format.Text = Path.GetFileNameWithoutExtension(FileName);
                    }
                    else
                    {
                        var parent = Title.Parent;
                        var playTitle = slide.Shapes.FindTitleShape();
                        if (playTitle != null)
                        {
                            if (fillOptions.UsePlayTitleStyle)
                            {
                                // The play title is copied and pasted onto the slot's slide as an
                                // enhanced metafile picture. The picture is then fitted and
                                // centred inside the title shape, and its name is recorded through
                                // SetTitleStyle so a later clear or fill can delete it.
                                ShapeHelper.Copy(playTitle);
                                var playSlide = Title.GetContainingSlide();
                                var copyShapes = playSlide.Shapes;
                                var titles = ShapeHelper.PasteSpecial(copyShapes, PpPasteDataType.ppPasteEnhancedMetafile);
                                // The paste result is used only when it yields exactly one shape;
                                // otherwise no title picture is placed.
                                if (titles.Count == 1)
                                {
                                    var title = titles[1];
                                    var size = GetSize(this.Title, title, "Center");
                                    title.LockAspectRatio = MsoTriState.msoTrue;
                                    title.Width = size.Width;
                                    title.Height = size.Height;
                                    title.Top = size.Top;
                                    title.Left = size.Left;
                                    SetTitleStyle(title, copyShapes);
                                    Marshal.ReleaseComObject(title);
                                }
                                Marshal.ReleaseComObject(titles);
                                Marshal.ReleaseComObject(copyShapes);
                                Marshal.ReleaseComObject(playSlide);
                            }
                            else
                            {
                                var playTitleFormat = playTitle.TextEffect;
                                format.Text = playTitleFormat.Text;
                                Marshal.ReleaseComObject(playTitleFormat);
                            }

                            // The play title is deleted from the opened slide so that the shape
                            // range copied below does not carry it into the drawing again.
                            playTitle.Delete();
                            Marshal.ReleaseComObject(playTitle);
                        }
                        else
                        {
                            // With no title shape found on the play slide, the file name is used
                            // as a fallback.
                            format.Text = Path.GetFileNameWithoutExtension(FileName);
                        }
                    }
                    Marshal.ReleaseComObject(format);
                }

                // Now let's deal with the drawing.
                var shapes = slide.Shapes;


                var background = string.Empty;
                var deleteBackground = false;
                // Background handling is skipped entirely when excluded. The option's image is
                // offered as the default only when AddBackground is set, and otherwise an empty
                // name is passed.
                if (!fillOptions.ExcludeBackground)
                {
                    var defaultBackground = ((fillOptions.AddBackground) ? fillOptions.BackgroundImage : "");
                    var backgroundFilename = "";
                    if (TryGetBackground(slide, defaultBackground, fillOptions.FlipDrawingLos, out backgroundFilename, out deleteBackground))
                    {
                        // Insert a rectangle with the picture fill the same size as the image in the drawing area.
                        using (var image = Image.FromFile(backgroundFilename))
                        {
                            // Converts the image's pixel size to points (pixels divided by DPI
                            // times 72), so 960 pixels at 96 DPI gives 720 points. The invisible
                            // rectangle at the origin becomes part of the copied shapes, giving
                            // them a frame as large as the background.
                            var rect = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, image.Width / image.HorizontalResolution * 72, image.Height / image.VerticalResolution * 72);
                            rect.NoFill();
                            rect.HideLine();
                            Marshal.ReleaseComObject(rect);
                        }
                    }
                    // This is null when no background was found; deleteBackground tells PastePlay
                    // whether the file is a temporary copy.
                    background = backgroundFilename;
                }

                // Update the play info on the slide.
                FillPlayInfo(slide);



                // Flip the draw shapes if needed.
                if (fillOptions.FlipDrawingLos || fillOptions.FlipDrawingHash)
                {
                    // The slide size is read from PageSetup and passed to FlipShapes, which uses
                    // it as the page extent for flipping.
                    var setup = presentation.PageSetup;
                    var page = new System.Windows.Size(setup.SlideWidth, setup.SlideHeight);
                    Marshal.ReleaseComObject(setup);

                    // Both flips may apply in turn, and each passes a different flag to
                    // FlipShapes.
                    if (fillOptions.FlipDrawingLos)
                    {
                        shapes.FlipShapes(page, true);
                    }
                    if (fillOptions.FlipDrawingHash)
                    {
                        shapes.FlipShapes(page, false);
                    }

                }

                // Force everything to be at least 1px so it renders on PWP's (yawn) thumbnail creation.
                for (int i = 1; i <= shapes.Count; i++)
                {
                    // Freeform and mixed-type shapes are left alone; any other shape with zero
                    // height or width is given a size of 1 in that dimension.
                    var shape = shapes[i];
                    if (shape.Type != MsoShapeType.msoFreeform && shape.AutoShapeType != MsoAutoShapeType.msoShapeMixed)
                    {
                        if (shape.Height == 0) shape.Height = 1;
                        if (shape.Width == 0) shape.Width = 1;
                    }
                    Marshal.ReleaseComObject(shape);
                }

                // Range with Type.Missing takes every shape on the slide. When there are none,
                // nothing is copied and the Container is not asked to paste, so the slot keeps
                // only its title and data text.
                var range = shapes.Range(Type.Missing);
                if (range.Count > 0)
                {
                    ShapeHelper.Copy(range);
                    Container.PastePlay(fillOptions, background, deleteBackground);
                }

                Marshal.ReleaseComObject(range);

                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(slide);





            }
            finally
            {
                // Marking the presentation saved before Close lets it close without a save prompt.
                // Errors while setting the flag are swallowed so that Close and the release still
                // run.
                if (presentation != null)
                {
                    try
                    {
                        try
                        {
                            if (presentation.Saved != MsoTriState.msoTrue)
                            {
                                presentation.Saved = MsoTriState.msoTrue;
                            }
                        }
                        catch { }
                    }
                    finally
                    {
                        presentation.Close();
                        Marshal.ReleaseComObject(presentation);
                    }

                }



                // Restore the clipboard.
                Clipboard.Restore();

            }
        }
        /// <summary>
        /// The clipboard content seems to always be flipped when it gets copied. So, if
        /// we are using a background image it has to be flipped before it is copied there.
        /// When flipping is requested, a flipped copy of the image is written to a new
        /// temporary file and returned. If there were no background the
        /// method returns false.
        /// </summary>
        private bool TryGetBackground(Slide slide, string defaultBackground, bool flip, out string backgroundFilename,out bool delete)
        {
            // Picks the background image for the drawing. A default background file with a
            // PowerPoint image extension wins over the slide's own picture fill. The delete output
            // tells the caller whether the returned file is a temporary copy it must remove, and
            // is false when the user's original file is returned.
            var found = false;
            backgroundFilename = null;
            delete = false;

            var backgroundCollection = slide.Background;
            var fill = backgroundCollection.Fill;


            // Evidentally we cannot get the background picture for the slide (like a jpeg) as is.
            // In this case we will catch it and use the background selected.
            if (File.Exists(defaultBackground) && Constants.PowerPointImageExtensions.Contains(Path.GetExtension(defaultBackground.ToLower())))
            {
                // If we have to flip the background, then make a flipped copy of it and return true;
                if (flip)
                {
                    // The flipped copy is a new temporary file, so delete is true; found is false
                    // if FlipImage produced nothing.
                    backgroundFilename = FlipImage(defaultBackground);
                    delete = true;
                    found = (backgroundFilename != null);
                }
                else
                {
                    // The default file is returned as is, and delete stays false so the caller
                    // never removes the user's image.
                    backgroundFilename = defaultBackground;
                    delete = false;
                    found = (!string.IsNullOrEmpty(backgroundFilename) && File.Exists(backgroundFilename));
                }
            }
            else if (fill.Type == MsoFillType.msoFillPicture)
            {
                // We have a picture for a fill so we have to find it an make a copy of it.

                // First we have to hide everything to get an image with just the background.
                var shapes = slide.Shapes;
                // Only shapes that were visible are hidden and remembered, so shapes that were
                // already hidden stay hidden after the export below restores the rest.
                var hidden = new List<Shape>();
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    if (shape.Visible == MsoTriState.msoTrue)
                    {
                        shape.Visible = MsoTriState.msoFalse;
                        hidden.Add(shape);
                    }
                    else
                    {
                        Marshal.ReleaseComObject(shape);
                    }
                }

                // Next we export the slide to make a temp file containing the background.
                backgroundFilename = PlayFile.GetRandomFilePathForExtension(".png");
                // The export is written to a new random PNG path, so it never overwrites an
                // existing file.
                slide.Export(backgroundFilename, "png");

                // Last we make all the removed shapes visible again.
                foreach (var shape in hidden)
                {
                    shape.Visible = MsoTriState.msoTrue;
                    Marshal.ReleaseComObject(shape);
                }
                Marshal.ReleaseComObject(shapes);

                // Now if we need to do image flipping, we do it now.
                if (flip)
                {
                    // When flipping, the unflipped export is deleted and the flipped copy is
                    // returned instead; a failed delete is ignored.
                    var flipped = FlipImage(backgroundFilename);
                    try
                    {
                        File.Delete(backgroundFilename);
                    }
                    catch { }
                    backgroundFilename = flipped;
                }
                found = true;
                delete = true;
            }
            
            // The fill and background COM objects are released on every path, including when no
            // background was found.
            Marshal.ReleaseComObject(fill);
            Marshal.ReleaseComObject(backgroundCollection);
            return found;

        }

        /// <summary>
        /// Rotates the image 180 degrees, which mirrors it both horizontally and vertically, and
        /// saves it to a new random temporary path with the same extension. It returns null when
        /// the name is empty or the file does not exist.
        /// </summary>
        private string FlipImage(string filename)
        {
            // Return fast if the filename is empty.
            string flipped = null;
            if(!string.IsNullOrEmpty(filename) && File.Exists(filename))
            {
                flipped = PlayFile.GetRandomFilePathForExtension(Path.GetExtension(filename));

                using (var image = Image.FromFile(filename))
                {
                    image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    image.Save(flipped);

                }

            }
            return flipped;

        }

        /// <summary>
        /// Deletes the title picture whose name is stored in the title's "User.MileNorTitleStyle"
        /// tag, then stores the new picture's name there, or null when style is null as in
        /// ClearSlot. Only the first shape with that name is deleted. Errors during the search are
        /// written to the console and ignored, so the tag is still updated.
        /// </summary>
        private void SetTitleStyle(Shape style, Shapes shapes)
        {
            // Get the value of the user tag. Prboably the title style.
            var name = Title.GetTagString("User.MileNorTitleStyle");

            // Remove any previoulsly added play title.
            if (!string.IsNullOrEmpty(name))
            {
                try
                {
                    for (int i = 1; i <= shapes.Count; i++)
                    {
                        var shape = shapes[i];
                        if (shape.Name == name)
                        {
                            shape.Delete();
                            Marshal.ReleaseComObject(shape);
                            break;
                        }
                        Marshal.ReleaseComObject(shape);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
                finally
                {


                }
            }

            // Store the name of the play title so it can be removed later.
            Title.SetTag("User.MileNorTitleStyle", style?.Name);
        }


        /// <summary>
        /// Fits the drawing into the placeholder while keeping its aspect ratio, unless align is
        /// "No Resize", which keeps the drawing's size at the placeholder's top-left. Top and
        /// Bottom affect only the width-bound case, Left and Right only the height-bound case, and
        /// any other value centres.
        /// </summary>
        private RectangleF GetSize(Shape placeholder,Shape drawing,string align)
        {
            RectangleF result = new RectangleF();
            if(align == "No Resize")
            {
                result.Height = drawing.Height;
                result.Width = drawing.Width;
                result.X = placeholder.Left;

                result.Y = placeholder.Top;


            }
            else if(placeholder.Height / drawing.Height * drawing.Width > placeholder.Width)
            {
                result.Height = (placeholder.Width / drawing.Width * drawing.Height);
                result.Width = placeholder.Width;

                result.X = placeholder.Left;
                switch (align)
                {
                    case "Bottom":
                        {
                            result.Y = placeholder.Top + (placeholder.Height - result.Height);
                            break;
                        }
                    case "Top":
                        {
                            result.Y = placeholder.Top;
                            break;
                        }
                    default:
                        {
                            result.Y = (placeholder.Top + (placeholder.Height - result.Height) / 2);
                            break;

                        }
                }
            }
            else
            {
                // For example, a 100 by 100 drawing in that same placeholder is height-bound: it
                // becomes 100 by 100 with the centred X at 10 + (200 - 100) / 2 = 60.
                result.Height = placeholder.Height;
                result.Width = placeholder.Height / drawing.Height * drawing.Width;
                result.Y = placeholder.Top;
                switch (align)
                {
                    case "Right":
                        {
                            result.X = placeholder.Left + (placeholder.Width - result.Width);
                            break;
                        }
                    case "Left":
                        {
                            result.X = placeholder.Left;
                            break;
                        }

                    default:
                        {
                            result.X = placeholder.Left + (placeholder.Width - result.Width) / 2;
                            break;
                        }
                }

            }
            return result;
            

        }
        /// <summary>
        /// Opens the Visio play file through the controller, prepares its first page, and copies
        /// the title and data text into the slot. It then optionally flips the drawing, exports
        /// every shape on the page as an EMF file and gives that file to Container.PastePlay. The
        /// document is closed in the finally block whenever it was opened.
        /// </summary>
        private void VisioFill(FillOptions fillOptions)
        {

            Microsoft.Office.Interop.Visio.Document doc = null;
            try
            {
                Clipboard.Store();
                // Open visio as a parameter and prevent hyperlink updates.
                doc = PowerPointPlayBookController.Open(FileName, 282, fillOptions.ShowRefresh);

                // Nothing is pasted when the document did not open or has no pages, but FileName
                // has already been set by FillSlot.
                if (doc != null && doc.Pages != null && doc.Pages.Count > 0)
                {
                    ShapePropertyHelper shapeController = null;

                    // Only the first page is used, and these page calls run before any shape is
                    // read, so the title search, the selection and the export below all see the
                    // page as they leave it.
                    var page = doc.Pages[1];
                    page.UnlockLayers();
                    page.RemoveLayers(null);
                    page.RemoveShapesNotOnPage(page.Shapes);
                    page.RemoveLayerFromShapes();


                    // The helper is created only under this option, and every later use of
                    // shapeController is guarded by the same flag, so it is never touched while
                    // null.
                    if (fillOptions.UsePerformanceFeatures)
                    {
                        shapeController = new ShapePropertyHelper(page, page.Shapes);
                    }


                    if (fillOptions.UsePerformanceFeatures)
                    {
                        shapeController.AllowSelectResize();
                    }
                    else
                    {
                        page.Shapes.AllowSelectResize();
                    }


                    // Copy stuff from visio to the slot.
                    // Start with the title.
                    if (IsTitled)
                    {
                        if (fillOptions.UseFileName)
                        {
                            Title.TextEffect.Text = Path.GetFileNameWithoutExtension(FileName);
                        }
                        else
                        {
                            // Retrieve any play title.
                            Microsoft.Office.Interop.Visio.Shape playTitle = null;
                            if (fillOptions.UsePerformanceFeatures)
                            {
                                playTitle = shapeController.FindTitleShape();
                            }
                            else
                            {
                                playTitle = page.Shapes.FindTitleShape();
                            }

                            if (playTitle != null)
                            {
                                if (fillOptions.UsePlayTitleStyle)
                                {
                                    // The Visio title is exported to a temporary EMF file and
                                    // inserted as an embedded, unlinked picture. The temporary
                                    // file is deleted right after insertion, and a failed delete
                                    // is ignored.
                                    var filename = PlayFile.GetRandomFilePathForExtension("emf");

                                    playTitle.Export(filename);

                                    Slide slide = Title.GetContainingSlide();
                                    Shapes slideShapes = slide.Shapes;
                                    var titlePic = slideShapes.AddPicture(filename, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0);
                                    try
                                    {
                                        File.Delete(filename);
                                    }
                                    catch { }

                                    // The title picture is sized and centred the same way as the
                                    // PowerPoint title picture, and recorded through SetTitleStyle
                                    // for later removal.
                                    var size = GetSize(this.Title, titlePic, "Center");

                                    titlePic.LockAspectRatio = MsoTriState.msoTrue;
                                    titlePic.Width = size.Width;
                                    titlePic.Height = size.Height;
                                    titlePic.Top = size.Top;
                                    titlePic.Left = size.Left;
                                    SetTitleStyle(titlePic, slideShapes);
                                    Marshal.ReleaseComObject(titlePic);

                                    Marshal.ReleaseComObject(slideShapes);
                                    Marshal.ReleaseComObject(slide);
                                }
                                else
                                {
                                    Title.TextEffect.Text = playTitle.Text;
                                }


                                // When the helper is in use, it is told about the title first,
                                // then the shape is deleted from the page so it does not appear in
                                // the exported drawing.
                                if (fillOptions.UsePerformanceFeatures)
                                {
                                    shapeController.RemoveShape(playTitle);
                                }
                                playTitle.Delete();
                            }
                            else
                            {
                                Title.TextEffect.Text = Path.GetFileNameWithoutExtension(FileName);
                            }
                        }
                    }


                    // Now let's deal with the drawing.


                    var shapes = page.CreateSelection(Microsoft.Office.Interop.Visio.VisSelectionTypes.visSelTypeAll, Microsoft.Office.Interop.Visio.VisSelectMode.visSelModeSkipSuper);

                    // Apply the info based on parameters.
                    FillPlayInfo(page);

                    // The selection is created before the flips, so both flips act on all shapes
                    // that were on the page after the title was removed.
                    if (fillOptions.FlipDrawingLos)
                    {
                        shapes.FlipShapes();
                    }


                    if (fillOptions.FlipDrawingHash)
                    {
                        // The hash flip first takes the "Background" layer out of the selection
                        // and then flips the rest horizontally.
                        shapes.RemoveLayerFromSelection("Background");
                        shapes.FlipShapesHorizontal(null);
                    }



                    // Resize the drawing to fit within the slot area.
                    // Export it out as an EMF file to the temp folder.
                    var file = PlayFile.GetRandomFilePathForExtension("emf");
                    // Unlike PowerPointFill, this hands the Container an exported EMF file path
                    // rather than clipboard content.
                    shapes.Export(file);

                    Container.PastePlay(fillOptions, file);

                    Marshal.ReleaseComObject(shapes);

                }

            }
            finally
            {
                // Setting Saved before Close lets the Visio document close without a save prompt.
                if (doc != null)
                {
                    doc.Saved = true;
                    doc.Close();
                }

            }

        }

        /// <summary>
        /// Sets the title from the file name, fills the data shapes from the slot's stored play
        /// data, then has the Container place the image. The title is set first because the
        /// Container's image placement may autofit.
        /// </summary>
        private void ImageFill(FillOptions fillOptions)
        {
            // Update the title if necessary. Do this first in case we do an autofit.
            if (IsTitled)
            {
                Title.TextEffect.Text = Path.GetFileNameWithoutExtension(FileName);

            }


            FillPlayData();
            Container.AddImage(fillOptions);
            return;
        }

        /// <summary>
        /// Media fills are not preceded by ClearSlot, so only the title is replaced here; the
        /// Container adds the media alongside any existing content.
        /// </summary>
        private void MediaFill(FillOptions fillOptions)
        {
            // Update the title if necessary. Do this first in case we do an autofit.
            if (IsTitled)
            {
                Title.TextEffect.Text = Path.GetFileNameWithoutExtension(FileName);
            }



            // If this is a media file, get the Container to add it.
            Container.AddMedia(fillOptions);
            return;
        }
        /// <summary>
        /// Hands the whole fill to the Container; the title and data text are left as they were,
        /// because FillSlot does not clear the slot for this type.
        /// </summary>
        private void ThunderFill(FillOptions fillOptions)
        {

            this.Container.AddThunder(fillOptions);
            return;
        }


    }
}
