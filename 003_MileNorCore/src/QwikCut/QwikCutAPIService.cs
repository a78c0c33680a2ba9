/*
 * Wraps the QwikCut REST API as a static service whose state is shared process-wide. The public
 * Login obtains a JWT token, and the private Login then selects the first team. Every later
 * request sends that token together with the functions key and license key headers, so a
 * successful login must come before any lookup, folder, playlist or job call. Team-scoped lookups
 * are fetched on first use and cached until TeamId changes. Each request builds a new RestClient
 * against Constants.QwikCutHost and checks the response with EnsureResponseWasSuccessful before
 * its body is deserialized with Json.NET.
 */
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AdysTech.CredentialManager;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Newtonsoft.Json;

namespace MileNor.Core.QwikCut
{

    public static class QwikCutAPIService
    {
        private static readonly string key = "YOUR_FUNCTIONS_KEY";
        /// <summary>
        /// Set by the public Login and read by every request for the x-lic-id header.
        /// </summary>
        private static ILicenseManager licenseManager = null;

        /// <summary>
        /// Non-null only after a successful login. IsConnected is derived from it, and its Userid
        /// and Token feed request paths and headers.
        /// </summary>
        private static JwtToken token = null;
        public static string _teamId = null;

        private static readonly string authLoginResource = "auth/login";
        private static IEnumerable<Angle> _angles = null;
        private static IEnumerable<DataColumn> _columns = null;
        private static IEnumerable<ColumnSet> _columnSets = null;

        public static string TeamId { 
            get
            {
                return _teamId;
            }
            // Angles, columns and column sets are fetched per team, so changing the team drops them and
            // the next read refetches.
            set
            {
                _teamId = value;
                _angles = null;
                _columns = null;
                _columnSets = null;
            }
        }

        /// <summary>
        /// Switches the process-wide security protocol to TLS 1.2 before any member of this class
        /// is first used.
        /// </summary>
        static QwikCutAPIService()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public static bool IsConnected 
        {
            get 
            {
                return token != null;
            }
        }

        public static string Username { get; private set; }

        /// <summary>
        /// Returns true when already connected, when saved credentials log in, or when the login
        /// dialog succeeds. Saved credentials that fail are removed from the Windows credential
        /// store. Typed credentials are saved only after a successful login with RememberMe set.
        /// Exceptions are reported through MessageHandler and yield false.
        /// </summary>
        public static bool Login(ILicenseManager licenseManager)
        {
            QwikCutAPIService.licenseManager = licenseManager;

            var result = false;

            try
            {
                if (!IsConnected)
                {
                    //Check for saved credentials
                    var cred = CredentialManager.GetCredentials("JALRITEC.QwikCut", AdysTech.CredentialManager.CredentialType.Generic);
                    if (cred != null)
                    {
                        if (!Login(cred.UserName, cred.Password))
                            CredentialManager.RemoveCredentials("JALRITEC.QwikCut", AdysTech.CredentialManager.CredentialType.Generic);
                    }
                }

                // Connected at this point means an earlier session or saved credentials succeeded,
                // so the else branch returns true without showing the dialog.
                if (!IsConnected)
                {
                    //Prompt for login
                    using (var login = new Login() { Title = "QwikCut Login" })
                    {
                        if (login.ShowDialog() == DialogResult.OK)
                        {
                            if (Login(login.Username, login.Password))
                            {
                                result = true;
                                if (login.RememberMe)
                                {
                                    var networkCredential = new NetworkCredential(login.Username, login.Password);
                                    CredentialManager.SaveCredentials("JALRITEC.QwikCut", networkCredential, AdysTech.CredentialManager.CredentialType.Generic);
                                }
                            }
                        }
                    }
                }
                else
                    return true;

            }
            catch (Exception ex)
            {
                MessageHandler.HandleException("QwikCut", String.Format("Unhandled Exception while attempting to login into {0}", "QwikCut"), ex, false, null);
            }

            return result;
        }

