/*
 * Holds one play's title, drawing and data for SVG export. Dispose deletes the files named by
 * TitleImage and Drawing.
 */
using System;
using System.Collections.Generic;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;

namespace MileNor.Playbook.Core.Models
{
    public class SVGExportItem
    {
        public string Title { get; set; }
        public string TitleImage { get; set; }
        public string Drawing { get; set; }
        public string Hash { get; set; } = "M";
        public int LineOfScrimmage { get; set; } = 50;
        /// <summary>
        /// Outer keys match regardless of case, as in FillItem.PlayData.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> PlayData { get; set; } = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
        public MileNor.Core.PlayParser.SourceType SourceType { get; set; }
        public void Dispose()
        {
            FileHelper.SafeDeleteFile(TitleImage);
            FileHelper.SafeDeleteFile(Drawing);
        }
    }
}
