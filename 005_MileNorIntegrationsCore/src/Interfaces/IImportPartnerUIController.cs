/*
 * Opens the import partner UI or its settings for a given extension type.
 */
using MileNor.Core.Enums;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IImportPartnerUIController
    {
        void Show(ExtensionTypes integrationType);
        void Settings(ExtensionTypes integrationType);
    }
}
