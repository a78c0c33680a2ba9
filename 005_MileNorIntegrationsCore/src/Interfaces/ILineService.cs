/*
 * Flips or toggles line ends, skipping the named layers.
 */
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface ILineService
    {
        void FlipLineEnds(IEnumerable<string> ignoreLayers);
        void ToggleLineEnds(IEnumerable<string> ignoreLayers);
    }
}
