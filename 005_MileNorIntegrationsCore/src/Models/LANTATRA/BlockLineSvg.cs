using MileNor.Core.Helpers;
using System.Windows.Media;
using System.Windows;

using System.Text.Json.Serialization;

using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    /// <summary>
    /// Straight block line given by two end points.
    /// </summary>
    public class BlockLineSvg : IBlockLine
    {
        public Point Start { get; set; }

        public Point End { get; set; }

        /// <summary>
        /// Apply a scale transformation to this object as well as any child elements
        /// </summary>
        /// <param name="transform"></param>
        public void ApplyTransform(Transform transform)
        {
            var start = this.Start;
            var end = this.End;
            // Both ends get the same transform so the line keeps its shape relative to the play.
            this.Start = transform.Transform(start);
            this.End = transform.Transform(end);
        }
    }
}
