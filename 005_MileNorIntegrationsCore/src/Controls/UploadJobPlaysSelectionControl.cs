/*
 * Lets the user choose whether to upload all plays or only selected ones, exposing the choice as
 * the string "all" or "selected" mapped onto the two radio items; turning HasSelectedPlays off
 * also moves the choice back to "all".
 */
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Controls
{
    public partial class UploadJobPlaysSelectionControl : DevExpress.XtraEditors.XtraUserControl
    {
        public UploadJobPlaysSelectionControl()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the radio items exist only after it runs.
            PlaysToUpload = "all";
        }

        public bool HasSelectedPlays
        {
            set
            {
                rgPlaysToUpload.Properties.Items[1].Enabled = value;

                // Keeps a disabled "Selected" item from staying chosen.
                if (!value)
                    rgPlaysToUpload.SelectedIndex = 0;
            }
            get
            {
                return rgPlaysToUpload.Properties.Items[1].Enabled;
            }
        }


        public string PlaysToUpload
        {
            set
            {
                if (value == "all")
                {
                    rgPlaysToUpload.SelectedIndex = 0;
                }
                else
                {
                    // Any other value, null included, picks "Selected".
                    rgPlaysToUpload.SelectedIndex = 1;
                }
            }
            get
            {
                if (rgPlaysToUpload.SelectedIndex == 0)
                {
                    return "all";
                }
                else
                {
                    // Also returned when nothing is selected, index -1.
                    return "selected";
                }
            }
        }
    }
}
