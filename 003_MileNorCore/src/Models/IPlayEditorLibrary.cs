/*
 * Declares one editor library: its file, name, z-order, items and three preview image sizes, with
 * calls to load it, close it or reload it from new PlayLibrary settings. ToInches turns a measure
 * in points into inches as a float.
 */
using MileNor.Core.PlayEditing;
using System.Collections.Generic;
using System.Drawing;

namespace MileNor.Core.Models
{
    public interface IPlayEditorLibrary
    {
        string Filename { get; }
        string Name { get; }
        int ZOrder { get; }
        IEnumerable<IPlayEditorItem> Items { get; }
        Size LargeImageSize { get; }
        Size MediumImageSize { get; }
        Size SmallImageSize { get; }

        void LoadLibrary();

        void CloseLibrary();

        void ReloadLibrary(PlayLibrary settings);

        float ToInches(double asPoints);
    }
}
