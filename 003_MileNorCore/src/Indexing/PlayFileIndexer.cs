/*
 * Turns a .pptx or .vsdx path into a PlayFileIndex. IndexFile picks a reader by the lower-cased
 * extension, and each reader walks pages and shapes, adding ShapeInfo entries, non-blank text and
 * tags to each page. PowerPoint group members are walked by a separate recursive method, while
 * Visio sub-shapes recurse through the same shape method. Any exception ends reading, and its
 * message is stored in Error, so the caller still gets an index holding whatever pages were added
 * before the failure.
 */
using System;
using System.IO;
using System.Linq;

namespace MileNor.Core.Indexing;

/// <summary>
/// Indexes PowerPoint (.pptx) and Visio (.vsdx) files to extract
/// shape info, text, layout geometry, and metadata for searching.
/// </summary>
public static class PlayFileIndexer
{
    /// <summary>
    /// Index a single file and extract all searchable information.
    /// </summary>
    public static PlayFileIndex IndexFile(string filePath)
    {
        // The extension is lower-cased so that ".PPTX" matches the case labels; a path with no
        // extension or an unknown one matches no case, leaving Pages empty and Error unset.
        var index = new PlayFileIndex
        {
            FilePath = filePath,
            FileName = Path.GetFileNameWithoutExtension(filePath),
            Extension = Path.GetExtension(filePath)?.ToLowerInvariant(),
        };

        // Pages already added to index.Pages before a throw stay in place, so a result with Error
        // set can still hold partial content.
        try
        {
            switch (index.Extension)
            {
                case ".pptx":
                    IndexPowerPointFile(filePath, index);
                    break;
                case ".vsdx":
                    IndexVisioFile(filePath, index);
                    break;
            }
        }
        catch (Exception ex)
        {
            // Only the message is kept; the exception type and stack trace are dropped.
            index.Error = ex.Message;
        }

        return index;
    }

    // ──────────────────────────────────────
    // PPTX Indexing (Aspose.Slides)
    // ──────────────────────────────────────

    private static void IndexPowerPointFile(string filePath, PlayFileIndex index)
    {
        // The using declaration disposes the presentation when the method returns, after every
        // slide has been read.
        using var presentation = new Aspose.Slides.Presentation(filePath);

        foreach (var slide in presentation.Slides)
        {
            var page = new PlayPageIndex
            {
                PageName = slide.Name,
            };

            // Extract notes
            try
            {
                // Notes are read inside their own try, so a failure here leaves Notes unset for
                // this slide without stopping the rest of the file.
                var notesSlide = slide.NotesSlideManager?.NotesSlide;
                if (notesSlide?.NotesTextFrame != null)
                {
                    page.Notes = notesSlide.NotesTextFrame.Text;
                }
            }
            catch { /* notes not available */ }

            // Extract shapes recursively
            IndexPowerPointShapes(slide.Shapes, page);

            index.Pages.Add(page);
        }
    }

