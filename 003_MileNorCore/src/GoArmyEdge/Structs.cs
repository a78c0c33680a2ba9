/*
 * Groups string constants naming movement types and speeds as static readonly fields on nested
 * structs, so callers compare text against named values instead of literals; each value equals its
 * field name.
 */
using System;

namespace MileNor.Core.GoArmyEdge
{
    internal class Structs
    {
        public struct MovementTypes
        {
            public static readonly string DownPath = "DownPath";
            public static readonly string Backpedal = "Backpedal";
            public static readonly string StrafeLeft = "StrafeLeft";
            public static readonly string StrafeRight = "StrafeRight";
            public static readonly string PassBlock = "PassBlock";
            public static readonly string PassDrop = "PassDrop";
            public static readonly string DriveBlock = "DriveBlock";
        }

        public struct Speeds
        {
            public static readonly string Quarter = "Quarter";
            public static readonly string Half = "Half";
            public static readonly string ThreeQuarters = "ThreeQuarters";
            public static readonly string Full = "Full";
        }
    }
}
