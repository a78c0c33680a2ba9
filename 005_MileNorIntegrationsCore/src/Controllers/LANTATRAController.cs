/*
 * Turns Catapult plays into LANTATRA play diagram files. A play's LANTATRA id is read from its
 * field values under the key named in the Catapult settings. GetDiagram takes the play card from
 * the prefetch cache or fetches it from the LANTATRA API service, and the drawing controller draws
 * it in the chosen play diagram setting and configuration. GetDiagramToPath picks the folder and a
 * file name ending in the play id. IsDiagramInLibrary and TryGetPlayDataForFile read the id back
 * from that file name. BeginPlayCardPrefetch and EndPlayCardPrefetch share _prefetched and
 * _prefetch with GetDiagram.
 */
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Structs;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Integrations.Core.Models.LANTATRA;
using MileNor.Integrations.Core.Structs;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Draws the LANTATRA play diagrams of Catapult plays: the play cards come from the LANTATRA
    /// API, the drawing controller draws them in the selected play diagram setting, and they are
    /// kept in the library folder of the Catapult settings, named "{play name} {LANTATRA play id}".
    /// </summary>
    public class LANTATRAController : IPFFController
    {
        /// <summary>
        /// Play cards fetched ahead of use by BeginPlayCardPrefetch, by LANTATRA play id.
        /// </summary>
        private readonly ConcurrentDictionary<int, PlayCardSvg> _prefetched = new ConcurrentDictionary<int, PlayCardSvg>();
        /// <summary>
        /// Cancels the running prefetch. Each BeginPlayCardPrefetch replaces it, and
        /// EndPlayCardPrefetch sets it to null.
        /// </summary>
        private CancellationTokenSource _prefetch;

        private static CatapultSettings Settings
            => ServiceRegistry.TryGet<ICatapultSettings>(out var service) ? service.CatapultSettings : null;

        /// <summary>
        /// Taken from the Office host type, so diagram files and library searches use the host's
        /// file extension.
        /// </summary>
        private static string Extension => OfficeSettingTypes.GetExtension(AddInSettings.OfficeType);

        #region IImportPartnerController

        /// <summary>
        /// The LANTATRA API is reached with the licence key, so there is no login of its own.
        /// </summary>
        bool IImportPartnerController.LoginRequired => false;

        /// <summary>
        /// Always succeeds, because there is nothing to log in to.
        /// </summary>
        bool IImportPartnerController.Login() => true;

        /// <summary>
        /// LANTATRA diagrams are imported from the plays of a Catapult cutup, so the Catapult view
        /// is shown.
        /// </summary>
        void IImportPartnerController.Import()
        {
            // Without the integration UI controller, the call does nothing.
            if (ServiceRegistry.TryGet<IIntegrationUIController>(out var integrationUIController))
                integrationUIController.Show(ExtensionTypes.Catapult);
        }

        void IImportPartnerController.Settings()
        {
            CatapultLANTATRASettingsForm.TryUpdateSettings();
        }

        #endregion

        #region IPFFController

        bool IPFFController.TryGetPlayDataForFile(string filePath, out IEnumerable<PlayData> playData)
        {
            playData = null;
            var settings = Settings;
            // The id comes only from the file name, so a file not named "{play name} {id}" gives
            // no play data.
            if (settings == null || !TryGetPlayIdFromFile(filePath, out int playId) || !ServiceRegistry.TryGet<ICatapultAPIService>(out var api))
                return false;

            // The numeric id is turned back into text and looked up by the field name from
            // settings, the same way CatapultController refreshes a drawing.
            var play = api.GetPlayForLantatraPlayId(playId.ToString(), settings.LANTATRAPlayId);
            if (play?.PlayFieldValues == null)
                return false;

            playData = new List<PlayData> { new PlayData { PlayId = playId, Data = play.PlayFieldValues } };
            return true;
        }

        IEnumerable<ILibraryItem> IPFFController.GetLANTATRAPlayDiagramsToPath(IEnumerable<Play> plays, FolderOptions options)
        {
            var result = new List<ILibraryItem>();
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Getting LANTATRA play diagrams...");
                // A null plays list gives an empty result. Plays whose diagram cannot be made are
                // left out, so the result may be shorter than plays.
                foreach (var play in plays ?? Enumerable.Empty<Play>())
                {
                    ServiceRegistry.WaitingService.UpdateMessage($"Getting LANTATRA play diagram for {play.Name}...");
                    var item = GetDiagramToPath(play.PlayFieldValues, play.Name, options);
                    if (item != null)
                        result.Add(item);
                }
            }
            finally
            {
                // There is no catch here: GetDiagram reports its own errors, and anything else
                // propagates after the wait panel is hidden.
                ServiceRegistry.WaitingService.Hide();
            }
            return result;
        }

        /// <summary>
        /// A null play passes a null name and null values, and GetDiagramToPath then returns null
        /// because no id is found.
        /// </summary>
        ILibraryItem IPFFController.GetLANTATRAPlayDiagramToPath(Play play, FolderOptions options)
            => GetDiagramToPath(play?.PlayFieldValues, play?.Name, options);

        /// <summary>
        /// With no play name, the file is named "Play {id}".
        /// </summary>
        ILibraryItem IPFFController.GetLANTATRAPlayDiagramToPath(Dictionary<string, string> playFieldValues, FolderOptions options)
            => GetDiagramToPath(playFieldValues, null, options);

        ILibraryItem IPFFController.GetLANTATRAPlayDiagram(Play play, string filePath)
            => GetDiagram(play?.PlayFieldValues, filePath);

        ILibraryItem IPFFController.GetLANTATRAPlayDiagram(Dictionary<string, string> playFieldValues, string filePath)
            => GetDiagram(playFieldValues, filePath);

        /// <summary>
        /// True when a file of the play id is anywhere under the library folder.
        /// </summary>
        bool IPFFController.IsDiagramInLibrary(int lantatraPlayId, string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                return false;

            // Example: id 42 matches any file in any subfolder whose name ends in " 42" plus the
            // extension; the leading space keeps 142 from matching.
            string ending = " " + lantatraPlayId + Extension;
            return Directory.EnumerateFiles(path, "*" + Extension, SearchOption.AllDirectories)
                .Any(x => Path.GetFileName(x).EndsWith(ending, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Writes each play's diagram (SVG) to a temporary file and opens it in the browser.
        /// </summary>
        void IPFFController.ViewLantatraPlayDiagrams(IEnumerable<Play> plays)
        {
            var settings = Settings;
            if (settings == null || !ServiceRegistry.TryGet<IPFFAPIService>(out var api))
                return;

            // Plays without a numeric id are dropped, so ids can be shorter than plays.
            var ids = (plays ?? Enumerable.Empty<Play>())
                .Select(x => TryGetPlayId(x.PlayFieldValues, settings, out int id) ? id : (int?)null)
                .Where(x => x.HasValue).Select(x => x.Value).ToList();
            if (ids.Count == 0)
            {
                ServiceRegistry.AlertService.ShowWarning("The selected plays have no LANTATRA play id.", "No Play Ids");
                return;
            }

            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Getting LANTATRA play diagrams...");
                var config = GetConfiguration();
                // The league falls back to NFL when there is no configuration, and config itself
                // may be null.
                foreach (var diagram in api.GetPlayDiagrams(ids, config?.League ?? LantatraLeagues.NFL, config))
                {
                    if (string.IsNullOrEmpty(diagram.Svg))
                        continue;
                    // Each SVG gets its own random file and is opened with the shell's default
                    // program for that file type.
                    string file = FileHelper.GetRandomFilePathForExtension(".svg");
                    File.WriteAllText(file, diagram.Svg);
                    System.Diagnostics.Process.Start(file);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Viewing LANTATRA Play Diagrams", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        bool IPFFController.BeginPlayCardPrefetch(IEnumerable<Dictionary<string, string>> plays, bool skipPlaysInLibrary)
        {
            var settings = Settings;
            if (settings == null || !ServiceRegistry.TryGet<IPFFAPIService>(out var api))
                return false;
            // Read once on this thread and captured by the background task.
            var config = GetConfiguration();

            ((IPFFController)this).EndPlayCardPrefetch();

            var playData = new List<PlayData>();
            foreach (var values in plays ?? Enumerable.Empty<Dictionary<string, string>>())
            {
                if (!TryGetPlayId(values, settings, out int id))
                    continue;
                // With skipPlaysInLibrary set, plays whose diagram file is already under
                // FileFolder are not fetched.
                if (skipPlaysInLibrary && ((IPFFController)this).IsDiagramInLibrary(id, settings.FileFolder))
                    continue;
                playData.Add(new PlayData { PlayId = id, Data = values });
            }
            // False means no prefetch was started.
            if (playData.Count == 0)
                return false;

            // The task uses this local source, not the field, so a later End or Begin that
            // replaces _prefetch still cancels this run.
            var cancel = new CancellationTokenSource();
            _prefetch = cancel;
            Task.Run(() =>
            {
                foreach (var play in playData)
                {
                    // Cards are fetched one at a time, and cancellation is checked before each
                    // one.
                    if (cancel.IsCancellationRequested)
                        break;
                    try
                    {
                        var card = api.GetPlayCards(new[] { play }, config)?.FirstOrDefault();
                        // Once cancelled, a fetched card is not stored, so it does not reappear
                        // after EndPlayCardPrefetch clears the cache.
                        if (card != null && !cancel.IsCancellationRequested)
                            _prefetched[play.PlayId] = card;
                    }
                    catch (Exception ex)
                    {
                        // A failed card is skipped; GetDiagram fetches it again when it is needed.
                        ServiceRegistry.MessageService.IgnoreException(ex);
                    }
                }
            });
            // Returns before any card is fetched: true only means a prefetch started.
            return true;
        }

        void IPFFController.EndPlayCardPrefetch()
        {
            _prefetch?.Cancel();
            _prefetch = null;
            // Cards not yet used by GetDiagram are dropped.
            _prefetched.Clear();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Draws the play's diagram into its library folder when it is to be saved, else into a
        /// temporary folder, and adds it to the open document when options ask for it.
        /// </summary>
        private ILibraryItem GetDiagramToPath(Dictionary<string, string> playFieldValues, string playName, FolderOptions options)
        {
            var settings = Settings;
            if (settings == null || !TryGetPlayId(playFieldValues, settings, out int playId))
                return null;

            // Drawn into the library folder only when the diagram is to be saved; otherwise it
            // goes to a temporary LANTATRADiagrams folder.
            string folder = options.SaveToLibrary
                ? GetLibraryFolder(settings, playFieldValues, options)
                : FileHelper.GetTemporaryFolderPath("LANTATRADiagrams");
            Directory.CreateDirectory(folder);
            // Example: play "Trips Right" with id 123 gives "Trips Right 123" plus the host
            // extension; a null name gives "Play 123".
            string filePath = Path.Combine(folder, FileHelper.MakeValidFileName(playName ?? "Play", "_") + " " + playId + Extension);

            // With SearchLibrary on, an existing file is reused as it is instead of being drawn
            // again.
            ILibraryItem item = settings.SearchLibrary && File.Exists(filePath)
                ? LibraryFactory.CreateItem(filePath, playFieldValues)
                : GetDiagram(playFieldValues, filePath);

            if (item != null && options.AddToPlayEditor && ServiceRegistry.TryGet<IDrawingController>(out var drawingController)
                && settings.TryGetPlayDiagramSettings(out var diagramSettings))
            {
                // The file at filePath is added, titled with the play name or, when there is none,
                // with the id.
                drawingController.TryAddFileToActiveDocument(filePath, diagramSettings, playName ?? playId.ToString());
            }
            return item;
        }

        /// <summary>
        /// Draws the play's diagram to filePath in the selected play diagram setting.
        /// </summary>
        private ILibraryItem GetDiagram(Dictionary<string, string> playFieldValues, string filePath)
        {
            var settings = Settings;
            if (settings == null || !TryGetPlayId(playFieldValues, settings, out int playId))
                return null;

            // Without a chosen setting the user is warned and nothing is drawn, which happens
            // again for each play of a batch.
            if (!settings.TryGetPlayDiagramSettings(out PlayDiagramSettings diagramSettings))
            {
                ServiceRegistry.AlertService.ShowWarning("Please select a play diagram setting in the LANTATRA settings.", "No Play Diagram Setting");
                return null;
            }

            if (!ServiceRegistry.TryGet<IPFFAPIService>(out var api) || !ServiceRegistry.TryGet<IDrawingController>(out var drawingController))
                return null;

            try
            {
                var config = GetConfiguration();
                // TryRemove takes a prefetched card out, so each card is used once; otherwise the
                // card is fetched now.
                if (!_prefetched.TryRemove(playId, out var card))
                    card = api.GetPlayCards(new[] { new PlayData { PlayId = playId, Data = playFieldValues } }, config)?.FirstOrDefault();
                if (card == null)
                    return null;

                // Tells the drawing controller the folder, base name and file name to write.
                var names = new AutoNames(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath), Path.GetFileName(filePath));
                var drawing = drawingController.Create(card, diagramSettings, config, names);
                // Create returns a path, and only a file that exists becomes a library item.
                return string.IsNullOrEmpty(drawing) || !File.Exists(drawing) ? null : LibraryFactory.CreateItem(drawing, playFieldValues);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"Error Getting LANTATRA Play Diagram {playId}", ex);
                return null;
            }
        }

        /// <summary>
        /// The library folder of a play, from the sub folder rule of the settings.
        /// </summary>
        private static string GetLibraryFolder(CatapultSettings settings, Dictionary<string, string> playFieldValues, FolderOptions options)
        {
            string folder = settings.FileFolder;
            // Example: SeasonWeek with season "S1" and week "Week 3" gives FileFolder\S1\Week 3. A
            // missing field passes an empty string to MakeValidFileName.
            switch (settings.SubFolder)
            {
                case LANTATRASubFolderType.SeasonWeek:
                    return Path.Combine(folder, ValidName(GetValue(playFieldValues, settings.LANTATRAGameSeason)), ValidName(GetValue(playFieldValues, settings.LANTATRAWeek)));
                case LANTATRASubFolderType.WeekFolder:
                    return Path.Combine(folder, ValidName(GetValue(playFieldValues, settings.LANTATRAWeek)));
                case LANTATRASubFolderType.Custom:
                    return Path.Combine(folder, ValidName(settings.CustomFolderName));
                case LANTATRASubFolderType.CutupName:
                    return Path.Combine(folder, ValidName(options.Name));
                case LANTATRASubFolderType.Catapult:
                    // Mirrors the Catapult folder path: "Games\Opponent A\" gives
                    // FileFolder\Games\Opponent A, because empty parts are removed and each part
                    // is made a valid name.
                    return Path.Combine(new[] { folder }.Concat((options.FolderPath ?? string.Empty).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Select(ValidName)).ToArray());
                default:
                    return folder;
            }
        }

        /// <summary>
        /// The LANTATRA diagram configuration, or null for the API's own.
        /// </summary>
        private static ConfigurationOverride GetConfiguration()
            => ServiceRegistry.TryGet<IDiagramConfigurationManager>(out var manager)
                && manager.TryGetDiagramConfigurations("LANTATRA", out var configurations)
                && configurations.TryGetDiagramConfig(out var config) ? config : null;

        private static string ValidName(string name) => FileHelper.MakeValidFileName(name ?? string.Empty, "_");

        /// <summary>
        /// FirstOrDefault on a dictionary gives a default pair when no key matches, so the result
        /// is null for a missing key or null values. Keys match case-insensitively.
        /// </summary>
        private static string GetValue(Dictionary<string, string> values, string key)
            => values?.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)).Value;

        private static bool TryGetPlayId(Dictionary<string, string> values, CatapultSettings settings, out int playId)
        {
            playId = 0;
            // int.TryParse fails on null or non-numeric text and leaves playId at 0.
            return int.TryParse(GetValue(values, settings.LANTATRAPlayId), out playId);
        }

        /// <summary>
        /// The play id that ends a diagram's file name ("{play name} {play id}").
        /// </summary>
        private static bool TryGetPlayIdFromFile(string filePath, out int playId)
        {
            playId = 0;
            var name = Path.GetFileNameWithoutExtension(filePath ?? string.Empty);
            // Takes the text after the last space. With no space, LastIndexOf gives -1, so the
            // whole name is parsed. Example: "Trips Right 123" gives 123, and "Trips" fails.
            return int.TryParse(name.Substring(name.LastIndexOf(' ') + 1), out playId);
        }

        #endregion
    }
}
