/*
 * Tracks one slot on a slide: a shape or group whose tags hold its file name, its filled, blank
 * and flip flags, and JSON for video info and play data. A filled slot is a group made of a
 * position shape and one play shape, which is a media object or a picture. The paste, image and
 * media fills each add a new play shape, ungroup the slot, and delete its old media or picture
 * member. They then regroup the position shape with the new one and write the saved name and tags
 * back onto the new group. ClearSlot leaves a hidden placeholder picture in the group, so a later
 * fill still finds a member to replace.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using VideoInfo = MileNor.Core.VideoInfo;
using MileNor.PowerPoint.Controllers;
using MileNor.PowerPoint.Helpers;

namespace MileNor.PowerPoint.Models
{
    /// <summary>
    /// Holds the slide and the slot shape. Shape is replaced whenever a method regroups, so callers
    /// must read Shape again after any fill or clear instead of keeping an earlier reference.
    /// </summary>
    class Container
    {
        readonly Slide slide;
        public Shape Shape { get; private set; }
        /// <summary>
        /// Cache of the User.MileNorFileName tag. Null means it has not been read yet, so the first
        /// FileName access loads it.
        /// </summary>
        private string _fileName = null;

        public Container(Slide slide, Shape shape)
        {
            this.slide = slide;
            Shape = shape;
        }

        public string FileName
        {
            get
            {
                // If the tag read returns null, the cache stays null and the next access reads the
                // tag again.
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

        public bool IsFilled
        {
            get
            {
                // Any exception from reading the tag is treated as not filled.
                try
                {
                    return TagHelper.GetTagBool(Shape, "User.Filled");
                }
                catch
                {
                    return false;
                }

            }
            private set
            {
                TagHelper.SetTag(Shape, "User.Filled", value);
                // Filled and blank are kept exclusive. Setting true here clears Blank, whose
                // setter only cascades on true, so the two setters never recurse into each other.
                if (value) IsBlank = false;
            }
        }

        public bool IsFlippedLos
        {
            get
            {
                try
                {
                    return TagHelper.GetTagBool(Shape, "User.Flipped");
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                // A flip is only recorded on a filled slot. On an empty slot the tag is forced to
                // false, whatever value is assigned.
                if (IsFilled)
                {
                    TagHelper.SetTag(Shape, "User.Flipped", value);
                }
                else
                {
                    TagHelper.SetTag(Shape, "User.Flipped", false);
                }
            }
        }

        public bool IsFlippedHash
        {
            get
            {
                try
                {
                    return TagHelper.GetTagBool(Shape, "User.FlippedHash");
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                // Same rule as IsFlippedLos: only a filled slot keeps a true value.
                if (IsFilled)
                {
                    TagHelper.SetTag(Shape, "User.FlippedHash", value);
                }
                else
                {
                    TagHelper.SetTag(Shape, "User.FlippedHash", false);
                }
            }
        }

        public bool IsBlank
        {
            get
            {
                // Unlike the other flags, a failure to read this tag is not caught.
                return TagHelper.GetTagBool(Shape, "User.Blank");
            }
            private set
            {
                TagHelper.SetTag(Shape, "User.Blank", value);
                // Setting true clears Filled; setting false leaves Filled as it is.
                if (value) IsFilled = false;
            }
        }

        public int SlideId
        {
            get
            {
                return slide.SlideID;
            }
        }

        public Shape CenterShape { get; private set; }
        public Shape ToBoxSizePos { get; private set; }

        /// <summary>
        /// Copies the position and size of both shapes into rectangles. SizePosition.GetSize then
        /// picks the drawing's box inside the placeholder according to align, and the callers apply
        /// that box to the new play shape.
        /// </summary>
        private RectangleF GetSize(Shape placeholder, Shape drawing, string align)
        {
            RectangleF p = new RectangleF(placeholder.Left, placeholder.Top, placeholder.Width, placeholder.Height);
            RectangleF d = new RectangleF(drawing.Left, drawing.Top, drawing.Width, drawing.Height);
            return SizePosition.GetSize(p, d, align);
        }

        /// <summary>
        /// Removes the play content from the slot but keeps the position shape, name and tags. When
        /// Shape is set, the result is a group of the position shape and a hidden 1×1 placeholder
        /// picture. The VideoInfo tag is cleared and Filled is set false, while Blank is not
        /// touched.
        /// </summary>
        internal void ClearSlot()
        {
            if (Shape != null)
            {
                // Ungrouping below dissolves the group shape, so its tags and name are copied now
                // and written back onto the new group at the end.
                Dictionary<string, string> tags = TagHelper.ToDictionary(Shape.Tags);
                Shape.TextEffect.Text = null;
                Shape shapePlay = null;
                Shape shapePos = null;
                string s = Shape.Name;
                if (Shape.Type == MsoShapeType.msoGroup)
                {
                    ShapeRange sr = Shape.Ungroup();
                    // Any media or picture member is taken as the play shape and any other member
                    // as the position shape. If there is more than one of a kind, the last one
                    // seen wins.
                    for (int i = 1; i <= sr.Count; i++)
                    {
                        Shape s1 = sr[i];
                        if (s1.Type == MsoShapeType.msoMedia || s1.Type == MsoShapeType.msoPicture)
                        {
                            shapePlay = s1;
                        }
                        else
                        {
                            shapePos = s1;
                        }
                    }
                    Marshal.ReleaseComObject(sr);
                }
                else
                {
                    shapePos = Shape;
                }

                if (shapePlay != null)
                {
                    shapePlay.Delete();
                }

                Shapes slideShapes = slide.Shapes;
                // The placeholder picture is added at the position shape's top-left corner, sized
                // 1×1 and hidden. This keeps the slot a group, and the next fill finds a picture
                // member to delete.
                Shape p = slideShapes.AddPicture(Configuration.DefaultTemplatePicture, MsoTriState.msoFalse, MsoTriState.msoTrue, shapePos.Left, shapePos.Top, 1, 1);
                p.Visible = MsoTriState.msoFalse;
                ShapeRange range = slideShapes.Range(new object[] { shapePos.Name, p.Name });
                // The old Shape reference points at the dissolved group, so it is released before
                // Shape takes the new group.
                Marshal.ReleaseComObject(Shape);
                Shape = range.Group();
                Shape.Name = s;

                Marshal.ReleaseComObject(range);
                if (p != null) Marshal.ReleaseComObject(p);
                if (shapePos != null) Marshal.ReleaseComObject(shapePos);
                Marshal.ReleaseComObject(slideShapes);
                TagHelper.ToTags(Shape.Tags, tags);
                // Only the video info is dropped. Play data and the file name tag survive through
                // the copied tags, and the _fileName cache is left unchanged.
                SetVideoInfo(null);
                IsFilled = false;
            }
        }

        /// <summary>
        /// The tag stores JSON with every double quote replaced by a pipe. This reverses that and
        /// deserializes, and returns null when the tag value is null or empty.
        /// </summary>
        internal VideoInfo GetVideoInfo()
        {
            string info = TagHelper.GetTagString(Shape, "VideoInfo");
            if (!string.IsNullOrEmpty(info))
            {
                info = info.Replace("|", "\"");
                return JsonConvert.DeserializeObject<VideoInfo>(info);
            }
            else
                return null;
        }

        /// <summary>
        /// Passing null writes a null value instead of JSON; otherwise quotes are turned into
        /// pipes, as GetVideoInfo expects.
        /// </summary>
        internal void SetVideoInfo(VideoInfo info)
        {
            string val = null;
            if (info != null)
            {
                val = JsonConvert.SerializeObject(info);
                val = val.Replace("\"", "|");
            }
            TagHelper.SetTag(Shape, "VideoInfo", val);
        }

        /// <summary>
        /// Reverses SetPlayData's encoding in the opposite order: pipes become quotes first, then
        /// '!$!' becomes a pipe. For an entry k = a|b, the stored text {|k|:|a!$!b|} becomes
        /// {"k":"a!$!b"} and then {"k":"a|b"}. Doing '!$!' first would give {"k":"a"b"}, which does
        /// not parse.
        /// </summary>
        public Dictionary<string, string> GetPlayData()
        {
            string info = TagHelper.GetTagString(Shape, "PlayData");

            if (!string.IsNullOrEmpty(info))
            {
                info = info.Replace("|", "\"");
                info = info.Replace("!$!", "|");
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(info);
            }
            else
                return null;
        }

        /// <summary>
        /// Writes the dictionary as JSON into the PlayData tag, or a null value for null data.
        /// Nothing is written when the container was built without a slide.
        /// </summary>
        public void SetPlayData(Dictionary<string, string> data)
        {
            if (slide != null)
            {
                string val = null;
                if (data != null)
                {
                    val = JsonConvert.SerializeObject(data);
                    // Pipes already in the JSON must be escaped before quotes become pipes;
                    // otherwise GetPlayData could not tell the two apart.
                    val = val.Replace("|", "!$!");
                    val = val.Replace("\"", "|");
                }

                TagHelper.SetTag(Shape, "PlayData", val);
            }
        }

        /// <summary>
        /// Clears the slot, then marks it as deliberately blank with a dotted line of text at the
        /// bottom right. Setting IsBlank to true also resets Filled.
        /// </summary>
        internal void BlankSlot()
        {
            if (Shape != null)
            {
                ClearSlot();
                Shape.TextEffect.Text = ".....";
                Shape.TextEffect.Alignment = MsoTextEffectAlignment.msoTextEffectAlignmentRight;
                Shape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorBottom;
                IsBlank = true;
            }
        }

        /// <summary>
        /// Fills the slot from the clipboard. The paste is an enhanced metafile, and its first
        /// rectangle named Picture… becomes the play shape. An optional background image file fills
        /// that shape, and it replaces the slot's previous media or picture member.
        /// </summary>
        internal void PastePlay(FillOptions fillOptions, string backgroundFile, bool delete)
        {
            if (Shape != null)
            {
                DocumentWindow dw = PowerPointPlayBookController.Application.ActiveWindow;
                if (dw != null)
                {
                    // Before pasting, the window's second pane is activated and the view set to
                    // normal. With no active window this is skipped and the paste still runs.
                    Panes panes = dw.Panes;
                    Pane p = panes[2];
                    p.Activate();
                    dw.ViewType = PpViewType.ppViewNormal;
                    Marshal.ReleaseComObject(p);
                    Marshal.ReleaseComObject(panes);
                    Marshal.ReleaseComObject(dw);
                }
                
                 
                Shapes shapes = slide.Shapes;
                ShapeRange shaper = ShapeHelper.PasteSpecial(shapes, PpPasteDataType.ppPasteEnhancedMetafile);
                Shape shapePlay = null;
                for (int i = 1; i <= shaper.Count; i++)
                {
                    Shape s = shaper[i];
                    // Only a rectangle whose name starts with Picture is accepted. The loop stops
                    // at the first match, and shapes that do not match are released as it passes
                    // them.
                    if (s.AutoShapeType == MsoAutoShapeType.msoShapeRectangle && s.Name.StartsWith("Picture"))
                    {
                        shapePlay = s;
                        break;
                    }
                    Marshal.ReleaseComObject(s);
                }
                // If nothing qualifies, the whole pasted range is deleted and the slot keeps its
                // previous content and flags.
                if (shapePlay == null)
                {
                    shaper.Delete();
                    Marshal.ReleaseComObject(shaper);
                    Marshal.ReleaseComObject(shapes);
                    return;
                }
                Marshal.ReleaseComObject(shaper);


                // An unmatched paste was removed and returned above, so shapePlay is set here.
                RectangleF size = GetSize(Shape, shapePlay, fillOptions.AlignPlay);
                // With the aspect ratio locked, setting Width may also rescale Height, so Height
                // is then set explicitly to GetSize's value.
                shapePlay.LockAspectRatio = MsoTriState.msoTrue;
                shapePlay.Width = size.Width;
                shapePlay.Height = size.Height;
                shapePlay.Top = size.Top;
                shapePlay.Left = size.Left;


                // A null or nonexistent background path skips the fill. When delete is true, the
                // file is removed after it is applied, and a failed delete is ignored.
                if (File.Exists(backgroundFile))
                {
                    FillFormat fill = shapePlay.Fill;
                    fill.UserPicture(backgroundFile);
                    if (delete)
                    {
                        try
                        {
                            File.Delete(backgroundFile);
                        }
                        catch
                        {
                        }
                    }
                    Marshal.ReleaseComObject(fill);
                }

                Shape shapePlayB = null;
                Shape shapePos = null;
                string filename = FileName;
                string s1 = Shape.Name;
                // Name, file name and tags are saved now because the group they belong to is
                // dissolved below.
                Dictionary<string, string> tags = TagHelper.ToDictionary(Shape.Tags);

                if (Shape.Type == MsoShapeType.msoGroup)
                {
                    ShapeRange sr = Shape.Ungroup();
                    foreach (Shape s in sr)
                    {
                        if (s.Type == MsoShapeType.msoMedia || s.Type == MsoShapeType.msoPicture)
                        {
                            shapePlayB = s;
                        }
                        else
                        {
                            shapePos = s;
                        }
                    }
                }
                else
                {
                    shapePos = Shape;
                }

                // The old play member, including ClearSlot's hidden placeholder, is deleted so the
                // group holds only the position shape and the new play shape.
                if (shapePlayB != null)
                {
                    shapePlayB.Delete();
                }
                // Bringing the new shape to front before grouping puts it above the position shape
                // inside the group. BringPlayToFront then only decides where the whole group sits
                // among the slide's shapes.
                shapePlay.ZOrder(MsoZOrderCmd.msoBringToFront);
                ShapeRange range = slide.Shapes.Range(new object[] { shapePos.Name, shapePlay.Name });
                Shape = range.Group();
                Shape.Name = s1;
                if (!fillOptions.BringPlayToFront)
                    Shape.ZOrder(MsoZOrderCmd.msoSendToBack);

                TagHelper.ToTags(Shape.Tags, tags);
                FileName = filename;
                // Filled is set after the tags are restored, because the copied tags can carry an
                // older User.Filled value that would otherwise overwrite it.
                IsFilled = true;
                Marshal.ReleaseComObject(shapePlay);
                Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Same regrouping as the clipboard overload, but the play shape is the picture at
        /// imageFilePath, embedded at its own size. There is no name check and no background fill.
        /// </summary>
        internal void PastePlay(FillOptions fillOptions, string imageFilePath)
        {
            if (Shape != null)
            {
                DocumentWindow dw = PowerPointPlayBookController.Application.ActiveWindow;
                if (dw != null)
                {
                    Panes panes = dw.Panes;
                    Pane p = panes[2];
                    p.Activate();
                    dw.ViewType = PpViewType.ppViewNormal;
                    Marshal.ReleaseComObject(p);
                    Marshal.ReleaseComObject(panes);
                    Marshal.ReleaseComObject(dw);
                }

                Shapes shapes = slide.Shapes;
                Shape shapePlay = shapes.AddPicture(imageFilePath, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, -1, -1);
                try
                {
                    // The picture is embedded rather than linked, so the source file is removed
                    // right after insertion; a failed delete is ignored.
                    File.Delete(imageFilePath);
                }
                catch
                {
                }


                RectangleF size = GetSize(Shape, shapePlay, fillOptions.AlignPlay);
                shapePlay.LockAspectRatio = MsoTriState.msoTrue;
                shapePlay.Width = size.Width;
                shapePlay.Height = size.Height;
                shapePlay.Top = size.Top;
                shapePlay.Left = size.Left;

                Shape shapePlayB = null;
                Shape shapePos = null;
                string filename = FileName;
                string s1 = Shape.Name;
                Dictionary<string, string> tags = TagHelper.ToDictionary(Shape.Tags);

                if (Shape.Type == MsoShapeType.msoGroup)
                {
                    ShapeRange sr = Shape.Ungroup();
                    foreach (Shape s in sr)
                    {
                        if (s.Type == MsoShapeType.msoMedia || s.Type == MsoShapeType.msoPicture)
                        {
                            shapePlayB = s;
                        }
                        else
                        {
                            shapePos = s;
                        }
                    }
                }
                else
                {
                    shapePos = Shape;
                }

                if (shapePlayB != null)
                {
                    shapePlayB.Delete();
                }
                shapePlay.ZOrder(MsoZOrderCmd.msoBringToFront);
                ShapeRange range = slide.Shapes.Range(new object[] { shapePos.Name, shapePlay.Name });
                Shape = range.Group();
                Shape.Name = s1;
                if (!fillOptions.BringPlayToFront)
                    Shape.ZOrder(MsoZOrderCmd.msoSendToBack);

                TagHelper.ToTags(Shape.Tags, tags);
                FileName = filename;
                IsFilled = true;
                Marshal.ReleaseComObject(shapePlay);
                Marshal.ReleaseComObject(shapes);
            }
        }


        /// <summary>
        /// Exports all members of the slot group together as a PNG in the temp folder, named after
        /// filename's base name, so play.mp4 gives play.png. The export size is ten times the
        /// group's size in points, so a 120×90 slot exports at 1200 by 900. Returns null when Shape
        /// is null. It reads GroupItems, so Shape is expected to be a group.
        /// </summary>
        internal string ExtractImage(string filename)
        {
            string s = null;
            if (Shape != null)
            {
                GroupShapes men = Shape.GroupItems;
                int count = men.Count;
                object[] array = new object[count];
                // Range takes 1-based indexes, so the array holds 1 to count to select every
                // member.
                for (int j = 0; j < count; j++)
                {
                    array[j] = j + 1;
                }

                ShapeRange range = men.Range(array);
                s = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(filename) + ".png");
                range.Export(s, PpShapeFormat.ppShapeFormatPNG, (int)(Shape.Width * 10), (int)(Shape.Height * 10), PpExportMode.ppRelativeToSlide);
            }
            return s;
        }

        /// <summary>
        /// Inserts the image at FileName as an embedded picture at its own size and makes it the
        /// slot's play shape. If AddPicture returns null, the slot is left unchanged.
        /// </summary>
        internal void AddImage(FillOptions fillOptions)
        {
            if (Shape != null)
            {
                Shapes shapes = slide.Shapes;
                Shape shapePlay = shapes.AddPicture(FileName, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, -1, -1);

                if (shapePlay != null)
                {
                    RectangleF size = GetSize(Shape, shapePlay, fillOptions.AlignPlay);
                    shapePlay.LockAspectRatio = MsoTriState.msoTrue;
                    shapePlay.Width = size.Width;
                    shapePlay.Height = size.Height;
                    shapePlay.Top = size.Top;
                    shapePlay.Left = size.Left;
                    // Unlike the paste and media paths, the picture is sent to back before
                    // grouping, so it lies beneath the position shape inside the group.
                    shapePlay.ZOrder(MsoZOrderCmd.msoSendToBack);

                    Shape shapePlayB = null;
                    Shape shapePos = null;
                    string filename = FileName;
                    string s1 = Shape.Name;
                    Dictionary<string, string> tags = TagHelper.ToDictionary(Shape.Tags);

                    if (Shape.Type == MsoShapeType.msoGroup)
                    {
                        ShapeRange sr = Shape.Ungroup();
                        foreach (Shape s in sr)
                        {
                            if (s.Type == MsoShapeType.msoMedia || s.Type == MsoShapeType.msoPicture)
                            {
                                shapePlayB = s;
                            }
                            else
                            {
                                shapePos = s;
                            }
                        }
                    }
                    else
                    {
                        shapePos = Shape;
                    }

                    if (shapePlayB != null)
                    {
                        shapePlayB.Delete();
                    }
                    ShapeRange range = slide.Shapes.Range(new object[] { shapePos.Name, shapePlay.Name });

                    Shape = range.Group();
                    Shape.Name = s1;
                    if (!fillOptions.BringPlayToFront)
                        Shape.ZOrder(MsoZOrderCmd.msoSendToBack);

                    TagHelper.ToTags(Shape.Tags, tags);
                    FileName = filename;
                    IsFilled = true;
                }
                Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Turns the slot into a click target: the position shape gets a mouse-click hyperlink
        /// action whose address is FileName. The existing play member, if any, is regrouped with it
        /// and the tags are restored. The Filled flag is not changed.
        /// </summary>
        internal void AddThunder(FillOptions fillOptions)
        {
            if (Shape != null)
            {
                string s1 = Shape.Name;
                Dictionary<string, string> tags = TagHelper.ToDictionary(Shape.Tags);
                Shape shapePlayB = null;
                Shape shapePos = null;
                if (Shape.Type == MsoShapeType.msoGroup)
                {
                    ShapeRange sr = Shape.Ungroup();
                    for (int i = 1; i <= sr.Count; i++)
                    {
                        Shape s = sr[i];
                        if (s.Type == MsoShapeType.msoMedia || s.Type == MsoShapeType.msoPicture)
                        {
                            shapePlayB = s;
                        }
                        else
                        {
                            shapePos = s;
                        }
                    }
                    Marshal.ReleaseComObject(sr);
                }
                else
                {
                    shapePos = Shape;
                }

                ActionSetting actionSetting = shapePos.ActionSettings[PpMouseActivation.ppMouseClick];
                actionSetting.Action = PpActionType.ppActionHyperlink;
                Hyperlink hyperlink = actionSetting.Hyperlink;
                hyperlink.Address = this.FileName;
                Marshal.ReleaseComObject(hyperlink);
                Marshal.ReleaseComObject(actionSetting);

                if (shapePlayB != null)
                {
                    Shapes shapes = slide.Shapes;
                    ShapeRange range = shapes.Range(new object[] { shapePlayB.Name, shapePos.Name }); ;

                    Marshal.ReleaseComObject(Shape);
                    Shape = range.Group();
                    Shape.Name = s1;
                    TagHelper.ToTags(Shape.Tags, tags);
                    Marshal.ReleaseComObject(shapes);
                }
                else
                {
                    // Without a play member nothing is regrouped. The position shape itself
                    // becomes Shape and gets the saved name back.
                    Shape = shapePos;
                    Shape.Name = s1;
                }
            }
        }

        /// <summary>
        /// Inserts the media at FileName as the slot's play shape, fits it with GetSize and
        /// regroups it with the position shape. When PlayFullScreen is set, it also switches on
        /// full-screen playback. Nothing happens if AddMediaObject2 returns null.
        /// </summary>
        internal void AddMedia(FillOptions fillOptions)
        {
            if (Shape != null)
            {
                // By default the media is embedded; with LinkMedia it is linked instead, and the
                // two flags always take opposite values.
                MsoTriState lnk = MsoTriState.msoFalse;
                MsoTriState emd = MsoTriState.msoTrue;
                if (fillOptions.LinkMedia)
                {
                    lnk = MsoTriState.msoTrue;
                    emd = MsoTriState.msoFalse;
                }

                Shape shapePlay = slide.Shapes.AddMediaObject2(FileName, lnk, emd, 0, 0, -1, -1);
                if (shapePlay != null)
                {
                    if (fillOptions.RelativeLinkMedia)
                    {
                        // Only the bare file name is kept as the link source, dropping the folder
                        // part of FileName.
                        LinkFormat lf = shapePlay.LinkFormat;
                        lf.SourceFullName = Path.GetFileName(FileName);
                        Marshal.ReleaseComObject(lf);
                    }
                    // A GUID suffix makes the name unique on the slide. The by-name Range lookup
                    // below then selects this shape and not another shape with the same default
                    // name.
                    string newName = $"{shapePlay.Name}_{Guid.NewGuid()}";
                    shapePlay.Name = newName;
                    RectangleF size = GetSize(Shape, shapePlay, fillOptions.AlignPlay);

                    shapePlay.LockAspectRatio = MsoTriState.msoTrue;
                    shapePlay.Width = size.Width;
                    shapePlay.Height = size.Height;
                    shapePlay.Top = size.Top;
                    shapePlay.Left = size.Left;

                    shapePlay.ZOrder(MsoZOrderCmd.msoBringToFront);

                    Shape shapePlayB = null;
                    Shape shapePos = null;
                    string filename = FileName;
                    string gName = Shape.Name;
                    // This Tags object is released right after copying; a fresh one is fetched
                    // from the new group further down.
                    Tags tags0 = Shape.Tags;
                    Dictionary<string, string> tags = TagHelper.ToDictionary(tags0);
                    Marshal.ReleaseComObject(tags0);
                    if (Shape.Type == MsoShapeType.msoGroup)
                    {
                        ShapeRange sr = Shape.Ungroup();
                        foreach (Shape s in sr)
                        {
                            if (s.Type == MsoShapeType.msoMedia || s.Type == MsoShapeType.msoPicture)
                            {
                                shapePlayB = s;
                            }
                            else
                            {
                                shapePos = s;
                            }
                        }
                    }
                    else
                    {
                        shapePos = Shape;
                    }
                    if (shapePlayB != null)
                    {
                        shapePlayB.Delete();
                        Marshal.ReleaseComObject(shapePlayB);
                    }
                    Shapes shapes = slide.Shapes;
                    ShapeRange range = shapes.Range(new object[] { shapePos.Name, shapePlay.Name });
                    Marshal.ReleaseComObject(shapes);

                    Marshal.ReleaseComObject(Shape);
                    Shape = range.Group();
                    Shape.Name = gName;
                    if (!fillOptions.BringPlayToFront)
                        Shape.ZOrder(MsoZOrderCmd.msoSendToBack);
                    if (fillOptions.PlayFullScreen)
                    {
                        // The ribbon command is run with the media selected, so the first document
                        // window is moved to this slide and the media shape is selected before it.
                        Presentation p = slide.Parent;
                        DocumentWindows dws = p.Windows;
                        if (dws.Count > 0)
                        {
                            Application app = shapePlay.Application;
                            CommandBars cbs = app.CommandBars;
                            DocumentWindow dw = dws[1];
                            View view = dw.View;
                            view.GotoSlide(slide.SlideIndex);
                            shapePlay.Select();
                            // MoviePlayFullScreen is a toggle. Checking its pressed state first
                            // leaves an already enabled setting on instead of switching it off.
                            if (!cbs.GetPressedMso("MoviePlayFullScreen"))
                            {
                                cbs.ExecuteMso("MoviePlayFullScreen");
                            }
                            Marshal.ReleaseComObject(view);
                            Marshal.ReleaseComObject(dw);
                            Marshal.ReleaseComObject(cbs);
                            Marshal.ReleaseComObject(app);
                        }
                        Marshal.ReleaseComObject(dws);
                        Marshal.ReleaseComObject(p);
                    }

                    tags0 = Shape.Tags;
                    TagHelper.ToTags(tags0, tags);
                    Marshal.ReleaseComObject(tags0);

                    FileName = filename;
                    if (shapePos != null) Marshal.ReleaseComObject(shapePos);
                    Marshal.ReleaseComObject(shapePlay);

                    Marshal.ReleaseComObject(range);
                    // Set last, after the copied tags have been written back, so an older
                    // User.Filled value among them cannot overwrite it.
                    IsFilled = true;
                }
            }
        }
    }
}
