/*
 * Shows the drawing-library insertion options of one PlayEditorLibrarySettings object and writes
 * them back on OK. Show builds the dialog and hides the duplicate-layers box except for Visio.
 * OnLoad copies the five settings into the controls. btnOk_Click copies them back and saves
 * through IPlayEditorSettings. Cancel closes through its DialogResult without touching the object.
 */
using System;
using System.Windows.Forms;
using MileNor.PlayEditor.Interfaces;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.PlayEditor.Models;
using MileNor.Core;

namespace MileNor.PlayEditor.Forms
{
    /// <summary>
    /// Dialog for drawing-library insertion options (order, alignment, what adding does to a used
    /// page or slide, auto naming, duplicate layers); edits the PlayEditorLibrarySettings instance
    /// passed in and saves through IPlayEditorSettings, as ShapeLibrarySettings does for shapes.
    /// </summary>
    public class DrawingLibrarySettings : XtraForm
    {
        private PlayEditorLibrarySettings _librarySettings;
        private RadioGroup rgOrder;
        private RadioGroup rgAlignment;
        private RadioGroup rgOnAdd;
        private CheckEdit cbxUseInAutoName;
        private CheckEdit cbxAddDuplicateLayers;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
        /// <summary>
        /// The shared settings service whose Save persists the edited values; it is taken from the
        /// registry when the dialog is built.
        /// </summary>
        private readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();

        /// <summary>
        /// Protected, so callers go through Show; a null settings object is rejected before any
        /// control exists.
        /// </summary>
        protected DrawingLibrarySettings(PlayEditorLibrarySettings librarySettings)
        {
            _librarySettings = librarySettings ?? throw new ArgumentNullException("librarySettings");
            InitializeComponent();
        }

        /// <summary>
        /// The caller's object is changed in place only on OK; Cancel leaves it untouched. Only
        /// Visio reads the duplicate-layers choice, so the box shows for "vis" only.
        /// </summary>
        public static DialogResult Show(PlayEditorLibrarySettings settings, string officeType)
        {
            // The using block disposes the dialog once ShowDialog returns, so the controls must
            // not be read afterwards.
            using (DrawingLibrarySettings dlg = new DrawingLibrarySettings(settings))
            {
                dlg.cbxAddDuplicateLayers.Visible = officeType == "vis";
                return dlg.ShowDialog();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Each EditValue must equal one of its group's item values set in InitializeComponent
            // (ZOrder 0, -1 or 1; Alignment "Center" to "Right"; OnAdd "update" or "add") for that
            // item to show as chosen.
            rgOrder.EditValue = _librarySettings.ZOrder;
            rgAlignment.EditValue = _librarySettings.Alignment;
            rgOnAdd.EditValue = _librarySettings.OnAdd;
            cbxUseInAutoName.Checked = _librarySettings.UseInAutoName;
            cbxAddDuplicateLayers.Checked = _librarySettings.AddDuplicateLayers;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The casts match the item value types: int for the order group, string for the other
            // two.
            _librarySettings.ZOrder = (int)rgOrder.EditValue;
            _librarySettings.Alignment = (string)rgAlignment.EditValue;
            _librarySettings.OnAdd = (string)rgOnAdd.EditValue;
            _librarySettings.UseInAutoName = cbxUseInAutoName.Checked;
            // A hidden box still holds the value OnLoad loaded, so non-Visio callers write back
            // their own value unchanged.
            _librarySettings.AddDuplicateLayers = cbxAddDuplicateLayers.Checked;
            // Saving happens before the dialog closes, so the stored settings already hold the new
            // values when Show returns OK.
            _settings.Save();

            DialogResult = DialogResult.OK;
            Close();
        }

        private static RadioGroup NewRadioGroup(int y, params RadioGroupItem[] items)
        {
            var rg = new RadioGroup { Location = new System.Drawing.Point(90, y), Size = new System.Drawing.Size(420, 28) };
            // One column per item lays every choice out in a single row; three items give three
            // columns.
            rg.Properties.Columns = items.Length;
            rg.Properties.BorderStyle = BorderStyles.NoBorder;
            rg.Properties.Items.AddRange(items);
            return rg;
        }

        private void InitializeComponent()
        {
            rgOrder = NewRadioGroup(12, new RadioGroupItem(0, "Default"), new RadioGroupItem(-1, "Send To Back"), new RadioGroupItem(1, "Bring To Front"));
            rgAlignment = NewRadioGroup(46, new RadioGroupItem("Center", "Center"), new RadioGroupItem("Top", "Top"), new RadioGroupItem("Bottom", "Bottom"), new RadioGroupItem("Left", "Left"), new RadioGroupItem("Right", "Right"));
            rgOnAdd = NewRadioGroup(80, new RadioGroupItem("update", "Update Current"), new RadioGroupItem("add", "Add New"));
            cbxUseInAutoName = new CheckEdit { Location = new System.Drawing.Point(90, 116), Size = new System.Drawing.Size(165, 20) };
            cbxUseInAutoName.Properties.Caption = "Use In Auto Name";
            cbxAddDuplicateLayers = new CheckEdit { Location = new System.Drawing.Point(270, 116), Size = new System.Drawing.Size(165, 20) };
            cbxAddDuplicateLayers.Properties.Caption = "Add Duplicate Layers";
            btnOk = new SimpleButton { Text = "OK", Location = new System.Drawing.Point(435, 150), Size = new System.Drawing.Size(75, 23) };
            btnOk.Click += btnOk_Click;
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(354, 150), Size = new System.Drawing.Size(75, 23) };

            SuspendLayout();
            Controls.Add(new LabelControl { Text = "Order:", Location = new System.Drawing.Point(12, 20) });
            Controls.Add(new LabelControl { Text = "Alignment:", Location = new System.Drawing.Point(12, 54) });
            Controls.Add(new LabelControl { Text = "On Add:", Location = new System.Drawing.Point(12, 88) });
            Controls.AddRange(new Control[] { rgOrder, rgAlignment, rgOnAdd, cbxUseInAutoName, cbxAddDuplicateLayers, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(525, 188);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DrawingLibrarySettings";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Drawing";
            ResumeLayout(false);
        }
    }
}
