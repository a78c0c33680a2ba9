/*
 * Lets the user edit the Catapult LANTATRA settings held by the ICatapultSettings service in a
 * modal dialog. TryUpdateSettings builds the form, copies each stored setting into the controls
 * through the private properties, shows the dialog and, on OK, copies the values back and saves
 * them. Because loading, OK, import and export all go through the same properties, a new setting
 * needs a property plus a line in each of those four places. Import only fills the controls, and
 * the settings object is changed and saved only when the dialog returns OK.
 */
using MileNor.Core;
using DevExpress.XtraEditors;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Integrations.Core;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.Catapult;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Integrations.Core.Forms
{
    public partial class CatapultLANTATRASettingsForm : XtraForm
    {
        #region Properties

        private PictureEdit pictureEdit1;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
        private ComboBoxEdit cmbLibraries;
        private SimpleButton btnAdd;
        private LabelControl labelControl1;
        private LabelControl lblFolderStructure;
        private RadioGroup rgFolderStructure;
        private CheckEdit chkSearchLibraryFirst;
        private ButtonEdit txtLantatraPlayId;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private ButtonEdit txtLantatraGameSeason;
        private LabelControl labelControl4;
        private ButtonEdit txtLantatraWeek;
        private TextEdit txtCustomFolder;
        private CheckEdit chkUseMirror;
        private SimpleButton btnImport;
        private SimpleButton btnExport;

        /// <summary>
        /// Keys are the item indexes of rgFolderStructure in designer order, so reordering or
        /// inserting radio items there silently changes which LANTATRASubFolderType is stored unless
        /// this table is updated to match.
        /// </summary>
        private Dictionary<int, LANTATRASubFolderType> SubFolderTypeMapping = new Dictionary<int, LANTATRASubFolderType>()
        {
            {0, LANTATRASubFolderType.None },
            {1, LANTATRASubFolderType.SeasonWeek },
            {2, LANTATRASubFolderType.Custom },
            {3, LANTATRASubFolderType.CutupName },
            {4, LANTATRASubFolderType.Catapult },
        };

        /// <summary>
        /// The getter yields null when nothing is selected. The setter looks for a library whose
        /// Path is exactly equal to the value, and clears the selection when there is none. For
        /// example, a stored "C:\Plays" against a listed "c:\plays" does not match, so the
        /// selection is cleared and OK then warns.
        /// </summary>
        private string SelectedLibraryFolder
        {
            get => (cmbLibraries.SelectedItem as JALRITECLibrary)?.Path;
            set
            {
                for (int itemIndex = 0; itemIndex < cmbLibraries.Properties.Items.Count; itemIndex++)
                {
                    if (cmbLibraries.Properties.Items[itemIndex] is JALRITECLibrary library && library.Path == value)
                    {
                        cmbLibraries.SelectedIndex = itemIndex;
                        return;
                    }
                }

                cmbLibraries.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// The getter maps the radio index through SubFolderTypeMapping, so an index with no key
        /// (such as -1) throws KeyNotFoundException. In the setter, a value not in the table gives
        /// FirstOrDefault's default pair, whose Key is 0, so None is selected.
        /// </summary>
        private LANTATRASubFolderType SubFolder
        {
            get => this.SubFolderTypeMapping[rgFolderStructure.SelectedIndex];
            set
            {
                var item = SubFolderTypeMapping.FirstOrDefault(x => x.Value == value);
                rgFolderStructure.SelectedIndex = item.Key;
            }
        }

        private bool SearchLibrary
        {
            get => chkSearchLibraryFirst.Checked;
            set => chkSearchLibraryFirst.Checked = value;
        }

        private bool UseMirror
        {
            get => chkUseMirror.Checked;
            set => chkUseMirror.Checked = value;
        }

        /// <summary>
        /// These three getters trim the text. Each setter puts in a default column name only for
        /// null, so an empty string stays empty.
        /// </summary>
        private string LANTATRAPlayId
        {
            get => txtLantatraPlayId.Text.Trim();
            set => txtLantatraPlayId.Text = value ?? "lantatra.lantatra_playid";
        }

        private string LANTATRAGameSeason
        {
            get => txtLantatraGameSeason.Text.Trim();
            set => txtLantatraGameSeason.Text = value ?? "lantatra.lantatra_gameseason";
        }

        private string LANTATRAWeek
        {
            get => txtLantatraWeek.Text.Trim();
            set => txtLantatraWeek.Text = value ?? "lantatra.lantatra_week";
        }

        /// <summary>
        /// Unlike the column fields, this text is not trimmed. btnOk_Click rejects it only when it
        /// is blank and Custom is selected.
        /// </summary>
        private string CustomFolderName
        {
            get => txtCustomFolder.Text;
            set => txtCustomFolder.Text = value;
        }

        /// <summary>
        /// Index 2 must stay the key that maps to LANTATRASubFolderType.Custom in SubFolderTypeMapping.
        /// </summary>
        private bool CustomSelected => rgFolderStructure.SelectedIndex == 2;
        #endregion

        /// <summary>
        /// Returns true only when the user confirmed and the settings were saved. An empty
        /// CatapultSettings is stored on the service before the dialog opens, so it stays there
        /// even if the user cancels.
        /// </summary>
        public static bool TryUpdateSettings()
        {
            using (var frm = new CatapultLANTATRASettingsForm())
            {
                var settingsService = ServiceRegistry.Get<ICatapultSettings>();
                if (settingsService.CatapultSettings == null)
                {
                    settingsService.CatapultSettings = new CatapultSettings();
                }

                var settings = settingsService.CatapultSettings;

                // This works only because the constructor has already filled cmbLibraries;
                // otherwise the setter finds no match and clears the selection.
                frm.SelectedLibraryFolder = settings.FileFolder;
                frm.SubFolder = settings.SubFolder;
                frm.CustomFolderName = settings.CustomFolderName;
                frm.SearchLibrary = settings.SearchLibrary;
                frm.UseMirror = settings.UseMirrorEngine;
                frm.LANTATRAPlayId = settings.LANTATRAPlayId;
                frm.LANTATRAGameSeason = settings.LANTATRAGameSeason;
                frm.LANTATRAWeek = settings.LANTATRAWeek;

                // Cancel and closing the window return a non-OK result. OK is set only by
                // btnOk_Click after its checks pass.
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    settings.FileFolder = frm.SelectedLibraryFolder;
                    settings.SubFolder = frm.SubFolder;
                    settings.CustomFolderName = frm.CustomFolderName;
                    settings.SearchLibrary = frm.SearchLibrary;
                    settings.UseMirrorEngine = frm.UseMirror;
                    settings.LANTATRAPlayId = frm.LANTATRAPlayId;
                    settings.LANTATRAGameSeason = frm.LANTATRAGameSeason;
                    settings.LANTATRAWeek = frm.LANTATRAWeek;

                    settings.Save();
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Being private, the form can only be opened through TryUpdateSettings. LoadLibraryFolders
        /// must come after InitializeComponent, which creates cmbLibraries.
        /// </summary>
        private CatapultLANTATRASettingsForm()
        {
            InitializeComponent();
            LoadLibraryFolders();
        }

        /// <summary>
        /// Makes the enabled state of the custom folder box match the sub-folder choice that was
        /// set before ShowDialog.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateUI();
        }

        #region Events

        /// <summary>
        /// Replaces the combo items with the "Library" entry list. EndUpdate in finally lets the
        /// combo redraw even if the lookup throws. Clearing the items drops the selection, so a
        /// caller must set SelectedLibraryFolder again afterwards.
        /// </summary>
        public void LoadLibraryFolders()
        {
            cmbLibraries.Properties.BeginUpdate();
            try
            {
                cmbLibraries.Properties.Items.Clear();

                List<JALRITECLibrary> libraries = ServiceRegistry.SettingsService.Default.Libraries["Library"];
                cmbLibraries.Properties.Items.AddRange(libraries);
            }
            finally
            {
                cmbLibraries.Properties.EndUpdate();
            }
        }

        /// <summary>
        /// The picker opens at the current library. After a confirmed choice, the folder is
        /// registered and the list is reloaded, which clears the selection, so the new path is
        /// selected again.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            var dlg = new FolderPicker();
            dlg.Title = "Select folder to save LANTATRA Play Diagrams to";
            dlg.InputPath = this.SelectedLibraryFolder;

            if (dlg.ShowDialog(this.Handle, false) == true)
            {
                ServiceRegistry.SettingsService.Default.AddLibrary("Library", new JALRITECLibrary(dlg.ResultPath));
                LoadLibraryFolders();

                // Now select the new folder
                this.SelectedLibraryFolder = dlg.ResultPath;
            }
        }

        /// <summary>
        /// Returning without setting DialogResult keeps the dialog open so the user can correct the
        /// input. The library is checked first, so only one warning is shown at a time.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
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

        /// <summary>
        /// The box is read-only, so its button is the only way to change this column. If the
        /// mapping dialog is cancelled, the text is left unchanged. The two handlers below follow
        /// the same pattern.
        /// </summary>
        private void txtLantatraPlayId_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (CatapultLANTATRAColumnMappingForm.TryGetMapping(out var columnName))
            {
                txtLantatraPlayId.Text = columnName;
            }
        }

        private void txtLantatraGameSeason_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (CatapultLANTATRAColumnMappingForm.TryGetMapping(out var columnName))
            {
                txtLantatraGameSeason.Text = columnName;
            }
        }

        private void txtLantatraWeek_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (CatapultLANTATRAColumnMappingForm.TryGetMapping(out var columnName))
            {
                txtLantatraWeek.Text = columnName;
            }
        }

        /// <summary>
        /// Keeps the custom folder box usable only while the Custom item is selected.
        /// </summary>
        private void rgFolderStructure_Properties_EditValueChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            this.txtCustomFolder.Enabled = this.CustomSelected;
        }

        /// <summary>
        /// FilterIndex counts from 1, so 2 preselects the LANTATRA filter. A file that fails to
        /// read shows an error and leaves the controls unchanged.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            using (var dlg = new System.Windows.Forms.OpenFileDialog())
            {
                dlg.DefaultExt = "jalritec.lantatra";
                dlg.Filter = "All Files|*.*|JALRITEC LANTATRA Settings Files|*.jalritec.lantatra";
                dlg.FilterIndex = 2;
                dlg.Title = "Select LANTATRA Settings File";

                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                try
                {
                    var imported = CatapultLANTATRASettingsFile.FromFile(dlg.FileName);
                    // A null result means the file parsed but held no LANTATRA settings.
                    if (imported == null)
                    {
                        ServiceRegistry.MessageService.HandleWarning("That file does not contain LANTATRA settings.  Please select a JALRITEC LANTATRA Settings file.");
                        return;
                    }

                    // Values are applied field by field, so an exception part way through leaves
                    // the earlier fields already overwritten.
                    this.SubFolder = imported.SubFolder;
                    this.CustomFolderName = imported.CustomFolderName;
                    this.SearchLibrary = imported.SearchLibrary;
                    this.UseMirror = imported.UseMirrorEngine;
                    this.LANTATRAPlayId = imported.LANTATRAPlayId;
                    this.LANTATRAGameSeason = imported.LANTATRAGameSeason;
                    this.LANTATRAWeek = imported.LANTATRAWeek;

                    // The library is changed only for an existing directory. An existing folder
                    // that is not in the library list still clears the selection through the
                    // setter, for example "D:\Plays" when only "C:\Plays" is listed, and OK will
                    // then ask for a library.
                    if (!string.IsNullOrWhiteSpace(imported.FileFolder) && System.IO.Directory.Exists(imported.FileFolder))
                    {
                        this.SelectedLibraryFolder = imported.FileFolder;
                    }

                    UpdateUI();
                    ServiceRegistry.AlertService.ShowSuccess("LANTATRA settings imported.  Review them and click OK to save.");
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Failed to import LANTATRA settings.", ex);
                }
            }
        }

        /// <summary>
        /// Exports what the controls show now, including edits not yet saved, without the checks
        /// that OK runs, so FileFolder may be null.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            using (var dlg = new System.Windows.Forms.SaveFileDialog())
            {
                // Automatic extension adding is turned off because the extension has two parts;
                // EnsureSingleExtension appends "jalritec.lantatra" itself.
                dlg.AddExtension = false;
                dlg.FileName = "Catapult LANTATRA Settings";
                dlg.Filter = "All Files|*.*|JALRITEC LANTATRA Settings Files|*.jalritec.lantatra";
                dlg.FilterIndex = 2;
                dlg.Title = "Export LANTATRA Settings to File";

                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                try
                {
                    // If the user types "Team.jalritec.lantatra", this is expected to add nothing
                    // more. If the user types "Team", the extension is added.
                    var filePath = FileHelper.EnsureSingleExtension(dlg.FileName, "jalritec.lantatra");
                    var toExport = new CatapultLANTATRASettingsFile
                    {
                        Partner = "Catapult",
                        FileFolder = this.SelectedLibraryFolder,
                        SubFolder = this.SubFolder,
                        CustomFolderName = this.CustomFolderName,
                        SearchLibrary = this.SearchLibrary,
                        UseMirrorEngine = this.UseMirror,
                        LANTATRAPlayId = this.LANTATRAPlayId,
                        LANTATRAGameSeason = this.LANTATRAGameSeason,
                        LANTATRAWeek = this.LANTATRAWeek,
                    };
                    CatapultLANTATRASettingsFile.ToFile(filePath, toExport);
                    ServiceRegistry.AlertService.ShowSuccess("LANTATRA settings exported successfully.");
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Failed to export LANTATRA settings.", ex);
                }
            }
        }

        #endregion

    }
}
