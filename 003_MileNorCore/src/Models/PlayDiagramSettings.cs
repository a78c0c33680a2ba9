/*
 * Holds the settings for drawing a play diagram: the diagram Type and league, display switches,
 * line widths, colors and fonts, jersey label mappings, per-element render settings, and the scale
 * and background-image calibration used to place players. The page-size, DPI-conversion,
 * flipped-background and player-option members each build a fresh ImportOptions from a subset of
 * these values and delegate to it, so they always see the current settings. TryImport reads a
 * saved configuration through Newtonsoft.Json, and Clone copies one under a new name.
 * PlayElementGroups lists the labeled play elements of each diagram type key, and Element
 * describes one entry of those lists.
 */
using Newtonsoft.Json;
using MileNor.Core.Converters;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using ColorConverter = MileNor.Core.Converters.ColorConverter;
using FontConverter = MileNor.Core.Converters.FontConverter;
using JsonConverterAttribute = System.Text.Json.Serialization.JsonConverterAttribute; // the converters named are System.Text.Json's
using Size = System.Windows.Size;

namespace MileNor.Core.Models
{
    public class PlayDiagramSettings
    {
        public string Name { get; set; }
        /// <summary>
        /// Built on each read from Type and Name; for example Type "OD" and Name "Base" give "OD:
        /// Base", and a null Name gives "OD: ". It has no setter, so reading JSON never sets it.
        /// </summary>
        public string DisplayName => this.Type + ": " + this.Name;
        /// <summary>
        /// The default matches the "OD" key of PlayElementGroups.List; the other keys there are
        /// "KO", "PT" and "FG".
        /// </summary>
        public string Type { get; set; } = "OD";
        public string League { get; set; } = "nfl";
        public bool MotionAtEnd { get; set; }
        public bool DisplayBlocking { get; set; } = false;
        /// <summary>
        /// DisplayMotion and NoOverlap start true and DisplayBlocking starts false; JSON that omits
        /// them keeps these defaults, and Clone copies all three.
        /// </summary>
        public bool DisplayMotion { get; set; } = true;
        public bool OffenseOnTop { get; set; }
        public bool NoOverlap { get; set; } = true;
        /// <summary>
        /// May be null. Clone carries a null over as null rather than turning it into an empty
        /// list, and ToImportOptions passes it on as the same reference.
        /// </summary>
        public IEnumerable<RenderSettings> RenderSettings { get; set; }

        /// <summary>
        /// LineWidth and PlayerLineWidth are passed to ImportOptions by ToImportOptions;
        /// ShapeLineWidth is not passed there and travels only through Clone and serialization.
        /// </summary>
        public float LineWidth { get; set; } = 3.5f;
        public float PlayerLineWidth { get; set; } = 1f;
        public float ShapeLineWidth { get; set; } = 3.5f;

        public bool DisplayRouteDepth { get; set; } = true;
        [JsonConverter(typeof(ColorConverter))]
        public Color RouteDepthColor { get; set; } = Color.Black;
        [JsonConverter(typeof(FontConverter))]
        public Font RouteDepthFont { get; set; } = Constants.DefaultFont;

        [JsonConverter(typeof(ColorConverter))]
        public Color SplitColor { get; set; } = Color.Black;
        [JsonConverter(typeof(FontConverter))]
        public Font SplitFont { get; set; } = Constants.DefaultFont;

        /// <summary>
        /// Both start as empty lists, which Clone copies item by item through Select into new
        /// lists.
        /// </summary>
        public List<JerseyLabelMapping> OffenseJerseyLabels { get; set; } = new List<JerseyLabelMapping>();
        public List<JerseyLabelMapping> DefenseJerseyLabels { get; set; } = new List<JerseyLabelMapping>();

        public bool DisplayDefPath { get; set; } = false;
        public bool DisplayCoverage { get; set; } = false;

        /// <summary>
        /// ShadeColor is not reset when DisplayShade is false, so turning shading back on restores
        /// the last color.
        /// </summary>
        public bool DisplayShade { get; set; } = false;
        [JsonConverter(typeof(ColorConverter))]
        public Color ShadeColor { get; set; } = Color.Black;

        public bool DisplayRoutes { get; set; } = true;

