/*
 * Stores export choices for fields, clip angles, media types, team and folders. It offers two
 * derived read-only values: a display string of the selected media types and a flag for whether
 * any field is chosen.
 */
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.QwikCut
{
    /// <summary>
    /// Per-user QwikCut export settings. The folder defaults sit under Documents\MileNor4.
    /// </summary>
    public class QwikCutSettings
    {
        public static string DefaultQwikCutFolder => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "QwikCut");
        public static string PrepareAndPresentFolder => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "PrepareAndPresent");

        public static string DefaultOfflineFolder => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "Offline");

        public string QwikCutFolder { get; set; } = DefaultQwikCutFolder;

        public List<string> SelectedFields { get; set; }

        public List<string> ClipAngles { get; set; }

        public List<MediaTypes> SelectedMediaTypes { get; set; }

        /// <summary>
        /// Built once for the type from EnumList and used to look up display names for the selected
        /// media types.
        /// </summary>
        private static readonly IEnumerable<EnumItem<MediaTypes>> allMediaTypes = EnumList.EnumItemOf<MediaTypes>();

        public bool AutoSizeRowHeight { get; set; } = false;

        /// <summary>
        /// Maps each selected value to the names of matching enum items and joins them with " | ".
        /// For example, two values named A and B give "A | B". A null list gives null and an empty
        /// list gives an empty string.
        /// </summary>
        public string SelectedMediaTypesAsString 
        {
            get
            {
                string result = null;

                if (SelectedMediaTypes != null)
                {
                    var con = SelectedMediaTypes.SelectMany(x => allMediaTypes.Where(y => y.Value == x));

                    result = string.Join(" | ", con.Select(x => x.Name));
                }

                return result;
            }
        }

        public string TeamId { get; set; }

        /// <summary>
        /// True only when at least one field is selected, so a null or empty SelectedFields counts
        /// as no settings.
        /// </summary>
        public bool HasSettings 
        {
            get
            {
                return SelectedFields != null && SelectedFields.Count > 0;
            }
        }

        public string OfflineFolder { get; set; } = DefaultOfflineFolder;
    }
}
