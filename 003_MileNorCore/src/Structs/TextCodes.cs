/*
 * Text code keys as strings, each value equal to its constant's name.
 */
namespace MileNor.Core.Structs
{
    public struct TextCodes
    {
        public const string SuccessMessage = "SuccessMessage";
        public const string PackageMessage = "PackageMessage";
    }
}
