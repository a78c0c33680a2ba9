/*
 * Converts a PowerPoint slide into a Core.PlayParser.SVGPage, and stores per-slide settings as
 * JSON in slide tags or in Visio page-sheet user properties. ToSVGPage edits the slide in place.
 * It strips helper shapes, captures and removes the title, renders a thumbnail of what is left,
 * then reads each settings tag back through the Get methods. Every Set method writes JSON with
 * double quotes replaced by "|", and the matching Get turns them back before Json.NET parses it,
 * so stored text must be read through the Get paired with its Set. COM objects fetched here are
 * released with Marshal.ReleaseComObject once used.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using MileNor.Core.Models;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Image = System.Drawing.Image;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace MileNor.PowerPoint.Helpers
{
    public static class PlayHelper
    {
        /// <summary>
        /// The slide is changed, not copied. The title shape and the excluded or helper shapes are
        /// deleted before the thumbnail is exported, so the thumbnail shows the slide without them.
        /// Title stays "Undefined", and TitleAsImage stays null, when fillOptions.UseFileName is
        /// set or no title shape is found.
        /// </summary>
        public static Core.PlayParser.SVGPage ToSVGPage(Slide fromSlide, FillOptions fillOptions)
        {
            string title = "Undefined";
            Image titleImage = null;

            var shapes = fromSlide.Shapes;

            // cleanup a dirty copy
            SlideHelper.RemoveShapeByName(fromSlide, "LineEndRange");

            // With UseFileName set, the title shape is left on the slide and so appears in the
            // thumbnail.
            if (!fillOptions.UseFileName)
            {
                Shape titleShape = ShapeHelper.FindTitleShape(shapes);
                if (titleShape != null)
                {
                    // The bitmap must be taken before the Delete call below removes the shape from
                    // the slide.
                    titleImage = ShapeToBitmap(titleShape);
                    var textFormat = titleShape.TextEffect;
                    title = textFormat.Text;
                    Marshal.ReleaseComObject(textFormat);

                    // Deleting the title keeps it out of the thumbnail, which is exported after
                    // this block.
                    titleShape.Delete();
                    
                    Marshal.ReleaseComObject(titleShape);
                }
            }

            // cleanup a dirty copy
            ShapeHelper.RemoveShapesMarkedAsExclude(shapes);
            ShapeHelper.RemoveEndStyle(shapes);

            // The Shapes collection is not used after this point, so it is released here rather
            // than at the end of the method.
            Marshal.ReleaseComObject(shapes);

            // Exported only after all removals, so the image reflects the cleaned slide.
            Image thumbnail = ToThumbnail(fromSlide);

            // GetPlayInfo, GetPlaySettings and GetParserSettings return null when their tag is
            // missing. GetWRSettings supplies a default WRSettings instance instead.
            return new Core.PlayParser.SVGPage()
            {
                Title = title,
                PlayInfo = GetPlayInfo(fromSlide),
                PlaySettings = GetPlaySettings(fromSlide),
                ParserSettings = GetParserSettings(fromSlide),
                WRSettings = GetWRSettings(fromSlide),
                Thumbnail = thumbnail,
                TitleAsImage = titleImage,
                SourceType = Core.PlayParser.SourceType.PowerPoint
            };
        }

        /// <summary>
        /// Returns null when the tag is missing or empty. Otherwise every "|" is turned back into a
        /// double quote before parsing; for example, a stored {|A|:1} becomes {"A":1}.
        /// </summary>
        public static Core.PlayParser.PlaySettings GetPlaySettings(Slide slide)
        {
            string jsonsetting = TagHelper.GetTagString(slide, "PlaySettings");

            if (!string.IsNullOrEmpty(jsonsetting))
            {
                jsonsetting = jsonsetting.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Core.PlayParser.PlaySettings>(jsonsetting);
            }

            return null;
        }

        /// <summary>
        /// Does nothing when slide is null. A null settings still calls SetTag, passing null as the
        /// value. For example, {"A":1} is stored as {|A|:1}.
        /// </summary>
        public static void SetPlaySettings(Slide slide, Core.PlayParser.PlaySettings settings)
        {
            if (slide != null)
            {
                string json = null;

                if (settings != null)
                {
                    json = JsonConvert.SerializeObject(settings);
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "PlaySettings", json);
            }
        }

        /// <summary>
        /// Same stored format as GetPlaySettings, under the "GAESettings" tag. Returns null when
        /// the tag is absent or empty.
        /// </summary>
        public static Integrations.Core.Models.GoArmyEdge.GAESettings GetGAESettings(Slide slide)
        {
            string jsonsetting = TagHelper.GetTagString(slide, "GAESettings");

            if (!string.IsNullOrEmpty(jsonsetting))
            {
                jsonsetting = jsonsetting.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Integrations.Core.Models.GoArmyEdge.GAESettings>(jsonsetting);
            }

            return null;
        }

        /// <summary>
        /// Mirror of SetPlaySettings for the "GAESettings" tag, which GetGAESettings reads back.
        /// </summary>
        public static void SetGAESettings(Slide slide, Integrations.Core.Models.GoArmyEdge.GAESettings settings)
        {
            if (slide != null)
            {
                string json = null;

                if (settings != null)
                {
                    json = JsonConvert.SerializeObject(settings);
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "GAESettings", json);
            }
        }

        /// <summary>
        /// Unlike most getters here, this returns an empty list rather than null when the tag is
        /// missing, so callers can enumerate the result directly.
        /// </summary>
        public static List<Integrations.Core.Models.GoArmyEdge.GAEDrillNote> GetGAEDrillSettings(Slide slide)
        {
            string jsonsetting = TagHelper.GetTagString(slide, "GAEDrillSettings");

            if (!string.IsNullOrEmpty(jsonsetting))
            {
                jsonsetting = jsonsetting.Replace("|", "\"");
                return JsonConvert.DeserializeObject<List<Integrations.Core.Models.GoArmyEdge.GAEDrillNote>>(jsonsetting);
            }

            return new List<Integrations.Core.Models.GoArmyEdge.GAEDrillNote>();
        }

        /// <summary>
        /// The whole list is serialized as one JSON array under "GAEDrillSettings". A null list
        /// passes null to SetTag, and a null slide makes the call a no-op.
        /// </summary>
        public static void SetGAEDrillSettings(Slide slide, List<Integrations.Core.Models.GoArmyEdge.GAEDrillNote> settings)
        {
            if (slide != null)
            {
                string json = null;

                if (settings != null)
                {
                    json = JsonConvert.SerializeObject(settings);
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "GAEDrillSettings", json);
            }
        }

        /// <summary>
        /// Returns null when the "ParserSettings" tag is missing or empty; otherwise the quotes are
        /// restored and the JSON is parsed.
        /// </summary>
        public static Core.PlayParser.ParserSettings GetParserSettings(Slide slide)
        {
            string jsonsetting = TagHelper.GetTagString(slide, "ParserSettings");

            if (!string.IsNullOrEmpty(jsonsetting))
            {
                jsonsetting = jsonsetting.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Core.PlayParser.ParserSettings>(jsonsetting);
            }

            return null;
        }

        public static void SetParserSettings(Slide slide, Core.PlayParser.ParserSettings settings)
        {
            if (slide != null)
            {
                string json = null;

                if (settings != null)
                {
                    json = JsonConvert.SerializeObject(settings);
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "ParserSettings", json);
            }
        }

        /// <summary>
        /// Writes the "WRSettings" tag; GetWRSettings is the read side and substitutes defaults
        /// when the tag is absent.
        /// </summary>
        public static void SetWRSettings(Slide slide, Core.PlayParser.WRSettings settings)
        {
            if (slide != null)
            {
                string json = null;

                if (settings != null)
                {
                    json = JsonConvert.SerializeObject(settings);
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "WRSettings", json);
            }
        }

        /// <summary>
        /// Falls back to a new WRSettings rather than null, so a slide that was never configured
        /// still yields an object with default values.
        /// </summary>
        public static Core.PlayParser.WRSettings GetWRSettings(Slide slide)
        {
            string jsonsetting = TagHelper.GetTagString(slide, "WRSettings");

            if (!string.IsNullOrEmpty(jsonsetting))
            {
                jsonsetting = jsonsetting.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Core.PlayParser.WRSettings>(jsonsetting);
            }

            return new Core.PlayParser.WRSettings();
        }

        /// <summary>
        /// Serializes the runtime object behind the interface. GetPlayInfo reads it back as
        /// Core.LANTATRA.PlayInfoSvg, so members that type lacks are ignored on reading.
        /// </summary>
        public static void SetPlayInfo(Slide slide, IPlayInfo info)
        {
            if (slide != null)
            {
                string json = null;

                if (info != null)
                {
                    json = JsonConvert.SerializeObject(info);
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "PlayInfo", json);
            }
        }

        /// <summary>
        /// Extension method. The concrete type parsed is PlayInfoSvg whichever IPlayInfo
        /// implementation was saved, and the result is null when the tag is missing or empty.
        /// </summary>
        public static IPlayInfo GetPlayInfo(this Slide slide)
        {
            string jsonPlayInfo = TagHelper.GetTagString(slide, "PlayInfo");

            if (!string.IsNullOrEmpty(jsonPlayInfo))
            {
                jsonPlayInfo = jsonPlayInfo.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Core.LANTATRA.PlayInfoSvg>(jsonPlayInfo);
            }

            return null;
        }

        /// <summary>
        /// Same quote-to-pipe encoding as the settings setters. The Visio overload further down
        /// writes the same key to a page sheet.
        /// </summary>
        public static void SetLANTATRARosterOff(Slide slide, Dictionary<string, string> roster)
        {
            if (slide != null)
            {
                string json = null;

                if (roster != null)
                {
                    json = JsonConvert.SerializeObject(roster);
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "LANTATRARosterOff", json);
            }
        }

        /// <summary>
        /// Returns null when the "LANTATRARosterOff" tag is missing or empty.
        /// </summary>
        public static Dictionary<string, string> GetLANTATRARosterOff(Slide slide)
        {
            string rosterJson = TagHelper.GetTagString(slide, "LANTATRARosterOff");

            if (!string.IsNullOrEmpty(rosterJson))
            {
                rosterJson = rosterJson.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(rosterJson);
            }

            return null;
        }

        /// <summary>
        /// Same encoding as SetLANTATRARosterOff, under the "LANTATRARosterDef" tag.
        /// </summary>
        public static void SetLANTATRARosterDef(Slide slide, Dictionary<string, string> roster)
        {
            if (slide != null)
            {
                string json = null;

                if (roster != null)
                {
                    json = JsonConvert.SerializeObject(roster);
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "LANTATRARosterDef", json);
            }
        }

        /// <summary>
        /// Returns null when the "LANTATRARosterDef" tag is missing or empty.
        /// </summary>
        public static Dictionary<string, string> GetLANTATRARosterDef(Slide slide)
        {
            string rosterJson = TagHelper.GetTagString(slide, "LANTATRARosterDef");

            if (!string.IsNullOrEmpty(rosterJson))
            {
                rosterJson = rosterJson.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(rosterJson);
            }

            return null;
        }

        /// <summary>
        /// Visio counterpart of the slide GetPlayInfo: the JSON lives in the "PlayInfo" user
        /// property of the page's PageSheet shape. The sheet is released as soon as the string is
        /// read, before parsing.
        /// </summary>
        public static IPlayInfo GetPlayInfo(this Microsoft.Office.Interop.Visio.Page page)
        {
            Microsoft.Office.Interop.Visio.Shape shape = page.PageSheet;
            string jsonPlayInfo = ShapeHelper.GetUserProperyAsString(shape, "PlayInfo");
            Marshal.ReleaseComObject(shape);

            if (!string.IsNullOrEmpty(jsonPlayInfo))
            {
                jsonPlayInfo = jsonPlayInfo.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Core.LANTATRA.PlayInfoSvg>(jsonPlayInfo);
            }

            return null;
        }

        /// <summary>
        /// Pipes already in the JSON are first changed to "!$!". After quotes become "|", every "|"
        /// in the stored text then stands for a quote, so the read side can undo both steps. For
        /// example, {"a":"x|y"} becomes {"a":"x!$!y"} and is stored as {|a|:|x!$!y|}.
        /// </summary>
        public static void SetPlayData(Slide slide, Dictionary<string, string> data)
        {
            if (slide != null)
            {
                string json = null;

                if (data != null)
                {
                    json = JsonConvert.SerializeObject(data);
                    json = json.Replace("|", "!$!");
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "PlayData", json);
            }
        }

        /// <summary>
        /// Same two-step encoding as the slide overload, written to the "PlayData" user property of
        /// the page sheet. The page must be non-null, since PageSheet is read directly.
        /// </summary>
        public static void SetPlayData(Microsoft.Office.Interop.Visio.Page page, Dictionary<string, string> data)
        {
            string json = null;

            if (data != null)
            {
                json = JsonConvert.SerializeObject(data);
                json = json.Replace("|", "!$!");
                json = json.Replace("\"", "|");
            }

            Microsoft.Office.Interop.Visio.Shape shape = page.PageSheet;
            ShapeHelper.SetUserProperty(shape, "PlayData", json);
            Marshal.ReleaseComObject(shape);
        }

        /// <summary>
        /// Same two-step encoding as SetPlayData, under the "LantatraPlayData" tag;
        /// GetLantatraPlayData reads it back.
        /// </summary>
        public static void SetLantatraPlayData(Slide slide, Dictionary<string, string> data)
        {
            if (slide != null)
            {
                string json = null;

                if (data != null)
                {
                    json = JsonConvert.SerializeObject(data);
                    json = json.Replace("|", "!$!");
                    json = json.Replace("\"", "|");
                }

                TagHelper.SetTag(slide, "LantatraPlayData", json);
            }
        }

        /// <summary>
        /// Page-sheet form of SetLantatraPlayData, stored in the "LantatraPlayData" user property
        /// and released right after writing.
        /// </summary>
        public static void SetLantatraPlayData(Microsoft.Office.Interop.Visio.Page page, Dictionary<string, string> data)
        {
            string json = null;

            if (data != null)
            {
                json = JsonConvert.SerializeObject(data);
                json = json.Replace("|", "!$!");
                json = json.Replace("\"", "|");
            }

            Microsoft.Office.Interop.Visio.Shape shape = page.PageSheet;
            ShapeHelper.SetUserProperty(shape, "LantatraPlayData", json);
            Marshal.ReleaseComObject(shape);
        }

        /// <summary>
        /// Page-sheet form of the roster setter. Only quotes are swapped, matching what
        /// GetLANTATRARosterOff(Page) undoes.
        /// </summary>
        public static void SetLANTATRARosterOff(Microsoft.Office.Interop.Visio.Page page, Dictionary<string, string> roster)
        {
            string json = null;

            if (roster != null)
            {
                json = JsonConvert.SerializeObject(roster);
                json = json.Replace("\"", "|");
            }

            Microsoft.Office.Interop.Visio.Shape shape = page.PageSheet;
            ShapeHelper.SetUserProperty(shape, "LANTATRARosterOff", json);
            Marshal.ReleaseComObject(shape);
        }

        public static void SetLANTATRARosterDef(Microsoft.Office.Interop.Visio.Page page, Dictionary<string, string> roster)
        {
            string json = null;

            if (roster != null)
            {
                json = JsonConvert.SerializeObject(roster);
                json = json.Replace("\"", "|");
            }

            Microsoft.Office.Interop.Visio.Shape shape = page.PageSheet;
            ShapeHelper.SetUserProperty(shape, "LANTATRARosterDef", json);
            Marshal.ReleaseComObject(shape);
        }

        /// <summary>
        /// Decoding runs in the reverse order of SetPlayData: quotes are restored first, then "!$!"
        /// goes back to "|". The other order would turn the restored pipes into quotes. For
        /// example, {|a|:|x!$!y|} becomes {"a":"x!$!y"} and then {"a":"x|y"}. Keys are then
        /// lowercased, so lookups must use lower-case keys. Two stored keys that differ only in
        /// case make ToDictionary throw an ArgumentException.
        /// </summary>
        public static Dictionary<string, string> GetPlayData(this Slide slide)
        {
            string json = TagHelper.GetTagString(slide, "PlayData");

            if (!string.IsNullOrEmpty(json))
            {
                json = json.Replace("|", "\"");
                json = json.Replace("!$!", "|");
                var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                return data.ToDictionary(k => k.Key.ToLower(), v => v.Value);
            }

            return null;
        }

        /// <summary>
        /// Unlike the slide overload, keys come back with their stored casing.
        /// </summary>
        public static Dictionary<string, string> GetPlayData(this Microsoft.Office.Interop.Visio.Page page)
        {
            Microsoft.Office.Interop.Visio.Shape shape = page.PageSheet;
            string json = ShapeHelper.GetUserProperyAsString(shape, "PlayData");
            Marshal.ReleaseComObject(shape);

            if (!string.IsNullOrEmpty(json))
            {
                json = json.Replace("|", "\"");
                json = json.Replace("!$!", "|");
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            }

            return null;
        }

        /// <summary>
        /// Same decoding and key lowercasing as GetPlayData(Slide), reading the "LantatraPlayData"
        /// tag.
        /// </summary>
        public static Dictionary<string, string> GetLantatraPlayData(Slide slide)
        {
            string json = TagHelper.GetTagString(slide, "LantatraPlayData");

            if (!string.IsNullOrEmpty(json))
            {
                json = json.Replace("|", "\"");
                json = json.Replace("!$!", "|");
                var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                return data.ToDictionary(k => k.Key.ToLower(), v => v.Value);
            }

            return null;
        }

        /// <summary>
        /// Keys keep their stored casing here, unlike the slide overload.
        /// </summary>
        public static Dictionary<string, string> GetLantatraPlayData(Microsoft.Office.Interop.Visio.Page page)
        {
            Microsoft.Office.Interop.Visio.Shape shape = page.PageSheet;
            string json = ShapeHelper.GetUserProperyAsString(shape, "LantatraPlayData");
            Marshal.ReleaseComObject(shape);

            if (!string.IsNullOrEmpty(json))
            {
                json = json.Replace("|", "\"");
                json = json.Replace("!$!", "|");
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            }

            return null;
        }

        /// <summary>
        /// Reads the roster from the page sheet, releases the sheet, and returns null when the
        /// property is empty.
        /// </summary>
        public static Dictionary<string, string> GetLANTATRARosterOff(Microsoft.Office.Interop.Visio.Page page)
        {
            Microsoft.Office.Interop.Visio.Shape shape = page.PageSheet;
            string rosterJson = ShapeHelper.GetUserProperyAsString(shape, "LANTATRARosterOff");
            Marshal.ReleaseComObject(shape);

            if (!string.IsNullOrEmpty(rosterJson))
            {
                rosterJson = rosterJson.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(rosterJson);
            }

            return null;
        }
        /// <summary>
        /// Same as the Off roster getter above, for the "LANTATRARosterDef" property.
        /// </summary>
        public static Dictionary<string, string> GetLANTATRARosterDef(Microsoft.Office.Interop.Visio.Page page)
        {
            Microsoft.Office.Interop.Visio.Shape shape = page.PageSheet;
            string rosterJson = ShapeHelper.GetUserProperyAsString(shape, "LANTATRARosterDef");
            Marshal.ReleaseComObject(shape);

            if (!string.IsNullOrEmpty(rosterJson))
            {
                rosterJson = rosterJson.Replace("|", "\"");
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(rosterJson);
            }

            return null;
        }

        /// <summary>
        /// Exports the slide as a BMP to a random temp path, loads it, and scales it so the longer
        /// side is 255 pixels with the aspect ratio kept. For example, a 1024×768 export gives
        /// width 255 and height 768*255/1024 = 191 after integer division. A square slide takes the
        /// else branch and gives 255×255.
        /// </summary>
        private static Image ToThumbnail(Slide slide)
        {
            Image thumbnail = null;

            string path = Core.Helpers.PlayFile.GetRandomFilePathForExtension("bmp");
            slide.Export(path, "bmp");

            // Disposing the loaded image at the end of the using block releases the file lock that
            // Image.FromFile holds, so the delete below can succeed.
            using (Image image = Image.FromFile(path))
            {
                int width;
                int height;

                if (image.Width > image.Height)
                {
                    width = 255;
                    height = (image.Height * 255) / image.Width;
                }
                else
                {
                    height = 255;
                    width = (image.Width * 255) / image.Height;
                }

                // GetThumbnailImage requires an abort callback; this one returns false, so the
                // call is never aborted.
                thumbnail = image.GetThumbnailImage(width, height, () => false, System.IntPtr.Zero);
            }

            // A failed delete is ignored, since the thumbnail is already held in memory.
            try
            {
                System.IO.File.Delete(path);
            }
            catch { }

            return thumbnail;
        }

        /// <summary>
        /// Exports a single shape as a BMP through a temp file and returns an in-memory copy of it.
        /// </summary>
        private static Image ShapeToBitmap(Shape shape)
        {
            Image bitmap = null;

            string path = Core.Helpers.PlayFile.GetRandomFilePathForExtension("bmp");
            shape.Export(path, PpShapeFormat.ppShapeFormatBMP);

            using (Image image = Image.FromFile(path))
            {
                // Drawing into a new Bitmap lets the file-backed image be disposed and the temp
                // file deleted, while the returned image stays usable.
                bitmap = new System.Drawing.Bitmap(image);
            }

            try
            {
                System.IO.File.Delete(path);
            }
            catch { }

            return bitmap;
        }
    }
}
