/*
 * Parses one text-run record from string fields into start, length, exclusive end and order;
 * TextBlock matches character positions against Start and End to pick fonts.
 */
using System.Collections.Generic;

namespace MileNor.Core.PlayMakerPro
{
    public class CNText
    {
        public CNText(List<string> cn)
        {
            this.Start = int.Parse(cn[1]);
            this.Length = int.Parse(cn[2]);
            // End is exclusive: Start 5 and Length 3 give End 8, covering positions 5, 6 and 7.
            this.End = this.Start + this.Length;
            this.Order = int.Parse(cn[3]);
        }

        public int Start { get; private set; }
        public int End { get; private set; }
        public int Length { get; private set; }
        public int Order { get; set; }
    }
}
