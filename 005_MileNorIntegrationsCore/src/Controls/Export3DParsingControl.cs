/*
 * Exposes options for parsing a 3D export as a DevExpress user control: a checked list of layers,
 * three check boxes and a spin editor. A caller fills the list with SetLayers, passing the layers
 * already chosen so they come up checked. After the user edits, the caller reads SelectedLayers
 * and the option properties back. The list is bound to a private list of SelectedLayer rows, so
 * ticks are stored in those rows and SelectedLayers reads them from the same list.
 */
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Controls
{

    public class Export3DParsingControl : XtraUserControl
    {
        private CheckedListBoxControl cbListLayers;
        private LabelControl labelControl1;
        private CheckEdit cbMatchRouteColor;
        private CheckEdit cbSearchJerseyNumberForDefense;
        private CheckEdit cbProcessDefenseFirst;
        private LabelControl labelControl2;
        private SpinEdit numPlayerComparisonPercentage;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Row bound to the checked list; through CheckMember the editor writes each tick into
        /// Selected.
        /// </summary>
        private class SelectedLayer
        {
            public string Name { get; set; }
            public bool Selected { get; set; }
        }

        public Export3DParsingControl()
        {
            InitializeComponent();
        }

        public void SetLayers(System.Collections.Generic.IEnumerable<string> layers, System.Collections.Generic.IEnumerable<string> selectedLayers)
        {
            // A row is checked only if selectedLayers contains its name: layers A, B, C with
            // selectedLayers B gives only B checked. ToList makes the data source a
            // List<SelectedLayer>, which the SelectedLayers getter casts back to.
            var layerList = layers.Select(l => new SelectedLayer { Name = l, Selected = selectedLayers.Contains(l) }).ToList();
            cbListLayers.DataSource = layerList;
            cbListLayers.DisplayMember = nameof(SelectedLayer.Name);
            cbListLayers.CheckMember = nameof(SelectedLayer.Selected);
        }

        public System.Collections.Generic.List<string> SelectedLayers
        {
            get
            {
                // Before SetLayers runs, the data source is not this list type, so the getter
                // returns an empty list instead of throwing.
                var layerList = cbListLayers.DataSource as System.Collections.Generic.List<SelectedLayer>;
                if (layerList != null)
                {
                    return layerList.Where(x => x.Selected).Select(x => x.Name).ToList();
                }
                return new System.Collections.Generic.List<string>();
            }
        }

        public bool MatchRouteColor
        {
            get { return cbMatchRouteColor.Checked; }
            set { cbMatchRouteColor.Checked = value; }
        }

        public bool SearchJerseyNumbersForDefense
        {
            get { return cbSearchJerseyNumberForDefense.Checked; }
            set { cbSearchJerseyNumberForDefense.Checked = value; }
        }

        public bool ProcessDefenseFirst
        {
            get { return cbProcessDefenseFirst.Checked; }
            set { cbProcessDefenseFirst.Checked = value; }
        }

        public double PlayerComparisonPercentage
        {
            // The spin editor stores a decimal; callers get and set it as a double.
            get { return (double)(decimal)numPlayerComparisonPercentage.Value; }
            set { numPlayerComparisonPercentage.Value = (decimal)value; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(System.Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            cbListLayers = new CheckedListBoxControl();
            labelControl1 = new LabelControl();
            cbMatchRouteColor = new CheckEdit();
            cbSearchJerseyNumberForDefense = new CheckEdit();
            cbProcessDefenseFirst = new CheckEdit();
            labelControl2 = new LabelControl();
            numPlayerComparisonPercentage = new SpinEdit();
            ((System.ComponentModel.ISupportInitialize)cbListLayers).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbMatchRouteColor.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbSearchJerseyNumberForDefense.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbProcessDefenseFirst.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numPlayerComparisonPercentage.Properties).BeginInit();
            this.SuspendLayout();
            // 
            // cbListLayers
            // 
            cbListLayers.Location = new System.Drawing.Point(15, 46);
            cbListLayers.Name = "cbListLayers";
            cbListLayers.Size = new System.Drawing.Size(230, 95);
            cbListLayers.TabIndex = 0;
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(15, 23);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(224, 13);
            labelControl1.TabIndex = 1;
            labelControl1.Text = "Select Layers to Exclude from Parsing (ie Field)";
            // 
            // cbMatchRouteColor
            // 
            cbMatchRouteColor.Location = new System.Drawing.Point(15, 158);
            cbMatchRouteColor.Name = "cbMatchRouteColor";
            cbMatchRouteColor.Properties.Caption = "Match Route Color";
            cbMatchRouteColor.Size = new System.Drawing.Size(230, 20);
            cbMatchRouteColor.TabIndex = 2;
            // 
            // cbSearchJerseyNumberForDefense
            // 
            cbSearchJerseyNumberForDefense.Location = new System.Drawing.Point(15, 188);
            cbSearchJerseyNumberForDefense.Name = "cbSearchJerseyNumberForDefense";
            cbSearchJerseyNumberForDefense.Properties.Caption = "Search Jersey Number For Defense";
            cbSearchJerseyNumberForDefense.Size = new System.Drawing.Size(230, 20);
            cbSearchJerseyNumberForDefense.TabIndex = 3;
            // 
            // cbProcessDefenseFirst
            // 
            cbProcessDefenseFirst.Location = new System.Drawing.Point(15, 218);
            cbProcessDefenseFirst.Name = "cbProcessDefenseFirst";
            cbProcessDefenseFirst.Properties.Caption = "Process Defense First";
            cbProcessDefenseFirst.Size = new System.Drawing.Size(230, 20);
            cbProcessDefenseFirst.TabIndex = 4;
            // 
            // labelControl2
            // 
            labelControl2.Location = new System.Drawing.Point(15, 254);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new System.Drawing.Size(151, 13);
            labelControl2.TabIndex = 5;
            labelControl2.Text = "Player Comparison Percentage:";
            // 
            // numPlayerComparisonPercentage
            // 
            numPlayerComparisonPercentage.EditValue = new decimal(new int[] { 95, 0, 0, 131072 });
            numPlayerComparisonPercentage.Location = new System.Drawing.Point(172, 247);
            numPlayerComparisonPercentage.Name = "numPlayerComparisonPercentage";
            numPlayerComparisonPercentage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            numPlayerComparisonPercentage.Properties.EditFormat.FormatString = "0.00";
            numPlayerComparisonPercentage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            numPlayerComparisonPercentage.Properties.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            numPlayerComparisonPercentage.Properties.MaskSettings.Set("mask", "0.00");
            numPlayerComparisonPercentage.Properties.MaxValue = new decimal(new int[] { 1, 0, 0, 0 });
            numPlayerComparisonPercentage.Properties.MinValue = new decimal(new int[] { 50, 0, 0, 131072 });
            numPlayerComparisonPercentage.Size = new System.Drawing.Size(73, 20);
            numPlayerComparisonPercentage.TabIndex = 6;
            // 
            // Export3DParsingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(numPlayerComparisonPercentage);
            this.Controls.Add(labelControl2);
            this.Controls.Add(cbProcessDefenseFirst);
            this.Controls.Add(cbSearchJerseyNumberForDefense);
            this.Controls.Add(cbMatchRouteColor);
            this.Controls.Add(labelControl1);
            this.Controls.Add(cbListLayers);
            this.Name = "Export3DParsingControl";
            this.Size = new System.Drawing.Size(258, 282);
            ((System.ComponentModel.ISupportInitialize)cbListLayers).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbMatchRouteColor.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbSearchJerseyNumberForDefense.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbProcessDefenseFirst.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numPlayerComparisonPercentage.Properties).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
