using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using MileNor.Core.Forms;
using OfficeHost;
using Xunit;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace MileNor.Tests.Older
{
    /// <summary>
    /// Jobs B1-B6 of the older add-in, started as the host example starts it. The licence server's stand-in
    /// refuses, so the add-in keeps its panels and tabs closed (its Enabled); each job is run from behind that
    /// check by firing its ribbon control's handler.
    /// </summary>
    public class OlderPlaybookJobTests
    {
        /// <summary>The started host, the add-in's module, a scratch folder and the messages its modal boxes showed.</summary>
        private sealed class Older : IDisposable
        {
            public readonly Host Host;
            public readonly MileNor.AddinModule Module;
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "older-" + Guid.NewGuid().ToString("N"));
            public readonly List<string> Messages = new List<string>();

            public Older(HostApp app)
            {
                Directory.CreateDirectory(Folder);
                Application.Idle += CloseMessages;
                Host = Host.Start(app, typeof(MileNor.AddinModule));
                Module = (MileNor.AddinModule)Host.Module;
                Assert.Empty(Host.Errors);
            }

            public T Control<T>(string field) where T : class => (T)OlderAddinStartTests.Field(Module, field);

            /// <summary>The ribbon control's handler, as a click runs it.</summary>
            public void Click(string field) => Control<ADXRibbonButton>(field).Click();

            private void CloseMessages(object sender, EventArgs e)
            {
                // The add-in's message form, and Mono's message box (its text in its msgbox_text field).
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f is MessageViewForm || f.GetType().Name == "MessageBoxForm")).ToList())
                {
                    var text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(form);
                    Messages.Add(text as string ?? string.Join(" ", OlderAddinStartTests.All(form).Select(c => c.Text)));
                    form.Close();
                }
            }

            public void Dispose()
            {
                Host.Shutdown();
                Host.Window.Dispose();
                Application.Idle -= CloseMessages;
                try { Directory.Delete(Folder, true); } catch (IOException) { }
            }
        }

        private static bool Shown(Older older, string panel) =>
            Application.OpenForms.Cast<Form>().Concat(OlderAddinStartTests.All(older.Host.Window).OfType<Form>())
                .Any(f => f.Visible && (f.GetType().Name == panel || OlderAddinStartTests.All(f).Any(c => c.Visible && c.GetType().Name == panel)));

        // B1 Start and panels: Toggle Panel shows the main panel and tab, Template Editor swaps them for the
        // template panel and tab, Play Editor shows the shapes panel.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void B1_TogglePanelTemplateAndPlayEditor_ShowTheirPanels(string hostName)
        {
            using (var older = new Older(hostName == "visio" ? (HostApp)new VisioApp() : new PowerPointApp()))
            {
                older.Click("adxRibbonButtonToggle");
                Assert.True(older.Control<ADXRibbonTab>("adxRibbonTabMain").Visible);
                Assert.True(Shown(older, "MainPanel"));

                older.Click("adxRibbonButtonTemplate");
                Assert.False(older.Control<ADXRibbonTab>("adxRibbonTabMain").Visible);
                Assert.True(older.Control<ADXRibbonTab>("adxRibbonTabTemplate").Visible);
                Assert.False(Shown(older, "MainPanel"));
                Assert.True(Shown(older, "TemplatePanel"));

                older.Click("adxRibbonButtonPlayEditor");
                Assert.True(Shown(older, "ShapesPanel"));
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
            }
        }

        // B2 Licence notices: Licensing (offered to the unlicensed copy) asks the licence server, whose stand-in
        // refuses, and says so; the expiry notice shows the licence's message; Hide Me hides itself.
        [Fact]
        public void B2_LicensingExpireHideMe_ShowTheirNotices()
        {
            using (var server = new MileNor.Servers.HostServer())
            using (var older = new Older(new PowerPointApp()))
            {
                server.Start("Application");
                Settings.Default.CloudEnvironment = "Dev";
                older.Host.Click("adxRibbonButtonLicensing");
                older.Click("adxRibbonButtonExpire");
                older.Click("adxRibbonButtonHideMe");

                Assert.Equal(2, older.Messages.Count);
                Assert.Contains("localhost:7207/api/accounts/user failed (403", older.Messages[0]);
                Assert.Equal(MileNor.Core.ServiceRegistry.LicensingService.LicenseMessage, older.Messages[1]);
                Assert.False(older.Control<ADXRibbonButton>("adxRibbonButtonHideMe").Visible);
                Assert.False(older.Control<ADXRibbonButton>("adxRibbonButtonToggle").Enabled);
            }
        }

        /// <summary>
        /// A template made with the add-in's template editor (a drawing box and its count box) saved into the
        /// template folder and picked in the gallery; and play drawings (a line and a player) saved into a play folder.
        /// </summary>
        private static PPT.Application Fill(Older older)
        {
            var app = (PPT.Application)older.Host.App.Application;
            var template = app.ActivePresentation.Slides[1];
            foreach (var type in new[] { "Drawing", "Count" })
            {
                older.Module.TemplateController.AddContainer();
                template.Shapes[template.Shapes.Count].Select();
                older.Module.TemplateController.SelectionChanged(app.ActiveWindow.Selection);
                older.Module.TemplateController.Apply("1", type, "");
            }
            app.ActivePresentation.SaveCopyAs(Path.Combine(older.Folder, "Scout.pptx"));
            older.Module.TemplateController.TemplateFolder = older.Folder;
            older.Control<ADXRibbonGallery>("adxRibbonGalleryTemplate").Select(0);
            return app;
        }

        private static string Play(PPT.Application app, string folder, string name)
        {
            var play = app.Presentations.Add(Microsoft.Office.Core.MsoTriState.msoFalse);
            var slide = play.Slides.Add(1, PPT.PpSlideLayout.ppLayoutBlank);
            slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeOval, 100, 300, 20, 20).Name = "X";
            slide.Shapes.AddLine(110, 300, 110, 100).Name = "Route";
            var file = Path.Combine(folder, name + ".pptx");
            play.SaveAs(file);
            play.Close();
            return file;
        }

        // B3 Templates in PowerPoint: a template made with the add-in's template editor is picked in the gallery and
        // added as a new slide, its count box numbered from the start number.
        [Fact]
        public void B3_AddTemplate_AddsTheGalleryTemplateAsANumberedSlide()
        {
            using (var older = new Older(new PowerPointApp()))
            {
                var app = Fill(older);
                older.Click("adxRibbonButtonAddTemplate");
                older.Module.PlaybookController.AddPlayToNextEmptySlot(new MileNor.Core.Helpers.FileHelper(Play(app, older.Folder, "Trips Right")));
                older.Control<ADXRibbonEditBox>("adxRibbonEditBoxStartNumber").Change("5");

                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
                var slide = app.ActivePresentation.Slides[2];
                Assert.Equal(2, app.ActivePresentation.Slides.Count);
                Assert.Equal("5", slide.Shapes["Rectangle 6"].TextFrame.TextRange.Text);
                // The play's drawing is pasted as a picture grouped with its slot's box.
                Assert.Equal(Microsoft.Office.Core.MsoShapeType.msoGroup, slide.Shapes["Rectangle 5"].Type);
            }
        }
    }
}
