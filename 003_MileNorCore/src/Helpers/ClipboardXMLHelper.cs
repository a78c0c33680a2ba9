/*
 * Holds the OpenXML namespace values and prebuilt XML documents for a small package in which a
 * DrawingML part at /clipboard/drawings/drawing1.xml links to a theme part at
 * /clipboard/theme/theme1.xml. ShapeToClipboardConverter builds its clipboard package with those
 * same part paths. It takes PmlNs and DrawNs from here when wrapping a copied shape, and it
 * serializes DefaultThemeXml when the source presentation has no theme. Every field is static and
 * built once when the class is first used, so all callers share the same XDocument instances.
 * XDocument content is mutable, so a change made through one caller would be seen by every later
 * use.
 */
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.IO.Packaging;
using System.Windows.Forms;
using System.Xml.Linq;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// A static holder with no methods, so everything it offers is read through its fields.
    /// </summary>
    public static class ClipboardXMLHelper
    {
        /// <summary>
        /// Namespace of the [Content_Types].xml part, which maps file extensions and individual
        /// part names to content types.
        /// </summary>
        public static readonly XNamespace XmlNs = "http://schemas.openxmlformats.org/package/2006/content-types";
        /// <summary>
        /// Namespace shared by the package-level and part-level .rels relationship parts.
        /// </summary>
        public static readonly XNamespace RelNs = "http://schemas.openxmlformats.org/package/2006/relationships";
        /// <summary>
        /// PresentationML namespace, used for the p:drawing and p:spTree wrapper elements around a
        /// copied shape.
        /// </summary>
        public static readonly XNamespace PmlNs = "http://schemas.openxmlformats.org/presentationml/2006/main";
        /// <summary>
        /// DrawingML namespace, bound to the a prefix; the theme elements and the wrapper's a:xfrm
        /// live in it.
        /// </summary>
        public static readonly XNamespace DrawNs = "http://schemas.openxmlformats.org/drawingml/2006/main";

        // Reusable XML documents
        public static readonly XDocument ContentTypesXml = new XDocument(
            new XDeclaration("1.0", "UTF-8", "yes"),
            new XElement(XmlNs + "Types",
                new XElement(XmlNs + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                new XElement(XmlNs + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                new XElement(XmlNs + "Override", new XAttribute("PartName", "/clipboard/drawings/drawing1.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.drawingml.main+xml")),
                new XElement(XmlNs + "Override", new XAttribute("PartName", "/clipboard/theme/theme1.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.theme+xml"))
            )
        );

        /// <summary>
        /// Package-level relationship pointing at the drawing part; its Target has no leading slash
        /// because it resolves from the package root, so it names /clipboard/drawings/drawing1.xml.
        /// </summary>
        public static readonly XDocument RelsXml = new XDocument(
            new XDeclaration("1.0", "UTF-8", "yes"),
            new XElement(RelNs + "Relationships",
                new XElement(RelNs + "Relationship",
                    new XAttribute("Id", "rId1"),
                    new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"),
                    new XAttribute("Target", "clipboard/drawings/drawing1.xml")
                )
            )
        );

        /// <summary>
        /// Relationship from the drawing part to its theme; the Target is resolved against the
        /// drawing's folder, so ../theme/theme1.xml taken from /clipboard/drawings/ lands on
        /// /clipboard/theme/theme1.xml, the part named in the content-type override.
        /// </summary>
        public static readonly XDocument DrawingRelsXml = new XDocument(
            new XDeclaration("1.0", "UTF-8", "yes"),
            new XElement(RelNs + "Relationships",
                new XElement(RelNs + "Relationship",
                    new XAttribute("Id", "rId1"),
                    new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme"),
                    new XAttribute("Target", "../theme/theme1.xml")
                )
            )
        );

        /// <summary>
        /// Minimal theme used as the fallback: a colour scheme with the twelve slots dk1 through
        /// folHlink, Calibri Light and Calibri as heading and body Latin fonts with empty East
        /// Asian and complex-script typefaces, and one entry in each format-style list. The phClr
        /// scheme colour in those styles stands for the colour supplied by whatever applies the
        /// style, and the line width 9525 is in EMUs, 9525 / 12700 = 0.75 pt.
        /// </summary>
        public static readonly XDocument DefaultThemeXml = new XDocument(
            new XDeclaration("1.0", "UTF-8", "yes"),
            new XElement(DrawNs + "theme",
                new XAttribute("name", "Office Theme"),
                new XElement(DrawNs + "themeElements",
                    new XElement(DrawNs + "clrScheme",
                        new XAttribute("name", "Office"),
                        new XElement(DrawNs + "dk1", new XElement(DrawNs + "sysClr", new XAttribute("val", "windowText"), new XAttribute("lastClr", "000000"))),
                        new XElement(DrawNs + "lt1", new XElement(DrawNs + "sysClr", new XAttribute("val", "window"), new XAttribute("lastClr", "FFFFFF"))),
                        new XElement(DrawNs + "dk2", new XElement(DrawNs + "srgbClr", new XAttribute("val", "0F243E"))),
                        new XElement(DrawNs + "lt2", new XElement(DrawNs + "srgbClr", new XAttribute("val", "EEEEE"))),
                        new XElement(DrawNs + "accent1", new XElement(DrawNs + "srgbClr", new XAttribute("val", "4472C4"))),
                        new XElement(DrawNs + "accent2", new XElement(DrawNs + "srgbClr", new XAttribute("val", "ED7D31"))),
                        new XElement(DrawNs + "accent3", new XElement(DrawNs + "srgbClr", new XAttribute("val", "A5A5A5"))),
                        new XElement(DrawNs + "accent4", new XElement(DrawNs + "srgbClr", new XAttribute("val", "FFC000"))),
                        new XElement(DrawNs + "accent5", new XElement(DrawNs + "srgbClr", new XAttribute("val", "5B9BD5"))),
                        new XElement(DrawNs + "accent6", new XElement(DrawNs + "srgbClr", new XAttribute("val", "70AD47"))),
                        new XElement(DrawNs + "hlink", new XElement(DrawNs + "srgbClr", new XAttribute("val", "0563C1"))),
                        new XElement(DrawNs + "folHlink", new XElement(DrawNs + "srgbClr", new XAttribute("val", "954F72")))
                    ),
                    new XElement(DrawNs + "fontScheme",
                        new XAttribute("name", "Office"),
                        new XElement(DrawNs + "majorFont",
                            new XElement(DrawNs + "latin", new XAttribute("typeface", "Calibri Light")),
                            new XElement(DrawNs + "ea", new XAttribute("typeface", "")),
                            new XElement(DrawNs + "cs", new XAttribute("typeface", ""))
                        ),
                        new XElement(DrawNs + "minorFont",
                            new XElement(DrawNs + "latin", new XAttribute("typeface", "Calibri")),
                            new XElement(DrawNs + "ea", new XAttribute("typeface", "")),
                            new XElement(DrawNs + "cs", new XAttribute("typeface", ""))
                        )
                    ),
                    new XElement(DrawNs + "fmtScheme",
                        new XAttribute("name", "Office"),
                        new XElement(DrawNs + "fillStyleLst", new XElement(DrawNs + "solidFill", new XElement(DrawNs + "schemeClr", new XAttribute("val", "phClr")))),
                        new XElement(DrawNs + "lnStyleLst", new XElement(DrawNs + "ln", new XAttribute("w", "9525"), new XAttribute("cap", "flat"), new XAttribute("cmpd", "sng"), new XAttribute("algn", "ctr"), new XElement(DrawNs + "solidFill", new XElement(DrawNs + "schemeClr", new XAttribute("val", "phClr"))))),
                        new XElement(DrawNs + "effectStyleLst", new XElement(DrawNs + "effectStyle", new XElement(DrawNs + "effectLst"))),
                        new XElement(DrawNs + "bgFillStyleLst", new XElement(DrawNs + "solidFill", new XElement(DrawNs + "schemeClr", new XAttribute("val", "phClr"))))
                    )
                )
            )
        );
    }
}
