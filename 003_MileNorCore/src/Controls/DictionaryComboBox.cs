/*
 * Shows a caption label to the left of a DevExpress combo box filled from a string dictionary, and
 * reports the selected item's Key. Setting Caption relabels the label and then moves the combo's
 * left edge to just past the label's measured width, keeping the combo's right edge in place; font
 * changes repeat that layout once a caption has been set. SetItems replaces the list,
 * SelectedValue reads or selects by Key, and each selection change in the combo is forwarded as
 * SelectedItemChanged with the current key.
 */
using DevExpress.XtraEditors;
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MileNor.Core.Controls
{
    public class DictionaryComboBox : XtraUserControl
    {
      
        public DictionaryComboBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Raised from the combo's SelectedValueChanged handler with the selected Key, or null when
        /// nothing is selected or the selection is not a ComboBoxItem.
        /// </summary>
        public event EventHandler<string> SelectedItemChanged;

        private const int CaptionGap = 6;
        private const int MinComboWidth = 60;   // tránh trường hợp khung combo bị ép quá hẹp

        /// <summary>
        /// Stays false until Caption is first assigned, so the designer layout is left untouched
        /// before that.
        /// </summary>
        private bool _captionSet;
        /// <summary>
        /// Caption bên trái của combobox:
        /// </summary>
        [System.ComponentModel.Browsable(true),
         System.ComponentModel.DefaultValue("School:")]
        public string Caption
        {
            get => labelControl1.Text;
            set
            {
                labelControl1.Text = value;
                _captionSet = true;
                LayoutCaption();
            }
        }
        /// <summary>
        /// Keeps the combo's right edge fixed and moves its left edge to just past the label text.
        /// With the designer values, label left 6 and best width 35 give left 6+35+6 = 47 and width
        /// 221-47 = 174; a label 200 wide would give 221-212 = 9, clamped to 60, so the combo then
        /// extends past its old right edge.
        /// </summary>
        private void LayoutCaption()
        {
            int rightEdge = cmbSchools.Right;                                       //!< Mép phải combobox
            int left = labelControl1.Left + labelControl1.CalcBestSize().Width +    //!< Vị trí chữ
                       CaptionGap;                                                  //!< Khoảng cách
            int width = Math.Max(MinComboWidth, rightEdge - left);

            cmbSchools.SetBounds(left, cmbSchools.Top, width, cmbSchools.Height);   //!< Khoảng cách combobox
        }
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // A new font changes the label's measured width, so the combo has to be moved again.
            if (_captionSet) LayoutCaption();
        }
        /// <summary>
        /// Clears first, so each call replaces the list rather than appending to it.
        /// </summary>
        public void SetItems(Dictionary<string, string> items)
        {
            // XtraEditor comboBox
            cmbSchools.Properties.Items.Clear();
            cmbSchools.Properties.Items.AddRange(ComboBoxItem.FromDictionary(items));
        }

        public string SelectedValue
        {
            get
            {
                if (cmbSchools.SelectedItem is ComboBoxItem item)
                {
                    return item.Key;

                }
                return null; ;
            }

            // Linear search comparing Key with string ==. An unmatched value, including null when
            // no Key is null, falls back to the first item, and an empty list clears the selection
            // with index -1.
            set
            {
                // Tìm item có Key == value và chọn
                for (int i = 0; i < cmbSchools.Properties.Items.Count; i++)
                {
                    if (cmbSchools.Properties.Items[i] is ComboBoxItem item &&
                        item.Key == value)
                    {
                        cmbSchools.SelectedIndex = i;
                        return;
                    }
                }

                // Nếu không tìm thấy, chọn item đầu tiên
                if (cmbSchools.Properties.Items.Count > 0)
                {
                    cmbSchools.SelectedIndex = 0;
                }
                else
                {
                    cmbSchools.SelectedIndex = -1;
                }
            }
        }
        private void cmbSchools_SelectedValueChanged(object sender, EventArgs e)
        {
            SelectedItemChanged?.Invoke(this, SelectedValue);

        }


        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbSchools = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSchools.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbSchools
            // 
            this.cmbSchools.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSchools.Location = new System.Drawing.Point(47, 3);
            this.cmbSchools.Name = "cmbSchools";
            this.cmbSchools.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbSchools.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbSchools.Size = new System.Drawing.Size(174, 20);
            this.cmbSchools.TabIndex = 0;
            this.cmbSchools.SelectedValueChanged += new System.EventHandler(this.cmbSchools_SelectedValueChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(6, 10);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(35, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "School:";
            // 
            // DictionaryComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cmbSchools);
            this.Name = "DictionaryComboBox";
            this.Size = new System.Drawing.Size(221, 40);
            ((System.ComponentModel.ISupportInitialize)(this.cmbSchools.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Private Fields
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Anchored to the left and right, so the combo stretches with the control's width, and its
        /// right edge is the one that LayoutCaption keeps fixed.
        /// </summary>
        private ComboBoxEdit cmbSchools;
        private LabelControl labelControl1;
        #endregion
    }
}
