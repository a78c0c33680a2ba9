using System.Linq;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using Xunit;

namespace MileNor.Tests.Office
{
    public class VisioPageCopyTests
    {
        // A page of a metric drawing (its page scale in millimetres) is measured in points all the
        // same: 8.5 x 11 in gives 612 x 792 pt.
        [Fact]
        public void GetPointSizeF_OfAMetricPage_GivesPoints()
        {
            var app = new Application();
            app.Documents.Add("");
            var page = app.ActivePage;
            page.PageSheet.CellsU["PageScale"].FormulaU = "10 mm";

            var size = page.GetPointSizeF();

            Assert.Equal(612f, size.Width, 1);
            Assert.Equal(792f, size.Height, 1);
        }

        // A play page copied onto a playbook page: its shapes land at the same place with their
        // text, and the page's play properties go with them.
        [Fact]
        public void CopyTo_PlacesThePlaysShapes_AndItsProperties()
        {
            var app = new Application();
            var document = app.Documents.Add("");
            var play = app.ActivePage;
            play.DrawRectangle(1, 1, 1.5, 1.5).Text = "QB";
            play.DrawRectangle(3, 1, 3.5, 1.5).Text = "WR";
            play.SetUserProperty("PlayName", "Trips Right");
            var target = document.Pages.Add();

            play.CopyTo(target);

            var placed = target.Shapes.Cast<Shape>().ToDictionary(s => s.Text, s => s.GetRectangleF());
            Assert.Equal(new[] { "QB", "WR" }, placed.Keys.OrderBy(k => k));
            Assert.Equal(3f, placed["WR"].X, 3);
            Assert.Equal(1f, placed["WR"].Y, 3);
            Assert.Equal("Trips Right", target.GetUserPropertyAsString("PlayName"));
        }
    }
}
