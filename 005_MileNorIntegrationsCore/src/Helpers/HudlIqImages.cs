#region Imports

using System;
using System.Drawing;
using System.IO;

using MileNor.Integrations.Core.Properties;

#endregion

namespace MileNor.Integrations.Core.Helpers
{
   /// <summary>
   /// Lazy access to the HudlIQ artwork assets that ship embedded
   /// in this assembly: the 64px icon (<c>HudlIQ_64</c>), the banner
   /// image (<c>jalritec_hudliq_banner</c>) and a 20px grid rendering of
   /// the icon.
   /// </summary>
   internal static class HudlIqImages
   {
      #region Class Variables

      private static Image _icon;
      private static Image _banner;
      private static Image _gridIcon;

      #endregion

      #region Public Properties

      /// <summary>
      /// HudlIQ icon decoded from the embedded 64px PNG on first
      /// access and cached for the life of the process.
      /// </summary>
      public static Image Icon
      {
         // Not locked, so two threads on first access may each decode and one result wins.
         get => _icon ?? ( _icon = Load( Resources.HudlIQ_64 ) );
      }

      /// <summary>
      /// HudlIQ banner image decoded from the embedded PNG on first
      /// access and cached like <see cref="Icon"/>.
      /// </summary>
      public static Image Banner
      {
         get => _banner ?? ( _banner = Load( Resources.jalritec_hudliq_banner ) );
      }

      /// <summary>
      /// 20px HudlIQ brand mark derived from <see cref="Icon"/> via a
      /// GDI+ resample, so it is a separate bitmap from the 64px source.
      /// Cached after first access.
      /// </summary>
      public static Image GridIcon
      {
         // Built from Icon, so first access also loads the 64px image.
         get => _gridIcon ?? ( _gridIcon = new Bitmap( Icon, new Size( 20, 20 ) ) );
      }

      #endregion

      #region Helpers

      private static Image Load( byte[] bytes )
      {
         using ( MemoryStream ms = new MemoryStream( bytes ) )
         using ( Image source = Image.FromStream( ms ) )
         {
            // Copied into a new Bitmap because an Image from a stream needs that stream kept open;
            // the copy lets both the stream and source be disposed here.
            return new Bitmap( source );
         }
      }

      #endregion
   }
}
