/*
 * Shows or hides the cutup generator UI, opening it for a given extension type.
 */
using MileNor.Core.Enums;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface ICutupGeneratorUIController
    {
        void Show(ExtensionTypes integrationType);
        void Hide();
    }
}
