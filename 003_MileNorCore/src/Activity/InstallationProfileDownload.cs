using Newtonsoft.Json;
using System.Collections.Generic;

namespace MileNor.Core.Activity
{
	/// <summary>
	/// One package of an installation profile: the downloads it installs, grouped under its
	/// profile's name and sorted by the profile's SortOrder.
	/// </summary>
	public class InstallationProfileDownload
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("profileName")]
		public string ProfileName { get; set; }

		[JsonProperty("sortOrder")]
		public int SortOrder { get; set; }

		[JsonProperty("downloads")]
		public IEnumerable<DownloadLink> Downloads { get; set; }
	}

	/// <summary>
	/// Two download links are the same download when their DownloadId matches.
	/// </summary>
	public class DownloadLinkComparer : IEqualityComparer<DownloadLink>
	{
		public bool Equals(DownloadLink x, DownloadLink y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			return x.DownloadId == y.DownloadId;
		}

		public int GetHashCode(DownloadLink obj)
		{
			return obj?.DownloadId.GetHashCode() ?? 0;
		}
	}
}
