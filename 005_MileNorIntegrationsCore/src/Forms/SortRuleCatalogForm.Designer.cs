using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.PlayVideoData;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Forms
{
    partial class SortRuleCatalogForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortRuleCatalogForm));
            this.gridControlCatalog = new GridControl();
            this.gridViewCatalog = new GridView();
            this.colName = new GridColumn();
            this.colDescription = new GridColumn();
            this.panelButtons = new Panel();
            this.btnClose = new SimpleButton();
            this.barManager = new BarManager(components);
            this.barCRUD = new Bar();
            this.barButtonItemNew = new BarButtonItem();
            this.barButtonItemEdit = new BarButtonItem();
            this.barButtonItemDelete = new BarButtonItem();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.standaloneBarDockControlCRUD = new StandaloneBarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlCatalog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCatalog)).BeginInit();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlCatalog
            // 
            this.gridControlCatalog.Dock = DockStyle.Fill;
            this.gridControlCatalog.Location = new Point(0, 32);
            this.gridControlCatalog.MainView = this.gridViewCatalog;
            this.gridControlCatalog.Name = "gridControlCatalog";
            this.gridControlCatalog.Size = new Size(550, 273);
            this.gridControlCatalog.TabIndex = 0;
            this.gridControlCatalog.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridViewCatalog });
            // 
            // gridViewCatalog
            // 
            this.gridViewCatalog.Columns.AddRange(new GridColumn[] { this.colName, this.colDescription });
            this.gridViewCatalog.GridControl = this.gridControlCatalog;
            this.gridViewCatalog.Name = "gridViewCatalog";
            this.gridViewCatalog.OptionsBehavior.Editable = false;
            this.gridViewCatalog.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewCatalog.OptionsCustomization.AllowGroup = false;
            this.gridViewCatalog.OptionsMenu.EnableColumnMenu = false;
            this.gridViewCatalog.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewCatalog.OptionsView.ShowGroupPanel = false;
            this.gridViewCatalog.OptionsView.ShowIndicator = false;
            this.gridViewCatalog.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridViewCatalog_FocusedRowChanged);
            this.gridViewCatalog.DoubleClick += new EventHandler(this.GridViewCatalog_DoubleClick);
            // 
            // colName
            // 
            this.colName.Caption = "Name";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 200;
            // 
            // colDescription
            // 
            this.colDescription.Caption = "Columns";
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.OptionsColumn.AllowEdit = false;
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 1;
            this.colDescription.Width = 300;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnClose);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Location = new Point(0, 305);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new Padding(10, 5, 10, 5);
            this.panelButtons.Size = new Size(550, 45);
            this.panelButtons.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(460, 8);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(80, 28);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new Bar[] { this.barCRUD });
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockControls.Add(this.standaloneBarDockControlCRUD);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new BarItem[] { this.barButtonItemNew, this.barButtonItemEdit, this.barButtonItemDelete });
            this.barManager.MaxItemId = 3;
            // 
            // barCRUD
            // 
            this.barCRUD.BarName = "Toolbar";
            this.barCRUD.DockCol = 0;
            this.barCRUD.DockRow = 0;
            this.barCRUD.DockStyle = BarDockStyle.Top;
            this.barCRUD.FloatLocation = new Point(479, 154);
            this.barCRUD.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barButtonItemNew),
            new LinkPersistInfo(this.barButtonItemEdit),
            new LinkPersistInfo(this.barButtonItemDelete)});
            this.barCRUD.OptionsBar.AllowQuickCustomization = false;
            this.barCRUD.OptionsBar.DisableClose = true;
            this.barCRUD.OptionsBar.DisableCustomization = true;
            this.barCRUD.OptionsBar.DrawBorder = false;
            this.barCRUD.OptionsBar.UseWholeRow = true;
            this.barCRUD.Text = "Toolbar";
            // 
            // barButtonItemNew
            // 
            this.barButtonItemNew.Alignment = BarItemLinkAlignment.Left;
            this.barButtonItemNew.Caption = "New";
            this.barButtonItemNew.Id = 0;
            this.barButtonItemNew.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemNew.ImageOptions.SvgImage");
            this.barButtonItemNew.ImageOptions.SvgImageSize = new Size(24, 24);
            this.barButtonItemNew.Name = "barButtonItemNew";
            this.barButtonItemNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemNew.ItemClick += new ItemClickEventHandler(this.barButtonItemNew_ItemClick);
            // 
            // barButtonItemEdit
            // 
            this.barButtonItemEdit.Alignment = BarItemLinkAlignment.Left;
            this.barButtonItemEdit.Caption = "Edit";
            this.barButtonItemEdit.Id = 1;
            this.barButtonItemEdit.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemEdit.ImageOptions.SvgImage");
            this.barButtonItemEdit.ImageOptions.SvgImageSize = new Size(24, 24);
            this.barButtonItemEdit.Name = "barButtonItemEdit";
            this.barButtonItemEdit.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemEdit.ItemClick += new ItemClickEventHandler(this.barButtonItemEdit_ItemClick);
            // 
            // barButtonItemDelete
            // 
            this.barButtonItemDelete.Alignment = BarItemLinkAlignment.Left;
            this.barButtonItemDelete.Caption = "Remove";
            this.barButtonItemDelete.Id = 2;
            this.barButtonItemDelete.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemDelete.ImageOptions.SvgImage");
            this.barButtonItemDelete.ImageOptions.SvgImageSize = new Size(24, 24);
            this.barButtonItemDelete.Name = "barButtonItemDelete";
            this.barButtonItemDelete.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemDelete.ItemClick += new ItemClickEventHandler(this.barButtonItemDelete_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new Size(550, 32);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 350);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new Size(550, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 32);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new Size(0, 318);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(550, 32);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new Size(0, 318);
            // 
            // standaloneBarDockControlCRUD
            // 
            this.standaloneBarDockControlCRUD.AutoSize = true;
            this.standaloneBarDockControlCRUD.CausesValidation = false;
            this.standaloneBarDockControlCRUD.Dock = DockStyle.Top;
            this.standaloneBarDockControlCRUD.Location = new Point(0, 32);
            this.standaloneBarDockControlCRUD.Manager = this.barManager;
            this.standaloneBarDockControlCRUD.Name = "standaloneBarDockControlCRUD";
            this.standaloneBarDockControlCRUD.Size = new Size(550, 0);
            this.standaloneBarDockControlCRUD.Text = "standaloneBarDockControl1";
            // 
            // SortRuleCatalogForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(550, 350);
            this.Controls.Add(this.gridControlCatalog);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.standaloneBarDockControlCRUD);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.CancelButton = this.btnClose;
            this.IconOptions.Image = (Image)resources.GetObject("SortRuleCatalogForm.IconOptions.Image");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(450, 250);
            this.Name = "SortRuleCatalogForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sort Rules";
            ((System.ComponentModel.ISupportInitialize)(this.gridControlCatalog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCatalog)).EndInit();
            this.panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Catalog Item
        internal class SortRuleCatalogItem
        {
            public SortRule Rule { get; }
            public string Name => Rule.Name ?? "(Unnamed)";
            public string Description { get; private set; }

            public SortRuleCatalogItem(SortRule rule, IEnumerable<DataColumn> availableColumns, JALRITECColumnSet columnSet)
            {
                Rule = rule;
                UpdateDescription(availableColumns, columnSet);
            }

            public void UpdateDescription(IEnumerable<DataColumn> availableColumns, JALRITECColumnSet columnSet)
            {
                if (Rule.Columns == null || Rule.Columns.Count == 0)
                {
                    Description = "(no columns)";
                    return;
                }

                var parts = Rule.Columns.Select(c =>
                {
                    var colName = ResolveDisplayName(c.ColumnName, availableColumns, columnSet);
                    var order = c.SortOrder == ColumnRuleSortOrder.Ascending ? "Asc"
                        : c.SortOrder == ColumnRuleSortOrder.Descending ? "Desc"
                        : c.SortOrder == ColumnRuleSortOrder.MostFrequent ? "MostFreq"
                        : "LeastFreq";
                    return $"{colName} ({order})";
                });

                Description = string.Join(", ", parts);
            }

            private static string ResolveDisplayName(string columnName, IEnumerable<DataColumn> availableColumns, JALRITECColumnSet columnSet)
            {
                // 1. Try available columns first, matching on FieldKey
                if (availableColumns != null)
                {
                    var dataCol = availableColumns.FirstOrDefault(c =>
                        c.FieldKey != null && c.FieldKey.Equals(columnName, StringComparison.OrdinalIgnoreCase));
                    if (dataCol != null)
                        return dataCol.Name;
                }

                // 2. Fallback: search the column set's columns by TemplateName
                if (columnSet?.Columns != null)
                {
                    var jalritecCol = columnSet.Columns.FirstOrDefault(c =>
                        c.TemplateName != null && c.TemplateName.Equals(columnName, StringComparison.OrdinalIgnoreCase));
                    if (jalritecCol != null)
                        return jalritecCol.Name;
                }

                return columnName;
            }
        }
        #endregion
    }
}
