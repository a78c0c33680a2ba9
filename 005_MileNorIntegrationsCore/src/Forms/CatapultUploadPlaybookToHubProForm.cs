/*
 * Shows a modal dialog that gathers the choices for sending a playbook to Hub Pro: the destination
 * folder, a new list name, the template transform, the export range and two naming toggles.
 * TryGetUploadInfo sets the page count, video row count and starting folder, then shows the form
 * and, on OK, copies the control values into a HubProUploadOptions. OnLoad fills in a suggested
 * name, loads the naming toggles from the registered ICatapultSettings and refreshes the labels.
 * Tree selections and name edits keep the Upload button's enabled state current, and
 * btnUpload_Click checks every input before closing with OK.
 */
using MileNor.Core;
using System;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Interfaces;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;

namespace MileNor.Integrations.Core.Forms
{
    public class CatapultUploadPlaybookToHubProForm : XtraForm
    {
        /// <summary>
        /// Destination folder; null means none is chosen, which keeps Upload disabled and makes
        /// btnUpload_Click refuse.
        /// </summary>
        private FolderDataCatapult _folder;
        /// <summary>
        /// Used as the upper bound for TryGetRange and in the summary text; zero keeps Upload
        /// disabled.
        /// </summary>
        private int _pageCount;
        private int _videoRowCount;
        /// <summary>
        /// Assigned only by TryGetRange in btnUpload_Click, then copied into ExportRange.
        /// </summary>
        private int[] _range;
        /// <summary>
        /// Shared object from the settings service; SaveNamingSettings writes the two toggles back
        /// into it.
        /// </summary>
        private CatapultSettings _settings;

        private GroupControl grpDestination;
        private CatapultTreeListControl catapultTreeListControl;
        private LabelControl lblFolderCaption;
        private LabelControl lblFolderChosen;
        private LabelControl lblNameCaption;
        private TextEdit txtNewListName;
        private MileNor.Playbook.Core.Controls.TemplateTransformSelectorControl templateTransformSelectorControl;
        private CheckEdit chkUsePageName;
        private LabelControl lblUsePageNameHint;
        private CheckEdit chkPrefixNumber;
        private LabelControl lblPrefixNumberHint;
        private LabelControl lblSummary;
        private SimpleButton btnCancel;
        private SimpleButton btnUpload;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Private, so the form is only built through TryGetUploadInfo, which sets the fields
        /// before ShowDialog runs OnLoad.
        /// </summary>
        private CatapultUploadPlaybookToHubProForm()
        {
            InitializeComponent();
        }

