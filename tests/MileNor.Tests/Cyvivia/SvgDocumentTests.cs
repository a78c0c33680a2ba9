/*
 * Loads one small SVG play drawing into SvgDocument and checks what the reader builds from it:
 * typed elements found by id, style resolution, lengths measured against the 816 by 1056 view box,
 * path marker points and gradient stops. Each test calls Load afresh, so no test sees another
 * test's document.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Cyvivia;
using Xunit;

namespace MileNor.Tests.Cyvivia
{
    public class SvgDocumentTests
    {
        /// <summary>
        /// The markup declares the Visio SVG extensions namespace, which goes with the Visio
        /// creator asserted below. The style block, the style attribute, the stroke attribute and
        /// the group's fill give one property several sources for the style test.
        /// </summary>
        const string Play =
            "<svg xmlns='http://www.w3.org/2000/svg' xmlns:xlink='http://www.w3.org/1999/xlink' xmlns:v='http://schemas.microsoft.com/visio/2003/SVGExtensions/' width='8.5in' height='11in' viewBox='0 0 816 1056'>" +
            "<style>.route { stroke: #0000ff; stroke-width: 3 } #qb { fill: red }</style>" +
            "<defs><linearGradient id='base'><stop offset='0.25' stop-color='#ff0000'/><stop offset='80%' stop-color='blue' stop-opacity='0.5'/></linearGradient>" +
            "<linearGradient id='shade' xlink:href='#base' x2='50%'/></defs>" +
            "<g fill='green' font-size='20' opacity='0.5'>" +
            "<path id='r1' class='route' style='stroke-width:4' stroke='black' d='M10,10 L110,10 l0,50 A25,25 0 0 1 160,60 z'/>" +
            "<circle id='qb' cx='50%' cy='25%' r='5%'/>" +
            "<text x='5' y='20'>X <tspan dx='2'>Y</tspan></text>" +
            "</g></svg>";

        static SvgDocument Load()
        {
            var document = new SvgDocument();
            document.Load(new MemoryStream(Encoding.UTF8.GetBytes(Play)));
            return document;
        }

        [Fact]
        public void Load_ReadsPlayIntoTypedElementsFoundById()
        {
            var document = Load();

            Assert.IsType<SvgRootElement>(document.RootElement);
            Assert.Equal(ReaderSvg.SvgCreators.Visio, document.SvgCreator);
            Assert.IsType<SvgPathElement>(document.GetReferencedElement("r1"));
            Assert.IsType<SvgCircleElement>(document.GetReferencedElement("qb"));
            var text = (SvgTextElement)document.GetElementsByTagName("text")[0];
            // The text element keeps its "X " run as character data before the tspan, in document
            // order.
            Assert.Equal(new[] { "SvgCharData", "SvgTSpanElement" }, text.Children.Cast<XmlNode>().Select(n => n.GetType().Name));
            Assert.Equal(2, ((SvgTSpanElement)text.Children[1]).Dx.Value);
        }

        [Fact]
        public void Styles_StyleAttributeThenRulesThenAttributesThenInheritance()
        {
            var document = Load();
            var path = (StyledSvgElement)document.GetReferencedElement("r1");
            var circle = (StyledSvgElement)document.GetReferencedElement("qb");

            // For stroke-width, the style attribute's 4 wins over the .route rule's 3.
            Assert.Equal("4", path.GetStyleValue("stroke-width"));
            // For stroke, the .route rule's #0000ff wins over the element's own stroke="black"
            // attribute.
            Assert.Equal("#0000ff", path.GetStyleValue("stroke"));
            // fill is not set on the path, so its value is inherited from the group's green.
            Assert.Equal("green", path.GetStyleValue("fill"));
            Assert.Equal("red", circle.GetStyleValue("fill"));
            // opacity is set only on the group, yet comes back empty here, so GetStyleValue does
            // not inherit it.
            Assert.Equal("", path.GetStyleValue("opacity"));
        }

        [Fact]
        public void Lengths_UnitsAndPercentagesOfTheViewport()
        {
            var document = Load();
            var root = (SvgRootElement)document.RootElement;
            var circle = (SvgCircleElement)document.GetReferencedElement("qb");

            // A width of 8.5in at 96 units per inch is 816, and reading the same length in inches
            // gives 8.5 back.
            Assert.Equal(816, root.Width.BaseVal.Value, 6);
            Assert.Equal(8.5, root.Width.BaseVal.ValueInUnit(Unit.In), 6);
            // Percentages are taken of the view box: cx at 50% of 816 is 408, and cy at 25% of
            // 1056 is 264.
            Assert.Equal(408, circle.Cx.BaseVal.Value, 6);
            Assert.Equal(264, circle.Cy.BaseVal.Value, 6);
            // A radius percentage is taken of sqrt((w² + h²) / 2). Here that is about 943.7, so 5%
            // of it is about 47.18.
            Assert.Equal(5 * System.Math.Sqrt((816.0 * 816 + 1056.0 * 1056) / 2) / 100, circle.R.BaseVal.Value, 6);
            // 50mm read in centimetres is 5.
            Assert.Equal(5, new SvgLength(root, "x", LengthUsage.Other, "50mm").ValueInUnit(Unit.Cm), 6);
            // The value "wide" cannot be read as a length, so the length is unset, and the extra
            // "7" is not used in its place.
            Assert.False(new SvgLength(root, "x", LengthUsage.Other, "wide", "7").IsSet);
        }

        [Fact]
        public void PathDataAndGradients_AreReadFromTheirAttributes()
        {
            var document = Load();
            var path = (SvgPathElement)document.GetReferencedElement("r1");
            var gradient = (LinearGradientElement)document.GetReferencedElement("shade");

            var points = path.MarkerPoints;
            // The first marker point is the M10,10 start.
            Assert.Equal(new[] { 10f, 10f }, new[] { points[0].X, points[0].Y });
            // The last marker point is the arc's end at 160,60, and rounding to three places
            // absorbs floating-point error from the arc.
            Assert.Equal(new[] { 160f, 60f }, new[] { points[points.Length - 1].X, points[points.Length - 1].Y }.Select(v => (float)System.Math.Round(v, 3)));
            Assert.Equal(0, path.GetStartAngle(1), 6);
            // shade sets x2 to 50%, which is read as the fraction 0.5.
            Assert.Equal(0.5, gradient.X2.AnimVal.Value, 6);
            // shade has no stops of its own, so its stops come through xlink:href from base, with
            // 0.25 read as 25 and 80% read as 80.
            Assert.Equal(new[] { 25.0, 80.0 }, gradient.Stops.Cast<StopElement>().Select(s => s.Offset));
            // A stop-opacity of 0.5 becomes an alpha of 128 out of 255 (0.5 × 255 = 127.5, rounded
            // up).
            Assert.Equal(128, new StopColorReader((StopElement)gradient.Stops[1], "stop-color").Color.A);
        }
    }
}
