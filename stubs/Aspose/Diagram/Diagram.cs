// Stands in for Aspose.Diagram: Visio drawings (.vsdx) read and written with System.IO.Packaging
// and the package's XML (document, pages, page contents, masters). Pages, shapes, their cells
// (XForm, user rows, layers, geometry) and text are live views on that XML. Image, SVG and PDF
// saves draw the page with System.Drawing; Mono cannot record EMF, so EMF saves write PNG.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Aspose.Diagram.Saving;
using SaveOptions = Aspose.Diagram.Saving.SaveOptions;

namespace Aspose.Diagram
{
    public enum SaveFileFormat { VSDX = 1, Vsdx = 1, VDX = 2, Vdx = 2, PDF = 3, Pdf = 3, XPS = 4, Xps = 4, BMP = 5, Bmp = 5, JPEG = 6, Jpeg = 6, PNG = 7, Png = 7, TIFF = 8, Tiff = 8, EMF = 9, Emf = 9, SVG = 10, Svg = 10, HTML = 11, Html = 11, VSDM = 12, Vsdm = 12, VSSX = 13, Vssx = 13, VSTX = 14, Vstx = 14, VSSM = 15, Vssm = 15, VSTM = 16, Vstm = 16, VSX = 17, Vsx = 17, VTX = 18, Vtx = 18 }
    public enum BOOL { False = 0, True = 1, Undefined = 2 }
    public enum TypeValue { Group, Shape, Foreign, Guide, Undefined }
    public enum EmfRenderSetting { EmfOnly, EmfPlusPrefer, EmfPlusDualRender, ForCopy }

    public class License
    {
        /// <summary>Registers nothing: the stand-in needs no licence file.</summary>
        public void SetLicense(string licenseName) { }
    }

    internal static class Vx
    {
        public static readonly XNamespace Ns = "http://schemas.microsoft.com/office/visio/2012/main";
        public static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        public const string RelBase = "http://schemas.microsoft.com/visio/2010/relationships/";
        public const string CtBase = "application/vnd.ms-visio.";

        public static string F(double v) { return v.ToString("0.############", CultureInfo.InvariantCulture); }

        /// <summary>The relationships of a page's or master's contents (media, links), kept on its root element.</summary>
        public static List<VRel> Rels(XElement contents)
        {
            var rels = contents.Annotation<List<VRel>>();
            if (rels == null) contents.AddAnnotation(rels = new List<VRel>());
            return rels;
        }

        public static XElement Copy(XElement contents)
        {
            var copy = new XElement(contents);
            copy.AddAnnotation(new List<VRel>(Rels(contents)));
            return copy;
        }

        public static XElement ReadWithRels(Package package, PackagePart part)
        {
            XElement root;
            using (var s = part.GetStream()) root = XDocument.Load(s).Root;
            foreach (var rel in part.GetRelationships())
            {
                var r = new VRel { Id = rel.Id, Type = rel.RelationshipType };
                if (rel.TargetMode == TargetMode.External) r.External = rel.TargetUri;
                else
                {
                    var target = package.GetPart(PackUriHelper.ResolvePartUri(part.Uri, rel.TargetUri));
                    r.ContentType = target.ContentType;
                    r.Name = Path.GetFileName(target.Uri.OriginalString);
                    using (var ts = target.GetStream()) using (var ms = new MemoryStream()) { ts.CopyTo(ms); r.Data = ms.ToArray(); }
                }
                Rels(root).Add(r);
            }
            return root;
        }

        public static void WriteRels(Package package, PackagePart part, XElement contents)
        {
            foreach (var r in Rels(contents))
            {
                if (r.External != null) { part.CreateRelationship(r.External, TargetMode.External, r.Type, r.Id); continue; }
                string ext = Path.GetExtension(r.Name);
                int n = 1;
                while (package.PartExists(new Uri($"/visio/media/media{n}{ext}", UriKind.Relative))) n++;
                var media = package.CreatePart(new Uri($"/visio/media/media{n}{ext}", UriKind.Relative), r.ContentType);
                using (var ms = media.GetStream(FileMode.Create, FileAccess.Write)) ms.Write(r.Data, 0, r.Data.Length);
                part.CreateRelationship(new Uri($"../media/media{n}{ext}", UriKind.Relative), TargetMode.Internal, r.Type, r.Id);
            }
        }

        public static double D(string v) { return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0; }

        public static XElement Cell(XElement owner, string name, bool create)
        {
            var cell = owner?.Elements(Ns + "Cell").FirstOrDefault(c => (string)c.Attribute("N") == name);
            if (cell == null && create && owner != null)
            {
                cell = new XElement(Ns + "Cell", new XAttribute("N", name), new XAttribute("V", "0"));
                var after = owner.Elements(Ns + "Cell").LastOrDefault();
                if (after != null) after.AddAfterSelf(cell); else owner.AddFirst(cell);
            }
            return cell;
        }

        public static XElement Section(XElement owner, string name, bool create)
        {
            var section = owner.Elements(Ns + "Section").FirstOrDefault(s => (string)s.Attribute("N") == name);
            if (section == null && create)
            {
                section = new XElement(Ns + "Section", new XAttribute("N", name));
                var text = owner.Element(Ns + "Text") ?? owner.Element(Ns + "Shapes");
                if (text != null) text.AddBeforeSelf(section); else owner.Add(section);
            }
            return section;
        }
    }

    internal class VRel
    {
        public string Id, Type, ContentType, Name;
        public byte[] Data;
        public Uri External;
    }

    #region Cell values

    /// <summary>A number cell; reads fall back to the master's cell when the shape has none.</summary>
    public class DoubleValue
    {
        private readonly XElement owner, fallback;
        private readonly string name;

