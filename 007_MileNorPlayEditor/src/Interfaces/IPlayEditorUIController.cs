/*
 * The UI side of the editor: it shows, hides and toggles two panes, reloads libraries, and takes
 * host callbacks for files, windows, selection and keys. OnKeyDown receives a virtual-key code and
 * flags and returns a bool.
 */
using System;

namespace MileNor.PlayEditor.Interfaces
{
    public interface IPlayEditorUIController
    {
        bool PlayEditorVisible { get;}

        void TogglePlayEditorPane();

        void HidePlayEditorPane();

        void ReloadLibraries();

        bool PlayDataVisible { get; }

        void TogglePlayDataPane();

        void ShowPlayDataPane();

        void HidePlayDataPane();

        void SelectedSlideChanged();
        void SelectionChanged();

        void FileOpened(object hostObj);

        void FileClosed(object hostObj);

        void BeforeSave(object hostObj);

        void WindowOpened(object hostObj);

        bool OnKeyDown(int virtualKey, int keystrokeFlags);

        event EventHandler ShuttingDown;
    }
}
