namespace MileNor.Core.PlayMakerPro
{
	using System.Windows;
	using System.Windows.Media;
	using MileNor.Core.Helpers;

	/// <summary>
	/// One offense or defense player of a play, filled in field by field from the play's O or D
	/// records. Its marker, fill and border come from its type code through PlayMakerProHelper.
	/// </summary>
	public class Player : Shape
	{
		/// <summary>
		/// No record holds a player's fill: a fillable marker is filled white (colour code 2), so the
		/// lines under it are hidden.
		/// </summary>
		private const int WhiteFill = 2;

		public Player(int x, PlayerSize size, Font font, Transform transform) : base(transform)
		{
			X = x;
			Size = size;
			Font = font;
		}

		public int X { get; private set; }
		public int Y { get; internal set; }
		public int PlayerType { get; internal set; }
		public string Text { get; internal set; }
		public bool Visible { get; internal set; }
		public int Rotation { get; internal set; }
		public int Color { get; internal set; }
		public int Fill { get { return WhiteFill; } }
		public PlayerSize Size { get; private set; }
		public Font Font { get; private set; }

		public Point Center { get { return Transform.Transform(new Point(X, Y)); } }
		/// <summary>
		/// Sizes are kept in tens of file units, so a ShapeSize of 30 gives a marker 300 wide.
		/// </summary>
		public Rect Bounds { get { return PlayMakerProHelper.BoundsFromCenter(Center, Size.ShapeSize * 10); } }

		public Helpers.ShapeType ShapeType { get { return PlayMakerProHelper.Shape(PlayerType); } }
		public Helpers.FillType FillType { get { return PlayMakerProHelper.FillType(PlayerType); } }
		public LineThickness BorderType { get { return PlayMakerProHelper.BorderLine(PlayerType); } }
		public bool IsFillable { get { return PlayMakerProHelper.IsFillable(PlayerType); } }
		public bool IsDashed { get { return PlayMakerProHelper.IsShapeDashed(PlayerType); } }
	}

	/// <summary>
	/// The marker and letter sizes that a play's S record sets for all its offense or all its
	/// defense players.
	/// </summary>
	public class PlayerSize
	{
		public int ShapeSize { get; internal set; }
		public int TextSize { get; internal set; }
	}
}
