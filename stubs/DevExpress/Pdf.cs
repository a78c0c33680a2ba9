// Stands in for DevExpress.Pdf (PdfDocumentProcessor) and DevExpress.Drawing (DXBitmap, DXImageFormat):
// PDF pages are counted and drawn with PDFium through the Docnet.Core package.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;

namespace DevExpress.Drawing
{
    public enum DXImageFormat { Png, Jpeg, Bmp, Gif, Tiff }

    /// <summary>A drawn page: a bitmap that saves in the given format.</summary>
    public class DXBitmap : IDisposable
    {
        internal DXBitmap(Bitmap bitmap) { Bitmap = bitmap; }
        internal Bitmap Bitmap { get; }
        public int Width => Bitmap.Width;
        public int Height => Bitmap.Height;

        private static ImageFormat ToFormat(DXImageFormat f) =>
            f == DXImageFormat.Jpeg ? ImageFormat.Jpeg : f == DXImageFormat.Bmp ? ImageFormat.Bmp : f == DXImageFormat.Gif ? ImageFormat.Gif : f == DXImageFormat.Tiff ? ImageFormat.Tiff : ImageFormat.Png;

        public void Save(Stream stream, DXImageFormat format) => Bitmap.Save(stream, ToFormat(format));
        public void Save(string path, DXImageFormat format) => Bitmap.Save(path, ToFormat(format));
        public void Dispose() => Bitmap.Dispose();
    }
}

namespace DevExpress.Pdf
{
    using DevExpress.Drawing;

    public class PdfPageRenderingParameters
    {
        private PdfPageRenderingParameters(int dpi) { Resolution = dpi; }
        public int Resolution { get; }
        public static PdfPageRenderingParameters CreateWithResolution(int dpi) => new PdfPageRenderingParameters(dpi);
    }

    /// <summary>
    /// PdfPage holds no data in this stub and exists only so pages can be counted, unlike
    /// DevExpress, whose pages carry their page boxes and rotation.
    /// </summary>
    public class PdfPage { }

    /// <summary>
    /// PdfDocument here offers only Pages, while the DevExpress PdfDocument also holds the
    /// document's metadata, outlines and form.
    /// </summary>
    public class PdfDocument
    {
        public IList<PdfPage> Pages { get; } = new List<PdfPage>();
    }

    /// <summary>Loads a PDF file and draws its pages.</summary>
    public class PdfDocumentProcessor : IDisposable
    {
        private string path;
        public PdfDocument Document { get; private set; }

        public void LoadDocument(string path)
        {
            this.path = path;
            Document = new PdfDocument();
            using (var reader = DocLib.Instance.GetDocReader(path, new PageDimensions(1.0)))
                for (int i = 0; i < reader.GetPageCount(); i++) Document.Pages.Add(new PdfPage());
        }

        /// <summary>Draws a page (numbered from 1) at the given resolution, on white.</summary>
        public DXBitmap CreateDXBitmap(int pageNumber, PdfPageRenderingParameters parameters)
        {
            if (path == null) throw new InvalidOperationException("No document is loaded.");
            double scale = (parameters?.Resolution ?? 96) / 72.0;
            using (var reader = DocLib.Instance.GetDocReader(path, new PageDimensions(scale)))
            using (var page = reader.GetPageReader(pageNumber - 1))
            {
                int w = page.GetPageWidth(), h = page.GetPageHeight();
                byte[] bgra = page.GetImage();
                var bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb);
                var data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                try
                {
                    for (int y = 0; y < h; y++) Marshal.Copy(bgra, y * w * 4, data.Scan0 + y * data.Stride, w * 4);
                }
                finally { bitmap.UnlockBits(data); }
                var white = new Bitmap(w, h, PixelFormat.Format32bppArgb);
                using (var g = Graphics.FromImage(white)) { g.Clear(Color.White); g.DrawImage(bitmap, 0, 0, w, h); }
                bitmap.Dispose();
                return new DXBitmap(white);
            }
        }

        public void Dispose() { Document = null; path = null; }
    }
}
