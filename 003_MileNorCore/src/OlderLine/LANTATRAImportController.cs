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
        /// Draws each file: an exported SVG play as it is; a play data file (CSV or Excel, a play a row) by
        /// downloading each row's play by the LANTATRA id in the column that the field mappings name for
        /// "lantatra.lantatra_playid", the row's values going with it. Returns the files written.
        /// </summary>
        public IEnumerable<string> ImportFiles(IEnumerable<string> filenames, ImportOptions options)
        {
            var files = new List<string>();
            foreach (var filename in filenames)
            {
                switch (Path.GetExtension(filename).ToLowerInvariant())
                {
                    case ".csv":
                        files.AddRange(ImportDataFile(PlayDataHelper.CsvToDataTable(filename, true), options));
                        break;
                    case ".xls":
                    case ".xlsx":
                        files.AddRange(ImportDataFile(PlayDataHelper.ExcelToDataTable(filename, true), options));
                        break;
                    default:
                        using (var stream = File.OpenRead(filename))
                        {
                            files.Add(CreatePlayCard(stream, Path.GetFileNameWithoutExtension(filename), options).CreateDrawing(options.OverwriteFile, null));
                        }
                        break;
                }
            }
            return files;
        }

        private IEnumerable<string> ImportDataFile(DataTable table, ImportOptions options)
        {
            string playIdColumn = null;
            options.CatapultLANTATRAFieldMappings?.TryGetValue("lantatra.lantatra_playid", out playIdColumn);
            var playData = new List<PlayData>();
            foreach (DataRow row in table.Rows)
            {
                var card = CreatePlayCard(row, options);
                if (playIdColumn != null && card.Data.TryGetValue(playIdColumn, out string playId) && int.TryParse(playId, out int id))
                {
                    playData.Add(new PlayData { PlayId = id, Data = card.Data });
                }
            }
            return CreatePlayCards(playData, options).Select(card => card.CreateDrawing(options.OverwriteFile, null)).ToList();
        }
    }
}
