using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Integrations.Core.Controllers;
using MileNor.Integrations.Core.Interfaces;
using Xunit;

namespace MileNor.Tests.IntegrationsCore
{
    public class VisioDrawingControllerTests
    {
        // A saved play file added to the open drawing becomes a page named after the play, and
        // the drawing's play list reads back the play data the file carried.
        [Fact]
        public void TryAddFileToActiveDocument_ListsThePlayWithItsData()
        {
            var app = new Application();
            string playFile = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".vsdx");
            var playDocument = app.Documents.Add("");
            playDocument.Pages[1].SetUserProperty("PlayData", new Dictionary<string, object> { { "Formation", "Trips" } });
            playDocument.SaveAs(playFile);
            playDocument.Close();
            app.Documents.Add("");
            IDrawingController controller = new VisioDrawingController(app);

            try
            {
                Assert.True(controller.TryAddFileToActiveDocument(playFile, new MileNor.Core.Models.PlayDiagramSettings(), "Trips Right"));

                List<MileNor.Integrations.Core.Models.ActivePlayDiagram> plays = controller.GetActiveDocumentPlays();
                Assert.Single(plays);
                Assert.Equal("Trips Right", plays[0].Note);
                Assert.Equal("Trips", plays[0].PlayData["Formation"].ToString());
            }
            finally
            {
                File.Delete(playFile);
            }
        }

        // The Visio add-in's drawing controller (as its start registers it) draws a play on its background
        // image with offense on top: the saved page holds the picture, page-sized on the Background layer,
        // turned about the page center with the play. Without a background the play stands on a page-sized
        // empty frame instead; with no drawing open, adding the play refuses with its own warning. (A play's
        // players cannot be made under Mono: their render details need WPF's PresentationCore.)
        [Fact]
        public void Create_PlacesThePlayOnItsBackgroundOrFrame()
        {
            string folder = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string backgroundFile = Path.Combine(folder, "field.png"); // 720 by 540 pixels at 96 DPI: a 7.5 by 5.625 inch page
            using (var image = new System.Drawing.Bitmap(720, 540)) image.Save(backgroundFile, System.Drawing.Imaging.ImageFormat.Png);
            var card = new MileNor.Integrations.Core.Models.LANTATRA.PlayCardSvg { Size = new System.Drawing.SizeF(600, 300) };
            // An earlier start's shutdown silences its message service: this start gets one that shows.
            if (MileNor.Core.ServiceRegistry.IsInitialized)
                MileNor.Core.ServiceRegistry.Add<MileNor.Core.Interfaces.IMessageService>(new MileNor.Core.Services.MessageService());
            var host = OfficeHost.Host.Start(new OfficeHost.VisioApp(), typeof(MileNor.Playbook.Addin.AddinModule));
            var warnings = new List<string>();
            void OnIdle(object sender, System.EventArgs e)
            {
                foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Core.Forms.MessageViewForm>().Where(f => f.Visible).ToList())
                {
                    warnings.Add(form.Controls.Find("txtMessage", true).Single().Text);
                    form.Close();
                }
            }

            try
            {
                var controller = MileNor.Core.ServiceRegistry.Get<IDrawingController>();
                var settings = new MileNor.Core.Models.PlayDiagramSettings { ScaleToBackground = true, BackgroundFile = backgroundFile, OffenseOnTop = true };
                string drawing = controller.Create(card, settings, null, new MileNor.Core.Models.Settings.JALRITECColumnSet.AutoNames(folder, "Onside", "Onside"));
                Shape background = DrawnShapes(drawing).Single();
                Assert.Equal("Background", background.get_Layer(1).Name);
                Assert.Equal(new[] { 7.5, 5.625, 1, 1 }, new[] { "Width", "Height", "FlipX", "FlipY" }.Select(cell => background.get_CellsU(cell).ResultIU));

                Shape frame = DrawnShapes(controller.Create(card, new MileNor.Core.Models.PlayDiagramSettings(), null, new MileNor.Core.Models.Settings.JALRITECColumnSet.AutoNames(folder, "Plain", "Plain"))).Single();
                Assert.Equal(new[] { 10.0, 7.5, 5, 3.75 }, new[] { "Width", "Height", "PinX", "PinY" }.Select(cell => frame.get_CellsU(cell).ResultIU));

                ((Application)host.App.Application).ActiveDocument.Close();
                System.Windows.Forms.Application.Idle += OnIdle;
                Assert.False(controller.TryAddFileToActiveDocument(drawing, settings, "Onside"));
                Assert.Equal(new[] { "There is no open drawing to add the play diagram to." }, warnings);
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= OnIdle;
                host.Shutdown();
                Directory.Delete(folder, true);
            }
        }

        private static List<Shape> DrawnShapes(string drawingFile)
        {
            return new Application().Documents.Open(drawingFile).Pages[1].Shapes.Cast<Shape>().ToList();
        }
    }
}
