using MileNor.Core.Activity;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// The account's downloads (templates, backgrounds, libraries, LANTATRA import styles, installers): the
    /// ticked ones are fetched into the folder of their category (Folders by FolderType, else "N/A"); an
    /// installer is started, a zip unpacked there, and LANTATRA import styles are handed back in
    /// PlayDiagramSettingsToAdd. Written from DownloadFile's calls; no file held it.
    /// </summary>
    public class AccountDownloadForm : Form
    {
        /// <summary>
        /// Folder type of downloads whose JSON file holds LANTATRA import styles.
        /// </summary>
        private const string LANTATRAImport = "LANTATRAImport";

        private readonly CheckedListBox listDownloads = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, DisplayMember = "Name" };
        private readonly TextBox textDescription = new TextBox { Dock = DockStyle.Bottom, Height = 80, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly Button buttonDownload = new Button { Text = "Download", Width = 90 };
        private readonly Button buttonClose = new Button { Text = "Close", Width = 90, DialogResult = DialogResult.Cancel };

        public AccountDownloadForm()
        {
            Text = "Account Downloads";
            Width = 480;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(buttonClose);
            buttons.Controls.Add(buttonDownload);
            Controls.Add(listDownloads);
            Controls.Add(textDescription);
            Controls.Add(buttons);
            CancelButton = buttonClose;

            // The description follows the highlighted item, not the ticked ones.
            listDownloads.SelectedIndexChanged += (s, e) => textDescription.Text = (listDownloads.SelectedItem as DownloadLink)?.Description;
            buttonDownload.Click += (s, e) => DownloadChecked();
            Shown += (s, e) => Cursor = Cursors.Default;
        }

        public ILicenseManager LicenseManager { get; set; }

        /// <summary>
        /// The target folder of each download category.
        /// </summary>
        public Dictionary<string, string> Folders { get; set; }

        public IEnumerable<DownloadLink> Downloads
        {
            set
            {
                listDownloads.Items.Clear();
                // A null value just empties the list.
                listDownloads.Items.AddRange((value ?? Enumerable.Empty<DownloadLink>()).Cast<object>().ToArray());
            }
        }

        /// <summary>
        /// The LANTATRA import styles downloaded, to add to the settings.
        /// </summary>
        public List<PlayDiagramSettings> PlayDiagramSettingsToAdd { get; } = new List<PlayDiagramSettings>();

        private void DownloadChecked()
        {
            // Copied first because unticking items inside the loop changes CheckedItems.
            var downloads = listDownloads.CheckedItems.Cast<DownloadLink>().ToList();
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (var download in downloads)
                {
                    // A download with no folder type, or an unknown one, goes to "N/A". If Folders
                    // lacks that key, the lookup throws and the run stops.
                    var folder = download.FolderType != null && Folders.TryGetValue(download.FolderType, out var categoryFolder) ? categoryFolder : Folders["N/A"];
                    var filename = ApplicationAPIService.DownloadFile(LicenseManager.Key, folder, download);
                    var extension = Path.GetExtension(filename).ToLower();
                    // Installers are started and not waited for, and the loop goes on.
                    if (extension == ".msi" || extension == ".exe")
                    {
                        Process.Start(filename);
                    }
                    else if (extension == ".zip")
                    {
                        ExtractZip(filename, folder);
                    }
                    else if (download.FolderType == LANTATRAImport && extension == ".json")
                    {
                        PlayDiagramSettingsToAdd.AddRange(JsonConvert.DeserializeObject<List<PlayDiagramSettings>>(File.ReadAllText(filename)));
                    }
                    // Unticked only after the file is handled. After a failure, the failed item
                    // and those not yet reached stay ticked.
                    listDownloads.SetItemChecked(listDownloads.Items.IndexOf(download), false);
                }
                // The count is of all ticked items. It is shown only when every one succeeded.
                MessageHandler.HandleInformation("Downloads", $"Downloaded {downloads.Count} file(s).");
            }
            catch (Exception ex)
            {
                // The first failure stops the remaining downloads. Styles read before it stay in
                // PlayDiagramSettingsToAdd.
                MessageHandler.HandleException("Downloads", "The download failed.", ex, true, null);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Unpacks the zip into the folder, overwriting files of the same name; an entry that would
        /// land outside the folder is refused.
        /// </summary>
        private static void ExtractZip(string filename, string folder)
        {
            // The trailing separator stops "C:\Dl2\x" from passing as inside "C:\Dl".
            var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (var zip = ZipFile.OpenRead(filename))
            {
                // Entries with an empty Name are folder entries. Folders are made from the file
                // paths instead.
                foreach (var entry in zip.Entries.Where(x => !string.IsNullOrEmpty(x.Name)))
                {
                    // GetFullPath resolves ".." so the prefix test sees the real target.
                    var target = Path.GetFullPath(Path.Combine(folder, entry.FullName));
                    // Earlier entries stay extracted when a later one is refused.
                    if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                        throw new IOException("Zip entry '" + entry.FullName + "' lies outside the download folder.");
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
        }
    }
}
