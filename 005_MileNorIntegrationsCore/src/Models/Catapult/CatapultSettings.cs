/*
 * Stores the integration's user settings and exposes two derived helpers. LantatraKeys builds an
 * ordered list of three lowercase key names from the play-id, season and week properties.
 * TryGetPlayDiagramSettings resolves the selected diagram preset by name through the service
 * registry. The nested export settings and the folder list are initialized, so a fresh instance
 * has both non-null.
 */
using MileNor.Core;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.PlayVideoData;
using System.Collections.Generic;
using System.Linq;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using ThunderPlayerType = MileNor.Core.ThunderCloud.ThunderPlayerType;

namespace MileNor.Integrations.Core.Models.Catapult
{
    public class CatapultSettings : IntegrationDataSettings
    {
        public string FileFolder { get; set; }
        public string CustomFolderName { get; set; }
        /// <summary>
        /// Built anew on every read, so edits to the returned list are lost; the order is play id,
        /// season, week. Each configured name is lowercased, and a null falls back to its default
        /// text, e.g. LANTATRAWeek = "Lantatra.Week" gives "lantatra.week".
        /// </summary>
        public List<string> LantatraKeys => new List<string>
        {
            LANTATRAPlayId?.ToLower() ?? "lantatra.lantatra_playid",
            LANTATRAGameSeason?.ToLower() ?? "lantatra.lantatra_gameseason",
            LANTATRAWeek?.ToLower() ?? "lantatra.lantatra_week"
        };
        public string SelectedPlayDiagramSetting { get; set; }
        public bool TryGetPlayDiagramSettings(out PlayDiagramSettings settings)
        {
            // Both the registry lookup and the "LANTATRA" configuration must succeed; otherwise the out
            // value is null and the result is false.
            if (ServiceRegistry.TryGet<IDiagramConfigurationManager>(out var config) &&
                config.TryGetDiagramConfigurations("LANTATRA", out var integrationConfig))
            {
                // The Name match is exact and case-sensitive; the first match wins, and no match
                // leaves settings null so the method returns false.
                settings = integrationConfig.PlayDiagramSettings
                    .Where(x => x.Name == SelectedPlayDiagramSetting)
                    .FirstOrDefault();

                return settings != null;
            }

            settings = null;
            return false;
        }
        public string SelectedSobId { get; set; }
        public string SelectedGameplanId { get; set; }
        public LANTATRASubFolderType SubFolder { get; set; } = LANTATRASubFolderType.SeasonWeek;
        public bool SearchLibrary { get; set; } = false;
        public bool UseMirrorEngine { get; set; } = false;
        /// <summary>
        /// These defaults are already lowercase and equal the fallbacks used in LantatraKeys.
        /// </summary>
        public string LANTATRAPlayId { get; set; } = "lantatra.lantatra_playid";
        public string LANTATRAGameSeason { get; set; } = "lantatra.lantatra_gameseason";
        public string LANTATRAWeek { get; set; } = "lantatra.lantatra_week";
        public bool ImportDiagramsToPlayEditor { get; set; } = false;
        public bool ImportDiagramsSaveToLibrary { get; set; } = true;
        public LANTATRADiagramExportSettings DiagramExport { get; set; } = new LANTATRADiagramExportSettings();
        public ThunderPlayerType PlayerType { get; set; } = ThunderPlayerType.ThunderCloud;
        public bool LaunchPlayer { get; set; } = false;
        public bool OpenThunderPlaylist { get; set; } = true;
        // HUB Pro Export Settings
        public bool HubProUsePageNames { get; set; } = true;
        public bool HubProPrefixNumber { get; set; } = true;
        public int SelectedFolderType { get; set; } = 2;
        // JALRITEC User Folder Locations
        public List<MyJALRITECFolder> MyJALRITECFolders { get; set; } = [];
    }
}
