using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// Names a play from its data: the values of Fields, in order, joined by Separator. Fields with
    /// no value are skipped. The filename adds the file's id and drops characters that a file name
    /// cannot hold.
    /// </summary>
    public class AutoNameSettings
    {
        public List<string> Fields { get; set; } = new List<string>();
        public string Separator { get; set; } = " - ";

        public string GenerateName(Dictionary<string, string> data)
        {
            var values = (Fields ?? new List<string>())
                .Select(f => data != null && data.TryGetValue(f, out var v) ? v?.Trim() : null)
                .Where(v => !string.IsNullOrEmpty(v));
            return string.Join(Separator ?? string.Empty, values);
        }

        public string GenerateFilename(Dictionary<string, string> data, string fileId)
        {
            var name = GenerateName(data);
            if (!string.IsNullOrEmpty(fileId))
                name = string.IsNullOrEmpty(name) ? fileId : name + "_" + fileId;
            return new string(name.Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());
        }

        public AutoNameSettings Clone()
        {
            return new AutoNameSettings { Fields = new List<string>(Fields ?? new List<string>()), Separator = Separator };
        }
    }
}
