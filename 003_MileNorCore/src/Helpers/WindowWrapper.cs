using System;
using System.Windows.Forms;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// An Office application's main window (its handle) as the owner of the add-in's dialogs.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public WindowWrapper(int handle)
            : this(new IntPtr(handle))
        {
        }

        public IntPtr Handle { get; }
    }
}
