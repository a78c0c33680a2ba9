/*
 * Holds shared fixed values: a default font, the settings file name, league, product and folder
 * names, and a standard image DPI.
 */
using System.Drawing;
using System.Drawing.Text;

namespace MileNor.Legacy
{
   internal static class Constants
   {
      
      /// <summary>
      /// Captured once from SystemFonts; the font defaults in PlayDiagramSettings all point to this
      /// same Font object.
      /// </summary>
      public static readonly Font DefaultFont = SystemFonts.DefaultFont;
      public const string SettingsFile = "settings.json";
      public static class SettingTypes
      {
         public const string OffDef = "Off/Def";
      }
      
      public const string PFFNFLLeague = "NFL";
      public const string ProductName = "MileNor";
      public const string Manufacturer = "MileNorInc";
      public const string LibrariesFolder = "Libraries";
      public const string ShapesFolder = "Shapes";
      public const string DrawingsFolder = "Drawings";
      public const double StandardImageDPI = 96;
   }
   
   


}
