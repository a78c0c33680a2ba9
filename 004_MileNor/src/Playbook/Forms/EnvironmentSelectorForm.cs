/*
 * Shows a dialog for choosing an environment for each host in a fixed list. The constructor builds
 * one label and combo row per host. OnLoad fills the combos from saved settings, then starts a
 * background probe of dev endpoints without waiting for it. When the probe ends, the UI thread
 * adds "dev" to reachable hosts and enables every combo. OK writes each combo's choice back to the
 * settings.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Interfaces;

namespace MileNor.Playbook.Forms
{
    internal sealed partial class EnvironmentSelectorForm : XtraForm
    {
        /// <summary>
        /// Key is used for settings lookup, probing and the combo map, and Label is the text shown;
        /// array order sets row order.
        /// </summary>
        private static readonly (string Key, string Label)[] _hosts = new[]
        {
            ("Application",  "Application"),
            ("Hudl",         "Hudl"),
            ("Catapult",     "Catapult"),
            ("QwikCut",      "QwikCut"),
            ("LearnToWin",   "LearnToWin"),
            ("Video",        "Video"),
            ("GoRout",       "GoRout"),
            ("LANTATRA",          "LANTATRA"),
            ("AIModel",      "AI Model"),
            ("Broker",       "Broker (Hudl IQ)"),
            ("Conversion",   "Conversion (drawings)")
        };

        private readonly Dictionary<string, ComboBoxEdit> _combos = new Dictionary<string, ComboBoxEdit>();

        public EnvironmentSelectorForm()
        {
            InitializeComponent();
            BuildHostRows();
        }

        private void BuildHostRows()
        {
            tlpHosts.SuspendLayout();
            try
            {
                // Drops the designer's single row so that row i holds only host i.
                tlpHosts.RowStyles.Clear();
                tlpHosts.Controls.Clear();
                tlpHosts.RowCount = _hosts.Length;

                for (int i = 0; i < _hosts.Length; i++)
                {
                    var (key, label) = _hosts[i];

                    var lbl   = new LabelControl { Text = label, Anchor = AnchorStyles.Left, AutoSizeMode = LabelAutoSizeMode.Default, Margin = new Padding(0, 6, 8, 6) };
                    // Stays disabled until the dev probe finishes, so no choice can be made before
                    // "dev" may be offered.
                    var combo = new ComboBoxEdit { Dock = DockStyle.Fill, Margin = new Padding(0, 3, 0, 3), Enabled = false };
                    combo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                    combo.Properties.Items.Add("prod");
                    combo.Properties.Items.Add("test");
                    // Default, replaced by LoadCurrentSelections when a saved value exists.
                    combo.SelectedItem = "prod";
                    _combos[key] = combo;

                    tlpHosts.Controls.Add(lbl,   0, i);
                    tlpHosts.Controls.Add(combo, 1, i);
                    tlpHosts.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                }
            }
            finally
            {
                tlpHosts.ResumeLayout(true);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A failed settings read is ignored and leaves "prod" selected; the probe is not
            // awaited so the dialog appears at once.
            try { LoadCurrentSelections(); } catch { }
            _ = ProbeAndApplyDevEndpointsAsync();
        }

        private async Task ProbeAndApplyDevEndpointsAsync()
        {
            // Starts empty so a failed probe still enables the combos, just with no "dev" item.
            IReadOnlyList<(string Key, bool Reachable)> results = Array.Empty<(string, bool)>();
            try { results = await ProbeDevEndpointsAsync().ConfigureAwait(false); }
            catch { }

            try
            {
                // ConfigureAwait(false) can resume off the UI thread, so changes go through
                // BeginInvoke, which needs a live window handle.
                if (!IsDisposed && IsHandleCreated)
                {
                    BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // The form may close between posting and running this delegate.
                            if (IsDisposed) return;
                            foreach (var r in results)
                            {
                                // The Contains check avoids a second "dev" when a saved selection
                                // already added one.
                                if (r.Reachable && _combos.TryGetValue(r.Key, out var combo) && !combo.Properties.Items.Contains("dev"))
                                    combo.Properties.Items.Add("dev");
                            }
                            foreach (var combo in _combos.Values)
                                combo.Enabled = true;
                        }
                        catch { }
                    }));
                }
            }
            catch { }
        }

        private void LoadCurrentSelections()
        {
            var settingsManager = ServiceRegistry.SettingsService;
            var settings = settingsManager?.Default;
            if (settings?.HostEnvironments == null) return;

            foreach (var kvp in _combos)
            {
                if (settings.HostEnvironments.TryGetValue(kvp.Key, out var env)
                    && !string.IsNullOrWhiteSpace(env))
                {
                    // A saved value not in the list, such as "dev" before probing, is added so it
                    // can be selected, even if its endpoint later proves unreachable.
                    if (!kvp.Value.Properties.Items.Contains(env))
                        kvp.Value.Properties.Items.Add(env);
                    kvp.Value.SelectedItem = env;
                }
            }
        }

        private async Task<IReadOnlyList<(string Key, bool Reachable)>> ProbeDevEndpointsAsync()
        {
            var host = ServiceRegistry.HostService;
            if (host == null) return Array.Empty<(string, bool)>();

            // One token caps all probes together at 3 seconds; a probe that throws, including on
            // cancellation, counts as unreachable.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(3));

            var probeTasks = _hosts
                .Select(async h =>
                {
                    try { return (h.Key, Reachable: await host.IsDevEndpointReachableAsync(h.Key, cts.Token).ConfigureAwait(false)); }
                    catch { return (h.Key, Reachable: false); }
                })
                .ToArray();

            // Task.WhenAll returns results in the same order as _hosts.
            return await Task.WhenAll(probeTasks).ConfigureAwait(false);
        }

        private void OnOkClicked(object sender, EventArgs e)
        {
            try
            {
                var settings = ServiceRegistry.SettingsService?.Default;
                if (settings == null) return;
                foreach (var kvp in _combos)
                {
                    // No selection falls back to "prod"; with no settings nothing is saved, yet
                    // the button's DialogResult still closes the dialog with OK.
                    var env = kvp.Value.SelectedItem as string ?? "prod";
                    settings.SetHostEnvironment(kvp.Key, env);
                }
            }
            catch { }
        }
    }
}
