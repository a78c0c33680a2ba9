namespace MileNor.Core.Controls
{
  partial class ThemeSettingsControl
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
            this.btnClearImage = new DevExpress.XtraEditors.SimpleButton();
            this.btnSelectImage = new DevExpress.XtraEditors.SimpleButton();
            this.picUser = new DevExpress.XtraEditors.PictureEdit();
            this.colorUser = new DevExpress.XtraEditors.ColorPickEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.picUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorUser.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClearImage
            // 
            this.btnClearImage.Location = new System.Drawing.Point(121, 96);
            this.btnClearImage.Name = "btnClearImage";
            this.btnClearImage.Size = new System.Drawing.Size(75, 23);
            this.btnClearImage.TabIndex = 3;
            this.btnClearImage.Text = "Clear";
            this.btnClearImage.Click += new System.EventHandler(this.btnClearImage_Click);
            // 
            // btnSelectImage
            // 
            this.btnSelectImage.Location = new System.Drawing.Point(121, 67);
            this.btnSelectImage.Name = "btnSelectImage";
            this.btnSelectImage.Size = new System.Drawing.Size(75, 23);
            this.btnSelectImage.TabIndex = 2;
            this.btnSelectImage.Text = "Select";
            this.btnSelectImage.Click += new System.EventHandler(this.btnSelectImage_Click);
            // 
            // picUser
            // 
            this.picUser.Location = new System.Drawing.Point(55, 67);
            this.picUser.Name = "picUser";
            this.picUser.Properties.NullText = " ";
            this.picUser.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.picUser.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.False;
            this.picUser.Properties.ShowMenu = false;
            this.picUser.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.picUser.Size = new System.Drawing.Size(60, 60);
            this.picUser.TabIndex = 1;
            this.picUser.DoubleClick += new System.EventHandler(this.picUser_DoubleClick);
            // 
            // colorUser
            // 
            this.colorUser.EditValue = System.Drawing.Color.Empty;
            this.colorUser.Location = new System.Drawing.Point(55, 20);
            this.colorUser.Name = "colorUser";
            this.colorUser.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colorUser.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colorUser.Size = new System.Drawing.Size(141, 20);
            this.colorUser.TabIndex = 0;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(17, 23);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(29, 13);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Color:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(17, 67);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(27, 13);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Logo:";
            // 
            // ThemeSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnClearImage);
            this.Controls.Add(this.btnSelectImage);
            this.Controls.Add(this.colorUser);
            this.Controls.Add(this.picUser);
            this.Name = "ThemeSettingsControl";
            this.Size = new System.Drawing.Size(216, 146);
            ((System.ComponentModel.ISupportInitialize)(this.picUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorUser.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private DevExpress.XtraEditors.PictureEdit picUser;
    private DevExpress.XtraEditors.ColorPickEdit colorUser;
    private DevExpress.XtraEditors.SimpleButton btnClearImage;
    private DevExpress.XtraEditors.SimpleButton btnSelectImage;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.LabelControl labelControl2;
  }
}
