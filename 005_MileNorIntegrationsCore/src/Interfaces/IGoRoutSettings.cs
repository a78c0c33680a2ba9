/*
 * Exposes a settable GoRoutSettings object.
 */
using MileNor.Integrations.Core.Models.GoRout;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IGoRoutSettings
    {
        GoRoutSettings GoRoutSettings { get; set; }
    }
}
