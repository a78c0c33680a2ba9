using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models.HudlIq;
using MileNor.Integrations.Core.Structs;
using Color = System.Drawing.Color;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Manages an integration's play diagram import configurations (the named PlayDiagramSettings of
    /// IIntegrationDiagramConfigurations): new, copy, delete and the settings of each. The form edits
    /// clones; the configurations change and are saved only when Save is pressed.
    /// </summary>
    public class ImportDiagramConfigurationsForm : XtraForm
    {
        private readonly BindingList<PlayDiagramSettings> _configurations;

        private ImportDiagramConfigurationsForm(IIntegrationDiagramConfigurations configurations, PlayDiagramSettings selected, string partnerName, bool showHudlIqStyle)
        {
            InitializeComponent();
            Text = $"{partnerName} Import Configurations";
            _configurations = configurations.Clone();
            lstConfigurations.DisplayMember = nameof(PlayDiagramSettings.DisplayName);
            lstConfigurations.DataSource = _configurations;
            lstConfigurations.SelectedIndexChanged += (s, e) => ShowSelected();
            propertyGrid.PropertyValueChanged += (s, e) => _configurations.ResetBindings();
            lblStyle.Visible = cmbStyle.Visible = showHudlIqStyle;
            cmbStyle.Properties.Items.AddRange(new object[] { HudlIqStyles.Schematic, HudlIqStyles.Tracked });
            // Only a change is written, so showing a configuration leaves an unset style unset.
            cmbStyle.SelectedIndexChanged += (s, e) =>
            {
                if (Selected != null && cmbStyle.SelectedItem as string != (Selected.HudlIqStyle ?? HudlIqStyles.Schematic))
                    Selected.HudlIqStyle = cmbStyle.SelectedItem as string;
            };
            // The configuration open on the caller's page is selected, matched by name since the list holds clones.
            int index = selected == null ? -1 : _configurations.ToList().FindIndex(x => x.Name == selected.Name);
            lstConfigurations.SelectedIndex = _configurations.Count == 0 ? -1 : Math.Max(0, index);
            ShowSelected();
        }

        private PlayDiagramSettings Selected => lstConfigurations.SelectedItem as PlayDiagramSettings;

        public static bool TryUpdateDiagramConfigurations(IIntegrationDiagramConfigurations configurations, PlayDiagramSettings selected, out List<PlayDiagramSettings> updatedConfigurations)
        {
            return TryUpdateDiagramConfigurations(configurations, selected, "LANTATRA", false, out updatedConfigurations);
        }

        /// <summary>
        /// Returns true, with the saved list, when the configurations were saved. showHudlIqStyle offers
        /// the Hudl IQ diagram style of each configuration.
        /// </summary>
        public static bool TryUpdateDiagramConfigurations(IIntegrationDiagramConfigurations configurations, PlayDiagramSettings selected, string partnerName, bool showHudlIqStyle, out List<PlayDiagramSettings> updatedConfigurations)
        {
            updatedConfigurations = null;
            if (configurations == null)
                return false;
            using (var form = new ImportDiagramConfigurationsForm(configurations, selected, partnerName, showHudlIqStyle))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                updatedConfigurations = form._configurations.ToList();
                configurations.PlayDiagramSettings = updatedConfigurations;
                configurations.Save();
                return true;
            }
        }

        private void ShowSelected()
        {
            propertyGrid.SelectedObject = Selected;
            cmbStyle.Enabled = Selected != null;
            cmbStyle.SelectedItem = Selected?.HudlIqStyle ?? HudlIqStyles.Schematic;
        }

        private string GetUniqueName(string baseName)
        {
            var existing = new HashSet<string>(_configurations.Select(x => x.Name?.Trim()).Where(n => !string.IsNullOrEmpty(n)), StringComparer.OrdinalIgnoreCase);
            if (!existing.Contains(baseName))
                return baseName;
            int i = 2;
            while (existing.Contains($"{baseName} {i}")) i++;
            return $"{baseName} {i}";
        }

        private void Add(PlayDiagramSettings configuration)
        {
            _configurations.Add(configuration);
            lstConfigurations.SelectedIndex = _configurations.Count - 1;
            ShowSelected();
        }

        /// <summary>
        /// A new configuration starts from the default render settings: each play element of its
        /// type's group shown, players and routes in the default colour and font, white jersey text.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            var configuration = new PlayDiagramSettings { Name = GetUniqueName("New Configuration") };
            configuration.RenderSettings = PlayElementGroups.List[configuration.Type].Where(x => x.PlayElement != PlayElement.None).Select(x => new RenderSettings
            {
                PlayElement = x.PlayElement, DisplayRoute = x.IsRouteVisible, DisplaySplit = x.IsSplitVisible,
                Player = Defaults.Color, Text = Color.White, Route = Defaults.Color, Font = Defaults.Font
            }).ToList();
            Add(configuration);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (Selected != null)
                Add(Selected.Clone(GetUniqueName("Copy of " + Selected.Name)));
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (Selected != null)
            {
                _configurations.Remove(Selected);
                ShowSelected();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The pages find the selected configuration by its name, ignoring case, so each needs its own.
            var names = _configurations.Select(x => x.Name?.Trim()).ToList();
            if (names.Any(string.IsNullOrEmpty) || names.Distinct(StringComparer.OrdinalIgnoreCase).Count() != names.Count)
            {
                XtraMessageBox.Show("Each configuration needs a name of its own.", "Invalid Configuration");
                DialogResult = DialogResult.None;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            lstConfigurations = new ListBoxControl { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(240, 420) };
            lblStyle = new LabelControl { Text = "Hudl IQ Style", Location = new System.Drawing.Point(264, 15), Size = new System.Drawing.Size(80, 13) };
            cmbStyle = new ComboBoxEdit { Location = new System.Drawing.Point(350, 12), Size = new System.Drawing.Size(200, 20) };
            cmbStyle.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            propertyGrid = new PropertyGrid { Location = new System.Drawing.Point(264, 40), Size = new System.Drawing.Size(420, 392), ToolbarVisible = false };
            var buttons = new[] { ("New", (EventHandler)btnNew_Click), ("Copy", btnCopy_Click), ("Delete", btnDelete_Click) };
            for (int i = 0; i < buttons.Length; i++)
            {
                var button = new SimpleButton { Text = buttons[i].Item1, Location = new System.Drawing.Point(12 + i * 86, 444), Size = new System.Drawing.Size(80, 23) };
                button.Click += buttons[i].Item2;
                Controls.Add(button);
            }
            btnSave = new SimpleButton { Text = "Save", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(518, 444), Size = new System.Drawing.Size(80, 23) };
            btnSave.Click += btnSave_Click;
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(604, 444), Size = new System.Drawing.Size(80, 23) };
            Controls.AddRange(new Control[] { lstConfigurations, lblStyle, cmbStyle, propertyGrid, btnSave, btnCancel });
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(696, 479);
            StartPosition = FormStartPosition.CenterParent;
        }

        private ListBoxControl lstConfigurations;
        private LabelControl lblStyle;
        private ComboBoxEdit cmbStyle;
        private PropertyGrid propertyGrid;
        private SimpleButton btnSave;
        private SimpleButton btnCancel;
    }
}
