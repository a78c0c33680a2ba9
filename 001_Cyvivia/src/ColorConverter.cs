/*
 * Copies a GDI+ color's alpha and RGB channels into a WPF color.
 */
using System.Drawing;

internal class ColorConverter
{
	public static System.Windows.Media.Color ToMediaColor(Color color)
	{
		return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
	}
}
