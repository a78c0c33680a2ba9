/*
 * Collects the shapes of numbered template slots on a PowerPoint slide and pairs each with its
 * role. Slots can be found by explicit shape names or by scanning every shape's tags, and the tag
 * scan is also the fallback when the name lookup fails; GetSlots turns the tag-scan result into
 * Slot objects ordered by number. Separate scans pull title-box text, title-box shapes and counter
 * shapes. Shapes handed back stay as live COM references, while tags, collections and unused
 * shapes are released with Marshal.ReleaseComObject.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.PowerPoint.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MileNor.PowerPoint.Helpers
{
    /// <summary>
    /// Static helpers that read slot placeholders from a slide. A shape joins a slot through its
    /// "User.MileNorValue" tag, which holds the slot number, and its "User.MileNorType"
    /// tag, which holds its role.
    /// </summary>
    internal static class TemplateHelper
    {
        /// <summary>
        /// Builds slots from explicit names: TagSlot parses each name, only entries with a number
        /// above zero are kept, and the counter, title and container shapes are looked up by name.
        /// Null names give an empty dictionary.
        /// </summary>
        internal static Dictionary<int, TemplateSlot> GetTemplateSlots(Shapes shapes, IEnumerable<string> slotShapeNames, bool clearText)
        {
            try
            {
                Dictionary<int, TemplateSlot> templateSlots = new Dictionary<int, TemplateSlot>();

                if (slotShapeNames != null)
                {
                    foreach (string slotShapeName in slotShapeNames)
                    {
                        TagSlot tagSlot = new TagSlot(slotShapeName);

                        if (tagSlot.Number > 0)
                        {
                            TemplateSlot templateSlot = new TemplateSlot();

                            if (!string.IsNullOrEmpty(tagSlot.CounterName))
                                templateSlot.SetShape("Count", shapes[tagSlot.CounterName], clearText);
                            if (!string.IsNullOrEmpty(tagSlot.TitleName))
                                templateSlot.SetShape("Title", shapes[tagSlot.TitleName], clearText);
                            if (!string.IsNullOrEmpty(tagSlot.ContainerName))
                                templateSlot.SetShape("Drawing", shapes[tagSlot.ContainerName], clearText);

                            // Add throws on a repeated slot number, and the shape indexer above
                            // throws on a name missing from the slide; either case lands in the
                            // catch.
                            templateSlots.Add(tagSlot.Number, templateSlot);
                        }
                    }
                }

                return templateSlots;
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException("PowerPoint", ex.Message, ex);
                // After the error is reported, any slots built so far are dropped and the whole
                // slide is rescanned by tags instead.
                return GetTemplateSlots(shapes, clearText);
            }
        }

        public static IEnumerable<Slot> GetSlots(Slide slide, bool clearText = false)
        {
            Shapes shapes = slide.Shapes;
            Dictionary<int, TemplateSlot> slots = GetTemplateSlots(shapes, clearText);
            // Each TemplateSlot becomes a Slot, with the counter wrapped in a Counter and the
            // container in a Container tied to the slide; ToList materializes the list before
            // returning.
            List<Slot> returnValue = slots.Select(x =>
                new Slot
                {
                    Number = x.Key,
                    Counter = new Counter(x.Value.Counter),
                    Title = x.Value.Title,
                    Container = new Container(slide, x.Value.Container),
                    PlayInfo = x.Value.PlayInfo,
                    Resize = x.Value.Resize
                })
            .OrderBy(y => y.Number)
            .ToList();

            // Only the Shapes collection is released; the slot shapes stay referenced by the
            // returned Slot objects.
            Marshal.ReleaseComObject(shapes);

            return returnValue;
        }
        
        /// <summary>
        /// Scans the 1-based shape collection and groups shapes by the integer in their
        /// User.MileNorValue tag. A slot entry is created as soon as a number parses and is dropped
        /// at the end unless it gained a counter, title or container, so a slot holding only
        /// PlayInfo shapes is left out.
        /// </summary>
        public static Dictionary<int, TemplateSlot> GetTemplateSlots(Shapes shapes, bool clearText)
        {
            SortedDictionary<int, TemplateSlot> templateSlots = new SortedDictionary<int, TemplateSlot>();

            for (int i = 1; i <= shapes.Count; i++)
            {
                // An index whose shape cannot be fetched is skipped instead of ending the scan.
                if (TryGetShapeForIndex(shapes, i, out Shape shape))
                {
                    Tags shapeTags = shape.Tags;
                    string number = shapeTags["User.MileNorValue"];
                    int cellNumber;

                    if (!string.IsNullOrEmpty(number) && int.TryParse(number, out cellNumber))
                    {
                        if (!templateSlots.ContainsKey(cellNumber))
                            templateSlots.Add(cellNumber, new TemplateSlot());

                        string type = shapeTags["User.MileNorType"];

                        // A numbered shape with no type tag is released because no slot keeps it.
                        if (!string.IsNullOrEmpty(type))
                            templateSlots[cellNumber].SetShape(type, shape, clearText);
                        else if (shape != null)
                            Marshal.ReleaseComObject(shape);
                    }

                    Marshal.ReleaseComObject(shapeTags);
                }
            }

            return templateSlots
                .Where(x => x.Value.IsValid)
                .ToDictionary(x => x.Key, x => x.Value);
        }

        private static bool TryGetShapeForIndex(Shapes shapes, int i, out Shape shape)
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
        /// Returns the text of each shape tagged "TitleBox", keyed by its numeric value; when two
        /// boxes share a number, the later one's text wins. Every shape and its tags are released,
        /// so only strings leave.
        /// </summary>
        public static Dictionary<int, string> GetTitleBoxesText(Slide slide, bool clearText = false)
        {
            Dictionary<int, string> titleBoxes = new Dictionary<int, string>();

            Shapes shapes = slide.Shapes;

            int shapesCount = shapes.Count;

            for (int i = 1; i <= shapesCount; i++)
            {
                Shape shape = shapes[i];
                Tags shapeTags = shape.Tags;
                string type = shapeTags["User.MileNorType"];

                if (type == "TitleBox")
                {
                    string number = shapeTags["User.MileNorValue"];
                    int pasNumber;

                    if (!string.IsNullOrEmpty(number) && int.TryParse(number, out pasNumber))
                    {
                        if (titleBoxes.ContainsKey(pasNumber))
                        {
                            titleBoxes[pasNumber] = shape.TextEffect.Text;
                        }
                        else
                        {
                            titleBoxes.Add(pasNumber, shape.TextEffect.Text);
                        }
                    }
                }

                Marshal.ReleaseComObject(shapeTags);
                Marshal.ReleaseComObject(shape);
            }

            Marshal.ReleaseComObject(shapes);

            return titleBoxes;
        }

        /// <summary>
        /// Runs the same scan as GetTitleBoxesText but returns the shapes themselves, which stay
        /// unreleased for the caller.
        /// </summary>
        public static Dictionary<int, Shape> GetTitleBoxShapes(Slide slide, bool clearText)
        {
            Dictionary<int, Shape> titleBoxes = new Dictionary<int, Shape>();

            Shapes shapes = slide.Shapes;

            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape shape = shapes[i];
                Tags shapeTags = shape.Tags;
                // Set once a shape is stored in the result, so the release at the end of the loop
                // skips it.
                bool clean = false;
                string type = shapeTags["User.MileNorType"];

                if (type == "TitleBox")
                {
                    string number = shapeTags["User.MileNorValue"];
                    int pasNumber;

                    if (!string.IsNullOrEmpty(number) && int.TryParse(number, out pasNumber))
                    {
                        clean = true;

                        if (titleBoxes.ContainsKey(pasNumber))
                        {
                            titleBoxes[pasNumber] = shape;
                        }
                        else
                        {
                            titleBoxes.Add(pasNumber, shape);
                        }
                    }
                }

                Marshal.ReleaseComObject(shapeTags);

                if (!clean)
                    Marshal.ReleaseComObject(shape);
            }

            Marshal.ReleaseComObject(shapes);

            return titleBoxes;
        }

        /// <summary>
        /// Collects shapes whose type tag is "Count", keyed by slot number; a repeated number makes
        /// Add throw. The ordering and Counter wrapping are deferred until the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<Counter> GetCountShapes(Shapes shapes)
        {
            Dictionary<int, Shape> counters = new Dictionary<int, Shape>();

            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape shape = shapes[i];
                string number = shape.Tags["User.MileNorValue"];
                int cellNumber;

                if (!string.IsNullOrEmpty(number) && int.TryParse(number, out cellNumber))
                {
                    string type = shape.Tags["User.MileNorType"];

                    if (type == "Count")
                        counters.Add(cellNumber, shape);
                    else
                        Marshal.ReleaseComObject(shape);
                }
            }

            return counters
                .OrderBy(x => x.Key)
                .Select(x => new Counter(x.Value));
        }
    }

    /// <summary>
    /// Holds the shapes found for one slot number: counter, title, a container with its resize
    /// mode, and extra play-information shapes keyed by name.
    /// </summary>
    internal class TemplateSlot
    {
        const string COUNT = "Count";
        const string TITLE = "Title";
        const string DRAWINGBESTFIT = "Drawing";
        const string DRAWINGSTRETCH = "DrawingStretch";
        const string DRAWINGTEXT = "Text";

        public TemplateSlot()
        {
            PlayInfo = new Dictionary<string, Shape>();
        }

        /// <summary>
        /// With clearText set, the shape's text is blanked before its type is examined, even when
        /// the type turns out to be unrecognized. A prefixed type goes into PlayInfo under its
        /// suffix, and the first shape for a key stays; "PlayInfoFormation" and "HudlFormation"
        /// both map to "Formation". Other types fill a fixed role, a later shape of the same role
        /// replaces the earlier one, and unknown types are ignored.
        /// </summary>
        public void SetShape(string type, Shape shape, bool clearText)
        {
            if (clearText)
                shape.TextEffect.Text = null;

            string extendedType;

            if (TryGetExtendedType(type, out extendedType))
            {
                if (!PlayInfo.ContainsKey(extendedType))
                    PlayInfo.Add(extendedType, shape);
            }
            else
            {
                switch (type)
                {
                    case COUNT:
                        Counter = shape;
                        break;
                    case TITLE:
                        Title = shape;
                        break;
                    // The three drawing types all set Container and differ only in the resize
                    // mode, so the last one set decides both.
                    case DRAWINGBESTFIT:
                        Container = shape;
                        Resize = ResizeType.BestFit;
                        break;
                    case DRAWINGSTRETCH:
                        Container = shape;
                        Resize = ResizeType.Stretch;
                        break;
                    case DRAWINGTEXT:
                        Container = shape;
                        Resize = ResizeType.Text;
                        break;
                }
            }
        }

        public bool IsValid
        {
            // A slot counts as valid when it has any of the three fixed roles; PlayInfo shapes
            // alone are not enough.
            get { return Counter != null || Title != null || Container != null; }
        }

        public Shape Counter { get; private set; }
        public Shape Title { get; private set; }
        public Shape Container { get; private set; }
        public Dictionary<string, Shape> PlayInfo { get; private set; }
        public ResizeType Resize { get; private set; }

        private bool TryGetExtendedType(string type, out string extendedType)
        {
            extendedType = null;
            bool found = false;

            // Prefixes are tested in this order and stripped; a type equal to a prefix, such as
            // "PlayInfo" alone, yields an empty key.
            if (type.StartsWith("PlayInfo"))
            {
                extendedType = type.Substring("PlayInfo".Length);
                found = true;
            }
            else if (type.StartsWith("Catapult"))
            {
                extendedType = type.Substring("Catapult".Length);
                found = true;
            }
            else if (type.StartsWith("Hudl"))
            {
                extendedType = type.Substring("Hudl".Length);
                found = true;
            }
            else if (type.StartsWith("QwikCut"))
            {
                extendedType = type.Substring("QwikCut".Length);
                found = true;
            }
            else if (type.StartsWith("DataFile"))
            {
                extendedType = type.Substring("DataFile".Length);
                found = true;
            }

            return found;
        }
    }
}
