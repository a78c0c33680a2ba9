/*
 * Wraps one XAML geometry element and tells whether it is a line.
 */
using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
namespace MileNor.Core.PlayParser
{
    public class NotProcessed
    {
        public XamlGeometry Element { get; set; }

        public bool IsLine { get { return this.Element is XamlGeometryLine; } }
    }
}
