/*
 * Runs the play-name import from file choice to added library items. Import asks for a file on the
 * UI thread, then reads and parses it on a worker task while a wait panel shows. The continuation
 * posts Continue back to the owner's UI thread, which reports a failed read or hands the parsed
 * rows to TryReview. TryReview opens the match review, turns each confirmed row into a library
 * item, shows a summary and returns the items, which reach onImported only when there are some.
 * The static _running flag blocks a second run until Continue finishes or the hand-off to the UI
 * thread fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Forms;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Services;
using MileNor.Core;

namespace MileNor.Playbook.Core.Helpers
{
    /// <summary>
    /// The "Import Play Names" flow shared by the library panes: open a list of play names,
    /// match it against the library, review the matches, and hand the chosen plays back.
    /// </summary>
    public static class PlayNameImportFlow
    {
        /// <summary>File filter for the name-list open dialog.</summary>
        public const string FileFilter = "Excel files (*.xlsx;*.xlsm;*.xls)|*.xlsx;*.xlsm;*.xls|CSV or text files (*.csv;*.tsv;*.txt)|*.csv;*.tsv;*.txt|All files (*.*)|*.*";

        private const string Title = "Import Play Names";

        /// <summary>
        /// Holds the folder of the last chosen file; StartFolder uses it only while it still
        /// exists.
        /// </summary>
        private static string _lastFolder;
        /// <summary>
        /// Set once a file is chosen and cleared in Continue's finally, or earlier when the work
        /// could not be started or handed back to the UI thread. A cancelled file dialog never sets
        /// it.
        /// </summary>
        private static bool _running;

        /// <summary>
        /// Runs the whole flow. Nothing happens when a run is already in progress.
        /// </summary>
        /// <param name="owner">The playbook form, used to parent the dialogs.</param>
        /// <param name="existingPaths">Paths already in the open list, so they are not added twice.</param>
        /// <param name="onImported">Called with the chosen plays; not called when nothing was chosen.</param>
        public static void Import(Control owner, ISet<string> existingPaths, Action<List<ILibraryItem>> onImported)
        {
            if (owner == null || _running)
            {
                return;
            }

            // Times only the file dialog, for the debug log.
            Stopwatch clock = Stopwatch.StartNew();
            string fileName;

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = Title;
                dialog.Filter = FileFilter;
                dialog.InitialDirectory = StartFolder();

                DialogResult answer = dialog.ShowDialog(owner);
                LogDebug(string.Format("Import Play Names: file dialog open {0} ms.", clock.ElapsedMilliseconds));

                if (answer != DialogResult.OK)
                {
                    return;
                }

                fileName = dialog.FileName;
            }

            // The folder is remembered even if the read later fails.
            _lastFolder = SafeDirectoryName(fileName);
            // From here on, every way out must clear _running and hide the wait panel: the finally
            // below covers a failure to start the task, the continuation covers a lost UI thread,
            // and Continue covers the rest.
            _running = true;

            bool started = false;
            try
            {
                ShowWait("Reading play list…");

                // The continuation runs on the thread pool whatever the read's outcome, including
                // a fault, and only queues Continue onto the owner's thread. When the owner is
                // gone, the continuation cleans up itself so the flag is not left set.
                Task.Run(() => ReadAndParse(fileName))
                    .ContinueWith(t => {
                        if (!RunOnUi(owner, () => Continue(owner, fileName, t, existingPaths, onImported)))
                        {
                            _running = false;
                            HideWait();
                        }
                    }, TaskScheduler.Default);
                // Set only after the continuation is attached, so an exception from Task.Run or
                // ContinueWith leaves it false for the finally.
                started = true;
            }
            finally
            {
                if (!started)
                {
                    _running = false;
                    HideWait();
                }
            }
        }

        /// <summary>The part of the flow that can be slow on a large workbook, run off the UI thread.</summary>
        private static ReadResult ReadAndParse(string fileName)
        {
            Stopwatch clock = Stopwatch.StartNew();
            DataTable table = ReadFile(fileName);
            LogDebug(string.Format("Import Play Names: file read in {0} ms ({1} rows).", clock.ElapsedMilliseconds, table?.Rows.Count ?? 0));

            clock.Restart();
            // A null column lets the parser choose the name column; the review may later reparse
            // with a column the user picks.
            PlayNameImportResult parsed = PlayNameImportParser.Parse(table, null);
            LogDebug(string.Format("Import Play Names: parsed in {0} ms ({1} play names).", clock.ElapsedMilliseconds, parsed?.Rows.Count ?? 0));

            return new ReadResult { Table = table, Parsed = parsed };
        }

        // The rest of the flow runs back on the UI thread. A failed or cancelled read is
        // reported here.
        private static void Continue(Control owner, string fileName, Task<ReadResult> read, ISet<string> existingPaths, Action<List<ILibraryItem>> onImported)
        {
            // The wait panel is up when Continue starts. This flag records when something has
            // already hidden it, so the finally hides it only if nothing else did.
            bool waitShown = true;
            try
            {
                if (read.IsFaulted || read.IsCanceled)
                {
                    HideWait();
                    waitShown = false;

                    // GetBaseException unwraps the AggregateException of a faulted task. A
                    // cancelled task has no exception, so one is made for the message. Result is
                    // read only after this check, because reading it on a faulted task would
                    // throw.
                    Exception failure = read.Exception?.GetBaseException() ?? new OperationCanceledException();
                    ServiceRegistry.MessageService.HandleException("Could not read the play list.", failure);
                    return;
                }

                List<ILibraryItem> items;
                // The callback hides the wait panel and records that, so neither the catch nor the
                // finally hides it again.
                if (TryReview(owner, fileName, read.Result, existingPaths, () => {
                        HideWait();
                        waitShown = false;
                    }, out items))
                {
                    onImported?.Invoke(items);
                }
            }
            catch (Exception ex)
            {
                // The panel is hidden before the error is reported.
                if (waitShown)
                {
                    HideWait();
                    waitShown = false;
                }

                ServiceRegistry.MessageService.HandleException("Error importing a play list.", ex);
            }
            finally
            {
                if (waitShown)
                {
                    HideWait();
                }

                // Cleared last, after the review and onImported have run, so a new import cannot
                // start while this one is still going.
                _running = false;
            }
        }

        private static bool TryReview(Control owner, string fileName, ReadResult read, ISet<string> existingPaths, Action hideWait, out List<ILibraryItem> items)
        {
            items = null;

            DataTable table = read.Table;
            PlayNameImportResult imported = read.Parsed;
            string fileLabel = Path.GetFileName(fileName);

            // An empty parse ends the flow with a message instead of an empty review; the wait
            // panel is hidden first.
            if (imported.Rows.Count == 0)
            {
                hideWait();
                ServiceRegistry.AlertService.ShowInformation("No play names were found in " + fileLabel + ".", Title);
                return false;
            }

            // ReparseWithColumn reuses the table already read rather than opening the file again,
            // and Shown is given the same hide callback as the empty case.
            PlayMatchReviewOptions options = new PlayMatchReviewOptions {
                Title = Title,
                QueryCaption = "Play name",
                HeaderText = fileLabel + "\n" + imported.DetectedLayout,
                Rows = imported.Rows,
                ExistingPaths = existingPaths,
                Query = new PlayMatchQueryOptions { Source = "Excel" },
                Browse = row => BrowseForPlay(owner, row),
                NameColumnChoices = imported.ColumnChoices,
                NameColumn = imported.NameColumn,
                ReparseWithColumn = column => PlayNameImportParser.Parse(table, column).Rows,
                Shown = hideWait
            };

            List<PlayMatchRow> confirmed = null;
            // When TryGetRows returns false, nothing is added and no summary is shown.
            if (!PlayMatchReviewForm.TryGetRows(owner, options, ref confirmed))
            {
                return false;
            }

            items = new List<ILibraryItem>();
            List<string> missing = new List<string>();
            List<string> failed = new List<string>();
            bool tooLong = false;

            foreach (PlayMatchRow row in confirmed)
            {
                try
                {
                    // Checked before File.Exists so that an over-long path counts under Could not
                    // add, with the length explanation, rather than as missing.
                    if (PathLimits.IsFileTooLong(row.ChosenPath))
                    {
                        tooLong = true;
                        failed.Add(row.QueryText);
                        continue;
                    }

                    if (!File.Exists(row.ChosenPath))
                    {
                        missing.Add(row.QueryText);
                        continue;
                    }

                    // A null item means the factory made nothing from the file; it is reported in
                    // the summary, not thrown.
                    ILibraryItem item = LibraryFactory.CreateItem(row.ChosenPath);
                    if (item != null)
                    {
                        items.Add(item);
                    }
                    else
                    {
                        failed.Add(row.QueryText);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception for one row is logged and counted as failed, and the loop goes
                    // on with the next row. A path-length error also adds the length explanation
                    // to the summary.
                    tooLong |= PathLimits.IsPathTooLongError(ex);
                    failed.Add(row.QueryText);
                    LogError("Could not add " + row.ChosenPath, ex);
                }
            }

            // The summary counts over all review rows, falling back to the confirmed rows when the
            // options hold none.
            string summary = Summary(items.Count, options.Rows ?? confirmed, confirmed, missing, failed, tooLong);
            if (items.Count > 0)
            {
                ServiceRegistry.AlertService.ShowSuccess(summary, Title);
            }
            else
            {
                ServiceRegistry.AlertService.ShowInformation(summary, Title);
            }

            // True only with at least one item, so onImported is skipped when every row missed or
            // failed.
            return items.Count > 0;
        }

        /// <summary>The summary line for the review.</summary>
        /// <param name="added">How many plays were added.</param>
        /// <param name="rows">Every row of the review, to count what was left unchecked.</param>
        /// <param name="confirmed">The rows that were actually added; needed where a file takes more than one row.</param>
        /// <param name="missing">Chosen paths that are no longer in the library.</param>
        /// <param name="failed">Chosen plays that could not be added.</param>
        /// <param name="tooLong">True when one of the paths could not be opened for its length.</param>
        public static string Summary(int added, IList<PlayMatchRow> rows, IList<PlayMatchRow> confirmed, IList<string> missing, IList<string> failed, bool tooLong)
        {
            rows = rows ?? new List<PlayMatchRow>();

            // Used to find checked rows that were not added, such as a later row for a path that
            // Confirmed already took.
            HashSet<PlayMatchRow> confirmedSet = new HashSet<PlayMatchRow>(confirmed ?? new List<PlayMatchRow>());
            // Not matched means the row has no chosen path at all (null); these are listed by
            // their query text.
            List<string> noMatch = rows.Where(r => r.ChosenPath == null).Select(r => r.QueryText).ToList();
            // Counts rows with a path that were not added and either carry that status or were
            // checked. With one row per file, a second checked row for an added path lands here.
            int alreadyListed = rows.Count(r => r.ChosenPath != null && !confirmedSet.Contains(r) && (r.Status == PlayMatchStatus.AlreadyInList || r.Selected));
            // Counts unchecked rows with a path, leaving out Already in list, so no row is counted
            // both here and in the line above.
            int notChecked = rows.Count(r => r.ChosenPath != null && !r.Selected && r.Status != PlayMatchStatus.AlreadyInList);

            // For example, 3 added, one unmatched name and two unchecked rows give "Added 3 plays.
            // Not matched (1): name. Not checked: 2."
            string message = added == 1 ? "Added 1 play." : string.Format("Added {0} plays.", added);
            if (noMatch.Count > 0) { message += string.Format(" Not matched ({0}): {1}.", noMatch.Count, NameList(noMatch)); }
            if (notChecked > 0) { message += string.Format(" Not checked: {0}.", notChecked); }
            if (alreadyListed > 0) { message += string.Format(" Already in list: {0}.", alreadyListed); }
            if (missing != null && missing.Count > 0) { message += string.Format(" No longer in the library ({0}): {1}.", missing.Count, NameList(missing)); }
            if (failed != null && failed.Count > 0) { message += string.Format(" Could not add ({0}): {1}.", failed.Count, NameList(failed)); }
            if (tooLong) { message += " " + PathLimits.Explanation; }

            return message;
        }

        /// <summary>Up to a screenful of names, then a count of what was cut off.</summary>
        const int MaxNamesListed = 10;

        /// <summary>
        /// With MaxNamesListed at 10, thirteen names print the first ten followed by " and 3 more";
        /// ten or fewer print all of them, joined by commas.
        /// </summary>
        private static string NameList(IList<string> names)
        {
            string listed = string.Join(", ", names.Take(MaxNamesListed));
            if (names.Count > MaxNamesListed)
            {
                listed += string.Format(" and {0} more", names.Count - MaxNamesListed);
            }

            return listed;
        }

        /// <summary>
        /// Reads the file into a table: Excel workbooks by their extension, anything else as CSV or text.
        /// </summary>
        private static DataTable ReadFile(string fileName)
        {
            // The empty fallback covers a null extension, and lowering the case makes .XLSX count
            // as Excel too.
            string extension = (Path.GetExtension(fileName) ?? string.Empty).ToLowerInvariant();

            if (extension == ".xlsx" || extension == ".xls" || extension == ".xlsm")
            {
                return PlayDataHelper.ExcelToDataTable(fileName, false);
            }

            // Every other extension, including .csv, .tsv, .txt and anything chosen under All
            // files, goes to the CSV reader.
            return PlayDataHelper.CsvToDataTable(fileName, false);
        }

        // Ask the user for the play a matched name really means. The dialog is parented to the
        // active form, with owner as the fallback.
        private static string BrowseForPlay(IWin32Window owner, PlayMatchRow row)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = row == null ? "Pick a play" : "Pick the play for \"" + row.QueryText + "\"";
                dialog.Filter = LibraryFactory.GeneratePlaybookFileDialogFilter();

                // The dialog starts in the first usable library folder, or in the dialog's default
                // when there is none.
                string folder = FirstLibraryPath();
                if (folder != null)
                {
                    dialog.InitialDirectory = folder;
                }

                IWin32Window parent = Form.ActiveForm ?? owner;
                // Cancelling returns null.
                return dialog.ShowDialog(parent) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        private static string FirstLibraryPath()
        {
            // Without a settings service, or without Default settings, there is no start folder.
            if (!ServiceRegistry.TryGet<ISettingsService>(out ISettingsService settings))
            {
                return null;
            }

            // Takes the first library entry whose path is set, within the folder length limit and
            // present on disk; null entries are skipped.
            return settings.Default?.Libraries["Library"]
                .Select(l => l?.Path)
                .FirstOrDefault(p => !string.IsNullOrEmpty(p) && !PathLimits.IsFolderTooLong(p) && Directory.Exists(p));
        }

        private static string StartFolder()
        {
            string folder = _lastFolder;
            try
            {
                // The remembered folder is used only while it is set, short enough and still on
                // disk. Any exception during the check falls through to the fallback.
                if (!string.IsNullOrEmpty(folder) && !PathLimits.IsFolderTooLong(folder) && Directory.Exists(folder))
                {
                    return folder;
                }
            }
            catch (Exception) { }

            // Falls back to Documents.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        private static string SafeDirectoryName(string fileName)
        {
            try
            {
                // Any exception from an unusable file name yields null, which StartFolder treats
                // as no remembered folder.
                return Path.GetDirectoryName(fileName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool RunOnUi(Control owner, Action action)
        {
            // A disposed owner, or one without a window handle, cannot take BeginInvoke, so the
            // caller cleans up on the worker thread instead.
            if (owner.IsDisposed || !owner.IsHandleCreated)
            {
                return false;
            }

            try
            {
                // BeginInvoke only queues the action: true means Continue will run later on the
                // owner's thread, not that it has run.
                owner.BeginInvoke(action);
                return true;
            }
            catch (InvalidOperationException)
            {
                // The handle can go away between the check and the call, which BeginInvoke reports
                // as InvalidOperationException.
                return false;
            }
        }

        private static void ShowWait(string message)
        {
            try
            {
                // Failures are only logged, so a wait-panel problem never stops the import;
                // HideWait handles failures the same way.
                ServiceRegistry.WaitingService.ShowPanelWait(message);
            }
            catch (Exception ex)
            {
                LogDebug("Import Play Names: wait panel not shown. " + ex.Message);
            }
        }

        private static void HideWait()
        {
            try
            {
                ServiceRegistry.WaitingService.Hide();
            }
            catch (Exception ex)
            {
                LogDebug("Import Play Names: wait panel not closed. " + ex.Message);
            }
        }

        private static void LogDebug(string message)
        {
            PlayMatchReviewForm.LogDebug(message);
        }

        private static void LogError(string message, Exception ex)
        {
            // When no logging service is registered the error is dropped, but the row is still
            // reported in the summary as Could not add.
            if (ServiceRegistry.TryGet<IAddInLoggingService>(out IAddInLoggingService logger))
            {
                logger.AddError(message, ex);
            }
        }

        /// <summary>
        /// Carries the read table and its parse from the worker task to Continue. TryReview keeps
        /// the table for reparsing by another column.
        /// </summary>
        private sealed class ReadResult
        {
            public DataTable Table;
            public PlayNameImportResult Parsed;
        }
    }
}
