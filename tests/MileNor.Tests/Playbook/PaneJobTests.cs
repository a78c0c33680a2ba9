using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.PP;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Playbook.Core.Interfaces;
using OfficeHost;
using Xunit;
using PlaybookAddinModule = MileNor.Playbook.Addin.AddinModule;

namespace MileNor.Tests.Playbook
{
    /// <summary>The Playbook add-in's four task panes (A14-A17), reached as the host starts the add-in; the
    /// licence server stand-in refuses, so each pane's licensed view is opened as the pane opens it once licensed.</summary>
    public class PaneJobTests
    {
        private static IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        private static T Pane<T>(Host host) where T : class =>
            host.Module.Components.OfType<ADXPowerPointTaskPanesManager>().Single().Items
                .Cast<ADXPowerPointTaskPanesCollectionItem>().Select(i => i.TaskPaneInstance).OfType<T>().Single();

        // The messages the add-in showed (modal: closed as the user would), caption and text.
        private static readonly List<string> Messages = new List<string>();

        static PaneJobTests()
        {
            System.Windows.Forms.Application.Idle += (s, e) =>
            {
                foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Core.Forms.MessageViewForm>().Where(f => f.Visible).ToList())
                {
                    var ex = typeof(MileNor.Core.Forms.MessageViewForm).GetField("_exception", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                    Messages.Add(form.Text + ": " + All(form).OfType<DevExpress.XtraEditors.MemoEdit>().Single().Text + " " + ex);
                    form.Close();
                }
                // The alerts that AlertService shows (forms that close themselves).
                foreach (var alert in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType() == typeof(Form) && f.TopMost && f.Visible).ToList())
                {
                    Messages.Add(alert.Text + ": " + string.Join(" ", All(alert).Select(c => c.Text)));
                    alert.Close();
                }
            };
        }

        // The add-in starts from its default settings (no libraries), which it keeps beside its assembly.
        private static Host Start(HostApp app, string officeType)
        {
            var file = Path.Combine(Path.GetDirectoryName(typeof(AddInSettings).Assembly.Location), $"settings.{officeType}.json");
            foreach (var f in new[] { file, file + ".bak" })
                if (File.Exists(f)) File.Delete(f);
            Messages.Clear();
            return Host.Start(app, typeof(PlaybookAddinModule));
        }

        // Clicks a page's bar button as the user does, on the tool strip item that shows it.
        private static void ClickBarItem(Control page, string field)
        {
            var item = page.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page);
            IEnumerable<ToolStripItem> Items(ToolStripItemCollection items) => items.Cast<ToolStripItem>()
                .SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? Items(d.DropDownItems) : Enumerable.Empty<ToolStripItem>()));
            var tsi = All(page).OfType<ToolStrip>().SelectMany(s => Items(s.Items)).First(i => (i.Tag as DevExpress.XtraBars.BarItemLink)?.Item == item);
            if (tsi is ToolStripSplitButton split) split.PerformButtonClick(); else tsi.PerformClick();
        }

        private static void Pump(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < until;)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        // A14: a template made on the slide with the pane's template editor and kept in the template library,
        // then a play of the play library added from the play selector: it fills the template's slot.
        [Fact]
        public void PlaySelectorAddsALibraryPlayToTheTemplateSlot()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pb-" + Guid.NewGuid().ToString("N"))).FullName;
            var plays = Directory.CreateDirectory(Path.Combine(root, "Plays")).FullName;
            var templates = Directory.CreateDirectory(Path.Combine(root, "Templates")).FullName;
            var host = Start(new PowerPointApp(), "ppt");
            try
            {
                var app = (Microsoft.Office.Interop.PowerPoint.Application)host.App.Application;
                var playbook = app.ActivePresentation;
                var play = app.Presentations.Add();
                play.Slides.Add(1, PpSlideLayout.ppLayoutBlank).Shapes
                    .AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = "QB";
                play.SaveAs(Path.Combine(plays, "Trips Right.pptx"));
                play.Close();
                playbook.Windows[1].Activate();
                ServiceRegistry.SettingsService.Default.AddLibrary("Library", new JALRITECLibrary(plays));

                host.Click("adxRibbonButtonTogglePanel");
                var pane = Pane<MileNor.Playbook.Addin.Taskpanes.PlaybookTaskPane>(host);
                ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().ShowTemplateEditor();
                var editor = All(pane).OfType<MileNor.Playbook.Core.Pages.TemplateEditorPage>().Single();
                var add = All(editor).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Text == "Add to Template");
                add.PerformClick();
                Pump(() => Messages.Count > 0);
                Assert.Contains("Check the items to add", Messages.Single());
                var items = All(editor).OfType<DevExpress.XtraEditors.CheckedListBoxControl>().Single();
                for (int i = 0; i < 3; i++) items.SetItemChecked(i, true);
                add.PerformClick();
                playbook.SaveCopyAs(Path.Combine(templates, "One Up.pptx"));
                ServiceRegistry.SettingsService.Default.AddLibrary("Templates", new JALRITECLibrary(templates));

                // The view the pane opens once licensed and configured (the licence server stand-in refuses).
                ((ITaskPane)pane).SetActiveView("PlaySelector");
                var page = All(pane).OfType<MileNor.Playbook.Pages.PlaySelectorPage>().Single();
                var list = All(page).OfType<DevExpress.XtraEditors.ListBoxControl>().Single(c => c.Name == "lbItems");
                Pump(() => list.ItemCount > 1);
                list.ClearSelected();
                list.SelectedIndex = ((System.Collections.IList)list.DataSource).Cast<ILibraryItem>().ToList().FindIndex(i => i.Name == "Trips Right.pptx");
                ClickBarItem(page, "bbtnAdd");

                var shapes = playbook.Slides[1].Shapes.Cast<Shape>().ToList();
                Assert.Equal(new[] { "1", "Trips Right" }, shapes.Where(x => x.Name.StartsWith("TextBox")).Select(x => x.TextFrame.TextRange.Text));
                Assert.Single(shapes, x => x.Type == MsoShapeType.msoPicture);
            }
            finally
            {
                host.Shutdown();
                Directory.Delete(root, true);
            }
        }
    }
}
