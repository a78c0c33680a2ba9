using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AdysTech.CredentialManager;
using Microsoft.Office.Core;
using MileNor.Core.Hudl;
using MileNor.Servers;
using Newtonsoft.Json.Linq;
using OfficeHost;
using Xunit;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace MileNor.Tests.Older
{
    public class HudlJobTests
    {
        /// <summary>What the coach's Hudl team holds on the server stand-in: a playbook folder, and uploads allowed.</summary>
        internal static void FillTeam(string hostKey, string folderJson)
        {
            var web = new WebClient { BaseAddress = HostServer.DevHosts[hostKey] };
            string Post(string route, JToken body) { web.Headers[HttpRequestHeader.ContentType] = "application/json"; return web.UploadString(route, body.ToString()); }
            var signIn = JObject.Parse(Post("auth/login", new JObject { ["email"] = "coach@example.org" }));
            web.Headers["x-ident-cookie"] = (string)signIn["token"];
            var team = (string)signIn["teamId"];
            Post("folders/" + team, JObject.Parse(folderJson));
            Post("lookups/" + team, new JObject { ["id"] = "uploadconfig", ["supportsUpload"] = true });
            foreach (var lookup in new[] { "columns", "columnsets", "angles" }) Post("lookups/" + team + "/" + lookup, new JArray());
        }

        // B14 Upload Playbook and View Jobs: signed in with the saved Hudl credentials, the playbook goes to the
        // folder chosen in the Hudl panel: each slide's picture is uploaded and a playlist job is created, which
        // View Jobs lists. Without a playlist name the dialog does not let it upload.
        [Fact]
        public void PlaybookUploadedToTheChosenFolderIsListedInViewJobs()
        {
            using (var server = new HostServer())
            using (var older = new OlderJobs(new PowerPointApp(), "Hudl"))
            {
                server.Start("Hudl");
                FillTeam("Hudl", "{ id: 'f7', name: 'Offense' }");
                var presentation = ((PPT.Application)older.Host.App.Application).ActivePresentation;
                for (int i = 1; i <= 2; i++)
                    presentation.Slides.Add(i, PPT.PpSlideLayout.ppLayoutBlank).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = "Play " + i;
                    presentation.Slides[1].Shapes[1].Select();
                CredentialManager.SaveCredentials("JALRITEC.Hudl", new NetworkCredential("coach@example.org", "secret"));
                try
                {
                    older.Click("adxRibbonButtonHudlPanel");
                    var folders = (TreeView)OlderJobs.All(older.Host.Window).Single(c => c.Name == "tvFolders" && c.FindForm()?.GetType().Name == "HudlPanel");
                    folders.SelectedNode = folders.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Offense");

                    bool uploadWithoutName = true;
                    older.Answer = form =>
                    {
                        if (!(form.Controls.Find("btnUpload", true).FirstOrDefault() is Button upload)) return false;
                        var name = OlderJobs.All(form).OfType<TextBox>().First();
                        OlderJobs.All(form).OfType<TextBox>().ElementAt(1).Text = "coach@example.org";
                        name.Text = "";
                        uploadWithoutName = upload.Enabled;
                        name.Text = "Week 1";
                        upload.PerformClick();
                        return true;
                    };
                    older.Click("adxRibbonButtonHudlUploadPlaybook");
                    older.Answer = form => false;
                    older.Click("adxRibbonButtonHudlViewJobs");

                    Assert.False(uploadWithoutName);
                    older.AssertShown($"Uploaded {presentation.Slides.Count} Play Playlist - {presentation.Slides.Count} Slide Image(s)");
                    older.AssertShown("to Folder Offense");
                    older.AssertShown("Hudl Upload Jobs");
                    Assert.Equal("Week 1", HudlAPIService.GetJobs().Single().Name);
                }
                finally
                {
                    CredentialManager.RemoveCredentials("JALRITEC.Hudl");
                }
            }
        }
    }
}
