/*
 * Turns a Visio page into an SVGPage and stores typed settings on the page as JSON user
 * properties. ToSVGPage changes the page in place: it unlocks layers, removes ignored layers,
 * off-page shapes, excluded shapes and the title shape, then exports the page to a temporary SVG.
 * After the export it reads the page's stored settings back through the Get methods and renders a
 * thumbnail. Each Set method serializes with Newtonsoft.Json and turns double quotes into pipes,
 * and the matching Get method reverses that. The dictionary helpers also escape existing pipes as
 * "!$!" so they survive the round trip.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using MileNor.Core.PlayParser;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;

namespace MileNor.Visio.Helpers
{
    public static class PlayHelper
    {

        /// <summary>
        /// Order matters here: the layer bounds are read before the ignored layers are removed, and
        /// the selection is built only after that removal, so it covers just the shapes that
        /// remain.
        /// </summary>
        public static Core.PlayParser.SVGPage ToSVGPage(Page fromPage, FillOptions fillOptions, IEnumerable<string> ignoreLayers)
        {
            // Stays "Undefined" when UseFileName is set or no title shape is found.
            var titleName = "Undefined";
            Image titleImage = null;

            fromPage.AutoSize = true;

            ShapePropertyHelper shapeProperties = null;

            PageHelper.UnlockLayers(fromPage);

            Rect? layerBounds = PageHelper.GetLayerBounds(fromPage, ignoreLayers);

            PageHelper.RemoveLayers(fromPage, ignoreLayers);

            Selection selection = fromPage.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper);

            if (layerBounds != null)
            {
                //this ensures if shape is moved on a layer that it is not thrown off
                //by other un-layered shapes
                var bounds = layerBounds.Value;
                // The rectangle stays on the page after its COM reference is released, so it is
                // part of the resized page and the exported SVG; with no fill and sent to back, it
                // only widens the bounds.
                var rect = fromPage.DrawRectangle(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
                rect.NoFill();
                rect.SendToBack();
                selection.Select(rect, (short)VisSelectArgs.visSelect);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(rect);
            }

            // Shapes are pruned before arrows are converted and resizing is allowed, so those
            // later steps work only on the shapes that remain.
            ShapeHelper.RemoveShapesNotOnPage(fromPage, selection);

            ShapeHelper.RemoveShapesMarkedAsExclude(selection);

            ShapeHelper.ConvertToSolidArrows(selection);

            if (fillOptions.UsePerformanceFeatures)
            {
                // shapeProperties is created only under this flag, and the branch below tests the
                // same flag, so it is never null where it is used.
                shapeProperties = new ShapePropertyHelper(fromPage, selection);
            }

            if (fillOptions.UsePerformanceFeatures)
            {
                shapeProperties.AllowSelectResize();
            }
            else
            {
                ShapeHelper.AllowSelectResize(selection);
            }

            // The title text and bitmap are captured before the shape is deleted, because both are
            // read from the live shape.
            if (!fillOptions.UseFileName)
            {
                Shape titleShape;
                if (fillOptions.UsePerformanceFeatures)
                {
                    titleShape = shapeProperties.FindTitleShape();
                }
                else
                {
                    var shapes = fromPage.Shapes;
                    titleShape = shapes.FindTitleShape();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                }

                if (titleShape != null)
                {
                    titleName = titleShape.Text;
                    titleImage = ShapeToBitmap(titleShape);
                    selection.Select(titleShape, (short)VisSelectArgs.visSelect);
                    titleShape.Delete();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(titleShape);
                }
            }

            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);

            // Resizing after all deletions makes the page, and so the SVG, fit only the remaining
            // content plus the bounds rectangle.
            fromPage.ResizeToFitContents();

            // A foreground page (Background 0) has its background page cleared, so the export
            // contains only this page's own shapes.
            if (fromPage.Background == 0)
            {
                fromPage.BackPage = "";
            }

            // The SVG file is not deleted here; its path is handed back in Filename.
            var filename = PlayFile.GetRandomFilePathForExtension("svg");
            fromPage.Export(filename);

            // The settings are read after the export, from the page as it now stands, and
            // ToThumbnail exports the page a second time as a bitmap.
            return new SVGPage
            {
                Filename = filename,
                Title = titleName,
                PlayInfo = GetPlayInfo(fromPage),
                PlayData = GetPlayData(fromPage),
                PlaySettings = GetPlaySettings(fromPage),
                ParserSettings = GetParserSettings(fromPage),
                Thumbnail = ToThumbnail(fromPage),
                TitleAsImage = titleImage,
                SourceType = SourceType.Visio,
            };
        }

        /// <summary>
        /// Returns null when the property is missing or empty; a stored value such as {|Speed|:2}
        /// is read back as {"Speed":2}.
        /// </summary>
        public static PlaySettings GetPlaySettings(this Page page)
        {
            var value = PageHelper.GetUserProperyAsString(page, "PlaySettings");
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Replace("|", "\"");
                return Newtonsoft.Json.JsonConvert.DeserializeObject<PlaySettings>(value);
            }
            return null;
        }

        /// <summary>
        /// A null page does nothing; null settings pass a null value to SetUserProperty.
        /// </summary>
        public static void SetPlaySettings(this Page page, PlaySettings settings)
        {
            if (page != null)
            {
                string value = null;

                if (settings != null)
                {
                    value = Newtonsoft.Json.JsonConvert.SerializeObject(settings);
                    value = value.Replace("\"", "|");
                }

                PageHelper.SetUserProperty(page, "PlaySettings", value);
            }
        }


        public static GAESettings GetGAESettings(this Page page)
        {
            var value = PageHelper.GetUserProperyAsString(page, "GAESettings");
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Replace("|", "\"");
                return Newtonsoft.Json.JsonConvert.DeserializeObject<GAESettings>(value);
            }
            return null;
        }

        public static void SetGAESettings(this Page page, GAESettings settings)
        {
            if (page != null)
            {
                string value = null;

                if (settings != null)
                {
                    value = Newtonsoft.Json.JsonConvert.SerializeObject(settings);
                    value = value.Replace("\"", "|");
                }

                PageHelper.SetUserProperty(page, "GAESettings", value);
            }
        }

        /// <summary>
        /// Returns an empty list rather than null, so callers can enumerate the result without
        /// checking it.
        /// </summary>
        public static List<GAEDrillNote> GetGAEDrillSettings(this Page page)
        {
            var value = PageHelper.GetUserProperyAsString(page, "GAEDrillSettings");
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Replace("|", "\"");
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<GAEDrillNote>>(value);
            }
            return new List<GAEDrillNote>();
        }

        public static void SetGAEDrillSettings(this Page page, List<GAEDrillNote> settings)
        {
            if (page != null)
            {
                string value = null;

                if (settings != null)
                {
                    value = Newtonsoft.Json.JsonConvert.SerializeObject(settings);
                    value = value.Replace("\"", "|");
                }

                PageHelper.SetUserProperty(page, "GAEDrillSettings", value);
            }
        }

        public static ParserSettings GetParserSettings(this Page page)
        {
            var value = PageHelper.GetUserProperyAsString(page, "ParserSettings");
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Replace("|", "\"");
                return Newtonsoft.Json.JsonConvert.DeserializeObject<ParserSettings>(value);
            }
            return null;
        }

        /// <summary>
        /// Unlike the other setters, this is not an extension method.
        /// </summary>
        public static void SetPlayInfo(Page page, IPlayInfo playInfo)
        {
            if (page != null)
            {
                string value = null;

                if (playInfo != null)
                {
                    value = Newtonsoft.Json.JsonConvert.SerializeObject(playInfo);
                    value = value.Replace("\"", "|");
                }

                PageHelper.SetUserProperty(page, "PlayInfo", value);
            }
        }

        /// <summary>
        /// Always deserializes into the concrete PlayInfoSvg type, whatever IPlayInfo
        /// implementation was saved.
        /// </summary>
        public static IPlayInfo GetPlayInfo(this Page page)
        {
            var value = PageHelper.GetUserProperyAsString(page, "PlayInfo");
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Replace("|", "\"");
                return Newtonsoft.Json.JsonConvert.DeserializeObject<PlayInfoSvg>(value);
            }
            return null;
        }


        /// <summary>
        /// The dictionary wrappers differ only in the property name they pass to SetDictionary or
        /// GetDictionary.
        /// </summary>
        public static void SetPlayData(Microsoft.Office.Interop.Visio.Page page, Dictionary<string, string> data)
        {
            SetDictionary(page, "PlayData", data);
        }

        public static Dictionary<string, string> GetPlayData(this Microsoft.Office.Interop.Visio.Page page)
        {
            return GetDictionary(page, "PlayData");
        }

        public static void SetLantatraPlayData(Microsoft.Office.Interop.Visio.Page page, Dictionary<string, string> data)
        {
            SetDictionary(page, "LantatraPlayData", data);
        }

        public static Dictionary<string, string> GetLantatraPlayData(Microsoft.Office.Interop.Visio.Page page)
        {
            return GetDictionary(page, "LantatraPlayData");
        }

        public static void SetLANTATRARosterOff(Microsoft.Office.Interop.Visio.Page page, Dictionary<string, string> data)
        {
            SetDictionary(page, "LANTATRARosterOff", data);
        }

        public static Dictionary<string, string> GetLANTATRARosterOff(Microsoft.Office.Interop.Visio.Page page)
        {
            return GetDictionary(page, "LANTATRARosterOff");
        }

        public static void SetLANTATRARosterDef(Microsoft.Office.Interop.Visio.Page page, Dictionary<string, string> data)
        {
            SetDictionary(page, "LANTATRARosterDef", data);
        }

        public static Dictionary<string, string> GetLANTATRARosterDef(Microsoft.Office.Interop.Visio.Page page)
        {
            return GetDictionary(page, "LANTATRARosterDef");
        }

        /// <summary>
        /// Pipes are escaped before quotes are replaced, or original pipes could not be told apart
        /// from encoded quotes; for example, {"k":"a|b"} becomes {"k":"a!$!b"} and then
        /// {|k|:|a!$!b|}.
        /// </summary>
        public static void SetDictionary(Microsoft.Office.Interop.Visio.Page page, string property, Dictionary<string, string> data)
        {
            if (page != null)
            {
                string value = null;

                if (data != null)
                {
                    value = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                    value = value.Replace("|", "!$!");
                    value = value.Replace("\"", "|");
                }

                PageHelper.SetUserProperty(page, property, value);
            }
        }

        /// <summary>
        /// Reverses SetDictionary in the opposite order: pipes become quotes first, then "!$!"
        /// becomes a pipe, so {|k|:|a!$!b|} becomes {"k":"a|b"}. Returns null when nothing is
        /// stored.
        /// </summary>
        public static Dictionary<string, string> GetDictionary(Microsoft.Office.Interop.Visio.Page page, string property)
        {
            var items = PageHelper.GetUserProperyAsString(page, property);
            if (!string.IsNullOrEmpty(items))
            {
                items = items.Replace("|", "\"");
                items = items.Replace("!$!", "|");
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(items);
            }
            return null;
        }

        public static void SetParserSettings(this Page page, ParserSettings settings)
        {
            if (page != null)
            {
                string value = null;

                if (settings != null)
                {
                    value = Newtonsoft.Json.JsonConvert.SerializeObject(settings);
                    value = value.Replace("\"", "|");
                }

                PageHelper.SetUserProperty(page, "ParserSettings", value);
            }
        }

        /// <summary>
        /// Unlike most getters here, an empty property gives a default WRSettings instead of null.
        /// </summary>
        public static WRSettings GetWRSettings(this Page page)
        {
            var value = PageHelper.GetUserProperyAsString(page, "WRSettings");
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Replace("|", "\"");
                return Newtonsoft.Json.JsonConvert.DeserializeObject<WRSettings>(value);
            }
            return new WRSettings();
        }

        public static void SetWRSettings(this Page page, WRSettings settings)
        {
            if (page != null)
            {
                string value = null;

                if (settings != null)
                {
                    value = Newtonsoft.Json.JsonConvert.SerializeObject(settings);
                    value = value.Replace("\"", "|");
                }

                PageHelper.SetUserProperty(page, "WRSettings", value);
            }
        }


        /// <summary>
        /// Exports the page as a temporary bitmap and shrinks each side to a third, so 900x600
        /// becomes 300x200.
        /// </summary>
        public static Image ToThumbnail(Page page)
        {
            Image result = null;
            var fileName = PlayFile.GetRandomFilePathForExtension("bmp");
            page.Export(fileName);

            // The using block disposes the loaded bitmap before the delete, so the thumbnail is a
            // separate image and the file is no longer held by it.
            using (var image = Bitmap.FromFile(fileName))
            {
                // GetThumbnailImage requires an abort callback; this one never aborts.
                result = image.GetThumbnailImage(image.Width / 3, image.Height / 3, () => false, IntPtr.Zero);
            }

            // Failure to delete the temporary file is ignored, so it does not stop the thumbnail
            // from being returned.
            try
            {
                System.IO.File.Delete(fileName);
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Returns null for a null shape; otherwise the caller owns the returned Image and should
        /// dispose it.
        /// </summary>
        public static Image ShapeToBitmap(this Shape shape)
        {
            Image result = null;

            if (shape != null)
            {
                var fileName = PlayFile.GetRandomFilePathForExtension("bmp");
                shape.Export(fileName);
                // The image is loaded straight from the file rather than copied, and any error
                // from the delete that follows is swallowed.
                result = Bitmap.FromFile(fileName);

                try
                {
                    System.IO.File.Delete(fileName);
                }
                catch
                {

                }
            }

            return result;
        }
    }
}
