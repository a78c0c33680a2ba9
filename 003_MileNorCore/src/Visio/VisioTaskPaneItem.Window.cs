using MileNor.Core.Helpers;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IVisio = Microsoft.Office.Interop.Visio;

namespace MileNor.Core.Visio
{
    public partial class VisioTaskPaneItem
    {
        private IVisio.Event _closeEvent;

        /// <summary>
        /// Opens the pane as an add-on window docked in the drawing window, puts the form inside
        /// it and listens for the window being closed. The window starts hidden: callers show it
        /// with Visible.
        /// </summary>
        public void CreateWindow(IVisio.Window parentWindow, TaskPaneDock dock)
        {
            var state = DockedState(dock);
            _visioWindow = parentWindow.Windows.Add(_form.Text, (int)state, IVisio.VisWinTypes.visAnchorBarAddon,
                0, 0, _form.Width, _form.Height, AddonWindowMergeId, string.Empty, 0);
            _closeEvent = _visioWindow.EventList.AddAdvise(16385 /* visEvtWindow + visEvtDel */, this, string.Empty, string.Empty);

            var handle = new IntPtr(_visioWindow.WindowHandle32);
            _form.TopLevel = false;
            _form.FormBorderStyle = FormBorderStyle.None;
            _form.Dock = DockStyle.Fill;
            var parent = Control.FromHandle(handle);
            if (parent != null) parent.Controls.Add(_form); // a window of this process (the host example's)
            else User32.SetParent(_form.Handle, handle);
            _form.Show();
            if (parent == null) JiggleWindow(handle);
        }

        /// <summary>
        /// Stops listening, closes the form and lets go of the Visio window; the item then counts
        /// as destroyed.
        /// </summary>
        public void DestroyWindow()
        {
            if (_closeEvent != null)
            {
                _closeEvent.Delete();
                Marshal.ReleaseComObject(_closeEvent);
                _closeEvent = null;
            }
            if (!_form.IsDisposed) _form.Close();
            if (_visioWindow != null)
            {
                Marshal.ReleaseComObject(_visioWindow);
                _visioWindow = null;
            }
        }

        private static IVisio.VisWindowStates DockedState(TaskPaneDock dock)
        {
            switch (dock)
            {
                case TaskPaneDock.Left:
                case TaskPaneDock.VisioLeft: return IVisio.VisWindowStates.visWSDockedLeft;
                case TaskPaneDock.Top: return IVisio.VisWindowStates.visWSDockedTop;
                case TaskPaneDock.Bottom: return IVisio.VisWindowStates.visWSDockedBottom;
                case TaskPaneDock.JalritecDocked: return IVisio.VisWindowStates.visWSDockedRight | IVisio.VisWindowStates.visWSAnchorMerged;
                default: return IVisio.VisWindowStates.visWSDockedRight;
            }
        }
    }
}
