/*
 * Wraps the Catapult REST service in a PartnerClient that carries the base URL, licence key and
 * function key. Login must succeed before the other calls: SignIn stores the returned token on the
 * client as an Authorization bearer header, which later calls send. The five lookup lists are
 * fetched on first use and cached per instance until Logout clears them along with the token. When
 * debug logging is on, folder listings also record their raw resource and body into a static map
 * that TryGetLastRawResponse reads back.
 */
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Structs;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using AngleSet = MileNor.Core.Models.PlayVideoData.AngleSet;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using CommandParams = MileNor.Core.Models.PlayVideoData.CommandParams;
using CommandResult = MileNor.Core.Models.PlayVideoData.CommandResult;
using Credentials = MileNor.Core.Models.PlayVideoData.Credentials;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;
using GamePlan = MileNor.Core.Models.PlayVideoData.GamePlan;
using SideOfBall = MileNor.Core.Models.PlayVideoData.SideOfBall;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// Talks to the Catapult service:
    ///   POST auth/login                                  sign-in -> {success, token, message}
    ///   GET  lookups/angles|anglesets|columns|columns/thunder|columnsets
    ///   GET  folders, folders/{id}/{sob}, folders/{id}/{sob}/details, sobs, gameplans/{sob}, gameplans/{id}/{sob}/content
    ///   POST cutups/plays (a folder), cutups/plays2 (a CutupsRequest)    the plays of a cutup
    ///   GET  plays/{id}, POST plays/{id} (a PlayRequest), GET plays/lantatra/{id}/{column}
    ///   GET  elements/{id}/urls, POST commands (CommandParams -> {url})
    ///   POST|GET cutupjobs                               cutup generator jobs
    /// Every call after sign-in sends the token as a bearer.
    /// </summary>
    public class CatapultAPIService : ICatapultAPIService, ICatapultUrlsAPIService
    {
        /// <summary>The last raw answer per kind ("folders"), kept while debug logging is on.</summary>
        private static readonly Dictionary<string, Tuple<string, string>> _lastRaw = new Dictionary<string, Tuple<string, string>>();

        private readonly PartnerClient _client;
        private readonly Func<Credential> _credentials;

        private IEnumerable<Angle> _angles;
        private IEnumerable<AngleSet> _angleSets;
        private IEnumerable<DataColumn> _dataColumns;
        private IEnumerable<DataColumn> _dataColumnsThunder;
        private IEnumerable<ColumnSet> _dataColumnSets;

        /// <summary>
        /// The add-in's own service: host and licence key from the registry, the saved Catapult
        /// sign-in or else the sign-in dialog (given no credentials).
        /// </summary>
        public CatapultAPIService()
            : this(() => ServiceRegistry.HostService.CatapultAPIHost, () => ServiceRegistry.LicensingService.Key, APIs.Catapult, null)
        {
        }

        public CatapultAPIService(Func<string> baseUrl, Func<string> licenseKey, string functionKey, Func<Credential> credentials)
        {
            _client = new PartnerClient(baseUrl, licenseKey, functionKey, "Catapult");
            _credentials = credentials;
        }

        /// <summary>The last raw answer of that kind, if one was captured.</summary>
        public static bool TryGetLastRawResponse(string kind, out string resource, out string response)
        {
            // The map is static and shared by all instances, so both reads and writes lock it.
            lock (_lastRaw)
            {
                if (_lastRaw.TryGetValue(kind, out var raw))
                {
                    resource = raw.Item1;
                    response = raw.Item2;
                    return true;
                }
            }
            // Reached when that kind was never captured; this class only writes the "folders"
            // kind.
            resource = response = null;
            return false;
        }

        /// <summary>
        /// Only says a token is held; it stays true until Logout, whatever the service makes of the
        /// token.
        /// </summary>
        public bool IsConnected => _client.TokenValue != null;
        public string Username { get; private set; }

        /// <summary>
        /// Already connected returns true at once; otherwise signs in with the credentials given,
        /// or without them as Login.SignIn does (the saved ones, else the sign-in dialog, which
        /// saves them).
        /// </summary>
        public bool Login()
        {
            if (IsConnected)
                return true;
            // Credentials given here are tried once without the dialog; if they fail, Login
            // returns false rather than falling back to the dialog.
            var credential = _credentials?.Invoke();
            if (credential != null)
                return SignIn(credential.Username, credential.Password);
            // SignIn is handed over as the dialog's callback, and success is then read from the
            // stored token rather than from the dialog.
            MileNor.Core.Forms.Login.SignIn(CredentialTargets.Catapult, "Catapult Login", SignIn);
            return IsConnected;
        }

        private bool SignIn(string username, string password)
        {
            try
            {
                var token = _client.Post<CatapultToken>("auth/login", new Credentials { Email = username, Password = password });
                // A null answer or Success false is reported as a warning; a null message leaves
                // the text ending at the colon.
                if (token == null || !token.Success)
                {
                    ServiceRegistry.MessageService.HandleWarning("Login to Catapult failed: " + token?.Message, "Catapult");
                    return false;
                }
                // Username and the token are set only on success, so IsConnected stays false after
                // a failed attempt.
                Username = username;
                _client.TokenHeader = "Authorization";
                _client.TokenValue = "Bearer " + token.Token;
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from the post are reported through the message service and become
                // false, so sign-in failures surface as a return value.
                ServiceRegistry.MessageService.HandleException("Login to Catapult failed.", ex, "Catapult");
                return false;
            }
        }

        public void Logout()
        {
            // The cached lookups were fetched under the signed-in account, so they are dropped
            // with the token and fetched again after the next sign-in.
            _client.TokenValue = null;
            Username = null;
            _angles = null;
            _angleSets = null;
            _dataColumns = null;
            _dataColumnsThunder = null;
            _dataColumnSets = null;
        }

        /// <summary>
        /// Each list is cached on first read; a null answer is not cached, so the next read asks
        /// again.
        /// </summary>
        public IEnumerable<Angle> Angles => _angles ?? (_angles = _client.Get<List<Angle>>("lookups/angles"));
        public IEnumerable<AngleSet> AngleSet => _angleSets ?? (_angleSets = _client.Get<List<AngleSet>>("lookups/anglesets"));
        public IEnumerable<DataColumn> DataColumns => _dataColumns ?? (_dataColumns = _client.Get<List<DataColumn>>("lookups/columns"));
        public IEnumerable<DataColumn> DataColumnsThunder => _dataColumnsThunder ?? (_dataColumnsThunder = _client.Get<List<DataColumn>>("lookups/columns/thunder"));
        public IEnumerable<ColumnSet> DataColumnSets => _dataColumnSets ?? (_dataColumnSets = _client.Get<List<ColumnSet>>("lookups/columnsets"));

        public List<FolderDataCatapult> GetRootFolders() => Folders("folders");
        /// <summary>
        /// Ids are joined into the path as given; for example, folder "12" and side "O" give
        /// "folders/12/O".
        /// </summary>
        public List<FolderDataCatapult> GetFolderDetails(string folderId, string sobId) => Folders("folders/" + folderId + "/" + sobId);
        public List<FolderDataCatapult> GetFolderDetails2(string folderId, string sobId) => Folders("folders/" + folderId + "/" + sobId + "/details");

        public List<SideOfBall> GetSOBs() => _client.Get<List<SideOfBall>>("sobs");
        public GamePlan GetGamePlanFolders(string sideOfBallId) => _client.Get<GamePlan>("gameplans/" + sideOfBallId);
        public List<FolderDataCatapult> GetGamePlanFolderContent(string gameplanId, string sideOfBallId) => _client.Get<List<FolderDataCatapult>>("gameplans/" + gameplanId + "/" + sideOfBallId + "/content");

        public List<Play> GetCutupPlays(FolderDataCatapult edit) => _client.Post<List<Play>>("cutups/plays", edit);
        public List<Play> GetCutupPlays2(CutupsRequest cutupRequest) => _client.Post<List<Play>>("cutups/plays2", cutupRequest);

        public Play GetPlay(string id) => _client.Get<Play>("plays/" + id);
        public Play GetPlay(string id, PlayRequest cutupRequest) => _client.Post<Play>("plays/" + id, cutupRequest);
        public Play GetPlayForLantatraPlayId(string id, string lantatraColName) => _client.Get<Play>("plays/lantatra/" + id + "/" + lantatraColName);

        public List<string> GetUrlsForElement(string elementId) => _client.Get<List<string>>("elements/" + elementId + "/urls");

        /// <summary>The player command (a URL) for the plays and angles; false when Catapult gives none.</summary>
        public bool TryGetCommand(CommandParams commandParams, out string command)
        {
            // A null answer and an empty Url both give false.
            command = _client.Post<CommandResult>("commands", commandParams)?.Url;
            return !string.IsNullOrEmpty(command);
        }

        public UploadCutupGeneratorJobResult CreateGenerateCutupJob(UploadCutupGeneratorJob job) => _client.Post<UploadCutupGeneratorJobResult>("cutupjobs", job);

        public List<CutupGeneratorJob> GetGenerateCutupJobs() => _client.Get<List<CutupGeneratorJob>>("cutupjobs");

        /// <summary>The names that the folder's cutups already carry.</summary>
        public List<string> CheckCutupsExist(string folderId, string sobId, List<string> cutupNames)
        {
            // Names compare case-insensitively, and the result keeps the order and duplicates of
            // cutupNames. For example, existing {"Red Zone"} with ["red zone", "Goal Line"] gives
            // ["red zone"].
            var existing = new HashSet<string>(GetFolderDetails(folderId, sobId).Select(f => f.Name), StringComparer.OrdinalIgnoreCase);
            return cutupNames.Where(existing.Contains).ToList();
        }

        private List<FolderDataCatapult> Folders(string resource)
        {
            var folders = _client.Get<List<FolderDataCatapult>>(resource);
            // The capture is skipped unless the registry is initialised. It takes LastResource and
            // LastContent right after the Get, so they describe this call.
            if (ServiceRegistry.IsInitialized && ServiceRegistry.AddInLogService.IsDebugEnabled)
            {
                lock (_lastRaw)
                    _lastRaw["folders"] = Tuple.Create(_client.LastResource, _client.LastContent);
            }
            return folders;
        }

        /// <summary>The sign-in answer.</summary>
        private class CatapultToken
        {
            /// <summary>
            /// These names match the lower-case JSON fields of the auth/login answer.
            /// </summary>
            [JsonProperty("success")]
            public bool Success { get; set; }
            [JsonProperty("token")]
            public string Token { get; set; }
            [JsonProperty("message")]
            public string Message { get; set; }
        }
    }
}
