/*
 * Reads and writes one settings record as a JSON file, using System.Text.Json's default options.
 */
using MileNor.Integrations.Core.Enums;
using System.IO;
using System.Text.Json;

namespace MileNor.Integrations.Core.Models.Catapult
{
    public class CatapultLANTATRASettingsFile
    {
        public string Partner { get; set; }
        public string FileFolder { get; set; }        
        public LANTATRASubFolderType SubFolder { get; set; }
        public string CustomFolderName { get; set; }
        public bool SearchLibrary { get; set; }
        public bool UseMirrorEngine { get; set; }
        public string LANTATRAPlayId { get; set; }
        public string LANTATRAGameSeason { get; set; }
        public string LANTATRAWeek { get; set; }

        public static CatapultLANTATRASettingsFile FromFile(string fileName)
        {
            // Throws if the file cannot be read. Property names are matched case-sensitively as
            // written in C#, and a file whose whole content is null returns null.
            string jsonString = File.ReadAllText(fileName);
            return JsonSerializer.Deserialize<CatapultLANTATRASettingsFile>(jsonString);
        }

        public static void ToFile(string fileName, CatapultLANTATRASettingsFile settings)
        {
            // Overwrites any existing file, and a null settings argument writes the text null.
            string jsonString = JsonSerializer.Serialize(settings);
            File.WriteAllText(fileName, jsonString);
        }
    }
}
