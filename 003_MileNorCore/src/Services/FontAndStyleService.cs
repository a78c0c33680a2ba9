/*
 * Walks a form's control tree depth-first and gives each DevExpress ProgressPanel found the
 * configured SuccessColor as its text colour; other controls are only traversed. Both
 * SetFontAndStyle overloads feed the same walk, which recurses through the collection overload.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using MileNor.Core.Interfaces;
using System.Drawing;
using System.Windows.Forms;


namespace MileNor.Core.Services
{
    class FontAndStyleService : IFontAndStyleService
    {
        public FontAndStyleService() 
        {
        }

        void IFontAndStyleService.SetFontAndStyle(Form form)
        {
            this.SetFontAndStyleInternal(form.Controls);
        }

        void IFontAndStyleService.SetFontAndStyle(Control.ControlCollection controls)
        {
            this.SetFontAndStyleInternal(controls);
        }

        void SetFontAndStyleInternal(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control is DevExpress.XtraWaitForm.ProgressPanel progressPanel)
                {
                    // SuccessColor is an HTML colour string, parsed again for every panel found.
                    progressPanel.ForeColor = ColorTranslator.FromHtml(ServiceRegistry.ConfigurationService.SuccessColor);
                }

                // Children of every control, a ProgressPanel included, are visited.
                if (control.Controls.Count > 0)
                {
                    ((IFontAndStyleService)this).SetFontAndStyle(control.Controls);
                }
            }

        }

        void IFontAndStyleService.DisposeFonts()
        {
        }
    }
}
