using MileNor.Core;
using System;
using System.Collections.Generic;
using System.IO;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Models;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// The staging folder for a run of plays to become Hub Pro rows, and the rows built from it.
    ///
    /// Lives under the shared temporary folder. A run is short-lived, so nothing here is worth keeping.
    /// </summary>
    public static class HubProUploadFolder
    {
        public const string FolderName = "JALRITECHubProUpload";

        /// <summary>
        /// Ensures the folder exists and holds nothing left over from an earlier run.
        ///
        /// A previous run that crashed part way would otherwise still have its PNGs in here, and the
        /// next run would rename over the top of them and could pick up files that are not part of it.
        /// </summary>
        public static string Prepare()
        {
            // Only files at the top of the folder are removed. Subfolders are left as they are.
            string path = FileHelper.GetTemporaryFolderPath(FolderName);

            try
            {
                foreach (string file in Directory.GetFiles(path))
                {
                    FileHelper.SafeDeleteFile(file);
                }
            }
            catch (Exception ex)
            {
                // An unreadable folder is unusual enough to be worth telling someone about, and the
                // export can still run into whatever is left over here.
                ServiceRegistry.MessageService.HandleException(
                    "Could not clear the previous Hub Pro upload folder.", ex);
            }

            return path;
        }

        /// <summary>
        /// Turns what the export produced into the rows Hub Pro expects, one per play-book row.
        ///
        /// Each exported page is named by its slide guid. Every image is renamed to what it shows
        /// -- "1.2 - Traffic Flow" -- and the rows keep the order the playbook has.
        ///
        /// A row whose page could not be exported is dropped rather than handed over by name: the
        /// presenter list would then carry a title with nothing behind it.
        /// </summary>
        public static IReadOnlyList<HubProRow> ToRows(
            IEnumerable<PlayBookPlayList> playList, string folder, bool prefixNumber,
            out int playRows, out int droppedRows)
        {
            playRows = 0;
            droppedRows = 0;

            var rows = new List<HubProRow>();

            if (playList == null)
            {
                return rows;
            }

            // Shared across the whole run so that two rows with the same label get distinct files.
            // The comparison ignores case because Windows file names do.
            var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (PlayBookPlayList row in playList)
            {
                // Rows without a slide guid are plays and are counted in playRows. A play without
                // an id is counted as dropped instead.
                if (string.IsNullOrEmpty(row.SlideGuid))
                {
                    // A play has nothing to export, so what goes over is its identity.
                    if (string.IsNullOrWhiteSpace(row.PlayId))
                    {
                        droppedRows++;
                        continue;
                    }

                    rows.Add(HubProRow.Play(row.PlayId));
                    playRows++;
                    continue;
                }

                // The exported page is looked up by the slide guid alone, with nothing appended.
                string source = Path.Combine(folder, row.SlideGuid);

                if (!File.Exists(source))
                {
                    droppedRows++;
                    continue;
                }

                string file = Path.Combine(folder, UniqueRowFileName(row, prefixNumber, used));

                try
                {
                    // When the new name is already the source path, nothing is moved.
                    if (!string.Equals(source, file, StringComparison.OrdinalIgnoreCase))
                    {
                        // File.Move on .NET Framework throws if the target exists, so any file
                        // already under the new name is removed first.
                        FileHelper.SafeDeleteFile(file);
                        File.Move(source, file);
                    }

                    rows.Add(HubProRow.Image(file));
                }
                catch (Exception ex)
                {
                    // The page exists but could not be renamed for Hub Pro, so the row is handed
                    // over under the name it came off disk with.
                    ServiceRegistry.MessageService.HandleException(
                        "Could not rename an exported page for Hub Pro.", ex);

                    // The new name stays marked as used, so later rows still avoid it.
                    rows.Add(HubProRow.Image(source));
                }
            }

            return rows;
        }

        /// <summary>
        /// What the file Hub Pro shows for a row is called.
        ///
        /// It is built from the row's number and name, minus the characters Windows will not have
        /// in a file name, and made unique within the run.
        /// </summary>
        private static string UniqueRowFileName(
            PlayBookPlayList row, bool prefixNumber, HashSet<string> used)
        {
            string name = string.IsNullOrWhiteSpace(row.Name) ? null : row.Name.Trim();

            // With no name the label is just the number, and with prefixNumber off it is just the
            // name. Number "1.2" and name "Traffic Flow" give "1.2 - Traffic Flow".
            string label = name == null
                ? row.FormattedNo
                : prefixNumber ? row.FormattedNo + " - " + name : name;

            string baseName = FileHelper.MakeValidFileName(label, "_");

            if (string.IsNullOrWhiteSpace(baseName))
            {
                // The number is the fallback when the name cleans down to nothing.
                baseName = row.FormattedNo;
            }

            string candidate = baseName + ".png";
            int n = 2;

            // Repeats get a counter starting at 2: "1.2 - Traffic Flow.png", then "1.2 - Traffic
            // Flow (2).png", then "(3)".
            while (!used.Add(candidate))
            {
                candidate = string.Format("{0} ({1}).png", baseName, n++);
            }

            return candidate;
        }
    }
}
