namespace MileNor.Integrations.Core.Forms
{
	partial class IntegrationPackageForm
	{
		private System.ComponentModel.IContainer components = null;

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
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntegrationPackageForm));
			imageCollection = new DevExpress.Utils.ImageCollection(components);
			folderItemsControl = new Controls.FolderItemsControl();
			panelControlRightPadding = new DevExpress.XtraEditors.PanelControl();
			panelControl2 = new DevExpress.XtraEditors.PanelControl();
			chkcmbUsers = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			barManager = new DevExpress.XtraBars.BarManager(components);
			bar1 = new DevExpress.XtraBars.Bar();
			barButtonItemAddFolder = new DevExpress.XtraBars.BarButtonItem();
			barButtonItemDeleteFolder = new DevExpress.XtraBars.BarButtonItem();
			standaloneBarDockControl = new DevExpress.XtraBars.StandaloneBarDockControl();
			barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			barButtonItemRenameFolder = new DevExpress.XtraBars.BarButtonItem();
			labelControl3 = new DevExpress.XtraEditors.LabelControl();
			chkcmbGroups = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			labelControl2 = new DevExpress.XtraEditors.LabelControl();
			labelControl1 = new DevExpress.XtraEditors.LabelControl();
			txtName = new System.Windows.Forms.TextBox();
			txtSelectedNode = new DevExpress.XtraEditors.TextEdit();
			btnCancel = new DevExpress.XtraEditors.SimpleButton();
			btnUpload = new DevExpress.XtraEditors.SimpleButton();
			panelControlLeftPadding = new DevExpress.XtraEditors.PanelControl();
			panelControl1 = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)imageCollection).BeginInit();
			((System.ComponentModel.ISupportInitialize)panelControlRightPadding).BeginInit();
			panelControlRightPadding.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)panelControl2).BeginInit();
			panelControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)chkcmbUsers.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)barManager).BeginInit();
			((System.ComponentModel.ISupportInitialize)chkcmbGroups.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtSelectedNode.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)panelControlLeftPadding).BeginInit();
			panelControlLeftPadding.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
			panelControl1.SuspendLayout();
			SuspendLayout();
			// 
			// imageCollection
			// 
			imageCollection.ImageSize = new System.Drawing.Size(500, 60);
			imageCollection.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("imageCollection.ImageStream");
			imageCollection.Images.SetKeyName(0, "MileNorLogo.png");
			imageCollection.Images.SetKeyName(1, "jalritec-cat-lantatra-logo.png");
			imageCollection.Images.SetKeyName(2, "jalritec-hudl-logo.png");
			imageCollection.Images.SetKeyName(3, "jalritec-qwikcut-logo.png");
			// 
			// folderItemsControl
			// 
			folderItemsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			folderItemsControl.Location = new System.Drawing.Point(2, 35);
			folderItemsControl.Name = "folderItemsControl";
			folderItemsControl.Size = new System.Drawing.Size(280, 330);
			folderItemsControl.TabIndex = 0;
			folderItemsControl.FolderSelected += folderItemsControl_FolderSelected;
			folderItemsControl.FileSelected += folderItemsControl_FileSelected;
			// 
			// panelControlRightPadding
			// 
			panelControlRightPadding.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			panelControlRightPadding.Controls.Add(panelControl2);
			panelControlRightPadding.Dock = System.Windows.Forms.DockStyle.Right;
			panelControlRightPadding.Location = new System.Drawing.Point(304, 0);
			panelControlRightPadding.Name = "panelControlRightPadding";
			panelControlRightPadding.Padding = new System.Windows.Forms.Padding(0, 0, 10, 10);
			panelControlRightPadding.Size = new System.Drawing.Size(333, 377);
			panelControlRightPadding.TabIndex = 1;
			// 
			// panelControl2
			// 
			panelControl2.Controls.Add(chkcmbUsers);
			panelControl2.Controls.Add(labelControl3);
			panelControl2.Controls.Add(chkcmbGroups);
			panelControl2.Controls.Add(labelControl2);
			panelControl2.Controls.Add(labelControl1);
			panelControl2.Controls.Add(txtName);
			panelControl2.Controls.Add(txtSelectedNode);
			panelControl2.Controls.Add(btnCancel);
			panelControl2.Controls.Add(btnUpload);
			panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			panelControl2.Location = new System.Drawing.Point(0, 0);
			panelControl2.Name = "panelControl2";
			panelControl2.Size = new System.Drawing.Size(323, 367);
			panelControl2.TabIndex = 0;
			// 
			// chkcmbUsers
			// 
			chkcmbUsers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			chkcmbUsers.EditValue = "";
			chkcmbUsers.Location = new System.Drawing.Point(54, 126);
			chkcmbUsers.MenuManager = barManager;
			chkcmbUsers.Name = "chkcmbUsers";
			chkcmbUsers.Properties.AllowMultiSelect = true;
			chkcmbUsers.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			chkcmbUsers.Properties.SelectAllItemVisible = false;
			chkcmbUsers.Size = new System.Drawing.Size(262, 20);
			chkcmbUsers.TabIndex = 8;
			// 
			// barManager
			// 
			barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar1 });
			barManager.DockControls.Add(barDockControlTop);
			barManager.DockControls.Add(barDockControlBottom);
			barManager.DockControls.Add(barDockControlLeft);
			barManager.DockControls.Add(barDockControlRight);
			barManager.DockControls.Add(standaloneBarDockControl);
			barManager.Form = this;
			barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { barButtonItemAddFolder, barButtonItemDeleteFolder, barButtonItemRenameFolder });
			barManager.MaxItemId = 3;
			// 
			// bar1
			// 
			bar1.BarName = "Tools";
			bar1.DockCol = 0;
			bar1.DockRow = 0;
			bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
			bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddFolder), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemDeleteFolder) });
			bar1.OptionsBar.AllowQuickCustomization = false;
			bar1.OptionsBar.DisableClose = true;
			bar1.OptionsBar.DisableCustomization = true;
			bar1.OptionsBar.DrawDragBorder = false;
			bar1.OptionsBar.UseWholeRow = true;
			bar1.StandaloneBarDockControl = standaloneBarDockControl;
			bar1.Text = "Tools";
			// 
			// barButtonItemAddFolder
			// 
			barButtonItemAddFolder.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			barButtonItemAddFolder.Caption = "Add";
			barButtonItemAddFolder.Id = 0;
			barButtonItemAddFolder.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemAddFolder.ImageOptions.SvgImage");
			barButtonItemAddFolder.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
			barButtonItemAddFolder.Name = "barButtonItemAddFolder";
			barButtonItemAddFolder.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			barButtonItemAddFolder.ItemClick += barButtonItemAddFolder_ItemClick;
			// 
			// barButtonItemDeleteFolder
			// 
			barButtonItemDeleteFolder.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			barButtonItemDeleteFolder.Caption = "Delete";
			barButtonItemDeleteFolder.Id = 1;
			barButtonItemDeleteFolder.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemDeleteFolder.ImageOptions.SvgImage");
			barButtonItemDeleteFolder.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
			barButtonItemDeleteFolder.Name = "barButtonItemDeleteFolder";
			barButtonItemDeleteFolder.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			barButtonItemDeleteFolder.ItemClick += barButtonItemDeleteFolder_ItemClick;
			// 
			// standaloneBarDockControl
			// 
			standaloneBarDockControl.AutoSize = true;
			standaloneBarDockControl.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
			standaloneBarDockControl.CausesValidation = false;
			standaloneBarDockControl.Dock = System.Windows.Forms.DockStyle.Top;
			standaloneBarDockControl.Location = new System.Drawing.Point(2, 2);
			standaloneBarDockControl.Manager = barManager;
			standaloneBarDockControl.Name = "standaloneBarDockControl";
			standaloneBarDockControl.Size = new System.Drawing.Size(280, 33);
			standaloneBarDockControl.Text = "standaloneBarDockControl1";
			// 
			// barDockControlTop
			// 
			barDockControlTop.CausesValidation = false;
			barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			barDockControlTop.Location = new System.Drawing.Point(0, 0);
			barDockControlTop.Manager = barManager;
			barDockControlTop.Size = new System.Drawing.Size(637, 0);
			// 
			// barDockControlBottom
			// 
			barDockControlBottom.CausesValidation = false;
			barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			barDockControlBottom.Location = new System.Drawing.Point(0, 377);
			barDockControlBottom.Manager = barManager;
			barDockControlBottom.Size = new System.Drawing.Size(637, 0);
			// 
			// barDockControlLeft
			// 
			barDockControlLeft.CausesValidation = false;
			barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			barDockControlLeft.Manager = barManager;
			barDockControlLeft.Size = new System.Drawing.Size(0, 377);
			// 
			// barDockControlRight
			// 
			barDockControlRight.CausesValidation = false;
			barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			barDockControlRight.Location = new System.Drawing.Point(637, 0);
			barDockControlRight.Manager = barManager;
			barDockControlRight.Size = new System.Drawing.Size(0, 377);
			// 
			// barButtonItemRenameFolder
			// 
			barButtonItemRenameFolder.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			barButtonItemRenameFolder.Caption = "Rename";
			barButtonItemRenameFolder.Id = 2;
			barButtonItemRenameFolder.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemRenameFolder.ImageOptions.SvgImage");
			barButtonItemRenameFolder.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
			barButtonItemRenameFolder.Name = "barButtonItemRenameFolder";
			barButtonItemRenameFolder.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			barButtonItemRenameFolder.ItemClick += barButtonItemRenameFolder_ItemClick;
			// 
			// labelControl3
			// 
			labelControl3.Location = new System.Drawing.Point(10, 133);
			labelControl3.Name = "labelControl3";
			labelControl3.Size = new System.Drawing.Size(31, 13);
			labelControl3.TabIndex = 7;
			labelControl3.Text = "Users:";
			// 
			// chkcmbGroups
			// 
			chkcmbGroups.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			chkcmbGroups.EditValue = "";
			chkcmbGroups.Location = new System.Drawing.Point(54, 86);
			chkcmbGroups.MenuManager = barManager;
			chkcmbGroups.Name = "chkcmbGroups";
			chkcmbGroups.Properties.AllowMultiSelect = true;
			chkcmbGroups.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			chkcmbGroups.Properties.SelectAllItemVisible = false;
			chkcmbGroups.Size = new System.Drawing.Size(262, 20);
			chkcmbGroups.TabIndex = 6;
			// 
			// labelControl2
			// 
			labelControl2.Location = new System.Drawing.Point(10, 93);
			labelControl2.Name = "labelControl2";
			labelControl2.Size = new System.Drawing.Size(38, 13);
			labelControl2.TabIndex = 5;
			labelControl2.Text = "Groups:";
			// 
			// labelControl1
			// 
			labelControl1.Location = new System.Drawing.Point(10, 52);
			labelControl1.Name = "labelControl1";
			labelControl1.Size = new System.Drawing.Size(31, 13);
			labelControl1.TabIndex = 4;
			labelControl1.Text = "Name:";
			// 
			// txtName
			// 
			txtName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			txtName.Location = new System.Drawing.Point(54, 44);
			txtName.Name = "txtName";
			txtName.Size = new System.Drawing.Size(262, 21);
			txtName.TabIndex = 3;
			// 
			// txtSelectedNode
			// 
			txtSelectedNode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			txtSelectedNode.Location = new System.Drawing.Point(10, 10);
			txtSelectedNode.MenuManager = barManager;
			txtSelectedNode.Name = "txtSelectedNode";
			txtSelectedNode.Properties.ReadOnly = true;
			txtSelectedNode.Size = new System.Drawing.Size(306, 20);
			txtSelectedNode.TabIndex = 2;
			// 
			// btnCancel
			// 
			btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(162, 338);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(75, 23);
			btnCancel.TabIndex = 1;
			btnCancel.Text = "Cancel";
			// 
			// btnUpload
			// 
			btnUpload.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnUpload.Location = new System.Drawing.Point(243, 338);
			btnUpload.Name = "btnUpload";
			btnUpload.Size = new System.Drawing.Size(75, 23);
			btnUpload.TabIndex = 0;
			btnUpload.Text = "Upload";
			btnUpload.Click += btnUpload_Click;
			// 
			// panelControlLeftPadding
			// 
			panelControlLeftPadding.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			panelControlLeftPadding.Controls.Add(panelControl1);
			panelControlLeftPadding.Dock = System.Windows.Forms.DockStyle.Fill;
			panelControlLeftPadding.Location = new System.Drawing.Point(0, 0);
			panelControlLeftPadding.Name = "panelControlLeftPadding";
			panelControlLeftPadding.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
			panelControlLeftPadding.Size = new System.Drawing.Size(304, 377);
			panelControlLeftPadding.TabIndex = 2;
			// 
			// panelControl1
			// 
			panelControl1.Controls.Add(folderItemsControl);
			panelControl1.Controls.Add(standaloneBarDockControl);
			panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			panelControl1.Location = new System.Drawing.Point(10, 0);
			panelControl1.Name = "panelControl1";
			panelControl1.Size = new System.Drawing.Size(284, 367);
			panelControl1.TabIndex = 1;
			// 
			// IntegrationPackageForm
			// 
			AcceptButton = btnUpload;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(637, 377);
			Controls.Add(panelControlLeftPadding);
			Controls.Add(panelControlRightPadding);
			Controls.Add(barDockControlLeft);
			Controls.Add(barDockControlRight);
			Controls.Add(barDockControlBottom);
			Controls.Add(barDockControlTop);
			IconOptions.Image = (System.Drawing.Image)resources.GetObject("IntegrationPackageForm.IconOptions.Image");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "IntegrationPackageForm";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Upload Package";
			((System.ComponentModel.ISupportInitialize)imageCollection).EndInit();
			((System.ComponentModel.ISupportInitialize)panelControlRightPadding).EndInit();
			panelControlRightPadding.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)panelControl2).EndInit();
			panelControl2.ResumeLayout(false);
			panelControl2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)chkcmbUsers.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)barManager).EndInit();
			((System.ComponentModel.ISupportInitialize)chkcmbGroups.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)txtSelectedNode.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)panelControlLeftPadding).EndInit();
			panelControlLeftPadding.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
			panelControl1.ResumeLayout(false);
			panelControl1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		private DevExpress.Utils.ImageCollection imageCollection;
		private Controls.FolderItemsControl folderItemsControl;
		private DevExpress.XtraEditors.PanelControl panelControlRightPadding;
		private DevExpress.XtraEditors.PanelControl panelControlLeftPadding;
		private DevExpress.XtraEditors.PanelControl panelControl2;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnUpload;
		private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem barButtonItemAddFolder;
		private DevExpress.XtraBars.BarButtonItem barButtonItemRenameFolder;
		private DevExpress.XtraBars.BarButtonItem barButtonItemDeleteFolder;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.CheckedComboBoxEdit chkcmbGroups;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.CheckedComboBoxEdit chkcmbUsers;
		private DevExpress.XtraEditors.TextEdit txtSelectedNode;
		private System.Windows.Forms.TextBox txtName;
	}
}
