/*
 * Maps two radio groups to string values by position: radio item i stands for
 * RouteStarts.StartValues[i] or RouteDirections.DirectionValues[i]. The item order in the designer
 * must therefore match the order of those arrays.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using MileNor.PlayEditor.Structs;
using System;
using System.Windows.Forms;

namespace MileNor.PlayEditor.Controls
{
    public partial class RouteSettingsControl : DevExpress.XtraEditors.XtraUserControl
    {
        public RouteSettingsControl()
        {
            InitializeComponent();
        }

        public string Start
        {
            set
            {
                // A value not found in the array gives -1, so the first item is selected instead.
                int i = Array.IndexOf(RouteStarts.StartValues, value);
                if (i >= 0 && i < RouteStarts.StartValues.Length) // if index is valid
                {
                    rgStart.SelectedIndex = i;
                }
                else
                {
                    rgStart.SelectedIndex = 0;
                }
            }
            get
            {
                // SelectedIndex is -1 when nothing is selected, and the getter returns null rather
                // than indexing the array.
                if (rgStart.SelectedIndex >= 0)
                {
                    return RouteStarts.StartValues[rgStart.SelectedIndex];
                }
                else
                {
                    return null;
                }
            }
        }

        public string Direction
        {
            set
            {
                // Same positional mapping as Start; an unknown value selects the first direction.
                int i = Array.IndexOf(RouteDirections.DirectionValues, value);
                if (i >= 0 && i < RouteDirections.DirectionValues.Length) // if index is valid
                {
                    rgDirection.SelectedIndex = i;
                }
                else
                {
                    rgDirection.SelectedIndex = 0;
                }
            }
            get
            {
                // Returns null when no direction is selected.
                if (rgDirection.SelectedIndex >= 0)
                {
                    return RouteDirections.DirectionValues[rgDirection.SelectedIndex];
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
