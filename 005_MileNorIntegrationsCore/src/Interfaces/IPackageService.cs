using System.Collections.Generic;
using MileNor.Core.Models.Settings;
using MileNor.Playbook.Core.Models;
using MileNor.Shared.Models.Packages;

namespace MileNor.Integrations.Core.Interfaces
{
    /// <summary>
    /// One call uploads one package. Returns false when the upload fails.
    /// </summary>
    public interface IPackageService
    {
        /// <summary>
        /// Uploads one package: play card metadata, its play diagrams (<paramref name="playbookList"/>
        /// holds the diagram plays for this package only), and the diagram images copied from
        /// <paramref name="imageFolder"/>.
        /// </summary>
        bool Upload(PackageUploadOptions uploadOptions, JALRITECColumnSet columnSet, IEnumerable<PlayBookPlayList> playbookList, string imageFolder);
    }
}
