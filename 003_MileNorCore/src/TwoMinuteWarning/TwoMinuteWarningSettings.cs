using MileNor.Core.LANTATRA;
using MileNor.Core.Models;

namespace MileNor.Core.TwoMinuteWarning
{
    /// <summary>
    /// The Two Minute Warning import settings: the same named diagram settings, save folder and
    /// import options as the LANTATRA import, and the league whose field the plays are drawn on.
    /// </summary>
    public class TwoMinuteWarningSettings : LANTATRASettings
    {
        public string League { get; set; } = "HIGH SCHOOL";

        /// <summary>
        /// "NFL" gives the NFL field and "NCAA" the college one; any other league, the high school
        /// field. The match is exact and case-sensitive.
        /// </summary>
        public StandardFieldTypes GetFieldType()
        {
            switch (League)
            {
                case "NFL":
                    return StandardFieldTypes.NFL;
                case "NCAA":
                    return StandardFieldTypes.College;
                default:
                    return StandardFieldTypes.HighSchool;
            }
        }
    }
}
