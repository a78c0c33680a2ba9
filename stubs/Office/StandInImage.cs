// Stands in for the picture export of PowerPoint and Visio (Slide.Export, Shape.Export, Page.Export,
// SaveAs PDF): draws the stand-in's shapes (boxes, ovals, lines, freeforms, text, pictures) with
// System.Drawing and writes the image in the format its file name asks for.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using PP = Microsoft.Office.Interop.PowerPoint;

namespace Microsoft.Office.Interop
{
    internal static class StandInImage
    {
        /// <summary>
        /// Draws a width x height (points) picture, scaled to scaleWidth x scaleHeight pixels when
        /// they are given, and saves it to fileName.
        /// </summary>
        public static void Write(string fileName, double width, double height, int scaleWidth, int scaleHeight, Action<Graphics> draw)
        {
            int pixelWidth = scaleWidth > 0 ? scaleWidth : (int)Math.Ceiling(width);
            int pixelHeight = scaleHeight > 0 ? scaleHeight : (int)Math.Ceiling(height);
            using (var bitmap = new Bitmap(Math.Max(1, pixelWidth), Math.Max(1, pixelHeight)))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                g.ScaleTransform((float)(pixelWidth / width), (float)(pixelHeight / height));
                draw(g);
                var directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
                Directory.CreateDirectory(directory);
                bitmap.Save(fileName, FormatOf(fileName));
            }
        }

