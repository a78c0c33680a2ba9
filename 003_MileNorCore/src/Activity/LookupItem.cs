/*
 * Holds one JSON-mapped lookup entry: a numeric id, a display label, a description and a sort
 * position.
 */
using Newtonsoft.Json;


namespace MileNor.Core.Activity
{
	public class LookupItem
	{
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("label")]
		public string Label { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("sortOrder")]
		public int SortOrder { get; set; }

	}
}
