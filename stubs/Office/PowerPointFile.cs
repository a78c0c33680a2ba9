// Stands in for PowerPoint's presentation files: Save/SaveAs write the presentation in the
// stand-in's own plain XML format, and Presentations.Open and Slides.InsertFromFile read it back.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class PowerPointFile
    {
        private const string Root = "StandInPresentation";

        public static void Write(Presentation presentation, string fileName)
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
                    TagsOf(slide.Tags), ShapeOf(slide.BackgroundShape), slide.ShapeList.Items.Select(ShapeOf)));
            var directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(directory);
            root.Save(fileName);
        }

        public static void Read(Presentation presentation, string fileName)
        {
            XElement root;
            try
            {
                root = XElement.Load(fileName);
            }
            catch (System.Xml.XmlException)
            {
                root = null;
            }
            if (root == null || root.Name != Root) throw new COMException($"PowerPoint can't read {fileName}: it is not a presentation saved by the stand-in.");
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
                var slide = presentation.Slides.Add(presentation.Slides.Count + 1, E<PpSlideLayout>(element, "layout"));
                slide.Name = (string)element.Attribute("name");
                slide.FollowMasterBackground = E<MsoTriState>(element, "followMaster");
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
                new XAttribute("placeholder", shape.PlaceholderFormat.Type), new XAttribute("alt", shape.AlternativeText), new XAttribute("title", shape.Title),
                shape.PictureFile == null ? null : new XAttribute("picture", shape.PictureFile),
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
                    new XAttribute("beginLength", line.BeginArrowheadLength), new XAttribute("endLength", line.EndArrowheadLength),
                    new XAttribute("beginWidth", line.BeginArrowheadWidth), new XAttribute("endWidth", line.EndArrowheadWidth)),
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
            shape.AlternativeText = (string)element.Attribute("alt");
            shape.Title = (string)element.Attribute("title");
            shape.PictureFile = (string)element.Attribute("picture");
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
            line.BeginArrowheadLength = E<MsoArrowheadLength>(lineElement, "beginLength");
            line.EndArrowheadLength = E<MsoArrowheadLength>(lineElement, "endLength");
            line.BeginArrowheadWidth = E<MsoArrowheadWidth>(lineElement, "beginWidth");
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
