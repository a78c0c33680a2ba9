// Stands in for Visio's files and built-in stencils: Save/SaveAs write .vsdx/.vstx/.vssx names as real
// Visio packages (VisioPackage.cs) and other names in the stand-in's own plain XML format,
// Open/OpenEx/AddEx read either back, and the built-in stencils ("Basic
// Shapes.vss", the containers stencil) are written by the stand-in with their masters. Also draws
// Visio shapes for Page.Export and Shape.Export.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Visio
{
    internal static class VisioFile
    {
        private const string Root = "StandInVisioDocument";

        /// <summary>
        /// Master names of the built-in stencils, with the kind of shape each master holds.
        /// </summary>
        private static readonly Dictionary<string, (string Name, string Kind)[]> BuiltIn = new Dictionary<string, (string, string)[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["Basic Shapes"] = new[] { ("Rectangle", "rect"), ("Square", "rect"), ("Ellipse", "oval"), ("Circle", "oval"), ("Triangle", "3"),
                ("Diamond", "4"), ("Pentagon", "5"), ("Hexagon", "6"), ("Octagon", "8"), ("5-Point Star", "star"), ("Cross", "cross") },
            ["Containers"] = new[] { ("Plain", "rect"), ("Container 1", "rect"), ("Container 2", "rect"), ("Classic", "rect") },
            ["Backgrounds"] = new[] { ("Background", "rect") },
            ["Borders"] = new[] { ("Border", "rect") },
            ["Callouts"] = new[] { ("Callout", "rect") },
            ["Legends"] = new[] { ("Legend", "rect") },
        };

        /// <summary>
        /// The path of a built-in stencil's file (written on first use), or null when the name is
        /// not one of them.
        /// </summary>
        public static string BuiltInStencil(string fileName)
        {
            var name = System.IO.Path.GetFileNameWithoutExtension(fileName ?? "");
            // The "_U" and "_M" suffixes are cut off, so US-unit and metric names open the same
            // one-inch masters, while Visio's own US and metric stencils are separate files with
            // masters sized in their own units.
            if (name.EndsWith("_U") || name.EndsWith("_M")) name = name.Substring(0, name.Length - 2);
            if (!BuiltIn.TryGetValue(name, out var masters)) return null;
            var directory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "StandInVisioStencils");
            var path = System.IO.Path.Combine(directory, System.IO.Path.GetFileName(fileName));
            if (File.Exists(path)) return path;
            Directory.CreateDirectory(directory);
            var document = new Document(new Application(), null, VisDocumentTypes.visTypeStencil);
            foreach (var (masterName, kind) in masters)
            {
                var master = document.Masters.Add(masterName);
                var shape = kind == "oval" ? master.Page.DrawOval(0, 0, 1, 1)
                    : kind == "rect" ? master.Page.DrawRectangle(0, 0, 1, 1)
                    : Polygon(master.Page, kind);
                shape.Name = masterName;
            }
            Write(document, path);
            return path;
        }

        private static Shape Polygon(Page page, string kind)
        {
            var points = new List<double>();
            if (kind == "star")
                for (int i = 0; i <= 10; i++)
                {
                    double r = i % 2 == 0 ? 0.5 : 0.2, a = Math.PI / 2 + i * Math.PI / 5;
                    points.Add(0.5 + r * Math.Cos(a));
                    points.Add(0.5 + r * Math.Sin(a));
                }
            else if (kind == "cross")
                points.AddRange(new[] { 0.33, 0, 0.67, 0, 0.67, 0.33, 1, 0.33, 1, 0.67, 0.67, 0.67, 0.67, 1, 0.33, 1, 0.33, 0.67, 0, 0.67, 0, 0.33, 0.33, 0.33, 0.33, 0 });
            else
            {
                int n = int.Parse(kind);
                for (int i = 0; i <= n; i++)
                {
                    double a = Math.PI / 2 + i * 2 * Math.PI / n;
                    points.Add(0.5 + 0.5 * Math.Cos(a));
                    points.Add(0.5 + 0.5 * Math.Sin(a));
                }
            }
            Array xy = points.ToArray();
            return page.DrawPolyline(ref xy, 0);
        }

        public static void Write(Document document, string fileName)
        {
            if (VisioPackage.IsPackage(fileName))
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName)));
                VisioPackage.Write(document, fileName);
                return;
            }
            var root = new XElement(Root,
                new XAttribute("type", document.Type), new XAttribute("title", document.Title ?? ""),
                SheetOf(document.DocumentSheet, "DocumentSheet"),
                document.Masters.Items.Select(m => new XElement("Master", new XAttribute("name", m.Name), m.Shapes.Items.Select(ShapeOf))),
                document.Pages.Items.Select(p => new XElement("Page",
                    new XAttribute("name", p.Name ?? ""), new XAttribute("background", p.Background),
                    new XAttribute("backPage", (p.BackPage as Page)?.Name ?? p.BackPage as string ?? ""),
                    SheetOf(p.PageSheet, "PageSheet"),
                    p.Layers.Items.Select(l => new XElement("Layer", new XAttribute("name", l.Name), Cells(l.CellStore))),
                    p.Shapes.Items.Select(ShapeOf))));
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName)));
            root.Save(fileName);
        }

        public static void Read(Document document, string fileName)
        {
            if (VisioPackage.IsZip(fileName))
            {
                VisioPackage.Read(document, fileName);
                return;
            }
            XElement root = null;
            try
            {
                root = XElement.Load(fileName);
            }
            catch (System.Xml.XmlException)
            {
            }
            if (root == null || root.Name != Root) throw new COMException($"Visio can't open {fileName}: it is not a document saved by the stand-in.");
            document.Type = (VisDocumentTypes)Enum.Parse(typeof(VisDocumentTypes), (string)root.Attribute("type"));
            document.Title = (string)root.Attribute("title");
            ReadSheet(root.Element("DocumentSheet"), document.DocumentSheet);
            foreach (var m in root.Elements("Master"))
            {
                var master = document.Masters.Add((string)m.Attribute("name"));
                foreach (var s in m.Elements("Shape")) ReadShape(s, master.Page, master.Page.Shapes, document);
            }
            var backPages = new List<(Page, string)>();
            foreach (var p in root.Elements("Page"))
            {
                var page = document.Pages.Add();
                page.Name = (string)p.Attribute("name");
                page.Background = (short)p.Attribute("background");
                backPages.Add((page, (string)p.Attribute("backPage")));
                ReadSheet(p.Element("PageSheet"), page.PageSheet);
                foreach (var l in p.Elements("Layer")) ReadCells(l, page.Layers.Add((string)l.Attribute("name")).CellStore);
                foreach (var s in p.Elements("Shape")) ReadShape(s, page, page.Shapes, document);
            }
            foreach (var (page, back) in backPages)
                if (back.Length > 0) page.BackPage = document.Pages.Items.FirstOrDefault(p => p.Name == back);
        }

        private static XElement Cells(CellStore store) =>
            new XElement("Cells",
                new XAttribute("user", string.Join("\n", store.UserRows)), new XAttribute("prop", string.Join("\n", store.PropRows)),
                new XAttribute("controls", store.ControlRows), new XAttribute("connections", store.ConnectionRows), new XAttribute("chars", store.CharRows),
                store.Geometry.Select(g => new XElement("Geometry", string.Join(",", g))),
                store.Formulas.Select(kv => new XElement("Cell", new XAttribute("name", kv.Key), kv.Value)));

        private static void ReadCells(XElement element, CellStore store)
        {
            var cells = element.Element("Cells");
            store.UserRows.AddRange(((string)cells.Attribute("user")).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
            store.PropRows.AddRange(((string)cells.Attribute("prop")).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
            store.ControlRows = (int)cells.Attribute("controls");
            store.ConnectionRows = (int)cells.Attribute("connections");
            store.CharRows = (int)cells.Attribute("chars");
            foreach (var g in cells.Elements("Geometry")) store.Geometry.Add(g.Value.Split(',').Select(short.Parse).ToList());
            foreach (var c in cells.Elements("Cell")) store.Formulas[(string)c.Attribute("name")] = c.Value;
        }

        private static XElement SheetOf(Shape sheet, string name) => new XElement(name, Cells(sheet.CellStore));

        private static void ReadSheet(XElement element, Shape sheet) => ReadCells(element, sheet.CellStore);

        private static XElement ShapeOf(Shape shape) =>
            new XElement("Shape",
                new XAttribute("id", shape.ID), new XAttribute("name", shape.Name), new XAttribute("type", shape.Type),
                new XAttribute("oneD", shape.OneD), new XAttribute("foreign", shape.ForeignType),
                new XAttribute("master", shape.Master?.Name ?? ""), new XAttribute("picture", shape.PictureFile ?? ""),
                new XAttribute("container", shape.IsContainer), new XAttribute("members", string.Join(",", shape.ContainerMembers)),
                new XAttribute("resize", shape.ContainerResize), new XAttribute("layers", string.Join("\n", shape.LayerList.Select(l => l.Name))),
                new XElement("Text", shape.Text), Cells(shape.CellStore), shape.ShapeList.Items.Select(ShapeOf));

        private static void ReadShape(XElement element, Page page, Shapes parent, Document document)
        {
            int id = (int)element.Attribute("id");
            var shape = new Shape(page, parent, id, (short)element.Attribute("type"))
            {
                Name = (string)element.Attribute("name"),
                OneDValue = (short)element.Attribute("oneD"),
                ForeignType = (int)element.Attribute("foreign"),
                IsContainer = (bool)element.Attribute("container"),
                ContainerResize = (VisContainerAutoResize)Enum.Parse(typeof(VisContainerAutoResize), (string)element.Attribute("resize")),
                Text = element.Element("Text").Value
            };
            page.NextId = Math.Max(page.NextId, id + 1);
            var picture = (string)element.Attribute("picture");
            if (picture.Length > 0) shape.PictureFile = picture;
            var master = (string)element.Attribute("master");
            if (master.Length > 0) shape.Master = document.Masters.Items.FirstOrDefault(m => m.Name == master);
            var members = (string)element.Attribute("members");
            if (members.Length > 0) shape.ContainerMembers.AddRange(members.Split(',').Select(int.Parse));
            ReadCells(element, shape.CellStore);
            parent.Items.Add(shape);
            foreach (var layer in ((string)element.Attribute("layers")).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                page.Layers.Add(layer).Add(shape, 1);
            foreach (var child in element.Elements("Shape")) ReadShape(child, page, shape.ShapeList, document);
        }
    }

    /// <summary>
    /// Draws Visio shapes (their geometry, fill, line and text) for Page.Export and Shape.Export.
    /// </summary>
    internal static class VisioImage
    {
        /// <summary>
        /// Writes the shapes inside area (inches, page coordinates) to fileName: an SVG drawing
        /// (in points, one group per shape with its name as title) for a .svg name, else a picture.
        /// </summary>
        public static void Export(string fileName, IEnumerable<Shape> shapes, RectangleD area, bool page = false)
        {
            var list = shapes.ToList();
            if (!fileName.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
            {
                double dpi = list.FirstOrDefault()?.Application?.Settings.Dpi ?? 96;
                StandInImage.Write(fileName, Math.Max(0.01, area.Width) * dpi, Math.Max(0.01, area.Height) * dpi, 0, 0, g =>
                {
                    if (page) g.Clear(System.Drawing.Color.White);
                    DrawShapes(g, list, area, dpi);
                });
                return;
            }
            XNamespace svg = "http://www.w3.org/2000/svg";
            string F(double v) => v.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
            string Point(Shape s, double x, double y)
            {
                s.XYToPage(x, y, out var px, out var py);
                return F((px - area.Left) * 72) + "," + F((area.Top - py) * 72);
            }
            XElement Element(Shape s)
            {
                var store = s.CellStore;
                var g = new XElement(svg + "g", new XAttribute("id", "shape" + s.ID), new XElement(svg + "title", s.Name));
                string fill = store.Number("FillPattern") != 0 ? ColorText(VisioColor((int)store.Number("FillForegnd"), System.Drawing.Color.White)) : "none";
                string stroke = store.Number("LinePattern") != 0 ? ColorText(VisioColor((int)store.Number("LineColor"), System.Drawing.Color.Black)) : "none";
                foreach (var path in s.LocalPaths().Where(p => p.Count > 1))
                {
                    bool closed = path.Count > 2 && path[0] == path[path.Count - 1];
                    g.Add(new XElement(svg + "path", new XAttribute("d", "M" + string.Join(" L", path.Select(p => Point(s, p.X, p.Y))) + (closed ? " Z" : "")),
                        new XAttribute("fill", closed ? fill : "none"), new XAttribute("stroke", stroke), new XAttribute("stroke-width", F(store.Number("LineWeight") * 72))));
                }
                if (!string.IsNullOrEmpty(s.Text))
                {
                    var box = s.PageBounds();
                    g.Add(new XElement(svg + "text", new XAttribute("x", F(((box.Left + box.Right) / 2 - area.Left) * 72)), new XAttribute("y", F((area.Top - (box.Bottom + box.Top) / 2) * 72)),
                        new XAttribute("text-anchor", "middle"), new XAttribute("font-size", F(store.Number("Char.Size") * 72)),
                        new XAttribute("fill", ColorText(VisioColor((int)store.Number("Char.Color"), System.Drawing.Color.Black))), s.Text));
                }
                g.Add(s.ShapeList.Items.Select(Element));
                return g;
            }
            var root = new XElement(svg + "svg", new XAttribute("width", F(area.Width) + "in"), new XAttribute("height", F(area.Height) + "in"),
                new XAttribute("viewBox", $"0 0 {F(area.Width * 72)} {F(area.Height * 72)}"), list.Select(Element));
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName)));
            root.Save(fileName);
        }

        private static string ColorText(System.Drawing.Color c) => $"#{c.R:X2}{c.G:X2}{c.B:X2}";

        public static void DrawShapes(Graphics g, IEnumerable<Shape> shapes, RectangleD area, double dpi)
        {
            PointF ToImage(double x, double y) => new PointF((float)((x - area.Left) * dpi), (float)((area.Top - y) * dpi));
            foreach (var shape in shapes) Draw(g, shape, ToImage, dpi);
        }

        private static void Draw(Graphics g, Shape shape, Func<double, double, PointF> toImage, double dpi)
        {
            if (shape.Type == (short)VisShapeTypes.visTypeGroup)
            {
                foreach (var child in shape.ShapeList.Items) Draw(g, child, toImage, dpi);
            }
            var store = shape.CellStore;
            int fillColor = (int)store.Number("FillForegnd"), lineColor = (int)store.Number("LineColor");
            foreach (var path in shape.LocalPaths())
            {
                if (path.Count < 2) continue;
                var points = path.Select(p =>
                {
                    shape.XYToPage(p.X, p.Y, out var x, out var y);
                    return toImage(x, y);
                }).ToArray();
                bool closed = points.Length > 2 && path[0] == path[path.Count - 1];
                if (closed && store.Number("FillPattern") != 0)
                    using (var brush = new SolidBrush(VisioColor(fillColor, System.Drawing.Color.White))) g.FillPolygon(brush, points);
                // Every non-zero LinePattern is drawn as a solid line, with no arrowheads, whereas
                // Visio draws dashes or dots according to the pattern number.
                if (store.Number("LinePattern") != 0)
                    using (var pen = new Pen(VisioColor(lineColor, System.Drawing.Color.Black), (float)Math.Max(1, store.Number("LineWeight") * dpi))) g.DrawLines(pen, points);
            }
            // A picture goes over its shape's fill.
            if (shape.PictureFile != null)
            {
                var box = shape.PageBounds();
                var topLeft = toImage(box.Left, box.Top);
                StandInImage.DrawPicture(g, shape.PictureFile, new RectangleF(topLeft.X, topLeft.Y, (float)(box.Width * dpi), (float)(box.Height * dpi)));
            }
            if (!string.IsNullOrEmpty(shape.Text))
            {
                var box = shape.PageBounds();
                var topLeft = toImage(box.Left, box.Top);
                // The shape's font cell is ignored and every label uses the generic sans-serif
                // family centred in the bounding box, whereas Visio renders the shape's own font,
                // style and text block layout.
                using (var font = new System.Drawing.Font(FontFamily.GenericSansSerif, (float)Math.Max(1, store.Number("Char.Size") * dpi), GraphicsUnit.Pixel))
                using (var brush = new SolidBrush(VisioColor((int)store.Number("Char.Color"), System.Drawing.Color.Black)))
                using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    g.DrawString(shape.Text, font, brush, new RectangleF(topLeft.X, topLeft.Y, (float)Math.Max(1, box.Width * dpi), (float)Math.Max(1, box.Height * dpi)), format);
            }
        }

        /// <summary>
        /// Small numbers are Visio's colour indexes (0 black, 1 white, 2 red...); larger ones RGB().
        /// </summary>
        private static System.Drawing.Color VisioColor(int value, System.Drawing.Color fallback)
        {
            System.Drawing.Color[] palette = { System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Color.Red, System.Drawing.Color.Lime, System.Drawing.Color.Blue, System.Drawing.Color.Yellow, System.Drawing.Color.Magenta, System.Drawing.Color.Cyan };
            if (value >= 0 && value < palette.Length) return palette[value];
            return value < 0 ? fallback : StandInImage.FromRgb(value);
        }
    }
}
