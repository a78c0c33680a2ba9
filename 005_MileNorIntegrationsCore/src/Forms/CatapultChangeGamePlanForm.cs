using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;
using GamePlan = MileNor.Core.Models.PlayVideoData.GamePlan;
using GameplanSummary = MileNor.Core.Models.PlayVideoData.GameplanSummary;
using SideOfBall = MileNor.Core.Models.PlayVideoData.SideOfBall;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Picks a Catapult side of ball and one of its game plans. The game plan folders of the side are
    /// listed as a tree; only a game plan (not a folder) can be chosen.
    /// </summary>
    public class CatapultChangeGamePlanForm : XtraForm
    {
        private readonly ICatapultAPIService _api;
        private readonly List<SideOfBall> _sobs;

        private CatapultChangeGamePlanForm(ICatapultAPIService api, string sobId)
        {
            _api = api;
            InitializeComponent();
            _sobs = api.GetSOBs() ?? new List<SideOfBall>();
            cmbSob.Properties.Items.AddRange(_sobs.Select(x => x.Name).ToArray());
            cmbSob.SelectedIndexChanged += (s, e) => LoadGamePlans();
            tvGamePlans.AfterSelect += (s, e) => btnOk.Enabled = SelectedGamePlan != null;
            tvGamePlans.NodeMouseDoubleClick += (s, e) => { if (btnOk.Enabled) DialogResult = DialogResult.OK; };
            btnOk.Enabled = false;
            // The side in use is shown first, so changing only the game plan is one pick.
            cmbSob.SelectedIndex = _sobs.FindIndex(x => x.Id == sobId);
        }

        private SideOfBall SelectedSob => cmbSob.SelectedIndex >= 0 ? _sobs[cmbSob.SelectedIndex] : null;

        private GameplanSummary SelectedGamePlan => tvGamePlans.SelectedNode?.Tag as GameplanSummary;

        /// <summary>
        /// Returns false, with both ids null, when cancelled.
        /// </summary>
        public static bool TryGetNewGamePlan(out string sobId, out string gameplanId)
        {
            sobId = null;
            gameplanId = null;
            try
            {
                var api = ServiceRegistry.Get<ICatapultAPIService>();
                string currentSob = ServiceRegistry.TryGet<ICatapultController>(out var controller) ? controller.SelectedSobId : null;
                using (var form = new CatapultChangeGamePlanForm(api, currentSob))
                {
                    if (form.ShowDialog() != DialogResult.OK || form.SelectedSob == null || form.SelectedGamePlan == null)
                        return false;
                    sobId = form.SelectedSob.Id;
                    gameplanId = form.SelectedGamePlan.Id;
                    return true;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error loading the Catapult game plans.", ex);
                return false;
            }
        }

        private void LoadGamePlans()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                tvGamePlans.Nodes.Clear();
                btnOk.Enabled = false;
                if (SelectedSob != null && _api.GetGamePlanFolders(SelectedSob.Id) is GamePlan root)
                {
                    tvGamePlans.Nodes.Add(CreateNode(root));
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Subfolders are listed before game plans, and every folder starts expanded.
        /// </summary>
        private static TreeNode CreateNode(GamePlan folder)
        {
            var node = new TreeNode(folder.Name) { Tag = folder };
            foreach (var subFolder in folder.SubFolders ?? new List<GamePlan>())
                node.Nodes.Add(CreateNode(subFolder));
            foreach (var summary in folder.GameplanSummaries ?? new List<GameplanSummary>())
                node.Nodes.Add(new TreeNode(summary.Name) { Tag = summary });
            node.Expand();
            return node;
        }

        private void InitializeComponent()
        {
            var lblSob = new LabelControl { Text = "Side of Ball", Location = new System.Drawing.Point(12, 15), Size = new System.Drawing.Size(60, 13) };
            cmbSob = new ComboBoxEdit { Location = new System.Drawing.Point(80, 12), Size = new System.Drawing.Size(236, 20) };
            cmbSob.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            tvGamePlans = new TreeView { Location = new System.Drawing.Point(12, 40), Size = new System.Drawing.Size(304, 284), HideSelection = false };
            btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(160, 334), Size = new System.Drawing.Size(75, 23) };
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(241, 334), Size = new System.Drawing.Size(75, 23) };
            Controls.AddRange(new Control[] { lblSob, cmbSob, tvGamePlans, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(328, 369);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select Game Plan";
        }

        private ComboBoxEdit cmbSob;
        private TreeView tvGamePlans;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
    }
}
