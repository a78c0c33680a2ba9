using System.Collections.Generic;

namespace MileNor.Core.Interfaces
{
    /// <summary>
    /// YardLine and Hash each have a matching UseLANTATRA flag. IgnoreLayers is read-only here, unlike
    /// in IParserSettings.
    /// </summary>
    public interface IExportSVGSettings
    {
        int YardLine { get; set; }
        bool YardLineUseLANTATRA { get; set; }
        string Hash { get; set; }
        bool HashUseLANTATRA { get; set; }
        IEnumerable<string> IgnoreLayers { get; }
    }
}
