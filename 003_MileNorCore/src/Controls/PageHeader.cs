/*
 * Shows a header strip with a user logo, the add-in logo and a version label with its prefix, all
 * taken from the service registry. Reload fills them only when ServiceRegistry reports it is
 * initialized. When Readonly is false, clicking the user logo lets the user pick an image that is
 * saved to settings and then shown through Reload.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Utils;
using MileNor.Core.Properties;

namespace MileNor.Core.Controls
{
    public class PageHeader : DevExpress.XtraEditors.XtraUserControl
    {
        private DevExpress.XtraEditors.PictureEdit picMileNor;
        private DevExpress.XtraEditors.PictureEdit picTeam;
        private DevExpress.XtraEditors.LabelControl lblVersion;
        private DevExpress.XtraEditors.LabelControl lblPrefix;
        private DevExpress.XtraEditors.PanelControl panelControl;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Defaults to true, which makes clicking the user logo do nothing.
        /// </summary>
        public bool Readonly { set; get; } = true;

        public PageHeader()
        {
            InitializeComponent();
            Reload();
        }

        public void Reload()
        {
            if (ServiceRegistry.IsInitialized)
            {
                var userLogoIMage = ServiceRegistry.ConfigurationService.UserLogoAsImage;
                if(userLogoIMage != null)
                {
                    picTeam.Image = userLogoIMage;
                }
                else
                {
                    picTeam.Image = Resources.DefaultLogo;
                }
                lblVersion.BringToFront();
                lblPrefix.BringToFront();
                picMileNor.Image = ServiceRegistry.ConfigurationService.AddInLogoAsImage;
                // The prefix becomes "Beta" when any host environment value is non-blank and not
                // "prod" in any letter case. For example, values {"prod", "test"} give Beta and
                // {"PROD", ""} give Version. Any exception while reading settings keeps "Version".
                var prefix = "Version";
                try
                {
                    if (ServiceRegistry.SettingsService?.Default?.HostEnvironments != null &&
                        ServiceRegistry.SettingsService.Default.HostEnvironments.Values.Any(v =>
                            !string.IsNullOrWhiteSpace(v) &&
                            !string.Equals(v, "prod", StringComparison.OrdinalIgnoreCase)))
                    {
                        prefix = "Beta";
                    }
                }
                catch
                {
                    // keep default
                }

                lblPrefix.Text = prefix;
                lblVersion.Text = ServiceRegistry.AddInEnvironment.AppVersion;

                var tt = $"{ServiceRegistry.AddInEnvironment.AppName} {prefix} {ServiceRegistry.AddInEnvironment.AppVersion}";
                // The same tooltip text, made of app name, prefix and version separated by spaces,
                // goes on both labels and the add-in logo.
                lblPrefix.ToolTip = lblVersion.ToolTip = picMileNor.ToolTip = tt;
            }
        }

        private void picTeam_Click(object sender, EventArgs e)
        {
            if (!Readonly)
            {
                using (var openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Title = "Select Logo";
                    openFileDialog.Filter = "Image Files|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff";
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The chosen file is loaded with Image.FromFile and converted to Base64
                        // before saving. Reload then redisplays the header from the services.
                        ServiceRegistry.SettingsService.Default.UserLogo = Helpers.ImageConverter.ImageToBase64(Image.FromFile(openFileDialog.FileName));
                        ServiceRegistry.SettingsService.Default.Save();
                        Reload();
                    }   
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.picMileNor = new DevExpress.XtraEditors.PictureEdit();
            this.picTeam = new DevExpress.XtraEditors.PictureEdit();
            this.lblVersion = new DevExpress.XtraEditors.LabelControl();
            this.lblPrefix = new DevExpress.XtraEditors.LabelControl();
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.picMileNor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTeam.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // picMileNor
            // 
            this.picMileNor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picMileNor.Location = new System.Drawing.Point(52, 3);
            this.picMileNor.MaximumSize = new System.Drawing.Size(325, 40);
            this.picMileNor.Name = "picMileNor";
            this.picMileNor.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picMileNor.Properties.Appearance.Options.UseBackColor = true;
            this.picMileNor.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picMileNor.Properties.ReadOnly = true;
            this.picMileNor.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.picMileNor.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.picMileNor.Size = new System.Drawing.Size(314, 40);
            this.picMileNor.TabIndex = 0;
            // 
            // picTeam
            // 
            this.picTeam.Location = new System.Drawing.Point(2, 3);
            this.picTeam.Name = "picTeam";
            this.picTeam.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picTeam.Properties.Appearance.Options.UseBackColor = true;
            this.picTeam.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picTeam.Properties.ReadOnly = true;
            this.picTeam.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.picTeam.Size = new System.Drawing.Size(40, 40);
            this.picTeam.TabIndex = 1;
            this.picTeam.Click += new System.EventHandler(this.picTeam_Click);
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.Appearance.Options.UseFont = true;
            this.lblVersion.Appearance.Options.UseTextOptions = true;
            this.lblVersion.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblVersion.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblVersion.Location = new System.Drawing.Point(-1, 14);
            this.lblVersion.MaximumSize = new System.Drawing.Size(325, 13);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(39, 13);
            this.lblVersion.TabIndex = 2;
            this.lblVersion.Text = "1.0.0.0";
            // 
            // lblPrefix
            // 
            this.lblPrefix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrefix.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrefix.Appearance.Options.UseFont = true;
            this.lblPrefix.Appearance.Options.UseTextOptions = true;
            this.lblPrefix.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblPrefix.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblPrefix.Location = new System.Drawing.Point(-1, 3);
            this.lblPrefix.MaximumSize = new System.Drawing.Size(325, 13);
            this.lblPrefix.Name = "lblPrefix";
            this.lblPrefix.Size = new System.Drawing.Size(39, 13);
            this.lblPrefix.TabIndex = 3;
            this.lblPrefix.Text = "Version";
            // 
            // panelControl
            // 
            this.panelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl.Controls.Add(this.lblPrefix);
            this.panelControl.Controls.Add(this.lblVersion);
            this.panelControl.Location = new System.Drawing.Point(372, 13);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(44, 30);
            this.panelControl.TabIndex = 4;
            // 
            // PageHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picMileNor);
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.picTeam);
            this.Name = "PageHeader";
            this.Size = new System.Drawing.Size(417, 48);
            ((System.ComponentModel.ISupportInitialize)(this.picMileNor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTeam.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
