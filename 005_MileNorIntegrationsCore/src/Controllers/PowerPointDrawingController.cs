/*
 * Renders play diagrams as native PowerPoint shapes through COM interop and moves them between
 * saved .pptx files and the user's active presentation. CreateDrawing builds one slide in a hidden
 * presentation. It draws each player's routes, shade glyph, outline and labels through DrawRoute,
 * DrawShade, DrawPlayer, DrawSplit and DrawDepth, positions the result against either a background
 * image or the page, tags the slide and saves it. InsertPlayFile, reached from AddToActiveDocument
 * and AddFileToActiveDocument, copies such a file into the active presentation and then reapplies
 * its tags, note and field background. COM proxies are released with Marshal.ReleaseComObject in
 * finally blocks as soon as they are done with. When the base class's FastPath is on, values come
 * from ActiveBatch and batched "Fast" helpers replace the per-shape styling calls.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Models.Settings;
using MileNor.Core.Services;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.LANTATRA;
using App = System.Windows.Forms.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using TextFrame = Microsoft.Office.Interop.PowerPoint.TextFrame;
using Adjustments = Microsoft.Office.Interop.PowerPoint.Adjustments;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using PlayerRenderOptions = MileNor.Core.Models.PlayerRenderOptions;
using PlayerShape = MileNor.Core.Models.PlayerShape;
using DepthSide = MileNor.Core.Models.DepthSide;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// PowerPoint play diagram drawings
    /// </summary>
    public class PowerPointDrawingController : DrawingController
    {
        #region Instance Fields

        /// <summary>
        /// Set once in the constructor and used for every presentation lookup, creation and insert
        /// below; it is never released here, so its lifetime belongs to whoever supplied it.
        /// </summary>
        private readonly _Application _app;

        #endregion Instance Fields

        #region Constructors

        public PowerPointDrawingController(_Application application)
        {
            // A null application fails construction at once with ArgumentNullException rather than
            // later inside the first COM call.
            _app = application ?? throw new ArgumentNullException(nameof(application));
        }

        #endregion Constructors

        /// <summary>
        /// Each call returns a new PowerPointDrawingBatch; the fast-path branches below read player
        /// options and flipped background files through ActiveBatch instead of computing them from
        /// settings.
        /// </summary>
        protected override DrawingBatch CreateBatch() => new PowerPointDrawingBatch();

        /// <summary>
        /// Creates a drawing directly as a presentation (no intermediate SVG)
        /// </summary>
        /// <param name="playCard"></param>
        /// <param name="settings"></param>
        /// <param name="configuration"></param>
        /// <param name="names"></param>
        /// <returns></returns>
        protected override string CreateDrawing(
            PlayCardSvg playCard,
            PlayDiagramSettings settings,
            ConfigurationOverride configuration,
            JALRITECColumnSet.AutoNames names)
        {
            // Declared outside the outer try so the outer finally can close and release the hidden
            // presentation on every exit, including when drawing or saving throws part way.
            Presentation pres = null;

            try
            {
                #region Drawing

                // If no hidden presentation can be added, nothing is drawn and the method falls
                // through to return null; pres is still closed in finally if the call assigned it.
                if (_app.TryAddNewHiddenPresentation(out pres))
                {
                    // These four proxies live for the whole drawing and are released together in
                    // the inner finally, before the presentation is saved.
                    PageSetup pageSetup = null;
                    Slide slide = null;
                    Shapes shapes = null;
                    Shape temp = null;

                    try
                    {
                        pageSetup = pres.PageSetup;
                        // Requesting the page size at 72 DPI yields points, the unit PowerPoint
                        // uses for slide width, height and shape coordinates.
                        Size pageSize = settings.GetPageSize(72);
                        // The slide size type is switched to custom before width and height are
                        // written, so the slide takes the exact page dimensions from settings.
                        pageSetup.SlideSize = PpSlideSizeType.ppSlideSizeCustom;
                        pageSetup.SlideWidth = (float)pageSize.Width;
                        pageSetup.SlideHeight = (float)pageSize.Height;
                        slide = pres.AddSlide();
                        shapes = slide.Shapes;

                        // An invisible card-sized rectangle at the origin. With no fill and no
                        // line it shows nothing, but it takes part in the whole-range group, align
                        // and move operations below, so the play is positioned by the card's full
                        // extent and not only by the shapes that happen to be drawn. It is deleted
                        // once positioning and flipping are done.
                        temp = shapes.AddShape(
                            MsoAutoShapeType.msoShapeRectangle,
                            0,
                            0,
                            (float)playCard.Size.Width,
                            (float)playCard.Size.Height);
                        temp.NoFill();
                        temp.HideLine();

                        // The three settings colors are converted once per drawing instead of once
                        // per player.
                        System.Windows.Media.Color routeDepthColor = ToMediaColor(settings.RouteDepthColor);
                        System.Windows.Media.Color splitColor = ToMediaColor(settings.SplitColor);
                        System.Windows.Media.Color shadeColor = ToMediaColor(settings.ShadeColor);

                        if (playCard.Players != null)
                        {
                            foreach (PlayerSvg player in playCard.Players)
                            {
                                // With FastPath on, the options come from the active batch;
                                // otherwise they are computed from settings for this player.
                                PlayerRenderOptions playerOptions = FastPath ? ActiveBatch.GetPlayerOptions(settings, player) : settings.GetPlayerOptions(player);
                                // A player whose options turn Display off gets nothing at all: no
                                // route, motion line, shade, outline or split label.
                                if (playerOptions.Display)
                                {
                                    // Offense and defense both need an at-snap route; the motion
                                    // line further down is checked separately and can still be
                                    // drawn when this route is null.
                                    if (player.AtSnap.Route != null)
                                    {
                                        if (player.IsOffense)
                                        {
                                            // Offensive routes are drawn solid and not reversed,
                                            // with their head at the route's end; the targeted
                                            // marker is requested only when the option and the
                                            // player's targeted flag are both set.
                                            if (playerOptions.DisplayRoute)
                                            {
                                                DrawRoute(
                                                    player.AtSnap.Route,
                                                    shapes,
                                                    playerOptions,
                                                    player.AtSnap.Route.End,
                                                    true,
                                                    false,
                                                    false,
                                                    playerOptions.DisplayTargeted && player.IsTargeted);

                                                // Depth labels are nested under DisplayRoute, so
                                                // they never appear for a route that is hidden.
                                                if (settings.DisplayRouteDepth)
                                                {
                                                    DrawDepth(
                                                        player.AtSnap.Route,
                                                        shapes,
                                                        routeDepthColor,
                                                        settings.RouteDepthFont);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A defensive route can produce two drawings: a solid
                                            // one when it is a defender path and the player's
                                            // DisplayRoute option is on, and a dashed one when it
                                            // is coverage and settings.DisplayCoverage is on. A
                                            // route flagged as both gets both.
                                            if (player.AtSnap.Route.IsDefenderPath && playerOptions.DisplayRoute)
                                            {
                                                DrawRoute(
                                                    player.AtSnap.Route,
                                                    shapes,
                                                    playerOptions,
                                                    player.AtSnap.Route.End,
                                                    true,
                                                    false,
                                                    false,
                                                    false);
                                            }

                                            if (player.AtSnap.Route.IsCoverage && settings.DisplayCoverage)
                                            {
                                                DrawRoute(
                                                    player.AtSnap.Route,
                                                    shapes,
                                                    playerOptions,
                                                    player.AtSnap.Route.End,
                                                    true,
                                                    true,
                                                    false,
                                                    false);
                                            }
                                        }
                                    }

                                    // Motion uses the pre-snap route, dashed and reversed, with a
                                    // circle end. The end argument is !MotionAtEnd: with
                                    // MotionAtEnd false the circle goes on the end of the last
                                    // piece, with it true on the beginning of the first piece of
                                    // the reversed path.
                                    if (player.PreSnap != null && player.PreSnap.Route != null && settings.DisplayMotion)
                                    {
                                        DrawRoute(
                                            player.PreSnap.Route,
                                            shapes,
                                            playerOptions,
                                            RouteEnd.Circle,
                                            !settings.MotionAtEnd,
                                            true,
                                            true,
                                            false);
                                    }

                                    // The glyph needs all three conditions: shading enabled, a
                                    // shade side set on the player and a player shape that
                                    // supports the glyph. The same flag later makes DrawPlayer
                                    // draw the outline with a transparent fill over the glyph.
                                    bool shadeGlyph = settings.DisplayShade && player.Shade.HasValue && DrawingController.SupportsShadeGlyph(playerOptions.Shape);

                                    if (shadeGlyph)
                                    {
                                        // Drawn before the outline so the outline lands on top;
                                        // both calls receive the same PlayerAtSnap(settings)
                                        // value, so GetPlayerBounds returns the same rectangle for
                                        // glyph and outline.
                                        DrawShade(
                                            player,
                                            shapes,
                                            PlayerAtSnap(settings),
                                            playerOptions,
                                            shadeColor);
                                    }

                                    // The outline is drawn after the routes and shade so its
                                    // bring-to-front puts it above them.
                                    DrawPlayer(player, shapes, PlayerAtSnap(settings), playerOptions, shadeGlyph);

                                    if (!FastPath)
                                    {
                                        // PowerPoint returns immediately, but the object creation has so many steps that it seems to create stability issues.  DoEvents() gives PowerPoint a chance to catch up.
                                        // Unnecessary when FastPath is engaged.
                                        App.DoEvents();
                                    }

                                    // Split labels are only for offense and come after the
                                    // outline; settings.DisplayMotion decides whether DrawSplit
                                    // also writes the pre-snap split label.
                                    if (player.IsOffense && playerOptions.DisplaySplit)
                                    {
                                        DrawSplit(
                                            player,
                                            shapes,
                                            splitColor,
                                            settings.SplitFont,
                                            settings.DisplayMotion);
                                    }
                                }
                            }

                            // Sits inside the players null check, so a card with no player list
                            // skips this pump as well as the whole loop.
                            if (FastPath)
                            {
                                // Burst completion point: let PowerPoint process all staged inserts/styling
                                // before sizing/aligning/regrouping the shape range.
                                App.DoEvents();
                            }
                        }

                        // Background alignment happens only when the image file exists; a missing
                        // file sends the drawing down the fit-to-page branch even with
                        // ScaleToBackground set.
                        if (settings.ScaleToBackground && File.Exists(settings.BackgroundFile))
                        {
                            // An image background calls for scaling the drawing to the background image so that the
                            // line of scrimmage lines up.  Apply the background image to the slide and move the
                            // shapes so that the line of scrimmage falls on the background's line of scrimmage.

                            ShapeRange shRange = null;
                            FillFormat fillFormat = null;
                            string bkImagePath = settings.BackgroundFile;

                            try
                            {
                                // The slide has to stop following the master background before its
                                // own background fill can take a picture.
                                slide.FollowMasterBackground = MsoTriState.msoFalse;
                                shRange = slide.Background;
                                fillFormat = shRange.Fill;

                                // With offense on top the shapes are flipped later, so a flipped
                                // copy of the image is used to match. On the fast path the batch
                                // provides that file; otherwise a new copy is created here and
                                // deleted again in the finally block.
                                if (settings.OffenseOnTop)
                                    bkImagePath = FastPath ? ActiveBatch.GetFlippedBackgroundFile(settings) : settings.CreateFlippedBackgroundFile();

                                fillFormat.UserPicture(bkImagePath);
                            }
                            finally
                            {
                                // Only a file made by this call is deleted: the fast path is off
                                // and the path differs from the configured background, so the
                                // user's own background image is left in place.
                                if (!FastPath && bkImagePath != settings.BackgroundFile) FileHelper.SafeDeleteFile(bkImagePath);

                                if (fillFormat != null)
                                    Marshal.ReleaseComObject(fillFormat);

                                if (shRange != null)
                                    Marshal.ReleaseComObject(shRange);
                            }

                            // The background's line of scrimmage is converted to 72 DPI points to
                            // match the slide. Example: play line at 400 pt and background line at
                            // 350 pt give diffLOS 50, so every shape moves up 50 pt and the play's
                            // line lands on the background's line at 350 pt.
                            float originalLOSPos = (float)settings.ConvertValueToDPI(settings.BackgroundSettings.LineOfScrimmage, 72, false);
                            float playNewLOSPos = playCard.ScaledLineOfScrimmage;
                            float diffLOS = playNewLOSPos - originalLOSPos;

                            // Both branches shift every shape, including the temporary card
                            // rectangle, by the same amount; they differ only in the number of COM
                            // calls.
                            if (FastPath)
                            {
                                // Fast path: one aggregate position trip over every shape instead of N
                                // per-shape trips.
                                ShapeRange shapeRange = null;
                                try
                                {
                                    shapeRange = shapes.Range();
                                    shapeRange.IncrementTop(-diffLOS);
                                }
                                finally
                                {
                                    if (shapeRange != null) Marshal.ReleaseComObject(shapeRange);
                                }
                            }
                            else
                            {
                                // The Shapes collection is 1-based, so the loop runs from 1 to
                                // Count inclusive; each shape proxy is released before the next is
                                // fetched.
                                for (int i = 1; i <= shapes.Count; i++)
                                {
                                    Shape sh = null;
                                    try
                                    {
                                        sh = shapes[i];
                                        float top = sh.Top;
                                        sh.Top = top - diffLOS;
                                    }
                                    finally
                                    {
                                        if (sh != null)
                                            Marshal.ReleaseComObject(sh);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Fit the drawing within the diagram: group the shapes, center and bottom-align them, then ungroup
                            // and add a page-sized empty rectangle behind them.  Group ranges and re-resolved shapes
                            // are short-lived interop proxies that have to be released.

                            ShapeRange drwRange = null;
                            Shape groupedLineup = null;
                            ShapeRange alignRange = null;
                            Shape temp2 = null;

                            try
                            {
                                // This first range holds every shape on the slide, the temporary
                                // card rectangle included, and grouping turns them into a single
                                // shape.
                                drwRange = shapes.Range();
                                groupedLineup = drwRange.Group();

                                // Taken again after grouping, the range now holds only the group;
                                // aligning with msoTrue aligns it to the slide, centering it
                                // horizontally and putting its bottom on the slide's bottom edge.
                                alignRange = shapes.Range();
                                alignRange.Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
                                alignRange.Align(MsoAlignCmd.msoAlignBottoms, MsoTriState.msoTrue);

                                // Ungrouping restores the individual shapes at their aligned
                                // positions, so the temporary rectangle can later be deleted on
                                // its own.
                                groupedLineup.Ungroup();

                                // Added after alignment, so it is not moved: a page-sized
                                // rectangle at the origin with no fill or line, sent behind
                                // everything. Unlike temp, it stays in the saved slide.
                                temp2 = shapes.AddShape(
                                    MsoAutoShapeType.msoShapeRectangle,
                                    0,
                                    0,
                                    (float)pageSize.Width,
                                    (float)pageSize.Height);
                                temp2.NoFill();
                                temp2.HideLine();
                                temp2.ZOrder(MsoZOrderCmd.msoSendToBack);
                            }
                            finally
                            {
                                if (temp2 != null) Marshal.ReleaseComObject(temp2);
                                if (alignRange != null) Marshal.ReleaseComObject(alignRange);
                                if (groupedLineup != null) Marshal.ReleaseComObject(groupedLineup);
                                if (drwRange != null) Marshal.ReleaseComObject(drwRange);
                            }
                        }

                        // Flipping runs after positioning and before temp is deleted, so the card
                        // rectangle is still part of the shape set when FlipShapes or
                        // FlipShapesFast runs with the page size.
                        if (settings.OffenseOnTop)
                        {
                            if (FastPath) shapes.FlipShapesFast(pageSize, true);
                            else shapes.FlipShapes(pageSize, true);
                        }

                        // Once positioning and flipping are done, the card rectangle is removed
                        // from the slide; its proxy is still released in the finally block.
                        temp.Delete();

                        #region Save Play Metadata

                        // The same three tag keys are written by AddToActiveDocument for inserted
                        // plays, and GetActiveDocumentPlaysInternal reads PlayData back as a
                        // dictionary.
                        slide.SetTag("User.PlayInfo", playCard.Info);
                        slide.SetTag("PlayData", playCard.Data);
                        slide.SetTag("LantatraPlayData", playCard.LantatraData);

                        // The slide note holds the play name; GetActiveDocumentPlaysInternal later
                        // reads slide notes back through GetSlideNote.
                        if (FastPath) slide.SetSlideNoteFast(names.Name);
                        else slide.SetSlideNote(names.Name);

                        #endregion Save Play Metadata
                    }
                    finally
                    {
                        // Released before saving; only the presentation proxy is still needed
                        // after this point.
                        if (temp != null) Marshal.ReleaseComObject(temp);
                        if (shapes != null) Marshal.ReleaseComObject(shapes);
                        if (slide != null) Marshal.ReleaseComObject(slide);
                        if (pageSetup != null) Marshal.ReleaseComObject(pageSetup);
                    }

                    #endregion Drawing

                    #region Saving the Diagram

                    // The target always ends in .pptx, and any existing file at that path is
                    // deleted first so SaveAs writes a fresh file; the msoTrue argument asks
                    // PowerPoint to embed TrueType fonts.
                    string savePath = FileHelper.EnsureExtension(names.FilePath, ".pptx");
                    FileHelper.SafeDeleteFile(savePath);

                    pres.SaveAs(savePath, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTrue);

                    #endregion Saving the Diagram

                    // Callers receive the extension-adjusted path, which can differ from
                    // names.FilePath.
                    return savePath;
                }

                return null;
            }
            finally
            {
                if (pres != null)
                {
                    pres.Close();
                    Marshal.ReleaseComObject(pres);
                }
            }
        }

        /// <summary>
        /// True only while PowerPoint reports an active presentation; the proxy obtained for the
        /// check is released on the way out.
        /// </summary>
        protected override bool GetHasActiveDocument()
        {
            Presentation pres = null;
            try { return _app.TryGetActivePresentation(out pres); }
            finally { if (pres != null) Marshal.ReleaseComObject(pres); }
        }

        /// <summary>
        /// Returns null when there is no active presentation instead of throwing.
        /// </summary>
        protected override string GetActiveDocumentName()
        {
            Presentation pres = null;
            try { return _app.TryGetActivePresentation(out pres) ? pres.Name : null; }
            finally { if (pres != null) Marshal.ReleaseComObject(pres); }
        }

        /// <summary>
        /// Builds one entry per slide of the active presentation in slide order, using the 1-based
        /// slide index and the slide note. An empty list comes back when no presentation is active.
        /// </summary>
        protected override List<ActivePlayDiagram> GetActiveDocumentPlaysInternal()
        {
            var plays = new List<ActivePlayDiagram>();

            Presentation pres = null;
            Slides slides = null;
            // One variable serves all slides; it is only handed to SetPlayData when the current
            // slide's PlayData tag parses, so slides without the tag are still listed, just
            // without play data.
            Dictionary<string, object> playData = null;

            try
            {
                if (!_app.TryGetActivePresentation(out pres)) return plays;

                slides = pres.Slides;

                for (int i = 1; i <= slides.Count; i++)
                {
                    Slide slide = null;
                    try
                    {
                        slide = slides[i];
                        var play = new ActivePlayDiagram(i, slide.GetSlideNote());
                        if (slide.TryGetTagValueAsDictionary("PlayData", out playData))
                        {
                            play.SetPlayData(playData);
                        }

                        plays.Add(play);
                    }
                    finally
                    {
                        if (slide != null) Marshal.ReleaseComObject(slide);
                    }
                }

                return plays;
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (pres != null) Marshal.ReleaseComObject(pres);
            }
        }

        /// <summary>
        /// Adds a new presentation with a window (msoTrue) and leaves it open for the user; only
        /// the local proxies are released. Any COM failure is reported through the message service
        /// and turns into false.
        /// </summary>
        protected override bool CreateActiveDocument()
        {
            Presentations presentations = null;
            Presentation newPres = null;

            try
            {
                presentations = _app.Presentations;
                newPres = presentations.Add(MsoTriState.msoTrue);
                return newPres != null;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Could not create a new presentation.", ex);
                return false;
            }
            finally
            {
                if (newPres != null) Marshal.ReleaseComObject(newPres);
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }
        }

        /// <summary>
        /// Tags come from the in-memory play card; names may be null, in which case a null name
        /// goes to InsertPlayFile.
        /// </summary>
        protected override bool AddToActiveDocument(string filePath, PlayCardSvg playCard, PlayDiagramSettings settings, JALRITECColumnSet.AutoNames names)
        {
            return InsertPlayFile(filePath, settings, names?.Name,
                slide =>
                {
                    slide.SetTag("User.PlayInfo", playCard.Info);
                    slide.SetTag("PlayData", playCard.Data);
                    slide.SetTag("LantatraPlayData", playCard.LantatraData);
                });
        }

        /// <summary>
        /// Produces the same inserted slide as AddToActiveDocument, but the tags come from the
        /// saved file instead of a play card.
        /// </summary>
        protected override bool AddFileToActiveDocument(string filePath, PlayDiagramSettings settings, string name)
        {
            // The saved play file carries its metadata tags.  Copy the file's tags onto the new slide.

            var tags = new Dictionary<string, string>();

            try
            {
                // The saved file is read with Aspose.Slides, outside PowerPoint, and only the
                // first slide's custom tags are taken; a later tag with the same name overwrites
                // an earlier one in the dictionary.
                using (var existingPres = new Aspose.Slides.Presentation(filePath))
                {
                    Aspose.Slides.ITagCollection existingTags = existingPres.Slides[0].CustomData.Tags;
                    for (int i = 0; i < existingTags.Count; i++)
                    {
                        tags[existingTags.GetNameByIndex(i)] = existingTags.GetValueByIndex(i);
                    }
                }
            }
            catch (Exception ex)
            {
                // A file whose tags cannot be read is still inserted, just with an empty tag set,
                // and the user gets a warning.
                ServiceRegistry.MessageService.HandleWarning($"Could not read the play data from '{filePath}' ({ex.Message}).  The play is added without it.");
            }

            bool success = InsertPlayFile(filePath, settings, name,
                slide =>
                {
                    foreach (KeyValuePair<string, string> tag in tags)
                    {
                        slide.SetTag(tag.Key, tag.Value);
                    }
                });

            return success;
        }

        /// <summary>
        /// Inserts a saved play file at the end of the active presentation and applies the supplied metadata tags.  An empty first slide (e.g. in a fresh presentation) is replaced by the inserted play.
        /// </summary>
        private bool InsertPlayFile(string filePath, PlayDiagramSettings settings, string name, Action<Slide> applyMetadata)
        {
            // These proxies are released in finally on every exit, including the early returns for
            // a missing or read-only presentation.
            Presentation pres = null;
            Slides slides = null;
            Slide newSlide = null;

            // Inserting from a temporary copy keeps the user's saved play file from being locked by the insert.
            string tempPath = FileHelper.GetRandomFilePathForExtension(".pptx");

            try
            {
                // Without an active presentation the user is warned and nothing is copied or
                // inserted.
                if (!_app.TryGetActivePresentation(out pres))
                {
                    ServiceRegistry.MessageService.HandleWarning("There is no open presentation to add the play diagram to.");
                    return false;
                }

                // A read-only presentation is rejected before the temporary copy is made.
                if (pres.IsReadonly())
                {
                    ServiceRegistry.MessageService.HandleWarning("The open presentation is read-only, the play diagram cannot be added to it.");
                    return false;
                }

                // The copy overwrites any file already at the random temporary path; that copy is
                // what PowerPoint inserts.
                File.Copy(filePath, tempPath, true);

                slides = pres.Slides;

                // Only the first slide is tested, and only when the presentation has slides; an
                // empty presentation takes the append branch.
                bool consumeEmptySlide = (slides.Count > 0 && IsSlideEmpty(slides));

                int insertedIndex;
                if (consumeEmptySlide)
                {
                    // Index 0 inserts before the current first slide, and slide range 1 to -1
                    // takes the file's slides from first to last. With a one-slide play file, as
                    // CreateDrawing saves, the new slide becomes 1 and the former empty slide
                    // moves to 2, where it is deleted.
                    slides.InsertFromFile(tempPath, 0, 1, -1);

                    insertedIndex = 1;
                    Slide emptySlide = null;
                    try
                    {
                        emptySlide = slides[2];
                        emptySlide.Delete();
                    }
                    finally
                    {
                        if (emptySlide != null) Marshal.ReleaseComObject(emptySlide);
                    }
                }
                else
                {
                    // The file's slides go after the current last slide. Example: 3 slides,
                    // inserted after slide 3; Count becomes 4 and insertedIndex 4 addresses the
                    // inserted slide of a one-slide file.
                    slides.InsertFromFile(tempPath, slides.Count, 1, -1);
                    insertedIndex = slides.Count;
                }

                newSlide = slides[insertedIndex];

                // Metadata, the note and the background are applied in this order to the inserted
                // slide; the note always uses the non-fast SetSlideNote.
                applyMetadata(newSlide);
                newSlide.SetSlideNote(name);

                ApplyFieldBackground(newSlide, settings);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure from the copy to the background step is reported with the play name
                // and returns false.
                ServiceRegistry.MessageService.HandleException($"An error occurred while adding play diagram '{name}' to the open presentation.", ex);
                return false;
            }
            finally
            {
                if (newSlide != null) Marshal.ReleaseComObject(newSlide);
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (pres != null) Marshal.ReleaseComObject(pres);

                // The temporary copy is deleted whether the insert succeeded or not.
                FileHelper.SafeDeleteFile(tempPath);
            }
        }

        /// <summary>
        /// Counts the first slide as empty when every shape on it is a placeholder without text; a
        /// slide with no shapes at all is also empty. Any COM error answers false, so an uncertain
        /// slide is kept rather than replaced.
        /// </summary>
        private static bool IsSlideEmpty(Slides slides)
        {
            Slide slide = null;
            Shapes shapes = null;
            try
            {
                slide = slides[1];
                shapes = slide.Shapes;
                for (int i = 1; i <= shapes.Count; i++)
                {
                    Shape shape = null;
                    try
                    {
                        shape = shapes[i];

                        // Any shape other than a placeholder means the slide is not empty.
                        if (shape.Type != MsoShapeType.msoPlaceholder) return false;

                        // A placeholder holding text means the slide is not empty.
                        if (shape.HasTextFrame == MsoTriState.msoTrue)
                        {
                            TextFrame textFrame = null;
                            try
                            {
                                textFrame = shape.TextFrame;
                                if (textFrame.HasText == MsoTriState.msoTrue) return false;
                            }
                            finally
                            {
                                if (textFrame != null) Marshal.ReleaseComObject(textFrame);
                            }
                        }
                    }
                    finally
                    {
                        if (shape != null) Marshal.ReleaseComObject(shape);
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }

        /// <summary>
        /// Applies the same background picture as CreateDrawing to a slide inserted into the active
        /// presentation, but moves no shapes and turns failures into a warning instead of an
        /// exception. It does nothing when settings is null, scaling is off or the image file is
        /// missing.
        /// </summary>
        private void ApplyFieldBackground(Slide slide, PlayDiagramSettings settings)
        {
            if (settings == null || !settings.ScaleToBackground || !File.Exists(settings.BackgroundFile)) return;

            ShapeRange shRange = null;
            FillFormat fillFormat = null;
            string bkImagePath = settings.BackgroundFile;

            try
            {
                slide.FollowMasterBackground = MsoTriState.msoFalse;
                shRange = slide.Background;
                fillFormat = shRange.Fill;

                // As in CreateDrawing, offense on top needs a flipped image: taken from the batch
                // on the fast path, otherwise created here and deleted in finally.
                if (settings.OffenseOnTop)
                    bkImagePath = FastPath ? ActiveBatch.GetFlippedBackgroundFile(settings) : settings.CreateFlippedBackgroundFile();

                fillFormat.UserPicture(bkImagePath);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleWarning("Could not apply the field background to the inserted play diagram (" + ex.Message + ").");
            }
            finally
            {
                // Runs after the early return, so settings is known to be non-null here; only a
                // flipped copy made by this call is deleted.
                if (!FastPath && bkImagePath != settings.BackgroundFile) FileHelper.SafeDeleteFile(bkImagePath);

                if (fillFormat != null) Marshal.ReleaseComObject(fillFormat);
                if (shRange != null) Marshal.ReleaseComObject(shRange);
            }
        }

        /// <summary>
        /// Draw a player outline
        /// </summary>
        /// <param name="player"></param>
        /// <param name="shapes"></param>
        /// <param name="motionEnd"></param>
        /// <param name="options"></param>
        /// <param name="transparentFill">True when a shade glyph sits behind - the disc is drawn with no fill so the shade and its outline read through.</param>
        private void DrawPlayer(IPlayer player, Shapes shapes, bool motionEnd, PlayerRenderOptions options, bool transparentFill = false)
        {
            // The outline rectangle comes from GetPlayerBounds with motionEnd; the text label uses
            // Label, or Jersey when Label is null or empty.
            Rect posHolder = GetPlayerBounds(player, motionEnd);

            string label = (string.IsNullOrEmpty(player.Label) ? player.Jersey : player.Label);

            switch (options.Shape)
            {
                // Circle and Oval share the oval autoshape; the bounds alone decide whether it
                // comes out round or stretched.
                case PlayerShape.Circle:
                case PlayerShape.Oval:
                    {
                        Shape playerShape = null;
                        try
                        {
                            playerShape = shapes.AddShape(
                                MsoAutoShapeType.msoShapeOval,
                                (float)posHolder.Left,
                                (float)posHolder.Top,
                                (float)posHolder.Width,
                                (float)posHolder.Height);

                            // The fast helper sets text, font, fill and line in one call; a null
                            // fill color stands for no fill when a shade glyph sits beneath.
                            if (FastPath)
                            {
                                playerShape.SetShapeStyleFast(
                                    options.DisplayJersey ? label : null,
                                    options.Font,
                                    options.Text,
                                    transparentFill ? default(System.Windows.Media.Color?) : options.Color,
                                    System.Windows.Media.Colors.Black,
                                    options.PlayerLineWidth);
                            }
                            else
                            {
                                // The slow path styles in separate calls and skips the fill color
                                // when the glyph must show through.
                                if (options.DisplayJersey) playerShape.SetTextNoMargin(label);
                                playerShape.SetFontColor(options.Font, options.Text);
                                if (!transparentFill) playerShape.SetFillColor(options.Color);
                                playerShape.SetLine(System.Windows.Media.Colors.Black, options.PlayerLineWidth);
                            }

                            // Needed on both paths: a new autoshape starts with PowerPoint's
                            // default fill, so leaving out the fill color alone would still cover
                            // the glyph.
                            if (transparentFill) playerShape.NoFill();
                            // Brought to front so the outline sits above the shade glyph and the
                            // routes, which are sent to the back.
                            playerShape.ZOrder(MsoZOrderCmd.msoBringToFront);
                        }
                        finally
                        {
                            if (playerShape != null) Marshal.ReleaseComObject(playerShape);
                        }
                        break;
                    }
                // Square and Rectangle share the rectangle autoshape, again shaped only by the
                // bounds.
                case PlayerShape.Square:
                case PlayerShape.Rectangle:
                    {
                        Shape playerShape = null;
                        try
                        {
                            playerShape = shapes.AddShape(
                                MsoAutoShapeType.msoShapeRectangle,
                                (float)posHolder.Left,
                                (float)posHolder.Top,
                                (float)posHolder.Width,
                                (float)posHolder.Height);

                            if (FastPath)
                            {
                                playerShape.SetShapeStyleFast(
                                    options.DisplayJersey ? label : null,
                                    options.Font,
                                    options.Text,
                                    transparentFill ? default(System.Windows.Media.Color?) : options.Color,
                                    System.Windows.Media.Colors.Black,
                                    options.PlayerLineWidth);
                            }
                            else
                            {
                                if (options.DisplayJersey) playerShape.SetTextNoMargin(label);
                                playerShape.SetFontColor(options.Font, options.Text);
                                if (!transparentFill) playerShape.SetFillColor(options.Color);
                                playerShape.SetLine(System.Windows.Media.Colors.Black, options.PlayerLineWidth);
                            }

                            if (transparentFill) playerShape.NoFill();
                            playerShape.ZOrder(MsoZOrderCmd.msoBringToFront);
                        }
                        finally
                        {
                            if (playerShape != null) Marshal.ReleaseComObject(playerShape);
                        }
                        break;
                    }
                // The triangle fills the same bounds as the other shapes and is styled the same
                // way.
                case PlayerShape.Triangle:
                    {
                        Shape playerShape = null;
                        try
                        {
                            playerShape = shapes.AddShape(
                                MsoAutoShapeType.msoShapeIsoscelesTriangle,
                                (float)posHolder.Left,
                                (float)posHolder.Top,
                                (float)posHolder.Width,
                                (float)posHolder.Height);

                            if (FastPath)
                            {
                                playerShape.SetShapeStyleFast(
                                    options.DisplayJersey ? label : null,
                                    options.Font,
                                    options.Text,
                                    transparentFill ? default(System.Windows.Media.Color?) : options.Color,
                                    System.Windows.Media.Colors.Black,
                                    options.PlayerLineWidth);
                            }
                            else
                            {
                                if (options.DisplayJersey) playerShape.SetTextNoMargin(label);
                                playerShape.SetFontColor(options.Font, options.Text);
                                if (!transparentFill) playerShape.SetFillColor(options.Color);
                                playerShape.SetLine(System.Windows.Media.Colors.Black, options.PlayerLineWidth);
                            }

                            if (transparentFill) playerShape.NoFill();
                            playerShape.ZOrder(MsoZOrderCmd.msoBringToFront);
                        }
                        finally
                        {
                            if (playerShape != null) Marshal.ReleaseComObject(playerShape);
                        }
                        break;
                    }
                case PlayerShape.Star:
                    {
                        //5-point star

                        Rect heightAndWidth = new Rect(posHolder.Location, posHolder.Size);
                        // The star is inflated by half its width and height on each side, which
                        // doubles both dimensions around the same center. Example: a 20x20 box at
                        // (100,100) becomes 40x40 at (90,90).
                        heightAndWidth.Inflate((posHolder.Size.Width / 2), (posHolder.Size.Height / 2));

                        Shape playerShape = null;
                        try
                        {
                            playerShape = shapes.AddShape(
                                MsoAutoShapeType.msoShape5pointStar,
                                (float)heightAndWidth.Left,
                                (float)heightAndWidth.Top,
                                (float)heightAndWidth.Width,
                                (float)heightAndWidth.Height);

                            if (FastPath)
                            {
                                playerShape.SetShapeStyleFast(
                                    options.DisplayJersey ? label : null,
                                    options.Font,
                                    options.Text,
                                    transparentFill ? default(System.Windows.Media.Color?) : options.Color,
                                    System.Windows.Media.Colors.Black,
                                    options.PlayerLineWidth);
                            }
                            else
                            {
                                if (options.DisplayJersey) playerShape.SetTextNoMargin(label);
                                playerShape.SetFontColor(options.Font, options.Text);
                                if (!transparentFill) playerShape.SetFillColor(options.Color);
                                playerShape.SetLine(System.Windows.Media.Colors.Black, options.PlayerLineWidth);
                            }

                            if (transparentFill) playerShape.NoFill();
                            playerShape.ZOrder(MsoZOrderCmd.msoBringToFront);
                        }
                        finally
                        {
                            if (playerShape != null) Marshal.ReleaseComObject(playerShape);
                        }
                        break;
                    }

                case PlayerShape.None:
                    {
                        // A shapeless player is only a text box placed at the at-snap scaled
                        // bounds rather than GetPlayerBounds, so motionEnd does not move it; it
                        // gets no fill, no line and no z-order change.
                        Rect textHolder = player.AtSnap.ScaledBounds;

                        Shape textBox = null;
                        try
                        {
                            textBox = shapes.AddTextbox(
                                MsoTextOrientation.msoTextOrientationHorizontal,
                                (float)textHolder.Left,
                                (float)textHolder.Top,
                                (float)textHolder.Width,
                                (float)textHolder.Height);

                            if (FastPath)
                            {
                                // Fill and line are both null, so only the text and font are
                                // styled.
                                textBox.SetShapeStyleFast(
                                    options.DisplayJersey ? label : null,
                                    options.Font,
                                    options.Text, null, null);
                            }
                            else
                            {
                                if (options.DisplayJersey) textBox.SetTextNoMargin(label);
                                textBox.SetFontColor(options.Font, options.Text);
                            }
                        }
                        finally
                        {
                            if (textBox != null) Marshal.ReleaseComObject(textBox);
                        }
                        break;
                    }
            }
        }

        private void DrawShade(IPlayer player, Shapes shapes, bool motionEnd, PlayerRenderOptions options, System.Windows.Media.Color shadeColor)
        {
            // Uses the same bounds as DrawPlayer receives for this player, so the glyph lines up
            // under the outline.
            Rect posHolder = GetPlayerBounds(player, motionEnd);

            // Shade.Value requires a shade side; CreateDrawing only calls this when
            // player.Shade.HasValue is true.
            ShadeSide side = player.Shade.Value;
            // Circle and Oval get an oval frame and a half-disc overlay; every other shape gets a
            // rectangular frame and a rectangular overlay.
            bool circular = options.Shape == PlayerShape.Circle || options.Shape == PlayerShape.Oval;

            // The player's shape filled with the player color first, then the shaded part drawn over it.

            Shape frame = null;
            try
            {
                // The frame is filled with the player color and has no line, so the outline drawn
                // later by DrawPlayer supplies the border.
                frame = shapes.AddShape(
                    circular ? MsoAutoShapeType.msoShapeOval : MsoAutoShapeType.msoShapeRectangle,
                    (float)posHolder.Left,
                    (float)posHolder.Top,
                    (float)posHolder.Width,
                    (float)posHolder.Height);

                frame.SetFillColor(options.Color);
                frame.HideLine();
                frame.ZOrder(MsoZOrderCmd.msoBringToFront);
                // The tag value is the string produced by true.ToString(); the overlay, split
                // labels and depth labels carry the same tag.
                frame.SetTag("ExcludeFromParsing", true.ToString());
            }
            finally
            {
                if (frame != null) Marshal.ReleaseComObject(frame);
            }

            Shape overlay = null;
            try
            {
                // Computed from the player bounds, the side and the circular flag; the half-disc
                // branch below uses the full player bounds instead.
                Rect shaded = GetShadeBounds(posHolder, side, circular);
                // HeadUp gets a strip whatever the player shape, taking priority over the
                // half-disc.
                if (side == ShadeSide.HeadUp)
                {
                    // The lineman's gap - a centered strip over the player's height.
                    overlay = shapes.AddShape(
                        MsoAutoShapeType.msoShapeRectangle,
                        (float)shaded.Left,
                        (float)shaded.Top,
                        (float)shaded.Width,
                        (float)shaded.Height);
                }
                else if (circular)
                {
                    // Half circle - a chord spanning the player, its adjustment angles pick the shaded side.

                    overlay = shapes.AddShape(
                        MsoAutoShapeType.msoShapeChord,
                        (float)posHolder.Left,
                        (float)posHolder.Top,
                        (float)posHolder.Width,
                        (float)posHolder.Height);

                    Adjustments adjustments = null;
                    try
                    {
                        // Chord adjustments 1 and 2 are the chord's start and end angles in
                        // degrees; Left uses 90 then 270, and every other side the reverse pair,
                        // so the two choices fill opposite halves of the oval.
                        adjustments = overlay.Adjustments;
                        if (side == ShadeSide.Left)
                        {
                            adjustments[1] = 90;
                            adjustments[2] = 270;
                        }
                        else
                        {
                            adjustments[1] = 270;
                            adjustments[2] = 90;
                        }
                    }
                    finally
                    {
                        if (adjustments != null) Marshal.ReleaseComObject(adjustments);
                    }
                }
                else
                {
                    overlay = shapes.AddShape(
                        MsoAutoShapeType.msoShapeRectangle,
                        (float)shaded.Left,
                        (float)shaded.Top,
                        (float)shaded.Width,
                        (float)shaded.Height);
                }

                // The overlay is colored with the shade color and brought to front after the
                // frame, so it sits above the frame; DrawPlayer later adds the transparent outline
                // above both.
                overlay.SetFillColor(shadeColor);
                overlay.HideLine();
                overlay.ZOrder(MsoZOrderCmd.msoBringToFront);
                overlay.SetTag("ExcludeFromParsing", true.ToString());
            }
            finally
            {
                if (overlay != null) Marshal.ReleaseComObject(overlay);
            }
        }

        /// <summary>
        /// Write a split mark
        /// </summary>
        /// <param name="player"></param>
        /// <param name="shapes"></param>
        /// <param name="color"></param>
        private void DrawSplit(IPlayer player, Shapes shapes, System.Windows.Media.Color color, System.Drawing.Font font, bool displayPreSnap)
        {
            // The at-snap label is drawn only when the player has one, with GetSplitBounds told
            // true for the at-snap position.
            if (HasSplitLabel(player.AtSnap))
            {
                Rect bounds = GetSplitBounds(player.AtSnap, font, true);

                Shape textBox = null;
                try
                {
                    textBox = shapes.AddTextbox(
                        MsoTextOrientation.msoTextOrientationHorizontal,
                        (float)bounds.Left,
                        (float)bounds.Top,
                        (float)bounds.Width,
                        (float)bounds.Height);

                    if (FastPath)
                    {
                        textBox.SetShapeStyleFast(player.AtSnap.SplitText, font, color, null, null);
                    }
                    else
                    {
                        textBox.SetTextNoMargin(player.AtSnap.SplitText);
                        textBox.SetFontColor(font, color);
                    }

                    textBox.SetTag("ExcludeFromParsing", true.ToString());
                }
                finally
                {
                    if (textBox != null) Marshal.ReleaseComObject(textBox);
                }
            }

            // The pre-snap label needs the motion setting passed in as displayPreSnap, a pre-snap
            // state and a label; it uses the same font and color, with GetSplitBounds told false.
            if (displayPreSnap
                && player.PreSnap != null
                && HasSplitLabel(player.PreSnap))
            {
                Rect bounds = GetSplitBounds(player.PreSnap, font, false);

                Shape textBox = null;
                try
                {
                    textBox = shapes.AddTextbox(
                        MsoTextOrientation.msoTextOrientationHorizontal,
                        (float)bounds.Left,
                        (float)bounds.Top,
                        (float)bounds.Width,
                        (float)bounds.Height);

                    if (FastPath)
                    {
                        textBox.SetShapeStyleFast(player.PreSnap.SplitText, font, color, null, null);
                    }
                    else
                    {
                        textBox.SetTextNoMargin(player.PreSnap.SplitText);
                        textBox.SetFontColor(font, color);
                    }

                    textBox.SetTag("ExcludeFromParsing", true.ToString());
                }
                finally
                {
                    if (textBox != null) Marshal.ReleaseComObject(textBox);
                }
            }
        }

        /// <summary>
        /// Draw a route
        /// </summary>
        /// <param name="playerRoute"></param>
        /// <param name="shapes"></param>
        /// <param name="options"></param>
        private void DrawRoute(IRoute playerRoute, Shapes shapes, PlayerRenderOptions options, RouteEnd endType, bool end, bool isDashed, bool reverse, bool drawTargeted = false)
        {
            // A null route draws nothing, not even the targeted marker.
            if (playerRoute != null)
            {
                // The reverse flag goes to GetPathGeometry; CreateDrawing passes true only for
                // motion routes.
                var geo = playerRoute.GetPathGeometry(reverse);

                foreach (var fig in geo.Figures)
                {
                    // PowerPoint line and curve shapes need explicit start coordinates, so last
                    // carries the current point from segment to segment. Each segment becomes one
                    // or more separate shapes, collected per figure for end styling, line styling
                    // and grouping.
                    var last = fig.StartPoint;

                    var addedLinesCurves = new List<Shape>();

                    foreach (var seg in fig.Segments)
                    {
                        var segStart = last;

                        Shape lineCurve = null;

                        if (seg is ArcSegment)
                        {
                            // An arc throws NotImplementedException, which leaves DrawRoute and,
                            // from CreateDrawing, aborts the whole drawing; the outer finally
                            // still closes the hidden presentation.
                            throw new NotImplementedException("Cannot process Route with ArcSegment, not implemented!");
                        }

                        if (seg is BezierSegment)
                        {
                            var bezSeg = (seg as BezierSegment);

                            // AddCurve takes a 4x2 array of rows start, first control point,
                            // second control point, end, so a cubic segment maps onto it one to
                            // one.
                            var values = new float[4, 2];

                            values[0, 0] = (float)segStart.X;
                            values[0, 1] = (float)segStart.Y;

                            values[1, 0] = (float)bezSeg.Point1.X;
                            values[1, 1] = (float)bezSeg.Point1.Y;

                            values[2, 0] = (float)bezSeg.Point2.X;
                            values[2, 1] = (float)bezSeg.Point2.Y;

                            values[3, 0] = (float)bezSeg.Point3.X;
                            values[3, 1] = (float)bezSeg.Point3.Y;

                            lineCurve = shapes.AddCurve(values);
                            addedLinesCurves.Add(lineCurve);
                            last = bezSeg.Point3;
                        }
                        else if (seg is LineSegment)
                        {
                            var lineSeg = (seg as LineSegment);

                            var p = lineSeg.Point;
                            lineCurve = shapes.AddLine((float)segStart.X, (float)segStart.Y, (float)p.X, (float)p.Y);
                            addedLinesCurves.Add(lineCurve);
                            last = lineSeg.Point;
                        }
                        else if (seg is PolyBezierSegment)
                        {
                            // Multiple cubic bezier curves
                            var polyBezierSeg = (seg as PolyBezierSegment);

                            // Every three points make one cubic that starts at the running start
                            // point. Example: with 6 points, the curves are start, P0, P1, P2 and
                            // then P2, P3, P4, P5.
                            var repeat = polyBezierSeg.Points.Count / 3;
                            var start = segStart;

                            for (int i = 0; i < repeat; i++)
                            {
                                var values = new float[4, 2];

                                values[0, 0] = (float)start.X;
                                values[0, 1] = (float)start.Y;

                                values[1, 0] = (float)polyBezierSeg.Points[i * 3].X;
                                values[1, 1] = (float)polyBezierSeg.Points[i * 3].Y;

                                values[2, 0] = (float)polyBezierSeg.Points[i * 3 + 1].X;
                                values[2, 1] = (float)polyBezierSeg.Points[i * 3 + 1].Y;

                                values[3, 0] = (float)polyBezierSeg.Points[i * 3 + 2].X;
                                values[3, 1] = (float)polyBezierSeg.Points[i * 3 + 2].Y;

                                // A curve is skipped only when all three of its points equal its
                                // start, a zero-length piece; start still advances either way.
                                if (start != polyBezierSeg.Points[i * 3] || start != polyBezierSeg.Points[i * 3 + 1] || start != polyBezierSeg.Points[i * 3 + 2])
                                {
                                    lineCurve = shapes.AddCurve(values);
                                    addedLinesCurves.Add(lineCurve);
                                }

                                start = polyBezierSeg.Points[i * 3 + 2];
                            }

                            last = polyBezierSeg.Points.Last();
                        }
                        else if (seg is PolyLineSegment)
                        {
                            var polyLineSeg = (seg as PolyLineSegment);
                            // The array has one more row than the segment has points because the
                            // segment's start point comes first. Example: 3 points give a 4-row
                            // polyline.
                            var values = new float[polyLineSeg.Points.Count + 1, 2];

                            int j = 0;
                            values[j, 0] = (float)segStart.X;
                            values[j, 1] = (float)segStart.Y;

                            foreach (var p in polyLineSeg.Points)
                            {
                                j++;
                                values[j, 0] = (float)p.X;
                                values[j, 1] = (float)p.Y;
                            }

                            lineCurve = shapes.AddPolyline(values);
                            addedLinesCurves.Add(lineCurve);
                            last = polyLineSeg.Points.Last();
                        }
                        else if (seg is PolyQuadraticBezierSegment)
                        {
                            var polyQuadBezierSeg = (seg as PolyQuadraticBezierSegment);

                            // Each quadratic piece uses two points, a control point and an end
                            // point, converted into the four rows AddCurve takes.
                            var repeat = polyQuadBezierSeg.Points.Count / 2;
                            var start = segStart;

                            for (int i = 0; i < repeat; i++)
                            {
                                var values = new float[4, 2];

                                values[0, 0] = (float)start.X;
                                values[0, 1] = (float)start.Y;

                                // Both cubic control points are set to the quadratic's single
                                // control point.
                                values[1, 0] = values[2, 0] = (float)polyQuadBezierSeg.Points[i * 2].X;
                                values[1, 1] = values[2, 1] = (float)polyQuadBezierSeg.Points[i * 2].Y;

                                values[3, 0] = (float)polyQuadBezierSeg.Points[i * 2 + 1].X;
                                values[3, 1] = (float)polyQuadBezierSeg.Points[i * 2 + 1].Y;

                                lineCurve = shapes.AddCurve(values);
                                addedLinesCurves.Add(lineCurve);

                                start = polyQuadBezierSeg.Points[i * 2 + 1];
                            }

                            last = polyQuadBezierSeg.Points.Last();
                        }
                        else if (seg is QuadraticBezierSegment)
                        {
                            var bezSeg = (seg as QuadraticBezierSegment);

                            var values = new float[4, 2];

                            var index = new { x = (float)segStart.X, y = (float)segStart.Y };

                            var p1 = new { x = (float)bezSeg.Point1.X, y = (float)bezSeg.Point1.Y };
                            var p2 = new { x = (float)bezSeg.Point2.X, y = (float)bezSeg.Point2.Y };

                            // The quadratic is raised to a cubic with the 2/3 factor. Example:
                            // start (0,0), control (30,60), end (60,0) give cubic control points
                            // (20,40) and (40,40), with (60,0) as the end.
                            float coef = 2f / 3f;

                            values[0, 0] = index.x;
                            values[0, 1] = index.y;

                            values[1, 0] = index.x + coef * (p1.x - index.x);
                            values[1, 1] = index.y + coef * (p1.y - index.y);

                            values[2, 0] = p2.x + coef * (p1.x - p2.x);
                            values[2, 1] = p2.y + coef * (p1.y - p2.y);

                            values[3, 0] = p2.x;
                            values[3, 1] = p2.y;

                            lineCurve = shapes.AddCurve(values);
                            addedLinesCurves.Add(lineCurve);
                            last = bezSeg.Point2;
                        }
                    }

                    // A block end gets a square cap on the last drawn piece. When the route has
                    // Block data, an extra line from Block.Start to Block.End joins the list so it
                    // is styled, grouped and released with the route.
                    if (endType == RouteEnd.Block)
                    {
                        var lastPiece = addedLinesCurves.Last();
                        lastPiece.SetLineCapSquare();

                        if (playerRoute.Block != null)
                        {
                            Point start = playerRoute.Block.Start;
                            Point blockEnd = playerRoute.Block.End;

                            Shape blockLine = shapes.AddLine(
                                (float)start.X,
                                (float)start.Y,
                                (float)blockEnd.X,
                                (float)blockEnd.Y);
                            addedLinesCurves.Add(blockLine);
                        }
                    }
                    else
                    {
                        // Circle maps to an oval head and Arrow to a triangle head; any other end
                        // type leaves msoArrowheadNone.
                        MsoArrowheadStyle arrowType = MsoArrowheadStyle.msoArrowheadNone;

                        if (endType == RouteEnd.Circle)
                        {
                            arrowType = MsoArrowheadStyle.msoArrowheadOval;
                        }
                        else if (endType == RouteEnd.Arrow)
                        {
                            arrowType = MsoArrowheadStyle.msoArrowheadTriangle;
                        }

                        // The arrowhead goes on the end of the last drawn piece or the beginning of
                        // the first. With an empty figure nothing is styled.
                        if (addedLinesCurves.Count > 0)
                        {
                            // `end` picks the route's end or its beginning for the head. Motion
                            // routes pass false when motion is drawn at the end, so the head
                            // marks the start of the reversed route.
                            if (end)
                            {
                                var lastPiece = addedLinesCurves.Last();
                                lastPiece.SetEndArrowType(arrowType);
                            }
                            else
                            {
                                var firstPiece = addedLinesCurves.First();
                                firstPiece.SetBeginArrowType(arrowType);
                            }
                        }
                    }

                    string[] groupMemberNames = null;

                    // On the fast path with several pieces, the names are collected once so the
                    // batched styling call and the grouping below use the same array.
                    if (FastPath && addedLinesCurves.Count > 1)
                    {
                        // Fast path: style all segments in one call instead of per-shape COM trips.
                        groupMemberNames = new string[addedLinesCurves.Count];
                        for (int i = 0; i < addedLinesCurves.Count; i++) groupMemberNames[i] = addedLinesCurves[i].Name;
                        shapes.SetRouteStyleFast(
                            groupMemberNames,
                            options.Route,
                            options.LineWidth,
                            isDashed);
                    }
                    else if (FastPath && addedLinesCurves.Count == 1)
                    {
                        addedLinesCurves[0].SetLineStyleFast(
                            options.Route,
                            options.LineWidth,
                            isDashed);
                    }
                    else
                    {
                        // The slow path styles each piece separately, adding the dash only for
                        // dashed routes such as coverage and motion.
                        foreach (var s in addedLinesCurves)
                        {
                            s.SetLineWidth(options.LineWidth);
                            s.SetLineColor(options.Route);
                            if (isDashed) s.SetDashStyle();
                        }
                    }

                    // Only figures with more than one piece are grouped; the group and range
                    // proxies are released right away.
                    if (addedLinesCurves.Count > 1)
                    {
                        string[] names = groupMemberNames ?? addedLinesCurves.Select(x => x.Name).ToArray();
                        ShapeRange shRange = shapes.Range(names);
                        Shape sh2 = shRange.Group();
                        Marshal.ReleaseComObject(sh2);
                        Marshal.ReleaseComObject(shRange);
                    }

                    // Each piece is sent to the back so routes sit under the players, which bring
                    // themselves to front. The loop also releases every list proxy, which is the
                    // only release these shapes get.
                    foreach (var addedLinesCurve in addedLinesCurves)
                    {
                        addedLinesCurve.ZOrder(MsoZOrderCmd.msoSendToBack);
                        Marshal.ReleaseComObject(addedLinesCurve);
                    }
                }

                // Drawn once per route after every figure, only when the head is at the end and
                // the geometry has a figure; fraction 1 gives the geometry's end point and its
                // tangent for GetTargetedBounds.
                if (drawTargeted && end && geo.Figures.Count > 0)
                {
                    Point endPoint;
                    Point endTangent;
                    geo.GetPointAtFractionLength(1, out endPoint, out endTangent);
                    DrawTargeted(shapes, endPoint, endTangent, options);
                }
            }
        }

        /// <summary>
        /// Draws the targeted indicator - a filled circle set outside the route's end point, stepped along the end tangent.
        /// </summary>
        private void DrawTargeted(Shapes shapes, Point endPoint, Point endTangent, PlayerRenderOptions options)
        {
            // The bounds come from the end point, the end tangent and the route line width, so the
            // marker sits past the end of the route in its direction.
            Rect bounds = GetTargetedBounds(endPoint, endTangent, options.LineWidth);

            Shape targeted = null;

            try
            {
                targeted = shapes.AddShape(
                                MsoAutoShapeType.msoShapeOval,
                                (float)bounds.Left,
                                (float)bounds.Top,
                                (float)bounds.Width,
                                (float)bounds.Height);
                // Filled with the route color and outlined in black at the player line width, then
                // brought to front above the routes.
                targeted.SetFillColor(options.Route);
                targeted.SetLine(System.Windows.Media.Colors.Black, options.PlayerLineWidth);
                targeted.ZOrder(MsoZOrderCmd.msoBringToFront);
            }
            finally
            {
                if (targeted != null) Marshal.ReleaseComObject(targeted);
            }
        }

        /// <summary>
        /// Write a depth mark
        /// </summary>
        /// <param name="route"></param>
        /// <param name="shapes"></param>
        /// <param name="color"></param>
        /// <param name="font"></param>
        private void DrawDepth(IRoute route, Shapes shapes, System.Windows.Media.Color color, System.Drawing.Font font)
        {
            // Routes whose DepthSide is None get no label; otherwise the text is
            // route.Depth.ToString() placed in the bounds from GetDepthBounds for the given font.
            if (route.DepthSide != DepthSide.None)
            {
                string depthText = route.Depth.ToString();
                Rect bounds = GetDepthBounds(route, font);

                Shape textBox = null;
                try
                {
                    textBox = shapes.AddTextbox(
                        MsoTextOrientation.msoTextOrientationHorizontal,
                        (float)bounds.Left,
                        (float)bounds.Top,
                        (float)bounds.Width,
                        (float)bounds.Height);

                    if (FastPath)
                    {
                        textBox.SetShapeStyleFast(depthText, font, color, null, null);
                    }
                    else
                    {
                        textBox.SetTextNoMargin(depthText);
                        textBox.SetFontColor(font, color);
                    }

                    textBox.SetTag("ExcludeFromParsing", true.ToString());
                }
                finally
                {
                    if (textBox != null) Marshal.ReleaseComObject(textBox);
                }
            }
        }
    }
}
