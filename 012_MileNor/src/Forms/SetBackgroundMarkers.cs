/*
 * Lets the user set eight field marker positions, in image pixels, by typing them or by picking
 * them on a stretched background image. Each toggle button is paired with a numeric box. Checking
 * a toggle unchecks the others and disables its box, and moving the mouse over the image then
 * writes that box's axis coordinate into it. Clicking the image keeps the value, while leaving the
 * image restores the value the box held when the toggle was checked. OK copies every box into a
 * new BackgroundSettings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DrawingImage = System.Drawing.Image;

namespace MileNor.Forms
{
    public partial class SetBackgroundMarkers : Form
    {
        /// <summary>
        /// Reentrancy guard: ClearControls unchecks the other toggles, which raises CheckedChanged
        /// again, and this flag makes those nested calls do nothing.
        /// </summary>
        private bool checkChanged = false;
        /// <summary>
        /// The selected box's value at the moment its toggle was checked, put back by MouseLeave.
        /// </summary>
        private decimal selectedValue = 1;
        /// <summary>
        /// "X" or "Y", copied from the selected box's Tag, deciding which mouse coordinate
        /// MouseMove writes.
        /// </summary>
        private string axis = null;
        
        public Core.Models.BackgroundSettings BackgroundSettings { get; set; }
        
        public string ImageFilename { get; set; }
        
        /// <summary>
        /// Toggle-to-box pairs built in OnLoad. UpdateUI, ClearControls and cb_CheckedChanged all
        /// walk or index this map.
        /// </summary>
        public Dictionary<CheckBox, NumericUpDown> controlMapping;
        private NumericUpDown selectedNumeric;

        public SetBackgroundMarkers()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            controlMapping = new Dictionary<CheckBox, NumericUpDown>
            {
                { cbLeftOutside, numericUpDownLeftOutside },
                { cbLeftInside, numericUpDownLeftInside },
                { cbLeftHash, numericUpDownLeftHash },
                { cbLOS, numericUpDownLOS },
                { cb10Yds, numericUpDown10Yds },
                { cbRightHash, numericUpDownRightHash },
                { cbRightInside, numericUpDownRightInside },
                { cbRightOutside, numericUpDownRightOutside }
            };

            // ImageFilename and BackgroundSettings must both be set before the form loads.
            pbBackground.Image = DrawingImage.FromFile(ImageFilename);

            // A stored value outside the boxes' 1 to 10000 range makes the Value setter throw.
            numericUpDownLOS.Value = (decimal)BackgroundSettings.LineOfScrimmage;
            numericUpDown10Yds.Value = (decimal)BackgroundSettings.TenYards;
            numericUpDownLeftOutside.Value = (decimal)BackgroundSettings.LeftOutsideNumber;
            numericUpDownLeftInside.Value = (decimal)BackgroundSettings.LeftInsideNumber;
            numericUpDownLeftHash.Value = (decimal)BackgroundSettings.LeftHash;
            numericUpDownRightHash.Value = (decimal)BackgroundSettings.RightHash;
            numericUpDownRightInside.Value = (decimal)BackgroundSettings.RightInsideNumber;
            numericUpDownRightOutside.Value = (decimal)BackgroundSettings.RightOutsideNumber;
            UpdateUI();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Replaces the settings object rather than editing it, so the caller reads the
            // property back after the dialog returns OK.
            BackgroundSettings = new Core.Models.BackgroundSettings
            {
                LineOfScrimmage = (float)numericUpDownLOS.Value,
                TenYards = (float)numericUpDown10Yds.Value,
                LeftOutsideNumber = (float)numericUpDownLeftOutside.Value,
                LeftInsideNumber = (float)numericUpDownLeftInside.Value,
                LeftHash = (float)numericUpDownLeftHash.Value,
                RightHash = (float)numericUpDownRightHash.Value,
                RightInsideNumber = (float)numericUpDownRightInside.Value,
                RightOutsideNumber = (float)numericUpDownRightOutside.Value
            };

            DialogResult = DialogResult.OK;
            Close();
        }

        private void UpdateUI()
        {
            foreach (var kvp in controlMapping)
            {
                // A box is disabled while its toggle is checked, so typed input cannot compete
                // with the mouse.
                kvp.Value.Enabled = !kvp.Key.Checked;
            }
        }

        private void cb_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkChanged)
            {
                try
                {
                    checkChanged = true;

                    CheckBox cb = sender as CheckBox;
                    // Passing cb keeps it checked while the others are cleared. If cb was just
                    // unchecked, this still drops the selection.
                    ClearControls(cb);

                    if (cb != null && cb.Checked)
                    {
                        axis = controlMapping[cb].Tag.ToString();
                        selectedNumeric = controlMapping[cb];
                        selectedValue = selectedNumeric.Value;
                    }

                    UpdateUI();
                }
                finally
                {
                    checkChanged = false;
                }
            }
        }

        /// <summary>
        /// With null, every toggle is unchecked. Each uncheck runs cb_CheckedChanged on its own,
        /// because the guard is off, and that re-enables the boxes through UpdateUI.
        /// </summary>
        private void ClearControls(CheckBox toSkip)
        {
            selectedNumeric = null;
            axis = null;
            foreach (var kvp in controlMapping)
            {
                if (kvp.Key.Equals(toSkip))
                {
                    continue;
                }
                kvp.Key.Checked = false;
            }
        }

        private void pbBackground_MouseMove(object sender, MouseEventArgs me)
        {
            DrawingImage image = pbBackground.Image;

            // Maps control coordinates to image pixels because the image is stretched. For
            // example, an image 1568 wide in a 784-wide box turns mouse X 100 into 1568*100/784 =
            // 200, with integer division truncating.
            int x = (image.Width * me.X / pbBackground.Width);
            int y = (image.Height * me.Y / pbBackground.Height);

            if (selectedNumeric != null)
            {
                if (axis == "Y")
                {
                    // Clamped to 1, the boxes' Minimum, because the setter throws below it.
                    if (y < 1) y = 1;
                    selectedNumeric.Value = y;
                }
                else if (axis == "X")
                {
                    if (x < 1) x = 1;
                    selectedNumeric.Value = x;
                }
            }

            labelMousePosition.Text = string.Format("{0}, {1}px", x, y);
        }

        private void pbBackground_MouseLeave(object sender, EventArgs e)
        {
            labelMousePosition.Text = "";

            if (selectedNumeric != null)
            {
                // Reverts a preview that was not committed by a click.
                selectedNumeric.Value = selectedValue;
            }
        }

        private void pbBackground_Click(object sender, EventArgs e)
        {
            // Commits the current value: the selection is cleared, so a later MouseLeave restores
            // nothing.
            ClearControls(null);
        }
    }
}
