/*
 * A modal dialog that shows drill playback options, where each public property reads and writes a
 * checkbox or numeric spinner directly, with no separate stored state. A caller sets the
 * properties, calls ShowDialog, and reads them back if the result is OK. Cancel and Escape close
 * it through the designer's CancelButton.
 */
using System;
using System.Windows.Forms;

namespace MileNor.Forms
{
    public partial class GAEDrillSettings : Form
    {
        public GAEDrillSettings()
        {
            InitializeComponent();
        }

        public bool ShowPlayInfo
        {
            get { return cbxShowPlayInfo.Checked; }
            set { cbxShowPlayInfo.Checked = value; }
        }

        public bool TapToContinueDrillCards
        {
            get { return cbxTapToContinueDrillCards.Checked; }
            set { cbxTapToContinueDrillCards.Checked = value; }
        }

        /// <summary>
        /// Getters narrow decimal to float before widening to double, so 0.1 comes back as about
        /// 0.10000000149. Setters throw ArgumentOutOfRangeException outside the spinner's default
        /// range of 0 to 100.
        /// </summary>
        public double PreplayDrillCardTime
        {
            get { return (float)numPreplayDrillCardTime.Value; }
            set { numPreplayDrillCardTime.Value = (decimal)value; }
        }

        public double PostplayDrillCardTime
        {
            get { return (float)numPostplayDrillCardTime.Value; }
            set { numPostplayDrillCardTime.Value = (decimal)value; }
        }

        public double TimeBeforePlaybackStarts
        {
            get { return (float)numTimeBeforePlaybackStarts.Value; }
            set { numTimeBeforePlaybackStarts.Value = (decimal)value; }
        }

        public double TimeAfterPlaybackEnds
        {
            get { return (float)numTimeAfterPlaybackEnds.Value; }
            set { numTimeAfterPlaybackEnds.Value = (decimal)value; }
        }

        public double TimePerDrillArtifact
        {
            get { return (float)numTimePerDrillArtifact.Value; }
            set { numTimePerDrillArtifact.Value = (decimal)value; }
        }

        public bool Autoplay
        {
            get { return cbxAutoplay.Checked; }
            set { cbxAutoplay.Checked = value; }
        }

        public bool Show3DRoutes
        {
            get { return cbxShow3DRoutes.Checked; }
            set { cbxShow3DRoutes.Checked = value; }
        }

        public bool PausePlayAtEnd
        {
            get { return cbxPausePlayAtEnd.Checked; }
            set { cbxPausePlayAtEnd.Checked = value; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // ShowDialog returns this result. Enter also reaches this handler because the button
            // is the AcceptButton.
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
