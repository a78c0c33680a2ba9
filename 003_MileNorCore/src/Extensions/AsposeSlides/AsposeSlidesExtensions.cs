using Aspose.Slides;
using MileNor.Core.Helpers;
using FillType = Aspose.Slides.FillType;
using ShapeType = Aspose.Slides.ShapeType;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.Json;

namespace MileNor.Core.Extensions.AsposeSlides
{
    public static class AsposeSlidesExtensions
    {
        /// <summary>
        /// Gets the slide count using an Aspose.Presentation
        /// </summary>
        public static int GetSlideCount(string filename)
        {
            using (var presentation = new Presentation(filename))
            {
                return presentation.Slides.Count;
            }
        }

        /// <summary>
        /// Retrieves All Shapes on a Slide and Gets the Tags for each shape with all key/value pairs
        /// </summary>
        /// <remarks>
        ///     Keys and Shape Names are matched ignoring case
        /// </remarks>
        public static Dictionary<string, Dictionary<string, string>> GetAllShapesTags(this IShapeCollection shapes)
        {
            // Names are compared ignoring case. Two shapes whose names differ only in case share
            // one entry, and the later shape's tags replace the earlier ones.
            Dictionary<string, Dictionary<string, string>> shapeTags = new(StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < shapes.Count; i++)
            {
                IShape shape = shapes[i];
                Dictionary<string, string> tags = new(StringComparer.OrdinalIgnoreCase);

                // Shape has one or more tags
                foreach (var tag in shape.CustomData.Tags)
                {
                    // The indexer is used instead of Add, so tag keys that differ only in case
                    // collapse to the last one instead of throwing.
                    tags[tag.Key] = tag.Value;
                }

                // Shapes without tags are left out. A missing name in the result means the shape
                // has no tags, not that the shape is absent.
                if (tags.Count > 0)
                    shapeTags[shape.Name] = tags;
            }

            return shapeTags;
        }

