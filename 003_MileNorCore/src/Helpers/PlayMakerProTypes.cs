namespace MileNor.Core.Helpers
{
	/// <summary>
	/// The player marker of a play-design tool file, as PlayMakerProHelper.Shape maps its codes.
	/// </summary>
	public enum ShapeType
	{
		Square,
		Circle,
		Triangle,
		Cross,
		Letter
	}

	/// <summary>
	/// How a player marker is filled: fully, its right or left half, with a cross, a letter or a
	/// line.
	/// </summary>
	public enum FillType
	{
		None,
		Fill,
		Right,
		Left,
		Cross,
		Letter,
		Line
	}

	public enum LineEnd
	{
		None,
		Arrow,
		Block
	}

	public enum LineType
	{
		Line,
		ConcaveUp,
		ConcaveDown,
		ZigZag,
		Bumpy
	}

	public enum LineThickness
	{
		None,
		Thin,
		Medium,
		Thick
	}
}
