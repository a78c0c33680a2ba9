using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Template;
using Xunit;

namespace MileNor.Tests.PlaybookCore
{
    public class VisioTemplateTests
    {
        // A3 Templates in Visio: the shapes that the template editor tags with a type and group 2
        // (count, title, frame) are read back as one slot of the page, numbered through its count
        // box; a page box without a group is the page's own play info.
        [Fact]
        public void TaggedShapes_AreASlotOfThePage()
        {
            var app = new Application();
            app.Documents.Add("");
            var page = app.ActivePage;
            foreach (var (type, group, top) in new[] { ("Count", "2", 10.0), ("Title", "2", 9.5), ("Drawing", "2", 9.0), ("Formation", "", 2.0) })
            {
                var shape = page.DrawRectangle(1, top - 0.4, 4, top);
                shape.SetUserProperty("User.MileNorType", type);
                shape.SetUserProperty("User.MileNorValue", group);
            }

            var template = VisioTemplate.Initialize(app, app.GetActiveDocumentId(), app.ActivePage, true);

            var slot = Assert.Single(template.Slots.Values);
            Assert.Equal(2, slot.Index);
            Assert.True(slot.IsValid && slot.IsNumbered && !slot.IsFilled);
            Assert.True(slot.TrySetNumber(4));
            Assert.Equal("4", app.ActivePage.Shapes[slot.Counter].Text);
            Assert.True(template.PlayInfo.ContainsKey("Formation"));
        }
    }
}
