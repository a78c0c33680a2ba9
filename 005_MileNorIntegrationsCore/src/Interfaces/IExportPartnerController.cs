/*
 * Lets an export partner report whether login is needed, log in, and run its export.
 */
namespace MileNor.Integrations.Core.Interfaces
{
    public interface IExportPartnerController
    {
        bool LoginRequired { get; }
        bool Login();
        void Export();
    }
}
