/*
 * Contract for remapping original file paths to new ones through a list of RootPathMapping
 * entries.
 */
using MileNor.Core.Models;
using System.Collections.Generic;

namespace MileNor.Core.Interfaces
{
    public interface IPathMappingSettings
    {
        List<RootPathMapping> PathMappings { get; set; }

        /// <summary>
        /// Try pattern: the bool reports success, and the mapped path comes back through the out
        /// parameter.
        /// </summary>
        bool TryGetMappedPath(string originalPath, out string mappedPath);
        void AddPathMapping(string originalFilePath, string newFilePath);
    }
}
