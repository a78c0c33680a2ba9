/*
 * Connects the shared playbook ribbon controller to Visio by overriding its host-specific
 * properties and controlling the task pane stored under the "PlayBook" key. The constructor builds
 * the VisioTaskPane map once from the supplied definitions. Each pane-related member looks up that
 * key and treats a missing entry as a hidden pane or no pane. Toggling creates the pane instance
 * on first use, hooks its close event, and reports a hidden pane to the base class through
 * HandleTaskPaneClosed.
 */
using AddinExpress.MSO;
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Interfaces;
using System;
using MileNor.Core.Visio;
using System.Collections.Generic;
using MileNor.Core.Enums;

namespace MileNor.Playbook.Controllers
{
    // Inside the namespace, so that MileNor.Visio does not hide it.
    using Visio = Microsoft.Office.Interop.Visio;
    public class VisioPlaybookUIController : PlaybookUIController
    {
        private readonly Visio.Application _application;
        private readonly Dictionary<string, VisioTaskPane> _visioTaskPanes;

        public VisioPlaybookUIController(Visio.Application application, string name,
            Dictionary<string, VisioTaskPaneDefinition> taskpanes,
            ADXRibbonTab ribbonTab, Dictionary<string, ADXRibbonButton> buttons)
            : base(name, ribbonTab, buttons )
        {
            _application = application ?? throw new ArgumentNullException("application");
            // An empty dictionary is rejected with the same exception as null, because no pane
            // could ever be found.
            if (taskpanes == null || taskpanes.Count == 0) throw new ArgumentNullException(nameof(taskpanes));

            _visioTaskPanes = VisioTaskPane.FromDictionary(_application, taskpanes);
        }

        protected override bool IsTaskPaneVisible
        {
            get
            {
                // A missing key or a pane that has not been created yet both count as not visible.
                if (_visioTaskPanes.TryGetValue("PlayBook", out VisioTaskPane value))
                {
                    return value.TaskPaneInstance?.Visible == true;
                }
                return false;
            }
        }

        protected override ITaskPane TaskPaneInstance 
        {
            get
            {
                if(_visioTaskPanes.TryGetValue("PlayBook", out VisioTaskPane value))
                {
                    return value?.TaskPaneInstance?.TaskPane;
                }
                return null;
            }
        }

        protected override bool PlayEditorEnabled
        {
            get
            {
                // Asks the licensing service on every read, so a licence change is seen without
                // rebuilding the controller.
                return ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.PlayEditor);
            }
        }

        protected override bool ConvertToPowerPointEnabled
        {
            get { return true; }
        }

        protected override IPlaybookExportUIText ExportUIText
        {
            // Hands back a new text object on each access; it holds no state.
            get { return new VisioPlaybookExportUIText(); }
        }

        protected override void TogglePlaybook()
        {
            // Does nothing when no "PlayBook" pane was defined.
            if (_visioTaskPanes.TryGetValue("PlayBook", out VisioTaskPane value))
            {
                ToggleTaskPane(value);
            }
        }

        protected override bool IsWindowOpened(object hostObj)
        {
            // Any host object that is not a Visio window counts as not open.
            var win = hostObj as Microsoft.Office.Interop.Visio.Window;
            if (win != null)
            {
                return win.Type == 1; // VisWinTypes.visDrawing
            }
            return false;
        }

        protected override bool HasPlayEditor
        {
            get { return ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.PlayEditor); }
        }

        private void ToggleTaskPane(VisioTaskPane value)
        {
            // The pane instance is created lazily, so it is null until the first toggle.
            var taskPane = value.TaskPaneInstance;
            if (taskPane == null)
            {
                taskPane = value.CreateTaskPaneInstance();
                if (taskPane != null)
                {
                    // handle when user closes the pane manually (X) and
                    // update UI/state. Use a typed handler so we can unregister later.
                    VisioTaskPaneItem.PanelFrameClosedEventHandler handler = null;
                    handler = delegate (Visio.Window win)
                    {
                        try
                        {
                            HandleTaskPaneClosed();
                        }
                        finally
                        {
                            // Unsubscribing in finally removes the handler even when
                            // HandleTaskPaneClosed throws; any failure to unsubscribe is ignored.
                            try { taskPane.PanelFrameClosed -= handler; } catch { }
                        }
                    };
                    try
                    {
                        taskPane.PanelFrameClosed += handler;
                    }
                    catch { }
                }
            }

            if (taskPane != null)
            {
                // Flips the current state, so the same call both shows and hides the pane.
                taskPane.Visible = !taskPane.Visible;
                // Hiding through the toggle runs the same close handling as closing the pane with
                // its X button, so the base class sees both in the same way.
                if (!taskPane.Visible)
                {
                    // ensure cleanup when toggled off
                    try { HandleTaskPaneClosed(); } catch { }
                }
            }
        }
    }
}
