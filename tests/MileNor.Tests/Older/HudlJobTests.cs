using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AdysTech.CredentialManager;
using MileNor.Core.Hudl;
using MileNor.Servers;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Older
{
    public class HudlJobTests
    {
        // B14 Upload Playbook and View Jobs, in both hosts: signed in with the saved Hudl credentials, the playbook goes to
        // the folder chosen in the Hudl panel: each page's picture is uploaded and a playlist job is created, which
        // View Jobs lists. Without a playlist name the dialog does not let it upload; with no partner video in the
        // playbook, Prepare and Present says so.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void PlaybookUploadedToTheChosenFolderIsListedInViewJobs(string hostName)
        {
            using (var server = new HostServer())
            using (var older = new OlderJobs(hostName == "visio" ? new VisioApp() : new PowerPointApp(), "Hudl"))
            {
                server.Start("Hudl");
                OlderJobs.FillTeam("Hudl", team => "folders/" + team, "{ id: 'f7', name: 'Offense' }");
                var pages = older.AddPlays("Play 1", "Play 2");
                CredentialManager.SaveCredentials("JALRITEC.Hudl", new NetworkCredential("coach@example.org", "secret"));
                try
                {
                    older.Click("adxRibbonButtonHudlPanel");
                    var folders = older.Folders("HudlPanel");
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
                    older.Click("adxRibbonButtonHudlPresent");

                    Assert.False(uploadWithoutName);
                    older.AssertShown($"Uploaded {pages} Play Playlist - {pages} Slide Image(s)");
                    older.AssertShown("to Folder Offense");
                    older.AssertShown("Hudl Upload Jobs");
                    // Prepare and Present: the playbook's plays hold no partner video.
                    older.AssertShown("The file does not contain videos for download");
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
