using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Visio;
using MileNor.PlayEditor.Interfaces;
using System;
using System.Collections.Generic;

namespace MileNor.PlayEditor.Controllers
{
    public partial class VisioPlayEditorUIController : PlayEditorUIController
    {
        #region Fields
        private readonly Microsoft.Office.Interop.Visio.Application _application;
        private readonly Dictionary<string, VisioTaskPane> _visioTaskpanes;
        #endregion

        #region Constructors
        /// <summary>
        /// Both the "PlayEditor" and "ScoutGrid" keys are required, because every override looks
        /// its pane up by one of them. "ScoutGrid" is the Play Data pane.
        /// </summary>
        public VisioPlayEditorUIController(
            Microsoft.Office.Interop.Visio.Application application,
            Dictionary<string, VisioTaskPaneDefinition> taskpanes)
        {
            this._application = application
                ?? throw new ArgumentNullException(nameof(application));

            if (taskpanes == null)
                throw new ArgumentNullException(nameof(taskpanes));

            if (!taskpanes.TryGetValue("PlayEditor", out var _))
            {
                throw new ArgumentException(
                    "Task panes dictionary does not contain a PlayEditor entry.",
                    nameof(taskpanes));
            }

            if (!taskpanes.TryGetValue("ScoutGrid", out var _))
            {
                throw new ArgumentException(
                    "Task panes dictionary does not contain a PlayData entry.",
                    nameof(taskpanes));
            }

            // From here on, panes are looked up in the wrapped set, not in the caller's
            // dictionary.
            this._visioTaskpanes = VisioTaskPane.FromDictionary(this._application, taskpanes);
        }
        #endregion

        #region PlayEditorUIController Overrides
        /// <summary>
        /// False when the pane instance has not been created yet.
        /// </summary>
        protected override bool IsPlayEditorTaskPaneVisible
            => this._visioTaskpanes.TryGetValue("PlayEditor", out VisioTaskPane value)
            ? value.TaskPaneInstance?.Visible == true : false;

        protected override bool IsPlayDataTaskPaneVisible
            => this._visioTaskpanes.TryGetValue("ScoutGrid", out VisioTaskPane value)
            ? value.TaskPaneInstance?.Visible == true : false;

        protected override void TogglePlayEditorPane()
        {
            if (this._visioTaskpanes.TryGetValue("PlayEditor", out VisioTaskPane value))
            {
                ToggleTaskPane(value);
            }
        }

        protected override void TogglePlayDataPane()
        {
            if (this._visioTaskpanes.TryGetValue("ScoutGrid", out VisioTaskPane value))
            {
                ToggleTaskPane(value);
            }
        }

        protected override void HidePlayEditorPane()
        {
            if (this._visioTaskpanes.TryGetValue("PlayEditor", out VisioTaskPane value))
            {
                HideTaskPane(value);
            }
        }

        protected override void HidePlayDataPane()
        {
            if (this._visioTaskpanes.TryGetValue("ScoutGrid", out VisioTaskPane value))
            {
                HideTaskPane(value);
            }
        }

        protected override void ShowPlayDataPane()
        {
            if (this._visioTaskpanes.TryGetValue("ScoutGrid", out VisioTaskPane value))
            {
                ShowTaskPane(value);
            }
        }

