/*
 * Stores play-editor preferences: library folders, shape and drawing library lists, and wizard
 * configurations, kept separately for PowerPoint and Visio. It also holds defaults for flipping,
 * line styling, grouping and background handling.
 */
using System.Collections.Generic;

namespace MileNor.Core.PlayEditing
{
    public class PlayEditorSettings
    {
        /// <summary>
        /// The last segment holds a backslash, so the result is a Windows path, e.g.
        /// ...\MileNor4\Libraries\Shapes\OFF VIEW.
        /// </summary>
        public static string DefaultShapesLibrary => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "Libraries", "Shapes\\OFF VIEW");
        /// <summary>
        /// Uses the same layout as the shapes default but points under the Drawings (High School)
        /// library. Both paths are rebuilt from the current user's Documents folder on every read.
        /// </summary>
        public static string DefaultDrawingsLibrary => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "MileNor4", "Libraries", "Drawings (High School)\\OFF VIEW");

        /// <summary>
        /// A new settings object starts at the default library folders, so it points into
        /// Documents\MileNor4\Libraries until these are assigned.
        /// </summary>
        public string ShapeLibraryFolder { get; set; } = DefaultShapesLibrary;
        public string DrawingLibraryFolder { get; set; } = DefaultDrawingsLibrary;

        public bool PowerPointInitialized { get; set; } = false;
        public bool VisioInitialized { get; set; } = false;

        /// <summary>
        /// Library and config collections start as empty lists, so they can be enumerated without a
        /// null check unless a null is assigned.
        /// </summary>
        public IEnumerable<PlayLibrary> PowerPointShapeLibraries { get; set; } = new List<PlayLibrary>();
        public IEnumerable<PlayLibrary> PowerPointDrawingLibraries { get; set; } = new List<PlayLibrary>();
        public IEnumerable<PlayWizard> PowerPointConfigs { get; set; } = new List<PlayWizard>();

        public IEnumerable<PlayLibrary> VisioShapeLibraries { get; set; } = new List<PlayLibrary>();
        public IEnumerable<PlayLibrary> VisioDrawingLibraries { get; set; } = new List<PlayLibrary>();
        public IEnumerable<PlayWizard> VisioConfigs { get; set; } = new List<PlayWizard>();

        public bool AlwaysOpenPlayEditor { get; set; } = false;
        public string LibraryView { get; set; } = "Medium";

        public bool FlipHorizontal { get; set; } = false;
        public bool FlipVertical { get; set; } = false;
        /// <summary>
        /// Line style options start as the string "Default" and are kept as strings, not typed
        /// values.
        /// </summary>
        public string LineColor { get; set; } = "Default";
        public string LineThickness { get; set; } = "Default";
        public string LineDashType { get; set; } = "Default";
        public string LineEnd { get; set; } = "Default";
        public string LineEndSize { get; set; } = "Default";
        public bool GroupLine { get; set; } = false;
        public bool SendLineToBack { get; set; } = true;
        public bool GroupShape { get; set; } = false;
        public bool OverwriteBackground { get; set; } = true;
    }
}
