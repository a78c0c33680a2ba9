/*
 * Application name strings, each value equal to its constant's name.
 */
namespace MileNor.Core.Structs
{
    public struct OfficeAppNames
    {
        public const string PowerPoint = "PowerPoint";
        public const string Visio = "Visio";
        public const string Word = "Word";
        public const string Excel = "Excel";
    }
}
