/*
 * Opens the export partner UI for a given extension type.
 */
using MileNor.Core.Enums;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IExportPartnerUIController
    {
        void Show(ExtensionTypes integrationType);
    }
}
