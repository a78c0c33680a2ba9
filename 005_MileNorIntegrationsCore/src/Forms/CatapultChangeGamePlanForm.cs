/*
 * Asks the user for a Catapult side of ball and game plan in a modal dialog and returns their ids.
 * TryGetNewGamePlan fills the side list from the Catapult API service. Choosing a side, including
 * the first one it selects, reloads the tree with that side's game plan folders. Folder nodes
 * carry no tag and game plan nodes carry their id as a string, so that tag decides both whether OK
 * is enabled and which id is returned.
 */
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GamePlan = MileNor.Core.Models.PlayVideoData.GamePlan;
using SideOfBall = MileNor.Core.Models.PlayVideoData.SideOfBall;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Picks the Catapult game plan to browse: a side of ball, then a game plan from that side's
    /// game plan folders. OK is enabled once a game plan is chosen.
    /// </summary>
    public class CatapultChangeGamePlanForm : XtraForm
    {
        private readonly ComboBox _sides = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TreeView _gamePlans = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly SimpleButton _ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };

        /// <summary>
        /// Private, so the form is only built and shown through TryGetNewGamePlan.
        /// </summary>
        private CatapultChangeGamePlanForm()
        {
            Text = "Change Game Plan";
            Size = new Size(420, 480);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            // Right-to-left flow puts Cancel, added first, at the right edge with OK to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(_ok);
            AcceptButton = _ok;
            CancelButton = cancel;

            _sides.DisplayMember = nameof(SideOfBall.Name);
            _sides.SelectedIndexChanged += (s, e) => LoadGamePlans();
            // Only game plan nodes have a string tag, so selecting a folder disables OK.
            _gamePlans.AfterSelect += (s, e) => _ok.Enabled = e.Node?.Tag is string;

            // Docked controls are laid out from the last one added, so the bottom buttons and the
            // top combo claim their edges before the tree fills what is left.
            Controls.Add(_gamePlans);
            Controls.Add(_sides);
            Controls.Add(buttons);
        }

        /// <summary>
        /// True with the side of ball and game plan chosen; false when the dialog is cancelled or
        /// Catapult is not connected.
        /// </summary>
        public static bool TryGetNewGamePlan(out string sobId, out string gameplanId)
        {
            sobId = gameplanId = null;
            if (!ServiceRegistry.TryGet<ICatapultAPIService>(out var api))
                return false;

            using (var form = new CatapultChangeGamePlanForm())
            {
                foreach (var side in api.GetSOBs() ?? Enumerable.Empty<SideOfBall>())
                    form._sides.Items.Add(side);
                // Selecting the first side raises SelectedIndexChanged, which loads its game plans
                // before the dialog shows.
                if (form._sides.Items.Count > 0)
                    form._sides.SelectedIndex = 0;

                // A cancelled dialog, or a selection that is not a game plan, returns false with
                // both ids left null.
                if (form.ShowDialog() != DialogResult.OK || !(form._gamePlans.SelectedNode?.Tag is string id))
                    return false;

                sobId = ((SideOfBall)form._sides.SelectedItem).Id;
                gameplanId = id;
                return true;
            }
        }

        /// <summary>The side's game plan folders with their game plans; a game plan's node carries its id.</summary>
        private void LoadGamePlans()
        {
            _gamePlans.Nodes.Clear();
            _ok.Enabled = false;
            // OK is cleared and disabled first, so a missing side or service leaves an empty tree
            // and no way to confirm.
            if (!(_sides.SelectedItem is SideOfBall side) || !ServiceRegistry.TryGet<ICatapultAPIService>(out var api))
                return;

            var root = api.GetGamePlanFolders(side.Id);
            if (root != null)
                AddFolder(_gamePlans.Nodes, root);
            _gamePlans.ExpandAll();
        }

        private static void AddFolder(TreeNodeCollection nodes, GamePlan folder)
        {
            // Subfolders are added before game plans, so at each level folders come first; a null
            // folder name gives a blank node.
            var node = nodes.Add(folder.Name ?? string.Empty);
            foreach (var sub in folder.SubFolders ?? Enumerable.Empty<GamePlan>())
                AddFolder(node.Nodes, sub);
            foreach (var summary in folder.GameplanSummaries ?? Enumerable.Empty<MileNor.Core.Models.PlayVideoData.GameplanSummary>())
                node.Nodes.Add(new TreeNode(summary.Name) { Tag = summary.Id });
        }
    }
}
