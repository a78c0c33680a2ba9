/*
 * Works out from the geometry of a Visio shape where a copied or placed shape should be anchored,
 * and what kind of play-editor item it is. A shape's bounding-box centre becomes its location.
 * GetPosition asks the chain of line helpers for a route start point: leaf open paths are gathered
 * into LinePoints, joined end to end into chains, stripped of short blocking strokes and parallel
 * shading, and reduced to one point by arrows or by the highest or lowest Y. The result is
 * returned as an offset from that start to the centre. COM objects fetched along the way are
 * released as soon as they are read.
 */
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Visio.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Point = System.Windows.Point;

namespace MileNor.Visio.Models
{
    internal partial class VisioShapeHelper
    {
        public Shape Shape { get; set; }
        public string Name { get; private set; }
        
        public double NavOrder { get; private set; }
        public SizePosition SizePos { get; private set; }
        public double Width => SizePos.Width.GetValueOrDefault();
        public double Height => SizePos.Height.GetValueOrDefault();
        public double Angle { get; private set; }

        /// <summary>
        /// Centres the shape's pin before reading size and angle, so SizePos and Angle are taken
        /// with the pin centred. NavOrder comes from a local User.visNavOrder cell when the shape
        /// defines one, falls back to the given order, and otherwise stays 0.
        /// </summary>
        public VisioShapeHelper(Shape shape, int? order = null)
        {
            ShapeHelper.SetCenterCenter(shape);
            Shape = shape;
            Name = shape.Name;
            SizePos = new SizePosition(shape, false);
            Angle = ShapeHelper.GetAngle(shape);
            if (shape.CellExistsU["User.visNavOrder", (short)VisExistsFlags.visExistsLocally] != 0)
            {
                // ResultIU reads the cell in Visio internal units; the cell is released straight
                // away because only its numeric value is kept.
                var cell = shape.Cells["User.visNavOrder"];
                NavOrder = cell.ResultIU;
                Marshal.ReleaseComObject(cell);
            }
            else if (order is not null)
            {
                NavOrder = order.Value;
            }
        }
    }

    internal class PlayEditorShapesItem : IPlayEditorItem
    {
        /// <summary>
        /// Constructs a new Visio Item.
        /// </summary>
        public PlayEditorShapesItem(PlayEditorShapesLibrary library, Shape shape, System.Drawing.Image image)
        {
            // Size and location are captured once here, so later changes to the Visio shape are
            // not reflected in Size or in the centre that GetPosition uses.
            _library = library;
            _shape = shape;
            _image = image;
            var sizepos = new SizePosition(shape, false);
            _size = new System.Drawing.SizeF((float)sizepos.Width.Value, (float)sizepos.Height.Value);
            // The location is the centre of the drawing-coordinate bounding box, which GetPosition
            // later measures its offset against.
            _location = GetLocation(shape);
            // The type is worked out from the shape name and geometry; it depends on _shape, so
            // _shape must be assigned first.
            _type = GetTypeShape();
        }

        #region IItem Implementation

        /// <summary>
        /// Gets the Library that this item belongs to.
        /// </summary>
        IPlayEditorLibrary IPlayEditorItem.Library => _library;

        /// <summary>
        /// Gets the name of this item.
        /// </summary>
        string IPlayEditorItem.Name => _shape.Name;

        /// <summary>
        /// Gets the type of this item.
        /// </summary>
        ItemType IPlayEditorItem.Type => _type;

        /// <summary>
        /// Gets the image of this item.
        /// </summary>
        System.Drawing.Image IPlayEditorItem.Image => _image;

        /// <summary>
        /// Gets the size of this item.
        /// </summary>
        System.Drawing.SizeF IPlayEditorItem.Size => _size;

        bool IPlayEditorItem.CanCopy => _shape != null;
        /// <summary>
        /// Stores the centre of the shape's bounding box at copy time; GetCopyLocation returns
        /// whatever the last copy recorded, or the default point if no copy has happened.
        /// </summary>
        void SetCopyLocation(Shape shape)
        {
            shape.BoundingBox(flags, out double beginX, out double beginY, out double endX, out double endY);
            var x = (float)(endX + beginX) / 2;
            var y = (float)(endY + beginY) / 2;
            _copyLocation = new System.Drawing.PointF(x, y);
        }

