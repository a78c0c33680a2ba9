using System.Linq;
using System.Collections.Generic;
using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using System.Drawing;

namespace MileNor.Core
{
    public class VideoInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ItemType { get; set; }
        public bool WithImage { get; set; }
        public SizeF Size { get; set; }

        /// <summary>
        /// A bunch of ViewAngle Items cumulated together
        /// </summary>
        public List<ViewAngle> ViewAngles { get; set; } = new List<ViewAngle>();

        /// <summary>
        /// Joins angle names with "-", e.g. Wide and Tight give "Wide-Tight"; gives an empty string
        /// if ViewAngles was set to null.
        /// </summary>
        public string ViewAnglesAsString => this.ViewAngles != null ? string.Join("-", this.ViewAngles.Select(x => x.Name)) : "";

        public string PlayAsJson { get; set; }

    }
}