        /// <summary>
        /// The offense position choice. The nullable LANTATRAPositionTypeDef and UsePositionDef
        /// below hold defensive choices, and Clone fills a null one from the matching offense
        /// property.
        /// </summary>
        public LANTATRAPositionType LANTATRAPositionType { get; set; } = LANTATRAPositionType.AsPlayed;

        public bool UsePosition { get; set; } = false;

        /// <summary>
        /// Nullable so a configuration can leave it unset; after Clone the copy's value is never
        /// null, because a null takes LANTATRAPositionType.
        /// </summary>
        public LANTATRAPositionType? LANTATRAPositionTypeDef { get; set; }

        public bool? UsePositionDef { get; set; }

        public int GAEFieldType { get; set; } = 0;
        public bool ScaleToBackground { get; set; } = false;
        /// <summary>
        /// A file path, passed unchanged to ImportOptions and to clones; it is checked with
        /// File.Exists only when BackgroundFileSize is read.
        /// </summary>
        public string BackgroundFile { get; set; }
        public int FieldWidthInFeet { get; set; } = 160;
        /// <summary>
        /// ScaleHeight and ScaleWidth reach ImportOptions as ScaleHeightIn and ScaleWidthIn; at the
        /// defaults their ratio of 7.5 to 10 is the same 3:4 as the 720 by 960 fallback background
        /// size.
        /// </summary>
        public float ScaleHeight { get; set; } = 7.5f;
        public float ScaleWidth { get; set; } = 10f;

        /// <summary>
        /// Computed on every read rather than cached, so each access opens and decodes the image
        /// file again.
        /// </summary>
        public Size BackgroundFileSize
        {
            get
            {
                // The fallback of 960 by 720 is returned when BackgroundFile is null or empty,
                // names a file that doesn't exist, or can't be loaded as an image.
                Size bsize = new Size(960, 720);

                if (!string.IsNullOrEmpty(BackgroundFile) && File.Exists(BackgroundFile))
                {
                    // Any exception from loading, such as a file that is not a valid image, is
                    // caught and leaves the fallback size in place.
                    try
                    {
                        // The using disposes the Image once its width and height are read, which
                        // releases the lock Image.FromFile holds on the file.
                        using (Image currimg = Image.FromFile(BackgroundFile))
                        {
                            bsize = new Size(currimg.Width, currimg.Height);
                        }
                    }
                    catch
                    {
                    }
                }

                return bsize;
            }
        }

        /// <summary>
        /// Starts with BackgroundSettings' own defaults; Clone copies it through
        /// BackgroundSettings.Clone, so the two settings objects don't share the same instance.
        /// </summary>
        public BackgroundSettings BackgroundSettings { get; set; } = new BackgroundSettings();

        /// <summary>
        /// The page size at dpi dots per inch, as ImportOptions.GetPageSize works it out.
        /// </summary>
        public Size GetPageSize(int dpi)
        {
            // A new ImportOptions is built for each call, so changed settings take effect on the
            // next call with no refresh step.
            return ToImportOptions().GetPageSize(dpi);
        }

        /// <summary>
        /// A background value (in image pixels) at dpi dots per inch, as ImportOptions.ConvertValueToDPI.
        /// </summary>
        public double ConvertValueToDPI(double value, int dpi, bool flip)
        {
            return ToImportOptions().ConvertValueToDPI(value, dpi, flip);
        }

        /// <summary>
        /// A copy of the background image turned upside down (for offense on top); null without one.
        /// </summary>
        public string CreateFlippedBackgroundFile()
        {
            return ToImportOptions().CreateFlippedBackgroundFile();
        }

        /// <summary>
        /// The render settings of a position's play element, as ImportOptions.GetPlayerOptions.
        /// </summary>
        public PlayerRenderOptions GetPlayerOptions(PositionType position)
        {
            return ToImportOptions().GetPlayerOptions(position);
        }

        // The drawing settings that ImportOptions' drawing members read, copied as
        // LANTATRASettings.GetImportOptions copies them.
        private ImportOptions ToImportOptions()
        {
            // Copies nine values. LineWidth, PlayerLineWidth, the scales, BackgroundFile and
            // ScaleToBackground are copied by value, while RenderSettings and BackgroundSettings
            // are passed as the same object references, not copies. Display flags, colors, fonts,
            // jersey labels and the Hudl IQ style are not passed on.
            return new ImportOptions
            {
                LineWidth = LineWidth,
                PlayerLineWidth = PlayerLineWidth,
                RenderSettings = RenderSettings,
                BackgroundFile = BackgroundFile,
                ScaleToBackground = ScaleToBackground,
                BackGroundSettings = BackgroundSettings,
                ScaleHeightIn = ScaleHeight,
                ScaleWidthIn = ScaleWidth,
                FieldWidthInFeet = FieldWidthInFeet
            };
        }

