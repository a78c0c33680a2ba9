namespace MileNor.PlayEditor.Forms
{
	partial class ManageLibraries
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageLibraries));
			this.gridControlMyLibraries = new DevExpress.XtraGrid.GridControl();
			this.gridViewMyLibraries = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnAddDrawingLibrary = new DevExpress.XtraEditors.SimpleButton();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.panelControlLibraries = new DevExpress.XtraEditors.PanelControl();
			this.btnAddShapeLibrary = new DevExpress.XtraEditors.SimpleButton();
			this.behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
			this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
			this.panelControlLibrary = new DevExpress.XtraEditors.PanelControl();
			this.btnAddLibrary = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.gridControlMyLibraries)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewMyLibraries)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControlLibraries)).BeginInit();
			this.panelControlLibraries.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.behaviorManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
			this.panelControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControlLibrary)).BeginInit();
			this.panelControlLibrary.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridControlMyLibraries
			// 
			this.gridControlMyLibraries.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlMyLibraries.EmbeddedNavigator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.Append.Enabled = false;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.Append.Visible = false;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.CancelEdit.ImageIndex = 11;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.First.Visible = false;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.Last.Visible = false;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.Next.Visible = false;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.NextPage.Visible = false;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.Prev.Visible = false;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.PrevPage.Visible = false;
			this.gridControlMyLibraries.EmbeddedNavigator.Buttons.Remove.ImageIndex = 10;
			this.gridControlMyLibraries.EmbeddedNavigator.TextLocation = DevExpress.XtraEditors.NavigatorButtonsTextLocation.Center;
			this.gridControlMyLibraries.EmbeddedNavigator.ButtonClick += new DevExpress.XtraEditors.NavigatorButtonClickEventHandler(this.gridControlMyLibraries_EmbeddedNavigator_ButtonClick);
			this.gridControlMyLibraries.Location = new System.Drawing.Point(5, 5);
			this.gridControlMyLibraries.MainView = this.gridViewMyLibraries;
			this.gridControlMyLibraries.Name = "gridControlMyLibraries";
			this.gridControlMyLibraries.Size = new System.Drawing.Size(317, 208);
			this.gridControlMyLibraries.TabIndex = 4;
			this.gridControlMyLibraries.UseEmbeddedNavigator = true;
			this.gridControlMyLibraries.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridViewMyLibraries});
			// 
			// gridViewMyLibraries
			// 
			this.gridViewMyLibraries.ColumnPanelRowHeight = 30;
			this.gridViewMyLibraries.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn1});
			this.gridViewMyLibraries.GridControl = this.gridControlMyLibraries;
			this.gridViewMyLibraries.Name = "gridViewMyLibraries";
			this.gridViewMyLibraries.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewMyLibraries.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
			this.gridViewMyLibraries.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.EditFormInplace;
			this.gridViewMyLibraries.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
			this.gridViewMyLibraries.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewMyLibraries.OptionsCustomization.AllowColumnResizing = false;
			this.gridViewMyLibraries.OptionsCustomization.AllowGroup = false;
			this.gridViewMyLibraries.OptionsEditForm.ShowOnDoubleClick = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewMyLibraries.OptionsEditForm.ShowOnEnterKey = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewMyLibraries.OptionsEditForm.ShowOnF2Key = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewMyLibraries.OptionsMenu.EnableColumnMenu = false;
			this.gridViewMyLibraries.OptionsSelection.CheckBoxSelectorColumnWidth = 40;
			this.gridViewMyLibraries.OptionsView.ShowColumnHeaders = false;
			this.gridViewMyLibraries.OptionsView.ShowGroupPanel = false;
			this.gridViewMyLibraries.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewMyLibraries.OptionsView.ShowIndicator = false;
			this.gridViewMyLibraries.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewMyLibraries.RowHeight = 30;
			// 
			// gridColumn1
			// 
			this.gridColumn1.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridColumn1.AppearanceCell.Options.UseFont = true;
			this.gridColumn1.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridColumn1.AppearanceHeader.Options.UseFont = true;
			this.gridColumn1.AppearanceHeader.Options.UseTextOptions = true;
			this.gridColumn1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.gridColumn1.Caption = "Library Name";
			this.gridColumn1.FieldName = "Name";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 0;
			this.gridColumn1.Width = 319;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnOk.Location = new System.Drawing.Point(234, 5);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 7;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(153, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			// 
			// btnAddDrawingLibrary
			// 
			this.btnAddDrawingLibrary.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.btnAddDrawingLibrary.Location = new System.Drawing.Point(5, 5);
			this.btnAddDrawingLibrary.Name = "btnAddDrawingLibrary";
			this.btnAddDrawingLibrary.Size = new System.Drawing.Size(149, 23);
			this.btnAddDrawingLibrary.TabIndex = 9;
			this.btnAddDrawingLibrary.Text = "Add Drawing Library";
			this.btnAddDrawingLibrary.Click += new System.EventHandler(this.btnAddDrawingLibrary_Click);
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.btnCancel);
			this.panelControl1.Controls.Add(this.btnOk);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControl1.Location = new System.Drawing.Point(0, 290);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(327, 39);
			this.panelControl1.TabIndex = 10;
			// 
			// panelControlLibraries
			// 
			this.panelControlLibraries.Controls.Add(this.btnAddShapeLibrary);
			this.panelControlLibraries.Controls.Add(this.btnAddDrawingLibrary);
			this.panelControlLibraries.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelControlLibraries.Location = new System.Drawing.Point(0, 36);
			this.panelControlLibraries.Name = "panelControlLibraries";
			this.panelControlLibraries.Size = new System.Drawing.Size(327, 36);
			this.panelControlLibraries.TabIndex = 11;
			// 
			// btnAddShapeLibrary
			// 
			this.btnAddShapeLibrary.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnAddShapeLibrary.Location = new System.Drawing.Point(165, 5);
			this.btnAddShapeLibrary.Name = "btnAddShapeLibrary";
			this.btnAddShapeLibrary.Size = new System.Drawing.Size(149, 23);
			this.btnAddShapeLibrary.TabIndex = 10;
			this.btnAddShapeLibrary.Text = "Add Shape Library";
			this.btnAddShapeLibrary.Click += new System.EventHandler(this.btnAddShapeLibrary_Click);
			// 
			// panelControl3
			// 
			this.panelControl3.Controls.Add(this.gridControlMyLibraries);
			this.panelControl3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl3.Location = new System.Drawing.Point(0, 72);
			this.panelControl3.Name = "panelControl3";
			this.panelControl3.Padding = new System.Windows.Forms.Padding(3);
			this.panelControl3.Size = new System.Drawing.Size(327, 218);
			this.panelControl3.TabIndex = 12;
			// 
			// panelControlLibrary
			// 
			this.panelControlLibrary.Controls.Add(this.btnAddLibrary);
			this.panelControlLibrary.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelControlLibrary.Location = new System.Drawing.Point(0, 0);
			this.panelControlLibrary.Name = "panelControlLibrary";
			this.panelControlLibrary.Size = new System.Drawing.Size(327, 36);
			this.panelControlLibrary.TabIndex = 13;
			// 
			// btnAddLibrary
			// 
			this.btnAddLibrary.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.btnAddLibrary.Location = new System.Drawing.Point(5, 5);
			this.btnAddLibrary.Name = "btnAddLibrary";
			this.btnAddLibrary.Size = new System.Drawing.Size(309, 23);
			this.btnAddLibrary.TabIndex = 9;
			this.btnAddLibrary.Text = "Add Library";
			this.btnAddLibrary.Click += new System.EventHandler(this.btnAddLibrary_Click);
			// 
			// ManageLibraries
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(324, 329);
			this.Controls.Add(this.panelControl3);
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.panelControlLibraries);
			this.Controls.Add(this.panelControlLibrary);
			this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ManageLibraries.IconOptions.Image")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManageLibraries";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manage Libraries";
			((System.ComponentModel.ISupportInitialize)(this.gridControlMyLibraries)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewMyLibraries)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControlLibraries)).EndInit();
			this.panelControlLibraries.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.behaviorManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
			this.panelControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControlLibrary)).EndInit();
			this.panelControlLibrary.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private DevExpress.XtraGrid.GridControl gridControlMyLibraries;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewMyLibraries;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnAddDrawingLibrary;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.PanelControl panelControlLibraries;
		private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
		private DevExpress.XtraEditors.PanelControl panelControl3;
		private DevExpress.XtraEditors.PanelControl panelControlLibrary;
		private DevExpress.XtraEditors.SimpleButton btnAddLibrary;
		private DevExpress.XtraEditors.SimpleButton btnAddShapeLibrary;
	}
}
