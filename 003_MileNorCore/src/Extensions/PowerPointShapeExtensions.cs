/*
 * Extension methods over PowerPoint interop objects that copy and paste shapes through the
 * clipboard, read and write shape tags, set text, font, fill and line formatting, and mirror every
 * shape on a slide about its centre. Each method fetches the sub-objects it touches (Tags,
 * TextFrame, Font, LineFormat and so on) and hands them back to Marshal.ReleaseComObject in a
 * finally block, usually in reverse order of acquisition. Most formatting writes go through
 * RetryComCall, which repeats a call that fails with E_FAIL. The copy and paste helpers run their
 * own longer retry loops and, once these run out, rethrow with whatever clipboard-owner details
 * Helpers.Clipboard can report. Mirroring is done by FlipShapesFast or FlipShapes, and only the
 * second detaches and reattaches connectors and skips locked shapes.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Color = System.Drawing.Color;
using Size = System.Drawing.Size;
using Font = System.Drawing.Font;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using Media = System.Windows.Media;

namespace MileNor.Core.Extensions
{
    public static class PowerPointShapeExtensions
    {
        /// <summary>
        /// User-facing text for the InvalidOperationException thrown by both CopyRetry overloads
        /// when the copy fails with one specific COM error code; that code is rethrown at once and
        /// never retried.
        /// </summary>
        private const string PresentationReadOnlyMessage =
            "This PowerPoint file is read-only or protected (for example Marked as Final), " +
            "so its shapes can't be copied. Open the file in PowerPoint and clear Protect Presentation → " +
            "Mark as Final (or save a local editable copy), then try again.";

        /// <summary>
        /// User-facing text thrown by the ShapeRange CopyRetry when the range is empty or when Copy
        /// raises NotImplementedException.
        /// </summary>
        private const string EmptyRangeMessage =
            "The slide has no shapes that PowerPoint can copy. Its content may be only a background picture " +
            "or part of the slide layout.";

        /// <summary>
        /// Returns the midpoint of the shape's bounding box in slide points. For example, Left 10,
        /// Width 100, Top 20 and Height 40 give (60, 40).
        /// </summary>
        public static PointF GetShapeCenter(this Shape shape)
        {
            float x = shape.Left + (shape.Width / 2);
            float y = shape.Top + (shape.Height / 2);
            return new PointF(x, y);
        }

        /// <summary>
        /// Copies the range to the clipboard and retries transient COM failures. An empty range and
        /// a NotImplementedException both become the empty-range message, one error code becomes
        /// the read-only message, and other COM errors are retried with a 100 ms pause between
        /// tries.
        /// </summary>
        public static void CopyRetry(this ShapeRange range)
        {
            // An empty range is refused up front, so Copy is never called on it.
            if (range.Count == 0)
            {
                throw new InvalidOperationException(EmptyRangeMessage);
            }

            int attempts = 0;
            while (true)
            {
                try
                {
                    range.Copy();
                    return;
                }
                catch (NotImplementedException ex)
                {
                    throw new InvalidOperationException(EmptyRangeMessage, ex);
                }
                catch (COMException ex) when (ex.ErrorCode == -2147188160)
                {
                    throw new InvalidOperationException(PresentationReadOnlyMessage, ex);
                }
                catch (COMException ex)
                {
                    // The counter rises once per failure and the eleventh failure lifts it to 11,
                    // so Copy is tried at most eleven times, with about a second of pauses in all.
                    attempts++;
                    if (attempts > 10)
                    {
                        // When clipboard owner details are available they become the message of a
                        // plain Exception, with the COM error kept as the inner exception;
                        // otherwise the bare throw rethrows the original COMException with its
                        // stack trace intact.
                        if (Helpers.Clipboard.TryGetClipboardProcessInfo(out var info))
                        {
                            throw new Exception(info, ex);
                        }

                        throw;
                    }

                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Copies the shape and reads the clipboard as an image. If the first read returns null, it
        /// waits 50 ms and reads once more, and after that it falls back to the PNG clipboard
        /// format. The out image is non-null exactly when the method returns true.
        /// </summary>
        public static bool TryGetClipboardImage(this Shape shape, out Image image)
        {
            shape.CopyRetry();

            image = Helpers.Clipboard.GetImage();
            if (image == null)
            {
                Thread.Sleep(50);
                image = Helpers.Clipboard.GetImage();
            }

            // The PNG fallback converts the data only when it comes back as a MemoryStream; any
            // other type leaves image null and the method returns false.
            if (image == null && Helpers.Clipboard.TryGetDataByFormat("PNG", out var pngData))
            {
                Thread.Sleep(50);

                if (pngData is MemoryStream pngStream)
                {
                    image = Image.FromStream(pngStream);
                }
            }

            return image != null;
        }

        /// <summary>
        /// Copies the shape and collects two clipboard formats at once: the named GVML format as a
        /// raw stream and the PNG format decoded into an Image. Both outs start as null, and the
        /// method returns true only when both were found as MemoryStreams, though either one may
        /// still be set when it returns false.
        /// </summary>
        public static bool TryGetClipboardBytes(this Shape shape, out MemoryStream clipFormat, out Image image)
        {
            shape.CopyRetry();

            clipFormat = null;
            image = null;

            if (Helpers.Clipboard.TryGetDataByFormat("Art::GVML ClipFormat", out var clipFormatData))
            {
                if (clipFormatData is MemoryStream ms)
                {
                    clipFormat = ms;
                }
            }

            if (Helpers.Clipboard.TryGetDataByFormat("PNG", out var pngData))
            {
                if (pngData is MemoryStream pngStream)
                {
                    image = Image.FromStream(pngStream);
                }
            }

            return clipFormat != null && image != null;
        }

        /// <summary>
        /// Single-shape form of the range CopyRetry. It has the same read-only mapping, eleven
        /// tries and 100 ms pauses, but no empty check and no NotImplementedException mapping.
        /// </summary>
        public static void CopyRetry(this Shape shape)
        {
            int attempts = 0;
            while (true)
            {
                try
                {
                    shape.Copy();
                    return;
                }
                catch (COMException ex) when (ex.ErrorCode == -2147188160)
                {
                    throw new InvalidOperationException(PresentationReadOnlyMessage, ex);
                }
                catch (COMException ex)
                {
                    attempts++;
                    if (attempts > 10)
                    {
                        if (Helpers.Clipboard.TryGetClipboardProcessInfo(out var info))
                        {
                            throw new Exception(info, ex);
                        }

                        throw;
                    }

                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Pastes the clipboard into the Shapes collection in the given data type, without a link
        /// or an icon, and returns the new shapes. A COM failure is retried at once with no pause,
        /// and the eleventh failure is rethrown, wrapped with clipboard owner details when those
        /// are available.
        /// </summary>
        public static ShapeRange PasteSpecialRetry(this Shapes shapes, PpPasteDataType dataType)
        {
            int attempts = 0;
            while (true)
            {
                try
                {
                    var shapeRange = shapes.PasteSpecial(
                        dataType,
                        MsoTriState.msoFalse,
                        "",
                        0,
                        "",
                        MsoTriState.msoFalse);
                    return shapeRange;
                }
                catch (COMException ex)
                {
                    attempts++;
                    if (attempts > 10)
                    {
                        if (Helpers.Clipboard.TryGetClipboardProcessInfo(out var info))
                        {
                            throw new Exception(info, ex);
                        }

                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Plain Paste with the same immediate retry policy as PasteSpecialRetry: up to eleven
        /// tries, then a rethrow, wrapped when clipboard owner details exist.
        /// </summary>
        public static ShapeRange PasteRetry(this Shapes shapes)
        {
            int attempts = 0;
            while (true)
            {
                try
                {
                    return shapes.Paste();
                }
                catch (COMException ex)
                {
                    attempts++;
                    if (attempts > 10)
                    {
                        if (Helpers.Clipboard.TryGetClipboardProcessInfo(out var info))
                        {
                            throw new Exception(info, ex);
                        }

                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the range and reports success instead of throwing. A null range returns false
        /// without a call, and ArgumentException or COMException from Select return false. A
        /// replace value of msoFalse adds the range to the current selection.
        /// </summary>
        public static bool TrySelect(this ShapeRange range, MsoTriState replace = MsoTriState.msoTrue)
        {
            if (range == null) return false;
            try
            {
                range.Select(replace);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (COMException)
            {
                return false;
            }
        }

        /// <summary>
        /// Single-shape twin of the range TrySelect, with the same null check and the same two
        /// caught exception types.
        /// </summary>
        public static bool TrySelect(this Shape shape, MsoTriState replace = MsoTriState.msoTrue)
        {
            if (shape == null) return false;
            try
            {
                shape.Select(replace);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (COMException)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the named tag from the shape. Any error from PowerPoint propagates to the
        /// caller, but the Tags object is still released.
        /// </summary>
        public static void ClearTag(this Shape shape, string name)
        {
            Tags tags = null;
            try
            {
                tags = shape.Tags;
                tags.Delete(name);
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Adds a tag, or overwrites it when the name already exists, and releases the Tags
        /// collection even when Add throws.
        /// </summary>
        public static void SetTag(this Shape shape, string key, string value)
        {
            Tags tags = null;
            try
            {
                tags = shape.Tags;
                tags.Add(key, value);
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Reads one tag value. A COMException is swallowed and gives null; other exceptions
        /// propagate. The Tags object is released on every path.
        /// </summary>
        public static string GetTag(this Shape shape, string key)
        {
            Tags tags = null;
            try
            {
                tags = shape.Tags;
                return tags[key];
            }
            catch (COMException)
            {
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }

            return null;
        }

        /// <summary>
        /// Stores a JSON value under a tag after converting it with JsonTagHelper.JsonToTag. A null
        /// value removes the tag rather than storing an empty entry.
        /// </summary>
        public static void SetJsonTag(this Shape shape, string key, string? value)
        {
            if (value != null)
            {
                var tags = JsonTagHelper.JsonToTag(value);
                shape.SetTag(key, tags);
            }
            else
            {
                shape.ClearTag(key);
            }
        }

        /// <summary>
        /// Inverse of SetJsonTag. A missing tag and an empty tag both give null without calling
        /// JsonTagHelper.
        /// </summary>
        public static string? GetJsonTag(this Shape shape, string key)
        {
            var tags = shape.GetTag(key);
            if (!string.IsNullOrEmpty(tags))
            {
                return JsonTagHelper.TagToJson(tags);
            }

            return null;
        }

        /// <summary>
        /// Writes every dictionary entry as a tag through one Tags reference; an empty dictionary
        /// makes no Add calls. If one Add throws, the entries added before it remain on the shape.
        /// </summary>
        public static void ToTags(this Shape shape, Dictionary<string, string> tagsToSet)
        {
            Tags tags = null;

            try
            {
                tags = shape.Tags;
                foreach (var keyValuePair in tagsToSet)
                {
                    tags.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Builds a case-insensitive map of every tag on the shape. Tags is 1-based, so the loop
        /// runs from 1 to Count. Dictionary.Add throws ArgumentException if two names are equal
        /// when case is ignored.
        /// </summary>
        public static Dictionary<string, string> TagsToDictionary(this Shape shape)
        {
            Tags tags = null;
            var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                tags = shape.Tags;
                for (var i = 1; i <= tags.Count; i++)
                {
                    dict.Add(tags.Name(i), tags.Value(i));
                }

                return dict;
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Empties the shape's text in two ways. It clears the TextRange only when the shape has a
        /// text frame that holds text, then it always sets TextEffect.Text to empty, so a shape
        /// without a text frame still reaches the TextEffect write.
        /// </summary>
        public static void ClearText(this Shape shape)
        {
            TextFrame textFrame = null;
            TextRange textRange = null;
            TextEffectFormat textEffect = null;
            try
            {
                if (shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    textFrame = shape.TextFrame;
                    if (textFrame.HasText == MsoTriState.msoTrue)
                    {
                        textRange = textFrame.TextRange;
                        textRange.Text = string.Empty;
                    }
                }

                textEffect = shape.TextEffect;
                textEffect.Text = string.Empty;
            }
            finally
            {
                if (textRange != null) Marshal.ReleaseComObject(textRange);
                if (textFrame != null) Marshal.ReleaseComObject(textFrame);
                if (textEffect != null) Marshal.ReleaseComObject(textEffect);
            }
        }

        /// <summary>
        /// Replaces the text through TextEffect, and the write is retried on E_FAIL by
        /// RetryComCall.
        /// </summary>
        public static void SetText(this Shape shape, string text)
        {
            TextEffectFormat textEffect = null;
            try
            {
                textEffect = shape.TextEffect;
                RetryComCall(() => textEffect.Text = text);
            }
            finally
            {
                if (textEffect != null) Marshal.ReleaseComObject(textEffect);
            }
        }

        /// <summary>
        /// Sets the text, turns word wrap off and zeroes all four margins in one retried block. A
        /// retry repeats every write, and that is harmless because each one is idempotent.
        /// </summary>
        public static void SetTextNoMargin(this Shape shape, string text)
        {
            TextEffectFormat textEffect = null;
            TextFrame textFrame = null;
            try
            {
                textEffect = shape.TextEffect;
                textFrame = shape.TextFrame;
                RetryComCall(() =>
                {
                    textEffect.Text = text;
                    textFrame.WordWrap = MsoTriState.msoFalse;
                    textFrame.MarginLeft = 0;
                    textFrame.MarginRight = 0;
                    textFrame.MarginTop = 0;
                    textFrame.MarginBottom = 0;
                });
            }
            finally
            {
                if (textFrame != null) Marshal.ReleaseComObject(textFrame);
                if (textEffect != null) Marshal.ReleaseComObject(textEffect);
            }
        }

        /// <summary>
        /// Returns the text through TextEffect and releases the format object before returning.
        /// </summary>
        public static string GetText(this Shape shape)
        {
            TextEffectFormat textEffect = null;
            try
            {
                textEffect = shape.TextEffect;
                return textEffect.Text;
            }
            finally
            {
                if (textEffect != null) Marshal.ReleaseComObject(textEffect);
            }
        }

        /// <summary>
        /// Splits the System.Drawing font's style flags into separate bold, italic and underline
        /// flags and passes them on to the detailed overload.
        /// </summary>
        public static void SetFontColor(this Shape shape, Font font, Media.Color color)
        {
            shape.SetFontColor(font.Name, font.Size, StyleSetBool(font.Style, FontStyle.Bold),
                StyleSetBool(font.Style, FontStyle.Italic), StyleSetBool(font.Style, FontStyle.Underline), color);
        }

        /// <summary>
        /// Applies name, size, the three style flags and an RGB colour to the shape's whole text
        /// range. Each flag is written either way, so false clears an existing bold, italic or
        /// underline. Four COM objects are acquired in a chain, and the finally block releases them
        /// innermost first.
        /// </summary>
        public static void SetFontColor(this Shape shape, string name, float size, bool bold, bool italic, bool underline,
            Media.Color color)
        {
            TextFrame textFrame = null;
            TextRange textRange = null;
            Microsoft.Office.Interop.PowerPoint.Font textRangeFont = null;
            ColorFormat fontColor = null;
            try
            {
                textFrame = shape.TextFrame;
                textRange = textFrame.TextRange;
                textRangeFont = textRange.Font;
                fontColor = textRangeFont.Color;
                RetryComCall(() =>
                {
                    textRangeFont.Name = name;
                    textRangeFont.Size = size;
                    textRangeFont.Bold = bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    textRangeFont.Italic = italic ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    textRangeFont.Underline = underline ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    fontColor.RGB = color.ToRGB();
                });
            }
            finally
            {
                if (fontColor != null) Marshal.ReleaseComObject(fontColor);
                if (textRangeFont != null) Marshal.ReleaseComObject(textRangeFont);
                if (textRange != null) Marshal.ReleaseComObject(textRange);
                if (textFrame != null) Marshal.ReleaseComObject(textFrame);
            }
        }

        /// <summary>
        /// Sets the fill's foreground colour, using the Office RGB packing from ToRGB.
        /// </summary>
        public static void SetFillColor(this Shape shape, Media.Color color)
        {
            FillFormat fill = null;
            ColorFormat fillForeColor = null;
            try
            {
                fill = shape.Fill;
                fillForeColor = fill.ForeColor;
                RetryComCall(() => fillForeColor.RGB = color.ToRGB());
            }
            finally
            {
                if (fillForeColor != null) Marshal.ReleaseComObject(fillForeColor);
                if (fill != null) Marshal.ReleaseComObject(fill);
            }
        }

        /// <summary>
        /// Sets line weight and colour together inside one retried block.
        /// </summary>
        public static void SetLine(this Shape shape, Media.Color color, float weight)
        {
            LineFormat line = null;
            ColorFormat lineForeColor = null;
            try
            {
                line = shape.Line;
                lineForeColor = line.ForeColor;
                RetryComCall(() =>
                {
                    line.Weight = weight;
                    lineForeColor.RGB = color.ToRGB();
                });
            }
            finally
            {
                if (lineForeColor != null) Marshal.ReleaseComObject(lineForeColor);
                if (line != null) Marshal.ReleaseComObject(line);
            }
        }

        /// <summary>
        /// Makes the outline invisible without touching its colour or weight.
        /// </summary>
        public static void HideLine(this Shape shape)
        {
            LineFormat line = null;
            try
            {
                line = shape.Line;
                RetryComCall(() => line.Visible = MsoTriState.msoFalse);
            }
            finally
            {
                if (line != null) Marshal.ReleaseComObject(line);
            }
        }

        /// <summary>
        /// Makes the fill invisible without touching its colour.
        /// </summary>
        public static void NoFill(this Shape shape)
        {
            FillFormat fill = null;
            try
            {
                fill = shape.Fill;
                RetryComCall(() => fill.Visible = MsoTriState.msoFalse);
            }
            finally
            {
                if (fill != null) Marshal.ReleaseComObject(fill);
            }
        }

        /// <summary>
        /// Shared wrapper for the one-line line setters below: it fetches LineFormat, runs the
        /// action under RetryComCall and releases LineFormat whatever the outcome.
        /// </summary>
        private static void WithLineFormat(this Shape shape, Action<LineFormat> action)
        {
            LineFormat lf = null;
            try
            {
                lf = shape.Line;
                RetryComCall(() => action(lf));
            }
            finally
            {
                if (lf != null) Marshal.ReleaseComObject(lf);
            }
        }

        /// <summary>
        /// Writes square-dot and then solid, so the line ends with a solid dash style.
        /// </summary>
        public static void SetLineCapSquare(this Shape line) => WithLineFormat(line, lf =>
        {
            lf.DashStyle = MsoLineDashStyle.msoLineSquareDot;
            lf.DashStyle = MsoLineDashStyle.msoLineSolid;
        });

        /// <summary>
        /// Sets the arrowhead at the end of the line.
        /// </summary>
        public static void SetEndArrowType(this Shape line, MsoArrowheadStyle style) =>
            WithLineFormat(line, lf => lf.EndArrowheadStyle = style);

        /// <summary>
        /// Sets the arrowhead at the start of the line.
        /// </summary>
        public static void SetBeginArrowType(this Shape line, MsoArrowheadStyle style) =>
            WithLineFormat(line, lf => lf.BeginArrowheadStyle = style);

        /// <summary>
        /// Sets the line weight in points.
        /// </summary>
        public static void SetLineWidth(this Shape line, float width) =>
            WithLineFormat(line, lf => lf.Weight = width);

        /// <summary>
        /// Writes square-dot and then system-dot, so the line ends with the system-dot dash style.
        /// </summary>
        public static void SetDashStyle(this Shape shape) => WithLineFormat(shape, lf =>
        {
            lf.DashStyle = MsoLineDashStyle.msoLineSquareDot;
            lf.DashStyle = MsoLineDashStyle.msoLineSysDot;
        });

        /// <summary>
        /// Sets only the line colour and leaves weight and dash unchanged.
        /// </summary>
        public static void SetLineColor(this Shape shape, Media.Color color)
        {
            LineFormat line = null;
            ColorFormat lineForeColor = null;
            try
            {
                line = shape.Line;
                lineForeColor = line.ForeColor;
                RetryComCall(() => lineForeColor.RGB = color.ToRGB());
            }
            finally
            {
                if (lineForeColor != null) Marshal.ReleaseComObject(lineForeColor);
                if (line != null) Marshal.ReleaseComObject(line);
            }
        }

       /// <summary>
       /// Applies text, font, fill and line in one pass and reuses each COM object instead of
       /// calling the single-purpose setters one after another. A null text leaves the existing
       /// text and margins alone but still restyles the font, and a null fillColor or lineColor
       /// skips that part.
       /// </summary>
       public static void SetShapeStyleFast(
            this Shape shape,
            string? text,
            Font font,
            Media.Color textColor,
            Media.Color? fillColor,
            Media.Color? lineColor,
            float lineWeight = 0f)
        {
            TextEffectFormat textEffect = null;
            TextFrame textFrame = null;
            TextRange textRange = null;
            Microsoft.Office.Interop.PowerPoint.Font textFont = null;
            ColorFormat fontColor = null;

            FillFormat fill = null;
            ColorFormat fillFore = null;

            LineFormat line = null;
            ColorFormat lineFore = null;

            try
            {
                // text
                if (text != null)
                {
                    textEffect = shape.TextEffect;
                    textFrame = shape.TextFrame;
                    RetryComCall(() =>
                    {
                        textEffect.Text = text;
                        textFrame.WordWrap = MsoTriState.msoFalse;
                        textFrame.MarginLeft = 0;
                        textFrame.MarginRight = 0;
                        textFrame.MarginTop = 0;
                        textFrame.MarginBottom = 0;
                    });
                }

                // When text was null the frame was not fetched above, so it is fetched here; the
                // font is styled in both cases.
                if (textFrame == null) textFrame = shape.TextFrame;
                textRange = textFrame.TextRange;

                textFont = textRange.Font;
                fontColor = textFont.Color;

                // cache bool flags for Bold/Italic/Underline
                bool bold = StyleSetBool(font.Style, FontStyle.Bold);
                bool italic = StyleSetBool(font.Style, FontStyle.Italic);
                bool underline = StyleSetBool(font.Style, FontStyle.Underline);

                RetryComCall(() =>
                {
                    textFont.Name = font.Name;
                    textFont.Size = font.Size;

                    // only set these if needed
                    if (bold) textFont.Bold = MsoTriState.msoTrue;
                    if (italic) textFont.Italic = MsoTriState.msoTrue;
                    if (underline) textFont.Underline = MsoTriState.msoTrue;

                    fontColor.RGB = textColor.ToRGB();
                });

                // fill
                if (fillColor.HasValue)
                {
                    fill = shape.Fill;
                    fillFore = fill.ForeColor;
                    RetryComCall(() => fillFore.RGB = fillColor.Value.ToRGB());
                }

                // line
                if (lineColor.HasValue)
                {
                    // lineWeight is applied only together with a line colour, so the default of 0
                    // never reaches a shape when lineColor is null.
                    line = shape.Line;
                    lineFore = line.ForeColor;
                    RetryComCall(() =>
                    {
                        line.Weight = lineWeight;
                        lineFore.RGB = lineColor.Value.ToRGB();
                    });
                }
            }
            finally
            {
                // The release order runs from the objects acquired last to those acquired first.
                // Any object that was never fetched is still null and is skipped.
                if (lineFore != null) Marshal.ReleaseComObject(lineFore);
                if (line != null) Marshal.ReleaseComObject(line);

                if (fillFore != null) Marshal.ReleaseComObject(fillFore);
                if (fill != null) Marshal.ReleaseComObject(fill);

                if (fontColor != null) Marshal.ReleaseComObject(fontColor);
                if (textFont != null) Marshal.ReleaseComObject(textFont);
                if (textRange != null) Marshal.ReleaseComObject(textRange);
                if (textFrame != null) Marshal.ReleaseComObject(textFrame);
                if (textEffect != null) Marshal.ReleaseComObject(textEffect);
            }
        }
        
        /// <summary>
        /// Sets line weight and colour and, when dashed is true, the system-dot dash. When dashed
        /// is false the existing dash style is left as it is, not reset to solid.
        /// </summary>
        public static void SetLineStyleFast(
            this Shape shape,
            Media.Color color,
            float weight,
            bool dashed)
        {
            LineFormat line = null;
            ColorFormat lineFore = null;

            try
            {
                line = shape.Line;
                lineFore = line.ForeColor;

                RetryComCall(() =>
                {
                    line.Weight = weight;
                    lineFore.RGB = color.ToRGB();

                    if (dashed)
                    {
                        // emulate SetDashStyle()
                        line.DashStyle = MsoLineDashStyle.msoLineSquareDot;
                        line.DashStyle = MsoLineDashStyle.msoLineSysDot;
                    }
                });
            }
            finally
            {
                if (lineFore != null) Marshal.ReleaseComObject(lineFore);
                if (line != null) Marshal.ReleaseComObject(line);
            }
        }

        /// <summary>
        /// Styles several shapes at once by building a ShapeRange from their names and setting the
        /// range's LineFormat, so one set of COM calls covers every named shape. The range and its
        /// format objects are released afterwards.
        /// </summary>
        public static void SetRouteStyleFast(
            this Shapes shapes,
            string[] shapeNames,
            Media.Color color,
            float weight,
            bool dashed)
        {
            ShapeRange routeRange = null;
            LineFormat line = null;
            ColorFormat lineFore = null;

            try
            {
                routeRange = shapes.Range(shapeNames);
                line = routeRange.Line;
                lineFore = line.ForeColor;

                RetryComCall(() =>
                {
                    line.Weight = weight;
                    lineFore.RGB = color.ToRGB();

                    if (dashed)
                    {
                        // emulate SetDashStyle()
                        line.DashStyle = MsoLineDashStyle.msoLineSquareDot;
                        line.DashStyle = MsoLineDashStyle.msoLineSysDot;
                    }
                });
            }
            finally
            {
                if (lineFore != null) Marshal.ReleaseComObject(lineFore);
                if (line != null) Marshal.ReleaseComObject(line);
                if (routeRange != null) Marshal.ReleaseComObject(routeRange);
            }
        }

        /// <summary>
        /// Converts the WPF size to SizeF and delegates to the SizeF overload.
        /// </summary>
        public static void FlipShapesFast(this Shapes shapes, System.Windows.Size size, bool flipBoth)
        {
            FlipShapesFast(shapes, new SizeF((float)size.Width, (float)size.Height), flipBoth);
        }

        /// <summary>
        /// Mirrors every shape about the centre of an area of the given size: horizontally always,
        /// and vertically too when flipBoth is true. Shapes are fetched, changed and released one
        /// at a time, so connectors are not detached and locked shapes are not skipped, unlike
        /// FlipShapes.
        /// </summary>
        public static void FlipShapesFast(this Shapes shapes, SizeF size, bool flipBoth)
        {
            // The new position is Left + (halfW - Left) * 2 - Width, which simplifies to Width of
            // area - Left - Width of shape. With an area 960 wide, a shape at Left 100 that is 200
            // wide moves to 660, so its right edge lands where its left edge was, measured from
            // the other side.
            float halfH = size.Height / 2;
            float halfW = size.Width / 2;

            int count = shapes.Count;
            for (int i = 1; i <= count; i++)
            {
                Shape shape = null;
                try
                {
                    shape = shapes[i];

                    if (shape.AutoShapeType == MsoAutoShapeType.msoShapeArc)
                    {
                        // For an arc, the two adjustment values are set to -180 and 180 while the
                        // shape is moved, and the original values are written back afterwards.
                        var adj = shape.Adjustments;

                        float oldA = adj[1];
                        float oldB = adj[2];

                        adj[1] = -180;
                        adj[2] = 180;

                        shape.Top = flipBoth ? (float)(shape.Top + (halfH - shape.Top) * 2 - shape.Height) : shape.Top;
                        shape.Left = (float)(shape.Left + (halfW - shape.Left) * 2 - shape.Width);

                        adj[1] = oldA;
                        adj[2] = oldB;

                        Marshal.ReleaseComObject(adj);
                    }
                    else
                    {
                        // A failure when setting Top is ignored so that the horizontal move still
                        // happens.
                        try
                        {
                            shape.Top = flipBoth ? (float)(shape.Top + (halfH - shape.Top) * 2 - shape.Height) : shape.Top;
                        }
                        catch
                        {

                        }
                        shape.Left = (float)(shape.Left + (halfW - shape.Left) * 2 - shape.Width);
                    }

                    // When only the horizontal mirror is applied, non-primitive and mixed auto
                    // shapes are also turned by 180 degrees.
                    if (!flipBoth && (shape.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive || shape.AutoShapeType == MsoAutoShapeType.msoShapeMixed))
                    {
                        shape.IncrementRotation(180);
                    }


                    // new logic only flip the shape if its's a simple emum shape (A.K.A a diamond) or a manually drawn line.
                    // We dcan't identify a manually drawn line explicitly so we default to that if it's got no text frame.
                    bool performFlip = false;
                    // performFlip true means the vertical flip is skipped. That happens for text
                    // boxes and for shapes with non-empty text, and every other shape is flipped
                    // vertically.
                    if (shape.Type == MsoShapeType.msoTextBox)
                        performFlip = true;
                    if(shape.HasTextFrame == MsoTriState.msoTrue)
                    {
                        var textFrame = shape.TextFrame;
                        var textRange = textFrame.TextRange;
                        if(!string.IsNullOrEmpty(textRange.Text))
                            performFlip = true;
                        Marshal.ReleaseComObject(textRange);
                        Marshal.ReleaseComObject(textFrame);
                    }

                    if (!performFlip)
                    {
                        shape.Flip(MsoFlipCmd.msoFlipVertical);
                    }

                    // When both axes are mirrored, the shape is also flipped horizontally.
                    if (flipBoth)
                    {
                        shape.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }
                }
                finally
                {
                    if (shape != null) Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Adds a horizontal text box at the given integer position and size, set so its text
        /// shrinks to fit the shape. Only the TextFrame2 is released here; the returned shape
        /// belongs to the caller.
        /// </summary>
        public static Shape AddTextBox(this Shapes shapes, Point location, Size size)
        {
            TextFrame2 textFrame = null;
            try
            {
                var textBox = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, location.X, location.Y, size.Width, size.Height);
                textFrame = textBox.TextFrame2;
                textFrame.AutoSize = MsoAutoSize.msoAutoSizeTextToFitShape;
                // only has effect when auto size is off
                textFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
                return textBox;
            }
            finally
            {
                if (textFrame != null) Marshal.ReleaseComObject(textFrame);
            }
        }

        /// <summary>
        /// Clears the text of the named shape. A COMException from the lookup or from clearing is
        /// swallowed, and the shape reference is released either way.
        /// </summary>
        public static void ClearShapeText(this Shapes shapes, string name)
        {
            Shape shape = null;
            try
            {
                shape = shapes[name];
                shape.ClearText();
            }
            catch (COMException)
            {
            }
            finally
            {
                if (shape != null) Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// Looks up a shape by name without throwing. A null or empty name returns false without a
        /// lookup, and a COMException also gives false. On success the caller owns the returned
        /// shape and has to release it.
        /// </summary>
        public static bool TryGetShapeByName(this Shapes shapes, string? name, out Shape? shape)
        {
            shape = null;
            try
            {
                if (!string.IsNullOrEmpty(name))
                {
                    shape = shapes[name];
                    return shape != null;
                }
            }
            catch (COMException)
            {
                // shapes doesn't exist or something went wrong 
            }

            return false;
        }

        /// <summary>
        /// Gives every shape, except freeforms and mixed auto shapes, a height and width of at
        /// least 1 point when either one is zero. Shapes that already have a size are left
        /// unchanged.
        /// </summary>
        public static void EnsureShapeSize(this Shapes shapes)
        {
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape shape = shapes[i];
                // forgot why freeform is not included and keying on Mixed type.
                if (shape.Type != MsoShapeType.msoFreeform &&
                    shape.AutoShapeType != MsoAutoShapeType.msoShapeMixed)
                {
                    if (shape.Height == 0) shape.Height = 1;
                    if (shape.Width == 0) shape.Width = 1;
                }

                Marshal.ReleaseComObject(shape);
            }
        }





        /// <summary>
        /// Converts the WPF size to SizeF and delegates to the connector-aware SizeF overload.
        /// </summary>
        public static void FlipShapes(this Shapes shapes, System.Windows.Size size, bool flipBoth)
        {
            FlipShapes(shapes, new SizeF((float)size.Width, (float)size.Height), flipBoth);
        }

        /// <summary>
        /// Runs in three passes. The first pass detaches both ends of every connector before any
        /// shape moves, since attached ends follow the shapes they are glued to. The second pass
        /// mirrors each unlocked shape by the same rules as FlipShapesFast. The third pass reconnects
        /// the detached ends and releases every COM reference taken in the first.
        /// </summary>
        public static void FlipShapes(this Shapes shapes, SizeF size, bool flipBoth)
        {
            // Half sizes give the centre lines the mirror formula reflects about, as in
            // FlipShapesFast.
            float halfH = size.Height / 2;
            float halfW = size.Width / 2;

            // Every shape is wrapped in a ConnectorSite, not only connectors, so pass two can go
            // through the same list and pass three can release every shape.
            List<ConnectorSite> connectorSites = new List<ConnectorSite>();
            int count = shapes.Count;
            for (int i = 1; i <= count; i++)
            {
                Shape shape = shapes[i];
                var connectorSite = new ConnectorSite
                {
                    Shape = shape
                };
                // A connector keeps its ConnectorFormat, and for each end that is glued, the
                // target shape and site index are stored before that end is disconnected.
                if (shape.Connector == MsoTriState.msoTrue)
                {
                    var format = shape.ConnectorFormat;
                    connectorSite.Format = format;
                    if (format.BeginConnected == MsoTriState.msoTrue)
                    {
                        connectorSite.BeginShape = format.BeginConnectedShape;
                        connectorSite.BeginSite = format.BeginConnectionSite;
                        format.BeginDisconnect();
                    }

                    if (format.EndConnected == MsoTriState.msoTrue)
                    {
                        connectorSite.EndShape = format.EndConnectedShape;
                        connectorSite.EndSite = format.EndConnectionSite;
                        format.EndDisconnect();
                    }
                }

                connectorSites.Add(connectorSite);
            }

            // Pass two moves each shape that IsLocked reports as unlocked, using the same arc,
            // rotation and flip rules as FlipShapesFast. Locked shapes keep their position and
            // orientation.
            foreach (var connectorSite in connectorSites)
            {
                var shape = connectorSite.Shape;
                if (!shape.IsLocked())
                {
                    if (shape.AutoShapeType == MsoAutoShapeType.msoShapeArc)
                    {
                        var adj = shape.Adjustments;

                        float oldA = adj[1];
                        float oldB = adj[2];

                        adj[1] = -180;
                        adj[2] = 180;

                        shape.Top = flipBoth ? (float)(shape.Top + (halfH - shape.Top) * 2 - shape.Height) : shape.Top;
                        shape.Left = (float)(shape.Left + (halfW - shape.Left) * 2 - shape.Width);

                        adj[1] = oldA;
                        adj[2] = oldB;

                        Marshal.ReleaseComObject(adj);
                    }
                    else
                    {
                        // A failure when setting Top is caught so that the horizontal move still
                        // runs.
                        try
                        {
                            shape.Top = flipBoth ? (float)(shape.Top + (halfH - shape.Top) * 2 - shape.Height) : shape.Top;
                        }
                        catch(Exception ex)
                        {
                            // sometimes we cannot apply because pptx lib is being weird.
                            string x = ex.Message;
                        }
                        shape.Left = (float)(shape.Left + (halfW - shape.Left) * 2 - shape.Width);
                    }

                    if (!flipBoth && (shape.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive || shape.AutoShapeType == MsoAutoShapeType.msoShapeMixed))
                    {
                        shape.IncrementRotation(180);
                    }
                    
                    // new logic only flip the shape if its's a simple emum shape (A.K.A a diamond) or a manually drawn line.
                    // We dcan't identify a manually drawn line explicitly so we default to that if it's got no text frame.
                    bool performFlip = false;
                    // As in FlipShapesFast, text boxes and shapes with visible text skip the
                    // vertical flip, and all other shapes get it.
                    if (shape.Type == MsoShapeType.msoTextBox)
                        performFlip = true;
                    if(shape.HasTextFrame == MsoTriState.msoTrue)
                    {
                        var textFrame = shape.TextFrame;
                        var textRange = textFrame.TextRange;
                        if(!string.IsNullOrEmpty(textRange.Text))
                            performFlip = true;
                        Marshal.ReleaseComObject(textRange);
                        Marshal.ReleaseComObject(textFrame);
                    }

                    if (!performFlip)
                    {
                        shape.Flip(MsoFlipCmd.msoFlipVertical);
                    }

                    if (flipBoth)
                    {
                        shape.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }
                }
            }

            // Format is non-null only for connectors, so only those entries hold begin and end
            // references to reconnect and release.
            foreach (var connectorSite in connectorSites)
            {
                if (connectorSite.Format != null)
                {
                    if (connectorSite.BeginShape != null)
                    {
                        // The end is glued back to the same site index on its stored target, which
                        // has moved by now, so the connector follows that shape to its new place.
                        connectorSite.Format.BeginConnect(connectorSite.BeginShape, connectorSite.BeginSite);
                        Marshal.ReleaseComObject(connectorSite.BeginShape);
                    }

                    if (connectorSite.EndShape != null)
                    {
                        connectorSite.Format.EndConnect(connectorSite.EndShape, connectorSite.EndSite);
                        Marshal.ReleaseComObject(connectorSite.EndShape);
                    }

                    Marshal.ReleaseComObject(connectorSite.Format);
                }

                // Every shape wrapper is released here, including shapes that were skipped as
                // locked.
                Marshal.ReleaseComObject(connectorSite.Shape);
            }
        }
        
        /// <summary>
        /// Reads the Locked property by late-bound reflection instead of a typed call. The shape
        /// counts as locked only when the value converts to -1, which is the value of msoTrue. Any
        /// failure, including a missing property, gives false.
        /// </summary>
        public static bool IsLocked(this Shape shape)
        {
            bool isLocked = false;
            try
            {
                object val = shape.GetType().InvokeMember("Locked", BindingFlags.GetProperty, null, shape, null);

                if (val != null)
                {
                    int oval = Convert.ToInt32(val);
                    isLocked = oval == -1;
                }
            }
            catch { }
            return isLocked;
        }

        /// <summary>
        /// Removes end arrowheads from every line on the slide, going into groups through their
        /// GroupItems to any depth. Each shape and each group collection is released after use.
        /// </summary>
        public static void RemoveEndStyle(this Shapes shapes)
        {
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape shape = null;
                try
                {
                    shape = shapes[i];
                    if (shape.Type == MsoShapeType.msoGroup)
                    {
                        GroupShapes groupShapes = null;
                        try
                        {
                            groupShapes = shape.GroupItems;
                            RemoveEndStyle(groupShapes);
                        }
                        finally
                        {
                            if (groupShapes != null) Marshal.ReleaseComObject(groupShapes);
                        }
                    }
                    else
                    {
                        RemoveEndStyle(shape);
                    }
                }
                finally
                {
                    if (shape != null) Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Only the end arrowhead is changed, and only when it is a triangle, open, stealth or oval
        /// head. Other head styles and the begin arrowhead stay as they are.
        /// </summary>
        public static void RemoveEndStyle(this Shape shape)
        {
            if (shape.IsLine())
            {
                var line = shape.Line;
                var style = line.EndArrowheadStyle;
                switch (style)
                {
                    case MsoArrowheadStyle.msoArrowheadTriangle:
                    case MsoArrowheadStyle.msoArrowheadOpen:
                    case MsoArrowheadStyle.msoArrowheadStealth:
                    case MsoArrowheadStyle.msoArrowheadOval:
                        line.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadNone;
                        break;
                }

                Marshal.ReleaseComObject(line);
            }
        }

        /// <summary>
        /// Counts a shape as a line when it is a line or a freeform, or an auto shape with no
        /// nodes. Every other shape type gives false.
        /// </summary>
        public static bool IsLine(this Shape shape)
        {
            var result = false;

            if (shape.Type == MsoShapeType.msoLine)
            {
                result = true;
            }

            if (shape.Type == MsoShapeType.msoFreeform)
            {
                // Freeform could be a line..
                result = true;
            }
            else if (shape.Type == MsoShapeType.msoAutoShape)
            {
                var nodes = shape.Nodes;
                result = nodes.Count == 0;
                Marshal.ReleaseComObject(nodes);
            }

            return result;
        }

        /// <summary>
        /// GroupShapes twin of the Shapes overload. Nested groups recurse through this method until
        /// they reach non-group shapes.
        /// </summary>
        public static void RemoveEndStyle(this GroupShapes shapes)
        {
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape shape = null;
                try
                {
                    shape = shapes[i];
                    if (shape.Type == MsoShapeType.msoGroup)
                    {
                        GroupShapes groupShapes = null;
                        try
                        {
                            groupShapes = shape.GroupItems;
                            RemoveEndStyle(groupShapes);
                        }
                        finally
                        {
                            if (groupShapes != null) Marshal.ReleaseComObject(groupShapes);
                        }
                    }
                    else
                    {
                        RemoveEndStyle(shape);
                    }
                }
                finally
                {
                    if (shape != null) Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Deletes every shape whose ExcludeFromParsing tag equals exactly "true". Matches are
        /// collected first and deleted afterwards, because deleting inside the 1-based index loop
        /// would move later shapes down and skip them. A null collection is a no-op.
        /// </summary>
        public static void RemoveShapesMarkedAsExclude(this Shapes shapes)
        {
            if (shapes != null)
            {
                var shapesToDelete = new List<Shape>();
                for (int i = 1; i <= shapes.Count; i++)
                {
                    Shape shape = shapes[i];
                    if (shape.GetTag("ExcludeFromParsing") == "true")
                    {
                        shapesToDelete.Add(shape);
                    }
                    else
                    {
                        // Shapes that are kept are released immediately; the ones to delete stay
                        // referenced until after Delete.
                        Marshal.ReleaseComObject(shape);
                    }
                }

                foreach (var shape in shapesToDelete)
                {
                    shape.Delete();
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Flips the shape vertically and then horizontally, which swaps the positions of its two
        /// ends. For a freeform, each node is fetched and released before the flips.
        /// </summary>
        public static void FlipLine(this Shape shape)
        {
            if (shape.Type == MsoShapeType.msoFreeform)
            {
                var nodes = shape.Nodes;
                for (int i = 1; i <= nodes.Count; i++)
                {
                    var node = nodes[i];
                    Marshal.ReleaseComObject(node);
                }

                Marshal.ReleaseComObject(nodes);
            }

            shape.Flip(MsoFlipCmd.msoFlipVertical);
            shape.Flip(MsoFlipCmd.msoFlipHorizontal);
        }

        /// <summary>
        /// Returns the name of the first shape in the 1-based range for any non-empty range, and an
        /// empty string for an empty range.
        /// </summary>
        public static string GetRangeName(this ShapeRange range)
        {
            if (range.Count > 1)
            {
                return range[1].Name;
            }
            else if (range.Count == 1)
            {
                return range[1].Name;
            }

            return "";
        }

        /// <summary>
        /// Renames only the first shape of the range; an empty range is left untouched.
        /// </summary>
        public static void SetRangeName(this ShapeRange range, string name)
        {
            if (range.Count > 0)
            {
                range[1].Name = name;
            }
        }

        #region Private methods
        
        /// <summary>
        /// Tests whether every bit of toCheck is set. For example, Bold | Italic checked against
        /// Bold gives true, and Regular checked against Bold gives false.
        /// </summary>
        private static bool StyleSetBool(FontStyle style, FontStyle toCheck)
        {
            return (style & toCheck) == toCheck;
        }

        /// <summary>
        /// Packs the colour the way Office RGB expects, with red in the low byte and blue in the
        /// high byte. Pure red (255, 0, 0) gives 255, and pure blue (0, 0, 255) gives 16711680.
        /// Alpha is dropped.
        /// </summary>
        private static int ToRGB(this Media.Color color)
        {
            return color.B * 65536 + color.G * 256 + color.R;
        }

        /// <summary>
        /// Same packing for System.Drawing colours, with alpha ignored.
        /// </summary>
        private static int ToRGB(this Color color)
        {
            return color.B * 65536 + color.G * 256 + color.R;
        }

        #endregion

        /// <summary>
        /// Per-shape record kept by FlipShapes between its passes. Only connectors get a Format,
        /// and BeginShape or EndShape is set only for an end that was glued when the flip began.
        /// </summary>
        private class ConnectorSite
        {
            public Shape Shape { get; set; }

            public ConnectorFormat Format { get; set; }

            public Shape BeginShape { get; set; }

            public int BeginSite { get; set; }

            public Shape EndShape { get; set; }

            public int EndSite { get; set; }
        }

        /// <summary>
        /// Retries a COM call up to maxRetries times if it fails with E_FAIL.
        /// </summary>
        private static void RetryComCall(Action action, int maxRetries = 3, int delayMs = 150)
        {
            // Tries are numbered from 1, and the delay grows with the try number. With the
            // defaults, a first E_FAIL waits 150 ms and a second waits 300 ms. On the third
            // failure the filter is false, so that exception propagates; errors other than E_FAIL
            // propagate at once.
            for (int attempt = 1; attempt <= maxRetries; attempt++)
            {
                try
                {
                    action();
                    return;
                }
                catch (System.Runtime.InteropServices.COMException ex)
                    when (attempt < maxRetries && ex.HResult == unchecked((int)0x80004005))
                {
                    System.Threading.Thread.Sleep(delayMs * attempt);
                }
            }
        }
    }
}
