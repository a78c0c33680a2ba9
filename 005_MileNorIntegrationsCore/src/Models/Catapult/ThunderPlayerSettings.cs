using MileNor.Integrations.Core.Enums;

namespace MileNor.Integrations.Core.Models.Catapult
{
    /// <summary>
    /// Same three player options as CatapultSettings, grouped for passing alone.
    /// </summary>
    public class ThunderPlayerSettings
    {
        public ThunderPlayerType PlayerType { get; set; }
        public bool LaunchPlayer { get; set; }
        public bool OpenThunderPlaylist { get; set; }
    }
}
