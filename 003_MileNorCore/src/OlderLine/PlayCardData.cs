using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MileNor.Core.Models;

namespace MileNor.Core.LANTATRA
{
    /// <summary>
    /// Base of the older line's play cards read from one row of a play data table (VisioPlayCardData,
    /// PowerPointPlayCardData): the row's columns are the play's data, the first column its name.
    /// Written from its subclasses; no file of the project held it.
    /// </summary>
    public abstract class PlayCardData : IPlayCard
    {
        public Models.IPlayInfo Info { get; set; }
        public IEnumerable<Models.IPlayer> Players { get; set; } = Enumerable.Empty<Models.IPlayer>();
        public string PlayName { get; private set; }
        public Dictionary<string, string> Data { get; set; }
        public Dictionary<string, string> Off { get; set; }
        public Dictionary<string, string> Def { get; set; }
        public bool HasError { get; set; }
        public string ErrorMsg { get; set; }
        public Exception Error { get; set; }
        public string Filename { get; set; }

        public abstract string CreateDrawing(bool overwrite = true, string playName = null);

        protected void Initialize(DataRow row, ImportOptions options)
        {
            Data = row.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => Convert.ToString(row[c]));
            PlayName = Data.Values.FirstOrDefault();
        }
    }
}
