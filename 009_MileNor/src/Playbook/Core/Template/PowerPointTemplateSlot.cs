/*
 * Fills, clears and reads one template slot on a PowerPoint slide. Every operation goes through
 * WithShapes, which looks up the slide again by presentation id and slide id. It then finds the
 * slot's shapes by name and releases each COM object in a finally block. Fill removes the picture
 * named by the container's DrawingTag and places the new picture or video over the container. It
 * then writes the counter and title, records the fill on the base class, and copies play data into
 * the slot's and the slide's text shapes. Clear undoes this and ends with LoadState, which
 * re-reads the counter's and container's tags into the base state. Slot values are stored as tags
 * on the named shapes through WithShape.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MileNor.Core;

namespace MileNor.Playbook.Core.Template
{
    /// <summary>
    /// The PowerPoint side of a template slot: its shapes are found by name on the slide, its
    /// values are the shapes' tags, and a fill places the play's picture over the container.
    /// </summary>
    public class PowerPointTemplateSlot : TemplateSlot
    {
        /// <summary>
        /// Names the picture (or video) that a fill placed over the container, so a clear removes it.
        /// </summary>
        private const string DrawingTag = "User.MileNorDrawing";

        /// <summary>
        /// The application is used only to find the slide on each call; no Slide or Shapes object
        /// is kept between calls.
        /// </summary>
        private readonly _Application _app;
        private readonly ITemplate _template;

        /// <summary>
        /// Slide-level text shapes (play data key to shape name) that every fill of the slide writes.
        /// </summary>
        private readonly Dictionary<string, string> _playInfo = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Callers fill this map through the returned reference. Fill writes these shapes after the
        /// SlotPlayInfo shapes, so when both maps name the same shape, the slide-level value is
        /// written last.
        /// </summary>
        public Dictionary<string, string> PlayInfo => _playInfo;

        /// <summary>
        /// WithShapes uses FileId as the presentation id and Parent as the slide id to find the
        /// slide each time a shape is needed.
        /// </summary>
        public PowerPointTemplateSlot(_Application app, ITemplate template, string presentationId, int slideId, int index)
        {
            _app = app ?? throw new ArgumentNullException(nameof(app), "PowerPoint application instance cannot be null.");
            _template = template ?? throw new ArgumentNullException(nameof(template), "Template instance cannot be null.");
            FileId = presentationId ?? throw new ArgumentNullException(nameof(presentationId), "Presentation ID cannot be null.");
            // WithShapes casts Parent back to int when it looks up the slide.
            Parent = slideId;
            Index = index;
        }

        /// <summary>
        /// Each shape is looked up, changed and released before the next one is fetched. The steps
        /// all run inside one WithShapes call, so LoadState at the end sees the tags as they are
        /// after clearing.
        /// </summary>
        public override void Clear(bool select = false)
        {
            WithShapes(shapes =>
            {
                // The counter's Skipped tag is removed together with its text.
                if (shapes.TryGetShapeByName(Counter, out var counterShape))
                {
                    try
                    {
                        counterShape.ClearText();
                        counterShape.ClearTag(TemplateShapeTags.Skipped);
                    }
                    finally { Marshal.ReleaseComObject(counterShape); }
                }

                if (shapes.TryGetShapeByName(Title, out var titleShape))
                {
                    try
                    {
                        titleShape.ClearText();
                        // The title's ShapeTitleStyle tag names the picture that a styled fill
                        // placed; that picture is deleted and the tag cleared.
                        DeleteNamedShape(shapes, titleShape, TemplateShapeTags.ShapeTitleStyle);
                    }
                    finally { Marshal.ReleaseComObject(titleShape); }
                }

                if (shapes.TryGetShapeByName(Container, out var containerShape))
                {
                    try
                    {
                        // The base class's tags are cleared first, and then the placed picture or
                        // video named by DrawingTag is deleted.
                        foreach (string tag in TagsToClear)
                            containerShape.ClearTag(tag);
                        DeleteNamedShape(shapes, containerShape, DrawingTag);
                        if (select) containerShape.TrySelect();
                    }
                    finally { Marshal.ReleaseComObject(containerShape); }
                }

                // Only the slot's own play info shapes are emptied; the slide-level PlayInfo boxes
                // keep their text.
                foreach (var shapeName in SlotPlayInfo.Values)
                {
                    if (shapes.TryGetShapeByName(shapeName, out var shape))
                    {
                        try { shape.ClearText(); }
                        finally { Marshal.ReleaseComObject(shape); }
                    }
                }

                // LoadState runs inside the same WithShapes call, so the base state matches the
                // cleared tags.
                LoadState(shapes);
            });
        }

        protected override void Fill(ILibraryItem item, FillOptions fillOptions, int? counter = null)
        {
            // The generated fill item is disposed when Fill returns, which deletes its picture files
            // once they are on the slide.
            using var itemToAdd = item.GenerateFillItem(IsTitled, fillOptions, TemplateFilename, counter);
            // When no fill item can be made, a warning is shown and no shape or state of the slot
            // is touched.
            if (itemToAdd == null)
            {
                ServiceRegistry.MessageService.HandleWarning($"Could not generate the drawing from '{item.FilePath}'.");
                return;
            }

            // This overload returns before itemToAdd is disposed, so its files still exist while
            // PlaceOver and AddPicture insert them.
            Fill(item, itemToAdd, fillOptions, counter);
        }

        protected override void Fill(ILibraryItem item, FillItem itemToAdd, FillOptions fillOptions, int? counter = null)
        {
            // The options returned by the base class replace the caller's options for the rest of
            // the fill.
            fillOptions = GetBlankFillOptions(item, fillOptions);

            WithShapes(shapes =>
            {
                // Without a container shape no picture is placed, but the counter, title and
                // recorded state are still set.
                if (shapes.TryGetShapeByName(Container, out var containerShape))
                {
                    try
                    {
                        // A refill replaces the previous picture.
                        DeleteNamedShape(shapes, containerShape, DrawingTag);

                        // A video is placed from the item's own file rather than from the
                        // generated drawing. A blank item, or a drawing file that does not exist,
                        // leaves the container empty after the old picture is deleted. PlaceOver
                        // throws when the file is missing; the exception leaves the lambda, so
                        // none of the state below is set.
                        if (item.ItemType == "video")
                            PlaceOver(shapes, containerShape, item.FilePath, fillOptions, true);
                        else if (!itemToAdd.IsBlank && File.Exists(itemToAdd.Drawing))
                            PlaceOver(shapes, containerShape, itemToAdd.Drawing, fillOptions, false);
                    }
                    finally { Marshal.ReleaseComObject(containerShape); }
                }

                // The counter is written only when a number is given and the slot is numbered and
                // not skipped; otherwise the counter keeps its current text.
                if (counter.HasValue && IsNumbered && !IsNumberingSkipped && shapes.TryGetShapeByName(Counter, out var counterShape))
                {
                    try { counterShape.SetText(counter.Value.ToString()); }
                    finally { Marshal.ReleaseComObject(counterShape); }
                }

                // Every titled fill first deletes the previous title-style picture. A styled title
                // replaces the text with a picture centred in the title frame. The picture's name
                // is tagged on the title so that the next fill or Clear deletes it.
                if (IsTitled && shapes.TryGetShapeByName(Title, out var titleShape))
                {
                    try
                    {
                        DeleteNamedShape(shapes, titleShape, TemplateShapeTags.ShapeTitleStyle);
                        if (fillOptions.UsePlayTitleStyle && File.Exists(itemToAdd.TitleStyle))
                        {
                            titleShape.ClearText();
                            var picture = AddPicture(shapes, titleShape, itemToAdd.TitleStyle, "Center");
                            titleShape.SetTag(TemplateShapeTags.ShapeTitleStyle, picture);
                        }
                        else
                        {
                            // A null title is written as empty text.
                            titleShape.SetText(itemToAdd.Title ?? string.Empty);
                        }
                    }
                    finally { Marshal.ReleaseComObject(titleShape); }
                }
            });

            // The state is also set when the slide is not found, because WithShapes then runs
            // nothing and returns normally.
            Filename = item.FilePath;
            IsFilled = true;
            // Only ItemType "blank" marks the slot blank; a video or a play with a blank drawing
            // does not.
            IsBlank = item.ItemType == "blank";
            VideoInfo = itemToAdd.VideoInfo;

            // Each of the three known groups is copied to a string dictionary, and null values
            // stay null. A group that is absent leaves that property as it was.
            if (itemToAdd.PlayData != null)
            {
                if (itemToAdd.PlayData.TryGetValue("PlayData", out var playData))
                    PlayData = playData.ToDictionary(k => k.Key, v => v.Value?.ToString());
                if (itemToAdd.PlayData.TryGetValue("LantatraPlayData", out var lantatraPlayData))
                    LantatraPlayData = lantatraPlayData.ToDictionary(k => k.Key, v => v.Value?.ToString());
                if (itemToAdd.PlayData.TryGetValue("HudlIqPlayData", out var hudlIqPlayData))
                    HudlIqPlayData = hudlIqPlayData.ToDictionary(k => k.Key, v => v.Value?.ToString());

                // Each text shape of the slot, and of the slide, shows its play data key: the exact
                // key first, then the key without its prefix ("Play.formation" as "formation").
                WithShapes(shapes =>
                {
                    // Every group in PlayData is searched, including ones not named above. A key
                    // found in a later group overwrites the text that an earlier group wrote to
                    // the same shape.
                    foreach (var group in itemToAdd.PlayData.Values)
                    {
                        foreach (var shapeMap in SlotPlayInfo.Concat(PlayInfo))
                        {
                            // The shape is looked up only when a value exists, so shapes whose key
                            // has no value keep their old text.
                            if (TryGetPlayValue(group, shapeMap.Key, out var value) && shapes.TryGetShapeByName(shapeMap.Value, out var shape))
                            {
                                try { shape.SetText(value.ToString()); }
                                finally { Marshal.ReleaseComObject(shape); }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Unlike Fill, this ignores IsNumbered and the skip flag; UpdateNumbering in SlotTemplate
        /// checks those before calling. A null number empties the counter. The result is true only
        /// when the counter shape was found.
        /// </summary>
        public override bool TrySetNumber(int? number)
        {
            bool result = false;
            WithShapes(shapes =>
            {
                if (shapes.TryGetShapeByName(Counter, out var counterShape))
                {
                    try
                    {
                        counterShape.SetText(number.HasValue ? number.Value.ToString() : "");
                        result = true;
                    }
                    finally { Marshal.ReleaseComObject(counterShape); }
                }
            });
            return result;
        }

        /// <summary>
        /// Gives -1 when the container is unnamed, or when the container or slide cannot be found.
        /// It gives 1 when the container's DrawingTag names a shape that still exists, and 0
        /// otherwise.
        /// </summary>
        public override int MemberShapeCount
        {
            get
            {
                if (string.IsNullOrEmpty(Container))
                    return -1;

                int count = -1;
                WithShapes(shapes =>
                {
                    if (shapes.TryGetShapeByName(Container, out var containerShape))
                    {
                        try
                        {
                            var drawing = containerShape.GetTag(DrawingTag);
                            // Release always returns true, so it only frees the drawing shape
                            // inside the condition; short-circuiting calls it only when the shape
                            // was found.
                            count = !string.IsNullOrEmpty(drawing) && shapes.TryGetShapeByName(drawing, out var drawingShape) && Release(drawingShape) ? 1 : 0;
                        }
                        finally { Marshal.ReleaseComObject(containerShape); }
                    }
                });
                return count;
            }
        }

        /// <summary>
        /// Null when the slide or the title shape is not found.
        /// </summary>
        protected override string GetTitleText()
        {
            string text = null;
            WithShapes(shapes =>
            {
                if (shapes.TryGetShapeByName(Title, out var titleShape))
                {
                    try { text = titleShape.GetText(); }
                    finally { Marshal.ReleaseComObject(titleShape); }
                }
            });
            return text;
        }

        protected override void ToVideo(string videoFilePath, FillOptions fillOptions)
        {
            WithShapes(shapes =>
            {
                if (IsTitled && shapes.TryGetShapeByName(Title, out var titleShape))
                {
                    // For example, a Filename of "plays/Trips Right.pdf" gives the title "Trips
                    // Right".
                    try { titleShape.SetText(Path.GetFileNameWithoutExtension(Filename)); }
                    finally { Marshal.ReleaseComObject(titleShape); }
                }

                if (shapes.TryGetShapeByName(Container, out var containerShape))
                {
                    try
                    {
                        DeleteNamedShape(shapes, containerShape, DrawingTag);
                        // The old picture is deleted before PlaceOver checks that the video file
                        // exists, so a missing file leaves the container empty and throws.
                        PlaceOver(shapes, containerShape, videoFilePath, fillOptions, true);
                    }
                    finally { Marshal.ReleaseComObject(containerShape); }
                }
            });
        }

        protected override string GetStringValue(string shapeName, string key)
        {
            string result = null;
            // Null when either name is empty or the slide or shape is missing; WithShape then
            // never runs the action.
            WithShape(shapeName, key, shape => result = shape.GetTag(key));
            return result;
        }

        protected override string GetJsonValue(string shapeName, string key)
        {
            string result = null;
            WithShape(shapeName, key, shape => result = shape.GetJsonTag(key));
            return result;
        }

        protected override Dictionary<string, string> GetValues(string shapeName)
        {
            var result = new Dictionary<string, string>();
            // The "*" key only passes WithShape's empty-key check. An empty dictionary is returned
            // when the shape is not found.
            WithShape(shapeName, "*", shape => result = shape.TagsToDictionary());
            return result;
        }

        protected override void SetValue(string shapeName, string key, string value)
        {
            WithShape(shapeName, key, shape =>
            {
                // A null value removes the tag instead of storing an empty value.
                if (value == null) shape.ClearTag(key);
                else shape.SetTag(key, value);
            });
        }

        protected override void SetJsonValue(string shapeName, string key, string value)
        {
            WithShape(shapeName, key, shape => shape.SetJsonTag(key, value));
        }

        /// <summary>
        /// A shape is the slot's when it is one of its named shapes or the picture a fill placed,
        /// or when its centre lies within the container.
        /// </summary>
        protected override bool IsSlotShapeInternal(string shapeName)
        {
            // The named-shape checks below need no COM calls, so they run before the slide is
            // opened.
            if (string.IsNullOrEmpty(Container) || string.IsNullOrEmpty(shapeName))
                return false;

            if (shapeName == Container || shapeName == Counter || shapeName == Title || SlotPlayInfo.Values.Contains(shapeName))
                return true;

            bool result = false;
            WithShapes(shapes =>
            {
                if (!shapes.TryGetShapeByName(Container, out var containerShape))
                    return;
                try
                {
                    // The placed picture or video is matched by the name tagged on the container,
                    // wherever it lies on the slide.
                    if (containerShape.GetTag(DrawingTag) == shapeName)
                    {
                        result = true;
                    }
                    else if (shapes.TryGetShapeByName(shapeName, out var shape))
                    {
                        try
                        {
                            // A shape that is another slot's part is never claimed by position.
                            if (!string.IsNullOrEmpty(shape.GetTag(TemplateShapeTags.ShapeType)))
                                return;

                            // Edges count as inside. For example, a shape with Left 100 and Width
                            // 40 has centerX 120, which lies within a container with Left 50 and
                            // Width 100 (50 to 150).
                            float centerX = shape.Left + shape.Width / 2;
                            float centerY = shape.Top + shape.Height / 2;
                            result = centerX >= containerShape.Left && centerX <= containerShape.Left + containerShape.Width
                                && centerY >= containerShape.Top && centerY <= containerShape.Top + containerShape.Height;
                        }
                        finally { Marshal.ReleaseComObject(shape); }
                    }
                }
                finally { Marshal.ReleaseComObject(containerShape); }
            });
            return result;
        }

        /// <summary>
        /// Captures the counter's and the container's tags.
        /// </summary>
        internal void LoadState(Shapes shapes)
        {
            // Unlike Clear, this skips the lookup when a name is empty.
            if (!string.IsNullOrEmpty(Counter) && shapes.TryGetShapeByName(Counter, out var counterShape))
            {
                try { InitializeCounterValues(counterShape.TagsToDictionary()); }
                finally { Marshal.ReleaseComObject(counterShape); }
            }

            if (!string.IsNullOrEmpty(Container) && shapes.TryGetShapeByName(Container, out var containerShape))
            {
                try { InitializeContainerValues(containerShape.TagsToDictionary()); }
                finally { Marshal.ReleaseComObject(containerShape); }
            }
        }

        /// <summary>
        /// Puts the picture (or video) over the container, fitted by the play alignment, and tags
        /// the container with its name.
        /// </summary>
        private void PlaceOver(Shapes shapes, Shape containerShape, string filePath, FillOptions fillOptions, bool video)
        {
            // The file is checked before anything is inserted. Callers have already deleted the
            // previous picture by this point.
            if (!File.Exists(filePath))
                throw new InvalidOperationException($"The file {filePath} does not exist.");

            // The container is tagged with the new shape's name, which later lets Clear, refill
            // and MemberShapeCount find it.
            string name = video ? AddVideo(shapes, containerShape, filePath, fillOptions.AlignPlay) : AddPicture(shapes, containerShape, filePath, fillOptions.AlignPlay);
            containerShape.SetTag(DrawingTag, name);

            if (shapes.TryGetShapeByName(name, out var placed))
            {
                try
                {
                    // msoSendToBack puts the shape behind every shape on the slide, the container
                    // included; msoBringToFront puts it above them all.
                    if (fillOptions.SendPlayToBack)
                        placed.ZOrder(MsoZOrderCmd.msoSendToBack);
                    else
                        placed.ZOrder(MsoZOrderCmd.msoBringToFront);
                }
                finally { Marshal.ReleaseComObject(placed); }
            }
        }

        private static string AddPicture(Shapes shapes, Shape frame, string filePath, string align)
        {
            Shape picture = null;
            try
            {
                // LinkToFile false and SaveWithDocument true embed a copy, so the picture survives
                // the generated file being deleted. It is inserted at native size at the frame's
                // top-left corner, then resized by FitTo.
                picture = shapes.AddPicture(filePath, MsoTriState.msoFalse, MsoTriState.msoTrue, frame.Left, frame.Top);
                FitTo(picture, frame, align);
                return picture.Name;
            }
            finally
            {
                if (picture != null) Marshal.ReleaseComObject(picture);
            }
        }

        private static string AddVideo(Shapes shapes, Shape frame, string filePath, string align)
        {
            Shape video = null;
            try
            {
                // Embedded in the same way as pictures, so the video stays on the slide without
                // its source file.
                video = shapes.AddMediaObject2(filePath, MsoTriState.msoFalse, MsoTriState.msoTrue, frame.Left, frame.Top);
                FitTo(video, frame, align);
                return video.Name;
            }
            finally
            {
                if (video != null) Marshal.ReleaseComObject(video);
            }
        }

        private static void FitTo(Shape shape, Shape frame, string align)
        {
            // SizePositionHelper.GetSize works out the final rectangle from the frame, the shape's
            // inserted size and the alignment.
            var bounds = SizePositionHelper.GetSize(new RectangleF(frame.Left, frame.Top, frame.Width, frame.Height), new SizeF(shape.Width, shape.Height), align);
            // With the aspect ratio locked, setting Width would rescale Height. Unlocking it lets
            // the computed bounds apply exactly.
            shape.LockAspectRatio = MsoTriState.msoFalse;
            shape.Left = bounds.Left;
            shape.Top = bounds.Top;
            shape.Width = bounds.Width;
            shape.Height = bounds.Height;
        }

        /// <summary>
        /// Deletes the shape whose name the tag holds, and the tag.
        /// </summary>
        private static void DeleteNamedShape(Shapes shapes, Shape owner, string tag)
        {
            // The tag is cleared even when it is empty or names a shape that no longer exists.
            var name = owner.GetTag(tag);
            if (!string.IsNullOrEmpty(name) && shapes.TryGetShapeByName(name, out var shape))
            {
                try { shape.Delete(); }
                finally { Marshal.ReleaseComObject(shape); }
            }
            owner.ClearTag(tag);
        }

        /// <summary>
        /// The exact key is tried first. If it is missing, the key is split at its first dot:
        /// "Play.formation" falls back to "formation", and "A.B.C" to "B.C". A key without a dot
        /// has no fallback. Null values count as missing.
        /// </summary>
        private static bool TryGetPlayValue(Dictionary<string, object> group, string key, out object value)
        {
            if (group.TryGetValue(key, out value) && value != null)
                return true;

            var parts = key.Split(new[] { '.' }, 2);
            return parts.Length == 2 && group.TryGetValue(parts[1], out value) && value != null;
        }

        /// <summary>
        /// It returns true so that it can release a shape inside a boolean expression.
        /// </summary>
        private static bool Release(Shape shape)
        {
            if (shape != null) Marshal.ReleaseComObject(shape);
            return true;
        }

        private void WithShape(string shapeName, string key, Action<Shape> action)
        {
            // An empty name or key skips the slide lookup entirely, leaving the caller's result at
            // its default.
            if (string.IsNullOrEmpty(shapeName) || string.IsNullOrEmpty(key))
                return;

            WithShapes(shapes =>
            {
                if (shapes.TryGetShapeByName(shapeName, out var shape))
                {
                    try { action(shape); }
                    finally { Marshal.ReleaseComObject(shape); }
                }
            });
        }

        /// <summary>
        /// Runs the action on the shapes of the slot's slide, found by presentation and slide id.
        /// </summary>
        private void WithShapes(Action<Shapes> action)
        {
            Slide slide = null;
            Shapes shapes = null;
            try
            {
                // When the slide is not found, the action does not run and no error is raised.
                slide = _app.GetSlideById(FileId, (int)Parent);
                if (slide != null)
                {
                    shapes = slide.Shapes;
                    action(shapes);
                }
            }
            finally
            {
                // Shapes is released before the slide it came from. This also happens when the
                // action throws, and the exception is then passed on.
                if (shapes != null) Marshal.ReleaseComObject(shapes);
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }
    }
}
