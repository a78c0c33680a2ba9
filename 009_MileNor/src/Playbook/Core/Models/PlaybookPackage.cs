/*
 * Builds, serializes and reads back a playbook package: a named, partner-tagged bundle of a column
 * set and one item per play. ToPackage maps each PlayBookPlayList to a PackageItem and embeds the
 * slide image as Base64 read from the temp folder. ToPackageAsJson serializes that result.
 * FromFile and FromJson deserialize the same shape with System.Text.Json defaults, so property
 * names round-trip exactly as declared.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.Json;
using MileNor.Core.Helpers;
using MileNor.Core.Models.Settings;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;

namespace MileNor.Playbook.Core.Models
{
    public class PlaybookPackage
    {
        public string PackageId { get; set; }
        public string Name { get; set; }
        public string Partner { get; set; }
        public JALRITECColumnSet ColumnSet { get; set; }
        public List<PackageItem> Items { get; set; }

        /// <summary>
        /// Reads the whole file into memory; a file holding only the JSON literal null yields a
        /// null package.
        /// </summary>
        public static PlaybookPackage FromFile(string fileName)
        {
            var jsonString = File.ReadAllText(fileName);
            return JsonSerializer.Deserialize<PlaybookPackage>(jsonString);
        }
        
        public static PlaybookPackage FromJson(string json)
        {
            return JsonSerializer.Deserialize<PlaybookPackage>(json);
        }

        public static string ToPackageAsJson(string partner, string name, JALRITECColumnSet columnSet, IEnumerable<PlayBookPlayList> playbookList, string tempFolder)
        {
            var package = ToPackage(partner, name, columnSet, playbookList, tempFolder);
            return JsonSerializer.Serialize(package);
        }
        
        public static PlaybookPackage ToPackage(string partner, string name, JALRITECColumnSet columnSet, IEnumerable<PlayBookPlayList> playbookList, string tempFolder)
        {
            // Each call generates a new random PackageId, so packaging the same list twice gives
            // two different ids. A play whose SlideGuid is null or empty gets a null Image, and no
            // file is read for it.
            return new PlaybookPackage
            {
                PackageId = Guid.NewGuid().ToString(),
                Name = name,
                Partner = partner,
                ColumnSet = columnSet,
                Items = playbookList.Select(p => new PackageItem()
                {
                    PlayId = p.PlayId,
                    Name = p.Name,
                    FormattedNo = p.FormattedNo,
                    Image = !string.IsNullOrEmpty(p.SlideGuid) ? ImageConverter.ImageToBase64(Path.Combine(tempFolder, p.SlideGuid)) : null,
                    ViewAngles = p.ViewAngles,
                    PlayAsJson = p.PlayAsJson
                }).ToList()
            };
        }
    }

    public class PackageItem 
    {
        public string PlayId { get; set; }
        public string Name { get; set; }
        public string FormattedNo { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// ToPackage replaces this empty list with the source item's list, so both objects then
        /// refer to the same list.
        /// </summary>
        public List<MileNor.Core.ViewAngle> ViewAngles { get; set; } = new List<MileNor.Core.ViewAngle>();
        public string PlayAsJson { get; set; }
    }
}
