using System.Collections.Generic;

using MileNor.Core.Models;
using MileNor.Core.Models.Settings;

namespace MileNor.Core.Interfaces
{
    public interface IAddInSettings
    {
        string AddinSettingsFile { get; }
        MileNor.Core.Models.LibraryContainer Libraries { get; set; }
        Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets { get; }
        TemplateItemSettings TemplateItemSettings { get; set; }
        bool IsConfigured { get; }
        /// <summary>
        /// Try pattern: use the out settings only when the result is true for the given type.
        /// </summary>
        bool TryGetIntegrationDataSetting(string type, out IIntegrationDataSettings settings);
        bool SettingsMigrated { get; set; }
        bool LicenseMigrated { get; set; }
        string PalletColor { get; set; }
        string UserLogo { get; set; }
        bool ShowWhenNewVersionIsAvailable { get; set; }
        bool DebugLoggingEnabled { get; set; }

        void Save();

        /// <summary>
        /// AddLibraries takes entry paths while AddSettings takes library folders; both take a type
        /// and a base path.
        /// </summary>
        void AddLibraries(string type, string path, IEnumerable<string> entryPaths);

        void AddLibrary(string type, JALRITECLibrary library);
        
        void RemoveLibrary(string type, string name);

        void RenameLibrary(string type, string name, string newName);

        void UpdateLibraryOrder(string folderType, IEnumerable<JALRITECLibrary> data);

        void AddSettings(string type, string path, IEnumerable<string> libraryFolders);

        /// <summary>
        /// This property has no setter; SetHostEnvironment takes the same key and value shape as
        /// this dictionary.
        /// </summary>
        IDictionary<string, string> HostEnvironments { get; }

        /// <summary>LearnToWin's own API address; a setting so that runs and tests can point it at this machine.</summary>
        string LearnToWinAPIHost { get; }

        /// <summary>Two Minute Warning's API address (no host key of its own); a setting so that runs and tests can point it at this machine.</summary>
        string TwoMinuteWarningAPIHost { get; }

        void SetHostEnvironment(string hostKey, string environment);
    }
}
