using MileNor.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.GoRout;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Asks where the active file's plays go in GoRout: the practice, the block type and the name,
    /// which pages, and whether the plays are first put into another template.
    /// </summary>
    public class GoRoutExportForm : XtraForm
    {
        private LabelControl lblName;
        private TextEdit txtName;
        private LabelControl lblPractice;
        private ComboBoxEdit cmbPractice;
        private LabelControl lblBlockType;
        private ComboBoxEdit cmbBlockType;
        private CheckEdit chkAllPages;
        private LabelControl lblFrom;
        private SpinEdit spinFrom;
        private LabelControl lblTo;
        private SpinEdit spinTo;
        protected GroupControl groupTransform;
        private CheckEdit chkTransform;
        private ButtonEdit btnTemplate;
        private CheckEdit chkFlipLOS;
        private SimpleButton btnUpload;
        private SimpleButton btnCancel;
        private IContainer components = null;

        protected GoRoutExportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false with null options when the user cancels. The chosen block type is kept in
        /// the GoRout settings when they are registered.
        /// </summary>
        public static bool TryGetUploadOptions(string name, int count, IEnumerable<Practice> practices, out GoRoutUploadOptions options)
        {
            using (var form = new GoRoutExportForm())
            {
                return form.TryGetOptions(name, count, practices, out options);
            }
        }

        protected bool TryGetOptions(string name, int count, IEnumerable<Practice> practices, out GoRoutUploadOptions options)
        {
            options = null;
            ServiceRegistry.TryGet<IGoRoutSettings>(out var goRoutSettings);
            if (goRoutSettings != null && goRoutSettings.GoRoutSettings == null)
                goRoutSettings.GoRoutSettings = new GoRoutSettings();

            txtName.Text = name ?? string.Empty;
            cmbPractice.Properties.Items.AddRange((practices ?? Enumerable.Empty<Practice>()).ToArray());
            if (cmbPractice.Properties.Items.Count > 0)
                cmbPractice.SelectedIndex = 0;

            var blockTypes = BlockType.BlockTypes.ToList();
            cmbBlockType.Properties.Items.AddRange(blockTypes.ToArray());
            var selectedBlockType = goRoutSettings?.GoRoutSettings.SelectedBlockType;
            cmbBlockType.SelectedItem = blockTypes.FirstOrDefault(b => b.Id == selectedBlockType) ?? blockTypes.First();

            spinFrom.Properties.MinValue = spinTo.Properties.MinValue = 1;
            spinFrom.Properties.MaxValue = spinTo.Properties.MaxValue = Math.Max(count, 1);
            spinFrom.Value = 1;
            spinTo.Value = Math.Max(count, 1);
            chkAllPages.Checked = true;
            UpdateUI();

            if (ShowDialog() != DialogResult.OK)
                return false;

            var blockType = (BlockType)cmbBlockType.SelectedItem;
            options = new GoRoutUploadOptions
            {
                Name = txtName.Text.Trim(),
                PracticeId = ((Practice)cmbPractice.SelectedItem).Id,
                BlockId = blockType.Id,
                // Pages are numbered from 1; null sends them all.
                Range = chkAllPages.Checked ? null : Enumerable.Range((int)spinFrom.Value, (int)(spinTo.Value - spinFrom.Value) + 1).ToArray(),
                Transform = groupTransform.Visible && chkTransform.Checked,
                Template = btnTemplate.Text,
                FlipLOS = chkFlipLOS.Checked
            };

            if (goRoutSettings != null)
            {
                goRoutSettings.GoRoutSettings.SelectedBlockType = blockType.Id;
                goRoutSettings.GoRoutSettings.Save();
            }
            return true;
        }

        private void UpdateUI()
        {
            spinFrom.Enabled = spinTo.Enabled = !chkAllPages.Checked;
            btnTemplate.Enabled = chkFlipLOS.Enabled = chkTransform.Checked;
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
                ServiceRegistry.MessageService.HandleWarning("Enter a name for the plays.");
            else if (!(cmbPractice.SelectedItem is Practice))
                ServiceRegistry.MessageService.HandleWarning("Select the GoRout practice to upload to.");
            else if (!chkAllPages.Checked && spinFrom.Value > spinTo.Value)
                ServiceRegistry.MessageService.HandleWarning("The first page is after the last page.");
            else if (groupTransform.Visible && chkTransform.Checked && !File.Exists(btnTemplate.Text))
                ServiceRegistry.MessageService.HandleWarning("Select the template the plays are put into.");
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnTemplate_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Templates (*.pptx;*.potx;*.vsdx;*.vstx)|*.pptx;*.potx;*.vsdx;*.vstx", Title = "Select Template" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    btnTemplate.Text = dialog.FileName;
            }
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
            lblName = new LabelControl();
            txtName = new TextEdit();
            lblPractice = new LabelControl();
            cmbPractice = new ComboBoxEdit();
            lblBlockType = new LabelControl();
            cmbBlockType = new ComboBoxEdit();
            chkAllPages = new CheckEdit();
            lblFrom = new LabelControl();
            spinFrom = new SpinEdit();
            lblTo = new LabelControl();
            spinTo = new SpinEdit();
            groupTransform = new GroupControl();
            chkTransform = new CheckEdit();
            btnTemplate = new ButtonEdit();
            chkFlipLOS = new CheckEdit();
            btnUpload = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();
            // 
            // labels and editors
            // 
            lblName.Location = new Point(12, 15);
            lblName.Text = "Name:";
            txtName.Location = new Point(110, 12);
            txtName.Size = new Size(300, 20);
            txtName.TabIndex = 0;
            lblPractice.Location = new Point(12, 45);
            lblPractice.Text = "Practice:";
            cmbPractice.Location = new Point(110, 42);
            cmbPractice.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbPractice.Size = new Size(300, 20);
            cmbPractice.TabIndex = 1;
            lblBlockType.Location = new Point(12, 75);
            lblBlockType.Text = "Block:";
            cmbBlockType.Location = new Point(110, 72);
            cmbBlockType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbBlockType.Size = new Size(300, 20);
            cmbBlockType.TabIndex = 2;
            chkAllPages.Location = new Point(110, 102);
            chkAllPages.Properties.Caption = "All pages";
            chkAllPages.Size = new Size(90, 20);
            chkAllPages.TabIndex = 3;
            chkAllPages.CheckedChanged += (s, e) => UpdateUI();
            lblFrom.Location = new Point(210, 105);
            lblFrom.Text = "From";
            spinFrom.Location = new Point(245, 102);
            spinFrom.Size = new Size(60, 20);
            spinFrom.TabIndex = 4;
            lblTo.Location = new Point(315, 105);
            lblTo.Text = "to";
            spinTo.Location = new Point(335, 102);
            spinTo.Size = new Size(60, 20);
            spinTo.TabIndex = 5;
            // 
            // groupTransform
            // 
            groupTransform.Controls.Add(chkTransform);
            groupTransform.Controls.Add(btnTemplate);
            groupTransform.Controls.Add(chkFlipLOS);
            groupTransform.Location = new Point(12, 135);
            groupTransform.Size = new Size(398, 105);
            groupTransform.Text = "Template";
            chkTransform.Location = new Point(10, 28);
            chkTransform.Properties.Caption = "Put the plays into another template first";
            chkTransform.Size = new Size(370, 20);
            chkTransform.CheckedChanged += (s, e) => UpdateUI();
            btnTemplate.Location = new Point(10, 52);
            btnTemplate.Size = new Size(375, 20);
            btnTemplate.ButtonClick += btnTemplate_ButtonClick;
            chkFlipLOS.Location = new Point(10, 78);
            chkFlipLOS.Properties.Caption = "Flip the line of scrimmage";
            chkFlipLOS.Size = new Size(370, 20);
            // 
            // buttons
            // 
            btnUpload.Location = new Point(335, 252);
            btnUpload.Size = new Size(75, 23);
            btnUpload.TabIndex = 7;
            btnUpload.Text = "Upload";
            btnUpload.Click += btnUpload_Click;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(254, 252);
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "Cancel";
            // 
            // GoRoutExportForm
            // 
            AcceptButton = btnUpload;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(422, 287);
            Controls.AddRange(new Control[] { lblName, txtName, lblPractice, cmbPractice, lblBlockType, cmbBlockType, chkAllPages, lblFrom, spinFrom, lblTo, spinTo, groupTransform, btnUpload, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GoRoutExportForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Upload to GoRout";
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// The play editor's GoRout upload: the same questions without the template, since the play
    /// editor sends its own drawings as they are.
    /// </summary>
    public class GoRoutExportPEForm : GoRoutExportForm
    {
        private GoRoutExportPEForm()
        {
            groupTransform.Visible = false;
        }

        public static new bool TryGetUploadOptions(string name, int count, IEnumerable<Practice> practices, out GoRoutUploadOptions options)
        {
            using (var form = new GoRoutExportPEForm())
            {
                return form.TryGetOptions(name, count, practices, out options);
            }
        }
    }
}
