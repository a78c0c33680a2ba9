/*
 * Hosts the play-data editor page: a data grid that edits the controller's JSON play data, and a
 * layout grid fed from that grid's table and selected column set. The controller and settings are
 * fetched lazily from ServiceRegistry, and the first controller lookup subscribes to its file and
 * slide events, so opened files load into the grid and slide changes move both grids. Grid edits
 * go back to the controller through SetPlayData. The layout grid is rebuilt only when its tab is
 * selected, when it asks for a refresh, or when data or column sets change while it is showing.
 */
using MileNor.Core;
namespace MileNor.PlayEditor.Pages
{
    using System;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using MileNor.Core.Controls;
    using MileNor.Core.Models;
    using MileNor.Core.Models.Settings;
    using PlayEditor.Interfaces;
    using PlayEditor.Controls;
    using PlayEditor.Models;
    using PlayEditor.Forms;
    using DevExpress.XtraTab;

    public partial class PlayDataPage : MultiViewPage
    {
        private IPlayDataController __controller = null;
        /// <summary>
        /// The event subscriptions sit inside the null check, so they are attached only once for
        /// the life of the page, on the first lookup that finds a controller.
        /// </summary>
        private IPlayDataController _controller
        {
            get
            {
                if (__controller == null && ServiceRegistry.TryGet<IPlayDataController>(out __controller))
                {
                    __controller = ServiceRegistry.Get<IPlayDataController>();

                    __controller.ScoutFileOpened += (s, e) =>
                    {
                        if (playDataGridControl != null)
                        {
                            // Each file opened is loaded into the grid and its name kept for
                            // save handling.
                            {
                                filename = e.Filename;
                                var scoutData = __controller.GetPlayData();
                                // A null or empty result leaves the grid's current JSON in place.
                                if (!string.IsNullOrEmpty(scoutData))
                                {
                                    playDataGridControl.Json = scoutData;
                                }
                            }
                        }
                    };
                    __controller.SelectedSlideChanged += (s2, e2) =>
                    {
                        if (playDataGridControl != null)
                        {
                            // Both grids are driven by the same index, so the data rows and the
                            // layout stay on the controller's selected slide.
                            var index = __controller.GetIndexForSelected();
                            playDataGridControl.SetSelectedIndex(index);
                            periodDataGridControl.SetSelectedIndex(index);
                        }
                    };
                    __controller.ScoutFileClosed += (s, e) =>
                    {
                        if (playDataGridControl != null)
                        {
                        }
                    };
                    __controller.ScoutFileBeforeSave += (s, e) =>
                    {
                        if (playDataGridControl != null)
                        {
                            // Only a save of the file this page loaded turns off grid editing.
                            // Saves of any other file leave the grid untouched.
                            if (e.Filename == filename)
                            {
                                playDataGridControl.IsEditing = false;
                            }
                        }
                    };
                }
                return __controller;
            }
        }

        private IPlayEditorSettings __settings = null;
        /// <summary>
        /// Fills in a missing ScoutSettings or ColumnSets on the shared settings instance before
        /// returning it. Callers can then read ColumnSets.Count without null checks on those two
        /// levels.
        /// </summary>
        private IPlayEditorSettings _settings
        {
            get
            {
                if (__settings == null)
                {
                    __settings = ServiceRegistry.Get<IPlayEditorSettings>();
                }

                if (__settings.ScoutSettings == null)
                {
                    __settings.ScoutSettings = new ScoutSettings();
                }
                if (__settings.ScoutSettings.ColumnSets == null)
                {
                    __settings.ScoutSettings.ColumnSets = new System.Collections.Generic.List<JALRITECColumnSet>();
                }

                return __settings;
            }
        }

        /// <summary>
        /// Set by the ScoutFileOpened handler and compared in ScoutFileBeforeSave. It is separate
        /// from the local of the same name in btnOpen_Click.
        /// </summary>
        string filename = null;

