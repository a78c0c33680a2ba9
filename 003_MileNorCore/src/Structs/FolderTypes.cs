/*
 * Folder type names where each value equals its field name. ExcelTemplates has no LibraryTypes
 * counterpart, and LibraryTypes' PEWizard has none here.
 */
namespace MileNor.Core.Structs
{
    public class FolderTypes
    {
        public const string Library = "Library";
        public const string Templates = "Templates";
        public const string ExcelTemplates = "ExcelTemplates";
        public const string Backgrounds = "Backgrounds";
        public const string ShapeLibrary = "ShapeLibrary";
        public const string DrawingLibrary = "DrawingLibrary";
        public const string LANTATRAImport = "LANTATRAImport";
        public const string ScoutColumnSets = "ScoutColumnSets";
        public const string WalkThroughLibrary = "WalkThroughLibrary";
        public const string CutupDefinitions = "CutupDefinitions";
    }
}
