using System;
using System.Collections.Generic;

namespace MileNor.Core.Models
{
    /// <summary>
    /// One play made ready to draw: its game information, players and data; CreateDrawing draws it
    /// into a new host file and returns that file's path.
    /// </summary>
    public interface IPlayCard
    {
        IPlayInfo Info { get; set; }
        IEnumerable<IPlayer> Players { get; set; }
        string PlayName { get; }
        Dictionary<string, string> Data { get; set; }
        Dictionary<string, string> Off { get; set; }
        Dictionary<string, string> Def { get; set; }
        bool HasError { get; set; }
        string ErrorMsg { get; set; }
        Exception Error { get; set; }
        string Filename { get; set; }
        string CreateDrawing(bool overwrite = true, string playName = null);
    }
}
