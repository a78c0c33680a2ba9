/*
 * Starts the add-in module inside a PowerPoint or Visio host and checks its start-up state: no
 * host errors, registered services, an unlicensed copy that shows its licensing button, a visible
 * home tab and, in PowerPoint, the main task pane. Field reads a module's instance field by name
 * through reflection. All walks a control tree depth first, each control before its children, and
 * Panes keeps the PowerPoint task panes from that walk.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.PP;
using MileNor.Core;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Older
{
    /// <summary>The older add-in (012) started as the host example starts it: unlicensed, as the licence server's stand-in refuses.</summary>
    public class OlderAddinStartTests
    {
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void StartsWithItsTabsAndPanels(string hostName)
        {
            var host = Host.Start(hostName == "visio" ? new VisioApp() : new PowerPointApp(), typeof(MileNor.AddinModule));
            try
            {
                Assert.Empty(host.Errors);
                Assert.True(ServiceRegistry.IsInitialized);
                Assert.False(ServiceRegistry.LicensingService.IsLicensed);
                var module = (MileNor.AddinModule)host.Module;
                Assert.NotNull(module.PlaybookController);
                Assert.Contains(host.Tabs, t => t.Visible && t == Field(module, "adxRibbonTabHome"));
                // The unlicensed copy offers its licensing button.
                Assert.True(((AddinExpress.MSO.ADXRibbonButton)Field(module, "adxRibbonButtonLicensing")).Visible);
                // Only the PowerPoint host is searched for ADXPowerPointTaskPane controls; Visio
                // gets no pane check.
                if (hostName == "powerpoint")
                    Assert.Contains(Panes(host.Window), p => p.GetType().Name == "MainPanel");
            }
            finally
            {
                // Shutdown runs before the window is disposed, and both run even when an assertion
                // fails.
                host.Shutdown();
                host.Window.Dispose();
            }
        }

        /// <summary>
        /// A name with no matching field makes GetField return null, so the call throws
        /// NullReferenceException.
        /// </summary>
        internal static object Field(object module, string name) =>
            module.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(module);

        internal static System.Collections.Generic.IEnumerable<Control> Panes(Control parent) =>
            All(parent).Where(c => c is ADXPowerPointTaskPane);

        internal static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
