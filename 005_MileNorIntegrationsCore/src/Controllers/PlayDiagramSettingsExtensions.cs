using MileNor.Integrations.Core.Interfaces;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using PlayerRenderOptions = MileNor.Core.Models.PlayerRenderOptions;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// The drawing controllers' players are this part's IPlayer; the core settings know positions
    /// by the core PositionType, which has the same names.
    /// </summary>
    public static class PlayDiagramSettingsExtensions
    {
        /// <summary>
        /// The player's render options; null when the settings name no element for the position.
        /// </summary>
        public static PlayerRenderOptions GetPlayerOptions(this PlayDiagramSettings settings, IPlayer player)
        {
            if (!System.Enum.TryParse(player.Position.ToString(), out MileNor.Core.Models.PositionType position))
                return null;
            return settings.GetPlayerOptions(position);
        }
    }
}
