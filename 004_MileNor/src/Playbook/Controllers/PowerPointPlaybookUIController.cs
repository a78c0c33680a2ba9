/*
 * Adapts the shared playbook ribbon controller to PowerPoint by supplying slide-oriented labels
 * and feature flags, and by managing the playbook task pane. The pane is looked up under the key
 * "PlayBook" in the dictionary given to the constructor. The visibility check, the pane lookup and
 * the toggle all use that key, so a missing entry makes them report hidden, return null or do
 * nothing. The pane is created on its first toggle.
 */
using System;
using System.Collections.Generic;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Interfaces;
using AddinExpress.MSO;
using AddinExpress.PP;
using AddinExpress.Extensions;

namespace MileNor.Playbook.Controllers
{
    public class PowerPointPlaybookUIController : PlaybookUIController
    {
        readonly Dictionary<string, ADXPowerPointTaskPanesCollectionItem> _taskPanes;

        public PowerPointPlaybookUIController(string name, Dictionary<string, ADXPowerPointTaskPanesCollectionItem> taskpanes, ADXRibbonTab ribbonTab, Dictionary<string, ADXRibbonButton> buttons) : base(name, ribbonTab, buttons)
        {
            // A null dictionary is rejected here, so the members below can call TryGetValue on it
            // without null checks.
            _taskPanes = taskpanes ?? throw new ArgumentNullException("taskpanes");
        }
        
        protected override bool IsTaskPaneVisible
        {
            get
            {
                if (_taskPanes.TryGetValue("PlayBook", out var item))
                {
                    var playbookTaskPane = item.TaskPaneInstance;
                    // An entry whose pane has not been created yet counts as hidden rather than
                    // failing.
                    return playbookTaskPane != null && playbookTaskPane.Visible;
                }

                return false;
            }
        }

        protected override ITaskPane TaskPaneInstance
        {
            get
            {
                if (_taskPanes.TryGetValue("PlayBook", out var item))
                {
                    // Yields null both when no pane exists yet and when the pane does not
                    // implement ITaskPane.
                    return item.TaskPaneInstance as ITaskPane;
                }

                return null;
            }
        }

        protected override void TogglePlaybook()
        {
            if (_taskPanes.TryGetValue("PlayBook", out var value))
            {
                ToggleTaskPane(value);
            }
        }

        protected override string DocumentText => "Presentation";

        protected override string RefreshPageText => "Slide Drawings";

        protected override string RefreshDocumentText => "Presentation Drawings";

        protected override string ResetPageNumbering => "Reset Slide Numbering";

        protected override string ResetAllPagesNumbering => "Reset Numbering All Slides";

        protected override bool RemoveBackgroundSupported => true;

        protected override IPlaybookExportUIText ExportUIText => new PowerPointPlaybookExportUIText();

        protected override bool IsWindowOpened(object hostObj)
        {
            // The host object is ignored, so a window is always reported as open.
            return true;
        }

        protected override bool HasPlayEditor => true;

        /// <summary>
        /// AllowShow is called on every path that ends with the pane visible, and it is skipped
        /// when the pane is being hidden.
        /// </summary>
        private void ToggleTaskPane(ADXPowerPointTaskPanesCollectionItem value)
        {
            ADXPowerPointTaskPane taskPane = value.TaskPaneInstance;

            if (taskPane == null)
            {
                // The item is enabled before the pane is created, and the new pane is shown
                // directly instead of being toggled.
                value.Enabled = true;
                taskPane = value.CreateTaskPaneInstance();
                if(taskPane is ITaskPane powerPointTaskPane) powerPointTaskPane.AllowShow();
                               
                taskPane.Visible = true;
            }
            else
            {
                if (!taskPane.Visible)
                { 
                    if (taskPane is ITaskPane powerPointTaskPane) powerPointTaskPane.AllowShow();
                }
                // For example, a visible pane is hidden here without AllowShow, while a hidden
                // pane gets AllowShow above and then becomes visible.
                taskPane.Visible = !taskPane.Visible;
            }
        }
    }
}
