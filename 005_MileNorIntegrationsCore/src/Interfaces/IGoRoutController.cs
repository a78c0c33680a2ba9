/*
 * Marks the GoRout partner controller and adds nothing to IExportPartnerController.
 */
namespace MileNor.Integrations.Core.Interfaces
{
    public interface IGoRoutController : IExportPartnerController
    {
    }
}
