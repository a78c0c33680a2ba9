using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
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
        /// <summary>The older add-in started as OlderJobs starts it, with a scratch folder; a file dialog it opens is answered with FileAnswer.</summary>
        private sealed class Older : IDisposable
        {
            private readonly OlderJobs jobs;
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "older-" + Guid.NewGuid().ToString("N"));
            /// <summary>The file that the next file dialog is answered with (as chosen there, with OK).</summary>
            public string FileAnswer;

            public Older(HostApp app, params string[] devHosts)
            {
                Directory.CreateDirectory(Folder);
                jobs = new OlderJobs(app, devHosts) { Answer = AnswerFile };
            }

            public OlderJobs Jobs => jobs;
            public Host Host => jobs.Host;
            public MileNor.AddinModule Module => jobs.Module;
            /// <summary>The texts of the modal forms and messages it showed.</summary>
            public List<string> Messages => jobs.Shown;
            public T Control<T>(string field) where T : class => jobs.Control<T>(field);
            public void Click(string field) => jobs.Click(field);

            private bool AnswerFile(Form form)
            {
                const System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                if (!(form.GetType().GetField("owner", any)?.GetValue(form) is FileDialog dialog) || FileAnswer == null) return false;
                typeof(FileDialog).GetField("fileNames", any).SetValue(dialog, new[] { FileAnswer });
                typeof(FileDialog).GetField("disable_form_closed_event", any).SetValue(dialog, true);
                FileAnswer = null;
                form.DialogResult = DialogResult.OK;
                return true;
            }

            public void Dispose()
            {
                jobs.Dispose();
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
            using (var older = new Older(hostName == "visio" ? new VisioApp() : new PowerPointApp()))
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

        // B1 in Visio: after the Template Editor, Toggle Panel shows the main mode alone, in a window opened then too.
        [Fact]
        public void B1_TogglePanelAfterTemplate_OpensNewWindowsWithoutTheTemplatePanelInVisio()
        {
            using (var older = new Older(new VisioApp()))
            {
                var app = (Microsoft.Office.Interop.Visio.Application)older.Host.App.Application;
                older.Click("adxRibbonButtonTemplate");
                older.Click("adxRibbonButtonToggle");

                app.Documents.Add("");

                Assert.True(Shown(older, "MainPanel"));
                Assert.False(Shown(older, "TemplatePanel"));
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
                var environment = Settings.Default.CloudEnvironment;
                Settings.Default.CloudEnvironment = "Dev";
                try { older.Host.Click("adxRibbonButtonLicensing"); }
                finally { Settings.Default.CloudEnvironment = environment; }
                older.Click("adxRibbonButtonExpire");
                older.Click("adxRibbonButtonHideMe");

                Assert.Equal(2, older.Messages.Count);
                Assert.Contains(new Uri(MileNor.Servers.HostServer.DevHosts["Application"]).Authority + "/api/accounts/user failed (403", older.Messages[0]);
                Assert.Contains(MileNor.Core.ServiceRegistry.LicensingService.LicenseMessage, older.Messages[1]);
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

        /// <summary>
        /// In Visio: a template of the add-in's containers (a drawing box and its count box) saved into the template
        /// folder and picked in the gallery; and a play drawing (a player below its route, with the play data given) saved beside it.
        /// </summary>
        private static string FillVisio(OlderJobs older, string folder, Dictionary<string, string> playData = null)
        {
            var app = (Microsoft.Office.Interop.Visio.Application)older.Host.App.Application;
            var template = app.Documents.Add("");
            foreach (var type in new[] { "Drawing", "Count" })
            {
                older.Module.TemplateController.AddContainer();
                app.ActiveWindow.DeselectAll();
                app.ActiveWindow.Select(app.ActivePage.Shapes[app.ActivePage.Shapes.Count], (short)Microsoft.Office.Interop.Visio.VisSelectArgs.visSelect);
                older.Module.TemplateController.SelectionChanged(app.ActiveWindow);
                older.Module.TemplateController.Apply("1", type, "");
            }
            template.SaveAs(Path.Combine(folder, "Scout.vsdx"));
            template.Close();
            var play = app.Documents.Add("");
            play.Pages[1].DrawOval(1, 1, 1.5, 1.5);
            play.Pages[1].DrawLine(1.25, 1.5, 1.25, 4);
            if (playData != null) MileNor.Visio.Helpers.PlayHelper.SetPlayData(play.Pages[1], playData);
            var file = Path.Combine(folder, "Trips.vsdx");
            play.SaveAs(file);
            play.Close();
            older.Module.TemplateController.TemplateFolder = folder;
            app.ActiveWindow.DeselectAll();
            older.Control<ADXRibbonGallery>("adxRibbonGalleryTemplate").Select(0);
            return file;
        }

        /// <summary>In Visio: the template page added with the play drawing in its box, the box selected; the play's file.</summary>
        internal static string AddVisioPlay(OlderJobs older, string folder, Dictionary<string, string> playData = null)
        {
            var play = FillVisio(older, folder, playData);
            older.Click("adxRibbonButtonAddTemplate");
            older.Module.PlaybookController.AddPlayToNextEmptySlot(new MileNor.Core.Helpers.FileHelper(play));
            var window = ((Microsoft.Office.Interop.Visio.Application)older.Host.App.Application).ActiveWindow;
            window.Select(window.Page.Shapes[1], (short)Microsoft.Office.Interop.Visio.VisSelectArgs.visSelect);
            return play;
        }

        // B3 Templates in Visio: the template picked in the gallery is added as a new page.
        [Fact]
        public void B3_AddTemplate_AddsTheGalleryTemplateAsAPageInVisio()
        {
            using (var older = new Older(new VisioApp()))
            {
                var drawing = ((Microsoft.Office.Interop.Visio.Application)older.Host.App.Application).ActiveDocument;
                FillVisio(older.Jobs, older.Folder);
                older.Click("adxRibbonButtonAddTemplate");

                Assert.Equal(2, drawing.Pages.Count);
                var page = drawing.Pages[2];
                Assert.Equal(new[] { "Drawing", "Count" }, Enumerable.Range(1, page.Shapes.Count).Select(i => page.Shapes[i].get_CellsU("User.MileNorType").FormulaU.Trim('"')));
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
            }
        }

        // B5 in Visio: Flip Playbook draws every play again turned over: the player, below its route, ends above it.
        [Fact]
        public void B5_FlipPlaybook_TurnsEveryPlayOverInVisio()
        {
            using (var older = new Older(new VisioApp()))
            {
                var drawing = ((Microsoft.Office.Interop.Visio.Application)older.Host.App.Application).ActiveDocument;
                AddVisioPlay(older.Jobs, older.Folder);
                var page = drawing.Pages[2];
                double Height(string shape) => page.Shapes[shape].get_CellsU("PinY").ResultIU;
                Assert.True(Height("Sheet.1") < Height("Sheet.2"));

                older.Click("adxRibbonButtonFlipPlaybook");

                Assert.True(Height("Sheet.1") > Height("Sheet.2"));
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
            }
        }

        // B4 in Visio: Flip Drawing draws the selected play again turned over (the player, below its route, ends above
        // it); Edit opens the play's file.
        [Fact]
        public void B4_FlipDrawing_TurnsTheSelectedPlayOverInVisio()
        {
            using (var older = new Older(new VisioApp()))
            {
                var app = (Microsoft.Office.Interop.Visio.Application)older.Host.App.Application;
                AddVisioPlay(older.Jobs, older.Folder);
                var page = app.ActiveDocument.Pages[2];
                double Height(string shape) => page.Shapes[shape].get_CellsU("PinY").ResultIU;

                older.Click("adxRibbonButtonFlipDrawing");
                Assert.True(older.Module.PlaybookController.ActiveSlot.IsFlippedLos);
                Assert.True(Height("Sheet.1") > Height("Sheet.2"));

                older.Click("adxRibbonButtonEditPlay");
                Assert.Equal("Trips.vsdx", app.ActiveDocument.Name);
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
            }
        }

        // B3 in Visio: the start number, or with lettering the start letter, is kept with the drawing: after switching to
        // another drawing and back, the plays are numbered on from it.
        [Theory]
        [InlineData(false, "7", "7", "8")]
        [InlineData(true, "C", "3", "4")]
        public void B3_StartNumber_SurvivesSwitchingWindowsInVisio(bool useLettering, string start, string first, string second)
        {
            using (var older = new Older(new VisioApp()))
            {
                var app = (Microsoft.Office.Interop.Visio.Application)older.Host.App.Application;
                var playbook = app.ActiveWindow;
                var drawing = app.ActiveDocument;
                var play = AddVisioPlay(older.Jobs, older.Folder);
                if (useLettering) older.Control<ADXRibbonCheckBox>("adxRibbonCheckBoxUseLettering").Pressed = true;
                older.Control<ADXRibbonEditBox>("adxRibbonEditBoxStartNumber").Change(start);
                app.Documents.Add("").Pages[1].DrawRectangle(1, 1, 2, 2);
                app.ActiveWindow.SelectAll();
                playbook.Activate();
                playbook.Select(playbook.Page.Shapes[1], (short)Microsoft.Office.Interop.Visio.VisSelectArgs.visSelect);

                older.Click("adxRibbonButtonAddTemplate");
                older.Module.PlaybookController.AddPlayToNextEmptySlot(new MileNor.Core.Helpers.FileHelper(play));
                Assert.Equal(new[] { first, second }, new[] { 2, 3 }.Select(i => drawing.Pages[i].Shapes["Plain.2"].Text));
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
            }
        }

        // B3 with lettering: the start letter letters the plays, in PowerPoint as in Visio.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void B3_StartLetter_LettersThePlays(string hostName)
        {
            using (var older = new Older(hostName == "visio" ? (HostApp)new VisioApp() : new PowerPointApp()))
            {
                Func<string> counter;
                if (hostName == "visio")
                {
                    AddVisioPlay(older.Jobs, older.Folder);
                    var drawing = ((Microsoft.Office.Interop.Visio.Application)older.Host.App.Application).ActiveDocument;
                    counter = () => drawing.Pages[2].Shapes["Plain.2"].Text;
                }
                else
                {
                    var app = Fill(older);
                    older.Click("adxRibbonButtonAddTemplate");
                    older.Module.PlaybookController.AddPlayToNextEmptySlot(new MileNor.Core.Helpers.FileHelper(Play(app, older.Folder, "Trips Right")));
                    counter = () => app.ActivePresentation.Slides[2].Shapes["Rectangle 6"].TextFrame.TextRange.Text;
                }
                older.Control<ADXRibbonCheckBox>("adxRibbonCheckBoxUseLettering").Pressed = true;
                older.Control<ADXRibbonEditBox>("adxRibbonEditBoxStartNumber").Change("C");

                Assert.Equal("C", counter());
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
            }
        }

        // B3 in PowerPoint: a start letter is kept with the presentation as its number, so after switching to another
        // presentation and back the plays are numbered on from it, as in Visio.
        [Fact]
        public void B3_StartLetter_SurvivesSwitchingPresentations()
        {
            using (var older = new Older(new PowerPointApp()))
            {
                var app = Fill(older);
                var playbook = app.ActiveWindow;
                var presentation = app.ActivePresentation;
                var play = Play(app, older.Folder, "Trips Right");
                older.Click("adxRibbonButtonAddTemplate");
                older.Module.PlaybookController.AddPlayToNextEmptySlot(new MileNor.Core.Helpers.FileHelper(play));
                older.Control<ADXRibbonCheckBox>("adxRibbonCheckBoxUseLettering").Pressed = true;
                older.Control<ADXRibbonEditBox>("adxRibbonEditBoxStartNumber").Change("C");
                app.Presentations.Add().Slides.Add(1, PPT.PpSlideLayout.ppLayoutBlank).Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeOval, 1, 1, 9, 9).Select();
                playbook.Activate();
                presentation.Slides[2].Shapes["Rectangle 6"].Select();

                older.Click("adxRibbonButtonAddTemplate");
                older.Module.PlaybookController.AddPlayToNextEmptySlot(new MileNor.Core.Helpers.FileHelper(play));
                Assert.Equal(new[] { "3", "4" }, new[] { 2, 3 }.Select(i => presentation.Slides[i].Shapes["Rectangle 6"].TextFrame.TextRange.Text));
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
            }
        }

        // B11 LearnToWin's Export: each page or slide with shapes is uploaded (five, each storage upload's connection given
        // back) and listed in the folder; one with no shapes is not, and the summary counts the files uploaded.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void LearnToWinExport_CountsTheUploadedPages(string hostName)
        {
            var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/coach/";
            using (var server = new MileNor.Servers.HostServer())
            using (var older = new Older(hostName == "visio" ? new VisioApp() : new PowerPointApp()))
            {
                server.Start("LearnToWin", url);
                var settings = (MileNor.Core.Models.AddInSettings)MileNor.Core.ServiceRegistry.SettingsService.Default;
                var saved = settings.LearnToWinAPIHost;
                settings.LearnToWinAPIHost = url.TrimEnd('/');
                try
                {
                    Assert.True(MileNor.Core.LearnToWin.LearnToWinAPIService.Login("coach@example.org", "secret"));
                    var id = MileNor.Core.LearnToWin.LearnToWinAPIService.AddFolder("Week 1", new List<int>());
                    // five plays in all (PowerPoint's title slide the first, each oval selected as a click does): more than the two connections that the runtime opens to one host
                    if (older.Host.App.Application is PPT.Application app)
                    {
                        var slides = app.ActivePresentation.Slides;
                        slides.Add(2, PPT.PpSlideLayout.ppLayoutBlank);
                        for (int i = 3; i <= 6; i++) slides.Add(i, PPT.PpSlideLayout.ppLayoutBlank).Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeOval, 100, 100, 20, 20).Select();
                    }
                    else
                    {
                        var pages = ((Microsoft.Office.Interop.Visio.Application)older.Host.App.Application).ActiveDocument.Pages;
                        pages[1].DrawOval(1, 1, 1.5, 1.5);
                        pages.Add();
                        for (int i = 0; i < 4; i++) pages.Add().DrawOval(1, 1, 1.5, 1.5);
                    }
                    older.Jobs.Answer = form =>
                    {
                        if (!(form is MileNor.Forms.Learn2WinSettings)) return false;
                        var folders = (ListBox)form.Controls.Find("lbFolders", true).Single();
                        folders.SelectedItem = folders.Items.Cast<MileNor.Core.LearnToWin.Folder>().Single(f => f.Id == id);
                        ((Button)form.Controls.Find("btnOK", true).Single()).PerformClick();
                        return true;
                    };

                    older.Click("adxRibbonButtonLearnToWinExport");

                    Assert.Equal(5, MileNor.Core.LearnToWin.LearnToWinAPIService.GetFilesForFolder(id).Count());
                    older.Jobs.AssertShown("Uploaded 5 file(s) of 5 ");
                }
                finally
                {
                    settings.LearnToWinAPIHost = saved;
                }
            }
        }

        // B6 in Visio: Convert Template to a second template picked in the gallery keeps each play's flip: the flipped
        // play (its player, below its route, above it) is drawn flipped in the new drawing.
        [Fact]
        public void B6_ConvertTemplate_KeepsTheFlipsInVisio()
        {
            using (var older = new Older(new VisioApp()))
            {
                var app = (Microsoft.Office.Interop.Visio.Application)older.Host.App.Application;
                AddVisioPlay(older.Jobs, older.Folder);
                older.Click("adxRibbonButtonFlipDrawing");
                File.Copy(Path.Combine(older.Folder, "Scout.vsdx"), Path.Combine(older.Folder, "Wide.vsdx"));
                older.Module.TemplateController.TemplateFolder = older.Folder;
                older.Control<ADXRibbonGallery>("adxRibbonGalleryTemplate").Select(2); // Scout, Trips (the play), Wide

                older.FileAnswer = Path.Combine(older.Folder, "Converted.vsdx");
                older.Click("adxRibbonButtonTransferTemplate");
                var page = app.ActiveDocument.Pages[1];
                double Height(string shape) => page.Shapes[shape].get_CellsU("PinY").ResultIU;
                Assert.Equal(1, page.Shapes["Plain"].get_CellsU("User.Flipped").ResultIU);
                Assert.True(Height("Sheet.1") > Height("Sheet.2"));
                Assert.Equal(1, older.Messages.Count); // the file dialog, answered
            }
        }

        /// <summary>A downloaded play card drawn (WPF, which Mono lacks) by copying a drawn play into the folder asked.</summary>
        private sealed class CopiedCard : MileNor.Core.Models.IPlayCard
        {
            public string Drawn;
            public MileNor.Core.Models.IPlayInfo Info { get; set; }
            public IEnumerable<MileNor.Core.Models.IPlayer> Players { get; set; }
            public string PlayName => "LANTATRA " + Info.LANTATRAPlayId;
            public Dictionary<string, string> Data { get; set; }
            public Dictionary<string, string> Off { get; set; }
            public Dictionary<string, string> Def { get; set; }
            public bool HasError { get; set; }
            public string ErrorMsg { get; set; }
            public Exception Error { get; set; }
            public string Filename { get; set; }
            public string CreateDrawing(bool overwrite = true, string playName = null) { File.Copy(Drawn, Filename, overwrite); return Filename; }
        }

        /// <summary>The Visio LANTATRA import's steps after its licence check: the play cards asked of the LANTATRA server, each drawn by copying.</summary>
        private sealed class DownloadedCards : MileNor.Core.Models.LANTATRAImportController
        {
            private readonly string drawn;
            public readonly List<MileNor.Core.Models.IPlayCard> Cards = new List<MileNor.Core.Models.IPlayCard>();
            public DownloadedCards(string drawn) : base(null) { this.drawn = drawn; }

            protected override IEnumerable<MileNor.Core.Models.IPlayCard> CreatePlayCards(IEnumerable<MileNor.Core.LANTATRA.PlayData> playData, MileNor.Core.Models.ImportOptions options)
            {
                Cards.AddRange(MileNor.Core.LANTATRA.PFFAPIService.DownloadPlayCards(playData, options, null));
                return Cards.Select(c => new CopiedCard { Drawn = drawn, Info = c.Info, Data = c.Data, Filename = Path.Combine(options.GetOutputFolder(), "LANTATRA " + c.Info.LANTATRAPlayId + ".vsdx") });
            }

            protected override MileNor.Core.Models.IPlayCard CreatePlayCard(Stream stream, string filename, MileNor.Core.Models.ImportOptions options, Dictionary<string, string> data = null) => throw new NotSupportedException();
            protected override MileNor.Core.Models.IPlayCard CreatePlayCard(System.Data.DataRow row, MileNor.Core.Models.ImportOptions options) => throw new NotSupportedException();
            protected override MileNor.Core.Helpers.WindowWrapper GetWindowWrapper() => throw new NotSupportedException();
        }

        // B15 in Visio: Reimport Play Drawing and Reimport All read the play's LANTATRA id from its file's data (the
        // column that Data File Settings names); the licence refused, the LANTATRA import says so. Behind that check,
        // the play is asked of the LANTATRA server by that id with its file's columns as named (PlayNo, Wk), and the
        // drawing made of it (WPF, here copied) fills the slot again.
        [Theory]
        [InlineData("adxRibbonButtonCatapultReimportPlayDrawing")]
        [InlineData("adxRibbonButtonCatapultReimportAllPlayDrawings")]
        public void B15_Reimport_ReadsTheLantatraIdFromThePlayFileInVisio(string button)
        {
            var lantatra = Settings.Default.LANTATRASettings;
            var savedMappings = Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings;
            var savedDiagram = lantatra.SelectedPlayDiagramSetting;
            var diagram = new MileNor.Core.Models.PlayDiagramSettings { Name = "Scout", RenderSettings = new[] { new MileNor.Core.Models.RenderSettings() } };
            using (var server = new MileNor.Servers.HostServer())
            using (var older = new Older(new VisioApp(), "LANTATRA"))
            {
                try
                {
                    server.Start("LANTATRA");
                    Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings = new Dictionary<string, string> { { "lantatra.lantatra_playid", "playid" } };
                    lantatra.PlayDiagramSettings.Add(diagram);
                    lantatra.SelectedPlayDiagramSetting = diagram.Name;
                    var app = (Microsoft.Office.Interop.Visio.Application)older.Host.App.Application;
                    var play = AddVisioPlay(older.Jobs, older.Folder, new Dictionary<string, string> { { "playid", "41" }, { "PlayNo", "7" }, { "Wk", "3" } });

                    older.Click(button);
                    older.Jobs.AssertShown("Not Licensed to Import LANTATRA!");

                    var drawing = app.Documents.Add("");
                    foreach (var x in new[] { 1, 2, 3 }) drawing.Pages[1].DrawOval(x, 1, x + 0.5, 1.5);
                    var drawn = Path.Combine(Path.GetTempPath(), "lantatra-drawn-" + Guid.NewGuid().ToString("N") + ".vsdx");
                    drawing.SaveAs(drawn);
                    drawing.Close();
                    var importOptions = Settings.Default.LANTATRASettings.GetImportOptions(null, older.Module.Extension, true, Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings);
                    var fillOptions = older.Module.FillOptions.MakeCopy(importOptions.BackgroundFile);
                    var cards = new DownloadedCards(drawn);
                    if (button.EndsWith("AllPlayDrawings")) older.Module.PlaybookController.ReimportLANTATRAPlayDiagrams(cards, importOptions, fillOptions);
                    else older.Module.PlaybookController.ReimportActiveLANTATRAPlayDiagram(cards, importOptions, fillOptions);
                    File.Delete(drawn);

                    var card = cards.Cards.Single();
                    Assert.Equal((41, "7", "3"), (card.Info.LANTATRAPlayId, card.Data["PlayNo"], card.Data["Wk"]));
                    var page = app.ActiveDocument.Pages[2];
                    // The template's two boxes and the three players drawn; the slot holds the drawing, beside the play.
                    Assert.Equal(5, page.Shapes.Count);
                    Assert.Equal(Path.Combine(Path.GetDirectoryName(play), "LANTATRA 41.vsdx"), older.Module.PlaybookController.ActiveSlot.FileName);
                    Assert.Single(older.Messages);
                }
                finally
                {
                    Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings = savedMappings;
                    lantatra.PlayDiagramSettings.Remove(diagram);
                    lantatra.SelectedPlayDiagramSetting = savedDiagram;
                }
            }
        }

        // B4 in Visio: Edit opens the selected play; once the user has saved and closed it, its slot is drawn again from
        // the play as it now is, keeping the slot's flip. A play file that is gone gives PowerPoint's message, and Save As
        // then opens no dialog.
        [Fact]
        public void B4_EditPlay_RedrawsTheSlotWhenThePlayIsSavedAndClosedInVisio()
        {
            using (var older = new Older(new VisioApp()))
            {
                var app = (Microsoft.Office.Interop.Visio.Application)older.Host.App.Application;
                var file = AddVisioPlay(older.Jobs, older.Folder);
                var page = app.ActiveDocument.Pages[2];
                double Height(string shape) => page.Shapes[shape].get_CellsU("PinY").ResultIU;
                older.Click("adxRibbonButtonFlipDrawing");

                older.Click("adxRibbonButtonEditPlay");
                var play = app.ActiveDocument;
                play.Pages[1].DrawRectangle(3, 3, 4, 4);
                play.Save();
                play.Close();
                Application.DoEvents();
                // The template's two boxes, the play's player and route, and the box drawn in the edit; the play still flipped.
                Assert.Equal(5, page.Shapes.Count);
                Assert.True(Height("Sheet.1") > Height("Sheet.2"));
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));

                File.Delete(file);
                older.Click("adxRibbonButtonEditPlay");
                older.Click("adxRibbonButtonSaveAsPlay");
                Assert.Equal(2, older.Messages.Count(m => m.Contains("The associated play does not exist at the file location " + file)));
                Assert.Equal(2, older.Messages.Count);
            }
        }

        /// <summary>A template slide added with a play in its drawing box; its box selected, as a click on it does.</summary>
        private static PPT.Shape AddPlay(Older older, PPT.Application app, string play)
        {
            older.Click("adxRibbonButtonAddTemplate");
            older.Module.PlaybookController.AddPlayToNextEmptySlot(new MileNor.Core.Helpers.FileHelper(play));
            var box = app.ActivePresentation.Slides[app.ActivePresentation.Slides.Count].Shapes["Rectangle 5"];
            box.Select();
            return box;
        }

        /// <summary>The picture of the play's drawing in the slot's box.</summary>
        private static System.Drawing.Bitmap Drawing(Older older, PPT.Shape box)
        {
            var picture = box.GroupItems.Cast<PPT.Shape>().Single(s => s.Type == Microsoft.Office.Core.MsoShapeType.msoPicture);
            var file = Path.Combine(older.Folder, Guid.NewGuid() + ".png");
            picture.Export(file, PPT.PpShapeFormat.ppShapeFormatPNG);
            return new System.Drawing.Bitmap(file);
        }

        /// <summary>The pixels of the second picture that differ from the first one's, the second turned upside down or not.</summary>
        private static int Differences(System.Drawing.Bitmap first, System.Drawing.Bitmap second, bool upsideDown)
        {
            int count = 0;
            for (int y = 0; y < first.Height; y++)
                for (int x = 0; x < first.Width; x++)
                    if (first.GetPixel(x, y) != second.GetPixel(x, upsideDown ? second.Height - 1 - y : y)) count++;
            return count;
        }

        // B4 Plays: Flip Drawing draws the selected play again turned over the line of scrimmage (its picture nearer the
        // old one upside down than as it was); Use Filename is kept in the settings; Edit opens the play's file.
        [Fact]
        public void B4_FlipDrawing_DrawsTheSelectedPlayTurnedOver()
        {
            using (var older = new Older(new PowerPointApp()))
            {
                var app = Fill(older);
                var box = AddPlay(older, app, Play(app, older.Folder, "Trips Right"));
                var before = Drawing(older, box);

                older.Click("adxRibbonButtonFlipDrawing");
                var after = Drawing(older, app.ActivePresentation.Slides[2].Shapes["Rectangle 5"]);
                Assert.True(older.Module.PlaybookController.ActiveSlot.IsFlippedLos);
                Assert.True(Differences(before, after, true) < Differences(before, after, false));

                var useFilename = older.Control<ADXRibbonCheckBox>("adxRibbonCheckBoxUseFilename");
                useFilename.Click();
                Assert.Equal(useFilename.Pressed, Settings.Default.UseFileNameForTitle);

                // Edit opens the selected play's file for editing.
                older.Click("adxRibbonButtonEditPlay");
                Assert.Equal("Trips Right.pptx", app.ActivePresentation.Name);
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
            }
        }

        // B5 Refresh and flip all: Refresh Document draws every play again from its file as it now is, Flip Playbook
        // draws every play again turned over, and its box keeps that it is.
        [Fact]
        public void B5_RefreshDocumentAndFlipPlaybook_DrawEveryPlayAgain()
        {
            using (var older = new Older(new PowerPointApp()))
            {
                var app = Fill(older);
                var file = Play(app, older.Folder, "Trips Right");
                var first = Drawing(older, AddPlay(older, app, file));
                var play = app.Presentations.Open(file);
                play.Slides[1].Shapes["X"].Left = 150;
                play.Save();
                play.Close();

                older.Click("adxRibbonButtonRefreshDocument");
                var refreshed = Drawing(older, app.ActivePresentation.Slides[2].Shapes["Rectangle 5"]);
                Assert.True(first.Width != refreshed.Width || Differences(first, refreshed, false) > 0);

                older.Click("adxRibbonButtonFlipPlaybook");
                var flipped = Drawing(older, app.ActivePresentation.Slides[2].Shapes["Rectangle 5"]);
                Assert.True(Differences(refreshed, flipped, false) > 0);
                Assert.Equal("True", app.ActivePresentation.Slides[2].Shapes["Rectangle 5"].Tags["User.Flipped"]);
                Assert.True(older.Messages.Count == 0, string.Join("\n", older.Messages));
            }
        }

        // B6 Convert and merge in PowerPoint: Merge Files appends a saved playbook's slides to the active one and
        // numbers its plays on; Convert Template writes the playbook again on the gallery's template, read back.
        [Fact]
        public void B6_MergeFilesAndConvertTemplate_WriteThePlaybook()
        {
            using (var older = new Older(new PowerPointApp()))
            {
                // Converting before a template is picked says so.
                older.Click("adxRibbonButtonTransferTemplate");
                Assert.Contains("Select the template to convert to", older.Messages.Single());
                older.Messages.Clear();

                var app = Fill(older);
                AddPlay(older, app, Play(app, older.Folder, "Trips Right"));
                var saved = Path.Combine(older.Folder, "Week1.pptx");
                app.ActivePresentation.SaveCopyAs(saved);

                older.FileAnswer = saved;
                older.Click("adxRibbonButtonMergeFiles");
                Assert.Equal(4, app.ActivePresentation.Slides.Count);
                Assert.Equal("2", app.ActivePresentation.Slides[4].Shapes["Rectangle 6"].TextFrame.TextRange.Text);

                var converted = Path.Combine(older.Folder, "Converted.pptx");
                older.FileAnswer = converted;
                older.Click("adxRibbonButtonTransferTemplate");
                var written = app.Presentations.Open(converted);
                Assert.Equal(4, written.Slides.Count);
                Assert.Equal("2", written.Slides[4].Shapes["Rectangle 6"].TextFrame.TextRange.Text);
                Assert.Equal(Microsoft.Office.Core.MsoShapeType.msoGroup, written.Slides[4].Shapes["Rectangle 5"].Type);
                written.Close();
                Assert.DoesNotContain(older.Messages, m => m.Contains("rror"));
            }
        }
        // B6 in Visio: Merge Files appends a saved playbook's pages to the active drawing and numbers its plays on; Convert
        // Template writes the plays again on the gallery's template, a new drawing, read back.
        [Fact]
        public void B6_MergeFilesAndConvertTemplate_WriteThePlaybookInVisio()
        {
            using (var older = new Older(new VisioApp()))
            {
                var drawing = ((Microsoft.Office.Interop.Visio.Application)older.Host.App.Application).ActiveDocument;
                AddVisioPlay(older.Jobs, older.Folder);
                drawing.SaveAs(Path.Combine(older.Folder, "Week1.vsdx"));
                File.Copy(drawing.FullName, older.FileAnswer = Path.Combine(older.Folder, "Week2.vsdx"));

                older.Click("adxRibbonButtonMergeFiles");
                Assert.Equal(4, drawing.Pages.Count);
                Assert.Equal("2", drawing.Pages[4].Shapes["Plain.2"].Text);

                var app = (Microsoft.Office.Interop.Visio.Application)older.Host.App.Application;
                older.FileAnswer = Path.Combine(older.Folder, "Converted.vsdx");
                older.Click("adxRibbonButtonTransferTemplate");
                app.ActiveDocument.Close();
                var written = app.Documents.Open(Path.Combine(older.Folder, "Converted.vsdx"));
                Assert.Equal(2, written.Pages.Count);
                Assert.Equal("2", written.Pages[2].Shapes["Plain.2"].Text);
                Assert.Equal(2, older.Messages.Count); // the file dialogs, answered
            }
        }

        private const string PowerPointShapeHelper = "MileNor.PowerPoint.Helpers.ShapeHelper, 011_MileNorPowerPoint";
        private const string VisioShapeHelper = "MileNor.Visio.Helpers.ShapeHelper, 006_MileNorVisio";

        /// <summary>Runs the older line's helper method (its class internal) that takes these types.</summary>
        private static object OlderHelper(string type, string method, Type[] types, params object[] args) =>
            Type.GetType(type, true).GetMethod(method, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, types, null)
                .Invoke(null, args);

        // B4 Flip Drawing over the hash, of a Visio play in PowerPoint: every shape of the play's Background layer is
        // left out of the selection that is turned, two of them side by side as well.
        [Fact]
        public void B4_FlipDrawingHash_LeavesEveryBackgroundShapeOut()
        {
            var app = new Microsoft.Office.Interop.Visio.Application();
            var page = app.Documents.Add("").Pages[1];
            var background = page.Layers.Add("Background");
            var player = page.DrawRectangle(1, 1, 2, 2);
            for (int i = 0; i < 2; i++) background.Add(page.DrawRectangle(3 + i, 1, 4 + i, 2), 0);
            app.ActiveWindow.SelectAll();
            var selection = app.ActiveWindow.Selection;

            OlderHelper(PowerPointShapeHelper, "RemoveLayerFromSelection", new[] { typeof(Microsoft.Office.Interop.Visio.Selection), typeof(string) }, selection, "Background");

            Assert.Equal(new[] { player.Name }, selection.Cast<Microsoft.Office.Interop.Visio.Shape>().Select(s => s.Name));
        }

        // B3/B4 plays from Visio files, in PowerPoint and in Visio: a play's user cell is read without its quotes, and a
        // formula that is no quoted text (a plain number, or none) as it stands.
        [Theory]
        [InlineData("\"Trips\"", "Trips")]
        [InlineData("7", "7")]
        [InlineData("12", "12")]
        [InlineData("", "")]
        public void PlayCell_IsReadWithoutItsQuotesOnly(string formula, string value)
        {
            var app = new Microsoft.Office.Interop.Visio.Application();
            var shape = app.Documents.Add("").Pages[1].DrawRectangle(1, 1, 2, 2);
            shape.AddNamedRow(242, "PlayInfo", 0);
            shape.get_CellsU("User.PlayInfo").FormulaU = formula;

            var types = new[] { typeof(Microsoft.Office.Interop.Visio.Shape), typeof(string) };
            Assert.Equal(value, OlderHelper(PowerPointShapeHelper, "GetUserProperyAsString", types, shape, "PlayInfo"));
            Assert.Equal(value, OlderHelper(VisioShapeHelper, "GetUserProperyAsString", types, shape, "PlayInfo"));
        }

        // B3 plays in PowerPoint: a play's title box is on the slide that holds it, and a shape on the slide master
        // is on none.
        [Fact]
        public void PlayTitle_IsOnTheSlideThatHoldsIt_AndAMasterShapeOnNone()
        {
            var presentation = new PPT.Application().Presentations.Add();
            var slide = presentation.Slides.Add(1, PPT.PpSlideLayout.ppLayoutBlank);
            var types = new[] { typeof(PPT.Shape) };
            var title = slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40);
            var logo = presentation.SlideMaster.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40);

            Assert.Same(slide, OlderHelper(PowerPointShapeHelper, "GetContainingSlide", types, title));
            Assert.Null(OlderHelper(PowerPointShapeHelper, "GetContainingSlide", types, logo));
        }

        // B3/B4 plays from Visio files, in PowerPoint and in Visio (and the core's copies, shape by shape and in one
        // page call): Allow Select Resize frees a play's shapes locked against selection, size and delete, so that
        // they can be selected.
        [Fact]
        public void PlayShapes_LockedAgainstSelection_AreFreedBeforeTheyAreSelected()
        {
            var document = new Microsoft.Office.Interop.Visio.Application().Documents.Add("");
            var locks = new[] { "LockSelect", "LockWidth", "LockDelete" };
            var shapes = new List<Microsoft.Office.Interop.Visio.Shape>();
            Microsoft.Office.Interop.Visio.Page Locked(Microsoft.Office.Interop.Visio.Page page)
            {
                shapes.Add(page.DrawRectangle(1, 1, 2, 2));
                foreach (var cell in locks) shapes[shapes.Count - 1].get_CellsU(cell).FormulaU = "1";
                return page;
            }
            var types = new[] { typeof(Microsoft.Office.Interop.Visio.Shape) };

            OlderHelper(PowerPointShapeHelper, "AllowSelectResize", types, Locked(document.Pages[1]).Shapes[1]);
            OlderHelper(VisioShapeHelper, "AllowSelectResize", types, Locked(document.Pages.Add()).Shapes[1]);
            MileNor.Core.Extensions.VisioShapeExtensions.AllowSelectResize(Locked(document.Pages.Add()).Shapes);
            var page = Locked(document.Pages.Add());
            new MileNor.Core.Helpers.ShapePropertyHelper(page, page.Shapes).AllowSelectResize();

            Assert.All(shapes, shape => Assert.All(locks, cell => Assert.Equal(0, shape.get_CellsU(cell).ResultIU)));
        }
    }
}
