using System.Collections.Generic;

namespace MileNor.Core.ThunderCloud
{
    /// <summary>
    /// The Catapult (ThunderCloud) settings: the download folder, the Catapult fields mapped to
    /// LANTATRA play data, and how presented plays are played.
    /// </summary>
    public class ThunderCloudSettings
    {
        public static string DefaultCatapultFolder => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "ThunderCloud");
        public static string PrepareAndPresentFolder => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "PrepareAndPresent");

        public string CatapultFolder { get; set; } = DefaultCatapultFolder;
        public Dictionary<string, string> CatapultLANTATRAFieldMappings { get; set; } = new Dictionary<string, string>();

        public ThunderPlayerType PlayerType { get; set; } = ThunderPlayerType.ThunderCloud;
        public bool LaunchPlayer { get; set; } = false;
        public bool OpenThunderPlaylist { get; set; } = true;

        /// <summary>
        /// The three player options, for preparing a playbook to present.
        /// </summary>
        public ThunderPlayerSettings GetPlayerSettings()
        {
            return new ThunderPlayerSettings { PlayerType = PlayerType, LaunchPlayer = LaunchPlayer, OpenThunderPlaylist = OpenThunderPlaylist };
        }
    }
}
