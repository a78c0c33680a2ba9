/*
 * Opens a partner's cutup generator after checking the license, resolving the partner's registered
 * controller, logging in and preloading its data. A subclass does the actual display through the
 * abstract Show and Hide members. The explicit interface Show runs the checks and calls the
 * protected Show only when HandleIntegration reports success, while the interface Hide just
 * forwards. Failures are reported through the message service instead of being thrown: an
 * unlicensed or unknown type warns, a missing controller warns, and an exception during login or
 * preload is handled as an error.
 */
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Integrations.Core;
using MileNor.Integrations.Core.Interfaces;
using System;

namespace MileNor.Integrations.Core.Controllers
{
    public abstract class CutupGeneratorUIController : ICutupGeneratorUIController
    {
        /// <summary>
        /// Show the Cutup Generator for the specified integration type.
        /// </summary>
        /// <param name="integrationType"></param>
        protected abstract void Show(ExtensionTypes integrationType);

        /// <summary>
        /// Hide the Cutup Generator.
        /// </summary>
        protected abstract void Hide();

        /// <summary>
        /// Maps an extension type to its partner display name. Any other type warns and yields
        /// null, so callers must handle a null name.
        /// </summary>
        protected string GetPartnerForExtensionType(ExtensionTypes integrationType)
        {
            switch (integrationType)
            {
                case ExtensionTypes.Hudl:
                    return "Hudl";
                case ExtensionTypes.Catapult:
                    return "Catapult";
                case ExtensionTypes.QwikCut:
                    return "QwikCut";
                case ExtensionTypes.LANTATRA:
                    return "LANTATRA";
                default:
                    ServiceRegistry.MessageService.HandleWarning($"The Integration '{integrationType}' is not recognized.");
                    return null;
            }
        }

        /// <summary>
        /// Hudl, Catapult and QwikCut open the generator; any other licensed type, LANTATRA included,
        /// only warns and nothing is shown.
        /// </summary>
        void ICutupGeneratorUIController.Show(ExtensionTypes integrationType)
        {
            // The license check comes first, so an unlicensed type warns without resolving any
            // controller or connecting to the partner.
            if (ServiceRegistry.LicensingService.HasExtension(integrationType))
            {
                bool HandleSuccess = false;

                switch (integrationType)
                {
                    case ExtensionTypes.Hudl:
                        HandleSuccess = HandleIntegration<IHudlController>("Hudl", integrationType);
                        break;
                    case ExtensionTypes.Catapult:
                        HandleSuccess = HandleIntegration<ICatapultController>("Catapult", integrationType);
                        break;
                    case ExtensionTypes.QwikCut:
                        HandleSuccess = HandleIntegration<IQwikCutController>("QwikCut", integrationType);
                        break;
                    default:
                        ServiceRegistry.MessageService.HandleWarning($"The Integration '{integrationType}' is not recognized.");
                        break;
                }

                // This is true only when login and preload both finished. A login that returns
                // false also gives false with no message, so the generator stays hidden silently.
                if (HandleSuccess)
                {
                    Show(integrationType);
                }
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning($"The Integration '{integrationType}' is not licensed.");
            }
        }

        void ICutupGeneratorUIController.Hide()
        {
            Hide();
        }

        /// <summary>
        /// Returns true only after Login succeeds and PreLoadData returns without throwing. Every
        /// other outcome returns false, including a missing registration, a false login or an
        /// exception.
        /// </summary>
        private bool HandleIntegration<T>(string partnerName, ExtensionTypes integrationType)
            where T : class, IIntegrationController
        {
            if (ServiceRegistry.TryGet<T>(out var controller))
            {
                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait($"Connecting to {partnerName}...");

                    if (controller.Login())
                    {
                        // The connect panel is hidden before the loading panel is shown, so the
                        // two messages do not stack. The finally block then hides the loading
                        // panel once preload returns.
                        ServiceRegistry.WaitingService.Hide();

                        ServiceRegistry.WaitingService.ShowPanelWait($"Loading {partnerName} data...");

                        controller.PreLoadData();

                        return true;
                    }
                }
                catch (Exception exception)
                {
                    // Exceptions from Login or PreLoadData are reported here, and the method then
                    // falls through to return false.
                    ServiceRegistry.MessageService.HandleException($"Could not open Cutup Generator for {partnerName}. Try again, and check the internet connection if it keeps failing.", exception);
                }
                finally
                {
                    ServiceRegistry.WaitingService.Hide();
                }
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning($"{partnerName} UI Controller is not registered.");
            }

            return false;
        }
    }
}
