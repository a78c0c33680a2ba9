/*
 * Declares what a play controller offers its host: selection state, line-end and drawing flips,
 * get and set pairs for several settings objects, and exports of SVG pages to three targets. Each
 * settings type has a matching Get and Set, so a caller reads a whole object, changes it and
 * writes it back. SelectionChanged takes the host's selection as a plain object.
 */
using System.Collections.Generic;
using MileNor.Core.PlayParser;
using MileNor.Core.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoArmyEdge;


namespace MileNor.Core.Models
{
    public interface IPlayController
    {
        bool ShapeSelected { get; }
        bool LineSelected { get; }
        void SelectionChanged(object hostObj);
        void FlipLineEnds();
        /// <summary>
        /// ShowLineEnds takes layer names to skip as plain strings, the same form AvalableLayers
        /// exposes.
        /// </summary>
        void ShowLineEnds(IEnumerable<string> ignoreLayers);
        void HideLineEnds();
        bool IsLineEndsVisible { get; }
        void FlipDrawing();

        PlaySettings GetPlaySettings();
        void SetPlaySettings(PlaySettings settings);

        GAESettings GetGAESettings();
        void SetGAESettings(GAESettings settings);

        List<GAEDrillNote> GetGAEDrillSettings();
        void SetGAEDrillSettings(List<GAEDrillNote> settings);

        ParserSettings GetParserSettings();
        void SetParserSettings(ParserSettings settings);

        WRSettings GetWRSettings();
        void SetWRSettings(WRSettings settings);

        /// <summary>
        /// Each export takes the pages and a target folder; only the StatusPro export takes diagram
        /// settings, and only the GoArmyEdge export takes a file extension.
        /// </summary>
        void ExportToStatusPro(IEnumerable<SVGPage> svgPages, string exportFolder, PlayDiagramSettings playDiagramSettings);
        void ExportToGoArmyEdge(IEnumerable<SVGPage> svgPages, string exportFolder, string extension);
        void ExportTo3DViewer(IEnumerable<SVGPage> svgPages, string exportFolder);

        IEnumerable<string> AvalableLayers { get; }

    }
}
