/*
 * Connects the add-in to a QwikCut API service fetched from ServiceRegistry: it logs in and out,
 * caches teams and the selected team's libraries, column sets, columns and angles, adds selected
 * play rows as playbook media, and submits playlist uploads as jobs. The cache fields stay null
 * until PreLoadData runs; LoadTeamData refreshes the team-specific ones whenever SelectedTeam
 * changes. Members look the service up on each call and fall back to null, an empty list, a
 * warning or no action when it is absent. AddPartnerMedia is static, takes the partner name and a
 * factory delegate, and builds items per play and per selected media type.
 */
using MileNor.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using MileNor.Core.Services;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.LibraryItems;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MileNor.Playbook.Core.Factories;
using MileNor.Integrations.Core.Helpers;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using UploadPlayListJob = MileNor.Core.Models.PlayVideoData.UploadPlayListJob;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Controller for QwikCut integration operations.
    /// </summary>
    public class QwikCutController : IQwikCutController, IIntegrationController
    {
        #region Private Fields

        /// <summary>
        /// Cached teams from API.
        /// </summary>
        private Dictionary<string, string> _teams = null;

        /// <summary>
        /// Cached Libraries from API.
        /// </summary>
        private IEnumerable<FolderDataQwikCut> _libraries = null;

        /// <summary>
        /// Column sets from API.
        /// </summary>
        private IEnumerable<ColumnSet> _columnSets = null;

        /// <summary>
        /// All columns from API.
        /// </summary>
        private IEnumerable<DataColumn> _columns = null;

        /// <summary>
        /// Angles from API.
        /// </summary>
        private IEnumerable<Angle> _angles = null;

        #endregion

        #region IQwikCutController

        /// <summary>
        /// Null until PreLoadData or a team change has loaded it.
        /// </summary>
        IEnumerable<FolderDataQwikCut> IQwikCutController.Libraries => _libraries;


        #endregion

        #region IIntegrationController Implementation

        /// <summary>
        /// Partner name.
        /// </summary>
        string IIntegrationController.PartnerName => "QwikCut";

        /// <summary>
        /// Teams for the current user.
        /// </summary>
        Dictionary<string, string> IIntegrationController.Teams => _teams;

        /// <summary>
        /// Subset of column sets for the selected team.
        /// </summary>
        IEnumerable<ColumnSet> IIntegrationController.ColumnSets => _columnSets;

        /// <summary>
        /// Columns for the selected team.
        /// </summary>
        IEnumerable<DataColumn> IIntegrationController.Columns => _columns;

        /// <summary>
        /// All angles.
        /// </summary>
        IEnumerable<Angle> IIntegrationController.Angles => _angles;

        /// <summary>
        /// no ribbon group for QwikCut.
        /// </summary>
        bool IIntegrationController.HasRibbonGroup => false;

        /// <summary>
        /// no ribbon group for QwikCut.
        /// </summary>
        string IIntegrationController.RibbonGroupId => null;

        /// <summary>
        /// Name formatting is not supported.
        /// </summary>
        bool IIntegrationController.SupportsNameFormatting => false;

        /// <summary>
        /// User's selected team
        /// </summary>
        string IIntegrationController.SelectedTeam
        {
            get
            {
                // The team id lives on the API service, not in this controller.
                if (ServiceRegistry.TryGet<IQwikCutAPIService>(out var api))
                {
                   return api.TeamId;
                }
                return null;
            }
            set
            {
                if (ServiceRegistry.TryGet<IQwikCutAPIService>(out var api))
                {
                    // Team data is reloaded only when the id actually changes.
                    if (value != api.TeamId)
                    {
                        // Set TeamId
                        api.TeamId = value;
                        // reload all team data
                        LoadTeamData();
                    }
                    // Persisted on every set, even an unchanged one, so the next Login starts with
                    // this team.
                    if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("QwikCut", out IIntegrationDataSettings integration_settings))
                    {
                        integration_settings.TeamId = value;
                        integration_settings.Save();
                    }
                }
            }
        }

        /// <summary>
        /// the username to display
        /// </summary>
        string IIntegrationController.Username
        {
            get
            {
                if (ServiceRegistry.TryGet<IQwikCutAPIService>(out var api))
                {
                    return api.Username;
                }
                return "Not Found";
            }
        }

        /// <summary>
        /// supported media types for qwikcut
        /// </summary>
        IEnumerable<MileNor.Core.Enums.MediaTypes> IIntegrationController.SupportedMediaTypes => new List<MileNor.Core.Enums.MediaTypes>() { MileNor.Core.Enums.MediaTypes.Video, MileNor.Core.Enums.MediaTypes.GIF, MileNor.Core.Enums.MediaTypes.StillImage, MileNor.Core.Enums.MediaTypes.FieldBackground, MileNor.Core.Enums.MediaTypes.MasterLibrary };

        /// <summary>
        /// Logs in via the Qwikcut API
        /// </summary>
        public bool Login()
        {
            if (ServiceRegistry.TryGet<IQwikCutAPIService>(out var api))
            {
                // check for TeamId to use
                string team_id = null;
                // The saved team id is passed to the API; it stays null when no QwikCut setting
                // exists.
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("QwikCut", out IIntegrationDataSettings integration_settings))
                {
                    team_id = integration_settings.TeamId;
                }
                return api.Login(team_id);
            }
            else
            {
                // No service means the login fails with a warning rather than an exception.
                ServiceRegistry.MessageService.HandleWarning("Qwikcut API Service not found.");
                return false;
            }
        }

        /// <summary>
        /// Logout of the QwikCut API.
        /// </summary>
        public void Logout()
        {
            if (ServiceRegistry.TryGet<IQwikCutAPIService>(out IQwikCutAPIService api))
            {
                api.Logout();
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning("Qwikcut API Service not found.");
            }
        }

        /// <summary>
        /// Loads up any needed data for the Integration.
        /// </summary>
        public void PreLoadData()
        {
            if (ServiceRegistry.TryGet<IQwikCutAPIService>(out var api))
            {
                // Teams are read only here; LoadTeamData fills the per-team caches.
                _teams = api.Teams;
            }
            LoadTeamData();
        }

        /// <summary>
        /// Adds media from QwikCut to the active Presentation
        /// </summary>
        void IIntegrationController.AddMedia(string name, System.Data.DataRow[] rows, List<JALRITECAngle> selectedAngles, FolderOptions options)
        {
            // The delegate builds a QwikCutLibraryItem for each request; the still flag and angle
            // list come from AddPartnerMedia.
            AddPartnerMedia("QwikCut", name, rows, selectedAngles, (play, playNumber, angles, still, size) => new QwikCutLibraryItem(name, play, playNumber, angles, still, size));
        }

        /// <summary>
        /// Adds a partner's plays as media (QwikCut's and Hudl's alike): media makes the video,
        /// GIF (still true) and still image items of one play.
        /// </summary>
        internal static void AddPartnerMedia(string partner, string name, System.Data.DataRow[] rows, List<JALRITECAngle> selectedAngles, Func<Play, int, List<JALRITECAngle>, bool, System.Drawing.SizeF, ILibraryItem> media)
        {
            try
            {
                // Without settings for this partner nothing is added and no warning is shown;
                // finally still hides the wait panel.
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(partner, out IIntegrationDataSettings settings))
                {
                    if (settings.SelectedMediaTypes != null && settings.SelectedMediaTypes.Count() > 0)
                    {
                        // Rows become plays; an empty result gives the "No Plays Selected" warning
                        // below.
                        var plays = Play.ToPlays(rows).ToList();
                        if (plays != null && plays.Count > 0)
                        {
                            Dictionary<Play, ILibraryItem> masterLibraryItems = null;
                            // Master library matches are resolved once for all plays before any
                            // item is added; a failed match aborts the whole add.
                            if (settings.SelectedMediaTypes.Contains(MileNor.Core.Enums.MediaTypes.MasterLibrary))
                            {
                                if (!MasterLibraryMatcher.TryResolve(null, rows, settings, partner, out masterLibraryItems))
                                {
                                    return;
                                }
                            }

                            // Shown only after all checks pass; the finally block hides it on
                            // every path.
                            ServiceRegistry.WaitingService.ShowPanelWait("Adding media...");

                            // Numbering is 1-based: the first play gets 1, the second 2.
                            int playNumber = 0;
                            IPlaybookController controller = ServiceRegistry.Get<IPlaybookController>();
                            // Item size is read once and used for every item.
                            var itemSize = controller.Size;

                            for (int i = 0; i < plays.Count; i++)
                            {
                                Play play = plays[i];
                                playNumber++;
                                // Media types are handled in the order the settings list them.
                                foreach (MileNor.Core.Enums.MediaTypes type in settings.SelectedMediaTypes)
                                {
                                    ServiceRegistry.WaitingService.UpdateMessage($"Adding media {type} for play {play.Name}");
                                    List<ILibraryItem> lib_items = new List<ILibraryItem>();
                                    switch (type)
                                    {
                                        case MileNor.Core.Enums.MediaTypes.Video:
                                            // Video: one item carrying all selected angles, still
                                            // flag false.
                                            lib_items.Add(media(play, playNumber, selectedAngles, false, itemSize));
                                            break;
                                        case MileNor.Core.Enums.MediaTypes.GIF:
                                            // GIF: same angles as video but with the still flag
                                            // set.
                                            lib_items.Add(media(play, playNumber, selectedAngles, true, itemSize));
                                            break;
                                        case MileNor.Core.Enums.MediaTypes.StillImage:
                                            // Still image: one item per angle returned by
                                            // StillImageAngles, each given a one-angle list; for
                                            // two such angles a play yields two items.
                                            foreach (var sel_Ang in MediaLibraryItem.StillImageAngles(selectedAngles, play))
                                            {
                                                lib_items.Add(media(play, playNumber, new List<JALRITECAngle>() { sel_Ang }, true, itemSize));
                                            }
                                            break;
                                        case MileNor.Core.Enums.MediaTypes.FieldBackground:
                                            if (string.IsNullOrEmpty(settings.BackgroundFile))
                                            {
                                                // A missing background setting ends the whole add;
                                                // items added for earlier plays stay.
                                                ServiceRegistry.AlertService.ShowWarning("Please set a field background file in the integration settings before adding field background items.", "No Field Background Set");
                                                return;
                                            }

                                            if (!System.IO.File.Exists(settings.BackgroundFile))
                                            {
                                                ServiceRegistry.AlertService.ShowWarning("The field background file set in the integration settings could not be found. Please update the file path and try again.", "Field Background File Not Found");
                                                return;
                                            }
                                            // The background item is built from the file with the
                                            // play's field values.
                                            lib_items.Add(LibraryFactory.CreateItem(settings.BackgroundFile, play.PlayFieldValues));
                                            break;
                                        case MileNor.Core.Enums.MediaTypes.MasterLibrary:
                                            // Plays without a master library match simply get no
                                            // item of this type.
                                            if (masterLibraryItems != null && masterLibraryItems.TryGetValue(play, out ILibraryItem masterItem))
                                                lib_items.Add(masterItem);
                                            break;
                                        default:
                                            // Caught by the outer catch, which reports it and ends
                                            // the add.
                                            throw new Exception($"Unsupported Media Type {type} Selected");
                                    }

                                    // Set when AddItem returns false; it skips this play's
                                    // remaining items and media types, while the next play is
                                    // still processed.
                                    bool added_play = false;
                                    // Null items from the factory are skipped.
                                    foreach (var lib_item in lib_items.Where(x => x != null))
                                    {
                                        if (!controller.AddItem(lib_item))
                                        {
                                            added_play = true;
                                            break;
                                        }
                                    }

                                    if (added_play)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            ServiceRegistry.AlertService.ShowWarning("Please select at least one play to add.", "No Plays Selected");
                        }
                    }
                    else
                    {
                        ServiceRegistry.AlertService.ShowWarning("Please select at least one media type in the settings before adding items.", "No Media Types Selected");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the add; items already added are kept.
                ServiceRegistry.MessageService.HandleException($"Error Adding Media from {partner}", ex);
            }
            finally
            {
                // Runs on every path, including the early returns.
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Get Play Data for a playlist.
        /// </summary>
        IEnumerable<Play> IQwikCutController.GetPlayData(FolderDataQwikCut cutup)
        {
            if (ServiceRegistry.TryGet<IQwikCutAPIService>(out IQwikCutAPIService api))
            {
                // The folder kind picks the call: playlists and game folders use different API
                // methods with the same PlaysId.
                if (cutup.IsPlayList)
                {
                    return api.GetPlaylist(cutup.PlaysId);
                }
                else
                {
                    return api.GetGamePlaylist(cutup.PlaysId);
                }
            }
            else return new List<Play>();
        }

        /// <summary>
        /// Get Subfolders for a given scheduleId.
        /// </summary>
        IEnumerable<FolderDataQwikCut> IQwikCutController.GetSubfolders(string scheduleId)
        {
            // Only ids that parse as integers reach the API; the string itself is passed on.
            if (int.TryParse(scheduleId, out int schedule_id) && ServiceRegistry.TryGet<IQwikCutAPIService>(out IQwikCutAPIService api))
            {
                return api.GetSubfolder(scheduleId);

            }
            return Enumerable.Empty<FolderDataQwikCut>();
        }

        /// <summary>
        /// load up the current teams data
        /// </summary>
        private void LoadTeamData()
        {
            if (ServiceRegistry.TryGet<IQwikCutAPIService>(out var api))
            {
                // The library is fetched anew; the other three are read from the API's current
                // team properties. With no service the previous caches remain.
                _libraries = api.GetLibrary();
                _columnSets = api.ColumnSets;
                _columns = api.Columns;
                _angles = api.Angles;
            }
        }

        /// <summary>
        /// Upload a List of Plays to QwikCut
        /// </summary>
        public void UploadPlayList(List<PlayBookPlayList> playList, UploadOptions options, FolderDataQwikCut folder, string tempFolder)
        {
            // If either service is missing nothing happens and no message is shown.
            if (ServiceRegistry.TryGet<IQwikCutAPIService>(out var api) && ServiceRegistry.TryGet<IVideoService>(out var video_service))
            {
                List<string> temp_files = new List<string>();
                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait($"Submitting Play List {options.EditName} to QwikCut...");

                    // convert any image to video if needed
                    if (!string.IsNullOrEmpty(tempFolder) && System.IO.Directory.Exists(tempFolder))
                    {
                        // Plays with a SlideFile are treated as images that must become MP4 before
                        // the job is created.
                        var imgPlays = playList.Where(x => !string.IsNullOrEmpty(x.SlideFile));
                        if (imgPlays != null && imgPlays.Count() > 0)
                        {
                            ServiceRegistry.WaitingService.UpdateMessage("Converting Images to MP4 for QwikCut...");

                            //get file
                            foreach (var play in imgPlays)
                            {
                                //get file data for upload
                                var img = System.IO.Path.Combine(tempFolder, play.SlideGuid);
                                // The image is read from the temp folder under its SlideGuid name.
                                var fileData = video_service.ConvertImageToMP4(img);
                                //set file paths for upload

                                play.SlideFile = System.IO.Path.GetFileNameWithoutExtension(play.SlideFile) + ".mp4";
                                // Both names keep their base and take .mp4, so "a1.png" becomes
                                // "a1.mp4"; GetFileNameWithoutExtension also drops any directory
                                // part.
                                play.SlideGuid = System.IO.Path.GetFileNameWithoutExtension(play.SlideGuid) + ".mp4";

                                //get temp_file to save it to
                                var mp4_file = System.IO.Path.Combine(tempFolder, play.SlideGuid);
                                // The MP4 is written beside the image so it can be uploaded and
                                // later deleted.
                                System.IO.File.WriteAllBytes(mp4_file, fileData);

                                //upload mp4
                                api.UploadMP4(mp4_file);

                                //add original file and new mp4 file
                                temp_files.Add(img);
                                // Both the source image and the MP4 are tracked for deletion in
                                // finally.
                                temp_files.Add(mp4_file);
                            }
                        }
                    }


                    ServiceRegistry.WaitingService.UpdateMessage($"Creating Job on QwikCut to create Play List {options.EditName}...");

                    // The job carries the playlist with the renamed .mp4 entries, so it refers to
                    // the uploaded files.
                    UploadPlayListJob job = new UploadPlayListJob()
                    {
                        Name = options.EditName,
                        Email = options.Email,
                        Partner = "QwikCut",
                        RootId = options.RootId,
                        PlayBookFolderId = options.FolderId,
                        QwikCutFolder = folder,
                        PlayList = playList
                    };
                    // Creates the server-side job; the email is sent when it finishes, not here.
                    api.CreateJob(job);

                    StringBuilder sb = new StringBuilder();
                    // With 3 plays the message begins "Uploaded 3 Play Playlist.".
                    sb.Append($"Uploaded {playList.Count()} Play Playlist");
                    sb.Append($".  Job initiated to create QwikCut Playlist {options.EditName} to Folder {folder.Name}.  An email will be sent to {options.Email} when upload has completed.");

                    ServiceRegistry.MessageService.HandleInformation(sb.ToString(), "Play List Submitted");
                }
                catch (Exception ex)
                {
                    // Errors are reported; the temporary files are still removed below.
                    ServiceRegistry.MessageService.HandleException($"Error Submitting Play List Upload", ex);
                }
                finally
                {
                    // Temporary files are deleted whether or not the upload succeeded.
                    foreach (var temp_file in temp_files)
                    {
                        MileNor.Core.Helpers.FileHelper.SafeDeleteFile(temp_file);
                    }
                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }


        /// <summary>
        /// Jobs come from the API service, or an empty list when the service is missing.
        /// </summary>
        IEnumerable<PlayListJob> IIntegrationController.GetJobs()
        {
           if(ServiceRegistry.TryGet<IQwikCutAPIService>(out var api))
            {
                return api.GetJobs();
            }
            else
            {
                return new List<PlayListJob>();
            }
        }

        #endregion
    }
}
