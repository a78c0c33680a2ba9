using AddinExpress.MSO;
using MileNor.Core.Enums;
using MileNor.Core.Visio;
using MileNor.Integrations.Core.Interfaces;
using System;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Visio's form of PowerPointIntegrationUIController: each integration is a view of the
    /// "IntegrationGrid" pane, and Hide only hides the pane while it shows that integration (or,
    /// given a type of no view of its own, whatever it shows).
    /// </summary>
    public class VisioIntegrationUIController : IIntegrationUIController
    {
        private readonly Dictionary<string, VisioTaskPane> _taskPanes;
        private ExtensionTypes? _shown;

        public VisioIntegrationUIController(Dictionary<string, VisioTaskPane> taskPanes, ADXRibbonTab ribbonTab)
        {
            _taskPanes = taskPanes ?? throw new ArgumentNullException(nameof(taskPanes));
        }

        public void Show(ExtensionTypes integrationType)
        {
            var viewName = PowerPointIntegrationUIController.GetViewName(integrationType);
            if (viewName == null || !_taskPanes.TryGetValue("IntegrationGrid", out var item) || !PowerPointIntegrationUIController.Connect(viewName))
                return;

            var instance = item.TaskPaneInstance ?? item.CreateTaskPaneInstance();
            var pane = instance?.TaskPane;
            if (pane == null)
                return;
            instance.Visible = true; // its Visio window opens hidden
            // Showing the pane opens its default view, so the integration's view is set after.
            pane.AllowShow();
            pane.ShowTaskPane();
            pane.SetActiveView(viewName);
            _shown = integrationType;
        }

        public void Hide(ExtensionTypes integrationType)
        {
            if (!PowerPointIntegrationUIController.Hides(_shown, integrationType) || !_taskPanes.TryGetValue("IntegrationGrid", out var item))
                return;

            if (item.TaskPaneInstance != null)
            {
                item.TaskPaneInstance.TaskPane?.HideTaskPane();
                item.TaskPaneInstance.Visible = false; // and its Visio window, which Show made visible
            }
            _shown = null;
        }
    }
}
