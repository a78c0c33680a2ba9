/*
 * Holds a font's name, size, style flags and color, which the two subclasses fill from split
 * record fields. Style is a bit set tested bit by bit, so 5 means bold and underline. Color stays
 * 1 unless a subclass sets it, and PlayBookFont leaves Size at 0.
 */
namespace MileNor.Core.PlayMakerPro
{
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;

	public abstract class Font
	{
		public string Name { get; protected set; }
		public float Size { get; protected set; }
		public uint Style { get; protected set; }
		public bool Bold { get { return (Style & 0x01) != 0; } }
		public bool Italic { get { return (Style & 0x02) != 0; } }
		public bool Underline { get { return (Style & 0x04) != 0; } }
		public int Color { get; protected set; } = 1;
	}

	public class PlayBookFont : Font
	{
		public PlayBookFont(IList<string> list)
		{
			Name = list[1].Trim();
			Style = uint.Parse(list[3]);
		}
	}

	public class TextBlockFont : Font
	{
		public TextBlockFont(IList<string> list, Transform scaleText)
		{
			Name = list[5].Trim();
			var size = int.Parse(list[2]);
			// The size is scaled by mapping the point (size, 0) and keeping X, so only the
			// transform's X scale and X offset apply. For example, a 0.5 scale turns 24 into 12.
			var newSize = scaleText.Transform(new Point(size, 0));
			Size = (float)newSize.X;
			Style = uint.Parse(list[3]);
			Color = int.Parse(list[4]);
		}
	}
}
