using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// The display set-up that Office's rendering depends on: screens and their scaling, the
    /// video drivers, and whether this is a Remote Desktop session. An indirect display driver
    /// (a virtual monitor) outside Remote Desktop is a configuration known to crash Visio.
    /// </summary>
    public static class DisplayEnvironmentHelper
    {
        private static string _lastScaling;

        public static string GetSummary()
        {
            var screens = string.Join(", ", Screen.AllScreens.Select(s => $"{s.Bounds.Width}x{s.Bounds.Height}{(s.Primary ? " primary" : "")}"));
            return $"screens=[{screens}]; scaling={GetScaling()}; remote={SystemInformation.TerminalServerSession}; drivers=[{string.Join(", ", GetVideoDrivers())}]";
        }

        public static bool HasIndirectDisplayRisk()
        {
            return !SystemInformation.TerminalServerSession
                && GetVideoDrivers().Any(d => d.IndexOf("Indirect", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Logs the display scaling when it differs from the one logged last.
        /// </summary>
        public static void LogScalingIfChanged()
        {
            var scaling = GetScaling();
            if (scaling == _lastScaling) return;
            _lastScaling = scaling;
            ServiceRegistry.AddInLogService.AddInformation($"Display scaling {scaling}");
        }

        private static string GetScaling()
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return $"{Math.Round(graphics.DpiX / 96 * 100)}%";
            }
        }

        private static IEnumerable<string> GetVideoDrivers()
        {
            var drivers = new List<string>();
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_VideoController"))
                {
                    foreach (var controller in searcher.Get())
                        drivers.Add(controller["Name"]?.ToString());
                }
            }
            catch (Exception)
            {
                // WMI is not available; no drivers are known.
            }
            return drivers.Where(x => !string.IsNullOrEmpty(x));
        }
    }
}
