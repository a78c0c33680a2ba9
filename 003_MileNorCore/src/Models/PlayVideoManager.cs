/*
 * Holds option objects for exporting and uploading plays and for styling drawn items.
 * ExportOptions and UploadOptions are plain settings holders with a few derived properties.
 * ItemStyling copies values from PlayEditorSettings when it is built and is read-only after that.
 * When a shape library is named, the route direction and start come from that library.
 */
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.PlayEditing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MileNor.Core.Models
{
    public class ExportOptions
    {
        public string ExportFolder { get; set; }
        public LearnToWin.Folder L2WExportFolder { get; set; }
        /// <summary>
        /// Unless set otherwise, an export uses VideoExportFormat.PptX, ExportConversion.None and
        /// UploadAllPlays true.
        /// </summary>
        public VideoExportFormat ExportFormat { get; set; } = VideoExportFormat.PptX;

        public string TransformTemplate { get; set; }

        public bool TransformExport { get; set; } = false;
        public bool TransformFlipDrawing { get; set; }
        public bool ExportOneFile { get; set; } = false;
        public bool ExportSelection { get; set; } = false;
        public int[] PagesToExport { get; set; }
        public ExportConversion ConvertType { get; set; } = ExportConversion.None;
        public bool UploadAllPlays { get; set; } = true;
        public string ExportFileExtension
        {
            get
            {
                // A PDF conversion decides the extension before the format is checked, so
                // ExportFormat Png with ConvertType PDF gives ".pdf". Any format other than Ppt,
                // PptX or Png falls through to ".bmp".
                if (ConvertType == ExportConversion.PDF)
                    return ".pdf";
                else if (ExportFormat == VideoExportFormat.Ppt)
                    return ".ppt";
                else if (ExportFormat == VideoExportFormat.PptX)
                    return ".pptx";
                else if (ExportFormat == VideoExportFormat.Png)
                    return ".png";
                else
                    return ".bmp";
            }
        }

        public bool UsePageName { get; set; } = false;
        public VideoExportSlideSize SlideSize { get; set; }

        /// <summary>
        /// Computed each time and never stored: it is true only when ConvertType is None, so
        /// choosing any conversion turns it off.
        /// </summary>
        public bool IncludeBlanks { get => ConvertType == ExportConversion.None; }

        public UploadOptions UploadOptions { get; set; }

    }

    public class UploadOptions
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Partner { get; set; }

        public string RootId { get; set; }
        public string PlayBookFolderId { get; set; }

        public string SideOfBallId { get; set; }

        public bool PrefixHubImageNames { get; set; } = false;

        public Models.PlayVideoData.FolderDataHudl HudlFolder { get; set; }

        public Models.PlayVideoData.FolderDataQwikCut QwikCutFolder { get; set; }

        public Models.PlayVideoData.FolderDataCatapult CatapultFolder { get; set; }

        /// <summary>
        /// Returns the name of the first folder that is set, checked in the order Hudl, QwikCut,
        /// Catapult, so when two are set the later one is ignored. Returns null when none is set.
        /// </summary>
        public string FolderName 
        {
            get
            {
                if (HudlFolder != null)
                {
                    return HudlFolder.Name;
                }
                else if (QwikCutFolder != null)
                {
                    return QwikCutFolder.Name;
                }
                else if (CatapultFolder != null)
                {
                    return CatapultFolder.Name;
                }
                else
                    return null;
            }
        }
    }

    public class ItemStyling
    {
        public bool SendLineToBack { get; private set; } = true;
        public bool FlipHorizontal { get; private set; }
        public bool FlipVertical { get; private set; }
        public string LineColor { get; private set; }
        public string LineThickness { get; private set; }
        public string LineDashType { get; private set; }
        public string LineEnd { get; private set; }
        public string LineEndSize { get; private set; }
        public bool GroupLine { get; private set; }
        public bool DrawRouteDown { get; private set; } = false;
        public string RouteLocation { get; private set; } = "center";

        public bool GroupShape { get; private set; }
        public bool OverwriteBackground { get; private set; }

        /// <summary>
        /// horizontal and vertical replace the flips from settings only when they are non-null, so
        /// passing false still overrides a true setting.
        /// </summary>
        public ItemStyling(PlayEditorSettings settings, string shapeName = null, string libraryName = null, bool? horizontal = null, bool? vertical = null)
        {
            FlipVertical = vertical ?? settings.FlipVertical;
            FlipHorizontal = horizontal ?? settings.FlipHorizontal;
            LineColor = settings.LineColor;
            LineThickness = settings.LineThickness;
            LineDashType = settings.LineDashType;
            LineEnd = settings.LineEnd;
            LineEndSize = settings.LineEndSize;
            GroupLine = settings.GroupLine;
            SendLineToBack = settings.SendLineToBack;
            GroupShape = settings.GroupShape;
            OverwriteBackground = settings.OverwriteBackground;
            // The route defaults set here stay in place when no library is named or no library has
            // that name.
            DrawRouteDown = false;
            RouteLocation = "center";

            if (!string.IsNullOrEmpty(libraryName))
            {
                // The library is matched by exact, case-sensitive name, and the first match wins
                // if names repeat.
                var shapeLibrary = settings.VisioShapeLibraries.FirstOrDefault(x => x.Name == libraryName);
                if (shapeLibrary != null)
                {
                    // Route settings for the shape take priority over the library's own.
                    // RouteDirection must equal "down" exactly, and a null RouteStart falls back
                    // to "center".
                    if (shapeLibrary.ShapeSettings.TryGetValue(shapeName, out var shapeSettingsValue))
                    {
                        DrawRouteDown = shapeSettingsValue.RouteDirection == "down";
                        RouteLocation = shapeSettingsValue.RouteStart ?? "center";
                    }
                    else
                    {
                        // since there are no route settings on the parent library drawings, using the library settings
                        DrawRouteDown = shapeLibrary.RouteDirection == "down";
                        RouteLocation = shapeLibrary.RouteStart ?? "center";
                    }
                }
            }
        }
    }
}
