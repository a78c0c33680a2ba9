/*
 * Abstract base for shade shapes. It fixes ShapeType as Shade and leaves the fill brush, position
 * and setup against a parent closed shape to subclasses. It also offers a factory and a helper
 * that reduces a brush to one solid colour.
 */
using MileNor.Core.PlayParser;
namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    /// <summary>
    /// Class representing a Shade Shape in XAML
    /// </summary>
    public abstract class XamlGeometryShade : XamlGeometry
    {
        // Constructors

        /// <inheritdoc/>
        protected XamlGeometryShade(UIElement uiElement) : base(uiElement)
        {
            ShapeType = ShapeType.Shade;
        }

        // Declarations

        // Properties
        public abstract Brush FillBrush { get; protected set; }

        public abstract ShadePosition Position { get; protected set; }

        // Methods

        public static XamlGeometryShade ShadeFactory(UIElement uiElement)
        {
            // Every element becomes a semicircle shade.
            return new XamlGeometryShadeSemiCircle(uiElement);
        }

        public abstract void Initialize(XamlGeometryClosed parent);

        protected Brush GetSolidColorForGradientBrush(Brush brush)
        {
            if (brush is GradientBrush)
            {
                GradientBrush gradientBrush = brush as GradientBrush;
                // Takes the first gradient stop colour that is neither white nor transparent. With
                // none, the result is the default Color, whose channels are all zero.
                Color colour = gradientBrush.GradientStops.Where(x => x.Color != Colors.White && x.Color != Colors.Transparent).Select(x => x.Color).FirstOrDefault();
                if (gradientBrush != null)
                {
                    //fill brush
                    return new SolidColorBrush(colour);
                }
            }
            else if (brush is SolidColorBrush)
            {
                return brush;
            }

            // Null and other brush kinds get the shared default shade brush.
            return XamlGeometry.DefaultShadeBrush;
        }
    }
}
