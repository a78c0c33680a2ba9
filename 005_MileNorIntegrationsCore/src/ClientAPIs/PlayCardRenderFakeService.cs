/*
 * Render turns each play reference into a RenderedPlayCard carrying its game id, play id and name.
 * Plays whose data gives play_number "7" or "8" get only a warning and no bytes. Each other play
 * gets a one-slide PPTX or a one-page VSDX built with Aspose, tagged with its serialized play data
 * and a small id map under the keys PlayData and HudlIqPlayData.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Diagram;
using Aspose.Slides.Export;
using MileNor.Core.Extensions.AsposeDiagrams;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.PlayCards;
using Aspose.Slides;
using Aspose.Slides.Charts;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// Stand-in renderer for the Hudl IQ play-card flow. Draws a visibly fake card carrying
    /// MileNor's play data tag plus the Hudl IQ tag - except plays 7 and 8, which are
    /// flagged as having no diagram to exercise the warning path.
    /// </summary>
    public class PlayCardRenderFakeService : IPlayCardRenderService
    {
        IList<RenderedPlayCard> IPlayCardRenderService.Render(string source, string format, IList<PlayCardPlayRef> plays, MileNor.Core.Models.PlayDiagramSettings configuration)
        {
            var results = new List<RenderedPlayCard>();
            foreach (var play in plays)
            {
                var rendered = new RenderedPlayCard { GameId = play.GameId, PlayId = play.PlayId, Name = play.Name };
                // Data can be null, and then the play takes the else branch and is serialized as
                // the JSON null literal.
                if (play.Data != null && play.Data.TryGetValue("jalritec.scout.play_number", out string number) && (number == "7" || number == "8"))
                {
                    // No diagram, like a real game with one missing.
                    rendered.Warning = "This play has no diagram (test data).";
                }
                else
                {
                    string playData = JsonTagHelper.JsonToTag(System.Text.Json.JsonSerializer.Serialize(play.Data));
                    string hudlIqData = JsonTagHelper.JsonToTag(System.Text.Json.JsonSerializer.Serialize(new System.Collections.Generic.Dictionary<string, string>
                    {
                        ["jalritec.scout.play_id"] = play.PlayId,
                        ["gameId"] = play.GameId,
                        ["source"] = "test data",
                    }));
                    // The comparison is exact and case-sensitive, so any value other than "vsdx"
                    // (even "VSDX") produces PowerPoint.
                    rendered.Bytes = format == "vsdx" ? DrawVisio(play.Name, playData, hudlIqData) : DrawPowerPoint(play.Name, playData, hudlIqData);
                }
                results.Add(rendered);
            }
            return results;
        }

        private static byte[] DrawPowerPoint(string name, string playData, string hudlIqData)
        {
            using (var presentation = new Presentation())
            using (var stream = new MemoryStream())
            {
                // A new Presentation starts with one empty slide, which receives the banner and
                // both tags.
                var slide = presentation.Slides[0];
                var banner = slide.Shapes.AddAutoShape(Aspose.Slides.ShapeType.Rectangle, 40, 40, 400, 80);
                banner.TextFrame.Text = "Hudl IQ sample: " + name;
                slide.CustomData.Tags.Add("PlayData", playData);
                slide.CustomData.Tags.Add("HudlIqPlayData", hudlIqData);
                // Save runs before ToArray. Both objects are disposed only after the bytes are
                // copied out.
                presentation.Save(stream, SaveFormat.Pptx);
                return stream.ToArray();
            }
        }

        private static byte[] DrawVisio(string name, string playData, string hudlIqData)
        {
            using (var diagram = new Diagram())
            using (var stream = new MemoryStream())
            {
                var page = diagram.Pages[0];
                // The tags are set before the shape is attempted, so a failed shape still leaves
                // them in the saved file.
                page.PageSheet.Users.SetTag("PlayData", playData);
                page.PageSheet.Users.SetTag("HudlIqPlayData", hudlIqData);
                try
                {
                    long shapeId = page.AddShape(4.25, 5.5, 4.0, 1.0, "Rectangle");
                    var shape = page.Shapes.GetShape(shapeId);
                    shape?.Text.Value.Add(new Txt("Hudl IQ sample: " + name));
                }
                catch (Exception exception)
                {
                    // The failure is swallowed and logged only when the registry is ready and
                    // debug logging is on. Otherwise the page is saved without the shape and with
                    // no trace.
                    if (ServiceRegistry.IsInitialized && ServiceRegistry.TryGet<IAddInLoggingService>(out var loggingService) && loggingService.IsDebugEnabled)
                        loggingService.AddDebug("Hudl IQ fake render: sample shape skipped.", exception.Message);
                }
                diagram.Save(stream, SaveFileFormat.Vsdx);
                return stream.ToArray();
            }
        }
    }
}
