/*
 * A library of IPlayEditorItem objects with load, close and reload steps. ZOrder has no setter, so
 * it changes only through SetZOrder, and Clone returns another IPlayEditorLibrary.
 */
using MileNor.PlayEditor.Models;
using System.Collections.Generic;

namespace MileNor.PlayEditor.Interfaces
{
    public interface IPlayEditorLibrary
    {
        string Filename { get; }

        string Name { get; }

        int ZOrder { get; }

        string LibraryType { get; }

        IEnumerable<IPlayEditorItem> Items { get; }

        void LoadLibrary();

        void CloseLibrary();

        void ReloadLibrary(PlayEditorLibrarySettings settings);

        float ToInches(double asPoints);

        IPlayEditorLibrary Clone();

        void SetZOrder(int zOrder);
    }
}
