/*
 * Opens the message-log dialog, either for a plain log send or for an exception with an optional
 * payload; both interface methods go through SendInternal. The dialog is filled from the playbook
 * controller and the license manager as they stand at the moment of the call.
 */
using MileNor.Core.Forms;
using System;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Core.Models
{
    public class LogMessage : ILogMessage
    {
        readonly IPlayBookController _playBookController;
        private readonly ILicenseManager _licenseManager;
        private readonly string _logPath;
        private readonly string _settingsFilePath;
        private readonly IWin32Window _owner;

        public LogMessage(IPlayBookController playBookController, ILicenseManager licenseManager, string logPath, string settingsFilePath, IWin32Window owner)
        {
            _playBookController = playBookController;
            _licenseManager = licenseManager;
            _logPath = logPath;
            _settingsFilePath = settingsFilePath;
            _owner = owner;
        }

        void ILogMessage.SendLog()
        {
            SendInternal();
        }

        void ILogMessage.SendException(Exception ex, string payload)
        {

            SendInternal(ex, payload);
        }

        /// <summary>
        /// SendLog leaves ex and payload at their null defaults, so in that case the form is built
        /// with a null exception.
        /// </summary>
        private void SendInternal(Exception ex = null, string payload = null)
        {
            using (var frm = new MessageLogForm(ex))
            {
                frm.LogPath = _logPath;
                frm.SettingsFilePath = _settingsFilePath;
                // Template is null when no template is selected, because of the null-conditional
                // access.
                frm.Template = _playBookController.SelectedTemplate?.Filename;
                // Calls GetFileNames with null and false and copies the result into an array for
                // the form.
                frm.PlayBookFiles = _playBookController.GetFileNames(null, false).ToArray();
                frm.AppId = _licenseManager.AppId;
                frm.Version = _licenseManager.Version;
                frm.InstallFolder = _licenseManager.InstallFolder;
                frm.Key = _licenseManager.Key;
                frm.Email = _licenseManager.GetLicenseEmail();
                frm.Payload = payload;
                frm.ShowDialog();
            }
        }
    }
}
