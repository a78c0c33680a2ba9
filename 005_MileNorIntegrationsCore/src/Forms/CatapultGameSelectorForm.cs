/*
 * Shows a modal picker that builds a list of Catapult folders for later use as games. Changing the
 * folder type reloads the tree. Tree focus and double-clicks set a shared focused-folder field,
 * and AddFocusedFolder copies that folder into a binding list shown in the right-hand grid. The
 * remove buttons and a grid double-click edit the same list. Only the OK button turns the list
 * into GameSelection results with Partner "Catapult". SelectGames returns those results, or null
 * for any other dialog result.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Modal form for selecting one or more Catapult folders (games) to use as video sources.
    /// </summary>
    /// <remarks>
    /// Layout: A splitter with a left panel containing the type filter and folder tree,
    /// and a right panel showing the list of selected games.
    /// Double-clicking a folder adds it to the right grid.
    /// Returns a list of <see cref="GameSelection"/> with Partner = "Catapult" and GameId = folder id.
    /// </remarks>
    public class CatapultGameSelectorForm : XtraForm
    {
        #region Fields

        private readonly ICatapultController _partnerController;
        /// <summary>
        /// This list is the grid's DataSource, so Add, Remove and Clear on it update the grid
        /// without any manual refresh.
        /// </summary>
        private readonly BindingList<GameSelectionViewModel> _selectedGames;
        /// <summary>
        /// Stays null until OK is clicked; SelectGames reads it only when ShowDialog returns OK.
        /// </summary>
        private List<GameSelection> _result;
        /// <summary>
        /// Holds the last folder reported by the tree and is shared by UpdateAddButtonState and
        /// AddFocusedFolder; it is null until the tree raises its first event.
        /// </summary>
        private FolderDataCatapult _focusedFolder;

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private CatapultTreeListControl catapultTreeListControl;
        private CatapultFolderTypeControl catapultFolderTypeControl;
        private DevExpress.XtraEditors.PanelControl panelControlAddButton;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.PanelControl panelControlRight;
        private DevExpress.XtraGrid.GridControl gridControlSelected;
        private GridView gridViewSelected;
        private GridColumn gridColumnName;
        private GridColumn gridColumnGameId;
        private DevExpress.XtraEditors.PanelControl panelControlRemoveButtons;
        private DevExpress.XtraEditors.SimpleButton btnRemoveSelected;
        private DevExpress.XtraEditors.SimpleButton btnRemoveAll;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.PanelControl panelControlMain;
        private DevExpress.XtraEditors.PanelControl panelControlFooter;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor is private, so forms are created only through SelectGames.
        /// </summary>
        private CatapultGameSelectorForm(List<GameSelection> existingSelections)
        {
            // Must run before the DataSource assignment below, because gridControlSelected is
            // created inside InitializeComponent.
            InitializeComponent();

            _partnerController = ServiceRegistry.Get<ICatapultController>();
            _selectedGames = new BindingList<GameSelectionViewModel>();

            // Restore existing selections if any
            if (existingSelections != null)
            {
                // Entries are copied as given, without the duplicate check used by
                // AddFocusedFolder; their Partner is dropped and replaced with "Catapult" when OK
                // is clicked.
                foreach (var gs in existingSelections)
                {
                    _selectedGames.Add(new GameSelectionViewModel
                    {
                        Name = gs.Name,
                        GameId = gs.GameId
                    });
                }
            }

            gridControlSelected.DataSource = _selectedGames;
        }

        /// <summary>
        /// Shows the Catapult game selector form and returns the selected games.
        /// </summary>
        /// <param name="existingSelections">Optional pre-existing selections to restore.</param>
        /// <returns>
        /// List of <see cref="GameSelection"/> with Partner = "Catapult", or null if cancelled.
        /// </returns>
        public static List<GameSelection> SelectGames(List<GameSelection> existingSelections = null)
        {
            // The using block disposes the form after ShowDialog returns, since closing a modal
            // form does not dispose it.
            using (var dlg = new CatapultGameSelectorForm(existingSelections))
            {
                // Cancel, Escape (via CancelButton) and the close box all give a non-OK result and
                // so return null; OK with an empty list returns an empty list, not null.
                if (dlg.ShowDialog() == DialogResult.OK)
                    return dlg._result;

                return null;
            }
        }

        #endregion

        #region Event Handlers

        private void CatapultFolderTypeControl_FolderTypeDataChanged(object sender, EventArgs e)
        {
            try
            {
                // Hide runs in finally, so the wait panel is removed even if LoadRoot throws.
                ServiceRegistry.WaitingService.ShowPanelWait("Loading folders...");
                catapultTreeListControl.LoadRoot();
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        private void CatapultTreeListControl_FolderSelected(object sender, CatapultTreeListControl.FolderSelectedEventArgs e)
        {
            _focusedFolder = e.Folder;
            // The Add button is enabled only when a focused folder exists and has plays, which
            // matches the first two guards in AddFocusedFolder.
            UpdateAddButtonState();
        }

        private void UpdateAddButtonState()
        {
            btnAdd.Enabled = _focusedFolder != null && _focusedFolder.HasPlays;
        }

        /// <summary>
        /// A double-click does not depend on the Add button being enabled; AddFocusedFolder repeats
        /// the same checks itself.
        /// </summary>
        private void CatapultTreeListControl_FolderDoubleClicked(object sender, CatapultTreeListControl.FolderSelectedEventArgs e)
        {
            _focusedFolder = e.Folder;
            AddFocusedFolder();
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            AddFocusedFolder();
        }

        private void AddFocusedFolder()
        {
            // Null or play-less folders are ignored silently; only a missing id or a duplicate id
            // shows a message.
            if (_focusedFolder == null)
                return;

            if (!_focusedFolder.HasPlays)
                return;

            string folderId = _focusedFolder.Id;
            if (string.IsNullOrEmpty(folderId))
            {
                XtraMessageBox.Show("The selected item does not have a valid identifier.",
                    "Cannot Add", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Prevent duplicates
            if (_selectedGames.Any(g => g.GameId == folderId))
            {
                XtraMessageBox.Show($"'{_focusedFolder.Name}' is already in the selected list.",
                    "Duplicate", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Reached only for a folder with plays, a non-empty id, and an id not already in the
            // list (compared with case-sensitive string ==), so ids added here stay unique. For
            // example, adding folder "A1" twice shows the Duplicate message the second time.
            _selectedGames.Add(new GameSelectionViewModel
            {
                Name = _focusedFolder.Name,
                GameId = folderId
            });
        }

        private void GridViewSelected_DoubleClick(object sender, EventArgs e)
        {
            RemoveSelectedGame();
        }

        private void BtnRemoveSelected_Click(object sender, EventArgs e)
        {
            RemoveSelectedGame();
        }

        private void RemoveSelectedGame()
        {
            // The as-cast yields null when no row is focused, for example in an empty grid, and
            // then nothing is removed.
            var row = gridViewSelected.GetFocusedRow() as GameSelectionViewModel;
            if (row != null)
            {
                _selectedGames.Remove(row);
            }
        }

        private void BtnRemoveAll_Click(object sender, EventArgs e)
        {
            _selectedGames.Clear();
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // Builds a fresh snapshot in grid-list order with Partner fixed to "Catapult"; later
            // edits to _selectedGames do not affect it.
            _result = _selectedGames.Select(g => new GameSelection
            {
                Partner = "Catapult",
                GameId = g.GameId,
                Name = g.Name
            }).ToList();

            // btnOk has no DialogResult of its own, so setting it here is what closes the dialog
            // with OK. Enter also reaches this handler through AcceptButton.
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so it stays null and only
            // base.Dispose releases the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatapultGameSelectorForm));
            splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            catapultTreeListControl = new CatapultTreeListControl();
            catapultFolderTypeControl = new CatapultFolderTypeControl();
            panelControlAddButton = new DevExpress.XtraEditors.PanelControl();
            btnAdd = new DevExpress.XtraEditors.SimpleButton();
            panelControlRight = new DevExpress.XtraEditors.PanelControl();
            gridControlSelected = new DevExpress.XtraGrid.GridControl();
            gridViewSelected = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnGameId = new DevExpress.XtraGrid.Columns.GridColumn();
            panelControlRemoveButtons = new DevExpress.XtraEditors.PanelControl();
            btnRemoveSelected = new DevExpress.XtraEditors.SimpleButton();
            btnRemoveAll = new DevExpress.XtraEditors.SimpleButton();
            panelControlMain = new DevExpress.XtraEditors.PanelControl();
            panelControlFooter = new DevExpress.XtraEditors.PanelControl();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel1).BeginInit();
            splitContainerControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel2).BeginInit();
            splitContainerControl.Panel2.SuspendLayout();
            splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlAddButton).BeginInit();
            panelControlAddButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlRight).BeginInit();
            panelControlRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridControlSelected).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridViewSelected).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControlRemoveButtons).BeginInit();
            panelControlRemoveButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlMain).BeginInit();
            panelControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlFooter).BeginInit();
            panelControlFooter.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainerControl
            // 
            splitContainerControl.Dock = DockStyle.Fill;
            splitContainerControl.Location = new System.Drawing.Point(10, 0);
            splitContainerControl.Name = "splitContainerControl";
            // 
            // splitContainerControl.Panel1
            // 
            splitContainerControl.Panel1.Controls.Add(panelControl1);
            splitContainerControl.Panel1.Text = "Panel1";
            // 
            // splitContainerControl.Panel2
            // 
            splitContainerControl.Panel2.Controls.Add(panelControlRight);
            splitContainerControl.Panel2.Text = "Panel2";
            splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.False;
            splitContainerControl.Size = new System.Drawing.Size(678, 327);
            splitContainerControl.SplitterPosition = 307;
            splitContainerControl.TabIndex = 0;
            // 
            // panelControl1 (left panel: tree)
            // 
            panelControl1.Controls.Add(catapultTreeListControl);
            panelControl1.Controls.Add(catapultFolderTypeControl);
            panelControl1.Controls.Add(panelControlAddButton);
            panelControl1.Dock = DockStyle.Fill;
            panelControl1.Location = new System.Drawing.Point(0, 0);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(307, 327);
            panelControl1.TabIndex = 3;
            // 
            // catapultTreeListControl
            // 
            catapultTreeListControl.Dock = DockStyle.Fill;
            catapultTreeListControl.Location = new System.Drawing.Point(2, 42);
            catapultTreeListControl.Name = "catapultTreeListControl";
            catapultTreeListControl.ShowPlayLists = true;
            catapultTreeListControl.Size = new System.Drawing.Size(303, 242);
            catapultTreeListControl.TabIndex = 1;
            catapultTreeListControl.FolderSelected += CatapultTreeListControl_FolderSelected;
            catapultTreeListControl.FolderDoubleClicked += CatapultTreeListControl_FolderDoubleClicked;
            // 
            // catapultFolderTypeControl
            // 
            catapultFolderTypeControl.Dock = DockStyle.Top;
            catapultFolderTypeControl.Location = new System.Drawing.Point(2, 2);
            catapultFolderTypeControl.Name = "catapultFolderTypeControl";
            catapultFolderTypeControl.Size = new System.Drawing.Size(303, 40);
            catapultFolderTypeControl.TabIndex = 0;
            catapultFolderTypeControl.FolderTypeDataChanged += CatapultFolderTypeControl_FolderTypeDataChanged;
            // 
            // panelControlAddButton
            // 
            panelControlAddButton.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlAddButton.Controls.Add(btnAdd);
            panelControlAddButton.Dock = DockStyle.Bottom;
            panelControlAddButton.Location = new System.Drawing.Point(2, 284);
            panelControlAddButton.Name = "panelControlAddButton";
            panelControlAddButton.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            panelControlAddButton.Size = new System.Drawing.Size(303, 41);
            panelControlAddButton.TabIndex = 2;
            // 
            // btnAdd
            // 
            btnAdd.Enabled = false;
            btnAdd.Location = new System.Drawing.Point(8, 8);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(80, 23);
            btnAdd.TabIndex = 0;
            btnAdd.Text = "Add ▶";
            btnAdd.Click += BtnAdd_Click;
            // 
            // panelControlRight (right panel: selected games)
            // 
            panelControlRight.Controls.Add(gridControlSelected);
            panelControlRight.Controls.Add(panelControlRemoveButtons);
            panelControlRight.Dock = DockStyle.Fill;
            panelControlRight.Location = new System.Drawing.Point(0, 0);
            panelControlRight.Name = "panelControlRight";
            panelControlRight.Size = new System.Drawing.Size(361, 327);
            panelControlRight.TabIndex = 0;
            // 
            // gridControlSelected
            // 
            gridControlSelected.Dock = DockStyle.Fill;
            gridControlSelected.Location = new System.Drawing.Point(2, 2);
            gridControlSelected.MainView = gridViewSelected;
            gridControlSelected.Name = "gridControlSelected";
            gridControlSelected.Size = new System.Drawing.Size(357, 282);
            gridControlSelected.TabIndex = 1;
            gridControlSelected.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewSelected });
            // 
            // gridViewSelected
            // 
            gridViewSelected.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            gridViewSelected.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumnName, gridColumnGameId });
            gridViewSelected.GridControl = gridControlSelected;
            gridViewSelected.Name = "gridViewSelected";
            gridViewSelected.OptionsBehavior.Editable = false;
            gridViewSelected.OptionsView.ShowGroupPanel = false;
            gridViewSelected.OptionsView.ShowIndicator = false;
            gridViewSelected.DoubleClick += GridViewSelected_DoubleClick;
            // 
            // gridColumnName
            // 
            gridColumnName.Caption = "Selected Games";
            gridColumnName.FieldName = "Name";
            gridColumnName.Name = "gridColumnName";
            gridColumnName.Visible = true;
            gridColumnName.VisibleIndex = 0;
            // 
            // gridColumnGameId
            // 
            gridColumnGameId.Caption = "ID";
            gridColumnGameId.FieldName = "GameId";
            gridColumnGameId.MaxWidth = 80;
            gridColumnGameId.MinWidth = 80;
            gridColumnGameId.Name = "gridColumnGameId";
            gridColumnGameId.Width = 80;
            // 
            // panelControlRemoveButtons
            // 
            panelControlRemoveButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlRemoveButtons.Controls.Add(btnRemoveSelected);
            panelControlRemoveButtons.Controls.Add(btnRemoveAll);
            panelControlRemoveButtons.Dock = DockStyle.Bottom;
            panelControlRemoveButtons.Location = new System.Drawing.Point(2, 284);
            panelControlRemoveButtons.Name = "panelControlRemoveButtons";
            panelControlRemoveButtons.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            panelControlRemoveButtons.Size = new System.Drawing.Size(357, 41);
            panelControlRemoveButtons.TabIndex = 2;
            // 
            // btnRemoveSelected
            // 
            btnRemoveSelected.Location = new System.Drawing.Point(9, 8);
            btnRemoveSelected.Name = "btnRemoveSelected";
            btnRemoveSelected.Size = new System.Drawing.Size(110, 23);
            btnRemoveSelected.TabIndex = 0;
            btnRemoveSelected.Text = "Remove Selected";
            btnRemoveSelected.Click += BtnRemoveSelected_Click;
            // 
            // btnRemoveAll
            // 
            btnRemoveAll.Location = new System.Drawing.Point(125, 8);
            btnRemoveAll.Name = "btnRemoveAll";
            btnRemoveAll.Size = new System.Drawing.Size(80, 23);
            btnRemoveAll.TabIndex = 1;
            btnRemoveAll.Text = "Remove All";
            btnRemoveAll.Click += BtnRemoveAll_Click;
            // 
            // panelControlMain
            // 
            panelControlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlMain.Controls.Add(splitContainerControl);
            panelControlMain.Dock = DockStyle.Fill;
            panelControlMain.Location = new System.Drawing.Point(0, 0);
            panelControlMain.Name = "panelControlMain";
            panelControlMain.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            panelControlMain.Size = new System.Drawing.Size(698, 327);
            panelControlMain.TabIndex = 1;
            // 
            // panelControlFooter
            // 
            panelControlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlFooter.Controls.Add(btnCancel);
            panelControlFooter.Controls.Add(btnOk);
            panelControlFooter.Dock = DockStyle.Bottom;
            panelControlFooter.Location = new System.Drawing.Point(0, 327);
            panelControlFooter.Name = "panelControlFooter";
            panelControlFooter.Size = new System.Drawing.Size(698, 41);
            panelControlFooter.TabIndex = 2;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(613, 10);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(80, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOk.Location = new System.Drawing.Point(527, 10);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(80, 23);
            btnOk.TabIndex = 0;
            btnOk.Text = "OK";
            btnOk.Click += BtnOk_Click;
            // 
            // CatapultGameSelectorForm
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(698, 368);
            Controls.Add(panelControlMain);
            Controls.Add(panelControlFooter);
            IconOptions.Image = (System.Drawing.Image)resources.GetObject("CatapultGameSelectorForm.IconOptions.Image");
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(700, 400);
            Name = "CatapultGameSelectorForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Catapult - Select Games";
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel1).EndInit();
            splitContainerControl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel2).EndInit();
            splitContainerControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerControl).EndInit();
            splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlAddButton).EndInit();
            panelControlAddButton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlRight).EndInit();
            panelControlRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridControlSelected).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewSelected).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControlRemoveButtons).EndInit();
            panelControlRemoveButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlMain).EndInit();
            panelControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlFooter).EndInit();
            panelControlFooter.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region ViewModel

        /// <summary>
        /// View model for the selected games grid.
        /// </summary>
        internal class GameSelectionViewModel
        {
            /// <summary>
            /// Bound to the "Selected Games" column through FieldName "Name".
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Holds the folder Id; the "ID" column bound to it is not marked Visible in
            /// InitializeComponent.
            /// </summary>
            public string GameId { get; set; }
        }

        #endregion
    }
}
