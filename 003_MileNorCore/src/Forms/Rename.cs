/*
 * Asks for a new name in a borderless box placed at the mouse cursor, or in a SaveFileDialog when
 * requested. TryGetName reports success and sets the new name only when the user confirms a value
 * that differs from the input. The OK button and the editor's own OK button are enabled only while
 * the text is non-empty.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Structs;
using Cursor = System.Windows.Forms.Cursor;

namespace MileNor.Core.Forms
{
    public class Rename : XtraForm
    {
        private ButtonEdit buttonEditName;
        private SimpleButton buttonCancel;
        private SimpleButton buttonOk;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Reads and writes the editor text directly, so UpdateUI and TryGetName always see what is
        /// currently typed.
        /// </summary>
        private string ToRename
        {
            get => buttonEditName.Text;
            set => buttonEditName.Text = value;
        }

        #region Methods

        private Rename()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On a false return newName stays null. In save-dialog mode the Rename form is created and
        /// filled but never shown.
        /// </summary>
        public static bool TryGetName(string name, out string newName, bool useSaveFileDialog = false)
        {
            using (var rename = new Rename())
            {
                var itWasRenamed = false;
                newName = null;

                rename.ToRename = name;

                var loc = Cursor.Position;
                // Puts the form's top-right corner at the cursor. For example, width 305 with the
                // cursor at (500, 300) gives location (195, 300).
                rename.Location = new System.Drawing.Point(loc.X - rename.Width, loc.Y);

                if (useSaveFileDialog)
                {
                    using (var dlg = new System.Windows.Forms.SaveFileDialog())
                    {
                        // For report.xlsx in a folder, the extension is ".xlsx". It seeds the
                        // default extension, the filter and the TryKeepExtension check.
                        var extension = Path.GetExtension(name);

                        dlg.FileName = Path.GetFileName(name);
                        dlg.InitialDirectory = Path.GetDirectoryName(name);
                        dlg.DefaultExt = extension;
                        dlg.Filter = OfficeSettingTypes.GetFilterByExtension(extension);
                        dlg.Title = "Save file as...";

                        // A path is accepted only when the dialog returns OK and TryKeepExtension
                        // succeeds. It counts as a rename only if it differs from the full
                        // original path.
                        if (dlg.ShowDialog() == DialogResult.OK &&
                            FileHelper.TryKeepExtension(dlg.FileName, extension, dlg.Title, out var result))
                        {
                            if (name != result)
                            {
                                itWasRenamed = true;
                                newName = result;
                            }
                        }
                    }
                }
                else
                {
                    // Cancel or Escape returns Cancel. An unchanged name returns false even after
                    // OK.
                    if (rename.ShowDialog() == DialogResult.OK &&
                        name != rename.ToRename)
                    {
                        itWasRenamed = true;
                        newName = rename.ToRename;
                    }
                }

                return itWasRenamed;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateUI();
        }

        #endregion

        #region Events

        /// <summary>
        /// The OK glyph inside the editor confirms exactly like buttonOk.
        /// </summary>
        private void buttonEditName_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OkClose();
        }

        private void buttonEditName_EditValueChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void OkClose()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void UpdateUI()
        {
            // Clearing the field disables both the editor's OK glyph and buttonOk. Any text
            // enables them again.
            buttonEditName.Properties.Buttons[0].Enabled = buttonOk.Enabled = !string.IsNullOrEmpty(ToRename);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            OkClose();
        }

        #endregion

        #region Windows Form Designer generated code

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
            this.buttonEditName = new ButtonEdit();
            this.buttonCancel = new SimpleButton();
            this.buttonOk = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonEditName
            // 
            this.buttonEditName.Location = new System.Drawing.Point(7, 7);
            this.buttonEditName.Name = "buttonEditName";
            this.buttonEditName.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.OK)});
            this.buttonEditName.Size = new System.Drawing.Size(291, 20);
            this.buttonEditName.TabIndex = 0;
            this.buttonEditName.ButtonClick += new ButtonPressedEventHandler(this.buttonEditName_ButtonClick);
            this.buttonEditName.EditValueChanged += new EventHandler(this.buttonEditName_EditValueChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(147, 105);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(228, 105);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // Rename
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(305, 43);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonEditName);
            this.FormBorderEffect = FormBorderEffect.Shadow;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Rename";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Rename";
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditName.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
