using MileNor.Core;
using MileNor.Core.Models;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Core.LibraryFolders
{
    /// <summary>
    /// A play library folder on disk (a "Local" library or one of its subfolders). Its items are
    /// the supported files at its top level; files that cannot be made into items are skipped and
    /// reported once by WarnAboutSkippedItems.
    /// </summary>
    public class LocalFolder : ILibraryFolder
    {
        private readonly DirectoryInfo _directory;
        private readonly List<string> _skipped = new List<string>();

        public LocalFolder(JALRITECLibrary library) : this(library.Path, library.Name)
        {
        }

        private LocalFolder(string path, string name)
        {
            _directory = new DirectoryInfo(path);
            Name = string.IsNullOrEmpty(name) ? _directory.Name : name;
        }

        public string FullName => _directory.FullName;

        public string Name { get; }

        public bool Exists => Directory.Exists(FullName);

        public bool HasFolders => Exists && _directory.EnumerateDirectories().Any();

        public IEnumerable<ILibraryFolder> GetFolders()
        {
            if (!Exists) return Enumerable.Empty<ILibraryFolder>();
            return _directory.EnumerateDirectories()
                .OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase)
                .Select(d => (ILibraryFolder)new LocalFolder(d.FullName, d.Name))
                .ToList();
        }

        public IEnumerable<ILibraryItem> GetItems(string searchFilter, string sortOrder, bool includeBlank = true)
        {
            return GetItems(searchFilter, sortOrder, includeBlank, null);
        }

        /// <summary>
        /// The folder's items whose name holds the search text (any case), sorted by "nameAsc",
        /// "nameDesc", "newToOld" or "oldToNew", with the Blank item first when asked for. Only the
        /// given extensions are listed when allowedExtensions is set.
        /// </summary>
        public IEnumerable<ILibraryItem> GetItems(string searchFilter, string sortOrder, bool includeBlank, IReadOnlyCollection<string> allowedExtensions)
        {
            var items = new List<ILibraryItem>();
            if (includeBlank)
                items.Add(new BlankItem());
            if (!Exists)
                return items;

            var files = _directory.EnumerateFiles()
                .Where(f => LibraryFactory.SupportedFileExtensions.Contains(f.Extension, StringComparer.OrdinalIgnoreCase))
                .Where(f => allowedExtensions == null || allowedExtensions.Contains(f.Extension, StringComparer.OrdinalIgnoreCase))
                .Where(f => string.IsNullOrEmpty(searchFilter) || f.Name.IndexOf(searchFilter, StringComparison.OrdinalIgnoreCase) >= 0);

            switch (sortOrder)
            {
                case "nameDesc":
                    files = files.OrderByDescending(f => f.Name, StringComparer.OrdinalIgnoreCase);
                    break;
                case "newToOld":
                    files = files.OrderByDescending(f => f.LastWriteTimeUtc);
                    break;
                case "oldToNew":
                    files = files.OrderBy(f => f.LastWriteTimeUtc);
                    break;
                default:
                    files = files.OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase);
                    break;
            }

            foreach (var file in files)
            {
                try
                {
                    items.Add(LibraryFactory.CreateItem(file.FullName));
                }
                catch (Exception)
                {
                    lock (_skipped) _skipped.Add(file.Name);
                }
            }

            return items;
        }

        public void ViewFolder()
        {
            if (Exists)
                System.Diagnostics.Process.Start("explorer.exe", $"\"{FullName}\"");
        }

        /// <summary>
        /// Tells the user which files the last listing skipped, then forgets them.
        /// </summary>
        public void WarnAboutSkippedItems()
        {
            string[] skipped;
            lock (_skipped)
            {
                skipped = _skipped.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
                _skipped.Clear();
            }

            if (skipped.Length > 0)
                ServiceRegistry.MessageService.HandleWarning($"These files in {Name} could not be listed: {string.Join(", ", skipped)}");
        }
    }
}
