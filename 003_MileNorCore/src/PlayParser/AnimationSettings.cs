/*
 * Holds six animation timing values. The parameterless constructor leaves all of them at zero. The
 * other constructor copies them from a PlaySettings.
 */
namespace MileNor.Core.PlayParser
{
    public class AnimationSettings
    {
        public AnimationSettings() { }
        /// <summary>
        /// Takes a snapshot of the values, so later changes to the PlaySettings are not seen here.
        /// A null argument throws on the first property read.
        /// </summary>
        public AnimationSettings(PlaySettings settings)
        {
            this.RunTime = settings.RunTime;
            this.OffensiveLine = settings.OffensiveLine;
            this.Quarterback = settings.Quarterback;
            this.SkilledPos = settings.SkilledPos;
            this.Defense = settings.Defense;
            this.BlockTime = settings.BlockTime;
        }


        public double RunTime { get; set; }
        public double OffensiveLine { get; set; }
        public double Quarterback { get; set; }
        public double SkilledPos { get; set; }
        public double Defense { get; set; }
        public double BlockTime { get; set; }
    }
}
