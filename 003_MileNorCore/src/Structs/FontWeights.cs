/*
 * Font weight names as strings, from Light through Bold, each value equal to its constant's name.
 */
namespace MileNor.Core.Structs
{
    public struct FontWeights
    {
        public const string Light = "Light";
        public const string Regular = "Regular";
        public const string Medium = "Medium";
        public const string SemiBold = "SemiBold";
        public const string Bold = "Bold";
    }
}
