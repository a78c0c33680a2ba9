using System.IO;
using System.Linq;
using Aspose.Slides;
using Aspose.Slides.Export;
using DocumentFormat.OpenXml.Packaging;
using MileNor.Playbook.Core.Template;
using Xunit;
using P = DocumentFormat.OpenXml.Presentation;
using Packaging = System.IO.Packaging;

namespace MileNor.Tests.Libs
{
    public class PowerPointFileTests
    {
        // A slide show keeps its own format when its paths are rewritten, so PowerPoint still opens
        // it under its .ppsx name.
        [Fact]
        public void UpdateFilePathTags_KeepsASlideShowASlideShow()
        {
            string path = Path.Combine(Path.GetTempPath(), "MileNorTests", "Libs", "Playbook.ppsx");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var pres = new Presentation())
            {
                pres.Slides[0].Shapes.AddAutoShape(ShapeType.Rectangle, 10, 10, 100, 50).CustomData.Tags.Add("User.MileNorFileName", @"C:\Plays\Trips.pptx");
                pres.Save(path, SaveFormat.Ppsx);
            }

            Assert.Equal(1, PlaybookFileMetadataRewriter.UpdateFilePathTags(path, p => p.Replace(@"C:\Plays", @"D:\Archive")));
            using (var doc = PresentationDocument.Open(path, false))
                Assert.Equal(DocumentFormat.OpenXml.PresentationDocumentType.Slideshow, doc.DocumentType);
        }

        // The archive job rewrites the file paths stored in a playbook's shape tags, nested groups
        // included, and saves the .pptx; the saved file is read back with the Open XML SDK.
        [Fact]
        public void UpdateFilePathTags_SavesRewrittenPathsIntoThePptx()
        {
            string path = Path.Combine(Path.GetTempPath(), "MileNorTests", "Libs", "Playbook.pptx");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var pres = new Presentation())
            {
                var shapes = pres.Slides[0].Shapes;
                shapes.AddAutoShape(ShapeType.Rectangle, 10, 10, 100, 50).CustomData.Tags.Add("User.MileNorFileName", @"C:\Plays\Trips.pptx");
                shapes.AddGroupShape().Shapes.AddAutoShape(ShapeType.Rectangle, 10, 80, 100, 50).CustomData.Tags.Add("User.MileNorTemplateFile", @"C:\Plays\Grid.pptx");
                pres.Save(path, SaveFormat.Pptx);
            }

            int changed = PlaybookFileMetadataRewriter.UpdateFilePathTags(path, p => p.Replace(@"C:\Plays", @"D:\Archive"));

            Assert.Equal(2, changed);
            using (var doc = PresentationDocument.Open(path, false))
            {
                var tags = doc.PresentationPart.SlideParts.SelectMany(s => s.UserDefinedTagsParts)
                    .SelectMany(t => t.TagList.Elements<P.Tag>()).ToDictionary(t => t.Name.Value, t => t.Val.Value);
                Assert.Equal(@"D:\Archive\Trips.pptx", tags["User.MileNorFileName"]);
                Assert.Equal(@"D:\Archive\Grid.pptx", tags["User.MileNorTemplateFile"]);
            }
        }

        // Copy to clipboard packs the slide's shape and the theme into a package that the packaging
        // API writes with its own content types and relationship parts; it opens again with the
        // drawing as its main part and the theme beside it.
        [Fact]
        public void CreateClipboardPackage_PacksTheShapeAndTheTheme()
        {
            var pptx = new MemoryStream();
            using (var pres = new Presentation())
            {
                pres.Slides[0].Shapes.AddAutoShape(ShapeType.Rectangle, 10, 10, 100, 50).Name = "Trips";
                pres.Save(pptx, SaveFormat.Pptx);
            }

            byte[] bytes = MileNor.Core.Helpers.ShapeToClipboardConverter.CreateClipboardPackage(pptx);

            using (var package = Packaging.Package.Open(new MemoryStream(bytes), FileMode.Open, FileAccess.Read))
            {
                var main = package.GetRelationshipsByType("http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument").Single();
                Assert.Equal("rId1", main.Id);
                var drawing = package.GetPart(Packaging.PackUriHelper.ResolvePartUri(main.SourceUri, main.TargetUri));
                Assert.Equal("/clipboard/drawings/drawing1.xml", drawing.Uri.ToString());
                Assert.Equal("application/vnd.openxmlformats-officedocument.drawingml.main+xml", drawing.ContentType);
                using (var reader = new StreamReader(drawing.GetStream()))
                    Assert.Contains("name=\"Trips\"", reader.ReadToEnd());
                var themeRel = drawing.GetRelationshipsByType("http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme").Single();
                Assert.Equal("rId1", themeRel.Id);
                var theme = package.GetPart(Packaging.PackUriHelper.ResolvePartUri(drawing.Uri, themeRel.TargetUri));
                Assert.Equal("/clipboard/theme/theme1.xml", theme.Uri.ToString());
                Assert.Equal("application/vnd.openxmlformats-officedocument.theme+xml", theme.ContentType);
            }
        }
    }
}
