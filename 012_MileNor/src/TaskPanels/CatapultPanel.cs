using System;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.PP;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.ThunderCloud;

namespace MileNor.TaskPanels
{
    /// <summary>
    /// The Catapult pane: the team's game plans for the chosen side of the ball, as a tree of folders and game
    /// plans; the node selected is the Catapult folder that the ribbon's Catapult commands use.
    /// Written from the task-pane manager's item and the panel menu controller's calls; no file held it.
    /// </summary>
    public class CatapultPanel : ADXPowerPointTaskPane, IPanel
    {
        private readonly ComboBox comboSideOfBall = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private readonly TreeView treeGamePlans = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

        public CatapultPanel()
        {
            Text = "Catapult";
            Width = 260;
            comboSideOfBall.SelectionChangeCommitted += (s, e) => LoadGamePlans();
            Controls.Add(treeGamePlans);
            Controls.Add(comboSideOfBall);
        }

        /// <summary>The sides of the ball are read when the pane is first shown after the Catapult login.</summary>
        void IPanel.Showing()
        {
            if (comboSideOfBall.Items.Count == 0 && ThunderCloudAPIService.IsConnected)
            {
                comboSideOfBall.Items.AddRange(ThunderCloudAPIService.GetSOBs().Cast<object>().ToArray());
            }
        }

        void IPanel.Hiding()
        {
        }

        TreeNode IPanel.SelectedNode => treeGamePlans.SelectedNode;

        private void LoadGamePlans()
        {
            treeGamePlans.Nodes.Clear();
            if (comboSideOfBall.SelectedItem is SideOfBall sob)
            {
                treeGamePlans.Nodes.Add(CreateGamePlanNode(ThunderCloudAPIService.GetGamePlanFolders(sob.Id)));
            }
        }

        private static TreeNode CreateGamePlanNode(GamePlan gamePlan)
        {
            var node = new TreeNode(gamePlan.Name) { Tag = gamePlan };
            foreach (var folder in gamePlan.SubFolders ?? Enumerable.Empty<GamePlan>().ToList())
            {
                node.Nodes.Add(CreateGamePlanNode(folder));
            }
            foreach (var summary in gamePlan.GameplanSummaries ?? Enumerable.Empty<GameplanSummary>().ToList())
            {
                node.Nodes.Add(new TreeNode(summary.Name) { Tag = summary });
            }
            node.Expand();
            return node;
        }
    }
}