        /// <summary>
        /// Creates the pane on first use and hooks its close event once, at creation. Panes created
        /// elsewhere get no close hook from here.
        /// </summary>
        private void ToggleTaskPane(VisioTaskPane value)
        {
            // Ensure the taskpane instance exists (create if needed)
            var taskPane = value.TaskPaneInstance;

            if (taskPane == null)
            {
                // lazy create
                taskPane = value.CreateTaskPaneInstance();

                if (taskPane != null)
                {
                    // create a handler that can unsubscribe itself (named functions can remove themselves later)
                    VisioTaskPaneItem.PanelFrameClosedEventHandler handler = null;
                    // The handler refers to itself so it can unsubscribe after the first close,
                    // which keeps one pane from running cleanup twice.
                    handler = (Microsoft.Office.Interop.Visio.Window win) =>
                    {
                        try
                        {
                            this.HandleTaskPaneClosed(); // do the controller/task-pane cleanup exactly once
                        }
                        finally
                        {
                            // Defensive unsubscribe (prevents double-calls if something else also fires)
                            try { taskPane.PanelFrameClosed -= handler; } catch { }
                        }
                    };

                    try
                    {
                        taskPane.PanelFrameClosed += handler;
                    }
                    catch
                    {
                        // swallow — failing to subscribe shouldn't break toggle flow
                    }
                }
            }

            // Now toggle visibility if we have a valid pane
            if (taskPane != null)
            {
                // Cleanup runs both here when the pane is toggled off and from the close event, so
                // one close can reach HandleTaskPaneClosed more than once.
                taskPane.Visible = !taskPane.Visible;

                // If it's now hidden, trigger the controller/task-pane cleanup manually
                // (this makes sure cleanup runs even if PaneFrameClosed isn't fired in some host flows)
                if (!taskPane.Visible)
                {
                    try
                    {
                        this.HandleTaskPaneClosed();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Never creates a pane. Cleanup runs only on a real visible-to-hidden change.
        /// </summary>
        private void HideTaskPane(VisioTaskPane value)
        {
            var tp = value.TaskPaneInstance;
            if (tp?.Visible == true)
            {
                tp.Visible = false;
                // proactively run cleanup here to make sure it's called
                this.HandleTaskPaneClosed();
            }
        }

        /// <summary>
        /// Never hides an open pane and runs no cleanup. A pane that is already visible is left as
        /// it is.
        /// </summary>
        private void ShowTaskPane(VisioTaskPane value)
        {
            // Ensure the taskpane instance exists (create if needed)
            var taskPane = value.TaskPaneInstance;

            if (taskPane == null)
            {
                // lazy create
                taskPane = value.CreateTaskPaneInstance();

                if (taskPane != null)
                {
                    // create a handler that can unsubscribe itself (named functions can remove themselves later)
                    VisioTaskPaneItem.PanelFrameClosedEventHandler handler = null;
                    handler = (Microsoft.Office.Interop.Visio.Window win) =>
                    {
                        try
                        {
                            this.HandleTaskPaneClosed(); // do the controller/task-pane cleanup exactly once
                        }
                        finally
                        {
                            // Defensive unsubscribe (prevents double-calls if something else also fires)
                            try { taskPane.PanelFrameClosed -= handler; } catch { }
                        }
                    };

                    try
                    {
                        taskPane.PanelFrameClosed += handler;
                    }
                    catch
                    {
                        // swallow — failing to subscribe shouldn't break the show flow
                    }
                }
            }

            // Now show the pane if we have a valid hidden one
            if (taskPane != null && !taskPane.Visible)
            {
                taskPane.Visible = true;
            }
        }

        /// <summary>
        /// Called from the close event, from toggle-off and from hide, possibly more than once per
        /// close. Anything added here must tolerate repeats.
        /// </summary>
        protected void HandleTaskPaneClosed()
        {
        }

        protected override void ReloadPlayEditorLibraries()
        {
            if (this._visioTaskpanes.TryGetValue("PlayEditor", out VisioTaskPane value))
            {
                if (value.TaskPaneInstance is ITaskPane taskPane)
                {
                    // Does nothing if the pane was never created or does not implement ITaskPane.
                    taskPane.RefreshActiveView();
                }
            }
        }

        /// <summary>
        /// The FocusShape key goes to the main controller first when one is registered. Every other
        /// key, or FocusShape with no controller, goes to the pane.
        /// </summary>
        protected override bool HandleKeyDown(int keyDown)
        {
            // Priority 1: handle global/pre-key F-key logic (e.g., backslash toggle)
            if (keyDown == VirtualKeys.FocusShape && ServiceRegistry.TryGet<IPlayEditorController>(out var mainController))
            {
                // If the controller handles the key, return its result.
                return mainController.HandleKeyDown(keyDown);
            }

            // Priority 2: direct taskpane handling
            if (this._visioTaskpanes.TryGetValue("PlayEditor", out VisioTaskPane value))
            {
                // Null until the pane has been created, and then the key is reported as unhandled.
                var taskPane = value.TaskPaneInstance?.TaskPane;
                if (taskPane != null)
                {
                    return taskPane.HandleKeyDown(keyDown);
                }
            }

            // Fall back: unhandled
            return false;
        }
        #endregion
    }
}
