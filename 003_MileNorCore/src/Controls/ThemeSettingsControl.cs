/*
 * Lets the user pick a theme color and a logo image. The color is exposed as an HTML hex string
 * and the logo as a Base64 string for storage.
 */
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MileNor.Core.Controls
{
  public partial class ThemeSettingsControl : XtraUserControl
  {
    public ThemeSettingsControl()
    {
      InitializeComponent();
    }

    public string SelectedColor
    {
      get { return Helpers.ColorConverter.ToHtmlHex(colorUser.Color, false); }
      set { colorUser.Color = Helpers.ColorConverter.FromHtmlHex(value); }
    }

    public string UserLogo
    {
      // Reads and writes go through Base64 conversion each time, so the control keeps only the
      // Image, not the string.
      get { return Helpers.ImageConverter.ImageToBase64(picUser.Image); }
      set { picUser.Image = Helpers.ImageConverter.Base64ToImage(value); }
    }

    private void btnSelectImage_Click(object sender, EventArgs e)
    {
      picUser.Image = LoadImage();
    }

    private void btnClearImage_Click(object sender, EventArgs e)
    {
      picUser.Image = null;
    }

    private void picUser_DoubleClick(object sender, EventArgs e)
    {
      picUser.Image = LoadImage();
    }

    /// <summary>
    /// Cancelling the dialog returns the current image, so Select and double-click leave the logo
    /// unchanged unless a file is chosen.
    /// </summary>
    private Image LoadImage()
    {
      using (var ofd = new OpenFileDialog())
      {
        ofd.Filter = "Image Files|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff";
        if (ofd.ShowDialog() == DialogResult.OK)
        {
          return System.Drawing.Image.FromFile(ofd.FileName);
        }
      }
      return picUser.Image;
    }
  }
}
