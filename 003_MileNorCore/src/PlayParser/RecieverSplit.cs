using System;
using System.Linq;

namespace MileNor.Core.PlayParser
{
    /// <summary>
    /// Class RecieverSplit.
    /// </summary>
    public class RecieverSplit
    {
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public string Position { get; set; }

        /// <summary>
        /// Gets or sets the split.
        /// </summary>
        /// <value>The split.</value>
        public SplitType Split { get; set; }


        private double? routeDepth = null;
        /// <summary>
        /// Gets or sets the route depth.
        /// </summary>
        /// <value>The route depth.</value>
        public double? RouteDepth
        {
            get => this.routeDepth;
            set => this.routeDepth = value;
        }



        /// <summary>
        /// Gets the split.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <returns>SplitType.</returns>
        public SplitType GetSplit(string description)
        {
            SplitType split = SplitType.None;
            if (!string.IsNullOrEmpty(this.Position))
            {
                var receivers = this.Position.Split(new[] { ',' });

                if (receivers.Any(x => x.Equals(description, StringComparison.InvariantCultureIgnoreCase)))
                {
                    split = this.Split;
                }
            }

            return split;
        }
    }

}
