using MileNor.Core.Models;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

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
        public Dictionary<string, string> OffLANTATRARoster { get; set; }
        public Dictionary<string, string> DefLANTATRARoster { get; set; }

        /// <summary>
        /// The diagram settings have been set up: there are render settings to draw the players with.
        /// </summary>
        public bool IsSetup => RenderSettings != null && RenderSettings.Any();

        /// <summary>
        /// Lays the plays out on the given field standard: its league and width (a CFL field is 65
        /// yards wide, the others 160 feet).
        /// </summary>
        public void InitializeField(StandardFieldTypes fieldType)
        {
            League = fieldType == StandardFieldTypes.College ? "NCAA" : fieldType.ToString();
            FieldWidthInFeet = fieldType == StandardFieldTypes.CFL ? 195 : 160;
        }

        /// <summary>
        /// ToFolder, or its Subfolder when WriteToSubfolder is set (created when missing).
        /// </summary>
        public string GetOutputFolder()
        {
            string folder = ToFolder;
            if (WriteToSubfolder && !string.IsNullOrEmpty(Subfolder))
            {
                folder = Path.Combine(ToFolder, Subfolder);
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        /// <summary>
        /// The page size at dpi dots per inch: the background image's size when the plays are scaled
        /// to it, else ScaleWidthIn by ScaleHeightIn inches (10 by 7.5 when unset).
        /// </summary>
        public System.Windows.Size GetPageSize(int dpi)
        {
            if (ScaleToBackground && ReadBackgroundImage())
            {
                return new System.Windows.Size(BackGroundImageSize.Width / BackGroundImageResolutions.Width * dpi,
                    BackGroundImageSize.Height / BackGroundImageResolutions.Height * dpi);
            }
            return new System.Windows.Size((ScaleWidthIn > 0 ? ScaleWidthIn : 10d) * dpi, (ScaleHeightIn > 0 ? ScaleHeightIn : 7.5) * dpi);
        }

        /// <summary>
        /// The background's line of scrimmage (in image pixels) at dpi dots per inch; flip measures
        /// it from the image's bottom edge instead of its top.
        /// </summary>
        public double ConvertLineOfScrimmageToDPI(int dpi, bool flip)
        {
            return ConvertValueToDPI(BackGroundSettings?.LineOfScrimmage ?? new BackgroundSettings().LineOfScrimmage, dpi, flip);
        }

        /// <summary>
        /// A top-to-bottom background value (in image pixels) at dpi dots per inch; flip measures
        /// it from the image's bottom edge instead of its top. 0 without a background image.
        /// </summary>
        public double ConvertValueToDPI(double value, int dpi, bool flip)
        {
            if (!ReadBackgroundImage())
                return 0;
            if (flip)
                value = BackGroundImageSize.Height - value;
            return value / BackGroundImageResolutions.Height * dpi;
        }

        /// <summary>
        /// A copy of the background image turned upside down (for offense on top); null without one.
        /// </summary>
        public string CreateFlippedBackgroundFile()
        {
            return new FillOptions { BackgroundImage = BackgroundFile }.CreateFlippedBackgroundFile();
        }

        /// <summary>
        /// The render settings of the player's play element, with the import's line widths; null
        /// when no settings name that element.
        /// </summary>
        public PlayerRenderOptions GetPlayerOptions(IPlayer player)
        {
            return GetPlayerOptions(player.Position);
        }

        /// <summary>
        /// The render settings of a position's play element, with the import's line widths; null
        /// when no settings name that element.
        /// </summary>
        public PlayerRenderOptions GetPlayerOptions(PositionType position)
        {
            PlayElement element;
            switch (position)
            {
                case PositionType.Quarterback: element = PlayElement.Quarterback; break;
                case PositionType.Runningback: element = PlayElement.RunningBack; break;
                case PositionType.TightEnd: element = PlayElement.TightEnd; break;
                case PositionType.WideReciever: element = PlayElement.WideReciever; break;
                case PositionType.DefensiveLine: element = PlayElement.DLine; break;
                case PositionType.Linebacker: element = PlayElement.Linebacker; break;
                case PositionType.Defense:
                case PositionType.DefensiveBack: element = PlayElement.DBack; break;
                case PositionType.Center:
                case PositionType.LeftGuard:
                case PositionType.RightGuard:
                case PositionType.LeftTackle:
                case PositionType.RightTackle:
                case PositionType.Offense: element = PlayElement.OLine; break;
                default:
                    if (!System.Enum.TryParse(position.ToString(), out element))
                        return null;
                    break;
            }

            RenderSettings settings = RenderSettings?.FirstOrDefault(x => x.PlayElement == element);
            if (settings == null)
                return null;

            return new PlayerRenderOptions
            {
                Display = settings.Display,
                DisplayJersey = settings.DisplayJersey,
                DisplayRoute = settings.DisplayRoute,
                DisplaySplit = settings.DisplaySplit,
                DisplayTargeted = settings.DisplayTargeted,
                Shape = settings.Shape,
                Color = ToMediaColor(settings.Player),
                Text = ToMediaColor(settings.Text),
                Route = ToMediaColor(settings.Route),
                Font = settings.Font,
                LineWidth = LineWidth,
                PlayerLineWidth = PlayerLineWidth
            };
        }

        private static System.Windows.Media.Color ToMediaColor(Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Reads the background image's size and resolution once; false without an image file.
        /// </summary>
        private bool ReadBackgroundImage()
        {
            if (string.IsNullOrEmpty(BackgroundFile) || !File.Exists(BackgroundFile))
                return false;
            if (BackGroundImageResolutions.Width <= 0 || BackGroundImageResolutions.Height <= 0)
            {
                using (var image = Image.FromFile(BackgroundFile))
                {
                    BackGroundImageSize = new System.Windows.Size(image.Width, image.Height);
                    BackGroundImageResolutions = new System.Windows.Size(image.HorizontalResolution, image.VerticalResolution);
                }
            }
            return true;
        }
    }
}
