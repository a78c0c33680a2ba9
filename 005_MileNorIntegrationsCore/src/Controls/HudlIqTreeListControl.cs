using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Integrations.Core.Models.HudlIq;
using System;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Controls
{
    /// <summary>
    /// The Hudl IQ pick as a tree: the picked team, side and season at the root, one node per
    /// picked game under it. Focusing the root selects every game, a game node that game alone.
    /// </summary>
    public class HudlIqTreeListControl : XtraUserControl
    {
        private TreeList treeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;

        private System.ComponentModel.IContainer components = null;

        public HudlIqTreeListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Event raised when the root or a game is focused
        /// </summary>
        public event EventHandler<GameSelectedEventArgs> GameSelected;

        /// <summary>
        ///     True once the root or a game node is focused
        /// </summary>
        public bool HasSelection => treeList.FocusedNode != null;

        /// <summary>
        ///     Rebuilds the tree from the pick; a null pick, or one without games, leaves it empty.
        /// </summary>
        public void LoadPick(HudlIqPick pick)
        {
            treeList.BeginUpdate();
            try
            {
                treeList.Nodes.Clear();
                if (pick == null || !pick.HasGames)
                {
                    return;
                }

                var rootNode = treeList.AppendNode(new object[] { pick.RootName }, null);
                foreach (var game in pick.Games)
                {
                    var node = treeList.AppendNode(new object[] { game.Name }, rootNode);
                    node.Tag = game;
                }
                rootNode.Expanded = true;
            }
            finally
            {
                treeList.EndUpdate();
            }
        }

        private void treeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            GameSelected?.Invoke(this, new GameSelectedEventArgs(e.Node.Tag as HudlIqGame, e.Node.Level == 0));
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
            treeList = new TreeList();
            colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)treeList).BeginInit();
            SuspendLayout();
            // 
            // treeList
            // 
            treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { colName });
            treeList.Dock = DockStyle.Fill;
            treeList.Location = new System.Drawing.Point(0, 0);
            treeList.Name = "treeList";
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            treeList.OptionsView.ShowColumns = false;
            treeList.OptionsView.ShowHorzLines = false;
            treeList.OptionsView.ShowIndicator = false;
            treeList.Size = new System.Drawing.Size(300, 208);
            treeList.TabIndex = 0;
            treeList.AfterFocusNode += treeList_AfterFocusNode;
            // 
            // colName
            // 
            colName.Caption = "Name";
            colName.FieldName = "Name";
            colName.Name = "colName";
            colName.OptionsColumn.AllowFocus = false;
            colName.OptionsColumn.ReadOnly = true;
            colName.Visible = true;
            colName.VisibleIndex = 0;
            // 
            // HudlIqTreeListControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(treeList);
            Name = "HudlIqTreeListControl";
            Size = new System.Drawing.Size(300, 208);
            ((System.ComponentModel.ISupportInitialize)treeList).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        ///     Event arguments for a focused root or game
        /// </summary>
        public class GameSelectedEventArgs : EventArgs
        {
            public HudlIqGame Game { get; }
            public bool IsRoot { get; }

            public GameSelectedEventArgs(HudlIqGame game, bool isRoot)
            {
                Game = game;
                IsRoot = isRoot;
            }
        }
    }
}
