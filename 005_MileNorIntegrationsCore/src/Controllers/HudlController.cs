/*
 * Connects the add-in to Hudl through the registered Hudl API service, which is looked up from
 * ServiceRegistry on each call. PreLoadData caches the team list, and LoadTeamData caches the
 * current team's library, column sets, columns and angles. The IIntegrationController members
 * return those cached fields, so they stay null until PreLoadData runs and are reloaded when the
 * selected team changes. The team id is also saved to the Hudl integration settings, where Login
 * reads it back. Media from Hudl rows goes through the QwikCut controller's shared
 * AddPartnerMedia. UploadPlayList sends the slide images and then a job that builds the Hudl
 * playlist.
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
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;
using MileNor.Integrations.Core.Models.Hudl;
using UploadConfig = MileNor.Core.Models.PlayVideoData.UploadConfig;
using UploadPlayListJob = MileNor.Core.Models.PlayVideoData.UploadPlayListJob;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Controller for Hudl integration operations, in the form of the QwikCut controller: Hudl
    /// has cutups under its library folders, takes the slide images as they are (PNG), and
    /// uploads into new folders that it lists.
    /// </summary>
    public class HudlController : IHudlController, IIntegrationController
    {
        /// <summary>
        /// Filled only by PreLoadData; null before that, and not reloaded when the team changes.
        /// </summary>
        private Dictionary<string, string> _teams = null;
        /// <summary>
        /// This field and the three below are replaced together by LoadTeamData.
        /// </summary>
        private IEnumerable<FolderDataHudl> _libraries = null;
        private IEnumerable<ColumnSet> _columnSets = null;
        private IEnumerable<DataColumn> _columns = null;
        private IEnumerable<Angle> _angles = null;

        #region IHudlController

        IEnumerable<FolderDataHudl> IHudlController.Libraries => _libraries;

        /// <summary>
        /// An empty list when the service is missing.
        /// </summary>
        IEnumerable<TeamMember> IHudlController.TeamMembers => ServiceRegistry.TryGet<IHudlAPIService>(out var api) ? api.TeamMembers : new List<TeamMember>();

        UploadConfig IHudlController.UploadConfig => ServiceRegistry.TryGet<IHudlAPIService>(out var api) ? api.UploadConfig : null;

        IEnumerable<FolderDataHudl> IHudlController.GetCutups(string id)
        {
            return ServiceRegistry.TryGet<IHudlAPIService>(out var api) ? api.GetCutups(id) : Enumerable.Empty<FolderDataHudl>();
        }

        IEnumerable<Play> IHudlController.GetPlayData(FolderDataHudl folder)
        {
            // folder.Id is read directly, so a null folder throws when the service is present.
            return ServiceRegistry.TryGet<IHudlAPIService>(out var api) ? api.GetPlaylist(folder.Id) : new List<Play>();
        }

        IEnumerable<HudlNewFolder> IHudlController.GetNewFolders()
        {
            return ServiceRegistry.TryGet<IHudlAPIService>(out var api) ? api.GetNewFolders() : Enumerable.Empty<HudlNewFolder>();
        }

        IEnumerable<HudlNewFolder> IHudlController.GetNewFolders(string parentFolderId)
        {
            return ServiceRegistry.TryGet<IHudlAPIService>(out var api) ? api.GetNewFolders(parentFolderId) : Enumerable.Empty<HudlNewFolder>();
        }

        #endregion

        #region IIntegrationController Implementation

        string IIntegrationController.PartnerName => "Hudl";
        Dictionary<string, string> IIntegrationController.Teams => _teams;
        IEnumerable<ColumnSet> IIntegrationController.ColumnSets => _columnSets;
        IEnumerable<DataColumn> IIntegrationController.Columns => _columns;
        IEnumerable<Angle> IIntegrationController.Angles => _angles;
        /// <summary>
        /// No ribbon group, so RibbonGroupId is null.
        /// </summary>
        bool IIntegrationController.HasRibbonGroup => false;
        string IIntegrationController.RibbonGroupId => null;
        bool IIntegrationController.SupportsNameFormatting => false;

        /// <summary>
        /// The team is saved in the Hudl integration settings so that Login reuses it.
        /// </summary>
        string IIntegrationController.SelectedTeam
        {
            get
            {
                return ServiceRegistry.TryGet<IHudlAPIService>(out var api) ? api.TeamId : null;
            }
            set
            {
                if (ServiceRegistry.TryGet<IHudlAPIService>(out var api))
                {
                    // Only a changed id reloads the team's libraries and columns, but the id is
                    // saved to settings on every assignment.
                    if (value != api.TeamId)
                    {
                        api.TeamId = value;
                        LoadTeamData();
                    }
                    // Login passes this saved id to the API, so the team chosen here is used again
                    // at the next login.
                    if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("Hudl", out IIntegrationDataSettings integration_settings))
                    {
                        integration_settings.TeamId = value;
                        integration_settings.Save();
                    }
                }
            }
        }

        string IIntegrationController.Username => ServiceRegistry.TryGet<IHudlAPIService>(out var api) ? api.Username : "Not Found";

        IEnumerable<MileNor.Core.Enums.MediaTypes> IIntegrationController.SupportedMediaTypes => new List<MileNor.Core.Enums.MediaTypes>() { MileNor.Core.Enums.MediaTypes.Video, MileNor.Core.Enums.MediaTypes.GIF, MileNor.Core.Enums.MediaTypes.StillImage, MileNor.Core.Enums.MediaTypes.FieldBackground, MileNor.Core.Enums.MediaTypes.MasterLibrary };

        public bool Login()
        {
            if (ServiceRegistry.TryGet<IHudlAPIService>(out var api))
            {
                // Stays null when there is no Hudl integration setting, and the API login is then
                // called with no team.
                string team_id = null;
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("Hudl", out IIntegrationDataSettings integration_settings))
                {
                    team_id = integration_settings.TeamId;
                }
                return api.Login(team_id);
            }
            ServiceRegistry.MessageService.HandleWarning("Hudl API Service not found.");
            return false;
        }

        public void Logout()
        {
            if (ServiceRegistry.TryGet<IHudlAPIService>(out var api))
                api.Logout();
            else
                ServiceRegistry.MessageService.HandleWarning("Hudl API Service not found.");
        }

        public void PreLoadData()
        {
            if (ServiceRegistry.TryGet<IHudlAPIService>(out var api))
            {
                // Without the service, Teams is left as it was, and LoadTeamData also leaves its
                // lists unchanged.
                _teams = api.Teams;
            }
            LoadTeamData();
        }

        void IIntegrationController.AddMedia(string name, System.Data.DataRow[] rows, List<JALRITECAngle> selectedAngles, FolderOptions options)
        {
            // Same shared path as the other partners, with a factory that builds a HudlLibraryItem
            // named after the playlist.
            QwikCutController.AddPartnerMedia("Hudl", name, rows, selectedAngles, (play, playNumber, angles, still, size) => new HudlLibraryItem(name, play, playNumber, angles, still, size));
        }

        private void LoadTeamData()
        {
            if (ServiceRegistry.TryGet<IHudlAPIService>(out var api))
            {
                // Replaced only when the service is registered; otherwise the lists keep their
                // earlier values.
                _libraries = api.GetLibrary();
                _columnSets = api.ColumnSets;
                _columns = api.Columns;
                _angles = api.Angles;
            }
        }

        /// <summary>
        /// Uploads the slide images of the plays (Hudl takes them as PNG) and creates the job that
        /// builds the play list in the folder; an email tells when it is done.
        /// </summary>
        public void UploadPlayList(List<PlayBookPlayList> playList, UploadOptions options, FolderDataHudl folder, string tempFolder)
        {
            // Without the service nothing happens and no message is shown.
            if (ServiceRegistry.TryGet<IHudlAPIService>(out var api))
            {
                try
                {
                    // Shown inside try, so finally hides it even when an upload or the job fails.
                    ServiceRegistry.WaitingService.ShowPanelWait($"Submitting Play List {options.EditName} to Hudl...");

                    // Images are uploaded only when tempFolder exists; the job is still created
                    // without them.
                    if (!string.IsNullOrEmpty(tempFolder) && System.IO.Directory.Exists(tempFolder))
                    {
                        foreach (var play in playList.Where(x => !string.IsNullOrEmpty(x.SlideFile)))
                        {
                            // The uploaded path is tempFolder combined with the play's SlideGuid.
                            // Plays with an empty SlideFile are skipped.
                            api.UploadPng(System.IO.Path.Combine(tempFolder, play.SlideGuid));
                        }
                    }

                    ServiceRegistry.WaitingService.UpdateMessage($"Creating Job on Hudl to create Play List {options.EditName}...");

                    // The job carries the whole playList, including plays whose image was skipped,
                    // along with the Hudl target folder and the playbook root and folder ids from
                    // options.
                    UploadPlayListJob job = new UploadPlayListJob()
                    {
                        Name = options.EditName,
                        Email = options.Email,
                        Partner = "Hudl",
                        RootId = options.RootId,
                        PlayBookFolderId = options.FolderId,
                        HudlFolder = folder,
                        PlayList = playList
                    };
                    api.CreateJob(job);

                    // The count covers every play in playList, not only the uploaded images.
                    ServiceRegistry.MessageService.HandleInformation($"Uploaded {playList.Count()} Play Playlist.  Job initiated to create Hudl Playlist {options.EditName} to Folder {folder.Name}.  An email will be sent to {options.Email} when upload has completed.", "Play List Submitted");
                }
                catch (Exception ex)
                {
                    // Any failure in the uploads, the job or the message is reported here.
                    ServiceRegistry.MessageService.HandleException($"Error Submitting Play List Upload", ex);
                }
                finally
                {
                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }

        IEnumerable<PlayListJob> IIntegrationController.GetJobs()
        {
            // Hudl keeps the jobs; an empty list when the service is missing.
            return ServiceRegistry.TryGet<IHudlAPIService>(out var api) ? api.GetJobs() : new List<PlayListJob>();
        }

        #endregion
    }
}
