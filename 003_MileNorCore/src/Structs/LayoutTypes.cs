/*
 * Layout type names, plus a list holding all three in order. The field is readonly, but the list
 * itself can still be modified.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace MileNor.Core.Structs
{
    public struct LayoutTypes
    {
        public const string Play = "Play";
        public const string Period = "Period";
        public const string Header = "Header";

        public static readonly List<string> LayoutTypesList = new List<string>
        {
            Play, Period, Header,
        };
    }
}
