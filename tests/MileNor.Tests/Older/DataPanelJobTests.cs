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

namespace MileNor.Tests.Older
{
    public class DataPanelJobTests
    {
        // B8 Data panels and boxes: the Catapult panel signs in and lists the sides of the ball that Catapult holds,
        // and closes on a second click; in the template editor a box added and selected takes the group number,
        // the data source typed as its type and that source's heading, and Clear takes them off.
        [Fact]
        public void CatapultPanelListsItsDataAndABoxTakesAHudlHeading()
        {
            using (var server = new HostServer())
            using (var older = new OlderJobs(new PowerPointApp(), "Catapult"))
            {
                server.Start("Catapult");
                var web = new WebClient { BaseAddress = HostServer.DevHosts["Catapult"] };
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                web.Headers["Authorization"] = "Bearer " + JObject.Parse(web.UploadString("auth/login", "{ email: 'coach@example.org' }"))["token"];
                web.UploadString("sobs", "{ name: 'Offense' }");
                CredentialManager.SaveCredentials("JALRITEC.ThunderCloud", new NetworkCredential("coach@example.org", "secret"));
                try
                {
                    older.Click("adxRibbonButtonCatapultPanel");
                    var panel = OlderJobs.All(older.Host.Window).Single(c => c.GetType().Name == "CatapultPanel");
                    Assert.True(panel.Visible);
                    Assert.Equal("Offense", ((MileNor.Core.Models.PlayVideoData.SideOfBall)OlderJobs.All(panel).OfType<ComboBox>().Single().Items[0]).Name);
                    older.Click("adxRibbonButtonCatapultPanel");
                    Assert.False(panel.Visible);
                }
                finally
                {
                    CredentialManager.RemoveCredentials("JALRITEC.ThunderCloud");
                }

                var slide = ((PPT.Application)older.Host.App.Application).ActivePresentation.Slides[1];
                older.Click("adxRibbonButtonAddContainer");
                var box = slide.Shapes[slide.Shapes.Count];
                Assert.False(older.Control<ADXRibbonButton>("adxRibbonButtonApply").Enabled);
                box.Select();
                Assert.True(older.Control<ADXRibbonButton>("adxRibbonButtonApply").Enabled);
                older.Control<ADXRibbonEditBox>("adxRibbonEditBoxGroupNo").Change("3");
                older.Control<ADXRibbonComboBox>("adxRibbonComboBoxType").Change("Hudl");
                var headings = older.Control<ADXRibbonComboBox>("adxRibbonComboBoxHudlHeadings");
                Assert.True(headings.Visible && !older.Control<ADXRibbonComboBox>("adxRibbonComboBoxCatapultHeadings").Visible);
                headings.Change("Down");
                older.Click("adxRibbonButtonApply");

                Assert.Equal("HudlDown", box.Tags["User.MileNorType"]);
                Assert.Equal("3", box.Tags["User.MileNorValue"]);
                Assert.Equal("Down:3", box.TextFrame.TextRange.Text);
                older.Click("adxRibbonButtonClear");
                Assert.Equal("", box.Tags["User.MileNorType"]);
            }
        }
    }
}
