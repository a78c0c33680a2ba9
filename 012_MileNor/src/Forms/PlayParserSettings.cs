/*
 * Builds its tabs from the settings type. Routes gets only the route grid, Play and PlayGAE get
 * Play and Parser tabs, and PlayGAE adds the Go Army Edge tab. The bottom panel depends on
 * perPlay: the folder and page fields appear only for an export, and Clear only for a play. Each
 * settings setter stores a JSON copy and points its grid at it, so grid edits change only the
 * copy, which the getters return after OK. AvailableLayers and ParserSettings both call
 * CheckIgnoredLayers, so the layer checks come out right whichever is set first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.PlayParser;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using Newtonsoft.Json;

namespace MileNor.Forms
{
    /// <summary>
    /// Which settings the play settings dialog edits: the play and parser settings of a StatusPro or
    /// JALRITEC export, those with the Go Army Edge settings, or a play's receiver routes.
    /// </summary>
    public enum SettingsType
    {
        Play,
        PlayGAE,
        Routes
    }

    /// <summary>
    /// Edits the play, parser and (for Go Army Edge) GAE settings of an export, or the ones stored on one play.
    /// For an export it also takes the folder and the pages to export; for a play it offers Clear, which drops
    /// the play's own settings. Edits are made on copies, so Cancel leaves the caller's objects as they were.
    /// Written from the add-in module's calls; no file of the project held it.
    /// </summary>
    public class PlayParserSettings : Form
    {
        private readonly SettingsType settingsType;
        private readonly bool perPlay;
        private readonly PropertyGrid gridPlay = new PropertyGrid { Dock = DockStyle.Fill };
        private readonly PropertyGrid gridParser = new PropertyGrid { Dock = DockStyle.Fill };
        private readonly PropertyGrid gridGAE = new PropertyGrid { Dock = DockStyle.Fill };
        private readonly PropertyGrid gridRoutes = new PropertyGrid { Dock = DockStyle.Fill };
        /// <summary>
        /// Lists the layer names from AvailableLayers; its checks mirror the parser settings'
        /// IgnoreLayers until Accept writes them back.
        /// </summary>
        private readonly CheckedListBox listIgnoreLayers = new CheckedListBox { Dock = DockStyle.Bottom, Height = 80, CheckOnClick = true };
        private readonly TextBox textBoxExportFolder = new TextBox { Width = 300 };
        private readonly TextBox textBoxPages = new TextBox { Width = 120 };
        private readonly Label labelPages = new Label { AutoSize = true };
        /// <summary>
        /// Each field below is null until its setter runs, and then holds a copy or a new default
        /// object.
        /// </summary>
        private PlaySettings playSettings;
        private ParserSettings parserSettings;
        private GAESettings gaeSettings;
        private WRSettings wrSettings;
        private IEnumerable<string> availableLayers = new List<string>();

        public PlayParserSettings(SettingsType settingsType, bool perPlay)
        {
            this.settingsType = settingsType;
            this.perPlay = perPlay;

            Size = new Size(520, 600);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var tabs = new TabControl { Dock = DockStyle.Fill };
            if (settingsType == SettingsType.Routes)
            {
                // The collection initializer calls Controls.Add with the grid.
                tabs.TabPages.Add(new TabPage("Routes") { Controls = { gridRoutes } });
            }
            else
            {
                tabs.TabPages.Add(new TabPage("Play") { Controls = { gridPlay } });
                var parserPage = new TabPage("Parser");
                // The grid is added before the two bottom-docked controls, so it fills what they
                // leave.
                parserPage.Controls.Add(gridParser);
                parserPage.Controls.Add(listIgnoreLayers);
                parserPage.Controls.Add(new Label { Text = "Layers to ignore:", Dock = DockStyle.Bottom, Height = 18 });
                tabs.TabPages.Add(parserPage);
            }
            if (settingsType == SettingsType.PlayGAE)
            {
                tabs.TabPages.Add(new TabPage("Go Army Edge") { Controls = { gridGAE } });
            }

            // Taller for an export, to fit the folder and pages rows above the buttons.
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = perPlay ? 40 : 100, FlowDirection = FlowDirection.LeftToRight, Padding = new Padding(6) };
            if (!perPlay)
            {
                var browse = new Button { Text = "...", Width = 30 };
                browse.Click += (s, e) => BrowseExportFolder();
                bottom.Controls.Add(new Label { Text = "Export Folder:", AutoSize = true, Margin = new Padding(3, 8, 3, 3) });
                bottom.Controls.Add(textBoxExportFolder);
                bottom.Controls.Add(browse);
                bottom.SetFlowBreak(browse, true);
                bottom.Controls.Add(new Label { Text = "Pages (e.g. 1-3,5; empty for the active play):", AutoSize = true, Margin = new Padding(3, 8, 3, 3) });
                bottom.Controls.Add(textBoxPages);
                bottom.Controls.Add(labelPages);
                bottom.SetFlowBreak(labelPages, true);
            }
            var ok = new Button { Text = "OK", Name = "btnOk" };
            ok.Click += (s, e) => Accept();
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            bottom.Controls.Add(ok);
            bottom.Controls.Add(cancel);
            if (perPlay)
            {
                var clear = new Button { Text = "Clear", Name = "btnClear" };
                // Closes with OK without running Accept, so ignored layers and the LANTATRA flags
                // are not applied. The Clear property is what tells this apart from OK.
                clear.Click += (s, e) => { Clear = true; DialogResult = DialogResult.OK; };
                bottom.Controls.Add(clear);
            }
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(tabs);
            Controls.Add(bottom);
        }

        /// <summary>True when the user chose to drop the play's own settings.</summary>
        public bool Clear { get; private set; }

        /// <summary>Without the LANTATRA extension the hash and yard line cannot be taken from LANTATRA data.</summary>
        public bool AllowLANTATRA { get; set; } = true;

        public int PageCount
        {
            get { return pageCount; }
            // Shows the count beside the pages box, e.g. "of 12".
            set { pageCount = value; labelPages.Text = $"of {value}"; }
        }
        private int pageCount;

        public string ExportFolder
        {
            get { return textBoxExportFolder.Text; }
            set { textBoxExportFolder.Text = value; }
        }

        /// <summary>The pages given (1-based, within PageCount); null when none are given, which exports the active play.</summary>
        public int[] PagesToExport => ParsePages(textBoxPages.Text, PageCount);

        public IEnumerable<string> AvailableLayers
        {
            get { return availableLayers; }
            set
            {
                // Null gives an empty layer list.
                availableLayers = value ?? new List<string>();
                listIgnoreLayers.Items.Clear();
                listIgnoreLayers.Items.AddRange(availableLayers.Cast<object>().ToArray());
                // Reapplies the checks if the parser settings were set before the layers.
                CheckIgnoredLayers();
            }
        }

        public PlaySettings PlaySettings
        {
            get { return playSettings; }
            // Copy gives null for null, and ?? then falls back to default settings.
            set { playSettings = Copy(value) ?? new PlaySettings(); gridPlay.SelectedObject = playSettings; }
        }

        public ParserSettings ParserSettings
        {
            get { return parserSettings; }
            // Checks the layers this copy ignores, if the layers are already loaded.
            set { parserSettings = Copy(value) ?? new ParserSettings(); gridParser.SelectedObject = parserSettings; CheckIgnoredLayers(); }
        }

        public GAESettings GAESettings
        {
            get { return gaeSettings; }
            set { gaeSettings = Copy(value) ?? new GAESettings(); gridGAE.SelectedObject = gaeSettings; }
        }

        public WRSettings WRSettings
        {
            get { return wrSettings; }
            set { wrSettings = Copy(value) ?? new WRSettings(); gridRoutes.SelectedObject = wrSettings; }
        }

        /// <summary>
        /// "1-3,5" gives pages 1, 2, 3 and 5; pages outside 1..pageCount are dropped. Empty text gives null.
        /// </summary>
        internal static int[] ParsePages(string text, int pageCount)
        {
            // Only blank text gives null; text with no valid page, such as "9" with 5 pages, gives
            // an empty array instead.
            if (string.IsNullOrWhiteSpace(text)) return null;
            var pages = new List<int>();
            // Parts may be split by commas or semicolons, and empty parts are skipped.
            foreach (var part in text.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var range = part.Split('-');
                // A part whose start is not a number is skipped.
                if (int.TryParse(range[0].Trim(), out int from))
                {
                    int to = from;
                    // A part whose end is not a number is skipped too; a single number makes a
                    // one-page range.
                    if (range.Length > 1 && !int.TryParse(range[1].Trim(), out to)) continue;
                    // A reversed range such as "4-2" adds no pages.
                    for (int page = from; page <= to; page++)
                    {
                        // Keeps the first-seen order and drops repeats: "5,1-3,2" with 5 pages
                        // gives 5, 1, 2, 3, and "1-3,5" with 4 pages gives 1, 2, 3.
                        if (page >= 1 && page <= pageCount && !pages.Contains(page)) pages.Add(page);
                    }
                }
            }
            return pages.ToArray();
        }

        private void CheckIgnoredLayers()
        {
            // AvailableLayers can be set before ParserSettings, and the checks are applied once
            // the settings arrive.
            if (parserSettings == null) return;
            var ignored = parserSettings.IgnoreLayers ?? new List<string>();
            for (int i = 0; i < listIgnoreLayers.Items.Count; i++)
            {
                listIgnoreLayers.SetItemChecked(i, ignored.Contains((string)listIgnoreLayers.Items[i]));
            }
        }

        private void BrowseExportFolder()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = ExportFolder })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) ExportFolder = dialog.SelectedPath;
            }
        }

        private void Accept()
        {
            // Only an export needs a folder; a missing folder shows a message and keeps the dialog
            // open.
            if (!perPlay && string.IsNullOrEmpty(ExportFolder))
            {
                MessageBox.Show(this, "Please choose the folder to export to.", Text);
                return;
            }
            if (parserSettings != null)
            {
                // Replaces IgnoreLayers with the checked names only, so a saved layer name that is
                // not among the available layers is dropped.
                parserSettings.IgnoreLayers = listIgnoreLayers.CheckedItems.Cast<string>().ToList();
            }
            if (playSettings != null && !AllowLANTATRA)
            {
                // Turns off both LANTATRA options when the extension is not allowed, whatever the
                // grid shows.
                playSettings.HashAlignmentUseLANTATRA = false;
                playSettings.YardlineUseLANTATRA = false;
            }
            DialogResult = DialogResult.OK;
        }

        private static T Copy<T>(T value) where T : class
        {
            // A JSON round trip, so only what Json.NET serializes carries over to the copy.
            return value == null ? null : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }
    }
}
