using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using System.Windows.Media;
using MileNor.Integrations.Core.Models.LANTATRA;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using PlayerRenderOptions = MileNor.Core.Models.PlayerRenderOptions;
using PlayerShape = MileNor.Core.Models.PlayerShape;
using Shape = Microsoft.Office.Interop.Visio.Shape;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;
using DepthSide = MileNor.Core.Models.DepthSide;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Visio play diagram drawings
    /// </summary>
    public class VisioDrawingController : DrawingController
    {
        #region Instance Fields

        private readonly Application _app;
        private double _pageHeight;

        #endregion Instance Fields

        #region Constructors

        public VisioDrawingController(Application application)
        {
            _app = application ?? throw new ArgumentNullException(nameof(application));
        }

        #endregion Constructors

        protected override DrawingBatch CreateBatch() => new VisioDrawingBatch();

        /// <summary>
        /// Creates a drawing directly as a Visio document holding one page for the play.
        /// </summary>
        protected override string CreateDrawing(
            PlayCardSvg playCard,
            PlayDiagramSettings settings,
            ConfigurationOverride configuration,
            JALRITECColumnSet.AutoNames names)
        {
            Document document = null;

            try
            {
                if (_app.TryAddNewDocument(out document))
                {
                    Microsoft.Office.Interop.Visio.Pages pages = document.Pages;
                    Page page = pages[1];

                    // Visio pages are sized in inches; the play card is laid out in points.
                    System.Windows.Size pageSize = settings.GetPageSize(72);
                    page.SetPageSizeInInches(new System.Windows.Size(pageSize.Width / 72, pageSize.Height / 72));
                    _pageHeight = pageSize.Height;

                    // The play-card-sized invisible rectangle anchors the placement below, as the
                    // PowerPoint drawing's does; it is deleted once the layout is done.
                    Shape temp = DrawBox(page, new System.Windows.Rect(0, 0, playCard.Size.Width, playCard.Size.Height), false);
                    temp.NoFill();
                    temp.HideBorder();

                    if (playCard.Players != null)
                    {
                        foreach (PlayerSvg player in playCard.Players)
                        {
                            // The fast path asks the batch for render options instead of
                            // computing them from settings for each player.
                            PlayerRenderOptions playerOptions = FastPath ? ActiveBatch.GetPlayerOptions(settings, player) : settings.GetPlayerOptions(player);
                            if (!playerOptions.Display) continue;

                            IRoute route = player.AtSnap.Route;
                            if (route != null)
                            {
                                if (player.IsOffense)
                                {
                                    if (playerOptions.DisplayRoute)
                                    {
                                        DrawRoute(route, page, playerOptions, route.End, false, false, playerOptions.DisplayTargeted && player.IsTargeted);
                                        if (settings.DisplayRouteDepth) DrawDepth(route, page, settings);
                                    }
                                }
                                else
                                {
                                    if (route.IsDefenderPath && playerOptions.DisplayRoute) DrawRoute(route, page, playerOptions, route.End, false, false);
                                    if (route.IsCoverage && settings.DisplayCoverage) DrawRoute(route, page, playerOptions, route.End, true, false);
                                }
                            }

                            if (player.PreSnap != null && player.PreSnap.Route != null && settings.DisplayMotion)
                            {
                                DrawRoute(player.PreSnap.Route, page, playerOptions, settings.MotionAtEnd ? RouteEnd.None : RouteEnd.Circle, true, true);
                            }

                            // Shading is only drawn for shapes that support a shade glyph; the
                            // player's own fill is then left clear so the shade shows through.
                            bool shadeGlyph = settings.DisplayShade && player.Shade.HasValue && SupportsShadeGlyph(playerOptions.Shape);
                            if (shadeGlyph) DrawShade(player, page, settings, playerOptions);

                            DrawPlayer(player, page, PlayerAtSnap(settings), playerOptions, shadeGlyph);

                            if (player.IsOffense && playerOptions.DisplaySplit) DrawSplit(player, page, settings);
                        }
                    }

                    PlaceDrawing(page, playCard, settings, pageSize);
                    temp.Delete();
                    Marshal.ReleaseComObject(temp);

                    SetPlayMetadata(page, playCard);
                    // The page's name is the play's name, as the PowerPoint drawing's slide note.
                    if (!string.IsNullOrEmpty(names.Name)) page.Rename(names.Name);

                    string savePath = FileHelper.EnsureExtension(names.FilePath, ".vsdx");
                    FileHelper.SafeDeleteFile(savePath);
                    document.SaveAs(savePath);

                    return savePath;
                }

                // A null result means no document could be created and nothing was saved.
                return null;
            }
            finally
            {
                if (document != null)
                {
                    // The drawing document is always closed, even after a failed save.
                    document.Close();
                    Marshal.ReleaseComObject(document);
                }
            }
        }

        protected override bool GetHasActiveDocument()
        {
            Document document = null;
            try { return _app.TryGetActiveDocument(out document); }
            finally { if (document != null) Marshal.ReleaseComObject(document); }
        }

        protected override string GetActiveDocumentName()
        {
            Document document = null;
            try { return _app.TryGetActiveDocument(out document) ? Path.GetFileNameWithoutExtension(document.Name) : null; }
            finally { if (document != null) Marshal.ReleaseComObject(document); }
        }

        protected override List<ActivePlayDiagram> GetActiveDocumentPlaysInternal()
        {
            var plays = new List<ActivePlayDiagram>();
            Page[] pages = _app.GetActiveDocumentPages();

            for (int i = 0; i < pages.Length; i++)
            {
                try
                {
                    // Page numbers are 1-based and stored as the play's position.
                    var play = new ActivePlayDiagram(i + 1, pages[i].Name);
                    if (pages[i].TryGetTagValueAsDictionary("PlayData", out Dictionary<string, object> playData))
                    {
                        play.SetPlayData(playData);
                    }

                    plays.Add(play);
                }
                finally
                {
                    Marshal.ReleaseComObject(pages[i]);
                }
            }

            return plays;
        }

        protected override bool CreateActiveDocument()
        {
            Document document = null;

            try
            {
                // The reference is only used to confirm creation, so it is released right away.
                return _app.TryAddNewDocument(out document);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Could not create a new drawing.", ex);
                return false;
            }
            finally
            {
                if (document != null) Marshal.ReleaseComObject(document);
            }
        }

        protected override bool AddToActiveDocument(string filePath, PlayCardSvg playCard, PlayDiagramSettings settings, JALRITECColumnSet.AutoNames names)
        {
            return InsertPlayFile(filePath, names?.Name, page => SetPlayMetadata(page, playCard));
        }

        protected override bool AddFileToActiveDocument(string filePath, PlayDiagramSettings settings, string name)
        {
            // The saved play file's page carries its metadata in user cells; CopyTo brings them along.
            return InsertPlayFile(filePath, name, page => { });
        }

        /// <summary>
        /// Draws the player at its snap spot (or its pre-snap spot while motion is not drawn at the end).
        /// </summary>
        private void DrawPlayer(IPlayer player, Page page, bool motionEnd, PlayerRenderOptions options, bool transparentFill)
        {
            System.Windows.Rect bounds = GetPlayerBounds(player, motionEnd);

            // A label falls back to the jersey number when it is empty.
            string label = string.IsNullOrEmpty(player.Label) ? player.Jersey : player.Label;

            double x1 = bounds.Left / 72, x2 = bounds.Right / 72;
            double y1 = ToPageY(bounds.Bottom), y2 = ToPageY(bounds.Top);
            Shape playerShape = null;
            try
            {
                switch (options.Shape)
                {
                    case PlayerShape.Circle:
                    case PlayerShape.Oval:
                    case PlayerShape.CircleBlock:
                        playerShape = page.DrawOval(x1, y1, x2, y2);
                        break;
                    case PlayerShape.Square:
                    case PlayerShape.Rectangle:
                        playerShape = page.DrawRectangle(x1, y1, x2, y2);
                        break;
                    case PlayerShape.Triangle:
                        {
                            Array xy = new[] { x1, y1, (x1 + x2) / 2, y2, x2, y1, x1, y1 };
                            playerShape = page.DrawPolyline(ref xy, 0);
                            break;
                        }
                    default:
                        // Shapes Visio does not draw show the jersey alone.
                        playerShape = page.DrawRectangle(x1, y1, x2, y2);
                        playerShape.NoFill();
                        playerShape.HideBorder();
                        break;
                }

                if (options.DisplayJersey) playerShape.SetText(label);
                playerShape.SetTextColor(options.Text);
                if (options.Font != null) playerShape.SetFontSize(options.Font.SizeInPoints);
                if (options.Shape != PlayerShape.None && options.Shape != PlayerShape.Text && options.Shape != PlayerShape.Star)
                {
                    if (transparentFill) playerShape.NoFill();
                    else playerShape.SetFillColor(options.Color);
                    playerShape.SetLineColor(System.Windows.Media.Colors.Black);
                    playerShape.SetLineWidth(options.PlayerLineWidth);
                }
            }
            finally
            {
                if (playerShape != null) Marshal.ReleaseComObject(playerShape);
            }
        }

        /// <summary>
        /// Draws each figure of the route as one polyline (curves flattened), dashed for coverage and motion.
        /// </summary>
        private void DrawRoute(IRoute playerRoute, Page page, PlayerRenderOptions options, RouteEnd endType, bool isDashed, bool reverse, bool drawTargeted = false)
        {
            PathGeometry geo = playerRoute.GetPathGeometry(reverse).GetFlattenedPathGeometry();

            foreach (PathFigure fig in geo.Figures)
            {
                var xy = new List<double> { fig.StartPoint.X / 72, ToPageY(fig.StartPoint.Y) };
                foreach (PathSegment seg in fig.Segments)
                {
                    IEnumerable<System.Windows.Point> points = seg is PolyLineSegment poly ? poly.Points
                        : seg is LineSegment lineSeg ? new[] { lineSeg.Point } : new System.Windows.Point[0];
                    foreach (System.Windows.Point p in points)
                    {
                        xy.Add(p.X / 72);
                        xy.Add(ToPageY(p.Y));
                    }
                }

                if (xy.Count < 4) continue;

                Array xyArray = xy.ToArray();
                Shape line = null;
                try
                {
                    line = page.DrawPolyline(ref xyArray, 0);
                    line.SetLineColor(options.Route);
                    line.SetLineWidth(options.LineWidth);
                    if (isDashed) line.SetLineStyle(2);
                    // Arrow and circle ends take the arrowheads of the older line's Visio play card.
                    if (endType == RouteEnd.Arrow || endType == RouteEnd.Circle) line.SetEndArrowType(endType == RouteEnd.Arrow ? 4 : 42);
                    // Routes go behind everything already drawn, so every player sits above them.
                    line.SendToBack();
                }
                finally
                {
                    if (line != null) Marshal.ReleaseComObject(line);
                }
            }

            // A block end adds the block's bar across the route's end.
            if (endType == RouteEnd.Block && playerRoute.Block != null)
            {
                Shape block = page.DrawLine(playerRoute.Block.Start.X / 72, ToPageY(playerRoute.Block.Start.Y), playerRoute.Block.End.X / 72, ToPageY(playerRoute.Block.End.Y));
                block.SetLineColor(options.Route);
                block.SetLineWidth(options.LineWidth);
                Marshal.ReleaseComObject(block);
            }

            // The targeted mark follows the path's true end and its tangent.
            if (drawTargeted && geo.Figures.Count > 0)
            {
                geo.GetPointAtFractionLength(1, out System.Windows.Point endPoint, out System.Windows.Point endTangent);
                Shape targeted = DrawBox(page, GetTargetedBounds(endPoint, endTangent, options.LineWidth), true);
                targeted.SetFillColor(options.Route);
                targeted.SetLineColor(System.Windows.Media.Colors.Black);
                targeted.SetLineWidth(options.PlayerLineWidth);
                targeted.BringToFront();
                Marshal.ReleaseComObject(targeted);
            }
        }

        /// <summary>
        /// The player's shape filled with the player color, then the shaded part drawn over it.
        /// </summary>
        private void DrawShade(IPlayer player, Page page, PlayDiagramSettings settings, PlayerRenderOptions options)
        {
            System.Windows.Rect posHolder = GetPlayerBounds(player, PlayerAtSnap(settings));
            ShadeSide side = player.Shade.Value;
            bool circular = options.Shape == PlayerShape.Circle || options.Shape == PlayerShape.Oval;

            Shape frame = DrawBox(page, posHolder, circular);
            frame.SetFillColor(options.Color);
            frame.HideBorder();
            // Decoration shapes are marked so that reading the page back skips them as players.
            frame.SetUserProperty("ExcludeFromParsing", true.ToString());
            Marshal.ReleaseComObject(frame);

            System.Windows.Rect shaded = GetShadeBounds(posHolder, side, circular);
            Shape overlay;
            if (circular && side != ShadeSide.HeadUp)
            {
                // Half the ellipse, closed along its vertical diameter: the left half runs over
                // the top from 90 to 270 degrees, the right half from 270 to 450.
                double cx = (shaded.Left + shaded.Right) / 2, cy = (shaded.Top + shaded.Bottom) / 2;
                double start = side == ShadeSide.Left ? 90 : 270;
                var xy = new List<double>();
                for (int i = 0; i <= 16; i++)
                {
                    double angle = (start + (i * 180.0 / 16)) * Math.PI / 180;
                    xy.Add((cx + (shaded.Width / 2 * Math.Cos(angle))) / 72);
                    xy.Add(ToPageY(cy - (shaded.Height / 2 * Math.Sin(angle))));
                }

                xy.Add(xy[0]);
                xy.Add(xy[1]);
                Array xyArray = xy.ToArray();
                overlay = page.DrawPolyline(ref xyArray, 0);
            }
            else
            {
                overlay = DrawBox(page, shaded, false);
            }

            overlay.SetFillColor(ToMediaColor(settings.ShadeColor));
            overlay.HideBorder();
            overlay.SetUserProperty("ExcludeFromParsing", true.ToString());
            Marshal.ReleaseComObject(overlay);
        }

        /// <summary>
        /// Writes the route's depth beside its depth point.
        /// </summary>
        private void DrawDepth(IRoute route, Page page, PlayDiagramSettings settings)
        {
            if (route.DepthSide == DepthSide.None) return;
            DrawLabel(page, GetDepthBounds(route, settings.RouteDepthFont), route.Depth.ToString(), settings.RouteDepthFont, ToMediaColor(settings.RouteDepthColor));
        }

        /// <summary>
        /// Writes the split marks under the player: at snap, and before the snap while motion is drawn.
        /// </summary>
        private void DrawSplit(IPlayer player, Page page, PlayDiagramSettings settings)
        {
            System.Windows.Media.Color color = ToMediaColor(settings.SplitColor);
            if (HasSplitLabel(player.AtSnap))
            {
                DrawLabel(page, GetSplitBounds(player.AtSnap, settings.SplitFont, true), player.AtSnap.SplitText, settings.SplitFont, color);
            }

            if (settings.DisplayMotion && player.PreSnap != null && HasSplitLabel(player.PreSnap))
            {
                DrawLabel(page, GetSplitBounds(player.PreSnap, settings.SplitFont, false), player.PreSnap.SplitText, settings.SplitFont, color);
            }
        }

        /// <summary>
        /// A borderless, unfilled text box marked as decoration.
        /// </summary>
        private void DrawLabel(Page page, System.Windows.Rect bounds, string text, System.Drawing.Font font, System.Windows.Media.Color color)
        {
            Shape label = DrawBox(page, bounds, false);
            label.SetText(text);
            label.SetTextColor(color);
            label.SetFontSize(font.SizeInPoints);
            label.NoFill();
            label.HideBorder();
            label.SetUserProperty("ExcludeFromParsing", true.ToString());
            Marshal.ReleaseComObject(label);
        }

        /// <summary>
        /// A rectangle or oval over a play card box (points, y down).
        /// </summary>
        private Shape DrawBox(Page page, System.Windows.Rect bounds, bool oval)
        {
            double x1 = bounds.Left / 72, x2 = bounds.Right / 72, y1 = ToPageY(bounds.Bottom), y2 = ToPageY(bounds.Top);
            return oval ? page.DrawOval(x1, y1, x2, y2) : page.DrawRectangle(x1, y1, x2, y2);
        }

        /// <summary>
        /// With a background image, it goes behind the play on the Background layer and the play moves
        /// so that its line of scrimmage lies on the background's; without one, the play is centered at
        /// the bottom of the page over a page-sized empty rectangle. Offense on top then turns the page
        /// about its center (the background with it, as the PowerPoint drawing's flipped background).
        /// </summary>
        private static void PlaceDrawing(Page page, PlayCardSvg playCard, PlayDiagramSettings settings, System.Windows.Size pageSize)
        {
            double pageWidth = pageSize.Width / 72, pageHeight = pageSize.Height / 72;
            Selection drawing = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);
            try
            {
                if (settings.ScaleToBackground && File.Exists(settings.BackgroundFile))
                {
                    // The background's line of scrimmage at 72 DPI against the play's scaled line:
                    // a play line at 300 against a background line at 280 moves everything up 20 points.
                    float originalLOSPos = (float)settings.ConvertValueToDPI(settings.BackgroundSettings.LineOfScrimmage, 72, false);
                    float diffLOS = playCard.ScaledLineOfScrimmage - originalLOSPos;
                    drawing.Move(0, diffLOS / 72);

                    Shape background = page.Import(settings.BackgroundFile);
                    background.ResizeTo(new System.Drawing.RectangleF(0, 0, (float)pageWidth, (float)pageHeight));
                    background.SendToBack();
                    Layer layer = page.AddLayer(MileNor.Core.Structs.VisioConstants.BackgroundLayer);
                    layer.Add(background, 0);
                    Marshal.ReleaseComObject(layer);
                    Marshal.ReleaseComObject(background);
                }
                else
                {
                    drawing.BoundingBox((short)VisBoundingBoxArgs.visBBoxUprightWH, out double left, out double bottom, out double right, out double top);
                    drawing.Move(((pageWidth - (right - left)) / 2) - left, -bottom);

                    Shape frame = page.DrawRectangle(0, 0, pageWidth, pageHeight);
                    frame.NoFill();
                    frame.HideBorder();
                    frame.SendToBack();
                    Marshal.ReleaseComObject(frame);
                }
            }
            finally
            {
                Marshal.ReleaseComObject(drawing);
            }

            if (settings.OffenseOnTop) page.FlipPlay(false, true);
        }

        /// <summary>
        /// Play card points (y down) to page inches (y up).
        /// </summary>
        private double ToPageY(double y) => (_pageHeight - y) / 72;

        /// <summary>
        /// Writes the play card's metadata into the page's user cells (PowerPoint keeps them as slide tags).
        /// </summary>
        private static void SetPlayMetadata(Page page, PlayCardSvg playCard)
        {
            page.SetUserProperty("PlayInfo", playCard.Info);
            page.SetUserProperty("PlayData", playCard.Data);
            page.SetUserProperty("LantatraPlayData", playCard.LantatraData);
        }

        /// <summary>
        /// Copies the first page of a saved play file onto a new page at the end of the active document.
        /// An empty first page (e.g. in a fresh drawing) is used for the play instead.
        /// </summary>
        private bool InsertPlayFile(string filePath, string name, Action<Page> applyMetadata)
        {
            Document document = null;
            Document source = null;
            Documents documents = null;
            Page newPage = null;

            // Opening a temporary copy keeps the user's saved play file from being locked.
            string tempPath = FileHelper.GetRandomFilePathForExtension(".vsdx");

            try
            {
                if (!_app.TryGetActiveDocument(out document))
                {
                    ServiceRegistry.MessageService.HandleWarning("There is no open drawing to add the play diagram to.");
                    return false;
                }

                File.Copy(filePath, tempPath, true);

                Microsoft.Office.Interop.Visio.Pages pages = document.Pages;
                newPage = (pages.Count == 1 && pages[1].IsPageEmpty()) ? pages[1] : pages.Add();

                documents = _app.Documents;
                source = documents.Open(tempPath);
                Page sourcePage = source.Pages[1];
                sourcePage.CopyTo(newPage);
                sourcePage.CopyUserProperties(newPage);

                applyMetadata(newPage);
                if (!string.IsNullOrEmpty(name)) newPage.Rename(name);

                return true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"An error occurred while adding play diagram '{name}' to the open drawing.", ex);
                return false;
            }
            finally
            {
                if (source != null) { source.Close(); Marshal.ReleaseComObject(source); }
                if (documents != null) Marshal.ReleaseComObject(documents);
                if (newPage != null) Marshal.ReleaseComObject(newPage);
                if (document != null) Marshal.ReleaseComObject(document);

                FileHelper.SafeDeleteFile(tempPath);
            }
        }
    }
}
