/*
 * Holds line color options as string constants; Default and Match are the only two.
 */
namespace MileNor.Core.PlayEditing
{
    public struct LineColor
    {
        public const string Default = "Default";
        public const string Match = "Match";
    }
}
