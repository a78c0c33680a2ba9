/*
 * Collects the shapes that share one slot number and files them by their type tag. SetShape
 * optionally blanks the shape's text first. A type that starts with a known source prefix is
 * stored in PlayInfo under the remainder; other types go to the counter, title or container role,
 * and the container tag also fixes the resize mode. For fixed roles a later shape overwrites an
 * earlier one, while for each PlayInfo key the first shape is kept.
 */
using System;
using System.Collections.Generic;
using Aspose.Slides;
using MileNor.Core.Enums;

namespace MileNor.Visio.AsposeHelpers
{
    internal class TemplateSlot
    {
        /// <summary>
        /// These tag values are matched exactly and case-sensitively by the switch in SetShape.
        /// </summary>
        const string COUNT = "Count";
        const string TITLE = "Title";
        const string DRAWINGBESTFIT = "Drawing";
        const string DRAWINGSTRETCH = "DrawingStretch";
        const string DRAWINGTEXT = "Text";

        public TemplateSlot()
        {
            PlayInfo = new Dictionary<string, IShape>();
        }

        public void SetShape(string type, IShape shape, bool clearText)
        {
            if (clearText)
            {
                // For a group, only its direct AutoShape children are blanked; nested groups keep
                // their text.
                if (shape is AutoShape autoShape)
                {
                    autoShape.TextFrame.Text = "";
                }
                else if (shape is GroupShape groupShape)
                {
                    foreach (var childShape in groupShape.Shapes)
                    {
                        if (childShape is AutoShape childAutoShape)
                        {
                            childAutoShape.TextFrame.Text = "";
                        }
                    }
                }
            }

            // The prefix check runs before the role switch, so "HudlVideo" is stored in PlayInfo
            // under "Video" and never reaches the switch.
            if (TryGetExtendedType(type, out var extendedType))
            {
                if (!PlayInfo.ContainsKey(extendedType))
                {
                    PlayInfo.Add(extendedType, shape);
                }
            }
            else
            {
                // A type matching no case is ignored, and Resize keeps its default until a drawing
                // tag sets it.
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
                }
            }
        }

        /// <summary>
        /// A slot holding only PlayInfo shapes is not valid, so GetTemplateSlots discards it.
        /// </summary>
        public bool IsValid => Counter != null || Title != null || Container != null;
        public IShape Counter { get; private set; }
        public IShape Title { get; private set; }
        public IShape Container { get; private set; }
        public Dictionary<string, IShape> PlayInfo { get; private set; }
        public ResizeType Resize { get; private set; }

        private bool TryGetExtendedType(string type, out string extendedType)
        {
            extendedType = null;
            var isMatch = false;

            if (type.StartsWith("PlayInfo"))
            {
                extendedType = type.Substring("PlayInfo".Length);
                isMatch = true;
            }
            else if (type.StartsWith("Catapult"))
            {
                extendedType = type.Substring("Catapult".Length);
                isMatch = true;
            }
            else if (type.StartsWith("Hudl"))
            {
                extendedType = type.Substring("Hudl".Length);
                isMatch = true;
            }
            else if (type.StartsWith("QwikCut"))
            {
                extendedType = type.Substring("QwikCut".Length);
                isMatch = true;
            }
            else if (type.StartsWith("DataFile"))
            {
                extendedType = type.Substring("DataFile".Length);
                isMatch = true;
            }
            return isMatch;
        }
    }
}
