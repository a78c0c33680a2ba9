using MileNor.Core.Models;
using System.Collections.Generic;
using System.Drawing;

namespace MileNor.Core.Models
{
    /// <summary>
    /// How LANTATRA plays are imported and drawn: where the files go and the diagram settings they
    /// are drawn with, copied from the play diagram settings by LANTATRASettings.GetImportOptions.
    /// </summary>
    public class ImportOptions
    {
        public string ToFolder { get; set; }
        public string Subfolder { get; set; }
        public bool WriteToSubfolder { get; set; }
        public string FileExtension { get; set; }
        public bool OverwriteFile { get; set; }
        public string League { get; set; }
        public bool MotionEnd { get; set; }
        public bool OffenseOnTop { get; set; }
        public bool DisplayRouteDepth { get; set; }
        public Color RouteDepthColor { get; set; }
        public Font RouteDepthFont { get; set; }
        public Color SplitColor { get; set; }
        public Font SplitFont { get; set; }
        public bool DisplayBlocks { get; set; }
        public bool DisplayMotion { get; set; }
        public bool NoOverlap { get; set; }
        public bool DisplayCoverage { get; set; }
        public float LineWidth { get; set; }
        public float PlayerLineWidth { get; set; }
        public IEnumerable<RenderSettings> RenderSettings { get; set; }
        public List<JerseyLabelMapping> OffenseJerseyLabels { get; set; }
        public List<JerseyLabelMapping> DefenseJerseyLabels { get; set; }
        public LANTATRAPositionType LANTATRAPositionType { get; set; }
        public bool UsePosition { get; set; }
        public LANTATRAPositionType? LANTATRAPositionTypeDef { get; set; }
        public bool? UsePositionDef { get; set; }
        public Dictionary<string, string> CatapultLANTATRAFieldMappings { get; set; }
        public string BackgroundFile { get; set; }
        public bool ScaleToBackground { get; set; }
        public BackgroundSettings BackGroundSettings { get; set; }
        public System.Windows.Size BackGroundImageSize { get; set; }
        public System.Windows.Size BackGroundImageResolutions { get; set; }
        public float ScaleHeightIn { get; set; }
        public float ScaleWidthIn { get; set; }
        public int FieldWidthInFeet { get; set; }
        public string LANTATRAPlayIdColumn { get; set; }
    }
}
