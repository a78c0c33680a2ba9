using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Extensions;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Playbook.Core.Interfaces;
using OfficeHost;
using Xunit;
using PlaybookAddinModule = MileNor.Playbook.Addin.AddinModule;
using Vis = Microsoft.Office.Interop.Visio;

namespace MileNor.Tests.Playbook
{
    /// <summary>The Playbook add-in's four task panes (A14-A17), reached as the host starts the add-in; the
    /// licence server stand-in refuses, so each pane's licensed view is opened as the pane opens it once licensed.</summary>
    public class PaneJobTests
    {
        internal static IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        // The pane in the host's window (a docked or floating task pane, or the panel of Visio's add-on window).
        internal static T Pane<T>(Host host) where T : class => host.Window.OwnedForms.Concat(All(host.Window)).OfType<T>().Single();

        // A drawing of one slide or page with one text shape, saved as the host's file; the playbook's window comes back to the front.
        private static void SaveDrawing(Host host, string file, string text)
        {
            if (host.App.Application is Microsoft.Office.Interop.PowerPoint.Application app)
            {
                var window = app.ActiveWindow;
                var drawing = app.Presentations.Add();
                drawing.Slides.Add(1, PpSlideLayout.ppLayoutBlank).Shapes
                    .AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = text;
                drawing.SaveAs(file + ".pptx");
                drawing.Close();
                window.Activate();
            }
            else
            {
                var visio = (Vis.Application)host.App.Application;
                var window = visio.ActiveWindow;
                var drawing = visio.Documents.Add("");
                drawing.Pages[1].DrawRectangle(1, 1, 3, 2).Text = text;
                drawing.SaveAs(file + ".vsdx");
                drawing.Close();
                window.Activate();
            }
        }

        // The texts of the active document's shapes, as the host example lists them.
        private static IEnumerable<string> Texts(Host host) => host.App.Describe().Select(l => l.Split('\t')).Where(l => l[1] != "" && l[2] != "").Select(l => l[2]);

        // The messages the add-in showed (modal: closed as the user would), caption and text.
        internal static readonly List<string> Messages = new List<string>();

