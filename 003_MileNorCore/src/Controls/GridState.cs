/*
 * Serializable holders for a grid's filter string and a list of per-column sort settings, each
 * naming a field, its sort direction and a frequency flag.
 */
using DevExpress.Data;
using System;
using System.Collections.Generic;

namespace MileNor.Core.Controls
{
    #region Sorting


    [Serializable]
    public class SortSetting
    {
        public string FieldName { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public bool IsFrequency { get; set; }      // frequency column
        public SortSetting() { }
    }
    #endregion
    [Serializable]
    public class GridState
    {
        public string FilterString { get; set; }
        /// <summary>
        /// Starts as an empty list, so a newly constructed state has no null SortSettings.
        /// </summary>
        public List<SortSetting> SortSettings { get; set; } = new List<SortSetting>();
        public GridState() { }
    }
}
