/*
 * Connects the add-in to Catapult through the registered Catapult API service and settings. Both
 * are looked up from ServiceRegistry on each use, so a missing service gives empty results or a
 * warning. The folders shown as libraries are cached in _libraries and rebuilt by LoadLibraries
 * when PreLoadData runs or when a setting that picks them changes. Reimport and refresh share one
 * path. A slot getter picks the selected drawing, the page's drawings or the document's drawings.
 * ForEachSlot then runs a per-drawing step under a wait panel. Each step finds the drawing's
 * LANTATRA play id, then either redraws the drawing through the LANTATRA controller or reloads its
 * play data from Catapult.
 */
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.LibraryItems;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Integrations.Core.Structs;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;
using GamePlan = MileNor.Core.Models.PlayVideoData.GamePlan;
using SideOfBall = MileNor.Core.Models.PlayVideoData.SideOfBall;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Controller for Catapult integration operations, in the form of the Hudl and QwikCut
    /// controllers: Catapult has no teams; its libraries are the game plan folders, the folders
    /// kept as "My JALRITEC" folders, or the user's Catapult folders (SelectedFolderType); and its
    /// ribbon group reimports the LANTATRA diagrams of the drawings or refreshes their play data.
    /// </summary>
    public class CatapultController : ICatapultController, IIntegrationController
    {
        /// <summary>
        /// Reported as the partner name and passed to AddPartnerMedia, so media added here is
        /// tagged with it.
        /// </summary>
        private const string PartnerName = "Catapult";

        /// <summary>
        /// Null until LoadLibraries first runs. It is left as it is when the API service is
        /// missing, so readers may see null or the previous folders.
        /// </summary>
        private IEnumerable<FolderDataCatapult> _libraries = null;

        /// <summary>
        /// The grid column that shows whether a play's LANTATRA diagram is in the library.
        /// </summary>
        private readonly GridIndicator _indicator = new GridIndicator
        {
            ColumnName = "LANTATRAIndicator",
            Caption = "LANTATRA",
            Width = 35,
            DataType = typeof(bool)
        };

        /// <summary>
        /// Looked up on every access rather than held, so each setter reads and saves whatever
        /// settings object is registered at that moment; null when none is.
        /// </summary>
        private static CatapultSettings Settings
            => ServiceRegistry.TryGet<ICatapultSettings>(out var service) ? service.CatapultSettings : null;

        #region ICatapultController

        GridIndicator ICatapultController.Indicator => _indicator;

        /// <summary>
        /// Empty rather than null when the API service is not registered, like the other API-backed
        /// lists here.
        /// </summary>
        IEnumerable<DataColumn> ICatapultController.ThunderColumns => ServiceRegistry.TryGet<ICatapultAPIService>(out var api) ? api.DataColumnsThunder : Enumerable.Empty<DataColumn>();

        IEnumerable<FolderDataCatapult> ICatapultController.Libraries => _libraries;

        /// <summary>
        /// Saved in the Catapult settings; a change reloads the libraries.
        /// </summary>
        int ICatapultController.SelectedFolderType
        {
            // Falls back to MyCatapultFolders when there are no settings, the same default that
            // LoadLibraries switches on.
            get => Settings?.SelectedFolderType ?? CatapultFolderTypes.MyCatapultFolders;
            set
            {
                var settings = Settings;
                // Assigning the current value again does nothing, so there is neither a save nor a
                // reload of the libraries.
                if (settings != null && settings.SelectedFolderType != value)
                {
                    settings.SelectedFolderType = value;
                    settings.Save();
                    LoadLibraries();
                }
            }
        }

        string ICatapultController.SelectedGameplanId
        {
            get => Settings?.SelectedGameplanId;
            // Unlike SelectedFolderType, any assignment saves and reloads, even of the same id.
            // The game plan folders are loaded only when both this id and SelectedSobId are set.
            set
            {
                var settings = Settings;
                if (settings != null)
                {
                    settings.SelectedGameplanId = value;
                    settings.Save();
                    LoadLibraries();
                }
            }
        }

        string ICatapultController.SelectedSobId
        {
            get => Settings?.SelectedSobId;
            // Saved without reloading the libraries. The new side of ball is used at the next
            // reload and by GamePlans, which reads it on every access.
            set
            {
                var settings = Settings;
                if (settings != null)
                {
                    settings.SelectedSobId = value;
                    settings.Save();
                }
            }
        }

        /// <summary>
        /// The API is asked on every read, using the saved side of ball id, which is null when
        /// there are no settings.
        /// </summary>
        GamePlan ICatapultController.GamePlans
            => ServiceRegistry.TryGet<ICatapultAPIService>(out var api) ? api.GetGamePlanFolders(Settings?.SelectedSobId) : null;

        IEnumerable<SideOfBall> ICatapultController.SidesOfBall
            => ServiceRegistry.TryGet<ICatapultAPIService>(out var api) ? api.GetSOBs() : Enumerable.Empty<SideOfBall>();

        string ICatapultController.SelectedPlayDiagramSetting
        {
            get => Settings?.SelectedPlayDiagramSetting;
            set
            {
                var settings = Settings;
                if (settings != null)
                {
                    settings.SelectedPlayDiagramSetting = value;
                    settings.Save();
                }
            }
        }

        /// <summary>
        /// Keeps the folder under the name of its top folder; the "My JALRITEC" view lists them.
        /// </summary>
        void ICatapultController.AddMyJALRITECLibrary(FolderDataCatapult folder, string name)
        {
            var settings = Settings;
            // A folder whose Id is already kept is not added a second time; a null folder or
            // missing settings changes nothing.
            if (settings != null && folder != null && !settings.MyJALRITECFolders.Any(x => x.Folder?.Id == folder.Id))
            {
                settings.MyJALRITECFolders.Add(new MyJALRITECFolder { Name = name, Folder = folder });
                settings.Save();
                // Only the My JALRITEC view lists kept folders, so the other views need no reload.
                if (settings.SelectedFolderType == CatapultFolderTypes.MyJALRITECFolders)
                    LoadLibraries();
            }
        }

        void ICatapultController.RemoveMyJALRITECLibrary(FolderDataCatapult folder)
        {
            var settings = Settings;
            // RemoveAll returns how many entries matched, so nothing is saved or reloaded when the
            // folder was not kept.
            if (settings != null && folder != null && settings.MyJALRITECFolders.RemoveAll(x => x.Folder?.Id == folder.Id) > 0)
            {
                settings.Save();
                if (settings.SelectedFolderType == CatapultFolderTypes.MyJALRITECFolders)
                    LoadLibraries();
            }
        }

        IEnumerable<FolderDataCatapult> ICatapultController.GetFolderDetails(string folderId, string sobId)
        {
            return ServiceRegistry.TryGet<ICatapultAPIService>(out var api) ? api.GetFolderDetails(folderId, sobId) : Enumerable.Empty<FolderDataCatapult>();
        }

        /// <summary>
        /// The plays of the cutup; columns is not narrowed here, the grid's column set picks them.
        /// </summary>
        IEnumerable<Play> ICatapultController.GetPlayData(FolderDataCatapult currentPlaylist, IEnumerable<string> columns)
        {
            return ServiceRegistry.TryGet<ICatapultAPIService>(out var api) ? api.GetCutupPlays(currentPlaylist) : new List<Play>();
        }

        /// <summary>
        /// The three commands differ only in the getter that picks the drawings: selection, current
        /// page or whole document. The action word is passed to the selection and page getters.
        /// </summary>
        void ICatapultController.Reimport() => Reimport(TryGetSelectedSlots("reimport"));
        void ICatapultController.ReimportPage() => Reimport(TryGetPageSlots("reimport"));
        void ICatapultController.ReimportDocument() => Reimport(TryGetDocumentSlots);

        void ICatapultController.Refresh() => RefreshPlayData(TryGetSelectedSlots("refresh"));
        void ICatapultController.RefreshPage() => RefreshPlayData(TryGetPageSlots("refresh"));
        void ICatapultController.RefreshDocument() => RefreshPlayData(TryGetDocumentSlots);

        #endregion

        #region IIntegrationController Implementation

        string IIntegrationController.PartnerName => PartnerName;
        /// <summary>
        /// Catapult has no teams: each read returns a new empty dictionary, and the team setter
        /// discards its value.
        /// </summary>
        Dictionary<string, string> IIntegrationController.Teams => new Dictionary<string, string>();
        string IIntegrationController.SelectedTeam { get => null; set { } }
        IEnumerable<ColumnSet> IIntegrationController.ColumnSets => ServiceRegistry.TryGet<ICatapultAPIService>(out var api) ? api.DataColumnSets : Enumerable.Empty<ColumnSet>();
        IEnumerable<DataColumn> IIntegrationController.Columns => ServiceRegistry.TryGet<ICatapultAPIService>(out var api) ? api.DataColumns : Enumerable.Empty<DataColumn>();
        IEnumerable<Angle> IIntegrationController.Angles => ServiceRegistry.TryGet<ICatapultAPIService>(out var api) ? api.Angles : Enumerable.Empty<Angle>();
        bool IIntegrationController.HasRibbonGroup => true;
        /// <summary>
        /// Names the ribbon group that HasRibbonGroup says this controller has.
        /// </summary>
        string IIntegrationController.RibbonGroupId => "adxRibbonGroup_0fc334082e584e9bba861bc5a3589eca";
        bool IIntegrationController.SupportsNameFormatting => false;

        /// <summary>
        /// Shows "Not Found" instead of failing when the API service is missing.
        /// </summary>
        string IIntegrationController.Username => ServiceRegistry.TryGet<ICatapultAPIService>(out var api) ? api.Username : "Not Found";

        /// <summary>
        /// Unlike Hudl's list, this one includes Diagram.
        /// </summary>
        IEnumerable<MileNor.Core.Enums.MediaTypes> IIntegrationController.SupportedMediaTypes => new List<MileNor.Core.Enums.MediaTypes>() { MileNor.Core.Enums.MediaTypes.Video, MileNor.Core.Enums.MediaTypes.GIF, MileNor.Core.Enums.MediaTypes.StillImage, MileNor.Core.Enums.MediaTypes.Diagram, MileNor.Core.Enums.MediaTypes.FieldBackground, MileNor.Core.Enums.MediaTypes.MasterLibrary };

        public bool Login()
        {
            // Returns the API's own login result. Without the service it warns and reports
            // failure.
            if (ServiceRegistry.TryGet<ICatapultAPIService>(out var api))
                return api.Login();
            ServiceRegistry.MessageService.HandleWarning("Catapult API Service not found.");
            return false;
        }

        public void Logout()
        {
            if (ServiceRegistry.TryGet<ICatapultAPIService>(out var api))
                api.Logout();
            else
                ServiceRegistry.MessageService.HandleWarning("Catapult API Service not found.");
        }

        public void PreLoadData()
        {
            LoadLibraries();
        }

        void IIntegrationController.AddMedia(string name, System.Data.DataRow[] rows, List<JALRITECAngle> selectedAngles, FolderOptions options)
        {
            // Shared with the QwikCut and Hudl controllers: AddPartnerMedia does the work and
            // calls this factory for each play to build a CatapultLibraryItem named after the
            // playlist.
            QwikCutController.AddPartnerMedia(PartnerName, name, rows, selectedAngles, (play, playNumber, angles, still, size) => new CatapultLibraryItem(name, play, playNumber, angles, still, size));
        }

        /// <summary>
        /// Catapult lists no upload jobs of its own.
        /// </summary>
        IEnumerable<PlayListJob> IIntegrationController.GetJobs()
        {
            return new List<PlayListJob>();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the folders of the selected folder type.
        /// </summary>
        private void LoadLibraries()
        {
            if (ServiceRegistry.TryGet<ICatapultAPIService>(out var api))
            {
                var settings = Settings;
                switch (settings?.SelectedFolderType ?? CatapultFolderTypes.MyCatapultFolders)
                {
                    case CatapultFolderTypes.GamePlanFolders:
                        // Both ids are needed. Without either, the list is empty instead of asking
                        // the API with a missing id.
                        _libraries = string.IsNullOrEmpty(settings.SelectedGameplanId) || string.IsNullOrEmpty(settings.SelectedSobId)
                            ? new List<FolderDataCatapult>()
                            : api.GetGamePlanFolderContent(settings.SelectedGameplanId, settings.SelectedSobId);
                        break;
                    // Built from the settings, not from the API. Example: two folders kept under
                    // "Offense" and one under "Defense" give two top folders, each with Id and
                    // Name set to its key and its folders as SubFolders. A null name groups under
                    // the empty string, and entries with no folder are dropped.
                    case CatapultFolderTypes.MyJALRITECFolders:
                        // One top folder per kept name, holding the folders kept under it.
                        _libraries = settings.MyJALRITECFolders
                            .Where(x => x.Folder != null)
                            .GroupBy(x => x.Name ?? string.Empty)
                            .Select(g => new FolderDataCatapult { Id = g.Key, Name = g.Key, SubFolders = g.Select(x => x.Folder).ToList() })
                            .ToList();
                        break;
                    default:
                        // MyCatapultFolders and any other value: the user's root folders from the
                        // API.
                        _libraries = api.GetRootFolders();
                        break;
                }
            }
        }

        /// <summary>
        /// A delegate of its own because Func cannot declare an out parameter. A false return ends
        /// the command in ForEachSlot with no message from there.
        /// </summary>
        private delegate bool SlotGetter(IPlaybookController playbook, out IEnumerable<ITemplateSlot> slots);

        /// <summary>
        /// The selected drawing; the warning when there is none names the action.
        /// </summary>
        private static SlotGetter TryGetSelectedSlots(string action) => (IPlaybookController playbook, out IEnumerable<ITemplateSlot> slots) =>
        {
            // The single selected slot is wrapped in an array, so one drawing and many are handled
            // the same way.
            slots = playbook.TryGetSelectedSlot(action, out var slot) ? new[] { slot } : null;
            return slots != null;
        };

        private static SlotGetter TryGetPageSlots(string action) => (IPlaybookController playbook, out IEnumerable<ITemplateSlot> slots)
            => playbook.TryGetPageSlots(action, out slots);

        /// <summary>
        /// Used as a method group. It takes no action word because the document call needs none.
        /// </summary>
        private static bool TryGetDocumentSlots(IPlaybookController playbook, out IEnumerable<ITemplateSlot> slots)
            => playbook.TryGetDocumentSlots(out slots);

        /// <summary>
        /// The LANTATRA play id of a drawing: from its LANTATRA data, else from its play data.
        /// </summary>
        private static bool TryGetLantatraPlayId(ITemplateSlot slot, CatapultSettings settings, out string playId)
        {
            playId = null;
            var key = settings.LANTATRAPlayId;
            // LANTATRA data is tried before play data, so an id found there wins. The key named by
            // LANTATRAPlayId matches case-insensitively, and an empty value counts as missing, so
            // the next source is tried.
            foreach (var data in new[] { slot.LantatraPlayData, slot.PlayData })
            {
                var match = data?.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
                if (!string.IsNullOrEmpty(match?.Value))
                {
                    // match is a nullable pair: the first Value unwraps it and the second is the
                    // string.
                    playId = match.Value.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws the LANTATRA diagram of each drawing's play again and fills the drawing with it.
        /// </summary>
        private void Reimport(SlotGetter getSlots)
        {
            var settings = Settings;
            // The settings and the LANTATRA controller are checked before any drawing is touched,
            // so a failure shows one warning instead of one per drawing.
            if (settings == null || !ServiceRegistry.TryGet<IPFFController>(out var lantatra))
            {
                ServiceRegistry.AlertService.ShowWarning("LANTATRA play diagrams are not available.", "Operation Failed");
                return;
            }

            ForEachSlot(getSlots, "Reimporting play diagrams...", "Error Reimporting Play Diagrams", (slot, fillOptions) =>
            {
                // Returning false leaves the drawing unchanged and keeps it out of ForEachSlot's
                // count. The diagram is drawn from the play data, so a drawing without play data
                // is skipped.
                if (slot.PlayData == null || !TryGetLantatraPlayId(slot, settings, out var playId))
                    return false;

                // The diagram is kept beside the drawing's file, named as the LANTATRA diagrams are
                // ("{play name} {LANTATRA play id}", so a reimported diagram takes its own place), so
                // a later edit or refresh finds it; the slot is filled again from it as a refresh fills it.
                var name = System.IO.Path.GetFileNameWithoutExtension(slot.Filename);
                // Example: a slot file named "Trips Right" with id 123 gives "Trips Right 123". A
                // file already named "Trips Right 123" keeps its name, so repeated reimports do
                // not add the id again.
                if (!name.EndsWith(" " + playId)) name += " " + playId;
                var file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(slot.Filename), name + MileNor.Core.Structs.OfficeSettingTypes.GetExtension(AddInSettings.OfficeType));
                var item = lantatra.GetLANTATRAPlayDiagram(slot.PlayData, file);
                if (item == null)
                    return false;
                // The slot takes the path of the item that was created before Refresh fills it
                // from that file.
                slot.Filename = item.FilePath;
                slot.Refresh(fillOptions);
                return true;
            });
        }

        /// <summary>
        /// Reads each drawing's play from Catapult again by its LANTATRA play id and refreshes the
        /// drawing with that play data.
        /// </summary>
        private void RefreshPlayData(SlotGetter getSlots)
        {
            var settings = Settings;
            // The API service is checked once here rather than for each drawing.
            if (settings == null || !ServiceRegistry.TryGet<ICatapultAPIService>(out var api))
            {
                ServiceRegistry.AlertService.ShowWarning("Catapult is not available.", "Operation Failed");
                return;
            }

            ForEachSlot(getSlots, "Refreshing play data...", "Error Refreshing Play Data", (slot, fillOptions) =>
            {
                if (!TryGetLantatraPlayId(slot, settings, out var playId))
                    return false;

                // Looked up by the id value and by the field name from settings, so the key that
                // gave the id also finds the play in Catapult.
                var play = api.GetPlayForLantatraPlayId(playId, settings.LANTATRAPlayId);
                if (play?.PlayFieldValues == null)
                    return false;
                // A new dictionary is built from the field values, so the slot does not hold the
                // play's own dictionary.
                slot.PlayData = new Dictionary<string, string>(play.PlayFieldValues);
                slot.Refresh(fillOptions);
                return true;
            });
        }

        /// <summary>
        /// Applies the step to each drawing of the selection, page or document, then numbers the
        /// drawings again, as the playbook's refresh does; a warning says when no drawing had a
        /// LANTATRA play.
        /// </summary>
        private static void ForEachSlot(SlotGetter getSlots, string waitMessage, string errorTitle, Func<ITemplateSlot, FillOptions, bool> step)
        {
            // With no playbook or no drawings, the command ends without a message from this
            // method.
            if (!ServiceRegistry.TryGet<IPlaybookController>(out var playbook) || !getSlots(playbook, out var slots))
                return;

            // Get is used rather than TryGet, so this method does not handle a missing playbook
            // settings service.
            var fillOptions = ServiceRegistry.Get<IPlaybookSettings>().FillOptions;
            int count = 0;
            // An exception stops the loop and is reported once under errorTitle. Drawings finished
            // before it stay changed and are counted.
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait(waitMessage);
                foreach (var slot in slots)
                {
                    if (step(slot, fillOptions))
                        count++;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException(errorTitle, ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }

            // count is the number of drawings whose step returned true, so an early exception with
            // none done also shows this warning. Numbering is reset only when at least one drawing
            // changed.
            if (count == 0)
                ServiceRegistry.AlertService.ShowWarning("No drawings with a LANTATRA play were found.", "No drawings found");
            else
                playbook.ResetNumberingChanged();
        }

        #endregion
    }
}
