/*
 * Shows a modal dialog for choosing a season, a team in that season, a side of ball and a set of
 * games from the Hudl IQ library, and returns them as a HudlIqPick. The static SelectGames builds
 * the form behind a wait panel and returns the pick only when OK is confirmed. The lists cascade:
 * seasons come from GetLibrary(null), teams from GetLibrary of the season id, and games from
 * GetLibrary of the team id. Entries with HasPlays are listed as games, and entries without them
 * are listed as seasons or teams. The _loading flag mutes the combo change handlers while code
 * sets their values, so that setting a value in code does not clear the chosen games.
 */
using MileNor.Core;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.HudlIq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Forms
{
    public class HudlIqGameSelectorForm : XtraForm
    {
        private readonly IHudlIqAPIService _api;
        /// <summary>
        /// Bound to the grid as its data source, so adding, removing or clearing here updates the
        /// grid at once.
        /// </summary>
        private readonly BindingList<HudlIqGame> _selectedGames = new BindingList<HudlIqGame>();
        /// <summary>
        /// Keyed by entry Id so that BtnOk_Click can look up display names for the chosen ids.
        /// </summary>
        private Dictionary<string, HudlIqLibraryEntry> _seasons = new Dictionary<string, HudlIqLibraryEntry>();
        private Dictionary<string, HudlIqLibraryEntry> _teams = new Dictionary<string, HudlIqLibraryEntry>();
        /// <summary>
        /// Set only by BtnOk_Click, and read by SelectGames after the dialog returns OK.
        /// </summary>
        private HudlIqPick _result;
        private bool _loading;

        private IContainer components = null;
        private SplitContainerControl splitContainerControl;
        private ListBoxControl listGames;
        private PanelControl panelControlAddButton;
        private SimpleButton btnAdd;
        private MileNor.Core.Controls.DictionaryComboBox cmbSeason;
        private MileNor.Core.Controls.DictionaryComboBox cmbTeam;
        private MileNor.Core.Controls.DictionaryComboBox cmbSide;
        private PanelControl panelControlRight;
        private DevExpress.XtraGrid.GridControl gridControlSelected;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSelected;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnGameId;
        private PanelControl panelControlRemoveButtons;
        private SimpleButton btnRemoveSelected;
        private SimpleButton btnRemoveAll;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
        private PanelControl panelControlMain;
        private PanelControl panelControlFooter;
        private PanelControl panelControl1;

        /// <summary>
        /// Rebuilds the previous pick when one is given: side, season, team and games are restored
        /// where they still exist in the library.
        /// </summary>
        private HudlIqGameSelectorForm(HudlIqPick current)
        {
            InitializeComponent();

            // Replaces the icon that InitializeComponent loads from resources.
            IconOptions.Image = HudlIqImages.Icon;

            _api = ServiceRegistry.Get<IHudlIqAPIService>();
            gridControlSelected.DataSource = _selectedGames;

            // Setting SelectedValue below would otherwise fire the change handlers, which clear
            // _selectedGames and reload the lists.
            _loading = true;

            try
            {
                cmbSide.SetItems(HudlIqSidesOfBall.DisplayNames);
                cmbSide.SelectedValue = current?.SideOfBall ?? "O";

                // A duplicate Id makes ToDictionary throw, and SelectGames catches and reports
                // that.
                var library = _api.GetLibrary(null).Where(s => !s.HasPlays && !string.IsNullOrEmpty(s.Id)).ToList();
                _seasons = library.ToDictionary(s => s.Id, s => s);
                cmbSeason.SetItems(library.ToDictionary(s => s.Id, s => s.Name));
                // The previous season is kept only if the library still has it; otherwise the
                // first season is chosen, or null when the library is empty.
                cmbSeason.SelectedValue = current != null && current.SeasonId != null && _seasons.ContainsKey(current.SeasonId) ? current.SeasonId : library.FirstOrDefault()?.Id;

                LoadTeams(current?.TeamId);

                // LoadTeams selects the team only if the season still contains it, so games are
                // restored only when the selection matches the old team.
                if (current?.Games != null && cmbTeam.SelectedValue == current.TeamId)
                {
                    foreach (var game in current.Games) _selectedGames.Add(game);
                }
            }
            finally
            {
                _loading = false;
            }
        }

        /// <summary>
        /// Show the game Selector Form and return the selected pick or null if cancelled.
        /// </summary>
        public static HudlIqPick SelectGames(HudlIqPick current)
        {
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Loading Hudl IQ games...");
                HudlIqGameSelectorForm form;

                // The inner finally hides the wait panel before the dialog opens, and also when
                // construction throws.
                try
                {
                    form = new HudlIqGameSelectorForm(current);
                }
                finally
                {
                    ServiceRegistry.WaitingService.Hide();
                }

                using (form)
                {
                    // Cancel or closing the window returns null, and so does OK if _result was
                    // never set.
                    return form.ShowDialog() == DialogResult.OK ? form._result : null;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Hudl IQ Games", ex);
                return null;
            }
        }

        private string SelectedSeasonId => cmbSeason.SelectedValue;

        /// <summary>
        /// Saves and restores _loading instead of clearing it, so a call from the constructor
        /// leaves the flag true until the constructor ends.
        /// </summary>
        private void LoadTeams(string teamId)
        {
            // With no season selected there is no library call, so the team combo and the game
            // list end up empty.
            var teams = string.IsNullOrEmpty(SelectedSeasonId)
                ? new List<HudlIqLibraryEntry>()
                : _api.GetLibrary(SelectedSeasonId).Where(t => !t.HasPlays && !string.IsNullOrEmpty(t.Id)).ToList();
            _teams = teams.ToDictionary(t => t.Id, t => t);

            var loading = _loading;
            _loading = true;

            try
            {
                cmbTeam.SetItems(teams.OrderBy(t => t.Name).ToDictionary(t => t.Id, t => t.Name));
                // An unknown or null teamId leaves no team selected, and LoadGames then leaves the
                // game list empty.
                cmbTeam.SelectedValue = teamId != null && _teams.ContainsKey(teamId) ? teamId : null;
            }
            finally
            {
                _loading = loading;
            }

            LoadGames();
        }

        /// <summary>
        /// Used as the error fallback for a season change, so the team and game lists from the
        /// earlier season do not stay on screen.
        /// </summary>
        private void ClearTeamsAndGames()
        {
            var loading = _loading;
            _loading = true;
            try
            {
                _teams = new Dictionary<string, HudlIqLibraryEntry>();
                cmbTeam.SetItems(new Dictionary<string, string>());
                cmbTeam.SelectedValue = null;
                listGames.Items.Clear();
            }
            finally
            {
                _loading = loading;
            }
        }

        /// <summary>
        /// Week is a running count in library order, starting at 1; three games get weeks 1, 2 and
        /// 3. BtnOk_Click sorts by that number.
        /// </summary>
        private void LoadGames()
        {
            listGames.Items.Clear();
            if (string.IsNullOrEmpty(cmbTeam.SelectedValue)) return;

            var week = 0;

            foreach (var g in _api.GetLibrary(cmbTeam.SelectedValue).Where(g => g.HasPlays && !string.IsNullOrEmpty(g.Id)))
            {
                listGames.Items.Add(new HudlIqGame { GameId = g.Id, Name = g.Name, Week = ++week });
            }
        }

        private void CmbSeason_SelectedItemChanged(object sender, string e)
        {
            if (_loading) return;
            // Chosen games belong to the previous team, so they are dropped before anything
            // reloads.
            _selectedGames.Clear();
            WithWait(() => LoadTeams(null), ClearTeamsAndGames);
        }

        private void CmbTeam_SelectedItemChanged(object sender, string e)
        {
            if (_loading) return;
            _selectedGames.Clear();
            WithWait(LoadGames);
        }

        /// <summary>
        /// Shows the wait panel on this form while load runs, and calls onError after the exception
        /// has been reported.
        /// </summary>
        private void WithWait(Action load, Action onError = null)
        {
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Loading Hudl IQ games...", this);
                load();
            }
            catch (Exception ex)
            {
                // Hide runs here before the error is reported, and again in finally on every path.
                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleException("Error Loading Hudl IQ Games", ex);
                onError?.Invoke();
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Skips games whose GameId is already chosen, so adding the same game twice has no effect.
        /// </summary>
        private void AddSelectedGames()
        {
            foreach (HudlIqGame game in listGames.SelectedItems.OfType<HudlIqGame>())
            {
                if (!_selectedGames.Any(g => g.GameId == game.GameId))
                {
                    _selectedGames.Add(game);
                }
            }
        }

        private void BtnAdd_Click(object sender, EventArgs e) => AddSelectedGames();

        private void ListGames_DoubleClick(object sender, EventArgs e) => AddSelectedGames();

        private void GridViewSelected_DoubleClick(object sender, EventArgs e) => RemoveSelectedGame();

        private void BtnRemoveSelected_Click(object sender, EventArgs e) => RemoveSelectedGame();

        private void RemoveSelectedGame()
        {
            // Only the focused row is removed, even if more rows look selected.
            var game = gridViewSelected.GetFocusedRow() as HudlIqGame;

            if (game != null)
            {
                _selectedGames.Remove(game);
            }
        }

        private void BtnRemoveAll_Click(object sender, EventArgs e) => _selectedGames.Clear();

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // OK needs at least one game and a selected team; otherwise the dialog stays open.
            if (_selectedGames.Count == 0 || string.IsNullOrEmpty(cmbTeam.SelectedValue))
            {
                XtraMessageBox.Show("Add at least one game.", "No Games Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            _teams.TryGetValue(cmbTeam.SelectedValue, out var team);
            // The empty-string fallback avoids passing a null key to TryGetValue, which throws on
            // null.
            _seasons.TryGetValue(SelectedSeasonId ?? string.Empty, out var season);

            // TeamName falls back to the team id when the name lookup fails, and Games are stored
            // in Week order.
            _result = new HudlIqPick
            {
                Season = HudlIqGameIds.Season(SelectedSeasonId),
                SeasonId = SelectedSeasonId,
                SeasonName = season?.Name,
                TeamId = cmbTeam.SelectedValue,
                TeamName = team?.Name ?? cmbTeam.SelectedValue,
                SideOfBall = cmbSide.SelectedValue ?? "O",
                Games = _selectedGames.OrderBy(g => g.Week).ToList(),
            };

            // Setting DialogResult on a modal form closes it, and ShowDialog then returns OK.
            DialogResult = DialogResult.OK;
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
        /// Builds the layout and connects the events. The season and team combos raise
        /// SelectedItemChanged into the handlers above, and Cancel closes the form through its
        /// DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(HudlIqGameSelectorForm));
            splitContainerControl = new SplitContainerControl();
            panelControl1 = new PanelControl();
            listGames = new ListBoxControl();
            cmbSide = new MileNor.Core.Controls.DictionaryComboBox();
            cmbTeam = new MileNor.Core.Controls.DictionaryComboBox();
            cmbSeason = new MileNor.Core.Controls.DictionaryComboBox();
            panelControlAddButton = new PanelControl();
            btnAdd = new SimpleButton();
            panelControlRight = new PanelControl();
            gridControlSelected = new DevExpress.XtraGrid.GridControl();
            gridViewSelected = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnGameId = new DevExpress.XtraGrid.Columns.GridColumn();
            panelControlRemoveButtons = new PanelControl();
            btnRemoveSelected = new SimpleButton();
            btnRemoveAll = new SimpleButton();
            panelControlMain = new PanelControl();
            panelControlFooter = new PanelControl();
            btnCancel = new SimpleButton();
            btnOk = new SimpleButton();
            ((ISupportInitialize)splitContainerControl).BeginInit();
            ((ISupportInitialize)splitContainerControl.Panel1).BeginInit();
            splitContainerControl.Panel1.SuspendLayout();
            ((ISupportInitialize)splitContainerControl.Panel2).BeginInit();
            splitContainerControl.Panel2.SuspendLayout();
            splitContainerControl.SuspendLayout();
            ((ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((ISupportInitialize)listGames).BeginInit();
            ((ISupportInitialize)panelControlAddButton).BeginInit();
            panelControlAddButton.SuspendLayout();
            ((ISupportInitialize)panelControlRight).BeginInit();
            panelControlRight.SuspendLayout();
            ((ISupportInitialize)gridControlSelected).BeginInit();
            ((ISupportInitialize)gridViewSelected).BeginInit();
            ((ISupportInitialize)panelControlRemoveButtons).BeginInit();
            panelControlRemoveButtons.SuspendLayout();
            ((ISupportInitialize)panelControlMain).BeginInit();
            panelControlMain.SuspendLayout();
            ((ISupportInitialize)panelControlFooter).BeginInit();
            panelControlFooter.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainerControl
            // 
            splitContainerControl.Dock = DockStyle.Fill;
            splitContainerControl.Location = new System.Drawing.Point(10, 0);
            splitContainerControl.Name = "splitContainerControl";
            splitContainerControl.Panel1.Controls.Add(panelControl1);
            splitContainerControl.Panel1.Text = "Panel1";
            splitContainerControl.Panel2.Controls.Add(panelControlRight);
            splitContainerControl.Panel2.Text = "Panel2";
            splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            splitContainerControl.Size = new System.Drawing.Size(678, 407);
            splitContainerControl.SplitterPosition = 307;
            splitContainerControl.TabIndex = 0;
            // 
            // panelControl1
            // 
            panelControl1.Controls.Add(listGames);
            panelControl1.Controls.Add(cmbSide);
            panelControl1.Controls.Add(cmbTeam);
            panelControl1.Controls.Add(cmbSeason);
            panelControl1.Controls.Add(panelControlAddButton);
            panelControl1.Dock = DockStyle.Fill;
            panelControl1.Location = new System.Drawing.Point(0, 0);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(307, 407);
            panelControl1.TabIndex = 3;
            // 
            // listGames
            // 
            listGames.Dock = DockStyle.Fill;
            listGames.Location = new System.Drawing.Point(2, 122);
            listGames.Name = "listGames";
            listGames.SelectionMode = SelectionMode.MultiExtended;
            listGames.Size = new System.Drawing.Size(303, 242);
            listGames.TabIndex = 3;
            listGames.DoubleClick += ListGames_DoubleClick;
            // 
            // cmbSide
            // 
            cmbSide.Caption = "Side of ball:";
            cmbSide.Dock = DockStyle.Top;
            cmbSide.Location = new System.Drawing.Point(2, 82);
            cmbSide.Name = "cmbSide";
            cmbSide.Padding = new Padding(0, 0, 5, 0);
            cmbSide.SelectedValue = null;
            cmbSide.Size = new System.Drawing.Size(303, 40);
            cmbSide.TabIndex = 2;
            // 
            // cmbTeam
            // 
            cmbTeam.Caption = "Team:";
            cmbTeam.Dock = DockStyle.Top;
            cmbTeam.Location = new System.Drawing.Point(2, 42);
            cmbTeam.Name = "cmbTeam";
            cmbTeam.Padding = new Padding(0, 0, 5, 0);
            cmbTeam.SelectedValue = null;
            cmbTeam.Size = new System.Drawing.Size(303, 40);
            cmbTeam.TabIndex = 1;
            cmbTeam.SelectedItemChanged += CmbTeam_SelectedItemChanged;
            // 
            // cmbSeason
            // 
            cmbSeason.Caption = "Season:";
            cmbSeason.Dock = DockStyle.Top;
            cmbSeason.Location = new System.Drawing.Point(2, 2);
            cmbSeason.Name = "cmbSeason";
            cmbSeason.Padding = new Padding(0, 0, 5, 0);
            cmbSeason.SelectedValue = null;
            cmbSeason.Size = new System.Drawing.Size(303, 40);
            cmbSeason.TabIndex = 0;
            cmbSeason.SelectedItemChanged += CmbSeason_SelectedItemChanged;
            // 
            // panelControlAddButton
            // 
            panelControlAddButton.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlAddButton.Controls.Add(btnAdd);
            panelControlAddButton.Dock = DockStyle.Bottom;
            panelControlAddButton.Location = new System.Drawing.Point(2, 364);
            panelControlAddButton.Name = "panelControlAddButton";
            panelControlAddButton.Padding = new Padding(0, 5, 0, 0);
            panelControlAddButton.Size = new System.Drawing.Size(303, 41);
            panelControlAddButton.TabIndex = 4;
            // 
            // btnAdd
            // 
            btnAdd.Location = new System.Drawing.Point(8, 8);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(80, 23);
            btnAdd.TabIndex = 0;
            btnAdd.Text = "Add ▶";
            btnAdd.Click += BtnAdd_Click;
            // 
            // panelControlRight
            // 
            panelControlRight.Controls.Add(gridControlSelected);
            panelControlRight.Controls.Add(panelControlRemoveButtons);
            panelControlRight.Dock = DockStyle.Fill;
            panelControlRight.Location = new System.Drawing.Point(0, 0);
            panelControlRight.Name = "panelControlRight";
            panelControlRight.Size = new System.Drawing.Size(361, 407);
            panelControlRight.TabIndex = 0;
            // 
            // gridControlSelected
            // 
            gridControlSelected.Dock = DockStyle.Fill;
            gridControlSelected.Location = new System.Drawing.Point(2, 2);
            gridControlSelected.MainView = gridViewSelected;
            gridControlSelected.Name = "gridControlSelected";
            gridControlSelected.Size = new System.Drawing.Size(357, 362);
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
            panelControlRemoveButtons.Location = new System.Drawing.Point(2, 364);
            panelControlRemoveButtons.Name = "panelControlRemoveButtons";
            panelControlRemoveButtons.Padding = new Padding(0, 5, 0, 0);
            panelControlRemoveButtons.Size = new System.Drawing.Size(357, 41);
            panelControlRemoveButtons.TabIndex = 2;
            // 
            // btnRemoveSelected
            // 
            btnRemoveSelected.Location = new System.Drawing.Point(8, 8);
            btnRemoveSelected.Name = "btnRemoveSelected";
            btnRemoveSelected.Size = new System.Drawing.Size(102, 23);
            btnRemoveSelected.TabIndex = 0;
            btnRemoveSelected.Text = "Remove Selected";
            btnRemoveSelected.Click += BtnRemoveSelected_Click;
            // 
            // btnRemoveAll
            // 
            btnRemoveAll.Location = new System.Drawing.Point(116, 8);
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
            panelControlMain.Padding = new Padding(10, 0, 10, 0);
            panelControlMain.Size = new System.Drawing.Size(698, 407);
            panelControlMain.TabIndex = 1;
            // 
            // panelControlFooter
            // 
            panelControlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlFooter.Controls.Add(btnCancel);
            panelControlFooter.Controls.Add(btnOk);
            panelControlFooter.Dock = DockStyle.Bottom;
            panelControlFooter.Location = new System.Drawing.Point(0, 407);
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
            // HudlIqGameSelectorForm
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(698, 448);
            Controls.Add(panelControlMain);
            Controls.Add(panelControlFooter);
            IconOptions.Image = (System.Drawing.Image)resources.GetObject("HudlIqGameSelectorForm.IconOptions.Image");
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(700, 480);
            Name = "HudlIqGameSelectorForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Hudl IQ - Select Games";
            ((ISupportInitialize)splitContainerControl.Panel1).EndInit();
            splitContainerControl.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl.Panel2).EndInit();
            splitContainerControl.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl).EndInit();
            splitContainerControl.ResumeLayout(false);
            ((ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((ISupportInitialize)listGames).EndInit();
            ((ISupportInitialize)panelControlAddButton).EndInit();
            panelControlAddButton.ResumeLayout(false);
            ((ISupportInitialize)panelControlRight).EndInit();
            panelControlRight.ResumeLayout(false);
            ((ISupportInitialize)gridControlSelected).EndInit();
            ((ISupportInitialize)gridViewSelected).EndInit();
            ((ISupportInitialize)panelControlRemoveButtons).EndInit();
            panelControlRemoveButtons.ResumeLayout(false);
            ((ISupportInitialize)panelControlMain).EndInit();
            panelControlMain.ResumeLayout(false);
            ((ISupportInitialize)panelControlFooter).EndInit();
            panelControlFooter.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
