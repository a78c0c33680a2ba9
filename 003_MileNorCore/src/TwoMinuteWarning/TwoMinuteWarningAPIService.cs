using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Extensions;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.QwikCut;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Newtonsoft.Json;

namespace MileNor.Core.TwoMinuteWarning
{
    /// <summary>
    /// The Two Minute Warning service that the older add-in's Hudl and QwikCut panels use beside
    /// their partner: one process-wide session (the login token), the extra play columns, each
    /// play's data, tracking samples and score cards, and analysis jobs and feedback.
    /// </summary>
    public static class TwoMinuteWarningAPIService
    {
        private const string credentialTarget = "JALRITEC.TwoMinuteWarning";
        private const string devHost = "http://localhost:7302/api";

        private static JwtToken token = null;
        private static IEnumerable<DataColumn> _columns = null;

        static TwoMinuteWarningAPIService()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// The address from the add-in settings (TwoMinuteWarningAPIHost); the older add-in
        /// registers no settings service, so it uses the local one.
        /// </summary>
        private static string Host
        {
            get
            {
                try
                {
                    return ServiceRegistry.SettingsService?.Default?.TwoMinuteWarningAPIHost ?? devHost;
                }
                catch (InvalidOperationException)
                {
                    return devHost;
                }
            }
        }

        public static bool IsConnected => token != null;

        /// <summary>
        /// True at once if already connected; otherwise it tries the saved credentials, then
        /// prompts. Exceptions are reported and give false.
        /// </summary>
        public static bool Login()
        {
            try
            {
                if (!IsConnected)
                    Forms.Login.SignIn(credentialTarget, "Two Minute Warning Login", Login);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException("Two Minute Warning", "Unhandled Exception while attempting to login into Two Minute Warning", ex, false, null);
            }

            return IsConnected;
        }

        /// <summary>
        /// Posts the email and password to auth/login; a Success reply stores the token, any
        /// failure leaves the service disconnected.
        /// </summary>
        private static bool Login(string username, string password)
        {
            var client = new RestClient(Host);
            client.UseNewtonsoftJson();

            var request = new RestRequest("auth/login", Method.Post);
            request.AddJsonBody(new Credentials() { Email = username, Password = password });

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var response = client.Execute<JwtToken>(request);
                client.EnsureResponseWasSuccessful(request, response);

                token = response.Data.Success ? response.Data : null;
                if (token == null)
                    MessageHandler.HandleWarning("Two Minute Warning", "Login to Two Minute Warning failed: " + response.Data.Message);
                return token != null;
            }
            catch (Exception ex)
            {
                token = null;
                MessageHandler.HandleException("Two Minute Warning", "Login to Two Minute Warning failed.", ex, true, null);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The play columns that Two Minute Warning adds, fetched once and sorted by name.
        /// </summary>
        public static IEnumerable<DataColumn> Columns
        {
            get
            {
                if (_columns == null)
                    _columns = Get<List<DataColumn>>("lookups/columns").OrderBy(x => x.Name).ToList();

                return _columns;
            }
        }

        /// <summary>
        /// The data of those of the plays that Two Minute Warning has analysed.
        /// </summary>
        public static IEnumerable<PlayData> GetPlaysData(IEnumerable<string> playIds)
        {
            return Send<List<PlayData>>("plays/data", Method.Post, playIds.ToList()) ?? new List<PlayData>();
        }

        /// <summary>
        /// Null when the play has no data.
        /// </summary>
        public static PlayData GetPlayData(string playId)
        {
            return Get<PlayData>("plays/" + playId + "/data");
        }

        /// <summary>
        /// Null when the play has no tracking samples.
        /// </summary>
        public static IEnumerable<PlayTrackingData> GetTrackingData(string playId)
        {
            return Get<List<PlayTrackingData>>("plays/" + playId + "/tracking");
        }

        public static void CreateJob(CreateJob job)
        {
            Send<object>("jobs", Method.Post, job);
        }

        /// <summary>
        /// The analysis jobs sent from the partner's panel (Hudl or QwikCut).
        /// </summary>
        public static IEnumerable<CreateJob> GetJobs(string partner)
        {
            return Get<List<CreateJob>>("jobs?partner=" + Uri.EscapeDataString(partner)) ?? new List<CreateJob>();
        }

        public static void SubmitFeedback(Feedback feedback)
        {
            Send<object>("feedback", Method.Post, feedback);
        }

        /// <summary>
        /// Saves the play's PowerPoint score card as fileName.pptx in folder and returns its path;
        /// null when the play has none.
        /// </summary>
        public static string PowerPointScorecard(string playId, string folder, string fileName)
        {
            return Download("plays/" + playId + "/scorecard/powerpoint", Path.Combine(folder, fileName + ".pptx"));
        }

        /// <summary>
        /// Saves the play's Visio score card as fileName.vsdx in folder and returns its path; null
        /// when the play has none.
        /// </summary>
        public static string VisioScorecard(string playId, string folder, string fileName)
        {
            return Download("plays/" + playId + "/scorecard/visio", Path.Combine(folder, fileName + ".vsdx"));
        }

        private static string Download(string resource, string path)
        {
            var response = Execute(resource, Method.Get, null);
            if (response == null)
                return null;

            File.WriteAllBytes(path, response.RawBytes);
            return path;
        }

        private static T Get<T>(string resource)
        {
            return Send<T>(resource, Method.Get, null);
        }

        private static T Send<T>(string resource, Method method, object body)
        {
            var response = Execute(resource, method, body);
            return response == null ? default(T) : JsonConvert.DeserializeObject<T>(response.Content);
        }

        /// <summary>
        /// Sends the request with the login token; null when the server has nothing there (404),
        /// an exception for any other failure.
        /// </summary>
        private static RestResponse Execute(string resource, Method method, object body)
        {
            var client = new RestClient(Host);
            client.UseNewtonsoftJson();

            var request = new RestRequest(resource, method);
            request.AddHeader("Authorization", "Bearer " + token?.Token);
            if (body != null)
                request.AddJsonBody(body);

            var response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.NotFound)
                return null;

            client.EnsureResponseWasSuccessful(request, response);
            return response;
        }
    }
}
