using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.Hudl
{
    /// <summary>
    /// The Hudl panel's settings: the play fields and clip angles shown, the media types chosen,
    /// the team, and the folders that downloads and offline copies go to.
    /// </summary>
    public class HudlSettings
    {
        public static string DefaultHudlFolder => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "Hudl");
        public static string PrepareAndPresentFolder => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "PrepareAndPresent");
        public static string DefaultOfflineFolder => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "Offline");

        public string HudlFolder { get; set; } = DefaultHudlFolder;
        public List<string> SelectedFields { get; set; }
        public List<string> ClipAngles { get; set; }
        public List<MediaTypes> SelectedMediaTypes { get; set; }

        private static readonly IEnumerable<EnumItem<MediaTypes>> allMediaTypes = EnumList.EnumItemOf<MediaTypes>();

        public bool AutoSizeRowHeight { get; set; } = false;

        /// <summary>
        /// The chosen media types' names joined with " | "; null when none were ever chosen.
        /// </summary>
        public string SelectedMediaTypesAsString => SelectedMediaTypes == null ? null
            : string.Join(" | ", SelectedMediaTypes.SelectMany(x => allMediaTypes.Where(y => y.Value == x)).Select(x => x.Name));

        public string TeamId { get; set; }

        /// <summary>
        /// Set up once at least one play field is chosen.
        /// </summary>
        public bool HasSettings => SelectedFields != null && SelectedFields.Count > 0;

        public string OfflineFolder { get; set; } = DefaultOfflineFolder;
    }
}
