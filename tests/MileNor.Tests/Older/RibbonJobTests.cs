using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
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
        private static HostApp App(string hostName) => hostName == "visio" ? (HostApp)new VisioApp() : new PowerPointApp();

        /// <summary>Mono's folder dialog (a CommonDialog's form) answered with the folder, as the user picks it.</summary>
        private static bool PickFolder(Form form, string folder)
        {
            if (!(form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) is FolderBrowserDialog dialog)) return false;
            dialog.SelectedPath = folder;
            form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            return true;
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
            var saved = (Settings.Default.TemplatePathPowerPoint, Settings.Default.TemplatePathVisio);
            using (var jobs = new OlderJobs(App(hostName)))
            try
            {
                jobs.Answer = form => PickFolder(form, folder);

                jobs.Control<ADXRibbonDialogBoxLauncher>("adxRibbonDialogBoxLauncherTemplate").Click();

                Assert.Equal(folder, hostName == "visio" ? Settings.Default.TemplatePathVisio : Settings.Default.TemplatePathPowerPoint);
                Assert.Equal("Trips", jobs.Control<ADXRibbonGallery>("adxRibbonGalleryTemplate").Items.Single().Caption);
            }
            finally
            {
                (Settings.Default.TemplatePathPowerPoint, Settings.Default.TemplatePathVisio) = saved;
                Settings.Default.Save();
                Directory.Delete(folder, true);
            }
        }
    }
}
