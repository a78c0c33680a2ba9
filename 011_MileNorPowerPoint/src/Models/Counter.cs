/*
 * Wraps a numbering shape whose text and outline show a counter; a null shape means the item is
 * not numbered.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace MileNor.PowerPoint.Models
{
    class Counter
    {
        public Shape Shape { get; private set; }
        public Counter(Shape shape)
        {
            Shape = shape;
        }

        public string Text
        {
            get
            {
                return Shape.TextEffect.Text;
            }
            set
            {
                if (Shape != null)
                {
                    Shape.TextEffect.Text = value;
                }
            }
        }
        /// <summary>
        /// Numbered only means a shape was supplied to the constructor.
        /// </summary>
        public bool IsNumbered
        {
            get
            {
                return Shape != null;
            }
        }
        /// <summary>
        /// Skipping clears the text and hides the outline. Un-skipping shows the outline again but
        /// does not restore the earlier text, which stays empty until Text is set again.
        /// </summary>
        public bool IsSkipped 
        {
            get
            {
                return Helpers.TagHelper.GetTagBool(Shape, "User.Skipped");
            }
            set
            {
                Helpers.TagHelper.SetTag(Shape, "User.Skipped", value);
                if (IsNumbered)
                {
                    if (value)
                    {
                        Text = "";
                        Shape.Line.Visible = MsoTriState.msoFalse;
                    }
                    else
                    {
                        Shape.Line.Visible = MsoTriState.msoTrue ;
                    }
                }
            }
        }
    }
}
