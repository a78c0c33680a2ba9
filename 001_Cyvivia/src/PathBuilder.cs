/*
 * Converts a GDI+ GraphicsPath into a WPF Path by walking its points and type bytes. A start point
 * opens a new PathFigure, a line point adds a line segment, and a Bezier point consumes three
 * points for one cubic segment. The 0x80 flag closes the current figure. The fill mode carries
 * over as EvenOdd for Alternate and Nonzero for anything else.
 */
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

internal class PathBuilder
{
	/// <summary>
	/// An empty path yields a Path with no data. The loop expects the first point to be a start
	/// point, since segments stays null until one is seen.
	/// </summary>
	public static Path ConvertPath(GraphicsPath graphicsPath)
	{
		PathSegmentCollection segments = null;
		PathFigure figure = null;
		bool closeWithLine = false;
		PathFigureCollection figures = new PathFigureCollection();
		if (graphicsPath.PointCount == 0)
		{
			return new Path();
		}
		System.Drawing.PointF[] pathPoints = graphicsPath.PathPoints;
		byte[] pathTypes = graphicsPath.PathTypes;
		var firstPoint = new System.Windows.Point(pathPoints[0].X, pathPoints[0].Y);
		for (int i = 0; i < graphicsPath.PointCount; i++)
		{
			System.Drawing.PointF pathPoint = pathPoints[i];
			int pointType = pathTypes[i];
			var point = new System.Windows.Point(pathPoint.X, pathPoint.Y);
			switch (pointType & TransformReader.PathFlags.TypeMask)
			{
				case 0:
					if (figure != null)
					{
						figure.Segments = segments;
						figure.IsClosed |= closeWithLine;
						figures.Add(figure);
					}
					figure = new PathFigure();
					figure.StartPoint = point;
					segments = new PathSegmentCollection();
					closeWithLine = false;
					break;
				case 1:
					segments.Add(new LineSegment(point, isStroked: true));
					if (closeWithLine)
					{
						segments.Add(new LineSegment(firstPoint, isStroked: true));
					}
					break;
				// This point and the next two become the control points and end point, and the
				// loop then skips past them. A close flag on the end point sets closeWithLine;
				// after that, each later line point in the figure also adds a line back to
				// firstPoint, the path's first point.
				case 3:
					segments.Add(new System.Windows.Media.BezierSegment(point, new System.Windows.Point(pathPoints[i + 1].X, pathPoints[i + 1].Y), new System.Windows.Point(pathPoints[i + 2].X, pathPoints[i + 2].Y), isStroked: true));
					if ((pathTypes[i + 2] & 0x80) != 0)
					{
						closeWithLine = true;
					}
					i += 2;
					break;
			}
			if ((pointType & 0x80) != 0)
			{
				figure.IsClosed = true;
			}
		}
		// Closes the last figure when the path's final point carries the close flag.
		if (graphicsPath.PointCount > 0 && !figure.IsClosed && (pathTypes[graphicsPath.PointCount - 1] & 0x80) != 0)
		{
			figure.IsClosed = true;
		}
		if (segments != null)
		{
			figure.Segments = segments;
			figures.Add(figure);
		}
		var pathGeometry = new PathGeometry(figures);
		if (graphicsPath.FillMode == System.Drawing.Drawing2D.FillMode.Alternate)
		{
			pathGeometry.FillRule = FillRule.EvenOdd;
		}
		else
		{
			pathGeometry.FillRule = FillRule.Nonzero;
		}
		return new Path
		{
			Data = pathGeometry
		};
	}
}
