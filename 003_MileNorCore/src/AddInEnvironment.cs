/*
 * Describes the Office host that loaded the Playbook add-in and works out the add-in's folders
 * from it. Each public constructor reads the application's version and main window handle from a
 * PowerPoint or Visio object and passes them, with a fixed name and type, to the private
 * constructor, which stores them. Each folder property is computed again on every read by joining
 * the add-in folder name to a Windows special folder, the temp path or the executing assembly's
 * folder. Only the cutup folder properties create their folder. Network checks, the signed-in
 * Office account and a code-to-text table complete the class.
 */
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Structs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MileNor.Playbook.Addin
{
    /// <summary>
    /// The Playbook add-in's host environment: which Office application loaded it, the add-in's
    /// name and version, and its folders (documents, local data, licence, logs, temp), each
    /// named after the add-in's folder.
    /// </summary>
    public class AddInEnvironment : IAddInEnvironment
    {
        /// <summary>
        /// Text resources by code, filled through AddText. A repeated code replaces the earlier
        /// text instead of throwing.
        /// </summary>
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
        /// <summary>
        /// The same folder name goes under Documents, local and roaming application data, and the
        /// temp path. So with a name N, logs end up in LocalApplicationData\N\Logs.
        /// </summary>
        private readonly string _addInFolder;

        /// <summary>
        /// PowerPoint reports its main window through HWND.
        /// </summary>
        public AddInEnvironment(Microsoft.Office.Interop.PowerPoint._Application app, string appName, string appVersion, string addInFolder)
            : this(OfficeAppNames.PowerPoint, OfficeApplicationTypes.PowerPoint, app.Version, app.HWND, appName, appVersion, addInFolder)
        {
        }

        /// <summary>
        /// Visio reports its main window through WindowHandle32. Otherwise it takes the same path
        /// as the PowerPoint constructor.
        /// </summary>
        public AddInEnvironment(Microsoft.Office.Interop.Visio.Application app, string appName, string appVersion, string addInFolder)
            : this(OfficeAppNames.Visio, OfficeApplicationTypes.Visio, app.Version, app.WindowHandle32, appName, appVersion, addInFolder)
        {
        }

        private AddInEnvironment(string officeApplication, int officeApplicationType, string officeVersion, int hwnd, string appName, string appVersion, string addInFolder)
        {
            OfficeApplication = officeApplication;
            OfficeApplicationType = officeApplicationType;
            OfficeVersion = officeVersion;
            // The raw handle is wrapped so it can be passed wherever WinForms expects an
            // IWin32Window, for example as the owner of a dialog.
            OfficeHandle = new OfficeWindow(new IntPtr(hwnd));
            AppName = appName;
            AppVersion = appVersion;
            _addInFolder = addInFolder;
        }

        // ---- Office-application dispatch ----

        public string OfficeApplication { get; }
        public string OfficeVersion { get; }
        public IWin32Window OfficeHandle { get; }
        public int OfficeApplicationType { get; }

        // ---- App identity ----

        public string AppName { get; }
        public string AppVersion { get; }
        /// <summary>
        /// Under local, not roaming, application data. The folder is not created here.
        /// </summary>
        public string AppLogPath => Path.Combine(AppLocalDataPath, "Logs");

        /// <summary>
        /// Office started by another program (automation or an embedded object) passes
        /// /automation or -Embedding on its command line.
        /// </summary>
        public bool IsAutomationLaunch => Environment.GetCommandLineArgs().Skip(1)
            .Any(a => a.TrimStart('/', '-').Equals("automation", StringComparison.OrdinalIgnoreCase)
                   || a.TrimStart('/', '-').Equals("embedding", StringComparison.OrdinalIgnoreCase));

        public string AppAdxLoaderFile => Path.Combine(AppExecutingPath, "adxloader.dll");
        public string AppAdxRegistratorFile => Path.Combine(AppExecutingPath, "adxregistrator.exe");
        /// <summary>
        /// The folder of the assembly that holds this class. The loader and registrator files are
        /// expected beside it.
        /// </summary>
        public string AppExecutingPath => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public string AppDocumentsPath => Path.Combine(UserDocumentsPath, _addInFolder);
        /// <summary>
        /// Local application data stays on the machine. The licence folder below uses roaming
        /// ApplicationData instead.
        /// </summary>
        public string AppLocalDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _addInFolder);
        public string AppTempPath => Path.Combine(Path.GetTempPath(), _addInFolder);
        public string AppPrepareAndPresent => Path.Combine(AppDocumentsPath, "PrepareAndPresent");
        public string AppPrepareForOffline => Path.Combine(AppDocumentsPath, "Offline");
        // The cutup stores read and write their folders without looking for them first: each is made on first use.
        public string CutupProjectsPath => Directory.CreateDirectory(Path.Combine(AppDocumentsPath, "Cutups", "Projects")).FullName;
        public string CutupDefinitionsPath => Directory.CreateDirectory(Path.Combine(AppDocumentsPath, "Cutups", FolderTypes.CutupDefinitions)).FullName;
        public string CutupHierarchiesPath => Directory.CreateDirectory(Path.Combine(AppDocumentsPath, "Cutups", "Hierarchies")).FullName;
        public string UserDocumentsPath => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        /// <summary>
        /// The licence sits in roaming ApplicationData, apart from the local data and logs.
        /// </summary>
        public string AppLicensePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), _addInFolder);
        public string AppLicenseFile => Path.Combine(AppLicensePath, "license.lic");

        // ---- Install-path discovery ----

        public string DefaultInstallPath(string folderType) => Path.Combine(AppDocumentsPath, folderType);

        /// <summary>
        /// The path itself when it exists (or is created), else its nearest existing parent, else
        /// the user's documents folder.
        /// </summary>
        public string GetValidLibraryPath(string path, bool create = false)
        {
            // A null or empty path falls back to Documents at once. GetDirectoryName is never
            // called on it.
            if (string.IsNullOrEmpty(path))
                return UserDocumentsPath;
            // With create set, a missing folder is made first, so the loop below returns the path
            // itself.
            if (!Directory.Exists(path) && create)
                Directory.CreateDirectory(path);
            // Walks up one level at a time. For example, with only C:\a present, C:\a\b\c is
            // tried, then C:\a\b, then C:\a, which is returned. A root that does not exist yields
            // null from GetDirectoryName and ends the loop.
            for (var dir = path; !string.IsNullOrEmpty(dir); dir = Path.GetDirectoryName(dir))
            {
                if (Directory.Exists(dir))
                    return dir;
            }
            return UserDocumentsPath;
        }

        /// <summary>
        /// Each default install folder is a subfolder of the add-in's Documents folder. None is
        /// created here.
        /// </summary>
        public string DefPlayEditorLibrariesPath => DefaultInstallPath("PlayEditor");
        public string DefMasterLibraryPath => DefaultInstallPath(FolderTypes.Library);
        public string DefTemplatesPath => DefaultInstallPath(FolderTypes.Templates);
        public string DefBackgroundsPath => DefaultInstallPath(FolderTypes.Backgrounds);

        // ---- UI ----

        public string PLayEditorDlgFilter => OfficeApplicationType == OfficeApplicationTypes.Visio
            ? "Visio Drawings (*.vsdx)|*.vsdx"
            : "PowerPoint Presentations (*.pptx)|*.pptx";

        // ---- Process / network ----

        public void CloseApplicationByHwnd(IntPtr hWnd) => ApplicationHelper.CloseApplicationByHwnd(hWnd);

        /// <summary>
        /// Runs the check on the thread pool so callers can await it.
        /// </summary>
        public Task<bool> IsInternetAvailableAsync() => Task.Run(IsInternetAvailable);

        /// <summary>
        /// GetIsNetworkAvailable only reports whether some network interface is up. It does not
        /// test whether any host can be reached.
        /// </summary>
        public bool IsInternetAvailable() => NetworkInterface.GetIsNetworkAvailable();

        public bool IsOfficeAppInstalledByProdId(string progId) => ApplicationHelper.IsOfficeAppInstalledByProgId(progId);

        /// <summary>
        /// The e-mail address of the account signed in to Office, from Office's identity keys.
        /// </summary>
        public bool TryGetUserEmail(out string email)
        {
            // Stays null when the Identities key is missing. When the method returns false, email
            // is null or empty.
            email = null;
            using (var identities = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\16.0\Common\Identity\Identities"))
            {
                // A missing key yields an empty array, so the loop does not run.
                foreach (var name in identities?.GetSubKeyNames() ?? new string[0])
                {
                    using (var identity = identities.OpenSubKey(name))
                    {
                        // The first identity, in GetSubKeyNames order, with a non-empty
                        // EmailAddress wins.
                        email = identity?.GetValue("EmailAddress") as string;
                        if (!string.IsNullOrEmpty(email))
                            return true;
                    }
                }
            }
            return false;
        }

        // ---- Text resources ----

        public void AddText(string code, string text) => _texts[code] = text;

        /// <summary>
        /// False for a code never passed to AddText. In that case text is null.
        /// </summary>
        public bool TryGetText(string code, out string text) => _texts.TryGetValue(code, out text);

        /// <summary>
        /// Only carries the handle. It neither owns nor closes the window.
        /// </summary>
        private class OfficeWindow : IWin32Window
        {
            public OfficeWindow(IntPtr handle) => Handle = handle;

            public IntPtr Handle { get; }
        }
    }
}
