/*
 * Extension methods that drive PowerPoint through COM interop. They find the active slide, add and
 * clear slides, group and ungroup shapes, read and write speaker notes, store JSON in slide tags,
 * and read, replace, rotate and export slide backgrounds. Most methods fetch intermediate COM
 * objects into locals declared before a try block and release them with Marshal.ReleaseComObject
 * in finally, usually in reverse order of acquisition. Slides and shapes that a method returns are
 * left for the caller to release. Several methods build on each other: the note writers use the
 * private GetNoteShape, the JSON tag helpers go through SetTag, GetJsonTag and ClearTag with
 * JsonTagHelper encoding, FlipPlay calls HasBackgroundImage and RotateBackground, and the
 * two-output TryExtractBackgroundImage wraps the single-output one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Helpers;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;
namespace MileNor.Core.Extensions;

public static class PowerPointSlideExtensions
{
    /// <summary>
    /// Appends a blank-layout slide after the last slide of the active presentation and returns it.
    /// The caller owns the returned Slide, while the Presentation and Slides objects fetched here
    /// are released before returning. Throws InvalidOperationException when
    /// TryGetActivePresentation finds nothing.
    /// </summary>
    public static Slide AddBlankSlide(this Microsoft.Office.Interop.PowerPoint._Application application)
    {
        Presentation presentation = null;
        Slides slides = null;

        try
        {
            if (!application.TryGetActivePresentation(out presentation))
            {
                throw new InvalidOperationException("No active presentation found.");
            }
            slides = presentation.Slides;
            // Index Count + 1 places the slide at the end; with 5 slides the new one becomes slide
            // 6.
            return slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);
        }
        finally
        {
            if (slides != null)
            {
                Marshal.ReleaseComObject(slides);
            }

            if (presentation != null)
            {
                Marshal.ReleaseComObject(presentation);
            }
        }
    }

    /// <summary>
    /// Tries up to three times to read the slide shown in the active window. A COMException in any
    /// step, such as reading View.Slide while no slide is shown, triggers a retry after 100 ms, and
    /// the third failure returns false. Unlike GetActiveSlide, it returns whatever View.Slide
    /// yields without checking which pane ended up active. With force false the pane is never
    /// switched.
    /// </summary>
    public static bool TryGetActiveSlide(this Microsoft.Office.Interop.PowerPoint._Application application, out Slide slide, bool force = true)
    {
        slide = null;

        // Three attempts with two 100 ms sleeps between them, so the worst case waits about 200 ms
        // plus the time of the COM calls.
        for (int attempt = 0; attempt < 3; attempt++)
        {
            DocumentWindow window = null;
            Panes panes = null;
            View view = null;

            try
            {
                window = application.ActiveWindow;
                // With no window there is no slide to find, so this returns at once instead of
                // retrying.
                if (window == null)
                    return false;

                view = window.View;

                // Activate slide pane if needed
                if (window.ViewType == PpViewType.ppViewNormal &&
                    window.ActivePane.ViewType != PpViewType.ppViewSlide &&
                    force)
                {
                    panes = window.Panes;
                    panes[2].Activate();
                }

                slide = view.Slide;

                return true;
            }
            catch (COMException)
            {
                if (attempt == 2)
                    return false;

                Thread.Sleep(100);
            }
            finally
            {
                // Window, pane collection and view are released on every path, including before
                // each retry, so every attempt works with freshly fetched objects.
                if (view != null)
                    Marshal.ReleaseComObject(view);
                if (panes != null)
                    Marshal.ReleaseComObject(panes);
                if (window != null)
                    Marshal.ReleaseComObject(window);
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the same retry loop as TryGetActiveSlide but signals failure with null. It only returns
    /// a slide when the active pane really is the slide pane after the optional activation. In any
    /// other pane, or with force false while another pane is active, it returns null without
    /// retrying. The returned Slide belongs to the caller.
    /// </summary>
    public static Slide GetActiveSlide(this Microsoft.Office.Interop.PowerPoint._Application application, bool force = true)
    {
        for (int attempt = 0; attempt < 3; attempt++)
        {
            DocumentWindow window = null;
            Panes panes = null;
            View view = null;

            try
            {
                window = application.ActiveWindow;
                if (window == null)
                    return null;
                view = window.View;
                // Activate slide pane if needed
                if (window.ViewType == PpViewType.ppViewNormal &&
                    window.ActivePane.ViewType != PpViewType.ppViewSlide &&
                    force)
                {
                    panes = window.Panes;
                    panes[2].Activate();
                }
                // Only return slide if pane is actually showing it
                if (window.ActivePane.ViewType == PpViewType.ppViewSlide)
                {
                    return view.Slide;
                }

                // A non-slide pane is not treated as an error, so this leaves the loop at once
                // rather than retrying.
                return null;
            }
            catch (COMException)
            {
                if (attempt == 2)
                    return null;

                Thread.Sleep(100);
            }
            finally
            {
                if (view != null)
                    Marshal.ReleaseComObject(view);
                if (panes != null)
                    Marshal.ReleaseComObject(panes);
                if (window != null)
                    Marshal.ReleaseComObject(window);
            }
        }

        return null;
    }


    /// <summary>
    /// Collects the name of every shape in the range, optionally renaming each shape first. All
    /// shapes are gathered into a list before any renaming, so every COM reference taken is
    /// released by the finally block. An empty range yields an empty list.
    /// </summary>
    public static IEnumerable<string> GetRangeNames(this ShapeRange shapeRange, bool unique = false)
    {
        var shapeNames = new List<string>();
        var shapes = new List<Shape>();

        try
        {
            for (var i = 1; i <= shapeRange.Count; i++)
            {
                shapes.Add(shapeRange[i]);
            }

            foreach (var pastedShape in shapes)
            {
                // With unique set, the "N" GUID format adds 32 hex digits without hyphens, so
                // "Rectangle 3" becomes "Rectangle 3_" followed by those digits.
                if (unique)
                {
                    // append unique id to avoid shape name clash (e.g. clash when groups imported multiple times)
                    string newName = $"{pastedShape.Name}_{Guid.NewGuid():N}";
                    pastedShape.Name = newName;
                    // The name is read back from the shape rather than taken from newName, so the
                    // list holds what PowerPoint stored.
                    shapeNames.Add(pastedShape.Name);
                }
                else
                {
                    shapeNames.Add(pastedShape.Name);
                }
            }
        }
        finally
        {
            // Only the shape wrappers are released; the returned names are plain strings and
            // remain usable.
            foreach (var pastedShape in shapes)
            {
                Marshal.ReleaseComObject(pastedShape);
            }
        }

        return shapeNames;
    }

    /// <summary>
    /// Groups the pasted shapes together with the target shape and returns the new group, selected
    /// on the slide, or null when fewer than two shapes resolve. The pasted shapes get unique
    /// suffixes first, so resolving them by name through Shapes.Range picks exactly these shapes.
    /// The caller owns the returned group; the intermediate range, parent group and shapes
    /// collection are released here.
    /// </summary>
    public static Shape GroupShapes(this Slide slide, ShapeRange pastedShapes, Shape shape)
    {
        Shapes shapes = null;
        ShapeRange range = null;
        Shape parent = null;
        Shape result = null;

        try
        {
            var shapeNames = pastedShapes.GetRangeNames(unique: true).ToList();

            // When the target is a group child, its parent group joins the new group instead.
            var targetForMembership = shape;
            if (shape.Child == MsoTriState.msoTrue)
            {
                parent = shape.ParentGroup;
                targetForMembership = parent;
            }

            // Keeps the same name from being listed twice when the target is itself one of the
            // pasted shapes.
            if (!shapeNames.Contains(targetForMembership.Name))
            {
                shapeNames.Add(targetForMembership.Name);
            }

            shapes = slide.Shapes;
            // Names are resolved across the whole slide; for example, two pasted shapes plus the
            // target give three names and a range of three.
            range = shapes.Range(shapeNames.ToArray());

            // PowerPoint throws on Group() with fewer than two shapes.
            if (range.Count < 2)
            {
                var logger = ServiceRegistry.AddInLogService;
                if (logger.IsDebugEnabled)
                {
                    logger.AddDebug(
                        "GroupShapes skipped: the names resolved to fewer than two shapes.",
                        new
                        {
                            Names = string.Join(", ", shapeNames),
                            ResolvedCount = range.Count,
                            ParentAliased = shape.Child == MsoTriState.msoTrue
                        });
                }

                // Example: an empty pasted range plus the target gives one name, a range of one,
                // and this null return.
                return null;
            }

            result = range.Group();
            result.Select(MsoTriState.msoTrue);
            return result;
        }
        finally
        {
            if (range != null)
            {
                Marshal.ReleaseComObject(range);
            }

            if (parent != null)
            {
                Marshal.ReleaseComObject(parent);
            }

            if (shapes != null)
            {
                Marshal.ReleaseComObject(shapes);
            }
        }
    }

    /// <summary>
    /// Returns the first body placeholder on the slide's notes page, or null if there is none.
    /// Shapes that do not match are released inside the loop. The returned shape is not released,
    /// so each caller must release it.
    /// </summary>
    private static Shape GetNoteShape(this Slide slide)
    {
        SlideRange notesPage = null;
        Shapes shapes = null;

        try
        {
            notesPage = slide.NotesPage;
            shapes = notesPage.Shapes;

            for (var i = 1; i <= shapes.Count; i++)
            {
                var shape = shapes[i];
                // The && short-circuit means PlaceholderFormat is read only on shapes whose Type
                // is placeholder.
                if (shape.Type == MsoShapeType.msoPlaceholder && shape.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderBody)
                {
                    return shape;
                }
                Marshal.ReleaseComObject(shape);
            }

            return null;
        }
        finally
        {

            if (shapes != null)
            {
                Marshal.ReleaseComObject(shapes);
            }

            if (notesPage != null)
            {
                Marshal.ReleaseComObject(notesPage);
            }
        }
    }
    /// <summary>
    /// Replaces the speaker notes with the given text and does nothing when the notes page has no
    /// body placeholder. The text is written twice: first through the SetText helper, then directly
    /// through TextRange.Text when the shape has a text frame. When it has one, the final content
    /// therefore comes from the TextRange assignment.
    /// </summary>
    public static void SetSlideNote(this Slide slide, string note)
    {
        Shape shape = null;
        TextFrame textFrame = null;
        TextRange textRange = null;
        try
        {
            shape = slide.GetNoteShape();
            if (shape == null) return;
            shape.SetText(note);
            if (shape.HasTextFrame == MsoTriState.msoTrue)
            {
                textFrame = shape.TextFrame;
                textRange = textFrame.TextRange;
                textRange.Text = note;
            }
        }
        finally
        {
            if (textRange != null)
            {
                Marshal.ReleaseComObject(textRange);
            }

            if (textFrame != null)
            {
                Marshal.ReleaseComObject(textFrame);
            }

            if (shape != null)
            {
                Marshal.ReleaseComObject(shape);
            }
        }
    }

    /// <summary>
    /// Writes the note once. When the shape has a text frame the text goes directly through
    /// TextRange.Text; otherwise it goes through the SetText helper. Does nothing when no notes
    /// body placeholder exists.
    /// </summary>
    public static void SetSlideNoteFast(this Slide slide, string note)
    {
        Shape shape = null;
        TextFrame textFrame = null;
        TextRange textRange = null;
        try
        {
            shape = slide.GetNoteShape();
            if (shape == null) return;

            if (shape.HasTextFrame == MsoTriState.msoTrue)
            {
                textFrame = shape.TextFrame;
                textRange = textFrame.TextRange;
                textRange.Text = note;
            }
            else
            {
                shape.SetText(note);
            }
        }
        finally
        {
            if (textRange != null)
            {
                Marshal.ReleaseComObject(textRange);
            }

            if (textFrame != null)
            {
                Marshal.ReleaseComObject(textFrame);
            }

            if (shape != null)
            {
                Marshal.ReleaseComObject(shape);
            }
        }
    }
    /// <summary>
    /// Writes the notes body by calling FormatOne with note as its argument. If the notes already
    /// hold text, FormatOne is called on that existing text; otherwise it is called on format.
    /// Nothing happens when there is no body placeholder or it has no text frame.
    /// </summary>
    public static void AddFormattedNote(this Slide slide, string note, string format)
    {
        Shape shape = null;
        TextFrame textFrame = null;
        TextRange textRange = null;
        try
        {

            shape = slide.GetNoteShape();
            if (shape != null && shape.HasTextFrame == MsoTriState.msoTrue)
            {
                textFrame = shape.TextFrame;
                textRange = textFrame.TextRange;
                string text = textRange.Text;
                // Null or empty existing text falls back to the supplied format, so a later call
                // works on whatever an earlier call wrote.
                if (!string.IsNullOrEmpty(text))
                {
                    textRange.Text = text.FormatOne(note);
                }
                else
                {
                    textRange.Text = format.FormatOne(note);
                }
            }
        }
        finally
        {
            if (textRange != null)
            {
                Marshal.ReleaseComObject(textRange);
            }

            if (textFrame != null)
            {
                Marshal.ReleaseComObject(textFrame);
            }

            if (shape != null)
            {
                Marshal.ReleaseComObject(shape);
            }
        }
    }

    /// <summary>
    /// Returns the speaker notes text, or null when the slide has no notes page, no body
    /// placeholder, or no text frame on that placeholder. It repeats GetNoteShape's search inline
    /// so the found shape is released in the same finally block as the text objects.
    /// </summary>
    public static string GetSlideNote(this Slide slide)
    {
        // HasNotesPage is checked before NotesPage is read, so a slide without notes returns null
        // without touching the notes page.
        if (slide.HasNotesPage != MsoTriState.msoTrue)
        {
            return null;
        }
        SlideRange notesPage = null;
        Shapes shapes = null;
        Shape notesShape = null;
        TextFrame textFrame = null;
        TextRange textRange = null;

        try
        {
            notesPage = slide.NotesPage;
            shapes = notesPage.Shapes;
            for (var i = 1; i <= shapes.Count; i++)
            {
                var shape = shapes[i];
                if (shape.Type == MsoShapeType.msoPlaceholder && shape.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderBody)
                {
                    notesShape = shape;
                    break;
                }
                // Shapes that do not match are released at once; the match is kept in notesShape
                // and released in finally.
                Marshal.ReleaseComObject(shape);
            }

            if (notesShape == null)
            {
                return null;
            }
            if (notesShape.HasTextFrame == MsoTriState.msoTrue)
            {
                textFrame = notesShape.TextFrame;
                textRange = textFrame.TextRange;
                return textRange.Text;
            }

            return null;
        }
        finally
        {

            if (textRange != null)
            {
                Marshal.ReleaseComObject(textRange);
            }

            if (textFrame != null)
            {
                Marshal.ReleaseComObject(textFrame);
            }

            if (notesShape != null)
            {
                Marshal.ReleaseComObject(notesShape);
            }

            if (shapes != null)
            {
                Marshal.ReleaseComObject(shapes);
            }

            if (notesPage != null)
            {
                Marshal.ReleaseComObject(notesPage);
            }
        }
    }

    /// <summary>
    /// Reports whether the slide holds nothing but content-free placeholders. It first requires
    /// every shape to be a placeholder, by comparing the two counts. It then checks each
    /// placeholder in turn and stops at the first one that carries content. A slide with no shapes
    /// at all counts as empty.
    /// </summary>
    public static bool IsSlideEmpty(this Slide slide)
    {
        Shapes shapes = null;
        Placeholders shapePlaceholders = null;
        Shape placeholder = null;

        try
        {

            shapes = slide.Shapes;
            shapePlaceholders = shapes.Placeholders;
            // Example: 3 shapes and 2 placeholders means one shape is not a placeholder, so the
            // result is false and the loop is skipped.
            var isEmpty = shapes.Count == shapePlaceholders.Count;
            if (isEmpty)
            {
                for (var i = 1; i <= shapePlaceholders.Count; i++)
                {
                    placeholder = shapePlaceholders[i];
                    // A placeholder counts as empty only if it has no text (or no text frame), is
                    // meant to hold an AutoShape, and has no chart, SmartArt or table. For
                    // example, a title placeholder with typed text fails the first test and makes
                    // the slide non-empty.
                    if (!((placeholder.HasTextFrame != MsoTriState.msoTrue || placeholder.TextFrame.HasText != MsoTriState.msoTrue) &&
                        placeholder.PlaceholderFormat.ContainedType == MsoShapeType.msoAutoShape &&
                        placeholder.HasChart != MsoTriState.msoTrue &&
                        placeholder.HasSmartArt != MsoTriState.msoTrue) ||
                        placeholder.HasTable == MsoTriState.msoTrue)
                    {
                        isEmpty = false;
                    }

                    Marshal.ReleaseComObject(placeholder);
                    // Clearing the variable after release keeps the finally block from releasing
                    // the same placeholder a second time.
                    placeholder = null;
                    if (!isEmpty)
                    {
                        break;
                    }
                }
            }

            return isEmpty;
        }
        finally
        {
            if (placeholder != null)
            {
                Marshal.ReleaseComObject(placeholder);
            }

            if (shapePlaceholders != null)
            {
                Marshal.ReleaseComObject(shapePlaceholders);
            }

            if (shapes != null)
            {
                Marshal.ReleaseComObject(shapes);
            }
        }
    }
    /// <summary>
    /// Deletes every shape on the slide, placeholders included.
    /// </summary>
    public static void ClearSlide(this Slide slide)
    {
        var shapes = slide.Shapes;
        try
        {
            // Walks from the last index down because each Delete shrinks the collection. With 3
            // shapes it deletes indices 3, 2 and 1, whereas counting up would shift shapes under
            // the loop index.
            for (var i = shapes.Count; i >= 1; i--)
            {
                var shape = shapes[i];
                try
                {
                    shape.Delete();
                }
                finally
                {
                    if (shape != null) Marshal.ReleaseComObject(shape);
                }
            }
        }
        finally
        {
            if (shapes != null) Marshal.ReleaseComObject(shapes);
        }
    }
    /// <summary>
    /// Sets the picture at the given file path as this slide's own background fill.
    /// </summary>
    public static void ApplyBackground(this Slide slide, string background)
    {
        ShapeRange shapes = null;
        FillFormat toFill = null;

        try
        {
            // Detaching from the master first makes the fill below belong to this slide instead of
            // coming from the master.
            slide.FollowMasterBackground = MsoTriState.msoFalse;
            shapes = slide.Background;
            toFill = shapes.Fill;
            toFill.UserPicture(background);
            toFill.Visible = MsoTriState.msoTrue;
        }
        finally
        {

            if (toFill != null)
            {
                Marshal.ReleaseComObject(toFill);
            }

            if (shapes != null)
            {
                Marshal.ReleaseComObject(shapes);
            }
        }
    }

    /// <summary>
    /// Copies the fore colour, back colour and transparency of from's background fill onto to's
    /// background, after detaching to from its master. Only those three values are copied, so the
    /// source's fill type, gradient or picture is not carried over. Every colour, fill and
    /// background object is released in reverse order of acquisition.
    /// </summary>
    public static void ApplyBackground(this Slide to, Slide from)
    {
        ShapeRange tos = null;
        ShapeRange froms = null;
        FillFormat fromFill = null;
        FillFormat toFill = null;
        ColorFormat fromFore = null;
        ColorFormat toFore = null;
        ColorFormat fromBack = null;
        ColorFormat toBack = null;
        try
        {
            to.FollowMasterBackground = MsoTriState.msoFalse;

            froms = from.Background;
            fromFill = froms.Fill;
            fromFore = fromFill.ForeColor;
            fromBack = fromFill.BackColor;

            tos = to.Background;
            toFill = tos.Fill;
            toFore = toFill.ForeColor;
            toBack = toFill.BackColor;

            toFore.RGB = fromFore.RGB;
            toBack.RGB = fromBack.RGB;
            toFill.Transparency = fromFill.Transparency;
        }
        finally
        {

            if (toBack != null)
            {
                Marshal.ReleaseComObject(toBack);
            }

            if (toFore != null)
            {
                Marshal.ReleaseComObject(toFore);
            }

            if (toFill != null)
            {
                Marshal.ReleaseComObject(toFill);
            }

            if (tos != null)
            {
                Marshal.ReleaseComObject(tos);
            }

            if (fromBack != null)
            {
                Marshal.ReleaseComObject(fromBack);
            }

            if (fromFore != null)
            {
                Marshal.ReleaseComObject(fromFore);
            }

            if (fromFill != null)
            {
                Marshal.ReleaseComObject(fromFill);
            }

            if (froms != null)
            {
                Marshal.ReleaseComObject(froms);
            }
        }
    }

    /// <summary>
    /// Builds a map from shape name to that shape's tags for every shape in the collection, leaving
    /// out shapes that have no tags. Both levels compare keys ignoring case, so shapes named "Box"
    /// and "box" share one entry, and the later shape's tags replace the earlier ones.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> GetAllShapesTags(this Shapes shapes)
    {
        var result = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        for (var i = 1; i <= shapes.Count; i++)
        {
            Shape shape = null;
            try
            {
                shape = shapes[i];
                var shapeTags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                var tags = shape.Tags;
                for (var j = 1; j <= tags.Count; j++)
                {
                    var tagName = tags.Name(j);
                    var tagValue = tags.Value(j);
                    // Indexer assignment lets a later tag whose name differs only in case
                    // overwrite the earlier value instead of throwing.
                    shapeTags[tagName] = tagValue;
                }

                if (shapeTags.Count > 0)
                {
                    result[shape.Name] = shapeTags;
                }

                Marshal.ReleaseComObject(tags);
            }
            finally
            {
                if (shape != null) Marshal.ReleaseComObject(shape);
            }
        }

        return result;
    }
    /// <summary>
    /// Reads a JSON tag from the slide and returns its top-level object as a case-insensitive
    /// dictionary. It returns false with null data when the tag is missing, empty or deserializes
    /// to null. Values are what System.Text.Json produces for object, which is JsonElement.
    /// Malformed JSON raises JsonException from Deserialize rather than returning false.
    /// </summary>
    public static bool TryGetTagValueAsDictionary(this Slide slide, string tagName, out Dictionary<string, object> data)
    {
        var jsonData = slide.GetJsonTag(tagName);
        if (!string.IsNullOrEmpty(jsonData))
        {
            var dictData = JsonSerializer.Deserialize<Dictionary<string, object>>(jsonData);
            if (dictData != null)
            {
                // Ensure case-insensitive merge: add keys but don't overwrite if key already exists (case-insensitive).
                data = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var kv in dictData)
                {
                    if (kv.Key == null) continue; // defensive
                    // Example: {"Key":1,"key":2} yields a single entry, "Key" with 1.
                    if (data.ContainsKey(kv.Key)) continue; // keep first occurrence
                    data.Add(kv.Key, kv.Value);
                }

                return true;
            }
        }

        data = null;
        return false;
    }

    /// <summary>
    /// Serializes value to JSON, encodes it with JsonTagHelper.JsonToTag and stores it under key. A
    /// null value removes the tag instead.
    /// </summary>
    public static void SetTag(this Slide slide, string key, object value)
    {
        if (value != null)
        {
            // Serialize object to JSON, then to tag format
            var json = JsonSerializer.Serialize(value);
            var tagValue = JsonTagHelper.JsonToTag(json);
            slide.SetTag(key, tagValue);
        }
        else
        {
            slide.ClearTag(key);
        }
    }
    /// <summary>
    /// Works like the object overload of SetTag, except value must already be JSON text; null
    /// removes the tag.
    /// </summary>
    public static void SetJsonTag(this Slide slide, string key, string value)
    {
        if (value != null)
        {
            var tagValue = JsonTagHelper.JsonToTag(value);
            slide.SetTag(key, tagValue);
        }
        else
        {
            slide.ClearTag(key);
        }
    }

    /// <summary>
    /// Reads the raw tag value and decodes it with JsonTagHelper.TagToJson, the reverse of the
    /// encoding used by SetTag and SetJsonTag. Any COMException while reading returns null.
    /// </summary>
    public static string GetJsonTag(this Slide slide, string tag)
    {
        Tags tags = null;

        try
        {
            tags = slide.Tags;
            var value = tags[tag];
            value = JsonTagHelper.TagToJson(value);
            return value;
        }
        catch (COMException)
        {
            return null;
        }
        finally
        {
            if (tags != null)
            {
                Marshal.ReleaseComObject(tags);
            }
        }
    }

    /// <summary>
    /// Returns the tag value as stored, without JSON decoding; a COMException while reading returns
    /// null.
    /// </summary>
    public static string GetTag(this Slide slide, string tag)
    {
        Tags tags = null;

        try
        {
            tags = slide.Tags;
            return tags[tag];
        }
        catch (COMException)
        {
            return null;
        }
        finally
        {
            if (tags != null)
            {
                Marshal.ReleaseComObject(tags);
            }
        }

    }

    /// <summary>
    /// Writes the value through Tags.Add. Unlike the readers, this does not catch COM failures, so
    /// they reach the caller.
    /// </summary>
    public static void SetTag(this Slide slide, string tag, string value)
    {
        Tags tags = null;
        try
        {
            tags = slide.Tags;
            tags.Add(tag, value);
        }
        finally
        {
            if (tags != null)
            {
                Marshal.ReleaseComObject(tags);
            }
        }
    }

    /// <summary>
    /// Removes the named tag; COM failures propagate to the caller.
    /// </summary>
    public static void ClearTag(this Slide slide, string name)
    {
        Tags tags = null;
        try
        {
            tags = slide.Tags;
            tags.Delete(name);
        }
        finally
        {
            if (tags != null)
            {
                Marshal.ReleaseComObject(tags);
            }
        }
    }

    /// <summary>
    /// Removes any background picture by switching this slide's own background to a solid fill at
    /// transparency 1, which is fully transparent. The slide also stops following the master
    /// background.
    /// </summary>
    public static void RemoveBackgroundImage(this Slide slide)
    {
        ShapeRange background = null;
        FillFormat fill = null;
        try
        {
            slide.FollowMasterBackground = MsoTriState.msoFalse;
            background = slide.Background;
            fill = background.Fill;

            fill.Solid();
            fill.Transparency = 1f;
        }
        finally
        {
            if (fill != null)
            {
                Marshal.ReleaseComObject(fill);
            }

            if (background != null)
            {
                Marshal.ReleaseComObject(background);
            }
        }
    }

    /// <summary>
    /// Turns the slide's background into a rotated image. All shapes are hidden, and the slide is
    /// exported as PNG so only the background is captured. The image is then rotated or flipped
    /// (180 degrees by default) and set as the slide's picture background. Any exception is
    /// swallowed after an attempt to make the shapes visible again, so the caller gets no signal of
    /// failure. The temporary PNG is deleted in finally.
    /// </summary>
    public static void RotateBackground(this Slide slide, System.Drawing.RotateFlipType rotateFlipType = System.Drawing.RotateFlipType.Rotate180FlipNone)
    {
        Shapes shapes = null;
        ShapeRange background = null;
        FillFormat fill = null;
        ShapeRange allShapes = null;
        string tempImagePath = null;

        try
        {
            shapes = slide.Shapes;
            // Range() with no arguments covers every shape on the slide, so one Visible assignment
            // hides them all.
            allShapes = shapes.Range();
            allShapes.Visible = MsoTriState.msoFalse;
            tempImagePath = FileHelper.GetRandomFilePathForExtension(".png");
            slide.Export(tempImagePath, "PNG");

            System.Drawing.Image image;
            using (var source = System.Drawing.Image.FromFile(tempImagePath))
            {
                // Copying into a new Bitmap and disposing the source releases the file lock that
                // Image.FromFile holds, which lets Save below overwrite the same path.
                image = new System.Drawing.Bitmap(source);
            }

            using (image)
            {
                image.RotateFlip(rotateFlipType);
                image.Save(tempImagePath, System.Drawing.Imaging.ImageFormat.Png);
            }

            // Restore shapes visibility
            allShapes.Visible = MsoTriState.msoTrue;
            // Slide.ApplyBackground Image
            slide.FollowMasterBackground = MsoTriState.msoFalse;
            background = slide.Background;
            fill = background.Fill;
            fill.UserPicture(tempImagePath);
            fill.Visible = MsoTriState.msoTrue;
        }
        catch
        {
            try
            {
                if (allShapes != null) allShapes.Visible = MsoTriState.msoTrue;
            }
            catch
            {
            }
        }
        finally
        {
            // File.Exists returns false for null, so nothing is deleted when the failure came
            // before the path was assigned.
            if (File.Exists(tempImagePath))
            {
                try
                {
                    File.Delete(tempImagePath);
                }
                catch
                {
                }
            }

            if (fill != null)
            {
                Marshal.ReleaseComObject(fill);
            }

            if (background != null)
            {
                Marshal.ReleaseComObject(background);
            }

            if (allShapes != null)
            {
                Marshal.ReleaseComObject(allShapes);
            }
            if (shapes != null)
            {
                Marshal.ReleaseComObject(shapes);
            }
        }
    }

    /// <summary>
    /// Returns true only when the slide's Background fill is a picture fill; any other fill type
    /// gives false.
    /// </summary>
    public static bool HasBackgroundImage(this Slide slide)
    {
        var hasBackgroundImage = false;
        ShapeRange background = null;
        FillFormat fill = null;
        try
        {
            background = slide.Background;
            fill = background.Fill;
            if (fill.Type == MsoFillType.msoFillPicture)
            {
                hasBackgroundImage = true;
            }
        }
        finally
        {
            if (fill != null)
            {
                Marshal.ReleaseComObject(fill);
            }

            if (background != null)
            {
                Marshal.ReleaseComObject(background);
            }
        }
        return hasBackgroundImage;
    }
    /// <summary>
    /// Mirrors the slide's content. A vertical flip first rotates a picture background by 180
    /// degrees and then flips the shapes; a horizontal flip only flips the shapes. Returns at once
    /// when neither flag is set or the slide has no shapes, so a slide holding only a background is
    /// left untouched.
    /// </summary>
    public static void FlipPlay(this Slide slide, System.Drawing.SizeF slideSize, bool flipHorizontal, bool flipVertical)
    {
        if (!flipHorizontal && !flipVertical) return;

        Shapes shapes = null;
        try
        {
            shapes = slide.Shapes;
            if (shapes.Count < 1) return;

            if (flipVertical)
            {
                if (slide.HasBackgroundImage())
                {
                    slide.RotateBackground();
                }

                // The vertical pass runs before the horizontal one; FlipShapes gets true here and
                // false below, with slideSize passed along.
                shapes.FlipShapes(slideSize, true);
            }

            if (flipHorizontal)
            {
                shapes.FlipShapes(slideSize, false);
            }
        }
        finally
        {
            if (shapes != null)
            {
                Marshal.ReleaseComObject(shapes);
            }
        }
    }

    /// <summary>
    /// Exports the slide as an EMF file at a randomly named path in subFolder and returns that
    /// path.
    /// </summary>
    public static string ExportToEmf(this Slide slide, string subFolder)
    {
        var metafileFileName = FileHelper.GetRandomFilePathForExtension(subFolder, "EMF");
        slide.Export(metafileFileName, "EMF");
        return metafileFileName;
    }

    /// <summary>
    /// Exports the slide as PNG under a name that FileHelper builds from "SlideNo-" plus slideNo
    /// (for example "SlideNo-4"), and returns the path.
    /// </summary>
    public static string ExportToPng(this Slide slide, string subFolder, int slideNo)
    {
        var imgFileName = FileHelper.GetRandomFilePathForNameAndExtension(subFolder, $"SlideNo-{slideNo}", "PNG");
        slide.Export(imgFileName, "PNG");
        return imgFileName;
    }
    /// <summary>
    /// Produces a PNG of the slide's background alone by duplicating the slide, deleting every
    /// shape on the copy, exporting it, and deleting the copy. On a COMException during that work
    /// it returns false with a null path and removes any partly written file. Other exceptions are
    /// not caught here.
    /// </summary>
    public static bool TryExtractBackgroundImage(this Slide slide, string subfolder, out string backgroundFile)
    {
        bool success = false;
        backgroundFile = null;

        Master masterSlide = null;
        ShapeRange masterShapes = null;
        ShapeRange slideShapes = null;
        FillFormat fill = null;
        SlideRange slides = null;
        Slide tempSlide = null;
        Shapes shapes = null;
        Master master = null;

        try
        {
            masterSlide = slide.Master;
            masterShapes = masterSlide.Background;
            slideShapes = slide.Background;

            // The master background is chosen when the slide follows it, and the slide's own
            // background otherwise.
            ShapeRange shapeRange = slide.FollowMasterBackground == MsoTriState.msoTrue ? masterShapes : slideShapes;

            fill = shapeRange.Fill;

            try
            {
                // Duplicate slide
                slides = slide.Duplicate();
                // Duplicate returns a SlideRange holding only the copy, so index 1 is the new
                // slide.
                tempSlide = slides[1];
                shapes = tempSlide.Shapes;

                // Delete all shapes
                for (var i = shapes.Count; i >= 1; i--)
                {
                    // Shapes are deleted from the highest index down so the remaining indices stay
                    // valid as the collection shrinks.
                    Shape shape = null;
                    try
                    {
                        shape = shapes[i];
                        shape.Delete();
                    }
                    finally
                    {
                        if (shape != null) Marshal.ReleaseComObject(shape);
                    }
                }


                backgroundFile = FileHelper.GetRandomFilePathForExtension(subfolder, ".png");
                tempSlide.Export(backgroundFile, "PNG");
                success = true;
            }
            catch (COMException)
            {
                if (!string.IsNullOrEmpty(backgroundFile))
                    FileHelper.SafeDeleteFile(backgroundFile);

                backgroundFile = null;
                success = false;
            }
            finally
            {
                // The copy is deleted whether or not the export succeeded, so it does not remain
                // in the presentation; errors from that Delete are ignored.
                try
                {
                    if (tempSlide != null)
                        tempSlide.Delete();
                }
                catch
                {
                    // ignored
                }
            }
            return success;
        }
        finally
        {
            if (masterSlide != null)
            {
                Marshal.ReleaseComObject(masterSlide);
            }

            if (masterShapes != null)
            {
                Marshal.ReleaseComObject(masterShapes);
            }

            if (slideShapes != null)
            {
                Marshal.ReleaseComObject(slideShapes);
            }

            if (fill != null)
            {
                Marshal.ReleaseComObject(fill);
            }

            if (slides != null)
            {
                Marshal.ReleaseComObject(slides);
            }

            if (tempSlide != null)
            {
                Marshal.ReleaseComObject(tempSlide);
            }

            if (shapes != null)
            {
                Marshal.ReleaseComObject(shapes);
            }

            if (master != null)
            {
                Marshal.ReleaseComObject(master);
            }
        }
    }

    /// <summary>
    /// Extracts the background like the three-argument overload and, on success, also asks
    /// ImageHelper.FlipImage for a flipped copy, returning its path in flippedBackgroundFile. When
    /// extraction returns false, both outputs are null.
    /// </summary>
    public static bool TryExtractBackgroundImage(this Slide slide, string subfolder, out string backgroundFile, out string flippedBackgroundFile)
    {
        var success = false;
        flippedBackgroundFile = null;
        if (slide.TryExtractBackgroundImage(subfolder, out backgroundFile))
        {
            flippedBackgroundFile = ImageHelper.FlipImage(backgroundFile);
            success = true;
        }

        return success;
    }

    /// <summary>
    /// Looks up a shape by name on the slide. A null or empty name returns false without touching
    /// the collection, and a COMException from the lookup is treated as not found. On success the
    /// caller owns the returned shape.
    /// </summary>
    public static bool TryGetShapeByName(this Slide slides, string name, out Shape shape)
    {
        Shapes shapes = null;
        try
        {
            if (!string.IsNullOrEmpty(name))
            {
                shapes = slides.Shapes;
                shape = shapes[name];
                return shape != null;
            }
        }
        catch (COMException)
        {
            // not found
        }
        finally
        {
            if (shapes != null)
            {
                Marshal.ReleaseComObject(shapes);
            }
        }

        shape = null;
        return false;
    }

    /// <summary>
    /// Thin wrapper over Slide.Export with the given path and filter name.
    /// </summary>
    public static void ExportToFile(this Slide slide, string filePath, string format)
    {
        slide.Export(filePath, format);
    }

    /// <summary>
    /// Ungroups every group on the slide and recurses into the range each Ungroup returns, so
    /// nested groups are dissolved as well. The loop re-reads shapes.Count on each pass.
    /// </summary>
    public static void UnGroupAllShapes(this Slide slide)
    {
        var shapes = slide.Shapes;
        for (var i = 1; i <= shapes.Count; i++)
        {
            var shape = shapes[i];
            if (shape.Type == MsoShapeType.msoGroup)
            {
                var group = shape.Ungroup();
                group.UnGroupAllShapes();
                Marshal.ReleaseComObject(group);
            }
            Marshal.ReleaseComObject(shape);
        }

        Marshal.ReleaseComObject(shapes);
    }

    /// <summary>
    /// Recursive helper for the slide overload: ungroups each group found in the range and recurses
    /// into the range that Ungroup returns.
    /// </summary>
    public static void UnGroupAllShapes(this ShapeRange shapes)
    {
        for (var i = 1; i <= shapes.Count; i++)
        {
            var shape = shapes[i];
            if (shape.Type == MsoShapeType.msoGroup)
            {
                var group = shape.Ungroup();
                group.UnGroupAllShapes();
                Marshal.ReleaseComObject(group);
            }

        }
    }

    /// <summary>
    /// Returns every non-group shape on the slide after dissolving all groups, nested ones
    /// included. The shapes in the list are not released here, so the caller owns each one and must
    /// release it.
    /// </summary>
    public static IEnumerable<Shape> GetAndUngroupAllShapes(this Slide slide)
    {
        var shapes = slide.Shapes;
        var list = new List<Shape>();
        GetAndUngroupAllShapes(shapes, ref list);
        Marshal.ReleaseComObject(shapes);
        return list;
    }

    /// <summary>
    /// Fills list with leaf shapes in collection order. For a group, the ShapeRange overload
    /// appends the group's fully flattened members.
    /// </summary>
    private static void GetAndUngroupAllShapes(this Shapes shapes, ref List<Shape> list)
    {
        if (shapes != null)
        {
            for (var i = 1; i <= shapes.Count; i++)
            {
                var shape = shapes[i];
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    var countBefore = list.Count;
                    var group = shape.Ungroup();
                    group.GetAndUngroupAllShapes(ref list);
                    Marshal.ReleaseComObject(group);
                    Marshal.ReleaseComObject(shape);
                    // The members are treated as occupying consecutive indices starting where the
                    // group was, so i skips past them. A group at index 3 that flattens to 4
                    // shapes adds 4 entries, i becomes 3 + 4 - 1 = 6, and the loop's i++ resumes
                    // at 7.
                    i += list.Count - countBefore - 1;
                    continue;
                }
                list.Add(shape);
            }
        }
    }
    /// <summary>
    /// Range counterpart used during recursion: it flattens nested groups inside a range returned
    /// by Ungroup and appends leaf shapes to the same list, without the index adjustment used in
    /// the Shapes overload.
    /// </summary>
    private static void GetAndUngroupAllShapes(this ShapeRange shapes, ref List<Shape> list)
    {
        if (shapes != null)
        {
            for (var i = 1; i <= shapes.Count; i++)
            {
                var shape = shapes[i];
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    var group = shape.Ungroup();
                    group.GetAndUngroupAllShapes(ref list);
                    Marshal.ReleaseComObject(group);
                    Marshal.ReleaseComObject(shape);
                    continue;
                }
                list.Add(shape);
            }
        }
    }
}
