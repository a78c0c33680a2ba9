/*
 * Lets an import partner report whether login is needed, log in, import, and open its settings.
 */
namespace MileNor.Integrations.Core.Interfaces
{
    public interface IImportPartnerController
    {
        bool LoginRequired { get; }
        bool Login();
        void Import();
        void Settings();
    }
}