        public PlayDataPage()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                UpdateUI();
                // The getter has already created ScoutSettings and ColumnSets, so in practice only
                // an empty list skips reloading. The column sets are assigned before the JSON is
                // reloaded from the controller.
                if (_settings.ScoutSettings != null &&
                    _settings.ScoutSettings.ColumnSets != null && 
                    _settings.ScoutSettings.ColumnSets.Count > 0)
                {
                    playDataGridControl.ColumnSets = _settings.ScoutSettings.ColumnSets;
                    if (_controller != null)
                    {
                        playDataGridControl.Json = _controller.GetPlayData();
                    }
                }
            }
        }

        private void barButtonItemSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            ScoutSettingsForm.ShowScoutSetting();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // This local shadows the filename field, which is updated later by the ScoutFileOpened
            // event rather than here.
            string filename;
            if (ScoutSelectPracticeForm.TryGetPracticeFile(_controller.FileFilter, _controller.ImageIndex, out filename, this))
            {
                playDataGridControl.IsEditing = false;
                // If EnsureFileSaved returns false, the new file is not opened and the current
                // data stays loaded.
                if (_controller.EnsureFileSaved())
                {
                    _controller.OpenPracticeFile(filename);
                }
            }

            // Runs even when the picker is cancelled, so button states always reflect the current
            // settings and file.
            UpdateUI();
        }

        private void btnColumnSets_Click(object sender, EventArgs e)
        {
            playDataGridControl.IsEditing = false;
            ManageScoutColumnSets();
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            ScoutSettingsForm.ShowScoutSetting();
        }

        private void ManageScoutColumnSets()
        {
            // The layout grid is rebuilt here only while its tab is showing. Otherwise the
            // tab-change handler rebuilds it when the tab is next selected.
            if (ScoutColumnSetsForm.ShowScoutColumnSets() == DialogResult.OK)
            {
                playDataGridControl.ColumnSets = _settings.ScoutSettings.ColumnSets;
                if (IsLayoutPageActive)
                {
                    periodDataGridControl.SetPlayData(playDataGridControl.Table, playDataGridControl.SelectedColumnSet, _controller.GetIndexForSelected());
                }
            }

            UpdateUI();
        }

        private void UpdateUI()
        {
            if (_controller != null)
            {
                btnOpen.ImageOptions.ImageIndex = _controller.ImageIndex;
            }

            // Example: one column set and no open file enables the grid and Open, but leaves
            // Export disabled. With zero column sets, all three are disabled.
            var hasColumnSets = _settings.ScoutSettings != null &&
                _settings.ScoutSettings.ColumnSets != null &&
                _settings.ScoutSettings.ColumnSets.Count > 0;

            playDataGridControl.Enabled = btnOpen.Enabled = hasColumnSets;
            // The null-conditional makes a missing controller count as no filename, which disables
            // Export.
            btnExport.Enabled = hasColumnSets && !string.IsNullOrEmpty(_controller?.Filename);
        }        

        private void playDataGridControl_PlayDataChanged(object sender, PlayDataGridControl.PlayDataChangedEventArgs e)
        {
            // Every edit in the data grid replaces the controller's play data with the grid's
            // JSON.
            _controller.SetPlayData(e.Json);
        }

        private void playDataGridControl_DataTableChanged(object sender, PlayDataGridControl.DataTableChangedEventArgs e)
        {
            // Same rule as in ManageScoutColumnSets: a hidden layout grid is left stale until its
            // tab is selected.
            if (IsLayoutPageActive)
            {
                periodDataGridControl.SetPlayData(e.Table, e.ColumnSet, _controller.GetIndexForSelected());
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            var columnSet = playDataGridControl.SelectedColumnSet;
            // Export needs a column set, because its header names, period names and mappings shape
            // the exported data.
            if (columnSet == null)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a Column Set!", null);
                return;
            }

            // Combines the period-sorted table and the JSON list from the grid with the column
            // set's names and mappings, and hands the result to the controller to export.
            var td = new TagPlayData() 
            { 
                TagName = "PlayData",
                Table = playDataGridControl.DataAsDataTableSortedByPeriod, 
                Data = playDataGridControl.DataAsListJson,
                HeaderColumnNames = columnSet.HeaderColumnNames, 
                PeriodColumnNames = columnSet.PeriodColumnNames,
                ColumnMappings = columnSet.ToDictionary()
            };

            _controller.Export(td);
        }

        private void xtraTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // Check if the layout page is now the active page
            if (e.Page == xtraTabPageLayout)
            {
                // Refresh the layout grid with the latest data
                periodDataGridControl.SetPlayData(playDataGridControl.Table, playDataGridControl.SelectedColumnSet, _controller.GetIndexForSelected());
            }
        }

        /// <summary>
        /// Updates the Layout grid when requested by the header
        /// </summary>
        private void periodDataGridControl_RefreshRequested(object sender, EventArgs e)
        {
            // Uses the same inputs as a tab switch, so a refresh and re-entering the tab give the
            // same result.
            periodDataGridControl.SetPlayData(playDataGridControl.Table, playDataGridControl.SelectedColumnSet, _controller.GetIndexForSelected());
        }

        private void playDataGridControl_PlayDataDoubleClicked(object sender, PlayDataGridControl.PlayDataDoubleClickedEventArgs e)
        {
            // Grid row handles are offset by one from the controller's slide numbers: row handle 0
            // requests slide 1.
            _controller.TrySelectSlide(e.RowHandle + 1);
        }

        /// <summary>
        /// Used to skip rebuilding the layout grid while another tab is shown.
        /// </summary>
        private bool IsLayoutPageActive => xtraTabControl.SelectedTabPage == xtraTabPageLayout;
    }
}
