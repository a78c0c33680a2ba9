/*
 * Runs a PowerPoint task pane that browses a Hudl team's library as a tree, lists the plays of the
 * chosen cutup in a filterable grid, and turns chosen plays into slide media through the playbook
 * controller. Showing the pane loads teams, then folders, then rebuilds the grid schema and
 * reloads rows, while picking a tree node reloads the plays for that node. All actions share the
 * "PlayData" table, whose columns SetPlayColumns must build before SetPlayData fills rows. Its
 * hidden "jalritec.hudlplay" column carries the Play object that the add, export, upload and Two
 * Minute Warning actions read back. Two Minute Warning features only appear when the license
 * allows them, and their per-play data is fetched on a background task and written back through
 * Invoke.
 */
using AddinExpress.MSO;
using Newtonsoft.Json;
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Hudl;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using PlayBookPlayList = MileNor.Playbook.Core.Models.PlayBookPlayList;
using MileNor.Core.Services;
using MileNor.Core.ThunderCloud;
using MileNor.Core.TwoMinuteWarning;
using MileNor.Forms;
using MileNor.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DataColumn = System.Data.DataColumn;

namespace MileNor.TaskPanels
{
  public partial class HudlPanel : AddinExpress.PP.ADXPowerPointTaskPane, IPanel
  {
    /// <summary>
    /// Assigned in OnLoad and used for slots, templates, license checks and building media files.
    /// </summary>
    private IPlayBookController playBookController = null;
    /// <summary>
    /// Assigned only when the license allows the 2MW extension, so Get2MWDiagram depends on that
    /// license check having passed in OnLoad.
    /// </summary>
    private ITwoMWImportController twoMWImportController = null;

    /// <summary>
    /// Cached catalog of every known field for the current team, with the 2MW fields appended when
    /// licensed. Null means the Fields getter rebuilds it, and changing the school sets it back to
    /// null.
    /// </summary>
    private List<MileNor.Core.Models.PlayVideoData.DataColumn> _fields = null;
    /// <summary>
    /// Set by SetPlayColumns only when settings exist. Set2MWPlayData treats null as a sign that
    /// the table has no id column to look up rows by.
    /// </summary>
    private DataColumn playIdColumn = null;

    public HudlPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Hides the pane as soon as its control is created.
    /// </summary>
    protected override void OnCreateControl()
    {
      base.OnCreateControl();

      base.Visible = false;
    }

    /// <summary>
    /// Wires the panel to the playbook controller and applies the license to the 2MW toolbar items.
    /// It must run before any handler that reads playBookController.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      playBookController = AddinModule.CurrentInstance.PlaybookController;
      // ActiveSlotChanged can fire from outside the UI thread, so the handler goes through
      // UpdatePanelUIInvoke.
      playBookController.ActiveSlotChanged += PlayBookController_ActiveSlotChanged;

      if (Settings.Default.HudlSettings != null)
      {
        toolStripLabelSelectedMedia.Text = Settings.Default.HudlSettings.SelectedMediaTypesAsString;
      }

      if(playBookController.LicenseManager.Allow2MWExtension)
      {
        twoMWImportController = AddinModule.CurrentInstance.TwoMWImportController;
        Load2MWSettingsCombo();
      }

      // A single assignment chain shows or hides all six 2MW toolbar items together, based on the
      // license flag.
      toolStripButton2MWCreateJob.Visible = toolStripButton2MWFeedback.Visible= 
        toolStripButton2MWSettings.Visible = toolStripComboBox2MWSelectedSetting.Visible = 
        toolStripSeparator2MW.Visible = toolStripButton2MW.Visible =
        playBookController.LicenseManager.Allow2MWExtension;
    }

    /// <summary>
    /// Fills the school combo from the connected account and then loads the folder tree and grid
    /// columns for the selected team. It does nothing when the service is not connected or returns
    /// no teams.
    /// </summary>
    private void LoadTeams()
    {
      if (HudlAPIService.IsConnected)
      {
        var teams = HudlAPIService.GetTeams();
        if (teams != null)
        {
          // A team id saved in settings is applied only when it is one of the returned teams.
          // Otherwise the service keeps its current team id.
          var settingsTeamId = Settings.Default?.HudlSettings?.TeamId;
          if (!string.IsNullOrEmpty(settingsTeamId) && teams.Any(x => x.Key == settingsTeamId))
          {
            HudlAPIService.TeamId = settingsTeamId;
          }

          cbSchools.DisplayMember = "Value";
          cbSchools.ValueMember = "Key";

          var binding = new BindingSource(teams, null);

          cbSchools.DataSource = binding;
          // Shows the combo entry whose key matches the team id the service is now using.
          cbSchools.SelectedItem = teams.Where(x => x.Key == HudlAPIService.TeamId).FirstOrDefault();

          try
          {
            this.Cursor = Cursors.WaitCursor;
            LoadFileFolders();
            SetPlayColumns();
            AddinModule.CurrentInstance.UpdateHudlTab(HudlAPIService.UploadConfig.SupportsUpload);
          }
          finally { this.Cursor = Cursors.Default; }
        }
      }
    }

    /// <summary>
    /// Rebuilds the whole tree from scratch. A single root node is labelled with the account name,
    /// and the library folders and their subfolders are nested under it.
    /// </summary>
    private void LoadFileFolders()
    {
      if (HudlAPIService.IsConnected)
      {
        tvFolders.Nodes.Clear();

        // The root label forms the first segment of every node's FullPath. SelectedPath strips it
        // off when it builds the output folder.
        TreeNode treeNodeRoot = new TreeNode("Hudl - " + HudlAPIService.Username);
        tvFolders.Nodes.Add(treeNodeRoot);

        // The loop assumes GetLibrary returns a collection even when the library is empty.
        var folders = HudlAPIService.GetLibrary();
        foreach (var folder in folders)
        {
          TreeNode node = new TreeNode(folder.Name);
          node.Tag = folder;
          treeNodeRoot.Nodes.Add(node);
          LoadSubFolders(node, folder.SubFolders);
        }

        treeNodeRoot.Expand();
      }
    }

    /// <summary>
    /// Adds subfolders recursively. A folder with no subfolders gets a "*" marker child, so the
    /// tree draws an expand glyph. tvFolders_BeforeExpand later swaps that marker for the folder's
    /// cutups. Only folders without subfolders get the marker, so only those fetch cutups on
    /// expand.
    /// </summary>
    private void LoadSubFolders(TreeNode node, List<FolderDataHudl> subcategories)
    {
      if (subcategories != null && subcategories.Count > 0)
      {
        foreach (var subcategory in subcategories)
        {
          TreeNode child = new TreeNode(subcategory.Name);
          child.Tag = subcategory;
          node.Nodes.Add(child);
          LoadSubFolders(child, subcategory.SubFolders);
        }
      }
      else
      {
        node.Nodes.Add("*");
      }
    }

