/*
 * Builds a box shape from one fixed-width 'B' record that has already been split into fields. Each
 * field is parsed as an integer, and the shared transform is kept so bounds can be worked out
 * later. Bounds maps the record's corner coordinates through that transform. GetBoxesBounds splits
 * the area into a grid of Rows by Columns cells, and returns no cells at all for player-note
 * boxes.
 */
namespace MileNor.Core.PlayMakerPro
{
	using System.Windows;
	using System.Windows.Media;

	public class Box : Shape
	{
		private System.Collections.Generic.List<string> b;

		public Box(System.Collections.Generic.List<string> b, Transform transform) : base(transform)
		{
			this.b = b;
			// Fields are read by position, and index 0 holds the record tag. int.Parse throws on a
			// field that is not an integer, but it accepts the space padding left by the
			// fixed-width split.
			Top = int.Parse(b[1]);
			Bottom = int.Parse(b[2]);
			Left = int.Parse(b[3]);
			Right = int.Parse(b[4]);
			// These sizes are in untransformed record units: for example, Top 500 and Bottom 100
			// give a Height of 400.
			Height = Top - Bottom;
			Width = Right - Left;
			Rows = int.Parse(b[11]);
			Columns = int.Parse(b[10]);
			Color = int.Parse(b[13]);
			Fill = int.Parse(b[12]);
			Thickness = int.Parse(b[6]);
			IsDashed = b[14].Trim() == "1";
			YardLines = int.Parse(b[5]);
			StartYardline = int.Parse(b[9]);
			// The 4.5 layout yields 18 fields and the 4.0 layout yields 15, so only the longer
			// record reaches this branch and sets the endzone and note fields.
			if (b.Count > 15)
			{
				TopEndzone = b[16].Trim() == "1";
				BottomEndzone = b[17].Trim() == "1";
				PlayerNotes = int.Parse(b[15]);
			}
		}

		public int Top { get; private set; }
		public int Bottom { get; private set; }
		public int Left { get; private set; }
		public int Right { get; private set; }
		public int Color { get; private set; }
		public int Fill { get; private set; }
		public int Thickness { get; private set; }
		public bool IsDashed { get; private set; }
		public int YardLines { get; private set; }
		public int StartYardline { get; private set; }
		public int Rows { get; private set; }
		public int Columns { get; private set; }
		public int PlayerNotes { get; private set; }
		public bool TopEndzone { get; private set; }
		public bool BottomEndzone { get; private set; }

		public double Height { get; private set; }
		public double Width { get; set; }
		/// <summary>
		/// Any positive PlayerNotes count marks a player note; zero or a negative value means an
		/// ordinary box.
		/// </summary>
		public bool IsPlayerNote { get { return PlayerNotes > 0; } }

		/// <summary>
		/// The corners are taken from Left/Top and Right/Bottom in record coordinates and then
		/// mapped by the transform. Rect normalises the two points, so the size is never negative.
		/// </summary>
		public Rect Bounds { get { return Transform.TransformBounds(new Rect(new Point(Left, Top), new Point(Right, Bottom))); } }

		public Rect[] GetBoxesBounds()
		{
			var list = new System.Collections.Generic.List<Rect>();
			if (!IsPlayerNote)
			{
				var rect = Bounds;
				if (Columns == 1 && Rows == 1)
					list.Add(rect);
				else
				{
					// For example, Width 600 with Columns 3 gives cells 200 wide, placed at
					// rect.Left plus 0, 200 and 400. If Rows or Columns is 0, the loops add
					// nothing.
					var boxSize = new Size(Width / Columns, Height / Rows);
					for (var row = 0; row < Rows; row++)
						for (var col = 0; col < Columns; col++)
						{
							// Cells are added row by row, left to right within each row.
							var point = new Point(rect.Left + (boxSize.Width * col), rect.Top + (boxSize.Height * row));
							var newRect = new Rect(point, boxSize);
							list.Add(newRect);
						}
				}
			}
			return list.ToArray();
		}
	}
}
