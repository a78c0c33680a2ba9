/*
 * A modal dialog that edits a PlayEditorLibrarySettings object supplied by the caller, in place.
 * Show hides or shows the Route tab according to the office type before the dialog opens. OnLoad
 * copies the object's fields into the controls, and OK writes them back onto that same object and
 * then calls Save on the registered IPlayEditorSettings service. Cancel leaves the object
 * unchanged.
 */
using System;
using System.Windows.Forms;
using MileNor.PlayEditor.Interfaces;
using DevExpress.XtraEditors;
using MileNor.PlayEditor.Models;
using MileNor.Core;

namespace MileNor.PlayEditor.Forms
{
    public class ShapeLibrarySettings : XtraForm
    {
        /// <summary>
        /// The caller's object, never null after construction, is changed directly by btnOk_Click.
        /// </summary>
        private PlayEditorLibrarySettings _librarySettings;
        private RadioGroup rgOrder;
        private CheckEdit cbxUngroupOnAdd;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
        private LabelControl labelControl1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSettings;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageRoute;
        private MileNor.PlayEditor.Controls.RouteSettingsControl routeSettingsControl;
        private CheckEdit chkReplaceShape;
        /// <summary>
        /// Save is called on this service, and _librarySettings itself is not passed to it.
        /// </summary>
        private readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Throws ArgumentNullException on a null argument before any controls are built.
        /// </summary>
        protected ShapeLibrarySettings(PlayEditorLibrarySettings librarySettings)
        {
            _librarySettings = librarySettings ?? throw new ArgumentNullException("librarySettings");
            InitializeComponent();
        }