        private static ImageFormat FormatOf(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg": return ImageFormat.Jpeg;
                case ".bmp": return ImageFormat.Bmp;
                case ".gif": return ImageFormat.Gif;
                // Metafile extensions are saved as TIFF bitmaps here, whereas PowerPoint's export
                // writes a real EMF or WMF vector file.
                case ".emf":
                case ".wmf":
                case ".tif":
                case ".tiff": return ImageFormat.Tiff;
                default: return ImageFormat.Png;
            }
        }

        /// <summary>
        /// A copy of the picture that the stand-in holds from now on (as Office holds an inserted
        /// picture in the document), named with the extension of its format (a file of another
        /// kind, a video, keeps its own).
        /// </summary>
        public static string Keep(string fileName, string folder)
        {
            var bytes = File.ReadAllBytes(fileName);
            var type = OpenXmlStandIn.PDoc.DetectType(bytes);
            return Write(bytes, folder, type == "image/png" && bytes.Length > 0 && bytes[0] != 0x89 ? Path.GetExtension(fileName) : ExtensionOf(type));
        }

        /// <summary>The bytes in a new file of the stand-in's folder (under the temporary folder), with the extension given.</summary>
        public static string Write(byte[] bytes, string folder, string extension)
        {
            var path = Path.Combine(Path.GetTempPath(), folder, Guid.NewGuid().ToString("N") + extension);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            return path;
        }

        public static string ExtensionOf(string type) =>
            type.Contains("jpeg") ? ".jpg" : type.Contains("gif") ? ".gif" : type.Contains("bmp") ? ".bmp" : type.Contains("tiff") ? ".tif" : type.Contains("emf") ? ".emf"
            : type.Contains("wmf") ? ".wmf" : type.Contains("svg") ? ".svg" : ".png";

        public static SizeF PictureSize(string fileName)
        {
            // A picture that states no resolution (the TIFF that Write makes for a metafile) was
            // written at one pixel a point, as Write draws.
            using (var image = Image.FromFile(fileName))
                return new SizeF(image.Width * 72f / (image.HorizontalResolution > 1 ? image.HorizontalResolution : 72),
                    image.Height * 72f / (image.VerticalResolution > 1 ? image.VerticalResolution : 72));
        }

        /// <summary>
        /// Office keeps colours as red + green * 256 + blue * 65536.
        /// </summary>
        public static Color FromRgb(int rgb, float transparency = 0) =>
            Color.FromArgb((int)(255 * (1 - transparency)), rgb & 0xFF, (rgb >> 8) & 0xFF, (rgb >> 16) & 0xFF);

        public static void DrawSlide(Graphics g, PP.Slide slide)
        {
            var background = slide.FollowMasterBackground == MsoTriState.msoTrue ? slide.Master.BackgroundShape : slide.BackgroundShape;
            var setup = slide.Presentation.PageSetup;
            var fill = (PP.FillFormatClass)background.Fill;
            using (var brush = new SolidBrush(fill.Visible == MsoTriState.msoFalse ? Color.White : FromRgb(fill.ForeColor.RGB)))
                g.FillRectangle(brush, 0, 0, setup.SlideWidth, setup.SlideHeight);
            if (fill.Type == MsoFillType.msoFillPicture) DrawPicture(g, fill.PictureFile, new RectangleF(0, 0, setup.SlideWidth, setup.SlideHeight));
            foreach (PP.Shape shape in slide.ShapeList.Items) DrawShape(g, shape);
        }

        public static void DrawShape(Graphics g, PP.Shape shape)
        {
            if (shape.Visible == MsoTriState.msoFalse) return;
            var bounds = new RectangleF(shape.LeftValue, shape.TopValue, shape.WidthValue, shape.HeightValue);
            if (shape.ShapeType == MsoShapeType.msoGroup)
            {
                foreach (var child in shape.GroupList.Items) DrawShape(g, child);
                return;
            }
            var state = g.Save();
            if (shape.Rotation != 0)
            {
                g.TranslateTransform(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
                g.RotateTransform(shape.Rotation);
                g.TranslateTransform(-(bounds.X + bounds.Width / 2), -(bounds.Y + bounds.Height / 2));
            }
            var fill = (PP.FillFormatClass)shape.Fill;
            var line = shape.Line;
            using (var path = new GraphicsPath())
            {
                bool open = false;
                if (shape.ShapeType == MsoShapeType.msoLine)
                {
                    bool h = shape.HorizontalFlip == MsoTriState.msoTrue, v = shape.VerticalFlip == MsoTriState.msoTrue;
                    path.AddLine(h ? bounds.Right : bounds.Left, v ? bounds.Bottom : bounds.Top, h ? bounds.Left : bounds.Right, v ? bounds.Top : bounds.Bottom);
                    open = true;
                }
                else if (shape.NodeList.Count > 1)
                {
                    path.AddLines(shape.NodeList.Select(n => new PointF(bounds.X + n.X, bounds.Y + n.Y)).ToArray());
                    open = true;
                }
                else if (shape.AutoShapeType == MsoAutoShapeType.msoShapeOval) path.AddEllipse(bounds);
                else path.AddRectangle(bounds);
                if (!open && fill.Visible != MsoTriState.msoFalse && fill.Type != MsoFillType.msoFillBackground)
                {
                    if (fill.Type == MsoFillType.msoFillPicture) DrawPicture(g, fill.PictureFile, bounds);
                    else using (var brush = new SolidBrush(FromRgb(fill.ForeColor.RGB, fill.Transparency))) g.FillPath(brush, path);
                }
                if (shape.PictureFile != null) DrawPicture(g, shape.PictureFile, bounds);
                if (line.Visible != MsoTriState.msoFalse)
                    using (var pen = new Pen(FromRgb(line.ForeColor.RGB, line.Transparency), Math.Max(0.25f, line.Weight))) g.DrawPath(pen, path);
            }
            if (!string.IsNullOrEmpty(shape.TextValue))
            {
                var font = shape.TextFrame.TextRange.Font;
                // Text is drawn in a generic sans-serif face, centred both ways, and takes only
                // the size, bold and colour from the font; PowerPoint also uses the font name,
                // italic, underline, paragraph alignment and text margins.
                using (var f = new System.Drawing.Font(FontFamily.GenericSansSerif, Math.Max(1f, font.Size), font.Bold == MsoTriState.msoTrue ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point))
                using (var brush = new SolidBrush(FromRgb(font.Color.RGB)))
                using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    g.DrawString(shape.TextValue, f, brush, bounds, format);
            }
            g.Restore(state);
        }

        public static void DrawPicture(Graphics g, string fileName, RectangleF bounds)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) return;
            try
            {
                using (var image = Image.FromFile(fileName)) g.DrawImage(image, bounds);
            }
            catch (OutOfMemoryException)
            {
                // Not a picture that System.Drawing reads (an SVG for example): left blank.
            }
        }

        /// <summary>
        /// Writes every slide as a picture: one page of a PDF, or one image when a picture format
        /// is asked for.
        /// </summary>
        public static void WriteSlides(PP.Presentation presentation, string fileName)
        {
            var setup = presentation.PageSetup;
            var slides = presentation.Slides.Cast<PP.Slide>().ToList();
            if (!fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                // A target that is not a PDF gets only the first slide, as one image; PowerPoint's
                // SaveAs to a picture format writes one image per slide into a folder.
                if (slides.Count > 0) slides[0].Export(fileName, "PNG");
                return;
            }
            // Each page is a flattened JPEG, so unlike PowerPoint's own PDF export, the PDF has no
            // selectable text or vector shapes.
            var pages = slides.Select(slide =>
            {
                var temp = Path.GetTempFileName() + ".jpg";
                Write(temp, setup.SlideWidth, setup.SlideHeight, 0, 0, g => { g.Clear(Color.White); DrawSlide(g, slide); });
                var bytes = File.ReadAllBytes(temp);
                File.Delete(temp);
                return bytes;
            }).ToList();
            WritePdf(fileName, pages, setup.SlideWidth, setup.SlideHeight);
        }

        /// <summary>
        /// A plain PDF with one JPEG picture filling each page.
        /// </summary>
        public static void WritePdf(string fileName, System.Collections.Generic.IList<byte[]> jpegPages, double width, double height)
        {
            using (var stream = File.Create(fileName))
            {
                var offsets = new System.Collections.Generic.List<long>();
                void Text(string s) { var b = System.Text.Encoding.ASCII.GetBytes(s); stream.Write(b, 0, b.Length); }
                void Begin() { offsets.Add(stream.Position); Text($"{offsets.Count} 0 obj\n"); }
                int n = jpegPages.Count;
                Text("%PDF-1.4\n");
                Begin(); Text("<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
                Begin(); Text("<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, n).Select(i => $"{3 + i * 3} 0 R")) + $"] /Count {n} >>\nendobj\n");
                for (int i = 0; i < n; i++)
                {
                    int page = 3 + i * 3;
                    string w = width.ToString(System.Globalization.CultureInfo.InvariantCulture), h = height.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    Begin(); Text($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {w} {h}] /Resources << /XObject << /Im{i} {page + 2} 0 R >> >> /Contents {page + 1} 0 R >>\nendobj\n");
                    var content = $"q {w} 0 0 {h} 0 0 cm /Im{i} Do Q";
                    Begin(); Text($"<< /Length {content.Length} >>\nstream\n{content}\nendstream\nendobj\n");
                    using (var image = Image.FromStream(new MemoryStream(jpegPages[i])))
                    {
                        Begin(); Text($"<< /Type /XObject /Subtype /Image /Width {image.Width} /Height {image.Height} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length {jpegPages[i].Length} >>\nstream\n");
                    }
                    stream.Write(jpegPages[i], 0, jpegPages[i].Length);
                    Text("\nendstream\nendobj\n");
                }
                long xref = stream.Position;
                Text($"xref\n0 {offsets.Count + 1}\n0000000000 65535 f \n");
                foreach (var offset in offsets) Text($"{offset:D10} 00000 n \n");
                Text($"trailer\n<< /Size {offsets.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            }
        }
    }
}
