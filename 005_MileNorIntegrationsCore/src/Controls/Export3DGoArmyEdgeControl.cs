/*
 * Builds a fixed layout of DevExpress editors, fills the choice lists from enums, and exposes each
 * option as a typed property backed by one editor. The enum getters fall back to a default when
 * their editor holds no value of the expected type, so an untouched panel still yields Plays, NFL
 * and ByOLine. The position mappings are bound to the grid as a list of copies that is swapped
 * whole when set.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core.Models;
using MileNor.Core.RenlaNo;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Controls
{
    /// <summary>
    /// Options panel for the GoArmyEdge export: section, field and yard line, scaling, position
    /// mappings and play naming. It only holds values; GoArmyEdgeExportForm reads and writes them
    /// through the properties below.
    /// </summary>
    public class Export3DGoArmyEdgeControl : XtraUserControl
    {
        private RadioGroup rgSection;
        private LabelControl lblFieldType;
        private ComboBoxEdit cmbFieldType;
        private LabelControl lblYardLine;
        private SpinEdit numYardLine;
        private CheckEdit cbYardLineUseLANTATRA;
        private RadioGroup rgScaleTo;
        private CheckEdit cbExcludeDefenseDottedLines;
        private CheckEdit cbNumberPlays;
        private LabelControl lblPositionMappings;
        private DevExpress.XtraGrid.GridControl gridPositionMappings;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewPositionMappings;
        // The grid edits copies, so the caller's mappings change only when it reads PositionMappings back.
        private BindingList<GAEPositionMapping> positionMappings = new BindingList<GAEPositionMapping>();

        public Export3DGoArmyEdgeControl()
        {
            InitializeComponent();
            // Each item's value is the enum value itself, which lets the Section getter
            // pattern-match EditValue; ToString gives only the caption.
            rgSection.Properties.Items.AddRange(Enum.GetValues(typeof(PlaybookSectionType)).Cast<object>().Select(v => new RadioGroupItem(v, v.ToString())).ToArray());
            rgScaleTo.Properties.Items.Add(new RadioGroupItem(ExportScaleType.ByOLine, "Scale by offensive line"));
            rgScaleTo.Properties.Items.Add(new RadioGroupItem(ExportScaleType.ByField, "Scale by field"));
            // The items are boxed enum values, so a chosen item's EditValue is a
            // StandardFieldTypes and matches the FieldType getter.
            cmbFieldType.Properties.Items.AddRange(Enum.GetValues(typeof(StandardFieldTypes)).Cast<object>().ToArray());
            // The yard line is taken from the LANTATRA data when that box is ticked, so the spin is then off.
            cbYardLineUseLANTATRA.CheckedChanged += (s, e) => numYardLine.Enabled = !cbYardLineUseLANTATRA.Checked;
            gridPositionMappings.DataSource = positionMappings;
        }

        public PlaybookSectionType Section
        {
            get { return rgSection.EditValue is PlaybookSectionType section ? section : PlaybookSectionType.Plays; }
            set { rgSection.EditValue = value; }
        }

        public int YardLine
        {
            // The spin accepts whole values from 0 to 100, as set in InitializeComponent; its
            // decimal Value is cast to int.
            get { return (int)numYardLine.Value; }
            set { numYardLine.Value = value; }
        }

        public bool YardLineUseLANTATRA
        {
            get { return cbYardLineUseLANTATRA.Checked; }
            // Enabled is also set here so the spin stays in step when no CheckedChanged fires, as
            // when the value set equals the current one.
            set { cbYardLineUseLANTATRA.Checked = value; numYardLine.Enabled = !value; }
        }

        public StandardFieldTypes FieldType
        {
            get { return cmbFieldType.EditValue is StandardFieldTypes fieldType ? fieldType : StandardFieldTypes.NFL; }
            set { cmbFieldType.EditValue = value; }
        }

        public IEnumerable<GAEPositionMapping> PositionMappings
        {
            // PositionType and Mappings are copied into new objects, so rows edited later in the
            // grid are not the ones returned.
            get { return positionMappings.Select(m => new GAEPositionMapping { PositionType = m.PositionType, Mappings = m.Mappings }).ToList(); }
            set
            {
                // A null value gives an empty grid; the list is replaced rather than cleared, so
                // the grid is pointed at the new list next.
                positionMappings = new BindingList<GAEPositionMapping>((value ?? Enumerable.Empty<GAEPositionMapping>())
                    .Select(m => new GAEPositionMapping { PositionType = m.PositionType, Mappings = m.Mappings }).ToList());
                gridPositionMappings.DataSource = positionMappings;
            }
        }

        public ExportScaleType ScaleTo
        {
            get { return rgScaleTo.EditValue is ExportScaleType scale ? scale : ExportScaleType.ByOLine; }
            set { rgScaleTo.EditValue = value; }
        }

        public bool ExcludeDefenseDottedLines
        {
            get { return cbExcludeDefenseDottedLines.Checked; }
            set { cbExcludeDefenseDottedLines.Checked = value; }
        }

        public bool NumberPlays
        {
            get { return cbNumberPlays.Checked; }
            set { cbNumberPlays.Checked = value; }
        }

        /// <summary>
        /// The constructor adds the radio items and the grid's data source after this runs, so it
        /// must be called first.
        /// </summary>
        private void InitializeComponent()
        {
            rgSection = new RadioGroup { Location = new System.Drawing.Point(3, 3), Size = new System.Drawing.Size(441, 30) };
            rgSection.Properties.Columns = 3;
            lblFieldType = new LabelControl { Location = new System.Drawing.Point(6, 45), Text = "Field:" };
            cmbFieldType = new ComboBoxEdit { Location = new System.Drawing.Point(90, 42), Size = new System.Drawing.Size(120, 20) };
            cmbFieldType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            lblYardLine = new LabelControl { Location = new System.Drawing.Point(6, 73), Text = "Yard line:" };
            numYardLine = new SpinEdit { Location = new System.Drawing.Point(90, 70), Size = new System.Drawing.Size(60, 20) };
            numYardLine.Properties.MinValue = 0;
            numYardLine.Properties.MaxValue = 100;
            numYardLine.Properties.IsFloatValue = false;
            cbYardLineUseLANTATRA = new CheckEdit { Location = new System.Drawing.Point(160, 70), Size = new System.Drawing.Size(240, 20) };
            cbYardLineUseLANTATRA.Properties.Caption = "Use the LANTATRA yard line";
            rgScaleTo = new RadioGroup { Location = new System.Drawing.Point(3, 98), Size = new System.Drawing.Size(441, 30) };
            rgScaleTo.Properties.Columns = 2;
            cbExcludeDefenseDottedLines = new CheckEdit { Location = new System.Drawing.Point(6, 134), Size = new System.Drawing.Size(240, 20) };
            cbExcludeDefenseDottedLines.Properties.Caption = "Exclude defense dotted lines";
            cbNumberPlays = new CheckEdit { Location = new System.Drawing.Point(250, 134), Size = new System.Drawing.Size(190, 20) };
            cbNumberPlays.Properties.Caption = "Number play names";
            lblPositionMappings = new LabelControl { Location = new System.Drawing.Point(6, 164), Text = "Position mappings (comma separated position names):" };
            gridPositionMappings = new DevExpress.XtraGrid.GridControl { Location = new System.Drawing.Point(3, 182), Size = new System.Drawing.Size(441, 187) };
            gridViewPositionMappings = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridPositionMappings.MainView = gridViewPositionMappings;
            Controls.AddRange(new Control[] { rgSection, lblFieldType, cmbFieldType, lblYardLine, numYardLine, cbYardLineUseLANTATRA, rgScaleTo, cbExcludeDefenseDottedLines, cbNumberPlays, lblPositionMappings, gridPositionMappings });
            Name = "Export3DGoArmyEdgeControl";
            Size = new System.Drawing.Size(447, 372);
        }
    }
}
