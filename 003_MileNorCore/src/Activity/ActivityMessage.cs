/*
 * Holds one activity report for ApplicationAPIService.AddActivity to post as JSON. The attributes
 * fix the camel-case wire names, and Version starts as an empty string so an unset version is sent
 * as "" rather than null.
 */
using NewtonsoftJson = Newtonsoft.Json;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using System;
using System.Diagnostics;

namespace MileNor.Core.Activity
{
	public class ActivityMessage
	{
		[NewtonsoftJson.JsonProperty("key")]
		public string Key { get; set; }

		[NewtonsoftJson.JsonProperty("activityType")]
		public int ActivityType { get; set; }

		[NewtonsoftJson.JsonProperty("applicationType")]
		public int ApplicationType { get; set; }

		[NewtonsoftJson.JsonProperty("details")]
		public string Details { get; set; }

		[NewtonsoftJson.JsonProperty("version")]
		public string Version { get; set; } = string.Empty;
	}
}