        /// <summary>
        /// The Hudl IQ diagram style asked for (HudlIqStyles: "schematic" or "tracked"); null means schematic.
        /// Its own list offers it, so the property grid of the configurations form does not.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string HudlIqStyle { get; set; }

        /// <summary>
        /// Copies every setting except Name, which takes the argument. Color is a struct and is
        /// copied. Font is a reference, so the clone shares the same Font objects as the source,
        /// and disposing one affects both.
        /// </summary>
        /// <summary>
        /// Reads a LANTATRA workspace (a diagram configuration saved as JSON) from a file; false,
        /// with no settings, when the file can't be read or holds none.
        /// </summary>
        public static bool TryImport(string path, out PlayDiagramSettings settings)
        {
            // Any exception from reading the file or parsing the JSON is swallowed and shows only
            // as false. A file holding the JSON literal null parses without error but still
            // returns false through the null check. Properties missing from the JSON keep their
            // initializer defaults, because Newtonsoft.Json creates the object with the
            // parameterless constructor before filling it.
            try
            {
                settings = JsonConvert.DeserializeObject<PlayDiagramSettings>(File.ReadAllText(path));
            }
            catch (System.Exception)
            {
                settings = null;
            }
            return settings != null;
        }

        /// <summary>
        /// Name is the only value not taken from the source; every other settable property is
        /// copied, either in the object initializer or in the assignments after it.
        /// </summary>
        public PlayDiagramSettings Clone(string name)
        {
            var clone = new PlayDiagramSettings
            {
                Name = name,
                Type = Type,
                League = League,
                MotionAtEnd = MotionAtEnd,
                OffenseOnTop = OffenseOnTop,
                DisplayMotion = DisplayMotion,
                LineWidth = LineWidth,
                PlayerLineWidth = PlayerLineWidth,
                ShapeLineWidth = ShapeLineWidth
            };

            // The source items are cloned once into a list. The clone holds its own items, so edits
            // made to them persist and later changes to the source are not seen.
            clone.RenderSettings = RenderSettings == null ? null : RenderSettings.Select(x => x.Clone()).ToList();
            // Each jersey mapping is replaced by the result of its own Clone() in a new list, so
            // adding or removing entries on the clone leaves the source's lists unchanged.
            clone.OffenseJerseyLabels = OffenseJerseyLabels.Select(x => x.Clone()).ToList();
            clone.DefenseJerseyLabels = DefenseJerseyLabels.Select(x => x.Clone()).ToList();
            clone.DisplayDefPath = DisplayDefPath;
            clone.DisplayCoverage = DisplayCoverage;
            clone.DisplayShade = DisplayShade;
            clone.ShadeColor = ShadeColor;
            clone.DisplayBlocking = DisplayBlocking;
            clone.NoOverlap = NoOverlap;
            clone.DisplayRoutes = DisplayRoutes;
            clone.DisplayRouteDepth = DisplayRouteDepth;
            clone.RouteDepthColor = RouteDepthColor;
            clone.RouteDepthFont = RouteDepthFont;
            clone.SplitColor = SplitColor;
            clone.SplitFont = SplitFont;
            clone.LANTATRAPositionType = LANTATRAPositionType;
            clone.UsePosition = UsePosition;
            // A null defensive value takes the offense value. For example, LANTATRAPositionType
            // AsPlayed with a null Def gives the clone a Def of AsPlayed, so unlike the source the
            // clone never holds null here.
            clone.LANTATRAPositionTypeDef = (LANTATRAPositionTypeDef ?? LANTATRAPositionType);
            // The same fallback applies to the flag: UsePosition false with UsePositionDef null
            // gives the clone a UsePositionDef of false.
            clone.UsePositionDef = (UsePositionDef ?? UsePosition);
            clone.GAEFieldType = GAEFieldType;
            clone.ScaleToBackground = ScaleToBackground;
            // Only the path string is copied, so both objects point to the same image file on
            // disk.
            clone.BackgroundFile = BackgroundFile;
            clone.FieldWidthInFeet = FieldWidthInFeet;
            clone.ScaleHeight = ScaleHeight;
            clone.ScaleWidth = ScaleWidth;
            // A null BackgroundSettings stays null; otherwise the clone gets its own object
            // holding the same eight values.
            clone.BackgroundSettings = BackgroundSettings != null ? BackgroundSettings.Clone() : null;
            clone.HudlIqStyle = HudlIqStyle;

            return clone;
        }
    }

