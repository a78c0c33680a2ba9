using System.Collections.Generic;
using System.IO;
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
    }
}