        System.Drawing.PointF IPlayEditorItem.GetCopyLocation()
        {
            return _copyLocation;
        }

        IEnumerable<string> IPlayEditorItem.LockedLayers => new List<string>();

        bool IPlayEditorItem.Copy() => CopyInternal();

        /// <summary>
        /// The layer list is ignored, so both overloads copy the whole shape.
        /// </summary>
        bool IPlayEditorItem.Copy(IEnumerable<string> layers) => CopyInternal();

        private bool CopyInternal()
        {
            var canCopy = _shape != null;
            if (canCopy)
            {
                // The copy location is recorded before the copy, so it describes the shape that is
                // being copied.
                SetCopyLocation(_shape);
                ShapeHelper.Copy(_shape);
            }
            return canCopy;
        }

        void IPlayEditorItem.Flip(bool horizontal, bool vertical)
        {
            if (horizontal)
                _shape.FlipHorizontal();
            if (vertical)
                _shape.FlipVertical();
        }

        /// <summary>
        /// Returns the offset from the line's start point to the shape centre, mirrored about the
        /// centre on each flipped axis. For example, with centre (5,5) and start (3,7) and no flip,
        /// the result is (2,-2). With a horizontal flip, x becomes 5+(5-3)=7, so the result is
        /// (-2,-2).
        /// </summary>
        System.Drawing.PointF IPlayEditorItem.GetPosition(bool horizontal, bool vertical, bool drawDown)
        {
            System.Drawing.PointF start;
            Point point;
            // When no usable line start is found, start equals the centre, and the result is (0,0)
            // whatever the flips.
            if (TryGetLineStartPoint(_shape, drawDown, out point))
            {
                start = new System.Drawing.PointF((float)point.X, (float)point.Y);
            }
            else
            {
                start = new System.Drawing.PointF(_location.X, _location.Y);
            }

            var x = start.X;
            var y = start.Y;

            if (horizontal)
            {
                var hdif = _location.X - start.X;
                x = _location.X + hdif;
            }
            if (vertical)
            {
                var vdif = _location.Y - start.Y;
                y = _location.Y + vdif;
            }

            return new System.Drawing.PointF(_location.X - x, _location.Y - y);
        }

        /// <summary>
        ///  Release all resources used by this item.
        /// </summary>
        void IPlayEditorItem.Release()
        {
            if (_shape != null)
            {
                Marshal.ReleaseComObject(_shape);
                _shape = null;
            }
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }

        /// <summary>
        /// Shape items supply no background: the outputs are always null and false, and the method
        /// returns false.
        /// </summary>
        bool IPlayEditorItem.TryGetBackground(string defaultBackground, bool flip, out string backgroundFilename, out bool delete)
        {
            backgroundFilename = null;
            delete = false;
            return false;
        }

        #endregion

        #region Helper Functions

        private static System.Drawing.PointF GetLocation(Shape shape)
        {
            shape.BoundingBox(flags, out double beginX, out double beginY, out double endX, out double endY);
            var x = (endX + beginX) / 2;
            var y = (endY + beginY) / 2;
            return new System.Drawing.PointF((float)x, (float)y);
        }

        private static bool IsSquigglyLine(Shape shape)
        {
            bool result = false;
            var shapes = shape.Shapes;
            if (shapes.Count > 3)
            {
                var points = GetShapePoints(shape);
                if (points.Count > 0)
                {
                    var distances = GetAllDistances(points.ToArray());
                    var maxDistance = distances.Max();
                    result = maxDistance < 0.1;
                }
            }
            Marshal.ReleaseComObject(shapes);
            return result;
        }

        /// <summary>
        /// A chain counts as squiggly when it has more than three segments and each segment spans
        /// less than 0.1 from start to end, as in a zigzag made of many tiny strokes.
        /// </summary>
        private static bool IsSquigglyLine(LinkedList<LinePoints> routeLine)
        {
            bool result = false;
            if (routeLine.Count > 3)
            {
                var distances = routeLine.Select(x => CalculateDistance(x.Start, x.End));
                if (distances.Count() > 0)
                {
                    var maxDistance = distances.Max();
                    result = maxDistance < 0.1;
                }
            }
            return result;
        }

