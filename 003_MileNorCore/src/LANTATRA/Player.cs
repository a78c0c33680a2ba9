/*
 * Turns one player's drawing, a WPF Canvas of shapes, paths and text, into a player model with
 * at-snap and pre-snap render details. PlayerSvg walks the canvas children, reading ellipses,
 * rectangles and text as the player marker and jersey. It classes unfilled paths as routes,
 * coverage or pre-snap motion, while filled paths become end markers that decorate a route.
 * RouteSvg wraps a route path, measures its depth in yards against a given Y, and keeps a
 * transformed copy once ApplyTransform is called. BlockLineSvg holds the two points of a block
 * marker and is transformed together with its route.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MileNor.Integrations.Core.Interfaces;
using System.Windows.Media;
using System.Windows.Shapes;

using MileNor.Core.Helpers;
using MileNor.Core.Models;

using Cyvivia.Utility.ReaderSvg;

using TextBlock = System.Windows.Controls.TextBlock;
using Canvas = System.Windows.Controls.Canvas;

namespace MileNor.Core.LANTATRA {
  public class PlayerSvg : Models.Player {
    private readonly Canvas playerCanvas;
    /// <summary>
    /// Path and ellipse strokes are compared against these exact colors; any other shade, or a
    /// brush that is not solid, matches none of them.
    /// </summary>
    private readonly Color motionColor = Color.FromRgb(120,120,120);
    private readonly Color coverageColor = Colors.Black;
    private readonly Color defenderPathColor = Color.FromRgb(0,140,255);

    public PlayerSvg(Canvas playerCanvas) {
      this.playerCanvas = playerCanvas;
      this.Initialize();
    }

    /// <summary>
    /// The result depends on child order. routeEnd and block persist across iterations, so a filled
    /// end marker seen before its route is attached when that route is built, and one seen after is
    /// attached to the latest route. With no ellipse or rectangle the player stays Shape Text and
    /// Position Defense.
    /// </summary>
    private void Initialize() {
      Rect? atshape = null;
      Rect? atjersey = null;

      RouteSvg route = null;
      Models.RouteEnd routeEnd = Models.RouteEnd.None;
      BlockLineSvg block = null;

      Rect? pre_smotion = null;
      RouteSvg motion = null;

      this.Shape = Models.ShapeType.Text;
      this.Position = Models.PositionType.Defense;

      // count how many ellipses in the Canvas
      int ecount = 0;
      foreach(UIElement el in playerCanvas.Children) {
        if(el is Ellipse){ecount++;}
      }

      // iterate over the PlayerCanvas children
      foreach(UIElement c in playerCanvas.Children) {
        if(c is Path) {
          Path path = c as Path;

          // Zero-length curves are dropped entirely; a surviving path is normalized before its
          // fill is checked.
          if(this.CanRender(path)) {
            path = this.FixPath(path);
            path = this.FixInsideOutsideRelease(path);

            // A filled path is an arrowhead or block marker rather than a line, and its end type
            // comes from its polyline.
            if(path.Fill != null) {
              routeEnd = this.EvaluateRouteEnd(path);

              if(routeEnd == Models.RouteEnd.Block) {
                block = new BlockLineSvg(path);
              }

              if(route != null) {
                route.End = routeEnd;
                route.Block = block;
              }
            } else {
              bool strokeIsBlue = false;
              bool strokeIsBlack = false;
              bool isDefenderPath = false;
              if(path.Stroke is SolidColorBrush) {
                SolidColorBrush strokeBrush = path.Stroke as SolidColorBrush;
                strokeIsBlue = strokeBrush.Color == this.motionColor;
                strokeIsBlack = strokeBrush.Color == this.coverageColor && path.StrokeDashArray.Count > 0;
                isDefenderPath = strokeBrush.Color == this.defenderPathColor;
              }

              // This branch takes dashed paths, and motion-colored paths when ecount exceeds one.
              // Black dashed strokes become coverage with an arrow end, and everything else here
              // becomes pre-snap motion ending in a circle. A later motion path replaces an
              // earlier one.
              if(path.StrokeDashArray.Count > 0 || (ecount > 1 && strokeIsBlue)) {
                if(strokeIsBlack) {
                  // it's coverage
                  route = new RouteSvg(path);
                  route.End = Models.RouteEnd.Arrow;
                  route.IsCoverage = true;
                } else {
                  // it's pre-snap motion
                  motion = new RouteSvg(path);
                  motion.End = Models.RouteEnd.Circle;
                }
              } else {
                // it's a route
                route = new RouteSvg(path);
                route.End = routeEnd;
                route.Block = block;
                route.IsDefenderPath = isDefenderPath;
              }
            }
          }
        }


        //-----------------------
        // shapes
        //-----------------------
        else if(c is Ellipse) {
          this.Shape = Models.ShapeType.Ellipse;
          Ellipse ellipse = c as Ellipse;

          bool strokeIsBlue = false;
          bool strokeIsGray = false;
          if(ellipse.Stroke is SolidColorBrush) {
            SolidColorBrush strokeBrush = ellipse.Stroke as SolidColorBrush;
            strokeIsBlue = strokeBrush.Color == this.motionColor;
            strokeIsGray = strokeBrush.Color == this.coverageColor;
          }

          // Only the first qualifying motion ellipse sets pre_smotion, and a black-stroked one
          // never does. A plain ellipse becomes the at-snap shape and marks the player as offense.
          if(ellipse.StrokeDashArray.Count > 0 || (ecount > 1 && strokeIsBlue)) {
            // it's pre-snap motion
            if(!strokeIsGray && !pre_smotion.HasValue) {
              pre_smotion = WPFHelper.GetBoundingBox(ellipse);
            }
          } else {
            // it's a player shape
            atshape = WPFHelper.GetBoundingBox(ellipse);
            this.Position = Models.PositionType.Offense;
          }
        }

        //-----------------------
        // rectangle
        //-----------------------
        else if(c is Rectangle) {
          // A rectangle marks the player as Center. A later ellipse switches Shape to Ellipse, and
          // a plain ellipse also switches Position to Offense, because the last matching child
          // wins.
          this.Shape = Models.ShapeType.Rectangle;
          this.Position = Models.PositionType.Center;

          Rectangle rect = c as Rectangle;
          atshape = WPFHelper.GetBoundingBox(rect);
        }

        //-----------------------
        // jersey number
        //-----------------------
        else if(c is TextBlock) {
          // Each TextBlock overwrites the jersey text and its box, so the last one wins.
          TextBlock tb = c as TextBlock;
          this.Jersey = tb.Text;
          atjersey = WPFHelper.GetBoundingBox(tb);
        }
      }


      //------------------------------
      // AtSnap
      //------------------------------
      if(atshape.HasValue) {
        this.AtSnap = new RenderDetails(atshape.Value, route);
      } else if(atjersey.HasValue) {
        this.AtSnap = new RenderDetails(atjersey.Value, route);
      }

      //------------------------------
      // PreSnap motion
      //------------------------------
      if(pre_smotion.HasValue) {
        this.PreSnap = new RenderDetails(pre_smotion.Value, motion);
      }
    }

    /// <summary>
    /// Returns false only for a single-figure, single-segment cubic Bezier whose start, both
    /// control points and end all coincide, which is a zero-length curve; every other geometry
    /// renders.
    /// </summary>
    private bool CanRender(Path path) {
      bool result = true;
      PathGeometry pg = PathGeometry.CreateFromGeometry(path.Data);
      if(pg.Figures.Count == 1) {
        PathFigure figure = pg.Figures.First();

        if(figure.Segments.Count == 1) {
          PathSegment segment = figure.Segments.First();
          if(segment is BezierSegment) {
            BezierSegment bz = segment as BezierSegment;
            result = !(figure.StartPoint == bz.Point1 && figure.StartPoint == bz.Point2) || !(figure.StartPoint == bz.Point3);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Runs after CanRender, so a curve that reaches here with all three points equal starts
    /// somewhere else and becomes a visible line.
    /// </summary>
    private Path FixPath(Path path) {
      PathGeometry pg = PathGeometry.CreateFromGeometry(path.Data);
      if(pg.Figures.Count == 1) {
        PathFigure figure = pg.Figures.First();

        if(figure.Segments.Count == 1) {
          PathSegment segment = figure.Segments.First();
          if(segment is BezierSegment) {
            BezierSegment bz = segment as BezierSegment;
            // A cubic whose control points both sit on its end point is replaced by a straight
            // line to that point. The new Path carries the geometry together with the fill, stroke
            // and dash settings of the original.
            if(bz.Point1 == bz.Point2 && bz.Point2 == bz.Point3) {
              figure.Segments.Clear();
              figure.Segments.Add(new LineSegment(bz.Point1, true));
              return new Path { Data = pg, Fill = path.Fill, Stroke = path.Stroke, StrokeDashArray = path.StrokeDashArray };
            }
          }
        }
      }
      return path;
    }

    /// <summary>
    /// Handles a quadratic curve followed by a line where the control point, curve end and line end
    /// share one X. That X is pulled a third of the way back toward the start and applied to all
    /// three points with their Y kept. For example, start X 30 and shared X 60 give 30 - (30 - 60)
    /// / 3 = 40.
    /// </summary>
    private Path FixInsideOutsideRelease(Path path) {
      PathGeometry pg = PathGeometry.CreateFromGeometry(path.Data);
      if(pg.Figures.Count == 1) {
        PathFigure figure = pg.Figures.First();

        if(figure.Segments.Count == 2) {
          PathSegment segment0 = figure.Segments[0];
          PathSegment segment1 = figure.Segments[1];
          if(segment0 is QuadraticBezierSegment && segment1 is LineSegment) {
            QuadraticBezierSegment qbz = segment0 as QuadraticBezierSegment;
            LineSegment ls = segment1 as LineSegment;
            if(qbz.Point1.X == qbz.Point2.X && qbz.Point1.X == ls.Point.X) {
              // inside-outside release... move the curve by 1/3 of the way
              double x = figure.StartPoint.X - (figure.StartPoint.X - qbz.Point1.X) / 3.0;
              qbz.Point1 = new Point(x, qbz.Point1.Y);
              qbz.Point2 = new Point(x, qbz.Point2.Y);
              ls.Point = new Point(x, ls.Point.Y);
              figure.Segments.Clear();
              figure.Segments.Add(qbz);
              figure.Segments.Add(ls);
              return new Path { Data = pg, Fill = path.Fill, Stroke = path.Stroke, StrokeDashArray = path.StrokeDashArray };
            }
          }
        }
      }
      return path;
    }

    /// <summary>
    /// Reads the first figure only. The first polyline with 3 points marks a block and one with 2
    /// points marks an arrow; polylines of other sizes are skipped, and no match gives None.
    /// </summary>
    private Models.RouteEnd EvaluateRouteEnd(Path path) {
      Models.RouteEnd routeEnd = Models.RouteEnd.None;

      PathGeometry pg = PathGeometry.CreateFromGeometry(path.Data);
      PathFigure pf = pg.Figures.First();
      foreach(PathSegment segment in pf.Segments) {
        if(segment is PolyLineSegment) {
          PolyLineSegment pls = segment as PolyLineSegment;
          if(pls.Points.Count == 3) {
            return Models.RouteEnd.Block;
          } else if(pls.Points.Count == 2) {
            return Models.RouteEnd.Arrow;
          }
        }
      }
      return routeEnd;
    }
  }

  /// <summary>
  /// Once ApplyTransform has run, every geometry read and UpdateLastPoint write goes to the
  /// transformed copy, and the source path is left as it was.
  /// </summary>
  public class RouteSvg : IRoute {
    private readonly Path path;
    private Path transformedPath = null;

    public bool IsCoverage { get; set; } = false;
    public bool IsDefenderPath { get; set; } = false;
    public Models.DepthSide DepthSide { get; set; } = Models.DepthSide.None;

    public RouteSvg(Path path) {
      this.path = path;
      this.End = Models.RouteEnd.None;
    }

    public Models.RouteEnd End { get; set; }
    public IBlockLine Block { get; set; }
    public int Depth { get; set; }
    public Point DepthLocation { get; set; }

    /// <summary>
    /// Builds a new PathGeometry from the current path's data on each call; with reverse set, it is
    /// passed through WPFHelper.ReversePath.
    /// </summary>
    public PathGeometry GetPathGeometry(bool reverse = false) {
      PathGeometry pg;
      if(this.transformedPath == null) {
        pg = PathGeometry.CreateFromGeometry(path.Data);
      } else {
        pg = PathGeometry.CreateFromGeometry(transformedPath.Data);
      }

      if(reverse) {
        pg = WPFHelper.ReversePath(pg);
      }
      return pg;
    }

    public void SetDepth(double los, double pointsPerYard) {
      PathGeometry pg = this.GetPathGeometry();
      List<Point> points = WPFHelper.GetLastPoints(pg).ToList();

      Dictionary<double,Point> oriented_points = new Dictionary<double,Point>();
      // Keys each point whose next point has a different X by its Y, keeping only the first point
      // for any given Y.
      for(int i= 0; i < points.Count - 1; i++){
        if(points[i].X != points[i+1].X) {
          if(!oriented_points.ContainsKey(points[i].Y)) {
            oriented_points.Add(points[i].Y, points[i]);
          }
        }
      }

      this.DepthSide = Models.DepthSide.None;
      if(oriented_points.Count > 0) {
        // Uses the last entry the dictionary enumerates. Depth is (los - Y) / pointsPerYard,
        // rounded: los 400, Y 310 and 15 points per yard give 6.
        var max_point = oriented_points.LastOrDefault();
        double diff = los - max_point.Value.Y;
        int depth = (int)System.Math.Round(diff / pointsPerYard);

        // Only a positive depth updates Depth and DepthLocation; otherwise they keep their earlier
        // values while DepthSide stays None. The side is Left when the final point lies to the
        // right of DepthLocation, and Right otherwise.
        if(depth > 0) {
          this.DepthLocation = max_point.Value;
          this.Depth = depth;

          if(points.LastOrDefault().X > this.DepthLocation.X) {
            this.DepthSide = Models.DepthSide.Left;
          } else {
            this.DepthSide = Models.DepthSide.Right;
          }
        }
      }
    }

    /// <summary>
    /// Returns how far the last X moves as a share of the path's horizontal span. Start X 100, last
    /// X 200 and newLastX 150 give 50 / 100 = 0.5. When start and last X are equal, the bounds
    /// width is used instead.
    /// </summary>
    public double GetXScale(double newLastX) {
      PathGeometry pg = this.GetPathGeometry();
      Point last = WPFHelper.GetLastPoints(pg).LastOrDefault();
      double total = last.X - pg.Figures.FirstOrDefault().StartPoint.X;
      double t = last.X - newLastX;
      if(total != 0) {
        return t / total;
      } else {
        // the path is vertical - use the bounds
        return (pg.Bounds.Width - t) / pg.Bounds.Width;
      }
    }

    internal Rect GetBounds() {
      PathGeometry pg = this.GetPathGeometry();
      return pg.Bounds;
    }

    /// <summary>
    /// Moves the start point of the last figure to center unless IsNear finds it already within 1
    /// of it. The geometry is then written back to whichever path is current.
    /// </summary>
    internal void UpdateLastPoint(Point center) {
      PathGeometry pg = this.GetPathGeometry();
      PathFigure pf = pg.Figures.LastOrDefault();
      if(!pf.StartPoint.IsNear(center, 1)) {
        pf.StartPoint = center;
        if(this.transformedPath == null) {
          this.path.Data = pg;
        } else {
          this.transformedPath.Data = pg;
        }
      }
    }

    /// <summary>
    /// Transforms accumulate, because each call transforms the previous result rather than the
    /// source path. DepthLocation and any block points move by the same transform, while Depth in
    /// yards is unchanged. SetDepth called after a transform measures the transformed path.
    /// </summary>
    public void ApplyTransform(System.Windows.Media.Transform transform) {
      if(this.transformedPath == null) {
        this.transformedPath = TrueTransform.Transform(this.path, transform) as Path;
      } else {
        this.transformedPath = TrueTransform.Transform(this.transformedPath, transform) as Path;
      }

      // apply the transform to the depth also
      Point dlocation = this.DepthLocation;
      this.DepthLocation = transform.Transform(dlocation);

      if(this.Block != null) {
        this.Block.ApplyTransform(transform);
      }
    }
  }

  public class BlockLineSvg : IBlockLine {
    /// <summary>
    /// Expects the first segment of the first figure to be a polyline, as EvaluateRouteEnd found
    /// for a Block end. Points 1 and 2 become Start and End, and point 0 is not kept.
    /// </summary>
    public BlockLineSvg(Path path) {
      PathGeometry pg = PathGeometry.CreateFromGeometry(path.Data);
      PathFigure figure = pg.Figures.First();
      PolyLineSegment pls = figure.Segments.First() as PolyLineSegment;
      this.Start = pls.Points[1];
      this.End = pls.Points[2];
    }

    public Point Start { get; private set; }
    public Point End { get; private set; }

    /// <summary>
    /// Start and End are replaced by their transformed values, so repeated calls compound in the
    /// same way as RouteSvg transforms.
    /// </summary>
    public void ApplyTransform(System.Windows.Media.Transform transform) {
      Point start = this.Start;
      Point end = this.End;
      this.Start = transform.Transform(start);
      this.End = transform.Transform(end);
    }
  }
}
