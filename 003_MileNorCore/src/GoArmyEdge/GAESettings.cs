/*
 * Holds the export and playback settings for this export and maps player labels to position types.
 * Merge makes a shallow copy overlaid with another instance's values and clears that copy's label
 * caches. TryGetPositionForLabel builds an offense table and a defense table from PositionMappings
 * on its first call and reuses them after that. GetImportOptions passes the folder and diagram
 * fields to a LANTATRASettings object to build import options. Save goes through the shared
 * settings service rather than through this instance.
 */
using MileNor.Core;
using MileNor.Core.Interfaces;
using System.Collections.Generic;
using MileNor.Core.Models;
using MileNor.Core.PlayParser;
using MileNor.Core.RenlaNo;
using PlayerPositionType = MileNor.Core.PlayParser.PlayerPositionType;

namespace MileNor.Integrations.Core.Models.GoArmyEdge
{
    public class GAESettings: IExportSVGSettings
    {                
        public string ExportFolder { get; set; }
        public string FileFolder { get; set; }
        public string SaveFilesFolder { get; set; }
        /// <summary>
        /// Calls the default store of the shared settings service; nothing from this instance is
        /// passed to it.
        /// </summary>
        public void Save()
        {
            ServiceRegistry.SettingsService.Default.Save();
        }

        /// <summary>
        /// Returns a new instance and does not reassign this one's fields; a null argument gives a
        /// plain copy. Because the copy comes from MemberwiseClone, reference members such as
        /// PositionMappings, ParserSettings and PlayDiagramSettings point to the same objects as
        /// this instance unless CopyValues replaces them.
        /// </summary>
        public GAESettings Merge(GAESettings settings)
        {
            // MemberwiseClone also copies the cached label dictionaries, so they are cleared on
            // the merged copy and rebuilt from its own mappings on the next lookup.
            GAESettings merged = this.MemberwiseClone() as GAESettings;
            if (settings != null)
            {
                merged.CopyValues(settings);
            }
            merged._offenseMapping = null;
            merged._defenseMapping = null;
            return merged;
        }

        /// <summary>
        /// Label caches that stay null until the first lookup; both are built in the same pass, so
        /// checking only _offenseMapping is enough.
        /// </summary>
        Dictionary<string, PlayerPositionType> _offenseMapping = null;
        Dictionary<string, PlayerPositionType> _defenseMapping = null;        
        /// <summary>
        /// On the first call, fills both caches from PositionMappings as it stands at that moment;
        /// later changes to PositionMappings are not seen unless the caches are reset, as Merge
        /// does on its copy. Lookups use the default string comparer, so they are case-sensitive
        /// and must match the trimmed entries exactly, and a null label makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public bool TryGetPositionForLabel(string label, bool isOffense, out PlayerPositionType positionType)
        {
            if (_offenseMapping == null)
            {
                _offenseMapping = new Dictionary<string, PlayerPositionType>();
                _defenseMapping = new Dictionary<string, PlayerPositionType>();
                foreach (GAEPositionMapping map in this.PositionMappings)
                {
                    bool doOffense;
                    // QB, RB, WR, TE and OL go into the offense table, and every other position
                    // type goes into the defense table.
                    switch (map.PositionType)
                    {
                        case PlayerPositionType.QB:
                        case PlayerPositionType.RB:
                        case PlayerPositionType.WR:
                        case PlayerPositionType.TE:
                        case PlayerPositionType.OL:
                            doOffense = true;
                            break;
                        default:
                            doOffense = false;
                            break;
                    }
                    if (doOffense)
                    {
                        foreach (string key in map.MappingsAsArray)
                        {
                            // When two mappings give the same label on the same side, the first
                            // one in PositionMappings is kept and later ones are skipped, so Add
                            // never throws on a duplicate; for example WR "X" followed by TE "X"
                            // keeps X as WR.
                            if (!_offenseMapping.ContainsKey(key))
                            {
                                _offenseMapping.Add(key, map.PositionType);
                            }
                        }
                    }
                    else
                    {
                        foreach (string key in map.MappingsAsArray)
                        {
                            if (!_defenseMapping.ContainsKey(key))
                            {
                                _defenseMapping.Add(key, map.PositionType);
                            }
                        }
                    }
                }
            }
            // isOffense selects which table answers; a label that is mapped only on the other side
            // returns false and leaves positionType at its default.
            if (isOffense)
            {
                return _offenseMapping.TryGetValue(label, out positionType);
            }
            else
            {
                return _defenseMapping.TryGetValue(label, out positionType);
            }
        }


        public bool ShowPlayInfo { get; set; } = false;
        public bool TapToContinueDrillCards { get; set; } = true;
        public double PreplayDrillCardTime { get; set; } = 3;
        public double PostplayDrillCardTime { get; set; } = 3;
        public double TimeBeforePlaybackStarts { get; set; } = 3;
        public double TimeAfterPlaybackEnds { get; set; } = 0;
        public double TimePerDrillArtifact { get; set; } = 3;
        public bool Autoplay { get; set; } = true;
        public bool Show3DRoutes { get; set; } = false;
        public bool PausePlayAtEnd { get; set; } = false;

        /// <summary>
        /// Read through ParserSettings, so it has no setter of its own and throws if ParserSettings
        /// has been set to null.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> IgnoreLayers { get => ParserSettings.IgnoreLayers; }
        public PlaybookSectionType ExportSection { get; set; } = PlaybookSectionType.Plays;
        public bool ExportDrills { get; set; } = false;
        /// <summary>
        /// The source for TryGetPositionForLabel's caches; the empty default list makes every
        /// lookup return false.
        /// </summary>
        public IEnumerable<GAEPositionMapping> PositionMappings { get; set; } = new List<GAEPositionMapping>();
        public ExportScaleType ScaleTo { get; set; } = ExportScaleType.ByOLine;
        public bool ExcludeDefenseDottedLines { get; set; } = false;
        public bool NumberPlayNames { get; set; } = false;        
        public int YardLine { get; set; } = 50;
        public bool YardLineUseLANTATRA { get; set; } = false;
        public string Hash { get; set; } = "M";
        public bool HashUseLANTATRA { get; set; } = false;
        public StandardFieldTypes FieldType { get; set; } = StandardFieldTypes.NFL;
        public ParserSettings ParserSettings { get; set; } = new ParserSettings();

        public bool WriteToSubfolder { get; set; }
        public string Subfolder { get; set; }
        public string SelectedPlayDiagramSetting { get; set; }
        public List<PlayDiagramSettings> PlayDiagramSettings { get; set; } = new List<PlayDiagramSettings>();

        /// <summary>
        /// The import options of the selected diagram settings, for drawing the plays of a Go Army
        /// Edge file into SaveFilesFolder (or its Subfolder), as the LANTATRA import builds them.
        /// </summary>
        public ImportOptions GetImportOptions()
        {
            // Only these five fields are carried over, and every other LANTATRASettings member
            // keeps its own default. The list reference is passed as is, so both objects share one
            // PlayDiagramSettings list.
            var settings = new MileNor.Core.LANTATRA.LANTATRASettings
            {
                SaveFilesFolder = SaveFilesFolder,
                Subfolder = Subfolder,
                WriteToSubfolder = WriteToSubfolder,
                SelectedPlayDiagramSetting = SelectedPlayDiagramSetting,
                PlayDiagramSettings = PlayDiagramSettings
            };
            return settings.GetImportOptions(null);
        }
    }
}
