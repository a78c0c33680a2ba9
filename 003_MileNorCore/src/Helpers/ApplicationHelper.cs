using System;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace MileNor.Core.Helpers
{
    public static class ApplicationHelper
    {
        public static bool IsOfficeAppInstalledByProgId(string progId)
        {
            // An unregistered ProgID yields null here, which is read as not installed.
            Type officeType;
            try { officeType = Type.GetTypeFromProgID(progId); }
            catch (NotImplementedException) { officeType = null; } // Mono has no COM registration, so no ProgID is registered
            return officeType != null;
        }

        /// <summary>
        /// True when a network connection is up (as the newer add-in's environment checks it).
        /// </summary>
        public static bool IsInternetAvailable() => NetworkInterface.GetIsNetworkAvailable();

        /// <summary>
        /// Closes the application that owns the window: its main window is asked to close, and the
        /// process is ended when that fails or it has not exited within five seconds.
        /// </summary>
        public static void CloseApplicationByHwnd(IntPtr hWnd)
        {
            if (!User32.TryGetProcessIdByHWnd(hWnd, out uint processId)) return;
            using (var process = Process.GetProcessById((int)processId))
            {
                if (!process.CloseMainWindow() || !process.WaitForExit(5000))
                    process.Kill();
            }
        }

        public struct OfficeProgIds
        {
            public const string PowerPoint = "PowerPoint.Application";
            public const string Visio = "Visio.Application";
        }
    }
}
