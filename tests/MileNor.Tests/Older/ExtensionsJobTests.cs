using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.PowerPoint.Controllers;
using MileNor.Core.LearnToWin;
using MileNor.Core.Models.Settings;
using MileNor.Servers;
using Xunit;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace MileNor.Tests.Older
{
    /// <summary>
    /// The older add-in's extension tabs (B9-B13): each tab stays hidden behind its licence extension, so each
    /// test runs what the tab's handler runs after that check, through the module's controllers.
    /// </summary>
    public class ExtensionsJobTests
    {
        // A slide of the open presentation, as the handlers find it: the active window's slide.
        private static Slide NewSlide(Application app)
        {
            var presentation = app.Presentations.Add();
            return presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
        }

        // Closes the add-in's messages as the user would, and keeps their text.
        private static List<string> CloseMessages(System.Action body)
        {
            var messages = new List<string>();
            void OnIdle(object sender, EventArgs e)
            {
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    // Mono's message box draws its text: it keeps it in a field.
                    var text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(form);
                    messages.Add(text as string ?? string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                    form.Close();
                }
            }
            System.Windows.Forms.Application.Idle += OnIdle;
            try { body(); }
            finally { System.Windows.Forms.Application.Idle -= OnIdle; }
            return messages;
        }

        // B9: StatusPro's Flip Line End Pts swaps the ends of the selected line.
        [Fact]
        public void StatusProFlipsTheSelectedLinesEnds()
        {
            var app = new Application();
            var slide = NewSlide(app);
            var line = slide.Shapes.AddLine(100, 100, 300, 150);
            line.Select();
            var controller = new PowerPointPlayController(app, false);

            Assert.True(controller.LineSelected);
            controller.FlipLineEnds();

            Assert.Equal(MsoTriState.msoTrue, line.HorizontalFlip);
            Assert.Equal(MsoTriState.msoTrue, line.VerticalFlip);
        }

        // B10: JALRITEC's Flip turns the active slide's drawing over: a shape on the left goes to the right.
        [Fact]
        public void JalritecFlipMirrorsTheSlidesDrawing()
        {
            var app = new Application();
            var slide = NewSlide(app);
            var width = app.ActivePresentation.PageSetup.SlideWidth;
            var box = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 20, 50, 30);
            var controller = new PowerPointPlayController(app, false);

            controller.FlipDrawing();

            Assert.Equal(width - 60, box.Left, 1);
        }

        private sealed class L2WSettings : AddInSettings
        {
            public override void Save() { }
            protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets() => new Dictionary<string, List<JALRITECColumnSet>>();
            public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) { }
            protected override bool IsConfigured => true;
        }

        // B11: LearnToWin's Export uploads a picture of each chosen slide into the folder picked in its dialog.
        [Fact]
        public void LearnToWinExportUploadsTheSlidesIntoTheChosenFolder()
        {
            var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/coach/";
            using (var server = new HostServer())
            {
                server.Start("LearnToWin", url);
                Registry.Start(new L2WSettings { LearnToWinAPIHost = url.TrimEnd('/') });
                var host = OfficeHost.Host.Start(new OfficeHost.PowerPointApp(), (string)null);
                var app = (Application)host.App.Application;
                app.ActivePresentation.Slides[1].Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 100, 40, 40);
                MessageHandler.PowerPointApp = app;
                Assert.True(LearnToWinAPIService.Login("coach@example.org", "secret"));
                var id = LearnToWinAPIService.AddFolder("Week 1", new List<int>());
                var folder = LearnToWinAPIService.GetFolders().Single(f => f.Id == id);
                var controller = new PowerPointPlayBookController(app, null, null, new LibraryFileManager(false), false);
                controller.SelectionChanged(app.ActiveWindow.Selection);

                var messages = CloseMessages(() => controller.ExportToFolder(new FillOptions(), new ExportOptions { ConvertType = ExportConversion.LearnToWin, L2WExportFolder = folder, PagesToExport = new[] { 1 } }));

                Assert.Equal(Path.GetFileNameWithoutExtension(app.ActivePresentation.FullName) + "-01.png", LearnToWinAPIService.GetFilesForFolder(folder.Id).Single().Title);
                Assert.Contains(messages, m => m.Contains("Uploaded 1 file(s) of 1"));
            }
        }

        // The PlayMaker Pro import checks its licence extension itself; this runs what it runs after that check.
        private sealed class PMPBehindTheLicence : PowerPointPMPImportController
        {
            public PMPBehindTheLicence(Application app) : base(app, null) { }
            public void Transfer(string template, string exportPath, bool flip) => TransferToTemplate(template, exportPath, new FillOptions(), flip);
        }

        // B12: PlayMaker Pro's Export puts the plays that its import wrote (reading the .fbd file needs WPF) into the
        // slots of the chosen page template (each slot's frame grouped with the play's picture), in a new presentation,
        // and removes the import folder.
        [Fact]
        public void PlayMakerProExportFillsTheTemplatesSlotsWithThePlays()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pmp-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                var host = OfficeHost.Host.Start(new OfficeHost.PowerPointApp(), (string)null);
                var app = (Application)host.App.Application;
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

                new PowerPointPlayBookController(app, null, null, new LibraryFileManager(false), false);
                new PMPBehindTheLicence(app).Transfer(Path.Combine(root, "One Play.pptx"), exportPath, false);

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

        // B13: Go Army Edge's Drill Notes are kept on the active slide and read back from it.
        [Fact]
        public void GoArmyEdgeDrillNotesAreKeptOnTheSlide()
        {
            var app = new Application();
            NewSlide(app);
            var controller = new PowerPointPlayController(app, false);

            controller.SetGAEDrillSettings(new List<GAEDrillNote> { new GAEDrillNote { Title = "Trips Right", Note = "Stalk block" } });

            var note = new PowerPointPlayController(app, false).GetGAEDrillSettings().Single();
            Assert.Equal("Trips Right", note.Title);
            Assert.Equal("Stalk block", note.Note);
        }
    }
}
