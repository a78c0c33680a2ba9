/*
 * Routes a licensed export partner to its registered controller, logging in first when the
 * controller requires it and then running its export. GoRout and its two tablet variants share one
 * GoRout controller, and LearnToWin only warns. Unsupported partners and missing registrations
 * throw inside Show. The outer catch turns every exception into a handled error message, so
 * nothing escapes to the caller.
 */
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using System;

namespace MileNor.Integrations.Core.Controllers
{
    public class ExportPartnerUIController : IExportPartnerUIController
    {
        void IExportPartnerUIController.Show(ExtensionTypes exportPartner)
        {
            try
            {
                if (ServiceRegistry.LicensingService.HasExtension(exportPartner))
                {
                    switch (exportPartner)
                    {
                        case ExtensionTypes.LearnToWin:
                            ServiceRegistry.MessageService.HandleWarning("LearnToWin Export Partner is not yet implemented.");
                            break;
                        case ExtensionTypes.GoArmyEdge:
                            HandleIntegration<IGoArmyEdgeController>("GoArmyEdge");
                            break;
                        case ExtensionTypes.GoRout:
                        // All three GoRout types resolve the same IGoRoutController registration.
                        case ExtensionTypes.GoRoutTablet:
                        case ExtensionTypes.GoRoutTabletMitWestPoint:
                            HandleIntegration<IGoRoutController>("GoRout");
                            break;
                        default:
                            throw new NotImplementedException($"The Export Partner '{exportPartner}' is not implemented.");
                    }
                }
                else
                {
                    ServiceRegistry.MessageService.HandleWarning($"The Export Partner '{exportPartner}' is not licensed.");
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"An error occurred while attempting to use the Export Partner '{exportPartner}'.", ex);
            }
        }

        /// <summary>
        /// Login is skipped when LoginRequired is false. The finally hides the wait panel even when
        /// Login throws. Export runs only if login succeeded, so a false login ends quietly with no
        /// message.
        /// </summary>
        private void HandleIntegration<T>(string partnerName)
            where T : class, IExportPartnerController
        {
            if (ServiceRegistry.TryGet<T>(out var controller))
            {
                bool loginSuccessful = true;

                if (controller.LoginRequired)
                {
                    try
                    {
                        ServiceRegistry.WaitingService.ShowPanelWait($"Connecting to {partnerName}...");

                        loginSuccessful = controller.Login();
                    }
                    finally
                    {
                        ServiceRegistry.WaitingService.Hide();
                    }
                }

                if (loginSuccessful)
                {
                    controller.Export();
                }
            }
            else
            {
                throw new InvalidOperationException($"{partnerName} UI Controller is not registered.");
            }
        }
    }
}