        private static void CloseMessages(object sender, EventArgs e)
        {
            foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Core.Forms.MessageViewForm>().Where(f => f.Visible).ToList())
            {
                Messages.Add(form.Text + ": " + All(form).OfType<DevExpress.XtraEditors.MemoEdit>().Single().Text);
                form.Close();
            }
            // The alerts that AlertService shows (forms that close themselves).
            foreach (var alert in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType() == typeof(Form) && f.TopMost && f.Visible).ToList())
            {
                Messages.Add(alert.Text + ": " + string.Join(" ", All(alert).Select(c => c.Text)));
                alert.Close();
            }
        }

        // The add-in started by the host, the messages it shows answered.
        internal static Host Start(HostApp app)
        {
            Messages.Clear();
            System.Windows.Forms.Application.Idle += CloseMessages;
            return Host.Start(app, typeof(PlaybookAddinModule));
        }

        internal static void Stop() => System.Windows.Forms.Application.Idle -= CloseMessages;

        // A new user (no sign-in saved) signs in through the service's sign-in dialog, remembered.
        internal static void SignIn(object sender, EventArgs e)
        {
            foreach (var login in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Core.Forms.Login>().Where(f => f.Visible && f.DialogResult == DialogResult.None).ToList())
            {
                var boxes = All(login).OfType<TextBox>().ToList();
                boxes[0].Text = "coach@example.org";
                boxes[1].Text = "pw";
                All(login).OfType<CheckBox>().Single().Checked = true;
                All(login).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            }
        }

        // The partners' saved sign-ins, removed before (a new user) and after a test.
        internal static void ForgetSignIns()
        {
            foreach (var target in new[] { MileNor.Core.Structs.CredentialTargets.Hudl, MileNor.Core.Structs.CredentialTargets.QwikCut, MileNor.Core.Structs.CredentialTargets.Catapult })
                AdysTech.CredentialManager.CredentialManager.RemoveCredentials(target);
        }

        // Clicks a page's bar button as the user does, on the tool strip item that shows it.
        internal static void ClickBarItem(Control page, string field)
        {
            var item = page.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page);
            IEnumerable<ToolStripItem> Items(ToolStripItemCollection items) => items.Cast<ToolStripItem>()
                .SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? Items(d.DropDownItems) : Enumerable.Empty<ToolStripItem>()));
            var tsi = All(page).OfType<ToolStrip>().SelectMany(s => Items(s.Items)).First(i => (i.Tag as DevExpress.XtraBars.BarItemLink)?.Item == item);
            if (tsi is ToolStripSplitButton split) split.PerformButtonClick(); else tsi.PerformClick();
        }

        internal static void Pump(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < until;)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        // A14: a template made on the slide or page with the pane's template editor and kept in the template library,
        // then a play of the play library added from the play selector: it fills the template's slot.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void PlaySelectorAddsALibraryPlayToTheTemplateSlot(string officeType)
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pb-" + Guid.NewGuid().ToString("N"))).FullName;
            var plays = Directory.CreateDirectory(Path.Combine(root, "Plays")).FullName;
            var templates = Directory.CreateDirectory(Path.Combine(root, "Templates")).FullName;
            var host = Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());
            try
            {
                SaveDrawing(host, Path.Combine(plays, "Trips Right"), "QB");
                ServiceRegistry.SettingsService.Default.AddLibrary("Library", new JALRITECLibrary(plays));

                host.Click("adxRibbonButtonTogglePanel");
                var pane = Pane<MileNor.Playbook.Addin.Taskpanes.PlaybookTaskPane>(host);
                ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().ShowTemplateEditor();
                var editor = All(pane).OfType<MileNor.Playbook.Core.Pages.TemplateEditorPage>().Single();
                var add = All(editor).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Text == "Add to Template");
                add.PerformClick();
                Assert.Contains(Messages, m => m.Contains("Check the items to add"));
                var items = All(editor).OfType<DevExpress.XtraEditors.CheckedListBoxControl>().Single();
                for (int i = 0; i < 3; i++) items.SetItemChecked(i, true);
                add.PerformClick();
                // Visio keeps no copy: the playbook itself becomes the template's file.
                if (host.App.Application is Microsoft.Office.Interop.PowerPoint.Application app)
                    app.ActivePresentation.SaveCopyAs(Path.Combine(templates, "One Up.pptx"));
                else
                    ((Vis.Application)host.App.Application).ActiveDocument.SaveAs(Path.Combine(templates, "One Up.vsdx"));
                ServiceRegistry.SettingsService.Default.AddLibrary("Templates", new JALRITECLibrary(templates));

                // The view the pane opens once licensed and configured (the licence server stand-in refuses).
                ((ITaskPane)pane).SetActiveView("PlaySelector");
                var page = All(pane).OfType<MileNor.Playbook.Pages.PlaySelectorPage>().Single();
                var list = All(page).OfType<DevExpress.XtraEditors.ListBoxControl>().Single(c => c.Name == "lbItems");
                // The user clicks the library's folder.
                var folders = All(page).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                var folder = folders.FocusedNode;
                folders.FocusedNode = null;
                folders.FocusedNode = folder;
                Pump(() => list.ItemCount > 1);
                list.ClearSelected();
                list.SelectedIndex = ((System.Collections.IList)list.DataSource).Cast<ILibraryItem>().ToList().FindIndex(i => i.Name.StartsWith("Trips Right."));
                ClickBarItem(page, "bbtnAdd");

                Assert.Equal(new[] { "1", "Trips Right" }, Texts(host));
                Assert.Equal(1, host.App.Application is Microsoft.Office.Interop.PowerPoint.Application ppt
                    ? ppt.ActivePresentation.Slides[1].Shapes.Cast<Shape>().Count(x => x.Type == MsoShapeType.msoPicture)
                    : ((Vis.Application)host.App.Application).ActivePage.Shapes.Cast<Vis.Shape>().Count(x => x.Type == (short)Vis.VisShapeTypes.visTypeForeignObject));
            }
            finally
            {
                Stop();
                Directory.Delete(root, true);
            }
        }

        // A14 Settings (the play selector's menu): OK, with the Visio tab never opened, keeps the stencils picked before.
        [Fact]
        public void SettingsOkKeepsTheStencilsPickedBefore()
        {
            Start(new PowerPointApp());
            var settings = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookSettings>();
            void Ok(object sender, EventArgs e)
            {
                foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Playbook.Forms.ApplicationSettings>().Where(f => f.Visible).ToList())
                    ((DevExpress.XtraEditors.SimpleButton)form.Controls.Find("btnOk", true).Single()).PerformClick();
            }
            System.Windows.Forms.Application.Idle += Ok;
            try
            {
                settings.SelectedStencils = new List<string> { "/stencils/Players.vssx" };

                Assert.Equal(DialogResult.OK, MileNor.Playbook.Forms.ApplicationSettings.ShowSettingsDialog());

                Assert.Equal(new[] { "/stencils/Players.vssx" }, settings.SelectedStencils);
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= Ok;
                Stop();
            }
        }

        // A15: the play editor pane (opened as its ribbon button opens it once licensed) puts a drawing of its
        // drawings library on the open slide or page.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void PlayEditorPanePutsALibraryDrawingOnTheSlide(string officeType)
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pe-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());
            try
            {
                var playbook = host.App.Describe().First();
                SaveDrawing(host, Path.Combine(root, "Formations"), "Trips Right");
                ServiceRegistry.SettingsService.Default.AddLibrary("DrawingLibrary", new JALRITECLibrary(root));

                ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>().TogglePlayEditorPane();
                var pane = Pane<MileNor.Playbook.Addin.Taskpanes.PlayEditorTaskPane>(host);
                var tabs = All(pane).OfType<DevExpress.XtraTab.XtraTabControl>().First();
                tabs.SelectedTabPage = tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().Single(t => t.Text == "Drawings");
                var page = All(tabs.SelectedTabPage).OfType<MileNor.PlayEditor.Pages.LibraryPage>().Single();
                ((DevExpress.XtraEditors.DropDownButton)All(page).Single(c => c.Name == "ddnbtnAdd")).PerformClick();

                Assert.Equal(playbook, host.App.Describe().First());
                Assert.Equal(new[] { "Trips Right" }, Texts(host));
            }
            finally
            {
                Stop();
                Directory.Delete(root, true);
            }
        }

        // A16: the play data pane reads a script file with a column set (its file dialog answered as the
        // user would), shows its rows and keeps them on the presentation or drawing.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void PlayDataPaneImportsAScriptAndKeepsItOnTheDocument(string officeType)
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pd-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());
            string csv = null;
            var inFolder = new HashSet<Form>();
            void Answer(object sender, EventArgs e)
            {
                // Mono's file dialog: its second combo box takes the folder (Open goes there), then the file name.
                foreach (var dialog in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "DialogForm").ToList())
                {
                    dialog.Controls.OfType<ComboBox>().ElementAt(1).Text = inFolder.Add(dialog) ? Path.GetDirectoryName(csv) : Path.GetFileName(csv);
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                }
            }
            System.Windows.Forms.Application.Idle += Answer;
            try
            {
                var columnSet = new JALRITECColumnSet { Name = "Scout" };
                columnSet.Columns.Add(new JALRITECColumnSet.JALRITECColumn { Name = "Play" });
                columnSet.Columns.Add(new JALRITECColumnSet.JALRITECColumn { Name = "Front" });
                ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorSettings>().ScoutSettings = new MileNor.PlayEditor.Models.ScoutSettings { ColumnSets = { columnSet } };

                // What the play editor UI controller's TogglePlayDataPane does once the Accel extension is licensed.
                var ui = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                ui.GetType().GetMethod("TogglePlayDataPane", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ui, null);
                var pane = Pane<MileNor.Playbook.Addin.TaskPanes.PlayDataTaskPane>(host);
                var import = (DevExpress.XtraEditors.SimpleButton)All(pane).Single(c => c.Name == "btnImportScript");
                var grid = All(pane).OfType<MileNor.PlayEditor.Controls.PlayDataGridControl>().Single();

                // A file that is not a spreadsheet: its own message, nothing kept.
                File.WriteAllText(csv = Path.Combine(root, "Script.xlsx"), "Play,Front");
                import.PerformClick();
                Assert.Contains(Messages, m => m.Contains("error occurred while trying to open the play data file"));
                csv = Path.Combine(root, "Script.csv");
                File.WriteAllText(csv, "Play,Front\nTrips,Over\nBlast,Under\n");
                import.PerformClick();

                Assert.Equal(2, grid.DataAsListJson.Count);
                var kept = host.App.Application is Microsoft.Office.Interop.PowerPoint.Application app
                    ? app.GetActivePresentationJsonTag("ScoutPlayData") : ((Vis.Application)host.App.Application).GetActiveDocumentJsonTag("ScoutPlayData");
                Assert.Contains("\"Play\":\"Trips\",\"Front\":\"Over\"", kept);
                Assert.Contains("\"Play\":\"Blast\",\"Front\":\"Under\"", kept);
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= Answer;
                Stop();
                Directory.Delete(root, true);
            }
        }

        // A16's way in: with the coach's file of play data opened, the play editor's Hand Draw (offered under the Accel
        // extension) opens the play data pane whose rows it reads; the licence server stand-in refuses, so the pane's own
        // Accel check says so. Opened as the check lets it once licensed, the pane shows the opened file's rows.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void HandDrawOpensThePlayDataPaneWithTheOpenedFilesRows(string officeType)
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-hd-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());
            try
            {
                var columnSet = new JALRITECColumnSet { Name = "Scout" };
                columnSet.Columns.Add(new JALRITECColumnSet.JALRITECColumn { Name = "Play" });
                columnSet.Columns.Add(new JALRITECColumnSet.JALRITECColumn { Name = "Front" });
                ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorSettings>().ScoutSettings = new MileNor.PlayEditor.Models.ScoutSettings { ColumnSets = { columnSet } };
                var data = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayDataController>();
                var file = Path.Combine(root, "Script");
                const string rows = "[{\"Play\":\"Trips\",\"Front\":\"Over\"},{\"Play\":\"Blast\",\"Front\":\"Under\"}]";
                if (host.App.Application is Microsoft.Office.Interop.PowerPoint.Application app)
                {
                    var window = app.ActiveWindow;
                    var script = app.Presentations.Add();
                    data.SetPlayData(rows);
                    script.SaveAs(file += ".pptx");
                    script.Close();
                    window.Activate();
                    app.Presentations.Open(file);
                }
                else
                {
                    var visio = (Vis.Application)host.App.Application;
                    var window = visio.ActiveWindow;
                    var script = visio.Documents.Add("");
                    data.SetPlayData(rows);
                    script.SaveAs(file += ".vsdx");
                    script.Close();
                    window.Activate();
                    visio.Documents.Open(file);
                }

                var ui = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                ui.TogglePlayEditorPane();
                var page = All(Pane<MileNor.Playbook.Addin.Taskpanes.PlayEditorTaskPane>(host)).OfType<MileNor.PlayEditor.Pages.LibraryPage>().Single(p => p.LibraryType == "DrawingLibrary");
                // What the Hand Draw button runs (the button shows under the Accel extension).
                page.GetType().GetMethod("ddbtnHandDraw_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(page, new object[] { null, EventArgs.Empty });
                Assert.Contains(Messages, m => m.Contains("The Play Data pane is not available"));
                Assert.False(ui.PlayDataVisible);

                // What the play editor UI controller's TogglePlayDataPane does once the Accel extension is licensed.
                ui.GetType().GetMethod("TogglePlayDataPane", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ui, null);
                Assert.True(ui.PlayDataVisible);
                var grid = All(Pane<MileNor.Playbook.Addin.TaskPanes.PlayDataTaskPane>(host)).OfType<MileNor.PlayEditor.Controls.PlayDataGridControl>().Single();
                Assert.Equal(2, grid.DataAsListJson.Count);
                Assert.Contains("\"Play\":\"Trips\",\"Front\":\"Over\"", grid.Json);
            }
            finally
            {
                Stop();
                Directory.Delete(root, true);
            }
        }

        // A17: the play selector's QwikCut item shows the integration pane's QwikCut view, signed in to the QwikCut
        // stand-in through the sign-in dialog (a new user's, then saved), with the team's games that the server holds;
        // unlicensed (no controller registered) it says so.
        // In Visio the pane opens in its add-on window (a panel of the host's window).
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void IntegrationPaneShowsTheQwikCutTeamsGames(string officeType)
        {
            using (var server = new MileNor.Servers.HostServer())
            {
                server.Start("QwikCut");
                var url = MileNor.Servers.HostServer.DevHosts["QwikCut"];
                var web = new System.Net.WebClient { BaseAddress = url };
                web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
                var token = Newtonsoft.Json.Linq.JObject.Parse(web.UploadString("auth/login", "{\"email\":\"coach@example.org\"}"));
                var team = (string)token["teamId"];
                web.Headers["Authorization"] = "Bearer " + token["token"];
                web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
                web.UploadString($"folders/{team}/root/{team}", "{\"id\":\"g1\",\"name\":\"Week 1 vs Tigers\",\"isGame\":true}");

                // With no column set yet, the view asks for one: the user closes the form.
                void CloseColumnSets(object sender, EventArgs e)
                {
                    foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Integrations.Core.Forms.IntegrationColumnSetsForm>().Where(f => f.Visible).ToList())
                        form.Close();
                }
                var host = Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());
                System.Windows.Forms.Application.Idle += CloseColumnSets;
                System.Windows.Forms.Application.Idle += SignIn;
                ForgetSignIns();
                try
                {
                    var ui = ServiceRegistry.Get<MileNor.Integrations.Core.Interfaces.IIntegrationUIController>();
                    ui.Show(MileNor.Core.Enums.ExtensionTypes.QwikCut);
                    Assert.Contains(Messages, m => m.Contains("QwikCut integration is not available"));

                    // What Startup registers once the QwikCut extension is licensed, pointed at the stand-in.
                    ((MileNor.Playbook.Settings)ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookSettings>()).HostEnvironments = new Dictionary<string, string> { { "QwikCut", "dev" } };
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IQwikCutAPIService>(new MileNor.Integrations.Core.ClientAPIs.QwikCutAPIService());
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IQwikCutController>(new MileNor.Integrations.Core.Controllers.QwikCutController());
                    ui.Show(MileNor.Core.Enums.ExtensionTypes.QwikCut);

                    var pane = All(host.Window).OfType<MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane>().Single();
                    Assert.True(pane.Visible);
                    var page = All(pane).OfType<MileNor.Integrations.Core.Pages.QwikCutPage>().Single();
                    var tree = All(page).OfType<DevExpress.XtraTreeList.TreeList>().First();
                    Assert.Contains("Week 1 vs Tigers", tree.GetNodeList().Select(n => n.GetValue(0)));
                    Assert.Equal("coach@example.org", ServiceRegistry.CredentialService.GetCredentials(MileNor.Core.Structs.CredentialTargets.QwikCut).Username);
                }
                finally
                {
                    ForgetSignIns();
                    System.Windows.Forms.Application.Idle -= SignIn;
                    System.Windows.Forms.Application.Idle -= CloseColumnSets;
                    Stop();
                }
            }
        }
    }
}
