/*
 * Drives the older add-in's ribbon controls in PowerPoint and in Visio through OlderJobs: each
 * test clicks a control, and its handler runs and opens dialogs that the Answer callback fills in.
 * The tests change shared state: the Settings singleton and its file, a temp folder, a stored
 * credential and a dev server. Each test puts that state back or removes it in a finally block or
 * a using block, so later tests start from the same settings. The settings tests check the file at
 * Settings.FilePath and also what the module shows afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
using AdysTech.CredentialManager;
using MileNor.Servers;
using MileNor.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Older
{
    /// <summary>
    /// The older add-in's Home and Template ribbon controls, in the add-in as the host example starts it: their tabs stay
    /// behind the licence check (the licence server's stand-in refuses), so each test runs the control's handler.
    /// </summary>
    public class RibbonJobTests
    {
        /// <summary>
        /// Picks the host by name: "visio" gives a VisioApp, and any other name gives a
        /// PowerPointApp.
        /// </summary>
        private static HostApp App(string hostName) => hostName == "visio" ? new VisioApp() : new PowerPointApp();

        /// <summary>Mono's folder dialog (a CommonDialog's form) answered with the folder, as the user picks it.</summary>
        private static bool PickFolder(Form form, string folder)
        {
            // Reads the form's private "owner" field, so only a form that belongs to a
            // FolderBrowserDialog is answered; any other form makes this return false.
            if (!(form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) is FolderBrowserDialog dialog)) return false;
            // SelectedPath is set before OK is clicked, so the dialog returns this folder as if
            // the user had browsed to it.
            dialog.SelectedPath = folder;
            form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            return true;
        }

        // Options > Settings (and the Drawing group's dialog launcher) show this host's settings; OK keeps the values
        // changed in the settings file and puts them in effect; Cancel changes nothing.
        [Theory]
        [InlineData("powerpoint", "Trips.pptx")]
        [InlineData("visio", "Trips.vsdx")]
        public void SettingsDialogKeepsWhatTheUserChanges(string hostName, string template)
        {
            // Each run gets its own folder with a GUID name, and it holds one empty template file,
            // so the gallery has exactly one item to list.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-as-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(folder, template), "");
            // A JSON snapshot of the whole settings object, taken because clicking OK writes the
            // settings file; the finally block restores it.
            var saved = JsonConvert.SerializeObject(Settings.Default);
            using (var jobs = new OlderJobs(App(hostName)))
            try
            {
                // shownTemplatePath stays null if the settings dialog never opens; the assertion
                // then compares against the joined messages, so a failure shows what appeared
                // instead.
                string shownTemplatePath = null, templatePath = jobs.Module.TemplatePath;
                jobs.Answer = form =>
                {
                    if (!(form is ApplicationSettings settings)) return false;
                    shownTemplatePath = settings.TemplatePath;
                    // One chained assignment points all four paths at the temp folder.
                    settings.TemplatePath = settings.PlayPath = settings.ImagesPath = settings.VideosPath = folder;
                    settings.UseFilenameforTitle = true;
                    settings.SendPlayToBack = true;
                    settings.Align = "Left";
                    ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                    return true;
                };

                // The Drawing group's launcher opens the settings dialog, which the Answer above
                // fills in and confirms.
                jobs.Control<ADXRibbonDialogBoxLauncher>("adxRibbonDialogBoxLauncherPlay").Click();

                Assert.Equal(templatePath, shownTemplatePath ?? string.Join("\n", jobs.Shown));
                var file = JObject.Parse(File.ReadAllText(Settings.FilePath));
                // The key depends on the host: "visio" reads TemplatePathVisio, and any other host
                // reads TemplatePathPowerPoint.
                Assert.Equal(folder, (string)file[hostName == "visio" ? "TemplatePathVisio" : "TemplatePathPowerPoint"]);
                Assert.True((bool)file["UseFileNameForTitle"] && (bool)file["SendPlayToBack"] && (string)file["Alignment"] == "Left");
                Assert.Equal(folder, jobs.Module.PlaybookController.DrawingFolder);
                // The caption is the file name without its extension, so Trips.pptx is listed as
                // "Trips".
                Assert.Equal("Trips", jobs.Control<ADXRibbonGallery>("adxRibbonGalleryTemplate").Items.Single().Caption);
                Assert.True(jobs.Control<ADXRibbonCheckBox>("adxRibbonCheckBoxUseFilename").Pressed);

                // The answer now returns false for every form, so after the second open, Alignment
                // must still hold the "Left" kept by the first.
                jobs.Answer = form => false;
                jobs.Control<ADXRibbonDialogBoxLauncher>("adxRibbonDialogBoxLauncherPlay").Click();
                Assert.Equal("Left", Settings.Default.Alignment);
            }
            finally
            {
                // ObjectCreationHandling.Replace replaces nested objects and collections instead
                // of merging into them, so the snapshot comes back exactly; Save then writes it to
                // the file.
                JsonConvert.PopulateObject(saved, Settings.Default, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
                Settings.Default.Save();
                Directory.Delete(folder, true);
            }
        }

        // The template editor's Type list holds the template controller's types; picking Hudl lists the columns of the
        // signed-in Hudl team (those its panel shows), so the user picks "Hudl" and "DOWN".
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void TypeListsHoldTheTypesAndTheSignedInPartnersHeadings(string hostName)
        {
            using (var server = new HostServer())
            using (var jobs = new OlderJobs(App(hostName), "Hudl"))
            {
                server.Start("Hudl");
                OlderJobs.FillTeam("Hudl", team => "folders/" + team, "{ id: 'f7', name: 'Offense' }");
                // Signs in to the Hudl dev host directly; the returned token goes in
                // x-ident-cookie, and the content type is set again before the second post.
                var web = new WebClient { BaseAddress = HostServer.DevHosts["Hudl"] };
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                var signIn = JObject.Parse(web.UploadString("auth/login", "{ email: 'coach@example.org' }"));
                web.Headers["x-ident-cookie"] = (string)signIn["token"];
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // Seeds one column for the signed-in team, with field key DOWN and name Down.
                web.UploadString("lookups/" + signIn["teamId"] + "/columns", "[{ fieldKey: 'DOWN', name: 'Down', dataType: 0 }]");
                // The stored credential lets the panel sign in; the finally block removes it so it
                // does not outlast the test.
                CredentialManager.SaveCredentials("JALRITEC.Hudl", new NetworkCredential("coach@example.org", "secret"));
                try
                {
                    jobs.Click("adxRibbonButtonHudlPanel");
                    var type = jobs.Control<ADXRibbonComboBox>("adxRibbonComboBoxType");

                    type.Change("Hudl");

                    Assert.Contains("Hudl", type.Items.Select(i => i.Caption));
                    // The headings list shows field keys, not display names: "DOWN", not "Down".
                    Assert.Equal(new[] { "DOWN" }, jobs.Control<ADXRibbonComboBox>("adxRibbonComboBoxHudlHeadings").Items.Select(i => i.Caption));
                }
                finally
                {
                    CredentialManager.RemoveCredentials("JALRITEC.Hudl");
                }
            }
        }

        // The Page Templates group's dialog launcher picks the template folder: the host's setting keeps it and the
        // gallery lists its templates.
        [Theory]
        [InlineData("powerpoint", "Trips.pptx")]
        [InlineData("visio", "Trips.vsdx")]
        public void TemplateLauncherPicksTheFolderThatFillsTheGallery(string hostName, string template)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-tp-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(folder, template), "");
            // Only the two template paths are saved, because the launcher changes only one of
            // them.
            var saved = (Settings.Default.TemplatePathPowerPoint, Settings.Default.TemplatePathVisio);
            using (var jobs = new OlderJobs(App(hostName)))
            try
            {
                jobs.Answer = form => PickFolder(form, folder);

                jobs.Control<ADXRibbonDialogBoxLauncher>("adxRibbonDialogBoxLauncherTemplate").Click();

                // The picked folder lands in the setting of the active host only.
                Assert.Equal(folder, hostName == "visio" ? Settings.Default.TemplatePathVisio : Settings.Default.TemplatePathPowerPoint);
                Assert.Equal("Trips", jobs.Control<ADXRibbonGallery>("adxRibbonGalleryTemplate").Items.Single().Caption);
            }
            finally
            {
                (Settings.Default.TemplatePathPowerPoint, Settings.Default.TemplatePathVisio) = saved;
                // Save writes the restored paths back to the file before the folder is deleted.
                Settings.Default.Save();
                Directory.Delete(folder, true);
            }
        }
    }
}