        internal DoubleValue(XElement owner, string name, XElement fallback = null)
        {
            this.owner = owner;
            this.name = name;
            this.fallback = fallback;
        }

        public double Value
        {
            get { return Vx.D((string)(Vx.Cell(owner, name, false) ?? Vx.Cell(fallback, name, false))?.Attribute("V")); }
            set { var c = Vx.Cell(owner, name, true); c.SetAttributeValue("V", Vx.F(value)); c.SetAttributeValue("F", null); }
        }
    }

    public class StrValue
    {
        private readonly XElement owner;
        private readonly string name;
        internal StrValue(XElement owner, string name) { this.owner = owner; this.name = name; }

        public string Value
        {
            get { return (string)Vx.Cell(owner, name, false)?.Attribute("V"); }
            set { var c = Vx.Cell(owner, name, true); c.SetAttributeValue("V", value ?? ""); c.SetAttributeValue("F", null); }
        }

        public string Val { get { return Value; } set { Value = value; } }
    }

    public class BoolValue
    {
        private readonly XElement owner;
        private readonly string name;
        internal BoolValue(XElement owner, string name) { this.owner = owner; this.name = name; }

        public BOOL Value
        {
            get { var v = (string)Vx.Cell(owner, name, false)?.Attribute("V"); return v == null ? BOOL.Undefined : v == "1" || v == "TRUE" ? BOOL.True : BOOL.False; }
            set { Vx.Cell(owner, name, true).SetAttributeValue("V", value == BOOL.True ? "1" : "0"); }
        }
    }

    #endregion

    #region Diagram and pages

    public class Diagram : IDisposable
    {
        internal XElement Document;
        internal List<KeyValuePair<XElement, XElement>> Masters = new List<KeyValuePair<XElement, XElement>>(); // masters.xml entry, master contents

        /// <summary>A new diagram holds one blank letter-size page, as Aspose's does.</summary>
        public Diagram()
        {
            Document = new XElement(Vx.Ns + "VisioDocument", new XAttribute(XNamespace.Xmlns + "r", Vx.R.NamespaceName), new XElement(Vx.Ns + "DocumentSettings"));
            Pages = new PageCollection(this);
            Pages.Add(new Page());
        }

        public Diagram(string path)
        {
            using (var fs = File.OpenRead(path)) Load(fs);
        }

        public Diagram(Stream stream) { Load(stream); }

        public PageCollection Pages { get; private set; }

