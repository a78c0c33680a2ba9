/*
 * Integration tests drive the add-in inside a PowerPoint or Visio host against local
 * MileNor.Servers.HostServer instances. Each test seeds its server over HTTP, registers the
 * integration services and controllers into ServiceRegistry, shows a page, and then checks what
 * the page's trees, grids or messages hold. Modal forms that open along the way are closed by
 * CloseForms on Application.Idle, which records their text in the static Shown list so assertions
 * can look for messages. Each test adds its Idle handlers and timers before the pages open, and
 * removes them in finally before PaneJobTests.Stop. Servers are disposed by their using blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Interfaces;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Playbook
{
    /// <summary>A17, the integration pane's Hudl and Catapult pages and its cutup generator, opened as the
    /// play selector's menu opens them once licensed (the licence server stand-in refuses), against the server stand-in.</summary>
    public class IntegrationPaneJobTests
    {
        /// <summary>
        /// Walks a control's descendants the same way PaneJobTests.All does; every test uses it to
        /// find pages, trees, grids and buttons by type or Name.
        /// </summary>
        private static IEnumerable<Control> All(Control control) => PaneJobTests.All(control);

        // The forms the pages open on the way (the column sets to choose, with none yet): the user closes them.
        private static void CloseForms(object sender, EventArgs e)
        {
            // Login forms are left open for other Idle handlers. ToList copies the matches first,
            // because closing a form changes Application.OpenForms while it is being enumerated.
            foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !(f is MileNor.Core.Forms.Login)).ToList())
            {
                // Records the title and all control texts, for example a line starting "Cannot
                // Generate" or "Duplicate Name", so tests can assert that a message appeared after
                // its box is gone.
                Shown.Add(form.Text + ": " + string.Join(" ", All(form).Select(c => c.Text)));
                form.Close();
            }
        }

        /// <summary>
        /// Shared by every test in the class and never cleared automatically; tests that assert on
        /// it clear it after the host starts.
        /// </summary>
        private static readonly List<string> Shown = new List<string>();

        // Signs in at the stand-in as the page's client will, and keeps the items under the signed-in team.
        private static void Post(string url, Func<string, string> route, string json)
        {
            // Each call uses a fresh WebClient, so the token from one call is not carried to the
            // next.
            var web = new System.Net.WebClient { BaseAddress = url };
            web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
            // The login reply supplies both the token and the teamId. The second request uses
            // both, so the seeded item lands under the same team the page's client will sign in
            // as.
            var token = Newtonsoft.Json.Linq.JObject.Parse(web.UploadString("auth/login", "{\"email\":\"coach@example.org\"}"));
            // Later requests on this client carry the token in this header.
            web.Headers["x-ident-cookie"] = (string)token["token"];
            web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
            // route builds the path from the team id. With teamId T, team => "folders/" + team
            // posts to "folders/T".
            web.UploadString(route((string)token["teamId"]), json);
        }

        // A17 Hudl, cutup generator and Catapult (both hosts): a new user signs in to Hudl and Catapult through the sign-in dialog
        // (then saved); each page shows what its stand-in holds for the signed-in coach; the cutup generator generates
        // the Hudl game's plays into its definition's playlist.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void HudlCutupGeneratorAndCatapultPagesWorkFromTheStandIn(string officeType)
        {
            // Disposing the server at the end of the using block stops both started hosts.
            using (var server = new MileNor.Servers.HostServer())
            {
                server.Start("Hudl");
                server.Start("Catapult");
                // DevHosts maps each host name to the base URL it was started on. That URL is what
                // Post uses, and the HostEnvironments "dev" setting below points the clients at
                // it.
                var url = MileNor.Servers.HostServer.DevHosts["Hudl"];
                var catapultUrl = MileNor.Servers.HostServer.DevHosts["Catapult"];
                // Seeds one Hudl folder, Offense, which the HudlPage tree is expected to list.
                Post(url, team => "folders/" + team, "{\"id\":\"f7\",\"name\":\"Offense\"}");
                // Seeds game g1's cutup list with two plays, Trips (p1) and Ace (p2), carrying the
                // formation field the sort rule below groups by.
                Post(url, team => "cutups/" + team + "/list/g1", "[{\"id\":\"p1\",\"name\":\"Trips Right\",\"playFieldValues\":{\"formation\":\"Trips\"}},{\"id\":\"p2\",\"name\":\"Ace Blast\",\"playFieldValues\":{\"formation\":\"Ace\"}}]");
                Post(catapultUrl, team => "folders", "{\"id\":\"c1\",\"name\":\"Week 2 Cutups\"}");
                var host = PaneJobTests.Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());
                Shown.Clear();
                // SignIn and CloseForms both run whenever the message loop goes idle, so dialogs
                // opened by Show are answered or closed without a user.
                System.Windows.Forms.Application.Idle += PaneJobTests.SignIn;
                System.Windows.Forms.Application.Idle += CloseForms;
                // Clearing stored sign-ins first forces the sign-in dialog path. The credential
                // asserts at the end then prove the dialog saved both usernames.
                PaneJobTests.ForgetSignIns();
                try
                {
                    // What Startup registers once the Hudl and Catapult extensions are licensed, pointed at the stand-in.
                    ((MileNor.Playbook.Settings)ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookSettings>()).HostEnvironments = new Dictionary<string, string> { { "Hudl", "dev" }, { "Catapult", "dev" } };
                    // Registered before Show, because the integration UI looks these services up
                    // when it builds the page.
                    ServiceRegistry.Add<IHudlAPIService>(new MileNor.Integrations.Core.ClientAPIs.HudlAPIService());
                    ServiceRegistry.Add<IHudlController>(new MileNor.Integrations.Core.Controllers.HudlController());
                    ServiceRegistry.Get<IIntegrationUIController>().Show(MileNor.Core.Enums.ExtensionTypes.Hudl);

                    // Show has made the IntegrationTaskPane; the Hudl, cutup generator and
                    // Catapult pages are all looked for inside this same pane.
                    var pane = PaneJobTests.Pane<MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane>(host);
                    var page = All(pane).OfType<MileNor.Integrations.Core.Pages.HudlPage>().Single();
                    var tree = All(page).OfType<DevExpress.XtraTreeList.TreeList>().First();
                    // Column 0 of the folder tree holds names, so the seeded Offense folder must
                    // appear among them.
                    Assert.Contains("Offense", tree.GetNodeList().Select(n => n.GetValue(0)));

                    // The cutup generator for Hudl, as its UI controller shows it once licensed: without a project it says so,
                    // with a project of one game it generates the game's plays, read from the stand-in.
                    ServiceRegistry.Add<ICutupGeneratorController>(new MileNor.Integrations.Core.Controllers.CutupGeneratorController());
                    var cutups = ServiceRegistry.Get<ICutupGeneratorUIController>();
                    // Show(ExtensionTypes) is non-public on the UI controller, so it is invoked by
                    // reflection with the Hudl extension.
                    cutups.GetType().GetMethod("Show", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(cutups, new object[] { MileNor.Core.Enums.ExtensionTypes.Hudl });
                    var generator = All(pane).OfType<MileNor.Integrations.Core.Pages.CutupGeneratorPage>().Single();
                    // No active project exists yet, so Generate shows a "Cannot Generate" box,
                    // which CloseForms closes and records in Shown.
                    PaneJobTests.ClickBarItem(generator, "barButtonItemGenerate");
                    Assert.Contains(Shown, m => m.StartsWith("Cannot Generate"));
                    var controller = ServiceRegistry.Get<ICutupGeneratorController>();
                    // The project selects only game g1, whose two seeded plays are the ones
                    // expected in the playlist below.
                    controller.ActiveProject = new MileNor.Integrations.Core.Models.CutupGenerator.CutupProject { Name = "Week 1", Partner = "Hudl", Games = { new MileNor.Integrations.Core.Models.CutupGenerator.GameSelection { Partner = "Hudl", GameId = "g1" } } };
                    // An earlier run's hierarchy would be kept rather than generated again.
                    System.IO.File.Delete(System.IO.Path.Combine(ServiceRegistry.Get<IAddInEnvironment>().CutupHierarchiesPath, "Week 1_All.json"));
                    // The column set is named Offense so that the definition's ColumnSetName finds
                    // it. Its rule r1 groups by sort rule s1, and s1 sorts on the formation
                    // column.
                    var columnSet = new MileNor.Core.Models.Settings.JALRITECColumnSet { Name = "Offense" };
                    columnSet.Rules.Add(new MileNor.Core.Models.Settings.FolderRule { Id = "r1", Type = MileNor.Core.Models.Settings.FolderRuleType.SortGroup, Name = "By formation", SortRuleId = "s1" });
                    columnSet.SortRules.Add(new MileNor.Core.Models.Settings.SortRule { Id = "s1", Columns = { new MileNor.Core.Models.Settings.SortRuleColumn { ColumnName = "formation" } } });
                    // The Hudl integration data settings receive the column set, which is where
                    // the generator looks up ColumnSetName for this partner.
                    ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("Hudl", out IIntegrationDataSettings hudl);
                    hudl.ColumnSets.Add(columnSet);
                    // The definition name "All" plus the project name "Week 1" gives the hierarchy
                    // file "Week 1_All.json" deleted above.
                    controller.ActiveDefinition = new MileNor.Integrations.Core.Models.CutupGenerator.CutupDefinition { Name = "All", ColumnSetName = "Offense", RuleIds = { "r1" } };
                    PaneJobTests.ClickBarItem(generator, "barButtonItemGenerate");
                    // The root is labelled from the project name and the partner: "Week 1" and
                    // "Hudl" give "Week 1 (Hudl)".
                    var root = All(generator).OfType<DevExpress.XtraTreeList.TreeList>().Single(t => t.Name == "treeListHierarchy").Nodes[0];
                    Assert.Equal("Week 1 (Hudl)", root.GetValue(0));
                    // The playlist node takes the rule name "By formation" with 2 in brackets,
                    // matching the two plays of g1.
                    var playlist = root.TreeList.GetNodeList().Single(n => (string)n.GetValue(0) == "By formation (2)");
                    // Sorted by formation, Ace Blast (Ace) is expected before Trips Right (Trips).
                    // The node's Tag holds the GeneratedFolder with those plays.
                    Assert.Equal(new[] { "Ace Blast", "Trips Right" }, ((MileNor.Integrations.Core.Models.CutupGenerator.GeneratedFolder)playlist.Tag).Plays.Select(p => p.Name));

                    // Catapult is registered only now, after the Hudl steps, yet its page opens in
                    // the same pane.
                    ServiceRegistry.Add<ICatapultAPIService>(new MileNor.Integrations.Core.ClientAPIs.CatapultAPIService());
                    ServiceRegistry.Add<ICatapultController>(new MileNor.Integrations.Core.Controllers.CatapultController());
                    ServiceRegistry.Get<IIntegrationUIController>().Show(MileNor.Core.Enums.ExtensionTypes.Catapult);
                    var catapult = All(pane).OfType<MileNor.Integrations.Core.Pages.CatapultPage>().Single();
                    Assert.Contains("Week 2 Cutups", All(catapult).OfType<DevExpress.XtraTreeList.TreeList>().First().GetNodeList().Select(n => n.GetValue(0)));
                    // Both credentials are expected under the same sign-in email, saved by the
                    // dialog path that SignIn answered.
                    Assert.Equal("coach@example.org", ServiceRegistry.CredentialService.GetCredentials(MileNor.Core.Structs.CredentialTargets.Hudl).Username);
                    Assert.Equal("coach@example.org", ServiceRegistry.CredentialService.GetCredentials(MileNor.Core.Structs.CredentialTargets.Catapult).Username);
                }
                finally
                {
                    // Sign-ins are cleared again so later tests do not start already signed in.
                    PaneJobTests.ForgetSignIns();
                    System.Windows.Forms.Application.Idle -= PaneJobTests.SignIn;
                    System.Windows.Forms.Application.Idle -= CloseForms;
                    // Stop runs last, after the Idle handlers are removed, so none of them fire
                    // while the host shuts down.
                    PaneJobTests.Stop();
                }
            }
        }

        // What Startup registers once the Hudl extension is licensed, at the stand-in's address and with the coach's sign-in.
        private static void RegisterHudl(string url)
        {
            // Gives the Hudl client fixed delegates: the server's url, a key, a credential and a
            // null final value. No sign-in dialog is therefore needed in the tests that call this.
            ServiceRegistry.Add<IHudlAPIService>(new MileNor.Integrations.Core.ClientAPIs.HudlAPIService(
                () => url, () => "key", "fn", () => new Credential("coach@example.org", "pw"), () => null));
            ServiceRegistry.Add<IHudlController>(new MileNor.Integrations.Core.Controllers.HudlController());
        }

        // A17 Hudl Logout: confirmed, it ends the session and closes the integration pane.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void HudlLogoutClosesTheIntegrationPane(string officeType)
        {
            using (var server = new MileNor.Servers.HostServer())
            {
                // A free port on the loopback address gives this server its own URL. The same url
                // goes to server.Start and to RegisterHudl, so client and server agree.
                var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/";
                server.Start("Hudl", url);
                var host = PaneJobTests.Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());
                // Answers the logout confirmation by clicking Yes. The button's text is compared
                // without "&", so a mnemonic such as "&Yes" still matches.
                void Confirm(object sender, EventArgs e)
                {
                    foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Text == "Confirm Logout").ToList())
                        All(box).OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick();
                }
                // CloseForms runs only while the page opens. It is swapped for Confirm before
                // logout, since closing the confirmation would not choose Yes.
                System.Windows.Forms.Application.Idle += CloseForms;
                try
                {
                    RegisterHudl(url);
                    ServiceRegistry.Get<IIntegrationUIController>().Show(MileNor.Core.Enums.ExtensionTypes.Hudl);
                    var pane = PaneJobTests.Pane<MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane>(host);
                    Assert.True(pane.Visible);
                    System.Windows.Forms.Application.Idle -= CloseForms;
                    System.Windows.Forms.Application.Idle += Confirm;
                    // What the Upload menu's Logout item runs.
                    var page = All(pane).OfType<MileNor.Integrations.Core.Pages.HudlPage>().Single();
                    // The Upload menu's handler is private and is invoked by reflection with a
                    // null sender and null event args.
                    page.GetType().GetMethod("barButtonItemLogout_ItemClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(page, new object[] { null, null });
                    // A confirmed logout is expected to end the client's session and to hide the
                    // pane.
                    Assert.False(ServiceRegistry.Get<IHudlAPIService>().IsConnected);
                    Assert.False(pane.Visible);
                }
                finally
                {
                    // Both handlers are removed whichever step failed; removing a handler that is
                    // not attached does nothing.
                    System.Windows.Forms.Application.Idle -= CloseForms;
                    System.Windows.Forms.Application.Idle -= Confirm;
                    PaneJobTests.Stop();
                }
            }
        }

        // A17 Hudl: a folder that also holds subfolders shows its cutups once expanded, and only once when expanded again.
        [Fact]
        public void HudlPageShowsTheCutupsOfAFolderThatHasSubfolders()
        {
            using (var server = new MileNor.Servers.HostServer())
            {
                var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/";
                server.Start("Hudl", url);
                // Folder f7 has one subfolder, Red Zone. The cutups of f7 come from a separate
                // details route, seeded next.
                Post(url, team => "folders/" + team, "{\"id\":\"f7\",\"name\":\"Offense\",\"subFolder\":[{\"id\":\"f8\",\"name\":\"Red Zone\"}]}");
                Post(url, team => "folders/" + team + "/details/f7", "[{\"id\":\"c1\",\"name\":\"Week 1 Passing\",\"hasPlays\":true}]");
                var host = PaneJobTests.Start(new PowerPointApp());
                System.Windows.Forms.Application.Idle += CloseForms;
                try
                {
                    RegisterHudl(url);
                    ServiceRegistry.Get<IIntegrationUIController>().Show(MileNor.Core.Enums.ExtensionTypes.Hudl);
                    var page = All(PaneJobTests.Pane<MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane>(host)).OfType<MileNor.Integrations.Core.Pages.HudlPage>().Single();
                    var tree = All(page).OfType<DevExpress.XtraTreeList.TreeList>().First();
                    var offense = tree.GetNodeList().Single(n => (string)n.GetValue(0) == "Offense");
                    // Expand, collapse and expand again: the cutup list is read on expansion, and
                    // the second expansion must not add Week 1 Passing a second time.
                    offense.Expanded = true;
                    offense.Expanded = false;
                    offense.Expanded = true;
                    // Exactly the subfolder followed by the one cutup, so a duplicate node or a
                    // missing cutup fails the test.
                    Assert.Equal(new[] { "Red Zone", "Week 1 Passing" }, offense.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => (string)n.GetValue(0)));
                }
                finally
                {
                    System.Windows.Forms.Application.Idle -= CloseForms;
                    PaneJobTests.Stop();
                }
            }
        }

        // A17 cutup generator: its show (signed in and loaded, as its UI controller does once licensed) shows its page,
        // the first time and after it was hidden; the integrations' views then share its pane, one a window (in Visio too).
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void CutupGeneratorShowsItsPageInTheWindowsOneIntegrationPane(string officeType)
        {
            using (var server = new MileNor.Servers.HostServer())
            {
                var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/";
                server.Start("Hudl", url);
                var host = PaneJobTests.Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());
                System.Windows.Forms.Application.Idle += CloseForms;
                try
                {
                    RegisterHudl(url);
                    ServiceRegistry.Add<ICutupGeneratorController>(new MileNor.Integrations.Core.Controllers.CutupGeneratorController());
                    // Signs in and preloads before Show, which is the state the UI controller's
                    // Show is reached in once licensed.
                    Assert.True(ServiceRegistry.Get<IHudlController>().Login());
                    ServiceRegistry.Get<IHudlController>().PreLoadData();
                    var cutups = ServiceRegistry.Get<ICutupGeneratorUIController>();
                    cutups.GetType().GetMethod("Show", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(cutups, new object[] { MileNor.Core.Enums.ExtensionTypes.Hudl });
                    var pane = PaneJobTests.Pane<MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane>(host);
                    Assert.True(All(pane).OfType<MileNor.Integrations.Core.Pages.CutupGeneratorPage>().Single().Visible);
                    // Hiding and showing again checks that the page is brought back rather than
                    // lost after being hidden.
                    cutups.Hide();
                    cutups.GetType().GetMethod("Show", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(cutups, new object[] { MileNor.Core.Enums.ExtensionTypes.Hudl });
                    Assert.True(All(pane).OfType<MileNor.Integrations.Core.Pages.CutupGeneratorPage>().Single().Visible);

                    // Showing the Hudl integration afterwards must reuse the same
                    // IntegrationTaskPane instance and switch it to the HudlPage.
                    ServiceRegistry.Get<IIntegrationUIController>().Show(MileNor.Core.Enums.ExtensionTypes.Hudl);
                    Assert.Same(pane, PaneJobTests.Pane<MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane>(host));
                    Assert.True(All(pane).OfType<MileNor.Integrations.Core.Pages.HudlPage>().Single().Visible);
                }
                finally
                {
                    System.Windows.Forms.Application.Idle -= CloseForms;
                    PaneJobTests.Stop();
                }
            }
        }

        // A17 cutup generator, its project manager (as Manage Projects opens it for Hudl): a project renamed to another
        // project's name is refused and its row takes its old name back; a rename leaves the hierarchies of a project
        // whose name is the old name, an underscore and more with that project; a rename in letter case only renames
        // the project, whose row then still shows its games.
        [Fact]
        public void ProjectManagerRenamesOnlyTheEditedProject()
        {
            // This test needs no server; the controller saves projects and the form edits them
            // locally.
            PaneJobTests.Start(new PowerPointApp());
            Shown.Clear();
            System.Windows.Forms.Application.Idle += CloseForms;
            // Eight hex characters make the project names unique for this run. Cleanup uses
            // stem.Substring(5), which is exactly those eight characters, to find every file named
            // after any of these projects.
            string stem = "Week " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string hierarchies = ServiceRegistry.Get<IAddInEnvironment>().CutupHierarchiesPath;
            // A controller of its own, not the registered one, is handed to the form below.
            ICutupGeneratorController controller = new MileNor.Integrations.Core.Controllers.CutupGeneratorController();
            controller.Partner = "Hudl";
            try
            {
                // Three projects: stem, stem B (the rename target of the duplicate case), and
                // stem_Final, whose name starts with stem plus an underscore.
                foreach (var name in new[] { stem, stem + " B", stem + "_Final" })
                {
                    var project = controller.CreateProject(name, "Hudl");
                    // Each project's one game id is the project's own name, so GamesOf can tell
                    // which project's games a row holds after renames.
                    project.Games.Add(new MileNor.Integrations.Core.Models.CutupGenerator.GameSelection { Partner = "Hudl", GameId = name });
                    controller.SaveProject(project);
                    // An empty hierarchy file per project, named name + "_All.json", lets the test
                    // see which files a rename moves.
                    System.IO.File.WriteAllText(System.IO.Path.Combine(hierarchies, name + "_All.json"), "{}");
                }
                // The form's constructor is non-public, so Activator builds it with the controller
                // and partner "Hudl".
                using (var form = (Form)Activator.CreateInstance(typeof(MileNor.Integrations.Core.Forms.ProjectManagerForm), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { controller, "Hudl" }, null))
                {
                    form.Show();
                    var grids = All(form).OfType<DevExpress.XtraGrid.GridControl>().ToList();
                    var view = (DevExpress.XtraGrid.Views.Grid.GridView)grids.Single(g => g.Name == "gridControlProjects").MainView;
                    var cells = All(grids.Single(g => g.Name == "gridControlProjects")).OfType<DataGridView>().Single();
                    // Single throws unless exactly one row has the name, so it also fails if a
                    // rename leaves two rows with the same name.
                    int Row(string name) => Enumerable.Range(0, view.RowCount).Single(r => (string)view.GetRowCellValue(r, "Name") == name);
                    // Focuses the row and then writes the new name into its first cell, which is
                    // how an edit in the Name column reaches the form.
                    void Rename(string from, string to) { view.FocusedRowHandle = Row(from); cells.Rows[Row(from)].Cells[0].Value = to; }
                    // Joins the game ids of every project called name; an empty string means no
                    // such project.
                    string GamesOf(string name) => string.Join(",", controller.Projects.Where(p => p.Name == name).SelectMany(p => p.Games).Select(g => g.GameId));

                    // stem B already exists, so the rename is refused and CloseForms records the
                    // "Duplicate Name" box.
                    Rename(stem, stem + " B");
                    Assert.Contains(Shown, m => m.StartsWith("Duplicate Name"));
                    // Each project still has its own game (stem and stem B), so nothing was
                    // renamed or merged.
                    Assert.Equal(new[] { stem, stem + " B" }, new[] { GamesOf(stem), GamesOf(stem + " B") });
                    Assert.Equal(stem, view.GetRowCellValue(view.FocusedRowHandle, "Name"));

                    // A rename to a free name must carry stem_All.json to "Opener stem_All.json".
                    Rename(stem, "Opener " + stem);
                    Assert.True(System.IO.File.Exists(System.IO.Path.Combine(hierarchies, "Opener " + stem + "_All.json")));
                    // stem_Final_All.json also starts with stem, yet it must stay, because it
                    // belongs to the stem_Final project.
                    Assert.True(System.IO.File.Exists(System.IO.Path.Combine(hierarchies, stem + "_Final_All.json")));

                    // A change only in letter case must rename the project without losing its
                    // games. GamesOf on the new name still finds the game id stem.
                    Rename("Opener " + stem, "opener " + stem);
                    Assert.Equal(stem, GamesOf("opener " + stem));
                    view.FocusedRowHandle = Row(stem + " B");
                    // Moving focus away and back makes the games grid reload for the renamed
                    // project, which should show its one game.
                    view.FocusedRowHandle = Row("opener " + stem);
                    Assert.Equal(1, ((DevExpress.XtraGrid.Views.Grid.GridView)grids.Single(g => g.Name == "gridControlGames").MainView).RowCount);
                }
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= CloseForms;
                // Deletes leftovers from both the hierarchies and the projects folders, including
                // the Opener and opener names, since each contains the eight-character part.
                foreach (var folder in new[] { hierarchies, ServiceRegistry.Get<IAddInEnvironment>().CutupProjectsPath })
                    foreach (var file in System.IO.Directory.GetFiles(folder, "*" + stem.Substring(5) + "*")) System.IO.File.Delete(file);
                PaneJobTests.Stop();
            }
        }

        // A17 Hudl IQ: its sign-in is the HudlIq licence check, which the licence server stand-in refuses; from behind it
        // (what the integration UI runs after the check, on the Broker's Dev endpoint), the page asks for games from the
        // Broker stand-in's library, and the game the coach picks for the team shows the plays held for it, of the side picked.
        [Fact]
        public void HudlIqPageShowsTheBrokersPlaysOfTheGamePicked()
        {
            using (var server = new MileNor.Servers.HostServer())
            {
                var host = PaneJobTests.Start(new PowerPointApp());
                // Fills the game selector: team t1, the first game listed, Add, then OK. A Timer
                // drives it because Idle handlers are not used in this test.
                void PickGame(object sender, EventArgs e)
                {
                    foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Integrations.Core.Forms.HudlIqGameSelectorForm>().Where(f => f.Visible).ToList())
                    {
                        All(form).OfType<MileNor.Core.Controls.DictionaryComboBox>().Single(c => c.Name == "cmbTeam").SelectedValue = "hs:2026:t1";
                        All(form).OfType<DevExpress.XtraEditors.ListBoxControl>().Single(c => c.Name == "listGames").SelectedIndex = 0;
                        All(form).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Name == "btnAdd").PerformClick();
                        All(form).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Name == "btnOk").PerformClick();
                    }
                }
                // Ticks every 100 ms until disposed in finally, picking from any visible selector
                // each time.
                var picker = new Timer { Interval = 100 };
                picker.Tick += PickGame;
                picker.Start();
                try
                {
                    // Started inside try, so the timer is still disposed if the start fails.
                    server.Start("Broker");
                    ((MileNor.Playbook.Settings)ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookSettings>()).HostEnvironments = new Dictionary<string, string> { { "Broker", "dev" } };
                    var web = new System.Net.WebClient { BaseAddress = MileNor.Servers.HostServer.DevHosts["Broker"] };
                    // Shadows the class's Post: these routes are posted without signing in first.
                    void Post(string route, string json) { web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json"; web.UploadString(route, json); }
                    // Library items form a hierarchy by id: season hs:2026, teams t1 and t2, and
                    // game g1 under t1.
                    Post("desktop/library/hudliq", "[{\"id\":\"hs:2026\",\"name\":\"2026\"},{\"id\":\"hs:2026:t1\",\"name\":\"Central\"},{\"id\":\"hs:2026:t1:g1\",\"name\":\"Week 1 vs Tigers\"},{\"id\":\"hs:2026:t2\",\"name\":\"Tigers\"}]");
                    // Of the three plays only p1 is from game t1:g1 on side O. p2 is the same game
                    // on side D, and p3 is from a t2 game, so neither should appear in the grid.
                    Post("desktop/plays", "[{\"id\":\"p1\",\"name\":\"Trips Right\",\"fields\":{\"jalritec.cutup.gamesource\":\"hs:2026:t1:g1\",\"jalritec.scout.odk\":\"O\",\"jalritec.scout.offensive_formation\":\"Trips\"}}," +
                        "{\"id\":\"p2\",\"name\":\"Cover 3\",\"fields\":{\"jalritec.cutup.gamesource\":\"hs:2026:t1:g1\",\"jalritec.scout.odk\":\"D\"}},{\"id\":\"p3\",\"name\":\"Ace Blast\",\"fields\":{\"jalritec.cutup.gamesource\":\"hs:2026:t2:g7\",\"jalritec.scout.odk\":\"O\"}}]");
                    // Seeds one column, whose templateName matches the field key on the plays.
                    Post("desktop/columns/hudliq", "{\"name\":\"Off Formation\",\"templateName\":\"jalritec.scout.offensive_formation\"}");

                    // What Startup registers once the HudlIq extension is licensed.
                    ServiceRegistry.Add<IHudlIqAPIService>(new MileNor.Integrations.Core.ClientAPIs.HudlIqAPIService());
                    ServiceRegistry.Add<IPlayCardRenderService>(new MileNor.Integrations.Core.ClientAPIs.PlayCardRenderService());
                    ServiceRegistry.Add<IHudlIqController>(new MileNor.Integrations.Core.Controllers.HudlIqController());
                    ServiceRegistry.Get<IIntegrationUIController>().Show(MileNor.Core.Enums.ExtensionTypes.HudlIq);
                    // Pump runs the message loop until the licence refusal has produced a message.
                    PaneJobTests.Pump(() => PaneJobTests.Messages.Any());
                    Assert.Contains(PaneJobTests.Messages, m => m.Contains("Your license does not include Hudl IQ."));

                    // After the check: the controller reads the columns, and the pane shows the Hudl IQ view (with a column set made).
                    ServiceRegistry.Get<IHudlIqController>().PreLoadData();
                    Assert.Equal("Off Formation", ((IIntegrationController)ServiceRegistry.Get<IHudlIqController>()).Columns.Single().Name);
                    var columnSet = new MileNor.Core.Models.Settings.JALRITECColumnSet { Name = "Scout" };
                    columnSet.Columns.Add(new MileNor.Core.Models.Settings.JALRITECColumnSet.JALRITECColumn { Name = "Off Formation", TemplateName = "jalritec.scout.offensive_formation" });
                    ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("HudlIq", out IIntegrationDataSettings hudlIq);
                    hudlIq.ColumnSets.Add(columnSet);
                    // Finds the PowerPoint task pane item for IntegrationTaskPane. This is why the
                    // test runs only on PowerPoint.
                    var item = host.Module.Components.OfType<AddinExpress.PP.ADXPowerPointTaskPanesManager>().Single().Items.Cast<AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem>()
                        .Single(i => i.TaskPaneClassName == typeof(MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane).FullName);
                    item.Enabled = true;
                    // Reuses the pane if one exists, or else creates it. Enabling, AllowShow and
                    // SetActiveView open the Hudl IQ view without the licence check.
                    var pane = (ITaskPane)(item.TaskPaneInstance ?? item.CreateTaskPaneInstance());
                    pane.AllowShow();
                    pane.ShowTaskPane();
                    pane.SetActiveView("HudlIq");

                    var page = All((Control)pane).OfType<MileNor.Integrations.Core.Pages.HudlIqPage>().Single();
                    var tree = All(page).OfType<DevExpress.XtraTreeList.TreeList>().First();
                    // Waits until the tree holds more than one node, that is, until the Broker's
                    // library has been loaded into it.
                    PaneJobTests.Pump(() => tree.GetNodeList().Count > 1);
                    var game = tree.GetNodeList().Single(n => (string)n.GetValue(0) == "Week 1 vs Tigers");
                    // Focusing the game node is what loads its plays into the grid; the timer has
                    // already picked t1's game in the selector.
                    tree.FocusedNode = game;
                    var grid = All(page).OfType<MileNor.Core.Controls.FrequencyGridControl>().Single();
                    // Only Trips Right should remain, as traced from the seeded plays above.
                    Assert.Equal(new[] { "Trips Right" }, MileNor.Playbook.Core.Models.Play.ToPlays(grid.GetAllRows()).Select(p => p.Name));
                }
                finally
                {
                    // Disposing the timer stops PickGame before the host shuts down.
                    picker.Dispose();
                    PaneJobTests.Stop();
                }
            }
        }

        // The integration pages' play grid: sorted by side, then by the most frequent formation; when the side's sort is
        // cleared, the formations stay sorted by how often they occur.
        [Fact]
        public void PlayGridKeepsItsFrequencySortWhenTheSortBeforeItIsCleared()
        {
            using (var form = new Form())
            {
                var grid = new MileNor.Core.Controls.FrequencyGridControl { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                form.Show();
                var columnSet = new MileNor.Core.Models.Settings.JALRITECColumnSet { Name = "Scout" };
                columnSet.Columns.Add(new MileNor.Core.Models.Settings.JALRITECColumnSet.JALRITECColumn { Name = "ODK", TemplateName = "odk" });
                columnSet.Columns.Add(new MileNor.Core.Models.Settings.JALRITECColumnSet.JALRITECColumn { Name = "Formation", TemplateName = "formation" });
                // The column set maps the grid's columns to the table fields odk and formation by
                // TemplateName.
                grid.ApplyColumnSet(columnSet);
                var table = new System.Data.DataTable();
                table.Columns.Add("odk");
                table.Columns.Add("formation");
                // Each string splits into an odk value and a formation: O Ace, O Trips, D Trips, D
                // Trips. Trips occurs three times and Ace once.
                foreach (var row in new[] { "O Ace", "O Trips", "D Trips", "D Trips" })
                    table.Rows.Add(row.Split(' '));
                grid.SetData(table);
                var state = new MileNor.Core.Controls.GridState();
                state.SortSettings.Add(new MileNor.Core.Controls.SortSetting { FieldName = "odk", SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
                // Formation is sorted by how often each value occurs, most frequent first. With
                // odk ascending ahead of it, the rows read D Trips, D Trips, O Trips, O Ace.
                state.SortSettings.Add(new MileNor.Core.Controls.SortSetting { FieldName = "formation", SortOrder = DevExpress.Data.ColumnSortOrder.Descending, IsFrequency = true });
                grid.SetState(state);

                // The column menu's Clear Sorting on ODK.
                grid.MainView.Columns["odk"].SortOrder = DevExpress.Data.ColumnSortOrder.None;

                // With odk's sort cleared, frequency alone orders the rows: the three Trips rows
                // (count 3) come before Ace (count 1).
                Assert.Equal(new[] { "Trips", "Trips", "Trips", "Ace" }, Enumerable.Range(0, grid.MainView.DataRowCount).Select(i => (string)grid.MainView.GetDataRow(i)["formation"]));
            }
        }

        // The play selector's AI page: the user searches the play library (indexed as Startup does under the PlayIndex
        // extension; the AI model stand-in ranks the results) and asks Explain: the page asks the AI model about the
        // results it shows. (Showing the answer reads Control.DeviceDpi, which Mono's WinForms lacks: followed through the code.)
        [Fact]
        public void PlaySelectorAIPageAsksTheAIModelToExplainItsResults()
        {
            // A unique temporary folder holds the library, so runs do not share play files;
            // finally deletes it.
            var plays = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "milenor-ai-" + Guid.NewGuid().ToString("N"))).FullName;
            using (var server = new MileNor.Servers.HostServer())
            {
                var host = PaneJobTests.Start(new PowerPointApp());
                try
                {
                    // The HostEnvironments "dev" entry points the AI client at this server's
                    // DevHosts address.
                    server.Start("AIModel");
                    ((MileNor.Playbook.Settings)ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookSettings>()).HostEnvironments = new Dictionary<string, string> { { "AIModel", "dev" } };
                    var app = (Microsoft.Office.Interop.PowerPoint.Application)host.App.Application;
                    // A blank one-slide presentation saved as Trips Right.pptx is the only play in
                    // the library that the query "trips" should find.
                    var play = app.Presentations.Add();
                    play.Slides.Add(1, Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank);
                    play.SaveAs(System.IO.Path.Combine(plays, "Trips Right.pptx"));
                    play.Close();
                    ServiceRegistry.SettingsService.Default.AddLibrary("Library", new MileNor.Core.Models.JALRITECLibrary(plays));

                    // What Startup registers once the PlayIndex extension is licensed.
                    ServiceRegistry.Add<IAIModelAPIService>(new MileNor.Integrations.Core.ClientAPIs.AIModelAPIService());
                    // Reads the library named "Library" and indexes it with the column sets of
                    // AddInColumnSets, skipping null entries.
                    ServiceRegistry.Add<IPlayLibraryIndexService>(new MileNor.Core.Indexing.PlayLibraryIndexService(
                        () => ServiceRegistry.SettingsService.Default.Libraries["Library"], ServiceRegistry.AddInEnvironment.AppLocalDataPath,
                        () => ServiceRegistry.SettingsService.Default.AddInColumnSets.Values.Where(v => v != null).SelectMany(v => v),
                        new MileNor.Core.Indexing.AsposePlayFileReader(), null, ServiceRegistry.AddInEnvironment.AppDocumentsPath));
                    ServiceRegistry.Add<ILibraryAIService>(new MileNor.Integrations.Core.ClientAPIs.LibraryAIService());

                    // The ribbon button opens the PlaybookTaskPane, whose PlaySelectorAI view
                    // holds the page.
                    host.Click("adxRibbonButtonTogglePanel");
                    var pane = PaneJobTests.Pane<MileNor.Playbook.Addin.Taskpanes.PlaybookTaskPane>(host);
                    ((ITaskPane)pane).SetActiveView("PlaySelectorAI");
                    var page = All(pane).OfType<MileNor.Playbook.Pages.PlaySelectorAIPage>().Single();
                    All(page).OfType<DevExpress.XtraEditors.ButtonEdit>().Single(c => c.Name == "txtQuery").Text = "trips";
                    var status = All(page).OfType<DevExpress.XtraEditors.LabelControl>().Single(c => c.Name == "lblSearchStatus");
                    // The status reads "Ranked by AI" once the search results have been ranked by
                    // the AI server.
                    PaneJobTests.Pump(() => status.Text == "Ranked by AI");
                    Assert.Equal("Ranked by AI", status.Text);
                    Assert.Equal("Trips Right.pptx", ((MileNor.Playbook.Core.Interfaces.ILibraryItem)All(page).OfType<DevExpress.XtraEditors.ImageListBoxControl>().Single().SelectedValue).Name);
                    // Explain sends the shown results to the AI model. The server's chat log is
                    // polled below, because the answer itself is not checked.
                    PaneJobTests.ClickBarItem(page, "bbtnExplain");

                    var chats = new System.Net.WebClient { BaseAddress = MileNor.Servers.HostServer.DevHosts["AIModel"] };
                    // Polls the server's chat log until it is no longer the empty JSON array.
                    PaneJobTests.Pump(() => chats.DownloadString("ai/chat") != "[]");
                    // Takes the last message of the single logged request, which holds the prompt
                    // built from the page.
                    var asked = (string)Newtonsoft.Json.Linq.JArray.Parse(chats.DownloadString("ai/chat")).Single()["request"]["messages"].Last["content"];
                    Assert.StartsWith("Search: trips", asked);
                    // Results are numbered in the prompt, so the one shown play appears as "1.
                    // Trips Right".
                    Assert.Contains("1. Trips Right", asked);
                }
                finally
                {
                    // The host is stopped before the folder with the saved presentation is
                    // deleted.
                    PaneJobTests.Stop();
                    System.IO.Directory.Delete(plays, true);
                }
            }
        }
    }
}
