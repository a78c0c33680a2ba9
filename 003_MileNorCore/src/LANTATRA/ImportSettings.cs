using System.Collections.Generic;
using MileNor.Core.Models;

namespace MileNor.Core.LANTATRA
{
    /// <summary>
    /// The import settings of an older settings file: its diagram settings and the folder the
    /// imported plays were saved to. Settings.Initialize copies them into the LANTATRA, Two Minute
    /// Warning and Go Army Edge settings.
    /// </summary>
    public class ImportSettings : List<PlayDiagramSettings>
    {
        public string SaveFilesFolder { get; set; }
    }
}
