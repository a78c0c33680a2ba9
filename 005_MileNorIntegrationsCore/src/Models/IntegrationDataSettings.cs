using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.CutupGenerator;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Integrations.Core.Models
{
    /// <summary>
    /// One partner's play data settings (Hudl, QwikCut, and the base of the Catapult and Hudl IQ
    /// settings), kept in the add-in's settings file.
    /// </summary>
    public class IntegrationDataSettings : IIntegrationDataSettings
    {
        private static readonly IEnumerable<EnumItem<MediaTypes>> allMediaTypes = EnumList.EnumItemOf<MediaTypes>();

        public List<JALRITECColumnSet> ColumnSets { get; set; } = new List<JALRITECColumnSet>();
        public List<CutupDefinition> CutupDefinitions { get; set; } = new List<CutupDefinition>();

        /// <summary>
        /// True once at least one column set is kept.
        /// </summary>
        public bool HasSettings => ColumnSets != null && ColumnSets.Count > 0;

        public string Library { get; set; }
        public string OfflineFolder { get; set; }
        public string PrepareAndPresentFolder { get; set; }
        public string SelectedColumnSet { get; set; }
        public List<MediaTypes> SelectedMediaTypes { get; set; }

        /// <summary>
        /// The selected media type names joined with " | "; null when no list is set.
        /// </summary>
        public string SelectedMediaTypesAsString
        {
            get
            {
                if (SelectedMediaTypes == null)
                    return null;
                var items = SelectedMediaTypes.SelectMany(x => allMediaTypes.Where(y => y.Value.Equals(x)));
                return string.Join(" | ", items.Select(x => x.Name));
            }
        }

        public string TeamId { get; set; }
        public bool FreqSortOnColumnClick { get; set; }
        public string BackgroundFile { get; set; }
        public string NotifyEmail { get; set; }
        public ExportPlayDataSettings ExportPlayDataSettings { get; set; } = new ExportPlayDataSettings();
        public List<string> SelectedFilterFields { get; set; } = new List<string>();
        public List<string> SelectedFilterLibraries { get; set; } = new List<string>();
        public int HudlPreferredFolderMode { get; set; }

        /// <summary>
        /// Saves the whole default settings store, which holds these settings.
        /// </summary>
        public void Save()
        {
            ServiceRegistry.SettingsService.Default.Save();
        }
    }
}
