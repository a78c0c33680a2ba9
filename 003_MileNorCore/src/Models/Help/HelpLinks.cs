using Newtonsoft.Json;

namespace MileNor.Core.Models.Help
{
	/// <summary>
	/// A help topic's name and the page that it opens.
	/// </summary>
	public class HelpLinks
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("url")]
		public string Url { get; set; }
	}
}
