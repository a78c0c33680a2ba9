/*
 * Groups a name, a period string and an optional slide image as plain settable properties with no
 * logic.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;



namespace MileNor.PlayEditor.Controls
{
    public class PeriodData
    {
        public string Name { get; set; }
        public string Period { get; set; }
        /// <summary>
        /// Starts null, so consumers must handle a period without a slide.
        /// </summary>
        public System.Drawing.Image Slide { get; set; } = null;
    }
}
