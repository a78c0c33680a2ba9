/*
 * Marks the GoArmyEdge partner controller and adds nothing to IExportPartnerController.
 */
namespace MileNor.Integrations.Core.Interfaces
{
    public interface IGoArmyEdgeController : IExportPartnerController
    {
    }
}
