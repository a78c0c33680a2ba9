/*
 * File sort keys as string constants, for sorting by name or date.
 */
namespace MileNor.Core.Structs
{
    public struct FileSortTypes
    {
        public const string NameAsc = "nameAsc";
        public const string NameDesc = "nameDesc";
        public const string DateAsc = "newToOld";
        public const string DateDesc = "oldToNew";
    }
}
