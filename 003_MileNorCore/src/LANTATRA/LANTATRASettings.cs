/*
 * Holds saved LANTATRA diagram-import preferences and turns them into ImportOptions. Both
 * GetImportOptions overloads first resolve the selected PlayDiagramSettings through
 * GetPlayDiagramSettings. They then copy its drawing, labeling, position and background values
 * onto a new ImportOptions, along with the play-id column kept on this object. The first overload
 * takes the destination folder, file extension and overwrite flag from the caller. The second uses
 * SaveFilesFolder and the stored subfolder settings, always sets overwrite and leaves the
 * extension unassigned.
 */
using MileNor.Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.LANTATRA
{
    public class LANTATRASettings
    {
        public string FileFolder { get; set; }
        public string SaveFilesFolder { get; set; }
        public bool WriteToSubfolder { get; set; }
        public string Subfolder { get; set; }
        /// <summary>
        /// Name of the PlayDiagramSettings entry that GetPlayDiagramSettings picks, matched by
        /// exact, case-sensitive string equality.
        /// </summary>
        public string SelectedPlayDiagramSetting { get; set; }
        public List<string> DataFileColumns { get; set; }
        public string DataFileLANTATRAPlayIdColumn { get; set; }
        public List<PlayDiagramSettings> PlayDiagramSettings { get; set; } = new List<PlayDiagramSettings>();
        public bool RouteAndSplitMigrated { get; set; } = false;

        /// <summary>
        /// Returns the first entry whose Name equals SelectedPlayDiagramSetting, so with duplicate
        /// names the earlier one wins. When nothing matches it returns a fresh default
        /// PlayDiagramSettings that is not added to the list, so edits to that object are not
        /// stored in these settings.
        /// </summary>
        public PlayDiagramSettings GetPlayDiagramSettings()
        {
            var pds = PlayDiagramSettings.Where(x => x.Name == SelectedPlayDiagramSetting).FirstOrDefault();

            if (pds == null)
                pds = new PlayDiagramSettings();

            return pds;
        }

        public ImportOptions GetImportOptions(string toFolder, string extension, bool overwrite, Dictionary<string, string> catapultLANTATRAFieldMappings)
        {
            var pds = GetPlayDiagramSettings();

            var results = new ImportOptions()
            {
                ToFolder = toFolder,
                League = pds.League
            };

            // Makes sure the extension starts with a dot: "png" becomes ".png", while ".png" is
            // kept as is.
            results.FileExtension = extension.StartsWith(".") ? extension : "." + extension;
            results.MotionEnd = pds.MotionAtEnd;
            results.OffenseOnTop = pds.OffenseOnTop;
            results.DisplayRouteDepth = pds.DisplayRouteDepth;
            results.RouteDepthColor = pds.RouteDepthColor;
            results.RouteDepthFont = pds.RouteDepthFont;
            results.SplitColor = pds.SplitColor;
            results.SplitFont = pds.SplitFont;
            results.DisplayBlocks = pds.DisplayBlocking;
            results.DisplayMotion = pds.DisplayMotion;
            results.NoOverlap = pds.NoOverlap;
            results.DisplayCoverage = pds.DisplayCoverage;
            results.LineWidth = pds.LineWidth;
            results.PlayerLineWidth = pds.PlayerLineWidth;
            results.RenderSettings = pds.RenderSettings;
            results.OverwriteFile = overwrite;
            results.OffenseJerseyLabels = pds.OffenseJerseyLabels;
            results.DefenseJerseyLabels = pds.DefenseJerseyLabels;
            results.LANTATRAPositionType = pds.LANTATRAPositionType;
            results.UsePosition = pds.UsePosition;
            // When LANTATRAPositionTypeDef and UsePositionDef are null they fall back to
            // LANTATRAPositionType and UsePosition. An entry without its own Def values therefore
            // uses the same ones for both.
            results.LANTATRAPositionTypeDef = pds.LANTATRAPositionTypeDef ?? (pds.LANTATRAPositionType);
            results.UsePositionDef = pds.UsePositionDef ?? (pds.UsePosition);
            results.CatapultLANTATRAFieldMappings = catapultLANTATRAFieldMappings;
            results.BackgroundFile = pds.BackgroundFile;
            results.ScaleToBackground = pds.ScaleToBackground;
            results.BackGroundSettings = pds.BackgroundSettings;
            results.ScaleHeightIn = pds.ScaleHeight;
            results.ScaleWidthIn = pds.ScaleWidth;
            results.FieldWidthInFeet = pds.FieldWidthInFeet;
            // The play-id column comes from this object rather than from the selected diagram
            // setting, so every diagram setting shares it.
            results.LANTATRAPlayIdColumn = DataFileLANTATRAPlayIdColumn;

            return results;
        }


        /// <summary>
        /// Builds options from the stored folder settings. ToFolder is SaveFilesFolder, and
        /// Subfolder and WriteToSubfolder are copied, which the other overload does not set.
        /// OverwriteFile is always true and FileExtension is not assigned here.
        /// </summary>
        public ImportOptions GetImportOptions(Dictionary<string, string> fieldMappings)
        {

            var pds = GetPlayDiagramSettings();
            var results = new ImportOptions()
            {
                ToFolder = SaveFilesFolder,
                Subfolder = Subfolder,
                League = pds.League,
                WriteToSubfolder = WriteToSubfolder,
                MotionEnd = pds.MotionAtEnd,
                OffenseOnTop = pds.OffenseOnTop,
                DisplayRouteDepth = pds.DisplayRouteDepth,
                RouteDepthColor = pds.RouteDepthColor,
                RouteDepthFont = pds.RouteDepthFont,
                SplitColor = pds.SplitColor,
                SplitFont = pds.SplitFont,
                NoOverlap = pds.NoOverlap,
                DisplayBlocks = pds.DisplayBlocking,
                DisplayMotion = pds.DisplayMotion,
                DisplayCoverage = pds.DisplayCoverage,
                LineWidth = pds.LineWidth,
                PlayerLineWidth = pds.PlayerLineWidth,
                RenderSettings = pds.RenderSettings,
                OverwriteFile = true,
                OffenseJerseyLabels = pds.OffenseJerseyLabels,
                DefenseJerseyLabels = pds.DefenseJerseyLabels,
                LANTATRAPositionType = pds.LANTATRAPositionType,
                UsePosition = pds.UsePosition,
                LANTATRAPositionTypeDef = pds.LANTATRAPositionTypeDef ?? (pds.LANTATRAPositionType),
                UsePositionDef = pds.UsePositionDef ?? (pds.UsePosition),
                CatapultLANTATRAFieldMappings = fieldMappings,
                BackgroundFile = pds.BackgroundFile,
                ScaleToBackground = pds.ScaleToBackground,
                BackGroundSettings = pds.BackgroundSettings,
                ScaleHeightIn = pds.ScaleHeight,
                ScaleWidthIn = pds.ScaleWidth,
                FieldWidthInFeet = pds.FieldWidthInFeet,
                LANTATRAPlayIdColumn = DataFileLANTATRAPlayIdColumn
            };

            return results;
        }
    }
}