    private static void IndexPowerPointShapes(Aspose.Slides.IShapeCollection shapes, PlayPageIndex page)
    {
        for (int i = 0; i < shapes.Count; i++)
        {
            var shape = shapes[i];
            // Position and size are copied as the library reports them for this shape.
            var info = new ShapeInfo
            {
                Name = shape.Name,
                Type = shape.GetType().Name,
                X = shape.X,
                Y = shape.Y,
                Width = shape.Width,
                Height = shape.Height,
            };

            // Extract text from AutoShape
            if (shape is Aspose.Slides.IAutoShape autoShape && autoShape.TextFrame != null)
            {
                string text = autoShape.TextFrame.Text;
                // Whitespace-only text is skipped; kept text is stored untrimmed, unlike the Visio
                // branch, and appended to the page in visit order.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    info.Text = text;
                    page.TextContent.Add(text);
                }
            }

            // Extract custom data / tags
            if (shape.CustomData?.Tags != null)
            {
                foreach (var tag in shape.CustomData.Tags)
                {
                    // A repeated key on the same shape overwrites the earlier value, but the page
                    // keeps the first value seen per key, e.g. shapes A then B tagged team=red and
                    // team=blue leave the page with red.
                    info.Tags[tag.Key] = tag.Value;

                    // Flatten important tags to page level
                    if (!page.Tags.ContainsKey(tag.Key))
                    {
                        page.Tags[tag.Key] = tag.Value;
                    }
                }
            }

            // Handle group shapes recursively
            if (shape is Aspose.Slides.IGroupShape groupShape)
            {
                info.IsGroup = true;
                info.ChildCount = groupShape.Shapes.Count;
                // The recursion runs before this shape is added, so group members land in
                // page.Shapes ahead of their group, and the group's own tags already hold their
                // page keys.
                IndexPowerPointGroupShapes(groupShape.Shapes, page, info);
            }

            page.Shapes.Add(info);
        }
    }

    /// <summary>
    /// Handles members of a group with the same steps as the top-level method, recursing into
    /// nested groups so every level is flattened into one page.
    /// </summary>
    private static void IndexPowerPointGroupShapes(Aspose.Slides.IShapeCollection shapes, PlayPageIndex page, ShapeInfo parentInfo)
    {
        for (int i = 0; i < shapes.Count; i++)
        {
            var shape = shapes[i];
            var info = new ShapeInfo
            {
                Name = shape.Name,
                Type = shape.GetType().Name,
                X = shape.X,
                Y = shape.Y,
                Width = shape.Width,
                Height = shape.Height,
            };

            // Extract text from AutoShape
            if (shape is Aspose.Slides.IAutoShape autoShape && autoShape.TextFrame != null)
            {
                string text = autoShape.TextFrame.Text;
                if (!string.IsNullOrWhiteSpace(text))
                {
                    info.Text = text;
                    page.TextContent.Add(text);
                }
            }

            // Extract custom data / tags
            if (shape.CustomData?.Tags != null)
            {
                foreach (var tag in shape.CustomData.Tags)
                {
                    info.Tags[tag.Key] = tag.Value;

                    if (!page.Tags.ContainsKey(tag.Key))
                    {
                        page.Tags[tag.Key] = tag.Value;
                    }
                }
            }

            // Recursive for nested groups
            if (shape is Aspose.Slides.IGroupShape nestedGroup)
            {
                info.IsGroup = true;
                info.ChildCount = nestedGroup.Shapes.Count;
                IndexPowerPointGroupShapes(nestedGroup.Shapes, page, info);
            }

            page.Shapes.Add(info);
        }
    }

    // ──────────────────────────────────────
    // VSDX Indexing (Aspose.Diagram)
    // ──────────────────────────────────────

    private static void IndexVisioFile(string filePath, PlayFileIndex index)
    {
        // The using declaration disposes the diagram once all pages have been read.
        using var diagram = new Aspose.Diagram.Diagram(filePath);

        foreach (Aspose.Diagram.Page visioPage in diagram.Pages)
        {
            // Pages whose Background equals BOOL.Undefined are skipped and produce no
            // PlayPageIndex.
            if (visioPage.Background == Aspose.Diagram.BOOL.Undefined)
                continue;

            var page = new PlayPageIndex
            {
                PageName = visioPage.Name,
            };

            IndexVisioShapes(visioPage.Shapes, page);

            index.Pages.Add(page);
        }
    }

    private static void IndexVisioShapes(Aspose.Diagram.ShapeCollection shapes, PlayPageIndex page)
    {
        foreach (Aspose.Diagram.Shape shape in shapes)
        {
            // Visio shapes also record NameU, and Type is the name of the shape's Type value.
            var info = new ShapeInfo
            {
                Name = shape.Name,
                NameU = shape.NameU,
                Type = shape.Type.ToString(),
            };

            // Extract text
            if (shape.Text?.Value != null)
            {
                string text = shape.Text.Value.ToString();
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // Text is trimmed before it is stored, so the page and shape hold the same
                    // trimmed string.
                    text = text.Trim();
                    info.Text = text;
                    page.TextContent.Add(text);
                }
            }

            // Extract position/size
            if (shape.XForm != null)
            {
                try
                {
                    // X and Y take the pin point cells rather than a corner, and a missing cell
                    // gives 0; if a read throws, fields assigned before it keep their values.
                    info.X = shape.XForm.PinX?.Value ?? 0;
                    info.Y = shape.XForm.PinY?.Value ?? 0;
                    info.Width = shape.XForm.Width?.Value ?? 0;
                    info.Height = shape.XForm.Height?.Value ?? 0;
                }
                catch { /* missing XForm values */ }
            }

            // Check for geometry (routes/paths)
            if (shape.Geoms != null && shape.Geoms.Count > 0)
            {
                // Points are the coordinate rows summed over all geometry sections, e.g. two
                // sections with 4 and 5 rows give 9; sections with no CoordinateCol add nothing,
                // so HasGeometry can be true with a count of 0.
                info.HasGeometry = true;
                int pointCount = 0;
                foreach (Aspose.Diagram.Geom geom in shape.Geoms)
                {
                    if (geom.CoordinateCol != null)
                        pointCount += geom.CoordinateCol.Count;
                }
                info.GeometryPointCount = pointCount;
            }

            // Extract shape data (Visio's equivalent of PPTX custom data/tags)
            if (shape.Users != null)
            {
                foreach (Aspose.Diagram.User user in shape.Users)
                {
                    // Entries lacking a NameU or a value are skipped; like PowerPoint tags, the
                    // page keeps the first value seen per key.
                    if (user.NameU != null && user.Value?.Val != null)
                    {
                        string key = user.NameU;
                        string value = user.Value.Val;
                        info.Tags[key] = value;

                        if (!page.Tags.ContainsKey(key))
                        {
                            page.Tags[key] = value;
                        }
                    }
                }
            }

            // Handle group shapes (sub-shapes)
            if (shape.Shapes != null && shape.Shapes.Count > 0)
            {
                // Sub-shapes are added to the same page as plain siblings, ahead of this group
                // because the recursion runs before the Add below.
                info.IsGroup = true;
                info.ChildCount = shape.Shapes.Count;

                // Flatten child shapes into the parent page
                IndexVisioShapes(shape.Shapes, page);
            }

            page.Shapes.Add(info);
        }
    }
}
