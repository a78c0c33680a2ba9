/*
 * A marker paint source whose CreateBrush always returns null, so no brush is produced for any
 * bounds.
 */
using System.Drawing.Drawing2D;
using System.Windows.Media;
using System.Drawing;
using System.Drawing.Text;
class NullBrushProvider : PaintSource {
    private SvgMarkerElement marker;
    // constructor
    public NullBrushProvider(SvgMarkerElement markerElement) {
        marker = markerElement;
    }
    // provides no brush
    public override System.Drawing.Brush CreateBrush(System.Drawing.RectangleF bounds) {
        return null;
    }
}
