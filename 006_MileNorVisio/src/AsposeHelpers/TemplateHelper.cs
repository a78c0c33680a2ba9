/*
 * Groups a slide's shapes into numbered slots using two custom-data tags: an integer value that
 * picks the slot and a type string that picks the role. GetTemplateSlots walks the shape
 * collection, creates one TemplateSlot per number, and hands each typed shape to that slot's
 * SetShape. It then keeps only slots that received a counter, title or container, and GetSlots
 * wraps those into Slot models. Separate scans collect title-box text, title-box shapes and count
 * shapes keyed by the same number.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.Slides;
using MileNor.Core.Models;

namespace MileNor.Visio.AsposeHelpers
{
    /// <summary>
    /// Finds numbered slots from each shape's User.MileNorValue (number) and User.MileNorType
    /// (role) tags.
    /// </summary>
    internal static class TemplateHelper
    {
        /// <summary>
        /// With clearText true, SetShape blanks the text of tagged shapes as they are assigned, so
        /// this call changes the slide. The result is a list sorted ascending by number; value tags
        /// "3" and "1" give slot 1 first, then slot 3.
        /// </summary>
        public static IEnumerable<Slot> GetSlots(ISlide slide, bool clearText = false)
        {
            var templateSlots = GetTemplateSlots(slide.Shapes, clearText);
            var slots = templateSlots.Select(x => new Slot
            {
                Number = x.Key,
                Counter = new Counter(x.Value.Counter ),
                Title = x.Value.Title,
                Container = new Container(slide, x.Value.Container),
                PlayInfo = x.Value.PlayInfo,
                Resize = x.Value.Resize
            }).OrderBy(y => y.Number).ToList();
            return slots;
        }

        public static Dictionary<int, TemplateSlot> GetTemplateSlots(IShapeCollection shapes, bool clearText)
        {
            // Several shapes with the same value tag merge into one slot, in whatever order they
            // appear in the collection.
            var slotsDictionary = new SortedDictionary<int, TemplateSlot>();
            for (var i = 0; i < shapes.Count; i++)
            {
                // If fetching a shape by index throws, that index is skipped and the scan
                // continues.
                if (TryGetShapeForIndex(shapes, i, out var shape))
                {
                    var tagCollection = shape.CustomData.Tags;
                    var value = tagCollection["User.MileNorValue"];
                    // A value of "07" parses to 7, while an empty or non-numeric value leaves the
                    // shape out entirely.
                    if (!string.IsNullOrEmpty(value) && int.TryParse(value, out var number))
                    {
                        if (!slotsDictionary.ContainsKey(number))
                        {
                            slotsDictionary.Add(number, new TemplateSlot());
                        }

                        // A numbered shape without a type still creates an empty slot, which the
                        // filter below drops unless another shape gives it a role.
                        var type = tagCollection["User.MileNorType"];
                        if (!string.IsNullOrEmpty(type))
                        {
                            slotsDictionary[number].SetShape(type, shape, clearText);
                        }
                    }
                }
            }
            // GetSlots sorts again rather than relying on the order of this returned dictionary.
            return slotsDictionary.Where(x => x.Value.IsValid).ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// Any exception from the indexer becomes false with a null shape.
        /// </summary>
        static bool TryGetShapeForIndex(IShapeCollection shapes, int i, out IShape shape)
        {
            try
            {
                shape = shapes[i];
                return true;
            }
            catch
            {
                shape = null;
                return false;
            }
        }

        /// <summary>
        /// Only AutoShapes whose type tag is exactly "TitleBox" and whose value is an integer
        /// count. If two share a number, the later one in collection order wins. Unlike
        /// GetTemplateSlots, an indexer exception is not caught here.
        /// </summary>
        public static Dictionary<int, string> GetTitleBoxesText(Slide slide, bool clearText)
        {
            var dict = new Dictionary<int, string>();
            var shapes = slide.Shapes;
            for (var i = 0; i < shapes.Count; i++)
            {
                var shape = shapes[i];
                var tagCollection = shape.CustomData.Tags;
                var type = tagCollection["User.MileNorType"];
                if (type == "TitleBox")
                {
                    var value = tagCollection["User.MileNorValue"];
                    if (!string.IsNullOrEmpty(value) && int.TryParse(value, out var number))
                    {
                        if (shape is AutoShape autoShape)
                        {
                            if (dict.ContainsKey(number))
                            {
                                dict[number] = autoShape.TextFrame.Text;
                            }
                            else
                            {
                                dict.Add(number, autoShape.TextFrame.Text);
                            }
                        }
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// This follows the same matching rules as GetTitleBoxesText but accepts a shape of any
        /// kind. A later shape replaces an earlier one with the same number.
        /// </summary>
        public static Dictionary<int, IShape> GetTitleBoxShapes(Slide slide, bool clearText)
        {
            var dict = new Dictionary<int, IShape>();
            var shapes = slide.Shapes;
            for (var i = 0; i < shapes.Count; i++)
            {
                var shape = shapes[i];
                var tagCollection = shape.CustomData.Tags;
                var type = tagCollection["User.MileNorType"];
                if (type == "TitleBox")
                {
                    var value = tagCollection["User.MileNorValue"];
                    if (!string.IsNullOrEmpty(value) && int.TryParse(value, out var number))
                    {
                        if (dict.ContainsKey(number))
                        {
                            dict[number] = shape;
                        }
                        else
                        {
                            dict.Add(number, shape);
                        }
                    }
                }
            }
            return dict;
        }

        public static IEnumerable<Counter> GetCountShapes(IShapeCollection shapes)
        {
            var dict = new Dictionary<int, IShape>();
            for (var i = 0; i < shapes.Count; i++)
            {
                var shape = shapes[i];
                var value = shape.CustomData.Tags["User.MileNorValue"];
                if (!string.IsNullOrEmpty(value) && int.TryParse(value, out var number))
                {
                    var type = shape.CustomData.Tags["User.MileNorType"];
                    if (type == "Count")
                    {
                        // Two "Count" shapes with the same number make Add throw
                        // ArgumentException.
                        dict.Add(number, shape);
                    }
                }
            }
            // The ordering and projection are deferred, so new Counter objects are built each time
            // the result is enumerated.
            return dict.OrderBy(x => x.Key).Select(x => new Counter(x.Value));

        }
    }
}
