/*
 * Routes a licensed import partner to its registered controller, either to open its settings or to
 * log in when needed and run an import. Each entry point checks the license first. Both helpers
 * throw when the controller is not registered. The entry points catch those exceptions, and the
 * NotImplementedException for unsupported partners, and report them through the message service,
 * so none reach the caller.
 */
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using System;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Routes a licensed import partner to its controller for settings or import; only LANTATRA is
    /// supported.
    /// </summary>
    public class ImportPartnerUIController : IImportPartnerUIController
    {
        /// <summary>
        /// Settings skips any login and calls the controller's Settings directly.
        /// </summary>
        void IImportPartnerUIController.Settings(ExtensionTypes exportPartner)
        {
            try
            {
                if (ServiceRegistry.LicensingService.HasExtension(exportPartner))
                {
                    switch (exportPartner)
                    {
                        case ExtensionTypes.LANTATRA:
                            // LANTATRA resolves through the IPFFController registration.
                            HandleSettings<IPFFController>("LANTATRA");
                            break;
                        default:
                            throw new NotImplementedException($"The Import Partner '{exportPartner}' is not implemented.");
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
        /// Show uses the same license check and routing as Settings, but it ends in HandleShow,
        /// which may log in before importing.
        /// </summary>
        void IImportPartnerUIController.Show(ExtensionTypes exportPartner)
        {
            try
            {
                if (ServiceRegistry.LicensingService.HasExtension(exportPartner))
                {
                    switch (exportPartner)
                    {
                        case ExtensionTypes.LANTATRA:
                            HandleShow<IPFFController>("LANTATRA");
                            break;
                        default:
                            throw new NotImplementedException($"The Import Partner '{exportPartner}' is not implemented.");
                    }
                }
                else
                {
                    ServiceRegistry.MessageService.HandleWarning($"The Export Partner '{exportPartner}' is not licensed.");
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"An error occurred while attempting to use the Export Partner '{exportPartner}'", ex);
            }
        }

        /// <summary>
        /// Login runs only when LoginRequired is true, behind a wait panel that the finally hides
        /// even if Login throws. Import runs only after a successful login, and a false login ends
        /// with no message.
        /// </summary>
        private void HandleShow<T>(string partnerName)
            where T : class, IImportPartnerController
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
                    controller.Import();
                }
            }
            else
            {
                throw new InvalidOperationException($"{partnerName} UI Controller is not registered.");
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when no controller is registered; the calling entry
        /// point catches it and reports it.
        /// </summary>
        private void HandleSettings<T>(string partnerName)
            where T : class, IImportPartnerController
        {
            if (ServiceRegistry.TryGet<T>(out var controller))
            {
                controller.Settings();
            }
            else
            {
                throw new InvalidOperationException($"{partnerName} UI Controller is not registered.");
            }
        }
    }
}
