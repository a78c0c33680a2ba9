/*
 * Carries descriptive fields for one play, all nullable and null until set, with only PlayName
 * filled from the Play given to the constructor. DownDist is computed from Down and Distance, and
 * TryGetValue lets callers read any public property as a string by its name.
 */
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models.GoArmyEdge;

namespace MileNor.Core.GoArmyEdge
{
    public class PlayInfoGae : IPlayInfo
    {
        public string AwayTeam { get; set; } = null;
        public string AwayTeamSide { get; set; } = null;
        public int? AwayTeamScore { get; set; } = null;
        public string Clock { get; set; } = null;
        public int? Day { get; set; } = null;
        public int? Distance { get; set; } = null;
        public int? Down { get; set; } = null;
        /// <summary>
        /// Formats as down/distance, e.g. Down 3 and Distance 7 give "3/7"; null when either part
        /// is missing.
        /// </summary>
        public string DownDist
        {
            get
            {
                if (this.Down.HasValue && this.Distance.HasValue)
                {
                    return $"{this.Down}/{this.Distance}";
                }
                return null;
            }
        }
        public string Defense { get; set; } = null;
        public int? GSISGameKey { get; set; } = null;
        public int? GSISPlayId { get; set; } = null;
        public string Hash { get; set; } = null;
        public string HomeTeam { get; set; } = null;
        public string HomeTeamSide { get; set; } = null;
        public int? HomeTeamScore { get; set; } = null;
        public int? Month { get; set; } = null;
        public string Offense { get; set; } = null;
        public int? LANTATRAGameKey { get; set; } = null;
        public int? LANTATRAPlayId { get; set; } = null;
        public string PlayName { get; set; } = null;
        public int? PlayNo { get; set; } = null;
        public string FieldPosition { get; set; } = null;
        public int? Quarter { get; set; } = null;
        public int? Season { get; set; } = null;
        public int? Week { get; set; } = null;

        public PlayInfoGae(Play play)
        {
            PlayName = play.Name;
        }

        /// <summary>
        /// Finds the property by reflection on the runtime type using the exact, case-sensitive
        /// name and converts its value with ToString; returns false with value left null when no
        /// such property exists or its value is null, so an unset nullable int reads as absent.
        /// </summary>
        public bool TryGetValue(string property, out string value)
        {
            value = null;

            var returnValue = false;
            var reflectedProperty = this.GetType().GetProperty(property);
            if (reflectedProperty != null)
            {
                var item = reflectedProperty.GetValue(this);
                if (item != null)
                {
                    value = item.ToString();
                    returnValue = true;
                }
            }

            return returnValue;
        }
    }
}
