using MileNor.Core;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Interfaces;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Picks which of a partner's play data columns holds a LANTATRA value (play id, season,
    /// week); the column's field key is what the settings keep.
    /// </summary>
    public class CatapultLANTATRAColumnMappingForm : XtraForm
    {
        private LabelControl lblColumn;
        private ComboBoxEdit cmbColumn;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private IContainer components = null;

        private CatapultLANTATRAColumnMappingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks from Catapult's columns; with no Catapult controller the list is empty.
        /// </summary>
        public static bool TryGetMapping(out string columnName)
        {
            IEnumerable<DataColumn> columns = null;
            if (ServiceRegistry.TryGet<ICatapultController>(out var controller))
            {
                columns = controller.Columns;
            }
            return TryGetMapping(columns ?? Enumerable.Empty<DataColumn>(), out columnName, "Catapult");
        }

        /// <summary>
        /// Returns false with an empty key when cancelled or when no column is picked.
        /// </summary>
        public static bool TryGetMapping(IEnumerable<DataColumn> columns, out string key, string partnerName)
        {
            key = string.Empty;
            using (var form = new CatapultLANTATRAColumnMappingForm())
            {
                form.Text = $"{partnerName} Column";
                form.cmbColumn.Properties.Items.AddRange(columns.Where(c => !string.IsNullOrEmpty(c.FieldKey)).OrderBy(c => c.Name).ToArray());
                if (form.ShowDialog() != DialogResult.OK || !(form.cmbColumn.SelectedItem is DataColumn column))
                    return false;
                key = column.FieldKey;
                return true;
            }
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
            lblColumn = new LabelControl();
            cmbColumn = new ComboBoxEdit();
            btnOK = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();
            lblColumn.Location = new Point(12, 15);
            lblColumn.Text = "Column:";
            cmbColumn.Location = new Point(80, 12);
            cmbColumn.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbColumn.Size = new Size(250, 20);
            cmbColumn.TabIndex = 0;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(174, 45);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(255, 45);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(342, 80);
            Controls.AddRange(new Control[] { lblColumn, cmbColumn, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CatapultLANTATRAColumnMappingForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Column";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
