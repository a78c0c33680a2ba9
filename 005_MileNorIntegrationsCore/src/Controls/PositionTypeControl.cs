/*
 * Radio-button editor for picking a LANTATRAPositionType or, when allowed, no value, exposed for
 * data binding as the nullable SelectedPositionType. Items are built when the control is created
 * and rebuilt when AllowNull or NullItemText change after the handle exists. Every change of the
 * edit value raises PropertyChanged for SelectedPositionType.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MileNor.Integrations.Core.Enums;
using LANTATRAPositionType = MileNor.Core.Models.LANTATRAPositionType;

namespace MileNor.Integrations.Core.Controls
{
    [DefaultBindingProperty(nameof(SelectedPositionType))]
    public class PositionTypeControl : RadioGroup, INotifyPropertyChanged
    {
        
        public event PropertyChangedEventHandler PropertyChanged;

        public PositionTypeControl()
        {
            // Match radio button backcolor to the underlying radio group
            this.Properties.Appearance.BackColor = Color.Transparent;
            this.Properties.Appearance.Options.UseBackColor = true;
            this.Properties.BorderStyle = BorderStyles.NoBorder;
            this.Properties.Columns = 2;
            // Changes from clicking and from code that sets EditValue both reach binding listeners
            // through this handler.
            this.EditValueChanged += PositionTypeControl_EditValueChanged;
        }

        private void PositionTypeControl_EditValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(SelectedPositionType));
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The setters skip rebuilding until the handle exists, so this first build picks up
            // any AllowNull and NullItemText set before creation.
            PopulateItems();
        }

        /// <summary>
        /// Rebuilds all items. The optional null item always comes first, followed by every
        /// LANTATRAPositionType value in enum order.
        /// </summary>
        private void PopulateItems()
        {
            this.Properties.Items.Clear();
            if (AllowNull)
            {
                this.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(null, NullItemText));
            }
            foreach (LANTATRAPositionType dev in Enum.GetValues(typeof(LANTATRAPositionType)))
            {
                this.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(dev, GetEnumDisplayText(dev)));
            }

        }

        /// <summary>
        /// Gives the two known values labels with spaces, such as "As Played" for AsPlayed. Any
        /// other value falls back to its enum name.
        /// </summary>
        private string GetEnumDisplayText(LANTATRAPositionType v)
        {
            switch (v)
            {
                case LANTATRAPositionType.AsPlayed:
                    return "As Played";
                case LANTATRAPositionType.Roster:
                    return "Roster";
            }
            return v.ToString();
        }

        [DefaultValue(false)]
        public bool AllowNull
        {
            get => _allowNull;
            set
            {
                // An equal value returns early, so the items are not rebuilt.
                if (_allowNull == value) return;
                _allowNull = value;
                if (IsHandleCreated) PopulateItems();
            }
        }

        [DefaultValue("(Default)")]
        public string NullItemText
        {
            get => _nullItemText;
            set
            {
                if (_nullItemText != value)
                {
                    // Null is stored as an empty string, so the null item never has a null
                    // caption.
                    _nullItemText = value ?? string.Empty;
                    if (AllowNull && IsHandleCreated) PopulateItems();
                }
            }
        }


        private bool _allowNull;
        private string _nullItemText = "(Default)"; 

        // --------------------------------------------------------------------
        // Strongly‑typed property for designer binding:  obj.Select(ctrl => ctrl.SelectedPositionType)
        // --------------------------------------------------------------------
        [Bindable(true),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public LANTATRAPositionType? SelectedPositionType
        {
            get
            {
                // Reads back whatever EditValue holds. Null means the null item or no selection,
                // and an enum value is returned as it is. Anything else goes through
                // Convert.ChangeType, and a failed conversion also reads as null.
                if (EditValue == null) return null;
                if (EditValue is LANTATRAPositionType e) return e;
                try { return (LANTATRAPositionType)Convert.ChangeType(EditValue, typeof(LANTATRAPositionType)); }
                catch { return null; }
            }
            set
            {
                // Compares against the current typed value, so setting the same selection again
                // changes nothing and raises no event.
                var old = SelectedPositionType;
                if (!Nullable.Equals(old, value))
                {
                    EditValue = value.HasValue ? (object)value.Value : null;
                    OnPropertyChanged(nameof(SelectedPositionType));
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        
    }
}
