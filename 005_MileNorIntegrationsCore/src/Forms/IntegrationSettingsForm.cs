using MileNor.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Interfaces;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// A data partner's own settings: the field background used when a play has no diagram, the
    /// email told when an upload job is done, and whether clicking a column sorts by frequency.
    /// </summary>
    public class IntegrationSettingsForm : XtraForm
    {
        private LabelControl lblBackground;
        private ButtonEdit btnBackground;
        private LabelControl lblEmail;
        private TextEdit txtEmail;
        private CheckEdit chkFreqSort;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private IContainer components = null;

        private IntegrationSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the named partner's settings; on OK they are saved and true is returned. An
        /// unknown partner returns false without a form.
        /// </summary>
        public static bool OpenForm(string partnerName)
        {
            if (!ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(partnerName, out IIntegrationDataSettings settings))
                return false;

            using (var form = new IntegrationSettingsForm())
            {
                form.Text = $"{partnerName} Settings";
                form.btnBackground.Text = settings.BackgroundFile ?? string.Empty;
                form.txtEmail.Text = settings.NotifyEmail ?? string.Empty;
                form.chkFreqSort.Checked = settings.FreqSortOnColumnClick;

                if (form.ShowDialog() != DialogResult.OK)
                    return false;

                settings.BackgroundFile = string.IsNullOrWhiteSpace(form.btnBackground.Text) ? null : form.btnBackground.Text.Trim();
                settings.NotifyEmail = form.txtEmail.Text.Trim();
                settings.FreqSortOnColumnClick = form.chkFreqSort.Checked;
                settings.Save();
                return true;
            }
        }

        private void btnBackground_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Field backgrounds (*.png;*.jpg;*.jpeg;*.bmp;*.pptx;*.vsdx)|*.png;*.jpg;*.jpeg;*.bmp;*.pptx;*.vsdx", Title = "Select Field Background" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    btnBackground.Text = dialog.FileName;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(btnBackground.Text) && !File.Exists(btnBackground.Text.Trim()))
            {
                XtraMessageBox.Show(this, "The field background file could not be found.", "Field Background", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblBackground = new LabelControl();
            btnBackground = new ButtonEdit();
            lblEmail = new LabelControl();
            txtEmail = new TextEdit();
            chkFreqSort = new CheckEdit();
            btnOK = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();
            lblBackground.Location = new Point(12, 15);
            lblBackground.Text = "Field background:";
            btnBackground.Location = new Point(120, 12);
            btnBackground.Size = new Size(300, 20);
            btnBackground.TabIndex = 0;
            btnBackground.ButtonClick += btnBackground_ButtonClick;
            lblEmail.Location = new Point(12, 45);
            lblEmail.Text = "Notify email:";
            txtEmail.Location = new Point(120, 42);
            txtEmail.Size = new Size(300, 20);
            txtEmail.TabIndex = 1;
            chkFreqSort.Location = new Point(120, 72);
            chkFreqSort.Properties.Caption = "Clicking a column header sorts by frequency";
            chkFreqSort.Size = new Size(300, 20);
            chkFreqSort.TabIndex = 2;
            btnOK.Location = new Point(264, 105);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(345, 105);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(432, 140);
            Controls.AddRange(new Control[] { lblBackground, btnBackground, lblEmail, txtEmail, chkFreqSort, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "IntegrationSettingsForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Settings";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
