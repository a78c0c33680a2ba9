/*
 * Shows a modal dialog where the user picks a side of ball from a combo box, browses the game plan
 * folder tree that ThunderCloudAPIService returns for it, and chooses one game plan summary.
 * Changing the combo selection rebuilds the tree, and OK is enabled only while the selected node
 * holds a GameplanSummary. A caller presetting a choice should set SobId before GamePlanSummaryId,
 * because the SobId setter rebuilds the tree that the GamePlanSummaryId setter searches.
 */
using Zuby.ADGV;
using MileNor.Core.Logic;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.ThunderCloud;
using MileNor.PowerPoint.Macros.Legacy;
using MileNor.Resources.Languages;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Forms
{
    public class ThunderCloudGamePlan : Form
    {
        /// <summary>
        /// ToList runs the API query once, so the combo box and the SobId setter share the same
        /// items.
        /// </summary>
        private readonly IEnumerable<ComboBoxItem<SideOfBall>> sobs;
        private Button btnCancel;
        private Button btnOk;
        private ComboBox cbxSob;
        private Label label1;
        private TreeView tvGamePlans;
        private ImageList imageList;
        private ImageList imageList1;
        private System.ComponentModel.IContainer components = null;

        public ThunderCloudGamePlan()
        {
            InitializeComponent();

            sobs = ThunderCloudAPIService.GetSOBs()
                .Select(x => new ComboBoxItem<SideOfBall>
                {
                    Name = x.Name,
                    Value = x
                })
                .ToList();

            cbxSob.DisplayMember = "Name";
            // With ValueMember set to "Value", SelectedValue yields the SideOfBall object itself,
            // which the SobId getter tests for.
            cbxSob.ValueMember = "Value";
            cbxSob.DataSource = sobs;
            cbxSob.ResetText();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Properties set before the dialog is shown are already applied here, so OK reflects
            // any preselected summary.
            UpdateUI();
        }

        public string SobId
        {
            get
            {
                string id = null;

                if (cbxSob.SelectedValue is SideOfBall sob)
                {
                    id = sob.Id;
                }

                return id;
            }
            set
            {
                // An unknown id leaves the combo selection unchanged, but the tree is still
                // rebuilt for whatever side is selected.
                var sob = sobs.FirstOrDefault(x => x.Value.Id == value);
                if (sob != null)
                {
                    cbxSob.SelectedValue = sob.Value;
                }

                LoadGamePlans();
            }
        }

        public string GamePlanSummaryId
        {
            get
            {
                string id = null;
                if (tvGamePlans.SelectedNode is TreeNode node)
                {
                    if (node.Tag is GameplanSummary summary)
                    {
                        id = summary.Id;
                    }
                }

                return id;
            }
            set
            {
                // FindNode returns null when nothing matches, which clears the tree selection.
                tvGamePlans.SelectedNode = FindNode(tvGamePlans.Nodes, value);
            }
        }

        /// <summary>
        /// Depth-first search that returns the first node whose tag is a GameplanSummary with a matching
        /// id, or null when none matches.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, string id)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is GameplanSummary summary)
                {
                    if (summary.Id == id)
                    {
                        return node;
                    }
                }

                // Children are searched before the next sibling, so a match inside the first
                // folder wins over one in a later folder.
                var found = FindNode(node.Nodes, id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private void LoadGamePlans()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Clearing first means a null or empty SobId leaves an empty tree, so no summary
                // can be selected.
                tvGamePlans.Nodes.Clear();

                if (!String.IsNullOrEmpty(SobId))
                {
                    var root = ThunderCloudAPIService.GetGamePlanFolders(SobId);

                    var node = CreateGamePlanNode(root);
                    tvGamePlans.Nodes.Add(node);
                }

            }
            finally
            {
                // Restores the cursor even when the API call throws; the exception still
                // propagates to the caller.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the nodes recursively: folders get image 0 and a GamePlan tag, summaries get
        /// image 1 and a GameplanSummary tag, subfolders come before summaries, and every folder is
        /// expanded.
        /// </summary>
        private TreeNode CreateGamePlanNode(GamePlan gameplan)
        {
            TreeNode node = new TreeNode(gameplan.Name)
            {
                Tag = gameplan,
                ImageIndex = 0,
                SelectedImageIndex = 0
            };

            foreach (var gpf in gameplan.SubFolders)
            {
                node.Nodes.Add(CreateGamePlanNode(gpf));
            }

            foreach (var gps in gameplan.GameplanSummaries)
            {
                node.Nodes.Add(new TreeNode(gps.Name)
                {
                    Tag = gps,
                    ImageIndex = 1,
                    SelectedImageIndex = 1
                });
            }

            node.Expand();

            return node;
        }

        private void UpdateUI()
        {
            // Folder nodes carry GamePlan tags, so selecting a folder disables OK.
            btnOk.Enabled = !String.IsNullOrEmpty(GamePlanSummaryId);
        }

        private void tvGamePlans_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateUI();
        }

        private void cbxSob_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Only user-committed changes arrive here; the SobId setter reloads the tree itself.
            LoadGamePlans();
            UpdateUI();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Cancel needs no handler, since btnCancel.DialogResult is Cancel and it is the form's
            // CancelButton.
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Images at index 0 and 1 are loaded from the form's resources and match the indices
        /// CreateGamePlanNode assigns.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThunderCloudGamePlan));
            btnCancel = new Button();
            btnOk = new Button();
            cbxSob = new ComboBox();
            label1 = new Label();
            tvGamePlans = new TreeView();
            imageList = new ImageList(components);
            imageList1 = new ImageList(components);
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(160, 330);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Location = new System.Drawing.Point(241, 330);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 1;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // cbxSob
            // 
            cbxSob.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxSob.FormattingEnabled = true;
            cbxSob.Location = new System.Drawing.Point(75, 12);
            cbxSob.Name = "cbxSob";
            cbxSob.Size = new System.Drawing.Size(121, 21);
            cbxSob.TabIndex = 2;
            cbxSob.SelectionChangeCommitted += new EventHandler(cbxSob_SelectionChangeCommitted);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(9, 15);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(60, 13);
            label1.TabIndex = 3;
            label1.Text = "Side of Ball";
            // 
            // tvGamePlans
            // 
            tvGamePlans.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tvGamePlans.ImageIndex = 0;
            tvGamePlans.ImageList = imageList;
            tvGamePlans.Location = new System.Drawing.Point(12, 39);
            tvGamePlans.Name = "tvGamePlans";
            tvGamePlans.SelectedImageIndex = 0;
            tvGamePlans.Size = new System.Drawing.Size(304, 285);
            tvGamePlans.TabIndex = 4;
            tvGamePlans.AfterSelect += new TreeViewEventHandler(tvGamePlans_AfterSelect);
            // 
            // imageList
            // 
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, "folder-16.png");
            imageList.Images.SetKeyName(1, "book-24.png");
            // 
            // imageList1
            // 
            imageList1.ColorDepth = ColorDepth.Depth8Bit;
            imageList1.ImageSize = new System.Drawing.Size(16, 16);
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ThunderCloudGamePlan
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(328, 365);
            Controls.Add(tvGamePlans);
            Controls.Add(label1);
            Controls.Add(cbxSob);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ThunderCloudGamePlan";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select Game Plan";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
