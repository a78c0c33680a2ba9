/*
 * Exposes a settable CatapultSettings object.
 */
using MileNor.Integrations.Core.Models.Catapult;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface ICatapultSettings
    {
        CatapultSettings CatapultSettings { get; set; }
    }
}
