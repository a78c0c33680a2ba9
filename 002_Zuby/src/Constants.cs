/*
 * Shared string constants: a table name, plus format patterns for per-column count names and sort
 * expressions.
 */
namespace Zuby
{
	public class Constants
	{
		public const string PlayDataTableName = "PlayData";

		public const string CountColumnFormat = "count.{0}";
		public const string AscendingSortFormat = "[{0}] ASC";
		public const string DescendingSortFormat = "[{0}] DESC";
		/// <summary>
		/// For column "Name" this gives "[count.Name] DESC, [Name] ASC", so equal counts sort by
		/// value.
		/// </summary>
		public const string MostFrequentSortFormat = "[count.{0}] DESC, [{0}] ASC";
		public const string LeastFrequentSortFormat = "[count.{0}] ASC, [{0}] ASC";
	}
}
