/*
 * Looks up diagram configurations by type string, using the Try pattern with an out result.
 */
using MileNor.Playbook.Core.Models;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IDiagramConfigurationManager
    {
        bool TryGetDiagramConfigurations(string type, out IIntegrationDiagramConfigurations configurations);
    }
}
