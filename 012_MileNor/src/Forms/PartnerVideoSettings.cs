/*
 * Builds two checked lists from the services' columns and angles and from the chosen partner's
 * saved settings. Every branch treats any partner other than Hudl as QwikCut. Up and Down reorder
 * the columns. OK writes the checked column keys, in the order shown, and the checked angle ids
 * into that partner's settings, creating them if missing. It then saves Settings.Default and
 * closes with OK. Cancel saves nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Hudl;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.QwikCut;
using MileNor.Core.TwoMinuteWarning;

namespace MileNor.Forms
{
    /// <summary>The video partner whose panel opens a settings form.</summary>
    public enum Partner
    {
        Hudl,
        QwikCut
    }

    /// <summary>
    /// The partner panel's settings: the play columns shown (the partner's, and Two Minute Warning's where the
    /// licence allows that extension), in the order listed, and the clip angles whose video is added. On OK the
    /// choice is saved in the partner's settings. Written from the panels' calls; no file held it.
    /// </summary>
    public class PartnerVideoSettings : Form
    {
        private readonly Partner partner;
        private readonly CheckedListBox listFields = new CheckedListBox { Width = 240, Height = 260, CheckOnClick = true };
        private readonly CheckedListBox listAngles = new CheckedListBox { Width = 200, Height = 260, CheckOnClick = true };

        public PartnerVideoSettings(ILicenseManager licenseManager, Partner partner)
        {
            this.partner = partner;
            Text = $"{partner} Settings";
            ClientSize = new Size(480, 340);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            // ToList copies, so the Two Minute Warning columns added next do not change the
            // service's own list.
            var columns = (partner == Partner.Hudl ? HudlAPIService.Columns : QwikCutAPIService.Columns).ToList();
            if (licenseManager.Allow2MWExtension)
            {
                columns.AddRange(TwoMinuteWarningAPIService.Columns);
            }
            // With no saved settings or fields, nothing starts checked.
            var selectedFields = (partner == Partner.Hudl ? Settings.Default.HudlSettings?.SelectedFields : Settings.Default.QwikCutSettings?.SelectedFields) ?? new List<string>();
            // The chosen columns come first in their saved order, the others after them.
            foreach (var column in selectedFields.SelectMany(key => columns.Where(x => x.FieldKey == key)).Concat(columns.Where(x => !selectedFields.Contains(x.FieldKey))))
            {
                listFields.Items.Add(column, selectedFields.Contains(column.FieldKey));
            }

            var clipAngles = (partner == Partner.Hudl ? Settings.Default.HudlSettings?.ClipAngles : Settings.Default.QwikCutSettings?.ClipAngles) ?? new List<string>();
            foreach (var angle in partner == Partner.Hudl ? HudlAPIService.Angles : QwikCutAPIService.Angles)
            {
                // Wrapped in AngleItem so the list shows the angle's name; it is checked when its
                // id was saved.
                listAngles.Items.Add(new AngleItem(angle), clipAngles.Contains(angle.Id));
            }

            var up = new Button { Text = "Up", Width = 60 };
            up.Click += (s, e) => MoveField(-1);
            var down = new Button { Text = "Down", Width = 60 };
            down.Click += (s, e) => MoveField(1);
            var ok = new Button { Text = "OK", Name = "btnOk" };
            ok.Click += (s, e) => Accept();
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            AddRow(panel, new Label { Text = "Play columns:", Width = 240 }, new Label { Text = "Clip angles:", Width = 200 });
            AddRow(panel, listFields, listAngles);
            AddRow(panel, up, down, ok, cancel);
            Controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void MoveField(int step)
        {
            int index = listFields.SelectedIndex;
            int target = index + step;
            // Ignores no selection and moves past either end.
            if (index < 0 || target < 0 || target >= listFields.Items.Count) return;

            var item = listFields.Items[index];
            // Read before removing, because removing the item drops its checked state.
            bool isChecked = listFields.GetItemChecked(index);
            listFields.Items.RemoveAt(index);
            listFields.Items.Insert(target, item);
            // Puts back the checked state the item had before the move.
            listFields.SetItemChecked(target, isChecked);
            listFields.SelectedIndex = target;
        }

        private void Accept()
        {
            // CheckedItems keeps list order, so the saved order of columns is the order the user
            // arranged.
            var fields = listFields.CheckedItems.Cast<DataColumn>().Select(x => x.FieldKey).ToList();
            var angles = listAngles.CheckedItems.Cast<AngleItem>().Select(x => x.Angle.Id).ToList();
            if (partner == Partner.Hudl)
            {
                // Creates and stores the settings when none exist, so the assignments below always
                // have an object.
                var settings = Settings.Default.HudlSettings ?? (Settings.Default.HudlSettings = new HudlSettings());
                settings.SelectedFields = fields;
                settings.ClipAngles = angles;
            }
            else
            {
                var settings = Settings.Default.QwikCutSettings ?? (Settings.Default.QwikCutSettings = new QwikCutSettings());
                settings.SelectedFields = fields;
                settings.ClipAngles = angles;
            }
            // Persists the settings; without it the choice would last only for this session.
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
        }

        private static void AddRow(FlowLayoutPanel panel, params Control[] controls)
        {
            panel.Controls.AddRange(controls);
            // Starts the next row after the last control; Last needs at least one control, which
            // every call passes.
            panel.SetFlowBreak(controls.Last(), true);
        }

        /// <summary>An angle as the list shows it: by its name.</summary>
        private class AngleItem
        {
            public AngleItem(Angle angle)
            {
                Angle = angle;
            }

            public Angle Angle { get; }
            /// <summary>
            /// CheckedListBox shows items through ToString when no DisplayMember is set.
            /// </summary>
            public override string ToString() => Angle.Name;
        }
    }
}
