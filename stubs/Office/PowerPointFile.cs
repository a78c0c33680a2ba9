// Stands in for PowerPoint's presentation files: Save/SaveAs write a real .pptx (through the Aspose
// stand-in's OpenXml core, so that the parts' Aspose/Syncfusion code reads what PowerPoint saved and
// the other way round) holding also the stand-in's own plain XML of the presentation, which keeps
// what .pptx shapes here do not (freeform points, arrowheads, dashes...) for as long as the slides
// are unchanged by another program (pictures are read from the package's media). Other extensions get
// the plain XML alone. Presentations.Open and Slides.InsertFromFile read either.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using OpenXmlStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class PowerPointFile
    {
        private const string Root = "StandInPresentation";

        private const string PartId = "rIdStandIn";

        private static bool IsPackage(string fileName) =>
            new[] { ".pptx", ".pptm", ".potx", ".potm", ".ppsx", ".ppsm" }.Contains(Path.GetExtension(fileName).ToLowerInvariant());

        public static void Write(Presentation presentation, string fileName)
        {
            var root = ToXml(presentation);
            // Any missing folders on the path are created, while PowerPoint fails to save into a
            // folder that does not exist.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            // Any extension outside the six package ones, .ppt or .odp among them, gets the plain
            // XML, while PowerPoint writes that format.
            if (!IsPackage(fileName))
            {
                root.Save(fileName);
                return;
            }
            using (var ms = new MemoryStream())
            {
                ToPDoc(presentation).Save(ms);
                ms.Position = 0;
                root.SetAttributeValue("signature", Signature(PDoc.Load(new MemoryStream(ms.ToArray()))));
                using (var pd = PresentationDocument.Open(ms, true))
                {
                    var part = pd.PresentationPart.AddNewPart<CustomXmlPart>("application/xml", PartId);
                    using (var stream = part.GetStream(FileMode.Create)) root.Save(stream);
                }
                File.WriteAllBytes(fileName, ms.ToArray());
            }
        }

        public static void Read(Presentation presentation, string fileName)
        {
            var bytes = File.ReadAllBytes(fileName);
            XElement root = null;
            PDoc doc = null;
            if (bytes.Length > 1 && bytes[0] == 'P' && bytes[1] == 'K')
            {
                try
                {
                    doc = PDoc.Load(new MemoryStream(bytes));
                    using (var pd = PresentationDocument.Open(new MemoryStream(bytes), false))
                        if (pd.PresentationPart.Parts.FirstOrDefault(p => p.RelationshipId == PartId).OpenXmlPart is OpenXmlPart part)
                            using (var stream = part.GetStream()) root = XElement.Load(stream);
                }
                catch (Exception e) when (!(e is COMException))
                {
                    throw new COMException($"PowerPoint can't read {fileName}: {e.Message}");
                }
                // The plain XML wins whenever the signature still matches. An edit by another
                // program that touches only what the signature leaves out, such as a fill color,
                // is lost on reading, and so is a move of under half a point, since 10.4 and 10.2
                // both round to 10. PowerPoint reads whatever the file holds.
                if (root == null || (string)root.Attribute("signature") != Signature(doc))
                {
                    FromPDoc(presentation, doc);
                    return;
                }
            }
            else
            {
                try
                {
                    root = XElement.Load(new MemoryStream(bytes));
                }
                catch (System.Xml.XmlException)
                {
                }
            }
            // Only a zip package or the plain XML opens here, so a binary .ppt or any other format
            // that PowerPoint reads is refused as not a presentation.
            if (root == null || root.Name != Root) throw new COMException($"PowerPoint can't read {fileName}: it is not a presentation.");
            FromXml(presentation, root);
            // A picture (or embedded video, or background) holds the package's own media, not the copy that the plain XML names.
            if (doc != null)
                foreach (var (slide, s) in presentation.Slides.Cast<Slide>().Zip(doc.Slides, (slide, s) => (slide, s)))
                {
                    foreach (var (shape, p) in Flatten(slide.ShapeList.Items).Zip(s.Shapes.SelectMany(x => x.Flatten()), (shape, p) => (shape, p)))
                        if (p.Image != null && shape.PictureFile != null && !shape.Linked) shape.PictureFile = PictureFile(p.Image, Path.GetExtension(shape.PictureFile));
                    var fill = (FillFormatClass)(slide.FollowMasterBackground == MsoTriState.msoTrue ? presentation.SlideMaster.BackgroundShape : slide.BackgroundShape).Fill;
                    if (s.BackImage != null && fill.Type == MsoFillType.msoFillPicture) fill.Restore(fill.Type, fill.Pattern, PictureFile(s.BackImage, Path.GetExtension(fill.PictureFile)));
                }
        }

        private static IEnumerable<Shape> Flatten(IEnumerable<Shape> shapes) =>
            shapes.SelectMany(shape => new[] { shape }.Concat(Flatten(shape.GroupList.Items)));

        /// <summary>
        /// What another program may change in the .pptx: slides, their tags, and each shape's name,
        /// place, size, text and tags.
        /// </summary>
        private static string Signature(PDoc doc) =>
            string.Join("\n", doc.Slides.Select(slide => slide.Name + "|" + Tags(slide.Tags) + "|" +
                string.Join(";", slide.Shapes.SelectMany(s => s.Flatten()).Select(s =>
                    string.Join(",", s.Name, Math.Round(s.X), Math.Round(s.Y), Math.Round(s.W), Math.Round(s.H), s.Text, Tags(s.Tags))))));

        private static string Tags(PTags tags) => string.Join(",", tags.Select(t => t.Key.ToUpperInvariant() + "=" + t.Value));

        /// <summary>
        /// Only slides go into the package. The master's shapes, the page setup's size type and
        /// orientation, and the presentation's own tags reach the plain XML alone, so another
        /// program sees none of them.
        /// </summary>
        private static PDoc ToPDoc(Presentation presentation)
        {
            var doc = new PDoc { Width = presentation.PageSetup.SlideWidth, Height = presentation.PageSetup.SlideHeight };
            foreach (Slide slide in presentation.Slides)
            {
                var s = new PSlide { Name = slide.Name, Id = (uint)slide.SlideID };
                CopyTags(slide.Tags, s.Tags);
                var background = slide.FollowMasterBackground == MsoTriState.msoTrue ? presentation.SlideMaster.BackgroundShape : slide.BackgroundShape;
                var fill = (FillFormatClass)background.Fill;
                if (fill.Type == MsoFillType.msoFillPicture && File.Exists(fill.PictureFile)) s.BackImage = File.ReadAllBytes(fill.PictureFile);
                else if (fill.Visible != MsoTriState.msoFalse && slide.FollowMasterBackground != MsoTriState.msoTrue) s.BackColor = StandInImage.FromRgb(fill.ForeColor.RGB);
                var notes = slide.NotesText;
                if (!string.IsNullOrEmpty(notes)) s.Notes = notes;
                s.Shapes.AddRange(slide.ShapeList.Items.Select(ToPShape));
                doc.Slides.Add(s);
            }
            return doc;
        }

        private static void CopyTags(Tags from, PTags to)
        {
            for (int i = 1; i <= from.Count; i++) to.Set(from.Name(i), from.Value(i));
        }

        private static PShape ToPShape(Shape shape)
        {
            // Only six geometries are told apart, so any other auto shape, such as an arc or a
            // chord, is written as a plain rectangle. Fill and line keep only one solid color or
            // none, while PowerPoint writes each shape's own geometry and formatting.
            var p = new PShape
            {
                Kind = shape.ShapeType == MsoShapeType.msoGroup ? PKind.Group : shape.ShapeType == MsoShapeType.msoPicture ? PKind.Picture
                    : shape.ShapeType == MsoShapeType.msoMedia ? PKind.Video : PKind.Auto,
                Id = (uint)shape.Id, Name = shape.Name, X = shape.LeftValue, Y = shape.TopValue, W = shape.WidthValue, H = shape.HeightValue,
                Rotation = shape.Rotation, FlipH = shape.HorizontalFlip == MsoTriState.msoTrue, FlipV = shape.VerticalFlip == MsoTriState.msoTrue,
                Geometry = shape.ShapeType == MsoShapeType.msoLine ? "line" : shape.ShapeType == MsoShapeType.msoFreeform ? "custom"
                    : shape.AutoShapeType == MsoAutoShapeType.msoShapeOval ? "ellipse" : shape.AutoShapeType == MsoAutoShapeType.msoShapeIsoscelesTriangle ? "triangle"
                    : shape.AutoShapeType == MsoAutoShapeType.msoShape5pointStar ? "star5" : shape.AutoShapeType == MsoAutoShapeType.msoShapeRoundedRectangle ? "roundRect" : "rect",
                Anchor = shape.TextFrame.VerticalAnchor == MsoVerticalAnchor.msoAnchorTop ? "t" : shape.TextFrame.VerticalAnchor == MsoVerticalAnchor.msoAnchorBottom ? "b" : "ctr",
                Fill = shape.Fill.Visible == MsoTriState.msoFalse ? 1 : 2, FillColor = StandInImage.FromRgb(shape.Fill.ForeColor.RGB),
                Line = shape.Line.Visible == MsoTriState.msoFalse ? 1 : 2, LineColor = StandInImage.FromRgb(shape.Line.ForeColor.RGB), LineWidth = shape.Line.Weight,
            };
            if (shape.PictureFile != null && !shape.Linked && File.Exists(shape.PictureFile)) p.ImageType = PDoc.DetectType(p.Image = File.ReadAllBytes(shape.PictureFile));
            var font = shape.TextFrame.TextRange.Font;
            // Every paragraph gets the shape's one font as a single run, so mixed formatting
            // within the text is not written.
            if (shape.TextValue.Length > 0)
                p.Paras = shape.TextValue.Split('\r').Select(t => new PPara
                {
                    Runs = { new PRun { Text = t, Size = font.Size, Bold = font.Bold == MsoTriState.msoTrue, Italic = font.Italic == MsoTriState.msoTrue,
                        Underline = font.Underline == MsoTriState.msoTrue, Color = StandInImage.FromRgb(font.Color.RGB), Font = font.Name } }
                }).ToList();
            CopyTags(shape.Tags, p.Tags);
            p.Children.AddRange(shape.GroupList.Items.Select(ToPShape));
            return p;
        }

        private static void FromPDoc(Presentation presentation, PDoc doc)
        {
            presentation.PageSetup.SlideWidth = doc.Width;
            presentation.PageSetup.SlideHeight = doc.Height;
            foreach (var s in doc.Slides)
            {
                // Every slide read back this way gets the blank layout, whatever layout it had.
                var slide = ((SlidesClass)presentation.Slides).AddEmpty(presentation.Slides.Count + 1, PpSlideLayout.ppLayoutBlank);
                if (!string.IsNullOrEmpty(s.Name)) slide.Name = s.Name;
                foreach (var t in s.Tags) slide.Tags.Add(t.Key, t.Value);
                var fill = slide.BackgroundShape.Fill;
                if (s.BackImage != null)
                {
                    slide.FollowMasterBackground = MsoTriState.msoFalse;
                    fill.UserPicture(PictureFile(s.BackImage, ".png"));
                }
                else if (s.BackColor != null)
                {
                    slide.FollowMasterBackground = MsoTriState.msoFalse;
                    fill.ForeColor.RGB = Rgb(s.BackColor.Value);
                }
                if (!string.IsNullOrEmpty(s.Notes)) slide.NotesText = s.Notes;
                foreach (var shape in s.Shapes) slide.ShapeList.Add(FromPShape(presentation, shape));
            }
        }

        private static int Rgb(System.Drawing.Color c) => c.R + (c.G << 8) + (c.B << 16);

        private static string PictureFile(byte[] bytes, string extension) => StandInImage.Write(bytes, "StandInPowerPoint", extension);

        private static Shape FromPShape(Presentation presentation, PShape p)
        {
            var type = p.Kind == PKind.Group ? MsoShapeType.msoGroup : p.Kind == PKind.Picture ? MsoShapeType.msoPicture : p.Kind == PKind.Video ? MsoShapeType.msoMedia
                : p.Geometry == "line" ? MsoShapeType.msoLine : p.Geometry == "custom" ? MsoShapeType.msoFreeform : MsoShapeType.msoAutoShape;
            var auto = p.Geometry == "ellipse" ? MsoAutoShapeType.msoShapeOval : p.Geometry == "triangle" ? MsoAutoShapeType.msoShapeIsoscelesTriangle
                : p.Geometry == "star5" ? MsoAutoShapeType.msoShape5pointStar : p.Geometry == "roundRect" ? MsoAutoShapeType.msoShapeRoundedRectangle
                : p.Geometry == "custom" ? MsoAutoShapeType.msoShapeNotPrimitive : MsoAutoShapeType.msoShapeRectangle;
            var shape = new Shape(presentation, type, auto, p.X, p.Y, p.W, p.H) { Name = p.Name };
            shape.Rotation = p.Rotation;
            shape.SetFlipState(p.FlipH, p.FlipV);
            shape.TextFrame.VerticalAnchor = p.Anchor == "t" ? MsoVerticalAnchor.msoAnchorTop : p.Anchor == "b" ? MsoVerticalAnchor.msoAnchorBottom : MsoVerticalAnchor.msoAnchorMiddle;
            if (p.Fill == 1) shape.Fill.Visible = MsoTriState.msoFalse;
            else if (p.Fill == 2) shape.Fill.ForeColor.RGB = Rgb(p.FillColor);
            if (p.Line == 1) shape.Line.Visible = MsoTriState.msoFalse;
            else if (p.Line == 2) shape.Line.ForeColor.RGB = Rgb(p.LineColor);
            shape.Line.Weight = p.LineWidth;
            if (p.Image != null) shape.PictureFile = PictureFile(p.Image, StandInImage.ExtensionOf(p.ImageType ?? "image/png"));
            shape.TextValue = p.Text;
            // Only the first run's formatting is read, and it is applied to the whole text of the
            // shape.
            var run = p.Paras.SelectMany(para => para.Runs).FirstOrDefault();
            if (run != null)
            {
                var font = shape.TextFrame.TextRange.Font;
                if (run.Size.HasValue) font.Size = run.Size.Value;
                if (run.Font != null) font.Name = run.Font;
                if (run.Color.HasValue) font.Color.RGB = Rgb(run.Color.Value);
                font.Bold = run.Bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                font.Italic = run.Italic ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                font.Underline = run.Underline ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            }
            foreach (var t in p.Tags) shape.Tags.Add(t.Key, t.Value);
            foreach (var child in p.Children)
            {
                var c = FromPShape(presentation, child);
                c.Owner = shape.GroupList;
                shape.GroupList.Items.Add(c);
            }
            return shape;
        }

        private static XElement ToXml(Presentation presentation)
        {
            var setup = presentation.PageSetup;
            var root = new XElement(Root,
                new XAttribute("width", F(setup.SlideWidth)), new XAttribute("height", F(setup.SlideHeight)),
                new XAttribute("size", setup.SlideSize), new XAttribute("orientation", setup.SlideOrientation),
                new XAttribute("final", presentation.Final), new XAttribute("readOnlyRecommended", presentation.ReadOnlyRecommended),
                TagsOf(presentation.Tags),
                new XElement("Master", ShapeOf(presentation.SlideMaster.BackgroundShape), presentation.SlideMaster.ShapeList.Items.Select(ShapeOf)));
            foreach (Slide slide in presentation.Slides)
                root.Add(new XElement("Slide",
                    new XAttribute("name", slide.Name), new XAttribute("layout", slide.Layout),
                    new XAttribute("followMaster", slide.FollowMasterBackground),
                    new XAttribute("notes", slide.NotesText ?? ""),
                    TagsOf(slide.Tags), ShapeOf(slide.BackgroundShape), slide.ShapeList.Items.Select(ShapeOf)));
            return root;
        }

        private static void FromXml(Presentation presentation, XElement root)
        {
            var setup = presentation.PageSetup;
            setup.SlideWidth = (float)root.Attribute("width");
            setup.SlideHeight = (float)root.Attribute("height");
            setup.SlideSize = E<PpSlideSizeType>(root, "size");
            setup.SlideOrientation = E<MsoOrientation>(root, "orientation");
            presentation.Final = (bool)root.Attribute("final");
            presentation.ReadOnlyRecommended = (bool)root.Attribute("readOnlyRecommended");
            ReadTags(root, presentation.Tags);
            var master = root.Element("Master");
            var masterShapes = master.Elements("Shape").ToList();
            ReadShape(masterShapes[0], presentation.SlideMaster.BackgroundShape);
            foreach (var element in masterShapes.Skip(1)) presentation.SlideMaster.ShapeList.Add(NewShape(presentation, element));
            foreach (var element in root.Elements("Slide"))
            {
                var slide = ((SlidesClass)presentation.Slides).AddEmpty(presentation.Slides.Count + 1, E<PpSlideLayout>(element, "layout"));
                slide.Name = (string)element.Attribute("name");
                slide.FollowMasterBackground = E<MsoTriState>(element, "followMaster");
                var notes = (string)element.Attribute("notes");
                if (!string.IsNullOrEmpty(notes)) slide.NotesText = notes;
                ReadTags(element, slide.Tags);
                var shapes = element.Elements("Shape").ToList();
                ReadShape(shapes[0], slide.BackgroundShape);
                foreach (var shape in shapes.Skip(1)) slide.ShapeList.Add(NewShape(presentation, shape));
            }
        }

        private static string F(float value) => value.ToString("R", CultureInfo.InvariantCulture);

        private static T E<T>(XElement element, string name) => (T)Enum.Parse(typeof(T), (string)element.Attribute(name));

        private static XElement TagsOf(Tags tags) =>
            new XElement("Tags", Enumerable.Range(1, tags.Count).Select(i => new XElement("Tag", new XAttribute("name", tags.Name(i)), new XAttribute("value", tags.Value(i)))));

        private static void ReadTags(XElement element, Tags tags)
        {
            foreach (var tag in element.Element("Tags").Elements("Tag")) tags.Add((string)tag.Attribute("name"), (string)tag.Attribute("value"));
        }

        private static XElement ShapeOf(Shape shape)
        {
            var fill = (FillFormatClass)shape.Fill;
            var line = shape.Line;
            var font = shape.TextFrame.TextRange.Font;
            var frame = shape.TextFrame;
            return new XElement("Shape",
                new XAttribute("type", shape.ShapeType), new XAttribute("auto", shape.AutoShapeType), new XAttribute("name", shape.Name),
                new XAttribute("left", F(shape.LeftValue)), new XAttribute("top", F(shape.TopValue)),
                new XAttribute("width", F(shape.WidthValue)), new XAttribute("height", F(shape.HeightValue)),
                new XAttribute("rotation", F(shape.Rotation)), new XAttribute("hflip", shape.HorizontalFlip), new XAttribute("vflip", shape.VerticalFlip),
                new XAttribute("visible", shape.Visible), new XAttribute("lockAspect", shape.LockAspectRatio), new XAttribute("connector", shape.Connector),
                new XAttribute("placeholder", shape.PlaceholderFormat.Type), new XAttribute("title", shape.Title),
                shape.PictureFile == null ? null : new XAttribute("picture", shape.PictureFile), shape.Linked ? new XAttribute("linked", true) : null,
                new XElement("Text", new XAttribute("font", font.Name), new XAttribute("size", F(font.Size)), new XAttribute("bold", font.Bold),
                    new XAttribute("italic", font.Italic), new XAttribute("underline", font.Underline), new XAttribute("color", font.Color.RGB),
                    new XAttribute("wrap", frame.WordWrap), new XAttribute("autoSize", frame.AutoSize), new XAttribute("orientation", frame.Orientation),
                    new XAttribute("anchor", frame.VerticalAnchor), new XAttribute("hanchor", frame.HorizontalAnchor),
                    new XAttribute("margins", string.Join(";", new[] { frame.MarginLeft, frame.MarginTop, frame.MarginRight, frame.MarginBottom }.Select(F))),
                    new XAttribute("alignment", shape.TextEffect.Alignment), shape.TextValue),
                new XElement("Fill", new XAttribute("type", fill.Type), new XAttribute("visible", fill.Visible), new XAttribute("fore", fill.ForeColor.RGB),
                    new XAttribute("back", fill.BackColor.RGB), new XAttribute("transparency", F(fill.Transparency)), new XAttribute("pattern", fill.Pattern),
                    fill.PictureFile == null ? null : new XAttribute("picture", fill.PictureFile)),
                new XElement("Line", new XAttribute("visible", line.Visible), new XAttribute("fore", line.ForeColor.RGB), new XAttribute("weight", F(line.Weight)),
                    new XAttribute("dash", line.DashStyle), new XAttribute("transparency", F(line.Transparency)),
                    new XAttribute("begin", line.BeginArrowheadStyle), new XAttribute("end", line.EndArrowheadStyle),
                    new XAttribute("endLength", line.EndArrowheadLength), new XAttribute("endWidth", line.EndArrowheadWidth)),
                TagsOf(shape.Tags),
                new XElement("Adjustments", Enumerable.Range(1, shape.Adjustments.Count).Select(i => new XElement("A", F(shape.Adjustments[i])))),
                new XElement("Nodes", shape.NodeList.Select(n => new XElement("N", new XAttribute("x", F(n.X)), new XAttribute("y", F(n.Y)), new XAttribute("segment", n.SegmentType)))),
                shape.GroupList.Items.Select(ShapeOf));
        }

        private static Shape NewShape(Presentation presentation, XElement element)
        {
            var shape = new Shape(presentation, E<MsoShapeType>(element, "type"), E<MsoAutoShapeType>(element, "auto"));
            ReadShape(element, shape);
            return shape;
        }

        private static void ReadShape(XElement element, Shape shape)
        {
            shape.Name = (string)element.Attribute("name");
            shape.LeftValue = (float)element.Attribute("left");
            shape.TopValue = (float)element.Attribute("top");
            shape.WidthValue = (float)element.Attribute("width");
            shape.HeightValue = (float)element.Attribute("height");
            shape.Rotation = (float)element.Attribute("rotation");
            shape.SetFlipState(E<MsoTriState>(element, "hflip") == MsoTriState.msoTrue, E<MsoTriState>(element, "vflip") == MsoTriState.msoTrue);
            shape.Visible = E<MsoTriState>(element, "visible");
            shape.LockAspectRatio = E<MsoTriState>(element, "lockAspect");
            shape.Connector = E<MsoTriState>(element, "connector");
            shape.PlaceholderFormat.Type = E<PpPlaceholderType>(element, "placeholder");
            shape.Title = (string)element.Attribute("title");
            shape.PictureFile = (string)element.Attribute("picture");
            shape.Linked = element.Attribute("linked") != null;
            var text = element.Element("Text");
            var font = shape.TextFrame.TextRange.Font;
            var frame = shape.TextFrame;
            shape.TextValue = text.Value;
            font.Name = (string)text.Attribute("font");
            font.Size = (float)text.Attribute("size");
            font.Bold = E<MsoTriState>(text, "bold");
            font.Italic = E<MsoTriState>(text, "italic");
            font.Underline = E<MsoTriState>(text, "underline");
            font.Color.RGB = (int)text.Attribute("color");
            frame.WordWrap = E<MsoTriState>(text, "wrap");
            frame.AutoSize = E<PpAutoSize>(text, "autoSize");
            frame.Orientation = E<MsoTextOrientation>(text, "orientation");
            frame.VerticalAnchor = E<MsoVerticalAnchor>(text, "anchor");
            frame.HorizontalAnchor = E<MsoHorizontalAnchor>(text, "hanchor");
            var margins = ((string)text.Attribute("margins")).Split(';').Select(m => float.Parse(m, CultureInfo.InvariantCulture)).ToArray();
            frame.MarginLeft = margins[0];
            frame.MarginTop = margins[1];
            frame.MarginRight = margins[2];
            frame.MarginBottom = margins[3];
            shape.TextEffect.Alignment = E<MsoTextEffectAlignment>(text, "alignment");
            var fillElement = element.Element("Fill");
            var fill = (FillFormatClass)shape.Fill;
            fill.Visible = E<MsoTriState>(fillElement, "visible");
            fill.ForeColor.RGB = (int)fillElement.Attribute("fore");
            fill.BackColor.RGB = (int)fillElement.Attribute("back");
            fill.Transparency = (float)fillElement.Attribute("transparency");
            fill.Restore(E<MsoFillType>(fillElement, "type"), E<MsoPatternType>(fillElement, "pattern"), (string)fillElement.Attribute("picture"));
            var lineElement = element.Element("Line");
            var line = shape.Line;
            line.Visible = E<MsoTriState>(lineElement, "visible");
            line.ForeColor.RGB = (int)lineElement.Attribute("fore");
            line.Weight = (float)lineElement.Attribute("weight");
            line.DashStyle = E<MsoLineDashStyle>(lineElement, "dash");
            line.Transparency = (float)lineElement.Attribute("transparency");
            line.BeginArrowheadStyle = E<MsoArrowheadStyle>(lineElement, "begin");
            line.EndArrowheadStyle = E<MsoArrowheadStyle>(lineElement, "end");
            line.EndArrowheadLength = E<MsoArrowheadLength>(lineElement, "endLength");
            line.EndArrowheadWidth = E<MsoArrowheadWidth>(lineElement, "endWidth");
            ReadTags(element, shape.Tags);
            int a = 1;
            foreach (var adjustment in element.Element("Adjustments").Elements("A")) shape.Adjustments[a++] = (float)adjustment;
            foreach (var node in element.Element("Nodes").Elements("N"))
                shape.NodeList.Add(new ShapeNode(shape, (float)node.Attribute("x"), (float)node.Attribute("y"), E<MsoSegmentType>(node, "segment")));
            foreach (var child in element.Elements("Shape"))
            {
                var childShape = NewShape(shape.Presentation, child);
                childShape.Owner = shape.GroupList;
                shape.GroupList.Items.Add(childShape);
            }
        }
    }
}
