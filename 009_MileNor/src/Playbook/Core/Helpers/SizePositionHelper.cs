/*
 * Computes where to draw an item of a given size inside a placeholder rectangle, chosen by an
 * align string. The two "No Resize" modes keep the drawing's own size. Any other value scales it,
 * keeping its aspect ratio, to fit the placeholder, then places it along the axis that has room
 * left over. An empty or null align counts as "Center".
 */
using System.Drawing;

namespace MileNor.Playbook.Core.Helpers
{
    internal static class SizePositionHelper
    {
        public  static RectangleF GetSize(RectangleF placeholder, SizeF drawing, string align)
        {
            if (string.IsNullOrEmpty(align))
            {
                align = "Center";
            }
            RectangleF rec = new RectangleF();
          

            // The unscaled drawing is pinned to the placeholder's top-left corner, so a larger
            // drawing extends past the placeholder.
            if (align == "No Resize")
            {
                rec.Height = drawing.Height;
                rec.Width = drawing.Width;
                rec.X = placeholder.Left;
                rec.Y = placeholder.Top;
            }
            else if (align == "No Resize Bottom Center")
            {
                rec.Height = drawing.Height;
                rec.Width = drawing.Width;
                // Keeps the drawing's size and centers it horizontally. Y aligns it to the
                // placeholder's bottom.
                rec.X = placeholder.Left + (placeholder.Width - rec.Width) / 2;
                rec.Y = placeholder.Top + (placeholder.Height - rec.Height);
            }
            else
            {
                // Scaling to the full placeholder height would give a width of H/h*w; if that is
                // wider than the placeholder, width limits instead. Example: placeholder 200x100,
                // drawing 50x50 gives 100/50*50 = 100, which is not above 200, so the else branch
                // makes it 100x100 and centers X at Left+50.
                if (placeholder.Height / drawing.Height * drawing.Width > placeholder.Width)
                {
                    rec.Height = placeholder.Width / drawing.Width * drawing.Height;
                    rec.Width = placeholder.Width;
                    rec.X = placeholder.Left;
                    // Width fills the placeholder, so only Y varies; any other value, including
                    // Left and Right, centers vertically.
                    switch(align)
                    {
                        case "Bottom":
                            rec.Y = placeholder.Top + (placeholder.Height - rec.Height);
                            break;
                        case "Top":
                            rec.Y = placeholder.Top;
                            break;
                        default:
                            rec.Y = placeholder.Top + (placeholder.Height - rec.Height) / 2;
                            break;
                    }

                }
                else
                {
                    rec.Height = placeholder.Height;
                    rec.Width = placeholder.Height / drawing.Height * drawing.Width;
                    rec.Y = placeholder.Top;
                    // Height fills the placeholder, so only X varies; Top, Bottom and unknown
                    // values center horizontally.
                    switch (align)
                    {
                        case "Right":
                            rec.X = placeholder.Left + (placeholder.Width - rec.Width);
                            break;
                        case "Left":
                            rec.X = placeholder.Left;
                            break;
                        default:
                            rec.X = placeholder.Left + (placeholder.Width - rec.Width) / 2;
                            break;
                    }
                }
            }
            return rec;
        }
    }
}
