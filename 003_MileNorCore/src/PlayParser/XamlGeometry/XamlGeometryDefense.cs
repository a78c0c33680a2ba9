/*
 * Holds one XamlGeometryTextBlock, set at construction and exposed as the read-only Primary.
 */
using System.Windows;

using MileNor.Core.PlayParser;


namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    public class XamlGeometryDefense
    {
        public XamlGeometryDefense(XamlGeometryTextBlock textBlock)
        {
            Primary = textBlock;
        }

        public XamlGeometryTextBlock Primary { get; private set; }
    }
}
