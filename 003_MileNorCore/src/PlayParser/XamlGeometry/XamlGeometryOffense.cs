/*
 * Groups a closed shape as Primary with two lists, SecondaryShapes and TextBlocks, which start
 * empty. The property setters are private, but the lists themselves are mutable, so callers fill
 * them after construction.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Cyvivia.Utility.ReaderSvg;
using System.Windows.Shell;
using MileNor.Core.PlayParser;
using static DevExpress.Utils.Svg.CommonSvgImages;

namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    public class XamlGeometryOffense
    {
        public XamlGeometryOffense(XamlGeometryClosed shape)
        {
            Primary = shape;
            SecondaryShapes = new List<XamlGeometry>();
            TextBlocks = new List<XamlGeometryTextBlock>();
        }

        public XamlGeometryClosed Primary { get; private set; }

        public List<XamlGeometry> SecondaryShapes { get; private set; }

        public List<XamlGeometryTextBlock> TextBlocks { get; private set; }
    }
}
