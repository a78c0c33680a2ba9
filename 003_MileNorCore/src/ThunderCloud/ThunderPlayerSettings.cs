/*
 * Groups three player options: player type, launching it, and opening a playlist.
 */
namespace MileNor.Core.ThunderCloud
{
    public class ThunderPlayerSettings
    {
        public ThunderPlayerType PlayerType { get; set; }
        public bool LaunchPlayer { get; set; }
        public bool OpenThunderPlaylist { get; set; }
    }
}
