/*
 * Shows a dialog that lists the games available from the active project's partner as checkable
 * items, with games already selected checked in advance. SelectGames opens the form modally. The
 * constructor builds the controls and then loads the games. Loading walks the partner's folder
 * tree recursively and collects each folder that qualifies by that partner's own test. The OK
 * click gathers the checked items into the result that SelectGames returns, while a cancel returns
 * null. A failure during loading is shown in a message box, and any games added before the failure
 * stay in the list.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using DevExpress.XtraEditors;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Dialog for selecting games to import into a cutup project.
    /// </summary>
    public partial class GameSelectorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Used only to read the active project's partner.
        /// </summary>
        private readonly ICutupGeneratorController _controller;
        /// <summary>
        /// Matched against the loaded games by GameId only. A prior selection whose game is not
        /// listed cannot appear in the result.
        /// </summary>
        private readonly List<GameSelection> _existingSelections;
        /// <summary>
        /// Set only by the OK click and stays null until then.
        /// </summary>
        private List<GameSelection> _result;

        private GameSelectorForm(ICutupGeneratorController controller, List<GameSelection> existingSelections)
        {
            // This must run before LoadGames, because LoadGames adds items to checkedListBox.
            InitializeComponent();

            _controller = controller;
            // A null argument is replaced with an empty list, so the Any call in LoadGames needs
            // no null check.
            _existingSelections = existingSelections ?? new List<GameSelection>();

            LoadGames();
        }

        /// <summary>
        /// Shows the dialog and returns the selected games.
        /// </summary>
        public static List<GameSelection> SelectGames(ICutupGeneratorController controller, List<GameSelection> existingSelections = null)
        {
            using (var form = new GameSelectorForm(controller, existingSelections))
            {
                // btnOk carries DialogResult.OK and its click handler fills _result before the
                // dialog closes. An OK with nothing checked returns an empty list, which differs
                // from the null returned on cancel.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    return form._result;
                return null;
            }
        }

        private void LoadGames()
        {
            // With no active project or no partner, the list stays empty and no message is shown.
            string partner = _controller.ActiveProject?.Partner;
            if (string.IsNullOrEmpty(partner))
                return;

            // Exceptions from the service lookup or the folder walk are caught here. Games added
            // before the failure stay in the list.
            try
            {
                var games = GetGamesFromPartner(partner);
                foreach (var game in games)
                {
                    // The GameSelection object itself is stored as the item, so the OK click can
                    // cast it back.
                    int index = checkedListBox.Items.Add(game);
                    if (_existingSelections.Any(s => s.GameId == game.GameId))
                        checkedListBox.SetItemChecked(index, true);
                }
            }
            catch (System.Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show($"Error loading games: {ex.Message}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private IEnumerable<GameSelection> GetGamesFromPartner(string partner)
        {
            var games = new List<GameSelection>();

            // The partner must match one of these exact strings. Any other partner, or a
            // controller that is not registered, yields an empty list with no error.
            switch (partner)
            {
                case "Hudl":
                    if (ServiceRegistry.TryGet<IHudlController>(out var hudlController))
                    {
                        var libraries = hudlController.Libraries;
                        CollectHudlGames(libraries, games, partner);
                    }
                    break;

                case "QwikCut":
                    if (ServiceRegistry.TryGet<IQwikCutController>(out var qwikCutController))
                    {
                        var libraries = qwikCutController.Libraries;
                        CollectQwikCutGames(libraries, games, partner);
                    }
                    break;

                case "Catapult":
                    if (ServiceRegistry.TryGet<ICatapultController>(out var catapultController))
                    {
                        var libraries = catapultController.Libraries;
                        CollectCatapultGames(libraries, games, partner);
                    }
                    break;
            }

            return games;
        }

        private void CollectHudlGames(IEnumerable<FolderDataHudl> folders, List<GameSelection> games, string partner)
        {
            // The tree is walked depth-first, with a parent added before its subfolders.
            // Subfolders are searched even when the parent qualifies, so a parent and its children
            // can all appear.
            if (folders == null) return;

            foreach (var folder in folders)
            {
                if (folder.HasPlays)
                {
                    games.Add(new GameSelection
                    {
                        Partner = partner,
                        GameId = folder.Id,
                        Name = folder.Name
                    });
                }

                if (folder.SubFolders != null)
                {
                    CollectHudlGames(folder.SubFolders, games, partner);
                }
            }
        }

        private void CollectQwikCutGames(IEnumerable<FolderDataQwikCut> folders, List<GameSelection> games, string partner)
        {
            if (folders == null) return;

            foreach (var folder in folders)
            {
                // QwikCut folders qualify when they are a game or a playlist, not by whether they
                // have plays.
                if (folder.IsGame || folder.IsPlayList)
                {
                    games.Add(new GameSelection
                    {
                        Partner = partner,
                        GameId = folder.Id,
                        Name = folder.Name
                    });
                }

                if (folder.SubFolders != null)
                {
                    CollectQwikCutGames(folder.SubFolders, games, partner);
                }
            }
        }

        private void CollectCatapultGames(IEnumerable<FolderDataCatapult> folders, List<GameSelection> games, string partner)
        {
            if (folders == null) return;

            foreach (var folder in folders)
            {
                // Catapult uses the same plays test as Hudl.
                if (folder.HasPlays)
                {
                    games.Add(new GameSelection
                    {
                        Partner = partner,
                        GameId = folder.Id,
                        Name = folder.Name
                    });
                }

                if (folder.SubFolders != null)
                {
                    CollectCatapultGames(folder.SubFolders, games, partner);
                }
            }
        }

        private void BtnSelectAll_Click(object sender, EventArgs e)
        {
            // Only the check states change. The result is not built until OK is clicked.
            for (int i = 0; i < checkedListBox.ItemCount; i++)
                checkedListBox.SetItemChecked(i, true);
        }

        private void BtnClearAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBox.ItemCount; i++)
                checkedListBox.SetItemChecked(i, false);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            _result = new List<GameSelection>();
            // Items that are not GameSelection are skipped.
            foreach (object item in checkedListBox.CheckedItems)
            {
                if (item is GameSelection game)
                    _result.Add(game);
            }
            // Setting DialogResult explicitly closes the modal dialog with OK, after _result has
            // been filled.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