        // Returns false if the user cancels out of the dialog.
        internal static bool TryGetUploadInfo(FolderDataCatapult currentFolder, string editName, int pageCount,
                                              int videoRowCount, out HubProUploadOptions options)
        {
            options = null;
            using (var frm = new CatapultUploadPlaybookToHubProForm())
            {
                frm._pageCount = pageCount;
                frm._videoRowCount = videoRowCount;

                // Hub Pro can't upload straight into a play list, so only a real folder is usable here.
                frm._folder = currentFolder is {HasPlays: false} ? currentFolder : null;

                // The fields above must be set before this call, because OnLoad reads them when
                // the dialog opens.
                if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return false;

                // Reads the controls after the dialog closes but before the using block disposes
                // the form. ListName is trimmed here; validation only rejected whitespace, so the
                // trimmed name is not empty.
                options = new HubProUploadOptions
                {
                    EditName = editName,
                    ListName = frm.txtNewListName.Text.Trim(),
                    FolderId = frm._folder?.Id,
                    FolderName = frm._folder?.Name,
                    TransformTemplate = frm.templateTransformSelectorControl.TransformTemplate,
                    TransformTemplateFilepath = frm.templateTransformSelectorControl.SelectedTemplate?.FilePath,
                    FlipDrawing = frm.templateTransformSelectorControl.FlipLOS,
                    ExportRange = frm._range,
                    UsePageNames = frm.chkUsePageName.Checked,
                    PrefixNumber = frm.chkPrefixNumber.Checked,
                };
                return true;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skips service lookups and folder selection when the form is hosted by the designer.
            if (DesignMode)
                return;

            // The selection is made first so that UpdateFolder below can read
            // catapultTreeListControl.CurrentPath for it.
            if (_folder != null)
                catapultTreeListControl.SelectFolder(_folder);

            txtNewListName.Text = SuggestedListName();

            LoadNamingSettings();
            UpdateFolder();
            UpdateSummary();
            UpdateUI();
        }

        private void catapultTreeListControl_FolderSelected(
            object sender, CatapultTreeListControl.FolderSelectedEventArgs e)
        {
            _folder = e.Folder;
            UpdateFolder();
            UpdateUI();
        }

        private void txtNewListName_EditValueChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void LoadNamingSettings()
        {
            var service = ServiceRegistry.Get<ICatapultSettings>();
            // Creates default settings when none are stored, so _settings is never null after this
            // method.
            if (service.CatapultSettings == null)
                service.CatapultSettings = new CatapultSettings();

            _settings = service.CatapultSettings;

            var isVisio = AddInSettings.OfficeType == "vis";

            // The option names the Visio page name, which the slide add-in has no equivalent of, so
            // PowerPoint gets a slide flavoured reading of the same toggle.
            chkUsePageName.Properties.Caption = isVisio ? "Use Page Name for Name" : "Slide Notes Text for Name";
            lblUsePageNameHint.Text = isVisio
                ? "Your page name becomes the row name in Hub Pro"
                : "Your slide note becomes the row name in Hub Pro";
            chkPrefixNumber.Properties.Caption = isVisio ? "Prefix Page No" : "Prefix Slide No";
            lblPrefixNumberHint.Text = isVisio
                ? "This will add a page position prior to the name, ex: 1 - Doubles, 2 - Trips"
                : "This will add a slide position prior to the name, ex: 1 - Doubles, 2 - Trips";

            // Seeded from stored settings; they are written back only on a successful Upload, so
            // Cancel discards toggle changes.
            chkUsePageName.Checked = _settings.HubProUsePageNames;
            chkPrefixNumber.Checked = _settings.HubProPrefixNumber;
        }

        private void SaveNamingSettings()
        {
            if (_settings == null)
                return;

            _settings.HubProUsePageNames = chkUsePageName.Checked;
            _settings.HubProPrefixNumber = chkPrefixNumber.Checked;
            _settings.Save();
        }

        private void UpdateFolder()
        {
            // A null folder shows the same prompt that btnUpload_Click gives as a warning.
            lblFolderChosen.Text = _folder == null
                ? "Pick the folder the new list should sit in."
                : catapultTreeListControl.CurrentPath;
        }

        /// <summary>
        /// Uses the active playbook file name without its extension, so "Week3.vsdx" gives "Week3".
        /// With no controller or a blank name it falls back to "MileNor " plus today's date as
        /// MM.dd.yyyy.
        /// </summary>
        private string SuggestedListName()
        {
            string name = null;
            if (ServiceRegistry.TryGet<IPlaybookController>(out var playbook))
                name = System.IO.Path.GetFileNameWithoutExtension(playbook.ActiveFilename);

            return string.IsNullOrWhiteSpace(name) ? $"MileNor {DateTime.Now:MM.dd.yyyy}" : name;
        }

        private void UpdateUI()
        {
            // All three conditions must hold; for example, a playbook with zero pages never
            // enables Upload, whatever else is filled in.
            btnUpload.Enabled = _folder != null
                && !string.IsNullOrWhiteSpace(txtNewListName.Text)
                && _pageCount > 0;
        }

        private void UpdateSummary()
        {
            // With 3 pages and 1 video row this produces "3 plays will be sent, in playbook order.
            // 1 of them is a video play and keeps its place in the list. Hub Pro finds…".
            string plays = _pageCount == 1 ? "1 play" : $"{_pageCount} plays";
            string message = plays + " will be sent, in playbook order.";

            if (_videoRowCount > 0)
            {
                string ofWhichVideos = _videoRowCount == 1
                    ? "1 of them is a video play and keeps its place in the list"
                    : $"{_videoRowCount} of them are video plays and keep their places in the list";
                message += $" {ofWhichVideos}. Hub Pro finds the video in your Catapult workspace, " +
                           "so nothing is uploaded twice.";
            }

            lblSummary.Text = message;
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // The folder and name checks repeat UpdateUI's conditions here, so the dialog cannot
            // close with OK without them.
            if (_folder == null)
            {
                XtraMessageBox.Show(this, "Pick the folder the new list should sit in.", "No Folder",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            if (string.IsNullOrWhiteSpace(txtNewListName.Text))
            {
                XtraMessageBox.Show(this, "Give the new list a name.", "No Name",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // Parses the selector's range against _pageCount; on failure the dialog stays open.
            if (!templateTransformSelectorControl.TryGetRange(_pageCount, out _range))
            {
                XtraMessageBox.Show(this, "Invalid range, please check the range and try again.", "Invalid range",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // Asking for a transform without choosing a template would leave
            // TransformTemplateFilepath null in the options.
            if (templateTransformSelectorControl.TransformTemplate && templateTransformSelectorControl.SelectedTemplate == null)
            {
                XtraMessageBox.Show(this, "A valid template must be selected to transform the playbook.", "Template Required",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // Saves before setting OK, so the stored toggles match the values TryGetUploadInfo
            // returns.
            SaveNamingSettings();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires FolderSelected, EditValueChanged and Click. The tree hides
        /// play lists, and Cancel closes with DialogResult.Cancel, so TryGetUploadInfo returns
        /// false.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CatapultUploadPlaybookToHubProForm));
            grpDestination = new GroupControl();
            catapultTreeListControl = new CatapultTreeListControl();
            lblFolderCaption = new LabelControl();
            lblFolderChosen = new LabelControl();
            lblNameCaption = new LabelControl();
            txtNewListName = new TextEdit();
            templateTransformSelectorControl = new MileNor.Playbook.Core.Controls.TemplateTransformSelectorControl();
            chkUsePageName = new CheckEdit();
            lblUsePageNameHint = new LabelControl();
            chkPrefixNumber = new CheckEdit();
            lblPrefixNumberHint = new LabelControl();
            lblSummary = new LabelControl();
            btnCancel = new SimpleButton();
            btnUpload = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)grpDestination).BeginInit();
            grpDestination.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtNewListName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkUsePageName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkPrefixNumber.Properties).BeginInit();
            SuspendLayout();
            //
            // grpDestination
            //
            grpDestination.Controls.Add(catapultTreeListControl);
            grpDestination.Controls.Add(lblFolderCaption);
            grpDestination.Controls.Add(lblFolderChosen);
            grpDestination.Controls.Add(lblNameCaption);
            grpDestination.Controls.Add(txtNewListName);
            grpDestination.Location = new System.Drawing.Point(12, 12);
            grpDestination.Name = "grpDestination";
            grpDestination.Size = new System.Drawing.Size(481, 290);
            grpDestination.TabIndex = 0;
            grpDestination.Text = "Select folder to upload your playbook to...";
            //
            // catapultTreeListControl
            //
            catapultTreeListControl.Location = new System.Drawing.Point(10, 31);
            catapultTreeListControl.Name = "catapultTreeListControl";
            catapultTreeListControl.ShowPlayLists = false;
            catapultTreeListControl.Size = new System.Drawing.Size(228, 247);
            catapultTreeListControl.TabIndex = 0;
            catapultTreeListControl.FolderSelected += catapultTreeListControl_FolderSelected;
            //
            // lblFolderCaption
            //
            lblFolderCaption.Location = new System.Drawing.Point(248, 35);
            lblFolderCaption.Name = "lblFolderCaption";
            lblFolderCaption.Size = new System.Drawing.Size(67, 13);
            lblFolderCaption.TabIndex = 1;
            lblFolderCaption.Text = "Chosen folder";
            //
            // lblFolderChosen
            //
            lblFolderChosen.Appearance.Options.UseTextOptions = true;
            lblFolderChosen.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            lblFolderChosen.AutoSizeMode = LabelAutoSizeMode.None;
            lblFolderChosen.Location = new System.Drawing.Point(248, 53);
            lblFolderChosen.Name = "lblFolderChosen";
            lblFolderChosen.Size = new System.Drawing.Size(217, 44);
            lblFolderChosen.TabIndex = 2;
            //
            // lblNameCaption
            //
            lblNameCaption.Location = new System.Drawing.Point(248, 107);
            lblNameCaption.Name = "lblNameCaption";
            lblNameCaption.Size = new System.Drawing.Size(66, 13);
            lblNameCaption.TabIndex = 3;
            lblNameCaption.Text = "New list name";
            //
            // txtNewListName
            //
            txtNewListName.Location = new System.Drawing.Point(248, 125);
            txtNewListName.Name = "txtNewListName";
            txtNewListName.Size = new System.Drawing.Size(217, 20);
            txtNewListName.TabIndex = 4;
            txtNewListName.EditValueChanged += txtNewListName_EditValueChanged;
            //
            // templateTransformSelectorControl
            //
            templateTransformSelectorControl.Location = new System.Drawing.Point(12, 312);
            templateTransformSelectorControl.Name = "templateTransformSelectorControl";
            templateTransformSelectorControl.Size = new System.Drawing.Size(481, 182);
            templateTransformSelectorControl.TabIndex = 1;
            //
            // chkUsePageName
            //
            chkUsePageName.Location = new System.Drawing.Point(22, 500);
            chkUsePageName.Name = "chkUsePageName";
            chkUsePageName.Properties.Caption = "Use Page Name for Name";
            chkUsePageName.Size = new System.Drawing.Size(300, 20);
            chkUsePageName.TabIndex = 0;
            //
            // lblUsePageNameHint
            //
            lblUsePageNameHint.Location = new System.Drawing.Point(40, 520);
            lblUsePageNameHint.Name = "lblUsePageNameHint";
            lblUsePageNameHint.Size = new System.Drawing.Size(244, 13);
            lblUsePageNameHint.TabIndex = 1;
            lblUsePageNameHint.Text = "Your page name becomes the row name in Hub Pro";
            //
            // chkPrefixNumber
            //
            chkPrefixNumber.Location = new System.Drawing.Point(22, 544);
            chkPrefixNumber.Name = "chkPrefixNumber";
            chkPrefixNumber.Properties.Caption = "Prefix Page No";
            chkPrefixNumber.Size = new System.Drawing.Size(300, 20);
            chkPrefixNumber.TabIndex = 2;
            //
            // lblPrefixNumberHint
            //
            lblPrefixNumberHint.Location = new System.Drawing.Point(40, 566);
            lblPrefixNumberHint.Name = "lblPrefixNumberHint";
            lblPrefixNumberHint.Size = new System.Drawing.Size(345, 13);
            lblPrefixNumberHint.TabIndex = 3;
            lblPrefixNumberHint.Text = "This will add a page position prior to the name, ex: 1 - Doubles, 2 - Trips";
            //
            // lblSummary
            //
            lblSummary.Appearance.Options.UseTextOptions = true;
            lblSummary.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            lblSummary.AutoSizeMode = LabelAutoSizeMode.None;
            lblSummary.Location = new System.Drawing.Point(12, 614);
            lblSummary.Name = "lblSummary";
            lblSummary.Size = new System.Drawing.Size(481, 42);
            lblSummary.TabIndex = 3;
            //
            // btnCancel
            //
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(337, 673);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            //
            // btnUpload
            //
            btnUpload.Location = new System.Drawing.Point(418, 673);
            btnUpload.Name = "btnUpload";
            btnUpload.Size = new System.Drawing.Size(75, 23);
            btnUpload.TabIndex = 4;
            btnUpload.Text = "Upload";
            btnUpload.Click += btnUpload_Click;
            //
            // CatapultUploadPlaybookToHubProForm
            //
            AcceptButton = btnUpload;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(505, 712);
            Controls.Add(chkUsePageName);
            Controls.Add(lblUsePageNameHint);
            Controls.Add(btnUpload);
            Controls.Add(chkPrefixNumber);
            Controls.Add(btnCancel);
            Controls.Add(lblPrefixNumberHint);
            Controls.Add(lblSummary);
            Controls.Add(templateTransformSelectorControl);
            Controls.Add(grpDestination);
            IconOptions.Image = (System.Drawing.Image)resources.GetObject("CatapultUploadPlaybookToHubProForm.IconOptions.Image");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CatapultUploadPlaybookToHubProForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Upload Playbook to Hub Pro";
            ((System.ComponentModel.ISupportInitialize)grpDestination).EndInit();
            grpDestination.ResumeLayout(false);
            grpDestination.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txtNewListName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkUsePageName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkPrefixNumber.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
