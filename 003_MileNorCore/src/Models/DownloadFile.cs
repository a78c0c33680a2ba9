/*
 * Puts the account's download and update services behind IDownloadFile for a WinForms owner
 * window. The license manager supplies the key and version passed to ApplicationAPIService. The
 * folder map built in the constructor goes to the download form so it can place each category.
 * Checking, listing and installing are separate calls that share no state besides these fields.
 */
using Newtonsoft.Json;
using MileNor.Core.Activity;
using MileNor.Core.PlayEditing;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MileNor.Core.Models
{
    public class DownloadFile : IDownloadFile
    {
        private readonly ILicenseManager _licenseManager;
        private readonly Dictionary<string, string> folders;
        private readonly string downloadsFolder;
        private readonly IWin32Window _owner;

        public DownloadFile(ILicenseManager licenseManager, string downloadsFolder, string masterFolder, string templatesFolder, 
            string backgroundsFolder, string shapeLibraryFolder, string drawingLibraryFolder, IWin32Window owner)
        {
            _licenseManager = licenseManager;
            this.downloadsFolder = downloadsFolder;
            // Maps each download category to its target folder. "N/A" and "LANTATRAImport" both resolve
            // to downloadsFolder. Keys must stay distinct, because a collection initializer throws
            // on a duplicate key.
            folders = new Dictionary<string, string>() { 
                { "N/A", downloadsFolder },
                { "Library", masterFolder },
                { "Templates", templatesFolder },
                { "Backgrounds", backgroundsFolder },
                { "ShapeLibrary", shapeLibraryFolder },
                { "DrawingLibrary", drawingLibraryFolder },
                { "LANTATRAImport", downloadsFolder }
            };
            _owner = owner;

        }

        bool IDownloadFile.NewVersionAvailable()
        {
            bool retval = false;
            // No service call is made when the license manager has version checks turned off, and
            // a null reply from the service also counts as no new version.
            if (_licenseManager.CheckForNewVersion)
            {
                var checkVersion = ApplicationAPIService.CheckForNewVersion(_licenseManager.Key, _licenseManager.Version);
                if (checkVersion != null)
                {
                    retval = checkVersion.NewVersionAvailable;
                }
            }
            return retval;
        }

        List<PlayDiagramSettings> IDownloadFile.ShowDownloads()
        {
            using (var frm = new Forms.AccountDownloadForm())
            {
                frm.Cursor = Cursors.WaitCursor;
                frm.LicenseManager = _licenseManager;
                frm.Folders = folders;
                frm.Downloads = ApplicationAPIService.GetDownloads(_licenseManager.Key);
                frm.ShowDialog(_owner);
                // The result is read before the using block disposes the form, and it is whatever
                // the dialog left in PlayDiagramSettingsToAdd, however the user closed it.
                return frm.PlayDiagramSettingsToAdd;
            }
        }

        /// <summary>
        /// The update dialog shows the new version's notes; installing fetches the installer into the
        /// downloads folder and starts it.
        /// </summary>
        void IDownloadFile.InstallNewVersion()
        {
            var download = ApplicationAPIService.GetNewVersion(_licenseManager.Key);
            // A null reply from GetNewVersion means there is nothing to install; otherwise nothing
            // is downloaded unless ShowInstallUpdateForm returns true.
            if (download == null)
                MessageBox.Show(_owner, "There is no new version available.", "New Version");
            else if (Forms.InstallUpdateForm.ShowInstallUpdateForm(download))
            {
                // DownloadFile returns the path that Process.Start launches, so the download call
                // has already returned before the installer starts.
                System.Diagnostics.Process.Start(ApplicationAPIService.DownloadFile(_licenseManager.Key, downloadsFolder, download));
            }
        }

        
    }
}
