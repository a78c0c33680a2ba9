// Stands in for Visio's .vsdx/.vstx/.vssx files: a document is written as a real Visio package
// (document, pages, masters and media parts; each shape with its cells, User/Property/Geometry/
// Character sections, text and sub-shapes) and read back from one, so that the parts' Aspose.Diagram
// code reads what Visio saved and the other way round.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// Converts between the in-memory Document model and a Visio package. Write builds the package
    /// in a MemoryStream (document part, then a masters list with one part per master, then a pages
    /// list with one part per page, plus media parts for pictures) and only then writes the bytes
    /// to the file. Read follows the same relationships back. Each sheet's cells pass through Cells
    /// and CellOf on writing and through ReadSheet and Formula on reading, keyed by names such as
    /// "User.row", "Prop.row.Label", "Char.Size" or "Geometry1.X2". Masters are read before pages
    /// so that a shape's Master attribute resolves, and the master's first shape's cells are loaded
    /// before the shape's own cells override them.
    /// </summary>
    internal static class VisioPackage
    {
        private static readonly XNamespace Ns = "http://schemas.microsoft.com/office/visio/2012/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private const string RelBase = "http://schemas.microsoft.com/visio/2010/relationships/";
        private const string ImageRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";
        private const string CtBase = "application/vnd.ms-visio.";

        private static readonly Dictionary<short, string> RowTypes = new Dictionary<short, string>
        {
            [(short)VisRowTags.visTagMoveTo] = "MoveTo", [(short)VisRowTags.visTagLineTo] = "LineTo", [(short)VisRowTags.visTagArcTo] = "ArcTo",
            [(short)VisRowTags.visTagInfiniteLine] = "InfiniteLine", [(short)VisRowTags.visTagEllipse] = "Ellipse",
            [(short)VisRowTags.visTagEllipticalArcTo] = "EllipticalArcTo", [(short)VisRowTags.visTagPolylineTo] = "PolylineTo", [(short)VisRowTags.visTagNURBSTo] = "NURBSTo",
        };

        public static bool IsPackage(string fileName) =>
            new[] { ".vsdx", ".vsdm", ".vstx", ".vstm", ".vssx", ".vssm" }.Contains(Path.GetExtension(fileName).ToLowerInvariant());

        public static bool IsZip(string fileName)
        {
            using (var stream = File.OpenRead(fileName)) return stream.ReadByte() == 'P' && stream.ReadByte() == 'K';
        }

        #region Writing

        public static void Write(Document document, string fileName)
        {
            using (var ms = new MemoryStream())
            {
                using (var package = Package.Open(ms, FileMode.Create, FileAccess.ReadWrite))
                {
                    // Visio also saves parts such as windows.xml, a theme and the docProps core
                    // and app parts, and fills DocumentSettings. This stub writes only the
                    // document, masters, pages and media parts, with an empty DocumentSettings
                    // element.
                    var doc = new XElement(Ns + "VisioDocument", new XAttribute(XNamespace.Xmlns + "r", R.NamespaceName),
                        new XElement(Ns + "DocumentSettings"), Sheet("DocumentSheet", document.DocumentSheet));
                    var docPart = Part(package, "/visio/document.xml", "drawing.main+xml", doc);
                    package.CreateRelationship(docPart.Uri, TargetMode.Internal, RelBase + "document");
                    var masterIds = new Dictionary<Master, int>();
                    if (document.Masters.Items.Count > 0)
                    {
                        var list = new XElement(Ns + "Masters", new XAttribute(XNamespace.Xmlns + "r", R.NamespaceName));
                        var listPart = package.CreatePart(new Uri("/visio/masters/masters.xml", UriKind.Relative), CtBase + "masters+xml");
                        foreach (var master in document.Masters.Items) masterIds[master] = master.ID;
                        int i = 0;
                        foreach (var master in document.Masters.Items)
                        {
                            i++;
                            var contents = new XElement(Ns + "MasterContents", new XAttribute(XNamespace.Xmlns + "r", R.NamespaceName));
                            var part = package.CreatePart(new Uri($"/visio/masters/master{i}.xml", UriKind.Relative), CtBase + "master+xml");
                            contents.Add(new XElement(Ns + "Shapes", master.Shapes.Items.Select(s => ShapeOf(package, part, s, masterIds))));
                            Fill(part, contents);
                            var rel = listPart.CreateRelationship(new Uri($"master{i}.xml", UriKind.Relative), TargetMode.Internal, RelBase + "master");
                            list.Add(new XElement(Ns + "Master", new XAttribute("ID", master.ID), new XAttribute("NameU", master.NameU ?? ""), new XAttribute("Name", master.Name ?? ""),
                                new XElement(Ns + "Rel", new XAttribute(R + "id", rel.Id))));
                        }
                        Fill(listPart, list);
                        docPart.CreateRelationship(new Uri("masters/masters.xml", UriKind.Relative), TargetMode.Internal, RelBase + "masters");
                    }
                    var pages = new XElement(Ns + "Pages", new XAttribute(XNamespace.Xmlns + "r", R.NamespaceName));
                    var pagesPart = package.CreatePart(new Uri("/visio/pages/pages.xml", UriKind.Relative), CtBase + "pages+xml");
                    int n = 0;
                    foreach (var page in document.Pages.Items)
                    {
                        n++;
                        var part = package.CreatePart(new Uri($"/visio/pages/page{n}.xml", UriKind.Relative), CtBase + "page+xml");
                        Fill(part, new XElement(Ns + "PageContents", new XAttribute(XNamespace.Xmlns + "r", R.NamespaceName),
                            new XElement(Ns + "Shapes", page.Shapes.Items.Select(s => ShapeOf(package, part, s, masterIds)))));
                        var rel = pagesPart.CreateRelationship(new Uri($"page{n}.xml", UriKind.Relative), TargetMode.Internal, RelBase + "page");
                        var sheet = Sheet("PageSheet", page.PageSheet);
                        if (page.Layers.Items.Count > 0)
                            sheet.Add(new XElement(Ns + "Section", new XAttribute("N", "Layer"), page.Layers.Items.Select((l, ix) => new XElement(Ns + "Row", new XAttribute("IX", ix),
                                new XElement(Ns + "Cell", new XAttribute("N", "Name"), new XAttribute("V", l.Name)),
                                l.CellStore.Formulas.Select(kv => CellOf(kv.Key, kv.Value, l.CellStore))))));
                        pages.Add(new XElement(Ns + "Page", new XAttribute("ID", page.ID), new XAttribute("NameU", page.NameU ?? ""), new XAttribute("Name", page.Name ?? ""),
                            page.Background != 0 ? new XAttribute("Background", "1") : null,
                            (page.BackPage as Page) != null ? new XAttribute("BackPage", ((Page)page.BackPage).ID) : null,
                            sheet, new XElement(Ns + "Rel", new XAttribute(R + "id", rel.Id))));
                    }
                    Fill(pagesPart, pages);
                    docPart.CreateRelationship(new Uri("pages/pages.xml", UriKind.Relative), TargetMode.Internal, RelBase + "pages");
                }
                File.WriteAllBytes(fileName, ms.ToArray());
            }
        }

        private static PackagePart Part(Package package, string uri, string type, XElement root)
        {
            var part = package.CreatePart(new Uri(uri, UriKind.Relative), CtBase + type);
            Fill(part, root);
            return part;
        }

        private static void Fill(PackagePart part, XElement root)
        {
            using (var s = part.GetStream(FileMode.Create, FileAccess.Write)) new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(s);
        }

        private static XElement Sheet(string name, Shape sheet) => new XElement(Ns + name, Cells(sheet.CellStore));

        /// <summary>
        /// A cell as Visio writes it: V its value (internal units; strings with U="STR"), F its
        /// formula when that is more than the value.
        /// </summary>
        private static XElement CellOf(string name, string formula, CellStore store)
        {
            var value = store.Evaluate(name);
            string v = value is string s ? s : CellStore.Format(CellStore.ToNumber(value));
            bool plain = formula == v || double.TryParse(formula, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
            return new XElement(Ns + "Cell", new XAttribute("N", name), new XAttribute("V", v), value is string ? new XAttribute("U", "STR") : null,
                plain ? null : new XAttribute("F", formula));
        }

        private static IEnumerable<XElement> Cells(CellStore store)
        {
            var sections = new List<XElement>();
            var own = store.Formulas.Where(kv => !kv.Key.Contains('.')).Select(kv => CellOf(kv.Key, kv.Value, store)).ToList();
            XElement Rows(string section, List<string> rows, string prefix, Func<string, string> cellName) =>
                new XElement(Ns + "Section", new XAttribute("N", section), rows.Select(row => new XElement(Ns + "Row", new XAttribute("N", row),
                    store.Formulas.Where(kv => kv.Key.Equals(prefix + row, StringComparison.OrdinalIgnoreCase) || kv.Key.StartsWith(prefix + row + ".", StringComparison.OrdinalIgnoreCase))
                        .Select(kv =>
                        {
                            var cell = CellOf(kv.Key, kv.Value, store);
                            cell.SetAttributeValue("N", cellName(kv.Key.Length == (prefix + row).Length ? "" : kv.Key.Substring((prefix + row).Length + 1)));
                            return cell;
                        }))));
            if (store.UserRows.Count > 0) sections.Add(Rows("User", store.UserRows, "User.", c => c == "" ? "Value" : c));
            if (store.PropRows.Count > 0) sections.Add(Rows("Property", store.PropRows, "Prop.", c => c == "" ? "Value" : c));
            var character = store.Formulas.Where(kv => kv.Key.StartsWith("Char.", StringComparison.OrdinalIgnoreCase) && !kv.Key.Contains("[")).ToList();
            if (character.Count > 0)
                sections.Add(new XElement(Ns + "Section", new XAttribute("N", "Character"), new XElement(Ns + "Row", new XAttribute("IX", 0),
                    character.Select(kv => { var c = CellOf(kv.Key, kv.Value, store); c.SetAttributeValue("N", kv.Key.Substring(5)); return c; }))));
            var paragraph = store.Formulas.Where(kv => kv.Key.StartsWith("Para.", StringComparison.OrdinalIgnoreCase) && !kv.Key.Contains("[")).ToList();
            if (paragraph.Count > 0)
                sections.Add(new XElement(Ns + "Section", new XAttribute("N", "Paragraph"), new XElement(Ns + "Row", new XAttribute("IX", 0),
                    paragraph.Select(kv => { var c = CellOf(kv.Key, kv.Value, store); c.SetAttributeValue("N", kv.Key.Substring(5)); return c; }))));
            for (int g = 0; g < store.Geometry.Count; g++)
            {
                string prefix = $"Geometry{g + 1}.";
                var section = new XElement(Ns + "Section", new XAttribute("N", "Geometry"), new XAttribute("IX", g));
                foreach (var c in new[] { "NoFill", "NoLine", "NoShow", "NoSnap" })
                    if (store.Formulas.TryGetValue(prefix + c, out var f)) { var cell = CellOf(prefix + c, f, store); cell.SetAttributeValue("N", c); section.Add(cell); }
                var rows = store.Geometry[g];
                for (int r = 1; r < rows.Count; r++)
                {
                    var row = new XElement(Ns + "Row", new XAttribute("T", RowTypes.TryGetValue(rows[r], out var t) ? t : "LineTo"), new XAttribute("IX", r));
                    foreach (var c in new[] { "X", "Y", "A", "B", "C", "D", "E" })
                        if (store.Formulas.TryGetValue(prefix + c + r, out var f)) { var cell = CellOf(prefix + c + r, f, store); cell.SetAttributeValue("N", c); row.Add(cell); }
                    section.Add(row);
                }
                sections.Add(section);
            }
            return own.Concat(sections);
        }

        private static XElement ShapeOf(Package package, PackagePart part, Shape shape, Dictionary<Master, int> masterIds)
        {
            string type = shape.Type == (short)VisShapeTypes.visTypeGroup ? "Group" : shape.Type == (short)VisShapeTypes.visTypeForeignObject ? "Foreign"
                : shape.Type == (short)VisShapeTypes.visTypeGuide ? "Guide" : "Shape";
            var element = new XElement(Ns + "Shape", new XAttribute("ID", shape.ID), new XAttribute("NameU", shape.NameU), new XAttribute("Name", shape.Name), new XAttribute("Type", type),
                shape.Master != null && masterIds.TryGetValue(shape.Master, out var masterId) ? new XAttribute("Master", masterId) : null);
            element.Add(Cells(shape.CellStore));
            if (shape.LayerList.Count > 0 && !shape.CellStore.Formulas.ContainsKey("LayerMember"))
                element.Add(new XElement(Ns + "Cell", new XAttribute("N", "LayerMember"), new XAttribute("V", string.Join(";", shape.LayerList.Select(l => l.Row)))));
            if (shape.IsContainer && shape.ContainerMembers.Count > 0)
                element.Add(new XElement(Ns + "Cell", new XAttribute("N", "Relationships"), new XAttribute("V", "0"),
                    new XAttribute("F", "SUM(" + string.Join(",", shape.ContainerMembers.Select(id => $"DEPENDSON(5,Sheet.{id}!SheetRef())")) + ")")));
            if (shape.PictureFile != null && File.Exists(shape.PictureFile))
            {
                var bytes = File.ReadAllBytes(shape.PictureFile);
                var mediaType = OpenXmlStandIn.PDoc.DetectType(bytes);
                var ext = StandInImage.ExtensionOf(mediaType);
                int n = 1;
                while (package.PartExists(new Uri($"/visio/media/image{n}{ext}", UriKind.Relative))) n++;
                var media = package.CreatePart(new Uri($"/visio/media/image{n}{ext}", UriKind.Relative), mediaType);
                using (var s = media.GetStream(FileMode.Create, FileAccess.Write)) s.Write(bytes, 0, bytes.Length);
                var rel = part.CreateRelationship(new Uri($"../media/image{n}{ext}", UriKind.Relative), TargetMode.Internal, ImageRel);
                element.Add(new XElement(Ns + "ForeignData", new XAttribute("ForeignType", ext == ".emf" || ext == ".wmf" ? "EnhMetaFile" : "Bitmap"), new XElement(Ns + "Rel", new XAttribute(R + "id", rel.Id))));
            }
            if (shape.Text.Length > 0) element.Add(new XElement(Ns + "Text", shape.Text));
            if (shape.ShapeList.Items.Count > 0) element.Add(new XElement(Ns + "Shapes", shape.ShapeList.Items.Select(s => ShapeOf(package, part, s, masterIds))));
            return element;
        }

        #endregion

        #region Reading

        public static void Read(Document document, string fileName)
        {
            using (var package = Package.Open(new MemoryStream(File.ReadAllBytes(fileName)), FileMode.Open, FileAccess.Read))
            {
                var docRel = package.GetRelationshipsByType(RelBase + "document").FirstOrDefault()
                    ?? throw new COMException($"Visio can't open {fileName}: it is not a Visio file.");
                var docPart = package.GetPart(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), docRel.TargetUri));
                var doc = Load(docPart);
                ReadSheet(doc.Element(Ns + "DocumentSheet"), document.DocumentSheet.CellStore);
                var mastersPart = Related(package, docPart, "masters");
                var masters = new Dictionary<string, Master>();
                var masterShapes = new Dictionary<string, XElement>();
                if (mastersPart != null)
                    foreach (var m in Load(mastersPart).Elements(Ns + "Master"))
                    {
                        var master = document.Masters.Add((string)m.Attribute("Name") ?? (string)m.Attribute("NameU"));
                        masters[(string)m.Attribute("ID")] = master;
                        var part = Target(package, mastersPart, (string)m.Element(Ns + "Rel")?.Attribute(R + "id"));
                        var contents = Load(part).Element(Ns + "Shapes");
                        if (contents == null) continue;
                        masterShapes[(string)m.Attribute("ID")] = contents.Element(Ns + "Shape");
                        foreach (var s in contents.Elements(Ns + "Shape")) ReadShape(package, part, s, master.Page, master.Page.Shapes, masters, masterShapes);
                    }
                var pagesPart = Related(package, docPart, "pages");
                var backPages = new List<(Page, string)>();
                var pagesById = new Dictionary<string, Page>();
                foreach (var p in Load(pagesPart).Elements(Ns + "Page"))
                {
                    var page = document.Pages.Add();
                    page.Name = (string)p.Attribute("Name") ?? (string)p.Attribute("NameU");
                    page.Background = (short)((string)p.Attribute("Background") == "1" ? -1 : 0);
                    pagesById[(string)p.Attribute("ID") ?? ""] = page;
                    if (p.Attribute("BackPage") != null) backPages.Add((page, (string)p.Attribute("BackPage")));
                    var sheet = p.Element(Ns + "PageSheet");
                    page.PageSheet.CellStore.Formulas.Clear();
                    ReadSheet(sheet, page.PageSheet.CellStore);
                    foreach (var row in sheet?.Elements(Ns + "Section").Where(s => (string)s.Attribute("N") == "Layer").SelectMany(s => s.Elements(Ns + "Row")) ?? Enumerable.Empty<XElement>())
                    {
                        var layer = page.Layers.Add(CellValue(row, "Name") ?? "Layer");
                        foreach (var cell in row.Elements(Ns + "Cell").Where(c => (string)c.Attribute("N") != "Name"))
                            layer.CellStore.Formulas[(string)cell.Attribute("N")] = Formula(cell);
                    }
                    var part = Target(package, pagesPart, (string)p.Element(Ns + "Rel")?.Attribute(R + "id"));
                    foreach (var s in Load(part).Element(Ns + "Shapes")?.Elements(Ns + "Shape") ?? Enumerable.Empty<XElement>())
                        ReadShape(package, part, s, page, page.Shapes, masters, masterShapes);
                }
                foreach (var (page, back) in backPages)
                    if (pagesById.TryGetValue(back, out var backPage)) page.BackPage = backPage;
                if (fileName.EndsWith("x", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith("m", StringComparison.OrdinalIgnoreCase))
                {
                    var ext = Path.GetExtension(fileName).ToLowerInvariant();
                    document.Type = ext.StartsWith(".vss") ? VisDocumentTypes.visTypeStencil : ext.StartsWith(".vst") ? VisDocumentTypes.visTypeTemplate : VisDocumentTypes.visTypeDrawing;
                }
            }
        }

        private static XElement Load(PackagePart part)
        {
            using (var s = part.GetStream()) return XDocument.Load(s).Root;
        }

        private static PackagePart Related(Package package, PackagePart from, string type)
        {
            var rel = from.GetRelationshipsByType(RelBase + type).FirstOrDefault();
            return rel == null ? null : package.GetPart(PackUriHelper.ResolvePartUri(from.Uri, rel.TargetUri));
        }

        private static PackagePart Target(Package package, PackagePart from, string id) =>
            package.GetPart(PackUriHelper.ResolvePartUri(from.Uri, from.GetRelationship(id).TargetUri));

        private static string CellValue(XElement owner, string name) =>
            (string)owner.Elements(Ns + "Cell").FirstOrDefault(c => (string)c.Attribute("N") == name)?.Attribute("V");

        /// <summary>
        /// The formula of a cell read from a file: F when it has one of its own, else its value
        /// (quoted when a string).
        /// </summary>
        private static string Formula(XElement cell)
        {
            var f = (string)cell.Attribute("F");
            if (!string.IsNullOrEmpty(f) && f != "Inh" && f != "No Formula") return f;
            var v = (string)cell.Attribute("V") ?? "";
            return (string)cell.Attribute("U") == "STR" || !double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out _) && v.Length > 0 && !v.StartsWith("Themed")
                ? CellStore.Quote(v) : v;
        }

        private static void ReadSheet(XElement sheet, CellStore store)
        {
            if (sheet == null) return;
            foreach (var cell in sheet.Elements(Ns + "Cell")) store.Formulas[(string)cell.Attribute("N")] = Formula(cell);
            foreach (var section in sheet.Elements(Ns + "Section"))
            {
                string name = (string)section.Attribute("N");
                switch (name)
                {
                    case "User":
                    case "Property":
                        string prefix = name == "User" ? "User." : "Prop.";
                        var rows = name == "User" ? store.UserRows : store.PropRows;
                        foreach (var row in section.Elements(Ns + "Row"))
                        {
                            string rowName = (string)row.Attribute("N");
                            if (rowName == null) continue;
                            if (!rows.Contains(rowName, StringComparer.OrdinalIgnoreCase)) rows.Add(rowName);
                            foreach (var cell in row.Elements(Ns + "Cell"))
                            {
                                string c = (string)cell.Attribute("N");
                                store.Formulas[prefix + rowName + (c == "Value" ? "" : "." + c)] = Formula(cell);
                            }
                        }
                        break;
                    case "Character":
                    case "Paragraph":
                        var first = section.Elements(Ns + "Row").FirstOrDefault();
                        foreach (var cell in first?.Elements(Ns + "Cell") ?? Enumerable.Empty<XElement>())
                            store.Formulas[(name == "Character" ? "Char." : "Para.") + (string)cell.Attribute("N")] = Formula(cell);
                        break;
                    case "Geometry":
                        var types = new List<short> { (short)VisRowTags.visTagComponent };
                        int g = store.Geometry.Count + 1;
                        foreach (var cell in section.Elements(Ns + "Cell")) store.Formulas[$"Geometry{g}.{(string)cell.Attribute("N")}"] = Formula(cell);
                        foreach (var row in section.Elements(Ns + "Row").Where(r => r.Attribute("T") != null))
                        {
                            string t = (string)row.Attribute("T");
                            types.Add(RowTypes.FirstOrDefault(kv => kv.Value == t).Key is short tag && tag != 0 ? tag : (short)VisRowTags.visTagLineTo);
                            foreach (var cell in row.Elements(Ns + "Cell"))
                                store.Formulas[$"Geometry{g}.{(string)cell.Attribute("N")}{types.Count - 1}"] = Formula(cell);
                        }
                        store.Geometry.Add(types);
                        break;
                    // Visio keeps every cell of each Controls and Connection row. This stub only
                    // counts the rows into ControlRows and ConnectionRows and drops their cells,
                    // so those cells are not written back by Cells.
                    case "Controls":
                        store.ControlRows = section.Elements(Ns + "Row").Count();
                        break;
                    case "Connection":
                        store.ConnectionRows = section.Elements(Ns + "Row").Count();
                        break;
                }
            }
        }

        private static void ReadShape(Package package, PackagePart part, XElement element, Page page, Shapes parent, Dictionary<string, Master> masters, Dictionary<string, XElement> masterShapes)
        {
            int id = (int?)element.Attribute("ID") ?? page.NextId;
            string type = (string)element.Attribute("Type");
            var shape = new Shape(page, parent, id, (short)(type == "Group" ? VisShapeTypes.visTypeGroup : type == "Foreign" ? VisShapeTypes.visTypeForeignObject
                : type == "Guide" ? VisShapeTypes.visTypeGuide : VisShapeTypes.visTypeShape));
            page.NextId = Math.Max(page.NextId, id + 1);
            var masterId = (string)element.Attribute("Master");
            if (masterId != null && masters.TryGetValue(masterId, out var master))
            {
                shape.Master = master;
                if (masterShapes.TryGetValue(masterId, out var inherited)) ReadSheet(inherited, shape.CellStore);
                if (element.Elements(Ns + "Section").Any(s => (string)s.Attribute("N") == "Geometry")) shape.CellStore.Geometry.Clear();
            }
            ReadSheet(element, shape.CellStore);
            if ((string)element.Attribute("Name") != null || (string)element.Attribute("NameU") != null) shape.Name = (string)element.Attribute("Name") ?? (string)element.Attribute("NameU");
            if (shape.CellStore.Formulas.ContainsKey("BeginX")) shape.OneDValue = -1;
            shape.CellStore.Formulas.Remove("Relationships");
            var relationships = (string)element.Elements(Ns + "Cell").FirstOrDefault(c => (string)c.Attribute("N") == "Relationships")?.Attribute("F");
            if (relationships != null)
                shape.ContainerMembers.AddRange(Regex.Matches(relationships, @"DEPENDSON\(\s*5\s*,\s*Sheet\.(\d+)!").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)));
            shape.IsContainer = shape.CellStore.Exists("User.msvStructureType") && shape.CellStore.Evaluate("User.msvStructureType") as string == "Container";
            var layers = shape.CellStore.Formulas.TryGetValue("LayerMember", out var member) ? (shape.CellStore.Evaluate("LayerMember") as string ?? member) : "";
            foreach (var index in layers.Split(';').Where(x => int.TryParse(x, out _)).Select(int.Parse))
                if (index < page.Layers.Items.Count) page.Layers.Items[index].Add(shape, 1);
            var text = element.Element(Ns + "Text");
            if (text != null) shape.Text = string.Concat(text.Nodes().OfType<XText>().Select(t => t.Value)).TrimEnd('\n');
            var foreign = element.Element(Ns + "ForeignData");
            if (foreign != null)
            {
                shape.ForeignType = (string)foreign.Attribute("ForeignType") == "Bitmap" ? (int)VisForeignObjTypes.visTypeBitmap : (int)VisForeignObjTypes.visTypeMetafile;
                var relId = (string)foreign.Element(Ns + "Rel")?.Attribute(R + "id");
                if (relId != null && part.RelationshipExists(relId))
                {
                    var media = Target(package, part, relId);
                    var path = Path.Combine(Path.GetTempPath(), "StandInVisio", Guid.NewGuid().ToString("N") + Path.GetExtension(media.Uri.OriginalString));
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (var s = media.GetStream()) using (var f = File.Create(path)) s.CopyTo(f);
                    shape.PictureFile = path;
                }
            }
            parent.Items.Add(shape);
            foreach (var child in element.Element(Ns + "Shapes")?.Elements(Ns + "Shape") ?? Enumerable.Empty<XElement>())
                ReadShape(package, part, child, page, shape.ShapeList, masters, masterShapes);
        }

        #endregion
    }
}
