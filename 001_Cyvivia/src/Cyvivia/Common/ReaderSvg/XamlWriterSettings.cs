using System.Windows.Media.Imaging;

namespace Cyvivia.Common.ReaderSvg
{
    /// <summary>
    /// Gives the path to write for an image of the drawing.
    /// </summary>
    public delegate string ResolveImagePathDelegate(BitmapSource image, int imageIndex);

    /// <summary>
    /// Settings of a writer that can put shared objects into resources.
    /// </summary>
    public interface IResourceXamlWriterSettings
    {
        /// <summary>
        /// How many shared objects go into resources; 0 writes none.
        /// </summary>
        int ResourcesCountLimit { get; }
    }

    public class WpfXamlWriterSettings : BaseXamlWriterSettings
    {
    }

    public class SilverlightXamlWriterSettings : BaseXamlWriterSettings
    {
    }

    public class WinRtXamlWriterSettings : BaseXamlWriterSettings
    {
    }

    /// <summary>
    /// How ReadGeometry turns the shapes into drawings.
    /// </summary>
    public class GeometrySettings : IResourceXamlWriterSettings
    {
        /// <summary>
        /// Shapes converted as they are: no stream geometries, no resources.
        /// </summary>
        public static GeometrySettings NoOptimization
        {
            get { return new GeometrySettings(); }
        }

        /// <summary>
        /// Stores each geometry as a StreamGeometry, which is lighter to draw.
        /// </summary>
        public bool ConvertToStreamGeometry { get; set; }

        public int ResourcesCountLimit { get; set; }
    }
}
