/*
 * Groups string constants into three structs: alignment choices, item type keys and page names.
 * The structs carry only const fields, so each value is fixed at compile time and read through the
 * type name without creating an instance.
 */
namespace MileNor.Playbook.Core.Structs
{
    public struct AlignmentTypes
    {
        public const string Center = "Center";
        public const string Left = "Left";
        public const string Right = "Right";
        public const string Top = "Top";
        public const string Bottom = "Bottom";
        /// <summary>
        /// The two NoResize values contain spaces, so they must be matched exactly as written.
        /// </summary>
        public const string NoResize = "No Resize";
        public const string NoResizeBottomCenter = "No Resize Bottom Center";
    }
    public struct ItemTypes
    {
        /// <summary>
        /// Item type keys are all lowercase, so an ordinal comparison against them must use the
        /// same case.
        /// </summary>
        public const string PowerPoint = "powerpoint";
        public const string Visio = "visio";
        public const string Blank = "blank";
        public const string Image = "image";
        public const string SVG = "svg";
        public const string QwikCut = "qwikcut";
        public const string Hudl = "hudl";
        public const string Catapult = "catapult";
        public const string LANTATRA = "lantatra";
        public const string Video = "video";
    }

    public  struct PlaybookPages
    {
        /// <summary>
        /// nameof makes each page constant equal to its own identifier, for example LibraryInstall
        /// holds "LibraryInstall", so renaming a constant also changes its value.
        /// </summary>
        public const string LibraryInstall = nameof(LibraryInstall);
        public const string TemplateInstall = nameof(TemplateInstall);
        public const string ExcelTemplateInstall = nameof(ExcelTemplateInstall);
        public const string PlaySelector = nameof(PlaySelector);
        public const string TemplateEditor = nameof(TemplateEditor);

        public const string ScoutColumnSetInstall = nameof(ScoutColumnSetInstall);

        public const string PlaySelectorAdvanced = nameof(PlaySelectorAdvanced);
        public const string PlaySelectorAI = nameof(PlaySelectorAI);
        public const string DownloadPage = nameof(DownloadPage);
        public const string LANTATRAConfigurationInstall = nameof(LANTATRAConfigurationInstall);
        public const string CutupGeneratorInstall = nameof(CutupGeneratorInstall);
    }
}
