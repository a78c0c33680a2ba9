/*
 * Contract for applying fonts and styles to a form or to a control collection, and disposing the
 * fonts.
 */
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace MileNor.Core.Interfaces
{
    public interface IFontAndStyleService
    {
        void SetFontAndStyle(Form form);
        void SetFontAndStyle(Control.ControlCollection controls);
        void DisposeFonts();
    }
}
