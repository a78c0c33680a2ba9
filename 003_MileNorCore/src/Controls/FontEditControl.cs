/*
 * A DevExpress button editor that stores a Font in its Tag, shows it as text and notifies bindings
 * when it changes. Clicking the editor button opens a FontDialog seeded with the current font, or
 * the system default when none is set. Confirming assigns the result to SelectedFont, whose setter
 * updates Tag, rewrites Text and raises PropertyChanged.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MileNor.Core.Controls
{
    [DefaultBindingProperty("SelectedFont")]   // khi binding DataSource, grid sẽ bind vào SelectedFont
    public class FontEditControl : ButtonEdit, INotifyPropertyChanged
    {
        public FontEditControl()
        {
            Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            Properties.NullText = "Select Font";
            Properties.ButtonClick += Properties_ButtonClick;
        }

        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font SelectedFont
        {
            // Anything in Tag that is not a Font reads as null.
            get => Tag as Font;
            set
            {
                // Assigning an equal font does nothing, so bindings get no extra PropertyChanged.
                if (!Equals(Tag as Font, value))
                {
                    Tag = value;
                    UpdateTextFromFont(value);
                    OnPropertyChanged(nameof(SelectedFont));
                }
            }
        }

        private void UpdateTextFromFont(Font f)
        {
            if (f == null)
            {
                Text = Properties.NullText;
            }
            else
            {
                // Ví dụ hiển thị: "Arial Regular 10pt"
                Text = $"{f.Name} {f.Style} {f.Size}pt";
            }
        }

        private void Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (FontDialog dlg = new FontDialog())
            {
                // Nếu đã chọn trước đó, show lại font đó; nếu không show SystemFonts
                dlg.Font = SelectedFont ?? SystemFonts.DefaultFont;
                // Cancelling the dialog leaves the current font unchanged.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    SelectedFont = dlg.Font;
                }
            }
        }

        // INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }


}
