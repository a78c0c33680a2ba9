using AddinExpress.MSO;
using AddinExpress.PP;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Interfaces;
using System;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Shows each integration as its own view of the "IntegrationGrid" task pane in PowerPoint.
    /// Hide only hides the pane while it shows that integration's view.
    /// </summary>
    public class PowerPointIntegrationUIController : IIntegrationUIController
    {
        private readonly Dictionary<string, ADXPowerPointTaskPanesCollectionItem> _taskPanes;
        private ExtensionTypes? _shown;

        public PowerPointIntegrationUIController(Dictionary<string, ADXPowerPointTaskPanesCollectionItem> taskPanes, ADXRibbonTab ribbonTab)
        {
            _taskPanes = taskPanes ?? throw new ArgumentNullException(nameof(taskPanes));
        }

        /// <summary>
        /// The view of the integration pane that shows the integration; null when it has none.
        /// </summary>
        internal static string GetViewName(ExtensionTypes integrationType)
        {
            switch (integrationType)
            {
                case ExtensionTypes.Hudl: return "Hudl";
                case ExtensionTypes.HudlIq: return "HudlIq";
                case ExtensionTypes.QwikCut: return "QwikCut";
                case ExtensionTypes.Catapult: return "Catapult";
                default: return null;
            }
        }

        public void Show(ExtensionTypes integrationType)
        {
            var viewName = GetViewName(integrationType);
            if (viewName == null || !_taskPanes.TryGetValue("IntegrationGrid", out var item))
                return;

            item.Enabled = true;
            var taskPane = item.TaskPaneInstance ?? item.CreateTaskPaneInstance();
            if (taskPane is ITaskPane pane)
            {
                pane.SetActiveView(viewName);
                pane.AllowShow();
                pane.ShowTaskPane();
            }
            else if (taskPane != null)
            {
                taskPane.Visible = true;
            }
            _shown = integrationType;
        }

        public void Hide(ExtensionTypes integrationType)
        {
            if (_shown != integrationType || !_taskPanes.TryGetValue("IntegrationGrid", out var item))
                return;

            var taskPane = item.TaskPaneInstance;
            if (taskPane is ITaskPane pane)
                pane.HideTaskPane();
            else if (taskPane != null)
                taskPane.Visible = false;
            _shown = null;
        }
    }
}