        /// <summary>
        /// Tries to retrieves a shape by name from a shape collection
        /// </summary>
        /// <remarks>
        ///     Names are matched case-sensitve
        /// </remarks>
        public static bool TryGetShapeByName(this IShapeCollection shapes, string name, out IShape foundShape)
        {
            foundShape = null;

            for (int i = 0; i < shapes.Count; i++)
            {
                IShape shape = shapes[i];

                // This is an ordinal, case-sensitive comparison, unlike GetAllShapesTags. Only
                // top-level shapes are searched, so children of group shapes are never matched.
                // The first match wins.
                if (string.Equals(shape.Name, name))
                {
                    foundShape = shape;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries to retrieves a slide by name from a slide collection
        /// </summary>
        public static bool TryGetSlideByName(this IPresentation presentation, string name, out ISlide foundSlide)
        {
            foundSlide = null;

            // Loop through slides in presentation
            for (int slideIndex = 0; slideIndex < presentation.Slides.Count; slideIndex++)
            {
                ISlide slide = presentation.Slides[slideIndex];
                INotesSlideManager notesSideManager = slide.NotesSlideManager;
                INotesSlide notesSlide = notesSideManager.NotesSlide;

                // Check if notesslide contains Name
                if (notesSlide != null && notesSlide.NotesTextFrame.Text == name)
                {
                    foundSlide = slide;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clear the text for a shape found by name in the shapes collection
        /// </summary>
        public static void ClearShapeText(this IShapeCollection shapes, string name)
        {
            if (TryGetShapeByName(shapes, name, out IShape foundShape))
                ClearText(foundShape);
        }

        /// <summary>
        /// Clear a shapes text
        /// </summary>
        public static void ClearText(this IShape shape)
        {
            // Only auto shapes with a text frame are cleared, and group shapes are walked
            // recursively. Any other shape type is left unchanged.
            if (shape is IAutoShape autoShape && autoShape.TextFrame != null)
            {
                autoShape.TextFrame.Text = string.Empty;
            }
            else if (shape is IGroupShape groupShape)
            {
                foreach (var child in groupShape.Shapes)
                {
                    ClearText(child);
                }
            }
        }

        /// <summary>
        /// Set a shapes text
        /// </summary>
        public static void SetText(this IShape shape, string text)
        {
            // Unlike ClearText, this does not descend into group shapes. Other shape types are
            // ignored without error.
            if (shape is IAutoShape autoShape && autoShape.TextFrame != null)
            {
                autoShape.TextFrame.Text = text;
            }
        }

        /// <summary>
        /// Get a shapes text
        /// </summary>
        public static string GetText(this IShape shape)
        {
            if (shape is IAutoShape autoShape && autoShape.TextFrame != null)
            {
                return autoShape.TextFrame.Text;
            }

            // Null means the shape has no text frame, which is different from a frame holding
            // empty text.
            return null;
        }

        /// <summary>
        /// Try to get a slides tag value as a dictionary
        /// </summary>
        public static bool TryGetTagValueAsDictionary(this ISlide slide, string tagName, out Dictionary<string, object> data)
        {
            data = null;

            if (slide.CustomData.Tags.Contains(tagName))
            {
                string tagValue = slide.CustomData.Tags[tagName];

                if (!string.IsNullOrEmpty(tagValue))
                {
                    // Convert the slide tag value into a JSON string
                    string jsonString = JsonTagHelper.TagToJson(tagValue);

                    // Deserialize directly into a dictionary
                    var parsedDictionary = JsonSerializer.Deserialize<Dictionary<string, object>>(jsonString);

                    if (parsedDictionary != null)
                    {
                        // Create dictionary and normalized keys
                        data = new(StringComparer.OrdinalIgnoreCase);

                        foreach (KeyValuePair<string, object> item in parsedDictionary)
                        {
                            // Keys that differ only in case keep the first one in parsed order.
                            if (item.Key == null || data.ContainsKey(item.Key))
                                continue; // Skip if key is null or already exists after normalization

                            data.Add(item.Key, item.Value); // Add key/value pair
                        }

                        // This returns true even when the result is empty, for example when the
                        // JSON is "{}".
                        return true; // Successfully retrieved the dictionary
                    }
                }
            }

            return false; // No valid dictionary was found
        }


        /// <summary>
        /// Converts all tags to a dictionary
        /// </summary>
        public static Dictionary<string, string> TagsToDictionary(this IShape shape)
        {
            var dictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            ITagCollection tags = shape.CustomData.Tags;

            foreach (KeyValuePair<string, string> kvp in tags)
            {
                // Add throws ArgumentException if the tag collection yields two keys that differ
                // only in case.
                dictionary.Add(kvp.Key, kvp.Value);
            }

            return dictionary;
        }

        /// <summary>
        /// Converts a IShape to a RectangleF
        /// </summary>
        public static RectangleF ToRectangleF(this IShape shape)
        {
            return new RectangleF(shape.X, shape.Y, shape.Width, shape.Height);
        }

        /// <summary>
        /// Sets the tags for a shape
        /// </summary>
        public static void ToTags(this IShape shape, Dictionary<string, string> tagsToSet)
        {
            ITagCollection tags = shape.CustomData.Tags;

            foreach (KeyValuePair<string, string> kvp in tagsToSet)
            {
                // Existing tags are not cleared first, so tags whose keys are absent from
                // tagsToSet remain on the shape.
                tags.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Creates a placeholder file used when adding new slides.
        /// </summary>
        public static void CreatePlaceholder(string placeholderFilePath)
        {
            using (Presentation presentation = new())
            {
                presentation.Slides.RemoveAt(0); // Remove the first slide, which will be a normal slide.

                ISlide blankSlide = presentation.Slides.AddEmptySlide(presentation.LayoutSlides.GetByType(SlideLayoutType.Blank));
                // The rectangle spans the full slide size. With no fill and no line set below, it
                // draws nothing visible.
                IAutoShape shape = blankSlide.Shapes.AddAutoShape(ShapeType.Rectangle, 0f, 0f, presentation.SlideSize.Size.Width, presentation.SlideSize.Size.Height);

                // Set the fill and line formatting of the shape to none
                shape.FillFormat.FillType = FillType.NoFill;
                shape.LineFormat.FillFormat.FillType = FillType.NoFill;

                // Write the slide as EMF
                using (Stream filem = new FileStream(placeholderFilePath, FileMode.Create))
                {
                    blankSlide.WriteAsEmf(filem);
                }
            }
        }

    }
}
