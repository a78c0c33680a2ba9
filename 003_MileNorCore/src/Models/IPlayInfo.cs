/*
 * Declares the descriptive data of one play: teams, scores, sides, clock, date parts, down and
 * distance, field position, hash, and game and play keys for two sources. Numeric fields are
 * nullable ints, so a missing value is null rather than zero.
 */
namespace MileNor.Core.Models
{
    public interface IPlayInfo
    {
        string AwayTeam { get; set; }
        int? AwayTeamScore { get; set; }
        string AwayTeamSide { get; set; }
        string Clock { get; set; }
        int? Day { get; set; }
        /// <summary>
        /// Defense, DownDist, Offense and PlayName are read-only here, unlike most members.
        /// </summary>
        string Defense { get; }
        int? Distance { get; set; }
        int? Down { get; set; }
        string DownDist { get; }
        string FieldPosition { get; set; }
        int? GSISGameKey { get; set; }
        int? GSISPlayId { get; set; }
        string Hash { get; set; }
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
        /// TryGetValue looks up a field by its property name and gives its value as text, returning
        /// false when it cannot.
        /// </summary>
        bool TryGetValue(string property, out string value);
    }
}
