/*
 * One task pane form hosted in one Visio window, identified by the window ID. It receives Visio
 * events through IVisEventProc. On a window-delete event it raises PanelFrameClosed with the
 * parent window and then calls DestroyWindow. IsDestroyed is true while _visioWindow is null, and
 * Visible then reads false and ignores writes. JiggleWindow forces a window to repaint by resizing
 * it by one pixel and back.
 */
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Visio;
using System;
using System.Windows.Forms;


namespace MileNor.Core.Visio
{
    public partial class VisioTaskPaneItem : Microsoft.Office.Interop.Visio.IVisEventProc
    {
        private const string AddonWindowMergeId = "4c1ef45d-a631-406b-a5d5-9037faaf7be2";
        /// <summary>
        /// Win32 SetWindowPos flags: NOMOVE keeps the position, NOZORDER keeps the stacking order,
        /// and NOCOPYBITS discards the old client contents so they are redrawn.
        /// </summary>
        private const int SwpNoMove = 0x0002;
        private const int SwpNoZOrder = 0x0004;
        private const int SwpNoCopyBits = 0x0100;
        public delegate void PanelFrameClosedEventHandler(Microsoft.Office.Interop.Visio.Window window);
        public event PanelFrameClosedEventHandler PanelFrameClosed;

        private readonly int _windowId;
        private readonly Form _form;
        private Microsoft.Office.Interop.Visio.Window _visioWindow;

        public VisioTaskPaneItem(int windowId, Form form)
        {
            _windowId = windowId;
            _form = form;
        }

        public ITaskPane TaskPane => _form as ITaskPane;

        public bool IsDestroyed => _visioWindow == null;

        public int WindowId => _windowId;


        /// <summary>
        /// Setting true also activates the window.
        /// </summary>
        public bool Visible
        {
            get => _visioWindow?.Visible ?? false;
            set
            {
                if (_visioWindow != null)
                {
                    _visioWindow.Visible = value;
                    if (value) _visioWindow.Activate();
                }
            }
        }

        #region IVisEventProc members 

        /// <summary>
        /// Always returns false. Any exception is sent to the message service so it does not
        /// propagate back into Visio.
        /// </summary>
        object Microsoft.Office.Interop.Visio.IVisEventProc.VisEventProc(
                        short nEventCode,
                        object pSourceObj,
                        int nEventID,
                        int nEventSeqNum,
                        object pSubjectObj,
                        object vMoreInfo)
        {

            object ret = false;
            try
            {
                var visioWindow = pSubjectObj as Microsoft.Office.Interop.Visio.Window;

                switch (nEventCode)
                {
                    case 16385 /* visEvtWindow + visEvtDel */ :
                        OnBeforeWindowClosed(visioWindow);
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            {
                ServiceRegistry.MessageService.HandleException(ex.Message, ex);
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// For example, a window 300 pixels high is set to 301 and then back to 300, with the same
        /// position and width each time.
        /// </summary>
        private static void JiggleWindow(IntPtr handle)
        {
            // Resizing the window by one pixel and back forces it to repaint.

            // Get the bounds of the window
            MileNor.Core.Helpers.User32.RECT rect;

            rect = new MileNor.Core.Helpers.User32.RECT();
            int intRet = MileNor.Core.Helpers.User32.GetWindowRect(handle, ref rect);

            // Save the original Left/Top
            int left = rect.left;
            int top = rect.top;

            // Get the width and height, as SetWindowPos requires
            // width and height rather than right and bottom
            int width = rect.right - rect.left;
            int height = rect.bottom - rect.top;

            // Resize the window
            MileNor.Core.Helpers.User32.SetWindowPos(handle, new IntPtr(0), left, top, width, height + 1, SwpNoZOrder | SwpNoMove | SwpNoCopyBits);

            // Clamp it back
            MileNor.Core.Helpers.User32.SetWindowPos(handle, new IntPtr(0), left, top, width, height, SwpNoZOrder | SwpNoMove | SwpNoCopyBits);
        }

        /// <summary>
        /// Subscribers are notified with the parent window before DestroyWindow runs.
        /// </summary>
        private void OnBeforeWindowClosed(Microsoft.Office.Interop.Visio.Window visioWindow)
        {
            PanelFrameClosed?.Invoke(visioWindow.ParentWindow);
            DestroyWindow();
        }
    }
}
