/*
 * Drives the older add-in in PowerPoint or Visio through its data panel and template boxes. A
 * local Catapult server is started and seeded over its JSON API, using the bearer token from its
 * login. Credentials are then stored so the add-in's Catapult panel can sign in, and the panel is
 * toggled open and shut. Next a box is added, tagged through the ribbon's edit and combo boxes,
 * read back through the template controller and cleared. Two lambdas hide the host differences so
 * the checks run the same in both hosts.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AddinExpress.MSO;
using AdysTech.CredentialManager;
using MileNor.Servers;
using Newtonsoft.Json.Linq;
using OfficeHost;
using Xunit;
using PPT = Microsoft.Office.Interop.PowerPoint;
using VIO = Microsoft.Office.Interop.Visio;

namespace MileNor.Tests.Older
{
    public class DataPanelJobTests
    {
        // B8 Data panels and boxes: the Catapult panel signs in and lists the sides of the ball that Catapult holds,
        // and closes on a second click; in the template editor a box added and selected takes the group number,
        // the data source typed as its type and that source's heading, and Clear takes them off.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void CatapultPanelListsItsDataAndABoxTakesAHudlHeading(string hostName)
        {
            using (var server = new HostServer())
            using (var older = new OlderJobs(hostName == "visio" ? new VisioApp() : new PowerPointApp(), "Catapult"))
            {
                server.Start("Catapult");
                var web = new WebClient { BaseAddress = HostServer.DevHosts["Catapult"] };
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The token returned by the login is sent on every later request from this client,
                // including the seeding post below.
                web.Headers["Authorization"] = "Bearer " + JObject.Parse(web.UploadString("auth/login", "{ email: 'coach@example.org' }"))["token"];
                // Seeds one side of ball, so the panel's only combo box should show "Offense" as
                // its first item.
                web.UploadString("sobs", "{ name: 'Offense' }");
                // Removed again in the finally below, so the stored sign-in does not outlive this
                // test even if an assertion fails.
                CredentialManager.SaveCredentials("JALRITEC.ThunderCloud", new NetworkCredential("coach@example.org", "secret"));
                try
                {
                    older.Click("adxRibbonButtonCatapultPanel");
                    // Found by type name; Single fails if no panel control, or more than one, is
                    // open.
                    var panel = older.Controls.Single(c => c.GetType().Name == "CatapultPanel");
                    Assert.True(panel.Visible);
                    Assert.Equal("Offense", ((MileNor.Core.Models.PlayVideoData.SideOfBall)OlderJobs.All(panel).OfType<ComboBox>().Single().Items[0]).Name);
                    // A second click on the same button hides the panel rather than opening
                    // another.
                    older.Click("adxRibbonButtonCatapultPanel");
                    Assert.False(panel.Visible);
                }
                finally
                {
                    CredentialManager.RemoveCredentials("JALRITEC.ThunderCloud");
                }

                // These capture the new box per host: reading its text and selecting it.
                Func<string> text;
                Action select;
                if (older.Host.App.Application is PPT.Application powerPoint)
                {
                    var shapes = powerPoint.ActivePresentation.Slides[1].Shapes;
                    older.Click("adxRibbonButtonAddContainer");
                    // The box just added is taken as the last shape in the slide's collection.
                    var box = shapes[shapes.Count];
                    (text, select) = (() => box.TextFrame.TextRange.Text, () => box.Select());
                }
                else
                {
                    var visio = (VIO.Application)older.Host.App.Application;
                    older.Click("adxRibbonButtonAddContainer");
                    var box = visio.ActivePage.Shapes[visio.ActivePage.Shapes.Count];
                    (text, select) = (() => box.Text, () => visio.ActiveWindow.Select(box, (short)VIO.VisSelectArgs.visSelect));
                }
                // Apply stays disabled until a box is selected.
                Assert.False(older.Control<ADXRibbonButton>("adxRibbonButtonApply").Enabled);
                select();
                Assert.True(older.Control<ADXRibbonButton>("adxRibbonButtonApply").Enabled);
                older.Control<ADXRibbonEditBox>("adxRibbonEditBoxGroupNo").Change("3");
                older.Control<ADXRibbonComboBox>("adxRibbonComboBoxType").Change("Hudl");
                var headings = older.Control<ADXRibbonComboBox>("adxRibbonComboBoxHudlHeadings");
                // Choosing the type "Hudl" shows the Hudl headings list and keeps Catapult's
                // hidden.
                Assert.True(headings.Visible && !older.Control<ADXRibbonComboBox>("adxRibbonComboBoxCatapultHeadings").Visible);
                headings.Change("Down");
                older.Click("adxRibbonButtonApply");

                // The box's tags, as the template editor reads them back.
                var template = older.Module.TemplateController;
                Assert.Equal(new[] { "Hudl", "Down", "3" }, new[] { template.ActiveType, template.ActiveTypePlayInfo, template.ActiveGroupNo });
                // Applying writes heading and group number into the box's text, here "Down" and
                // "3" giving "Down:3".
                Assert.Equal("Down:3", text());
                older.Click("adxRibbonButtonClear");
                // Passes whether Clear leaves the type null or empty.
                Assert.True(string.IsNullOrEmpty(template.ActiveType));
            }
        }
    }
}
