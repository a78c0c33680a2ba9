/*
 * Wraps a Path element that draws the end of a line, and records the endpoints and end kind it was
 * given. The constructor fixes bounds, center, visibility and shape type once. The getters then
 * read colour, thickness and dash state live from the Path, and points come from its geometry
 * together with its render transform.
 */
using MileNor.Core.PlayParser;
namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    public class XamlGeometryLineEnd : XamlGeometry
    {
        // Constructors

        /// <inheritdoc/>
        internal XamlGeometryLineEnd(UIElement uiElement, Rect bounds, Point start, Point end, LineEndType endType) : base(uiElement)
        {
            // The element is expected to be a Path, and every member below reads it through
            // LineEnd.
            LineEnd = uiElement as Path;
            Bounds = new Rect(bounds.Location, bounds.Size);
            Center = CenterFromBounds(Bounds);
            Start = start;
            End = end;

            // The end counts as visible when either its outline or its fill brush is visible, so a
            // filled end with no stroke still shows.
            IsVisible = IsBrushVisible(LineEnd.Stroke) || IsBrushVisible(LineEnd.Fill);

            EndType = endType;

            ShapeType = ShapeType.EndLine;
        }

        public Point Start { get; set; }

        public Point End { get; set; }

        // Declarations
        private Path LineEnd { get; set; }

        // Properties

        /// <inheritdoc/>
        public Color Color
        {
            get
            {
                // Fill wins over stroke. A visible solid fill gives its colour, else a visible
                // solid stroke gives its colour, else DefaultStrokeColor is used; gradient or
                // other brushes fall through to the default.
                if (IsBrushVisible(LineEnd.Fill) && LineEnd.Fill is SolidColorBrush)
                {
                    return (LineEnd.Fill as SolidColorBrush).Color;
                }
                else if (IsBrushVisible(LineEnd.Stroke) && LineEnd.Stroke is SolidColorBrush)
                {
                    return (LineEnd.Stroke as SolidColorBrush).Color;
                }
                else
                    return DefaultStrokeColor;
            }
        }

        /// <inheritdoc/>
        public double StrokeThickness
        {
            get
            {
                return LineEnd.StrokeThickness;
            }
        }

        /// <inheritdoc/>
        public bool IsDashed
        {
            get
            {
                return LineEnd.StrokeDashArray != null && LineEnd.StrokeDashArray.Count > 0;
            }
        }

        public LineEndType EndType { get; private set; }


        /// <inheritdoc/>
        public IEnumerable<Point> GetPathPoints()
        {
            // Turns the Path's Data into a PathGeometry so the base helper can read its points,
            // and passes the element's RenderTransform along.
            return GetPathPoints(PathGeometry.CreateFromGeometry(LineEnd.Data), LineEnd.RenderTransform);
        }
    }
}
