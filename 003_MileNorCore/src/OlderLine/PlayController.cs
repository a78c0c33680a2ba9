using System.Collections.Generic;
using System.Linq;
using System.Text;
using MileNor.Core.PlayParser;
using MileNor.Integrations.Core.Models.GoArmyEdge;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Base of the older line's play controllers (VisioPlayController, PowerPointPlayController): the host
    /// classes read and write the active play; the base builds the export summary and frees the parsed cards.
    /// Written from its subclasses and callers; no file of the project held it.
    /// </summary>
    public abstract class PlayController : IPlayController
    {
        public abstract bool ShapeSelected { get; }
        public abstract bool LineSelected { get; }
        public abstract bool IsLineEndsVisible { get; }
        public abstract IEnumerable<string> AvalableLayers { get; }

        public abstract void SelectionChanged(object hostObj);
        public abstract void FlipLineEnds();
        public abstract void ShowLineEnds(IEnumerable<string> ignoreLayers);
        public abstract void HideLineEnds();
        public abstract void FlipDrawing();

        public abstract PlaySettings GetPlaySettings();
        public abstract void SetPlaySettings(PlaySettings settings);
        public abstract GAESettings GetGAESettings();
        public abstract void SetGAESettings(GAESettings settings);
        public abstract List<GAEDrillNote> GetGAEDrillSettings();
        public abstract void SetGAEDrillSettings(List<GAEDrillNote> settings);
        public abstract ParserSettings GetParserSettings();
        public abstract void SetParserSettings(ParserSettings settings);
        public abstract WRSettings GetWRSettings();
        public abstract void SetWRSettings(WRSettings settings);

        public abstract void ExportToStatusPro(IEnumerable<SVGPage> svgPages, string exportFolder, PlayDiagramSettings playDiagramSettings);
        public abstract void ExportToGoArmyEdge(IEnumerable<SVGPage> svgPages, string exportFolder, string extension);
        public abstract void ExportTo3DViewer(IEnumerable<SVGPage> svgPages, string exportFolder);

        /// <summary>
        /// The images of the parsed cards hold GDI handles: they are freed once the export has written them.
        /// </summary>
        protected void CleanUpPlayCards(IEnumerable<PlayParser.PlayCard> playCards)
        {
            foreach (var playCard in playCards)
            {
                playCard.Thumbnail?.Dispose();
                playCard.TitleAsImage?.Dispose();
            }
        }

        /// <summary>
        /// The message shown when an export ends: the file written, how many plays went out and how many failed.
        /// </summary>
        protected string BuildCompleteMessage(string outputFile, int count, int errorCount)
        {
            return CompleteMessage(outputFile, count, errorCount, Enumerable.Empty<string>());
        }

        internal static string CompleteMessage(string outputFile, int count, int errorCount, IEnumerable<string> failed)
        {
            var message = new StringBuilder();
            message.AppendLine($"Exported {count - errorCount} of {count} plays to {outputFile}.");
            if (errorCount > 0)
            {
                message.AppendLine($"{errorCount} plays could not be exported:");
                foreach (var name in failed)
                {
                    message.AppendLine(name);
                }
            }
            return message.ToString().TrimEnd();
        }
    }
}
