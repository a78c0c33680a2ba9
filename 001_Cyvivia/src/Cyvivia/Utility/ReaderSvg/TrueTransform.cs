using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Cyvivia.Licensing.ReaderSvg;

namespace Cyvivia.Utility.ReaderSvg
{
    /// <summary>
    /// This class is used to apply WPF transformations on WPF objects.
    /// 
    /// WPF automatically applies transformation on all visual elements (for example, scale transformation will change the Width and Height properties). 
    /// This class applies the transformations and then modifies the geometry so the visual objects will look transformed without changing the Width and Height properties.
    /// 
    /// This class can be used to clone and transform:
    /// - Panel
    /// - Shape
    /// - Geometry
    /// - Viewbox
    /// </summary>
    public class TrueTransform
    {
        #region public static object Transform(Panel originalPanel, Transform transformation)
        /// <summary>
        /// Transform method transforms the Panel (for example: Canvas, Grid, ...) with the specified <paramref name="transformation"/> and returns the transformed panel with the same size.
        /// In WPF this is not possible because the Transformation of FrameworkElement (like Panel) can have influence the Width and Height properties.
        /// <para>Note that the method does not set the Transform.</para>
        /// </summary>
        /// <param name="originalPanel">Panel</param>
        /// <param name="transformation">Transformation</param>
        /// <returns>
        /// new transformed Panel but does not set the Transformation property (returned type is object becuase in .NET v3.5 the returned object is a Control).
        /// </returns>
        public static object Transform(Panel originalPanel, Transform transformation)
        {
            // All Panel work happens in PanelTransformer. This overload only wraps it and returns
            // its result unchanged.
            var transformer = new PanelTransformer(originalPanel);
            return transformer.Transform(transformation);
        }
        #endregion

        #region public static Shape Transform(Shape originalShape, Transform transformation)
        /// <summary>
        /// Transform method transforms the Shape with the specified <paramref name="transformation"/> and returns the transformed shape with the same size.
        /// In WPF this is not possible because the Transformation of FrameworkElement (like Shape) can have influence the Width and Height properties.
        /// <para>Note that the method does not set the Transform.</para>
        /// </summary>
        /// <param name="originalShape">Shape</param>
        /// <param name="transformation">Transformation</param>
        /// <returns>new transformed Shape but does not set the Transformation property</returns>
        public static Shape Transform(Shape originalShape, Transform transformation)
        {
            var transformer = new ShapeTransformer(originalShape);
            return transformer.Transform(transformation);
        }
        #endregion

        #region public static object Transform(Geometry originalGeometry, Transform transformation)
        /// <summary>
        /// Transform method transforms the Geometry with the specified <paramref name="transformation"/> and returns the transformed Geometry.
        /// <para>Note that the method does not set the Transform.</para>
        /// </summary>
        /// <param name="originalGeometry">Geometry</param>
        /// <param name="transformation">Transformation</param>
        /// <returns>new transformed Geometry but does not set the Transformation property (returned oject is Geometry)</returns>
        public static object Transform(Geometry originalGeometry, Transform transformation)
        {
            // GeometryTransformer takes the transformation first and the geometry second, the
            // reverse of this method's parameters.
            return GeometryTransformer.Transform(transformation, originalGeometry);
        }
        #endregion

        #region public static Viewbox Transform(Viewbox originalViewbox, Transform transformation)
        /// <summary>
        /// Transform method transforms the Viewbox's child with the specified <paramref name="transformation"/> and returns the new Viewbox with transformed child and scaled with and height (if the transformation is a ScaleTransform).
        /// In WPF this is not possible because the Transformation of FrameworkElement (like Viewbox) can have influence the Width and Height properties.
        /// <para>Note that the method does not set the Transform.</para>
        /// </summary>
        /// <param name="originalViewbox">Viewbox</param>
        /// <param name="transformation">Transformation</param>
        /// <returns>new transformed Viewbox but does not set the Transformation property</returns>
        public static Viewbox Transform(Viewbox originalViewbox, Transform transformation)
        {
            // A null child also fails this check, because the as-cast yields null, so the method
            // throws before creating anything.
            var originalViewboxChild = originalViewbox.Child as Panel;
            if (originalViewboxChild == null)
                throw new Exception("Child of Viewbox must be derived from Panel");
            
            // The new Viewbox carries over only Width, Height and the transformed child. No other
            // property of the original is copied.
            var newViewbox = new Viewbox();

            // Only a scale found in the transformation resizes the Viewbox. For example, Width 100
            // with ScaleX 2 gives 200. Rotations and translations keep the original size. An unset
            // Width stays NaN after the multiplication.
            var scaleTransformation = ScaleTransformFinder.TryGetScaleTransform(transformation);
            if (scaleTransformation != null)
            {
                newViewbox.Width  = originalViewbox.Width * scaleTransformation.ScaleX;
                newViewbox.Height = originalViewbox.Height * scaleTransformation.ScaleY;
            }
            else
            {
                newViewbox.Width  = originalViewbox.Width;
                newViewbox.Height = originalViewbox.Height;
            }

            // The child gets the full transformation, including any scale, while the Viewbox size
            // above reflects only the scale part. The Panel overload returns object, so a result
            // that is not a UIElement leaves Child null.
            newViewbox.Child = Transform(originalViewboxChild, transformation) as UIElement;

            return newViewbox;
        }
        #endregion
    }
}
