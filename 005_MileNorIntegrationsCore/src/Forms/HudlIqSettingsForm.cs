/*
 * Shows a modal dialog for editing the Hudl IQ integration settings. TryUpdateSettings fetches the
 * "HudlIq" settings object and copies each field into the form through private wrapper properties.
 * It then shows the dialog, and only on OK copies the values back and saves them. The library
 * combo lists the settings service's "Library" entries, and adding a folder registers a new entry
 * and reloads the list. Import and export carry the same fields through a
 * CatapultLANTATRASettingsFile, so the form's state round-trips through a file without touching
 * the stored settings until OK.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Forms
{
    public class HudlIqSettingsForm : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.PictureEdit pictureEdit1;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLibraries;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl lblFolderStructure;
        private DevExpress.XtraEditors.RadioGroup rgFolderStructure;
        private DevExpress.XtraEditors.CheckEdit chkSearchLibraryFirst;
        private DevExpress.XtraEditors.ButtonEdit txtLantatraPlayId;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ButtonEdit txtLantatraGameSeason;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ButtonEdit txtLantatraWeek;
        private DevExpress.XtraEditors.TextEdit txtCustomFolder;
        private DevExpress.XtraEditors.SimpleButton btnImport;
        private DevExpress.XtraEditors.SimpleButton btnExport;

        // Mappings for folder structure radio group (index -> SubFolderType)
        private System.Collections.Generic.Dictionary<int, MileNor.Integrations.Core.Enums.LANTATRASubFolderType> SubFolderTypeMapping = new System.Collections.Generic.Dictionary<int, MileNor.Integrations.Core.Enums.LANTATRASubFolderType>()
        {
            { 0, MileNor.Integrations.Core.Enums.LANTATRASubFolderType.None },
            { 1, MileNor.Integrations.Core.Enums.LANTATRASubFolderType.SeasonWeek },
            { 2, MileNor.Integrations.Core.Enums.LANTATRASubFolderType.Custom }
        };

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The constructor is private, so TryUpdateSettings is the only way in. The icon and banner
        /// set after InitializeComponent replace the designer's resource images.
        /// </summary>
        private HudlIqSettingsForm()
        {
            InitializeComponent();

            this.IconOptions.Image = MileNor.Integrations.Core.Helpers.HudlIqImages.Icon;
            this.pictureEdit1.EditValue = MileNor.Integrations.Core.Helpers.HudlIqImages.Banner;

            // Runs before TryUpdateSettings assigns SelectedLibraryFolder, because that setter can
            // only select an item that is already in the combo.
            LoadLibraryFolders();
        }

        #region Properties

        /// <summary>
        /// Yields the selected library's Path, or null when nothing is selected. The setter picks
        /// the first item whose Path equals the value by exact string comparison; with no match the
        /// selection is cleared to -1, and OK then refuses to close.
        /// </summary>
        private string SelectedLibraryFolder
        {
            get { return (this.cmbLibraries.SelectedItem as MileNor.Core.Models.JALRITECLibrary)?.Path; }
            set
            {
                for (int i = 0; i < this.cmbLibraries.Properties.Items.Count; i++)
                {
                    if (this.cmbLibraries.Properties.Items[i] is MileNor.Core.Models.JALRITECLibrary library && library.Path == value)
                    {
                        this.cmbLibraries.SelectedIndex = i;
                        return;
                    }
                }

                this.cmbLibraries.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// The getter maps the radio index through SubFolderTypeMapping; any unmapped index,
        /// including -1 for no selection, reads as Custom. The setter does the reverse lookup, so
        /// SubFolder = SeasonWeek selects index 1.
        /// </summary>
        private MileNor.Integrations.Core.Enums.LANTATRASubFolderType SubFolder
        {
            get { return this.SubFolderTypeMapping.TryGetValue(this.rgFolderStructure.SelectedIndex, out var type) ? type : MileNor.Integrations.Core.Enums.LANTATRASubFolderType.Custom; }
            set
            {
                var kvp = this.SubFolderTypeMapping.FirstOrDefault(x => x.Value == value);
                this.rgFolderStructure.SelectedIndex = kvp.Key; // defaults to 0 if not found
            }
        }

        private bool SearchLibrary
        {
            get { return this.chkSearchLibraryFirst.Checked; }
            set { this.chkSearchLibraryFirst.Checked = value; }
        }

        /// <summary>
        /// The getter trims and the setter does not. A null or blank value shows the default key
        /// instead, so a stored blank key reappears as the default and is saved that way on OK. For
        /// example, "  abc " reads back as "abc".
        /// </summary>
        private string PlayIdKey
        {
            get { return this.txtLantatraPlayId.Text.Trim(); }
            set { this.txtLantatraPlayId.Text = string.IsNullOrWhiteSpace(value) ? "jalritec.scout.play_id" : value; }
        }

        private string SeasonKey
        {
            get { return this.txtLantatraGameSeason.Text.Trim(); }
            set { this.txtLantatraGameSeason.Text = string.IsNullOrWhiteSpace(value) ? "jalritec.scout.season" : value; }
        }

        private string WeekKey
        {
            get { return this.txtLantatraWeek.Text.Trim(); }
            set { this.txtLantatraWeek.Text = string.IsNullOrWhiteSpace(value) ? "jalritec.scout.week" : value; }
        }

        /// <summary>
        /// Unlike the key properties this is not trimmed. btnOk_Click checks it for whitespace only
        /// when Custom is chosen.
        /// </summary>
        private string CustomFolderName
        {
            get { return this.txtCustomFolder.Text; }
            set { this.txtCustomFolder.Text = value; }
        }

        /// <summary>
        /// Compares against index 2 directly, which must stay in step with the Custom entry in
        /// SubFolderTypeMapping and the radio item order.
        /// </summary>
        private bool CustomSelected => this.rgFolderStructure.SelectedIndex == 2;

        #endregion

        #region Static

        /// <summary>
        /// Returns false with a warning when the "HudlIq" setting is missing or is not a
        /// HudlIqSettings. It also returns false when the dialog is cancelled, and true only after
        /// Save. The settings object is changed only on the OK path.
        /// </summary>
        public static bool TryUpdateSettings()
        {
            if (!ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("HudlIq", out var settings)
                || !(settings is MileNor.Integrations.Core.Models.HudlIq.HudlIqSettings hudlIqSettings))
            {
                ServiceRegistry.AlertService.ShowWarning("Hudl IQ settings are not available.", "Hudl IQ Settings");
                return false;
            }

            // The form is read after ShowDialog returns but before the using block disposes it, so
            // the property reads must stay inside the block.
            using (var form = new HudlIqSettingsForm())
            {
                form.SelectedLibraryFolder = hudlIqSettings.FileFolder;
                form.SubFolder = hudlIqSettings.SubFolder;
                form.CustomFolderName = hudlIqSettings.CustomFolderName;
                form.SearchLibrary = hudlIqSettings.SearchLibrary;
                form.PlayIdKey = hudlIqSettings.PlayIdKey;
                form.SeasonKey = hudlIqSettings.SeasonKey;
                form.WeekKey = hudlIqSettings.WeekKey;

                // OK comes only from btnOk_Click after validation passes; the Cancel button and
                // the form's CancelButton yield Cancel.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    hudlIqSettings.FileFolder = form.SelectedLibraryFolder;
                    hudlIqSettings.SubFolder = form.SubFolder;
                    hudlIqSettings.CustomFolderName = form.CustomFolderName;
                    hudlIqSettings.SearchLibrary = form.SearchLibrary;
                    hudlIqSettings.PlayIdKey = form.PlayIdKey;
                    hudlIqSettings.SeasonKey = form.SeasonKey;
                    hudlIqSettings.WeekKey = form.WeekKey;
                    hudlIqSettings.Save();
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Syncs the custom folder box's enabled state with the radio selection that
        /// TryUpdateSettings assigned before the form was shown.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            this.UpdateUI();
        }

        /// <summary>
        /// BeginUpdate and EndUpdate batch the item change, and the finally block keeps EndUpdate
        /// paired even when reading the libraries throws. Clearing the items drops the selection,
        /// so callers reselect afterward.
        /// </summary>
        public void LoadLibraryFolders()
        {
            this.cmbLibraries.Properties.BeginUpdate();
            try
            {
                this.cmbLibraries.Properties.Items.Clear();
                var libraries = ServiceRegistry.SettingsService.Default.Libraries["Library"];
                this.cmbLibraries.Properties.Items.AddRange(libraries);
            }
            finally
            {
                this.cmbLibraries.Properties.EndUpdate();
            }
        }

        /// <summary>
        /// The picker opens at the current library path. On confirm it registers the folder and
        /// reloads the list, then selects the new path; selecting before the reload would find no
        /// matching item.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            try
            {
                var fsBrowser = new MileNor.Core.Helpers.FolderPicker();
                fsBrowser.Title = "Select folder to save Hudl IQ Play Diagrams to";
                fsBrowser.InputPath = this.SelectedLibraryFolder;
                if (fsBrowser.ShowDialog(this.Handle) == true)
                {
                    ServiceRegistry.SettingsService.Default.AddLibrary("Library", new MileNor.Core.Models.JALRITECLibrary(fsBrowser.ResultPath));
                    this.LoadLibraryFolders();
                    this.SelectedLibraryFolder = fsBrowser.ResultPath;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Adding a Hudl IQ Library", ex);
            }
        }

        /// <summary>
        /// When validation fails the handler returns without setting DialogResult, so the dialog
        /// stays open for correction. A library is always required, but a custom name is required
        /// only when Custom is selected.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(this.SelectedLibraryFolder))
                {
                    ServiceRegistry.MessageService.HandleWarning("Please select a library.");
                    return;
                }

                if (this.CustomSelected && string.IsNullOrWhiteSpace(this.CustomFolderName))
                {
                    ServiceRegistry.MessageService.HandleWarning("Please enter a custom folder name.");
                    return;
                }

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Saving Hudl IQ Settings", ex);
            }
        }

        /// <summary>
        /// Uses the columns of a registered IHudlIqController when one exists and otherwise passes
        /// an empty sequence. It delegates to the shared Catapult column mapping dialog labelled
        /// "Hudl IQ" and returns that dialog's result and chosen key.
        /// </summary>
        private static bool TryGetMapping(out string key)
        {
            IEnumerable<MileNor.Core.Models.PlayVideoData.DataColumn> columns = null;
            if (ServiceRegistry.TryGet<MileNor.Integrations.Core.Interfaces.IHudlIqController>(out var controller))
            {
                columns = controller.Columns;
            }

            return CatapultLANTATRAColumnMappingForm.TryGetMapping(columns ?? Enumerable.Empty<MileNor.Core.Models.PlayVideoData.DataColumn>(), out key, "Hudl IQ");
        }

        /// <summary>
        /// The picked key goes straight to Text, bypassing the PlayIdKey default. The box is
        /// read-only, so this picker and the property setters are the only ways to change it. A
        /// cancelled pick leaves the text unchanged; the season and week handlers below work the
        /// same way.
        /// </summary>
        private void txtLantatraPlayId_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                if (TryGetMapping(out var key))
                {
                    this.txtLantatraPlayId.Text = key;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Selecting the Hudl IQ Play ID Column", ex);
            }
        }

        private void txtLantatraGameSeason_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                if (TryGetMapping(out var key))
                {
                    this.txtLantatraGameSeason.Text = key;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Selecting the Hudl IQ Season Column", ex);
            }
        }

        private void txtLantatraWeek_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                if (TryGetMapping(out var key))
                {
                    this.txtLantatraWeek.Text = key;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Selecting the Hudl IQ Week Column", ex);
            }
        }

        /// <summary>
        /// Reacts to every radio change so the custom folder box is enabled only while Custom is
        /// selected.
        /// </summary>
        private void rgFolderStructure_Properties_EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                this.UpdateUI();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Updating Hudl IQ Settings", ex);
            }
        }

        /// <summary>
        /// Disabling the box does not clear it, so a custom name typed earlier is still saved and
        /// exported when None or Season Week is chosen.
        /// </summary>
        private void UpdateUI()
        {
            this.txtCustomFolder.Enabled = this.CustomSelected;
        }

        private void btnImport_Click(object sender, System.EventArgs e)
        {
            try
            {
                using (var ofd = new System.Windows.Forms.OpenFileDialog())
                {
                    ofd.DefaultExt = "jalritec.lantatra";
                    ofd.Filter = "All Files|*.*|JALRITEC LANTATRA Settings Files|*.jalritec.lantatra";
                    // FilterIndex is 1-based. A value of 2 preselects the JALRITEC settings filter
                    // rather than All Files.
                    ofd.FilterIndex = 2;
                    ofd.Title = "Select Hudl IQ Settings File";
                    if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return;

                    // FromFile may return null, which is treated below like a file for another
                    // partner.
                    var settingsFile = MileNor.Integrations.Core.Models.Catapult.CatapultLANTATRASettingsFile.FromFile(ofd.FileName);

                    // Accepts files whose Partner is empty, "HudlIq" or "Catapult". For example, a
                    // Catapult export imports here, while any other partner name is rejected.
                    if (settingsFile == null || (!string.IsNullOrEmpty(settingsFile.Partner) && settingsFile.Partner != "HudlIq" && settingsFile.Partner != "Catapult"))
                    {
                        ServiceRegistry.MessageService.HandleWarning("That file does not contain Hudl IQ settings.  Please select a JALRITEC Hudl IQ Settings file.");
                        return;
                    }

                    // An enum value absent from the mapping becomes Custom here. This differs from
                    // the SubFolder setter, which would fall back to None.
                    this.SubFolder = this.SubFolderTypeMapping.ContainsValue(settingsFile.SubFolder) ? settingsFile.SubFolder : MileNor.Integrations.Core.Enums.LANTATRASubFolderType.Custom;
                    this.CustomFolderName = settingsFile.CustomFolderName;
                    this.SearchLibrary = settingsFile.SearchLibrary;
                    // These go through the key setters, so blank keys in the file revert to the
                    // default keys.
                    this.PlayIdKey = settingsFile.LANTATRAPlayId;
                    this.SeasonKey = settingsFile.LANTATRAGameSeason;
                    this.WeekKey = settingsFile.LANTATRAWeek;

                    // The folder is applied only if it exists on disk. An existing folder that is
                    // not in the library list still clears the current selection, because the
                    // setter falls back to -1.
                    if (!string.IsNullOrWhiteSpace(settingsFile.FileFolder) && System.IO.Directory.Exists(settingsFile.FileFolder))
                    {
                        this.SelectedLibraryFolder = settingsFile.FileFolder;
                    }

                    // Called explicitly so the custom box matches the imported structure even if
                    // setting SubFolder raised no change event.
                    this.UpdateUI();

                    // Imported values live only in the form until OK lets TryUpdateSettings save
                    // them.
                    ServiceRegistry.AlertService.ShowSuccess("Hudl IQ settings imported.  Review them and click OK to save.");
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Failed to import Hudl IQ settings.", ex);
            }
        }

        private void btnExport_Click(object sender, System.EventArgs e)
        {
            try
            {
                using (var sfd = new System.Windows.Forms.SaveFileDialog())
                {
                    // The dialog does not append an extension. EnsureSingleExtension applies
                    // "jalritec.lantatra" to the chosen name instead.
                    sfd.AddExtension = false;
                    sfd.FileName = "Hudl IQ Settings";
                    sfd.Filter = "All Files|*.*|JALRITEC LANTATRA Settings Files|*.jalritec.lantatra";
                    sfd.FilterIndex = 2;
                    sfd.Title = "Export Hudl IQ Settings to File";
                    if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return;

                    // A name that already ends with the extension is meant to keep a single copy
                    // of it rather than gain a second one.
                    var filePath = MileNor.Core.Helpers.FileHelper.EnsureSingleExtension(sfd.FileName, "jalritec.lantatra");
                    // Partner "HudlIq" lets btnImport_Click accept the file. The values are
                    // exported as the form holds them, without the OK validation, so FileFolder
                    // may be null when no library is selected.
                    var settingsFile = new MileNor.Integrations.Core.Models.Catapult.CatapultLANTATRASettingsFile
                    {
                        Partner = "HudlIq",
                        FileFolder = this.SelectedLibraryFolder,
                        SubFolder = this.SubFolder,
                        CustomFolderName = this.CustomFolderName,
                        SearchLibrary = this.SearchLibrary,
                        LANTATRAPlayId = this.PlayIdKey,
                        LANTATRAGameSeason = this.SeasonKey,
                        LANTATRAWeek = this.WeekKey,
                    };
                    MileNor.Integrations.Core.Models.Catapult.CatapultLANTATRASettingsFile.ToFile(filePath, settingsFile);

                    ServiceRegistry.AlertService.ShowSuccess("Hudl IQ settings exported successfully.");
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Failed to export Hudl IQ settings.", ex);
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The radio items are added in the order None, Season Week, Custom, which
        /// fixes the indices that SubFolderTypeMapping and CustomSelected rely on. The three
        /// column-key boxes are read-only with a single button each, and btnCancel carries
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HudlIqSettingsForm));
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.cmbLibraries = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblFolderStructure = new DevExpress.XtraEditors.LabelControl();
            this.rgFolderStructure = new DevExpress.XtraEditors.RadioGroup();
            this.chkSearchLibraryFirst = new DevExpress.XtraEditors.CheckEdit();
            this.txtLantatraPlayId = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txtLantatraGameSeason = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.txtLantatraWeek = new DevExpress.XtraEditors.ButtonEdit();
            this.txtCustomFolder = new DevExpress.XtraEditors.TextEdit();
            this.btnImport = new DevExpress.XtraEditors.SimpleButton();
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLibraries.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgFolderStructure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchLibraryFirst.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraPlayId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraGameSeason.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraWeek.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCustomFolder.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureEdit1.EditValue = resources.GetObject("pictureEdit1.EditValue");
            this.pictureEdit1.Location = new System.Drawing.Point(0, 0);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.AllowFocused = false;
            this.pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit1.Properties.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.pictureEdit1.Properties.PictureAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.pictureEdit1.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.pictureEdit1.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.False;
            this.pictureEdit1.Properties.ShowMenu = false;
            this.pictureEdit1.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.False;
            this.pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.pictureEdit1.Size = new System.Drawing.Size(360, 35);
            this.pictureEdit1.TabIndex = 6;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(269, 352);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(188, 352);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            // 
            // cmbLibraries
            // 
            this.cmbLibraries.Location = new System.Drawing.Point(115, 49);
            this.cmbLibraries.Name = "cmbLibraries";
            this.cmbLibraries.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLibraries.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbLibraries.Size = new System.Drawing.Size(193, 20);
            this.cmbLibraries.TabIndex = 9;
            this.cmbLibraries.ToolTip = "Root folder where Hudl IQ play diagrams will be saved to";
            // 
            // btnAdd
            // 
            this.btnAdd.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAdd.ImageOptions.SvgImage")));
            this.btnAdd.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnAdd.Location = new System.Drawing.Point(312, 49);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(28, 28);
            this.btnAdd.TabIndex = 10;
            this.btnAdd.Text = "Add";
            this.btnAdd.ToolTip = "Add library folder where Hudl IQ play diagrams are stored";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(13, 56);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(37, 13);
            this.labelControl1.TabIndex = 11;
            this.labelControl1.Text = "Library:";
            // 
            // lblFolderStructure
            // 
            this.lblFolderStructure.Location = new System.Drawing.Point(12, 91);
            this.lblFolderStructure.Name = "lblFolderStructure";
            this.lblFolderStructure.Size = new System.Drawing.Size(82, 13);
            this.lblFolderStructure.TabIndex = 13;
            this.lblFolderStructure.Text = "Folder Structure:";
            // 
            // rgFolderStructure
            // 
            this.rgFolderStructure.Location = new System.Drawing.Point(115, 83);
            this.rgFolderStructure.Name = "rgFolderStructure";
            this.rgFolderStructure.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgFolderStructure.Properties.Appearance.Options.UseBackColor = true;
            this.rgFolderStructure.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgFolderStructure.Properties.Columns = 1;
            this.rgFolderStructure.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("none", "None"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("season", "Season Week"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("custom", "Custom:")});
            this.rgFolderStructure.Properties.EditValueChanged += new System.EventHandler(this.rgFolderStructure_Properties_EditValueChanged);
            this.rgFolderStructure.Size = new System.Drawing.Size(221, 115);
            this.rgFolderStructure.TabIndex = 12;
            this.rgFolderStructure.ToolTip = "Folder structure to use for Hudl IQ play diagrams";
            // 
            // chkSearchLibraryFirst
            // 
            this.chkSearchLibraryFirst.Location = new System.Drawing.Point(119, 206);
            this.chkSearchLibraryFirst.Name = "chkSearchLibraryFirst";
            this.chkSearchLibraryFirst.Properties.Caption = "Search Library First";
            this.chkSearchLibraryFirst.Size = new System.Drawing.Size(221, 20);
            this.chkSearchLibraryFirst.TabIndex = 14;
            this.chkSearchLibraryFirst.ToolTip = "Look in the library before drawing a new play diagram";
            // 
            // txtLantatraPlayId
            // 
            this.txtLantatraPlayId.Location = new System.Drawing.Point(115, 242);
            this.txtLantatraPlayId.Name = "txtLantatraPlayId";
            this.txtLantatraPlayId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtLantatraPlayId.Properties.ReadOnly = true;
            this.txtLantatraPlayId.Properties.UseReadOnlyAppearance = false;
            this.txtLantatraPlayId.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtLantatraPlayId_Properties_ButtonClick);
            this.txtLantatraPlayId.Size = new System.Drawing.Size(229, 20);
            this.txtLantatraPlayId.TabIndex = 15;
            this.txtLantatraPlayId.ToolTip = "The Hudl IQ column that contains the play id";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(13, 249);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(38, 13);
            this.labelControl2.TabIndex = 16;
            this.labelControl2.Text = "Play ID:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(12, 284);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(39, 13);
            this.labelControl3.TabIndex = 18;
            this.labelControl3.Text = "Season:";
            // 
            // txtLantatraGameSeason
            // 
            this.txtLantatraGameSeason.Location = new System.Drawing.Point(115, 277);
            this.txtLantatraGameSeason.Name = "txtLantatraGameSeason";
            this.txtLantatraGameSeason.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtLantatraGameSeason.Properties.ReadOnly = true;
            this.txtLantatraGameSeason.Properties.UseReadOnlyAppearance = false;
            this.txtLantatraGameSeason.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtLantatraGameSeason_Properties_ButtonClick);
            this.txtLantatraGameSeason.Size = new System.Drawing.Size(229, 20);
            this.txtLantatraGameSeason.TabIndex = 17;
            this.txtLantatraGameSeason.ToolTip = "The Hudl IQ column that contains the season";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(13, 320);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(31, 13);
            this.labelControl4.TabIndex = 20;
            this.labelControl4.Text = "Week:";
            // 
            // txtLantatraWeek
            // 
            this.txtLantatraWeek.Location = new System.Drawing.Point(115, 313);
            this.txtLantatraWeek.Name = "txtLantatraWeek";
            this.txtLantatraWeek.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtLantatraWeek.Properties.ReadOnly = true;
            this.txtLantatraWeek.Properties.UseReadOnlyAppearance = false;
            this.txtLantatraWeek.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtLantatraWeek_Properties_ButtonClick);
            this.txtLantatraWeek.Size = new System.Drawing.Size(229, 20);
            this.txtLantatraWeek.TabIndex = 19;
            this.txtLantatraWeek.ToolTip = "The Hudl IQ column that contains the week";
            // 
            // txtCustomFolder
            // 
            this.txtCustomFolder.Location = new System.Drawing.Point(193, 159);
            this.txtCustomFolder.Name = "txtCustomFolder";
            this.txtCustomFolder.Size = new System.Drawing.Size(147, 20);
            this.txtCustomFolder.TabIndex = 21;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(12, 352);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 23;
            this.btnImport.Text = "Import";
            this.btnImport.ToolTip = "Load these settings from a JALRITEC settings file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(93, 352);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 24;
            this.btnExport.Text = "Export";
            this.btnExport.ToolTip = "Save these settings to a JALRITEC settings file";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // HudlIqSettingsForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 390);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.txtCustomFolder);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.txtLantatraWeek);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.txtLantatraGameSeason);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txtLantatraPlayId);
            this.Controls.Add(this.chkSearchLibraryFirst);
            this.Controls.Add(this.lblFolderStructure);
            this.Controls.Add(this.rgFolderStructure);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.cmbLibraries);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pictureEdit1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("HudlIqSettingsForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HudlIqSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Hudl IQ Settings";
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLibraries.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgFolderStructure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchLibraryFirst.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraPlayId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraGameSeason.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraWeek.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCustomFolder.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
