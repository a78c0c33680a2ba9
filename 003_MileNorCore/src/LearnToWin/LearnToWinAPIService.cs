/*
 * Wraps the remote coaching service's REST API in static calls that share one piece of state, the
 * bearer token. Login posts the credentials and stores the returned token, and the folder, file,
 * group and upload calls attach it through a JwtAuthenticator, so Login must succeed before them.
 * Each call builds a fresh RestClient on the configured host, or on a fixed default host, and maps
 * the JSON reply onto the small DTO classes at the end. On failure a call parses an Error body,
 * reports it through MessageHandler and returns null, 0 or false. Uploading fetches a signed S3
 * URL, PUTs the file straight to storage, then posts a content record that points at it.
 */
using Newtonsoft.Json;
using MileNor.Core.Helpers;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Serializers.NewtonsoftJson;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace MileNor.Core.LearnToWin
{
    public static class LearnToWinAPIService
    {
        /// <summary>
        /// Holds the bearer token for the whole process. It is null until Login succeeds and is set
        /// back to null when a later Login fails.
        /// </summary>
        static string token;

#pragma warning disable IDE0052 // Remove unread private members
        static LearnToWinAPIService()
        {
            token = null;
            // ServicePointManager.SecurityProtocol is a process-wide setting, so the TLS 1.2
            // choice made here is not limited to this class.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }
#pragma warning restore IDE0052 // Remove unread private members

        /// <summary>
        /// Only tells whether a token is stored; nothing here checks whether the service still
        /// accepts it.
        /// </summary>
        public static bool IsConnected => token != null;

        /// <summary>
        /// Login to LearnToWin and store token
        /// </summary>
        /// <returns>true if logged in successfully, false if not</returns>
        public static bool Login(string email, string password)
        {
            // Create parameters
            LoginRequest login = new()
            {
                Email = email,
                Password = password
            };

            // Create RestClient
            RestClient client = new(ServiceRegistry.SettingsService?.Default?.LearnToWinAPIHost ?? "https://api-v2.learntowin.us/api/coach");

            // Use Newtonsoft rather than the SimpleJson that RestSharp uses
            client.UseNewtonsoftJson();


            // Create request
            RestRequest request = new("login")
            {
                RequestFormat = DataFormat.Json
            };

            // Attach parameters
            request.AddJsonBody(login);

            // Make the POST request and put response into RestResponse
            RestResponse<LoginResult> restResponse =
                client.Execute<LoginResult>(request, Method.Post);

            // The stored token is what later calls hand to JwtAuthenticator.
            if (restResponse.IsSuccessful)
            {
                token = restResponse.Data.AccessToken;
                return true;
            }
            else
            {
                // The failure body is read as an Error; when that yields no object, the
                // transport's ErrorMessage is used instead. Clearing the token makes IsConnected
                // false until the next successful Login.
                Error error = JsonConvert.DeserializeObject<Error>(restResponse.Content);
                token = null;
                MessageHandler.HandleException("L2W",
                    "Error logging into LearnToWin Account: " + (error?.Message ?? restResponse.ErrorMessage), null, false);
                return false;
            }
        }

        /// <summary>
        /// Returns a list of LearnToWin Playbook Folders
        /// </summary>
        public static List<Folder> GetFolders()
        {
            RestClient client = new(ServiceRegistry.SettingsService?.Default?.LearnToWinAPIHost ?? "https://api-v2.learntowin.us/api/coach");
            // Authorizes the request with the token stored by Login.
            client.Authenticator = new JwtAuthenticator(token);

            RestRequest request = new("get-playbook-folders");

            RestResponse<Folders> restResponse =
                    client.Execute<Folders>(request, Method.Get);

            if (restResponse.IsSuccessful)
            {
                // The folder list is nested three levels deep in the reply. Returning null on
                // failure lets callers tell a failed call from an empty list.
                return restResponse.Data.Data.Result.Folders;
            }
            else
            {
                Error error = JsonConvert.DeserializeObject<Error>(restResponse.Content);
                MessageHandler.HandleException("L2W",
                    "Error getting Folders from LearnToWin Account: " + (error?.Message ?? restResponse.ErrorMessage), null, false);
                return null;
            }
        }

        /// <summary>
        /// Adds a new folder
        /// </summary>
        public static int AddFolder(string folder, List<int> groups)
        {
            // This object is serialized as the JSON body of the POST.
            AddFolder addData = new()
            {
                Title = folder,
                UserGroups = groups
            };

            RestClient client = new(ServiceRegistry.SettingsService?.Default?.LearnToWinAPIHost ?? "https://api-v2.learntowin.us/api/coach");
            client.Authenticator = new JwtAuthenticator(token);
            client.UseNewtonsoftJson();

            RestRequest request = new("add-playbook-folder")
            {
                RequestFormat = DataFormat.Json
            };

            request.AddJsonBody(addData);

            RestResponse<AddFolderResult> restResponse = client.Execute<AddFolderResult>(request, Method.Post);

            if (restResponse.IsSuccessful)
            {
                // Returns the id of the new folder; 0 is the failure value, so callers must treat
                // 0 as "not added".
                return restResponse.Data.Data.FolderId;
            }
            else
            {
                Error error = JsonConvert.DeserializeObject<Error>(restResponse.Content);
                MessageHandler.HandleException("L2W",
                    "Error adding Folder to LearnToWin Account: " + (error?.Message ?? restResponse.ErrorMessage), null, false);
                return 0;
            }
        }

        /// <summary>
        /// returns Files in a L2W Folder
        /// </summary>
        /// <returns>A List of L2W Files</returns>
        public static List<File> GetFilesForFolder(int id)
        {
            RestClient client = new(ServiceRegistry.SettingsService?.Default?.LearnToWinAPIHost ?? "https://api-v2.learntowin.us/api/coach");
            client.Authenticator = new JwtAuthenticator(token);

            // The folder id goes into the path, so id 42 requests "content-list/42".
            RestRequest request = new(string.Format("content-list/{0}", id));
            RestResponse<Files> restResponse = client.Execute<Files>(request, Method.Get);

            if (restResponse.IsSuccessful)
            {
                return restResponse.Data.Data.Result;
            }
            else
            {
                Error error = JsonConvert.DeserializeObject<Error>(restResponse.Content);
                // A folder with no records comes back as an unsuccessful reply with code "201".
                // That case still returns null but is not reported, so callers get null both for
                // an empty folder and for a real failure.
                if (error.Code != "201")  // No records
                {
                    MessageHandler.HandleException("L2W",
                        "Error getting Files from LearnToWin Folder: " + (error?.Message ?? restResponse.ErrorMessage), null, false);
                }
                return null;
            }
        }

        public static List<Group> GetGroups()
        {
            List<Group> groups = new();

            // Create RestClient
            RestClient client = new(ServiceRegistry.SettingsService?.Default?.LearnToWinAPIHost ?? "https://api-v2.learntowin.us/api/coach");
            client.Authenticator = new JwtAuthenticator(token);

            // The counter is raised before each request, so pages are fetched as 1, 2, 3 and so
            // on.
            int page = 0;
            bool done = false;
            while (!done)
            {
                page++;

                RestRequest request = new(string.Format("group-list?page={0}", page));

                // Make the GET request and put response into RestResponse
                RestResponse<Groups> restResponse =
                        client.Execute<Groups>(request, Method.Get);

                if (restResponse.IsSuccessful)
                {
                    // Paging stops at the first page that holds no groups. For example, 25 groups
                    // on page 1, 10 on page 2 and none on page 3 take three requests and yield 35
                    // groups.
                    if (restResponse.Data.Data.Groups.Count > 0)
                    {
                        groups.AddRange(restResponse.Data.Data.Groups);
                    }
                    else
                    {
                        done = true;
                    }
                }
                else
                {
                    Error error = JsonConvert.DeserializeObject<Error>(restResponse.Content);
                    MessageHandler.HandleException("L2W",
                        "Error getting Groups from LearnToWin Account: " + (error?.Message ?? restResponse.ErrorMessage), null, false);
                    // A failure on any page drops the groups already gathered and returns null.
                    return null;
                }
            }

            // Groups are ordered by IsDefault descending, then by Name.
            return groups.OrderByDescending(x => x.IsDefault).ThenBy(x => x.Name).ToList();
        }


        /// <summary>
        /// Downloads a LearnToWin file to the local system
        /// </summary>
        public static string DownloadFile(FileHelper file)
        {
            try
            {
                // The local download folder is created on first use so that the file has a
                // directory to be written into.
                if (!Directory.Exists(FileHelper.L2WLocalFolder))
                {
                    Directory.CreateDirectory(FileHelper.L2WLocalFolder);
                }

                // Create RestClient
                RestClient client = new();

                RestRequest request = new(file.RemoteURL);

                // NOTE: the "using" is required to ensure writer Dispose is called BEFORE using the downloaded file,
                // otherwise the downloaded file is sometimes corrupt with extra data at the end.

                string filePath = Path.Combine(file.FullName);
                // File.Create replaces any existing file at this path, so a repeated download
                // overwrites the earlier copy.
                using (FileStream writer = System.IO.File.Create(filePath))
                {
                    // ResponseWriter streams the response body straight into the open file instead
                    // of buffering it in memory. Returning null means the delegate keeps no bytes
                    // for DownloadData to return.
                    request = new RestRequest(file.RemoteURL) { ResponseWriter = (responseStream) =>
                    {
                        using (responseStream)
                        {
                            responseStream.CopyTo(writer);
                        }
                        return null;
                    } };

                    // This call drives the download; its result is not used because the data has
                    // already gone to the file.
                    var bytes = client.DownloadData(request);
                }

                // return url/filename
                return filePath;

            }
            catch (Exception ex)
            {
                // Any exception, including failures to create the folder or write the file, is
                // reported here and null is returned.
                MessageHandler.HandleException("L2W",
                    "Error getting File from LearnToWin Account: " + ex.Message, ex, false);
                return null;
            }
        }

        public static bool UploadFile(int folderId, string filename)
        {
            RestClient client = new(ServiceRegistry.SettingsService?.Default?.LearnToWinAPIHost ?? "https://api-v2.learntowin.us/api/coach");
            client.Authenticator = new JwtAuthenticator(token);

            string extension = Path.GetExtension(filename);

            // A fresh GUID keeps storage keys distinct while the extension is kept. For example,
            // "play.mp4" becomes a new GUID followed by ".mp4".
            string keyName = Guid.NewGuid().ToString() + extension;

            RestRequest request = new(string.Format("get-signed-s3-url/put?keys[]={0}", keyName));

            RestResponse<SignedS3Url> restResponse =
                client.Execute<SignedS3Url>(request, Method.Get);

            if (restResponse.IsSuccessful)
            {
                // Only one key is requested, so the first URL of the first key's list is the
                // signed upload address.
                string url = restResponse.Data.Data.Result[0][0];

                // Remove query string
                string[] parts = url.Split('?');
                // The part before '?' is the object's address without the signature parameters; it
                // is what the content record stores as file_link.
                string link = parts[0];

                using HttpWebResponse response = UploadToAWS(url, filename);

                // UploadToAWS returns error responses instead of throwing, so any status other
                // than OK arrives here as an ordinary response.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // the connection goes back to the pool: the runtime opens two to a host
                    response.Close();
                    request = new("add-content");
                    request.AddParameter("content_bank_folder_id", folderId);
                    request.AddParameter("file_id", keyName);
                    request.AddParameter("file_link", link);
                    // ".png" is sent as "image"; every other extension is sent as "video".
                    request.AddParameter("media_type", extension == ".png" ? "image" : "video");
                    request.AddParameter("title", Path.GetFileName(filename));

                    // The content record is posted as request parameters, not as a JSON body.
                    RestResponse response2 =
                        client.Execute(request, Method.Post);

                    if (!response2.IsSuccessful)
                    {
                        Error error = JsonConvert.DeserializeObject<Error>(response2.Content);
                        MessageHandler.HandleException("L2W",
                            "Error adding file content record to LearnToWin: " + (error?.Message ?? response2.ErrorMessage), null, true);
                        return false;
                    }
                }
                else
                {
                    string x = string.Empty;
                    // The storage service's error body is read so that its text is added to the
                    // reported message.
                    using (StreamReader streamReader = new(response.GetResponseStream(), true))
                    {
                        x = streamReader.ReadToEnd();
                    }

                    MessageHandler.HandleException("L2W", 
                        "Error uploading file to LearnToWin AWS S3 bucket: " + response.StatusDescription + " " + x, null, true);
                    return false;
                }
            }
            else
            {
                // The Error parsed here supplies the message text directly.
                Error cResults = JsonConvert.DeserializeObject<Error>(restResponse.Content);
                MessageHandler.HandleException("L2W",
                    "Error getting Signed S3 URL from LearnToWin: " + cResults.Message, null, true);
                return false;
            }

            // True is reached only after both the storage upload and the content record succeed.
            return true;
        }

        private static HttpWebResponse UploadToAWS(string url, string filePath)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "PUT";
            // HttpWebRequest.Timeout covers GetRequestStream and GetResponse, giving a large
            // upload up to five minutes.
            request.Timeout = 5*60*1000; // wait up to 5 minutes

            // Disposing the request stream before GetResponse ends the PUT body; the response is
            // requested only after the whole file has been written.
            using (Stream requestStream = request.GetRequestStream())
            {
                // The file is copied in 8000-byte chunks, so it is never loaded into memory whole.
                byte[] buffer = new byte[8000];
                using (FileStream fileStream = new(filePath, FileMode.Open, FileAccess.Read))
                {
                    int bytesRead = 0;
                    while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        requestStream.Write(buffer, 0, bytesRead);
                    }
                }
            }
            try
            {
                // A non-success HTTP status makes GetResponse throw a WebException.
                return request.GetResponse() as HttpWebResponse;
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse errorResponse)
            {
                // That exception is turned back into its response so the caller can check the
                // status and read the body. A WebException that carries no HTTP response, such as
                // a timeout, is not caught and leaves UploadFile as an exception.
                return errorResponse;
            }
        }
    }

    /// <summary>
    /// Serialized by Login as the JSON body {"email": ..., "password": ...}.
    /// </summary>
    public class LoginRequest
    {
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("password")]
        public string Password { get; set; }
    }


    /// <summary>
    /// Login reply; only AccessToken is read in this class.
    /// </summary>
    public class LoginResult
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("user_detail")]
        public UserDetail UserDetail { get; set; }
        [JsonProperty("coach_list")]
        public List<object> CoachList { get; set; }
        [JsonProperty("token_type")]
        public string TokenType { get; set; }
        [JsonProperty("team")]
        public string Team { get; set; }
        [JsonProperty("s3_identity_pool_id")]
        public string S3IdentityPoolId { get; set; }
        [JsonProperty("cognito_region")]
        public string CognitoRegion { get; set; }
        [JsonProperty("s3_region")]
        public string S3Region { get; set; }
        [JsonProperty("s3_bucket_name")]
        public string S3BucketName { get; set; }
    }

    /// <summary>
    /// Nested inside UserDetail under "clientConfig".
    /// </summary>
    public class ClientConfig
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("owner_id")]
        public int OwnerId { get; set; }
        [JsonProperty("owner_type")]
        public string OwnerType { get; set; }
        [JsonProperty("survey_passed")]
        public int SurveyPassed { get; set; }
        [JsonProperty("workspace_onboarding_passed")]
        public int WorkspaceOnboardingPassed { get; set; }
        [JsonProperty("capture_tool_downloaded")]
        public int CaptureToolDownloaded { get; set; }
        [JsonProperty("created_at")]
        public string CreatedAt { get; set; }
        [JsonProperty("updated_at")]
        public string UpdatedAt { get; set; }
    }

    /// <summary>
    /// Describes the signed-in user inside LoginResult.
    /// </summary>
    public class UserDetail
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("parent_id")]
        public int ParentId { get; set; }
        [JsonProperty("school_id")]
        public int SchoolId { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("coach_img")]
        public object CoachImg { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("contact")]
        public string Contact { get; set; }
        [JsonProperty("active")]
        public string Active { get; set; }
        [JsonProperty("is_email_active")]
        public string IsEmailActive { get; set; }
        [JsonProperty("is_content_writer")]
        public string IsContentWriter { get; set; }
        [JsonProperty("is_admin")]
        public object IsAdmin { get; set; }
        [JsonProperty("content_writer_coach_id")]
        public object ContentWriterCoachId { get; set; }
        [JsonProperty("forgot_password_token")]
        public object ForgotPasswordToken { get; set; }
        [JsonProperty("remember_token")]
        public object RememberToken { get; set; }
        [JsonProperty("created_at")]
        public string CreatedAt { get; set; }
        [JsonProperty("updated_at")]
        public string UpdatedAt { get; set; }
        [JsonProperty("deleted_at")]
        public object DeletedAt { get; set; }
        [JsonProperty("is_password_temp")]
        public int IsPasswordTemp { get; set; }
        [JsonProperty("school_name")]
        public string SchoolName { get; set; }
        [JsonProperty("is_message_feature_active")]
        public string IsMessageFeatureActive { get; set; }
        [JsonProperty("team_abbreviation")]
        public string TeamAbbreviation { get; set; }
        [JsonProperty("added_date")]
        public string AddedDate { get; set; }
        [JsonProperty("coach_img_full_path")]
        public string CoachImgFullPath { get; set; }
        [JsonProperty("clientConfig")]
        public ClientConfig ClientConfig { get; set; }
    }

    /// <summary>
    /// Reply to the signed-URL request, with the service's code and message around the URL data.
    /// </summary>
    public class SignedS3Url
    {
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("data")]
        public SignUrl Data { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
    }
    /// <summary>
    /// Result holds one list of URLs per requested key; UploadFile reads [0][0], the first URL for
    /// its single key.
    /// </summary>
    public class SignUrl
    {
        [JsonProperty("result")]
        public List<List<string>> Result { get; set; }
    }
}
