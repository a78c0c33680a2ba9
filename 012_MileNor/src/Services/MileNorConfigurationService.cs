using MileNor.Core.Models;
using MileNor.Core.Services;
using System.Collections.Generic;

namespace MileNor.Services
{
    /// <summary>
    /// The older add-in's overrides of the shared configuration service (no file held one): it is the
    /// Playbook product's older line (the Playbook add-in migrates its settings file), so it shares
    /// that product id, and it has no first-run pages.
    /// </summary>
    public class MileNorConfigurationService : ConfigurationService
    {
        protected override int ProductId => 1; // Playbook

        protected override List<PagePlayData> GetFirstTimePages() => new List<PagePlayData>();
    }
}
