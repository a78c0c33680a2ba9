namespace MileNor.Core.PlayMakerPro
{
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// The page of a playbook, from its M record: fields 1 and 2 are the page width and height in
	/// file units, fields 3 and 4 the file units per inch across and down.
	/// </summary>
	public class PageInfo
	{
		public PageInfo(IList<string> m)
		{
			Size = new Size(int.Parse(m[1]), int.Parse(m[2]));
			Dpi = new Point(int.Parse(m[3]), int.Parse(m[4]));
			// Text block font sizes are in points; measured in file units they take Dpi / 72.
			ScaleTextFont = new ScaleTransform(Dpi.X / 72, Dpi.Y / 72);
		}

		public Size Size { get; private set; }
		public Point Dpi { get; private set; }
		public Transform ScaleTextFont { get; private set; }
	}
}
