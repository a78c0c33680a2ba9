using AddinExpress.MSO;
using AddinExpress.PP;
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Interfaces;
using System;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Shows each integration as its own view of the "IntegrationGrid" task pane in PowerPoint.
    /// Hide only hides the pane while it shows that integration's view, or, given a type of no
    /// view of its own (the pages' Close and Logout give VideoWindow, JALRITEC_CORE, PartnerId),
    /// whatever view it shows.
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
                case ExtensionTypes.Hudl:
                case ExtensionTypes.HudlSportsCodeEditor: return "Hudl";
                case ExtensionTypes.HudlIq: return "HudlIq";
                case ExtensionTypes.QwikCut: return "QwikCut";
                case ExtensionTypes.Catapult:
                case ExtensionTypes.CatapultSports: return "Catapult";
                default: return null;
            }
        }

        /// <summary>
        /// Whether Hide(integrationType) hides the pane while it shows the integration shown.
        /// </summary>
        internal static bool Hides(ExtensionTypes? shown, ExtensionTypes integrationType) =>
            shown != null && (GetViewName(integrationType) ?? GetViewName(shown.Value)) == GetViewName(shown.Value);

        /// <summary>
        /// Signs the view's integration controller in and loads its teams and libraries, which the
        /// view reads as it opens (as the cutup generator's UI controller does first); false when
        /// the controller is not registered (not licensed) or the sign-in fails.
        /// </summary>
        internal static bool Connect(string viewName)
        {
            IIntegrationController controller = null;
            switch (viewName)
            {
                case "Hudl": controller = ServiceRegistry.TryGet<IHudlController>(out var hudl) ? hudl : null; break;
                case "HudlIq": controller = ServiceRegistry.TryGet<IHudlIqController>(out var hudlIq) ? hudlIq : null; break;
                case "QwikCut": controller = ServiceRegistry.TryGet<IQwikCutController>(out var qwikCut) ? qwikCut : null; break;
                case "Catapult": controller = ServiceRegistry.TryGet<ICatapultController>(out var catapult) ? catapult : null; break;
            }
            if (controller == null)
            {
                ServiceRegistry.MessageService.HandleWarning($"The {viewName} integration is not available. Please ensure you have activated your license.");
                return false;
            }
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait($"Connecting to {viewName}...");
                if (!controller.Login())
                    return false;
                controller.PreLoadData();
                return true;
            }
            catch (Exception exception)
            {
                ServiceRegistry.MessageService.HandleException($"Could not connect to {viewName}. Try again, and check the internet connection if it keeps failing.", exception);
                return false;
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        public void Show(ExtensionTypes integrationType)
        {
            var viewName = GetViewName(integrationType);
            if (viewName == null || !_taskPanes.TryGetValue("IntegrationGrid", out var item) || !Connect(viewName))
                return;

            item.Enabled = true;
            var taskPane = item.TaskPaneInstance ?? item.CreateTaskPaneInstance();
            if (taskPane is ITaskPane pane)
            {
                // Showing the pane opens its default view, so the integration's view is set after.
                pane.AllowShow();
                pane.ShowTaskPane();
                pane.SetActiveView(viewName);
            }
            else if (taskPane != null)
            {
                taskPane.Visible = true;
            }
            _shown = integrationType;
        }

        public void Hide(ExtensionTypes integrationType)
        {
            if (!Hides(_shown, integrationType) || !_taskPanes.TryGetValue("IntegrationGrid", out var item))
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
