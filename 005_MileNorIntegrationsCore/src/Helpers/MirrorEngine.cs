using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;

namespace MileNor.Integrations.Core.Helpers
{
    /// <summary>
    /// The mirror engine: exports draw their plays inside one drawing batch that reuses its
    /// lookups. It is switched on by "Use Mirror Engine" in the LANTATRA settings.
    /// </summary>
    public static class MirrorEngine
    {
        public static bool IsEnabled
            => ServiceRegistry.TryGet<ICatapultSettings>(out var service) && service.CatapultSettings?.UseMirrorEngine == true;
    }
}
