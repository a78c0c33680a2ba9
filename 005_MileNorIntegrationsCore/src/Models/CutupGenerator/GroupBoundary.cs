/*
 * Data describing a group break inside a playlist: the index it precedes, its label text, two
 * counts, a percentage and title elements keyed case-insensitively.
 */
using System;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    public class GroupBoundary
    {
        public int InsertBeforeIndex { get; set; }
        public string GroupText { get; set; }
        public int Count { get; set; }
        public int ParentCount { get; set; }
        public double Percentage { get; set; }
        public Dictionary<string, string> TitleElements { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
