/*
 * Declares what an editor item exposes (library, name, type, image, size, locked layers) and the
 * operations callers can ask of it: copy, release, flip, background lookup and position
 * calculation.
 */
using System.Collections.Generic;
using System.Drawing;

namespace MileNor.Core.Models
{
    public interface IPlayEditorItem
    {
        IPlayEditorLibrary Library { get; }
        string Name { get; }
        ItemType Type { get; }
        Image Image { get; }
        SizeF Size { get; }

        IEnumerable<string> LockedLayers { get; }
        bool CanCopy { get; }

        PointF GetCopyLocation();
        bool Copy();
        bool Copy(IEnumerable<string> existingLayers);
        void Release();
        void Flip(bool horizontal, bool vertical);
        /// <summary>
        /// Uses the Try pattern: the bool result comes with two out values, a background filename
        /// and a delete flag.
        /// </summary>
        bool TryGetBackground(string defaultBackgound, bool flip, out string backgroundFilename, out bool delete);
        PointF GetPosition(bool horizontal, bool vertical, bool drawDown = false);
    }
}
