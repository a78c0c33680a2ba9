using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Core.LibraryItems
{
    /// <summary>
    /// Base for library items backed by a file on disk: it keeps the path and the play field values
    /// that came with the item, and does the file work (open, show in folder, copy, rename) that
    /// every file type shares. Subclasses supply the images and the fill.
    /// </summary>
    public abstract class LocalLibraryItem : ILibraryItem
    {
        /// <summary>
        /// The Office service that the host items open their files with; set by each item type's
        /// static constructor.
        /// </summary>
        protected static IOfficeApplicationService _officeAppService;

        protected LocalLibraryItem(string filePath, Dictionary<string, string> playFieldValues = null)
        {
            FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            PlayFieldValues = playFieldValues?.ToDictionary(kv => kv.Key, kv => (object)kv.Value);
        }

        /// <summary>
        /// Play data read with the item (from a sheet or a partner), added to the fill as "PlayData".
        /// </summary>
        protected Dictionary<string, object> PlayFieldValues { get; }

        public string FilePath { get; }

        /// <summary>
        /// "Play.vsdx" gives "Play.vsdx"; NameToEdit gives "Play".
        /// </summary>
        public string Name => Path.GetFileName(FilePath);

        public string NameToEdit => Path.GetFileNameWithoutExtension(FilePath);

        public DateTime LastWriteTimeUtc => File.GetLastWriteTimeUtc(FilePath);

        public abstract string ItemType { get; }
        public abstract bool HasSVGImage { get; }
        public abstract bool HasEMFImage { get; }
        public abstract bool HasImage { get; }
        public abstract Image Image { get; }
        public abstract Stream ImageAsSVG { get; }
        public abstract Image ImageAsEMF { get; }
        public abstract int ImageIndex { get; }

        protected abstract bool HasContent { get; }
        bool ILibraryItem.HasContent => HasContent;

        public IEnumerable<string> Stencils { get; set; }

        /// <summary>
        /// An item fills a slot only when it has content and its file is there.
        /// </summary>
        public virtual bool CanFill => HasContent && File.Exists(FilePath);

        /// <summary>
        /// Image scaled down to fit a square of maxSize, keeping its proportions.
        /// </summary>
        public virtual Image GetImage(int maxSize)
        {
            var image = Image;
            if (image == null || (image.Width <= maxSize && image.Height <= maxSize))
                return image;

            var scale = Math.Min((float)maxSize / image.Width, (float)maxSize / image.Height);
            var size = new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
            using (image)
                return new Bitmap(image, size);
        }

        /// <summary>
        /// Opens the file with the application that the shell gives its extension. Returns no window.
        /// </summary>
        public virtual IntPtr Edit()
        {
            if (File.Exists(FilePath))
                System.Diagnostics.Process.Start(FilePath);
            return IntPtr.Zero;
        }

        public virtual void ViewInFolder()
        {
            if (File.Exists(FilePath))
                System.Diagnostics.Process.Start("explorer.exe", $"/select, \"{FilePath}\"");
        }

        /// <summary>
        /// Copies the file beside itself under the new name (its extension kept). False when the
        /// file is gone or the new name is taken.
        /// </summary>
        public bool TrySaveAs(string copyName, out string filePath)
        {
            filePath = NewFilePath(copyName);
            if (!File.Exists(FilePath) || File.Exists(filePath))
                return false;

            File.Copy(FilePath, filePath);
            return true;
        }

        /// <summary>
        /// Renames the file in its folder (its extension kept). False when the file is gone or the
        /// new name is taken by another file.
        /// </summary>
        public bool TryRename(string newName, out string filePath)
        {
            filePath = NewFilePath(newName);
            if (!File.Exists(FilePath) || (File.Exists(filePath) && !string.Equals(filePath, FilePath, StringComparison.OrdinalIgnoreCase)))
                return false;

            File.Move(FilePath, filePath);
            return true;
        }

        private string NewFilePath(string newName)
        {
            var extension = Path.GetExtension(FilePath);
            if (!newName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                newName += extension;
            return Path.Combine(Path.GetDirectoryName(FilePath), newName);
        }

        /// <summary>
        /// A temporary copy of the file for a fill item, which deletes its drawing when disposed.
        /// </summary>
        protected string CopyToTempFile()
        {
            var copy = MileNor.Core.Helpers.FileHelper.GetRandomFilePathForExtension(Path.GetExtension(FilePath));
            File.Copy(FilePath, copy, true);
            return copy;
        }

        /// <summary>
        /// Opens the file for reading while Office or a sync client may hold it open.
        /// </summary>
        protected FileStream OpenForSharedRead()
        {
            return new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        /// <summary>
        /// The play title from the file name. A LANTATRA play's file name ends with its play id
        /// ("AB  O VS CDE D P07 W03 S5 123"); excludePlayId drops that last number.
        /// </summary>
        protected static string GetTileFromFilename(string filePath, bool excludePlayId)
        {
            var title = Path.GetFileNameWithoutExtension(filePath);
            if (excludePlayId)
            {
                var index = title.LastIndexOf(' ');
                if (index > 0 && title.Substring(index + 1).All(char.IsDigit) && index < title.Length - 1)
                    title = title.Substring(0, index).TrimEnd();
            }
            return title;
        }

        /// <summary>
        /// The hash ("L", "M" or "R") of the play: the LANTATRA play's own when asked and known,
        /// otherwise the setting's.
        /// </summary>
        protected static string GetHash(string hash, bool useLantatra, Dictionary<string, Dictionary<string, object>> playData)
        {
            if (useLantatra && TryGetLantatraValue(playData, "hash", out var value) && (value == "L" || value == "M" || value == "R"))
                return value;
            return hash;
        }

        /// <summary>
        /// The line of scrimmage of the play: from the LANTATRA field position when asked (own side
        /// negative: -30 gives 30, 20 gives 80, 50 stays 50), otherwise the setting's yard line.
        /// </summary>
        protected static int GetYardLine(int yardLine, bool useLantatra, Dictionary<string, Dictionary<string, object>> playData)
        {
            if (useLantatra && TryGetLantatraValue(playData, "fieldPosition", out var value) && int.TryParse(value, out int position))
            {
                if (position < 0)
                    return Math.Abs(position);
                if (position <= 50)
                    return position == 50 ? 50 : 100 - position;
            }
            return yardLine;
        }

        private static bool TryGetLantatraValue(Dictionary<string, Dictionary<string, object>> playData, string key, out string value)
        {
            value = null;
            if (playData != null && playData.TryGetValue("LantatraPlayData", out var lantatra) && lantatra != null
                && lantatra.TryGetValue(key, out var item) && item != null)
                value = item.ToString();
            return !string.IsNullOrEmpty(value);
        }

        public abstract FillItem GenerateFillItem(bool isTitled, FillOptions fillOptions, string templateFilename, int? counter);

        protected virtual bool SupportsSVGExport => false;
        bool ILibraryItem.SupportsSVGExport => SupportsSVGExport;

        protected virtual SVGExportItem GenerateSVGExportItem(bool isTitled, FillOptions options, IExportSVGSettings exportSettings)
            => throw new NotSupportedException($"{ItemType} items have no SVG export.");

        SVGExportItem ILibraryItem.GenerateSVGExportItem(bool isTitled, FillOptions fillOptions, IExportSVGSettings exportSettings)
            => GenerateSVGExportItem(isTitled, fillOptions, exportSettings);

        protected virtual IEnumerable<string> GetLayers() => Enumerable.Empty<string>();
        IEnumerable<string> ILibraryItem.GetLayers() => GetLayers();
    }
}
