/*
 * Holds three layout names as string constants, each equal to its name.
 */
namespace MileNor.PlayEditor.Structs
{
    public struct Layout
    {
        public const string Large = "Large";

        public const string Medium = "Medium";

        public const string Detail = "Detail";
    }
}
