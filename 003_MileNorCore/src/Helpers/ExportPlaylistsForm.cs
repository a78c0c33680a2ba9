using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;

namespace MileNor.Core.Helpers
{
    public class ExportPlaylistsForm : XtraForm
    {
        private SimpleButton btnExport;
        private SimpleButton btnCancel;
        private ButtonEdit txtFolder;
        private RadioGroup rgNaming;
        private TextEdit txtSeparator;
        private RadioGroup rgHeader;
        private RadioGroup rgColumns;
        private LabelControl labelFolder;
        private LabelControl labelNaming;
        private LabelControl labelSeparator;
        private LabelControl labelHeader;
        private LabelControl labelColumns;
        private LabelControl labelSummary;
        private CheckEdit chkCombine;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Hidden constructor as the factory method should be used to run this form...
        /// </summary>
        private ExportPlaylistsForm()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent so the separator editor follows the layout
            // choice for the life of the dialog.
            rgNaming.SelectedIndexChanged += (s, e) => UpdateSeparatorEnabledState();
        }

        #region Public API...

        /// <summary>
        /// Shows the export-playlists dialog, pre-populated from the last-used settings.
        /// </summary>
        /// <param name="settings">The playlist integration settings instance</param>
        /// <param name="playlistCount">The number of playlists about to be exported (echoed in the form for confirmation)</param>
        /// <param name="rootFolderName">The display name of the folder being exported (from the tree).</param>
        /// <param name="result">The user's selections, populated only when the user confirms (dialog result is OK).</param>
        /// <returns>True if the user confirmed the export; false if they cancelled.</returns>
        public static bool ShowExportForm(IIntegrationDataSettings settings, int playlistCount, string rootFolderName, out BatchExportResult result)
        {
            result = null;

            // The result must be built inside this block, because the properties read from the
            // controls and the controls go when the form is disposed.
            using (ExportPlaylistsForm exportForm = new ExportPlaylistsForm())
            {
                var playDataSettings = settings.ExportPlayDataSettings;

                // Prepopulate the root folder from the last-used value (if there is one), else default to the current add-in environment's Documents folder.
                if (string.IsNullOrEmpty(playDataSettings.PlaylistsRootFolder))
                {
                    string defaultRootFolder = ServiceRegistry.AddInEnvironment.AppDocumentsPath;

                    // This runs only when no folder was saved. CreateDirectory also creates any
                    // missing parent folders.
                    if (!System.IO.Directory.Exists(defaultRootFolder))
                    {
                        System.IO.Directory.CreateDirectory(defaultRootFolder);
                    }

                    exportForm.RootFolder = defaultRootFolder;
                }
                else
                {
                    exportForm.RootFolder = playDataSettings.PlaylistsRootFolder;
                }

                exportForm.NamingStrategy = playDataSettings.NamingStrategy;
                // A blank saved separator becomes " - ", so the flatten option always starts with
                // a usable value. Whitespace-only values are kept as they are.
                exportForm.NameSeparator = string.IsNullOrEmpty(playDataSettings.NameSeparator)
                    ? " - "
                    : playDataSettings.NameSeparator;
                exportForm.CombinePlaylistsIntoWorkbook = playDataSettings.CombinePlaylistsIntoWorkbook;
                exportForm.ExportFieldName = playDataSettings.ExportFieldName;
                exportForm.ExportAllColumns = playDataSettings.ExportAllColumns;
                // For example, a null or empty name gives "selected folder" without quotes, while
                // "Drills" gives "'Drills'".
                string folderDisplayName = string.IsNullOrEmpty(rootFolderName) ? "selected folder" : "'" + rootFolderName + "'";
                // Only a count of exactly 1 takes the singular form, so 0 reads "0 playlists".
                exportForm.labelSummary.Text = playlistCount == 1
                    ? $"1 playlist will be exported from {folderDisplayName}."
                    : $"{playlistCount} playlists will be exported from {folderDisplayName}.";
                // Called directly because setting SelectedIndex above raises the change handler
                // only when the index actually changes. Without this call, a restored value that
                // matches the current index would leave the separator's enabled state unset.
                exportForm.UpdateSeparatorEnabledState();

                // Cancel, Esc (the CancelButton) and the close box all end here, leaving result
                // null and the settings untouched.
                if (exportForm.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                result = new BatchExportResult
                {
                    RootFolder = exportForm.RootFolder,
                    NamingStrategy = exportForm.NamingStrategy,
                    NameSeparator = exportForm.NameSeparator,
                    CombinePlaylistsIntoWorkbook = exportForm.CombinePlaylistsIntoWorkbook,
                    ExportFieldName = exportForm.ExportFieldName,
                    ExportAllColumns = exportForm.ExportAllColumns
                };

                // Persist the chosen values back to settings immediately so they're remembered even if the export itself is subsequently cancelled, then save to disk.
                playDataSettings.PlaylistsRootFolder = result.RootFolder;
                playDataSettings.NamingStrategy = result.NamingStrategy;
                playDataSettings.NameSeparator = result.NameSeparator;
                playDataSettings.CombinePlaylistsIntoWorkbook = result.CombinePlaylistsIntoWorkbook;
                playDataSettings.ExportFieldName = result.ExportFieldName;
                playDataSettings.ExportAllColumns = result.ExportAllColumns;
                // Save runs once, after every field has been copied, so a partial set of values is
                // never written.
                settings.Save();

                return true;
            }
        }

        /// <summary>
        /// The user's chosen settings, returned only when ShowExportForm's dialog was confirmed.
        /// </summary>
        public class BatchExportResult
        {
            public string RootFolder { get; set; }
            public CutupBatchNamingStrategy NamingStrategy { get; set; }
            public string NameSeparator { get; set; }
            public bool CombinePlaylistsIntoWorkbook { get; set; }
            public bool ExportFieldName { get; set; }
            public bool ExportAllColumns { get; set; }
        }
        #endregion

        #region Form-level bindings...

        /// <summary>
        /// Gets/sets the bound form-level value for the root folder property. Used by ShowExportForm's factory method.
        /// </summary>
        private string RootFolder
        {
            get => txtFolder.Text;
            set => txtFolder.Text = value;
        }

        /// <summary>
        /// Gets/sets the bound form-level value for the folder->file name strategy setting. Using the form values as a binding as I expect these to change within the form...
        /// </summary>
        private CutupBatchNamingStrategy NamingStrategy
        {
            // Any index other than 1, including -1 when nothing is selected, reads as
            // MirrorHierarchy. The setter likewise maps every value other than
            // ConcatenateFolderNames to index 0.
            get => rgNaming.SelectedIndex == 1
                ? CutupBatchNamingStrategy.ConcatenateFolderNames
                : CutupBatchNamingStrategy.MirrorHierarchy;
            set => rgNaming.SelectedIndex = (value == CutupBatchNamingStrategy.ConcatenateFolderNames) ? 1 : 0;
        }

        /// <summary>
        /// Gets/sets the bound form-level value for a "should the name of an exported playlists should be combined into a single Excel workbook with one worksheet per playlist."
        /// </summary>
        private bool CombinePlaylistsIntoWorkbook
        {
            get => chkCombine.Checked;
            set => chkCombine.Checked = value;
        }

        /// <summary>
        /// Gets/sets the bound form-level value for the name separator setting. Using the form values as a binding as I expect these to change within the form...
        /// </summary>
        private string NameSeparator
        {
            get => txtSeparator.Text;
            set => txtSeparator.Text = value;
        }

        /// <summary>
        /// Gets/sets the bound form-level value for the header export settting. Using the form values as a binding as I expect these to change within the form...
        /// </summary>
        private bool ExportFieldName
        {
            // Goes by position, not by the items' values: index 0 ("Names") is true, and "Keys" or
            // no selection is false.
            get => rgHeader.SelectedIndex == 0;
            set => rgHeader.SelectedIndex = value ? 0 : 1;
        }

        /// <summary>
        /// Gets/sets the bound form-level value for the columns export settting. Using the form values as a binding as I expect these to change within the form...
        /// </summary>
        private bool ExportAllColumns
        {
            // Goes by position, not by the items' values: only index 1 ("All") is true, so
            // "Definition" or no selection reads as false.
            get => rgColumns.SelectedIndex == 1;
            set => rgColumns.SelectedIndex = value ? 1 : 0;
        }

        /// <summary>
        /// Updates the enabled state of the separator when the naming strategy is toggled.
        /// </summary>
        private void UpdateSeparatorEnabledState()
        {
            // Disabling the separator keeps its text, so switching back to flatten restores the
            // earlier value.
            txtSeparator.Enabled = NamingStrategy == CutupBatchNamingStrategy.ConcatenateFolderNames;
        }
        #endregion

        #region Event handlers...

        /// <summary>
        /// Event handler for the export button click event.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Empty text or an unusable path simply reads as missing, so a stale saved folder is
            // caught here rather than during the export.
            if (!System.IO.Directory.Exists(txtFolder.Text))
            {
                XtraMessageBox.Show("The specified folder does not exist. Please select a valid folder.",
                    "Invalid Folder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The separator is checked only when flattening. Whitespace passes this check, and in
            // mirror mode the separator text is still returned and saved.
            if (NamingStrategy == CutupBatchNamingStrategy.ConcatenateFolderNames && string.IsNullOrEmpty(txtSeparator.Text))
            {
                XtraMessageBox.Show("Please enter a separator to use between folder names.",
                    "Separator Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Event handler for the folder choose button click event. Show the folder picker (select folder) dialog.
        /// </summary>
        private void txtFolder_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            FolderPicker picker = new FolderPicker
            {
                Title = "Select root folder to export playlists to",
                InputPath = RootFolder
            };

            // Only a true result replaces the folder text; cancelling the picker keeps what was
            // typed.
            if (picker.ShowDialog(this.Handle, false) == true)
            {
                RootFolder = picker.ResultPath;
            }
        }
        #endregion
        
        #region Auto-generated Stuff...
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportPlaylistsForm));
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.txtFolder = new DevExpress.XtraEditors.ButtonEdit();
            this.rgNaming = new DevExpress.XtraEditors.RadioGroup();
            this.txtSeparator = new DevExpress.XtraEditors.TextEdit();
            this.rgHeader = new DevExpress.XtraEditors.RadioGroup();
            this.rgColumns = new DevExpress.XtraEditors.RadioGroup();
            this.labelFolder = new DevExpress.XtraEditors.LabelControl();
            this.labelNaming = new DevExpress.XtraEditors.LabelControl();
            this.labelSeparator = new DevExpress.XtraEditors.LabelControl();
            this.labelHeader = new DevExpress.XtraEditors.LabelControl();
            this.labelColumns = new DevExpress.XtraEditors.LabelControl();
            this.labelSummary = new DevExpress.XtraEditors.LabelControl();
            this.chkCombine = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgNaming.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgHeader.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgColumns.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCombine.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(365, 322);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 11;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(284, 322);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            // 
            // txtFolder
            //             
            this.txtFolder.Location = new System.Drawing.Point(110, 46);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtFolder.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtFolder_Properties_ButtonClick);
            this.txtFolder.Size = new System.Drawing.Size(330, 20);
            this.txtFolder.TabIndex = 2;
            // 
            // rgNaming
            // 
            this.rgNaming.Location = new System.Drawing.Point(110, 78);
            this.rgNaming.Name = "rgNaming";
            this.rgNaming.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgNaming.Properties.Appearance.Options.UseBackColor = true;
            this.rgNaming.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgNaming.Properties.Columns = 1;
            this.rgNaming.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Mirror folder hierarchy"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Flatten - concatenate folder names with the playlist name")});
            this.rgNaming.Size = new System.Drawing.Size(330, 71);
            this.rgNaming.TabIndex = 4;
            // 
            // txtSeparator
            //             
            this.txtSeparator.Location = new System.Drawing.Point(110, 149);
            this.txtSeparator.Name = "txtSeparator";
            this.txtSeparator.Size = new System.Drawing.Size(120, 20);
            this.txtSeparator.TabIndex = 6;
            // 
            // rgHeader
            // 
            this.rgHeader.Location = new System.Drawing.Point(110, 227);
            this.rgHeader.Name = "rgHeader";
            this.rgHeader.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgHeader.Properties.Appearance.Options.UseBackColor = true;
            this.rgHeader.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgHeader.Properties.Columns = 2;
            this.rgHeader.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Names"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Keys")});
            this.rgHeader.Size = new System.Drawing.Size(330, 36);
            this.rgHeader.TabIndex = 8;
            // 
            // rgColumns
            // 
            this.rgColumns.Location = new System.Drawing.Point(110, 270);
            this.rgColumns.Name = "rgColumns";
            this.rgColumns.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgColumns.Properties.Appearance.Options.UseBackColor = true;
            this.rgColumns.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgColumns.Properties.Columns = 2;
            this.rgColumns.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Definition"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "All")});
            this.rgColumns.Size = new System.Drawing.Size(330, 36);
            this.rgColumns.TabIndex = 10;
            // 
            // labelFolder
            // 
            this.labelFolder.Location = new System.Drawing.Point(22, 49);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(58, 13);
            this.labelFolder.TabIndex = 1;
            this.labelFolder.Text = "Root folder:";
            // 
            // labelNaming
            // 
            this.labelNaming.Location = new System.Drawing.Point(22, 86);
            this.labelNaming.Name = "labelNaming";
            this.labelNaming.Size = new System.Drawing.Size(71, 13);
            this.labelNaming.TabIndex = 3;
            this.labelNaming.Text = "Output layout:";
            // 
            // labelSeparator
            // 
            this.labelSeparator.Location = new System.Drawing.Point(22, 152);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new System.Drawing.Size(52, 13);
            this.labelSeparator.TabIndex = 5;
            this.labelSeparator.Text = "Separator:";
            // 
            // labelHeader
            // 
            this.labelHeader.Location = new System.Drawing.Point(22, 238);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(39, 13);
            this.labelHeader.TabIndex = 7;
            this.labelHeader.Text = "Header:";
            // 
            // labelColumns
            // 
            this.labelColumns.Location = new System.Drawing.Point(22, 281);
            this.labelColumns.Name = "labelColumns";
            this.labelColumns.Size = new System.Drawing.Size(44, 13);
            this.labelColumns.TabIndex = 9;
            this.labelColumns.Text = "Columns:";
            // 
            // labelSummary
            // 
            this.labelSummary.Location = new System.Drawing.Point(22, 14);
            this.labelSummary.Name = "labelSummary";
            this.labelSummary.Size = new System.Drawing.Size(87, 13);
            this.labelSummary.TabIndex = 0;
            this.labelSummary.Text = "Exporting playlists";
            // 
            // chkCombine
            // 
            this.chkCombine.Location = new System.Drawing.Point(110, 183);
            this.chkCombine.Name = "chkCombine";
            this.chkCombine.Properties.Appearance.Options.UseTextOptions = true;
            this.chkCombine.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.chkCombine.Properties.AutoHeight = false;
            this.chkCombine.Properties.Caption = "Combine each folder\'s playlists into a single workbook (one sheet per playlist)";
            this.chkCombine.Size = new System.Drawing.Size(330, 37);
            this.chkCombine.TabIndex = 11;
            // 
            // ExportPlaylistsForm
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 352);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.chkCombine);
            this.Controls.Add(this.rgColumns);
            this.Controls.Add(this.labelColumns);
            this.Controls.Add(this.rgHeader);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.txtSeparator);
            this.Controls.Add(this.labelSeparator);
            this.Controls.Add(this.rgNaming);
            this.Controls.Add(this.labelNaming);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.labelSummary);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ExportPlaylistsForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportPlaylistsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Playlists";
            ((System.ComponentModel.ISupportInitialize)(this.txtFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgNaming.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgHeader.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgColumns.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCombine.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
