using System.Drawing;
using System.Windows.Forms;

namespace MileNor.Forms
{
    /// <summary>
    /// Asks for the line thickness (in points) that the play editor draws lines with. Written from its caller,
    /// the shapes panel's "Enter value" menu item; no file of the project held it.
    /// </summary>
    public class SelectLineThickness : Form
    {
        private readonly NumericUpDown numLineWidth = new NumericUpDown { Minimum = 0.25M, Maximum = 20, DecimalPlaces = 2, Increment = 0.25M, Width = 80 };

        public SelectLineThickness()
        {
            Text = "Line Thickness";
            ClientSize = new Size(240, 80);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            panel.Controls.AddRange(new Control[] { new Label { Text = "Points:", AutoSize = true }, numLineWidth });
            panel.SetFlowBreak(numLineWidth, true);
            panel.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>A width outside 0.25 to 20 points is brought within it.</summary>
        public float LineWidth
        {
            get { return (float)numLineWidth.Value; }
            set { numLineWidth.Value = System.Math.Min(numLineWidth.Maximum, System.Math.Max(numLineWidth.Minimum, (decimal)value)); }
        }
    }
}
