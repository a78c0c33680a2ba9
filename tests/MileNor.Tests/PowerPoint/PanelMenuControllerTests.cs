/*
 * Checks that showing the template panel through the panel menu controller hides the main and
 * import panes and the main tab. Test panes record the IPanel calls they get and are placed at
 * indices 0, 1 and 3 of a six-item task pane manager. The controller is built on that manager and
 * two ribbon tabs. The test shows the main and import panes first, then the template panel, and
 * checks visibility and the recorded calls.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.PP;
using MileNor.Core.Models;
using MileNor.PowerPoint.Controllers;
using Xunit;

namespace MileNor.Tests.PowerPoint
{
    public class PanelMenuControllerTests
    {
        /// <summary>
        /// Records each IPanel callback name in order, so the test can check the sequence the
        /// controller triggers.
        /// </summary>
        private class Pane : ADXPowerPointTaskPane, IPanel
        {
            public readonly List<string> Calls = new List<string>();
            void IPanel.Showing() => Calls.Add("Showing");
            void IPanel.Hiding() => Calls.Add("Hiding");
            TreeNode IPanel.SelectedNode => null;
        }

        // Toggle Panel and Template Editor: the main and template panels are never shown together,
        // opening the template editor closes the import panels, and each pane is told it is shown
        // or hidden. The task panes are in the order the older add-in's module adds them.
        [Fact]
        public void TemplateEditor_HidesMainAndImportPanels()
        {
            var manager = new ADXPowerPointTaskPanesManager();
            // Six items are added so that indices 0, 1 and 3 exist; items 2, 4 and 5 are left
            // without panes.
            for (int i = 0; i < 6; i++)
                manager.Items.Add(new ADXPowerPointTaskPanesCollectionItem());
            Pane template = new Pane(), main = new Pane(), hudl = new Pane();
            manager.Items[0].TaskPaneInstances.Add(template);
            manager.Items[1].TaskPaneInstances.Add(main);
            manager.Items[3].TaskPaneInstances.Add(hudl);
            ADXRibbonTab mainTab = new ADXRibbonTab(), templateTab = new ADXRibbonTab();
            IPanelMenuController controller = new PowerPointPanelMenuController(manager, mainTab, templateTab);
            try
            {
                controller.MainVisible = true;
                controller.HudlVisible = true;
                Assert.True(main.Visible && hudl.Visible && mainTab.Visible);
                Assert.False(template.Visible || templateTab.Visible);

                controller.TemplateVisible = true;

                Assert.True(template.Visible && templateTab.Visible && controller.TemplateVisible);
                Assert.False(main.Visible || hudl.Visible || mainTab.Visible || controller.MainVisible || controller.HudlVisible);
                // The main pane gets Showing when MainVisible is set, then Hiding when the
                // template opens: exactly two calls, in that order.
                Assert.Equal(new[] { "Showing", "Hiding" }, main.Calls);
                Assert.Equal(new[] { "Showing", "Hiding" }, hudl.Calls);
                // Only the template pane's last call is checked, so any earlier calls it got do
                // not affect the result.
                Assert.Equal("Showing", template.Calls[template.Calls.Count - 1]);
            }
            finally
            {
                // The panes are disposed in finally, so they are released even when an assertion
                // fails.
                template.Dispose(); main.Dispose(); hudl.Dispose();
            }
        }
    }
}
