using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Structs;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.Hudl;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using Credentials = MileNor.Core.Models.PlayVideoData.Credentials;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using UploadConfig = MileNor.Core.Models.PlayVideoData.UploadConfig;
using UploadPlayListJob = MileNor.Core.Models.PlayVideoData.UploadPlayListJob;
using UploadPlayListJobResult = MileNor.Core.Models.PlayVideoData.UploadPlayListJobResult;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// Talks to the Hudl service, team by team:
    ///   POST auth/login, auth/code          sign-in (the code step when Hudl asks for one) -> HudlToken
    ///   GET  lookups/{team}/teams|angles|columns|columnsets|uploadconfig|members
    ///   GET  folders/{team}, folders/{team}/details/{id}, folders/{team}/new[/{parent}]
    ///   GET  cutups/{team}/list/{id}        the plays of a cutup
    ///   POST|GET jobs/{team}                play list upload jobs
    ///   POST|GET cutupjobs/{team}           cutup generator jobs
    ///   POST upload                         the slide images (multipart)
    /// Every call after sign-in sends the token's ident cookie.
    /// </summary>
    public class HudlAPIService : IHudlAPIService
    {
        private readonly PartnerClient _client;
        private readonly Func<Credential> _credentials;
        private readonly Func<string> _askCode;

        private HudlToken _token;
        private IEnumerable<Angle> _angles;
        private IEnumerable<DataColumn> _columns;
        private IEnumerable<ColumnSet> _columnSets;
        private UploadConfig _uploadConfig;

        /// <summary>
        /// The add-in's own service: host and licence key from the registry, the saved Hudl
        /// sign-in or else the sign-in dialog (given no credentials), and the code typed into the
        /// verification code form.
        /// </summary>
        public HudlAPIService()
            : this(() => ServiceRegistry.HostService.HudlAPIHost, () => ServiceRegistry.LicensingService.Key, APIs.Hudl, null,
                   () => UserVerificationCodeForm.TryGetVerificationCode(CredentialTargets.Hudl, out var code) ? code : null)
        {
        }

        public HudlAPIService(Func<string> baseUrl, Func<string> licenseKey, string functionKey, Func<Credential> credentials, Func<string> askCode)
        {
            _client = new PartnerClient(baseUrl, licenseKey, functionKey, "Hudl");
            _credentials = credentials;
            _askCode = askCode;
        }

        public bool IsConnected => _token != null;
        public string Username => _token?.Username;

        /// <summary>
        /// Switching team drops the cached angles, columns, column sets and upload config so that
        /// they load again for the new team.
        /// </summary>
        public string TeamId
        {
            get { return _token?.TeamId; }
            set
            {
                if (_token != null) _token.TeamId = value;
                _angles = null;
                _columns = null;
                _columnSets = null;
                _uploadConfig = null;
            }
        }

        /// <summary>
        /// Already connected returns true at once. Otherwise signs in with the credentials given,
        /// or without them as Login.SignIn does (the saved ones, else the sign-in dialog, which
        /// saves them), with the code step when Hudl asks for it; teamId, when given, becomes the
        /// current team.
        /// </summary>
        public bool Login(string teamId = null)
        {
            if (IsConnected)
                return true;
            var credential = _credentials?.Invoke();
            if (credential != null)
                return SignIn(credential.Username, credential.Password, teamId);
            MileNor.Core.Forms.Login.SignIn(CredentialTargets.Hudl, "Hudl Login", (username, password) => SignIn(username, password, teamId));
            return IsConnected;
        }

        private bool SignIn(string username, string password, string teamId)
        {
            try
            {
                var token = _client.Post<HudlToken>("auth/login", new Credentials { Email = username, Password = password });
                if (token != null && token.Success && token.RequiresCode)
                {
                    var code = _askCode?.Invoke();
                    if (string.IsNullOrWhiteSpace(code))
                        return false;
                    token.LoginCode = code;
                    token = _client.Post<HudlToken>("auth/code", token);
                }
                if (token == null || !token.Success)
                {
                    ServiceRegistry.MessageService.HandleWarning("Login to Hudl failed: " + token?.Message, "Hudl");
                    return false;
                }

                _token = token;
                if (!string.IsNullOrEmpty(teamId))
                    _token.TeamId = teamId;
                _client.TokenHeader = "x-ident-cookie";
                _client.TokenValue = token.IdentCookie;
                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Login to Hudl failed.", ex, "Hudl");
                return false;
            }
        }

        public void Logout()
        {
            _token = null;
            _client.TokenValue = null;
            _angles = null;
            TeamId = null;
        }

        public Dictionary<string, string> Teams => _client.Get<Dictionary<string, string>>(Lookup("teams"));

        public IEnumerable<Angle> Angles => _angles ?? (_angles = _client.Get<List<Angle>>(Lookup("angles")));

        public IEnumerable<DataColumn> Columns => _columns ?? (_columns = _client.Get<List<DataColumn>>(Lookup("columns")).OrderBy(x => x.Name).ToList());

        public IEnumerable<ColumnSet> ColumnSets => _columnSets ?? (_columnSets = _client.Get<List<ColumnSet>>(Lookup("columnsets")));

        public UploadConfig UploadConfig => _uploadConfig ?? (_uploadConfig = _client.Get<UploadConfig>(Lookup("uploadconfig")));

        public IEnumerable<TeamMember> TeamMembers => _client.Get<List<TeamMember>>(Lookup("members"));

        public IEnumerable<FolderDataHudl> GetLibrary() => _client.Get<List<FolderDataHudl>>("folders/" + TeamId);

        public IEnumerable<FolderDataHudl> GetCutups(string categoryId) => _client.Get<List<FolderDataHudl>>("folders/" + TeamId + "/details/" + categoryId);

        public IEnumerable<Play> GetPlaylist(string cutupId) => _client.Get<List<Play>>("cutups/" + TeamId + "/list/" + cutupId);

        public IEnumerable<HudlNewFolder> GetNewFolders() => _client.Get<List<HudlNewFolder>>("folders/" + TeamId + "/new");

        public IEnumerable<HudlNewFolder> GetNewFolders(string parentFolderId) => _client.Get<List<HudlNewFolder>>("folders/" + TeamId + "/new/" + parentFolderId);

        public UploadPlayListJobResult CreateJob(UploadPlayListJob job) => _client.Post<UploadPlayListJobResult>("jobs/" + TeamId, job);

        public IEnumerable<PlayListJob> GetJobs() => _client.Get<List<PlayListJob>>("jobs/" + TeamId);

        public void UploadPng(string filename) => _client.Upload("upload", filename, "image/png");

        public UploadCutupGeneratorJobResult CreateGenerateCutupJob(UploadCutupGeneratorJob job) => _client.Post<UploadCutupGeneratorJobResult>("cutupjobs/" + TeamId, job);

        public List<CutupGeneratorJob> GetGenerateCutupJobs() => _client.Get<List<CutupGeneratorJob>>("cutupjobs/" + TeamId);

        /// <summary>The names that the folder's cutups already carry; sobId plays no part for Hudl.</summary>
        public List<string> CheckCutupsExist(string folderId, string sobId, List<string> cutupNames)
        {
            var existing = new HashSet<string>(GetCutups(folderId).Select(c => c.Name), StringComparer.OrdinalIgnoreCase);
            return cutupNames.Where(existing.Contains).ToList();
        }

        private string Lookup(string name) => "lookups/" + TeamId + "/" + name;
    }
}
