using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.LearnToWin;
using MileNor.Core.Models;
using MileNor.Forms;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Servers;
using OfficeHost;
using Xunit;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using VisioApplication = Microsoft.Office.Interop.Visio.Application;

namespace MileNor.Tests.Older
{
    /// <summary>
    /// The older add-in's extension tabs (B9-B13), in the add-in as the host example starts it. Each tab stays hidden
    /// behind its licence extension (the licence server's stand-in refuses), so each test runs the tab's handler, or
    /// what it runs, through the module's controllers.
    /// </summary>
    public class ExtensionsJobTests
    {
        private static HostApp App(string hostName) => hostName == "visio" ? new VisioApp() : new PowerPointApp();

        // B9: StatusPro's Export asks for its folder, keeps it in the settings, turns the plays into SVG pages and hands
        // them to the play parser, which reads SVG with WPF: under Mono the export stops there, with its error.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void StatusProExportTurnsThePlaysIntoSvgPagesForTheParser(string hostName)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-sp-" + Guid.NewGuid().ToString("N"))).FullName;
            var saved = Settings.Default.StatusProExportFolder;
            using (var jobs = new OlderJobs(App(hostName)))
            try
            {
                Assert.Throws<InvalidOperationException>(() => jobs.Host.Click("adxRibbonButtonStatusProExport"));
                if (jobs.Host.App.Application is VisioApplication visio)
                    visio.ActiveDocument.SaveAs(Path.Combine(folder, "Plays.vsdx"));
                jobs.Answer = form =>
                {
                    if (!(form is PlayParserSettings settings)) return false;
                    settings.ExportFolder = folder;
                    ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                    return true;
                };
                var errors = new List<Exception>();
                jobs.Module.OnError += e => errors.Add(e.ADXError);

                jobs.Click("adxRibbonButtonStatusProExport");

                Assert.Equal(folder, Settings.Default.StatusProExportFolder);
                Assert.Contains("PresentationFramework", errors.Single().Message);
                Assert.Contains("ExportToStatusPro", errors.Single().StackTrace);
            }
            finally
            {
                Settings.Default.StatusProExportFolder = saved;
                Directory.Delete(folder, true);
            }
        }

