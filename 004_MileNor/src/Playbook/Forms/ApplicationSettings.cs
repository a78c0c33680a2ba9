/*
 * Shows the add-in's settings dialog: OnLoad copies each value from the shared IPlaybookSettings
 * object into a control through a small property, and btnOk_Click reads the same properties back,
 * writes every field and calls Save, while Cancel closes without writing. The constructor picks
 * the Visio or PowerPoint layout from AddInSettings.OfficeType before loading. The stencil list is
 * filled only the first time the Visio tab is selected, and _availableStencils records whether
 * that happened. The Play Index tab shows the state of the host's index service and runs refresh
 * or rebuild asynchronously, with a counter and a UI-thread hop keeping its buttons consistent
 * while work runs.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Services;
using MileNor.Playbook.Core.Controls;
using MileNor.Playbook.Interfaces;
using MileNor.Shared.Extensions;
using MileNor.Visio.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MileNor.Playbook.Forms
{
    public partial class ApplicationSettings : XtraForm
    {
        /// <summary>
        /// Read into the controls in OnLoad and written back, then saved, only in btnOk_Click.
        /// </summary>
        private readonly IPlaybookSettings _settings = ServiceRegistry.Get<IPlaybookSettings>();
        /// <summary>
        /// Decides whether the play-id checkbox is shown and caps what its setter can store.
        /// </summary>
        private readonly bool _hasLantatra = ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.JALRITECFindAndFilter);
        /// <summary>
        /// Decides whether the Play Index tab is shown and whether LoadPlayIndexTab runs at all.
        /// </summary>
        private readonly bool _hasAiPlaybook = ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.PQDAIPlaybook);
        /// <summary>
        /// Null until the Visio tab is first selected; btnOk_Click uses this to decide whether the
        /// stencil selection is written back.
        /// </summary>
        private List<StencilFile> _availableStencils = null;

        /// <summary>
        /// Runs before OnLoad, so the captions and enabled states set here are in place when the
        /// saved values are loaded.
        /// </summary>
        public ApplicationSettings()
        {
            InitializeComponent();

            switch (AddInSettings.OfficeType)
            {
                // Any office type other than "ppt" lands here and gets the Visio layout; Items[1]
                // is the radio item with value 3, so only its caption changes and UseNotesForTitle
                // still reads 3.
                default: //case "vis":
                    xtraTabPageVisio.PageVisible = true;
                    xtraTabPagePowerPoint.PageVisible = false;
                    cbxAddPlay.Text = "Add Drawing to Page (Play Editor)";
                    rgTitle.Properties.Items[1].Description = "Page Name";
                    if (ServiceRegistry.LicensingService.HasPlayEditorExtension)
                        cbxAddPlay.Enabled = true;
                    else
                    {
                        // Without the play-editor licence the box is disabled and cleared here;
                        // OnLoad later assigns AddPlay from the saved setting.
                        cbxAddPlay.Enabled = false;
                        AddPlay = false;
                    }
                    break;
                case "ppt":
                    xtraTabPageVisio.PageVisible = false;
                    xtraTabPagePowerPoint.PageVisible = true;
                    cbxAddPlay.Text = "Add Drawing to Slide (Play Editor)";
                    cbxAddPlay.Enabled = true;
                    // Same item as in the Visio branch, relabelled back to the designer caption.
                    rgTitle.Properties.Items[1].Description = "Slide Notes";
                    break;
            }

            // Appended after the six designer items; Alignment is stored and restored by text, so
            // its position in the list does not matter.
            cmbAlignment.Properties.Items.Add("No Resize Bottom Center");
        }

        /// <summary>
        /// Copies the saved settings into the controls; base.OnLoad runs first so Load handlers see
        /// the designer defaults.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            AlwaysOpen = _settings.AlwaysOpenPlaybook;
            Alignment = _settings.Alignment;
            // BringPlayToFront wins when both saved flags are set; with neither set the radio
            // group goes to 0, the "Default" item.
            if (_settings.BringPlayToFront)
                BringPlayToFront = true;
            else if (_settings.SendPlayToBack)
                SendPlayToBack = true;
            else
                None = true;

            // The setter also clears the value when the licence lacks the extension.
            ExcludeLANTATRAPlayIdFromTitle = _settings.ExcludeFileNamePlayIdFromTitle;

            // Title priority is title style, then notes, then filename; if UseFileNameForTitle is
            // false its setter selects 1, "Drawing Title".
            if (_settings.UsePlayTitleStyle)
            {
                UsePlayTitleStyle = true;
            }
            else if (_settings.UseNotesForTitle)
            {
                UseNotesForTitle = true;
            }
            else
            {
                UseFileNameForTitle = _settings.UseFileNameForTitle;
            }

            themeSettingsControl.SelectedColor = _settings.PalletColor;
            themeSettingsControl.UserLogo = _settings.UserLogo;
            ShowPreviewPanel = _settings.ShowPreviewPanel;
            // AddPlay is assigned here even when the constructor disabled its box.
            AddPlay = _settings.AddToNewPage;

            VisioLegacy = _settings.UseLegacy;
            DoNotResizeFont = _settings.DoNotResizeFont;
            Normalize = _settings.NormalizeForeignVisio;
            ConvertTo2D = _settings.ShapesTo2D;
            ExcludeBackground = _settings.VisioExcludeBackground;
            ExcludeBoundingBox = _settings.ExcludeBoundingBox;

            // Hidden rather than disabled, so unlicensed users never see the option.
            chkExcludeLANTATRAPlayId.Visible = _hasLantatra;

            OverrideBackground = _settings.OverrideBackgroundImage;
            OverrideBackgroundPath = _settings.OverrideBackgroundImagePath;
            // Needed because assigning an unchanged Checked value does not raise CheckedChanged,
            // and the designer leaves the box enabled.
            txtBackground.Enabled = OverrideBackground;

            // Syncs the Visio enabled states for the same reason: cbxVisioLegacy_CheckedChanged
            // only runs when the value actually changes.
            UpdateUI();

            // The Play Index tab is shown only with the AI Playbook extension.
            xtraTabPagePlayIndex.PageVisible = _hasAiPlaybook;
            if (_hasAiPlaybook)
                LoadPlayIndexTab();
        }

        /// <summary>
        /// Runs on every close, OK or Cancel, so the status control stops following the index once
        /// the dialog is gone.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Release the status control's hold on the index.
            playIndexStatus.Detach();

            base.OnFormClosed(e);
        }

        private bool AlwaysOpen
        {
            get => this.cbxAlwaysOpen.Checked;
            set => this.cbxAlwaysOpen.Checked = value;
        }

        public string Alignment
        {
            get => this.cmbAlignment.Text;
            set => this.cmbAlignment.Text = value;
        }

        private bool None
        {
            // The getters cast EditValue to int, so only the integer item values set in the
            // designer may be assigned.
            get => (int)this.rgOrder.EditValue == 0;
            // The value argument is ignored; any assignment selects 0.
            set => this.rgOrder.EditValue = 0;
        }
        private bool BringPlayToFront
        {
            get => (int)this.rgOrder.EditValue == 1;
            // Assigning false resets to 0 even when "Send To Back" was selected, so call only one
            // of these order setters.
            set => this.rgOrder.EditValue = value ? 1 : 0;
        }
        private bool SendPlayToBack
        {
            get => (int)this.rgOrder.EditValue == -1;
            set => this.rgOrder.EditValue = value ? -1 : 0;
        }

        private bool UseFileNameForTitle
        {
            get => (int)this.rgTitle.EditValue == 0;
            // False selects 1, "Drawing Title", not another of the four items.
            set => this.rgTitle.EditValue = value ? 0 : 1;
        }

        private bool ExcludeLANTATRAPlayIdFromTitle
        {
            get => this.chkExcludeLANTATRAPlayId.Checked;
            // The box can only be checked when the licence includes the LANTATRA extension.
            set => this.chkExcludeLANTATRAPlayId.Checked = value && _hasLantatra;
        }

        private bool UseNotesForTitle
        {
            get => (int)this.rgTitle.EditValue == 3;
            // False falls back to 0, the filename item, as does UsePlayTitleStyle.
            set => this.rgTitle.EditValue = value ? 3 : 0;
        }

        private bool UsePlayTitleStyle
        {
            get => (int)this.rgTitle.EditValue == 2;
            set => this.rgTitle.EditValue = value ? 2 : 0;
        }

        private bool AddPlay
        {
            get => this.cbxAddPlay.Checked;
            set => this.cbxAddPlay.Checked = value;
        }

        private bool VisioLegacy
        {
            get => cbxVisioLegacy.Checked;
            set => cbxVisioLegacy.Checked = value;
        }

        private bool DoNotResizeFont
        {
            get => chkDoNotResizeFont.Checked;
            set => chkDoNotResizeFont.Checked = value;
        }

        private bool Normalize
        {
            get => chkNormalize.Checked;
            set => chkNormalize.Checked = value;
        }

        private bool OverrideBackground
        {
            get => chkOverrideBackground.Checked;
            set => chkOverrideBackground.Checked = value;
        }

        private string OverrideBackgroundPath
        {
            get => txtBackground.Text;
            set => txtBackground.Text = value;
        }

        private bool ConvertTo2D
        {
            get => chkConvertTo2D.Checked;
            set => chkConvertTo2D.Checked = value;
        }

        /// <summary>
        /// Backed by two checkboxes, one on the Visio tab and one on the PowerPoint tab; the setter
        /// writes both and their CheckedChanged handlers copy each to the other.
        /// </summary>
        private bool ExcludeBackground
        {
            get => chkExcludeBackground.Checked;
            set
            {
                chkExcludeBackground.Checked = value;
                chkExcludeBackgroundVisio.Checked = value;
            }
        }

        private bool ExcludeBoundingBox
        {
            get => chkExcludeBoundingBox.Checked;
            set => chkExcludeBoundingBox.Checked = value;
        }

        private bool ShowPreviewPanel
        {
            get => chkShowPreviewPanel.Checked;
            set => chkShowPreviewPanel.Checked = value;
        }

        private List<string> SelectedStencils
        {
            // Collects the file path of every checked item whose value is a StencilFile with a
            // non-empty path; items without a path are skipped.
            get
            {
                var result = new List<string>();
                foreach (CheckedListBoxItem item in chlbxStencils.CheckedItems)
                {
                    if (item?.Value is StencilFile stencilFile && !string.IsNullOrEmpty(stencilFile.FilePath))
                        result.Add(stencilFile.FilePath);
                }
                return result;
            }
        }

        /// <summary>
        /// Shows a wait cursor while the form is built; the dialog is disposed as soon as it
        /// closes, so callers get only the result.
        /// </summary>
        public static DialogResult ShowSettingsDialog(ApplicationSettingsTab tab = ApplicationSettingsTab.Default)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            using (var settings = new ApplicationSettings())
            {
                // Selected before ShowDialog, so OnLoad's PageVisible call applies to the page
                // already chosen.
                if (tab == ApplicationSettingsTab.PlayIndex)
                    settings.xtraTabControl.SelectedTabPage = settings.xtraTabPagePlayIndex;

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return settings.ShowDialog();
            }
        }

        /// <summary>
        /// The only place settings are written; Cancel carries DialogResult.Cancel and bypasses
        /// this handler entirely.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Validate background file if override is enabled
            if (AddInSettings.OfficeType == "ppt" && OverrideBackground)
            {
                // Returns without closing, so the user can correct the path while keeping every
                // other edit.
                if (string.IsNullOrWhiteSpace(OverrideBackgroundPath) || !File.Exists(OverrideBackgroundPath))
                {
                    MessageBox.Show("Please enter a valid background file.", "Invalid Background File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            _settings.AlwaysOpenPlaybook = AlwaysOpen;
            _settings.Alignment = Alignment;
            // Both come from one radio value, so at most one of them is true; "Default" stores
            // both false.
            _settings.BringPlayToFront = BringPlayToFront;
            _settings.SendPlayToBack = SendPlayToBack;

            // Also derived from the one title radio value, so at most one of the three title flags
            // is stored as true.
            _settings.UseFileNameForTitle = UseFileNameForTitle;
            _settings.ExcludeFileNamePlayIdFromTitle = ExcludeLANTATRAPlayIdFromTitle;

            _settings.UsePlayTitleStyle = UsePlayTitleStyle;

            _settings.UseNotesForTitle = UseNotesForTitle;
            _settings.PalletColor = themeSettingsControl.SelectedColor;
            _settings.UserLogo = themeSettingsControl.UserLogo;
            _settings.ShowPreviewPanel = ShowPreviewPanel;

            // Outside PowerPoint the override is stored off and its path emptied, whatever the
            // hidden controls hold.
            _settings.OverrideBackgroundImage = (AddInSettings.OfficeType == "ppt") ? OverrideBackground : false;
            _settings.OverrideBackgroundImagePath = ((AddInSettings.OfficeType == "ppt") && OverrideBackground) ? OverrideBackgroundPath : string.Empty;

            _settings.AddToNewPage = AddPlay;

            _settings.UseLegacy = VisioLegacy;
            _settings.DoNotResizeFont = DoNotResizeFont;
            _settings.NormalizeForeignVisio = Normalize;
            _settings.ShapesTo2D = ConvertTo2D;
            _settings.VisioExcludeBackground = ExcludeBackground;
            _settings.ExcludeBoundingBox = ExcludeBoundingBox;

            // The stencil list is only filled when the Visio tab is first opened. If it never
            // opened, the saved selection is kept as it is.
            if (_availableStencils != null)
                _settings.SelectedStencils = SelectedStencils;

            // Save runs only after every field is set, so a failed validation above leaves the
            // stored settings untouched.
            _settings.Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void rgTitle_Properties_EditValueChanged(object sender, EventArgs e)
        {
            // The play-id option applies only to filename titles, so it is disabled for the other
            // three choices.
            this.chkExcludeLANTATRAPlayId.Enabled = UseFileNameForTitle;
        }

        /// <summary>
        /// Fills the stencil list on the first switch to the Visio tab; if GetStencils throws,
        /// _availableStencils stays null and the next switch tries again.
        /// </summary>
        private void xtraTabControl_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            if (e.Page == xtraTabPageVisio && _availableStencils == null)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    chlbxStencils.DisplayMember = "Name";
                    chlbxStencils.Items.Clear();

                    _availableStencils = VisioStencilHelper.GetStencils();

                    var stencilPathsToCheck = new List<string>();

                    if (_settings.SelectedStencils != null)
                    {
                        // When no file service is registered, fileService stays null and every
                        // stored path is compared as it stands.
                        ServiceRegistry.TryGet<ILibraryFileService>(out var fileService);
                        foreach (var stencilPath in _settings.SelectedStencils.Where(x => !string.IsNullOrEmpty(x)))
                        {
                            // A stored path missing on this machine is replaced by the service's
                            // translated path only when the service reports that the file exists
                            // and returns a non-empty path.
                            if (!File.Exists(stencilPath) && fileService != null &&
                                fileService.TryFileExists(stencilPath, out var exists, out var translatedPath) &&
                                exists && !string.IsNullOrEmpty(translatedPath))
                            {
                                stencilPathsToCheck.Add(translatedPath);
                            }
                            else
                            {
                                stencilPathsToCheck.Add(stencilPath);
                            }
                        }
                    }

                    foreach (var stencil in _availableStencils)
                    {
                        // Comparison ignores case, so a stored path in upper case still checks the
                        // same stencil listed in lower case.
                        bool isChecked = stencilPathsToCheck.Any(x =>
                            string.Equals(x, stencil.FilePath, StringComparison.OrdinalIgnoreCase));

                        chlbxStencils.Items.Add(stencil, isChecked);
                    }
                }
                finally
                {
                    // In finally so the cursor resets even when loading the stencils throws.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void chkOverrideBackground_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the path box usable only while the override is on.
            txtBackground.Enabled = chkOverrideBackground.Checked;
        }

        private void buttonEdit1_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.DefaultExt = "png";
                openFileDialog.Title = "Select Background Image File";
                openFileDialog.Filter = "Image Files|*.png;*.jpg;*.jpeg;*.bmp|All Files|*.*";

                // Cancelling the picker leaves the current path unchanged.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    OverrideBackgroundPath = openFileDialog.FileName;
                }
            }
        }

        private void cbxVisioLegacy_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Legacy mode enables Normalize and Do Not Resize Font and disables the other three; with
        /// legacy off, exclude background, bounding box and 2D conversion are enabled instead.
        /// </summary>
        private void UpdateUI()
        {
            chkNormalize.Enabled = chkDoNotResizeFont.Enabled = cbxVisioLegacy.Checked;
            chkExcludeBackground.Enabled = chkExcludeBoundingBox.Enabled = chkConvertTo2D.Enabled = !cbxVisioLegacy.Checked;
        }

        private void chkExcludeBackgroundVisio_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the PowerPoint-tab box onto the Visio-tab box, so both tabs show the one
            // setting.
            chkExcludeBackground.Checked = chkExcludeBackgroundVisio.Checked;
        }

        private void chkExcludeBackground_CheckedChanged(object sender, EventArgs e)
        {
            chkExcludeBackgroundVisio.Checked = chkExcludeBackground.Checked;
        }

        #region Play Index

        /// <summary>
        /// The host's play index service, resolved once when the dialog loads; null where the host has none.
        /// </summary>
        private IPlayLibraryIndexService _playIndex;

        /// <summary>
        /// Number of refresh/rebuild runs in flight from this dialog; the actions stay disabled while
        /// any of them is running.
        /// </summary>
        private int _playIndexActions;

        /// <summary>The saved-file signature the labels were last rendered from.</summary>
        private string _playIndexFileKey;

        private void LoadPlayIndexTab()
        {
            // The service may be absent; _playIndex then stays null and the tab shows only the
            // unavailable label.
            ServiceRegistry.TryGet(out _playIndex);
            playIndexStatus.Attach(_playIndex);

            bool available = _playIndex != null;
            labelPlayIndexUnavailable.Visible = !available;
            foreach (Control detailControl in PlayIndexDetailControls())
                detailControl.Visible = available;

            // Each label sizes itself to its own text; re-run the layout whenever one changes.
            foreach (LabelControl dynamicLabel in new[] { labelIndexState, labelIndexPlays, labelIndexUpdated, labelIndexSkipped, labelIndexFile })
                dynamicLabel.SizeChanged += (s, e) => LayoutPlayIndexDetails();

            // Read once at load; the library list is not refreshed while the dialog is open.
            memoIndexLibraries.Text = LibrariesText();
            // Cleared so the first UpdatePlayIndexTab always reads the index file label.
            _playIndexFileKey = null;

            UpdatePlayIndexTab();
        }

        private IEnumerable<Control> PlayIndexDetailControls()
        {
            return new Control[]
            {
                labelIndexStateCaption, labelIndexState,
                labelIndexPlaysCaption, labelIndexPlays,
                labelIndexUpdatedCaption, labelIndexUpdated,
                labelIndexSkippedCaption, labelIndexSkipped,
                labelIndexLibrariesCaption, memoIndexLibraries,
                labelIndexFileCaption, labelIndexFile,
                labelIndexErrorCaption, labelIndexError
            };
        }

        private void playIndexStatus_StatusChanged(object sender, EventArgs e)
        {
            UpdatePlayIndexTab();
        }

        private void playIndexStatus_SizeChanged(object sender, EventArgs e)
        {
            LayoutPlayIndexDetails();
        }

        /// <summary>
        /// Refreshes the labels and buttons from the service; called on status changes and before
        /// and after every refresh or rebuild.
        /// </summary>
        private void UpdatePlayIndexTab()
        {
            // Keep late status callbacks away from a dialog that is already gone.
            if (IsDisposed)
                return;

            var index = _playIndex;
            if (index is null)
            {
                // Without a service none of the three actions can run.
                btnIndexRefresh.Enabled = btnIndexRebuild.Enabled = btnIndexOpenFolder.Enabled = false;
                LayoutPlayIndexDetails();
                return;
            }

            // Busy when the status control reports work or this dialog has its own run in flight.
            bool busy = playIndexStatus.IsBusy || _playIndexActions > 0;

            labelIndexState.Text = StateText(index.State, playIndexStatus.IsBusy);
            labelIndexPlays.Text = index.FileCount.ToString("N0");
            // A null LastBuiltUtc shows "Never"; otherwise the time is shown in local time with
            // the culture's full date and short time.
            labelIndexUpdated.Text = index.LastBuiltUtc is { } built ? built.ToLocalTime().ToString("f") : "Never";
            labelIndexSkipped.Text = $"{index.SkippedTooLong:N0} path too long, {index.SkippedContent:N0} cloud-only or over 200 MB";

            string error = index.LastError;
            bool hasError = !string.IsNullOrWhiteSpace(error);
            labelIndexError.Text = hasError ? error : string.Empty;
            labelIndexError.ToolTip = hasError ? error : null;
            labelIndexErrorCaption.Visible = labelIndexError.Visible = hasError;

            // For example "Ready|12345": the index file on disk is read again only when the state
            // or build time changes, not on every status tick.
            string fileKey = index.State + "|" + index.LastBuiltUtc?.Ticks;
            if (fileKey != _playIndexFileKey)
            {
                _playIndexFileKey = fileKey;
                labelIndexFile.Text = IndexFileText();
            }

            // Only one refresh or rebuild at a time; the folder can always be opened.
            btnIndexRefresh.Enabled = btnIndexRebuild.Enabled = !busy;
            btnIndexOpenFolder.Enabled = true;
            LayoutPlayIndexDetails();
        }

        /// <summary>
        /// The busy flag changes the text only in the Ready state.
        /// </summary>
        private static string StateText(PlayIndexState state, bool busy)
        {
            switch (state)
            {
                case PlayIndexState.Loading:  return "Loading the saved index";
                case PlayIndexState.Building: return "Building";
                case PlayIndexState.Ready:    return busy ? "Ready, refreshing" : "Ready";
                case PlayIndexState.Failed:   return "Could not be built";
                default:                      return "Not built yet";
            }
        }

        private static string LibrariesText()
        {
            try
            {
                var libraries = ServiceRegistry.SettingsService.Default.Libraries["Library"];
                if (libraries is null || libraries.Count == 0)
                    return "No play libraries are set up.";

                // One line per library as "Name  (Path)", with null entries skipped.
                return string.Join(Environment.NewLine, libraries.Where(l => l != null).Select(l => $"{l.Name}  ({l.Path})"));
            }
            catch (Exception ex)
            {
                // The tab is informational; a settings hiccup is logged and the list left blank.
                ServiceRegistry.AddInLogService?.AddError("Settings: the play library list could not be read.", ex, null);
                return string.Empty;
            }
        }

        private static string IndexDirectory()
        {
            return PlayIndexPersistence.GetIndexDirectory(ServiceRegistry.AddInEnvironment.AppLocalDataPath);
        }

        private static string IndexFileText()
        {
            try
            {
                string path = PlayIndexPersistence.GetIndexPath(ServiceRegistry.AddInEnvironment.AppLocalDataPath);
                var info = new FileInfo(path);
                // A file that does not exist yet shows "Not saved yet" instead of a size.
                return info.Exists ? $"{path} ({FormatSize(info.Length)})" : "Not saved yet";
            }
            catch (Exception ex)
            {
                ServiceRegistry.AddInLogService?.AddError("Settings: the play index file could not be read.", ex, null);
                return "Could not be read";
            }
        }

        /// <summary>
        /// For example 2048 bytes gives "2 KB", 3145728 gives "3.0 MB" and 1023 gives "1,023
        /// bytes", with separators from the current culture.
        /// </summary>
        private static string FormatSize(long bytes)
        {
            if (bytes >= 1024L * 1024) return $"{bytes / (1024.0 * 1024.0):N1} MB";
            if (bytes >= 1024L) return $"{bytes / 1024.0:N0} KB";
            return $"{bytes:N0} bytes";
        }

        /// <summary>
        /// With the status control's bottom at 46, the first row starts at 56, and a 13-pixel row
        /// moves the next one to 56+13+7 = 76.
        /// </summary>
        private void LayoutPlayIndexDetails()
        {
            // Each value sits beside its caption, or below it for the stacked rows; every row starts
            // under the taller of the two controls above it.
            int top = playIndexStatus.Bottom + 10;
            // Shares the first row's position, since only one of the unavailable label or the
            // details is visible.
            labelPlayIndexUnavailable.Top = top;

            var pairs = new[]
            {
                (caption: (Control)labelIndexStateCaption, value: (Control)labelIndexState, stacked: false),
                (caption: (Control)labelIndexPlaysCaption, value: (Control)labelIndexPlays, stacked: false),
                (caption: (Control)labelIndexUpdatedCaption, value: (Control)labelIndexUpdated, stacked: false),
                (caption: (Control)labelIndexSkippedCaption, value: (Control)labelIndexSkipped, stacked: false),
                (caption: (Control)labelIndexLibrariesCaption, value: (Control)memoIndexLibraries, stacked: true),
                (caption: (Control)labelIndexFileCaption, value: (Control)labelIndexFile, stacked: true),
                (caption: (Control)labelIndexErrorCaption, value: (Control)labelIndexError, stacked: false)
            };

            foreach (var pair in pairs)
            {
                pair.caption.Top = top;
                // Stacked rows put the value 4 pixels under its caption; the others place it
                // beside the caption at the same top.
                pair.value.Top = pair.stacked ? pair.caption.Bottom + 4 : top;
                top = Math.Max(pair.caption.Bottom, pair.value.Bottom) + 7;
            }

            // The error value is allowed two lines but never below the buttons.
            int buttonsTop = btnIndexRefresh.Top - 6;
            // With the buttons at 368 the limit is 362; an error at 260 gets 26 pixels, one pushed
            // to 352 is clamped up to 13.
            labelIndexError.Height = Math.Max(13, Math.Min(26, buttonsTop - labelIndexError.Top));
        }

        /// <summary>
        /// Does nothing when the host has no index service.
        /// </summary>
        private void btnIndexRefresh_Click(object sender, EventArgs e)
        {
            var index = _playIndex;
            if (index is null)
                return;

            RunPlayIndexAction("refreshed", () =>
            {
                // Refresh, not rebuild: only the plays that changed on disk are read again.
                index.MarkStale();

                // Show the busy state at once.
                playIndexStatus.MarkRefreshing();

                // The returned task lets RunPlayIndexAction await the build and log its failure.
                return index.EnsureBuiltAsync();
            });
        }

        private void btnIndexRebuild_Click(object sender, EventArgs e)
        {
            var index = _playIndex;
            if (index is null)
                return;

            // Rebuild is slow, so it runs only after the user answers Yes.
            if (DevExpress.XtraEditors.XtraMessageBox.Show(this,
                    "Rebuild the play index? This reads every play file again and can take several minutes.",
                    "Rebuild Play Index", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            RunPlayIndexAction("rebuilt", () => index.RebuildAsync());
        }

        /// <summary>
        /// Runs one refresh or rebuild from this dialog, keeping the actions disabled while it runs
        /// and reading the index state afresh once it has ended.
        /// </summary>
        private async void RunPlayIndexAction(string what, Func<Task> work)
        {
            // Counted before the update so the buttons disable at once.
            _playIndexActions++;
            UpdatePlayIndexTab();

            try
            {
                // Awaits on the UI context; the outcome is either ignored or logged, never shown
                // in a dialog.
                await work().ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                // Cancelled; nothing to report.
            }
            catch (ObjectDisposedException)
            {
                // The index was released while the action was running; nothing to report.
            }
            catch (Exception ex)
            {
                ServiceRegistry.AddInLogService?.AddError($"Settings: the play index could not be {what}.", ex, null);
            }
            finally
            {
                // Runs on every exit, so the status control never stays in the refreshing state
                // after a failure.
                playIndexStatus.ClearRefreshing();

                // Guard the dialog itself: the work may have outlived it.
                RunOnUiThread(() =>
                {
                    // Max keeps the counter from going below zero.
                    _playIndexActions = Math.Max(0, _playIndexActions - 1);
                    // Forces the index file label to be read again, since a run may have rewritten
                    // the file.
                    _playIndexFileKey = null;
                    UpdatePlayIndexTab();
                });
            }
        }

        /// <summary>
        /// Marshals onto the dialog's UI thread, swallowing the races where the dialog closed (or
        /// its handle never appeared) after the long-running work finished.
        /// </summary>
        private void RunOnUiThread(Action action)
        {
            // When the dialog is gone or has no handle the action is dropped, not queued.
            if (IsDisposed || Disposing || !IsHandleCreated)
                return;

            if (!InvokeRequired)
            {
                action();
                return;
            }

            try
            {
                // Checks again when the queued delegate runs, because the dialog may close between
                // queuing and running.
                BeginInvoke(new Action(() => { if (!IsDisposed && !Disposing) action(); }));
            }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        private void btnIndexOpenFolder_Click(object sender, EventArgs e)
        {
            try
            {
                string directory = IndexDirectory();
                // The folder exists only after the index has been saved once.
                if (!Directory.Exists(directory))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(this,
                        "The play index has not been saved yet, so there is no folder to open.",
                        "Play Index", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Quoted so a directory path with spaces reaches Explorer as one argument.
                System.Diagnostics.Process.Start("explorer.exe", "\"" + directory + "\"");
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user sees no message.
                ServiceRegistry.AddInLogService?.AddError("Settings: the play index folder could not be opened.", ex, null);
            }
        }

        #endregion
    }
}
