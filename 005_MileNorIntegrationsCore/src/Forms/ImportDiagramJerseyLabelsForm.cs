/*
 * Shows a modal dialog for editing two lists of jersey label mappings, offense and defense, in
 * side-by-side grids. The static entry point loads copies of the caller's mappings into each grid,
 * and toolbar buttons add, remove or clear rows. The edited lists come back only when OK closes
 * the dialog. Each side keeps a BindingList field that its grid and its button handlers share, so
 * the Offense and Defense setters must run before any toolbar button is clicked.
 */
namespace MileNor.Integrations.Core.Forms
{
    using MileNor.Integrations.Core.Models;
    using JerseyLabelMapping = MileNor.Core.Models.JerseyLabelMapping;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;

    public class ImportDiagramJerseyLabelsForm : XtraForm
    {
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.PanelControl panelControlFooter;
        private DevExpress.XtraEditors.PanelControl panelControlLeft;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlLeft;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barOffense;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOffenseAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOffenseDelete;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOffenseDeleteAll;
        private DevExpress.XtraBars.Bar barDefense;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDefenseAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDefenseDelete;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDefenseDeleteAll;
        private DevExpress.XtraGrid.GridControl gridControlOffense;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewOffense;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLabel;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnJerseys;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlRight;
        private DevExpress.XtraEditors.PanelControl panelControlRight;
        private DevExpress.XtraGrid.GridControl gridControlDefense;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDefense;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraBars.BarStaticItem barStaticItemOffense;
        private DevExpress.XtraBars.BarStaticItem barStaticItemDefense;

        /// <summary>
        /// Working list behind the offense grid: the setter replaces it, and the add and remove
        /// handlers change it. The grid shows each change because it is bound to this same list.
        /// </summary>
        private BindingList<JerseyLabelMapping> _offense = null;
        private BindingList<JerseyLabelMapping> _defense = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The constructor is private, so instances are created only inside this class, and
        /// TryGetJerseyLabelImportSettings sets both lists before showing the form.
        /// </summary>
        private ImportDiagramJerseyLabelsForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the import diagram jersey labels form and returns the settings.
        /// </summary>
        public static bool TryGetJerseyLabelImportSettings(IEnumerable<JerseyLabelMapping> offense, IEnumerable<JerseyLabelMapping> defense,
            out IEnumerable<JerseyLabelMapping> newOffense, out IEnumerable<JerseyLabelMapping> newDefense)
        {
            // The using block disposes the form only after the outputs have been read from it.
            using (var form = new ImportDiagramJerseyLabelsForm())
            {
                form.Offense = offense;
                form.Defense = defense;

                // Cancel, Escape (CancelButton) and closing the window all give a result other
                // than OK. Only btnOk_Click produces OK.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The outputs are the dialog's own lists of cloned mappings, not the caller's
                    // objects.
                    newOffense = form.Offense;
                    newDefense = form.Defense;

                    return true;
                }

                newOffense = null;
                newDefense = null;

                return false;
            }
        }

