using System.Windows;

namespace MileNor.Core.PlayParser
{
    /// <summary>
    /// Class CalculateSplit.
    /// </summary>
    public class CalculateSplit
    {
        /// <summary>
        /// Gets or sets the split.
        /// </summary>
        /// <value>The split.</value>
        public SplitType Split { get; set; }

        /// <summary>
        /// Gets or sets the route depth.
        /// </summary>
        /// <value>The route depth.</value>
        public double RouteDepth { get; set; }

        /// <summary>
        /// The scale center
        /// </summary>
        public Point ScaleCenter { get; set; }
    }
}
