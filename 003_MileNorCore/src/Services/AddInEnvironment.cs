using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Structs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MileNor.Core.Services
{
    /// <summary>
    /// The host environment of an add-in: which Office application loaded it (PowerPoint or Visio),
    /// the add-in's name, version and folder, and the per-user folders derived from the name.
    /// </summary>
    public class AddInEnvironment : IAddInEnvironment
    {
        private readonly Func<int> _officeHwnd;
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public AddInEnvironment(Microsoft.Office.Interop.PowerPoint._Application app, string appName, string appVersion, string appFolder)
            : this("PowerPoint", OfficeApplicationTypes.PowerPoint, app.Version, () => app.HWND, appName, appVersion, appFolder,
                   "PowerPoint Presentations (*.pptx)|*.pptx")
        {
        }

        public AddInEnvironment(Microsoft.Office.Interop.Visio.IVApplication app, string appName, string appVersion, string appFolder)
            : this("Visio", OfficeApplicationTypes.Visio, app.Version, () => app.WindowHandle32, appName, appVersion, appFolder,
                   "Visio Drawings (*.vsdx)|*.vsdx")
        {
        }

        private AddInEnvironment(string officeApplication, int officeApplicationType, string officeVersion, Func<int> officeHwnd,
            string appName, string appVersion, string appFolder, string playEditorDlgFilter)
        {
            OfficeApplication = officeApplication;
            OfficeApplicationType = officeApplicationType;
            OfficeVersion = officeVersion;
            _officeHwnd = officeHwnd;
            AppName = appName;
            AppVersion = appVersion;
            AppExecutingPath = appFolder;
            PLayEditorDlgFilter = playEditorDlgFilter;
        }

        // ---- Office-application dispatch ----

        public string OfficeApplication { get; }
        public string OfficeVersion { get; }
        /// <summary>
        /// Read on each call, since the host's main window can change while it runs.
        /// </summary>
        public IWin32Window OfficeHandle => new WindowWrapper(_officeHwnd());
        public int OfficeApplicationType { get; }

        // ---- App identity ----

        public string AppName { get; }
        public string AppVersion { get; }
        public string AppExecutingPath { get; }

        /// <summary>
        /// Office started through automation (not by the user) carries these switches on its
        /// command line.
        /// </summary>
        public bool IsAutomationLaunch => Environment.GetCommandLineArgs()
            .Any(arg => arg.Equals("/automation", StringComparison.OrdinalIgnoreCase) || arg.Equals("-Embedding", StringComparison.OrdinalIgnoreCase));

        public string AppAdxLoaderFile => Path.Combine(AppExecutingPath, "adxloader.dll");
        public string AppAdxRegistratorFile => Path.Combine(AppExecutingPath, "adxregistrator.exe");
        public string UserDocumentsPath => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public string AppDocumentsPath => Path.Combine(UserDocumentsPath, AppName);
        public string AppLocalDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MileNor", AppName);
        public string AppTempPath => Path.Combine(Path.GetTempPath(), AppName);
        public string AppLogPath => Path.Combine(AppLocalDataPath, "Logs");
        public string AppLicensePath => Path.Combine(AppLocalDataPath, "License");
        public string AppLicenseFile => Path.Combine(AppLicensePath, "license.dat");
        public string AppPrepareAndPresent => Path.Combine(AppDocumentsPath, "PrepareAndPresent");
        public string AppPrepareForOffline => Path.Combine(AppDocumentsPath, "Offline");
        public string CutupProjectsPath => Path.Combine(AppDocumentsPath, "CutupProjects");
        public string CutupDefinitionsPath => Path.Combine(AppDocumentsPath, "CutupDefinitions");
        public string CutupHierarchiesPath => Path.Combine(AppDocumentsPath, "CutupHierarchies");

        // ---- Install-path discovery ----

        /// <summary>
        /// Each download folder type has its own folder under the add-in's documents folder.
        /// </summary>
        public string DefaultInstallPath(string folderType) => Path.Combine(AppDocumentsPath, folderType);

        /// <summary>
        /// The path itself when it exists (or is created); otherwise its nearest existing parent,
        /// and the user's documents folder when none exists.
        /// </summary>
        public string GetValidLibraryPath(string path, bool create = false)
        {
            if (string.IsNullOrEmpty(path)) return UserDocumentsPath;
            if (!Directory.Exists(path) && create) Directory.CreateDirectory(path);

            string folder = path;
            while (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                folder = Path.GetDirectoryName(folder);
            return string.IsNullOrEmpty(folder) ? UserDocumentsPath : folder;
        }

        public string DefPlayEditorLibrariesPath => DefaultInstallPath("PlayEditorLibraries");
        public string DefMasterLibraryPath => DefaultInstallPath("Library");
        public string DefTemplatesPath => DefaultInstallPath("Templates");
        public string DefBackgroundsPath => DefaultInstallPath("Backgrounds");

        // ---- UI ----

        public string PLayEditorDlgFilter { get; }

        // ---- Process / network ----

        public void CloseApplicationByHwnd(IntPtr hWnd) => ApplicationHelper.CloseApplicationByHwnd(hWnd);

        public Task<bool> IsInternetAvailableAsync() => Task.Run(() => IsInternetAvailable());

        public bool IsInternetAvailable() => NetworkInterface.GetIsNetworkAvailable();

        public bool IsOfficeAppInstalledByProdId(string progId) => ApplicationHelper.IsOfficeAppInstalledByProdId(progId);

        /// <summary>
        /// The email of the Office account signed in on this machine, from Office's identity
        /// entries in the registry.
        /// </summary>
        public bool TryGetUserEmail(out string email)
        {
            email = null;
            using (var identities = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\16.0\Common\Identity\Identities"))
            {
                if (identities == null) return false;
                foreach (string name in identities.GetSubKeyNames())
                {
                    using (var identity = identities.OpenSubKey(name))
                    {
                        email = identity?.GetValue("EmailAddress") as string;
                        if (!string.IsNullOrEmpty(email)) return true;
                    }
                }
            }
            return false;
        }

        // ---- Text resources ----

        public void AddText(string code, string text) => _texts[code] = text;

        public bool TryGetText(string code, out string text) => _texts.TryGetValue(code, out text);
    }
}