        /// <summary>
        /// Gets or sets offense.
        /// </summary>
        private IEnumerable<JerseyLabelMapping> Offense
        {
            // The setter always assigns _offense as DataSource, so this returns the same list the
            // handlers edit.
            get { return this.gridControlOffense.DataSource as IEnumerable<JerseyLabelMapping>; }
            set
            {
                if (value != null)
                {
                    // Cloning means grid edits touch only copies, so cancelling leaves the
                    // caller's mappings unchanged. For example, three mappings passed in become a
                    // three-row grid of three new objects.
                    this._offense = new BindingList<JerseyLabelMapping>(value.Select(x => x.Clone()).ToList());
                    this.gridControlOffense.DataSource = this._offense;
                }
                else
                {
                    // A null input becomes an empty list, so the handlers always have a list to
                    // edit and OK returns an empty sequence rather than null.
                    this._offense = new BindingList<JerseyLabelMapping>();
                    this.gridControlOffense.DataSource = this._offense;
                }

                this.gridControlOffense.Refresh();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close makes ShowDialog return OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Gets or sets defense.
        /// </summary>
        private IEnumerable<JerseyLabelMapping> Defense
        {
            // Mirrors Offense for the defense grid and _defense.
            get { return this.gridControlDefense.DataSource as IEnumerable<JerseyLabelMapping>; }
            set
            {
                if (value != null)
                {
                    this._defense = new BindingList<JerseyLabelMapping>(value.Select(x => x.Clone()).ToList());
                    this.gridControlDefense.DataSource = this._defense;
                }
                else
                {
                    this._defense = new BindingList<JerseyLabelMapping>();
                    this.gridControlDefense.DataSource = this._defense;
                }

                this.gridControlDefense.Refresh();
            }
        }

        private void barButtonItemOffenseAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var mapping = new JerseyLabelMapping();
            this._offense.Add(mapping);

            // The new mapping is appended last, and sorting, grouping and filtering are turned off
            // in the view. So RowCount - 1 is its row: with two rows, adding makes three and
            // focuses handle 2.
            this.gridViewOffense.FocusedRowHandle = this.gridViewOffense.RowCount - 1;
        }

        private void barButtonItemOffenseDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // With no rows there is no focused row, the cast yields null and nothing is removed.
            var mapping = this.gridViewOffense.GetFocusedRow() as JerseyLabelMapping;

            if (mapping != null)
            {
                this._offense.Remove(mapping);
            }
        }

        private void barButtonItemOffenseDeleteAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The bound grid redraws empty because the BindingList raises a reset.
            this._offense.Clear();
        }

        private void barButtonItemDefenseAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var mapping = new JerseyLabelMapping();
            this._defense.Add(mapping);

            // Same as the offense case: the appended row is the last handle, because sorting is
            // disabled.
            this.gridViewDefense.FocusedRowHandle = this.gridViewDefense.RowCount - 1;
        }

        private void barButtonItemDefenseDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A null focused row, as on an empty grid, is skipped.
            var mapping = this.gridViewDefense.GetFocusedRow() as JerseyLabelMapping;

            if (mapping != null)
            {
                this._defense.Remove(mapping);
            }
        }

        private void barButtonItemDefenseDeleteAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this._defense.Clear();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the bar manager, so disposing it also releases the toolbars.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two panels, each with a standalone toolbar docked above a grid. The grid columns
        /// bind to the Label and Jerseys properties by field name, so renaming those properties
        /// breaks the binding. Cancel needs no handler because its DialogResult closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDiagramJerseyLabelsForm));
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlFooter = new DevExpress.XtraEditors.PanelControl();
            this.panelControlLeft = new DevExpress.XtraEditors.PanelControl();
            this.gridControlOffense = new DevExpress.XtraGrid.GridControl();
            this.gridViewOffense = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnLabel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnJerseys = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barOffense = new DevExpress.XtraBars.Bar();
            this.barStaticItemOffense = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemOffenseAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemOffenseDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemOffenseDeleteAll = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlLeft = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barDefense = new DevExpress.XtraBars.Bar();
            this.barStaticItemDefense = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemDefenseAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDefenseDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDefenseDeleteAll = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlRight = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelControlRight = new DevExpress.XtraEditors.PanelControl();
            this.gridControlDefense = new DevExpress.XtraGrid.GridControl();
            this.gridViewDefense = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).BeginInit();
            this.panelControlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLeft)).BeginInit();
            this.panelControlLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOffense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOffense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlRight)).BeginInit();
            this.panelControlRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDefense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDefense)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(438, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(357, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // panelControlFooter
            // 
            this.panelControlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlFooter.Controls.Add(this.btnOk);
            this.panelControlFooter.Controls.Add(this.btnCancel);
            this.panelControlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControlFooter.Location = new System.Drawing.Point(0, 271);
            this.panelControlFooter.Name = "panelControlFooter";
            this.panelControlFooter.Size = new System.Drawing.Size(525, 42);
            this.panelControlFooter.TabIndex = 2;
            // 
            // panelControlLeft
            // 
            this.panelControlLeft.Controls.Add(this.gridControlOffense);
            this.panelControlLeft.Controls.Add(this.standaloneBarDockControlLeft);
            this.panelControlLeft.Location = new System.Drawing.Point(12, 12);
            this.panelControlLeft.Name = "panelControlLeft";
            this.panelControlLeft.Size = new System.Drawing.Size(245, 252);
            this.panelControlLeft.TabIndex = 3;
            // 
            // gridControlOffense
            // 
            this.gridControlOffense.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlOffense.Location = new System.Drawing.Point(2, 35);
            this.gridControlOffense.MainView = this.gridViewOffense;
            this.gridControlOffense.MenuManager = this.barManager;
            this.gridControlOffense.Name = "gridControlOffense";
            this.gridControlOffense.Size = new System.Drawing.Size(241, 215);
            this.gridControlOffense.TabIndex = 1;
            this.gridControlOffense.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewOffense});
            // 
            // gridViewOffense
            // 
            this.gridViewOffense.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewOffense.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnLabel,
            this.gridColumnJerseys});
            this.gridViewOffense.GridControl = this.gridControlOffense;
            this.gridViewOffense.Name = "gridViewOffense";
            this.gridViewOffense.OptionsCustomization.AllowFilter = false;
            this.gridViewOffense.OptionsCustomization.AllowGroup = false;
            this.gridViewOffense.OptionsCustomization.AllowSort = false;
            this.gridViewOffense.OptionsMenu.EnableColumnMenu = false;
            this.gridViewOffense.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewOffense.OptionsView.ShowGroupPanel = false;
            this.gridViewOffense.OptionsView.ShowIndicator = false;
            // 
            // gridColumnLabel
            // 
            this.gridColumnLabel.Caption = "Label";
            this.gridColumnLabel.FieldName = "Label";
            this.gridColumnLabel.MaxWidth = 100;
            this.gridColumnLabel.MinWidth = 100;
            this.gridColumnLabel.Name = "gridColumnLabel";
            this.gridColumnLabel.Visible = true;
            this.gridColumnLabel.VisibleIndex = 0;
            this.gridColumnLabel.Width = 100;
            // 
            // gridColumnJerseys
            // 
            this.gridColumnJerseys.Caption = "Jerseys";
            this.gridColumnJerseys.FieldName = "Jerseys";
            this.gridColumnJerseys.Name = "gridColumnJerseys";
            this.gridColumnJerseys.Visible = true;
            this.gridColumnJerseys.VisibleIndex = 1;
            this.gridColumnJerseys.Width = 163;
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barOffense,
            this.barDefense});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockControls.Add(this.standaloneBarDockControlLeft);
            this.barManager.DockControls.Add(this.standaloneBarDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemOffenseAdd,
            this.barButtonItemOffenseDelete,
            this.barButtonItemOffenseDeleteAll,
            this.barButtonItemDefenseAdd,
            this.barButtonItemDefenseDelete,
            this.barButtonItemDefenseDeleteAll,
            this.barStaticItemOffense,
            this.barStaticItemDefense});
            this.barManager.MaxItemId = 8;
            // 
            // barOffense
            // 
            this.barOffense.BarName = "Offense";
            this.barOffense.DockCol = 0;
            this.barOffense.DockRow = 0;
            this.barOffense.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barOffense.FloatLocation = new System.Drawing.Point(464, 176);
            this.barOffense.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemOffense),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOffenseAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOffenseDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOffenseDeleteAll)});
            this.barOffense.OptionsBar.AllowQuickCustomization = false;
            this.barOffense.OptionsBar.DisableClose = true;
            this.barOffense.OptionsBar.DisableCustomization = true;
            this.barOffense.OptionsBar.DrawBorder = false;
            this.barOffense.OptionsBar.UseWholeRow = true;
            this.barOffense.StandaloneBarDockControl = this.standaloneBarDockControlLeft;
            this.barOffense.Text = "Offense";
            // 
            // barStaticItemOffense
            // 
            this.barStaticItemOffense.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItemOffense.Caption = "Offense";
            this.barStaticItemOffense.Id = 6;
            this.barStaticItemOffense.Name = "barStaticItemOffense";
            // 
            // barButtonItemOffenseAdd
            // 
            this.barButtonItemOffenseAdd.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemOffenseAdd.Caption = "Add";
            this.barButtonItemOffenseAdd.Id = 0;
            this.barButtonItemOffenseAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemOffenseAdd.ImageOptions.SvgImage")));
            this.barButtonItemOffenseAdd.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemOffenseAdd.Name = "barButtonItemOffenseAdd";
            this.barButtonItemOffenseAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOffenseAdd_ItemClick);
            // 
            // barButtonItemOffenseDelete
            // 
            this.barButtonItemOffenseDelete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemOffenseDelete.Caption = "Remove";
            this.barButtonItemOffenseDelete.Id = 1;
            this.barButtonItemOffenseDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemOffenseDelete.ImageOptions.SvgImage")));
            this.barButtonItemOffenseDelete.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemOffenseDelete.Name = "barButtonItemOffenseDelete";
            this.barButtonItemOffenseDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOffenseDelete_ItemClick);
            // 
            // barButtonItemOffenseDeleteAll
            // 
            this.barButtonItemOffenseDeleteAll.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemOffenseDeleteAll.Caption = "Remove All";
            this.barButtonItemOffenseDeleteAll.Id = 2;
            this.barButtonItemOffenseDeleteAll.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemOffenseDeleteAll.ImageOptions.SvgImage")));
            this.barButtonItemOffenseDeleteAll.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemOffenseDeleteAll.Name = "barButtonItemOffenseDeleteAll";
            this.barButtonItemOffenseDeleteAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOffenseDeleteAll_ItemClick);
            // 
            // standaloneBarDockControlLeft
            // 
            this.standaloneBarDockControlLeft.AutoSize = true;
            this.standaloneBarDockControlLeft.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            this.standaloneBarDockControlLeft.CausesValidation = false;
            this.standaloneBarDockControlLeft.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlLeft.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlLeft.Manager = this.barManager;
            this.standaloneBarDockControlLeft.Name = "standaloneBarDockControlLeft";
            this.standaloneBarDockControlLeft.Size = new System.Drawing.Size(241, 33);
            this.standaloneBarDockControlLeft.Text = "standaloneBarDockControl1";
            // 
            // barDefense
            // 
            this.barDefense.BarName = "Defense";
            this.barDefense.DockCol = 0;
            this.barDefense.DockRow = 0;
            this.barDefense.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barDefense.FloatLocation = new System.Drawing.Point(556, 144);
            this.barDefense.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemDefense),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDefenseAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDefenseDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDefenseDeleteAll)});
            this.barDefense.OptionsBar.AllowDelete = true;
            this.barDefense.OptionsBar.DisableClose = true;
            this.barDefense.OptionsBar.DisableCustomization = true;
            this.barDefense.OptionsBar.DrawBorder = false;
            this.barDefense.OptionsBar.UseWholeRow = true;
            this.barDefense.StandaloneBarDockControl = this.standaloneBarDockControlRight;
            this.barDefense.Text = "Defense";
            // 
            // barStaticItemDefense
            // 
            this.barStaticItemDefense.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItemDefense.Caption = "Defense";
            this.barStaticItemDefense.Id = 7;
            this.barStaticItemDefense.Name = "barStaticItemDefense";
            // 
            // barButtonItemDefenseAdd
            // 
            this.barButtonItemDefenseAdd.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemDefenseAdd.Caption = "Add";
            this.barButtonItemDefenseAdd.Id = 3;
            this.barButtonItemDefenseAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemDefenseAdd.ImageOptions.SvgImage")));
            this.barButtonItemDefenseAdd.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemDefenseAdd.Name = "barButtonItemDefenseAdd";
            this.barButtonItemDefenseAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDefenseAdd_ItemClick);
            // 
            // barButtonItemDefenseDelete
            // 
            this.barButtonItemDefenseDelete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemDefenseDelete.Caption = "Remove";
            this.barButtonItemDefenseDelete.Id = 4;
            this.barButtonItemDefenseDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemDefenseDelete.ImageOptions.SvgImage")));
            this.barButtonItemDefenseDelete.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemDefenseDelete.Name = "barButtonItemDefenseDelete";
            this.barButtonItemDefenseDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDefenseDelete_ItemClick);
            // 
            // barButtonItemDefenseDeleteAll
            // 
            this.barButtonItemDefenseDeleteAll.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemDefenseDeleteAll.Caption = "Remove All";
            this.barButtonItemDefenseDeleteAll.Id = 5;
            this.barButtonItemDefenseDeleteAll.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemDefenseDeleteAll.ImageOptions.SvgImage")));
            this.barButtonItemDefenseDeleteAll.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemDefenseDeleteAll.Name = "barButtonItemDefenseDeleteAll";
            this.barButtonItemDefenseDeleteAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDefenseDeleteAll_ItemClick);
            // 
            // standaloneBarDockControlRight
            // 
            this.standaloneBarDockControlRight.AutoSize = true;
            this.standaloneBarDockControlRight.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            this.standaloneBarDockControlRight.CausesValidation = false;
            this.standaloneBarDockControlRight.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlRight.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlRight.Manager = this.barManager;
            this.standaloneBarDockControlRight.Name = "standaloneBarDockControlRight";
            this.standaloneBarDockControlRight.Size = new System.Drawing.Size(241, 33);
            this.standaloneBarDockControlRight.Text = "standaloneBarDockControl1";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(525, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 313);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(525, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 313);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(525, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 313);
            // 
            // panelControlRight
            // 
            this.panelControlRight.Controls.Add(this.gridControlDefense);
            this.panelControlRight.Controls.Add(this.standaloneBarDockControlRight);
            this.panelControlRight.Location = new System.Drawing.Point(268, 12);
            this.panelControlRight.Name = "panelControlRight";
            this.panelControlRight.Size = new System.Drawing.Size(245, 252);
            this.panelControlRight.TabIndex = 8;
            // 
            // gridControlDefense
            // 
            this.gridControlDefense.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlDefense.Location = new System.Drawing.Point(2, 35);
            this.gridControlDefense.MainView = this.gridViewDefense;
            this.gridControlDefense.MenuManager = this.barManager;
            this.gridControlDefense.Name = "gridControlDefense";
            this.gridControlDefense.Size = new System.Drawing.Size(241, 215);
            this.gridControlDefense.TabIndex = 3;
            this.gridControlDefense.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDefense});
            // 
            // gridViewDefense
            // 
            this.gridViewDefense.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewDefense.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2});
            this.gridViewDefense.GridControl = this.gridControlDefense;
            this.gridViewDefense.Name = "gridViewDefense";
            this.gridViewDefense.OptionsCustomization.AllowFilter = false;
            this.gridViewDefense.OptionsCustomization.AllowGroup = false;
            this.gridViewDefense.OptionsCustomization.AllowSort = false;
            this.gridViewDefense.OptionsMenu.EnableColumnMenu = false;
            this.gridViewDefense.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewDefense.OptionsView.ShowGroupPanel = false;
            this.gridViewDefense.OptionsView.ShowIndicator = false;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Label";
            this.gridColumn1.FieldName = "Label";
            this.gridColumn1.MaxWidth = 100;
            this.gridColumn1.MinWidth = 100;
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            this.gridColumn1.Width = 100;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "Jerseys";
            this.gridColumn2.FieldName = "Jerseys";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            this.gridColumn2.Width = 163;
            // 
            // ImportDiagramJerseyLabelsForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(525, 313);
            this.Controls.Add(this.panelControlRight);
            this.Controls.Add(this.panelControlLeft);
            this.Controls.Add(this.panelControlFooter);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ImportDiagramJerseyLabelsForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportDiagramJerseyLabelsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Label Jersey Mapping";
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).EndInit();
            this.panelControlFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLeft)).EndInit();
            this.panelControlLeft.ResumeLayout(false);
            this.panelControlLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOffense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOffense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlRight)).EndInit();
            this.panelControlRight.ResumeLayout(false);
            this.panelControlRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDefense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDefense)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
