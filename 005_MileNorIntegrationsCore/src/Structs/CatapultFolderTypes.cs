/*
 * Maps the Catapult folder-type numbers 0 to 2 to display captions, with matching constants so
 * code can name each number.
 */
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Structs
{
	internal class CatapultFolderTypes
	{
		public static readonly Dictionary<int, string> FolderTypes = new Dictionary<int, string>
		{
			{0, "Game Plan Folders"},
			{1, "My JALRITEC Folders"},
			{2, "My Catapult Folders"}

		};

		public const int GamePlanFolders = 0;
		public const int MyJALRITECFolders = 1;
		public const int MyCatapultFolders = 2;
	}
}
