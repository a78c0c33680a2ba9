/*
 * Parses a slot shape name of the form number|key+value|… into a slot number and up to four names.
 * For example, "2|#+Cnt|T+Head" gives Number 2, CounterName "Cnt" and TitleName "Head". Unknown
 * keys and parts without exactly one '+' are skipped. A later duplicate key overwrites an earlier
 * one, and a non-numeric first part leaves Number at 0.
 */
using System;

namespace MileNor.Core.Helpers
{
	public class TagSlot
	{
		public TagSlot(string slotShapeName)
		{
			string[] parts = slotShapeName.Split('|');

			if (parts.Length > 0)
			{
				if (int.TryParse(parts[0], out int number))
				{
					Number = number;
				}

				for (int i = 1; i < parts.Length; i++)
				{
					string[] pair = parts[i].Split('+');
					if (pair.Length == 2)
					{
						switch (pair[0])
						{
							case "#":
								CounterName = pair[1];
								break;
							case "T":
								TitleName = pair[1];
								break;
							case "C":
								ContainerName = pair[1];
								break;
							case "B":
								BlankName = pair[1];
								break;
						}
					}
				}
			}
		}

		public int Number { get; private set; }
		public string CounterName { get; private set; }
		public string TitleName { get; private set; }
		public string ContainerName { get; private set; }
		public string BlankName { get; private set; }
	}

}
