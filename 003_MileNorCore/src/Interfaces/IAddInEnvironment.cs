using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MileNor.Core.Interfaces
{
    /// <summary>
    /// Host-environment contract.
    /// Provides office-app metadata, install-path discovery, internet availability,
    /// per-user email lookup, and a text-resource lookup (<see cref="AddText(string, string)"/> /
    /// <see cref="TryGetText(string, out string)"/>).
    /// </summary>
    public interface IAddInEnvironment
    {
        // ---- Office-application dispatch ----

        string OfficeApplication { get; }
        string OfficeVersion { get; }
        /// <summary>
        /// IWin32Window is the type Windows Forms accepts as the owner when showing a dialog or
        /// message box, so this handle can be passed there directly.
        /// </summary>
        IWin32Window OfficeHandle { get; }
        int OfficeApplicationType { get; }

        // ---- App identity ----

        string AppName { get; }
        string AppVersion { get; }
        string AppLogPath { get; }
        bool IsAutomationLaunch { get; }
        string AppAdxLoaderFile { get; }
        string AppAdxRegistratorFile { get; }
        string AppExecutingPath { get; }
        string AppDocumentsPath { get; }
        string AppLocalDataPath { get; }
        string AppTempPath { get; }
        string AppPrepareAndPresent { get; }
        string AppPrepareForOffline { get; }
        string CutupProjectsPath { get; }
        string CutupDefinitionsPath { get; }
        string CutupHierarchiesPath { get; }
        string UserDocumentsPath { get; }
        string AppLicensePath { get; }
        string AppLicenseFile { get; }

        // ---- Install-path discovery ----

        string DefaultInstallPath(string folderType);
        /// <summary>
        /// Optional-parameter defaults are taken from the type the caller compiles against. A call
        /// through this interface therefore passes false for create, whatever default an
        /// implementation declares.
        /// </summary>
        string GetValidLibraryPath(string path, bool create = false);
        string DefPlayEditorLibrariesPath { get; }
        string DefMasterLibraryPath { get; }
        string DefTemplatesPath { get; }
        string DefBackgroundsPath { get; }

        // ---- UI ----

        string PLayEditorDlgFilter { get; }

        // ---- Process / network ----

        void CloseApplicationByHwnd(IntPtr hWnd);
        /// <summary>
        /// The contract requires both an awaitable and a blocking check, so every implementation
        /// must supply both.
        /// </summary>
        Task<bool> IsInternetAvailableAsync();
        bool IsInternetAvailable();
        bool IsOfficeAppInstalledByProdId(string progId);
        bool TryGetUserEmail(out string email);

        // ---- Text resources ----

        /// <summary>
        /// Registers a text resource keyed by <paramref name="code"/>.
        /// </summary>
        void AddText(string code, string text);

        /// <summary>
        /// Looks up the text resource for <paramref name="code"/>. Returns false if the entry
        /// is missing.
        /// </summary>
        bool TryGetText(string code, out string text);
    }
}
