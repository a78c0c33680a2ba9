/*
 * A dialog for editing three column mappings, each keyed by a fixed field key and shown in a text
 * box that starts out holding its own key. ColumnMappings reads the boxes back into a new
 * dictionary or writes known keys into them. The "..." buttons open a column picker, and OK stays
 * disabled while any box is empty.
 */
using MileNor.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Forms
{
    public partial class ThunderCloudLANTATRAMappings : Form
    {
        /// <summary>
        /// The fixed key set here decides which keys ColumnMappings returns and accepts.
        /// </summary>
        private readonly Dictionary<string, TextBox> textboxes;
        public ThunderCloudLANTATRAMappings()
        {
            InitializeComponent();

            textboxes = new Dictionary<string, TextBox>
            {
                {"lantatra.lantatra_playid", txtLANTATRAPlayId},
                {"lantatra.lantatra_gameseason", txtLANTATRAGameSeason},
                {"lantatra.lantatra_week", txtLANTATRAWeek},
            };

            foreach (var kv in textboxes)
            {
                kv.Value.Text = kv.Key;
            }

        }


        public Dictionary<string, string> ColumnMappings
        {
            get
            {
                return textboxes.ToDictionary(k => k.Key, v => v.Value.Text);
            }
            set
            {

                foreach (var kvp in value)
                {
                    // Unknown keys are ignored, and keys absent from value keep their current
                    // text.
                    if (textboxes.TryGetValue(kvp.Key, out var controlTextbox))
                    {
                        controlTextbox.Text = kvp.Value;
                    }

                }

                // Covers the case where no text changed, since TextChanged then does not fire.
                UpdateUI();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateUI();
        }

        private void UpdateUI()
        {
            // Clearing any one box, for example the week box, disables OK.
            var disabled = textboxes.Any(x => string.IsNullOrEmpty(x.Value.Text));
            btnOk.Enabled = !disabled;
        }

        private void txtField_TextChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnSelectColumn_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            using (var dlg = new ThunderCloudLANTATRASelectColumn())
            {
                // find label with same prefix to use as Title
                var labelName = "lbl" + btn.Name.Substring(3);
                // Relies on the button, label and text box sharing the suffix after their
                // three-letter prefix, so btnLANTATRAWeek pairs with lblLANTATRAWeek and
                // txtLANTATRAWeek.
                var label = Controls[labelName] as Label;
                dlg.Title = label.Text;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var textboxName = "txt" + btn.Name.Substring(3);
                    var textbox = Controls[textboxName] as TextBox;
                    // Setting Text raises TextChanged, which re-runs UpdateUI.
                    textbox.Text = dlg.SelectedColumn.FieldKey;
                }
            }
        }
    }
}
