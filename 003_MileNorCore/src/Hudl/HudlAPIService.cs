/*
 * Static client for the Hudl web API, holding one signed-in session per process. Login fills the
 * shared token, first from a saved Windows credential and otherwise from a login dialog with an
 * optional code step. Every later call reads the team id and identity cookie from that token, so
 * it needs a successful Login first. Each request builds a fresh RestClient with the function-key
 * and license-id headers. Angles, columns, column sets and upload config are fetched once and
 * cached in static fields until TeamId is set again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AdysTech.CredentialManager;
using Newtonsoft.Json;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.Extensions;
using MileNor.Integrations.Core.Models.Hudl;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;

namespace MileNor.Core.Hudl
{
    public static class HudlAPIService
    {
        /// <summary>
        /// Sent as the x-functions-key header on every request.
        /// </summary>
        private static readonly string key = "YOUR_FUNCTIONS_KEY";
        /// <summary>
        /// Null until a login succeeds. Nothing here clears it, so IsConnected stays true for the
        /// rest of the process.
        /// </summary>
        private static HudlToken token = null;
        /// <summary>
        /// Captured by the public Login and read by every request for the x-lic-id header, so any
        /// request made before Login fails on null.
        /// </summary>
        private static ILicenseManager licenseManager = null;

        static HudlAPIService()
        {
            // ServicePointManager is process-wide, so this sets TLS 1.2 for all its connections.
            // It runs before the first use of any member of this class.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
        }

        public static bool IsConnected { get { return token is HudlToken; } }
        public static string Username { get { return token?.Username; } }
        public static string TeamId
        { 
            get { return token?.TeamId; } 
            // Switching team drops the cached angles, columns, column sets and upload config so they
            // reload for the new team. With no token the value is discarded, but the caches are
            // still cleared.
            set 
            { 
                if (token != null) token.TeamId = value; 
                _angles = null;
                _columns = null;
                _columnSets = null;
                _uploadConfig = null; 
            }
        }

        private static readonly string authLoginResource = "auth/login";
        private static readonly string authLoginCodeResource = "auth/code";
        private static IEnumerable<Angle> _angles = null;
        private static IEnumerable<DataColumn> _columns = null;
        private static IEnumerable<ColumnSet> _columnSets = null;
        private static UploadConfig _uploadConfig = null;

        public static bool Login(ILicenseManager licenseManager)
        {
            // The license manager is stored even when a session already exists.
            HudlAPIService.licenseManager = licenseManager;
            var result = false;
            try
            {
                if (!IsConnected)
                {
                    // The credential target "JALRITEC.Hudl" must stay identical across the get, remove
                    // and save calls.
                    var savedCred = CredentialManager.GetCredentials("JALRITEC.Hudl");
                    // A saved credential that fails to log in is deleted, so the next call goes to
                    // the dialog instead of retrying it.
                    if (savedCred != null)
                    {
                        var ok = Login(savedCred.UserName, savedCred.Password);
                        if (!ok)
                        {
                            CredentialManager.RemoveCredentials("JALRITEC.Hudl");
                        }
                    }
                }
                // Reached when there was no saved credential or when it failed. A successful login
                // from the saved credential skips the dialog and goes to the else branch.
                if (!IsConnected)
                {
                    using (Login form = new Login())
                    {
                        form.Title = "Hudl Login";
                        if ((form.ShowDialog() == DialogResult.OK) && Login(form.Username, form.Password))
                        {
                            result = true;
                            // Credentials are saved only after the login succeeds, and only when
                            // RememberMe is set.
                            if (form.RememberMe)
                            {
                                var cred = new System.Net.NetworkCredential(form.Username, form.Password);
                                CredentialManager.SaveCredentials("JALRITEC.Hudl", cred);
                            }
                        }
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the dialogs, the credential store or the requests are shown to
                // the user, and the method returns false.
                MessageHandler.HandleException("Hudl", string.Format("Unhandled Exception while attempting to login into {0}", "Hudl"), ex);
            }
            return result;
        }

        private static bool Login(string username, string password)
        {
            var client = new RestClient(Constants.HudlHost);
            client.UseNewtonsoftJson();
            // First step of sign-in: the email and password are posted as a JSON body.
            var request = new RestRequest(authLoginResource, Method.Post);
            request.AddHeader("x-functions-key", key);
            request.AddHeader("x-lic-id", licenseManager.Key);
            Credentials credentials = new Credentials { Email = username, Password = password };
            request.AddJsonBody(credentials);
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var response = client.Execute<HudlToken>(request);
                client.EnsureResponseWasSuccessful(request, response);
                var hudlToken = response.Data;
                // A successful reply may still ask for a code. In that case the token from this
                // step goes to LoginCode, and the session is stored only if that second step
                // succeeds.
                if (hudlToken.Success)
                {
                    if (hudlToken.RequiresCode)
                    {
                        return LoginCode(hudlToken);
                    }
                    token = hudlToken;
                    return true;
                }
                else
                {
                    // A rejection from the server shows a warning with its message. Exceptions
                    // caught below are only logged, because logOnly is true, so no dialog appears.
                    MessageHandler.HandleWarning("Hudl", "Login to Hudl failed: " + hudlToken.Message);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException("Hudl", "Login to Hudl failed.", ex, true);
                return false;
            }
            finally
            {
                // Restores the cursor whatever the outcome, including after the code dialog.
                Cursor.Current = Cursors.Default;
            }
        }

        private static bool LoginCode(HudlToken hudlToken)
        {
            var result = false;
            using (GetLoginCode form = new GetLoginCode())
            {
                // Cancelling the code dialog returns false without contacting the server.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    var client = new RestClient(Constants.HudlHost);
                    client.UseNewtonsoftJson();
                    var request = new RestRequest(authLoginCodeResource, Method.Post);
                    request.AddHeader("x-functions-key", key);
                    request.AddHeader("x-lic-id", licenseManager.Key);
                    hudlToken.LoginCode = form.Code;
                    // The first-step token, now holding the entered code, is posted back as the
                    // body.
                    request.AddJsonBody(hudlToken);
                    // Execute sits outside the try, so anything it throws is caught by the calling
                    // Login.
                    var response = client.Execute<HudlToken>(request);
                    try
                    {
                        client.EnsureResponseWasSuccessful(request, response);
                        var authResult = response.Data;
                        if (authResult.Success)
                        {
                            token = authResult;
                            return true;
                        }
                        else
                        {
                            MessageHandler.HandleWarning("Hudl", "Login to Hudl failed: " + authResult.Message);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageHandler.HandleException("Hudl", "Login to Hudl failed.", ex, true);
                        return false;
                    }
                }
            }
            return result;
        }

        public static Dictionary<string, string> GetTeams()
        {
            // Every lookup and listing builds its path from the current token's team id, so
            // setting TeamId changes which team they address.
            return Get<Dictionary<string, string>>("lookups/" + token.TeamId + "/teams");
        }

        public static IEnumerable<Angle> Angles { 
            get 
            {
                if (_angles == null) _angles = GetAngles();
                return _angles;
            }
        }

        private static IEnumerable<Angle> GetAngles()
        {
            return Get<List<Angle>>("lookups/" + token.TeamId + "/angles");
        }

        public static IEnumerable<DataColumn> Columns { 
            get 
            { 
                // OrderBy is deferred: the list is fetched only once, but the cached query sorts
                // it by Name again each time it is enumerated.
                if (_columns == null) _columns = GetColumns().OrderBy(x => x.Name);
                return _columns;
            }
        }

        private static IEnumerable<DataColumn> GetColumns()
        {
            return Get<List<DataColumn>>("lookups/" + token.TeamId + "/columns");
        }

        public static IEnumerable<ColumnSet> ColumnSets
        {
            get
            {
                if (_columnSets == null) _columnSets = GetColumnSets();
                return _columnSets;
            }
        }

        private static IEnumerable<ColumnSet> GetColumnSets()
        {
            return Get<List<ColumnSet>>("lookups/" + token.TeamId + "/columnsets");
        }

        public static UploadConfig UploadConfig
        {
            get
            {
                if (_uploadConfig == null) _uploadConfig = GetUploadConfig();
                return _uploadConfig;
            }
        }

        private static UploadConfig GetUploadConfig()
        {
            return Get<UploadConfig>("lookups/" + token.TeamId + "/uploadconfig");
        }

        public static IEnumerable<FolderDataHudl> GetLibrary()
        {
            return Get<List<FolderDataHudl>>("folders/" + token.TeamId);
        }

        public static IEnumerable<FolderDataHudl> GetCutups(string categoryId)
        {
            return Get<List<FolderDataHudl>>("folders/" + token.TeamId + "/details/" + categoryId);
        }

        public static IEnumerable<Play> GetPlaylist(string cutupId)
        {
            return Get<List<Play>>("cutups/" + token.TeamId + "/list/" + cutupId);
        }

        public static IEnumerable<PlayListJob> GetJobs()
        {
            return Get<List<PlayListJob>>("jobs/" + token.TeamId);
        }

        /// <summary>
        /// Posts the job as JSON to jobs/{team} with the identity cookie. The response is checked
        /// with EnsureResponseWasSuccessful before its raw content is deserialized with
        /// JsonConvert.
        /// </summary>
        public static UploadPlayListJobResult CreateJob(UploadPlayListJob job)
        {
            var client = new RestClient(Constants.HudlHost);
            var request = new RestRequest("jobs/" + TeamId);
            request.AddHeader("x-functions-key", key);
            request.AddHeader("x-lic-id", licenseManager.Key);
            request.AddHeader("x-ident-cookie", token.IdentCookie);
            client.UseNewtonsoftJson();
            request.AddJsonBody(job);

            var response = client.Execute(request, Method.Post);
            client.EnsureResponseWasSuccessful(request, response);

            return JsonConvert.DeserializeObject<UploadPlayListJobResult>(response.Content);
        }

        public static void UploadPng(string filename)
        {
            var client = new RestClient(Constants.HudlHost);
            var request = new RestRequest("upload", Method.Post);
            request.AddHeader("x-functions-key", key);
            request.AddHeader("x-lic-id", licenseManager.Key);

            // The file is attached with its own file name as the form field, and
            // AlwaysMultipartFormData forces a multipart body. Unlike the other calls, no identity
            // cookie is sent.
            request.AddFile(Path.GetFileName(filename), filename, "image/png");

            request.AlwaysMultipartFormData = true;

            var response = client.Execute(request);
            client.EnsureResponseWasSuccessful(request, response);
        }

        /// <summary>
        /// Shared GET path for every read call. It sends the three headers, checks the response,
        /// then deserializes the raw content into T with JsonConvert rather than using RestSharp's
        /// Data.
        /// </summary>
        private static T Get<T>(string resource)
        {
            var client = new RestClient(Constants.HudlHost);
            var request = new RestRequest(resource);
            request.AddHeader("x-functions-key", key);
            request.AddHeader("x-lic-id", licenseManager.Key);
            request.AddHeader("x-ident-cookie", token.IdentCookie);
            client.UseNewtonsoftJson();

            var response = client.Execute(request, Method.Get);
            client.EnsureResponseWasSuccessful(request, response);

            var result = JsonConvert.DeserializeObject<T>(response.Content);

            return result;
        }
    }
}
