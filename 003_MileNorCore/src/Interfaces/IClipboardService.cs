/*
 * Contract for clipboard access: Store returns a dictionary of format data keyed by string that
 * Restore takes back, alongside SetText, image reads and a try-get of process information.
 */
using System.Collections.Generic;
using System.Drawing;

namespace MileNor.Core.Interfaces
{
    public interface IClipboardService
    {
        bool TryGetClipboardProcessInfo(out string processInfo);
        Dictionary<string, object> Store();
        void Restore(Dictionary<string, object> dataObjectFormats);
        void SetText(string text);

        bool HasImage();
        Image GetImage();
    }
}
