/*
 * Holds only one line thickness constant, the string Default.
 */
namespace MileNor.PlayEditor.Structs
{
    public struct LineThickness
    {
        public const string Default = "Default";
    }
}
