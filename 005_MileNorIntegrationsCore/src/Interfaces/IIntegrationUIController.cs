/*
 * Shows or hides the integration UI for a given extension type.
 */
using MileNor.Core.Enums;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IIntegrationUIController
    {
        void Show(ExtensionTypes integrationType);
        void Hide(ExtensionTypes integrationType);
    }
}
