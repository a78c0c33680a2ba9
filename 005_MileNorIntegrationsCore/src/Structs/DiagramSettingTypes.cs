/*
 * Maps setting-type numbers 0 to 3 to two-letter codes; the same codes are the keys of
 * PlayElementGroups.List.
 */
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Structs
{
	internal class DiagramSettingTypes
	{
		public static readonly Dictionary<int, string> SettingTypes = new Dictionary<int, string>{
			{ 0, OffDef },
			{ 1, KickOff },
			{ 2, Punt },
			{ 3, FieldGoal }
		};

		public const string OffDef = "OD";
		public const string KickOff = "KO";
		public const string Punt = "PT";
		public const string FieldGoal = "FG";
	}
}
