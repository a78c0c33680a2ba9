/*
 * Renders one title slide to PNG bytes, either by building a slide from scratch or by filling in
 * the first slide of a PPTX template. The public overload chooses the mode, routes both modes
 * through ExportSlideAsPng, and turns any failure into a null result. Auto mode places an optional
 * logo and up to four text boxes at fixed fractions of the slide height. Template mode matches
 * shape names against the dictionary keys without regard to case, and clears the text of any shape
 * that has no match.
 */
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using Aspose.Slides;
using Aspose.Slides.Export;
using ImageConverter = MileNor.Core.Helpers.ImageConverter;
using MileNor.Core.Models.Settings;
using ColorConverter = MileNor.Core.Helpers.ColorConverter;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// Generates a "title slide" PNG image from a dictionary of named fields using Aspose.Slides.
    /// </summary>
    public static class TitleSlideGenerator
    {
        /// <summary>
        /// Key names for the element dictionary.
        /// </summary>
        public const string KeyProjectName = "ProjectName";
        public const string KeyUploadName = "UploadName";
        public const string KeyPath = "Path";
        public const string KeyPlayListName = "PlayListName";

        /// <summary>
        /// Produces a PNG byte array that visually represents the title slide for the given
        /// name/value pairs. The image is rendered as a single PowerPoint slide, exported
        /// to PNG at 1.5x the slide size.
        ///
        /// Uses a default title page configuration.
        /// </summary>
        public static byte[] GenerateTitlePng(Dictionary<string, string> elements)
        {
            return GenerateTitlePng(elements, null);
        }

        /// <summary>
        /// Produces a PNG byte array using the given title page configuration.
        /// Supports AutoText mode (generated from metadata fields) or
        /// CustomTemplate mode (load template PPTX and replace shape text by name).
        /// </summary>
        public static byte[] GenerateTitlePng(Dictionary<string, string> elements, TitlePageConfig config)
        {
            // Null or empty input returns null even in auto mode, so no blank slide is ever
            // rendered.
            if (elements == null || elements.Count == 0) return null;
            config = config ?? new TitlePageConfig();
            try
            {
                // Custom mode with an empty or missing template path silently falls back to the
                // auto slide.
                if (config.Mode == TitlePageMode.Custom
                    && !string.IsNullOrEmpty(config.CustomTemplatePath)
                    && File.Exists(config.CustomTemplatePath))
                {
                    return GenerateFromTemplate(elements, config);
                }
                return GenerateAutoSlide(elements, config);
            }
            catch
            {
                // Any exception, whether from Aspose, template loading or export, ends as null.
                // Callers therefore cannot tell a rendering failure from empty input.
                return null;
            }
        }

        // ---------- AutoText generation ----------

        private static byte[] GenerateAutoSlide(Dictionary<string, string> elements, TitlePageConfig config)
        {
            // An unset or unparsable color falls back to dark grey (30,30,30) for the background
            // and white for the text.
            Color bg = ParseColor(config.BackgroundColor, Color.FromArgb(30, 30, 30));
            Color fg = ParseColor(config.TextColor, Color.White);

            using (var presentation = new Presentation())
            {
                presentation.SlideSize.SetSize(SlideSizeType.Widescreen, SlideSizeScaleType.DoNotScale);
                var slide = presentation.Slides[0];
                slide.Background.Type = BackgroundType.OwnBackground;
                slide.Background.FillFormat.FillType = FillType.Solid;
                slide.Background.FillFormat.SolidFillColor.Color = bg;

                float slideW = presentation.SlideSize.Size.Width;
                float slideH = presentation.SlideSize.Size.Height;

                float margin = 40f;
                // The text boxes span the slide width minus a 40-unit margin on each side; for a
                // slide 960 wide, that is 880.
                float width = slideW - (margin * 2);

                // Add logo if present
                if (!string.IsNullOrEmpty(config.LogoBase64))
                {
                    try
                    {
                        var logoImage = ImageConverter.Base64ToImage(config.LogoBase64);
                        if (logoImage != null)
                        {
                            float maxLogoHeight = slideH * 0.15f;
                            float maxLogoWidth = width * 0.25f;
                            // The logo keeps its aspect ratio and fits within 15% of the slide
                            // height and 25% of the content width, and it may be scaled up as well
                            // as down. With a height of 540 and a width of 880, the limits are 81
                            // and 220. A 400x200 logo gets scale min(0.55, 0.405) = 0.405, giving
                            // 162x81, and a 100x50 logo is enlarged by 1.62 to the same size.
                            float scale = System.Math.Min(maxLogoWidth / logoImage.Width,
                                                          maxLogoHeight / logoImage.Height);
                            float scaledW = logoImage.Width * scale;
                            float scaledH = logoImage.Height * scale;
                            using (var ms = new MemoryStream())
                            {
                                logoImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                                // The stream is rewound after the PNG is written; otherwise
                                // AddImage would start reading at the end of the stream.
                                ms.Position = 0;
                                var pptImage = presentation.Images.AddImage(ms);
                                slide.Shapes.AddPictureFrame(ShapeType.Rectangle, margin, margin, scaledW, scaledH, pptImage);
                            }
                            logoImage.Dispose();
                        }
                    }
                    catch
                    {
                        // Logo failure is non-fatal; generation continues without it
                    }
                }

                // Read title fields
                elements.TryGetValue(KeyUploadName, out var uploadName);
                elements.TryGetValue(KeyProjectName, out var projectName);
                elements.TryGetValue(KeyPath, out var path);
                elements.TryGetValue(KeyPlayListName, out var playListName);
                // GroupText is read with a literal key because there is no constant for it.
                elements.TryGetValue("GroupText", out var groupText);

                // The upload name takes priority, and the project name is the title only when the
                // upload name is null or empty.
                string title = !string.IsNullOrEmpty(uploadName) ? uploadName : projectName;

                // Boxes sit at fixed offsets below contentTop (0, 0.18, 0.35 and 0.52 of the slide
                // height) whether or not earlier fields exist, so a missing field leaves a gap.
                // With a height of 540, they start at 108, 205.2, 297 and 388.8.
                float contentTop = slideH * 0.2f;

                if (!string.IsNullOrEmpty(title))
                {
                    var titleShape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, margin, contentTop, width, slideH * 0.2f);
                    ConfigureTextShape(titleShape, title, fontSize: 44f, fontColor: fg, bold: true);
                }

                if (!string.IsNullOrEmpty(path))
                {
                    var shape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, margin, contentTop + slideH * 0.18f, width, slideH * 0.15f);
                    ConfigureTextShape(shape, path, fontSize: 32f, fontColor: fg, bold: true);
                }

                if (!string.IsNullOrEmpty(playListName))
                {
                    var shape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, margin, contentTop + slideH * 0.35f, width, slideH * 0.18f);
                    ConfigureTextShape(shape, playListName, fontSize: 32f, fontColor: fg, bold: true);
                }

                if (!string.IsNullOrEmpty(groupText))
                {
                    var shape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, margin, contentTop + slideH * 0.52f, width, slideH * 0.18f);
                    ConfigureTextShape(shape, groupText, fontSize: 28f, fontColor: fg, bold: true);
                }

                return ExportSlideAsPng(slide);
            }
        }

        // ---------- CustomTemplate: load PPTX and replace shape text by name ----------

        private static byte[] GenerateFromTemplate(Dictionary<string, string> elements, TitlePageConfig config)
        {
            using (var presentation = new Presentation(config.CustomTemplatePath))
            {
                // A template with no slides yields null, and only its first slide is used.
                if (presentation.Slides.Count == 0) return null;
                var slide = presentation.Slides[0];

                // Replace text of any shape whose Name matches an element key (case-insensitive)
                foreach (var shape in slide.Shapes.OfType<IAutoShape>())
                {
                    if (string.IsNullOrEmpty(shape.Name) || shape.TextFrame == null) continue;
                    var matchKey = elements.Keys.FirstOrDefault(k =>
                        string.Equals(k, shape.Name, System.StringComparison.OrdinalIgnoreCase));
                    // A key that matches but holds an empty value is handled like no match, so
                    // that shape's text is cleared.
                    if (matchKey != null && elements.TryGetValue(matchKey, out var newText)
                                         && !string.IsNullOrEmpty(newText))
                    {
                        // Reusing the first portion keeps the template's font and color for the
                        // new text. The loops then remove the extra portions and paragraphs so
                        // that only the new text remains.
                        if (shape.TextFrame.Paragraphs.Count > 0
                            && shape.TextFrame.Paragraphs[0].Portions.Count > 0)
                        {
                            shape.TextFrame.Paragraphs[0].Portions[0].Text = newText;
                            while (shape.TextFrame.Paragraphs[0].Portions.Count > 1)
                                shape.TextFrame.Paragraphs[0].Portions.RemoveAt(1);
                            while (shape.TextFrame.Paragraphs.Count > 1)
                                shape.TextFrame.Paragraphs.RemoveAt(1);
                        }
                        else
                        {
                            // If there is no portion whose formatting can be reused, the whole
                            // text frame is replaced.
                            shape.TextFrame.Text = newText;
                        }
                    }
                    else
                    {
                        // Clear placeholder text for unmatched shapes
                        shape.TextFrame.Text = string.Empty;
                    }
                }

                return ExportSlideAsPng(slide);
            }
        }

        private static byte[] ExportSlideAsPng(ISlide slide)
        {
            using (var ms = new MemoryStream())
            {
                var img = slide.GetImage(1.5f, 1.5f);
                img.Save(ms, Aspose.Slides.ImageFormat.Png);
                // ToArray copies the PNG bytes out before the stream is disposed.
                return ms.ToArray();
            }
        }

        private static void ConfigureTextShape(IAutoShape shape, string text, float fontSize, Color fontColor, bool bold)
        {
            // No fill and no outline, so only the text shows against the slide background.
            shape.FillFormat.FillType = FillType.NoFill;
            shape.LineFormat.FillFormat.FillType = FillType.NoFill;

            shape.TextFrame.Text = text;
            // Formatting is applied after Text is set, to the first paragraph and portion that
            // this assignment produces.
            shape.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = TextAlignment.Center;

            var portion = shape.TextFrame.Paragraphs[0].Portions[0];
            portion.PortionFormat.FontHeight = fontSize;
            portion.PortionFormat.FillFormat.FillType = FillType.Solid;
            portion.PortionFormat.FillFormat.SolidFillColor.Color = fontColor;
            portion.PortionFormat.FontBold = bold ? Aspose.Slides.NullableBool.True : Aspose.Slides.NullableBool.False;
            portion.PortionFormat.LatinFont = new Aspose.Slides.FontData("Segoe UI");
        }

        private static Color ParseColor(string htmlHex, Color fallback)
        {
            // An empty string or a parse exception both return the fallback color, so a bad
            // setting never stops rendering.
            if (string.IsNullOrEmpty(htmlHex)) return fallback;
            try { return ColorConverter.FromHtmlHex(htmlHex); }
            catch { return fallback; }
        }
    }
}
