using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Activity;

namespace MileNor.Core.Forms
{
    partial class InstallUpdateForm
    {
        #region Constants

        private const int NotesPadding = 24;

        #endregion Constants

        #region Fields

        private readonly SimpleButton btnReleaseNotes;
        private string url;

        #endregion Fields

        #region Constructors

        private InstallUpdateForm()
        {
            InitializeComponent();

            recReleaseNotes.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;

            recReleaseNotes.Views.SimpleView.Padding = new DevExpress.Portable.PortablePadding(
                NotesPadding,
                NotesPadding,
                NotesPadding,
                NotesPadding
            );

            recReleaseNotes.ReadOnly = true;

            btnReleaseNotes = new SimpleButton()
            {
                Text = "Release Notes",
                Location = new System.Drawing.Point(12, btnCancel.Top),
                Size = new System.Drawing.Size(110, btnCancel.Height),
                Anchor = AnchorStyles.Top | AnchorStyles.Left,
                Visible = false
            };

            btnReleaseNotes.Click += (sender, e) => OpenUrl();
            chkShowWhenVersionIsAvailable.VisibleChanged += (sender, e) => btnReleaseNotes.Left = chkShowWhenVersionIsAvailable.Visible ? chkShowWhenVersionIsAvailable.Right + 12 : chkShowWhenVersionIsAvailable.Left;
            panelControlFooter.Controls.Add(btnReleaseNotes);
        }

        #endregion Constructors

        #region Methods

        private void ShowNotes(DownloadLink release)
        {
            recReleaseNotes.RtfText = release.GetReleaseNotesAsRTF();
            url = release.GetUrls().FirstOrDefault();
            if (!string.IsNullOrEmpty(url))
            {
                btnReleaseNotes.Visible = true;
                btnReleaseNotes.Left = chkShowWhenVersionIsAvailable.Visible ? chkShowWhenVersionIsAvailable.Right + 12 : chkShowWhenVersionIsAvailable.Left;
            }
        }

        private void OpenUrl()
        {
            try
            {
                ServiceRegistry.WindowService.OpenBrowserWindow(url);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("The release notes link could not be opened.", ex, null, false);
            }
        }

        #endregion Methods

        #region Properties

        public bool ShowWhenNewVersionIsAvailable
        {
            get { return chkShowWhenVersionIsAvailable.Checked; }
            set { chkShowWhenVersionIsAvailable.Checked = value; }
        }

        #endregion Properties

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallUpdateForm));
            this.btnInstall = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
            this.recReleaseNotes = new DevExpress.XtraRichEdit.RichEditControl();
            this.panelControlFooter = new DevExpress.XtraEditors.PanelControl();
            this.chkShowWhenVersionIsAvailable = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            this.panelControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).BeginInit();
            this.panelControlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowWhenVersionIsAvailable.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnInstall
            // 
            this.btnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInstall.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnInstall.Location = new System.Drawing.Point(496, 11);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(145, 23);
            this.btnInstall.TabIndex = 0;
            this.btnInstall.Text = "Download New Version";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(415, 11);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // panelControlMain
            // 
            this.panelControlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlMain.Controls.Add(this.recReleaseNotes);
            this.panelControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlMain.Location = new System.Drawing.Point(0, 0);
            this.panelControlMain.Name = "panelControlMain";
            this.panelControlMain.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.panelControlMain.Size = new System.Drawing.Size(653, 470);
            this.panelControlMain.TabIndex = 2;
            // 
            // recReleaseNotes
            // 
            this.recReleaseNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recReleaseNotes.Location = new System.Drawing.Point(10, 0);
            this.recReleaseNotes.Name = "recReleaseNotes";
            this.recReleaseNotes.Options.Behavior.ShowPopupMenu = DevExpress.XtraRichEdit.DocumentCapability.Disabled;
            this.recReleaseNotes.Options.DocumentSaveOptions.CurrentFormat = DevExpress.XtraRichEdit.DocumentFormat.PlainText;
            this.recReleaseNotes.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.recReleaseNotes.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.recReleaseNotes.Size = new System.Drawing.Size(633, 470);
            this.recReleaseNotes.TabIndex = 0;
            // 
            // panelControlFooter
            // 
            this.panelControlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlFooter.Controls.Add(this.chkShowWhenVersionIsAvailable);
            this.panelControlFooter.Controls.Add(this.btnCancel);
            this.panelControlFooter.Controls.Add(this.btnInstall);
            this.panelControlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControlFooter.Location = new System.Drawing.Point(0, 470);
            this.panelControlFooter.Name = "panelControlFooter";
            this.panelControlFooter.Size = new System.Drawing.Size(653, 46);
            this.panelControlFooter.TabIndex = 3;
            // 
            // chkShowWhenVersionIsAvailable
            // 
            this.chkShowWhenVersionIsAvailable.Location = new System.Drawing.Point(12, 13);
            this.chkShowWhenVersionIsAvailable.Name = "chkShowWhenVersionIsAvailable";
            this.chkShowWhenVersionIsAvailable.Properties.Caption = "Show when new version is available";
            this.chkShowWhenVersionIsAvailable.Size = new System.Drawing.Size(232, 20);
            this.chkShowWhenVersionIsAvailable.TabIndex = 2;
            // 
            // InstallUpdateForm
            // 
            this.AcceptButton = this.btnInstall;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(653, 516);
            this.Controls.Add(this.panelControlMain);
            this.Controls.Add(this.panelControlFooter);
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("InstallUpdateForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallUpdateForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Download Latest Update";
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.panelControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).EndInit();
            this.panelControlFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkShowWhenVersionIsAvailable.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnInstall;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private PanelControl panelControlMain;
        private PanelControl panelControlFooter;
        private DevExpress.XtraRichEdit.RichEditControl recReleaseNotes;
        private CheckEdit chkShowWhenVersionIsAvailable;
    }
}
