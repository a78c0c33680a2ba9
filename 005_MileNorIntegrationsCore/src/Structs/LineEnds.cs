/*
 * Name strings for line-end display items; NameFormat expects one value for its {0} placeholder.
 */
namespace MileNor.Integrations.Core.Structs
{
	internal class LineEnds
	{
		#region Public Fields

		public const string NameFormat = "DisplayLineEnd.{0}";
		public const string RangeName = "LineEndRange";
		public const string DisplayEnds = "Display.Ends.Layer";

		#endregion Public Fields
	}
}
