/*
 * Connects the Hudl IQ play source to the add-in. It checks the license, keeps the chosen games in
 * the integration settings, downloads and caches each game's plays for one team, and turns
 * selected plays into library items or drawings in the open document. All diagram work goes
 * through the private GetDiagrams. It first looks up each Play ID in an index built from the
 * library's file names, then sends the remaining plays to the play card render service in batches
 * of five and writes the returned bytes to disk. AddMedia and ImportDiagrams collect a reason for
 * every undrawn play in a notDrawn dictionary, which the report methods turn into warnings, log
 * lines and summaries. State kept between calls is the per-game play cache, the team that cache
 * was built for, and the columns and column sets loaded by PreLoadData.
 */
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using MileNor.Core.Structs;
using MileNor.Integrations.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.ClientAPIs;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.HudlIq;
using MileNor.Integrations.Core.Models.PlayCards;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// The generic integration members are implemented explicitly, so they are reached only through
    /// an IIntegrationController reference, while the Hudl IQ members are public.
    /// </summary>
    public class HudlIqController : IHudlIqController, IIntegrationController
    {
        string IIntegrationController.PartnerName { get => "HudlIq"; }

        bool IIntegrationController.HasRibbonGroup { get => false; }

        string IIntegrationController.RibbonGroupId { get => null; }

        bool IIntegrationController.SupportsNameFormatting { get => false; }

        string IIntegrationController.Username { get => null; }

        /// <summary>
        /// The team always comes from the saved pick. The setter discards its value, so the team
        /// changes only when SelectGames saves a new pick.
        /// </summary>
        string IIntegrationController.SelectedTeam { get => Pick?.TeamId; set { } }

        /// <summary>
        /// A new empty dictionary is returned on every read, so nothing added to it is kept.
        /// </summary>
        Dictionary<string, string> IIntegrationController.Teams { get => new Dictionary<string, string>(); }

        /// <summary>
        /// Null until PreLoadData has run.
        /// </summary>
        IEnumerable<ColumnSet> IIntegrationController.ColumnSets { get => _columnSets; }

        IEnumerable<DataColumn> IIntegrationController.Columns { get => _columns; }

        IEnumerable<Angle> IIntegrationController.Angles { get => Enumerable.Empty<Angle>(); }

        /// <summary>
        /// Builds a new list on every read. These three are the only media types the switch in
        /// AddMedia handles; any other type throws there.
        /// </summary>
        IEnumerable<MediaTypes> IIntegrationController.SupportedMediaTypes { get => new List<MediaTypes>() { MediaTypes.Diagram, MediaTypes.FieldBackground, MediaTypes.MasterLibrary }; }

        /// <summary>
        /// Both are filled by PreLoadData and stay null before it.
        /// </summary>
        IEnumerable<ColumnSet> _columnSets = null;
        IEnumerable<DataColumn> _columns = null;

        // Hudl IQ never draws no-plays or special teams plays, so they
        // are skipped wherever a play is about to be drawn.

        /// <summary>The saved game selection.</summary>
        public HudlIqPick Pick => Settings?.Pick;

        /// <summary>
        /// The chosen Hudl IQ configuration. Read fresh every time, because
        /// the integration settings tab can change it while the ribbon is open.
        /// </summary>
        private static HudlIqSettings Settings => ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("HudlIq", out IIntegrationDataSettings settings) ? settings as HudlIqSettings : null;

        /// <summary>
        /// Login is only a license check: no credentials are asked for and nothing is stored.
        /// </summary>
        public bool Login()
        {
            // Without the Hudl IQ extension the user is warned and every later step is refused by
            // the caller.
            if (!ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.HudlIq))
            {
                ServiceRegistry.AlertService.ShowWarning("Your license does not include Hudl IQ.", "Hudl IQ");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Login keeps no session, so there is nothing to end here.
        /// </summary>
        public void Logout()
        {
        }

        public void PreLoadData()
        {
            // Both lists are materialised once, so later reads of Columns and ColumnSets do not
            // call the API service again.
            var api = ServiceRegistry.Get<IHudlIqAPIService>();
            _columns = api.GetColumns().ToList();
            _columnSets = api.GetColumnSets().ToList();
        }

        public bool SelectGames()
        {
            // A single read of the settings, so the new pick is saved on the same object it was
            // read from.
            var settings = Settings;
            if (settings == null)
                return false;

            // The form starts from the current pick. A null result leaves the saved pick unchanged
            // and reports false.
            var picked = global::MileNor.Integrations.Core.Forms.HudlIqGameSelectorForm.SelectGames(settings.Pick);
            if (picked == null)
                return false;

            // Assigning the pick and saving persists it, and the Pick property reads it back from
            // the settings on the next call.
            settings.Pick = picked;
            settings.Save();
            return true;
        }

        public IEnumerable<Play> GetPlays(HudlIqGame game)
        {
            // No pick, or a pick without games, gives an empty result before the cache is touched.
            var pick = Pick;
            if (pick == null || !pick.HasGames)
                return Enumerable.Empty<Play>();

            // Switching teams invalidates everything downloaded so far.
            if (_cachedTeamId != pick.TeamId)
            {
                // Cached plays belong to one team. When the team ID differs, every game is dropped
                // and downloaded again.
                _playsByGame.Clear();
                _cachedTeamId = pick.TeamId;
            }

            // A null game means all picked games. A game that is not in the pick matches nothing
            // and gives an empty result.
            var games = game == null ? pick.Games : pick.Games.Where(g => g.GameId == game.GameId).ToList();
            // Only the games with no cache entry are fetched, so a second call for the same games
            // makes no request.
            var missing = games.Where(g => !_playsByGame.ContainsKey(g.GameId)).Select(g => g.GameId).ToList();
            if (missing.Count > 0)
            {
                // One request covers all missing games. The rows are then split by their
                // gamesource field, so a row whose game matches none of the missing IDs is
                // dropped.
                var rows = ServiceRegistry.Get<IHudlIqAPIService>().GetPlays(missing, pick.TeamId).ToList();
                foreach (var gameId in missing)
                {
                    // A game with no rows still gets an empty list, so it is not requested again
                    // until the cache is cleared.
                    _playsByGame[gameId] = rows
                        .Where(r => r.Fields != null && r.Fields.TryGetValue("jalritec.cutup.gamesource", out var key) && key == gameId)
                        .Select(r => ToPlay(r, gameId))
                        .ToList();
                }
                // All cached plays are renumbered, not only the new ones, so the numbering stays
                // continuous across the pick's games.
                NumberPlays(pick);
            }

            // The side filter runs after the cache, so changing the side of the ball needs no new
            // download.
            return games.SelectMany(g => _playsByGame[g.GameId]).Where(p => MatchesSide(p, pick.SideOfBall)).ToList();
        }

        public void ClearPlays(HudlIqGame game)
        {
            // A null game clears every game. The cached team ID stays, so the next GetPlays
            // downloads the cleared games again for the same team.
            if (game == null)
                _playsByGame.Clear();
            else
                _playsByGame.Remove(game.GameId);
        }

        // Numbers the plays in order across the selected games.
        private void NumberPlays(HudlIqPick pick)
        {
            // Numbers follow the pick's game order, then each game's play order. Example: game A
            // has 3 plays and game B has 2, so A's plays get 0, 1 and 2 and B's get 3 and 4. An
            // uncached game is skipped without using up a number.
            int order = 0;
            foreach (var game in pick.Games)
            {
                if (!_playsByGame.TryGetValue(game.GameId, out var plays))
                    continue;

                foreach (var play in plays)
                    play.OriginalOrder = order++;
            }
        }

        private static Play ToPlay(HudlIqPlayRow row, string gameId)
        {
            // The row's own conversion builds the play. The two field values below are then set on
            // top of it, replacing anything the conversion put under those keys.
            var play = row.ToPlay(0);
            // The row ID is kept under the play_id key next to the play's other field values.
            play.PlayFieldValues["jalritec.scout.play_id"] = row.Id;
            // Which game the play came from, so its diagram is requested from the right game.
            play.PlayFieldValues["jalritec.cutup.gamesource"] = gameId;
            return play;
        }

        /// <summary>True for no-plays and special teams plays, which Hudl IQ has no drawing for.</summary>
        private static bool HasNoHudlIqDrawing(Play play, out bool isNoPlay)
        {
            // isNoPlay is true only for a no-play. A special teams play returns true with isNoPlay
            // false, and callers use this to tell the two groups apart.
            isNoPlay = false;
            var values = play?.PlayFieldValues;
            if (values == null)
                return false;

            // Any non-blank no_play value counts as a no-play. It is checked before the ODK value,
            // so a no-play that is also special teams is counted as a no-play.
            if (values.TryGetValue("jalritec.scout.no_play", out var reason) && !string.IsNullOrWhiteSpace(reason))
            {
                isNoPlay = true;
                return true;
            }

            // Example: an ODK value of "k" returns true, because the case is ignored, and isNoPlay
            // stays false.
            return values.TryGetValue("jalritec.scout.odk", out var odk) && string.Equals(odk, "K", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True if the play is on the requested side, false for the other one.</summary>
        private static bool MatchesSide(Play play, string side)
        {
            // A null or empty side, or "All", keeps every play. Otherwise the ODK value must equal
            // the side, ignoring case, and a play without an ODK value is left out.
            if (string.IsNullOrEmpty(side) || side == "All")
                return true;

            return play.PlayFieldValues.TryGetValue("jalritec.scout.odk", out var odk) && string.Equals(odk, side, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adds one item per play for each selected media type through the playbook controller.
        /// Diagrams are fetched for all plays before the loop, and plays without one can fall back
        /// to the field background in the diagram slot.
        /// </summary>
        void IIntegrationController.AddMedia(string name, DataRow[] rows, List<JALRITECAngle> selectedAngles, FolderOptions options)
        {
            // Plays that have no drawing, with the reason, and what the field background fallback did about them.
            var notDrawn = new Dictionary<Play, string>();
            // These three lists hold report lines for undrawn plays, sorted by what happened in
            // their diagram slot: it got the field background, it was left empty, or nothing was
            // put there because field background is a media type of its own.
            var filledWithField = new List<string>();
            var leftEmpty = new List<string>();
            var withoutSlotOutcome = new List<string>();
            // No-plays and special teams plays, and those of them whose slot got the field background.
            var skipped = new List<Play>();
            // A set, so that a play is counted once for ShowSkippedNotice.
            var skippedWithField = new HashSet<Play>();
            string serviceError = null;
            // Set only after every play has been handled. The finally block uses it to choose
            // which form of report to show.
            bool completed = false;
            try
            {
                var settings = Settings;
                if (settings == null)
                    return;

                // An empty selection is stopped here, because the loop would otherwise add nothing
                // without saying so.
                if (settings.SelectedMediaTypes == null || settings.SelectedMediaTypes.Count == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning("Please select at least one media type in the settings before adding items.", "No Media Types Selected");
                    return;
                }

                // Turns the selected rows back into plays, keeping the row order.
                var plays = Play.ToPlays(rows).ToList();
                if (plays.Count == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning("Please select at least one play to add.", "No Plays Selected");
                    return;
                }

                // The master library is resolved before the waiting panel opens.
                Dictionary<Play, ILibraryItem> library = null;
                // The master library match is made before any item is added. When it fails, the
                // add stops there.
                if (settings.SelectedMediaTypes.Contains(MediaTypes.MasterLibrary) && !MasterLibraryMatcher.TryResolve(null, rows, settings, "HudlIq", out library))
                    return;

                // The library folder and the configuration are checked only when diagrams are
                // selected, because only diagrams need them.
                bool needsDiagram = settings.SelectedMediaTypes.Contains(MediaTypes.Diagram);
                if (needsDiagram && !CanDraw(settings, "add the plays again"))
                    return;

                // The panel opens after all the checks that can stop early. The finally block
                // hides it on every exit after this point.
                ServiceRegistry.WaitingService.ShowPanelWait("Adding media...");

                var drawnMedia = new Dictionary<Play, ILibraryItem>();
                // No render folder is passed, so new diagrams are written into the library folder.
                // Skipped plays are collected for the notice shown at the end.
                if (needsDiagram)
                    drawnMedia = GetDiagrams(plays, settings, notDrawn, out serviceError, skipped: skipped);

                // True when field background is not a separately selected media type. Only then
                // can an undrawn play's diagram slot be filled with the background.
                bool needsBackground = !settings.SelectedMediaTypes.Contains(MediaTypes.FieldBackground);
                // Checked once for all plays. The FieldBackground case checks the same file again
                // with its own warnings.
                bool backgroundSet = !string.IsNullOrEmpty(settings.BackgroundFile) && File.Exists(settings.BackgroundFile);

                var playbookController = ServiceRegistry.Get<IPlaybookController>();
                // For each play, every selected media type is handled in the settings' order, so
                // all of a play's items are added together.
                foreach (var play in plays)
                {
                    foreach (var mediaType in settings.SelectedMediaTypes)
                    {
                        ServiceRegistry.WaitingService.UpdateMessage($"Adding media {mediaType} for play {play.Name}");
                        ILibraryItem item = null;
                        List<string> report = null;

                        switch (mediaType)
                        {
                            case MediaTypes.Diagram:
                                // Example: only Diagram is selected, the background file exists,
                                // and the play has no diagram. The slot gets the background item,
                                // the play is reported under filledWithField, and if the play was
                                // skipped it is also counted in skippedWithField.
                                if (drawnMedia.TryGetValue(play, out var diagram))
                                    item = diagram;
                                else if (!needsBackground)
                                    report = withoutSlotOutcome;
                                else if (backgroundSet)
                                {
                                    item = LibraryFactory.CreateItem(settings.BackgroundFile, play.PlayFieldValues);
                                    // A background item that could not be created leaves the slot
                                    // empty and is reported as such.
                                    report = item != null ? filledWithField : leftEmpty;
                                    if (item != null && skipped.Contains(play))
                                        skippedWithField.Add(play);
                                }
                                else
                                    report = leftEmpty;
                                break;

                            case MediaTypes.FieldBackground:
                                // Checked inside the loop, so a missing setting stops the add at
                                // the first play, after items for earlier media types may already
                                // have been added. The finally block then reports with completed
                                // still false.
                                if (string.IsNullOrEmpty(settings.BackgroundFile))
                                {
                                    ServiceRegistry.AlertService.ShowWarning("Please set a field background file in the integration settings before adding field background items.", "No Field Background Set");
                                    return;
                                }
                                if (!File.Exists(settings.BackgroundFile))
                                {
                                    ServiceRegistry.AlertService.ShowWarning("The field background file set in the integration settings could not be found. Please update the file path and try again.", "Field Background File Not Found");
                                    return;
                                }
                                // The play's field values are passed along with the background
                                // file, unlike the diagram files, which are created with null.
                                item = LibraryFactory.CreateItem(settings.BackgroundFile, play.PlayFieldValues);
                                break;

                            case MediaTypes.MasterLibrary:
                                // A play with no match in the resolved library leaves item null,
                                // so nothing is added for it.
                                if (library != null)
                                    library.TryGetValue(play, out item);
                                break;

                            default:
                                // The exception is caught below and shown through the message
                                // service, ending the whole add.
                                throw new Exception($"Unsupported Media Type {mediaType} Selected");
                        }

                        // AddItem returns false when the add stopped.
                        if (item != null && !playbookController.AddItem(item))
                            return;

                        // Only plays in notDrawn get a line. Skipped plays never enter notDrawn,
                        // so they appear only in the skipped notice.
                        if (report != null && notDrawn.TryGetValue(play, out var reason))
                            report.Add(ReportLine(play, reason));
                    }
                }

                // Reached only when every play and every media type was handled without an early
                // return.
                completed = true;
            }
            catch (Exception ex)
            {
                // The panel is hidden here and again in the finally block before the error is
                // shown.
                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleException("Error Adding Media from Hudl IQ", ex);
                return;
            }
            finally
            {
                // The finally block runs after early returns and exceptions too, so undrawn plays
                // are reported even when the add stopped part way.
                ServiceRegistry.WaitingService.Hide();

                // The report appears only when at least one play was not drawn.
                if (notDrawn.Count > 0)
                    ShowNotDrawnReport(completed, notDrawn, filledWithField, leftEmpty, withoutSlotOutcome, serviceError);

                // The skipped notice needs a full run, because only then is skippedWithField
                // complete.
                if (completed && skipped.Count > 0)
                    ShowSkippedNotice(skipped, skippedWithField.Count);
            }
        }
        /// <param name="needLibrary">False when nothing is saved to the library.</param>
        private bool CanDraw(HudlIqSettings settings, string retry, bool needLibrary = true)
        {
            // The retry text finishes the messages, for example "add the plays again". The checks
            // run in this order: path too long, folder missing or not set, then no configuration.
            // With needLibrary false only the configuration is required.
            if (needLibrary && !string.IsNullOrEmpty(settings.FileFolder) && PathLimits.IsFolderTooLong(settings.FileFolder))
            {
                ServiceRegistry.AlertService.ShowWarning(PathLimits.Explanation, "File path too long");
                return false;
            }

            // An unset folder and a folder that is not found get different messages: the first
            // asks the user to choose one, the second names the path.
            if (needLibrary && (string.IsNullOrEmpty(settings.FileFolder) || !Directory.Exists(settings.FileFolder)))
            {
                ServiceRegistry.AlertService.ShowWarning(
                    string.IsNullOrEmpty(settings.FileFolder)
                        ? "Choose a Library for Hudl IQ play diagrams in Hudl IQ Settings, then " + retry + "."
                        : "The Hudl IQ library '" + settings.FileFolder + "' was not found. Choose it again in Hudl IQ Settings.",
                    "Hudl IQ Library");
                return false;
            }

            // Null when no configuration manager or no Hudl IQ configurations are available;
            // drawing needs one.
            if (SelectedConfiguration == null)
            {
                ServiceRegistry.AlertService.ShowWarning("Choose a Hudl IQ import configuration in Hudl IQ Settings, then " + retry + ".", "Hudl IQ Configuration");
                return false;
            }

            return true;
        }

        /// <summary>True if diagrams can be read from a library on disk.</summary>
        private static bool HasLibrary(HudlIqSettings settings) =>
            !string.IsNullOrEmpty(settings?.FileFolder)
            && !PathLimits.IsFolderTooLong(settings.FileFolder)
            && Directory.Exists(settings.FileFolder);

        /// <summary>Whether the active document is a PowerPoint presentation or a Visio document.</summary>
        public string DocumentName => OfficeSettingTypes.GetExtension(AddInSettings.OfficeType) == ".vsdx" ? "document" : "presentation";
    
        /// <summary>
        /// The Play IDs that already have a diagram in the library, read from the file names
        /// with no file opened. Empty if the library cannot be read.
        /// </summary>
        public ISet<string> GetLibraryPlayIds()
        {
            // An empty set is returned when no folder is set, the path is too long or the folder
            // does not exist, so callers can treat every play as not in the library.
            var settings = Settings;
            if (!HasLibrary(settings))
                return new HashSet<string>();

            // The index keys already ignore case. The new set is given the same comparer, because
            // copying the keys alone would lose it.
            var index = IndexLibrary(settings.FileFolder, OfficeSettingTypes.GetExtension(AddInSettings.OfficeType));
            return new HashSet<string>(index.Keys, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Imports Hudl IQ play diagrams for a chosen list of plays. Diagrams already on disk
        /// for a play are used as they are.
        /// </summary>
        public void ImportDiagrams(IEnumerable<Play> plays, bool addToDocument, bool saveToLibrary)
        {
            // notDrawn holds every undrawn play with its reason. noDiagram is the subset the
            // service said has no drawing, so the summary can report the two groups separately.
            var notDrawn = new Dictionary<Play, string>();
            var noDiagram = new HashSet<Play>();
            var skipped = new List<Play>();
            var saved = new List<Play>();
            string serviceError = null;
            // A null list is treated as empty and gets the "no plays" warning.
            var list = (plays ?? Enumerable.Empty<Play>()).ToList();
            var settings = Settings;
            bool completed = false;
            int added = 0;
            // Set when the drawing controller refuses a file, so the summary can say that adding
            // stopped early.
            bool addingStopped = false;
            // Folder the diagrams are drawn into when they are not saved to the library,
            // deleted once they are in the document.
            string renderFolder = null;

            try
            {
                if (settings == null)
                    return;

                if (list.Count == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning("There are no plays to import.", "No Plays Available");
                    return;
                }

                // Passing saveToLibrary as needLibrary means an import that only goes into the
                // document does not need a library folder, but it still needs a configuration.
                if (!CanDraw(settings, "import the plays again", saveToLibrary))
                    return;

                if (!saveToLibrary)
                {
                    // A new folder under the temp path, with a GUID in "N" format (32 hex digits,
                    // no hyphens), so runs never share a folder.
                    renderFolder = Path.Combine(Path.GetTempPath(), "JALRITEC_HudlIqImport_" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(renderFolder);
                }

                ServiceRegistry.WaitingService.ShowPanelWait("Importing Hudl IQ play diagrams...");

                // With a render folder set, GetDiagrams searches the library only when it is
                // usable, and writes new diagrams into the temp folder instead.
                var diagrams = GetDiagrams(list, settings, notDrawn, out serviceError, saved, noDiagram, renderFolder, skipped);

                // Everything that was downloaded is kept whether or not it goes into the document.
                completed = true;

                if (addToDocument)
                {
                    var drawing = ServiceRegistry.Get<IDrawingController>();
                    var playCardOptions = SelectedConfiguration;
                    // Keeps the order of the passed list and only the plays that have a file,
                    // whether from the library or newly drawn.
                    var drawn = list.Where(diagrams.ContainsKey).ToList();
                    foreach (var play in drawn)
                    {
                        ServiceRegistry.WaitingService.UpdateMessage($"Adding play {added + 1} of {drawn.Count} to the {DocumentName}...");
                        // The first file that cannot be added stops the rest. added counts only
                        // the plays added before it.
                        if (!drawing.TryAddFileToActiveDocument(diagrams[play].FilePath, playCardOptions, play.Name))
                        {
                            addingStopped = true;
                            break;
                        }
                        added++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Hidden here and again in the finally block. The early return skips the summary.
                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleException("Error Importing Hudl IQ Play Diagrams", ex);
                return;
            }
            finally
            {
                // Runs on every path, after the document step, so the temp files exist while they
                // are being added.
                ServiceRegistry.WaitingService.Hide();

                if (renderFolder != null)
                {
                    // The temp folder is removed with everything in it, and any failure to delete
                    // it is ignored.
                    try { Directory.Delete(renderFolder, true); }
                    catch { }
                }
            }

            // The summary needs GetDiagrams to have returned. Early returns and exceptions leave
            // completed false.
            if (completed)
                ShowImportSummary(list, saveToLibrary, addToDocument, saved.Count, added, addingStopped, notDrawn, noDiagram, skipped, serviceError);
        }
    
        /// <summary>Says what was added, saved and left out of an import.</summary>
        private void ShowImportSummary(List<Play> list, bool saveToLibrary, bool addToDocument, int savedCount, int added, bool addingStopped, Dictionary<Play, string> notDrawn, HashSet<Play> noDiagram, List<Play> skipped, string serviceError)
        {
            // Per play, with the reason, kept in the log.
            foreach (var play in list.Where(notDrawn.ContainsKey))
                ServiceRegistry.AddInLogService.AddWarning("Hudl IQ import: " + ReportLine(play, notDrawn[play]));

            // Each part is one sentence, and the parts are joined with spaces into the single
            // alert.
            var parts = new List<string>();
            if (saveToLibrary)
            {
                // Plays neither newly saved, undrawn nor skipped must have come from the library.
                // Example: 10 plays, 4 saved, 2 undrawn and 1 skipped gives 3 that were already
                // there. Plays in noDiagram are also in notDrawn, so they are subtracted only
                // once.
                int fromLibrary = list.Count - savedCount - notDrawn.Count - skipped.Count;
                parts.Add("Saved " + Plural(savedCount, "new play diagram") + " to the library." +
                    (fromLibrary > 0 ? " " + Plural(fromLibrary, "play") + " " + (fromLibrary == 1 ? "was" : "were") + " already there." : ""));
            }
            if (addToDocument)
            {
                parts.Add("Added " + Plural(added, "play") + " to the open " + DocumentName + "." + (addingStopped ? " Adding stopped early." : ""));
            }
            if (skipped.Count > 0)
            {
                // A skipped play that is not a no-play can only be special teams, so the second
                // count is the remainder.
                int noPlayCount = skipped.Count(p => HasNoHudlIqDrawing(p, out var noPlay) && noPlay);
                int specialTeams = skipped.Count - noPlayCount;
                var categories = new List<string>();
                if (noPlayCount > 0)
                    categories.Add(Plural(noPlayCount, "no-play"));
                if (specialTeams > 0)
                    categories.Add($"{specialTeams} special teams play{(specialTeams == 1 ? "" : "s")}");
                // Example: "Skipped 2 no-plays and 1 special teams play, which Hudl IQ does not
                // draw."
                parts.Add("Skipped " + string.Join(" and ", categories) + ", which Hudl IQ does not draw.");
            }

            // Taken from the list, so the names keep the order of the plays that were passed in.
            var missingDiagrams = list.Where(noDiagram.Contains).ToList();
            if (missingDiagrams.Count > 0)
            {
                // At most eight names are shown. Example: 11 plays give eight names followed by
                // "and 3 more."
                var names = string.Join(", ", missingDiagrams.Take(8).Select(p => p.Name));
                parts.Add(Plural(missingDiagrams.Count, "play") + " " + (missingDiagrams.Count == 1 ? "has" : "have") + " no Hudl IQ diagram: " + names +
                    (missingDiagrams.Count > 8 ? $" and {missingDiagrams.Count - 8} more." : "."));
            }

            // Undrawn for a reason other than the service having no drawing: service failures,
            // library files that could not be used, path limits and save errors.
            var failed = list.Where(p => notDrawn.ContainsKey(p) && !noDiagram.Contains(p)).ToList();
            if (failed.Count > 0)
            {
                // When the service itself failed, its message stands for all of them. Otherwise
                // one play is shown as an example and the log, written above, has the full list.
                parts.Add(!string.IsNullOrWhiteSpace(serviceError)
                    ? "The drawing service did not draw " + Plural(failed.Count, "play") + ": " + serviceError
                    : Plural(failed.Count, "play") + " could not be drawn, for example " + ReportLine(failed[0], notDrawn[failed[0]]) + ". The log lists them all.");
                // The path length explanation is added once if any reason starts with the
                // path-too-long text written in GetDiagrams.
                if (failed.Any(p => notDrawn[p] != null && notDrawn[p].IndexOf("File path too long", StringComparison.Ordinal) >= 0))
                    parts.Add(PathLimits.Explanation);
            }

            string message = string.Join(" ", parts);
            // Skipped plays alone still give a success message. Any undrawn play or an early stop
            // turns it into a warning.
            if (notDrawn.Count == 0 && !addingStopped)
                ServiceRegistry.AlertService.ShowSuccess(message, "Import Hudl IQ Play Diagrams");
            else
                ServiceRegistry.AlertService.ShowWarning(message, "Import Hudl IQ Play Diagrams");
        }

        /// <summary>"3 plays"</summary>
        private static string Plural(int count, string noun) => $"{count} {noun}{(count == 1 ? "" : "s")}";

        /// <summary>Tells the user why a play that would be selected for drawing was left off instead.</summary>
        private static void ShowSkippedNotice(List<Play> skipped, int withField)
        {
            // One play is named with its reason; several are described only by counts.
            string message;
            if (skipped.Count == 1)
            {
                var play = skipped[0];
                // The no-play message includes the reason in lower case, from NoPlayReason.
                message = HasNoHudlIqDrawing(play, out bool noPlay) && noPlay
                    ? play.Name + " is a no-play (" + NoPlayReason(play) + "), so Hudl IQ has no drawing for it."
                    : play.Name + " is a special teams play, so Hudl IQ has no drawing for it.";
                // withField is at most 1 here, because it counts skipped plays whose slot got the
                // background.
                message += withField > 0 ? " Its slot got the field background." : " No drawing was added.";
            }
            else
            {
                // Same split as in the import summary: no-plays first, and the rest are special
                // teams.
                int noPlays = skipped.Count(p => HasNoHudlIqDrawing(p, out var noPlay) && noPlay);
                int specialTeams = skipped.Count - noPlays;
                var categories = new List<string>();
                if (noPlays > 0)
                    categories.Add(Plural(noPlays, "no-play"));
                if (specialTeams > 0)
                    categories.Add($"{specialTeams} special teams play{(specialTeams == 1 ? "" : "s")}");

                // Example: "Hudl IQ has no drawing for 2 no-plays or 1 special teams play."
                message = "Hudl IQ has no drawing for " + string.Join(" or ", categories) + ".";
                // Example with 3 skipped plays: withField 3 gives "Their slots got the field
                // background.", withField 1 gives "1 slot got the field background.", and 0 says
                // that no drawings were added.
                message += withField == skipped.Count
                    ? " Their slots got the field background."
                    : withField > 0 ? " " + Plural(withField, "slot") + " got the field background." : " No drawings were added for them.";
            }

            ServiceRegistry.AlertService.ShowInformation(message, "No Hudl IQ Drawing");
        }

        /// <summary>The reason Hudl IQ gave for a no-play, in lower case.</summary>
        private static string NoPlayReason(Play play)
        {
            // A missing play, missing values or a blank reason all give the default text.
            var reason = play?.PlayFieldValues != null && play.PlayFieldValues.TryGetValue("jalritec.scout.no_play", out var value) ? value : null;
            if (string.IsNullOrWhiteSpace(reason))
                return "no play";

            // "offCamera", ignoring case, becomes "off camera". Any other reason is only
            // lower-cased, so "Penalty" becomes "penalty".
            return string.Equals(reason, "offCamera", StringComparison.OrdinalIgnoreCase) ? "off camera" : reason.ToLowerInvariant();
        }

        /// <summary>
        /// A blank reason, including the null left by DiagramPath for temp folder paths, shows as
        /// "no reason given".
        /// </summary>
        private static string ReportLine(Play play, string reason) => play.Name + ": " + (string.IsNullOrWhiteSpace(reason) ? "no reason given" : reason);

        /// <summary>
        /// Builds one warning from the service error, the slot outcome sections and the path length
        /// note. The sections left empty are omitted.
        /// </summary>
        private static void ShowNotDrawnReport(bool completed, Dictionary<Play, string> notDrawn, List<string> filledWithField, List<string> leftEmpty, List<string> withoutSlotOutcome, string serviceError)
        {
            var message = new StringBuilder();
            // The service error comes first, followed by a blank line.
            if (!string.IsNullOrWhiteSpace(serviceError))
            {
                message.AppendLine("The Hudl IQ drawing service could not draw plays: " + serviceError);
                message.AppendLine();
            }

            // After an early stop the slot outcome lists cover only the plays reached, so every
            // undrawn play is listed under one heading.
            if (!completed)
            {
                AppendSection(message, "These plays have no Hudl IQ diagram, so they were not drawn:", notDrawn.Select(p => ReportLine(p.Key, p.Value)).ToList());
            }
            else
            {
                // Each list holds only plays that reached the diagram case, so a play appears in
                // at most one of these sections.
                AppendSection(message, "These plays have no Hudl IQ diagram, so their slots got the field background instead:", filledWithField);
                AppendSection(message, "These plays have no Hudl IQ diagram, and their slots were left empty because no field background is set:", leftEmpty);

                var left = withoutSlotOutcome;
                AppendSection(message, "These plays have no Hudl IQ diagram, so they were not drawn:", left);
            }

            // Matches the path-too-long text written into reasons by GetDiagrams, and adds the
            // explanation once.
            if (notDrawn.Values.Any(r => r != null && r.IndexOf("File path too long", StringComparison.Ordinal) >= 0))
            {
                message.AppendLine(PathLimits.Explanation);
            }

            // When every section is empty and there is no service error, no warning is shown.
            if (message.Length > 0)
            {
                ServiceRegistry.AlertService.ShowWarning(message.ToString().TrimEnd(), "Plays Not Drawn");
            }
        }

        private static void AppendSection(StringBuilder message, string heading, List<string> lines)
        {
            // A null or empty list adds nothing, not even its heading.
            if (lines == null || lines.Count == 0)
                return;

            message.AppendLine(heading);
            // Example: 25 lines show the first 20 followed by "and 5 more".
            foreach (var line in lines.Take(MaxReportLines))
            {
                message.AppendLine(line);
            }
            if (lines.Count > MaxReportLines)
            {
                message.AppendLine($"and {lines.Count - MaxReportLines} more");
            }

            // The blank line separates the sections. The report trims the trailing one before
            // showing.
            message.AppendLine();
        }

        /// <summary>
        /// The most lines a single report section shows before summarising the rest.
        /// </summary>
        private const int MaxReportLines = 20;

        /// <summary>
        /// The number of plays sent to the render service in one call.
        /// </summary>
        private const int RenderBatchSize = 5;

        /// <summary>
        /// Returns a library item for every play found in the library or drawn by the
        /// drawing service. A failed batch does not stop the others.
        /// </summary>
        private Dictionary<Play, ILibraryItem> GetDiagrams(List<Play> plays, HudlIqSettings settings, Dictionary<Play, string> notDrawn, out string serviceError, List<Play> saved = null, HashSet<Play> noDiagram = null, string renderFolder = null, List<Play> skipped = null)
        {
            // Each play ends up in exactly one place: the result, notDrawn, or skipped.
            serviceError = null;
            var logger = ServiceRegistry.AddInLogService;
            var result = new Dictionary<Play, ILibraryItem>();

            // format keeps the leading dot for file names, while target is the bare type name sent
            // to the render service.
            var format = OfficeSettingTypes.GetExtension(AddInSettings.OfficeType);
            var target = format == ".vsdx" ? "vsdx" : "pptx";

            // No library, or no match found in it, is not a failure; the play is drawn instead.
            var index = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // The library is searched only when Search Library is on, and, for a temp folder
            // import, only when the library is usable. A library write without a usable folder has
            // already been stopped by CanDraw.
            if (settings.SearchLibrary && (renderFolder == null || HasLibrary(settings)))
            {
                ServiceRegistry.WaitingService.UpdateMessage("Looking for Hudl IQ diagrams in the library...");
                index = IndexLibrary(settings.FileFolder, format);
                if (logger.IsDebugEnabled)
                    logger.AddDebug($"Hudl IQ: {index.Count} library diagram file(s) in '{settings.FileFolder}'.");
            }
            else if (logger.IsDebugEnabled)
            {
                logger.AddDebug("Hudl IQ: Search Library is off, so the library was not searched.");
            }

            var missing = new List<Play>();
            foreach (var play in plays)
            {
                // Skipped plays are left out before the library lookup, so even a library file for
                // them is not used.
                if (HasNoHudlIqDrawing(play, out _))
                {
                    skipped?.Add(play);
                    continue;
                }

                // A play with an empty ID can never match a library file, so it is always sent to
                // be drawn.
                if (!string.IsNullOrEmpty(play.Id) && index.TryGetValue(play.Id, out var libraryPath))
                {
                    if (TryUseLibraryFile(libraryPath, out var item, out var reason))
                    {
                        result[play] = item;
                        if (logger.IsDebugEnabled)
                            logger.AddDebug($"Hudl IQ: play {play.Id} found in the library at '{libraryPath}'.");
                        continue;
                    }

                    // A library file that exists but cannot be used is reported and not drawn
                    // again, so it is never overwritten.
                    notDrawn[play] = $"library copy '{libraryPath}' could not be used ({reason})";
                    continue;
                }

                missing.Add(play);
            }

            // Read once for all batches, so every batch uses the same configuration.
            var playCardOptions = SelectedConfiguration;
            var playCardRendering = ServiceRegistry.Get<IPlayCardRenderService>();

            // Sent in batches; a batch that fails is left out, not all of them.
            for (int start = 0; start < missing.Count; start += RenderBatchSize)
            {
                // Example: 12 missing plays make batches of 5, 5 and 2. The last batch's message
                // is "Drawing Hudl IQ plays 11 to 12 of 12...".
                var batch = missing.Skip(start).Take(RenderBatchSize).ToList();
                ServiceRegistry.WaitingService.UpdateMessage($"Drawing Hudl IQ plays {start + 1} to {start + batch.Count} of {missing.Count}...");
                // The game ID comes from the gamesource value set in ToPlay, so each play is drawn
                // from the game it came from.
                var refs = batch.Select(p => new PlayCardPlayRef
                {
                    GameId = p.PlayFieldValues.TryGetValue("jalritec.cutup.gamesource", out var gameId) ? gameId : null,
                    PlayId = p.Id,
                    Name = p.Name,
                    Data = p.PlayFieldValues
                }).ToList();

                IList<RenderedPlayCard> results;
                try
                {
                    if (logger.IsDebugEnabled)
                        logger.AddDebug($"Hudl IQ: rendering {batch.Count} play(s) as {target} with configuration '{playCardOptions?.Name}' ({playCardOptions?.HudlIqStyle ?? "schematic"}).");
                    results = playCardRendering.Render("hudliq", target, refs, playCardOptions);
                }
                catch (Exception ex) when (start == 0)
                {
                    // The first batch failing means the service is not available, so no more are sent.
                    serviceError = ex.Message;
                    ServiceRegistry.AddInLogService.AddWarning("Hudl IQ: drawing service failed on the first batch: " + ex.Message);
                    // Every missing play is marked, including those in batches never sent, and the
                    // loop ends.
                    foreach (var play in missing)
                        notDrawn[play] = "drawing service unavailable";
                    break;
                }
                catch (DesktopDoorException ex) when (ex.Status == 0 || ex.Status >= 500)
                {
                    // The service stopped answering part way, so the remaining plays are not sent.
                    serviceError = ex.Message;
                    // Catch filters are tried in order, so this handles only later batches with
                    // status 0 or 500 and above. This batch and every later one are marked. Other
                    // statuses fall through to the next catch.
                    ServiceRegistry.AddInLogService.AddWarning($"Hudl IQ: drawing service stopped answering at play {start + 1}: {ex.Message}");
                    foreach (var play in missing.Skip(start))
                        notDrawn[play] = "drawing service unavailable";
                    break;
                }
                catch (Exception ex)
                {
                    // One batch that failed is left out rather than aborting the others.
                    foreach (var play in batch)
                        notDrawn[play] = ex.Message;
                    // Only this batch is marked; the next batch is still sent.
                    continue;
                }

                // Results are matched by Play ID, ignoring case. Null results and blank IDs are
                // dropped, and for a repeated ID the first result is kept.
                var byPlay = (results ?? new List<RenderedPlayCard>())
                    .Where(r => r != null && !string.IsNullOrEmpty(r.PlayId))
                    .GroupBy(r => r.PlayId, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

                if (logger.IsDebugEnabled)
                    logger.AddDebug($"Hudl IQ: render returned {results?.Count ?? 0} result(s) for {batch.Count} play(s).");

                foreach (var play in batch)
                {
                    // A play the service did not answer for is reported the same way whether its
                    // ID is empty or simply missing from the results.
                    if (string.IsNullOrEmpty(play.Id) || !byPlay.TryGetValue(play.Id, out var rendered))
                    {
                        notDrawn[play] = "the drawing service returned no result";
                        continue;
                    }

                    // The service answered but has no drawing. Only these plays go into noDiagram,
                    // which the import summary lists by name.
                    if (!rendered.HasDrawing)
                    {
                        notDrawn[play] = string.IsNullOrWhiteSpace(rendered.Warning) ? "no reason given" : rendered.Warning;
                        noDiagram?.Add(play);
                        continue;
                    }

                    string reason = null;
                    // Both paths end in " " + Play ID + extension, which is the last word
                    // IndexLibrary reads back. Example: "Trips Right 42.pptx" is indexed as "42".
                    // Temp folder paths ignore the subfolder rules.
                    string path = renderFolder != null
                        ? PathLimits.FitFilePath(renderFolder, FileHelper.MakeValidFileName(play.Name ?? "Play", "_"), " " + play.Id + format)
                        : DiagramPath(settings, play, format, out reason);

                    // Only DiagramPath sets a reason. A null temp path leaves it null, which the
                    // reports show as "no reason given".
                    if (path == null)
                    {
                        notDrawn[play] = reason;
                        continue;
                    }

                    // The directory is everything before the last separator of either kind. When
                    // there is none, the library folder is used.
                    int separator = path.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                    var directory = separator > 0 ? path.Substring(0, separator) : settings.FileFolder;

                    // Checked before writing, so an over-long path is reported instead of failing
                    // in the file system.
                    if (PathLimits.IsFileTooLong(path) || PathLimits.IsFolderTooLong(directory))
                    {
                        notDrawn[play] = "File path too long: " + PathLimits.Describe(path);
                        continue;
                    }

                    // An existing file is loaded the same way as a library match and is never
                    // overwritten.
                    if (File.Exists(path))
                    {
                        // A file already there is used as it is, not overwritten.
                        if (TryUseLibraryFile(path, out var item, out reason))
                        {
                            result[play] = item;
                            if (logger.IsDebugEnabled)
                                logger.AddDebug($"Hudl IQ: play {play.Id} already on disk at '{path}', not overwritten.");
                        }
                        else
                        {
                            notDrawn[play] = $"library copy '{path}' could not be used ({reason})";
                        }

                        continue;
                    }

                    try
                    {
                        // The season, week or custom subfolders may not exist yet.
                        Directory.CreateDirectory(directory);
                        File.WriteAllBytes(path, rendered.Bytes);

                        // The item is created from the written file. A file that was written but
                        // cannot be loaded is reported, and the file stays on disk.
                        var item2 = LibraryFactory.CreateItem(path, null);
                        if (item2 != null)
                        {
                            result[play] = item2;
                            saved?.Add(play);
                            if (logger.IsDebugEnabled)
                                logger.AddDebug($"Hudl IQ: play {play.Id} written to '{path}'.");
                        }
                        else
                        {
                            notDrawn[play] = $"the saved file '{path}' could not be loaded";
                        }
                    }
                    catch (PathTooLongException)
                    {
                        // The same reason text as the length check above, so the reports add the
                        // path explanation.
                        notDrawn[play] = "File path too long: " + PathLimits.Describe(path);
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        // Only I/O and access errors are caught here. Any other exception ends the
                        // whole GetDiagrams call and reaches the caller's handler.
                        notDrawn[play] = $"could not save '{path}' ({ex.Message})";
                    }
                }
            }

            // Plays that are not in the result can be found in notDrawn or skipped.
            return result;
        }

        /// <summary>
        /// Play IDs that already have a diagram anywhere under the library folder,
        /// read from the last word of each file name.
        /// </summary>
        private static Dictionary<string, string> IndexLibrary(string folder, string extension)
        {
            // Keys ignore case, so IDs that differ only in case share one entry.
            var index = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Searches every subfolder, so diagrams sorted into season, week or custom folders are
            // all found.
            foreach (var path in FileHelper.SearchFiles(folder, "*" + extension, SearchOption.AllDirectories))
            {
                try
                {
                    var name = Path.GetFileNameWithoutExtension(path);
                    // The ID is the text after the last space. Example: "Trips Right 42" gives
                    // "42". A name with no space, or one ending in a space, has no ID and is
                    // skipped.
                    int separator = name.LastIndexOf(' ');
                    if (separator < 0 || separator == name.Length - 1)
                        continue;

                    var id = name.Substring(separator + 1);
                    // The first file found for a Play ID is the one used.
                    if (!index.ContainsKey(id))
                        index[id] = path;
                }
                catch (PathTooLongException)
                {
                    // Left out of the index rather than failing the import.
                    ServiceRegistry.AddInLogService.AddWarning("Hudl IQ: skipped library file with a path that is too long: " + PathLimits.Describe(path));
                }
            }

            return index;
        }

        /// <summary>Uses the file as it is, if it can be opened.</summary>
        private static bool TryUseLibraryFile(string path, out ILibraryItem item, out string reason)
        {
            // item stays null on every failure, so callers only look at reason then.
            item = null;
            // Checked before any file access, and the reason reports the path's length.
            if (PathLimits.IsFileTooLong(path))
            {
                reason = $"File path too long: {path.Length} characters";
                return false;
            }

            // The file is first brought to a ready state through the cloud helper, and only a
            // Ready result is loaded.
            var readiness = OneDriveHelper.EnsureCloudFileReady(OneDriveHelper.ToLocalPath(path), false, out var cloudReason, 5000, 500);
            if (readiness == OneDriveHelper.CloudFileReadiness.Ready)
                item = LibraryFactory.CreateItem(path, null);

            if (item != null)
            {
                reason = null;
                return true;
            }

            // A readiness failure names the state, plus the helper's reason if it gave one. A file
            // that was ready but would not load gets a plain message.
            reason = readiness != OneDriveHelper.CloudFileReadiness.Ready
                ? $"{readiness}{(string.IsNullOrEmpty(cloudReason) ? "" : ": " + cloudReason)}"
                : "the file could not be loaded";
            return false;
        }

        /// <summary>The library home of this play's card, from the chosen folder rules.</summary>
        private static string DiagramPath(HudlIqSettings settings, Play play, string extension, out string reason)
        {
            // reason is set only when the season or week is missing. Other SubFolder values use
            // the library folder itself.
            reason = null;
            var folder = settings.FileFolder;
            switch (settings.SubFolder)
            {
                case LANTATRASubFolderType.SeasonWeek:
                    // Both values are needed. Example: season "Fall" and week "Week 3" put the
                    // file in FileFolder\Fall\Week 3, each part passed through MakeValidFileName
                    // with "_".
                    if (!TryGetValue(play, settings.SeasonKey, out var season) || !TryGetValue(play, settings.WeekKey, out var week))
                    {
                        reason = "the season or week column is missing from the play data (see Hudl IQ Settings)";
                        return null;
                    }
                    folder = Path.Combine(folder, FileHelper.MakeValidFileName(season, "_"), FileHelper.MakeValidFileName(week, "_"));
                    break;

                case LANTATRASubFolderType.Custom:
                    // A null custom name is passed as an empty string.
                    folder = Path.Combine(folder, FileHelper.MakeValidFileName(settings.CustomFolderName ?? string.Empty, "_"));
                    break;
            }

            // The play name and the " ID.extension" suffix are passed separately, so the ID that
            // IndexLibrary reads back stays at the end of the name.
            return PathLimits.FitFilePath(folder, FileHelper.MakeValidFileName(play.Name ?? "Play", "_"), " " + play.Id + extension);
        }

        /// <summary>Whether a play data value is there to name a folder with.</summary>
        private static bool TryGetValue(Play play, string key, out string value)
        {
            value = null;
            // An empty key, missing values, a missing key or an empty value all give false, and
            // value may then be null.
            return !string.IsNullOrEmpty(key)
                && play.PlayFieldValues != null
                && play.PlayFieldValues.TryGetValue(key, out value)
                && !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// The import configuration chosen in Hudl IQ Settings, by name, or the first one
        /// if its name is no longer there.
        /// </summary>
        public PlayDiagramSettings SelectedConfiguration
        {
            get
            {
                // Null unless the manager is registered and has Hudl IQ configurations.
                if (ServiceRegistry.TryGet<IDiagramConfigurationManager>(out var manager)
                    && manager.TryGetDiagramConfigurations("HudlIq", out var configurations)
                    && configurations?.PlayDiagramSettings != null)
                {
                    var name = Settings?.SelectedPlayDiagramSetting;
                    // The name is matched ignoring case. A saved name that is no longer present
                    // falls back to the first configuration.
                    return configurations.PlayDiagramSettings.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.InvariantCultureIgnoreCase))
                        ?? configurations.PlayDiagramSettings.FirstOrDefault();
                }

                return null;
            }
        }

        /// <summary>Returns the downloaded diagram files, in the same order as the passed plays.</summary>
        public IList<HudlIqDiagram> GetDiagrams(IEnumerable<Play> plays)
        {
            // No-plays and special teams plays are dropped first, so the result lines up with the
            // filtered list rather than with the passed plays.
            var list = (plays ?? Enumerable.Empty<Play>()).Where(p => !HasNoHudlIqDrawing(p, out _)).ToList();
            if (list.Count == 0)
                return new List<HudlIqDiagram>();

            // The game ID comes from the gamesource value when present, otherwise null.
            var refs = list.Select(p => new HudlIqDiagramRef {
                GameId = p.PlayFieldValues != null && p.PlayFieldValues.TryGetValue("jalritec.cutup.gamesource", out var gameId) ? gameId : null,
                PlayId = p.Id
            }).ToList();

            // Without a configuration the schematic style is used.
            var style = SelectedConfiguration?.HudlIqStyle ?? "schematic";

            // A null answer from the API service is treated as an empty list.
            var diagrams = ServiceRegistry.Get<IHudlIqAPIService>().GetDiagrams(refs, style) ?? new List<HudlIqDiagram>();

            // Give each diagram the name of its play.
            for (int i = 0; i < diagrams.Count && i < list.Count; i++)
            {
                if (diagrams[i] != null)
                {
                    diagrams[i].Name = list[i].Name;
                }
            }
            return diagrams;
        }

        /// <summary>
        /// Always an empty list of jobs.
        /// </summary>
        IEnumerable<PlayListJob> IIntegrationController.GetJobs() => new List<PlayListJob>();

        /// <summary>
        /// Maps a game ID to its plays. It is filled by GetPlays and emptied by ClearPlays or by a
        /// change of team.
        /// </summary>
        private readonly Dictionary<string, List<Play>> _playsByGame = new Dictionary<string, List<Play>>();
        /// <summary>
        /// The team the cached plays belong to. Null until the first download, so the first
        /// GetPlays always starts with an empty cache.
        /// </summary>
        private string _cachedTeamId = null;
    }
}
