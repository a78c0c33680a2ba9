/*
 * Holds the styling and placement options for adding one shape. Line and grouping values come from
 * the editor settings, and add behaviour comes from the library settings. Route direction and
 * start come from a per-shape entry when the library has one for the shape name. The constructor
 * sets every property once, and only OnAdd can be changed afterwards.
 */
using MileNor.Core.PlayEditing;
using MileNor.PlayEditor.Interfaces;

namespace MileNor.PlayEditor.Models
{
    public class ItemStyling
    {
        public ItemStyling(IPlayEditorSettings settings, string shapeName, PlayEditorLibrarySettings librarySettings, bool? horizontal = null, bool? vertical = null)
        {
            // A passed flip value overrides the editor setting and null falls back to it, so
            // passing false forces no flip even when the settings flip.
            FlipVertical = vertical.HasValue ? vertical.Value : settings.FlipVertical;
            FlipHorizontal = horizontal.HasValue ? horizontal.Value : settings.FlipHorizontal;

            LineColor = settings.LineColor;
            LineThickness = settings.LineThickness;
            LineDashType = settings.LineDashType;
            LineEnd = settings.LineEnd;
            LineEndSize = settings.LineEndSize;
            GroupLine = settings.GroupLine;
            SendLineToBack = settings.SendLineToBack;
            GroupShape = settings.GroupShape;
            OverwriteBackground = settings.OverwriteBackground;

            UngroupOnAdd = librarySettings.UngroupOnAdd;
            ReplaceShape = librarySettings.ReplaceShape;
            OnAdd = librarySettings.OnAdd;
            Alignment = librarySettings.Alignment;
            UseInAutoName = librarySettings.UseInAutoName;
            AddDuplicateLayers = librarySettings.AddDuplicateLayers;

            // A per-shape entry keyed by shapeName replaces the library-wide route values as a
            // whole: a null RouteStart in the entry becomes "center", not the library's
            // RouteStart.
            if (librarySettings.ShapeSettings.TryGetValue(shapeName, out ShapeItem item))
            {
                // Only the exact string "down" gives true; "Down", null or any other value gives
                // false.
                DrawRouteDown = item.RouteDirection == "down";
                RouteLocation = item.RouteStart ?? "center";
            }
            else
            {
                DrawRouteDown = librarySettings.RouteDirection == "down";
                RouteLocation = librarySettings.RouteStart ?? "center";
            }
        }
        public bool FlipHorizontal { get; private set; }
        public bool FlipVertical { get; private set; }
        public string LineColor { get; private set; }
        public string LineThickness { get; private set; }
        public string LineDashType { get; private set; }
        public string LineEnd { get; private set; }
        public string LineEndSize { get; private set; }
        public bool GroupLine { get; private set; }
        public bool SendLineToBack { get; private set; }
        public bool GroupShape { get; private set; }
        public bool OverwriteBackground { get; private set; }

        public bool DrawRouteDown { get; private set; } = false;
        public string RouteLocation { get; private set; } = "center";
        public bool UngroupOnAdd { get; private set; } = false;
        public bool ReplaceShape { get; private set; } = true;
        public string Alignment { get; private set; } = "Center";
        public string OnAdd { get; set; } = "update";
        public bool UseInAutoName { get; private set; } = true;
        public bool AddDuplicateLayers { get; private set; } = false;
    }
}
