using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using MileNor.Integrations.Core.Enums;

namespace MileNor.Integrations.Core.Models.HudlIq
{
    /// <summary>Hudl IQ "Sides of Ball" codes and their display names.</summary>
    public struct HudlIqSidesOfBall
    {
        public const string Offense = "O";
        public const string Defense = "D";
        public const string SpecialTeams = "K";
        public const string All = "All";

        /// <summary>
        /// A null or unknown code falls back to the display name of All, so this never throws. For
        /// example, "X" gives "All".
        /// </summary>
        public static string DisplayName(string side)
        {
            return side != null
                && DisplayNames.TryGetValue(side, out string name) ? name : DisplayNames[All];
        }

        /// <summary>
        /// Every constant above must have an entry here. DisplayName indexes All directly, so
        /// removing that key would make the fallback throw.
        /// </summary>
        public static readonly Dictionary<string, string> DisplayNames = new Dictionary<string, string>
        {
            { Offense, "Offense" },
            { Defense, "Defense" },
            { SpecialTeams, "Special Teams" },
            { All, "All" },
        };
    }

    /// <summary>An entry in the Hudl IQ library.</summary>
    public class HudlIqLibraryEntry
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        /// <summary>Whether the entry holds plays.</summary>
        [JsonPropertyName("hasPlays")]
        public bool HasPlays { get; set; }
        /// <summary>
        /// List controls show the name. A null Name shows as an empty entry.
        /// </summary>
        public override string ToString() => Name;
    }

    /// <summary>A Hudl IQ game.</summary>
    public class HudlIqGame
    {
        [JsonPropertyName("gameId")]
        public string GameId { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("week")]
        public int Week { get; set; }
        /// <summary>
        /// List controls show the name. Week is not part of the text.
        /// </summary>
        public override string ToString() => Name;
    }

    /// <summary>One play row as the Hudl IQ play list returns it.</summary>
    public class HudlIqPlayRow
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        /// <summary>The play's field values, keyed by field name.</summary>
        [JsonPropertyName("fields")]
        public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Copies the fields into a new dictionary, so later edits to Fields do not reach the Play.
        /// A null Fields gives an empty dictionary. The caller supplies order, which is not checked
        /// against other rows.
        /// </summary>
        public Playbook.Core.Models.Play ToPlay(int order) => new Playbook.Core.Models.Play
        {
            Id = Id,
            Name = Name,
            OriginalOrder = order,
            PlayFieldValues = Fields == null
                ? new Dictionary<string, string>()
                : Fields.ToDictionary(k => k.Key, v => v.Value),
        };
    }

    /// <summary>A picked team season and its games.</summary>
    public class HudlIqPick
    {
        /// <summary>
        /// Season is the numeric year. RootName uses it only when SeasonName is empty.
        /// </summary>
        public int Season { get; set; }
        public string SeasonId { get; set; }
        public string SeasonName { get; set; }
        public string TeamId { get; set; }
        public string TeamName { get; set; }
        /// <summary>Hudl IQ's Sides of Ball — offense / defense / special teams.</summary>
        public string SideOfBall { get; set; } = HudlIqSidesOfBall.Offense;
        /// <summary>
        /// An empty list is not enough: HasGames also needs a SeasonId and a TeamId.
        /// </summary>
        public List<HudlIqGame> Games { get; set; } = new List<HudlIqGame>();
        /// <summary>
        /// Whether the pick has a season, a team and at least one game.
        /// </summary>
        [JsonIgnore]
        public bool HasGames =>
            !string.IsNullOrEmpty(SeasonId)
            && !string.IsNullOrEmpty(TeamId)
            && Games != null && Games.Count > 0;
        /// <summary>The display name: "{Team} {Side} ({Season})".</summary>
        [JsonIgnore]
        public string RootName =>
            $"{TeamName} {HudlIqSidesOfBall.DisplayName(SideOfBall)} "
            + $"({(string.IsNullOrEmpty(SeasonName) ? Season.ToString() : SeasonName)})";
    }

    /// <summary>
    /// Hudl IQ's game ids are namespaced; the bare id is the part after the last colon.
    /// </summary>
    public static class HudlIqGameIds
    {
        /// <summary>
        /// Null or empty input comes back unchanged. An id with no colon is returned whole. For
        /// example, "a:b:123" gives "123" and "a:b:" gives "".
        /// </summary>
        public static string Bare(string gameId)
        {
            if (string.IsNullOrEmpty(gameId)) return gameId;
            int i = gameId.LastIndexOf(':');
            return i >= 0 ? gameId.Substring(i + 1) : gameId;
        }

        /// <summary>The season read from a library id's second colon-separated segment;
        /// 0 when there is none.</summary>
        public static int Season(string libraryId)
        {
            // A null id is treated as empty, which gives one part and so 0. For example,
            // "lib:2023:x" gives 2023, and "lib:abc" gives 0 because the parse fails.
            string[] parts = (libraryId ?? string.Empty).Split(':');
            return parts.Length > 1 && int.TryParse(parts[1], out int season) ? season : 0;
        }
    }

    /// <summary>A reference to one play's diagram.</summary>
    public class HudlIqDiagramRef
    {
        public string GameId { get; set; }
        public string PlayId { get; set; }
    }

    /// <summary>
    /// One fetched diagram: a play's SVG.
    /// </summary>
    public class HudlIqDiagram
    {
        public string GameId { get; set; }
        public string PlayId { get; set; }
        public string Name { get; set; }
        public string Svg { get; set; }
    }

    /// <summary>
    /// Integration settings for Hudl IQ.
    /// </summary>
    public class HudlIqSettings : IntegrationDataSettings
    {
        /// <summary>The remembered team pick.</summary>
        public HudlIqPick Pick { get; set; }

        /// <summary>The folder files are saved under.</summary>
        public string FileFolder { get; set; }

        /// <summary>Name of the custom folder inside FileFolder.</summary>
        public string CustomFolderName { get; set; }

        /// <summary>The selected play diagram setting.</summary>
        public string SelectedPlayDiagramSetting { get; set; }
        /// <summary>
        /// How saved files are placed in subfolders under FileFolder.
        /// </summary>
        public LANTATRASubFolderType SubFolder { get; set; } = LANTATRASubFolderType.SeasonWeek;

        /// <summary>Whether to search the saved library. On by default.</summary>
        public bool SearchLibrary { get; set; } = true;

        // Custom property keys for the current play's id, season and week.
        public string PlayIdKey { get; set; } = "jalritec.scout.play_id";
        /// <summary>
        /// These keys are stored with the settings. Changing a default leaves files saved under the
        /// old key unmatched.
        /// </summary>
        public string SeasonKey { get; set; } = "jalritec.scout.season";
        public string WeekKey { get; set; } = "jalritec.scout.week";

        // Export settings for diagram files.
        public MileNor.Integrations.Core.Models.Catapult.LANTATRADiagramExportSettings DiagramExport { get; set; }
            = new MileNor.Integrations.Core.Models.Catapult.LANTATRADiagramExportSettings();

        /// <summary>
        /// Whether imported diagrams are also sent to the play editor. Off by default.
        /// </summary>
        public bool ImportDiagramsToPlayEditor { get; set; } = false;

        /// <summary>Whether imported diagrams are saved to the library. On by default.</summary>
        public bool ImportDiagramsSaveToLibrary { get; set; } = true;
    }
}
