/*
 * Wraps the calls to the application API host. Each method that talks to the API builds a fresh
 * RestClient on Constants.ApplicationAPIHost and a request carrying the x-functions-key header,
 * then sends it synchronously. All of them except DownloadFile then pass request and response to
 * EnsureResponseWasSuccessful before reading any result. Results come back either through
 * RestSharp's typed Execute<T> or by deserializing response.Content with JsonConvert. Two private
 * helpers handle the disk side: one stages uploads in the temp folder, the other keeps downloads
 * inside the chosen folder.
 */
using NewtonsoftJson = Newtonsoft.Json;
using MileNor.Core.Models;
using MileNor.Core.Extensions;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace MileNor.Core.Activity
{
	public static class ApplicationAPIService
	{
		/// <summary>
		/// Sent as the x-functions-key header on every request built in this class.
		/// </summary>
		static readonly string key = "YOUR_FUNCTIONS_KEY";
		static readonly string activitiesResource = "activities";
		static readonly string logMessagesResource = "logmessages";
		static readonly string logCategoriesResource = "logmessages/categories";
		static readonly string supportTypesResource = "logmessages/supporttypes";
		/// <summary>
		/// Filled by UploadFile with the log message id and the file id, so 12 and 3 give
		/// "logmessages/12/file/3".
		/// </summary>
		static readonly string logMessagesResourceFormat = "logmessages/{0}/file/{1}";
		static readonly string downloadsResource = "downloads";
		static readonly string getLatestResource = "getlatest";
		static readonly string versionCheckResource = "versionchecks";

		/// <summary>
		/// Runs once before the first member is used. It switches the process-wide
		/// ServicePointManager to TLS 1.2, so it also affects other HTTP code in the process.
		/// </summary>
		static ApplicationAPIService()
		{
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
		}

		public static IEnumerable<LookupItem> GetCategories()
		{
			var restClient = new RestClient(Constants.ApplicationAPIHost);

			var request = new RestRequest(logCategoriesResource, Method.Get);
			request.AddHeader("x-functions-key", key);
			restClient.UseNewtonsoftJson();

			// Execute<T> deserializes the body into response.Data, which is returned only after
			// the success check has run.
			var response = restClient.Execute<IEnumerable<LookupItem>>(request);

			restClient.EnsureResponseWasSuccessful(request, response);

			return response.Data;
		}

		public static IEnumerable<LookupItem> GetSupportTypes()
		{
			var restClient = new RestClient(Constants.ApplicationAPIHost);

			var request = new RestRequest(supportTypesResource, Method.Get);
			request.AddHeader("x-functions-key", key);
			restClient.UseNewtonsoftJson();

			var response = restClient.Execute<IEnumerable<LookupItem>>(request);

			restClient.EnsureResponseWasSuccessful(request, response);

			return response.Data;
		}

		/// <summary>
		/// Posts the license key to getlatest and reads a single DownloadLink from the raw body.
		/// </summary>
		internal static DownloadLink GetNewVersion(string licenseKey)
		{
			var restClient = new RestClient(Constants.ApplicationAPIHost);

			var request = new RestRequest(getLatestResource, Method.Post);
			request.AddHeader("x-functions-key", key);
			restClient.UseNewtonsoftJson();

			var downloadModel = new DownloadRequest
			{
				Key = licenseKey
			};

			request.AddJsonBody(downloadModel);

			var response = restClient.Execute(request);

			restClient.EnsureResponseWasSuccessful(request, response);

			// The body is parsed here with JsonConvert rather than through Execute<T>, so the
			// JsonProperty names on DownloadLink decide the mapping.
			var downloadLink = NewtonsoftJson.JsonConvert.DeserializeObject<DownloadLink>(response.Content);

			return downloadLink;
		}

		/// <summary>
		/// The response body is ignored, and only the success check runs on it.
		/// </summary>
		public static void AddActivity(ActivityMessage activity)
		{
			var restClient = new RestClient(Constants.ApplicationAPIHost);

			var request = new RestRequest(activitiesResource, Method.Post);
			request.AddHeader("x-functions-key", key);
			restClient.UseNewtonsoftJson();
			request.AddJsonBody(activity);

			var response = restClient.Execute(request);

			restClient.EnsureResponseWasSuccessful(request, response);
		}

		public static LogResponse AddLogMessage(LogMessage logMessage)
		{
			var restClient = new RestClient(Constants.ApplicationAPIHost);

			var request = new RestRequest(logMessagesResource, Method.Post);
			request.AddHeader("x-functions-key", key);
			restClient.UseNewtonsoftJson();
			request.AddJsonBody(logMessage);

			var response = restClient.Execute(request);

			restClient.EnsureResponseWasSuccessful(request, response);

			return NewtonsoftJson.JsonConvert.DeserializeObject<LogResponse>(response.Content);
		}

	/// <summary>
	/// Sends one local file as multipart form data to the log message file resource built from the
	/// two ids.
	/// </summary>
	public static void UploadFile(int logMessageId, int fileId, string filename)
	{
		var restClient = new RestClient(Constants.ApplicationAPIHost);

		string urlResource = string.Format(logMessagesResourceFormat, logMessageId, fileId);

		var request = new RestRequest(urlResource, Method.Post);
		request.AddHeader("x-functions-key", key);

		// Copy to local temp folder and upload from there.
		// Fixes "file is being used by another process" and "file was not found" errors when using file from network path

		byte[] fileBytes = GetFileBytes(filename);
		
		// The part name is only the file name, so "C:\logs\app.log" becomes "app.log", while the
		// third argument passes the path as given.
		request.AddFile(Path.GetFileName(filename), fileBytes, filename);
		// Forces a multipart body even though only one file is attached.
		request.AlwaysMultipartFormData = true;

		var response = restClient.Execute(request);

		restClient.EnsureResponseWasSuccessful(request, response);
	}

	/// <summary>
	/// Same request shape as GetNewVersion, but on the downloads resource, and the body is read as
	/// a list.
	/// </summary>
	public static IEnumerable<DownloadLink> GetDownloads(string licenseKey)
		{
			var restClient = new RestClient(Constants.ApplicationAPIHost);

			var request = new RestRequest(downloadsResource, Method.Post);
			request.AddHeader("x-functions-key", key);
			restClient.UseNewtonsoftJson();

			var downloadModel = new DownloadRequest
			{
				Key = licenseKey
			};

			request.AddJsonBody(downloadModel);

			var response = restClient.Execute(request);

			restClient.EnsureResponseWasSuccessful(request, response);

			var downloads = NewtonsoftJson.JsonConvert.DeserializeObject<IEnumerable<DownloadLink>>(response.Content);

			return downloads;
		}

		/// <summary>
		/// Streams one download into path\FileName, creating the folder if needed, and returns the
		/// full file path.
		/// </summary>
		internal static string DownloadFile(string licenseKey, string path, DownloadLink download)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			var restClient = new RestClient(Constants.ApplicationAPIHost);
			var request = new RestRequest($"{downloadsResource}/{download.DownloadId}", Method.Post);

			request.AddHeader("x-functions-key", key);
			restClient.UseNewtonsoftJson();

			var downloadModel = new DownloadRequest
			{
				Key = licenseKey
			};

			request.AddJsonBody(downloadModel);

			var filepath = Path.Combine(path, download.FileName);

			// Checked before File.Create, so a FileName containing ".." or a rooted path throws
			// before anything is written.
			if (!IsWithinFolder(path, filepath))
			{
				throw new InvalidOperationException($"Download file name '{download.FileName}' does not resolve to a location inside '{path}'.");
			}

			var downloadBytes = default(byte[]);

			// File.Create overwrites any existing file of that name, and the using closes it once
			// DownloadData returns.
			using (var writer = File.Create(filepath))
			{
				// ResponseWriter copies the response stream straight into the open file instead of
				// buffering it. Because it returns null, DownloadData's result is not the file
				// content.
				request = new RestRequest($"{downloadsResource}/{download.DownloadId}", Method.Post) { ResponseWriter = responseStream =>
				{
					using (responseStream)
					{
						responseStream.CopyTo(writer);
					}
					return null;
				} };
				request.AddHeader("x-functions-key", key);
				request.AddJsonBody(downloadModel);

				downloadBytes = restClient.DownloadData(request);
			}

			return filepath;
		}

		/// <summary>
		/// Posts the key and the current version, and reads the reply back as the same VersionCheck
		/// type.
		/// </summary>
		internal static VersionCheck CheckForNewVersion(string licenseKey, string version)
		{
			var restClient = new RestClient(Constants.ApplicationAPIHost);

			var request = new RestRequest(versionCheckResource, Method.Post);
			request.AddHeader("x-functions-key", key);
			restClient.UseNewtonsoftJson();

			var check = new VersionCheck
			{
				Key = licenseKey,
				Version = version
			};

			request.AddJsonBody(check);

			var response = restClient.Execute<VersionCheck>(request);

			restClient.EnsureResponseWasSuccessful(request, response);

			return response.Data;
		}

		/// <summary>
		/// Resolves both paths to full form and requires the file to lie strictly below the folder.
		/// For example, "C:\dl" with "C:\dl\a.zip" passes, "C:\dl\..\a.zip" fails, and "C:\dl"
		/// itself fails.
		/// </summary>
		static bool IsWithinFolder(string folder, string filepath)
		{
			var fullFolder = Path.GetFullPath(folder);
			// The trailing separator keeps "C:\dl2\x" from matching the folder "C:\dl".
			if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
			{
				fullFolder += Path.DirectorySeparatorChar;
			}

			var fullPath = Path.GetFullPath(filepath);

			// Strictly greater rejects the folder path itself, which is what an empty FileName
			// resolves to.
			return fullPath.Length > fullFolder.Length
				&& fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Copies the file into a fixed subfolder of the user temp folder, reads the copy into
		/// memory, and removes the copy.
		/// </summary>
		static byte[] GetFileBytes(string filename)
		{
			string localTempFolder = Path.Combine(Path.GetTempPath(), "JALRITECUpload");
			if (!Directory.Exists(localTempFolder)) Directory.CreateDirectory(localTempFolder);
			string localTempFile = Path.Combine(localTempFolder, Path.GetFileName(filename));
			try
			{
				var fileInfo = new FileInfo(filename);
				// Overwrite is true so a copy left over from an earlier upload with the same name
				// is replaced.
				fileInfo.CopyTo(localTempFile, true);
				var fileBytes = File.ReadAllBytes(localTempFile);
				return fileBytes;
			}
			finally
			{
				// This cleanup runs in finally, so the temp copy is removed even when the copy or
				// the read throws.
				if (File.Exists(localTempFile))
				{
					File.Delete(localTempFile);
				}
			}
		}

	}
}