        // B10: JALRITEC's Flip turns the active slide's or page's drawing over: a shape on the left goes to the right; the
        // LANTATRA import settings keep the data file's column mappings that their dialog gives.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void JalritecFlipMirrorsTheDrawing(string hostName)
        {
            using (var jobs = new OlderJobs(App(hostName)))
            {
                if (jobs.Host.App.Application is Application app)
                {
                    var box = app.ActivePresentation.Slides[1].Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 20, 50, 30);
                    jobs.Click("adxRibbonButtonJALRITECExtensionsFlip");
                    Assert.Equal(app.ActivePresentation.PageSetup.SlideWidth - 60, box.Left, 1);
                }
                else
                {
                    var page = ((VisioApplication)jobs.Host.App.Application).ActivePage;
                    var box = page.DrawRectangle(0.5, 1, 1.5, 2);
                    jobs.Click("adxRibbonButtonJALRITECExtensionsFlip");
                    Assert.Equal(page.PageSheet.CellsU["PageWidth"].ResultIU - 1, box.CellsU["PinX"].ResultIU, 2);
                }

                jobs.Answer = form =>
                {
                    if (!(form is ThunderCloudLANTATRAMappings)) return false;
                    ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                    return true;
                };
                jobs.Click("adxRibbonButtonLANTATRAImportSettings");
                Assert.Contains("lantatra.lantatra_playid", Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings.Values);
            }
        }

        // B10: JALRITEC's Flip in PowerPoint keeps a route glued to its player, at the same connection site.
        [Fact]
        public void JalritecFlipKeepsConnectorsGlued()
        {
            using (var jobs = new OlderJobs(App("powerpoint")))
            {
                var shapes = ((Application)jobs.Host.App.Application).ActivePresentation.Slides[1].Shapes;
                var player = shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 100, 20, 20);
                var route = shapes.AddLine(120, 110, 300, 110);
                route.ConnectorFormat.BeginConnect(player, 3);

                jobs.Click("adxRibbonButtonJALRITECExtensionsFlip");

                Assert.Equal((player, 3), (route.ConnectorFormat.BeginConnectedShape, route.ConnectorFormat.BeginConnectionSite));
            }
        }

        // B10: with a line selected, JALRITEC's Swap Ends, View Ends, Flip and Settings are enabled, as Go Army Edge's are.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void JalritecEditButtonsAreEnabledOnASelectedLine(string hostName)
        {
            using (var jobs = new OlderJobs(App(hostName)))
            {
                if (jobs.Host.App.Application is Application app)
                    app.ActivePresentation.Slides[1].Shapes.AddLine(10, 20, 110, 20).Select();
                else
                {
                    var visio = (VisioApplication)jobs.Host.App.Application;
                    visio.ActiveWindow.Select(visio.ActivePage.DrawLine(1, 1, 3, 1), (short)Microsoft.Office.Interop.Visio.VisSelectArgs.visSelect);
                }

                Assert.True(jobs.Module.PlayController.LineSelected);
                foreach (var name in new[] { "SwapEnds", "ViewEnds", "Flip", "Settings" })
                    Assert.True(jobs.Control<AddinExpress.MSO.ADXRibbonButton>("adxRibbonButtonJALRITECExtensions" + name).Enabled, name);
            }
        }

        // B10: JALRITEC's View 3D on a new install (no play or parser settings saved) parses the play with the export
        // dialog's defaults and hands it to the viewer's parser, which reads SVG with WPF: under Mono it stops there.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void JalritecView3DParsesThePlayWithDefaultSettings(string hostName)
        {
            var saved = (Settings.Default.PlaySettings, Settings.Default.ParserSettings);
            Settings.Default.PlaySettings = null;
            Settings.Default.ParserSettings = null;
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-3d-" + Guid.NewGuid().ToString("N"))).FullName;
            using (var jobs = new OlderJobs(App(hostName)))
            try
            {
                // Visio's export reads the saved drawing.
                if (jobs.Host.App.Application is VisioApplication visio)
                    visio.ActiveDocument.SaveAs(Path.Combine(folder, "Plays.vsdx"));
                var errors = new List<Exception>();
                jobs.Module.OnError += e => errors.Add(e.ADXError);

                jobs.Click("adxRibbonButtonJALRITECExtensionsView3D");

                Assert.True(errors.Count == 1 && errors[0].Message.Contains("Presentation"), string.Join("\n", errors));
                Assert.Contains("ExportTo3DViewer", errors.Single().StackTrace);
            }
            finally
            {
                (Settings.Default.PlaySettings, Settings.Default.ParserSettings) = saved;
                Directory.Delete(folder, true);
            }
        }

        // B10: LANTATRA's Import first says when its import settings are not set up; set up, the play files picked go
        // to the play cards that draw them into the settings' save folder (a play card holds a WPF transform: under Mono
        // the import stops there).
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void LantatraImportDrawsThePlayFilesIntoTheSaveFolder(string hostName)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-lt-" + Guid.NewGuid().ToString("N"))).FullName;
            System.IO.File.WriteAllText(Path.Combine(folder, "Trips.svg"), "<svg xmlns='http://www.w3.org/2000/svg' width='100' height='50'><rect x='10' y='10' width='5' height='5'/></svg>");
            var lantatra = Settings.Default.LANTATRASettings;
            var saved = (lantatra.SaveFilesFolder, lantatra.PlayDiagramSettings, lantatra.SelectedPlayDiagramSetting);
            using (var jobs = new OlderJobs(App(hostName)))
            try
            {
                lantatra.PlayDiagramSettings = new List<PlayDiagramSettings>();
                jobs.Click("adxRibbonGroupJALRITECExtensionsLANTATRA");
                jobs.AssertShown("Please setup your Import Settings");

                lantatra.SaveFilesFolder = folder;
                lantatra.PlayDiagramSettings = new List<PlayDiagramSettings> { new PlayDiagramSettings { Name = "Scout", RenderSettings = new[] { new RenderSettings { PlayElement = PlayElement.OLine } } } };
                lantatra.SelectedPlayDiagramSetting = "Scout";
                jobs.Answer = form =>
                {
                    if (form.GetType().Name != "DialogForm") return false;
                    var name = form.Controls.OfType<ComboBox>().ElementAt(1);
                    var open = form.Controls.OfType<Button>().Single(b => b.Text == "Open");
                    name.Text = folder;
                    open.PerformClick();
                    name.Text = "Trips.svg";
                    open.PerformClick();
                    return true;
                };
                var errors = new List<Exception>();
                jobs.Module.OnError += e => errors.Add(e.ADXError);

                jobs.Click("adxRibbonGroupJALRITECExtensionsLANTATRA");

                Assert.Contains("PresentationCore", errors.Single().Message);
                Assert.Contains("ImportFiles", errors.Single().StackTrace);
            }
            finally
            {
                (lantatra.SaveFilesFolder, lantatra.PlayDiagramSettings, lantatra.SelectedPlayDiagramSetting) = saved;
                Directory.Delete(folder, true);
            }
        }

        // B11: LearnToWin's Export uploads a picture of each slide or page into the folder picked in its dialog (the
        // coach signed in; the registered settings' LearnToWinAPIHost points the add-in at the server stand-in).
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void LearnToWinExportUploadsThePlaysIntoTheChosenFolder(string hostName)
        {
            var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/coach/";
            using (var server = new HostServer())
            using (var jobs = new OlderJobs(App(hostName)))
            {
                server.Start("LearnToWin", url);
                var settings = (AddInSettings)MileNor.Core.ServiceRegistry.SettingsService.Default;
                var saved = settings.LearnToWinAPIHost;
                settings.LearnToWinAPIHost = url.TrimEnd('/');
                try
                {
                    Assert.True(LearnToWinAPIService.Login("coach@example.org", "secret"));
                    var id = LearnToWinAPIService.AddFolder("Week 1", new List<int>());
                    string name;
                    if (jobs.Host.App.Application is Application app)
                    {
                        app.ActivePresentation.Slides[1].Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 100, 40, 40).Select();
                        name = app.ActivePresentation.FullName;
                    }
                    else
                    {
                        var visio = (VisioApplication)jobs.Host.App.Application;
                        visio.ActivePage.DrawOval(1, 1, 1.5, 1.5);
                        name = visio.ActiveDocument.Name;
                    }

                    jobs.Answer = form =>
                    {
                        if (!(form is Learn2WinSettings)) return false;
                        var folders = (ListBox)form.Controls.Find("lbFolders", true).Single();
                        folders.SelectedItem = folders.Items.Cast<Folder>().Single(f => f.Id == id);
                        ((Button)form.Controls.Find("btnOK", true).Single()).PerformClick();
                        return true;
                    };

                    jobs.Click("adxRibbonButtonLearnToWinExport");

                    Assert.Equal(Path.GetFileNameWithoutExtension(name) + "-01.png", LearnToWinAPIService.GetFilesForFolder(id).Single().Title);
                }
                finally
                {
                    settings.LearnToWinAPIHost = saved;
                }
            }
        }

        // B12: PlayMaker Pro's Export puts the plays that its import wrote (reading the .fbd file needs WPF) into the
        // slots of the chosen page template (each slot's frame grouped with the play's picture), in a new presentation,
        // and removes the import folder. The controller checks the licence extension itself: this runs what follows.
        [Fact]
        public void PlayMakerProExportFillsTheTemplatesSlotsWithThePlays()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pmp-" + Guid.NewGuid().ToString("N"))).FullName;
            using (var jobs = new OlderJobs(new PowerPointApp()))
            try
            {
                var app = (Application)jobs.Host.App.Application;
                var template = app.Presentations.Add(MsoTriState.msoFalse);
                var slot = template.Slides.Add(1, PpSlideLayout.ppLayoutBlank).Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 200, 150);
                slot.Tags.Add("User.MileNorType", "Drawing");
                slot.Tags.Add("User.MileNorValue", "1");
                template.SaveAs(Path.Combine(root, "One Play.pptx"));
                template.Close();
                var exportPath = Directory.CreateDirectory(Path.Combine(root, "Import", "Page 1")).Parent.FullName;
                var play = app.Presentations.Add(MsoTriState.msoFalse);
                play.Slides.Add(1, PpSlideLayout.ppLayoutBlank).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = "Trips Right";
                play.SaveAs(Path.Combine(exportPath, "Page 1", "Page 1 - Play 1.pptx"));
                play.Close();

                typeof(PMPImportController).GetMethod("TransferToTemplate", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(jobs.Module.PMPImportController, new object[] { Path.Combine(root, "One Play.pptx"), exportPath, jobs.Module.FillOptions, false });

                var filled = app.ActivePresentation.Slides[1].Shapes[1];
                Assert.Equal(MsoShapeType.msoGroup, filled.Type);
                Assert.Contains(filled.GroupItems.Cast<Shape>(), s => s.Type == MsoShapeType.msoPicture);
                Assert.False(Directory.Exists(exportPath));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        // B13: Go Army Edge's Drill Notes are kept on the active slide or page and read back from it.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void GoArmyEdgeDrillNotesAreKeptOnThePlay(string hostName)
        {
            using (var jobs = new OlderJobs(App(hostName)))
            {
                jobs.Module.PlayController.SetGAEDrillSettings(new List<GAEDrillNote> { new GAEDrillNote { Title = "Trips Right", Note = "Stalk block" } });

                var note = jobs.Module.PlayController.GetGAEDrillSettings().Single();
                Assert.Equal("Trips Right", note.Title);
                Assert.Equal("Stalk block", note.Note);
            }
        }
    }
}
