using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.QwikCut;
using MileNor.Core.Structs;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using Credentials = MileNor.Core.Models.PlayVideoData.Credentials;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using UploadPlayListJob = MileNor.Core.Models.PlayVideoData.UploadPlayListJob;
using UploadPlayListJobResult = MileNor.Core.Models.PlayVideoData.UploadPlayListJobResult;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// Talks to the QwikCut service:
    ///   POST auth/login                         sign-in -> {success, token, userid}
    ///   GET  lookups/{user}/teams, lookups/{team}/angles|columns|columnsets
    ///   GET  folders/{user}/root/{team}[/schedule/{id}]
    ///   GET  games/{id}/plays/{team}, playlists/{id}/plays/{team}
    ///   POST|GET jobs/{team}, cutupjobs/{team}
    ///   POST upload                             the play videos (multipart)
    /// Every call after sign-in sends the token as x-user-token.
    /// </summary>
    public class QwikCutAPIService : IQwikCutAPIService
    {
        private readonly PartnerClient _client;
        private readonly Func<Credential> _credentials;

        private JwtToken _token;
        private string _teamId;
        private IEnumerable<Angle> _angles;
        private IEnumerable<DataColumn> _columns;
        private IEnumerable<ColumnSet> _columnSets;

        /// <summary>
        /// The add-in's own service: host and licence key from the registry, the saved QwikCut
        /// sign-in or else the sign-in dialog (given no credentials).
        /// </summary>
        public QwikCutAPIService()
            : this(() => ServiceRegistry.HostService.QwikCutAPIHost, () => ServiceRegistry.LicensingService.Key, APIs.QwikCut, null)
        {
        }

        public QwikCutAPIService(Func<string> baseUrl, Func<string> licenseKey, string functionKey, Func<Credential> credentials)
        {
            _client = new PartnerClient(baseUrl, licenseKey, functionKey, "QwikCut");
            _credentials = credentials;
        }

        public bool IsConnected => _token != null;
        public string Username { get; private set; }

        /// <summary>Angles, columns and column sets are per team, so a new team drops them.</summary>
        public string TeamId
        {
            get { return _teamId; }
            set
            {
                _teamId = value;
                _angles = null;
                _columns = null;
                _columnSets = null;
            }
        }

        /// <summary>
        /// Already connected returns true at once. Otherwise signs in with the credentials given,
        /// or without them as Login.SignIn does (the saved ones, else the sign-in dialog, which
        /// saves them); the team is teamId when given, else the user's first team.
        /// </summary>
        public bool Login(string teamId = null)
        {
            if (IsConnected)
                return true;
            var credential = _credentials?.Invoke();
            if (credential != null)
                return SignIn(credential.Username, credential.Password, teamId);
            MileNor.Core.Forms.Login.SignIn(CredentialTargets.QwikCut, "QwikCut Login", (username, password) => SignIn(username, password, teamId));
            return IsConnected;
        }

        private bool SignIn(string username, string password, string teamId)
        {
            try
            {
                var token = _client.Post<JwtToken>("auth/login", new Credentials { Email = username, Password = password });
                if (token == null || !token.Success)
                {
                    ServiceRegistry.MessageService.HandleWarning("Login to QwikCut failed: " + token?.Message, "QwikCut");
                    return false;
                }

                _token = token;
                Username = username;
                _client.TokenHeader = "x-user-token";
                _client.TokenValue = token.Token;
                TeamId = string.IsNullOrEmpty(teamId) ? Teams.Keys.FirstOrDefault() : teamId;
                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Login to QwikCut failed.", ex, "QwikCut");
                return false;
            }
        }

        public void Logout()
        {
            _token = null;
            _client.TokenValue = null;
            Username = null;
            _angles = null;
            TeamId = null;
        }

        public Dictionary<string, string> Teams => _client.Get<Dictionary<string, string>>("lookups/" + _token.Userid + "/teams");

        public IEnumerable<Angle> Angles => _angles ?? (_angles = _client.Get<List<Angle>>("lookups/" + TeamId + "/angles"));

        public IEnumerable<DataColumn> Columns => _columns ?? (_columns = _client.Get<List<DataColumn>>("lookups/" + TeamId + "/columns").OrderBy(x => x.Name).ToList());

        public IEnumerable<ColumnSet> ColumnSets => _columnSets ?? (_columnSets = _client.Get<List<ColumnSet>>("lookups/" + TeamId + "/columnsets"));

        public IEnumerable<FolderDataQwikCut> GetLibrary() => _client.Get<List<FolderDataQwikCut>>("folders/" + _token.Userid + "/root/" + TeamId);

        public IEnumerable<FolderDataQwikCut> GetSubfolder(string scheduleId) => _client.Get<List<FolderDataQwikCut>>("folders/" + _token.Userid + "/root/" + TeamId + "/schedule/" + scheduleId);

        public IEnumerable<Play> GetGamePlaylist(string gameId) => _client.Get<List<Play>>("games/" + gameId + "/plays/" + TeamId);

        public IEnumerable<Play> GetPlaylist(string cutupId) => _client.Get<List<Play>>("playlists/" + cutupId + "/plays/" + TeamId);

        public UploadPlayListJobResult CreateJob(UploadPlayListJob job) => _client.Post<UploadPlayListJobResult>("jobs/" + TeamId, job);

        public IEnumerable<PlayListJob> GetJobs() => _client.Get<List<PlayListJob>>("jobs/" + TeamId);

        public void UploadMP4(string filename) => _client.Upload("upload", filename, "video/mp4");

        public UploadCutupGeneratorJobResult CreateGenerateCutupJob(UploadCutupGeneratorJob job) => _client.Post<UploadCutupGeneratorJobResult>("cutupjobs/" + TeamId, job);

        public List<CutupGeneratorJob> GetGenerateCutupJobs() => _client.Get<List<CutupGeneratorJob>>("cutupjobs/" + TeamId);

        /// <summary>True when a subfolder of the schedule's folder folderId already has this name.</summary>
        public bool CheckFolderExists(string scheduleId, string folderId, string folderName)
        {
            var folder = GetSubfolder(scheduleId).FirstOrDefault(f => f.Id == folderId);
            return (folder?.SubFolders ?? new List<FolderDataQwikCut>()).Any(f => string.Equals(f.Name, folderName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
