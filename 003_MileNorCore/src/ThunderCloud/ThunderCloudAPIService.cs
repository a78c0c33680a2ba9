using MileNor.Core.ClientAPIs;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Extensions;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Newtonsoft.Json;

namespace MileNor.Core.ThunderCloud
{
    /// <summary>
    /// The Catapult (ThunderCloud) service of the older add-in: one process-wide session (the login
    /// token), the sides of the ball and their game plans, the play columns, each play's values by
    /// its LANTATRA play id, the video urls of a clip, player commands and the Hub's sign-on.
    /// Every request carries the function key and the licence key; after the login also the token.
    /// </summary>
    public static class ThunderCloudAPIService
    {
        private const string credentialTarget = "JALRITEC.ThunderCloud";

        private static string token = null;
        private static string licenseKey = null;
        private static IEnumerable<DataColumn> _columns = null;
        private static IEnumerable<Angle> _angles = null;

        static ThunderCloudAPIService()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// The Catapult address of the host service.
        /// </summary>
        private static string Host => ServiceRegistry.HostService.CatapultAPIHost;

        public static bool IsConnected => token != null;

        /// <summary>
        /// True at once if already connected; otherwise it tries the saved credentials, then
        /// prompts. Exceptions are reported and give false.
        /// </summary>
        public static bool Login(ILicenseManager licenseManager)
        {
            try
            {
                licenseKey = licenseManager?.Key;
                if (!IsConnected)
                    Forms.Login.SignIn(credentialTarget, "Catapult Login", Login);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException("Catapult", "Unhandled Exception while attempting to login into Catapult", ex, false, null);
            }

            return IsConnected;
        }

        /// <summary>
        /// Posts the email and password to auth/login; a successful reply stores the token, any
        /// failure leaves the service disconnected.
        /// </summary>
        private static bool Login(string username, string password)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var reply = Send<LoginResult>("auth/login", Method.Post, new Credentials() { Email = username, Password = password });
                token = reply != null && reply.Success ? reply.Token : null;
                if (token == null)
                    MessageHandler.HandleWarning("Catapult", "Login to Catapult failed: " + reply?.Message);
                return token != null;
            }
            catch (Exception ex)
            {
                token = null;
                MessageHandler.HandleException("Catapult", "Login to Catapult failed.", ex, true, null);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The play columns of Catapult, fetched once.
        /// </summary>
        public static IEnumerable<DataColumn> Columns => _columns ?? (_columns = Get<List<DataColumn>>("lookups/columns"));

        /// <summary>
        /// The view angles of Catapult, fetched once.
        /// </summary>
        internal static IEnumerable<Angle> Angles => _angles ?? (_angles = Get<List<Angle>>("lookups/angles") ?? new List<Angle>());

        public static List<SideOfBall> GetSOBs()
        {
            return Get<List<SideOfBall>>("sobs") ?? new List<SideOfBall>();
        }

        /// <summary>
        /// The root game plan folder of a side of the ball, with its sub folders and game plans.
        /// </summary>
        public static GamePlan GetGamePlanFolders(string sideOfBallId)
        {
            return Get<GamePlan>("gameplans/" + sideOfBallId);
        }

        /// <summary>
        /// The current values of the play that carries the LANTATRA play id, by column; null when
        /// Catapult has no such play.
        /// </summary>
        public static Dictionary<string, string> GetPlayData(string lantatraPlayId)
        {
            return Get<Play>("plays/lantatra/" + lantatraPlayId)?.PlayFieldValues;
        }

        public static List<string> GetUrlsForElement(string elementId)
        {
            return Get<List<string>>("elements/" + elementId + "/urls") ?? new List<string>();
        }

        /// <summary>
        /// The Hub's sign-on for uploading the playlist of that name.
        /// </summary>
        public static ThunderEditResult GetHubSSO(string playlistName)
        {
            return Send<ThunderEditResult>("hub/sso", Method.Post, new { name = playlistName });
        }

        /// <summary>
        /// The player command (a URL) for the plays and angles; null when Catapult gives none.
        /// </summary>
        internal static string GetCommand(CommandParams commandParams)
        {
            return Send<CommandResult>("commands", Method.Post, commandParams)?.Url;
        }

        private static T Get<T>(string resource)
        {
            return Send<T>(resource, Method.Get, null);
        }

        /// <summary>
        /// Sends the request with the keys and the login token; default when the server has
        /// nothing there (404), an exception for any other failure.
        /// </summary>
        private static T Send<T>(string resource, Method method, object body)
        {
            var client = new RestClient(Host);
            client.UseNewtonsoftJson();

            var request = new RestRequest(resource, method);
            request.AddHeader("x-functions-key", APIs.FunctionKey ?? string.Empty);
            request.AddHeader("x-lic-id", licenseKey ?? string.Empty);
            if (token != null)
                request.AddHeader("Authorization", "Bearer " + token);
            if (body != null)
                request.AddJsonBody(body);

            var response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.NotFound)
                return default(T);

            client.EnsureResponseWasSuccessful(request, response);
            return string.IsNullOrWhiteSpace(response.Content) ? default(T) : JsonConvert.DeserializeObject<T>(response.Content);
        }

        /// <summary>
        /// The sign-in answer.
        /// </summary>
        private class LoginResult
        {
            [JsonProperty("success")]
            public bool Success { get; set; }
            [JsonProperty("token")]
            public string Token { get; set; }
            [JsonProperty("message")]
            public string Message { get; set; }
        }
    }
}
