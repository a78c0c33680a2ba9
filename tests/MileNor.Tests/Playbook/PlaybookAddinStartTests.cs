/*
 * Starts the Playbook add-in module inside PowerPointApp and VisioApp hosts and checks what it
 * registers and shows. Host.Start loads the module into the given application object, after which
 * ServiceRegistry returns the controllers for that host. host.Click presses a ribbon button by its
 * control name. PowerPoint panes are found through the module's ADXPowerPointTaskPanesManager
 * items, while Visio panes are found by walking the host window's control tree with FindControl.
 */
using System.Linq;
using AddinExpress.PP;
using MileNor.Core;
using MileNor.Playbook.Controllers;
using MileNor.Playbook.Interfaces;
using OfficeHost;
using Xunit;
using PlaybookAddinModule = MileNor.Playbook.Addin.AddinModule;

namespace MileNor.Tests.Playbook
{
    /// <summary>The host stand-in starts the Playbook add-in (A1); its ribbon buttons open the panes (A2), the licence server stand-in refusing.</summary>
    public class PlaybookAddinStartTests
    {
        [Fact]
        public void StartsInPowerPointWithItsControllers()
        {
            var host = Host.Start(new PowerPointApp(), typeof(PlaybookAddinModule));

            // Start must record no errors, and the registry then holds the PowerPoint controller
            // types, so what gets registered depends on the application the module starts in.
            Assert.Empty(host.Errors);
            Assert.IsType<PowerPointPlaybookUIController>(ServiceRegistry.Get<IPlaybookUIController>());
            Assert.IsType<PowerPointPlayBookController>(ServiceRegistry.Get<IPlaybookController>());
        }

        [Fact]
        public void StartsInVisioWithItsControllers()
        {
            var host = Host.Start(new VisioApp(), typeof(PlaybookAddinModule));

            Assert.Empty(host.Errors);
            // The same two interfaces resolve to the Visio controller types when the module starts
            // in VisioApp.
            Assert.IsType<VisioPlaybookUIController>(ServiceRegistry.Get<IPlaybookUIController>());
            Assert.IsType<VisioPlayBookController>(ServiceRegistry.Get<IPlaybookController>());
        }

        [Fact]
        public void TogglePanelShowsAndHidesThePlaybookPaneInPowerPoint()
        {
            var host = Host.Start(new PowerPointApp(), typeof(PlaybookAddinModule));
            var ui = ServiceRegistry.Get<IPlaybookUIController>();

            // The first click on the toggle button shows the pane and the second hides it, so the
            // button flips the state rather than only opening the pane.
            host.Click("adxRibbonButtonTogglePanel");
            Assert.True(ui.IsTaskPaneVisible);
            // Single throws unless exactly one pane item has a visible instance, so any other pane
            // left open fails the test.
            var pane = host.Module.Components.OfType<ADXPowerPointTaskPanesManager>().Single().Items
                .Cast<ADXPowerPointTaskPanesCollectionItem>().Single(i => i.TaskPaneInstance?.Visible == true).TaskPaneInstance;
            Assert.Equal("PlaybookTaskPane", pane.GetType().Name);

            host.Click("adxRibbonButtonTogglePanel");
            Assert.False(ui.IsTaskPaneVisible);
        }

        [Fact]
        public void TogglePanelShowsAndHidesThePlaybookPaneInVisio()
        {
            var host = Host.Start(new VisioApp(), typeof(PlaybookAddinModule));
            var ui = ServiceRegistry.Get<IPlaybookUIController>();

            host.Click("adxRibbonButtonTogglePanel");
            Assert.True(ui.IsTaskPaneVisible);
            // The pane is found as a control inside host.Window. FindControl returns null when no
            // control has that type name, which would make the next line throw.
            var pane = FindControl(host.Window, "PlaybookTaskPane");
            Assert.True(pane.Visible);

            host.Click("adxRibbonButtonTogglePanel");
            Assert.False(ui.IsTaskPaneVisible);
            // The same control instance is checked again after the second click, so hiding clears
            // Visible instead of removing the pane.
            Assert.False(pane.Visible);
        }

        /// <summary>The control of that type in the host's window (where a Visio pane opens in its add-on window).</summary>
        internal static System.Windows.Forms.Control FindControl(System.Windows.Forms.Control parent, string typeName) =>
            parent.GetType().Name == typeName ? parent
                : parent.Controls.Cast<System.Windows.Forms.Control>().Select(c => FindControl(c, typeName)).FirstOrDefault(c => c != null);

        [Fact]
        public void PlayEditorButtonWithoutALicenceShowsThePlaybookPaneInPowerPoint()
        {
            var host = Host.Start(new PowerPointApp(), typeof(PlaybookAddinModule));

            // No licence is granted here, so the play editor button is expected to fall back to
            // showing the Playbook pane.
            host.Click("adxRibbonButtonPlayEditor");

            var visible = host.Module.Components.OfType<ADXPowerPointTaskPanesManager>().Single().Items
                .Cast<ADXPowerPointTaskPanesCollectionItem>().Where(i => i.TaskPaneInstance?.Visible == true);
            // All visible panes are listed, not just one, to check that PlaybookTaskPane is the
            // only pane open and no editor pane appeared.
            Assert.Equal(new[] { "PlaybookTaskPane" }, visible.Select(i => i.TaskPaneInstance.GetType().Name));
        }
    }
}
