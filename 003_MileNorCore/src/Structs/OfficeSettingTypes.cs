/*
 * Maps short Office setting codes and file extensions to extensions and file dialog filters. Every
 * lookup is an exact, case-sensitive switch. Any other value, including null, falls to the default
 * case and throws ArgumentException, with the value in the message.
 */
using System;

namespace MileNor.Core.Structs
{
    public struct OfficeSettingTypes
    {
        public const string PowerPoint = "ppt";
        public const string Visio = "vis";
        public const string Word = "wrd";
        public const string Excel = "exc";
        /// <summary>
        /// Returns the extension with its dot; for example "vis" gives ".vsdx".
        /// </summary>
        public static string GetExtension(string settingType)
        {
            switch (settingType)
            {
                case PowerPoint: return ".pptx";
                case Visio: return ".vsdx";
                case Word: return ".docx";
                case Excel: return ".xlsx";
                default: throw new ArgumentException("Invalid setting type: " + settingType);
            }
        }
        /// <summary>
        /// Same mapping as GetExtension without the dot; for example "exc" gives "xlsx".
        /// </summary>
        public static string GetExtensionNoDot(string settingType)
        {
            switch (settingType)
            {
                case PowerPoint: return "pptx";
                case Visio: return "vsdx";
                case Word: return "docx";
                case Excel: return "xlsx";
                default: throw new ArgumentException("Invalid setting type: " + settingType);
            }
        }
        /// <summary>
        /// Returns a dialog Filter string in "description|pattern" form, for example "wrd" gives
        /// "Word Files|*.docx".
        /// </summary>
        public static string GetExtensionFilterBySettingType(string settingType)
        {
            switch (settingType)
            {
                case PowerPoint: return "PowerPoint Files|*.pptx";
                case Visio: return "Visio Files|*.vsdx";
                case Word: return "Word Files|*.docx";
                case Excel: return "Excel Files|*.xlsx";
                default: throw new ArgumentException("Invalid setting type: " + settingType);
            }

        }
        /// <summary>
        /// Accepts an extension with or without its leading dot, so ".pptx" and "pptx" give the
        /// same filter. Upper case such as ".PPTX" matches no case and throws.
        /// </summary>
        public static string GetFilterByExtension(string extension)
        {
            switch (extension)
            {
                case ".pptx":
                case "pptx": return "PowerPoint Files|*.pptx";
                case ".vsdx":
                case "vsdx": return "Visio Files|*.vsdx";
                case ".docx":
                case "docx": return "Word Files|*.docx";
                case ".xlsx":
                case "xlsx": return "Excel Files|*.xlsx";
                default: throw new ArgumentException("Invalid extension: " + extension);
            }
        }
    }
}
