using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using MileNor.Core.Helpers;
using MileNor.Core.LANTATRA;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Base of the older line's LANTATRA import (VisioLANTATRAImportController, PowerPointLANTATRAImportController):
    /// plays come as exported SVG files or are downloaded by their LANTATRA id; the host draws each one.
    /// Written from its subclasses and callers; no file of the project held it.
    /// </summary>
    public abstract class LANTATRAImportController : IPFFImportController
    {
        protected string hostType;
        protected readonly ILicenseManager licenseManager;

        protected LANTATRAImportController(ILicenseManager licenseManager)
        {
            this.licenseManager = licenseManager;
        }

        protected abstract IEnumerable<IPlayCard> CreatePlayCards(IEnumerable<PlayData> playData, ImportOptions options);
        protected abstract IPlayCard CreatePlayCard(Stream stream, string filename, ImportOptions options, Dictionary<string, string> data = null);
        protected abstract IPlayCard CreatePlayCard(DataRow row, ImportOptions options);
        protected abstract WindowWrapper GetWindowWrapper();

        /// <summary>
        /// Downloads one play by its LANTATRA id and draws it; returns the file written.
        /// </summary>
        public string DownloadPlay(PlayToDownload playToDownload, ImportOptions options)
        {
            var playData = new PlayData { PlayId = int.Parse(playToDownload.LantatraPlayId), Data = playToDownload.PlayFieldValues };
            var card = CreatePlayCards(new[] { playData }, options).FirstOrDefault();
            return card?.CreateDrawing(options.OverwriteFile, null);
        }

        /// <summary>
        /// Draws each exported SVG play file; returns the files written.
        /// </summary>
        public IEnumerable<string> ImportFiles(IEnumerable<string> filenames, ImportOptions options)
        {
            var files = new List<string>();
            foreach (var filename in filenames)
            {
                using (var stream = File.OpenRead(filename))
                {
                    files.Add(CreatePlayCard(stream, Path.GetFileNameWithoutExtension(filename), options).CreateDrawing(options.OverwriteFile, null));
                }
            }
            return files;
        }
    }
}