    /// <summary>
    /// Display options for one PlayElement: visibility switches for the player, jersey, route,
    /// split and target, plus shape, colors, font, and an optional Width and Height where null
    /// means no size was given.
    /// </summary>
    public class RenderSettings
    {
        public PlayElement PlayElement { get; set; }
        public bool Display { get; set; } = true;

        public bool DisplayJersey { get; set; } = true;
        public bool DisplayRoute { get; set; } = true;
        public bool DisplaySplit { get; set; } = true;
        public bool DisplayTargeted { get; set; }

        public string JerseyNumbers { get; set; }
        public string[] JerseyNumbersAsArray
        {
            get
            {
                return new string[] { };
            }
        }

        public PlayerShape Shape { get; set; }
        [JsonConverter(typeof(ColorConverter))]
        public Color Player { get; set; }
        [JsonConverter(typeof(ColorConverter))]
        public Color Text { get; set; }

        [JsonConverter(typeof(ColorConverter))]
        public Color Route { get; set; }

        [JsonConverter(typeof(FontConverter))]
        public Font Font { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }

        /// <summary>
        /// Copies member by member. Enums, flags, Color structs and the nullable sizes are copied
        /// by value, while the Font object is shared with the source.
        /// </summary>
        internal RenderSettings Clone()
        {
            return new RenderSettings
            {
                PlayElement = this.PlayElement,
                Display = Display,
                DisplayJersey = DisplayJersey,
                DisplayRoute = DisplayRoute,
                DisplaySplit = DisplaySplit,
                DisplayTargeted = DisplayTargeted,
                JerseyNumbers = JerseyNumbers,
                Shape = Shape,
                Player = this.Player,
                Text = Text,
                Route = Route,
                Font = Font,
                Width = Width,
                Height = Height
            };
        }
    }

    /// <summary>
    /// Eight calibration values for the background image, passed to ImportOptions as
    /// BackGroundSettings. The side defaults rise in order from LeftOutsideNumber at 151 to
    /// RightOutsideNumber at 1191, with the two hashes between them at 558 and 793.
    /// </summary>
    public class BackgroundSettings
    {
        public float LineOfScrimmage { get; set; } = 540;
        public float TenYards { get; set; } = 278;
        public float LeftOutsideNumber { get; set; } = 151;
        public float LeftInsideNumber { get; set; } = 210;
        public float LeftHash { get; set; } = 558;
        public float RightHash { get; set; } = 793;
        public float RightInsideNumber { get; set; } = 1132;
        public float RightOutsideNumber { get; set; } = 1191;

