using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
using OfficeHost;
using MileNor.Servers;
using Newtonsoft.Json.Linq;
using Xunit;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace MileNor.Tests.Older
{
    /// <summary>
    /// The older add-in started as the host example starts it, for its data, video and partner jobs: the given
    /// hosts point at the server stand-in (its Dev endpoints) while it runs, and each modal form or message it
    /// shows is recorded (its text) and closed, as a user would.
    /// </summary>
    internal sealed class OlderJobs : IDisposable
    {
        public readonly Host Host;
        public readonly MileNor.AddinModule Module;
        public readonly List<string> Shown = new List<string>();
        /// <summary>Acts on a form as the user would before it is closed (once per form); a form it returns false for is closed at once.</summary>
        public Func<Form, bool> Answer = form => false;
        private readonly HashSet<Form> answered = new HashSet<Form>();
        private readonly string[] devHosts;
        private readonly List<Form> formsBefore;

        public OlderJobs(HostApp app, params string[] devHosts)
        {
            this.devHosts = devHosts;
            formsBefore = Application.OpenForms.Cast<Form>().ToList();
            Application.Idle += CloseModal;
            Host = Host.Start(app, typeof(MileNor.AddinModule));
            Module = (MileNor.AddinModule)Host.Module;
            Assert.Empty(Host.Errors);
            // The online licence check's answer, posted to the module, comes first: the refused licence closes the panels.
            var licenceChecked = false;
            Module.OnSendMessage += (s, e) => licenceChecked |= e.Message == 0x7E8;
            for (var wait = System.Diagnostics.Stopwatch.StartNew(); !licenceChecked && wait.Elapsed.TotalSeconds < 30; System.Threading.Thread.Sleep(10))
                Application.DoEvents();
            // The template folder that an installed add-in has (its page templates): the partner and video dialogs list it.
            System.IO.Directory.CreateDirectory(Module.TemplatePath);
            foreach (var key in devHosts) HostEnvironments[key] = "dev";
            SignOut();
        }

        /// <summary>The partners' services keep their sign-in for the process: each test's server is signed in to afresh.</summary>
        private static void SignOut()
        {
            foreach (var service in new[] { typeof(MileNor.Core.Hudl.HudlAPIService), typeof(MileNor.Core.QwikCut.QwikCutAPIService), typeof(MileNor.Core.ThunderCloud.ThunderCloudAPIService) })
                service.GetField("token", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>The host environments that the add-in's hosts are chosen by (its registered settings').</summary>
        private static IDictionary<string, string> HostEnvironments => MileNor.Core.ServiceRegistry.SettingsService.Default.HostEnvironments;

        public T Control<T>(string field) where T : class =>
            (T)Module.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Module);

        /// <summary>The ribbon button's handler, as a click runs it (its tab stays hidden behind the licence check).</summary>
        public void Click(string field) => Control<ADXRibbonButton>(field).Click();

        private void CloseModal(object sender, EventArgs e)
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
            {
                Shown.Add(Texts(form));
                if (answered.Add(form) && Answer(form)) continue;
                form.Close();
            }
        }

        /// <summary>What the coach's team holds on the partner's server stand-in: a playbook folder (at the partner's route), uploads allowed, no columns or angles yet.</summary>
        public static void FillTeam(string hostKey, Func<string, string> folders, string folderJson)
        {
            var web = new WebClient { BaseAddress = HostServer.DevHosts[hostKey] };
            string Post(string route, JToken body) { web.Headers[HttpRequestHeader.ContentType] = "application/json"; return web.UploadString(route, body.ToString()); }
            var signIn = JObject.Parse(Post("auth/login", new JObject { ["email"] = "coach@example.org" }));
            web.Headers["x-ident-cookie"] = (string)signIn["token"];
            var team = (string)signIn["teamId"];
            Post(folders(team), JObject.Parse(folderJson));
            Post("lookups/" + team, new JObject { ["id"] = "uploadconfig", ["supportsUpload"] = true });
            foreach (var lookup in new[] { "columns", "columnsets", "angles" }) Post("lookups/" + team + "/" + lookup, new JArray());
        }

        /// <summary>
        /// The host's new document given a page of its own for each play (a box naming it) after its first, the first
        /// play selected; the count of its pages that hold shapes (PowerPoint's title slide holds placeholders).
        /// </summary>
        public int AddPlays(params string[] plays)
        {
            if (Host.App.Application is Microsoft.Office.Interop.Visio.Application visio)
            {
                var pages = visio.ActiveDocument.Pages;
                foreach (var play in plays) pages.Add().DrawRectangle(1, 1, 3, 2).Text = play;
                visio.ActiveWindow.Page = pages[2];
                visio.ActiveWindow.Select(pages[2].Shapes[1], (short)Microsoft.Office.Interop.Visio.VisSelectArgs.visSelect);
                return plays.Length;
            }
            var presentation = ((PPT.Application)Host.App.Application).ActivePresentation;
            for (int i = 0; i < plays.Length; i++)
                presentation.Slides.Add(i + 2, PPT.PpSlideLayout.ppLayoutBlank).Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = plays[i];
            presentation.Slides[2].Shapes[1].Select();
            return presentation.Slides.Count;
        }

        /// <summary>The folder tree of the partner's panel (in PowerPoint a task pane, in Visio a panel frame's).</summary>
        public TreeView Folders(string panel) =>
            (TreeView)Controls.SelectMany(c => new[] { c }.Concat(All(c))).Distinct().Single(c => c.Name == "tvFolders" && c.FindForm()?.GetType().Name == panel);

        /// <summary>Asserts that a form or message the add-in showed holds the text (the failure lists what it showed).</summary>
        public void AssertShown(string text) => Assert.True(Shown.Any(m => m.Contains(text)), "Not shown: " + text + "\n----\n" + string.Join("\n----\n", Shown));

        /// <summary>The host window's controls and the forms opened since this host started (Visio's panel frames).</summary>
        public IEnumerable<Control> Controls => All(Host.Window).Concat(Application.OpenForms.Cast<Form>().Except(formsBefore)).Distinct();

        /// <summary>The control's controls, and theirs.</summary>
        public static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        // Mono's message box draws its text: it stands in a field of its own.
        private static string Texts(Control control) =>
            string.Join(" ", new[] { control.Text, control.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(control) as string }
                .Concat(control.Controls.Cast<Control>().Select(Texts)).Where(t => !string.IsNullOrWhiteSpace(t)));

        public void Dispose()
        {
            foreach (var key in devHosts) HostEnvironments.Remove(key);
            SignOut();
            Host.Shutdown();
            // The add-in gave the message handler its host application: the host is gone with this test.
            MileNor.Core.Helpers.MessageHandler.PowerPointApp = null;
            MileNor.Core.Helpers.MessageHandler.VisioApp = null;
            Host.Window.Dispose();
            // Panes that the host never placed (hidden ones) stay open forms: another test's UI calls would go to them.
            foreach (var form in Application.OpenForms.Cast<Form>().Except(formsBefore).ToList()) form.Dispose();
            Application.Idle -= CloseModal;
        }
    }
}
