/*
 * Collects the shapes that make up one numbered template slot. SetShape sorts each shape by its
 * type string into one of several roles: Counter, Title, Blank, a Container with a ResizeType, or
 * a PlayInfo entry for types with one of several known prefixes. IsValid then tells callers
 * whether any of the main roles was filled.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Enums;
using System.Collections.Generic;

namespace MileNor.Visio.Helpers
{
    /// <summary>
    /// Shapes for P-Card Template
    /// </summary>
    internal class TemplateSlot
    {
        const string COUNT = "Count";
        const string TITLE = "Title";

        const string DRAWINGBESTFIT = "Drawing";
        const string DRAWINGSTRETCH = "DrawingStretch";
        const string DRAWINGTEXT = "Text";

        const string BLANK = "Blank";

        public TemplateSlot()
        {
            PlayInfo = new Dictionary<string, Shape>();
        }
        /// <summary>
        /// With clearText set, the shape's text is emptied before classification, even when its
        /// type matches no role.
        /// </summary>
        public void SetShape(string type, Shape shape, bool clearText)
        {
            if(clearText)
            {
                shape.Text = null;
            }
            string extendedType;
            if(this.TryGetExtendedType(type, out extendedType))
            {
                // Only the first shape for a given key is kept. HudlX and CatapultX both map to
                // key X, so the second one is ignored.
                if(!PlayInfo.ContainsKey(extendedType))
                {
                    PlayInfo.Add(extendedType, shape);
                }
            }
            else
            {
                // Matching is exact and case-sensitive, and an unrecognized type leaves every
                // property unchanged. The three Drawing types all set Container and differ only in
                // Resize.
                switch (type)
                {
                    case COUNT:
                        Counter = shape;
                        break;

                    case TITLE:
                        Title = shape;
                        break;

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

                    case BLANK:
                        Blank = shape;
                        break;
                }
            }
        }

        public bool IsValid
        {
            get
            {
                // PlayInfo entries alone do not make a slot valid.
                return (Counter != null || Title != null || Container != null) || Blank != null;
            }
        }
        public Shape Counter { get; private set; }
        public Shape Title { get; private set; }
        public Shape Container { get; private set; }
        public Shape Blank { get; private set; }
        public Dictionary<string, Shape> PlayInfo { get; private set; }
        public ResizeType Resize { get; private set; }
      

        /// <summary>
        /// Strips the first matching prefix and returns the remainder as the key: HudlOffense gives
        /// Offense, and DataFileRoster gives Roster. A type with none of the prefixes returns false
        /// and falls through to the role switch.
        /// </summary>
        private bool TryGetExtendedType(string type, out string extendedType)
        {
            extendedType = null;
            bool validExtendedType = false;
            if(type.StartsWith("PlayInfo"))
            {
                extendedType = type.Substring("PlayInfo".Length);
                validExtendedType = true;
            }
            else if (type.StartsWith("Catapult"))
            {
                extendedType = type.Substring("Catapult".Length);
                validExtendedType = true;
            }
            else if (type.StartsWith("Hudl"))
            {
                extendedType = type.Substring("Hudl".Length);
                validExtendedType = true;
            }
            else if (type.StartsWith("QwikCut"))
            {
                extendedType = type.Substring("QwikCut".Length);
                validExtendedType = true;
            }
            else if (type.StartsWith("DataFile"))
            {
                extendedType = type.Substring("DataFile".Length);
                validExtendedType = true;
            }

            return validExtendedType;
        }
    }
}
