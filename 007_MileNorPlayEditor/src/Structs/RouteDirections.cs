/*
 * Holds the two route direction strings, up and down, and an array listing them in that order.
 */
using System;

namespace MileNor.PlayEditor.Structs
{
    public struct RouteDirections {
        public const string Up = "up";
        public const string Down = "down";

        public static readonly string[] DirectionValues = new string[] { Up.ToLower(), Down.ToLower() };
    }
}
