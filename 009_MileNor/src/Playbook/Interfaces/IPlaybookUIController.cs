using MileNor.Core.Models.Settings;

namespace MileNor.Playbook.Interfaces
{
    /// <summary>
    /// Declares the UI-facing controller: pane visibility, ribbon and library loading, plus one
    /// handler for each ribbon command. Its handlers take UI values such as list indexes and toggle
    /// states.
    /// </summary>
    public interface IPlaybookUIController
    {
        bool IsTaskPaneVisible { get; }
        bool PlayEditorEnabled { get; }
        IPlaybookExportUIText ExportUIText { get; }
        void InitializeUI();
        void TogglePlaybook();
        void ShowPlaybook();
        void ShowTemplateEditor();
        void HidePlaybook();
        void LoadLibraries();
        void ActivateRibbon();
        void UpdateUI();
        /// <summary>
        /// Takes a list index, whereas IPlaybookController.SelectedTemplateChanged takes the
        /// ITemplateItem itself.
        /// </summary>
        void SelectedLibraryChanged(int selectedIndex);
        void SelectedTemplateChanged(int selectedIndex);
        void SelectionChanged();
        void FileOpened(object hostObj, string officeAppName);
        /// <summary>
        /// The pressed flag carries the toggle control's new state, as it does for the other toggle
        /// handlers below.
        /// </summary>
        void ResetNumberingAllPages(bool pressed);
        void ResetNumbering(bool pressed);
        void SkipNumbering(bool pressed);
        void SetStartNumber(string text);
        void WindowOpened(object hostObj);
        void RemoveBackground(bool pressed);
        void ExportFile();
        void ConvertToPowerPoint();
        void ConvertTemplate();
        void MergeFiles();
        void ExportToExcel();
        void AdvancedManager();
        void AdvancedExport();
        void TogglePlayEditorPane();
    }
}
