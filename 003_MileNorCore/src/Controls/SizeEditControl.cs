/*
 * Edits a width and height pair through two integer spin editors and exposes them as one Size.
 */
using DevExpress.XtraEditors;
using System.Drawing;

namespace MileNor.Core.Controls
{
  public partial class SizeEditControl : XtraUserControl
  {
    public SizeEditControl()
    {
      InitializeComponent();
    }

    public Size EditSize
    {
      get { return new Size((int)spinWidth.Value, (int)spinHeight.Value); }
      set {
        spinWidth.Value = value.Width;
        spinHeight.Value = value.Height;
      }
    }
  }
}
