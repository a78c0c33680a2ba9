/*
 * Contract for the facts about one play: teams, scores, sides, clock, date parts, down and
 * distance, field position, hash, and game and play keys from two sources. Most numbers are
 * nullable so an unknown value can stay null.
 */
using MileNor.Core.Models;

namespace MileNor.Playbook.Core.Interfaces
{
    public interface IPlayInfo
    {
        string AwayTeam { get; set; }
        int? AwayTeamScore { get; set; }
        string AwayTeamSide { get; set; }
        string Clock { get; set; }
        int? Day { get; set; }
        string Defense { get; }
        int? Distance { get; set; }
        int? Down { get; set; }
        /// <summary>
        /// Defense, DownDist, Offense and PlayName have only getters, unlike most other properties
        /// here.
        /// </summary>
        string DownDist { get; }
        string FieldPosition { get; set; }
        int? GSISGameKey { get; set; }
        int? GSISPlayId { get; set; }
        string Hash { get; set;  }
        string HomeTeam { get; set; }
        int? HomeTeamScore { get; set; }
        string HomeTeamSide { get; set; }
        int? Month { get; set; }
        string Offense { get; }
        int? LANTATRAGameKey { get; set; }
        int? LANTATRAPlayId { get; set; }
        string PlayName { get; }
        int? PlayNo { get; set; }
        int? Quarter { get; set; }
        int? Season { get; set; }
        int? Week { get; set; }

        /// <summary>
        /// Looks a value up by property name, following the Try pattern with a bool result and an
        /// out string.
        /// </summary>
        bool TryGetValue(string property, out string value);
    }
}
