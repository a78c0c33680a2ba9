/*
 * Models a drawn line built from an L record and the P record holding its start. Straight points
 * and arcs are appended to LineSegments by the importer afterwards. Begin and each segment's Point
 * are mapped through the shared transform. EndX, EndY, IsVertical, IsHorizontal and Bounds work
 * from the raw record coordinates instead, and Bounds maps only its final rectangle.
 */
namespace MileNor.Core.PlayMakerPro
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;

	public class Line : Shape
	{
		readonly IList<string> _line;
		readonly IList<string> _beginPoint;
		private Rect _bounds = Rect.Empty;
		public Line(IList<string> line, List<string> beginPoint, Transform transform) : base(transform)
		{
			_line = line;
			_beginPoint = beginPoint;
			Color = int.Parse(_line[13]);
			Thickness = int.Parse(_line[2]);
			// The line is dashed only when field 12, once trimmed, is exactly "11".
			IsDashed = _line[12].Trim()=="11";
			LineEnd = int.Parse(_line[1]);
			BeginX = int.Parse(_beginPoint[1]);
			BeginY = int.Parse(_beginPoint[2]);
			Begin = Transform.Transform(new Point(BeginX, BeginY));
			LineEndPoints = new LineEndPoints(_line, transform);
			LineSegments = new List<LineSegment>();
		}

		public IList<LineSegment> LineSegments { get; private set; }

		public int Color { get; private set; }
		public int Thickness { get; private set; }
		public bool IsDashed { get; private set; }
		public int LineEnd { get; private set; }
		public int BeginX { get; private set; }
		public int BeginY { get; private set; }
		/// <summary>
		/// Last() throws while no segments have been added.
		/// </summary>
		public int EndX { get { return LineSegments.Last().X; } }
		public int EndY { get { return LineSegments.Last().Y; } }

		public Point Begin { get; private set; }

		public Helpers.LineEnd LineType { get { return Helpers.PlayMakerProHelper.LineEnd(LineEnd); } }
		public Helpers.LineThickness LineThickness { get { return Helpers.PlayMakerProHelper.GetLineThickness(Thickness); } }

		public LineEndPoints LineEndPoints { get; private set; }

		/// <summary>
		/// Only a line made of a single straight segment can count as vertical, comparing its raw X
		/// values with a tolerance argument of 10; the same rule applies to IsHorizontal with Y.
		/// </summary>
		public bool IsVertical
		{
			get
			{
				if (LineSegments.Count == 1)
				{
					return LineSegments[0].LineType == Helpers.LineType.Line && BeginX.IsSimilar(LineSegments[0].X, 10);
				}				
				return false;
			}
		}

		public bool IsHorizontal
		{
			get
			{
				if (LineSegments.Count == 1)
				{
					return LineSegments[0].LineType == Helpers.LineType.Line && BeginY.IsSimilar(LineSegments[0].Y, 10);
				}
				return false;
			}
		}

		public Rect Bounds
		{
			get
			{
				// Bounds is computed once, when first read with at least one segment, and the
				// cached value ignores segments added later. For example, a begin of (0,0) with
				// segments (100,50) and (40,200) gives the raw rectangle (0,0)-(100,200) before
				// the transform.
				if (_bounds == Rect.Empty && LineSegments.Count>0)
				{
					var start = new Point(BeginX, BeginY);
					var end = new Point(LineSegments[0].X, LineSegments[0].Y);
					var rect = new Rect(start,end);
					for(var i = 1; i < LineSegments.Count; i++)
					{
						rect = Rect.Union(rect, new Point(LineSegments[i].X, LineSegments[i].Y));
					}
					_bounds = Transform.TransformBounds(rect);
				}
				return _bounds;
			}
		}
	}

	public class LineEndPoints
	{
		/// <summary>
		/// Reads four control points from fields 3 to 10, keeping both the raw values and their
		/// transformed Points in the same order.
		/// </summary>
		internal LineEndPoints(IList<string> line, Transform transform)
		{
			X1 = int.Parse(line[3]);
			Y1 = int.Parse(line[4]);
			X2 = int.Parse(line[5]);
			Y2 = int.Parse(line[6]);
			X3 = int.Parse(line[7]);
			Y3 = int.Parse(line[8]);
			X4 = int.Parse(line[9]);
			Y4 = int.Parse(line[10]);
			Points = new List<Point>
			{
				transform.Transform(new Point(X1,Y1)),
				transform.Transform(new Point(X2,Y2)),
				transform.Transform(new Point(X3,Y3)),
				transform.Transform(new Point(X4,Y4))
			};
		}
		public int X1 { get; private set; }
		public int Y1 { get; private set; }
		public int X2 { get; private set; }
		public int Y2 { get; private set; }
		public int X3 { get; private set; }
		public int Y3 { get; private set; }
		public int X4 { get; private set; }
		public int Y4 { get; private set; }
		public IList<Point> Points { get; private set; }
	}

	/// <summary>
	/// Each segment takes its position from fields 1 and 2 of a P-layout record and its type code
	/// from field 3.
	/// </summary>
	public abstract class LineSegment
	{
		private System.Collections.Generic.List<string> _p;
		protected readonly Transform Transform;
		protected LineSegment(System.Collections.Generic.List<string> p, Transform transform)
		{
			_p = p;
			Transform = transform;
			X = int.Parse(_p[1]);
			Y = int.Parse(_p[2]);
			SegmentType = int.Parse(_p[3]);
			Point = transform.Transform(new Point(X, Y));
		}

		public int X { get; private set; }
		public int Y { get; private set; }
		public Point Point { get; private set; }
		public int SegmentType { get; private set; }
		public Helpers.LineType LineType { get { return Helpers.PlayMakerProHelper.LineType(SegmentType); } }
	}

	public class LinePoint : LineSegment
	{
		public LinePoint(System.Collections.Generic.List<string> p, Transform transform) : base(p, transform)
		{
		}
	}

	public class LineArc : LineSegment
	{
		private System.Collections.Generic.List<string> _a;
		/// <summary>
		/// The arc record supplies only ArcType; the position and segment type come from the
		/// following P record, which is passed to the base.
		/// </summary>
		public LineArc(System.Collections.Generic.List<string> a, System.Collections.Generic.List<string> pArc, Transform transform) : base(pArc, transform)
		{
			_a = a;
			ArcType = int.Parse(_a[1]);
		}

		public int ArcType { get; set; }
	}
}
