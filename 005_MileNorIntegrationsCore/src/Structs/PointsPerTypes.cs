
namespace MileNor.Integrations.Core.Structs
{
    public struct PointsPerTypes
    {
        /// <summary>
        /// LANTATRA diagrams use 18 points per yard, which is 6 per foot since a yard is 3 feet.
        /// </summary>
        public const double LANTATRAPointsPerYard = 18;
        public const double LANTATRAPointsPerFoot = 6;

        /// <summary>
        /// GAE uses one point per yard, so a foot is a third of a point; 10 yards gives 10 points,
        /// or 30 feet.
        /// </summary>
        public const double GAEPointsPerYard = 1;
        public const double GAEPointsPerFoot = 1.0 / 3.0;
    }
}
