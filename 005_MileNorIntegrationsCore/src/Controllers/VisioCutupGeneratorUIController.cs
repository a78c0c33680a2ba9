using MileNor.Core.Enums;
using MileNor.Core.Visio;
using System;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Visio's form of PowerPointCutupGeneratorUIController: the "CutupGenerator" view of the
    /// "IntegrationGrid" pane, given the partner; the panes are those of the integration UI
    /// controller (one pane a window, as in PowerPoint).
    /// </summary>
    public class VisioCutupGeneratorUIController : CutupGeneratorUIController
    {
        private readonly Dictionary<string, VisioTaskPane> _taskPanes;

        public VisioCutupGeneratorUIController(Dictionary<string, VisioTaskPane> taskPanes)
        {
            _taskPanes = taskPanes ?? throw new ArgumentNullException(nameof(taskPanes));
        }

        protected override void Show(ExtensionTypes integrationType)
        {
            var partner = GetPartnerForExtensionType(integrationType);
            if (partner == null || !_taskPanes.TryGetValue("IntegrationGrid", out var item))
                return;

            var instance = item.TaskPaneInstance ?? item.CreateTaskPaneInstance();
            var pane = instance?.TaskPane;
            if (pane == null)
                return;
            instance.Visible = true; // its Visio window opens hidden
            // Showing the pane opens its default view, so the generator's view is set after.
            pane.AllowShow();
            pane.ShowTaskPane();
            pane.SetActiveView("CutupGenerator");
            pane.SetParam(partner);
        }

        protected override void Hide()
        {
            if (_taskPanes.TryGetValue("IntegrationGrid", out var item) && item.TaskPaneInstance != null)
            {
                item.TaskPaneInstance.TaskPane?.HideTaskPane();
                item.TaskPaneInstance.Visible = false; // and its Visio window, which Show made visible
            }
        }
    }
}