        /// <summary>
        /// Copies all eight floats; because they are value types, the copy shares nothing with the
        /// source.
        /// </summary>
        public BackgroundSettings Clone()
        {
            return new BackgroundSettings()
            {
                LineOfScrimmage = LineOfScrimmage,
                TenYards = TenYards,
                LeftOutsideNumber = LeftOutsideNumber,
                LeftInsideNumber = LeftInsideNumber,
                LeftHash = LeftHash,
                RightHash = RightHash,
                RightInsideNumber = RightInsideNumber,
                RightOutsideNumber = RightOutsideNumber
            };
        }
    }
    /// <summary>
    /// Maps each diagram type key to an ordered list of its play elements and labels. Every list
    /// holds exactly ten entries: "OD" has eight named elements and two PlayElement.None
    /// placeholders, "KO" six and four, "FG" eight and two, and "PT" ten named ones.
    /// </summary>
    public static class PlayElementGroups
    {
        /// <summary>
        /// readonly fixes only the dictionary reference. The dictionary and its lists can still be
        /// changed at run time, and every caller shares the same instances. Indexing with a key
        /// other than the four below throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<string, List<Element>> List = new Dictionary<string, List<Element>>() {
            {
                "OD", new List<Element>(new Element[] {
                    new Element{PlayElement = PlayElement.OLine, Label = "Offensive Line", IsRouteVisible = false, IsSplitVisible = false}, 
                    new Element{PlayElement = PlayElement.Quarterback, Label = "Quarterback"}, 
                    new Element{PlayElement = PlayElement.RunningBack, Label = "Running Back"},
                    new Element{PlayElement = PlayElement.TightEnd, Label = "Tight End"},
                    new Element{PlayElement = PlayElement.WideReciever, Label = "Wide Reciever"},
                    new Element{PlayElement = PlayElement.DLine, Label = "Defensive Line"},
                    new Element{PlayElement = PlayElement.Linebacker, Label = "Linebacker"},
                    new Element{PlayElement = PlayElement.DBack, Label = "Defensive Back"},
                    new Element{ PlayElement = PlayElement.None },
                    new Element{ PlayElement = PlayElement.None }
                })
            },
            {
                "KO", new List<Element>(new Element[] {
                    new Element{PlayElement = PlayElement.PlaceKicker, Label = "Kicker"},
                    new Element{PlayElement = PlayElement.OutsideCoverage, Label = "Outside Coverage"},
                    new Element{PlayElement = PlayElement.KickOffCoverage, Label = "Coverage"},
                    new Element{PlayElement = PlayElement.KickOffRtnr, Label = "Returner"},
                    new Element{PlayElement = PlayElement.KickOffBlk, Label = "Blocker"},
                    new Element{PlayElement = PlayElement.KickOffTeam, Label = "Return Team"},
                    new Element{ PlayElement = PlayElement.None },
                    new Element{ PlayElement = PlayElement.None },
                    new Element{ PlayElement = PlayElement.None },
                    new Element{ PlayElement = PlayElement.None }
                })
            },
            {
                "PT", new List<Element>(new Element[]{
                    new Element{PlayElement = PlayElement.PuntLongSnapper, Label = "Long Snapper"},
                    new Element{PlayElement = PlayElement.PuntGuardTackle, Label = "Guard/Tackle"},
                    new Element{PlayElement = PlayElement.PuntWing, Label = "Wing"},
                    new Element{PlayElement = PlayElement.PuntGunner, Label = "Gunner"},
                    new Element{PlayElement = PlayElement.PuntProt, Label = "Pers Protector"},
                    new Element{PlayElement = PlayElement.Punter, Label = "Punter"},
                    new Element{PlayElement = PlayElement.PuntRtnDef, Label = "Punt Coverage"},
                    new Element{PlayElement = PlayElement.PuntRtnVice, Label = "Vice"},
                    new Element{PlayElement = PlayElement.PuntRtnBlk, Label = "Return Blocker"},
                    new Element{PlayElement = PlayElement.PuntRtnr, Label = "Returner"}
                })
            },
            {
                "FG", new List<Element>(new Element[]{
                    new Element{PlayElement = PlayElement.FGLongSnapper, Label = "Long Snapper"},
                    new Element{PlayElement = PlayElement.FGGuardTackle, Label = "Guard/Tackle"},
                    new Element{PlayElement = PlayElement.FGWing, Label = "Wing"},
                    new Element{PlayElement = PlayElement.FGEnd, Label = "End"},
                    new Element{PlayElement = PlayElement.Holder, Label = "Holder"},
                    new Element{PlayElement = PlayElement.FGKicker, Label = "Kicker"},
                    new Element{PlayElement = PlayElement.FGDLos, Label = "Defensive Line"},
                    new Element{PlayElement = PlayElement.FGDBlk, Label = "Linebacker"},
                    new Element{ PlayElement = PlayElement.None },
                    new Element{ PlayElement = PlayElement.None }
                })
            }
        };
    }
    /// <summary>
    /// One entry of a PlayElementGroups list. PlayElement defaults to None and both visibility
    /// flags default to true, so an entry sets only what differs from these defaults.
    /// </summary>
    public class Element
    {
        public string Label { get; set; }
        public PlayElement PlayElement { get; set; } = PlayElement.None;

        public bool IsRouteVisible { get; set; } = true;
        public bool IsSplitVisible { get; set; } = true;
    }
}
