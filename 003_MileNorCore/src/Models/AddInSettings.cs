/*
 * Holds the add-in's persisted settings and the library folders grouped by type string. The
 * abstract AddInSettings class stores the settings values. Derived classes supply saving, column
 * sets, configuration state and settings registration. SetOfficeType must run before the settings
 * file path is read, because it fills static fields that every instance shares. Each interface
 * method that changes libraries first updates the LibraryContainer, then raises LibraryChanged
 * with that type's current list, then calls Save. JALRITECLibrary pairs a display name with a
 * folder path, and the remaining small types carry event data, combo box entries and grid
 * indicator metadata.
 */
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Interface members are implemented explicitly and forward to public, protected or abstract
    /// members, so derived classes change behaviour by overriding those members rather than the
    /// interface ones.
    /// </summary>
    public abstract class AddInSettings : IAddInSettings
    {
        /// <summary>
        /// The office type fills the placeholder, so "Word" gives "settings.Word.json".
        /// </summary>
        protected const string _settingsFileFormat = "settings.{0}.json";
        /// <summary>
        /// Static, so every instance and subclass sees one path; it stays null until SetOfficeType
        /// runs.
        /// </summary>
        private static string _addinSettingsFile;
        private static string _officeType;

        public bool SettingsMigrated { get; set; } = false;
        public bool LicenseMigrated { get; set; } = false;
        public bool CutupDefinitionsMigrated { get; set; } = false;
        /// <summary>
        /// Starts as an empty container, so library calls work on a new instance without a null
        /// check.
        /// </summary>
        public LibraryContainer Libraries { get; set; } = new LibraryContainer();
        public TemplateItemSettings TemplateItemSettings { get; set; } = new TemplateItemSettings();
        public string PalletColor { get; set; } = "#CCE18C";
        public string UserLogo { get; set; } = null;
        public bool ShowWhenNewVersionIsAvailable { get; set; } = true;
        public bool DebugLoggingEnabled { get; set; } = false;
        /// <summary>
        /// Per SetHostEnvironment, a key is present only for a non-production override; an absent
        /// key means production.
        /// </summary>
        public Dictionary<string, string> HostEnvironments { get; set; } = new Dictionary<string, string>();
        public string LearnToWinAPIHost { get; set; } = "https://api-v2.learntowin.us/api/coach";
        public string TwoMinuteWarningAPIHost { get; set; } = "http://localhost:7302/api";

        string IAddInSettings.AddinSettingsFile => _addinSettingsFile;
        protected static string AddinSettingsFile => _addinSettingsFile;
        public static string OfficeType => _officeType;

        public static void SetOfficeType(string officeType)
        {
            _officeType = officeType;
            // The file sits in the folder of the executing assembly, so with the assembly in
            // folder X and officeType "Excel" the path is X combined with "settings.Excel.json".
            _addinSettingsFile = Path.Combine( Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), string.Format(_settingsFileFormat, officeType));
        }
        /// <summary>
        /// Calls the derived AddInColumnSets on every read rather than caching a value.
        /// </summary>
        Dictionary<string, List<JALRITECColumnSet>> IAddInSettings.AddInColumnSets => AddInColumnSets();
        bool IAddInSettings.IsConfigured => IsConfigured;

        IDictionary<string, string> IAddInSettings.HostEnvironments => HostEnvironments;
        string IAddInSettings.LearnToWinAPIHost => LearnToWinAPIHost;
        string IAddInSettings.TwoMinuteWarningAPIHost => TwoMinuteWarningAPIHost;

        /// <summary>
        /// A blank or whitespace key returns without saving. An environment of "prod" in any case,
        /// or a blank one, removes the key's override, and any other value stores it. For example,
        /// ("api", "dev") adds an entry and a later ("api", "PROD") removes it. Every exception in
        /// the body, including one from Save, is discarded, so the caller gets no failure signal.
        /// </summary>
        void IAddInSettings.SetHostEnvironment(string hostKey, string environment)
        {
            if (string.IsNullOrWhiteSpace(hostKey))
            {
                return;
            }

            try
            {
                // The property has a public setter and can hold null, so it is recreated before
                // use.
                if (HostEnvironments == null)
                {
                    HostEnvironments = new Dictionary<string, string>();
                }

                // Persist overrides only off the production environment
                if (string.IsNullOrWhiteSpace(environment) ||
                    string.Equals(environment, "prod", StringComparison.OrdinalIgnoreCase))
                {
                    HostEnvironments.Remove(hostKey);
                }
                else
                {
                    HostEnvironments[hostKey] = environment;
                }

                // Saves on both branches, including when Remove found no key.
                Save();
            }
            catch
            {
            }
        }
        public abstract void Save();
        protected abstract Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets();
        
        /// <summary>
        /// Handlers receive the folder type and that type's library list as it stands after the
        /// change.
        /// </summary>
        public event EventHandler<LibraryChangeEventArgs> LibraryChanged;
        public void NotifyLibraryChanged(string folderType)
        {
            // Raises the event without saving. An unknown folder type yields an empty list instead
            // of an exception.
            LibraryChanged?.Invoke(this, new LibraryChangeEventArgs(folderType, Libraries[folderType] ) );
        }
        void IAddInSettings.AddLibrary(string type, JALRITECLibrary library)
        {
            // Order matters: the container is updated first, so listeners get the new list, and
            // Save runs last, so the file is written only after handlers return.
            Libraries.AddLibrary(type, library);
            LibraryChanged?.Invoke(this, new LibraryChangeEventArgs(type, Libraries[type] ));
            Save();
        }
        void IAddInSettings.RenameLibrary(string type, string name, string newName)
        {
            Libraries.RenameLibrary(type,name, newName);
            // The derived hook runs after the rename and before listeners are told, so subclass
            // state can be brought in line first.
            OnLibraryRenamed(type, name, newName); // Hook for derived classes
            LibraryChanged?.Invoke(this, new LibraryChangeEventArgs(type, Libraries[type]));
            Save();
        }
        void IAddInSettings.AddLibraries(string type, string path, IEnumerable<string> entryPaths)
        {
            Libraries.AddLibraries(type, path, entryPaths);
            LibraryChanged?.Invoke(this, new LibraryChangeEventArgs(type, Libraries[type] ));
            Save();
        }

        void IAddInSettings.RemoveLibrary(string type, string name)
        {
            Libraries.RemoveLibrary(type, name);
            LibraryChanged?.Invoke(this, new LibraryChangeEventArgs(type, Libraries[type] ));
            Save();
        }
        void IAddInSettings.UpdateLibraryOrder(string folderType, IEnumerable<JALRITECLibrary> data)
        {
            // The event and Save still run when the type is unknown, even though the container is
            // left unchanged.
            Libraries.UpdateLibraryOrder(folderType, data);
            LibraryChanged?.Invoke(this, new LibraryChangeEventArgs(folderType, Libraries[folderType]));
            Save();
        }

        void IAddInSettings.AddSettings(string type, string path, IEnumerable<string> libraryFolders)
        {
            AddSettings(type, path, libraryFolders);
        }
        public abstract void AddSettings(string type, string path, IEnumerable<string> libraryFolders);

        bool IAddInSettings.TryGetIntegrationDataSetting(string type, out IIntegrationDataSettings settings)
        {
            return TryGetIntegrationDataSetting(type, out settings);
        }
        /// <summary>
        /// The base answer is always false with a null result; derived classes override this to
        /// supply data.
        /// </summary>
        protected virtual bool TryGetIntegrationDataSetting(string type, out IIntegrationDataSettings settings)
        {
            // if not implemented in derived class...
            settings = null;
            return false;
        }
        protected abstract bool IsConfigured { get; }
        // Define the hook
        protected virtual void OnLibraryRenamed(string type, string oldName, string newName)
        {
            // Default implementation - do nothing
        }
    }
    /// <summary>
    /// Maps each type string to an ordered list of libraries; this is the shape that gets persisted
    /// with the settings.
    /// </summary>
    public class LibraryContainer
    {
        public Dictionary<string, List<JALRITECLibrary>> Libraries { get; set; } = new Dictionary<string, List<JALRITECLibrary>>();
        public List<JALRITECLibrary> this[string key]
        {
            // An unknown key yields a new empty list that is not stored, so adding to it leaves
            // the container unchanged.
            get => Libraries.ContainsKey(key) ? Libraries[key] : new List<JALRITECLibrary>();
        }
        /// <summary>
        /// True once any type key exists, even if that key's list is empty.
        /// </summary>
        public bool HasLibraries => Libraries.Any();
        public void AddLibrary(string type, JALRITECLibrary library)
        {
            // Creates the type's list on first use.
            if (!Libraries.ContainsKey(type))
            {
                Libraries[type] = new List<JALRITECLibrary>();
            }
            // Check if library with same path already exists
            if (!Libraries[type].Any(lib => !string.IsNullOrWhiteSpace(lib.Path) && lib.Path.Equals(library.Path, StringComparison.OrdinalIgnoreCase)))
            {
                // Skipped when an existing entry has a non-blank path equal to the new one
                // ignoring case, so "Plays" and "plays" count as one folder. Entries with blank
                // paths never block an add.
                Libraries[type].Add(library);
            }
        }
        public void AddLibraries(string type, string path, IEnumerable<string> entryPaths)
        {
            // Each entry is combined with the base path. Only folders that exist and directly
            // contain at least one file are added, and subfolders are not searched.
            foreach (var entryPath in entryPaths)
            {
                string folderPath = Path.Combine(path, entryPath);
                if (!string.IsNullOrEmpty(folderPath) && Directory.Exists(folderPath))
                {
                    if (Directory.EnumerateFiles(folderPath).Any()) // only add non-empty folders
                    {
                        // The display name is the entry path with either separator turned into a
                        // space, so "Offense/Run" becomes "Offense Run". Duplicate paths are
                        // filtered by AddLibrary.
                        AddLibrary(type, new JALRITECLibrary { Name = entryPath.Replace(Path.DirectorySeparatorChar.ToString(), " ").Replace(Path.AltDirectorySeparatorChar.ToString(), " "), Path = folderPath });
                    }
                }
            }
        }
        public void RemoveLibrary(string type, string name)
        {
            if (Libraries.ContainsKey(type))
            {
                // Removes every entry whose name matches ignoring case; an unknown type does
                // nothing.
                Libraries[type].RemoveAll(lib => lib.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            }
        }
        internal void RenameLibrary(string type, string name, string newName)
        {
            if (Libraries.ContainsKey(type))
            {
                // Only the first case-insensitive name match is renamed.
                var library = Libraries[type].FirstOrDefault(lib => lib.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (library != null)
                {
                    library.Name = newName;
                }
            }
        }
        internal void UpdateLibraryOrder(string type, IEnumerable<JALRITECLibrary> data)
        {
            if (Libraries.ContainsKey(type))
            {
                // Replaces the list with a copy of the given sequence in its order; an unknown
                // type is ignored rather than created.
                Libraries[type] = data.ToList();
            }
        }
    }
    public class JALRITECLibrary
    {
        public string Name { get; set; }
        public string Path { get; set; }

        public string LibraryType { get; set; } = "Local";
        public JALRITECLibrary()
        {
        }

        public JALRITECLibrary(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Path cannot be null or empty.", nameof(path));
            }
            // The name is the last segment after either separator, so "a/b/c" gives "c", while a
            // trailing separator gives an empty name.
            var splits = path.Split(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            Name = splits.Last();
            Path = path;
        }
        public override string ToString()
        {
            // Returns the name, which is what list-bound controls display.
            return Name;
        }
    }
    public class LibraryChangeEventArgs : EventArgs
    {
        public LibraryChangeEventArgs(string folderType, IEnumerable<JALRITECLibrary> libraryFolders)
        {
            FolderType = folderType;
            LibraryFolders = libraryFolders;
        }
    
        public string FolderType { get; private set; }
        public IEnumerable<JALRITECLibrary> LibraryFolders { get; private set; }
    }

    public class ComboBoxItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Key holds the identifier and Value the display text, which ToString returns for list
        /// controls.
        /// </summary>
        public ComboBoxItem(string key, string value)
        {
            Key = key;
            Value = value;
        }
        public override string ToString()
        {
            return Value;
        }

        public static List<ComboBoxItem> FromDictionary(Dictionary<string,string> dict)
        {
            // Builds one item per entry in the dictionary's enumeration order.
            return dict.Select(x => new ComboBoxItem(x.Key, x.Value)).ToList();
        }
    }
    /// <summary>
    /// Represents an indicator definition displayed in a grid view, including column name, caption, and visual representation.
    /// </summary>
    /// <remarks>Use this class to configure indicator metadata for grid columns, specifying the column name,
    /// caption, display width, data type, and optional image for each indicator. This can be used to dynamically generate
    /// or customize grid column behaviors and appearances in data presentation scenarios.</remarks>
    public class GridIndicator
    {
        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        public string ColumnName { get; set; }
        /// <summary>
        /// Gets or sets the caption associated with the current object.
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// Gets or sets the width, in pixels, of the control or element.
        /// </summary>
        public int Width { get; set; } = 30;
        /// <summary>
        /// Gets or sets the data type associated with the current instance.
        /// </summary>
        public Type DataType { get; set; } = typeof(string);
        /// <summary>
        /// Gets or sets the size, in pixels, of the SVG icon.
        /// </summary>
        public System.Drawing.Size SvgSize { get; set; } = new System.Drawing.Size(20, 20);
        /// <summary>
        /// Gets or sets the SVG image used for rendering vector graphics.
        /// </summary>
        public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }
        /// <summary>
        /// Gets or sets the image displayed by the control.
        /// </summary>
        public System.Drawing.Image Image { get; set; }
    }
}
