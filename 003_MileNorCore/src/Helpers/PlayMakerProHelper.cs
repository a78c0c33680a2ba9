/*
 * Translates integer codes for shapes, fills, colors, line ends, line styles and line thicknesses
 * into the enums, WPF colors and geometry used for drawing. Each mapping is a switch or a direct
 * array lookup with no shared state. Codes not listed in a switch fall to its default case
 * (Square, Medium, None or Line). The color arrays are indexed directly, so a code outside their
 * range throws IndexOutOfRangeException rather than falling back.
 */
using System.Windows;
using System.Windows.Media;

namespace MileNor.Core.Helpers
{
	public static class PlayMakerProHelper
	{
		/// <summary>
		/// Indexed directly by color code: 17 entries, so codes 0 to 16 are valid and code 0 is
		/// transparent.
		/// </summary>
		public static readonly Color[] PMPColorMapping = [
			Colors.Transparent,
			Colors.Black,
			Colors.White,
			Colors.Red,
			Colors.Green,
			Colors.Blue,
			Colors.Navy,
			Colors.Cyan,
			Colors.Yellow,
			Colors.Orange,
			Colors.Gold,
			Colors.Brown,
			Colors.Maroon,
			Colors.Purple,
			Colors.DarkGray,
			Colors.Gray,
			Colors.Silver
		];

		/// <summary>
		/// Indexed directly by fill code: 22 entries, indices 0 to 21. Codes 0, 1, 2 and 10 map to
		/// transparent.
		/// </summary>
		public static readonly Color[] PMPFillColorMapping = [
			Colors.Transparent,
			Colors.Transparent,
			Colors.Transparent,
			Colors.DarkGray,
			Colors.Gray,
			Color.FromRgb(103, 255, 103), // brighter green
			Color.FromRgb(230, 204, 128), // tan
			Color.FromRgb(255, 85, 85),   // brighter red
			Colors.Silver,
			Colors.Black,
			Colors.Transparent,
			Colors.Red,
			Colors.Green,
			Colors.Blue,
			Colors.Navy,
			Colors.Cyan,
			Colors.Yellow,
			Colors.Orange,
			Colors.Gold,
			Colors.Brown,
			Colors.Maroon,
			Colors.Purple
		];

		public const float ThinLine = 0.75f;
		/// <summary>
		/// Twice the thin width, which is 1.5.
		/// </summary>
		public const float MediumLine = ThinLine * 2;
		public const float ThickLine = 2.5f;

		public static bool IsFillable(int shapeType) => shapeType switch
		{
			2 or 7 or 8 or 9 or 10 or 14 or 15 or 16 or 17 or 18 or 19 or 20 => true,
			_ => false,
		};

		public static bool IsPatternFill(int fill) => fill is 1 or 2;

		public static bool IsShapeDashed(int shapeType) => shapeType is 14 or 16;

		public static ShapeType Shape(int shapeType) => shapeType switch
		{
			1 => ShapeType.Cross,
			6 => ShapeType.Letter,
			8 or 20 => ShapeType.Triangle,
			2 or 3 or 4 or 5 or 9 or 14 or 17 or 18 => ShapeType.Circle,
			_ => ShapeType.Square,
		};

		public static LineThickness BorderLine(int shapeType) => shapeType switch
		{
			1 or 6 => LineThickness.None,
			9 or 15 or 20 => LineThickness.Thin,
			_ => LineThickness.Medium,
		};

		public static FillType FillType(int shapeType) => shapeType switch
		{
			3 or 11 => MileNor.Core.Helpers.FillType.Fill,
			4 or 13 => MileNor.Core.Helpers.FillType.Right,
			5 or 12 => MileNor.Core.Helpers.FillType.Left,
			1 or 7 or 17 => MileNor.Core.Helpers.FillType.Cross,
			9 or 15 or 20 => MileNor.Core.Helpers.FillType.Letter,
			18 or 19 => MileNor.Core.Helpers.FillType.Line,
			_ => MileNor.Core.Helpers.FillType.None,
		};

		/// <summary>
		/// The width is always the full size, and the height is shrunk to three quarters when oval.
		/// For example, center (10,10) with size 4 gives (8,8,4,4), or (8,8.5,4,3) when oval.
		/// </summary>
		public static Rect BoundsFromCenter(Point center, double size, bool oval = false)
		{
			double width = size / 2;
			double height = width;

			if (oval)
				height = size * 0.75 / 2;

			double x = center.X - width;
			double y = center.Y - height;
			return new Rect(x, y, size, height * 2);
		}

		/// <summary>
		/// Text in triangles and ovals is scaled down most (0.45). The default case, which covers
		/// crosses and letters, keeps the most (0.9).
		/// </summary>
		public static double AdjustFontSize(ShapeType shapeType, double playerFontSize, bool oval) => shapeType switch
		{
			ShapeType.Circle => oval ? playerFontSize * 0.45 : playerFontSize * 0.6,
			ShapeType.Square => playerFontSize * 0.6,
			ShapeType.Triangle => playerFontSize * 0.45,
			_ => playerFontSize * 0.9,
		};

		public static LineEnd LineEnd(int end) => end switch
		{
			2 => MileNor.Core.Helpers.LineEnd.Arrow,
			3 => MileNor.Core.Helpers.LineEnd.Block,
			_ => MileNor.Core.Helpers.LineEnd.None,
		};

		public static LineType LineType(int line) => line switch
		{
			1 => MileNor.Core.Helpers.LineType.ConcaveUp,
			2 => MileNor.Core.Helpers.LineType.ConcaveDown,
			3 => MileNor.Core.Helpers.LineType.ZigZag,
			4 => MileNor.Core.Helpers.LineType.Bumpy,
			_ => MileNor.Core.Helpers.LineType.Line,
		};

		public static LineThickness GetLineThickness(int thickness) => thickness switch
		{
			1 => LineThickness.Thin,
			2 => LineThickness.Medium,
			3 => LineThickness.Thick,
			_ => LineThickness.None,
		};
	}
}
