/*
 * Holds the three route start strings and an array listing them as center, top, bottom; ToLower
 * leaves these lowercase values unchanged.
 */
using System;

namespace MileNor.PlayEditor.Structs
{
    public struct RouteStarts
    {
        public const string Center = "center";
        public const string Top = "top";
        public const string Bottom = "bottom";

        public static readonly string[] StartValues = new string[] { Center.ToLower(), Top.ToLower(), Bottom.ToLower() };
    }
}
