/*
 * Carries one play's identifiers, slide references, view angles and serialized play text, which
 * PlaybookPackage.ToPackage copies into a PackageItem.
 */
using System.Collections.Generic;

namespace MileNor.Playbook.Core.Models
{
    public class PlayBookPlayList
    {
        public string PlayId { get; set; }
        public string Name { get; set; }
        public string FormattedNo { get; set; }
        public string SlideFile { get; set; }
        /// <summary>
        /// ToPackage combines this with its temp folder to locate the slide image.
        /// </summary>
        public string SlideGuid { get; set; }
        public List<MileNor.Core.ViewAngle> ViewAngles { get; set; } = new List<MileNor.Core.ViewAngle>();
        public string PlayAsJson { get; set;  }
    }
}
