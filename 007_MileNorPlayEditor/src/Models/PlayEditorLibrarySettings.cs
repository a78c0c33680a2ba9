using MileNor.Core.PlayEditing;
using System.Collections.Generic;
using System.IO;

namespace MileNor.PlayEditor.Models
{
    /// <summary>
    /// Saved settings of one shape, drawing or walkthrough library file of the play editor: its
    /// file, order, z-order, how its items are added and the route defaults of its shapes.
    /// </summary>
    public class PlayEditorLibrarySettings
    {
        public string Name { get; set; }

        /// <summary>
        /// "ShapeLibrary" or "DrawingLibrary".
        /// </summary>
        public string LibraryType { get; set; }

        public string FileName { get; set; }

        public int Order { get; set; }

        public int ZOrder { get; set; }

        /// <summary>
        /// The order the wizard walks the shapes in, as the older PlayLibrary's NavOrder it is
        /// migrated from.
        /// </summary>
        public string NavOrder { get; set; } = "lefttoright";

        public string RouteDirection { get; set; } = "up";

        public string RouteStart { get; set; } = "center";

        public string Alignment { get; set; } = "Center";

        public bool UngroupOnAdd { get; set; } = false;

        public bool ReplaceShape { get; set; } = true;

        public string OnAdd { get; set; } = "update";

        public bool UseInAutoName { get; set; } = true;

        public bool AddDuplicateLayers { get; set; } = false;

        /// <summary>
        /// Route settings per shape name, overriding the library's.
        /// </summary>
        public Dictionary<string, ShapeItem> ShapeSettings { get; set; } = new Dictionary<string, ShapeItem>();

        public PlayEditorLibrarySettings DefaultShapeLibrary { get; set; }

        /// <summary>
        /// An entry for a file found in a walkthrough folder, which holds both kinds: a stencil
        /// (.vssx) is a shape library, any other file a drawing library.
        /// </summary>
        public static PlayEditorLibrarySettings Create(string filename, int order)
        {
            return new PlayEditorLibrarySettings
            {
                Order = order,
                Name = Path.GetFileNameWithoutExtension(filename),
                FileName = filename,
                ZOrder = 0,
                LibraryType = string.Equals(Path.GetExtension(filename), ".vssx", System.StringComparison.OrdinalIgnoreCase) ? "ShapeLibrary" : "DrawingLibrary"
            };
        }

        /// <summary>
        /// A copy that can be edited (as the Manage Libraries form does) without changing this one.
        /// </summary>
        public PlayEditorLibrarySettings Clone()
        {
            var clone = (PlayEditorLibrarySettings)MemberwiseClone();
            clone.ShapeSettings = new Dictionary<string, ShapeItem>(ShapeSettings);
            clone.DefaultShapeLibrary = DefaultShapeLibrary?.Clone();
            return clone;
        }
    }
}
