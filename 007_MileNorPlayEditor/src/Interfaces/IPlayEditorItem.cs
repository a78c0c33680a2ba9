/*
 * An editor item points back to its IPlayEditorLibrary, exposes a name, image and locked layers,
 * and can be added with styling.
 */
using MileNor.PlayEditor.Models;
using System.Collections.Generic;
using System.Drawing;

namespace MileNor.PlayEditor.Interfaces
{
    public interface IPlayEditorItem
    {
        IPlayEditorLibrary Library { get; }

        string Name { get; }

        Image Image { get; }

        IEnumerable<string> LockedLayers { get; }

        PointF GetCopyLocation();

        bool SetAsDefaultShape();

        void Release();

        void Add(ItemStyling styling);
    }
}
