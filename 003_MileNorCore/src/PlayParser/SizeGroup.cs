using System.Collections.Generic;
using System.Windows;
using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;

namespace MileNor.Core.PlayParser
{
    /// <summary>
    /// Closed shapes of one row whose sizes are alike: their average size, their average centre
    /// height and the shapes themselves.
    /// </summary>
    public class SizeGroup
    {
        public Size AvgSize { get; set; }

        public double AvgYPos { get; set; }

        public List<XamlGeometryClosed> Geometries { get; set; }
    }
}
