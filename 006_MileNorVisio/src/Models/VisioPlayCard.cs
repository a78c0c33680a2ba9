/*
 * Renders a play into a new Visio drawing file and returns the file's path. CreateDrawing opens a
 * blank document, sizes its page and builds a WPF transform that flips the play's coordinates into
 * Visio's upward y axis, mirrored when offense is on top. For each displayed player it draws
 * routes, depth labels, the player shape and split labels. It then aligns everything either to an
 * imported background image or centred on the page, writes play metadata onto the page, saves,
 * closes and releases COM objects. Geometry arrives in points and is converted to the page's unit
 * before drawing, and the triangle and star stencil masters are opened on first use and kept in
 * static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Visio.Helpers;
using VIO = Microsoft.Office.Interop.Visio;

namespace MileNor.Visio.Models
{
    /// <summary>
    /// Turns the inherited play data (PlayName, Players, Size, ScaledLineOfScrimmage, Info, Data
    /// and rosters) into Visio shapes; this class adds only the rendering and unit conversion.
    /// </summary>
    public abstract class VisioPlayCard : PlayCard
    {
        #region Variables

        /// <summary>
        /// Visio instance used for every document, unit conversion and font lookup; this class
        /// never releases it.
        /// </summary>
        private readonly VIO.IVApplication application;
        /// <summary>
        /// Numeric codes handed to ShapeHelper as the end marker type for RouteEnd.Arrow and for
        /// RouteEnd.Circle.
        /// </summary>
        private readonly int endTypeArrow = 4;
        private readonly int endTypeRound = 42;
        /// <summary>
        /// Line cap code set on the last segment of a blocked route before its block bar is drawn.
        /// </summary>
        private readonly int squareCap = 2;
        /// <summary>
        /// Line pattern code set on every segment when DrawRoute is asked for a dashed line, which
        /// CreateDrawing does for coverage and motion.
        /// </summary>
        private readonly int dashStyle = 23;
        /// <summary>
        /// Source unit for every ConvertResult call, so all WPF-side sizes, points and bounds are
        /// treated as points, matching the 72-per-inch page size requested in CreateDrawing.
        /// </summary>
        private readonly string pixelUnit = "pt";

        #endregion

        #region Constructor

        internal VisioPlayCard(VIO.IVApplication application, ImportOptions options) : base(options)
        {
            this.application = application;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// When playName is null or empty, PlayName is used for the file name. The path is returned
        /// even when nothing is drawn because the file exists and overwrite is false. The steps run
        /// in a fixed order: page setup, transform, players, alignment, removal of the sizing
        /// rectangle, metadata, then save and release.
        /// </summary>
        public override string CreateDrawing(bool overwrite = true, string playName = null)
        {
            String drawName = String.IsNullOrEmpty(playName) ? this.PlayName : playName;
            // The name is passed through PlayFile.MakeValidFileName and always gets the .vsdx
            // extension, inside the configured output folder.
            String targetFile = System.IO.Path.Combine(ImportOptions.GetOutputFolder(), PlayFile.MakeValidFileName(drawName) + ".vsdx");

            // Drawing happens when the file is missing or overwrite is set; with an existing file
            // and overwrite false the method goes straight to returning the path.
            if (!System.IO.File.Exists(targetFile) | overwrite)
            {
                VIO.Documents documents = application.Documents;
                // Blank document with an empty template name; the numeric argument is passed
                // unchanged to AddEx.
                VIO.Document document = documents.AddEx("", VIO.VisMeasurementSystem.visMSDefault, 328, 0);

                VIO.Pages pages = document.Pages;
                VIO.Page page = pages[1];
                // This unit string is the target of every conversion from points below.
                string pageUnit = PageHelper.GetPageMeasurementUnits(page);

                // The page size is requested at 72 per inch, which puts it in points, and is then
                // converted to the page unit before it is handed to SetPageSizeInInches.
                Size wpfPageSize = ImportOptions.GetPageSize(72);
                Size pageSize = SizeForUnit(wpfPageSize, pageUnit);

                PageHelper.SetPageSizeInInches(page, pageSize);

                // Covers the play's full Size from the origin, converted to page units; drawn
                // below as an invisible shape so the later selection spans the whole play area and
                // not only the drawn players.
                Rect visioBounds = BoundsForUnit(new Rect(Size), pageUnit);

                //empty background to capture size
                int xScale = 1;
                // The default transform flips y only: a play point (x, y) becomes (x, Size.Height
                // - y), because WPF y grows downward and Visio y grows upward. Example with
                // Size.Height 500: a player at y 100 lands at y 400.
                int yScale = -1;
                double xOffset = 0;
                double yOffset = Size.Height;

                if (ImportOptions.OffenseOnTop)
                {
                    // With offense on top, y is kept and x is mirrored about the page width
                    // instead, so (x, y) becomes (wpfPageSize.Width - x, y). Example with a page
                    // width of 792: x 100 becomes 692.
                    xScale = -1;
                    yScale = 1;
                    xOffset = wpfPageSize.Width;
                    yOffset = 0;
                }

                ScaleTransform scale = new ScaleTransform(xScale, yScale);
                TranslateTransform translate = new TranslateTransform(xOffset, yOffset);
                // A TransformGroup applies its children in order, so the scale runs before the
                // translate; reversed, the flip would also negate the offset.
                TransformGroup transform = new TransformGroup();
                transform.Children.Add(scale);
                transform.Children.Add(translate);

                // BottomLeft and TopRight are opposite corners, which is what DrawRectangle takes;
                // this shape is deleted again only after the alignment move.
                VIO.Shape empty = page.DrawRectangle(visioBounds.BottomLeft.X, visioBounds.BottomLeft.Y, visioBounds.TopRight.X, visioBounds.TopRight.Y);
                ShapeHelper.NoFill(empty);
                ShapeHelper.HideBorder(empty);

                // The depth and split label colours are converted once from System.Drawing to WPF
                // colours for reuse across all players.
                System.Windows.Media.Color depthColor = ToMediaColor(ImportOptions.RouteDepthColor);
                System.Windows.Media.Color splitColor = ToMediaColor(ImportOptions.SplitColor);

                //draw routes
                foreach (IPlayer player in Players)
                {
                    // Players without render options, or with Display off, are skipped entirely,
                    // including their routes, shapes and labels.
                    PlayerRenderOptions pOptions = ImportOptions.GetPlayerOptions(player);
                    if (pOptions != null && pOptions.Display)
                    {
                        //draw at-snap route first
                        if (player.AtSnap != null)
                        {
                            // The transform is applied to the at-snap state before its route or
                            // bounds are read for drawing.
                            player.AtSnap.ApplyTransform(transform);
                            if (player.AtSnap.Route != null)
                            {
                                // Offensive routes are drawn solid, with their own end marker at
                                // the route's end; the depth label is drawn only when the route
                                // itself is drawn and depth display is on.
                                if (player.IsOffense)
                                {
                                    if (pOptions.DisplayRoute)
                                    {
                                        DrawRoute(player.AtSnap.Route, page, pageUnit, pOptions, player.AtSnap.Route.End, true, false, false);

                                        if (ImportOptions.DisplayRouteDepth)
                                        {
                                            DrawDepth(player.AtSnap.Route, page, pageUnit, depthColor, ImportOptions.RouteDepthFont);
                                        }
                                    }
                                }
                                else
                                {
                                    // Defender path and coverage are tested independently, and
                                    // coverage is drawn dashed, so a route flagged as both is
                                    // drawn twice.
                                    if (player.AtSnap.Route.IsDefenderPath && pOptions.DisplayRoute)
                                    {
                                        DrawRoute(player.AtSnap.Route, page, pageUnit, pOptions, player.AtSnap.Route.End, true, false, false);
                                    }

                                    if (player.AtSnap.Route.IsCoverage && ImportOptions.DisplayCoverage)
                                    {
                                        DrawRoute(player.AtSnap.Route, page, pageUnit, pOptions, player.AtSnap.Route.End, true, true, false);
                                    }
                                }
                            }
                        }

                        if (player.PreSnap != null)
                        {
                            player.PreSnap.ApplyTransform(transform);
                            // Motion routes are drawn reversed and dashed with a circle marker,
                            // gated only by DisplayMotion and not by DisplayRoute. With MotionEnd
                            // off the marker goes on the last segment; otherwise it goes on the
                            // first.
                            if (player.PreSnap.Route != null && ImportOptions.DisplayMotion)
                            {
                                DrawRoute(player.PreSnap.Route, page, pageUnit, pOptions, RouteEnd.Circle, !ImportOptions.MotionEnd, true, true);
                            }
                        }

                        // The player is drawn after its routes; most player shapes are brought to
                        // front so they cover the route ends.
                        DrawPlayer(player, page, pageUnit, ImportOptions.MotionEnd, pOptions);

                        // Pumps pending Windows Forms messages once per drawn player.
                        System.Windows.Forms.Application.DoEvents();

                        // Split labels are drawn only for offense, after the player shape;
                        // DisplayMotion decides whether the pre-snap label is drawn too.
                        if (player.IsOffense && pOptions.DisplaySplit)
                        {
                            DrawSplit(player, page, pageUnit, splitColor, ImportOptions.SplitFont, ImportOptions.DisplayMotion);
                        }
                    }
                }

                System.Windows.Forms.Application.DoEvents();

                //resize and position page
                VIO.Selection visibleFlips = page.CreateSelection(VIO.VisSelectionTypes.visSelTypeAll, VIO.VisSelectMode.visSelModeSkipSuper, Type.Missing);

                if (ImportOptions.ScaleToBackground)
                {
                    string backgroundFile = ImportOptions.BackgroundFile;

                    // A missing background file throws before anything is saved.
                    if (!System.IO.File.Exists(backgroundFile))
                    {
                        throw new Exception("The background image " + backgroundFile + " does not exists.  Please update your Background image and try again.");
                    }

                    if (ImportOptions.OffenseOnTop)
                    {
                        // Mirrored layouts import a flipped copy of the background, returned as a
                        // new path; that copy is deleted right after import and any failure to
                        // delete it is ignored.
                        backgroundFile = ImportOptions.CreateFlippedBackgroundFile();
                    }

                    VIO.Shape image = page.Import(backgroundFile);

                    if (ImportOptions.OffenseOnTop)
                    {
                        try
                        {
                            System.IO.File.Delete(backgroundFile);
                        }
                        catch
                        { }
                    }

                    // Centres the image at half the page width and height in page units, then puts
                    // it behind every drawn shape.
                    ShapeHelper.MoveToLocation(image, new System.Windows.Point(pageSize.Width / 2, pageSize.Height / 2));
                    image.SendToBack();

                    // The image goes on a layer named Background, whose cell at index 7 is then
                    // set to 1.
                    VIO.Layer bgLayer = PageHelper.AddLayer(page, "Background");
                    bgLayer.Add(image, 0);

                    ShapeHelper.NoFill(image);
                    ShapeHelper.HideBorder(image);

                    VIO.Cell dPrintCell = bgLayer[7];
                    dPrintCell.ResultIU = 1;

                    //have to put these here to avoid the refcount not being 0 for "Print" when it tries to re-add it (we do not have a return object)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(image);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dPrintCell);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(bgLayer);

                    // Line of scrimmage position from the options at 72 per inch; the flag passed
                    // is the inverse of OffenseOnTop.
                    float dpi = (float)ImportOptions.ConvertLineOfScrimmageToDPI(72, !ImportOptions.OffenseOnTop);
                    // The same line in play coordinates, pushed through the flip transform so both
                    // values share one orientation.
                    System.Windows.Point los = transform.Transform(new System.Windows.Point(0, ScaledLineOfScrimmage));

                    // The vertical gap in points, converted to page units. Example: dpi 300 and
                    // los.Y 250 give 50 pt, about 0.69 on an inch page, and every selected shape
                    // is shifted up by that much so the play's line meets the background's line.
                    double loy = ValueForUnit(((double)dpi - los.Y), pageUnit);

                    // Move takes relative offsets, so x stays put and only y changes.
                    visibleFlips.Move(0, loy, Type.Missing);
                }
                else
                {
                    // Measures the bounding size of the selection; the false argument is passed as
                    // is.
                    SizePosition sizePosition = new SizePosition(visibleFlips, false);

                    double posY = 0;

                    if (ImportOptions.OffenseOnTop)
                    {
                        // With offense on top, the content is shifted up by the spare height so it
                        // sits against the top edge; otherwise posY stays 0 and the content keeps
                        // its vertical place.
                        posY = pageSize.Height - sizePosition.Height.Value;
                    }

                    // Horizontal shift of half the spare width. Example: a page 11 wide and
                    // content 8 wide give a shift of 1.5, which centres the content when its left
                    // edge is at 0, as the sizing rectangle's is.
                    visibleFlips.Move((pageSize.Width - sizePosition.Width.Value) / 2, posY, Type.Missing);

                    // An invisible rectangle from (0, 0) to the full page size goes on a KeepScale
                    // layer, whose cells at index 5 and 7 are set to 0 and 1.
                    VIO.Layer keepScaleLayer = PageHelper.AddLayer(page, "KeepScale");
                    VIO.Shape keepScaleEmpty = page.DrawRectangle(0, 0, pageSize.Width, pageSize.Height);
                    keepScaleLayer.Add(keepScaleEmpty, 0);

                    ShapeHelper.NoFill(keepScaleEmpty);
                    ShapeHelper.HideBorder(keepScaleEmpty);

                    VIO.Cell keepScaleLock = keepScaleLayer[5];
                    keepScaleLock.ResultIU = 0;

                    VIO.Cell keepScalePrint = keepScaleLayer[7];
                    keepScalePrint.ResultIU = 1;

                    //have to put these here to avoid the refcount not being 0 for "Print" when it tries to re-add it (we do not have a return object)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(keepScalePrint);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(keepScaleLock);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(keepScaleLayer);
                }

                // The sizing rectangle is removed only after the measuring and the move, both of
                // which needed it in the selection.
                empty.Delete();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(visibleFlips);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(empty);

                // Play info, play data and both rosters are written onto the page before saving,
                // so they are stored in the file.
                PlayHelper.SetPlayInfo(page, Info);
                PlayHelper.SetPlayData(page, Data);
                PlayHelper.SetLantatraPlayData(page, LantatraData);
                PlayHelper.SetLANTATRARosterOff(page, Off);
                PlayHelper.SetLANTATRARosterDef(page, Def);

                // The document is saved and closed before the COM references are freed, in reverse
                // order of acquisition.
                document.SaveAs(targetFile);
                document.Close();

                System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
            }

            return targetFile;
        }

        #endregion

        #region Shapes

        /// <summary>
        /// The first access to either master opens the stencil; later calls reuse the static
        /// masters.
        /// </summary>
        private VIO.Master MasterTriangle
        {
            get
            {
                if (basicMasters == null)
                {
                    InitializeBasicMasters();
                }

                // The master is looked up by its exact name in the stencil.
                return basicMasters["Triangle"];
            }
        }

        private VIO.Master MasterStar
        {
            get
            {
                if (basicMasters == null)
                {
                    InitializeBasicMasters();
                }

                return basicMasters["5-Point Star"];
            }
        }

        /// <summary>
        /// Static, so the stencil is opened once and shared by every instance, through whichever
        /// application opened it first.
        /// </summary>
        private static VIO.Document basicStencil;
        private static VIO.Masters basicMasters;

        private void InitializeBasicMasters()
        {
            VIO.Documents documents = application.Documents;
            
            // Opened hidden so no window appears; the stencil is given by file name only.
            basicStencil = documents.OpenEx("Basic Shapes.vss", (short)VIO.VisOpenSaveArgs.visOpenHidden);
            basicMasters = basicStencil.Masters;

            // Only the Documents collection is released; the stencil and its masters stay
            // referenced in the static fields.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(documents);
        }

        #endregion

        #region SubDrawings

        /// <summary>
        /// Draws the route depth as a borderless, unfilled text box beside DepthLocation, and draws
        /// nothing when DepthSide is None. The text is measured in points with the font and then
        /// converted together with the location.
        /// </summary>
        private void DrawDepth(IRoute route, VIO.Page page, String pageUnit, System.Windows.Media.Color color, System.Drawing.Font font)
        {
            if (route.DepthSide != DepthSide.None)
            {
                String depth = route.Depth.ToString();

                // The leading space pads the measured width, so the box is slightly wider than the
                // digits.
                Size depthSizePt = WPFHelper.GetSizeForTextWPF(" " + depth, font);

                double x = route.DepthLocation.X;
                // On the Right side the box ends at the location; on any other side it starts
                // there. Example: location (100, 200) and a measured 20 x 12 give x 80 for Right,
                // otherwise x 100, with the box spanning y 188 to 200 in both cases.
                if (route.DepthSide == DepthSide.Right)
                {
                    x = route.DepthLocation.X - (depthSizePt.Width);
                }

                double y = route.DepthLocation.Y - depthSizePt.Height;
                Rect depthBounds = BoundsForUnit(new Rect(x, y, depthSizePt.Width, depthSizePt.Height), pageUnit);

                VIO.Shape depthShape = page.DrawRectangle(depthBounds.BottomLeft.X, depthBounds.BottomLeft.Y, depthBounds.TopRight.X, depthBounds.TopRight.Y);
                depthShape.Text = depth;

                SetFontAndColor(depthShape, font, color);

                ShapeHelper.RemoveTextBlockMargins(depthShape);
                ShapeHelper.HideBorder(depthShape);
                ShapeHelper.NoFill(depthShape);
                // Gives the shape an ExcludeFromParsing user property with the value True.
                ShapeHelper.SetUserProperty(depthShape, "ExcludeFromParsing", true.ToString());

                System.Runtime.InteropServices.Marshal.ReleaseComObject(depthShape);
            }
        }

        /// <summary>
        /// Copies the four ARGB channels unchanged.
        /// </summary>
        private System.Windows.Media.Color ToMediaColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Converts the route's path geometry into Visio shapes, one or more per segment, then sets
        /// the end marker, line style and grouping for each figure, so a multi-figure route yields
        /// separate groups. endType picks the marker, end puts it on the last segment's end or the
        /// first segment's begin, and reverse is passed to GetPathGeometry.
        /// </summary>
        private void DrawRoute(IRoute playerRoute, VIO.Page page, String pageUnit, PlayerRenderOptions options, RouteEnd endType, bool end, bool isDashed, bool reverse)
        {
            if (playerRoute != null)
            {
                PathGeometry fullRoute = playerRoute.GetPathGeometry(reverse);

                foreach (PathFigure figure in fullRoute.Figures)
                {
                    // prevPoint stays in points and is converted again for each segment start, so
                    // each shape begins where the previous segment ended.
                    Point prevPoint = figure.StartPoint;
                    List<VIO.Shape> segments = new List<VIO.Shape>();

                    foreach (PathSegment segment in figure.Segments)
                    {
                        Point startPoint = PointForUnit(prevPoint, pageUnit);
                        // Segment types not matched below draw no shape and add nothing to
                        // segments.
                        VIO.Shape routeShape = null;

                        if (segment is ArcSegment)
                        {
                            ArcSegment arc = segment as ArcSegment;
                            //We do not use arcs in our routes, so have intentionally not implemented this.
                            throw new NotImplementedException("Cannot process Route with ArcSegment, not implemented!");
                        }
                        else if (segment is BezierSegment)
                        {
                            BezierSegment bezier = segment as BezierSegment;

                            // A cubic Bezier as 8 doubles: start, two control points, end, each as
                            // x then y; DrawBezier is given degree 3.
                            Array points = new double[8];
                            points.SetValue(startPoint.X, 0);
                            points.SetValue(startPoint.Y, 1);

                            Point p1 = PointForUnit(bezier.Point1, pageUnit);
                            points.SetValue(p1.X, 2);
                            points.SetValue(p1.Y, 3);

                            Point p2 = PointForUnit(bezier.Point2, pageUnit);
                            points.SetValue(p2.X, 4);
                            points.SetValue(p2.Y, 5);

                            Point p3 = PointForUnit(bezier.Point3, pageUnit);
                            points.SetValue(p3.X, 6);
                            points.SetValue(p3.Y, 7);

                            routeShape = page.DrawBezier(ref points, 3, 8);
                            segments.Add(routeShape);

                            // Stored in points, the unit that PointForUnit expects for the next
                            // start.
                            prevPoint = bezier.Point3;
                        }
                        else if (segment is LineSegment)
                        {
                            LineSegment line = segment as LineSegment;
                            Point linePoint = PointForUnit(line.Point, pageUnit);
                            routeShape = page.DrawLine(startPoint.X, startPoint.Y, linePoint.X, linePoint.Y);
                            segments.Add(routeShape);
                            prevPoint = line.Point;
                        }
                        else if (segment is PolyBezierSegment)
                        {
                            PolyBezierSegment polyBezier = segment as PolyBezierSegment;

                            // Three points make each cubic piece, and integer division drops any
                            // leftover. Example: 7 points give 2 pieces; the 7th point is not
                            // drawn, yet prevPoint still moves to it.
                            int count = polyBezier.Points.Count / 3;
                            Point prevPt = startPoint;

                            for (int i = 0; i < count; i++)
                            {
                                Array points = new double[8];
                                points.SetValue(prevPt.X, 0);
                                points.SetValue(prevPt.Y, 1);

                                Point p1 = PointForUnit(polyBezier.Points[i * 3 + 0], pageUnit);
                                points.SetValue(p1.X, 2);
                                points.SetValue(p1.Y, 3);

                                Point p2 = PointForUnit(polyBezier.Points[i * 3 + 1], pageUnit);
                                points.SetValue(p2.X, 4);
                                points.SetValue(p2.Y, 5);

                                Point p3 = PointForUnit(polyBezier.Points[i * 3 + 2], pageUnit);
                                points.SetValue(p3.X, 6);
                                points.SetValue(p3.Y, 7);

                                routeShape = page.DrawBezier(ref points, 3, 8);
                                segments.Add(routeShape);

                                // prevPt is kept in page units, so the next piece starts at this
                                // piece's end without a second conversion.
                                prevPt = PointForUnit(polyBezier.Points[i * 3 + 2], pageUnit);
                            }

                            // An empty point list makes Last() throw InvalidOperationException.
                            prevPoint = polyBezier.Points.Last();
                        }
                        else if (segment is PolyLineSegment)
                        {
                            PolyLineSegment polyLine = segment as PolyLineSegment;

                            // One shape for the whole polyline: the start point plus every point,
                            // two doubles each. Example: 3 points give 8 doubles.
                            Array points = new double[(polyLine.Points.Count + 1) * 2];

                            int index = 0;
                            points.SetValue(startPoint.X, index++);
                            points.SetValue(startPoint.Y, index++);

                            foreach (Point pp in polyLine.Points)
                            {
                                Point point = PointForUnit(pp, pageUnit);
                                points.SetValue(point.X, index++);
                                points.SetValue(point.Y, index++);
                            }

                            routeShape = page.DrawPolyline(ref points, 8);
                            segments.Add(routeShape);

                            prevPoint = polyLine.Points.Last();
                        }
                        else if (segment is PolyQuadraticBezierSegment)
                        {
                            PolyQuadraticBezierSegment polyQuadBezier = segment as PolyQuadraticBezierSegment;

                            // Two points make each quadratic piece (control, then end), drawn as 6
                            // doubles with degree 2.
                            int count = polyQuadBezier.Points.Count / 2;
                            Point prevPt = startPoint;

                            for (int i = 0; i < count; i++)
                            {
                                Array points = new double[6];
                                points.SetValue(prevPt.X, 0);
                                points.SetValue(prevPt.Y, 1);

                                Point p1 = PointForUnit(polyQuadBezier.Points[i * 2 + 0], pageUnit);
                                points.SetValue(p1.X, 2);
                                points.SetValue(p1.Y, 3);

                                Point p2 = PointForUnit(polyQuadBezier.Points[i * 2 + 1], pageUnit);
                                points.SetValue(p2.X, 4);
                                points.SetValue(p2.Y, 5);

                                routeShape = page.DrawBezier(ref points, 2, 8);
                                segments.Add(routeShape);

                                prevPt = PointForUnit(polyQuadBezier.Points[i * 2 + 1], pageUnit);
                            }

                            prevPoint = polyQuadBezier.Points.Last();
                        }
                        else if (segment is QuadraticBezierSegment)
                        {
                            QuadraticBezierSegment quadBeiser = segment as QuadraticBezierSegment;

                            // A single quadratic: start, control and end as 6 doubles.
                            Array points = new double[6];
                            points.SetValue(startPoint.X, 0);
                            points.SetValue(startPoint.Y, 1);

                            Point p1 = PointForUnit(quadBeiser.Point1, pageUnit);
                            points.SetValue(p1.X, 2);
                            points.SetValue(p1.Y, 3);

                            Point p2 = PointForUnit(quadBeiser.Point2, pageUnit);
                            points.SetValue(p2.X, 4);
                            points.SetValue(p2.Y, 5);

                            routeShape = page.DrawBezier(ref points, 2, 8);
                            segments.Add(routeShape);

                            prevPoint = quadBeiser.Point2;
                        }
                    }

                    //update route ends
                    if (endType == RouteEnd.Block)
                    {
                        // For a block end the last drawn segment gets the square cap, then a
                        // separate line from Block.Start to Block.End is added to segments so it
                        // is styled and grouped with the route; segments.Last() needs at least one
                        // drawn segment.
                        VIO.Shape routeShape = segments.Last();
                        ShapeHelper.SetLineCap(routeShape, squareCap);

                        Point start = PointForUnit(playerRoute.Block.Start, pageUnit);
                        Point blockEnd = PointForUnit(playerRoute.Block.End, pageUnit);

                        VIO.Shape blockShape = page.DrawLine(start.X, start.Y, blockEnd.X, blockEnd.Y);
                        segments.Add(blockShape);
                    }
                    else
                    {
                        //other possibility we need to handle
                        int arrowType = 0;

                        // Any other end type leaves arrowType at 0.
                        if (endType == RouteEnd.Circle)
                        {
                            arrowType = endTypeRound;
                        }
                        else if (endType == RouteEnd.Arrow)
                        {
                            arrowType = endTypeArrow;
                        }

                        //something bad happens here - let's protect
                        if (segments.Count > 0)
                        {
                            if (end)
                            {
                                // When end is false, the marker goes on the beginning of the first
                                // segment. Motion routes are drawn reversed, so that is the
                                // player's start point.
                                VIO.Shape linkShape = segments.Last();
                                ShapeHelper.SetEndArrowType(linkShape, arrowType);
                            }
                            else
                            {
                                VIO.Shape linkShape = segments.First();
                                ShapeHelper.SetBeginArrowType(linkShape, arrowType);
                            }
                        }
                    }

                    //update customer styles
                    foreach (VIO.Shape segment in segments)
                    {
                        // Every shape, the block line included, gets the options' line width,
                        // route colour and cap 0; dashing is added only when isDashed is set.
                        ShapeHelper.SetLineWidth(segment, options.LineWidth);
                        ShapeHelper.SetLineColor(segment, options.Route);
                        ShapeHelper.SetLineCap(segment, 0);

                        if (isDashed)
                            ShapeHelper.SetLineStyle(segment, dashStyle);
                    }

                    // Grouping needs two or more shapes, so a single-segment route stays a lone
                    // shape.
                    if (segments.Count > 1)
                    {
                        // Starts from an empty selection so that only this figure's shapes are
                        // grouped.
                        VIO.Selection groupShapes = page.CreateSelection(VIO.VisSelectionTypes.visSelTypeEmpty, VIO.VisSelectMode.visSelModeSkipSuper, Type.Missing);

                        foreach (VIO.Shape segment in segments)
                        {
                            groupShapes.Select(segment, (short)VIO.VisSelectArgs.visSelect);
                        }

                        VIO.Shape routeGroup = groupShapes.Group();

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(groupShapes);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(routeGroup);
                    }

                    //Dispose Objects
                    foreach (VIO.Shape segment in segments)
                    {
                        // Sent to back so that player shapes brought to front sit above the
                        // routes; each COM reference is released after use.
                        segment.SendToBack();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(segment);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the player marker in its configured shape at pre-snap or at-snap bounds; shapes
        /// not listed in the switch draw nothing.
        /// </summary>
        private void DrawPlayer(IPlayer player, VIO.Page page, string pageUnit, bool motionEnd, PlayerRenderOptions options)
        {
            Rect bounds;

            // The pre-snap position is used only when a motion route exists, motion is displayed
            // and MotionEnd is off; otherwise AtSnap must be non-null.
            if (player.PreSnap != null && player.PreSnap.Route != null && !motionEnd && ImportOptions.DisplayMotion)
            {
                bounds = BoundsForUnit(player.PreSnap.ScaledBounds, pageUnit);
            }
            else
            {
                bounds = BoundsForUnit(player.AtSnap.ScaledBounds, pageUnit);
            }
            
            // A non-empty Label replaces the jersey number as the shape's text.
            String jersey = String.IsNullOrEmpty(player.Label) ? player.Jersey : player.Label;

            switch (options.Shape)
            {
                case PlayerShape.Circle:
                case PlayerShape.CircleBlock:
                    {
                        VIO.Shape shape = page.DrawOval(bounds.BottomLeft.X, bounds.BottomLeft.Y, bounds.TopRight.X, bounds.TopRight.Y);
                        if (options.DisplayJersey)
                            shape.Text = jersey;
                        // The fill comes from the options with a last argument of 0; the outline
                        // is always black at the player line width.
                        ShapeHelper.SetFillColor(shape, options.Color, 0);
                        ShapeHelper.SetLineColor(shape, System.Windows.Media.Colors.Black);
                        ShapeHelper.SetLineWidth(shape, options.PlayerLineWidth);
                        SetFontAndColor(shape, options.Font, options.Text);
                        ShapeHelper.RemoveTextBlockMargins(shape);
                        shape.BringToFront();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    break;

                case PlayerShape.Square:
                case PlayerShape.Rectangle:
                    {
                        VIO.Shape shape = page.DrawRectangle(bounds.BottomLeft.X, bounds.BottomLeft.Y, bounds.TopRight.X, bounds.TopRight.Y);
                        if (options.DisplayJersey)
                            shape.Text = jersey;
                        ShapeHelper.SetFillColor(shape, options.Color, 0);
                        ShapeHelper.SetLineColor(shape, System.Windows.Media.Colors.Black);
                        ShapeHelper.SetLineWidth(shape, options.PlayerLineWidth);
                        SetFontAndColor(shape, options.Font, options.Text);
                        ShapeHelper.RemoveTextBlockMargins(shape);
                        shape.BringToFront();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    break;

                case PlayerShape.Triangle:
                    {
                        // The master is dropped at the bottom-left corner, then resized and
                        // re-pinned at the centre of the bounds, so the drop point only places the
                        // shape at first.
                        VIO.Shape shape = page.Drop(MasterTriangle, bounds.BottomLeft.X, bounds.BottomLeft.Y);
                        if (options.DisplayJersey)
                            shape.Text = jersey;
                        ShapeHelper.SetSize(shape, bounds.Size);
                        ShapeHelper.SetPinLocation(shape, new Point((bounds.Left + bounds.Right) / 2, (bounds.Top + bounds.Bottom) / 2));
                        ShapeHelper.SetFillColor(shape, options.Color, 0);
                        ShapeHelper.SetLineColor(shape, System.Windows.Media.Colors.Black);
                        ShapeHelper.SetLineWidth(shape, options.PlayerLineWidth);
                        SetFontAndColor(shape, options.Font, options.Text);
                        ShapeHelper.RemoveTextBlockMargins(shape);
                        shape.BringToFront();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    break;

                case PlayerShape.Star:
                    {
                        VIO.Shape shape = page.Drop(MasterStar, bounds.BottomLeft.X, bounds.BottomLeft.Y);
                        if (options.DisplayJersey)
                            shape.Text = jersey;
                        // The star is drawn at twice the bounds. Example: 20 x 20 bounds give a 40
                        // x 40 star centred on the same point.
                        ShapeHelper.SetSize(shape, new Size(bounds.Size.Width * 2, bounds.Size.Height * 2));
                        ShapeHelper.SetPinLocation(shape, new Point((bounds.Left + bounds.Right) / 2, (bounds.Top + bounds.Bottom) / 2));
                        ShapeHelper.SetFillColor(shape, options.Color, 0);
                        ShapeHelper.SetLineColor(shape, System.Windows.Media.Colors.Black);
                        ShapeHelper.SetLineWidth(shape, options.PlayerLineWidth);
                        SetFontAndColor(shape, options.Font, options.Text);
                        ShapeHelper.RemoveTextBlockMargins(shape);
                        shape.BringToFront();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    break;

                case PlayerShape.Text:
                    {
                        // Text always uses at-snap bounds and always shows its label, whatever
                        // DisplayJersey and the motion settings say, and it is not brought to
                        // front.
                        Rect textBounds = BoundsForUnit(player.AtSnap.ScaledBounds, pageUnit);
                        VIO.Shape shape = page.DrawRectangle(textBounds.BottomLeft.X, textBounds.BottomLeft.Y, textBounds.TopRight.X, textBounds.TopRight.Y);
                        shape.Text = jersey;
                        SetFontAndColor(shape, options.Font, options.Text);
                        ShapeHelper.RemoveTextBlockMargins(shape);
                        ShapeHelper.HideBorder(shape);
                        ShapeHelper.NoFill(shape);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws split labels near the player: the at-snap label centred, the pre-snap label
        /// right-aligned. Each is skipped when its text is empty or its mark is Attached or None.
        /// </summary>
        private void DrawSplit(IPlayer player, VIO.Page page, string pageUnit, System.Windows.Media.Color color, System.Drawing.Font font, bool displayPreSnap)
        {
            if (!String.IsNullOrEmpty(player.AtSnap.SplitText) && player.AtSnap.Split != SplitMark.Attached && player.AtSnap.Split != SplitMark.None)
            {
                //we will set font
                Rect bounds = BoundsForUnit(player.AtSnap.ScaledBounds, pageUnit);

                Size msize = SizeForUnit(WPFHelper.GetSizeForTextWPF(" " + player.AtSnap.SplitText, font), pageUnit);

                // Centred on the player and placed one player height below its Y. Example: bounds
                // X 1, Y 2, 0.5 x 0.5, with text 0.3 x 0.2, give a box from x 1.1 to 1.4 and y 1.5
                // to 1.7.
                double x = bounds.Left + (bounds.Width / 2) - (msize.Width / 2);
                double y = bounds.Top - bounds.Height;

                VIO.Shape msplitShape = page.DrawRectangle(x, y, x + msize.Width, y + msize.Height);
                msplitShape.Text = player.AtSnap.SplitText;

                SetFontAndColor(msplitShape, font, color);

                ShapeHelper.RemoveTextBlockMargins(msplitShape);
                ShapeHelper.HideBorder(msplitShape);
                ShapeHelper.NoFill(msplitShape);
                ShapeHelper.SetUserProperty(msplitShape, "ExcludeFromParsing", true.ToString());

                System.Runtime.InteropServices.Marshal.ReleaseComObject(msplitShape);
            }

            // The pre-snap label needs displayPreSnap, which the caller passes as DisplayMotion,
            // and a pre-snap state with its own text.
            if (displayPreSnap && player.PreSnap != null && !String.IsNullOrEmpty(player.PreSnap.SplitText) && player.PreSnap.Split != SplitMark.Attached && player.PreSnap.Split != SplitMark.None)
            {
                //we will set font
                Rect pre_bounds = BoundsForUnit(player.PreSnap.ScaledBounds, pageUnit);
                Size pre_msize = SizeForUnit(WPFHelper.GetSizeForTextWPF(" " + player.PreSnap.SplitText, font), pageUnit);

                // The label's right edge lines up with the right edge of the pre-snap bounds.
                double pretx = pre_bounds.Left + (pre_bounds.Width) - pre_msize.Width;
                double prety = pre_bounds.Top - (pre_bounds.Height);

                VIO.Shape preSplitShape = page.DrawRectangle(pretx, prety, pretx + pre_msize.Width, prety + pre_msize.Height);
                preSplitShape.Text = player.PreSnap.SplitText;

                SetFontAndColor(preSplitShape, font, color);

                ShapeHelper.RemoveTextBlockMargins(preSplitShape);
                ShapeHelper.HideBorder(preSplitShape);
                ShapeHelper.NoFill(preSplitShape);
                ShapeHelper.SetUserProperty(preSplitShape, "ExcludeFromParsing", true.ToString());

                System.Runtime.InteropServices.Marshal.ReleaseComObject(preSplitShape);
            }
        }

        /// <summary>
        /// Applies font face, size, style and colour; the face is looked up by name in the font
        /// table of whatever document is active at call time, to get the numeric ID that
        /// ShapeHelper needs.
        /// </summary>
        private void SetFontAndColor(VIO.Shape shape, System.Drawing.Font font, System.Windows.Media.Color color)
        {
            VIO.Document document = application.ActiveDocument;
            VIO.Fonts fonts = document.Fonts;

            VIO.Font fontID = fonts[font.Name];
            int fontIDValue = fontID.ID;

            ShapeHelper.SetFont(shape, fontIDValue);
            ShapeHelper.SetFontSize(shape, font.Size);
            ShapeHelper.SetTextStyle(shape, font);
            ShapeHelper.SetTextColor(shape, color);

            System.Runtime.InteropServices.Marshal.ReleaseComObject(fontID);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(fonts);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
        }

        #endregion

        #region Unit Conversion Functions

        /// <summary>
        /// Each component is converted separately from points; the conversion is a plain scale, so
        /// position and size change alike. Example: 72 pt becomes 1 on an inch page.
        /// </summary>
        private Rect BoundsForUnit(Rect bounds, string unit)
        {
            double x = application.ConvertResult(bounds.X, pixelUnit, unit);
            double y = application.ConvertResult(bounds.Y, pixelUnit, unit);
            double width = application.ConvertResult(bounds.Width, pixelUnit, unit);
            double height = application.ConvertResult(bounds.Height, pixelUnit, unit);

            return new Rect(x, y, width, height);
        }

        private System.Windows.Size SizeForUnit(System.Windows.Size size, string unit)
        {
            double w = application.ConvertResult(size.Width, pixelUnit, unit);
            double h = application.ConvertResult(size.Height, pixelUnit, unit);

            return new System.Windows.Size(w, h);
        }

        private System.Windows.Point PointForUnit(System.Windows.Point point, string unit)
        {
            return PointForUnit(point.X, point.Y, unit);
        }

        private System.Windows.Point PointForUnit(double x, double y, string unit)
        {
            double rX = application.ConvertResult(x, pixelUnit, unit);
            double rY = application.ConvertResult(y, pixelUnit, unit);

            return new System.Windows.Point(rX, rY);
        }

        /// <summary>
        /// Single-value form, used for the vertical scrimmage offset.
        /// </summary>
        private double ValueForUnit(double value, string unit)
        {
            return application.ConvertResult(value, pixelUnit, unit);
        }

        #endregion
    }
}
