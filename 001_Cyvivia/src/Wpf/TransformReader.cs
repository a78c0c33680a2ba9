using System.Windows.Media;

/// <summary>
/// Turns SVG transforms into WPF ones.
/// </summary>
internal static class TransformReader
{
    /// <summary>
    /// GDI+ path point types.
    /// </summary>
    internal static class PathFlags
    {
        /// <summary>
        /// The bits that hold the point type (0 start, 1 line, 3 Bezier).
        /// </summary>
        public const int TypeMask = 0x07;
    }

    public static Matrix ToMatrix(TransformElement transform)
    {
        if (transform == null)
            return Matrix.Identity;

        TransformMatrix m = transform.Matrix;
        return new Matrix(m.A, m.B, m.C, m.D, m.E, m.F);
    }

    public static MatrixTransform ToMatrixTransform(System.Drawing.Drawing2D.Matrix matrix)
    {
        float[] elements = matrix.Elements;
        return new MatrixTransform(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
    }

    /// <summary>
    /// The element's transform attribute, or null when it has none.
    /// </summary>
    public static Transform GetTransform(SvgTransformable element)
    {
        TransformElement transform = element.Transform.BaseVal;
        return transform.IsIdentity ? null : new MatrixTransform(ToMatrix(transform));
    }

    public static MatrixTransform GetUseTransform(SvgUseElement useElement)
    {
        return new MatrixTransform(ToMatrix(useElement.Transform.BaseVal));
    }
}