        /// <summary>
        /// Returns the raw dialog result, which is OK only when btnOk_Click ran.
        /// </summary>
        public static DialogResult Show(PlayEditorLibrarySettings settings, string officeType)
        {
            using (ShapeLibrarySettings dlg = new ShapeLibrarySettings(settings))
            {
                dlg.SetOfficeType(officeType);
                return dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive string "vis" shows the Route tab. Any other value,
        /// including null, falls to default and hides it.
        /// </summary>
        private void SetOfficeType(string officeType)
        {
            switch (officeType)
            {
                case "vis":
                    xtraTabPageRoute.PageVisible = true;
                    break;
                default:
                    xtraTabPageRoute.PageVisible = false;
                    break;
            }
        }

        private Boolean UngroupOnAdd
        {
            get { return cbxUngroupOnAdd.Checked; }
            set { cbxUngroupOnAdd.Checked = value; }
        }

        private Boolean ReplaceShape
        {
            get { return chkReplaceShape.Checked; }
            set { chkReplaceShape.Checked = value; }
        }

        /// <summary>
        /// Item values are 0 (Default), -1 (Send To Back) and 1 (Bring To Front), and the getter
        /// casts EditValue to int.
        /// </summary>
        private Int32 ZOrder
        {
            get { return (int)rgOrder.EditValue; }
            set { rgOrder.EditValue = value; }
        }

        private String RouteStart
        {
            get { return routeSettingsControl.Start; }
            set { routeSettingsControl.Start = value; }
        }

        private String RouteDirection
        {
            get { return routeSettingsControl.Direction; }
            set { routeSettingsControl.Direction = value; }
        }

        /// <summary>
        /// The stored route values overwrite the designer defaults "center" and "up" whether or not
        /// the Route tab is visible.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            UngroupOnAdd = _librarySettings.UngroupOnAdd;
            ReplaceShape = _librarySettings.ReplaceShape;
            ZOrder = _librarySettings.ZOrder;
            RouteStart = _librarySettings.RouteStart;
            RouteDirection = _librarySettings.RouteDirection;
        }

        /// <summary>
        /// Route values are written back even when the Route tab was hidden, in which case they are
        /// the values OnLoad loaded.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            _librarySettings.UngroupOnAdd = UngroupOnAdd;
            _librarySettings.ReplaceShape = ReplaceShape;
            _librarySettings.ZOrder = ZOrder;
            _librarySettings.RouteStart = RouteStart;
            _librarySettings.RouteDirection = RouteDirection;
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
        /// Designer layout. OK is the AcceptButton and Cancel is the CancelButton with
        /// DialogResult.Cancel, so Esc closes without saving.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShapeLibrarySettings));
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            rgOrder = new DevExpress.XtraEditors.RadioGroup();
            cbxUngroupOnAdd = new DevExpress.XtraEditors.CheckEdit();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            xtraTabPageSettings = new DevExpress.XtraTab.XtraTabPage();
            xtraTabPageRoute = new DevExpress.XtraTab.XtraTabPage();
            routeSettingsControl = new MileNor.PlayEditor.Controls.RouteSettingsControl();
            chkReplaceShape = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(rgOrder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbxUngroupOnAdd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xtraTabControl)).BeginInit();
            xtraTabControl.SuspendLayout();
            xtraTabPageSettings.SuspendLayout();
            xtraTabPageRoute.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(chkReplaceShape.Properties)).BeginInit();
            SuspendLayout();
            // 
            // btnOk
            // 
            btnOk.Location = new System.Drawing.Point(323, 168);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 2;
            btnOk.Text = "OK";
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(242, 168);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            // 
            // rgOrder
            // 
            rgOrder.EditValue = 0;
            rgOrder.Location = new System.Drawing.Point(60, 7);
            rgOrder.Name = "rgOrder";
            rgOrder.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rgOrder.Properties.Appearance.Options.UseBackColor = true;
            rgOrder.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            rgOrder.Properties.Columns = 3;
            rgOrder.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Default"), new DevExpress.XtraEditors.Controls.RadioGroupItem(-1, "Send To Back"), new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Bring To Front") });
            rgOrder.Size = new System.Drawing.Size(300, 40);
            rgOrder.TabIndex = 0;
            // 
            // cbxUngroupOnAdd
            // 
            cbxUngroupOnAdd.Location = new System.Drawing.Point(64, 62);
            cbxUngroupOnAdd.Name = "cbxUngroupOnAdd";
            cbxUngroupOnAdd.Properties.Caption = "Ungroup On Add";
            cbxUngroupOnAdd.Size = new System.Drawing.Size(165, 20);
            cbxUngroupOnAdd.TabIndex = 1;
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(22, 20);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(32, 13);
            labelControl1.TabIndex = 4;
            labelControl1.Text = "Order:";
            // 
            // xtraTabControl
            // 
            xtraTabControl.Location = new System.Drawing.Point(12, 12);
            xtraTabControl.Name = "xtraTabControl";
            xtraTabControl.SelectedTabPage = xtraTabPageSettings;
            xtraTabControl.Size = new System.Drawing.Size(387, 139);
            xtraTabControl.TabIndex = 5;
            xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { xtraTabPageSettings, xtraTabPageRoute });
            // 
            // xtraTabPageSettings
            // 
            xtraTabPageSettings.Controls.Add(chkReplaceShape);
            xtraTabPageSettings.Controls.Add(cbxUngroupOnAdd);
            xtraTabPageSettings.Controls.Add(labelControl1);
            xtraTabPageSettings.Controls.Add(rgOrder);
            xtraTabPageSettings.Name = "xtraTabPageSettings";
            xtraTabPageSettings.Size = new System.Drawing.Size(385, 114);
            xtraTabPageSettings.Text = "Settings";
            // 
            // xtraTabPageRoute
            // 
            xtraTabPageRoute.Controls.Add(routeSettingsControl);
            xtraTabPageRoute.Name = "xtraTabPageRoute";
            xtraTabPageRoute.Size = new System.Drawing.Size(385, 114);
            xtraTabPageRoute.Text = "Route";
            // 
            // routeSettingsControl
            // 
            routeSettingsControl.Direction = "up";
            routeSettingsControl.Location = new System.Drawing.Point(4, 2);
            routeSettingsControl.Name = "routeSettingsControl";
            routeSettingsControl.Size = new System.Drawing.Size(339, 101);
            routeSettingsControl.Start = "center";
            routeSettingsControl.TabIndex = 0;
            // 
            // chkReplaceShape
            // 
            chkReplaceShape.Location = new System.Drawing.Point(259, 62);
            chkReplaceShape.Name = "chkReplaceShape";
            chkReplaceShape.Properties.Caption = "Replace Shape";
            chkReplaceShape.Size = new System.Drawing.Size(106, 20);
            chkReplaceShape.TabIndex = 5;
            // 
            // ShapeLibrarySettings
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(418, 209);
            Controls.Add(xtraTabControl);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            IconOptions.Image = (System.Drawing.Image)resources.GetObject("ShapeLibrarySettings.IconOptions.Image");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ShapeLibrarySettings";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Shape";
            ((System.ComponentModel.ISupportInitialize)(rgOrder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cbxUngroupOnAdd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xtraTabControl)).EndInit();
            xtraTabControl.ResumeLayout(false);
            xtraTabPageSettings.ResumeLayout(false);
            xtraTabPageSettings.PerformLayout();
            xtraTabPageRoute.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(chkReplaceShape.Properties)).EndInit();
            ResumeLayout(false);
        }
    }
}
