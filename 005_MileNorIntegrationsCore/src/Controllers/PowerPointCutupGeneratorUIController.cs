using AddinExpress.PP;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using System;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Shows the Cutup Generator in PowerPoint: the "CutupGenerator" view of the "IntegrationGrid"
    /// pane, given the partner whose cutups it generates.
    /// </summary>
    public class PowerPointCutupGeneratorUIController : CutupGeneratorUIController
    {
        private readonly Dictionary<string, ADXPowerPointTaskPanesCollectionItem> _taskPanes;

        public PowerPointCutupGeneratorUIController(Dictionary<string, ADXPowerPointTaskPanesCollectionItem> taskPanes)
        {
            _taskPanes = taskPanes ?? throw new ArgumentNullException(nameof(taskPanes));
        }

        protected override void Show(ExtensionTypes integrationType)
        {
            var partner = GetPartnerForExtensionType(integrationType);
            if (partner == null || !_taskPanes.TryGetValue("IntegrationGrid", out var item))
                return;

            item.Enabled = true;
            if ((item.TaskPaneInstance ?? item.CreateTaskPaneInstance()) is ITaskPane pane)
            {
                // Showing the pane opens its default view, so the generator's view is set after.
                pane.AllowShow();
                pane.ShowTaskPane();
                pane.SetActiveView("CutupGenerator");
                pane.SetParam(partner);
            }
        }

        protected override void Hide()
        {
            if (_taskPanes.TryGetValue("IntegrationGrid", out var item) && item.TaskPaneInstance is ITaskPane pane)
                pane.HideTaskPane();
        }
    }
}
