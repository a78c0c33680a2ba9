namespace MileNor.Core.Controls
{
  partial class SizeEditControl
  {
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

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.spinWidth = new DevExpress.XtraEditors.SpinEdit();
            this.spinHeight = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.spinWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHeight.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // spinWidth
            // 
            this.spinWidth.EditValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.spinWidth.Location = new System.Drawing.Point(6, 3);
            this.spinWidth.Name = "spinWidth";
            this.spinWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinWidth.Properties.IsFloatValue = false;
            this.spinWidth.Properties.MaskSettings.Set("mask", "N00");
            this.spinWidth.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinWidth.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinWidth.Size = new System.Drawing.Size(67, 20);
            this.spinWidth.TabIndex = 0;
            // 
            // spinHeight
            // 
            this.spinHeight.EditValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.spinHeight.Location = new System.Drawing.Point(79, 3);
            this.spinHeight.Name = "spinHeight";
            this.spinHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinHeight.Properties.IsFloatValue = false;
            this.spinHeight.Properties.MaskSettings.Set("mask", "N00");
            this.spinHeight.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinHeight.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinHeight.Size = new System.Drawing.Size(67, 20);
            this.spinHeight.TabIndex = 1;
            // 
            // SizeEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spinHeight);
            this.Controls.Add(this.spinWidth);
            this.Name = "SizeEditControl";
            this.Size = new System.Drawing.Size(153, 28);
            ((System.ComponentModel.ISupportInitialize)(this.spinWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHeight.Properties)).EndInit();
            this.ResumeLayout(false);

    }

    #endregion
    private DevExpress.XtraEditors.SpinEdit spinWidth;
    private DevExpress.XtraEditors.SpinEdit spinHeight;
  }
}
