/*
 * Exposes a settable GAESettings object for GoArmyEdge configuration.
 */
using MileNor.Integrations.Core.Models.GoArmyEdge;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IGoArmyEdgeSettings
    {
        GAESettings GoArmyEdgeSettings { get; set; }
    }
}