    /// <summary>
    /// Fetches the cutups of a folder node and adds them as plain children with no marker, so
    /// cutups cannot be expanded further. The marker is already removed before this runs, so a
    /// failed call leaves the node empty and only logs the error.
    /// </summary>
    private void FillChildNodes(TreeNode node)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        // The root node has no Tag, so data is null for it and nothing is fetched.
        var data = node.Tag as FolderDataHudl;
        if (data != null)
        {
          var folders = HudlAPIService.GetCutups(data.Id);

          foreach (var folder in folders)
          {
            TreeNode child = new TreeNode(folder.Name);
            child.Tag = folder;
            node.Nodes.Add(child);
          }
        }
      }
      catch (Exception ex)
      {
        MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex, logOnly: true);
      }
      finally { this.Cursor = Cursors.Default; }
    }

    /// <summary>
    /// Returns the fields the user picked in settings, in the settings order, taken from the cached
    /// catalog. For example, SelectedFields ["B","A"] with a catalog holding A and B yields B then
    /// A. A selected key missing from the catalog is dropped. This getter dereferences HudlSettings
    /// without a null check.
    /// </summary>
    private List<MileNor.Core.Models.PlayVideoData.DataColumn> Fields
    {
      get
      {
        if (_fields == null)
        {
          _fields = HudlAPIService.Columns.ToList();
          if(playBookController.LicenseManager.Allow2MWExtension)
          {
            _fields.AddRange(TwoMinuteWarningAPIService.Columns);
          }
        }
        var viewFields = Settings.Default.HudlSettings.SelectedFields;
        // SelectMany over the selected keys keeps the user's order. A key that matches two catalog
        // entries would produce two columns.
        return viewFields.SelectMany(fh => _fields.Where(f => f.FieldKey == fh)).ToList();
      }
    }

    /// <summary>
    /// Rebuilds both the table schema and the grid columns from the current settings and drops all
    /// rows. Any later SetPlayData call fills rows against this schema.
    /// </summary>
    private void SetPlayColumns()
    {
      dataGridViewPlays.AutoGenerateColumns = false;
      
      if (Settings.Default.HudlSettings != null)
      {
        dataGridViewPlays.AutoSizeRowsMode = Settings.Default.HudlSettings.AutoSizeRowHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
      }

      DataTable dtPlay = dataSet.Tables["PlayData"];
      // The primary key is cleared first because the table refuses to remove a column that belongs
      // to its primary key, and Columns.Clear would then throw.
      dtPlay.PrimaryKey = null;
      dtPlay.Columns.Clear();
      dtPlay.Rows.Clear();

      dataGridViewPlays.Columns.Clear();

      if (Settings.Default.HudlSettings != null && Settings.Default.HudlSettings.HasSettings)
      {
        // The id column is added to the table but not to the grid. Because AutoGenerateColumns is
        // off, it stays invisible while Set2MWPlayData can still look rows up by it.
        playIdColumn = new DataColumn("jalritec.playid", typeof(string));
        dtPlay.Columns.Add(playIdColumn);

        var fields = Fields;
        // Each field's declared data type is mapped to a CLR type through PlayDataTypes.Types. The
        // caption is set to the display name.
        dtPlay.Columns.AddRange(fields.Select(x => new DataColumn(x.FieldKey, PlayDataTypes.Types[x.DataType]) { Caption = x.Name }).ToArray());

        // Columns start with AllCells autosizing. SetPlayData freezes these widths once rows have
        // been loaded.
        dataGridViewPlays.Columns.AddRange(fields.Select(x => new DataGridViewTextBoxColumn()
        {
          DataPropertyName = x.FieldKey,
          Name = x.FieldKey,
          HeaderText = x.Name,
          AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
          SortMode = DataGridViewColumnSortMode.NotSortable,
          FillWeight = 1.0F
        }).ToArray());

        // This hidden object column holds the Play instance for each row. Add, export, upload,
        // feedback and job creation all read it back through Cells["jalritec.hudlplay"].
        dtPlay.Columns.Add(new DataColumn("jalritec.hudlplay", typeof(object)));
        dataGridViewPlays.Columns.Add(new DataGridViewTextBoxColumn()
        {
          DataPropertyName = "jalritec.hudlplay",
          Name = "jalritec.hudlplay",
          HeaderText = "jalritec.hudlplay",
          SortMode = DataGridViewColumnSortMode.NotSortable,
          Visible = false,
          FillWeight = 1.0F
        });

        // The 2MW marker column is inserted at grid index 0, so it sits left of every field.
        // Set2MWPlayData writes "+" into it for each analysed play.
        if(playBookController.LicenseManager.Allow2MWExtension)
        {
          dtPlay.Columns.Add(new DataColumn("jalritec.2mwplay", typeof(string)));
          var column2mw = new DataGridViewTextBoxColumn()
          {
            DataPropertyName = "jalritec.2mwplay",
            Name = "jalritec.2mwplay",
            HeaderText = "",
            ToolTipText = "Analyzed with Two Minute Warning",
            SortMode = DataGridViewColumnSortMode.NotSortable,
            Visible = true,
            AutoSizeMode= DataGridViewAutoSizeColumnMode.AllCells,
            FillWeight = 1.0F
          };
          column2mw.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
          dataGridViewPlays.Columns.Insert(0, column2mw);
        }
      }
    }

    /// <summary>
    /// Reloads the table rows for the selected tree node. When resetSort is true, the current sort
    /// and filter are saved, cleared during the reload and restored afterwards. When it is false
    /// they are saved as empty strings, so the grid comes back unsorted and unfiltered. Rows only
    /// appear for a folder node with HasPlays and with settings in place.
    /// </summary>
    private void SetPlayData(bool resetSort)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;

        var playBinding = dataGridViewPlays.DataSource as BindingSource;
        playBinding.DataMember = "PlayData";

        var sort = resetSort ? playBinding.Sort : "";
        var filter = resetSort ? playBinding.Filter : "";
        // Sort and filter are cleared before the rows are rebuilt, so the binding does not reapply
        // them while each row is added.
        playBinding.Sort = string.Empty;
        playBinding.Filter = string.Empty;

        DataTable dtPlay = dataSet.Tables["PlayData"];
        dtPlay.Rows.Clear();
        if (tvFolders.SelectedNode != null)
        {
          var folder = tvFolders.SelectedNode.Tag as FolderDataHudl;
          if (folder != null && folder.HasPlays)
          {
            if(Settings.Default.HudlSettings != null && Settings.Default.HudlSettings.HasSettings)
            {
              var playlist = HudlAPIService.GetPlaylist(folder.Id);
              if (playlist != null)
              {
                try
                {
                  this.Cursor = Cursors.WaitCursor;
                  foreach (var play in playlist)
                  {
                    var dtRow = dtPlay.NewRow();
                    // Every row stores the play id, which Set2MWPlayData later uses in its Select
                    // lookup.
                    dtRow["jalritec.playid"] = play.Id;

                    var fields = Fields;
                    foreach (var f in fields)
                    {
                      if (play.PlayFieldValues.ContainsKey(f.FieldKey))
                      {
                        // Values are written only for keys that are both in the play and in the
                        // current table schema. Null values are skipped, so those cells stay
                        // DBNull.
                        if (dtPlay.Columns.Contains(f.FieldKey))
                        {
                          var value = play.PlayFieldValues[f.FieldKey];
                          if (value != null)
                          {
                            dtRow[f.FieldKey] = play.PlayFieldValues[f.FieldKey];
                          }
                        }
                      }
                    }
                    dtRow["jalritec.hudlplay"] = play;
                    dtPlay.Rows.Add(dtRow);
                  }

                  // The 2MW lookup runs on a thread-pool task so the grid appears without waiting
                  // for it. Its results land later through Invoke.
                  if (playBookController.LicenseManager.Allow2MWExtension)
                  {
                    System.Threading.Tasks.Task.Run(() =>
                    {
                      Set2MWPlayData(playlist.Select(x => x.Id));
                    });
                  }
                }
                finally { this.Cursor = Cursors.Default; }

                // Each AllCells column is switched to a fixed width equal to the width it was just
                // autosized to, so the user can resize it. Any column wider than 300 is then
                // capped. For example, a column autosized to 420 ends at 300, while one at 120
                // stays at 120.
                foreach (DataGridViewColumn column in dataGridViewPlays.Columns)
                {
                  if (column.AutoSizeMode == DataGridViewAutoSizeColumnMode.AllCells)
                  {
                    int width = column.Width;
                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                    column.Width = width;
                    column.Resizable = DataGridViewTriState.True;
                  }
                  if (column.Width > 300)
                  {
                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    column.Width = 300;
                  }
                }
              }
            }
            else
            {
              MessageHandler.HandleInformation(Utility.HostTypeToString(), "You must set your view sequence and play header fields.  Use the Settings button to set those values.", false);
            }
          }
        }
        // ApplyFrequencyData runs on the new rows before the saved sort and filter are restored. A
        // filter set on one cutup is therefore reapplied to the next cutup that is loaded.
        if (resetSort)
        {
          dataGridViewPlays.ApplyFrequencyData();
          playBinding.Sort = sort;
          playBinding.Filter = filter;
        }
      }
      finally { this.Cursor = Cursors.Default; }
    }

    /// <summary>
    /// Fetches Two Minute Warning data for the given play ids off the UI thread. It then marshals
    /// all table changes onto the UI thread through Invoke. A play with no 2MW field values is left
    /// unmarked. For each matched play, 2MW values are added to the Play's own dictionary only for
    /// keys it lacks, while the visible cells of the selected fields take the 2MW value.
    /// </summary>
    private void Set2MWPlayData(IEnumerable<string> playIds)
    {
      // A null playIdColumn means no settings-based schema exists, so there is no id column to
      // match on.
      if (playIdColumn != null)
      {
        var playDataTable = dataSet.Tables["PlayData"];
        var fields = Fields;
        var playData = TwoMinuteWarningAPIService.GetPlaysData(playIds);
        Invoke(new Action(() =>
        {
          foreach (var twoPlay in playData)
          {
            // Play ids are embedded in a DataTable.Select filter literal, so each single quote is
            // doubled. For example, an id of O'Neil becomes the filter [jalritec.playid]='O''Neil'.
            // Without the doubling, the quote would end the literal early.
            var dtRows = playDataTable.Select($"[jalritec.playid]='{twoPlay.PlayId?.Replace("'", "''")}'");
            // Select can match several rows if the same play id appears more than once. Each
            // matched row is updated.
            if (dtRows != null)
            {
              foreach (var dtRow in dtRows)
              {
                if (dtRow != null)
                {
                  if(twoPlay.PlayFieldValues != null && twoPlay.PlayFieldValues.Count > 0)
                  {
                    dtRow["jalritec.2mwplay"] = "+";
                    var hudlPlay = dtRow["jalritec.hudlplay"] as Play;
                    foreach(var kvp in twoPlay.PlayFieldValues)
                    {
                      if(!hudlPlay.PlayFieldValues.ContainsKey(kvp.Key))
                      {
                        hudlPlay.PlayFieldValues.Add(kvp.Key, kvp.Value);
                      }
                    }

                    foreach (var f in fields)
                    {
                      if (twoPlay.PlayFieldValues.ContainsKey(f.FieldKey))
                      {
                        dtRow[f.FieldKey] = twoPlay.PlayFieldValues[f.FieldKey];
                      }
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
    /// Keeps the user's sort and filter across a change of cutup.
    /// </summary>
    private void LoadPlays()
    {
      SetPlayData(true);
    }

    /// <summary>
    /// Gives the selected node's folder name, or "Undefined" when the node carries no folder, as
    /// the root does.
    /// </summary>
    private string SelectedCutupName
    {
      get
      {
        string name = "Undefined";
        var data = tvFolders.SelectedNode.Tag as FolderDataHudl;
        if (data != null)
        {
          name = data.Name;
        }
        return name;
      }
    }

    /// <summary>
    /// Recomputed on every access. It keeps the angles from the service catalog whose ids are in
    /// the settings. The list follows catalog order, not settings order, and it is empty when no
    /// angles are configured.
    /// </summary>
    private List<Angle> SelectedAngles
    {
      get
      {
        List<Angle> viewAngles = new List<Angle>();

        //If we don't have settings we can't add plays...
        if (Settings.Default.HudlSettings != null && Settings.Default.HudlSettings.ClipAngles != null && Settings.Default.HudlSettings.ClipAngles.Count > 0)
        {
          var sAngles = Settings.Default.HudlSettings.ClipAngles;
          viewAngles.AddRange(HudlAPIService.Angles.Where(x => sAngles.Contains(x.Id)));
        }

        return viewAngles;
      }
    }

    /// <summary>
    /// Drops the root segment from the node's FullPath and sanitises the rest. For example, "Hudl -
    /// user\Games\Week 1" becomes "Games\Week 1" before MakeValidPath. Selecting the root, which
    /// has no separator, gives "Undefined".
    /// </summary>
    private string SelectedPath
    {
      get
      {
        string path = "Undefined";

        var idx = tvFolders.SelectedNode.FullPath.IndexOf('\\');
        if(idx >= 0)
        {
          var forwardPath = tvFolders.SelectedNode.FullPath.Substring(idx + 1);
          path = PlayFile.MakeValidPath(forwardPath);
        }

        return path;
      }
    }

    /// <summary>
    /// Adds media for the given rows in grid order, regardless of the order in which they were
    /// selected. Nothing happens without a selected template. The grid is disabled for the duration
    /// so the selection cannot change mid-run.
    /// </summary>
    private void AddMediaToNextEmptySlot(IEnumerable<DataGridViewRow> dataRows)
    {
      this.Cursor = Cursors.WaitCursor;
      dataGridViewPlays.Enabled = false;
      try
      {
        if (playBookController.SelectedTemplate != null)
        {
          var validPlayName = PlayFile.MakeValidFileName(SelectedCutupName);
          foreach (var dataRow in dataRows.OrderBy(x => x.Index))
          {
            if (dataRow != null && dataRow.Cells["jalritec.hudlplay"].Value is Play)
            {
              Play play = dataRow.Cells["jalritec.hudlplay"].Value as Play;
              // The slide name uses the play's "PLAY #" value when present, otherwise the row
              // position plus one. A non-numeric "PLAY #" makes Convert.ToInt32 throw, which the
              // catch below logs, and that ends the whole run.
              var playName = play.PlayFieldValues.ContainsKey("PLAY #") ? Convert.ToInt32(play.PlayFieldValues["PLAY #"]) : dataRow.Index + 1;

              // D2 pads to two digits. Play 7 in cutup "Week 1" becomes "07-Week 1", while play
              // 112 stays "112-Week 1".
              var name = $"{playName:D2}-{validPlayName}";
              // The first play that fails stops the loop, so a missing setting produces one
              // message rather than one per row.
              if (!AddPlayMedia(play, name))
              {
                break;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex, logOnly: true);
      }
      finally
      {
        dataGridViewPlays.Enabled = true;
        this.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Adds each media type chosen in settings for one play, in the settings order. It first
    /// requires at least one clip angle. A video or still-image failure marks the play as failed,
    /// but the remaining media types are still attempted, and the angle message is shown once at
    /// the end. A false result makes AddMediaToNextEmptySlot stop.
    /// </summary>
    private bool AddPlayMedia(Play play, string name)
    {
      bool isSuccess = true;

      if(SelectedAngles.Count == 0)
      {
        MessageHandler.HandleInformation(Utility.HostTypeToString(), "You must select at least one Clip Angle before adding a play.  Use the Settings button to select and order your angles.", false);
        isSuccess = false;
      }
      else if (Settings.Default.HudlSettings != null && Settings.Default.HudlSettings.SelectedMediaTypes.Count > 0)
      {
        var mediaTypeToAdd = Settings.Default.HudlSettings.SelectedMediaTypes;
        foreach (var mediaType in mediaTypeToAdd)
        {
          switch (mediaType)
          {
            case MediaTypes.Video:
              var video = GetPlayVideoInfo(play, name, false);
              if (video.MissingAngles)
              {
                isSuccess = false;
              }
              else
              {
                playBookController.AddVideoToNextEmptySlot(video);
                // The placeholder built in GetPlayVideoInfo is only needed while the slot is
                // filled, so it is removed right after.
                video.DeletePlaceholderFile();
              }
              break;
            case MediaTypes.VideoAndImage:
              var videoWithImage = GetPlayVideoInfo(play, name, true);
              if (videoWithImage.MissingAngles)
              {
                isSuccess = false;
              }
              else
              {
                playBookController.AddVideoToNextEmptySlot(videoWithImage);
                videoWithImage.DeletePlaceholderFile();
              }
              break;
            case MediaTypes.StillImage:
              var stillImages = GetPlayStillImageFileHelper(play, name);
              // An empty list means the play had no clip for any selected angle.
              if (stillImages.Count() == 0)
              {
                isSuccess = false;
              }
              else
              {
                foreach(var stillImage in stillImages)
                {
                  playBookController.AddPlayToNextEmptySlot(stillImage);
                  // Still images are files the slot has already taken in, so each one is deleted
                  // afterwards. A failed delete is ignored so the remaining images are still
                  // added.
                  if (File.Exists(stillImage.FullName))
                  {
                    try
                    {
                      File.Delete(stillImage.FullName);
                    }
                    catch { }
                  }
                }
              }
              break;
            case MediaTypes.FieldBackground:
              var fieldBackgroundFileHelper = GetFieldBackgroundDiagram(play, name);
              if (fieldBackgroundFileHelper != null)
              {
                playBookController.AddPlayToNextEmptySlot(fieldBackgroundFileHelper);
              }
              break;
            case MediaTypes.MasterLibrary:
              // Returns null when the user cancels the picker, and then nothing is added.
              var fileHelper = GetMasterLibraryDiagram(play);
              if (fileHelper != null)
              {
                playBookController.AddPlayToNextEmptySlot((FileHelper)fileHelper);
              }
              break;
            case MediaTypes.TwoMinuteWarningPpt:
              var fileHelper2MW = Get2MWPowerPointDiagram(play, name);
              if (fileHelper2MW != null)
              {
                playBookController.AddPlayToNextEmptySlot(fileHelper2MW);
              }
              break;
            case MediaTypes.TwoMinuteWarningVisio:
              var visioFileHelper2MW = Get2MWVisioDiagram(play, name);
              if (visioFileHelper2MW != null)
              {
                playBookController.AddPlayToNextEmptySlot(visioFileHelper2MW);
              }
              break;
            case MediaTypes.TwoMinuteWarning:
              var fileHelper2MWDiagram = Get2MWDiagram(play, name);
              if (fileHelper2MWDiagram != null)
              {
                playBookController.AddPlayToNextEmptySlot(fileHelper2MWDiagram);
              }
              break;
          }
        }
        if (!isSuccess)
        {
          MessageHandler.HandleInformation(Utility.HostTypeToString(), "One or more of the selected View Angles do not exist in the play.  Please select only View Angles that exist for the play.", false);
        }
      }
      else
      {
        MessageHandler.HandleInformation(Utility.HostTypeToString(), "You must select at least one Media Type.  Use the 'Media To Add' button to set those values.", false);
        isSuccess = false;
      }
      return isSuccess;
    }

    /// <summary>
    /// Builds a field-background slide file from the play's field values into the output folder for
    /// the selected node, using the background image and page size from settings.
    /// </summary>
    private FileHelper GetFieldBackgroundDiagram(Play play, string name)
    {
      var outFolder = BuildOutputFolder();

      var pageSize = Settings.Default.GetPageSizeForBackroundImage(72);
      var pptPath = playBookController.BuildFieldBackgroundPlay(outFolder, name, Settings.Default.BackgroundImage, pageSize, play.PlayFieldValues);

      return new FileHelper(pptPath);
    }

    /// <summary>
    /// Lets the user pick a master library play with this play's values prefilled. The chosen file
    /// is copied, overwriting any existing copy, into the node's output folder. The dialog's play
    /// data is then applied to the copy. The result is null on cancel.
    /// </summary>
    private FileInfo GetMasterLibraryDiagram(Play play)
    {
      FileInfo outFile = null;

      using (var mlSelect = new SelectMasterLibraryPlay())
      {
        if(play.PlayFieldValues != null)
        {
          // Null field values are passed to the picker as empty strings.
          mlSelect.PlayData = play.PlayFieldValues.ToDictionary(k => k.Key, v => v.Value != null ? v.Value.ToString() : "");
        }
        mlSelect.Fields = Fields.ToDictionary(k => k.FieldKey, v => v.Name);
        mlSelect.SelectedNodePath = Settings.Default.SelectedMasterLibraryPath;
        if(mlSelect.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          var outFolder = BuildOutputFolder();

          var destFilePath = Path.Combine(outFolder, Path.GetFileName(mlSelect.SelectedPlay.FullName));
          File.Copy(mlSelect.SelectedPlay.FullName, destFilePath, true);
          outFile = new FileInfo(destFilePath);
          playBookController.ApplyPlayData(outFile, mlSelect.PlayData);
        }
      }

      return outFile;
    }

    /// <summary>
    /// Asks the 2MW service for a PowerPoint scorecard saved as "&lt;name&gt;-2MWCard" in the
    /// output folder, for example "07-Week 1-2MWCard". A null path is reported as a warning, and
    /// null is returned.
    /// </summary>
    private FileHelper Get2MWPowerPointDiagram(Play play, string name)
    {
      var validFileName = PlayFile.MakeValidFileName(name);
      var outFolder = BuildOutputFolder();
      var fileName = $"{validFileName}-2MWCard";

      var pptPath = TwoMinuteWarningAPIService.PowerPointScorecard(play.Id, outFolder, fileName);
      if(pptPath == null)
      {
        MessageHandler.HandleWarning(Utility.HostTypeToString(), "Two Minute Warning PowerPoint Scoutcard not found!");
        return null;
      }

      return new FileHelper(pptPath);
    }

    /// <summary>
    /// Same flow as Get2MWPowerPointDiagram, but it requests a Visio scorecard under the same
    /// "-2MWCard" name.
    /// </summary>
    private FileHelper Get2MWVisioDiagram(Play play, string name)
    {
      var validFileName = PlayFile.MakeValidFileName(name);
      var outFolder = BuildOutputFolder();
      var fileName = $"{validFileName}-2MWCard";

      var pptPath = TwoMinuteWarningAPIService.VisioScorecard(play.Id, outFolder, fileName);
      if (pptPath == null)
      {
        MessageHandler.HandleWarning(Utility.HostTypeToString(), "Two Minute Warning PowerPoint Scoutcard not found!");
        return null;
      }

      return new FileHelper(pptPath);
    }

    /// <summary>
    /// Renders a 2MW play diagram only when import settings are set up and the play has both
    /// tracking data and play data. Otherwise it warns and returns null. The import options are
    /// attached to the returned helper.
    /// </summary>
    private FileHelper Get2MWDiagram(Play play, string name)
    {
      FileHelper fileHelper = null;

      var outFolder = BuildOutputFolder();
      var importOptions = Settings.Default.TwoMinuteWarningSettings.GetImportOptions(outFolder, AddinModule.CurrentInstance.Extension, false, Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings);
      if(importOptions.IsSetup)
      {
        var playTrackingData = TwoMinuteWarningAPIService.GetTrackingData(play.Id);
        if(playTrackingData == null)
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

        // The field has to be initialised on the options before ImportPlay renders the diagram
        // with them.
        importOptions.InitializeField(Settings.Default.TwoMinuteWarningSettings.GetFieldType());
        var pptFilePath = twoMWImportController.ImportPlay(playTrackingData, playData, name, importOptions, play.PlayFieldValues);
        fileHelper = new FileHelper(pptFilePath);
        fileHelper.ImportOptions = importOptions;
      }
      else
      {
        MessageHandler.HandleWarning(Utility.HostTypeToString(), "Please setup your Import Settings before trying to import a 2MW Play Diagram.");
      }

      return fileHelper;
    }

    /// <summary>
    /// Combines the base folder (the HudlSettings folder, or the default when settings are absent)
    /// with SelectedPath, and creates the directory if needed. For example, base "X" and node path
    /// "Games\Week 1" give "X\Games\Week 1".
    /// </summary>
    private string BuildOutputFolder()
    {
      string baseFolder = HudlSettings.DefaultHudlFolder;
      if (Settings.Default.HudlSettings != null)
      {
        baseFolder = Settings.Default.HudlSettings.HudlFolder;
      }

      string outFolder = Path.Combine(baseFolder, SelectedPath);
      if (!Directory.Exists(outFolder))
      {
        Directory.CreateDirectory(outFolder);
      }

      return outFolder;
    }

    /// <summary>
    /// Builds the video description from the selected angles, then creates a placeholder file in
    /// the temp folder named from the slide name and the angle list, with a "-Placeholder" suffix.
    /// Callers delete that placeholder after the slot is filled.
    /// </summary>
    private VideoInfo GetPlayVideoInfo(Play play, string name, bool withImage)
    {
      var playData = play.PlayFieldValues;

      var viewAngles = SelectedAngles;
      // ToDictionary would throw if the angle catalog held two angles with the same id.
      var viewAngleDict = viewAngles.ToDictionary(k => k.Id, v => v.Name);

      var videoInfo = VideoHelper.GetPlayVideoInfo(play, viewAngleDict, playData, name, withImage, VideoTypes.Hudl, playBookController.LicenseManager);
      videoInfo.PlaceholderFilename = playBookController.BuildPlaceHolderFilePath(Path.GetTempPath(), string.Format("{0} ({1})", name, videoInfo.ViewAnglesAsString), "-Placeholder");
      playBookController.BuildPlaceHolder(videoInfo);
      return videoInfo;
    }

    /// <summary>
    /// Produces one still image per selected angle for which the play has a clip, named
    /// "&lt;name&gt; (&lt;angle&gt;)". Angles the play lacks are skipped silently, so the list can
    /// be empty even when angles are configured.
    /// </summary>
    private IEnumerable<FileHelper> GetPlayStillImageFileHelper(Play play, string name)
    {
      List<FileHelper> stillImages = new List<FileHelper>();

      if (SelectedAngles.Count > 0)
      {
        // SelectedAngles is rebuilt on each access, including once here for the loop.
        foreach (var viewAngle in SelectedAngles)
        {
          var clip = play.Clips.Where(x => x.AngleId == viewAngle.Id).FirstOrDefault();
          if (clip != null)
          {
            var stillImage = FFmpegService.GetStillImage($"{name} ({clip.Angle})", clip.Url, 0, 800, 450, playBookController.LicenseManager);
            var stillFile = new FileHelper(stillImage, play.PlayFieldValues);
            stillImages.Add(stillFile);
          }
        }
      }
      else
      {
        MessageHandler.HandleInformation(Utility.HostTypeToString(), "You must select at least one Clip Angle before adding a play.  Use the Settings button to select and order your angles.", false);
      }

      return stillImages;
    }

    /// <summary>
    /// A double-click on the header row (index -1) is ignored. On a data row it adds every selected
    /// row, not only the clicked one.
    /// </summary>
    private void dataGridViewPlays_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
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
    /// Runs UpdatePanelUI on the UI thread whichever thread raised the event.
    /// </summary>
    private void UpdatePanelUIInvoke()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action(() => UpdatePanelUI()));
      }
      else
      {
        UpdatePanelUI();
      }
    }

    /// <summary>
    /// Refreshes the enabled state of the toolbar buttons from the grid selection, the active slot,
    /// the selected template and whether the grid has any rows.
    /// </summary>
    private void UpdatePanelUI()
    {
      var activeSlot = playBookController.ActiveSlot;
      var isSlotSelected = dataGridViewPlays.SelectedRows.Count > 0;

      toolStripButtonAddSelected.Enabled = isSlotSelected && playBookController.SelectedTemplate != null;
      toolStripButtonUpdate.Enabled = activeSlot != null && isSlotSelected;

      var hasRows = dataGridViewPlays.Rows.Count > 0;
      toolStripButtonExport.Enabled = hasRows;
      toolStripButtonUpload.Enabled = hasRows;

      toolStripButton2MWCreateJob.Enabled = hasRows;
    }

    /// <summary>
    /// Any error while loading plays is only logged, and the grid keeps whatever rows the failed
    /// load left behind.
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
        MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex, logOnly: true);
      }
    }

    /// <summary>
    /// The marker child shows that a folder's cutups have not been fetched yet. Clearing it before
    /// FillChildNodes means the fetch happens once per node.
    /// </summary>
    private void tvFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
      if (e.Node.Nodes[0].Text == "*")
      {
        e.Node.Nodes.Clear();
        FillChildNodes(e.Node);
      }
    }

    #region IPanel Implementation

    /// <summary>
    /// Order matters: teams and folders first, then the schema, then the rows. SetPlayColumns runs
    /// again here so the grid follows the settings even when LoadTeams did nothing because the
    /// service was not connected.
    /// </summary>
    void IPanel.Showing()
    {
      LoadTeams();
      SetPlayColumns();
      SetPlayData(false);
    }

    void IPanel.Hiding() { }

    /// <summary>
    /// Exposes the tree's current selection through the IPanel interface.
    /// </summary>
    TreeNode IPanel.SelectedNode
    {
      get
      {
        return tvFolders.SelectedNode;
      }
    }
    #endregion

    /// <summary>
    /// After settings are saved, the schema is rebuilt and rows are reloaded without the previous
    /// sort or filter, because columns may have changed.
    /// </summary>
    private void toolStripButtonSettings_Click(object sender, EventArgs e)
    {
      using (var settings = new PartnerVideoSettings(playBookController.LicenseManager, Partner.Hudl))
      {
        if (settings.ShowDialog() == DialogResult.OK)
        {
          SetPlayColumns();
          SetPlayData(false);
        }
      }
    }

    /// <summary>
    /// Only the toolbar label needs refreshing, because AddPlayMedia reads the media types from
    /// settings each time.
    /// </summary>
    private void toolStripButtonMediaToAdd_Click(object sender, EventArgs e)
    {
      using (var mtAdd = new PartnerMediaSelection(playBookController.LicenseManager, Partner.Hudl))
      {
        if (mtAdd.ShowDialog() == DialogResult.OK)
        {
          toolStripLabelSelectedMedia.Text = Settings.Default.HudlSettings.SelectedMediaTypesAsString;
        }
      }
    }

    private void btnAddPlay_Click(object sender, EventArgs e)
    {
      AddMediaToNextEmptySlot(dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>());
    }

    private void toolStripClearSortAndFilter_Click(object sender, EventArgs e)
    {
      dataGridViewPlays.CleanFilterAndSort();
    }

    /// <summary>
    /// Switching school discards the cached field catalog so the next Fields access refetches it
    /// for the new team. The team id is stored in the service and saved to settings. The folders
    /// and the empty schema are then rebuilt, so no plays show until a node is selected.
    /// </summary>
    private void cbSchools_SelectionChangeCommitted(object sender, EventArgs e)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        // The "as" cast to a nullable pair gives null when the selected item is not a string pair,
        // and then the team stays unchanged.
        var selectedTeam = cbSchools.SelectedItem as KeyValuePair<string, string>?;

        _fields = null;
        if (selectedTeam != null)
        {
          HudlAPIService.TeamId = selectedTeam.Value.Key;

          if (Settings.Default.HudlSettings != null)
          {
            Settings.Default.HudlSettings.TeamId = selectedTeam.Value.Key;
            Settings.Default.Save();
          }
        }

        AddinModule.CurrentInstance.UpdateHudlTab(HudlAPIService.UploadConfig.SupportsUpload);

        LoadFileFolders();
        SetPlayColumns();
      }
      finally { this.Cursor = Cursors.Default; }
    }

    private void toolStripButtonAddSelected_Click(object sender, EventArgs e)
    {
      AddMediaToNextEmptySlot(dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>());
    }

    /// <summary>
    /// The grid's Rows reflect the bound view, so an active filter limits which plays are added.
    /// </summary>
    private void toolStripButtonAddAll_Click(object sender, EventArgs e)
    {
      AddMediaToNextEmptySlot(dataGridViewPlays.Rows.Cast<DataGridViewRow>());
    }

    private void toolStripButton2MW_Click(object sender, EventArgs e)
    {
      using(var frmManageJobs = new TwoMinuteWarningManageJobs("Hudl"))
      {
        frmManageJobs.ShowDialog();
      }
    }

    /// <summary>
    /// Exports the plays to a table written by the registered export service. Columns are either
    /// the user's selected fields or, with ExportAllColumns, the full catalog in catalog order.
    /// Rows are all rows or only the selected ones, in grid order. Values come from each Play's
    /// dictionary, so 2MW values already merged into it are included.
    /// </summary>
    private void toolStripButtonExport_Click(object sender, EventArgs e)
    {
      try
      {
        if (tvFolders.SelectedNode != null)
        {
          var folder = tvFolders.SelectedNode.Tag as FolderDataHudl;
          if (folder != null)
          {
            using (var exportSettings = new PlayDataExport(dataGridViewPlays.SelectedRows.Count > 0))
            {
              exportSettings.ExportName = PlayFile.MakeValidFileName(folder.Name);

              if (exportSettings.ShowDialog() == DialogResult.OK)
              {
                this.Cursor = Cursors.WaitCursor;
                try
                {
                  var fields = Fields;

                  if (exportSettings.ExportAllColumns)
                  {
                    fields = HudlAPIService.Columns.ToList();
                    if (playBookController.LicenseManager.Allow2MWExtension)
                    {
                      fields.AddRange(TwoMinuteWarningAPIService.Columns);
                    }
                  }

                  DataTable dtPlay = new DataTable();
                  // The caption is the display name or the raw field key, depending on the export
                  // option.
                  dtPlay.Columns.AddRange(fields.Select(x => new DataColumn(x.FieldKey, PlayDataTypes.Types[x.DataType]) { Caption = exportSettings.ExportFieldName ? x.Name : x.FieldKey }).ToArray());

                  var selectedRows = exportSettings.ExportAllRecords ? dataGridViewPlays.Rows.Cast<DataGridViewRow>() : dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>();
                  foreach (var dataRow in selectedRows.OrderBy(x => x.Index))
                  {
                    if (dataRow != null && dataRow.Cells["jalritec.hudlplay"].Value is Play)
                    {
                      Play play = dataRow.Cells["jalritec.hudlplay"].Value as Play;
                      var dtRow = dtPlay.NewRow();

                      foreach (var f in fields)
                      {
                        if (play.PlayFieldValues.ContainsKey(f.FieldKey))
                        {
                          var value = play.PlayFieldValues[f.FieldKey];
                          if (value != null)
                          {
                            dtRow[f.FieldKey] = play.PlayFieldValues[f.FieldKey];
                          }
                        }
                      }
                      dtPlay.Rows.Add(dtRow);
                    }
                  }

                  ServiceRegistry.Get<Core.Interfaces.IExportDataTableService>().WriteDataTable(exportSettings.ExportFullPath, exportSettings.ExportName, dtPlay);
                }
                finally { this.Cursor = Cursors.Default; }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex, logOnly: true);
      }
    }

    /// <summary>
    /// Sends the chosen plays to the Hudl service as an upload job that creates a playlist. Each
    /// play gets a zero-padded sequence number, and a confirmation message echoes the job details.
    /// </summary>
    private void toolStripButtonUpload_Click(object sender, EventArgs e)
    {
      try
      {
        if (tvFolders.SelectedNode != null)
        {
          var folder = tvFolders.SelectedNode.Tag as FolderDataHudl;
          if (folder != null)
          {
            using (var frmUpload = new HudlUploadPlaybook(new List<TemplateFile>(), Utility.HostType(), false, dataGridViewPlays.SelectedRows.Count > 0))
            {
              frmUpload.EditName = folder.Name;
              frmUpload.Node = tvFolders.SelectedNode;

              if (frmUpload.ShowDialog() == DialogResult.OK)
              {
                var options = frmUpload.GetOptions();

                var selectedRows = options.UploadAllPlays ? dataGridViewPlays.Rows.Cast<DataGridViewRow>() : dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>();

                // The pad width is the digit count of the row count. For example, 120 rows give
                // "{0:000}", so the seventh play is numbered "007". The count includes rows
                // without a Play, and playNo only counts rows that have one.
                string fileNoFormat = "{0:" + new string('0', selectedRows.Count().ToString().Length) + "}";

                int playNo = 0;
                List<PlayBookPlayList> playList = new List<PlayBookPlayList>();
                foreach (var dataRow in selectedRows.OrderBy(x => x.Index))
                {
                  if (dataRow != null && dataRow.Cells["jalritec.hudlplay"].Value is Play)
                  {
                    Play play = dataRow.Cells["jalritec.hudlplay"].Value as Play;
                    ++playNo;
                    playList.Add(new PlayBookPlayList()
                    {
                      PlayId = play.Id,
                      FormattedNo = string.Format(fileNoFormat, playNo),
                    });
                  }
                }

                var upload = new UploadPlayListJob()
                {
                  Name = options.UploadOptions.Name,
                  Email = options.UploadOptions.Email,
                  Partner = options.UploadOptions.Partner,
                  RootId = options.UploadOptions.RootId,
                  PlayBookFolderId = options.UploadOptions.PlayBookFolderId,
                  HudlFolder = options.UploadOptions.HudlFolder,
                  PlayList = playList
                };

                HudlAPIService.CreateJob(upload);

                var sb = new System.Text.StringBuilder();
                sb.Append($"Uploaded {selectedRows.Count()} Play Playlist");
                sb.Append($".  Job initiated to create {options.UploadOptions.Partner} Playlist {options.UploadOptions.Name} to Folder {options.UploadOptions.FolderName}.  An email will be sent to {options.UploadOptions.Email} when completed.");

                MessageHandler.HandleInformation(Utility.HostTypeToString(), sb.ToString(), false);

              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex, logOnly: true);
      }
    }

    /// <summary>
    /// Returns the URL of the first clip whose angle appears in Constants.Hudl2MWAngles, checked in
    /// that array's order. It returns null when the play has none of those angles.
    /// </summary>
    private string GetUrlForTwoMinuteWarning(Play clip)
    {
      string[] angles = Constants.Hudl2MWAngles;
      for (int i = 0; i < angles.Length; ++i)
      {
        var angle = angles[i];
        var clipAngle = clip.Clips.Where(x => x.AngleId == angle).FirstOrDefault();
        if (clipAngle != null)
        {
          return clipAngle.Url;
        }
      }
      return null;
    }

    /// <summary>
    /// Creates a 2MW analysis job for the selected folder from all rows or only the selected ones,
    /// in grid order. Plays with no matching clip URL are left out. Play names follow the same
    /// "PLAY #" rule as slide names, but use the folder name without sanitising it.
    /// </summary>
    private void toolStripButton2MWCreateJob_Click(object sender, EventArgs e)
    {
      try
      {
        if (tvFolders.SelectedNode != null)
        {
          using (var frmCreateJob = new TwoMinuteWarningCreateJob(dataGridViewPlays.SelectedRows.Count > 0))
          {
            var folder = tvFolders.SelectedNode.Tag as FolderDataHudl;
            frmCreateJob.JobName = folder.Name;

            if (frmCreateJob.ShowDialog() == DialogResult.OK)
            {
              var jobPlays = new List<JobPlay>();

              var selectedRows = frmCreateJob.AnalyzeAllRecords ? dataGridViewPlays.Rows.Cast<DataGridViewRow>() : dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>();
              foreach (DataGridViewRow dataRow in selectedRows.OrderBy(x => x.Index))
              {
                if (dataRow != null && dataRow.Cells["jalritec.hudlplay"].Value is Play)
                {
                  Play play = dataRow.Cells["jalritec.hudlplay"].Value as Play;
                  var playName = play.PlayFieldValues.ContainsKey("PLAY #") ? Convert.ToInt32(play.PlayFieldValues["PLAY #"]) : dataRow.Index + 1;
                  var name = $"{playName:D2}-{folder.Name}";

                  string urlToVideo = GetUrlForTwoMinuteWarning(play);
                  if (!string.IsNullOrEmpty(urlToVideo))
                  {
                    jobPlays.Add(new JobPlay()
                    {
                      Id = play.Id,
                      Name = name,
                      UrlToVideo = urlToVideo
                    });
                  }
                }
              }

              var createJob = new CreateJob()
              {
                Id = folder.Id,
                Name = frmCreateJob.JobName,
                League = frmCreateJob.League,
                AnalysisFor = frmCreateJob.AnalysisFor,
                CreateReports = frmCreateJob.CreateReports,
                Email = frmCreateJob.Email,
                IsFullGame = false,
                IsVideoSplit = true,
                Plays = jobPlays
              };

              TwoMinuteWarningAPIService.CreateJob(createJob);
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageHandler.HandleException(Utility.HostTypeToString(), $"An exception occurred while creating 2MW Job: {ex.Message}", ex, logOnly: true);
      }
    }

    /// <summary>
    /// Persists the chosen diagram setting name. This also runs when Load2MWSettingsCombo sets
    /// SelectedItem.
    /// </summary>
    private void toolStripComboBox2MWSelectedSetting_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (toolStripComboBox2MWSelectedSetting.SelectedItem == null)
        return;
      Settings.Default.TwoMinuteWarningSettings.SelectedPlayDiagramSetting = toolStripComboBox2MWSelectedSetting.SelectedItem.ToString();
      Settings.Default.Save();
    }

    /// <summary>
    /// The combo is rebuilt after saving so renamed or removed settings stay consistent with the
    /// stored selection.
    /// </summary>
    private void toolStripButton2MWSettings_Click(object sender, EventArgs e)
    {
      using (var frmPDSettings = new PlayDiagramSettingsForm(ImportType.TwoMW))
      {
        frmPDSettings.PlayDiagramSettings = Settings.Default.TwoMinuteWarningSettings.PlayDiagramSettings;
        if(frmPDSettings.ShowDialog() == DialogResult.OK)
        {
          Settings.Default.TwoMinuteWarningSettings.PlayDiagramSettings = frmPDSettings.PlayDiagramSettings;
          Settings.Default.Save();
          Load2MWSettingsCombo();
        }
      }
    }

    /// <summary>
    /// Sends feedback for the first selected play only. The 2MW job id is looked up for that play,
    /// and a warning is shown instead when no job id exists.
    /// </summary>
    private void toolStripButton2MWFeedback_Click(object sender, EventArgs e)
    {
      try
      {
        var dgRow = dataGridViewPlays.SelectedRows.Cast<DataGridViewRow>().FirstOrDefault();
        if (dgRow != null && dgRow.Cells["jalritec.hudlplay"].Value is Play)
        {
          Play play = dgRow.Cells["jalritec.hudlplay"].Value as Play;
          if (play != null)
          {
            var playData = TwoMinuteWarningAPIService.GetPlaysData(new List<string>() { play.Id }).FirstOrDefault();
            if (playData == null || string.IsNullOrEmpty(playData.JobId))
            {
              MessageHandler.HandleWarning(Utility.HostTypeToString(), "Could not find 2MW JobId for selected Play, unable to send feedback.");
            }
            else
            {
              var jobId = playData.JobId;
              var playId = playData.PlayId;
              var partner = "JALRITEC-" + Utility.HostTypeToString();
              using (var frmFeedback = new TwoMinuteWarningFeedback(jobId, playId, partner))
              {
                if (frmFeedback.ShowDialog() == DialogResult.OK)
                {
                  TwoMinuteWarningAPIService.SubmitFeedback(frmFeedback.Feedback);
                  MessageHandler.HandleInformation(Utility.HostTypeToString(), "Two Minute Warning Feedback was successfully submitted", false);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageHandler.HandleException(Utility.HostTypeToString(), $"An exception occurred while submitting 2MW Feedback: {ex.Message}", ex, logOnly: true);
      }
    }

    /// <summary>
    /// Fills the diagram-setting combo from settings. If the saved selection no longer names an
    /// existing setting, it falls back to the first name, or to null when there are none, and saves
    /// that before selecting it.
    /// </summary>
    private void Load2MWSettingsCombo()
    {
      toolStripComboBox2MWSelectedSetting.Items.Clear();
      var names = Settings.Default.TwoMinuteWarningSettings.PlayDiagramSettings.Select(x => x.Name).ToArray();
      if(!names.Contains(Settings.Default.TwoMinuteWarningSettings.SelectedPlayDiagramSetting))
      {
        Settings.Default.TwoMinuteWarningSettings.SelectedPlayDiagramSetting = names.FirstOrDefault();
        Settings.Default.Save();
      }
      toolStripComboBox2MWSelectedSetting.Items.AddRange(names);
      toolStripComboBox2MWSelectedSetting.SelectedItem = Settings.Default.TwoMinuteWarningSettings.SelectedPlayDiagramSetting;
    }
  }
}
