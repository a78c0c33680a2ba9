using MileNor.Core.Models;
using MileNor.Playbook.Core.Interfaces;
using System.Collections.Generic;
using System.Drawing;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;

namespace MileNor.Playbook.Core.Models
{
    /// <summary>
    /// One kind of shape that the template editor adds to a group: a "Count" or "Title" text box,
    /// a "Drawing" frame, a "Template" frame (a picture of another template) or, for any other
    /// item type, one text box per column of a column set.
    /// </summary>
    public class TemplateItem
    {
        public string ItemType { get; set; }

        public Size Size { get; set; }

        /// <summary>
        /// The template shown in a "Template" frame, and the library that holds it.
        /// </summary>
        public ITemplateItem Template { get; set; }
        public JALRITECLibrary TemplateLibrary { get; set; }

        /// <summary>
        /// The column set and the columns that a column item adds.
        /// </summary>
        public string ColumnSetType { get; set; }
        public List<JALRITECColumn> Columns { get; set; } = new List<JALRITECColumn>();

        /// <summary>
        /// Text of a Count, Title, Drawing or Template shape of the group: "Title 2" for group 2.
        /// </summary>
        public string GetItemText(int groupNo)
        {
            return $"{ItemType} {groupNo}";
        }

        /// <summary>
        /// Text of a column's box: the column name and the group, as "Formation 2".
        /// </summary>
        public string GetItemText(int groupNo, JALRITECColumn column)
        {
            return $"{column.Name} {groupNo}";
        }

        /// <summary>
        /// The type a column's box is tagged with: the column set followed by the column name, so
        /// that the selected item shows as "column - column set".
        /// </summary>
        public string GetItemType(JALRITECColumn column)
        {
            return ColumnSetType + column.Name;
        }
    }
}