        private static double CalculateDistance(Point p1, Point p2)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Compares every unordered pair once, so n points give n(n-1)/2 distances. For example, 4
        /// points give 6 distances. Null or fewer than two points give an empty list.
        /// </summary>
        private static IEnumerable<double> GetAllDistances(Point[] points)
        {
            var distances = new List<double>();
            if (points is null || points.Length < 2)
                return distances;

            for (int i = 0; i < points.Length - 1; i++)
            {
                for (int j = i + 1; j < points.Length; j++)
                {
                    double distance = CalculateDistance(points[i], points[j]);
                    distances.Add(distance);
                }
            }

            return distances;
        }

        /// <summary>
        /// Collects every open, text-free leaf path under the shape and joins them into chains. It
        /// drops blocking strokes and their parallel copies, then picks one route start from the
        /// chains that remain. It returns false when the shape yields no line segments at all.
        /// </summary>
        private static bool TryGetLineStartPoint(Shape shape, bool top, out Point point)
        {
            bool result = false;
            point = new Point();

            var linePoints = GetLinePoints(shape);
            if (linePoints.Count > 0)
            {
                // remove dashed lines when there are solid lines
                var lines = linePoints.Any(x => !x.IsDashed) ? linePoints.Where(x => !x.IsDashed).ToList() : linePoints.ToList();
                var linkedLines = new List<LinkedList<LinePoints>>();

                // Each pass seeds a chain with the first unused segment. LinkLines then grows that
                // chain at both ends and returns the segments still left over, so the loop ends
                // once every segment belongs to a chain.
                while (lines.Count > 0)
                {
                    var linedLine = new LinkedList<LinePoints>(new[] { lines.First() });
                    lines.RemoveAt(0);
                    lines = LinkLines(linedLine, lines);
                    linkedLines.Add(linedLine);
                }

                linkedLines = CheckAndRemoveBlockLines(linkedLines, top);

                if (TryIdentifyRouteStart(linkedLines, top, out Point start))
                {
                    point = start;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Handles single-segment chains. One whose body touches an end of another non-squiggly
        /// chain marks that end as blocked and is queued for removal. Single segments parallel to a
        /// queued one and of equal width are removed too, so a shaded area drawn as stacked strokes
        /// disappears. The remaining chains are returned in their original order.
        /// </summary>
        private static List<LinkedList<LinePoints>> CheckAndRemoveBlockLines(List<LinkedList<LinePoints>> linkedLines, bool top)
        {
            var with1Pair = linkedLines.Where(x => x.Count == 1).ToList();
            var linesToRemove = new List<LinkedList<LinePoints>>();

            // check if the pair has a linked line.  That lets us know if it is a parallel line, or a shaded area
            foreach (var line in with1Pair)
            {
                foreach (var check in linkedLines.Where(x => !IsSquigglyLine(x)))
                {
                    if (line == check)
                        continue;

                    var start = line.First.Value.Start;
                    var end = line.First.Value.End;

                    // Only chain ends without an arrow and not already linked to a neighbour can
                    // be blocked. The start end is tested before the end end, so at most one end
                    // of each segment is marked per check.
                    if (!check.First.Value.HasArrow)
                    {
                        if(IsPointOnLine(start, end, check.First.Value.Start) && !check.First.Value.BeginLinked)
                        {
                            check.First.Value.SetBeginBlock();
                            linesToRemove.Add(line);
                        }
                        else if(IsPointOnLine(start, end, check.First.Value.End) && !check.First.Value.EndLinked)
                        {
                            check.First.Value.SetEndBlock();
                            linesToRemove.Add(line);
                        }
                    }
                    // The last segment is tested separately only when it differs from the first,
                    // which avoids marking a one-segment chain twice.
                    if (check.Count > 1 && !check.Last.Value.HasArrow)
                    {
                        if(IsPointOnLine(start, end, check.Last.Value.Start) && !check.Last.Value.BeginLinked)
                        {
                            check.Last.Value.SetBeginBlock();
                            linesToRemove.Add(line);
                        }
                        else if(IsPointOnLine(start, end, check.Last.Value.End) && !check.Last.Value.EndLinked)
                        {
                            check.Last.Value.SetEndBlock();
                            linesToRemove.Add(line);
                        }
                    }
                }
            }

            var toRemove = new List<LinkedList<LinePoints>>();

            // now check for parallel lines
            foreach (var line in linesToRemove)
            {
                // parallel lines should have something, somethingwhere to connect to
                foreach (var paired in with1Pair)
                {
                    if (line == paired)
                        continue;

                    // A single segment parallel to a blocking stroke and of equal width is treated
                    // as part of the same shading or block pattern.
                    if (IsParallelLinesOfSameLength(line.First.Value, paired.First.Value))
                    {
                        toRemove.Add(paired);
                    }
                }
            }

            // now final cleanup, remove all singles that don't seem to attach to a proper link
            var linkedLinesToReturn = new List<LinkedList<LinePoints>>();
            foreach(var linkedLine in linkedLines)
            {
                // if two attach to something, they can't be single, or parralel
                if (!linesToRemove.Any(x => x == linkedLine) && !toRemove.Any(x => x == linkedLine))
                {
                    linkedLinesToReturn.Add(linkedLine);
                }
            }
            return linkedLinesToReturn;
        }

        /// <summary>
        /// Angles and widths must each agree within 0.01; the width is taken from each segment's
        /// Size, not from its endpoints.
        /// </summary>
        private static bool IsParallelLinesOfSameLength(LinePoints line1, LinePoints line2)
        {
            bool isParallel = Math.Abs(line1.Angle - line2.Angle) < 0.01;

            double width1 = line1.Size.Width;
            double width2 = line2.Size.Width;
            bool isSameLength = Math.Abs(width1 - width2) < 0.01;
            return isParallel && isSameLength;
        }

        /// <summary>
        /// Uses a tolerance of 0.01 both for the bounding-box test and for the distance to the
        /// line. For example, with start (0,0), end (2,2) and point (1,1.005), the slope is 1,
        /// yOnLine is 1, and the gap of 0.005 passes.
        /// </summary>
        private static bool IsPointOnLine(Point start, Point end, Point point)
        {
            // should handle rounding errors
            var x1 = start.X;
            var y1 = start.Y; 
            var x2 = end.X;
            var y2 = end.Y;
            var x = point.X;
            var y = point.Y;

            // past the end of the line
            if (x < Math.Min(x1, x2) - 0.01 || x > Math.Max(x1, x2) + 0.01 || y < Math.Min(y1, y2) - 0.01 || y > Math.Max(y1, y2) + 0.01)
            {
                return false;
            }

            // line is vertical
            if (Math.Abs(x2 - x1) < 0.01)
            {
                return Math.Abs(x - x1) < 0.01;
            }

            // for each x calculate the y based on start/end lines 
            double slope = (y2 - y1) / (x2 - x1);
            double yOnLine = y1 + slope * (x - x1);
            return Math.Abs(y - yOnLine) < 0.01;
        }

        /// <summary>
        /// A single chain is resolved on its own. With several chains, squiggly ones are skipped
        /// and each remaining start is collected. The start with the greatest Y wins when top is
        /// set, and the smallest Y wins otherwise. An empty list returns false.
        /// </summary>
        private static bool TryIdentifyRouteStart(List<LinkedList<LinePoints>> linkedLines, bool top, out Point start)
        {
            bool result = false;
            start = new Point();

            if (linkedLines.Count == 1)
            {
                result = TryIdentifyRouteStart(linkedLines[0], top, out start);
            }
            else
            {
                var starts = new List<Point>();

                foreach (var linkedLine in linkedLines)
                {
                    // these no longer add to the complexity
                    if(!IsSquigglyLine(linkedLine))
                    {
                        if (TryIdentifyRouteStart(linkedLine, top, out var startPoint))
                        {
                            starts.Add(startPoint);
                        }
                    }
                }

                result = starts.Count > 0;
                if (result)
                {
                    start = top ? starts.OrderByDescending(x => x.Y).First() : starts.OrderBy(x => x.Y).First();
                }
            }

            return result;
        }

        /// <summary>
        /// Chooses a chain's start in this order: arrows at both ends; a single segment with an
        /// arrow; an arrow at one end only; and otherwise the extreme Y among the end segments. An
        /// arrow at one end makes the far, unlinked end of the other segment the start.
        /// </summary>
        private static bool TryIdentifyRouteStart(LinkedList<LinePoints> routeLine, bool top, out Point start)
        {
            bool result = false;
            start = new Point();

            // only 1 is a 1D shape - no need to handle that
            if (routeLine.Count > 0)
            {
                result = true;  // we know it's a 1D shape *at least

                var first = routeLine.First();
                var last = routeLine.Last();

                // check arrows first
                if (routeLine.Count > 1 && first.HasArrow && last.HasArrow)
                {
                    // if two ends have arrows, use them as a guide
                    var points = routeLine.Select(x => x.GetPathPoint(top));
                    // With arrows at both ends, the candidates are each segment's path point for
                    // this direction, and the candidate with the extreme Y wins.
                    start = top ? points.OrderByDescending(x => x.Y).First() : points.OrderBy(x => x.Y).First();
                }
                else if (routeLine.Count == 1 && first.HasArrow)
                {
                    // A begin arrow marks the start point as the arrowhead, so the route starts at
                    // the other end. An end arrow alone leaves the route at Start.
                    start = first.BeginArrow ? first.End : first.Start;
                }
                else if (routeLine.Count == 1 && last.HasArrow)
                {
                    start = last.BeginArrow ? last.End : last.Start;
                }
                else if (first.HasArrow && !last.HasArrow)
                {
                    // The unlinked end of the arrow-free last segment is used: if its beginning is
                    // linked to a neighbour, the free end is End.
                    start = last.BeginLinked ? last.End : last.Start;
                }
                else if (last.HasArrow && !first.HasArrow)
                {
                    start = first.BeginLinked ? first.End : first.Start;
                }
                else
                {
                    // at this point, we would need to calculate the complex point
                    Point firstStart = GetStartPoint(first.Start, first.End, top);
                    Point lastStart = GetStartPoint(last.Start, last.End, top);
                    start = GetStartPoint(firstStart, lastStart, top);
                }
            }
            return result;
        }

        /// <summary>
        /// Grows the chain forward from its first node by repeatedly appending any remaining
        /// segment with an end near the current tail. It then grows the chain backward from the
        /// head with AddFirst. Matched segments are linked to their neighbour and removed from
        /// toProcess, and the same list is returned with only the unmatched segments left.
        /// </summary>
        private static List<LinePoints> LinkLines(LinkedList<LinePoints> lineToLink, List<LinePoints> toProcess)
        {
            var nodeToLink = lineToLink.First;
            while (true)
            {
                var next = toProcess.FirstOrDefault(x => nodeToLink.Value.IsNear(x.Start) || nodeToLink.Value.IsNear(x.End));
                if (next != null)
                {
                    nodeToLink.Value.Link(next);
                    nodeToLink = lineToLink.AddLast(next);
                    toProcess.Remove(next);
                }
                else
                {
                    break;
                }
            }
            // The backward pass restarts at the head because the forward pass has moved nodeToLink
            // to the tail.
            nodeToLink = lineToLink.First;
            while (true)
            {
                var next = toProcess.FirstOrDefault(x => nodeToLink.Value.IsNear(x.Start) || nodeToLink.Value.IsNear(x.End));
                if (next != null)
                {
                    nodeToLink.Value.Link(next);
                    nodeToLink = lineToLink.AddFirst(next);
                    toProcess.Remove(next);
                }
                else
                {
                    break;
                }
            }
            return toProcess;
        }

        /// <summary>
        /// Walks a group recursively and returns the start point chosen from its leaf lines, in
        /// page coordinates. Once any solid line is found, the flag to ignore dotted lines passes
        /// down to every level, and a squiggly group is skipped entirely under that flag. Each
        /// child's point is merged with GetStartPoint, keeping the higher Y for top or the lower Y
        /// otherwise.
        /// </summary>
        private static bool TryGetLineStartPoint(Shape shape, bool top, out Point point, bool ignoreDottedLines = false)
        {
            bool result = false;
            point = new Point();
            if (shape != null)
            {
                var shapes = shape.Shapes;
                if (shapes.Count > 0)
                {
                    bool isSquiggly = IsSquigglyLine(shape);
                    if (!ignoreDottedLines)
                    {
                        var hasSolid = shapes.CheckForSolidLines();
                        if (hasSolid)
                            ignoreDottedLines = true;
                    }
                    if (!(isSquiggly && ignoreDottedLines))
                    {
                        var start = new System.Windows.Point(float.MaxValue, float.MaxValue);
                        for (int i = 1; i <= shapes.Count; i++)
                        {
                            Shape child = shapes[i];
                            var childShapes = child.Shapes;
                            if (childShapes.Count > 0)
                            {
                                if (TryGetLineStartPoint(child, top, out Point childPoint, ignoreDottedLines))
                                {
                                    result = true;
                                    start = GetStartPoint(childPoint, start, top);
                                }
                            }
                            else
                            {
                                if (TryGetStartPoint(child, top, ignoreDottedLines, out Point childPoint))
                                {
                                    result = true;
                                    start = GetStartPoint(childPoint, start, top);
                                }
                            }
                            // Child COM objects are released after each iteration, whether or not
                            // they contributed a point.
                            Marshal.ReleaseComObject(childShapes);
                            Marshal.ReleaseComObject(child);
                        }
                        if (result)
                        {
                            point = start;
                        }
                    }
                }
                else
                {
                    // A shape with no children is treated as a single line, and here dotted lines
                    // are never ignored.
                    result = TryGetStartPoint(shape, top, false, out point);
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the point with the greater Y when top is set and the smaller Y otherwise. Equal Y
        /// values return point2.
        /// </summary>
        private static Point GetStartPoint(Point point1, Point point2, bool top)
        {
            if (top)
            {
                return point1.Y > point2.Y ? point1 : point2;
            }
            else
            {
                return point1.Y < point2.Y ? point1 : point2;
            }
        }

        /// <summary>
        /// A path is closed only when its first and last points are exactly equal, so a gap of any
        /// size counts as open. A single point is never closed.
        /// </summary>
        private static bool IsClosed(List<Point> points)
        {
            bool result = false;
            if(points.Count > 1)
            {
                var first = points.First();
                var last = points.Last();
                result = first == last;
            }
            return result;
        }

        /// <summary>
        /// Flattens a shape tree into line segments. Group children are visited depth-first, and
        /// each leaf becomes a segment only if it has no text and an open path of at least two
        /// points. Filled or closed outlines and labels are therefore excluded.
        /// </summary>
        private static List<LinePoints> GetLinePoints(Shape shape)
        {
            var list = new List<LinePoints>();
            var shapes = shape.Shapes;
            if (shapes.Count > 0)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var child = shapes[i];
                    list.AddRange(GetLinePoints(child));
                    Marshal.ReleaseComObject(child);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(shape.Text))
                {
                    var points = GetShapePoints(shape);
                    if (points.Count > 1 && !IsClosed(points))
                    {
                        var lineStyle = shape.GetLineStyle();
                        // Line styles from 2 through 23 are treated as dashed; style 1 and any
                        // value of 24 or more count as solid.
                        var dashed = lineStyle > 1 && lineStyle < 24;
                        var beginArrow = shape.TryGetBeginArrowType(out var _);
                        var endArrow = shape.TryGetEndArrowType( out var _);
                        list.Add(new LinePoints(shape, points, dashed, beginArrow, endArrow));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The output is always null and the result is always false; the values read inside the
        /// block are not used.
        /// </summary>
        private static bool TryGetLinePoints(Shape shape, out LinePoints points)
        {
            bool result = false;
            points = null;
            if (string.IsNullOrEmpty(shape.Text))
            {
                var shapePoints = GetShapePoints(shape);
                if (shapePoints.Count > 1 && !IsClosed(shapePoints))
                {
                    var isDashed = shape.GetLineStyle() > 1;
                    var beginArrow = shape.TryGetBeginArrowType(out var _);
                    var endArrow = shape.TryGetEndArrowType(out var _);
                    var start = shapePoints.First();
                    var end = shapePoints.Last();
                }
            }
            return result;
        }

        /// <summary>
        /// Gives a leaf shape's start point converted to page coordinates. A begin arrow puts the
        /// start at the path's last point, an end arrow at its first point, and without arrows the
        /// endpoint with the higher or lower Y is used. When dashed lines are ignored, only line
        /// style 1 is processed.
        /// </summary>
        private static bool TryGetStartPoint(Shape shape, bool top, bool ignoreDashLine, out Point point)
        {
            point = new Point();
            bool result = false;
            if (string.IsNullOrEmpty(shape.Text))
            {
                bool process = true;
                if(ignoreDashLine)
                {
                    process = shape.GetLineStyle() == 1;
                }
                if (process)
                {
                    var points = GetShapePoints(shape);
                    if (points.Count > 0 && !IsClosed(points))
                    {
                        result = true;
                        var start = points.First();
                        if (points.Count == 1)
                        {
                            point = start;
                        }
                        else
                        {
                            var end = points.Last();
                            // arrows predominate linked
                            var beginArrow = shape.TryGetBeginArrowType(out var _);
                            var endArrow = shape.TryGetEndArrowType(out var _);
                            if (beginArrow)
                            {
                                point = end;
                            }
                            else if (endArrow)
                            {
                                point = start;
                            }
                            else
                            {
                                point = GetStartPoint(start, end, top);
                            }
                        }
                        // Path points are in the shape's local coordinates, so the chosen point is
                        // mapped to the page before it is compared with points from other shapes.
                        shape.XYToPage(point.X, point.Y, out double x, out double y);
                        point = new Point(x, y);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Joins the points of every local path in order, so a shape with several paths yields one
        /// list. In that case its first and last points may come from different paths.
        /// </summary>
        private static List<Point> GetShapePoints(Shape shape)
        {
            var points = new List<Point>();
            if (shape != null)
            {
                var paths = shape.PathsLocal;
                if (paths != null)
                {
                    for (int i = 1; i <= paths.Count; i++)
                    {
                        IVPath path = paths[i];
                        points.AddRange(GetPointsFromPath(path));
                        Marshal.ReleaseComObject(path);
                    }
                    Marshal.ReleaseComObject(paths);
                }
            }
            return points;
        }

        private static List<Point> GetPointsFromPath(IVPath path)
        {
            var points = new List<Point>();
            // Flattens curves to within 0.001 and returns a flat array that alternates x and y,
            // which is read in pairs below. For example, [1,2,3,4] becomes (1,2) and (3,4).
            path.Points(0.001, out Array pointsVisio);
            var pointsArray = pointsVisio as double[];
            if (pointsArray != null)
            {
                for (int i = 0; i < pointsArray.Length; i += 2)
                {
                    double x = pointsArray[i];
                    double y = pointsArray[i + 1];
                    points.Add(new Point(x, y));
                }
            }
            return points;
        }

        /// <summary>
        /// Names starting with SHADE or HEAD are parsed word by word after the first word. The last
        /// recognised direction wins, and unrecognised words leave the type unchanged. For example,
        /// "Shade L Top" gives ShadeTop, while "Head xyz" stays Line. Other 1-D shapes are lines,
        /// and 2-D shapes become Shape only when their path is closed.
        /// </summary>
        internal ItemType GetTypeShape()
        {
            var result = ItemType.Line;
            var name = _shape.Name.ToUpper();
            if (name.StartsWith("SHADE") || name.StartsWith("HEAD"))
            {
                var values = _shape.Name.Split(' ');
                if (values.Length > 1)
                {
                    for (int i = 1; i < values.Length; i++)
                    {
                        switch (values[i].ToUpper())
                        {
                            case "LEFT":
                            case "L":
                            case "LT":
                                result = ItemType.ShadeLeft;
                                break;
                            case "RIGHT":
                            case "R":
                            case "RT":
                                result = ItemType.ShadeRight;
                                break;
                            case "TOP":
                            case "T":
                                result = ItemType.ShadeTop;
                                break;
                            case "BOTTOM":
                            case "B":
                                result = ItemType.ShadeBottom;
                                break;
                            case "CENTER":
                            case "UP":
                            case "C":
                                result = ItemType.ShadeCenter;
                                break;
                        }
                    }
                }
            }
            else if(_shape.OneD != 0)
            {
                result = ItemType.Line;
            }
            else
            {
                var points = GetShapePoints(_shape);
                if (points.Count > 1)
                {
                    var first = points.First();
                    var last = points.Last();
                    if(first == last)
                    {
                        result = ItemType.Shape;
                    }
                }
            }
            return result;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Bounding boxes are measured in drawing coordinates and cover the shape's extents,
        /// leaving out non-printing shapes.
        /// </summary>
        private static readonly short flags = (short)(VisBoundingBoxArgs.visBBoxExtents | VisBoundingBoxArgs.visBBoxDrawingCoords | VisBoundingBoxArgs.visBBoxNoNonPrint);

        private PlayEditorShapesLibrary _library;
        private Shape _shape;
        private ItemType _type;
        private System.Drawing.Image _image;
        private System.Drawing.SizeF _size;
        private System.Drawing.PointF _location;
        private System.Drawing.PointF _copyLocation;

        #endregion
    }
}
