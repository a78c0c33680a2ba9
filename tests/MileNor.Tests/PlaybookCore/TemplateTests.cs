using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Extensions;
using MileNor.Playbook.Core.Controllers;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Template;
using Xunit;

namespace MileNor.Tests.PlaybookCore
{
    public class TemplateTests
    {
        // A3 Templates: the group that the template editor adds to a slide is read back as a slot;
        // a play fills it (picture over the frame, title, number, the play kept on the frame so the
        // slide lists it, the library file left in place) and a clear empties it again.
        [Fact]
        public void EditorGroup_IsASlotThatFillsWithAPlayAndClears()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                var play = Path.Combine(folder, "Trips Right.png");
                using (var bitmap = new Bitmap(40, 20)) bitmap.Save(play, ImageFormat.Png);

                var app = new Application();
                app.Presentations.Add();
                var slide = app.ActivePresentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
                ITemplateEditorController editor = new PowerPointTemplateEditorController(app);
                editor.AddTemplateItems(2, new List<TemplateItem>
                {
                    new TemplateItem { ItemType = "Count", Size = new Size(40, 20) },
                    new TemplateItem { ItemType = "Title", Size = new Size(200, 20) },
                    new TemplateItem { ItemType = "Drawing", Size = new Size(300, 200) }
                });
                int shapeCount = slide.Shapes.Count;

                var template = PowerPointTemplate.Initialize(app, app.GetActivePresentationId(), slide, true);
                var slot = template.GetNextEmptySlot();
                Assert.Equal(2, slot.Index);

                slot.Fill(new ImageItem(play), new FillOptions(), 7);

                Assert.True(template.IsFull);
                Assert.Equal(shapeCount + 1, slide.Shapes.Count);
                Assert.Equal("Trips Right", slot.TitleText);
                Assert.Equal("7", slide.Shapes[slot.Counter].TextFrame.TextRange.Text);
                Assert.Equal(new[] { play }, PowerPointTemplate.GetTemplateFilenames(slide));
                Assert.True(File.Exists(play));

                slot.Clear();

                Assert.False(slot.IsFilled);
                Assert.Equal(shapeCount, slide.Shapes.Count);
                Assert.Empty(PowerPointTemplate.GetTemplateFilenames(slide));
                Assert.Same(slot, template.GetNextEmptySlot());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
