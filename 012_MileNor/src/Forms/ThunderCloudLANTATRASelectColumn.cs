/*
 * Lists the Catapult columns that ThunderCloudAPIService holds, sorted by name, and lets the user
 * pick one for the field shown in Title. OK stays disabled until a column is selected, and a
 * double-click on a column also accepts. The caller reads SelectedColumn after the dialog returns
 * OK.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.ThunderCloud;

namespace MileNor.Forms
{
    /// <summary>
    /// Picks the Catapult column that holds one LANTATRA field (Title names the field). Written from its
    /// caller, ThunderCloudLANTATRAMappings; no file of the project held it.
    /// </summary>
    public class ThunderCloudLANTATRASelectColumn : Form
    {
        private readonly Label labelTitle = new Label { Dock = DockStyle.Top, Height = 24 };
        /// <summary>
        /// DisplayMember makes the list show each column's Name rather than its ToString text.
        /// </summary>
        private readonly ListBox listColumns = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Name" };
        private readonly Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };

        public ThunderCloudLANTATRASelectColumn()
        {
            Text = "Select Catapult Column";
            Size = new Size(320, 420);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, btnOk });
            // Keeps OK disabled while nothing is selected, so neither the button nor Enter can
            // accept without a column.
            listColumns.SelectedIndexChanged += (s, e) => btnOk.Enabled = SelectedColumn != null;
            listColumns.DoubleClick += (s, e) => { if (SelectedColumn != null) DialogResult = DialogResult.OK; };
            // Docking is laid out from the last control added back to the first, so the buttons
            // and the title take the bottom and top edges and the list, added first, fills the
            // space left.
            Controls.Add(listColumns);
            Controls.Add(labelTitle);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = cancel;
        }

        /// <summary>The LANTATRA field the column is picked for.</summary>
        public string Title
        {
            get { return labelTitle.Text; }
            set { labelTitle.Text = value; }
        }

        public DataColumn SelectedColumn => listColumns.SelectedItem as DataColumn;

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // A null Columns gives an empty list. The list is filled on load, so it shows the
            // columns as they are when the dialog opens.
            listColumns.Items.AddRange((ThunderCloudAPIService.Columns ?? Enumerable.Empty<DataColumn>()).OrderBy(x => x.Name).Cast<object>().ToArray());
        }
    }
}
