/*
 * Holds only a Default thickness constant; no other thickness is named here.
 */
namespace MileNor.Core.PlayEditing
{
    public struct LineThickness
    {
        public const string Default = "Default";
    }
}
