/*
 * Contracts for a task pane that shows, hides, switches and refreshes its active view by name, and
 * for a pane instance that only switches views.
 */
namespace MileNor.Core.Interfaces
{
    public interface ITaskPane
    {
        void ShowTaskPane();
        void HideTaskPane();
        void SetActiveView(string viewName);
        /// <summary>
        /// T must be a reference type, which is what lets the parameter default to null.
        /// </summary>
        void SetParam<T>(T param = null) where T : class;
        void RefreshActiveView();
        /// <summary>
        /// Takes the key as a plain int and returns a bool.
        /// </summary>
        bool HandleKeyDown(int keyDown);
        void AllowShow();
    }

    public interface ITaskPaneInstance
    {
        void SetActiveView(string viewName);
    }
}
