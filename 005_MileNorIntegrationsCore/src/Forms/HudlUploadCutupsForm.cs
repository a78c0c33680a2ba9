/*
 * Runs a modal dialog in which the user picks a Hudl destination folder, chooses cutups from a
 * generated hierarchy, enters an upload name and notification email, and can pick team members to
 * share with. TryGetUploadInfo is the only entry point: it fills the private fields, shows the
 * form, and on OK turns the form's state into an UploadCutupGeneratorJob. The folder-selection
 * handlers keep the current classic or new-folder choice. btnUpload_Click validates that choice
 * and the inputs before the dialog may close with OK. The Hudl integration settings supply the
 * starting email and tab, and receive the values used when the user confirms.
 */
using MileNor.Core;
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.Hudl;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Core.Models.Settings;
using MileNor.Core.Interfaces;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;

namespace MileNor.Integrations.Core.Forms
{
  public class HudlUploadCutupsForm : XtraForm
  {
    /// <summary>
    /// Holds the latest selection from each tree. Both stay null until the user picks a folder, and
    /// switching tabs does not clear either one.
    /// </summary>
    private FolderDataHudl _currentFolder = null;
    private HudlNewFolder _currentNewFolder = null;

    private GeneratedFolder _hierarchy;
    private IHudlAPIService _apiService;
    private MileNor.Core.Models.Settings.JALRITECColumnSet _columnSet;
    private IEnumerable<TeamMember> _teamMembers;
    /// <summary>
    /// Left null until the Share dialog is confirmed, then passed unchanged into the job.
    /// </summary>
    private List<string> _sharedWithUserIds;
    private bool _notifyMembers;
    private string _projectName;

    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
    private DevExpress.XtraEditors.PanelControl panelControlLeft;
    private DevExpress.XtraTab.XtraTabControl tabFolders;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageClassic;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageNew;
    private HudlTreeListControl hudlTreeListControl;
    private HudlNewFolderTreeControl hudlNewFolderTreeControl;
    private DevExpress.XtraEditors.PanelControl panelControlRight;
    private CutupHierarchyTreeControl cutupHierarchyTreeControl;
    private DevExpress.XtraEditors.LabelControl labelControlCutups;
    private UploadJobDataControl uploadJobDataControl;
    private DevExpress.XtraEditors.PanelControl panelControlMain;
    private DevExpress.XtraEditors.PanelControl panelControlFooter;
    private DevExpress.XtraEditors.SimpleButton btnUpload;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnShare;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Private, so instances come only from TryGetUploadInfo, which sets the fields before
    /// ShowDialog runs OnLoad.
    /// </summary>
    private HudlUploadCutupsForm()
    {
      InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // The designer sets this to true. Clearing it here leaves the new-folder root to be loaded
      // by LoadHudlFolders after the form is shown.
      hudlNewFolderTreeControl.AutoLoadOnShow = false;
      // With no hierarchy the cutup tree stays empty, and HasCheckedPlaylists then blocks the
      // upload.
      if (_hierarchy != null)
      {
        cutupHierarchyTreeControl.ColumnSet = _columnSet;
        cutupHierarchyTreeControl.ProjectName = _projectName;
        cutupHierarchyTreeControl.LoadHierarchy(_hierarchy);
      }

      // Restore preferred folder mode.
      if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("Hudl", out var settings))
      {
        // The stored int is written as 1 for the new tab and 0 for classic. Any value that does
        // not cast to NewFolders selects the classic tab, and with no setting the designer's
        // classic tab stays selected.
        var mode = (HudlFolderMode)settings.HudlPreferredFolderMode;
        tabFolders.SelectedTabPage = mode == HudlFolderMode.NewFolders ? xtraTabPageNew : xtraTabPageClassic;
      }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      // BeginInvoke defers the load so the dialog paints first.
      BeginInvoke(new Action(LoadHudlFolders));
    }

    /// <summary>
    /// Loads only the new-folder tree's root. Errors go to the message service, and the finally
    /// block clears the wait cursor and panel on every path.
    /// </summary>
    private void LoadHudlFolders()
    {
      try
      {
        ServiceRegistry.WaitingService.ShowPanelWait("Loading Hudl folders...", this);
        UseWaitCursor = true;

        hudlNewFolderTreeControl.EnsureController();
        hudlNewFolderTreeControl.LoadRoot();
      }
      catch (Exception ex)
      {
        ServiceRegistry.MessageService.HandleException("Error loading Hudl folders.", ex);
      }
      finally
      {
        UseWaitCursor = false;
        ServiceRegistry.WaitingService.Hide();
      }
    }

