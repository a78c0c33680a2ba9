/*
 * String constants naming the library AI modes, "shadow" and "on".
 */
namespace MileNor.Core.Models.AI.Library
{
    public static class LibraryAIModes
    {
        public const string Shadow = "shadow";
        public const string On = "on";
    }
}
