/*
 * Shared drawing defaults: bold 24-point Calibri and black, held in static fields that callers can
 * reassign.
 */
using System.Drawing;

namespace MileNor.Integrations.Core.Structs
{
	public readonly struct Defaults
	{
		#region Public Fields

		public static FontFamily FontFamily = new FontFamily("Calibri");
		public static Font Font = new Font(FontFamily, 24f, FontStyle.Bold);
		public static Color Color = Color.Black;

		#endregion Public Fields
	}
}
