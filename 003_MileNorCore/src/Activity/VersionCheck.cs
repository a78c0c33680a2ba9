/*
 * JSON contracts for a version query and for sending a log or support message. LogMessage carries
 * application and user details, optional exception text, category ids and numbered files to
 * upload. LogResponse reports success, the stored message id and file ids. Both LogMessageFile and
 * LogFileResponse carry a FileIndex, which lets a returned FileId be paired with the file that was
 * sent. Most string fields default to empty, so they serialize as "" rather than null, while the
 * arrays start out null.
 */
using Newtonsoft.Json;
using System;

namespace MileNor.Core.Activity
{
	public class VersionCheck
	{
		[JsonProperty("key")]
		public string Key { get; set; }

		[JsonProperty("version")]
		public string Version { get; set; }

		[JsonProperty("newVersionAvailable")]
		public bool NewVersionAvailable { get; set; }


	}



	public class LogMessage
	{
		[JsonProperty("key")]
		public string Key { get; set; }

		[JsonProperty("applicationType")]
		public int ApplicationType { get; set; }

		/// <summary>
		/// The empty default makes an unset version serialize as "", not null.
		/// </summary>
		[JsonProperty("version")]
		public string Version { get; set; } = string.Empty;


		[JsonProperty("supportContact")]
		public int SupportContact { get; set; } = 0;

		[JsonProperty("email")]
		public string Email { get; set; } = string.Empty;

		[JsonProperty("userName")]
		public string UserName { get; set; } = string.Empty;

		[JsonProperty("userComments")]
		public string UserComments { get; set; } = string.Empty;

		[JsonProperty("installFolder")]
		public string InstallFolder { get; set; } = string.Empty;

		[JsonProperty("documentsFolder")]
		public string DocumentsFolder { get; set; } = string.Empty;


		[JsonProperty("payload")]
		public string Payload { get; set; } = string.Empty;

		[JsonProperty("exceptionMessage")]
		public string ExceptionMessage { get; set; } = string.Empty;

		[JsonProperty("exceptionStack")]
		public string ExceptionStack { get; set; } = string.Empty;

		[JsonProperty("exceptionAsStr")]
		public string ExceptionAsStr { get; set; } = string.Empty;


		[JsonProperty("createTicket")]
		public bool CreateTicket { get; set; } = false;

		/// <summary>
		/// Has no default, so it stays null and is written as JSON null unless the serializer is
		/// set to drop nulls.
		/// </summary>
		[JsonProperty("supportCategories")]
		public int[] SupportCategories { get; set; }

		[JsonProperty("filesToUpload")]
		public LogMessageFile[] FilesToUpload { get; set; }
		

	}



	public class LogMessageFile
	{
		[JsonProperty("fileName")]
		public string FileName { get; set; } = string.Empty;

		[JsonProperty("fileIndex")]
		public int FileIndex { get; set; }

		[JsonProperty("fileType")]
		public int FileType { get; set; }
		

	}


	public class LogResponse
	{
		[JsonProperty("message")]
		public string Message { get; set; } = string.Empty;

		[JsonProperty("isSuccessful")]
		public bool IsSuccessful { get; set; }
		
		[JsonProperty("logMessageId")]
		public int LogMessageId { get; set; }

		[JsonProperty("files")]
		public LogFileResponse[] Files { get; set; }

	}

	public class LogFileResponse
	{

		[JsonProperty("fileId")]
		public int FileId { get; set; }

		[JsonProperty("fileIndex")]
		public int FileIndex { get; set; }
		
	}
}
