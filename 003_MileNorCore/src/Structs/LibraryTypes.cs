/*
 * Library type names, together with string extension methods that classify a type name
 * case-insensitively. Each method calls Equals on the receiver, so a null string throws
 * NullReferenceException.
 */
using System;

namespace MileNor.Core.Structs
{
    public static class LibraryTypes
    {
        public const string Library = "Library";
        public const string Templates = "Templates";
        public const string Backgrounds = "Backgrounds";
        public const string ShapeLibrary = "ShapeLibrary";
        public const string DrawingLibrary = "DrawingLibrary";
        public const string LANTATRAImport = "LANTATRAImport";
        public const string PEWizard = "PEWizard";
        public const string ScoutColumnSets = "ScoutColumnSets";
        public const string CutupDefinitions = "CutupDefinitions";
        public const string WalkThroughLibrary = "WalkThroughLibrary";

        /// <summary>
        /// True only for Templates, Backgrounds, ShapeLibrary and DrawingLibrary, in any case. For
        /// example "templates" gives true, while "Library" gives false here and true from IsMaster.
        /// </summary>
        public static bool IsLibrary(this string type)
        {
            return
                type.Equals(Templates, StringComparison.OrdinalIgnoreCase) ||
                type.Equals(Backgrounds, StringComparison.OrdinalIgnoreCase) ||
                type.Equals(ShapeLibrary, StringComparison.OrdinalIgnoreCase) ||
                type.Equals(DrawingLibrary, StringComparison.OrdinalIgnoreCase);
        }
        public static bool IsMaster(this string type)
        {
            return type.Equals(Library, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Backgrounds is the only archive type, and it also counts as a library in IsLibrary.
        /// </summary>
        public static bool IsArchive(this string type)
        {
            return type.Equals(Backgrounds, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Internal, so it can only be called inside this assembly.
        /// </summary>
        internal static bool IsLANTATRAConfiguration(this string type)
        {
            return type.Equals(LANTATRAImport, StringComparison.OrdinalIgnoreCase);
        }
    }

}
