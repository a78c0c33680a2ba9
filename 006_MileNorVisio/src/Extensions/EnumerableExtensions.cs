/*
 * Extension methods that break a sequence into consecutive groups, either by number of groups or
 * by group size. Both copy the source into a list once, so it is enumerated a single time, and
 * return lazy Skip/Take views over that copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Visio.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Group size is count/parts rounded up, so trailing groups may be short or empty. For
        /// example, 10 items in 4 parts gives 3,3,3,1, and 2 items in 4 parts gives 1,1,0,0.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> SplitIntoParts<T>(this IEnumerable<T> source, int parts)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (parts <= 0) throw new ArgumentException("Parts must be greater than zero.", "parts");

            List<T> sourceList = source.ToList();
            int count = sourceList.Count;
            int itemsPerPart = (int)Math.Ceiling((double)count / parts);

            return Enumerable.Range(0, parts)
                             .Select(i => sourceList.Skip(i * itemsPerPart).Take(itemsPerPart));
        }

        /// <summary>
        /// Yields count/length rounded up groups: 7 items by 3 gives 3,3,1, and an empty source
        /// gives no groups.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> source, int length)
        {
            if (source == null) throw new ArgumentNullException("source");

            List<T> sourceList = source.ToList();
            int chunkSize = length;

            return Enumerable.Range(0, (int)Math.Ceiling((double)sourceList.Count / chunkSize))
                             .Select(i => sourceList.Skip(i * chunkSize).Take(chunkSize));
        }
    }

}
