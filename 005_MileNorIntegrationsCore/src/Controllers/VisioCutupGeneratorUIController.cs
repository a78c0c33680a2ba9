using MileNor.Core.Enums;
using MileNor.Core.Visio;
using System;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Visio's form of PowerPointCutupGeneratorUIController: the "CutupGenerator" view of the
    /// "IntegrationGrid" pane, given the partner.
    /// </summary>
    public class VisioCutupGeneratorUIController : CutupGeneratorUIController
    {
        private readonly Dictionary<string, VisioTaskPane> _taskPanes;

        public VisioCutupGeneratorUIController(Microsoft.Office.Interop.Visio.Application application, Dictionary<string, VisioTaskPaneDefinition> taskPanes)
        {
            if (taskPanes == null) throw new ArgumentNullException(nameof(taskPanes));
            _taskPanes = VisioTaskPane.FromDictionary(application ?? throw new ArgumentNullException(nameof(application)), taskPanes);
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
            pane.SetActiveView("CutupGenerator");
            pane.SetParam(partner);
            pane.AllowShow();
            pane.ShowTaskPane();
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
