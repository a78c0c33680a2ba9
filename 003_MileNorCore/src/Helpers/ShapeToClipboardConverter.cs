/*
 * Copies the first shape of a presentation's first slide to the Windows clipboard as a small Open
 * Packaging Conventions package. CopyShapeToClipboard checks the input stream.
 * CreateClipboardPackage then reads the shape and the theme in two separate passes, each reopening
 * the presentation read-only after rewinding the stream, and writes them into a new in-memory
 * package whose bytes go to SetClipboardData. The shape is wrapped in a p:drawing/p:spTree shell
 * built with the namespaces from ClipboardXMLHelper, and DefaultThemeXml is used when the
 * presentation has no theme.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using DA = DocumentFormat.OpenXml.Drawing;
using PML = DocumentFormat.OpenXml.Presentation;

namespace MileNor.Core.Helpers
{
    public class ShapeToClipboardConverter
    {

        /// <summary>
        /// The stream must also be seekable, since it is rewound before each read; any failure is
        /// written to the console and rethrown with its original stack.
        /// </summary>
        public static void CopyShapeToClipboard(Stream inputPptxStream)
        {
            try
            {
                if (inputPptxStream == null || !inputPptxStream.CanRead)
                    throw new ArgumentException("Input stream is null or not readable.", nameof(inputPptxStream));

                byte[] packageBytes = CreateClipboardPackage(inputPptxStream);
                // The MemoryStream is not disposed here because the data object keeps it as the
                // clipboard payload.
                SetClipboardData(new MemoryStream(packageBytes));
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error copying shape to clipboard: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Returns the finished package as a byte array, usable without touching the clipboard.
        /// </summary>
        public static byte[] CreateClipboardPackage(Stream inputPptxStream)
        {
            string drawingML = ExtractShapeDrawingML(inputPptxStream);
            inputPptxStream.Position = 0;
            string themeXml = ExtractThemeXml(inputPptxStream);

            // The array is copied out before resultStream is disposed at the end of this block.
            using (var resultStream = new MemoryStream())
            {
                using (Package package = Package.Open(resultStream, FileMode.Create, FileAccess.ReadWrite))
                {
                    // These part URIs must match the overrides and relationship targets in
                    // ClipboardXMLHelper. The package writes [Content_Types].xml and the .rels
                    // parts itself, from the parts' content types and the relationships below.
                    var drawingUri = new Uri("/clipboard/drawings/drawing1.xml", UriKind.Relative);
                    var drawingPart = package.CreatePart(drawingUri, "application/vnd.openxmlformats-officedocument.drawingml.main+xml", CompressionOption.Maximum);
                    using (var writer = new StreamWriter(drawingPart.GetStream()))
                    {
                        writer.Write(drawingML);
                    }

                    var themeUri = new Uri("/clipboard/theme/theme1.xml", UriKind.Relative);
                    var themePart = package.CreatePart(themeUri, "application/vnd.openxmlformats-officedocument.theme+xml", CompressionOption.Maximum);
                    using (var writer = new StreamWriter(themePart.GetStream()))
                    {
                        writer.Write(themeXml);
                    }

                    package.CreateRelationship(drawingUri, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument", "rId1");
                    drawingPart.CreateRelationship(new Uri("../theme/theme1.xml", UriKind.Relative), TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme", "rId1");
                    package.Close();
                }

                // Bytes are taken only after the package is closed, when the zip contents have
                // been fully written; ToArray copies the whole buffer whatever the position.
                resultStream.Flush();
                resultStream.Seek(0, SeekOrigin.Begin);
                return resultStream.ToArray();
            }
        }

        /// <summary>
        /// Only the first slide part yielded by the presentation part is examined; a presentation
        /// without slides, or a slide without a shape tree, throws InvalidOperationException.
        /// </summary>
        private static string ExtractShapeDrawingML(Stream pptxStream)
        {
            pptxStream.Position = 0;
            using (var doc = PresentationDocument.Open(pptxStream, false))
            {
                var slidePart = doc.PresentationPart?.SlideParts.FirstOrDefault();
                if (slidePart == null)
                    throw new InvalidOperationException("No slide found in the presentation.");

                var shapeTree = slidePart.Slide.CommonSlideData?.ShapeTree;
                if (shapeTree == null)
                    throw new InvalidOperationException("No shape tree found in the slide.");

                // Candidates are picked by element type, not by document order, and only among
                // direct children of the shape tree: if it holds a Shape followed by a GroupShape,
                // the GroupShape is taken. Failing a group, the types are tried in the order
                // Shape, ConnectionShape, Picture, GraphicFrame.
                var shape = shapeTree.Elements<PML.GroupShape>().FirstOrDefault() as OpenXmlElement;
                if (shape == null)
                {
                    shape = shapeTree.Elements<PML.Shape>().FirstOrDefault() as OpenXmlElement;
                    if (shape == null)
                    {
                        shape = shapeTree.Elements<PML.ConnectionShape>().FirstOrDefault() as OpenXmlElement;
                        if (shape == null)
                        {
                            shape = shapeTree.Elements<PML.Picture>().FirstOrDefault() as OpenXmlElement;
                            if (shape == null)
                            {
                                shape = shapeTree.Elements<PML.GraphicFrame>().FirstOrDefault() as OpenXmlElement;
                            }
                        }
                    }
                }

                if (shape == null)
                    throw new InvalidOperationException("No shape, group shape, connection shape, picture, or graphic frame found in the slide.");

                // The chosen element is re-parsed from its XML and placed after the non-visual
                // group properties and an empty a:xfrm, inside an spTree whose own cNvPr has id 1.
                var wrappedXml = new XElement(ClipboardXMLHelper.PmlNs + "drawing",
                    new XAttribute(XNamespace.Xmlns + "p", ClipboardXMLHelper.PmlNs),
                    new XAttribute(XNamespace.Xmlns + "a", ClipboardXMLHelper.DrawNs),
                    new XElement(ClipboardXMLHelper.PmlNs + "spTree",
                        new XAttribute(XNamespace.Xmlns + "p", ClipboardXMLHelper.PmlNs),
                        new XAttribute(XNamespace.Xmlns + "a", ClipboardXMLHelper.DrawNs),
                        new XElement(ClipboardXMLHelper.PmlNs + "nvGrpSpPr",
                            new XElement(ClipboardXMLHelper.PmlNs + "cNvPr", new XAttribute("id", "1"), new XAttribute("name", "ShapeTree")),
                            new XElement(ClipboardXMLHelper.PmlNs + "cNvGrpSpPr"),
                            new XElement(ClipboardXMLHelper.PmlNs + "nvPr")
                        ),
                        new XElement(ClipboardXMLHelper.PmlNs + "grpSpPr",
                            new XElement(ClipboardXMLHelper.DrawNs + "xfrm")
                        ),
                        XElement.Parse(shape.OuterXml)
                    )
                );

                // Written without indentation, so no whitespace text is added between elements.
                return wrappedXml.ToString(SaveOptions.DisableFormatting);
            }
        }

        /// <summary>
        /// The theme part's XML is returned as read, without parsing.
        /// </summary>
        private static string ExtractThemeXml(Stream pptxStream)
        {
            pptxStream.Position = 0;
            using (var doc = PresentationDocument.Open(pptxStream, false))
            {
                var themePart = doc.PresentationPart?.ThemePart;
                if (themePart != null)
                {
                    using (var reader = new StreamReader(themePart.GetStream()))
                    {
                        return reader.ReadToEnd();
                    }
                }

                // Reached when the presentation part or its theme part is absent.
                Console.WriteLine("No theme found in PPTX; using default theme.");
                return ClipboardXMLHelper.DefaultThemeXml.ToString(SaveOptions.DisableFormatting);
            }
        }

        public static void SetClipboardData(MemoryStream packageStream)
        {
            var dataObject = new DataObject();
            // The package stream is stored under this named format; readers asking for the same
            // name receive it.
            dataObject.SetData("Art::GVML ClipFormat", packageStream);
            // Passing true keeps the data on the clipboard after this process exits; Windows Forms
            // clipboard calls must run on an STA thread.
            Clipboard.SetDataObject(dataObject, true);
        }
    }
}
