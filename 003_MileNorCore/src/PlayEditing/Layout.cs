/*
 * Holds layout names as string constants, so callers compare text, not enum values.
 */
namespace MileNor.Core.PlayEditing
{
    public struct Layout
    {
        public const string Large = "Large";
        public const string Medium = "Medium";
        public const string Detail = "Detail";
    }
}
