/*
 * Builds one widescreen PowerPoint slide to serve as a title-page template, and saves it in a
 * folder under a file name that does not overwrite an existing file. Generate takes element keys
 * from the rule, or from a fixed default list when the rule is null. It stacks three fixed primary
 * keys as large centered rectangles, then flows the remaining keys as small left-aligned tiles
 * down as many as three columns. ConfigureShape styles each rectangle, ResolveDisplayText chooses
 * its text, and the saved file's full path is returned.
 */
using Aspose.Slides;
using Aspose.Slides.Export;
using MileNor.Core.Models.Settings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace MileNor.Integrations.Core.Helpers
{
    public static class TitlePageTemplateGenerator
    {
        public static string Generate(
            FolderRule rule,
            SortRule sortRule,
            Color backgroundColor,
            Color textColor,
            bool useSampleData,
            IReadOnlyDictionary<string, string> sampleElements,
            string templatesFolder)
        {
            // A null or empty folder is rejected before any directory is created or any name is
            // computed.
            if (string.IsNullOrEmpty(templatesFolder))
                throw new ArgumentNullException(nameof(templatesFolder));

            Directory.CreateDirectory(templatesFolder);

            // With a null rule the base name becomes "TitlePage - Template".
            string ruleName = rule?.Name ?? "TitlePage";
            string ruleType = rule?.Type.ToString() ?? "Template";
            string baseName = $"{ruleName} - {ruleType}";

            string fileName = GetUniqueFileName(templatesFolder, baseName, ".pptx");
            string fullPath = Path.Combine(templatesFolder, fileName);

            // Keys are turned into an array here so their order fixes the tile order below.
            string[] elementKeys = (rule != null ? rule.GetTitleElementKeys(sortRule) : DefaultKeys()).ToArray();

            using (var presentation = new Presentation())
            {
                presentation.SlideSize.SetSize(SlideSizeType.Widescreen, SlideSizeScaleType.DoNotScale);

                var slide = presentation.Slides[0];
                slide.Background.Type = BackgroundType.OwnBackground;
                slide.Background.FillFormat.FillType = FillType.Solid;
                slide.Background.FillFormat.SolidFillColor.Color = backgroundColor;

                float slideWidth = presentation.SlideSize.Size.Width;
                float slideHeight = presentation.SlideSize.Size.Height;
                float margin = 40f;
                float usableWidth = slideWidth - margin * 2;

                // The primary rows begin at 15% of the slide height and each takes 12% plus a
                // 10-point gap, so all three end at 0.51 times the height plus 30 points.
                float currentTop = slideHeight * 0.15f;
                float primaryHeight = slideHeight * 0.12f;
                float primaryGap = 10f;

                string[] primaryKeys = { "UploadName", "Path", "PlayListName" };
                // All three primary keys are drawn whether or not the element keys contain them.
                foreach (string key in primaryKeys)
                {
                    IAutoShape shape = slide.Shapes.AddAutoShape(
                        ShapeType.Rectangle,
                        margin,
                        currentTop,
                        usableWidth,
                        primaryHeight);

                    ConfigureShape(
                        shape,
                        key,
                        ResolveDisplayText(key, useSampleData, sampleElements),
                        fontHeight: key == "UploadName" ? 44f : 32f,
                        textColor,
                        TextAlignment.Center);

                    currentTop += primaryHeight + primaryGap;
                }

                float tileFontHeight = 18f;
                float tileHeight = slideHeight * 0.06f;
                float tileGap = 5f;
                float columnGap = usableWidth * 0.02f;
                // Three columns share the usable width with two gaps of 2% each; for a usable
                // width of 880 the gap is 17.6 and each column is (880 - 35.2) / 3 = 281.6.
                float columnWidth = (usableWidth - columnGap * 2) / 3f;
                float tileTopStart = currentTop;

                // Primary keys are removed from the tile list and the rule's order is kept, but
                // repeated keys are not merged.
                var secondaryKeys = elementKeys.Where(k => Array.IndexOf(primaryKeys, k) < 0).ToList();

                int columnIndex = 0;
                float tileTop = tileTopStart;
                float tileLeft = margin;

                foreach (string key in secondaryKeys)
                {
                    // When the next tile would cross the bottom margin, placing moves to the top
                    // of the next column; once the third column is full, every remaining key is
                    // left off the slide.
                    if (tileTop + tileHeight > slideHeight - margin)
                    {
                        columnIndex++;
                        if (columnIndex >= 3)
                            break;

                        tileLeft = margin + columnIndex * (columnWidth + columnGap);
                        tileTop = tileTopStart;
                    }

                    IAutoShape shape = slide.Shapes.AddAutoShape(
                        ShapeType.Rectangle,
                        tileLeft,
                        tileTop,
                        columnWidth,
                        tileHeight);

                    ConfigureShape(
                        shape,
                        key,
                        ResolveDisplayText(key, useSampleData, sampleElements),
                        tileFontHeight,
                        textColor,
                        TextAlignment.Left);

                    tileTop += tileHeight + tileGap;
                }

                presentation.Save(fullPath, SaveFormat.Pptx);
            }

            return fullPath;
        }

        private static void ConfigureShape(
            IAutoShape shape,
            string key,
            string displayText,
            float fontHeight,
            Color textColor,
            TextAlignment alignment)
        {
            // The key is stored as the shape name, so each rectangle can be told apart by its
            // element key instead of by its visible text.
            shape.Name = key;
            shape.FillFormat.FillType = FillType.NoFill;
            shape.LineFormat.FillFormat.FillType = FillType.NoFill;

            shape.TextFrame.Text = displayText;

            // Styling is applied only to the first portion of the first paragraph, which holds the
            // text that was just set.
            IPortion portion = shape.TextFrame.Paragraphs[0].Portions[0];
            portion.PortionFormat.FontHeight = fontHeight;
            portion.PortionFormat.FillFormat.FillType = FillType.Solid;
            portion.PortionFormat.FillFormat.SolidFillColor.Color = textColor;
            portion.PortionFormat.LatinFont = new Aspose.Slides.FontData("Segoe UI");

            shape.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = alignment;
        }

        private static string ResolveDisplayText(
            string key,
            bool useSampleData,
            IReadOnlyDictionary<string, string> sampleElements)
        {
            // A sample value is used only if sample data is on, the dictionary exists, the key is
            // present and the value is not blank; in every other case a placeholder such as
            // "[Game]" is shown.
            if (useSampleData
                && sampleElements != null
                && sampleElements.TryGetValue(key, out string sampleValue)
                && !string.IsNullOrWhiteSpace(sampleValue))
            {
                return sampleValue;
            }

            return $"[{key}]";
        }

        private static IEnumerable<string> DefaultKeys()
        {
            // These keys are used only when no rule is given, and their order fixes the tile
            // order.
            return new[]
            {
                "ProjectName",
                "UploadName",
                "Path",
                "PlayListName",
                TitleElementKeys.FolderLevel(1),
                TitleElementKeys.FolderLevel(2),
                TitleElementKeys.FolderLevel(3),
                "Game",
                "DownDistance",
                "FieldPosition",
                "Filter"
            };
        }

        private static string GetUniqueFileName(string folder, string baseName, string extension)
        {
            string candidate = baseName + extension;
            if (!File.Exists(Path.Combine(folder, candidate)))
                return candidate;

            // If "Rule - Type.pptx" is taken, the loop tries "Rule - Type (1).pptx", then "(2)"
            // and so on, and returns the first name that does not exist.
            int suffix = 1;
            do
            {
                candidate = $"{baseName} ({suffix}){extension}";
                suffix++;
            }
            while (File.Exists(Path.Combine(folder, candidate)));

            return candidate;
        }
    }
}
