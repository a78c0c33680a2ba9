/*
 * Builds a one-slide PowerPoint file for a play card by driving the PowerPoint object model
 * through COM. CreateDrawing opens a presentation with no window and sizes its slide to the page.
 * It passes the slide's shape collection to DrawRoute, DrawDepth, DrawPlayer and DrawSplit for
 * each displayed player. It then either puts a background picture under the shapes and shifts them
 * to that picture's line of scrimmage, or centers them on the slide. Finally it can flip the
 * shapes, stores the play's data on the slide and saves the file as .pptx. DrawRoute sends route
 * shapes to the back and DrawPlayer brings player shapes to the front, so players stay above
 * routes; new drawing code should release the COM references it obtains with
 * Marshal.ReleaseComObject, as the existing steps do.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.PowerPoint.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using Font = System.Drawing.Font;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;

namespace MileNor.PowerPoint.Models
{
    /// <summary>
    /// Derived types get the rendering from this class; they supply the play data held by the
    /// PlayCard base, and this class turns it into PowerPoint shapes.
    /// </summary>
    public abstract class PowerPointPlayCard : PlayCard
    {
        /// <summary>
        /// PowerPoint application used to create every presentation; it is only borrowed here and
        /// is never released or closed by this class.
        /// </summary>
        private readonly _Application application;

        internal PowerPointPlayCard(_Application application, ImportOptions options)
            : base(options)
        {
            this.application = application;
        }

        /// <summary>
        /// Returns the target .pptx path in every case, even when no file is written because the
        /// file exists and overwrite is false.
        /// </summary>
        public override string CreateDrawing(bool overwrite = true, string playName = null)
        {
            // A non-empty playName replaces PlayName only for the file name; the drawing still
            // uses the card's own data.
            var name = string.IsNullOrEmpty(playName) ? PlayName : playName;
            var saveFile = System.IO.Path.Combine(ImportOptions.GetOutputFolder(), PlayFile.MakeValidFileName(name) + ".pptx");
            if (!System.IO.File.Exists(saveFile) || overwrite)
            {
                var presentations = application.Presentations;
                // Passing msoFalse for WithWindow creates the presentation without showing a
                // window.
                var pres = presentations.Add(MsoTriState.msoFalse);

                var pageSetup = pres.PageSetup;
                // PowerPoint measures slide sizes in points, 72 per inch, so the page size is
                // requested at 72.
                var pageSize = ImportOptions.GetPageSize(72);
                pageSetup.SlideSize = PpSlideSizeType.ppSlideSizeCustom;
                pageSetup.SlideWidth = (float)pageSize.Width;
                pageSetup.SlideHeight = (float)pageSize.Height;
                Marshal.ReleaseComObject(pageSetup);

                var slides = pres.Slides;
                // Adding at Count + 1 appends the slide; in this new presentation it becomes the
                // only slide, with a blank layout so no placeholders get in the way.
                var slide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);

                var shapes = slide.Shapes;

                // This rectangle spans the card's full Size from the origin. It stays in the shape
                // set during alignment so that the set's bounds cover the whole card, not just the
                // drawn items, and it is deleted near the end.
                var backgroundShape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, (float)Size.Width, (float)Size.Height);
                backgroundShape.NoFill();
                backgroundShape.HideLine();

                // The route-depth and split colors are converted once to WPF colors and then
                // shared by all players.
                var depthColor = ToMediaColor(ImportOptions.RouteDepthColor);
                var splitColor = ToMediaColor(ImportOptions.SplitColor);

                if (Players != null)
                {
                    foreach (var player in Players)
                    {
                        // Per-player render options decide everything below; when Display is false
                        // nothing at all is drawn for that player, not even its split.
                        var playerOptions = ImportOptions.GetPlayerOptions(player);
                        if (playerOptions.Display)
                        {
                            if (player.AtSnap.Route != null)
                            {
                                if (player.IsOffense)
                                {
                                    if (playerOptions.DisplayRoute)
                                    {
                                        // Offense
                                        DrawRoute(player.AtSnap.Route, shapes, playerOptions, player.AtSnap.Route.End, true, false, false);

                                        // Route Depth
                                        if (ImportOptions.DisplayRouteDepth)
                                        {
                                            DrawDepth(player.AtSnap.Route, shapes, depthColor, ImportOptions.RouteDepthFont);
                                        }
                                    }
                                }
                                else if (!player.IsOffense)
                                {
                                    // A defensive player can get both a solid path and a dashed
                                    // coverage route, because the two checks are independent.
                                    if (player.AtSnap.Route.IsDefenderPath && playerOptions.DisplayRoute)
                                    {
                                        DrawRoute(player.AtSnap.Route, shapes, playerOptions, player.AtSnap.Route.End, true, false, false);
                                    }
                                    if (player.AtSnap.Route.IsCoverage && ImportOptions.DisplayCoverage)
                                    {
                                        DrawRoute(player.AtSnap.Route, shapes, playerOptions, player.AtSnap.Route.End, true, true, false);
                                    }
                                }
                            }
                            // Motion is drawn from the pre-snap route with the path reversed,
                            // dashed and with a circle marker. The marker goes on the end of the
                            // last piece when MotionEnd is false, and on the start of the first
                            // piece when it is true.
                            if (player.PreSnap != null && player.PreSnap.Route != null && ImportOptions.DisplayMotion)
                            {
                                DrawRoute(player.PreSnap.Route, shapes, playerOptions, RouteEnd.Circle, !ImportOptions.MotionEnd, true, true);
                            }

                            // Draw Player
                            DrawPlayer(player, shapes, ImportOptions.MotionEnd, playerOptions);

                            // Let other things work on thread.
                            System.Windows.Forms.Application.DoEvents();

                            // Split
                            if (player.IsOffense && playerOptions.DisplaySplit)
                            {
                                // Split has to be done after everything else due to formatting.
                                DrawSplit(player, shapes, splitColor, ImportOptions.SplitFont, ImportOptions.DisplayMotion);
                            }
                        }
                    }
                }

                // Play Art
                if (ImportOptions.ScaleToBackground && System.IO.File.Exists(ImportOptions.BackgroundFile))
                {
                    // The picture goes on the slide master's background, so the blank slide shows
                    // it behind all shapes without adding a shape of its own.
                    var background = pres.SlideMaster;
                    var shape = background.Background;
                    var fill = shape.Fill;
                    var file = ImportOptions.BackgroundFile;
                    if (ImportOptions.OffenseOnTop)
                    {
                        // With offense on top, a flipped copy of the background is generated and
                        // used instead of the original file.
                        file = ImportOptions.CreateFlippedBackgroundFile();
                    }
                    fill.UserPicture(file);
                    // Only the generated flipped copy is deleted. By this point UserPicture has
                    // already read it, and a failed delete is ignored.
                    if (file != ImportOptions.BackgroundFile)
                    {
                        try { System.IO.File.Delete(file); } catch { }
                    }
                    Marshal.ReleaseComObject(fill);
                    Marshal.ReleaseComObject(shape);
                    Marshal.ReleaseComObject(background);
                    // The line of scrimmage at 72 points per inch is compared with the card's
                    // scaled one. For example, a scaled value of 300 against an original of 280
                    // gives diff 20, so every shape moves up 20 points.
                    var loscOriginal = (float)ImportOptions.ConvertLineOfScrimmageToDPI(72, false);
                    var los = ScaledLineOfScrimmage;
                    var diff = (float)los - loscOriginal;
                    // Shape indexes in the COM collection start at 1 and end at Count inclusive.
                    for (var i = 1; i <= shapes.Count; i++)
                    {
                        var shape2 = shapes[i];
                        var top = shape2.Top;
                        shape2.Top = top - diff;
                        Marshal.ReleaseComObject(shape2);
                    }
                }
                else
                {
                    // Range() with no arguments takes every shape on the slide. Grouping them lets
                    // the next range treat the whole drawing, background rectangle included, as
                    // one block.
                    var sr = shapes.Range();
                    var group = sr.Group();
                    var sr2 = shapes.Range();
                    // With msoTrue the alignment is relative to the slide, so the block is
                    // centered horizontally and its bottom is placed on the slide's bottom edge.
                    sr2.Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
                    sr2.Align(MsoAlignCmd.msoAlignBottoms, MsoTriState.msoTrue);
                    // Ungrouping restores the separate shapes, so later steps such as FlipShapes
                    // and deleting the background rectangle work on individual items.
                    group.Ungroup();
                    Marshal.ReleaseComObject(group);
                    Marshal.ReleaseComObject(sr2);
                    Marshal.ReleaseComObject(sr);

                    // Add Field for when resized.
                    var fieldShape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, (float)pageSize.Width, (float)pageSize.Height);
                    // The field rectangle gets no fill and no line and is sent behind everything.
                    // It is added after the background rectangle and is not deleted, so it stays
                    // in the saved slide.
                    fieldShape.NoFill();
                    fieldShape.HideLine();
                    fieldShape.ZOrder(MsoZOrderCmd.msoSendToBack);
                }

                // Flip Shapes
                if (ImportOptions.OffenseOnTop)
                {
                    // Flipping runs after positioning, so it acts on the final coordinates with
                    // the page size as reference.
                    ShapeHelper.FlipShapes(shapes, pageSize, true);
                }

                // Remove first shape.
                backgroundShape.Delete();
                Marshal.ReleaseComObject(backgroundShape);

                // Save data.
                PlayHelper.SetPlayInfo(slide, this.Info);
                PlayHelper.SetPlayData(slide, this.Data);
                PlayHelper.SetLantatraPlayData(slide, this.LantatraData);
                PlayHelper.SetLANTATRARosterOff(slide, this.Off);
                PlayHelper.SetLANTATRARosterDef(slide, this.Def);

                // An existing file is deleted first; if the delete fails, the error is swallowed
                // and SaveAs is still attempted over it.
                if (System.IO.File.Exists(saveFile))
                    try { System.IO.File.Delete(saveFile); }
                    catch { }
                pres.SaveAs(saveFile, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
                pres.Close();

                // References are released only after Close, from the innermost object (shapes) out
                // to the Presentations collection.
                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(slide);
                Marshal.ReleaseComObject(slides);
                Marshal.ReleaseComObject(pres);
                Marshal.ReleaseComObject(presentations);
            }

            return saveFile;
        }

        /// <summary>
        /// Adds text boxes for the split labels: one under the at-snap position and, when motion is
        /// shown, one under the pre-snap position.
        /// </summary>
        private void DrawSplit(IPlayer player, Shapes shapes, Color color, Font font, bool displayPreSnap)
        {
            // Nothing is drawn for empty text or when the split mark is Attached or None.
            if (!string.IsNullOrEmpty(player.AtSnap.SplitText) && player.AtSnap.Split != SplitMark.Attached && player.AtSnap.Split != SplitMark.None)
            {
                // Draw
                var bounds = player.AtSnap.ScaledBounds;
                var textSize = WPFHelper.GetSizeForTextWPF(player.AtSnap.SplitText, font);
                // The at-snap label is centered under the player. With bounds Left 100 and Width
                // 20 and text 30 wide, x = 100 + 10 - 15 = 95, and y is the player's bottom edge.
                var x = bounds.Left + (bounds.Width / 2) - (textSize.Width / 2);
                var y = bounds.Bottom;
                var splitShape = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, (float)x, (float)y, (float)textSize.Width, (float)textSize.Height);
                splitShape.SetText(player.AtSnap.SplitText);
                splitShape.SetFontColor(font, color);
                splitShape.SetTag("ExcludeFromParsing", bool.TrueString);

                Marshal.ReleaseComObject(splitShape);
            }

            // The pre-snap label is drawn only when motion display is on and the pre-snap state
            // has its own split text.
            if (displayPreSnap && player.PreSnap != null && !string.IsNullOrEmpty(player.PreSnap.SplitText) && player.PreSnap.Split != SplitMark.Attached && player.PreSnap.Split != SplitMark.None)
            {
                // Draw
                var bounds = player.PreSnap.ScaledBounds;
                var textSize = WPFHelper.GetSizeForTextWPF(player.PreSnap.SplitText, font);
                // The pre-snap label is right-aligned to the player's bounds instead of centered:
                // with Left 100, Width 20 and text 30 wide, x = 100 + 20 - 30 = 90.
                var x = bounds.Left + bounds.Width - textSize.Width;
                var y = bounds.Bottom;
                var splitShape = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, (float)x, (float)y, (float)textSize.Width, (float)textSize.Height);
                splitShape.SetText(player.PreSnap.SplitText);
                splitShape.SetFontColor(font, color);
                splitShape.SetTag("ExcludeFromParsing", bool.TrueString);

                Marshal.ReleaseComObject(splitShape);
            }
        }

        /// <summary>
        /// Route depth on textbox.
        /// </summary>
        private void DrawDepth(IRoute route, Shapes shapes, Color color, Font font)
        {
            // A DepthSide of None means no depth label is wanted for this route.
            if (route.DepthSide != DepthSide.None)
            {
                var depth = route.Depth.ToString();
                // The box is sized from the measured text in the given font, so it fits the depth
                // number exactly.
                var size = WPFHelper.GetSizeForTextWPF(depth, font);
                var x = route.DepthLocation.X;
                if (route.DepthSide == DepthSide.Right)
                    x = route.DepthLocation.X - size.Width;
                // The text sits above DepthLocation: its bottom edge lies at DepthLocation.Y.
                var y = route.DepthLocation.Y - size.Height;
                var depthShape = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, (float)x, (float)y, (float)size.Width, (float)size.Height);
                depthShape.SetText(depth);
                depthShape.SetFontColor(font, color);
                depthShape.SetTag("ExcludeFromParsing", bool.TrueString);

                Marshal.ReleaseComObject(depthShape);
            }
        }

        /// <summary>
        /// Copies the alpha, red, green and blue channels one to one from a System.Drawing color
        /// into a WPF color.
        /// </summary>
        private Color ToMediaColor(System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Draws the player marker as one shape chosen by options.Shape, sized to the player's
        /// scaled bounds, and brings it to the front so it covers route lines.
        /// </summary>
        private void DrawPlayer(IPlayer player, Shapes shapes, bool motionEnd, PlayerRenderOptions options)
        {
            Rect r;
            // The pre-snap position is used only when motion is displayed, a pre-snap route exists
            // and the motion is not drawn at its end; otherwise the at-snap bounds are used.
            if (player.PreSnap != null && player.PreSnap.Route != null && !motionEnd && ImportOptions.DisplayMotion)
            {
                r = player.PreSnap.ScaledBounds;
            }
            else
            {
                r = player.AtSnap.ScaledBounds;
            }
            // Label falls back to the jersey number when the player has no label.
            var label = string.IsNullOrEmpty(player.Label) ? player.Jersey : player.Label;

            switch (options.Shape)
            {
                // Solid and outline circles are drawn the same way here; both get options.Color as
                // fill and a black outline of PlayerLineWidth.
                case PlayerShape.SolidCircle:
                case PlayerShape.OutlineCircle:
                    {
                        var circle = shapes.AddShape(MsoAutoShapeType.msoShapeOval, (float)r.Left, (float)r.Top, (float)r.Width, (float)r.Height);
                        if (options.DisplayJersey)
                            circle.SetText(label);
                        // The font color is set even when no text was set, so turning
                        // DisplayJersey on later only needs the text.
                        circle.SetFontColor(options.Font, options.Text);
                        circle.SetFillColor(options.Color);
                        circle.SetLine(System.Windows.Media.Colors.Black, options.PlayerLineWidth);
                        circle.ZOrder(MsoZOrderCmd.msoBringToFront);

                        Marshal.ReleaseComObject(circle);
                        break;
                    }
                case PlayerShape.SolidSquare:
                case PlayerShape.OutlineSquare:
                    {
                        var box = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)r.Left, (float)r.Top, (float)r.Width, (float)r.Height);
                        if (options.DisplayJersey)
                            box.SetText(label);
                        box.SetFontColor(options.Font, options.Text);
                        box.SetFillColor(options.Color);
                        box.SetLine(System.Windows.Media.Colors.Black, options.PlayerLineWidth);
                        box.ZOrder(MsoZOrderCmd.msoBringToFront);

                        Marshal.ReleaseComObject(box);
                        break;
                    }
                case PlayerShape.Triangle:
                    {
                        var tri = shapes.AddShape(MsoAutoShapeType.msoShapeIsoscelesTriangle, (float)r.Left, (float)r.Top, (float)r.Width, (float)r.Height);
                        if (options.DisplayJersey)
                            tri.SetText(label);
                        tri.SetFontColor(options.Font, options.Text);
                        tri.SetFillColor(options.Color);
                        tri.SetLine(System.Windows.Media.Colors.Black, options.PlayerLineWidth);
                        tri.ZOrder(MsoZOrderCmd.msoBringToFront);

                        Marshal.ReleaseComObject(tri);
                        break;
                    }
                case PlayerShape.Star:
                    {
                        var r2 = new Rect(r.Location, r.Size);
                        // Inflate grows each side by half the size, so the star is twice as wide
                        // and tall as the bounds. A 20 by 20 box at (100,100) becomes 40 by 40 at
                        // (90,90).
                        r2.Inflate(r.Size.Width / 2, r.Size.Height / 2);
                        var star = shapes.AddShape(MsoAutoShapeType.msoShape5pointStar, (float)r2.Left, (float)r2.Top, (float)r2.Width, (float)r2.Height);
                        if (options.DisplayJersey)
                            star.SetText(label);
                        star.SetFontColor(options.Font, options.Text);
                        star.SetFillColor(options.Color);
                        star.SetLine(System.Windows.Media.Colors.Black, options.PlayerLineWidth);
                        star.ZOrder(MsoZOrderCmd.msoBringToFront);

                        Marshal.ReleaseComObject(star);
                        break;
                    }
                case PlayerShape.JerseyOnly:
                    {
                        // JerseyOnly always uses the at-snap bounds, whatever bounds were chosen
                        // above, and draws just a text box with no fill or line.
                        var playerBounds = player.AtSnap.ScaledBounds;
                        var tb = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, (float)playerBounds.Left, (float)playerBounds.Top,
                            (float)playerBounds.Width, (float)playerBounds.Height);
                        if (options.DisplayJersey)
                            tb.SetText(label);
                        tb.SetFontColor(options.Font, options.Text);

                        Marshal.ReleaseComObject(tb);
                        break;
                    }
            }
        }

        /// <summary>
        /// Converts the route's WPF path geometry into PowerPoint line and curve shapes, one or
        /// more per segment. It then adds the end marker, styles and groups the pieces, and sends
        /// them to the back.
        /// </summary>
        private void DrawRoute(IRoute playerRoute, Shapes shapes, PlayerRenderOptions options, RouteEnd endType, bool end, bool isDashed, bool reverse)
        {
            if (playerRoute != null)
            {
                // With reverse set, the route supplies its geometry in reverse; the motion call
                // uses this.
                var pg = playerRoute.GetPathGeometry(reverse);

                foreach (var pFigure in pg.Figures)
                {
                    // WPF segments store only their end points, so startPoint carries the end of
                    // the previous segment forward as the next segment's starting point.
                    var startPoint = pFigure.StartPoint;
                    // Collects the shapes of one figure so that the marker, styling and grouping
                    // apply to that figure alone.
                    var shapeList = new List<Shape>();
                    foreach (var pSegment in pFigure.Segments)
                    {
                        var lastPoint = startPoint;

                        Shape shape = null;

                        // Arc
                        if (pSegment is ArcSegment)
                        {
                            throw new NotImplementedException("Cannot process Route with ArcSegment, not implemented!");
                        }
                        if (pSegment is BezierSegment)
                        {
                            var bSegment = pSegment as BezierSegment;

                            // AddCurve takes 3n + 1 points; these four points (start, two control
                            // points, end) make one cubic Bezier.
                            var xys = new float[4, 2] {
                             {(float)lastPoint.X, (float)lastPoint.Y},
                             {(float)bSegment.Point1.X, (float)bSegment.Point1.Y},
                             {(float)bSegment.Point2.X, (float)bSegment.Point2.Y},
                             {(float)bSegment.Point3.X, (float)bSegment.Point3.Y},
                         };

                            shape = shapes.AddCurve(xys);
                            shapeList.Add(shape);
                            startPoint = bSegment.Point3;
                        }
                        else if (pSegment is LineSegment)
                        {
                            var lSegment = pSegment as LineSegment;
                            var point = lSegment.Point;
                            shape = shapes.AddLine((float)lastPoint.X, (float)lastPoint.Y, (float)point.X, (float)point.Y);
                            shapeList.Add(shape);
                            startPoint = lSegment.Point;
                        }
                        else if (pSegment is PolyBezierSegment)
                        {
                            var pbSegment = pSegment as PolyBezierSegment;
                            // The points come in triples (two control points and an end), so count
                            // is the number of whole curves; any leftover points are ignored.
                            int count = pbSegment.Points.Count / 3;
                            var point1 = lastPoint;
                            for (var i = 0; i < count; i++)
                            {
                                var xys = new float[4, 2];
                                xys[0, 0] = (float)point1.X;
                                xys[0, 1] = (float)point1.Y;
                                var point2 = pbSegment.Points[i * 3];
                                xys[1, 0] = (float)point2.X;
                                xys[1, 1] = (float)point2.Y;
                                var point3 = pbSegment.Points[(i * 3) + 1];
                                xys[2, 0] = (float)point3.X;
                                xys[2, 1] = (float)point3.Y;
                                var point4 = pbSegment.Points[(i * 3) + 2];
                                xys[3, 0] = (float)point4.X;
                                xys[3, 1] = (float)point4.Y;
                                // The condition is false only when all four points are equal, so
                                // only fully collapsed curves are skipped.
                                if (!(point1 == point2 && point1 == point3) ||
                                    !(point1 == point4))
                                {
                                    // Apparently PowerPoint doesn't do well if all points are the same. It causes the item to be out of bounds
                                    shape = shapes.AddCurve(xys);
                                    shapeList.Add(shape);
                                }
                                // The next curve starts at this curve's end point, even when this
                                // curve was skipped.
                                point1 = pbSegment.Points[(i * 3) + 2];
                            }

                            startPoint = pbSegment.Points.Last();
                        }
                        else if (pSegment is PolyLineSegment)
                        {
                            var plSegment = pSegment as PolyLineSegment;

                            // The array holds one row more than the segment's points, because the
                            // first row is the starting point carried over from the previous
                            // segment.
                            var xys = new float[plSegment.Points.Count + 1, 2];
                            var index = 0;
                            xys[index, 0] = (float)lastPoint.X;
                            xys[index, 1] = (float)lastPoint.Y;
                            foreach (var point in plSegment.Points)
                            {
                                index++;
                                xys[index, 0] = (float)point.X;
                                xys[index, 1] = (float)point.Y;
                            }
                            shape = shapes.AddPolyline(xys);
                            shapeList.Add(shape);
                            startPoint = plSegment.Points.Last();
                        }
                        else if (pSegment is PolyQuadraticBezierSegment)
                        {
                            var pqbSegment = pSegment as PolyQuadraticBezierSegment;

                            var count = pqbSegment.Points.Count / 2;
                            var point1 = lastPoint;
                            for (var i = 0; i < count; i++)
                            {
                                var xys = new float[4, 2];
                                xys[0, 0] = (float)point1.X;
                                xys[0, 1] = (float)point1.Y;
                                var point2 = pqbSegment.Points[(i * 2)];
                                // Each quadratic piece is passed as a cubic whose two control
                                // points are both the quadratic control point.
                                xys[1, 0] = xys[2, 0] = (float)point2.X;
                                xys[1, 1] = xys[2, 1] = (float)point2.Y;
                                var point3 = pqbSegment.Points[(i * 2) + 1];
                                xys[3, 0] = (float)point3.X;
                                xys[3, 1] = (float)point3.Y;

                                shape = shapes.AddCurve(xys);
                                shapeList.Add(shape);

                                point1 = pqbSegment.Points[(i * 2) + 1];
                            }

                            startPoint = pqbSegment.Points.Last();
                        }
                        else if (pSegment is QuadraticBezierSegment)
                        {
                            var qbSegment = pSegment as QuadraticBezierSegment;

                            var xys = new float[4, 2];
                            var x0 = (float)lastPoint.X;
                            var y0 = (float)lastPoint.Y;
                            var x1 = (float)qbSegment.Point1.X;
                            var y1 = (float)qbSegment.Point1.Y;
                            var x2 = (float)qbSegment.Point2.X;
                            var y2 = (float)qbSegment.Point2.Y;
                            var x3 = x2;
                            var y3 = y2;

                            // With the factor 2/3 this is the exact cubic form of the quadratic:
                            // C1 = P0 + 2/3(P1 - P0) and C2 = P2 + 2/3(P1 - P2). For P0 (0,0), P1
                            // (30,60) and P2 (60,0) this gives C1 (20,40) and C2 (40,40).
                            var angle = 2 / 3f;

                            xys[0, 0] = x0;
                            xys[0, 1] = y0;
                            xys[1, 0] = x0 + angle * (x1 - x0);
                            xys[1, 1] = y0 + angle * (y1 - y0);
                            xys[2, 0] = x2 + angle * (x1 - x2);
                            xys[2, 1] = y2 + angle * (y1 - y2);
                            xys[3, 0] = x3;
                            xys[3, 1] = y3;

                            shape = shapes.AddCurve(xys);
                            shapeList.Add(shape);
                            startPoint = qbSegment.Point2;
                        }
                    }

                    // A Block end squares off the last piece. When the route has a block mark, a
                    // separate line from Block.Start to Block.End is added and later styled with
                    // the route.
                    if (endType == RouteEnd.Block)
                    {
                        var lastShape = shapeList.Last();
                        lastShape.SetLineCapSquare();
                        if (playerRoute.Block != null)
                        {
                            var start2 = playerRoute.Block.Start;
                            var end2 = playerRoute.Block.End;
                            var shape2 = shapes.AddLine((float)start2.X, (float)start2.Y, (float)end2.X, (float)end2.Y);
                            shapeList.Add(shape2);
                        }
                    }
                    else
                    {
                        // Any end type other than Circle or Arrow leaves no arrowhead.
                        var arrow = MsoArrowheadStyle.msoArrowheadNone;
                        if (endType == RouteEnd.Circle)
                        {
                            arrow = MsoArrowheadStyle.msoArrowheadOval;
                        }
                        else if (endType == RouteEnd.Arrow)
                        {
                            arrow = MsoArrowheadStyle.msoArrowheadTriangle;
                        }

                        if (shapeList.Count > 0)
                        {
                            // The chosen end marker goes on the end of the last shape or on the
                            // start of the first.
                            if (end)
                            {
                                // End
                                var lastShape = shapeList.Last();
                                lastShape.SetEndArrowType(arrow);
                            }
                            else
                            {
                                // Start
                                var lastShape = shapeList.First();
                                lastShape.SetBeginArrowType(arrow);
                            }
                        }
                    }

                    foreach (var shape in shapeList)
                    {
                        // The same line width, route color and bevel joins go on every piece,
                        // including a block line, so the pieces look like one continuous path.
                        shape.SetLineWidth(options.LineWidth);
                        shape.SetLineColor(options.Route);
                        shape.SetLineJoinStyle(MsoLineJoinStyle.msoLineJoinBevel);
                        if (isDashed)
                            shape.SetDashStyle();
                    }

                    // Two or more pieces are grouped by name so the figure moves as one shape; a
                    // single piece stays ungrouped.
                    if (shapeList.Count > 1)
                    {
                        var shapeNames = new List<string>();
                        foreach (var shape in shapeList)
                        {
                            shapeNames.Add(shape.Name);
                        }
                        var range = shapes.Range(shapeNames.ToArray());
                        var group = range.Group();
                        Marshal.ReleaseComObject(group);
                        Marshal.ReleaseComObject(range);
                    }

                    foreach (var shape in shapeList)
                    {
                        // Sending each piece to the back keeps routes beneath the player markers
                        // and text drawn elsewhere on the slide.
                        shape.ZOrder(MsoZOrderCmd.msoSendToBack);
                        Marshal.ReleaseComObject(shape);
                    }
                }
            }
        }
    }
}
