/*
 * Rewrites the file-path values stored on shapes in PowerPoint and Visio files, and lists the play
 * files named on each slide or page. UpdateFilePathTags picks the PowerPoint or Visio path from
 * the extension. Each path walks every slide or page and, recursively, every nested shape. It
 * passes each non-empty tagged value through the caller's rewritePath and counts the values that
 * come back different. The file is saved over itself, in a format chosen from its extension, only
 * when that count is above zero. GetPagePlayNames reads the same tags without writing, and uses
 * entry 0 of each key array as the file tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Diagram;
using Aspose.Slides;
using Aspose.Slides.Export;
using PowerPointSaveFormat = Aspose.Slides.Export.SaveFormat;
using VisioSaveFileFormat = Aspose.Diagram.SaveFileFormat;

namespace MileNor.Playbook.Core.Template
{
    public static class PlaybookFileMetadataRewriter
    {
        /// <summary>
        /// Order matters: entry 0 is the file-name tag read by GetPagePlayNames. The PowerPoint
        /// keys carry a "User." prefix that the Visio cell names lack.
        /// </summary>
        private static readonly string[] _powerPointTagKeys = new string[]
        {
            "User.MileNorFileName",
            "User.MileNorTemplateFile"
        };

        private static readonly string[] _visioUserCellNames = new string[]
        {
            "MileNorFileName",
            "MileNorTemplateFile"
        };

        /// <summary>
        /// Returns how many tag values changed. Any extension that starts with neither ".pp" nor
        /// ".vs" returns 0 without opening the file, and so does a path with no extension.
        /// </summary>
        public static int UpdateFilePathTags(string filePath, Func<string, string> rewritePath)
        {
            string extenstion = Path.GetExtension(filePath);

            // A prefix test covers ".ppt", ".pptx", ".ppsm" and so on, in any letter case.
            if (extenstion.StartsWith(".pp", StringComparison.OrdinalIgnoreCase))
                return UpdatePowerPointFile(filePath, rewritePath);

            if (extenstion.StartsWith(".vs", StringComparison.OrdinalIgnoreCase))
                return UpdateVisioFile(filePath, rewritePath);

            return 0;
        }

        /// <summary>
        /// What each slide or page of the file holds, as an export of single plays names it: the
        /// names of its slots' play files (without folder and extension) in slot order.
        /// </summary>
        public static List<string> GetPagePlayNames(string filePath)
        {
            // Every extension other than ".pp…" is opened as a Visio diagram here, unlike the
            // dispatch in UpdateFilePathTags.
            if (Path.GetExtension(filePath).StartsWith(".pp", StringComparison.OrdinalIgnoreCase))
            {
                // Each top-level shape on a slide yields a (slot, file) pair, read from the
                // MileNorValue tag and the file-name tag. Shapes inside groups are not read here.
                using (var presentation = new Presentation(filePath))
                    return presentation.Slides.Cast<ISlide>().Select(slide => PlayNames(slide.Shapes.Select(x => (x.CustomData?.Tags?["User.MileNorValue"], x.CustomData?.Tags?[_powerPointTagKeys[0]])))).ToList();
            }

            // Finds a user cell by universal name, ignoring case. Yields null when the shape has
            // no user cells, no matching cell or no value.
            string User(Aspose.Diagram.Shape shape, string name) => shape.Users?.Cast<User>().FirstOrDefault(x => string.Equals(x.NameU, name, StringComparison.OrdinalIgnoreCase))?.Value?.Val;
            using (var diagram = new Diagram(filePath))
                return diagram.Pages.Cast<Page>().Select(page => PlayNames(page.Shapes.Cast<Aspose.Diagram.Shape>().Select(x => (User(x, "MileNorValue"), User(x, _visioUserCellNames[0]))))).ToList();
        }

        /// <summary>
        /// Drops pairs with no file name and sorts by numeric slot, where a missing or non-numeric
        /// slot counts as 0. OrderBy is stable, so ties keep shape order. For example, ("2",
        /// @"C:\p\B.pptx"), ("1", "A.vsdx") and (null, "") give "A, B".
        /// </summary>
        private static string PlayNames(IEnumerable<(string Slot, string File)> slots) => string.Join(", ", slots
            .Where(x => !string.IsNullOrEmpty(x.File)).OrderBy(x => int.TryParse(x.Slot, out var slot) ? slot : 0).Select(x => Path.GetFileNameWithoutExtension(x.File)));

        private static int UpdatePowerPointFile(string filePath, Func<string, string> rewritePath)
        {
            int changedTagCount = 0;

            using (var presentation = new Presentation(filePath))
            {
                foreach (ISlide slide in presentation.Slides)
                {
                    changedTagCount += UpdateShapes(slide.Shapes, rewritePath);
                }

                // A file with nothing rewritten is never saved, so it stays unchanged on disk.
                if (changedTagCount > 0)
                {
                    presentation.Save(filePath, GetPowerPointSaveFormat(filePath));
                }
            }

            return changedTagCount;
        }

        /// <summary>
        /// Keeps the saved format in line with the extension. Anything unlisted, ".pptx" included,
        /// is saved as Pptx.
        /// </summary>
        private static PowerPointSaveFormat GetPowerPointSaveFormat(string filePath)
        {
            switch (Path.GetExtension(filePath).ToLowerInvariant())
            {
                case ".ppt": return PowerPointSaveFormat.Ppt;
                case ".pps": return PowerPointSaveFormat.Pps;
                case ".ppsx": return PowerPointSaveFormat.Ppsx;
                case ".pptm": return PowerPointSaveFormat.Pptm;
                case ".ppsm": return PowerPointSaveFormat.Ppsm;
                default: return PowerPointSaveFormat.Pptx;
            }
        }

        /// <summary>
        /// The count is per tag value, so one shape with both tags rewritten adds 2. Group shapes
        /// are walked recursively, so tags on nested shapes are reached too.
        /// </summary>
        private static int UpdateShapes(IShapeCollection shapes, Func<string, string> rewritePath)
        {
            int changedTagCount = 0;

            foreach (IShape shape in shapes)
            {
                var tags = shape.CustomData?.Tags;

                if (tags != null)
                {
                    for (int tagIndex = 0; tagIndex < _powerPointTagKeys.Length; tagIndex++)
                    {
                        string tagKey = _powerPointTagKeys[tagIndex];
                        string tagValue = tags[tagKey];

                        if (!string.IsNullOrEmpty(tagValue))
                        {
                            string rewrittenValue = rewritePath(tagValue);

                            // An ordinal test means a change in letter case alone still counts and
                            // causes a save.
                            if (!string.Equals(rewrittenValue, tagValue, StringComparison.Ordinal))
                            {
                                tags[tagKey] = rewrittenValue;
                                changedTagCount++;
                            }
                        }
                    }
                }

                if (shape is IGroupShape groupShape)
                {
                    changedTagCount += UpdateShapes(groupShape.Shapes, rewritePath);
                }
            }

            return changedTagCount;
        }

        private static int UpdateVisioFile(string filePath, Func<string, string> rewritePath)
        {
            int changedTagCount = 0;

            using (var diagram = new Diagram(filePath))
            {
                foreach (Page page in diagram.Pages)
                {
                    changedTagCount += UpdateShapes(page.Shapes, rewritePath);
                }

                if (changedTagCount > 0)
                {
                    diagram.Save(filePath, GetVisioSaveFormat(filePath));
                }
            }

            return changedTagCount;
        }

        /// <summary>
        /// Any extension that is not listed, ".vsdx" included, is saved as VSDX.
        /// </summary>
        private static VisioSaveFileFormat GetVisioSaveFormat(string filePath)
        {
            switch (Path.GetExtension(filePath).ToLowerInvariant())
            {
                case ".vssx": return VisioSaveFileFormat.VSSX;
                case ".vstx": return VisioSaveFileFormat.VSTX;
                case ".vsdm": return VisioSaveFileFormat.VSDM;
                case ".vssm": return VisioSaveFileFormat.VSSM;
                case ".vstm": return VisioSaveFileFormat.VSTM;
                case ".vdx": return VisioSaveFileFormat.VDX;
                case ".vsx": return VisioSaveFileFormat.VSX;
                case ".vtx": return VisioSaveFileFormat.VTX;
                default: return VisioSaveFileFormat.VSDX;
            }
        }

        /// <summary>
        /// Visio counterpart of the PowerPoint UpdateShapes, matching user cells by name instead of
        /// tag keys.
        /// </summary>
        private static int UpdateShapes(Aspose.Diagram.ShapeCollection shapes, Func<string, string> rewritePath)
        {
            int changedTagCount = 0;

            foreach (Aspose.Diagram.Shape shape in shapes)
            {
                if (shape.Users != null)
                {
                    foreach (User user in shape.Users)
                    {
                        for (int cellIndex = 0; cellIndex < _visioUserCellNames.Length; cellIndex++)
                        {
                            string cellName = _visioUserCellNames[cellIndex];

                            // A cell must match one of the names, ignoring case, and hold a
                            // non-empty value before rewritePath is called.
                            if (string.Equals(user.NameU, cellName, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(user.Value?.Val))
                            {
                                string rewrittenValue = rewritePath(user.Value.Val);

                                if (!string.Equals(rewrittenValue, user.Value.Val, StringComparison.Ordinal))
                                {
                                    user.Value.Val = rewrittenValue;
                                    changedTagCount++;
                                }
                            }
                        }
                    }
                }

                // Descends into a shape's child shapes, such as the members of a group, so cells
                // on nested shapes are rewritten as well.
                if (shape.Shapes != null && shape.Shapes.Count > 0)
                {
                    changedTagCount += UpdateShapes(shape.Shapes, rewritePath);
                }
            }

            return changedTagCount;
        }
    }
}
