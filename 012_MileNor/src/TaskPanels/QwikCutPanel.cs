/*
 * Task pane that lists a team's video library as a folder tree and loads the plays of a selected
 * game or playlist into a filterable grid. It turns chosen plays into media and adds them to the
 * next empty slot of the playbook controller. Showing the pane loads teams, the tree and the grid
 * columns. Selecting a game or playlist node fills the PlayData table with one row per play, and
 * each row keeps its Play object in a hidden column that every add, export, upload and job action
 * reads back. When the license allows the 2MW extension, extra columns and toolbar items are
 * enabled, and 2MW play data is merged in on a background task. Column layout comes from Fields, a
 * cached list filtered by saved settings, so SetPlayColumns must run before SetPlayData fills
 * rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using MileNor.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Extensions;
using MileNor.Core.Models;
using MileNor.Helpers;
using System.IO;
using MileNor.Core.Enums;
using MileNor.Core.Models.PlayVideoData;
using PlayBookPlayList = MileNor.Playbook.Core.Models.PlayBookPlayList;
using MileNor.Core.ThunderCloud;
using MileNor.Core.Services;
using MileNor.Core.QwikCut;
using MileNor.Core.TwoMinuteWarning;
using MileNor.Core;
using AddinExpress.MSO;
using DataColumn = System.Data.DataColumn;

namespace MileNor.TaskPanels
{
    public partial class QwikCutPanel : AddinExpress.PP.ADXPowerPointTaskPane, IPanel
    {
        /// <summary>
        /// Taken from the add-in module in OnLoad. Every handler that adds media or checks the
        /// license reads it, so OnLoad must run before the pane is used.
        /// </summary>
        IPlayBookController playBookController = null;
        /// <summary>
        /// Assigned only when the license allows the 2MW extension; Get2MWDiagram uses it to render
        /// play diagrams.
        /// </summary>
        ITwoMWImportController twoMWImportController = null;

        public QwikCutPanel()
        {
            InitializeComponent();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The pane starts hidden once its control is created.
            this.Visible = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            playBookController = AddinModule.CurrentInstance.PlaybookController as IPlayBookController;
            // Slot changes in the playbook refresh the button states through UpdatePanelUIInvoke,
            // which marshals the update onto the UI thread when needed.
            playBookController.ActiveSlotChanged += PlayBookController_ActiveSlotChanged;


            if (Settings.Default.QwikCutSettings != null)
            {
                // The label shows the saved media types, if any settings exist.
                toolStripLabelSelectedMedia.Text = Settings.Default.QwikCutSettings.SelectedMediaTypesAsString;
            }
            if (playBookController.LicenseManager.Allow2MWExtension)
            {
                // The 2MW controller and settings combo are only set up under the license;
                // otherwise twoMWImportController stays null.
                twoMWImportController = AddinModule.CurrentInstance.TwoMWImportController as ITwoMWImportController;
                Load2MWSettingsCombo();
            }
            // One license flag drives the visibility of all six 2MW toolbar items, so they show or
            // hide together.
            toolStripButton2MW.Visible =
                toolStripSeparator2MW.Visible =
                toolStripComboBox2MWSelectedSetting.Visible =
                toolStripButton2MWSettings.Visible =
                toolStripButton2MWCreateJob.Visible =
                toolStripButton2MWFeedback.Visible = playBookController.LicenseManager.Allow2MWExtension;
        }
        /// <summary>
        /// Fills the team combo and, when the service is connected and returns teams, reloads the
        /// folder tree and grid columns for the current team. Nothing happens when the service is
        /// not connected or returns null, so the previous tree stays in place.
        /// </summary>
        private void LoadTeams()
        {
            if (QwikCutAPIService.IsConnected)
            {
                Dictionary<string, string> teams = QwikCutAPIService.GetTeams();
                if (teams != null)
                {
                    // A saved team id is applied only if it is among the returned keys; otherwise
                    // the service keeps whatever TeamId it already had.
                    string teamId = Settings.Default?.QwikCutSettings?.TeamId;
                    if (!string.IsNullOrEmpty(teamId))
                        if (teams.Any(x => x.Key == teamId))
                            QwikCutAPIService.TeamId = teamId;
                    cbSchools.DisplayMember = "Value";
                    cbSchools.ValueMember = "Key";
                    // Wrapping the dictionary in a BindingSource lets the combo bind to its
                    // KeyValuePair items, showing Value and returning Key.
                    cbSchools.DataSource = new BindingSource(teams, null);
                    // The selection is matched by KeyValuePair; when no key matches,
                    // FirstOrDefault yields a default pair with a null key.
                    cbSchools.SelectedItem = teams.Where(x => x.Key == QwikCutAPIService.TeamId).FirstOrDefault();
                    try
                    {
                        Cursor = Cursors.WaitCursor;
                        LoadFileFolders();
                        SetPlayColumns();
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from scratch. It adds one root labelled with the user name, then one
        /// node per top-level library entry, each with its subfolders loaded from the data already
        /// returned.
        /// </summary>
        private void LoadFileFolders()
        {
            if (QwikCutAPIService.IsConnected)
            {
                tvFolders.Nodes.Clear();

                TreeNode root = new TreeNode("QwikCut - " + QwikCutAPIService.Username);
                tvFolders.Nodes.Add(root);
                var reader = QwikCutAPIService.GetLibrary();

                foreach (var dr in reader)
                {
                    TreeNode categoryNode = new TreeNode(dr.Name);
                    // The Tag keeps the folder record; SetPlayData, FillChildNodes and the toolbar
                    // actions all read it back from the selected node.
                    categoryNode.Tag = dr;
                    root.Nodes.Add(categoryNode);

                    // addPlus is true only here. A top-level entry that came back without
                    // subfolders therefore gets a '*' placeholder child and can still be expanded
                    // to fetch its folders lazily.
                    LoadSubFolders(categoryNode, dr.SubFolders, true);
                }

                root.Expand();
            }
        }

        /// <summary>
        /// Adds a child node for each subfolder and recurses into ordinary folders. Game and
        /// playlist nodes are leaves, because their content is plays loaded into the grid. With no
        /// subfolders, a '*' child is added only when addPlus is set, so nested empty folders and
        /// lazily loaded folders with nothing inside show no expand sign.
        /// </summary>
        private void LoadSubFolders(TreeNode node, List<FolderDataQwikCut> subcategories, bool addPlus = false)
        {
            if (subcategories != null && subcategories.Count > 0)
            {
                foreach (var subcategory in subcategories)
                {
                    TreeNode subNode = new TreeNode(subcategory.Name);
                    subNode.Tag = subcategory;
                    node.Nodes.Add(subNode);

                    if (!subcategory.IsGame && !subcategory.IsPlayList)
                    {
                        LoadSubFolders(subNode, subcategory.SubFolders);
                    }
                }
            }
            else
            {
                if (addPlus)
                    node.Nodes.Add("*");
            }
        }

        /// <summary>
        /// Fetches the subfolders of an expanded node from the service by folder Id and attaches
        /// them. Errors are reported through MessageHandler rather than cancelling the expand, so
        /// the node can end up with no children.
        /// </summary>
        private void FillChildNodes(TreeNode node)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (node.Tag is FolderDataQwikCut folder)
                {
                    var subfolders = QwikCutAPIService.GetSubfolder(folder.Id);
                    LoadSubFolders(node, subfolders.ToList());
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Cache of every known column definition: the QwikCut columns plus, when licensed, the 2MW
        /// columns. It is reset to null when the team changes.
        /// </summary>
        List<Core.Models.PlayVideoData.DataColumn> _fields = null;

        /// <summary>
        /// Returns the columns chosen in settings, in settings order. Each selected key pulls every
        /// cached column with that FieldKey, so unknown keys are dropped and a key listed twice
        /// appears twice. Example: SelectedFields [B, A, Z] with cache [A, B] gives [B, A].
        /// </summary>
        List<Core.Models.PlayVideoData.DataColumn> Fields
        {
            get
            {
                if (_fields == null)
                {
                    _fields = QwikCutAPIService.Columns.ToList();
                    if (playBookController.LicenseManager.Allow2MWExtension)
                    {
                        _fields.AddRange(TwoMinuteWarningAPIService.Columns);
                    }
                }

                // The filter runs on every access, so a change to the selected fields takes effect
                // without clearing the cache.
                var selectedFields = Settings.Default.QwikCutSettings.SelectedFields;
                return selectedFields.SelectMany(fh => _fields.Where(f => f.FieldKey == fh)).ToList();
            }
        }

        /// <summary>
        /// Column holding each play's Id. It is added to the table but never to the grid, and
        /// Set2MWPlayData uses its name to find rows.
        /// </summary>
        DataColumn playIdColumn = null;
        /// <summary>
        /// Rebuilds both the table schema and the grid columns from settings, emptying all rows.
        /// Table columns in order are: play id, each selected field typed through PlayDataTypes,
        /// the hidden Play object column, then the 2MW marker when licensed. Without settings, the
        /// table and grid are left with no columns.
        /// </summary>
        void SetPlayColumns()
        {
            dataGridViewPlays.AutoGenerateColumns = false;
            // Row height follows cell content only when the saved AutoSizeRowHeight flag is on.
            if (Settings.Default.QwikCutSettings != null)
                dataGridViewPlays.AutoSizeRowsMode = Settings.Default.QwikCutSettings.AutoSizeRowHeight ?
                    DataGridViewAutoSizeRowsMode.AllCells :
                    DataGridViewAutoSizeRowsMode.None;

            DataTable playDataTable = dataSet.Tables["PlayData"];
            // The primary key is cleared before Columns.Clear, because a DataTable will not remove
            // columns that belong to its key.
            playDataTable.PrimaryKey = null;
            playDataTable.Columns.Clear();
            playDataTable.Rows.Clear();
            dataGridViewPlays.Columns.Clear();
            if (Settings.Default.QwikCutSettings != null && Settings.Default.QwikCutSettings.HasSettings)
            {
                playIdColumn = new DataColumn("jalritec.playid", typeof(string));
                playDataTable.Columns.Add(playIdColumn);

                List<Core.Models.PlayVideoData.DataColumn> fields = Fields;
                playDataTable.Columns.AddRange(fields.Select(x => new DataColumn(x.FieldKey, PlayDataTypes.Types[x.DataType])
                {
                    Caption = x.Name,
                }).ToArray());

                // With AutoGenerateColumns off, each grid column binds by DataPropertyName to the
                // table column of the same FieldKey. Click sorting is disabled, which leaves
                // sorting to the grid's filter-and-sort feature.
                dataGridViewPlays.Columns.AddRange(fields.Select(x => new DataGridViewTextBoxColumn()
                {
                    DataPropertyName = x.FieldKey,
                    Name = x.FieldKey,
                    HeaderText = x.Name,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    FillWeight = 1
                }).ToArray());

                // Holds the Play object itself. Every action that adds, exports, uploads or
                // analyzes plays reads it from this cell rather than rebuilding it from column
                // values.
                playDataTable.Columns.Add(new DataColumn("jalritec.qwikcut", typeof(object)));
                dataGridViewPlays.Columns.Add(new DataGridViewTextBoxColumn()
                {
                    DataPropertyName = "jalritec.qwikcut",
                    Name = "jalritec.qwikcut",
                    HeaderText = "jalritec.qwikcut",
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    Visible = false,
                    FillWeight = 1
                });

                if(playBookController.LicenseManager.Allow2MWExtension)
                {
                    playDataTable.Columns.Add(new DataColumn("jalritec.2mwplay", typeof(string)));
                    var col2MWPlay = new DataGridViewTextBoxColumn()
                    {
                        DataPropertyName = "jalritec.2mwplay",
                        Name = "jalritec.2mwplay",
                        HeaderText = "",
                        ToolTipText = "Analyzed with Two Minute Warning",
                        SortMode = DataGridViewColumnSortMode.NotSortable,
                        Visible = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                        FillWeight = 1
                    };
                    col2MWPlay.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    // Inserted at grid index 0 so the marker is the leftmost column, even though
                    // its table column is appended last. Binding is by name, so the positions need
                    // not match.
                    dataGridViewPlays.Columns.Insert(0, col2MWPlay);
                }
            }
        }

        /// <summary>
        /// Reloads the rows for the selected tree node. With resetSort true, the current sort and
        /// filter strings are saved, cleared while rows are rebuilt, then reapplied after
        /// ApplyFrequencyData. With false, they are cleared and stay cleared. Only game and
        /// playlist nodes produce rows; any other selection leaves the table empty.
        /// </summary>
        void SetPlayData(bool resetSort)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                //Use BindingSource to sort all the records in the DataTable
                BindingSource source1 = dataGridViewPlays.DataSource as BindingSource;
                source1.DataMember = "PlayData";
                // Example: resetSort true with Sort 'Quarter ASC' keeps that string to restore
                // later; resetSort false stores empty strings, which are never applied.
                string lastSort = resetSort ? source1.Sort : "";
                string lastFilter = resetSort ? source1.Filter : "";
                source1.Sort = string.Empty;
                source1.Filter = string.Empty;

                DataTable playDataTable = dataSet.Tables["PlayData"];
                playDataTable.Rows.Clear();

                if (tvFolders.SelectedNode != null)
                {
                    var folder = tvFolders.SelectedNode.Tag as FolderDataQwikCut;
                    if (folder != null && (folder.IsGame || folder.IsPlayList))
                    {
                        // Rows are loaded only when settings exist; otherwise the user is told to
                        // set the view sequence and header fields.
                        if (Settings.Default.QwikCutSettings != null && Settings.Default.QwikCutSettings.HasSettings)
                        {
                            IEnumerable<Core.Models.PlayVideoData.Play> playlist;
                            // Playlists and games are fetched through different calls, and both
                            // are keyed by PlaysId rather than the folder Id.
                            if (folder.IsPlayList)
                            {
                                playlist = QwikCutAPIService.GetPlaylist(folder.PlaysId);
                            }
                            else
                            {
                                playlist = QwikCutAPIService.GetGamePlaylist(folder.PlaysId);
                            }
                            if (playlist != null)
                            {
                                try
                                {
                                    Cursor = Cursors.WaitCursor;
                                    foreach (Core.Models.PlayVideoData.Play play in playlist)
                                    {
                                        DataRow dr = playDataTable.NewRow();

                                        dr["jalritec.playid"] = play.Id;

                                        var fields = Fields;
                                        foreach (var df in fields)
                                        {
                                            // A value is copied only when the play has the field,
                                            // the table has the column and the value is non-null;
                                            // everything else stays DBNull in the row.
                                            if (play.PlayFieldValues.ContainsKey(df.FieldKey))
                                            {
                                                if (playDataTable.Columns.Contains(df.FieldKey))
                                                    if (play.PlayFieldValues[df.FieldKey] != null)
                                                        dr[df.FieldKey] = play.PlayFieldValues[df.FieldKey];
                                            }
                                        }

                                        dr["jalritec.qwikcut"] = play;

                                        playDataTable.Rows.Add(dr);
                                    }
                                    // 2MW data is fetched on a thread-pool task so the grid shows
                                    // the QwikCut values at once; Set2MWPlayData later fills the
                                    // 2MW columns in place.
                                    if (playBookController.LicenseManager.Allow2MWExtension)
                                        Task.Run(() =>
                                        {
                                            Set2MWPlayData(playlist.Select(x => x.Id));
                                        });
                                }
                                finally
                                {
                                    Cursor = Cursors.Default;
                                }
                                // Columns sized to content are frozen at their computed width and
                                // made user-resizable, so later rows or the 2MW merge do not
                                // resize them. Any column wider than 300 pixels is then clamped to
                                // 300. Example: a 420-pixel column becomes 300, while a 90-pixel
                                // one keeps 90.
                                foreach (DataGridViewColumn col in dataGridViewPlays.Columns)
                                {
                                    if (col.AutoSizeMode == DataGridViewAutoSizeColumnMode.AllCells)
                                    {
                                        var w = col.Width;
                                        col.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                                        col.Width = w;
                                        col.Resizable = DataGridViewTriState.True;
                                    }
                                    if (col.Width > 300)
                                    {
                                        col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                                        col.Width = 300;
                                    }
                                }
                            }
                        }
                        else
                        {
                            MessageHandler.HandleInformation(Utility.HostTypeToString(), "You must set your view sequence and play header fields.  Use the Settings button to set those values.");
                        }
                    }
                }

                //resort data
                if (resetSort)
                {
                    dataGridViewPlays.ApplyFrequencyData();
                    source1.Sort = lastSort;
                    source1.Filter = lastFilter;
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs on a background thread. The service call happens there, and all table writes are
        /// marshalled to the UI thread through Invoke, because the table is bound to the grid. Does
        /// nothing until SetPlayColumns has created the play id column.
        /// </summary>
        void Set2MWPlayData(IEnumerable<string> playIds)
        {
            if(playIdColumn != null)
            {
                DataTable playDataTable = dataSet.Tables["PlayData"];
                var fields = Fields;
                var playData = TwoMinuteWarningAPIService.GetPlaysData(playIds);
                Invoke(new Action(() =>
                {
                    foreach (var details in playData)
                    {
                        // Rows are matched by play id with DataTable.Select. Single quotes in the
                        // id are doubled so the filter expression stays valid; for example, id O'1
                        // becomes 'O''1'.
                        DataRow[] drs = playDataTable.Select($"{playIdColumn.ColumnName}='{details.PlayId?.Replace("'", "''")}'");
                        if (drs != null)
                        {
                            foreach (var dr in drs)
                            {
                                // Plays that come back with no 2MW values are left unmarked.
                                if (dr != null && details.PlayFieldValues != null && details.PlayFieldValues.Count > 0)
                                {
                                    dr["jalritec.2mwplay"] = "+";
                                    var play = dr["jalritec.qwikcut"] as Core.Models.PlayVideoData.Play;
                                    foreach (var pfv in details.PlayFieldValues)
                                    {
                                        // 2MW values are merged into the Play's own dictionary
                                        // only for keys it lacks, so the existing QwikCut values
                                        // win there. The loop below still overwrites the displayed
                                        // cells with the 2MW value for every selected field it
                                        // supplies.
                                        if (!play.PlayFieldValues.ContainsKey(pfv.Key))
                                            play.PlayFieldValues.Add(pfv.Key, pfv.Value);
                                    }
                                    foreach (var df in fields)
                                    {
                                        if (details.PlayFieldValues.ContainsKey(df.FieldKey))
                                        {
                                            dr[df.FieldKey] = details.PlayFieldValues[df.FieldKey];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }));
            }
        }
        /// <summary>
        /// Reloads the rows while keeping the user's sort and filter.
        /// </summary>
        void LoadPlays()
        {
            SetPlayData(true);
        }

        /// <summary>
        /// Name of the selected folder, used as the suffix of generated media names. Falls back to
        /// 'Undefined' when the node's Tag is not a folder record.
        /// </summary>
        string SelectedCutupName
        {
            get
            {
                string name = "Undefined"
    ;
                if (tvFolders.SelectedNode.Tag is FolderDataQwikCut folder)
                {
                    name = folder.Name;
                }
                return name;
            }
        }
        /// <summary>
        /// Built fresh on each access: the service angles whose Id appears in the saved ClipAngles,
        /// in the service's order rather than the saved order. It is empty when settings or the
        /// angle list are missing, which AddPlayMedia treats as a blocking error.
        /// </summary>
        List<Angle> SelectedAngles
        {
            get
            {
                var angles = new List<Angle>();
                if (Settings.Default.QwikCutSettings != null && Settings.Default.QwikCutSettings.ClipAngles != null && Settings.Default.QwikCutSettings.ClipAngles.Count > 0)
                {
                    var viewAngles = Settings.Default.QwikCutSettings.ClipAngles;
                    angles.AddRange(QwikCutAPIService.Angles.Where(x => viewAngles.Contains(x.Id)));
                }
                return angles;
            }
        }

        /// <summary>
        /// The selected node's tree path with the root label removed and made path-safe, used as
        /// the subfolder under the output folder. Example: 'QwikCut - user\Season\Game 1' gives
        /// 'Season\Game 1' before MakeValidPath. Selecting the root, whose path has no separator,
        /// gives 'Undefined'.
        /// </summary>
        string SelectedPath
        {
            get
            {
                string path = "Undefined";
                // Remove the name of the root
                int pos = tvFolders.SelectedNode.FullPath.IndexOf('\\');
                if (pos >= 0)
                {
                    string uri = tvFolders.SelectedNode.FullPath.Substring(pos + 1);
                    path = PlayFile.MakeValidPath(uri);
                }
                return path;
            }
        }

        /// <summary>
        /// Adds media for the given rows in grid order, stopping at the first play that
        /// AddPlayMedia rejects. The grid is disabled during the loop so the selection cannot
        /// change. Nothing is added when the controller has no selected template.
        /// </summary>
        void AddMediaToNextEmptySlot(IEnumerable<DataGridViewRow> dataRows)
        {
            this.Cursor = Cursors.WaitCursor;
            dataGridViewPlays.Enabled = false;
            try
            {
                if (playBookController.SelectedTemplate != null)
                {
                    foreach (DataGridViewRow row in dataRows.OrderBy(x => x.Index))
                    {
                        if (row != null && row.Cells["jalritec.qwikcut"].Value is Core.Models.PlayVideoData.Play)
                        {
                            Core.Models.PlayVideoData.Play play = row.Cells["jalritec.qwikcut"].Value as Core.Models.PlayVideoData.Play;
                            // The play number defaults to the 1-based row index unless the play
                            // carries a 'PLAY #' value. The D2 format pads to two digits: play 3
                            // in folder 'Game 1' gives '03-Game 1', while 112 stays '112-Game 1'.
                            object pNo = row.Index + 1;
                            if (play.PlayFieldValues.ContainsKey("PLAY #"))
                                pNo = Convert.ToInt32(play.PlayFieldValues["PLAY #"]);
                            string name = string.Format("{0:D2}-{1}", pNo, SelectedCutupName);

                            // A false result stops the loop, so later plays are not tried and the
                            // same message is not repeated.
                            if (!AddPlayMedia(play, name))
                                break;
                        }
                    }
                }
            }
            catch(Exception e)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), e.Message, e);
            }
            finally
            {
                dataGridViewPlays.Enabled=true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds every media type selected in settings for one play, in settings order. Returns
        /// false when no angles or no media types are selected, or when a video or still-image step
        /// finds its angles missing. Other media types report their own failures and leave the
        /// result true. All selected types are still attempted after a failure.
        /// </summary>
        bool AddPlayMedia(Core.Models.PlayVideoData.Play play, string name)
        {
            bool rc = true;
            if (SelectedAngles.Count <= 0)
            {
                MessageHandler.HandleInformation(Utility.HostTypeToString(), "You must select at least one Clip Angle before adding a play.  Use the Settings button to select and order your angles.");
                rc = false;
            }
            else if (Settings.Default.QwikCutSettings != null && Settings.Default.QwikCutSettings.SelectedMediaTypes.Count > 0)
            {
                foreach (MediaTypes selectedMediaType in Settings.Default.QwikCutSettings.SelectedMediaTypes)
                {

                    switch (selectedMediaType)
                    {
                        case MediaTypes.Video:
                            {
                                VideoInfo videoInfo = GetPlayVideoInfo(play, name, false);
                                // MissingAngles skips the add for this type, but the loop
                                // continues with the next media type.
                                if (videoInfo.MissingAngles)
                                {
                                    rc = false;
                                }
                                else
                                {
                                    playBookController.AddVideoToNextEmptySlot(videoInfo);
                                    // The placeholder built in GetPlayVideoInfo is only needed
                                    // while adding, so it is removed right after.
                                    videoInfo.DeletePlaceholderFile();
                                }
                                break;
                            }
                        case MediaTypes.VideoAndImage:
                            {
                                VideoInfo videoInfo = GetPlayVideoInfo(play, name, true);
                                if (videoInfo.MissingAngles)
                                {
                                    rc = false;
                                }
                                else
                                {
                                    playBookController.AddVideoToNextEmptySlot(videoInfo);
                                    videoInfo.DeletePlaceholderFile();
                                }
                                break;
                            }
                        case MediaTypes.StillImage:
                            {
                                var fileHelpers = GetPlayStillImageFileHelper(play, name, playBookController.LicenseManager);
                                if (fileHelpers.Count() <= 0)
                                {
                                    rc = false;
                                }
                                else
                                {
                                    // Each still image is a temporary file. Once added to a slot
                                    // it is deleted, and a failed delete is ignored so it cannot
                                    // stop the remaining adds.
                                    foreach (var fileHelper in fileHelpers)
                                    {
                                        playBookController.AddPlayToNextEmptySlot(fileHelper);
                                        if (File.Exists(fileHelper.FullName))
                                        {
                                            try
                                            {
                                                File.Delete(fileHelper.FullName);
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                break;
                            }
                        case MediaTypes.FieldBackground:
                            {
                                FileHelper fileHelper = GetFieldBackgroundDiagram(play, name);
                                if (fileHelper != null)
                                {
                                    playBookController.AddPlayToNextEmptySlot(fileHelper);
                                }
                                break;
                            }
                        case MediaTypes.MasterLibrary:
                            {
                                FileInfo fileInfo = GetMasterLibraryDiagram(play);
                                if (fileInfo != null)
                                {
                                    // The FileInfo is turned into a FileHelper by an explicit
                                    // cast.
                                    playBookController.AddPlayToNextEmptySlot((FileHelper)fileInfo);
                                }
                                break;
                            }
                        case MediaTypes.TwoMinuteWarningPpt:
                            {
                                FileHelper fileHelper = Get2MWPowerPointDiagram(play, name);
                                if (fileHelper != null)
                                {
                                    playBookController.AddPlayToNextEmptySlot(fileHelper);
                                }
                                break;
                            }
                        case MediaTypes.TwoMinuteWarningVisio:
                            {
                                FileHelper fileHelper = Get2MWVisioDiagram(play, name);
                                if (fileHelper != null)
                                {
                                    playBookController.AddPlayToNextEmptySlot(fileHelper);
                                }
                                break;
                            }
                        case MediaTypes.TwoMinuteWarning:
                            {
                                FileHelper fileHelper = Get2MWDiagram(play, name);
                                if (fileHelper != null)
                                {
                                    playBookController.AddPlayToNextEmptySlot(fileHelper);
                                }
                                break;
                            }
                    }
                }
                // The angle message is shown once after all media types, rather than once per
                // type.
                if (!rc)
                {
                    MessageHandler.HandleInformation(Utility.HostTypeToString(), "One or more of the selected View Angles do not exist in the play.  Please select only View Angles that exist for the play.");
                }
            }
            else
            {
                MessageHandler.HandleInformation(Utility.HostTypeToString(), "You must select at least one Media Type.  Use the 'Media To Add' button to set those values.");
                rc = false;
            }
            return rc;
        }

        /// <summary>
        /// Builds a diagram on the saved background image and passes the play's field values to the
        /// controller. The page size comes from settings, with 72 passed as the argument.
        /// </summary>
        FileHelper GetFieldBackgroundDiagram(Core.Models.PlayVideoData.Play play, string name)
        {
            string playFolder = BuildOutputFolder();
            string playName = name;
            var pgSize = Settings.Default.GetPageSizeForBackroundImage(72);
            string filename = playBookController.BuildFieldBackgroundPlay(
                playFolder,
                playName,
                Settings.Default.BackgroundImage,
                pgSize,
                play.PlayFieldValues);
            return new FileHelper(filename);
        }

        /// <summary>
        /// Asks the user to pick a master library play in a modal dialog, passing the play's field
        /// values as strings with nulls turned into empty strings. On OK, the chosen file is copied
        /// into the output folder, overwriting a file of the same name, and the dialog's play data
        /// is applied to the copy rather than the library file. Returns null on cancel.
        /// </summary>
        FileInfo GetMasterLibraryDiagram(Core.Models.PlayVideoData.Play play)
        {
            FileInfo rc = null;
            using (SelectMasterLibraryPlay form = new SelectMasterLibraryPlay())
            {
                if (play.PlayFieldValues != null)
                {
                    form.PlayData = play.PlayFieldValues.ToDictionary(k => k.Key, v => v.Value == null ? "" : v.Value.ToString());
                }
                form.Fields = Fields.ToDictionary(k => k.FieldKey, v => v.Name);
                form.SelectedNodePath = Settings.Default.SelectedMasterLibraryPath;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    string playFolder = BuildOutputFolder();
                    string path = Path.Combine(playFolder, Path.GetFileName(form.SelectedPlay.FullName));
                    File.Copy(form.SelectedPlay.FullName, path, true);
                    FileInfo fi = new FileInfo(path);
                    playBookController.ApplyPlayData(fi, form.PlayData);
                    rc = fi;
                }
            }
            return rc;
        }

        /// <summary>
        /// Asks the 2MW service for a PowerPoint scorecard for the play, written to the output
        /// folder under the given name with a '-2MWCard' suffix. A null file name yields a warning
        /// and a null result.
        /// </summary>
        FileHelper Get2MWPowerPointDiagram(Core.Models.PlayVideoData.Play play, string name)
        {
            string playFolder = BuildOutputFolder();
            string playName = name + "-2MWCard";

            string filename = TwoMinuteWarningAPIService.PowerPointScorecard(
                play.Id,
                playFolder,
                playName);
            if (filename == null)
            {
                MessageHandler.HandleWarning(Utility.HostTypeToString(), "Two Minute Warning PowerPoint Scoutcard not found!");
                return null;
            }
            return new FileHelper(filename);

        }

        /// <summary>
        /// Same flow as Get2MWPowerPointDiagram, but requests the Visio scorecard.
        /// </summary>
        FileHelper Get2MWVisioDiagram(Core.Models.PlayVideoData.Play play, string name)
        {
            string playFolder = BuildOutputFolder();
            string playName = name + "-2MWCard";

            string filename = TwoMinuteWarningAPIService.VisioScorecard(
                play.Id,
                playFolder,
                playName);
            if (filename == null)
            {
                MessageHandler.HandleWarning(Utility.HostTypeToString(), "Two Minute Warning PowerPoint Scoutcard not found!");
                return null;
            }
            return new FileHelper(filename);
        }

        /// <summary>
        /// Renders a 2MW play diagram from tracking data and play data, using import options built
        /// from saved settings. Returns null with a warning when the options are not set up or
        /// either data set is missing. The field is initialized from the saved field type before
        /// ImportPlay runs, and the returned FileHelper carries the options.
        /// </summary>
        FileHelper Get2MWDiagram(Core.Models.PlayVideoData.Play play, string name)
        {
            FileHelper fileHelper = null;
            string playFolder = BuildOutputFolder();
            var importOptions = Settings.Default.TwoMinuteWarningSettings.GetImportOptions(
                playFolder,
                AddinModule.CurrentInstance.Extension,
                false,
                Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings
                );
            if (importOptions.IsSetup)
            {
                IEnumerable<PlayTrackingData> trackingData = TwoMinuteWarningAPIService.GetTrackingData(play.Id);
                if (trackingData == null)
                {
                    MessageHandler.HandleWarning(Utility.HostTypeToString(), "No 2MW Play Tracking Data exists for this play, can't render play diagram.");
                    return null;
                }
                PlayData playData = TwoMinuteWarningAPIService.GetPlayData(play.Id);
                if (playData == null)
                {
                    MessageHandler.HandleWarning(Utility.HostTypeToString(), "No 2MW Play Data exists for this play, can't render play diagram.");
                    return null;
                }
                string playName = name;

                importOptions.InitializeField(Settings.Default.TwoMinuteWarningSettings.GetFieldType());

                string filename = twoMWImportController.ImportPlay(
                    trackingData,
                    playData,
                    playName,
                    importOptions,
                    play.PlayFieldValues);
                fileHelper = new FileHelper(filename);
                fileHelper.ImportOptions = importOptions;
            }
            else
            {
                MessageHandler.HandleWarning(Utility.HostTypeToString(), "Please setup your Import Settings before trying to import a 2MW Play Diagram.");
            }
            return fileHelper;
        }

        /// <summary>
        /// Output folder for generated files: the saved folder, or the default when there are no
        /// settings, plus SelectedPath. The directory is created if missing. Example: C:\Plays with
        /// path 'Season\Game 1' gives C:\Plays\Season\Game 1.
        /// </summary>
        string BuildOutputFolder()
        {
            string path = QwikCutSettings.DefaultQwikCutFolder;
            if (Settings.Default.QwikCutSettings != null)
            {
                path = Settings.Default.QwikCutSettings.QwikCutFolder;
            }
            path = Path.Combine(path, SelectedPath);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// Builds video info for the selected angles, then creates a placeholder file in the same
        /// folder BuildOutputFolder would produce. The placeholder is named 'name (angles)' with a
        /// '-Placeholder' suffix. Callers add the video and then delete the placeholder.
        /// </summary>
        VideoInfo GetPlayVideoInfo(Core.Models.PlayVideoData.Play play, string name, bool withImage)
        {
            var playFieldValues = play.PlayFieldValues;
            var videoInfo = VideoHelper.GetPlayVideoInfo(play, SelectedAngles.ToDictionary(k => k.Id, v => v.Name), playFieldValues, name, withImage, VideoTypes.QuickCut, playBookController.LicenseManager);
            string path = QwikCutSettings.DefaultQwikCutFolder;
            if (Settings.Default.QwikCutSettings != null)
            {
                path = Settings.Default.QwikCutSettings.QwikCutFolder;
            }
            path = Path.Combine(path, SelectedPath);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            videoInfo.PlaceholderFilename = playBookController.BuildPlaceHolderFilePath(path, string.Format("{0} ({1})", name, videoInfo.ViewAnglesAsString), "-Placeholder");
            playBookController.BuildPlaceHolder(videoInfo);
            return videoInfo;
        }

        /// <summary>
        /// Grabs one remote still for each selected angle that the play has a clip for, named 'name
        /// (angle)' and passed 0, 800 and 450. Angles without a clip are skipped, so the list can
        /// be empty, which AddPlayMedia treats as failure.
        /// </summary>
        IEnumerable<FileHelper> GetPlayStillImageFileHelper(Core.Models.PlayVideoData.Play play, string name, ILicenseManager licenseManager)
        {
            List<FileHelper> fileHelpers = new List<FileHelper>();
            if (SelectedAngles.Count > 0)
            {
                foreach (Angle viewAngle in SelectedAngles)
                {
                    Clip clip = play.Clips.Where(x => x.AngleId == viewAngle.Id).FirstOrDefault();
                    if (clip != null)
                    {
                        string imageFile = FFmpegService.GetStillImageRemote(string.Format("{0} ({1})", name, clip.Angle), clip.Url, 0, 800, 450, licenseManager);
                        FileHelper fileHelper = new FileHelper(imageFile, play.PlayFieldValues);
                        fileHelpers.Add(fileHelper);
                    }
                }
            }
            else
            {
                MessageHandler.HandleInformation(Utility.HostTypeToString(), "You must select at least one Clip Angle before adding a play.  Use the Settings button to select and order your angles.");
            }
            return fileHelpers;
        }

        private void dataGridViewPlays_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header double-clicks have row index -1 and are ignored. A double-click on a data row
            // adds all selected rows, not only the clicked one.
            if (e.RowIndex >= 0)
            {
                AddMediaToNextEmptySlot(dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>());
            }
        }

        private void PlayBookController_ActiveSlotChanged(object sender, EventArgs e)
        {
            UpdatePanelUIInvoke();
        }

        /// <summary>
        /// ActiveSlotChanged can be raised off the UI thread; Invoke then runs the update on the UI
        /// thread.
        /// </summary>
        void UpdatePanelUIInvoke()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => this.UpdatePanelUI()));
            }
            else
            {
                UpdatePanelUI();
            }
        }

        /// <summary>
        /// Add Selected needs selected rows and a template, Update needs selected rows and an
        /// active slot, and export, upload and 2MW job creation need at least one row.
        /// </summary>
        void UpdatePanelUI()
        {
            var slot = playBookController.ActiveSlot;
            var rowsSelected = dataGridViewPlays.SelectedRows.Count > 0;
            toolStripButtonAddSelected.Enabled = rowsSelected && playBookController.SelectedTemplate != null;
            toolStripButtonUpdate.Enabled = slot != null && rowsSelected;
            var rows = dataGridViewPlays.Rows.Count > 0;
            toolStripButtonExport.Enabled = rows;
            toolStripButtonUpload.Enabled = rows;
            toolStripButton2MWCreateJob.Enabled = rows;
        }

        /// <summary>
        /// Selecting a node reloads its plays with the sort and filter kept, then refreshes the
        /// buttons. Errors are reported instead of escaping the tree event.
        /// </summary>
        private void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                LoadPlays();
                UpdatePanelUI();
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
        }

        private void tvFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Remove the wildcard child and populate all child nodes when folder was expanded
            if (e.Node.Nodes[0].Text == "*")
            {
                // Clearing before FillChildNodes removes the '*' placeholder, so it never appears
                // beside the real subfolders.
                e.Node.Nodes.Clear();
                FillChildNodes(e.Node);
            }
        }

        /// <summary>
        /// Each time the pane shows, teams and the tree are reloaded, the columns rebuilt and the
        /// rows reloaded without the previous sort and filter.
        /// </summary>
        void IPanel.Showing()
        {
            LoadTeams();
            SetPlayColumns();
            SetPlayData(false);
        }
        void IPanel.Hiding()
        {
        }

        TreeNode IPanel.SelectedNode => tvFolders.SelectedNode;

        private void toolStripButtonSettings_Click(object sender, EventArgs e)
        {
            using (PartnerVideoSettings settingsForm = new PartnerVideoSettings(playBookController.LicenseManager, Partner.QwikCut))
            {
                if (settingsForm.ShowDialog() == DialogResult.OK)
                {
                    // The selected fields may have changed, so the columns and rows are rebuilt.
                    SetPlayColumns();
                    SetPlayData(false);
                }
            }
        }

        private void toolStripButtonMediaToAdd_Click(object sender, EventArgs e)
        {
            using (PartnerMediaSelection form = new PartnerMediaSelection(playBookController.LicenseManager, Partner.QwikCut))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The label is refreshed only when the dialog is confirmed.
                    toolStripLabelSelectedMedia.Text = Settings.Default.QwikCutSettings.SelectedMediaTypesAsString;
                }
            }
        }

        private void btnAddPlay_Click(object sender, EventArgs e)
        {
            AddMediaToNextEmptySlot(dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>());
        }

        private void toolStripClearSortAndFilter_Click(object sender, EventArgs e)
        {
            // Resets the grid's own sort and filter state.
            dataGridViewPlays.CleanFilterAndSort();
        }

        /// <summary>
        /// Switching team clears the Fields cache and saves the team id to settings when settings
        /// exist. It then reloads the tree and columns for the new team, and SetPlayColumns leaves
        /// the grid empty until a folder is chosen.
        /// </summary>
        private void cbSchools_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The combo's items are boxed KeyValuePair values, so the 'as' cast to a nullable
                // pair yields null for anything else.
                var team = cbSchools.SelectedItem as KeyValuePair<string, string>?;
                _fields = null;
                if (team.HasValue)
                {
                    QwikCutAPIService.TeamId = team.Value.Key;
                    if (Settings.Default.QwikCutSettings != null)
                    {
                        Settings.Default.QwikCutSettings.TeamId = team.Value.Key;
                        Settings.Default.Save();
                    }
                }
                LoadFileFolders();
                SetPlayColumns();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }


        private void toolStripButtonAddSelected_Click(object sender, EventArgs e)
        {
            AddMediaToNextEmptySlot(dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>());
        }

        private void toolStripButtonAddAll_Click(object sender, EventArgs e)
        {
            // Adds every grid row, in grid order, not just the selected ones.
            AddMediaToNextEmptySlot(dataGridViewPlays.Rows.Cast<DataGridViewRow>());
        }

        private void toolStripButton2MW_Click(object sender, EventArgs e)
        {
            // Opens the 2MW job manager for the QwikCut source.
            using (TwoMinuteWarningManageJobs form = new TwoMinuteWarningManageJobs("QwikCut"))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Exports the plays of the selected folder as a table written by the registered export
        /// service. The dialog decides the fields (selected or all known columns), the captions
        /// (display names or keys) and the rows (all or selected, in grid order). Values come from
        /// each Play's dictionary, which includes any merged 2MW values.
        /// </summary>
        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (tvFolders.SelectedNode != null)
                {
                    var folder = tvFolders.SelectedNode.Tag as FolderDataQwikCut;
                    if (folder != null)
                    {
                        using (PlayDataExport playDataExport = new PlayDataExport(dataGridViewPlays.SelectedRows.Count > 0))
                        {
                            playDataExport.ExportName = PlayFile.MakeValidFileName(folder.Name);
                            if (playDataExport.ShowDialog() == DialogResult.OK)
                            {
                                this.Cursor = Cursors.WaitCursor;
                                try
                                {
                                    var fields = Fields;
                                    if (playDataExport.ExportAllColumns)
                                    {
                                        // An all-columns export builds a new list, leaving the
                                        // cached field list untouched.
                                        fields = QwikCutAPIService.Columns.ToList();
                                        if (playBookController.LicenseManager.Allow2MWExtension)
                                        {
                                            fields.AddRange(TwoMinuteWarningAPIService.Columns);
                                        }
                                    }
                                    DataTable playDataTable = new DataTable();
                                    playDataTable.Columns.AddRange(fields.Select(x => new DataColumn(x.FieldKey, PlayDataTypes.Types[x.DataType])
                                    {
                                        Caption = playDataExport.ExportFieldName ? x.Name : x.FieldKey,
                                    }).ToArray());

                                    IEnumerable<DataGridViewRow> rows = playDataExport.ExportAllRecords ? dataGridViewPlays.Rows.Cast<DataGridViewRow>() : dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>();

                                    foreach (DataGridViewRow row in rows.OrderBy(x => x.Index))
                                    {
                                        if (row != null && row.Cells["jalritec.qwikcut"].Value is Core.Models.PlayVideoData.Play)
                                        {
                                            Core.Models.PlayVideoData.Play play = row.Cells["jalritec.qwikcut"].Value as Core.Models.PlayVideoData.Play;
                                            DataRow dr = playDataTable.NewRow();

                                            foreach (var df in fields)
                                            {
                                                if (play.PlayFieldValues.ContainsKey(df.FieldKey))
                                                {
                                                    if (play.PlayFieldValues[df.FieldKey] != null)
                                                        dr[df.FieldKey] = play.PlayFieldValues[df.FieldKey];
                                                }
                                            }

                                            playDataTable.Rows.Add(dr);
                                        }
                                    }
                                    ServiceRegistry.Get<Core.Interfaces.IExportDataTableService>().WriteDataTable(playDataExport.ExportFullPath, playDataExport.ExportName, playDataTable);
                                }
                                finally
                                {
                                    this.Cursor = Cursors.Default;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
        }

        /// <summary>
        /// Creates an upload job for the selected folder's plays. Rows are numbered in grid order
        /// with zero padding sized to the row count: 125 rows give format {0:000}, so the seventh
        /// play is '007', while 9 rows give {0:0}.
        /// </summary>
        private void toolStripButtonUpload_Click(object sender, EventArgs e)
        {
            try
            {
                if (tvFolders.SelectedNode != null)
                {
                    var folder = tvFolders.SelectedNode.Tag as FolderDataQwikCut;
                    if (folder != null)
                    {
                        // The dialog receives an empty template list.
                        List<TemplateFile> templates = new List<TemplateFile>();
                        using (QwikCutUploadPlaybook form = new QwikCutUploadPlaybook(templates, Utility.HostType(), false, dataGridViewPlays.SelectedRows.Count > 0))
                        {
                            form.EditName = folder.Name;
                            form.Node = tvFolders.SelectedNode;
                            if (form.ShowDialog() == DialogResult.OK)
                            {
                                var options = form.GetOptions();

                                IEnumerable<DataGridViewRow> rows = options.UploadAllPlays ? dataGridViewPlays.Rows.Cast<DataGridViewRow>() : dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>();
                                var numFormat = "{0:" + new string('0', rows.Count().ToString().Length) + "}";
                                var rowNum = 0;
                                var playList = new List<PlayBookPlayList>();
                                foreach (DataGridViewRow row in rows.OrderBy(x => x.Index))
                                {
                                    if (row != null && row.Cells["jalritec.qwikcut"].Value is Core.Models.PlayVideoData.Play play)
                                    {
                                        rowNum++;
                                        playList.Add(new PlayBookPlayList()
                                        {
                                            PlayId = play.Id,
                                            FormattedNo = string.Format(numFormat, rowNum)
                                        });
                                    }
                                }

                                var job = new UploadPlayListJob
                                {
                                    Name = options.UploadOptions.Name,
                                    Email = options.UploadOptions.Email,
                                    Partner = options.UploadOptions.Partner,
                                    RootId = options.UploadOptions.RootId,
                                    PlayBookFolderId = options.UploadOptions.PlayBookFolderId,
                                    QwikCutFolder = options.UploadOptions.QwikCutFolder,
                                    PlayList = playList
                                };
                                // The job is only submitted here; the message tells the user that
                                // completion is reported by email.
                                QwikCutAPIService.CreateJob(job);

                                StringBuilder msg = new StringBuilder();
                                msg.Append($"Uploaded {rows.Count()} Play Playlist");
                                msg.Append($".  Job initiated to create {options.UploadOptions.Partner} Playlist {options.UploadOptions.Name} to Folder {options.UploadOptions.FolderName}.  An email will be sent to {options.UploadOptions.Email} when completed.");

                                MessageHandler.HandleInformation(Utility.HostTypeToString(), msg.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
        }
        /// <summary>
        /// Returns the URL of the first clip whose angle appears in QwikCut2MWAngles, trying those
        /// angles in list order; returns null when the play has none of them.
        /// </summary>
        string GetUrlForTwoMinuteWarning(Core.Models.PlayVideoData.Play clip)
        {
            foreach (var angle in Core.Constants.QwikCut2MWAngles)
            {
                var clipTemp = clip.Clips.Where(x => x.AngleId == angle).FirstOrDefault();
                if (clipTemp != null)
                {
                    return clipTemp.Url;
                }
            }
            return null;
        }
        /// <summary>
        /// Builds a 2MW analysis job from all or selected rows in grid order. Each play is named as
        /// in AddMediaToNextEmptySlot, using the folder name, and plays without a clip for any 2MW
        /// angle are left out. The job uses the folder's PlaysId as its id and is sent as split
        /// video rather than a full game.
        /// </summary>
        private void toolStripButton2MWCreateJob_Click(object sender, EventArgs e)
        {
            try
            {
                if (tvFolders.SelectedNode != null)
                {
                    using (TwoMinuteWarningCreateJob form = new TwoMinuteWarningCreateJob(dataGridViewPlays.SelectedRows.Count > 0))
                    {
                        var folder = tvFolders.SelectedNode.Tag as FolderDataQwikCut;
                        form.JobName = folder.Name;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            List<JobPlay> jobPlays = new List<JobPlay>();
                            IEnumerable<DataGridViewRow> rows = form.AnalyzeAllRecords ? dataGridViewPlays.Rows.Cast<DataGridViewRow>() : dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>();

                            foreach (DataGridViewRow row in rows.OrderBy(x => x.Index))
                            {
                                if (row != null && row.Cells["jalritec.qwikcut"].Value is Core.Models.PlayVideoData.Play)
                                {
                                    Core.Models.PlayVideoData.Play play = row.Cells["jalritec.qwikcut"].Value as Core.Models.PlayVideoData.Play;
                                    object pNo = row.Index + 1;
                                    if (play.PlayFieldValues.ContainsKey("PLAY #"))
                                        pNo = Convert.ToInt32(play.PlayFieldValues["PLAY #"]);
                                    string name = string.Format("{0:D2}-{1}", pNo, folder.Name);
                                    string urlToVideo = GetUrlForTwoMinuteWarning(play);
                                    if (!string.IsNullOrEmpty(urlToVideo))
                                    {
                                        jobPlays.Add(new JobPlay() { Id = play.Id, Name = name, UrlToVideo = urlToVideo });
                                    }
                                }
                            }
                            var createJob = new CreateJob()
                            {
                                Id = folder.PlaysId,
                                Name = form.JobName,
                                League = form.League,
                                AnalysisFor = form.AnalysisFor,
                                CreateReports = form.CreateReports,
                                Email = form.Email,
                                IsFullGame = false,
                                IsVideoSplit = true,
                                Plays = jobPlays,
                            };
                            TwoMinuteWarningAPIService.CreateJob(createJob);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), $"An exception occurred while creating 2MW Job: {ex.Message}", ex);
            }
        }

        private void toolStripComboBox2MWSelectedSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items.Clear in Load2MWSettingsCombo can leave no selection, so a null item is
            // ignored instead of saved.
            if (toolStripComboBox2MWSelectedSetting.SelectedItem == null)
                return;
            Settings.Default.TwoMinuteWarningSettings.SelectedPlayDiagramSetting = toolStripComboBox2MWSelectedSetting.SelectedItem.ToString();
            Settings.Default.Save();
        }

        /// <summary>
        /// Edits the saved diagram settings. On OK they are saved and the combo is reloaded, which
        /// can change the selected setting if it was removed.
        /// </summary>
        private void toolStripButton2MWSettings_Click(object sender, EventArgs e)
        {
            using (PlayDiagramSettingsForm form = new PlayDiagramSettingsForm(ImportType.TwoMW))
            {
                form.PlayDiagramSettings = Settings.Default.TwoMinuteWarningSettings.PlayDiagramSettings;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Settings.Default.TwoMinuteWarningSettings.PlayDiagramSettings = form.PlayDiagramSettings;
                    Settings.Default.Save();
                    Load2MWSettingsCombo();
                }
            }
        }

        /// <summary>
        /// Sends feedback for the first selected play; this needs a 2MW JobId looked up from the
        /// service.
        /// </summary>
        private void toolStripButton2MWFeedback_Click(object sender, EventArgs e)
        {
            try
            {
                var row = dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>().FirstOrDefault();
                if (row != null && row.Cells["jalritec.qwikcut"].Value is Core.Models.PlayVideoData.Play)
                {
                    Core.Models.PlayVideoData.Play play = row.Cells["jalritec.qwikcut"].Value as Core.Models.PlayVideoData.Play;
                    if (play != null)
                    {
                        var pd = TwoMinuteWarningAPIService.GetPlaysData(new List<string>() { play.Id }).FirstOrDefault();
                        if (pd == null || string.IsNullOrEmpty(pd.JobId))
                        {
                            MessageHandler.HandleWarning(Utility.HostTypeToString(), "Could not find 2MW JobId for selected Play, unable to send feedback.");
                        }
                        else
                        {
                            var jobId = pd.JobId;
                            var playId = pd.PlayId;
                            // The submitter is a fixed prefix plus the host type string.
                            var submittedBy = "JALRITEC-" + Utility.HostTypeToString();
                            using (TwoMinuteWarningFeedback form = new TwoMinuteWarningFeedback(jobId, playId, submittedBy))
                            {
                                if (form.ShowDialog() == DialogResult.OK)
                                {
                                    TwoMinuteWarningAPIService.SubmitFeedback(form.Feedback);
                                    MessageHandler.HandleInformation(Utility.HostTypeToString(), "Two Minute Warning Feedback was successfully submitted");

                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), $"An exception occurred while submitting 2MW Feedback: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Refills the combo with the saved setting names. If the saved selection is no longer
        /// among them, it falls back to the first name, or to null when there are none, and is
        /// saved. Setting SelectedItem fires SelectedIndexChanged, which saves it again.
        /// </summary>
        void Load2MWSettingsCombo()
        {
            toolStripComboBox2MWSelectedSetting.Items.Clear();
            var items = Settings.Default.TwoMinuteWarningSettings.PlayDiagramSettings.Select(x => x.Name).ToArray();
            if (!items.Contains(Settings.Default.TwoMinuteWarningSettings.SelectedPlayDiagramSetting))
            {
                Settings.Default.TwoMinuteWarningSettings.SelectedPlayDiagramSetting = items.FirstOrDefault();
                Settings.Default.Save();
            }
            toolStripComboBox2MWSelectedSetting.Items.AddRange(items);
            toolStripComboBox2MWSelectedSetting.SelectedItem = Settings.Default.TwoMinuteWarningSettings.SelectedPlayDiagramSetting;
        }
    }
}
