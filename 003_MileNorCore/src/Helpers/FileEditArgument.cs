using System;
using System.ComponentModel;
using MileNor.Core.Models;

namespace MileNor.Core.Helpers
{

    /// <summary>
    /// Maps file names from old prefixes to a new root. Maps are checked in the order added, and
    /// the first matching prefix wins.
    /// </summary>
    public class PathMapper
    {
        private System.Collections.Generic.List<PathMap> _pathMappers = new System.Collections.Generic.List<PathMap>();
        public void AddPathMap(PathMap mapper)
        {
            _pathMappers.Add(mapper);
        }

        public bool TryGetStartsWith(string fileName, out string newFileName)
        {
            // Left as an empty string when no prefix matches.
            newFileName = string.Empty;
            foreach (var mapper in _pathMappers)
            {
                foreach (var path in mapper.OldPaths)
                {
                    if (fileName.StartsWith(path))
                    {
                        newFileName = fileName.Replace(path, mapper.NewPath);
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Every entry in OldPaths is redirected to the same NewPath.
    /// </summary>
    public class PathMap
    {
        public string[] OldPaths { get; set; }
        public string NewPath { get; set; }
    }

    /// <summary>
    /// Delivers information about Powerpoint Files to its workers
    /// </summary>
    public class FileEditArgument
    {
        /// <summary>
        /// Backgroundworker, if set, he "ReportProgress" can be used to send back information
        /// </summary>
        public BackgroundWorker BackgroundWorker { get; set; }

        /// <summary>
        /// Powerpoint shape to modify (this is not a full "powerpoint model"!)
        /// </summary>
        public object View { get; set; }

        /// <summary>
        /// Values of the active player
        /// </summary>
        public ISlot Slot { get; set; }

        public FillOptions FillOptions { get; set; }
        public IntPtr Hwnd { get; set; }
    }
}
