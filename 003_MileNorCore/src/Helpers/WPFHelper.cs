/*
 * Static helpers for WPF layout and geometry: placing a UI element on a Canvas as a rectangle and
 * finding its center, measuring text either through a WPF TextBlock layout pass or through GDI+
 * string measurement, and working with PathGeometry point sequences. ReversePath walks figures and
 * segments from last to first, pairing each segment's reversed control points with the end point
 * of the segment drawn before it, so the rebuilt path runs the other way. GetLastPoints lists each
 * figure's start point followed by the end points of its segments in drawing order. Two static
 * fields are shared across calls: an unbounded measuring size and a GDI+ Graphics made from a 1×1
 * bitmap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MileNor.Core.Helpers
{
    public static class WPFHelper
    {
        /// <summary>
        /// Unbounded measure constraint, so a TextBlock reports the size its content wants rather
        /// than one limited by available space.
        /// </summary>
        static Size maxSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
        /// <summary>
        /// Shared GDI+ surface for GetSizeForTextGDI; the 1×1 bitmap only gives MeasureString a
        /// Graphics context, and one static instance serves every call.
        /// </summary>
        static System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1));

        /// <summary>
        /// Multiplied with FontFamily.LineSpacing and the font size when GetSizeForTextWPF is asked
        /// to add line height.
        /// </summary>
        private const double EmToPx = 0.083645834169792;
        /// <summary>
        /// Builds the rectangle from the Canvas.Left and Canvas.Top attached values. A TextBlock is
        /// measured because its size comes from its text; any other element's Width and Height are
        /// read as they are, so they must be set explicitly, unlike Top and Left, which fall back
        /// to 0.
        /// </summary>
        public static System.Windows.Rect GetBoundingBox(UIElement uiElement)
        {
            double top = (double)uiElement.GetValue(Canvas.TopProperty);
            double left = (double)uiElement.GetValue(Canvas.LeftProperty);
            double width;
            double height;

            if (uiElement is TextBlock)
            {
                Size maxSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
                // Measure fills DesiredSize; reading it before any Measure call gives 0×0.
                uiElement.Measure(maxSize);

                width = uiElement.DesiredSize.Width;
                height = uiElement.DesiredSize.Height;
            }
            else
            {
                width = (double)uiElement.GetValue(FrameworkElement.WidthProperty);
                height = (double)uiElement.GetValue(FrameworkElement.HeightProperty);
            }

            // Canvas.Top and Left are NaN when never set; double.Equals treats NaN as equal to NaN
            // (unlike ==), so this test catches it and the element is placed at 0.
            if (top.Equals(double.NaN))
                top = 0;

            if (left.Equals(double.NaN))
                left = 0;

            return new System.Windows.Rect(left, top, width, height);
        }
        /// <summary>
        /// Midpoint of the rectangle, e.g. Left 10, Right 30, Top 0, Bottom 20 gives (20, 10).
        /// </summary>
        public static Point CenterFromBounds(System.Windows.Rect boundingBox)
        {
            double x = (boundingBox.Left + boundingBox.Right) / 2;
            double y = (boundingBox.Top + boundingBox.Bottom) / 2;

            return new Point(x, y);
        }
        /// <summary>
        /// Forwards name, size and bold from a GDI+ font, with italics and line height left off;
        /// the size goes to WPF's FontSize as-is, whatever unit the Font was created in.
        /// </summary>
        public static Size GetSizeForTextWPF(string text, System.Drawing.Font font)
        {
            return GetSizeForTextWPF(text, font.Name, font.Size, font.Bold);
        }
        /// <summary>
        /// Builds a throwaway TextBlock with the requested family, size, weight and style and runs
        /// a layout measure against the unbounded size; the block is never added to a visual tree.
        /// </summary>
        public static Size GetSizeForTextWPF(string text, string fontname, double size, bool bold, bool italic = false, bool lineHeight = false)
        {
            FontFamily fontFamily = new FontFamily(fontname);

            var textblock = new TextBlock(new Run(text))
            { FontFamily = fontFamily, FontSize = size, FontWeight = bold ? FontWeights.Bold : FontWeights.Normal, FontStyle = italic ? FontStyles.Italic : FontStyles.Normal };
            textblock.Measure(maxSize);

            // Example: a family with LineSpacing 1.2 at size 12 adds 1.2 × EmToPx × 12 to the
            // measured height.
            if (lineHeight)
            {
                //convert lineheight from point into pixel and add it to the desired size
                return new Size(textblock.DesiredSize.Width, textblock.DesiredSize.Height + fontFamily.LineSpacing * EmToPx * size);
            }
            else
            {
                return new Size(textblock.DesiredSize.Width, textblock.DesiredSize.Height);
            }

        }


        /// <summary>
        /// GDI+ counterpart: the Font is created in pixel units, so size is a pixel value, and bold
        /// and italic are OR-ed into one style so both can apply together.
        /// </summary>
        public static Size GetSizeForTextGDI(string text, string fontname, float size, bool bold, bool italic = false, bool lineHeight = false)
        {
            System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
            if (bold) fontStyle |= System.Drawing.FontStyle.Bold;
            if (italic) fontStyle |= System.Drawing.FontStyle.Italic;
            var font = new System.Drawing.Font(fontname, size, fontStyle, System.Drawing.GraphicsUnit.Pixel);


            // Measures on the shared Graphics, so the result does not depend on any visible
            // surface.
            System.Drawing.SizeF stringSize = gfx.MeasureString(text, font);

            return new Size(stringSize.Width, stringSize.Height);


        }

        /// <summary>
        /// First pass records, for each segment in reverse order, an entry of its type and its
        /// control points reversed; the entry's end point is appended only when the next visited
        /// segment (the previous one in drawing order) or the figure's StartPoint supplies it.
        /// Example: start A, Line to B, Bezier (C1, C2, D) gives start D, Bezier (C2, C1, B), Line
        /// to A.
        /// </summary>
        public static PathGeometry ReversePath(PathGeometry geometry)
        {

            // Entries in the order the reversed path draws them; the Type key selects which
            // segment class the second pass rebuilds.
            List<KeyValuePair<Type, List<Point>>> segmentPoints = new();



            //reverse directions

            Point? currentpoint = null;
            for (int outerFigureCounter = geometry.Figures.Count - 1; outerFigureCounter >= 0; outerFigureCounter--)
            {

                PathFigure figure = geometry.Figures[outerFigureCounter];
                for (int segmentCounter = figure.Segments.Count - 1; segmentCounter >= 0; segmentCounter--)
                {
                    PathSegment segment = figure.Segments[segmentCounter];
                    if (segment is ArcSegment)
                    {

                        ArcSegment arc = segment as ArcSegment;



                        // An earlier entry still lacks its end point, and this segment's end point
                        // is exactly where that reversed piece must stop.
                        if (currentpoint is not null)
                        {
                            var list = segmentPoints.Last().Value;
                            list.Add(arc.Point);
                        }
                        else
                        {
                            // The first end point visited, the end of the last segment of the last
                            // figure, becomes the start point of the reversed figure.
                            currentpoint = arc.Point;
                        }


                        List<Point> pList = new List<Point>();
                        segmentPoints.Add(new(typeof(ArcSegment), pList));

                    }
                    else if (segment is BezierSegment)
                    {
                        BezierSegment b = segment as BezierSegment;

                        if (currentpoint is not null)
                        {
                            var list = segmentPoints.Last().Value;
                            list.Add(b.Point3);
                        }
                        else
                        {
                            currentpoint = b.Point3;
                        }


                        // Control points swap order: the reversed cubic runs Point2 then Point1,
                        // and its end point is appended later.
                        List<Point> pList = new() { b.Point2, b.Point1 };
                        segmentPoints.Add(new(typeof(BezierSegment), pList));
                    }
                    else if (segment is LineSegment)
                    {
                        LineSegment l = segment as LineSegment;

                        if (currentpoint is not null)
                        {
                            var list = segmentPoints.Last().Value;
                            list.Add(l.Point);
                        }
                        else
                        {
                            currentpoint = l.Point;
                        }


                        List<Point> pList = new List<Point>();
                        segmentPoints.Add(new(typeof(LineSegment), pList));


                    }
                    else if (segment is PolyBezierSegment)
                    {
                        PolyBezierSegment pbs = segment as PolyBezierSegment;

                        // The head of the reversed list is the original end point and is handed
                        // off like a single segment's end; the rest lead the entry. Example:
                        // points P1, P2, P3 drawn from S hand off P3 and give the entry P2, P1,
                        // then S.
                        var p = pbs.Points.Reverse().ToList();
                        var first = p.First();
                        p.Remove(first);

                        if (currentpoint is not null)
                        {
                            var list = segmentPoints.Last().Value;
                            list.Add(first);
                        }
                        else
                        {
                            currentpoint = first;
                        }


                        List<Point> pList = new List<Point>();
                        pList.AddRange(p);
                        segmentPoints.Add(new(typeof(PolyBezierSegment), pList));

                    }
                    else if (segment is PolyLineSegment)
                    {

                        List<Point> pList = new List<Point>();

                        PolyLineSegment pls = segment as PolyLineSegment;

                        var p = pls.Points.Reverse().ToList();
                        var first = p.First();
                        p.Remove(first);

                        if (currentpoint is not null)
                        {
                            var list = segmentPoints.Last().Value;
                            list.Add(first);
                        }
                        else
                        {
                            currentpoint = first;
                        }


                        pList = new List<Point>();
                        pList.AddRange(p);
                        segmentPoints.Add(new(typeof(PolyLineSegment), pList));
                    }
                    else if (segment is PolyQuadraticBezierSegment)
                    {

                        PolyQuadraticBezierSegment pqbs = segment as PolyQuadraticBezierSegment;


                        var p = pqbs.Points.Reverse().ToList();
                        var first = p.First();
                        p.Remove(first);

                        if (currentpoint is not null)
                        {
                            var list = segmentPoints.Last().Value;
                            list.Add(first);
                        }
                        else
                        {
                            currentpoint = first;
                        }



                        List<Point> pList = new List<Point>();
                        pList.AddRange(p);
                        segmentPoints.Add(new(typeof(PolyQuadraticBezierSegment), pList));

                    }
                    else if (segment is QuadraticBezierSegment)
                    {
                        QuadraticBezierSegment q = segment as QuadraticBezierSegment;

                        if (currentpoint is not null)
                        {
                            var list = segmentPoints.Last().Value;
                            list.Add(q.Point2);
                        }
                        else
                        {
                            currentpoint = q.Point2;
                        }


                        // The single control point stays as it is; only the end point changes.
                        List<Point> pList = new() { q.Point1 };
                        segmentPoints.Add(new(typeof(QuadraticBezierSegment), pList));


                    }

                }

                // The figure's StartPoint is where the reversed figure's last piece ends, so it
                // goes into the entry added most recently.
                var lastList = segmentPoints.Last().Value;
                lastList.Add(figure.StartPoint);

            }

            List<PathSegment> reversedPathSegments = new();



            foreach (var pathType in segmentPoints)
            {
                PathSegment reversedSegment = null;
                if (pathType.Key == typeof(ArcSegment))
                {

                }
                else if (pathType.Key == typeof(BezierSegment))
                {
                    // The entry holds Point2, Point1 and the appended end point in the order the
                    // constructor takes them; true marks the segment as stroked.
                    reversedSegment = new BezierSegment(pathType.Value[0], pathType.Value[1], pathType.Value[2], true);
                }
                else if (pathType.Key == typeof(LineSegment))
                {
                    reversedSegment = new LineSegment(pathType.Value[0], true);
                }
                else if (pathType.Key == typeof(PolyBezierSegment))
                {
                    reversedSegment = new PolyBezierSegment(pathType.Value, true);
                }
                else if (pathType.Key == typeof(PolyLineSegment))
                {
                    reversedSegment = new PolyLineSegment(pathType.Value, true);
                }
                else if (pathType.Key == typeof(PolyQuadraticBezierSegment))
                {
                    reversedSegment = new PolyQuadraticBezierSegment(pathType.Value, true);
                }
                else if (pathType.Key == typeof(QuadraticBezierSegment))
                {
                    reversedSegment = new QuadraticBezierSegment(pathType.Value[0], pathType.Value[1], true);
                }

                if (reversedSegment is not null)
                {
                    reversedPathSegments.Add(reversedSegment);
                }

            }
            // All rebuilt segments go into one figure that starts at the first end point seen;
            // false leaves it open whatever the source figures were. currentpoint is set only once
            // a segment has been visited, so the geometry needs at least one.
            var ff = new PathFigure(currentpoint.Value, reversedPathSegments, false);

            var reversedGeometry = new PathGeometry(new List<PathFigure>() { ff });

            return reversedGeometry;
        }

        /// <summary>
        /// Gets all last points of segments used for sett the current point
        /// </summary>
        /// <param name="pathGeometry"></param>
        /// <returns></returns>
        public static IEnumerable<Point> GetLastPoints(PathGeometry pathGeometry)
        {
            List<Point> returnList = new();
            foreach (var figure in pathGeometry.Figures)
            {

                returnList.Add(figure.StartPoint);

                // StartPoint first, then each segment's end points, so the list follows the
                // current point in drawing order.
                foreach (var segment in figure.Segments)
                {
                    returnList.AddRange(GetLastPoints(segment));
                }
            }

            return returnList;
        }

        /// <summary>
        /// Returns each point a segment moves the current point to, in order; control points are
        /// left out.
        /// </summary>
        private static IEnumerable<Point> GetLastPoints(PathSegment segment)
        {
            List<Point> returnList = new();



            if (segment is ArcSegment)
            {
                ArcSegment arc = segment as ArcSegment;
                returnList.Add(arc.Point);


            }
            else if (segment is BezierSegment)
            {
                BezierSegment b = segment as BezierSegment;
                returnList.Add(b.Point3);


            }
            else if (segment is LineSegment)
            {
                LineSegment l = segment as LineSegment;
                returnList.Add(l.Point);


            }
            else if (segment is PolyBezierSegment)
            {
                PolyBezierSegment pbs = segment as PolyBezierSegment;


                // Cubic pieces take three points each with the end point third: 7 points give 7 /
                // 3 = 2 pieces at indices 2 and 5, and the leftover point is ignored.
                int splitCountpbs = pbs.Points.Count / 3;
                for (int i = 0; i < splitCountpbs; i++)
                {
                    returnList.Add(pbs.Points[i * 3 + 2]);
                }

            }
            else if (segment is PolyLineSegment)
            {
                PolyLineSegment pls = segment as PolyLineSegment;
                // Every polyline point is a vertex the current point passes through.
                returnList.AddRange(pls.Points);

            }
            else if (segment is PolyQuadraticBezierSegment)
            {

                PolyQuadraticBezierSegment pqbs = segment as PolyQuadraticBezierSegment;

                // Quadratic pieces are control and end pairs, so the end points sit at indices 1,
                // 3, 5 and so on.
                int splitCountpqbs = pqbs.Points.Count / 2;
                for (int i = 0; i < splitCountpqbs; i++)
                {
                    returnList.Add(pqbs.Points[i * 2 + 1]);
                }



            }
            else if (segment is QuadraticBezierSegment)
            {
                QuadraticBezierSegment q = segment as QuadraticBezierSegment;
                returnList.Add(q.Point2);

            }

            return returnList;
        }
    }
}
