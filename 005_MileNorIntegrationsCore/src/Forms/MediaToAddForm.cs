using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Interfaces;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Picks, from the media types a partner supports, those that adding plays puts on the page,
    /// in the order listed.
    /// </summary>
    public class MediaToAddForm : XtraForm
    {
        private CheckedListBoxControl lstMediaTypes;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private IContainer components = null;

        private MediaToAddForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens with the partner's saved choice checked; on OK the checked types are saved in the
        /// partner's settings and true is returned.
        /// </summary>
        public static bool Open(IIntegrationController controller, IIntegrationDataSettings settings)
        {
            using (var form = new MediaToAddForm())
            {
                form.Text = $"{controller.PartnerName} Media to Add";
                var names = EnumList.EnumItemOf<MediaTypes>().ToDictionary(x => x.Value, x => x.Name);
                foreach (var type in controller.SupportedMediaTypes ?? Enumerable.Empty<MediaTypes>())
                {
                    form.lstMediaTypes.Items.Add(new EnumItemText(type, names.TryGetValue(type, out var name) ? name : type.ToString()),
                        settings.SelectedMediaTypes != null && settings.SelectedMediaTypes.Contains(type));
                }

                if (form.ShowDialog() != DialogResult.OK)
                    return false;

                settings.SelectedMediaTypes = form.lstMediaTypes.CheckedItems.OfType<EnumItemText>().Select(x => x.Value).ToList();
                settings.Save();
                return true;
            }
        }

        private class EnumItemText
        {
            public EnumItemText(MediaTypes value, string name)
            {
                Value = value;
                Name = name;
            }

            public MediaTypes Value { get; }
            public string Name { get; }
            public override string ToString() => Name;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lstMediaTypes = new CheckedListBoxControl();
            btnOK = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();
            lstMediaTypes.Location = new Point(12, 12);
            lstMediaTypes.Size = new Size(260, 180);
            lstMediaTypes.TabIndex = 0;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(116, 202);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(197, 202);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(284, 237);
            Controls.AddRange(new Control[] { lstMediaTypes, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MediaToAddForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Media to Add";
            ResumeLayout(false);
        }
    }
}
