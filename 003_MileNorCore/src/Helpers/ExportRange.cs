using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// The pages or slides an export covers, numbered from 1, as the user types them:
    /// "1-3, 5" gives 1, 2, 3 and 5.
    /// </summary>
    public static class ExportRange
    {
        public static int[] GetRangeForCount(int count)
        {
            return Enumerable.Range(1, count < 0 ? 0 : count).ToArray();
        }

        /// <summary>
        /// False for an empty text, a part that is not a number or a from-to pair, a number below 1
        /// or above count, or a pair that runs backwards. Repeats are kept once, in typed order.
        /// </summary>
        public static bool TryGetPageRange(string text, int count, out int[] range)
        {
            range = null;
            if (string.IsNullOrWhiteSpace(text)) return false;
            var pages = new List<int>();
            foreach (var part in text.Split(','))
            {
                var bounds = part.Split('-');
                if (bounds.Length > 2) return false;
                if (!int.TryParse(bounds[0].Trim(), out int from)) return false;
                int to = from;
                if (bounds.Length == 2 && !int.TryParse(bounds[1].Trim(), out to)) return false;
                if (from < 1 || to > count || to < from) return false;
                for (int page = from; page <= to; page++)
                    if (!pages.Contains(page)) pages.Add(page);
            }
            range = pages.ToArray();
            return true;
        }
    }
}
