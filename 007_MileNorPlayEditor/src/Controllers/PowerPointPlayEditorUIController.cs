/*
 * Drives PowerPoint task panes from the Add-in Express item collection, held in a dictionary under
 * the keys "PlayEditor" and "ScoutGrid". The constructor requires both keys to be present. Every
 * later operation looks its pane up by key and does nothing when the key is missing. Pane
 * instances are created lazily on the first toggle or show, and AllowShow is called on panes that
 * implement ITaskPane before they are made visible. Key presses for FocusShape go to the main
 * IPlayEditorController before the pane itself is tried.
 */
using AddinExpress.PP;
using MileNor.Core.Interfaces;
using MileNor.PlayEditor.Interfaces;
using System;
using System.Collections.Generic;
using MileNor.Core;

namespace MileNor.PlayEditor.Controllers
{
    public class PowerPointPlayEditorUIController : PlayEditorUIController
    {
        #region Fields
        /// <summary>
        /// The constructor stores the caller's dictionary itself, so entries the caller later
        /// removes make the lookups below quietly do nothing.
        /// </summary>
        private readonly Dictionary<string, ADXPowerPointTaskPanesCollectionItem> _taskPanes;
        #endregion

        #region Constructors
        public PowerPointPlayEditorUIController(
            Dictionary<string, ADXPowerPointTaskPanesCollectionItem> taskPanes)
        {
            if (taskPanes == null)
                throw new ArgumentNullException(nameof(taskPanes));

            if (!taskPanes.TryGetValue("PlayEditor", out var _))
            {
                throw new ArgumentException(
                    "Task panes dictionary does not contain a PlayEditor entry.",
                    nameof(taskPanes));
            }

            // The "ScoutGrid" entry backs the Play Data pane, and the exception text refers to it
            // by that name.
            if (!taskPanes.TryGetValue("ScoutGrid", out var _))
            {
                throw new ArgumentException(
                    "Task panes dictionary does not contain a PlayData entry.",
                    nameof(taskPanes));
            }

            this._taskPanes = taskPanes;
        }
        #endregion

        #region PlayEditorUIController Overrides
        /// <summary>
        /// True only when the entry exists, its instance has been created and that instance is
        /// visible; a pane never created reads as not visible.
        /// </summary>
        protected override bool IsPlayEditorTaskPaneVisible
            => this._taskPanes.TryGetValue("PlayEditor", out ADXPowerPointTaskPanesCollectionItem value)
            ? value.TaskPaneInstance?.Visible == true : false;

        protected override bool IsPlayDataTaskPaneVisible
            => this._taskPanes.TryGetValue("ScoutGrid", out ADXPowerPointTaskPanesCollectionItem value)
            ? value.TaskPaneInstance?.Visible == true : false;

        protected override void TogglePlayEditorPane()
        {
            if (this._taskPanes.TryGetValue("PlayEditor", out ADXPowerPointTaskPanesCollectionItem value))
            {
                ToggleTaskPane(value);
            }
        }

        protected override void TogglePlayDataPane()
        {
            if (this._taskPanes.TryGetValue("ScoutGrid", out ADXPowerPointTaskPanesCollectionItem value))
            {
                ToggleTaskPane(value);
            }
        }

        protected override void HidePlayEditorPane()
        {
            if (this._taskPanes.TryGetValue("PlayEditor", out ADXPowerPointTaskPanesCollectionItem value))
            {
                HideTaskPane(value);
            }
        }

        protected override void HidePlayDataPane()
        {
            if (this._taskPanes.TryGetValue("ScoutGrid", out ADXPowerPointTaskPanesCollectionItem value))
            {
                HideTaskPane(value);
            }
        }

        protected override void ShowPlayDataPane()
        {
            if (this._taskPanes.TryGetValue("ScoutGrid", out ADXPowerPointTaskPanesCollectionItem value))
            {
                // Enabled is set before showing, as on ToggleTaskPane's creation path;
                // HidePlayDataPane does not reset it.
                value.Enabled = true;
                ShowTaskPane(value);
            }
        }

        /// <summary>
        /// With no instance yet, the item is enabled, created and shown, so the first toggle always
        /// opens the pane. After that, visibility flips, and AllowShow is called only on the
        /// hidden-to-visible transition.
        /// </summary>
        private void ToggleTaskPane(ADXPowerPointTaskPanesCollectionItem value)
        {
            var taskPane = value.TaskPaneInstance;

            if (taskPane == null)
            {
                value.Enabled = true;
                // The created instance is used without a null check here, unlike in ShowTaskPane.
                taskPane = value.CreateTaskPaneInstance();

                if (taskPane is ITaskPane iTaskpane)
                    iTaskpane.AllowShow();

                taskPane.Visible = true;
            }
            else
            {
                // Check if we need to call allowshow before toggling
                if (!taskPane.Visible && taskPane is ITaskPane iTaskpane)
                    iTaskpane.AllowShow();

                taskPane.Visible = !taskPane.Visible;
            }
        }

        /// <summary>
        /// Never creates an instance; a missing or already hidden pane is left as it is.
        /// </summary>
        private void HideTaskPane(ADXPowerPointTaskPanesCollectionItem value)
        {
            ADXPowerPointTaskPane tp = value.TaskPaneInstance;

            if (tp?.Visible == true)
            {
                tp.Visible = false;
            }
        }

        /// <summary>
        /// Creates the instance if needed and shows it only when it is hidden, so calling this on a
        /// visible pane does nothing. It does not set Enabled itself; the caller does.
        /// </summary>
        private void ShowTaskPane(ADXPowerPointTaskPanesCollectionItem value)
        {
            ADXPowerPointTaskPane taskPane = value.TaskPaneInstance;

            if (taskPane == null)
            {
                taskPane = value.CreateTaskPaneInstance();
            }

            if (taskPane != null && taskPane.Visible == false)
            {
                // Find the task pane with ITaskPane interface to call AllowShow()
                if (taskPane is ITaskPane iTaskpane)
                    iTaskpane.AllowShow();

                taskPane.Visible = true;
            }
        }

        protected override void ReloadPlayEditorLibraries()
        {
            if (this._taskPanes.TryGetValue("PlayEditor", out ADXPowerPointTaskPanesCollectionItem value))
            {
                // The refresh is skipped when the pane has not been created or does not implement
                // ITaskPane.
                if (value.TaskPaneInstance is ITaskPane taskPane)
                {
                    taskPane.RefreshActiveView();
                }
            }
        }

        /// <summary>
        /// For example, FocusShape with an IPlayEditorController registered returns that
        /// controller's result, even if false, and the pane is not consulted. Without a registered
        /// controller, the key falls through to the pane. The method returns false when the pane
        /// instance is missing or is not an ITaskPane.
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
            if (this._taskPanes.TryGetValue("PlayEditor", out ADXPowerPointTaskPanesCollectionItem value))
            {
                if (value.TaskPaneInstance is ITaskPane taskPane)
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