    /// <summary>
    /// The selected tab decides the folder mode for validation, for the job, and for the saved
    /// preference.
    /// </summary>
    private bool IsNewFoldersTab => tabFolders.SelectedTabPage == xtraTabPageNew;

    /// <summary>
    /// Returns false with job, folder and tempFolder all null when the dialog is cancelled. On OK
    /// the caller receives a freshly created temp directory whose name is a GUID in "N" format (32
    /// hex digits).
    /// </summary>
    internal static bool TryGetUploadInfo(GeneratedFolder hierarchy, IHudlAPIService apiService,
                                           string defaultName, JALRITECColumnSet columnSet,
                                           IEnumerable<TeamMember> teamMembers,
                                           out UploadCutupGeneratorJob job, out FolderDataHudl folder, out string tempFolder,
                                           string projectName = null)
    {
      using (var f = new HudlUploadCutupsForm())
      {
        f._hierarchy = hierarchy;
        f._apiService = apiService;
        f._columnSet = columnSet;
        f._teamMembers = teamMembers;
        f._projectName = projectName;
        f.uploadJobDataControl.EditName = defaultName ?? string.Empty;
        // The same settings variable is checked again after the dialog closes, so that object is
        // updated and saved.
        if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("Hudl", out var settings))
        {
          f.uploadJobDataControl.Email = settings.NotifyEmail;
        }

        if (f.ShowDialog() == DialogResult.OK)
        {
          tempFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
          Directory.CreateDirectory(tempFolder);

          // Copied into the tree control before the cutups are gathered below.
          f.cutupHierarchyTreeControl.UploadName = f.uploadJobDataControl.EditName;

          bool isNew = f.IsNewFoldersTab;
          FolderDataHudl resultFolder;
          string resultRootId;
          string resultPlayBookId;
          if (isNew)
          {
            // New-folder mode needs no selection in btnUpload_Click, so NewFolderRootId and Name
            // can be null here. RootId and PlayBookFolderId are left null in this mode.
            resultFolder = new FolderDataHudl
            {
              Mode = HudlFolderMode.NewFolders,
              NewFolderRootId = f._currentNewFolder?.Id,
              Name = f._currentNewFolder?.Name
            };
            resultRootId = null; resultPlayBookId = null;
          }
          else
          {
            // The folder object from the tree selection is reused and its Mode overwritten. It is
            // non-null because OK is only set by btnUpload_Click, which rejects a missing classic
            // folder.
            resultFolder = f._currentFolder;
            resultFolder.Mode = HudlFolderMode.Classic;
            resultRootId = f.hudlTreeListControl.RootId;
            resultPlayBookId = f._currentFolder.Id;
          }

          job = new UploadCutupGeneratorJob
          {
            Name = f.uploadJobDataControl.EditName,
            Email = f.uploadJobDataControl.Email,
            Partner = "Hudl",
            RootId = resultRootId,
            PlayBookFolderId = resultPlayBookId,
            HudlFolder = resultFolder,
            Cutups = f.cutupHierarchyTreeControl.GetSelectedCutups(tempFolder),
            SharedWithUserIds = f._sharedWithUserIds,
            NotifyMembers = f._notifyMembers
          };
          folder = resultFolder;

          // Persists the confirmed email and tab so the next dialog opens with them.
          if (settings != null)
          {
            settings.NotifyEmail = f.uploadJobDataControl.Email;
            settings.HudlPreferredFolderMode = isNew ? 1 : 0;
            settings.Save();
          }
          return true;
        }
      }
      job = null; folder = null; tempFolder = null;
      return false;
    }

    /// <summary>
    /// Builds the display paths sent to the duplicate check. For example, upload name "Week 3",
    /// folder "Offense/Red Zone" and cutup "Pass" give "Week 3 &gt; Offense &gt; Red Zone &gt;
    /// Pass". Passing null as the temp folder only lists the selections.
    /// </summary>
    private List<string> BuildCutupNames(string uploadName)
    {
      var cutups = cutupHierarchyTreeControl.GetSelectedCutups(null);
      var names = new List<string>();
      foreach (var c in cutups)
      {
        var parts = new List<string> { uploadName };
        if (!string.IsNullOrEmpty(c.Folder))
        {
          parts.AddRange(c.Folder.Split('/'));
        }
        parts.Add(c.Name);
        names.Add(string.Join(" > ", parts));
      }
      return names;
    }

    #region Event Handlers

    private void HudlTreeListControl_FolderSelected(object sender, HudlTreeListControl.FolderSelectedEventArgs e)
    {
      _currentFolder = e.Folder;
      uploadJobDataControl.Folder = this.hudlTreeListControl.CurrentPath;
    }

    private void HudlNewFolderTreeControl_FolderSelected(object sender, HudlNewFolderTreeControl.NewFolderSelectedEventArgs e)
    {
      _currentNewFolder = e.Folder;
      uploadJobDataControl.Folder = this.hudlNewFolderTreeControl.CurrentPath;
    }

    /// <summary>
    /// Only the displayed path follows the tab; both stored selections are kept.
    /// </summary>
    private void tabFolders_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
    {
      uploadJobDataControl.Folder = IsNewFoldersTab ? hudlNewFolderTreeControl.CurrentPath : hudlTreeListControl.CurrentPath;
    }

    private void btnShare_Click(object sender, EventArgs e)
    {
      try
      {
        // A null or empty member list shows a notice instead of opening the selector.
        if (_teamMembers == null || !System.Linq.Enumerable.Any(_teamMembers))
        {
          XtraMessageBox.Show(this, "No team members available.", "Share", MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }

        // The current choices are passed in, and they are replaced only when the selector is
        // confirmed.
        if (TeamMemberSelectorForm.TrySelectMembers(_teamMembers, _sharedWithUserIds, _notifyMembers, out var selected, out var notify))
        {
          _sharedWithUserIds = selected;
          _notifyMembers = notify;
        }
      }
      catch (Exception ex)
      {
        ServiceRegistry.MessageService.HandleException("Error selecting team members.", ex);
      }
    }

    /// <summary>
    /// Also runs on Enter because the button is the AcceptButton. Each failed check shows a warning
    /// and returns, leaving the dialog open. Checks run in this order: folder (classic only), name,
    /// email, checked playlists.
    /// </summary>
    private void btnUpload_Click(object sender, EventArgs e)
    {
      bool isNew = IsNewFoldersTab;
      if (!isNew && _currentFolder == null)
      {
        XtraMessageBox.Show(this, "Please select a folder to upload to.", "No Folder Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      if (string.IsNullOrWhiteSpace(uploadJobDataControl.EditName))
      {
        XtraMessageBox.Show(this, "Please enter a valid name.", "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      if (string.IsNullOrWhiteSpace(uploadJobDataControl.Email))
      {
        XtraMessageBox.Show(this, "Please enter a valid email address.", "Invalid Email", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      if (!cutupHierarchyTreeControl.HasCheckedPlaylists())
      {
        XtraMessageBox.Show(this, "Please select at least one folder or playlist to upload.", "No Items Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      // Pre-flight duplicate check only applies to classic folders.
      if (!isNew)
      {
        try
        {
          Cursor = Cursors.WaitCursor;
          var names = BuildCutupNames(uploadJobDataControl.EditName);
          // Any names the service returns mean the upload would collide, so the dialog stays open
          // and lists them.
          var existing = _apiService.CheckCutupsExist(_currentFolder.Id, string.Empty, names);
          if (existing != null && existing.Count > 0)
          {
            string existingList = string.Join("\n", existing);
            XtraMessageBox.Show(this,
                $"The following cutups already exist in the selected location:\n\n{existingList}\n\nPlease choose a different name or folder to avoid overwriting existing data.",
                "Cutups Already Exist", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
          }
        }
        catch (Exception ex)
        {
          // A failed check is reported and also blocks closing, so an upload never proceeds
          // unchecked.
          ServiceRegistry.MessageService.HandleException("Error checking existing cutups.", ex);
          return;
        }
        finally
        {
          // Restores the cursor on every path, including the early returns above.
          Cursor = Cursors.Default;
        }
      }

      // Reaching here is the only way the dialog returns OK, which TryGetUploadInfo relies on.
      DialogResult = DialogResult.OK;
      Close();
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Lays out the classic and new-folder trees as tabs on the left, and the job fields and cutup
    /// tree on the right. The classic tree hides playlists. Enter maps to Upload and Esc to Cancel.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HudlUploadCutupsForm));
      this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
      this.panelControlLeft = new DevExpress.XtraEditors.PanelControl();
      this.tabFolders = new DevExpress.XtraTab.XtraTabControl();
      this.xtraTabPageClassic = new DevExpress.XtraTab.XtraTabPage();
      this.hudlTreeListControl = new HudlTreeListControl();
      this.xtraTabPageNew = new DevExpress.XtraTab.XtraTabPage();
      this.hudlNewFolderTreeControl = new HudlNewFolderTreeControl();
      this.panelControlRight = new DevExpress.XtraEditors.PanelControl();
      this.cutupHierarchyTreeControl = new CutupHierarchyTreeControl();
      this.labelControlCutups = new DevExpress.XtraEditors.LabelControl();
      this.uploadJobDataControl = new UploadJobDataControl();
      this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
      this.panelControlFooter = new DevExpress.XtraEditors.PanelControl();
      this.btnShare = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.btnUpload = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).BeginInit();
      this.splitContainerControl.Panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).BeginInit();
      this.splitContainerControl.Panel2.SuspendLayout();
      this.splitContainerControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlLeft)).BeginInit();
      this.panelControlLeft.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tabFolders)).BeginInit();
      this.tabFolders.SuspendLayout();
      this.xtraTabPageClassic.SuspendLayout();
      this.xtraTabPageNew.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlRight)).BeginInit();
      this.panelControlRight.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
      this.panelControlMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).BeginInit();
      this.panelControlFooter.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainerControl
      // 
      this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerControl.Location = new System.Drawing.Point(10, 0);
      this.splitContainerControl.Name = "splitContainerControl";
      this.splitContainerControl.Panel1.Controls.Add(this.panelControlLeft);
      this.splitContainerControl.Panel1.Text = "Panel1";
      this.splitContainerControl.Panel2.Controls.Add(this.panelControlRight);
      this.splitContainerControl.Panel2.Text = "Panel2";
      this.splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
      this.splitContainerControl.Size = new System.Drawing.Size(758, 409);
      this.splitContainerControl.SplitterPosition = 280;
      this.splitContainerControl.TabIndex = 0;
      // 
      // panelControlLeft
      // 
      this.panelControlLeft.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlLeft.Controls.Add(this.tabFolders);
      this.panelControlLeft.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelControlLeft.Location = new System.Drawing.Point(0, 0);
      this.panelControlLeft.Name = "panelControlLeft";
      this.panelControlLeft.Size = new System.Drawing.Size(280, 409);
      this.panelControlLeft.TabIndex = 0;
      // 
      // tabFolders
      // 
      this.tabFolders.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.tabFolders.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabFolders.Location = new System.Drawing.Point(0, 0);
      this.tabFolders.Name = "tabFolders";
      this.tabFolders.SelectedTabPage = this.xtraTabPageClassic;
      this.tabFolders.Size = new System.Drawing.Size(280, 409);
      this.tabFolders.TabIndex = 0;
      this.tabFolders.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageClassic,
            this.xtraTabPageNew});
      this.tabFolders.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabFolders_SelectedPageChanged);
      // 
      // xtraTabPageClassic
      // 
      this.xtraTabPageClassic.Controls.Add(this.hudlTreeListControl);
      this.xtraTabPageClassic.Name = "xtraTabPageClassic";
      this.xtraTabPageClassic.Size = new System.Drawing.Size(278, 384);
      this.xtraTabPageClassic.Text = "Classic";
      // 
      // hudlTreeListControl
      // 
      this.hudlTreeListControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.hudlTreeListControl.Location = new System.Drawing.Point(0, 0);
      this.hudlTreeListControl.Name = "hudlTreeListControl";
      this.hudlTreeListControl.ShowPlayLists = false;
      this.hudlTreeListControl.Size = new System.Drawing.Size(278, 384);
      this.hudlTreeListControl.TabIndex = 0;
      this.hudlTreeListControl.FolderSelected += new System.EventHandler<HudlTreeListControl.FolderSelectedEventArgs>(this.HudlTreeListControl_FolderSelected);
      // 
      // xtraTabPageNew
      // 
      this.xtraTabPageNew.Controls.Add(this.hudlNewFolderTreeControl);
      this.xtraTabPageNew.Name = "xtraTabPageNew";
      this.xtraTabPageNew.Size = new System.Drawing.Size(278, 384);
      this.xtraTabPageNew.Text = "New Folders";
      // 
      // hudlNewFolderTreeControl
      // 
      this.hudlNewFolderTreeControl.AutoLoadOnShow = true;
      this.hudlNewFolderTreeControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.hudlNewFolderTreeControl.Location = new System.Drawing.Point(0, 0);
      this.hudlNewFolderTreeControl.Name = "hudlNewFolderTreeControl";
      this.hudlNewFolderTreeControl.Size = new System.Drawing.Size(278, 384);
      this.hudlNewFolderTreeControl.TabIndex = 0;
      this.hudlNewFolderTreeControl.FolderSelected += new System.EventHandler<HudlNewFolderTreeControl.NewFolderSelectedEventArgs>(this.HudlNewFolderTreeControl_FolderSelected);
      // 
      // panelControlRight
      // 
      this.panelControlRight.Controls.Add(this.cutupHierarchyTreeControl);
      this.panelControlRight.Controls.Add(this.labelControlCutups);
      this.panelControlRight.Controls.Add(this.uploadJobDataControl);
      this.panelControlRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelControlRight.Location = new System.Drawing.Point(0, 0);
      this.panelControlRight.Name = "panelControlRight";
      this.panelControlRight.Size = new System.Drawing.Size(468, 409);
      this.panelControlRight.TabIndex = 0;
      // 
      // cutupHierarchyTreeControl
      // 
      this.cutupHierarchyTreeControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cutupHierarchyTreeControl.ColumnSet = null;
      this.cutupHierarchyTreeControl.Location = new System.Drawing.Point(5, 147);
      this.cutupHierarchyTreeControl.Name = "cutupHierarchyTreeControl";
      this.cutupHierarchyTreeControl.ProjectName = null;
      this.cutupHierarchyTreeControl.Size = new System.Drawing.Size(452, 257);
      this.cutupHierarchyTreeControl.TabIndex = 2;
      this.cutupHierarchyTreeControl.UploadName = null;
      // 
      // labelControlCutups
      // 
      this.labelControlCutups.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelControlCutups.Appearance.Options.UseFont = true;
      this.labelControlCutups.Location = new System.Drawing.Point(5, 128);
      this.labelControlCutups.Name = "labelControlCutups";
      this.labelControlCutups.Size = new System.Drawing.Size(162, 13);
      this.labelControlCutups.TabIndex = 1;
      this.labelControlCutups.Text = "Select Folders/Playlists to Upload:";
      // 
      // uploadJobDataControl
      // 
      this.uploadJobDataControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.uploadJobDataControl.EditName = "";
      this.uploadJobDataControl.Email = "";
      this.uploadJobDataControl.Folder = "";
      this.uploadJobDataControl.Location = new System.Drawing.Point(5, 5);
      this.uploadJobDataControl.Name = "uploadJobDataControl";
      this.uploadJobDataControl.Size = new System.Drawing.Size(455, 117);
      this.uploadJobDataControl.TabIndex = 0;
      // 
      // panelControlMain
      // 
      this.panelControlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlMain.Controls.Add(this.splitContainerControl);
      this.panelControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelControlMain.Location = new System.Drawing.Point(0, 0);
      this.panelControlMain.Name = "panelControlMain";
      this.panelControlMain.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
      this.panelControlMain.Size = new System.Drawing.Size(778, 409);
      this.panelControlMain.TabIndex = 0;
      // 
      // panelControlFooter
      // 
      this.panelControlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlFooter.Controls.Add(this.btnShare);
      this.panelControlFooter.Controls.Add(this.btnCancel);
      this.panelControlFooter.Controls.Add(this.btnUpload);
      this.panelControlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelControlFooter.Location = new System.Drawing.Point(0, 409);
      this.panelControlFooter.Name = "panelControlFooter";
      this.panelControlFooter.Size = new System.Drawing.Size(778, 43);
      this.panelControlFooter.TabIndex = 1;
      // 
      // btnShare
      // 
      this.btnShare.Location = new System.Drawing.Point(10, 10);
      this.btnShare.Name = "btnShare";
      this.btnShare.Size = new System.Drawing.Size(80, 23);
      this.btnShare.TabIndex = 2;
      this.btnShare.Text = "Share...";
      this.btnShare.Click += new System.EventHandler(this.btnShare_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(696, 10);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "Cancel";
      // 
      // btnUpload
      // 
      this.btnUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUpload.Location = new System.Drawing.Point(610, 10);
      this.btnUpload.Name = "btnUpload";
      this.btnUpload.Size = new System.Drawing.Size(80, 23);
      this.btnUpload.TabIndex = 0;
      this.btnUpload.Text = "Upload";
      this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
      // 
      // HudlUploadCutupsForm
      // 
      this.AcceptButton = this.btnUpload;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(778, 452);
      this.Controls.Add(this.panelControlMain);
      this.Controls.Add(this.panelControlFooter);
      this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("HudlUploadCutupsForm.IconOptions.Image")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(780, 480);
      this.Name = "HudlUploadCutupsForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Hudl Upload Cutups";
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).EndInit();
      this.splitContainerControl.Panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).EndInit();
      this.splitContainerControl.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
      this.splitContainerControl.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControlLeft)).EndInit();
      this.panelControlLeft.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tabFolders)).EndInit();
      this.tabFolders.ResumeLayout(false);
      this.xtraTabPageClassic.ResumeLayout(false);
      this.xtraTabPageNew.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControlRight)).EndInit();
      this.panelControlRight.ResumeLayout(false);
      this.panelControlRight.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
      this.panelControlMain.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).EndInit();
      this.panelControlFooter.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