        private void Load(Stream stream)
        {
            Pages = new PageCollection(this);
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            // Package.Open reads only the zip-based formats (.vsdx, .vsdm, .vssx and the like), so
            // a binary .vsd or an XML .vdx file throws here, whereas Aspose opens those formats
            // too.
            using (var package = Package.Open(ms, FileMode.Open, FileAccess.Read))
            {
                var docRel = package.GetRelationshipsByType(Vx.RelBase + "document").First();
                var docPart = package.GetPart(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), docRel.TargetUri));
                Document = Read(docPart);
                var mastersPart = Related(package, docPart, "masters");
                if (mastersPart != null)
                    foreach (var m in Read(mastersPart).Elements(Vx.Ns + "Master"))
                    {
                        var rel = mastersPart.GetRelationship((string)m.Element(Vx.Ns + "Rel").Attribute(Vx.R + "id"));
                        Masters.Add(new KeyValuePair<XElement, XElement>(m, Vx.ReadWithRels(package, package.GetPart(PackUriHelper.ResolvePartUri(mastersPart.Uri, rel.TargetUri)))));
                    }
                var pagesPart = Related(package, docPart, "pages");
                foreach (var p in Read(pagesPart).Elements(Vx.Ns + "Page"))
                {
                    var rel = pagesPart.GetRelationship((string)p.Element(Vx.Ns + "Rel").Attribute(Vx.R + "id"));
                    Pages.Attach(new Page(p, Vx.ReadWithRels(package, package.GetPart(PackUriHelper.ResolvePartUri(pagesPart.Uri, rel.TargetUri)))));
                }
            }
        }

        private static PackagePart Related(Package package, PackagePart from, string type)
        {
            var rel = from.GetRelationshipsByType(Vx.RelBase + type).FirstOrDefault();
            return rel == null ? null : package.GetPart(PackUriHelper.ResolvePartUri(from.Uri, rel.TargetUri));
        }

        private static XElement Read(PackagePart part)
        {
            using (var s = part.GetStream()) return XDocument.Load(s).Root;
        }

        /// <summary>The master's shape a page shape inherits from: the one named by MasterShape, else the master's top shape.</summary>
        internal XElement MasterShape(string masterId, string masterShapeId)
        {
            var m = Masters.FirstOrDefault(x => (string)x.Key.Attribute("ID") == masterId);
            var shapes = m.Value?.Element(Vx.Ns + "Shapes");
            return masterShapeId != null ? shapes?.Descendants(Vx.Ns + "Shape").FirstOrDefault(x => (string)x.Attribute("ID") == masterShapeId) : shapes?.Element(Vx.Ns + "Shape");
        }

        public void Save(string path, SaveFileFormat format)
        {
            using (var fs = File.Create(path)) Save(fs, format);
        }

        public void Save(Stream stream, SaveFileFormat format)
        {
            if (MainParts.TryGetValue(format, out var mainPart)) SavePackage(stream, mainPart);
            else if (format == SaveFileFormat.SVG) Save(stream, new SVGSaveOptions());
            else Save(stream, new ImageSaveOptions(format));
        }

        public void Save(string path, SaveOptions options)
        {
            using (var fs = File.Create(path)) Save(fs, options);
        }

        public void Save(Stream stream, SaveOptions options)
        {
            // Only the one page at PageIndex is drawn for SVG and image saves, and PageCount is
            // never read, whereas Aspose renders PageCount pages from PageIndex on. The index is
            // clamped, so PageIndex 7 on a three-page drawing draws the third page and -1 draws
            // the first.
            var page = Pages[Math.Min(Math.Max(options.PageIndex, 0), Pages.Count - 1)];
            if (options is SVGSaveOptions)
            {
                byte[] svg = Encoding.UTF8.GetBytes(PageDrawing.Svg(page));
                stream.Write(svg, 0, svg.Length);
            }
            else if (options.SaveFormat == SaveFileFormat.PDF)
                PageDrawing.Pdf(stream, Pages.Cast<Page>().ToList(), options.Resolution);
            else if (options.SaveFormat == SaveFileFormat.VSDX)
                SavePackage(stream);
            else
            {
                // Every other format that reaches this branch is written as PNG, unlike Aspose,
                // which writes each in its own format. That includes TIFF, XPS, HTML and VDX,
                // which get here from Save(stream, format), and VSDM or VSSX when passed in a
                // SaveOptions object.
                var format = options.SaveFormat == SaveFileFormat.JPEG ? System.Drawing.Imaging.ImageFormat.Jpeg
                    : options.SaveFormat == SaveFileFormat.BMP ? System.Drawing.Imaging.ImageFormat.Bmp : System.Drawing.Imaging.ImageFormat.Png;
                using (var bmp = PageDrawing.Render(page, options.Resolution * options.Scale)) bmp.Save(stream, format);
            }
        }

        /// <summary>The main part's content type of each package format: drawings, stencils and templates, plain or with macros.</summary>
        private static readonly Dictionary<SaveFileFormat, string> MainParts = new Dictionary<SaveFileFormat, string>
        {
            [SaveFileFormat.VSDX] = "drawing.main+xml", [SaveFileFormat.VSDM] = "drawing.macroEnabled.main+xml",
            [SaveFileFormat.VSSX] = "stencil.main+xml", [SaveFileFormat.VSSM] = "stencil.macroEnabled.main+xml",
            [SaveFileFormat.VSTX] = "template.main+xml", [SaveFileFormat.VSTM] = "template.macroEnabled.main+xml",
        };

        /// <summary>
        /// Only the document, masters, pages and their media are written. Any other part of a
        /// loaded drawing (theme, windows, document properties, a macro project) is dropped,
        /// whereas Aspose keeps it, so a VSDM or VSTM save gets the macro-enabled content type with
        /// no macros inside.
        /// </summary>
        private void SavePackage(Stream stream, string mainPart = "drawing.main+xml")
        {
            using (var ms = new MemoryStream())
            {
                using (var package = Package.Open(ms, FileMode.Create, FileAccess.ReadWrite))
                {
                    var doc = Write(package, "/visio/document.xml", mainPart, Document);
                    package.CreateRelationship(doc.Uri, TargetMode.Internal, Vx.RelBase + "document");
                    if (Masters.Count > 0)
                    {
                        var list = new XElement(Vx.Ns + "Masters", new XAttribute(XNamespace.Xmlns + "r", Vx.R.NamespaceName));
                        var part = package.CreatePart(new Uri("/visio/masters/masters.xml", UriKind.Relative), Vx.CtBase + "masters+xml");
                        for (int i = 0; i < Masters.Count; i++)
                        {
                            var m = Write(package, $"/visio/masters/master{i + 1}.xml", "master+xml", Masters[i].Value);
                            Vx.WriteRels(package, m, Masters[i].Value);
                            var rel = part.CreateRelationship(new Uri($"master{i + 1}.xml", UriKind.Relative), TargetMode.Internal, Vx.RelBase + "master");
                            var entry = new XElement(Masters[i].Key);
                            entry.Element(Vx.Ns + "Rel").SetAttributeValue(Vx.R + "id", rel.Id);
                            list.Add(entry);
                        }
                        Fill(part, list);
                        doc.CreateRelationship(new Uri("masters/masters.xml", UriKind.Relative), TargetMode.Internal, Vx.RelBase + "masters");
                    }
                    var pages = new XElement(Vx.Ns + "Pages", new XAttribute(XNamespace.Xmlns + "r", Vx.R.NamespaceName));
                    var pagesPart = package.CreatePart(new Uri("/visio/pages/pages.xml", UriKind.Relative), Vx.CtBase + "pages+xml");
                    for (int i = 0; i < Pages.Count; i++)
                    {
                        Vx.WriteRels(package, Write(package, $"/visio/pages/page{i + 1}.xml", "page+xml", Pages[i].Contents), Pages[i].Contents);
                        var rel = pagesPart.CreateRelationship(new Uri($"page{i + 1}.xml", UriKind.Relative), TargetMode.Internal, Vx.RelBase + "page");
                        var entry = new XElement(Pages[i].Entry);
                        entry.Elements(Vx.Ns + "Rel").Remove();
                        entry.Add(new XElement(Vx.Ns + "Rel", new XAttribute(Vx.R + "id", rel.Id)));
                        pages.Add(entry);
                    }
                    Fill(pagesPart, pages);
                    doc.CreateRelationship(new Uri("pages/pages.xml", UriKind.Relative), TargetMode.Internal, Vx.RelBase + "pages");
                }
                ms.Position = 0;
                ms.CopyTo(stream);
            }
        }

        private static PackagePart Write(Package package, string uri, string type, XElement root)
        {
            var part = package.CreatePart(new Uri(uri, UriKind.Relative), Vx.CtBase + type);
            Fill(part, root);
            return part;
        }

        private static void Fill(PackagePart part, XElement root)
        {
            using (var s = part.GetStream(FileMode.Create, FileAccess.Write)) new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(s);
        }

        public void Dispose() { }
    }

    public class PageCollection : IEnumerable<Page>
    {
        private readonly Diagram diagram;
        private readonly List<Page> pages = new List<Page>();
        internal PageCollection(Diagram diagram) { this.diagram = diagram; }

        public int Count { get { return pages.Count; } }
        public Page this[int index] { get { return pages[index]; } }

        public Page GetPage(string name) { return pages.FirstOrDefault(p => p.Name == name || p.NameU == name); }

        internal void Attach(Page page)
        {
            page.Diagram = diagram;
            pages.Add(page);
        }

        /// <summary>Adds the page (a copy when it belongs to another diagram, with the masters it uses) and returns its index.</summary>
        public int Add(Page page)
        {
            if (page.Diagram != null && page.Diagram != diagram)
            {
                foreach (var m in page.Diagram.Masters.Where(m => page.Contents.Descendants(Vx.Ns + "Shape").Any(s => (string)s.Attribute("Master") == (string)m.Key.Attribute("ID"))))
                    if (!diagram.Masters.Any(x => (string)x.Key.Attribute("ID") == (string)m.Key.Attribute("ID")))
                        diagram.Masters.Add(new KeyValuePair<XElement, XElement>(new XElement(m.Key), Vx.Copy(m.Value)));
                page = new Page(new XElement(page.Entry), Vx.Copy(page.Contents));
            }
            int id = pages.Select(p => (int?)p.ID).Max() + 1 ?? 0;
            page.Entry.SetAttributeValue("ID", id);
            if (page.Name == null || GetPage(page.Name) != null) page.Name = page.NameU = "Page-" + (pages.Count + 1);
            Attach(page);
            return pages.Count - 1;
        }

        public void Remove(Page page) { pages.Remove(page); }
        public void Clear() { pages.Clear(); }
        public IEnumerator<Page> GetEnumerator() { return pages.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Page
    {
        internal XElement Entry, Contents;
        internal Diagram Diagram;

        /// <summary>A blank letter-size page.</summary>
        public Page() : this(new XElement(Vx.Ns + "Page", new XElement(Vx.Ns + "PageSheet",
            new XElement(Vx.Ns + "Cell", new XAttribute("N", "PageWidth"), new XAttribute("V", "8.5")),
            new XElement(Vx.Ns + "Cell", new XAttribute("N", "PageHeight"), new XAttribute("V", "11")))),
            new XElement(Vx.Ns + "PageContents", new XAttribute(XNamespace.Xmlns + "r", Vx.R.NamespaceName), new XElement(Vx.Ns + "Shapes")))
        { }

        internal Page(XElement entry, XElement contents)
        {
            Entry = entry;
            Contents = contents;
            if (Contents.Element(Vx.Ns + "Shapes") == null) Contents.AddFirst(new XElement(Vx.Ns + "Shapes"));
            if (Entry.Element(Vx.Ns + "PageSheet") == null) Entry.AddFirst(new XElement(Vx.Ns + "PageSheet"));
        }

        public int ID { get { return (int?)Entry.Attribute("ID") ?? 0; } }
        public string Name { get { return (string)Entry.Attribute("Name") ?? NameU; } set { Entry.SetAttributeValue("Name", value); } }
        public string NameU { get { return (string)Entry.Attribute("NameU"); } set { Entry.SetAttributeValue("NameU", value); } }

        public BOOL Background
        {
            get { return (string)Entry.Attribute("Background") == "1" ? BOOL.True : BOOL.False; } // a page without the flag is a foreground page
            set { Entry.SetAttributeValue("Background", value == BOOL.Undefined ? null : value == BOOL.True ? "1" : "0"); }
        }

        public ShapeCollection Shapes { get { return new ShapeCollection(this, Contents.Element(Vx.Ns + "Shapes")); } }
        public PageSheet PageSheet { get { return new PageSheet(Entry.Element(Vx.Ns + "PageSheet")); } }

        internal int NextShapeId() { return Contents.Descendants(Vx.Ns + "Shape").Select(s => (int?)s.Attribute("ID") ?? 0).DefaultIfEmpty(0).Max() + 1; }

        /// <summary>Draws a shape at the pin, in inches; without a stencil every master draws as a rectangle named after it.</summary>
        public long AddShape(double pinX, double pinY, double width, double height, string masterName)
        {
            int id = NextShapeId();
            var shape = new XElement(Vx.Ns + "Shape", new XAttribute("ID", id), new XAttribute("NameU", masterName + "." + id), new XAttribute("Name", masterName + "." + id), new XAttribute("Type", "Shape"));
            var cells = new Dictionary<string, double> { { "PinX", pinX }, { "PinY", pinY }, { "Width", width }, { "Height", height }, { "LocPinX", width / 2 }, { "LocPinY", height / 2 } };
            foreach (var c in cells) shape.Add(new XElement(Vx.Ns + "Cell", new XAttribute("N", c.Key), new XAttribute("V", Vx.F(c.Value))));
            shape.Add(new XElement(Vx.Ns + "Section", new XAttribute("N", "Geometry"), new XAttribute("IX", 0),
                Row("MoveTo", 1, 0, 0), Row("LineTo", 2, width, 0), Row("LineTo", 3, width, height), Row("LineTo", 4, 0, height), Row("LineTo", 5, 0, 0)));
            Contents.Element(Vx.Ns + "Shapes").Add(shape);
            return id;
        }

        private static XElement Row(string type, int ix, double x, double y)
        {
            return new XElement(Vx.Ns + "Row", new XAttribute("T", type), new XAttribute("IX", ix),
                new XElement(Vx.Ns + "Cell", new XAttribute("N", "X"), new XAttribute("V", Vx.F(x))), new XElement(Vx.Ns + "Cell", new XAttribute("N", "Y"), new XAttribute("V", Vx.F(y))));
        }
    }

    public class PageSheet
    {
        private readonly XElement sheet;
        internal PageSheet(XElement sheet) { this.sheet = sheet; }

        public PageProps PageProps { get { return new PageProps(sheet); } }
        public UserCollection Users { get { return new UserCollection(sheet); } }
        public LayerCollection Layers { get { return new LayerCollection(sheet); } }
    }

    public class PageProps
    {
        internal PageProps(XElement sheet)
        {
            PageWidth = new DoubleValue(sheet, "PageWidth");
            PageHeight = new DoubleValue(sheet, "PageHeight");
        }

        public DoubleValue PageWidth { get; private set; }
        public DoubleValue PageHeight { get; private set; }
    }

    #endregion

    #region User rows and layers

    public class User
    {
        internal XElement Row;

        public User() { Row = new XElement(Vx.Ns + "Row", new XElement(Vx.Ns + "Cell", new XAttribute("N", "Value"), new XAttribute("V", ""), new XAttribute("U", "STR"))); }

        internal User(XElement row) { Row = row; }

        /// <summary>The row name; Visio's "User." prefix is part of the name the way Aspose shows it.</summary>
        public string Name { get { return "User." + (string)Row.Attribute("N"); } set { Row.SetAttributeValue("N", value != null && value.StartsWith("User.") ? value.Substring(5) : value); } }
        public string NameU { get { return (string)Row.Attribute("N"); } set { Name = value; } }
        public StrValue Value { get { return new StrValue(Row, "Value"); } }
        public StrValue Prompt { get { return new StrValue(Row, "Prompt"); } }
    }

    public class UserCollection : IEnumerable<User>
    {
        private readonly XElement owner;
        internal UserCollection(XElement owner) { this.owner = owner; }

        private IEnumerable<XElement> Rows { get { return Vx.Section(owner, "User", false)?.Elements(Vx.Ns + "Row") ?? Enumerable.Empty<XElement>(); } }

        public int Count { get { return Rows.Count(); } }

        public User GetUser(string name)
        {
            string n = name != null && name.StartsWith("User.") ? name.Substring(5) : name;
            var row = Rows.FirstOrDefault(r => string.Equals((string)r.Attribute("N"), n, StringComparison.OrdinalIgnoreCase));
            return row == null ? null : new User(row);
        }

        public int Add(User user)
        {
            Vx.Section(owner, "User", true).Add(user.Row);
            return Count - 1;
        }

        public void Remove(User user) { user.Row.Remove(); }
        public IEnumerator<User> GetEnumerator() { return Rows.ToList().Select(r => new User(r)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Layer
    {
        internal readonly XElement Row;
        internal Layer(XElement row) { Row = row; }

        public int IX { get { return (int?)Row.Attribute("IX") ?? Row.ElementsBeforeSelf(Vx.Ns + "Row").Count(); } }
        public StrValue Name { get { return new StrValue(Row, "Name"); } }
        public BoolValue Lock { get { return new BoolValue(Row, "Lock"); } }
        public BoolValue Visible { get { return new BoolValue(Row, "Visible"); } }
        public BoolValue Print { get { return new BoolValue(Row, "Print"); } }
    }

    public class LayerCollection : IEnumerable<Layer>
    {
        private readonly XElement sheet;
        internal LayerCollection(XElement sheet) { this.sheet = sheet; }

        private IEnumerable<XElement> Rows { get { return Vx.Section(sheet, "Layer", false)?.Elements(Vx.Ns + "Row") ?? Enumerable.Empty<XElement>(); } }

        public int Count { get { return Rows.Count(); } }
        public Layer this[int index] { get { return new Layer(Rows.ElementAt(index)); } }
        public void Remove(Layer layer) { layer.Row.Remove(); }
        public IEnumerator<Layer> GetEnumerator() { return Rows.ToList().Select(r => new Layer(r)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    #endregion

    #region Shapes

    public class ShapeCollection : IEnumerable<Shape>
    {
        private readonly Page page;
        private readonly XElement list;

        internal ShapeCollection(Page page, XElement list)
        {
            this.page = page;
            this.list = list;
        }

        private IEnumerable<XElement> Items { get { return list?.Elements(Vx.Ns + "Shape") ?? Enumerable.Empty<XElement>(); } }

        public int Count { get { return Items.Count(); } }
        public Shape this[int index] { get { return new Shape(page, Items.ElementAt(index)); } }

        public Shape GetShape(long id)
        {
            var e = list?.Descendants(Vx.Ns + "Shape").FirstOrDefault(s => (long?)s.Attribute("ID") == id);
            return e == null ? null : new Shape(page, e);
        }

        public Shape GetShape(string name)
        {
            var e = list?.Descendants(Vx.Ns + "Shape").FirstOrDefault(s => (string)s.Attribute("Name") == name || (string)s.Attribute("NameU") == name);
            return e == null ? null : new Shape(page, e);
        }

        /// <summary>Adds a copy of the shape (new ids) and returns its index.</summary>
        public int Add(Shape shape)
        {
            var copy = new XElement(shape.Element);
            int id = page.NextShapeId();
            foreach (var s in copy.DescendantsAndSelf(Vx.Ns + "Shape")) s.SetAttributeValue("ID", id++);
            if (shape.Page?.Diagram != null && page.Diagram != null && copy.Attribute("Master") != null)
                foreach (var m in shape.Page.Diagram.Masters.Where(m => (string)m.Key.Attribute("ID") == (string)copy.Attribute("Master")))
                    if (!page.Diagram.Masters.Any(x => (string)x.Key.Attribute("ID") == (string)m.Key.Attribute("ID")))
                        page.Diagram.Masters.Add(new KeyValuePair<XElement, XElement>(new XElement(m.Key), Vx.Copy(m.Value)));
            // Media the shape points at (a picture's ForeignData) goes with it under new ids.
            if (shape.Page != null && shape.Page != page)
                foreach (var a in copy.DescendantsAndSelf().Attributes().Where(x => x.Name.Namespace == Vx.R).ToList())
                {
                    var rel = Vx.Rels(shape.Page.Contents).FirstOrDefault(r => r.Id == a.Value);
                    if (rel == null) continue;
                    var rels = Vx.Rels(page.Contents);
                    int n = rels.Count + 1;
                    while (rels.Any(r => r.Id == "rId" + n)) n++;
                    rels.Add(new VRel { Id = "rId" + n, Type = rel.Type, ContentType = rel.ContentType, Name = rel.Name, Data = rel.Data, External = rel.External });
                    a.Value = "rId" + n;
                }
            list.Add(copy);
            return Count - 1;
        }

        public void Remove(Shape shape) { shape.Element.Remove(); }
        public IEnumerator<Shape> GetEnumerator() { return Items.ToList().Select(e => new Shape(page, e)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Shape
    {
        internal readonly XElement Element;

        internal Shape(Page page, XElement element)
        {
            Page = page;
            Element = element;
        }

        public Page Page { get; private set; }
        public long ID { get { return (long?)Element.Attribute("ID") ?? 0; } }
        public string Name { get { return (string)Element.Attribute("Name") ?? NameU; } set { Element.SetAttributeValue("Name", value); } }
        public string NameU { get { return (string)Element.Attribute("NameU"); } set { Element.SetAttributeValue("NameU", value); } }

        public TypeValue Type
        {
            get
            {
                switch ((string)Element.Attribute("Type"))
                {
                    case "Group": return TypeValue.Group;
                    case "Foreign": return TypeValue.Foreign;
                    case "Guide": return TypeValue.Guide;
                    default: return TypeValue.Shape;
                }
            }
        }

        internal XElement Master
        {
            get
            {
                var id = (string)Element.Attribute("Master") ?? (string)Element.Ancestors(Vx.Ns + "Shape").FirstOrDefault(a => a.Attribute("Master") != null)?.Attribute("Master");
                return id == null ? null : Page?.Diagram?.MasterShape(id, (string)Element.Attribute("MasterShape"));
            }
        }

        public XForm XForm { get { return new XForm(Element, Master); } }
        public Text Text { get { return new Text(Element); } }
        public UserCollection Users { get { return new UserCollection(Element); } }
        public LayerMem LayerMem { get { return new LayerMem(Element); } }
        public ShapeCollection Shapes { get { return new ShapeCollection(Page, Element.Element(Vx.Ns + "Shapes")); } }

        /// <summary>Writes the shape alone as SVG: a copy on a page of its own size.</summary>
        public void ToSvg(string fileName, SVGSaveOptions options)
        {
            var page = new Page();
            page.Diagram = Page?.Diagram;
            page.Shapes.Add(this);
            var copy = page.Shapes[0];
            copy.XForm.PinX.Value = XForm.LocPinX.Value;
            copy.XForm.PinY.Value = XForm.LocPinY.Value;
            page.PageSheet.PageProps.PageWidth.Value = XForm.Width.Value;
            page.PageSheet.PageProps.PageHeight.Value = XForm.Height.Value;
            File.WriteAllText(fileName, PageDrawing.Svg(page));
        }

        public GeomCollection Geoms
        {
            get
            {
                var own = Element.Elements(Vx.Ns + "Section").Where(s => (string)s.Attribute("N") == "Geometry").ToList();
                if (own.Count == 0 && Master != null) own = Master.Elements(Vx.Ns + "Section").Where(s => (string)s.Attribute("N") == "Geometry").ToList();
                return new GeomCollection(own.Select(s => new Geom(s)));
            }
        }
    }

    public class XForm
    {
        internal XForm(XElement shape, XElement master)
        {
            PinX = new DoubleValue(shape, "PinX", master);
            PinY = new DoubleValue(shape, "PinY", master);
            Width = new DoubleValue(shape, "Width", master);
            Height = new DoubleValue(shape, "Height", master);
            LocPinX = new DoubleValue(shape, "LocPinX", master);
            LocPinY = new DoubleValue(shape, "LocPinY", master);
            Angle = new DoubleValue(shape, "Angle", master);
        }

        public DoubleValue PinX { get; private set; }
        public DoubleValue PinY { get; private set; }
        public DoubleValue Width { get; private set; }
        public DoubleValue Height { get; private set; }
        public DoubleValue LocPinX { get; private set; }
        public DoubleValue LocPinY { get; private set; }
        public DoubleValue Angle { get; private set; }
    }

    public class LayerMem
    {
        internal LayerMem(XElement shape) { LayerMember = new StrValue(shape, "LayerMember"); }
        public StrValue LayerMember { get; private set; }
    }

    public class Geom
    {
        internal readonly XElement Section;
        internal Geom(XElement section) { Section = section; }

        public BoolValue NoShow { get { return new BoolValue(Section, "NoShow"); } }

        /// <summary>The section's drawing rows (MoveTo, LineTo, ArcTo, Ellipse...).</summary>
        public List<XElement> CoordinateCol { get { return Section.Elements(Vx.Ns + "Row").Where(r => r.Attribute("T") != null).ToList(); } }
    }

    public class GeomCollection : List<Geom>
    {
        internal GeomCollection(IEnumerable<Geom> items) : base(items) { }
    }

    public class Text
    {
        internal Text(XElement shape) { Value = new TxtValue(shape); }
        public TxtValue Value { get; private set; }
    }

    /// <summary>A run of shape text.</summary>
    public class Txt
    {
        public Txt(string text) { Text = text; }
        public string Text { get; set; }
    }

    /// <summary>The shape's text as runs; the character/paragraph markers stay in the XML.</summary>
    public class TxtValue : IEnumerable<object>
    {
        private readonly XElement shape;
        internal TxtValue(XElement shape) { this.shape = shape; }

        private List<XText> Runs { get { return shape.Element(Vx.Ns + "Text")?.Nodes().OfType<XText>().Where(t => t.Value.Length > 0).ToList() ?? new List<XText>(); } }

        public int Count { get { return Runs.Count; } }
        public object this[int index] { get { return new Txt(Runs[index].Value); } }

        public void Add(Txt txt)
        {
            var text = shape.Element(Vx.Ns + "Text");
            if (text == null) shape.Add(text = new XElement(Vx.Ns + "Text"));
            text.Add(new XText(txt.Text ?? ""));
        }

        public void Clear() { shape.Element(Vx.Ns + "Text")?.Nodes().Remove(); }

        /// <summary>All of the shape's text.</summary>
        public override string ToString() { return string.Concat(Runs.Select(r => r.Value)); }

        public IEnumerator<object> GetEnumerator() { return Runs.Select(r => (object)new Txt(r.Value)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    #endregion

    /// <summary>Draws a page: each shape's geometry (lines, arcs as lines, ellipses) and text.</summary>
    internal static class PageDrawing
    {
        private class Item
        {
            public List<List<PointF>> Paths = new List<List<PointF>>();
            public List<RectangleF> Ellipses = new List<RectangleF>();
            public string Text;
            public RectangleF Bounds;
            public byte[] Image; // a foreign (picture) shape's media
            public string ImageType;
        }

        // Shapes in page inches, y up, with their geometry mapped to page coordinates.
        private static List<Item> Items(Page page)
        {
            var items = new List<Item>();
            Action<ShapeCollection, double, double> walk = null;
            walk = (shapes, ox, oy) =>
            {
                foreach (Shape s in shapes)
                {
                    var x = s.XForm;
                    // Angle, FlipX and FlipY are never read, so a rotated or flipped shape is
                    // drawn upright and unflipped, unlike Aspose's rendering.
                    double left = ox + x.PinX.Value - x.LocPinX.Value, bottom = oy + x.PinY.Value - x.LocPinY.Value;
                    // Only the shape's own Text element is used. A shape whose text lives only on
                    // its master draws with no text, while Visio and Aspose show the inherited
                    // text.
                    var item = new Item { Text = s.Text.Value.ToString(), Bounds = new RectangleF((float)left, (float)bottom, (float)x.Width.Value, (float)x.Height.Value) };
                    var relId = (string)s.Element.Element(Vx.Ns + "ForeignData")?.Element(Vx.Ns + "Rel")?.Attribute(Vx.R + "id");
                    var media = relId == null ? null : Vx.Rels(page.Contents).FirstOrDefault(r => r.Id == relId);
                    item.Image = media?.Data;
                    item.ImageType = media?.ContentType;
                    foreach (Geom g in s.Geoms)
                    {
                        if (g.NoShow.Value == BOOL.True) continue;
                        List<PointF> path = null;
                        foreach (var row in g.CoordinateCol)
                        {
                            Func<string, float> c = n => (float)Vx.D((string)Vx.Cell(row, n, false)?.Attribute("V"));
                            // Every row's X and Y are taken as inches from the shape's lower left
                            // corner, including the Rel rows. Visio reads RelMoveTo and RelLineTo
                            // as fractions of width and height, so a RelLineTo with X = 1 on a
                            // 2-inch-wide shape lands 1 inch in here instead of 2.
                            var p = new PointF((float)left + c("X"), (float)bottom + c("Y"));
                            switch ((string)row.Attribute("T"))
                            {
                                case "MoveTo": case "RelMoveTo": item.Paths.Add(path = new List<PointF> { p }); break;
                                // Half-width is taken only from the X distance to A and
                                // half-height only from the Y distance to D, so a rotated ellipse
                                // comes out as an upright one. Example: X = 1, A = 3, Y = 1, D = 2
                                // gives a 4 by 2 inch box at (-1, 0) relative to the shape.
                                case "Ellipse": item.Ellipses.Add(new RectangleF(p.X - Math.Abs(c("A") - c("X")), p.Y - Math.Abs(c("D") - c("Y")), 2 * Math.Abs(c("A") - c("X")), 2 * Math.Abs(c("D") - c("Y")))); break;
                                default: if (path == null) item.Paths.Add(path = new List<PointF>()); path.Add(p); break;
                            }
                        }
                    }
                    items.Add(item);
                    walk(s.Shapes, left, bottom);
                }
            };
            walk(page.Shapes, 0, 0);
            return items;
        }

        public static Bitmap Render(Page page, float dpi)
        {
            float w = (float)page.PageSheet.PageProps.PageWidth.Value, h = (float)page.PageSheet.PageProps.PageHeight.Value;
            var bmp = new Bitmap(Math.Max(1, (int)(w * dpi)), Math.Max(1, (int)(h * dpi)));
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font("Arial", 0.14f, GraphicsUnit.Pixel))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.Clear(Color.White);
                g.ScaleTransform(dpi, -dpi);
                g.TranslateTransform(0, -h);
                using (var pen = new Pen(Color.Black, 1 / 72f))
                    foreach (var item in Items(page))
                    {
                        foreach (var path in item.Paths.Where(p => p.Count > 1)) g.DrawLines(pen, path.ToArray());
                        foreach (var e in item.Ellipses) g.DrawEllipse(pen, e);
                        if (item.Image != null)
                            try
                            {
                                using (var ms = new MemoryStream(item.Image)) using (var img = Image.FromStream(ms))
                                {
                                    var st = g.Save();
                                    g.TranslateTransform(0, item.Bounds.Y * 2 + item.Bounds.Height);
                                    g.ScaleTransform(1, -1);
                                    g.DrawImage(img, item.Bounds);
                                    g.Restore(st);
                                }
                            }
                            catch (Exception) { g.DrawRectangle(pen, item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height); }
                        if (string.IsNullOrEmpty(item.Text)) continue;
                        var state = g.Save();
                        g.TranslateTransform(0, item.Bounds.Y * 2 + item.Bounds.Height);
                        g.ScaleTransform(1, -1);
                        g.DrawString(item.Text, font, Brushes.Black, item.Bounds, format);
                        g.Restore(state);
                    }
            }
            return bmp;
        }

        public static string Svg(Page page)
        {
            double w = page.PageSheet.PageProps.PageWidth.Value, h = page.PageSheet.PageProps.PageHeight.Value;
            Func<double, string> f = v => (v * 72).ToString("0.##", CultureInfo.InvariantCulture);
            var sb = new StringBuilder();
            sb.AppendFormat("<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" width=\"{0}pt\" height=\"{1}pt\" viewBox=\"0 0 {0} {1}\">", f(w), f(h));
            foreach (var item in Items(page))
            {
                foreach (var path in item.Paths.Where(p => p.Count > 1))
                    sb.AppendFormat("<polyline fill=\"none\" stroke=\"#000000\" points=\"{0}\"/>", string.Join(" ", path.Select(p => f(p.X) + "," + f(h - p.Y))));
                if (item.Image != null)
                    sb.AppendFormat("<image x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" preserveAspectRatio=\"none\" xlink:href=\"data:{4};base64,{5}\"/>",
                        f(item.Bounds.X), f(h - item.Bounds.Y - item.Bounds.Height), f(item.Bounds.Width), f(item.Bounds.Height), item.ImageType, Convert.ToBase64String(item.Image));
                foreach (var e in item.Ellipses)
                    sb.AppendFormat("<ellipse fill=\"none\" stroke=\"#000000\" cx=\"{0}\" cy=\"{1}\" rx=\"{2}\" ry=\"{3}\"/>", f(e.X + e.Width / 2), f(h - e.Y - e.Height / 2), f(e.Width / 2), f(e.Height / 2));
                if (!string.IsNullOrEmpty(item.Text))
                    sb.AppendFormat("<text x=\"{0}\" y=\"{1}\" font-family=\"Arial\" font-size=\"10\" text-anchor=\"middle\">{2}</text>", f(item.Bounds.X + item.Bounds.Width / 2), f(h - item.Bounds.Y - item.Bounds.Height / 2), System.Security.SecurityElement.Escape(item.Text));
            }
            sb.Append("</svg>");
            return sb.ToString();
        }

        /// <summary>A PDF with one page per Visio page, each the page drawn as a JPEG image.</summary>
        public static void Pdf(Stream stream, List<Page> pages, float dpi)
        {
            // Each page becomes one picture at no more than 150 dpi, so lines and text are not
            // vector content as in Aspose's PDF output. At the default 96 dpi, an 8.5 by 11 inch
            // page becomes an 816 by 1056 pixel image on a 612 by 792 point PDF page. Scale is not
            // applied here.
            OpenXmlStandIn.PDoc.SaveImagePdf(stream, pages.Select(page => (Render(page, Math.Min(dpi, 150)), (float)page.PageSheet.PageProps.PageWidth.Value * 72, (float)page.PageSheet.PageProps.PageHeight.Value * 72)));
        }
    }
}

namespace Aspose.Diagram.Saving
{
    public enum SmoothingMode { Default, HighSpeed, HighQuality, None, AntiAlias }
    public enum InterpolationMode { Default, Low, High, Bilinear, Bicubic, NearestNeighbor, HighQualityBilinear, HighQualityBicubic }
    public enum CompositingQuality { Default, HighSpeed, HighQuality, GammaCorrected, AssumeLinear }

    public abstract class SaveOptions
    {
        public SaveFileFormat SaveFormat { get; protected set; }
        public int PageIndex { get; set; }
        public int PageCount { get; set; }
        public float Resolution { get; set; } = 96;
        public float Scale { get; set; } = 1;
    }

    /// <summary>Image save options: the page at PageIndex drawn at Resolution × Scale dpi; the rest are kept as set.</summary>
    public class ImageSaveOptions : SaveOptions
    {
        public ImageSaveOptions(SaveFileFormat format) { SaveFormat = format; }
        public bool EnlargePage { get; set; }
        public EmfRenderSetting EmfRenderSetting { get; set; }
        public SmoothingMode SmoothingMode { get; set; }
        public InterpolationMode InterpolationMode { get; set; }
        public CompositingQuality CompositingQuality { get; set; }
        public int ImageBrightness { get; set; }
        public int JpegQuality { get; set; } = 100;
    }

    public class SVGSaveOptions : SaveOptions
    {
        public SVGSaveOptions() { SaveFormat = SaveFileFormat.SVG; }
    }
}