        /// <summary>
        /// Posts the email and password as JSON to auth/login without a user token, showing the
        /// wait cursor until the call ends. On success it stores the token and username and then
        /// picks a team. When the server reports Success false, both are cleared and its message is
        /// shown as a warning. When the call throws, the error is reported and false is returned.
        /// </summary>
        private static bool Login(string username, string password)
        {
            var client = new RestClient(Constants.QwikCutHost);

            client.UseNewtonsoftJson();

            var request = new RestRequest(authLoginResource, Method.Post);

            request.AddHeader("x-functions-key", key);
            request.AddHeader("x-lic-id", licenseManager.Key);

            var account = new Credentials() { Email = username, Password = password };
            request.AddJsonBody(account);

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var response = client.Execute<JwtToken>(request);
                client.EnsureResponseWasSuccessful(request, response);

                JwtToken results = response.Data;

                if (results.Success)
                {
                    token = results;
                    Username = username;

                    IntializeTeam();
                    return true;
                }
                else
                {
                    token = null;
                    Username = null;
                    MessageHandler.HandleWarning("QwikCut", "Login to QwikCut failed: " + results.Message);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException("QwikCut", "Login to QwikCut failed.", ex, true, null);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Assigns the first key of the teams dictionary to TeamId, which also clears the cached
        /// lookups. With no teams, TeamId keeps its previous value.
        /// </summary>
        private static void IntializeTeam()
        {
            var teams = GetTeams();

            foreach(var team in teams)
            {
                TeamId = team.Key;
                break;
            }
        }

        /// <summary>
        /// Needs a prior login because the path uses the token's user id; the returned keys are
        /// what TeamId is set to.
        /// </summary>
        public static Dictionary<string,string> GetTeams()
        {
            return Get<Dictionary<string, string>>("lookups/" + token.Userid + "/teams");
        }

        public static IEnumerable<Angle> Angles 
        {
            get
            {
                if (_angles == null)
                    _angles = GetAngles();

                return _angles;
            }
        }

        private static IEnumerable<Angle> GetAngles()
        {
            return Get<List<Angle>>("lookups/" + TeamId + "/angles");
        }

        /// <summary>
        /// Fetched once and cached. Because OrderBy is deferred, the cached value re-sorts the
        /// fetched list by Name each time it is enumerated.
        /// </summary>
        public static IEnumerable<DataColumn> Columns
        {
            get
            {
                if (_columns == null)
                    _columns = GetColumns().OrderBy(x => x.Name);

                return _columns;
            }
        }

        private static IEnumerable<DataColumn> GetColumns()
        {        
            return Get<List<DataColumn>>("lookups/" + TeamId + "/columns");            
        }
        public static IEnumerable<ColumnSet> ColumnSets 
        {
            get
            {
                if (_columnSets == null)
                    _columnSets = GetColumnSets();

                return _columnSets;
            }
        }

        private static IEnumerable<ColumnSet> GetColumnSets()
        {
            return Get<List<ColumnSet>>("lookups/" + TeamId + "/columnsets");
        }

        /// <summary>
        /// Folder paths combine the token's user id with the current TeamId, so both a login and a
        /// selected team are needed.
        /// </summary>
        public static IEnumerable<FolderDataQwikCut> GetLibrary()
        {
            return Get<List<FolderDataQwikCut>>("folders/" + token.Userid + "/root/" + TeamId);
        }

        public static IEnumerable<FolderDataQwikCut> GetSubfolder(string scheduleId)
        {
            return Get<List<FolderDataQwikCut>>("folders/" + token.Userid + "/root/" + TeamId + "/schedule/" + scheduleId);
        }

        public static IEnumerable<Play> GetGamePlaylist(string gameId)
        {
            return Get<List<Play>>("games/" + gameId + "/plays/" + TeamId);
        }

        public static IEnumerable<Play> GetPlaylist(string playlistId)
        {
            return Get<List<Play>>("playlists/" + playlistId + "/plays/" + TeamId);
        }

        /// <summary>
        /// Sends the file as multipart form data under its file name, with the functions and
        /// license keys but no user token, and returns nothing.
        /// </summary>
        public static void UploadMP4(string filename)
        {
            var client = new RestClient(Constants.QwikCutHost);

            var request = new RestRequest("upload", Method.Post);

            request.AddHeader("x-functions-key", key);
            request.AddHeader("x-lic-id", licenseManager.Key);
            request.AddFile(Path.GetFileName(filename), filename, "video/mp4");
            request.AlwaysMultipartFormData = true;

            var response = client.Execute(request);
            client.EnsureResponseWasSuccessful(request, response);
        }

        /// <summary>
        /// Posts the job as JSON to the current team's jobs resource, with Method.Post passed at
        /// execution, and deserializes the raw response content into the result.
        /// </summary>
        public static UploadPlayListJobResult CreateJob(UploadPlayListJob job)
        {
            var client = new RestClient(Constants.QwikCutHost);

            var request = new RestRequest("jobs/" + TeamId);
            request.AddHeader("x-functions-key", key);
            request.AddHeader("x-lic-id", licenseManager.Key);
            request.AddHeader("x-user-token", token.Token);

            client.UseNewtonsoftJson();
            request.AddJsonBody(job);

            var response = client.Execute(request, Method.Post);
            client.EnsureResponseWasSuccessful(request, response);

            return JsonConvert.DeserializeObject<UploadPlayListJobResult>(response.Content);
        }

        public static IEnumerable<PlayListJob> GetJobs()
        {
            return Get<List<PlayListJob>>("jobs/" + TeamId);
        }

        /// <summary>
        /// Shared GET path for lookups: it adds the three headers, checks the response, then
        /// deserializes its Content with JsonConvert rather than using RestSharp's typed data.
        /// </summary>
        private static T Get<T>(string resource)
        {
            var client = new RestClient(Constants.QwikCutHost);

            var request = new RestRequest(resource);
            request.AddHeader("x-functions-key", key);
            request.AddHeader("x-lic-id", licenseManager.Key);
            request.AddHeader("x-user-token", token.Token);

            client.UseNewtonsoftJson();

            var response = client.Execute(request);
            client.EnsureResponseWasSuccessful(request, response);

            return JsonConvert.DeserializeObject<T>(response.Content);
        }
    }
}
