/*
 * Counts the "Drawing"-tagged slots of a template by opening it with Aspose.Slides or
 * Aspose.Diagram, chosen by its extension. It walks the shapes of a single slide or page and
 * descends into groups. Any failure, from a missing file to a load error, yields 0, the same as a
 * file with no slots.
 */
using Aspose.Diagram;
using Aspose.Slides;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Playbook
{
    /// <summary>
    /// Counts the slots of a template file: the drawing frames (shapes whose MileNorType tag or
    /// user cell is "Drawing") on its first slide or foreground page. 0 when the file cannot be
    /// read or holds no slot.
    /// </summary>
    public static class TemplateSlotCounter
    {
        private const string TypeTag = "MileNorType";
        private const string Drawing = "Drawing";

        public static int GetSlotCount(string templateFilePath)
        {
            try
            {
                if (string.IsNullOrEmpty(templateFilePath) || !File.Exists(templateFilePath))
                    return 0;

                // Extensions starting with ".vs", such as .vsdx or .vstx, go to Aspose.Diagram;
                // every other extension is opened as a presentation.
                return Path.GetExtension(templateFilePath).StartsWith(".vs", StringComparison.OrdinalIgnoreCase)
                    ? CountVisioSlots(templateFilePath)
                    : CountPowerPointSlots(templateFilePath);
            }
            catch (Exception)
            {
                // Exceptions from either library, including a file in the wrong format, end here
                // as 0.
                return 0;
            }
        }

        private static int CountPowerPointSlots(string filePath)
        {
            using (Presentation pres = new Presentation(filePath))
            {
                ISlide slide = pres.Slides.FirstOrDefault();
                // Only the first slide is counted; a presentation with no slides gives 0.
                return slide == null ? 0 : CountPowerPointShapes(slide.Shapes);
            }
        }

        private static int CountPowerPointShapes(IShapeCollection shapes)
        {
            int count = 0;
            for (int i = 0; i < shapes.Count; i++)
            {
                IShape shape = shapes[i];
                IEnumerable<KeyValuePair<string, string>> tags = shape.CustomData?.Tags;
                // A tagged shape counts once, and if it is a group its children are not searched.
                // Untagged groups are searched recursively, so an untagged group holding two
                // tagged pictures adds 2.
                if (tags != null && tags.Any(t => IsTypeTag(t.Key) && string.Equals(t.Value, Drawing, StringComparison.OrdinalIgnoreCase)))
                    count++;
                else if (shape is IGroupShape group)
                    count += CountPowerPointShapes(group.Shapes);
            }
            return count;
        }

        private static int CountVisioSlots(string filePath)
        {
            using (Diagram diagram = new Diagram(filePath))
            {
                foreach (Aspose.Diagram.Page page in diagram.Pages)
                {
                    // The first page that is not a background page is counted, and its result is
                    // returned even when it is 0; later pages are never examined.
                    if (page.Background != BOOL.True)
                        return CountVisioShapes(page.Shapes);
                }
            }
            return 0;
        }

        private static int CountVisioShapes(ShapeCollection shapes)
        {
            int count = 0;
            foreach (Aspose.Diagram.Shape shape in shapes)
            {
                // Visio user cells match by NameU, and their value is compared case-insensitively,
                // so "drawing" also counts. Children are handled by the same rule as PowerPoint
                // groups.
                if (shape.Users != null && shape.Users.Any(u => IsTypeTag(u.NameU) && string.Equals(u.Value?.Val, Drawing, StringComparison.OrdinalIgnoreCase)))
                    count++;
                else if (shape.Shapes != null && shape.Shapes.Count > 0)
                    count += CountVisioShapes(shape.Shapes);
            }
            return count;
        }

        /// <summary>The tag's name with or without Visio's "User." prefix, in any case.</summary>
        private static bool IsTypeTag(string name)
        {
            if (name == null) return false;
            // "User." is five characters, so "User.MileNorType" becomes "MileNorType" before the
            // comparison.
            if (name.StartsWith("User.", StringComparison.OrdinalIgnoreCase)) name = name.Substring(5);
            return string.Equals(name, TypeTag, StringComparison.OrdinalIgnoreCase);
        }
    }
}
