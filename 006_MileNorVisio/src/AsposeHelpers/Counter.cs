/*
 * Wraps a shape used as a slot counter. Text reads or writes the text of an AutoShape, giving null
 * for other shapes. IsSkipped stores a skipped tag, hides the outline and clears the text.
 */
using Aspose.Slides;

namespace MileNor.Visio.AsposeHelpers
{
    internal class Counter
    {
        public IShape Shape { get; private set; }


        public Counter(IShape shape)
        {
            this.Shape = shape;
        }

        public string Text
        {
            get
            {
                string text = null;
                if (Shape is AutoShape autoShape)
                {
                    text = autoShape.TextFrame.Text;
                }
                return text;
            }
            set
            {
                if (Shape is AutoShape autoShape)
                {
                    autoShape.TextFrame.Text = value ?? "";
                }
            }
        }

        /// <summary>
        /// True whenever a shape is wrapped; no tag or text is checked.
        /// </summary>
        public bool IsNumbered => Shape != null;

        public bool IsSkipped
        {
            get
            {
                return TagHelper.GetTagBool(Shape, "User.Skipped");
            }
            set
            {
                TagHelper.SetTag(Shape, "User.Skipped", value);
                if (Shape is AutoShape autoShape)
                {
                    ILineFormat lineFormat = autoShape.LineFormat;
                    // Skipped counters lose their outline; clearing the flag restores a solid
                    // line.
                    FillType fillType = value ? FillType.NoFill : FillType.Solid;
                    lineFormat.FillFormat.FillType = fillType;
                }
                if (IsNumbered)
                {
                    if (value)
                    {
                        Text = "";
                    }
                }
            }
        }
	}
}
