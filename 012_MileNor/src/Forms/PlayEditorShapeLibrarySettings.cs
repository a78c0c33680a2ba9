/*
 * Offers two drop-down lists filled with the RouteDirections and RouteStarts constants. The two
 * properties read and write those selections. The constructor selects Up and Center, and setting
 * either property to null falls back to the same defaults. OK and Cancel close through their
 * DialogResult, so the caller sets the properties before showing and reads them after OK.
 */
using System.Drawing;
using System.Windows.Forms;
using MileNor.Core.PlayEditing;

namespace MileNor.Forms
{
    /// <summary>
    /// Which way a shape library's routes run (up or down) and where they start on the player (center, top or
    /// bottom), for a library or one of its shapes. Written from its caller, the shapes panel; no file held it.
    /// </summary>
    public class PlayEditorShapeLibrarySettings : Form
    {
        private readonly ComboBox comboDirection = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly ComboBox comboStart = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };

        public PlayEditorShapeLibrarySettings()
        {
            Text = "Shape Library Settings";
            ClientSize = new Size(260, 110);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // The items are the constants themselves, so setting SelectedItem finds them by
            // equality.
            comboDirection.Items.AddRange(new object[] { RouteDirections.Up, RouteDirections.Down });
            comboStart.Items.AddRange(new object[] { RouteStarts.Center, RouteStarts.Top, RouteStarts.Bottom });
            // Set through the properties so the form never opens with an empty selection.
            RouteDirection = RouteDirections.Up;
            RouteStart = RouteStarts.Center;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
            table.Controls.Add(new Label { Text = "Route direction:", AutoSize = true }, 0, 0);
            table.Controls.Add(comboDirection, 1, 0);
            table.Controls.Add(new Label { Text = "Route start:", AutoSize = true }, 0, 1);
            table.Controls.Add(comboStart, 1, 1);
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            // Places the buttons in the second column of the third row, under the lists.
            table.Controls.Add(buttons, 1, 2);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string RouteDirection
        {
            // Gives null when nothing is selected.
            get { return comboDirection.SelectedItem as string; }
            // Null selects the default, Up.
            set { comboDirection.SelectedItem = value ?? RouteDirections.Up; }
        }

        public string RouteStart
        {
            get { return comboStart.SelectedItem as string; }
            // Null selects the default, Center.
            set { comboStart.SelectedItem = value ?? RouteStarts.Center; }
        }
    }
}
