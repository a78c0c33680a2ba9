/*
 * A modal dialog that edits the shared Scout (Accel) settings on the registered
 * IPlayEditorSettings service. On load it makes sure a ScoutSettings object exists and that its
 * folder is on disk, then copies the stored values into the controls. Private properties translate
 * the boolean flags to and from the radio-group item values. OK copies the controls back, saves
 * the service and closes with DialogResult.OK, while Cancel closes through the form's CancelButton
 * and writes nothing back.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Enums;
using DevExpress.XtraEditors;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using MileNor.Core;

namespace MileNor.PlayEditor.Forms
{
    public class ScoutSettingsForm : XtraForm
    {
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
        private ComboBoxEdit cmbAlign;
        private LabelControl labelControl1;
        private RadioGroup rgOrder;
        private LabelControl labelControl3;
        private LabelControl labelControl2;
        private RadioGroup rgTitle;
        private CheckEdit chkExcludeBackground;
        /// <summary>
        /// Resolved once per dialog from the registry, so this form and any other user of the
        /// service edit the same settings object.
        /// </summary>
        private readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Private, so instances come only from ShowScoutSetting.
        /// </summary>
        private ScoutSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only when btnOk_Click set DialogResult.OK; Cancel, Esc or closing the
        /// window gives false.
        /// </summary>
        public static bool ShowScoutSetting()
        {
            using (var dlg = new ScoutSettingsForm())
            {
                return dlg.ShowDialog() == DialogResult.OK;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A missing settings object is replaced with a new one so the reads below cannot hit
            // null.
            if (_settings.ScoutSettings == null)
            {
                _settings.ScoutSettings = new ScoutSettings();
            }

            // Resolve a usable folder: use the configured one if it exists, otherwise create it,
            // falling back to the default <AppDocuments>\Accel folder if it can't be created.
            if (string.IsNullOrEmpty(_settings.ScoutSettings.Folder))
            {
                _settings.ScoutSettings.Folder = Path.Combine(ServiceRegistry.AddInEnvironment.AppDocumentsPath, "Accel");
            }

            ILibraryFileService libraryFileService;
            bool exists;
            string resolved;
            // The library file service is optional: its resolved path is used only when it is
            // registered, reports success, says the folder exists and returns a non-empty path; in
            // every other case the configured folder is created.
            if (!Directory.Exists(_settings.ScoutSettings.Folder))
            {
                if (ServiceRegistry.TryGet(out libraryFileService) &&
                    libraryFileService.TryFolderExists(_settings.ScoutSettings.Folder, out exists, out resolved) &&
                    exists && !string.IsNullOrEmpty(resolved))
                {
                    _settings.ScoutSettings.Folder = resolved;
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory(_settings.ScoutSettings.Folder);
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException(
                            "Unable to create the Accel folder " + _settings.ScoutSettings.Folder +
                            ". Falling back to the default location.", ex, null, true, null);
                        _settings.ScoutSettings.Folder = Path.Combine(ServiceRegistry.AddInEnvironment.AppDocumentsPath, "Accel");
                        // This second create is outside any try, so a failure here leaves OnLoad
                        // with an exception.
                        Directory.CreateDirectory(_settings.ScoutSettings.Folder);
                    }
                }
            }

            Align = _settings.ScoutSettings.Alignment;
            // Bring-to-front takes priority: if both stored flags are true, the radio group shows
            // 1 (Bring To Front), and with neither set it shows 0 (Default).
            if (_settings.ScoutSettings.BringPlayToFront)
                BringPlayToFront = true;
            else if (_settings.ScoutSettings.SendPlayToBack)
                SendPlayToBack = true;
            else
                None = true;

            // The title style flag wins over the file-name flag. With it false,
            // UseFileNameForTitle true selects 0 (Filename) and false selects 1 (Drawing Title).
            if (_settings.ScoutSettings.UsePlayTitleStyle)
                UsePlayTitleStyle = true;
            else
                UseFileNameForTitle = _settings.ScoutSettings.UseFileNameForTitle;

            ExcludeBackground = _settings.ScoutSettings.ExcludeBackground;
        }

        private string Align
        {
            get { return cmbAlign.Text; }
            set { cmbAlign.Text = value; }
        }

        /// <summary>
        /// The setter ignores its value and always selects 0, so it is only ever assigned true.
        /// </summary>
        private Boolean None
        {
            // EditValue is cast to int, which relies on the radio items being declared with int
            // values 0, -1 and 1.
            get { return ((int)rgOrder.EditValue == 0); }
            set { rgOrder.EditValue = 0; }
        }

        private Boolean BringPlayToFront
        {
            get { return ((int)rgOrder.EditValue == 1); }
            set { rgOrder.EditValue = (value ? 1 : 0); }
        }

        private Boolean SendPlayToBack
        {
            get { return ((int)rgOrder.EditValue == -1); }
            set { rgOrder.EditValue = (value ? -1 : 0); }
        }

        private Boolean UseFileNameForTitle
        {
            get { return ((int)rgTitle.EditValue == 0); }
            set { rgTitle.EditValue = (value ? 0 : 1); }
        }

        /// <summary>
        /// Assigning false selects 0 (Filename), not 1, so this must not be assigned false after
        /// UseFileNameForTitle.
        /// </summary>
        private Boolean UsePlayTitleStyle
        {
            get { return ((int)rgTitle.EditValue == 2); }
            set { rgTitle.EditValue = (value ? 2 : 0); }
        }

        private Boolean ExcludeBackground
        {
            get { return chkExcludeBackground.Checked; }
            set { chkExcludeBackground.Checked = value; }
        }

        /// <summary>
        /// The radio group holds a single value, so at most one order flag is written true.
        /// Choosing Drawing Title (1) writes both title flags false, which OnLoad reads back as 1.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (_settings.ScoutSettings == null)
                _settings.ScoutSettings = new ScoutSettings();
            _settings.ScoutSettings.Alignment = Align;
            _settings.ScoutSettings.BringPlayToFront = BringPlayToFront;
            _settings.ScoutSettings.SendPlayToBack = SendPlayToBack;
            _settings.ScoutSettings.UseFileNameForTitle = UseFileNameForTitle;
            _settings.ScoutSettings.UsePlayTitleStyle = UsePlayTitleStyle;
            _settings.ScoutSettings.ExcludeBackground = ExcludeBackground;
            // Saving happens before the dialog closes. Only this handler saves, so cancelling
            // persists none of the control values.
            _settings.Save();

            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. OK is the AcceptButton, so Enter runs btnOk_Click. Cancel is the
        /// CancelButton with DialogResult.Cancel, so Esc closes the dialog without saving.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScoutSettingsForm));
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.cmbAlign = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.rgOrder = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.rgTitle = new DevExpress.XtraEditors.RadioGroup();
            this.chkExcludeBackground = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAlign.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgOrder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeBackground.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(340, 155);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(259, 155);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // cmbAlign
            // 
            this.cmbAlign.Location = new System.Drawing.Point(45, 9);
            this.cmbAlign.Name = "cmbAlign";
            this.cmbAlign.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbAlign.Properties.Items.AddRange(new object[] {
            "Center",
            "Bottom",
            "Top",
            "Left",
            "Right",
            "No Resize"});
            this.cmbAlign.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbAlign.Size = new System.Drawing.Size(177, 20);
            this.cmbAlign.TabIndex = 4;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(27, 13);
            this.labelControl1.TabIndex = 5;
            this.labelControl1.Text = "Align:";
            // 
            // rgOrder
            // 
            this.rgOrder.EditValue = 0;
            this.rgOrder.Location = new System.Drawing.Point(45, 79);
            this.rgOrder.Name = "rgOrder";
            this.rgOrder.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgOrder.Properties.Appearance.Options.UseBackColor = true;
            this.rgOrder.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgOrder.Properties.Columns = 3;
            this.rgOrder.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Default"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(-1, "Send To Back"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Bring To Front")});
            this.rgOrder.Size = new System.Drawing.Size(370, 31);
            this.rgOrder.TabIndex = 26;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(12, 88);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(32, 13);
            this.labelControl3.TabIndex = 29;
            this.labelControl3.Text = "Order:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 51);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(24, 13);
            this.labelControl2.TabIndex = 28;
            this.labelControl2.Text = "Title:";
            // 
            // rgTitle
            // 
            this.rgTitle.Location = new System.Drawing.Point(45, 42);
            this.rgTitle.Name = "rgTitle";
            this.rgTitle.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgTitle.Properties.Appearance.Options.UseBackColor = true;
            this.rgTitle.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgTitle.Properties.Columns = 3;
            this.rgTitle.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Filename"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Drawing Title"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Drawing Title Style")});
            this.rgTitle.Size = new System.Drawing.Size(370, 31);
            this.rgTitle.TabIndex = 27;
            // 
            // chkExcludeBackground
            // 
            this.chkExcludeBackground.Location = new System.Drawing.Point(43, 116);
            this.chkExcludeBackground.Name = "chkExcludeBackground";
            this.chkExcludeBackground.Properties.Caption = "Exclude play background (field)";
            this.chkExcludeBackground.Size = new System.Drawing.Size(220, 20);
            this.chkExcludeBackground.TabIndex = 30;
            this.chkExcludeBackground.ToolTip = "When checked, the play's field/background art is left out of the drawings placed into scout card templates.";
            // 
            // ScoutSettingsForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(428, 194);
            this.Controls.Add(this.chkExcludeBackground);
            this.Controls.Add(this.rgOrder);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.rgTitle);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cmbAlign);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ScoutSettingsForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScoutSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Accel Settings";
            ((System.ComponentModel.ISupportInitialize)(this.cmbAlign.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgOrder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeBackground.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
