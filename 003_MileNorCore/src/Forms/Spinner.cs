/*
 * Asks for a number in a borderless spin box placed at the mouse cursor. TryGetName seeds the box,
 * shows it modally and returns the value only after OK with parseable content. The OK button stays
 * enabled only while the current edit value parses as a number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using MileNor.Core.Enums;
using Cursor = System.Windows.Forms.Cursor;

namespace MileNor.Core.Forms
{
    public class Spinner : XtraForm
    {
        private SimpleButton buttonCancel;
        private SimpleButton btnOk;
	    private SpinEdit spinEditValue;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Parses the edit value's string form with double.TryParse. A value of 2.5 becomes "2.5"
        /// and then 2.5, while null or unparseable text yields null.
        /// </summary>
        private double? GetValue(object editValue)
	    {
	        if (editValue == null)
		        return null;

		    if (double.TryParse(editValue.ToString(), out var n))
			    return n;

		    //Not parsable.
            return null;
        }

        private double? Value
        {
            get => GetValue(spinEditValue.EditValue);
            set => spinEditValue.EditValue = value;
        }

        private Spinner()
        {
			InitializeComponent();
        }

	    public static bool TryGetName(double? input, out double? output)
	    {
			using (var spinner = new Spinner())
			{
				// A null input starts the box at 1.
				spinner.Value = input ?? 1;
				
				var loc = Cursor.Position;
				// Puts the form's top-right corner at the cursor, the same way Rename does.
				spinner.Location = new Point(loc.X - spinner.Width, loc.Y);

				if (spinner.ShowDialog() == DialogResult.OK)
				{
					output = spinner.Value;
					// OK can still yield null if the value no longer parses, in which case the
					// result is false.
					return output != null;
				}

				output = null;
				return false;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
		    base.OnLoad(e);
			UpdateUI();
		}

		private void OkClose()
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		#region Events

		private void UpdateUI()
	    {
		    // Runs on load and on every edit value change, so OK tracks whether the current value
		    // parses.
		    btnOk.Enabled = Value != null;
	    }

		private void buttonOk_Click(object sender, EventArgs e)
		{
			OkClose();
		}

        private void spinEditValue_EditValueChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

		private void btnOk_Click(object sender, EventArgs e)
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Spinner));
            this.buttonCancel = new SimpleButton();
            this.spinEditValue = new SpinEdit();
            this.btnOk = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(147, 105);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // spinEditValue
            // 
            this.spinEditValue.EditValue = new decimal(new int[] { 25, 0, 0, 131072 });
            this.spinEditValue.Location = new Point(14, 8);
            this.spinEditValue.Name = "spinEditValue";
            this.spinEditValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditValue.Properties.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.spinEditValue.Properties.MaskSettings.Set("mask", "0.00");
            this.spinEditValue.Properties.MaxValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEditValue.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 65536 });
            this.spinEditValue.Properties.UseMaskAsDisplayFormat = true;
            this.spinEditValue.Size = new Size(70, 20);
            this.spinEditValue.TabIndex = 4;
            this.spinEditValue.EditValueChanged += new EventHandler(this.spinEditValue_EditValueChanged);
            // 
            // btnOk
            // 
            this.btnOk.ImageOptions.Location = ImageLocation.MiddleCenter;
            this.btnOk.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("simpleButton1.ImageOptions.SvgImage")));
            this.btnOk.ImageOptions.SvgImageSize = new Size(16, 16);
            this.btnOk.Location = new Point(89, 7);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(30, 30);
            this.btnOk.TabIndex = 5;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // Spinner
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(117, 43);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.spinEditValue);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderEffect = FormBorderEffect.Shadow;
            this.FormBorderStyle = FormBorderStyle.None;
            this.IconOptions.Image = ((Image)(resources.GetObject("Spinner.IconOptions.Image")));
            this.Name = "Spinner";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Rename";
            ((System.ComponentModel.ISupportInitialize)(this.spinEditValue.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
	}
}
