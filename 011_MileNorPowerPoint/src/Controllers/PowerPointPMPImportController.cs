/*
 * Builds PowerPoint slides from PlayMaker Pro play data through the Office COM interop.
 * ExportPlayToLibrary draws one play on a single-slide presentation and saves it. Convert turns
 * each page of a playbook into a slide. TransferToTemplate lays saved play files into template
 * slots of a new presentation. The two drawing paths share one pattern: size a custom slide, build
 * a transform that converts source pixels to points and fits them to the slide, then hand that
 * transform to the private Render overloads for boxes, players, text blocks and lines. Those
 * overloads create shapes, group multi-part drawings and call Marshal.ReleaseComObject on
 * references as they finish with them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.PlayMakerPro;
using MileNor.PowerPoint.Helpers;
using MileNor.PowerPoint.Models;
using Application = System.Windows.Forms.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Player = MileNor.Core.PlayMakerPro.Player;
using ShapeType = MileNor.Core.Helpers.ShapeType;

namespace MileNor.PowerPoint.Controllers
{
  /// <summary>
  /// The overrides supply the owner window, the file extension and the three PowerPoint steps the
  /// base controller calls; every other member is a private drawing helper used by those steps.
  /// </summary>
  public class PowerPointPMPImportController : PMPImportController
  {
    /// <summary>
    /// PowerPoint instance in which every presentation here is created or opened; its HWND also
    /// owns the progress form.
    /// </summary>
    private readonly _Application application;
    /// <summary>
    /// Reference extents for zigzag and bumpy line segments in source pixels. Each drawing path
    /// maps both points through its DPI-and-fit transform into the Size passed to
    /// CreateZigZagSegment and CreateBumpySegment. For example, at 96 DPI with a fit scale of 1,
    /// (60, 30) becomes a 45 by 22.5 point size.
    /// </summary>
    private readonly Point zigZag = new Point(60, 30);
    private readonly Point bumpy = new Point(90, 30);

    public PowerPointPMPImportController(_Application application, ILicenseManager licenseManager)
      : base("PowerPoint", licenseManager)
    {
      this.application = application;
    }

    protected override string Extension => "pptx";

    /// <summary>
    /// Wraps PowerPoint's main window handle so that TransferToTemplate shows the progress form as
    /// owned by PowerPoint.
    /// </summary>
    protected override WindowWrapper GetWindowWrapper()
    {
      return new WindowWrapper(application.HWND);
    }

    /// <summary>
    /// Draws one play onto a new single-slide presentation and saves it at path. The play's box
    /// bounds are converted from pixels to points, scaled uniformly to fit the slide, and shifted
    /// so their top-left corner lands on the slide origin. Offense, defense, text blocks and lines
    /// are then drawn in that order. oval only changes how circle players are sized.
    /// </summary>
    protected override void ExportPlayToLibrary(Play play, string path, bool oval)
    {
      var presentations = application.Presentations;
      // msoFalse creates the presentation without a window, so all drawing happens off screen.
      var playPresentation = presentations.Add(MsoTriState.msoFalse);
      var ps = playPresentation.PageSetup;
      var size = play.BoxBounds.Size;

      float width;
      float height;
      var videoExportSlideSize = VideoExportSlideSize.Standard;

      ps.SlideSize = PpSlideSizeType.ppSlideSizeCustom;

      // A portrait play swaps the standard export width and height, so the slide's long side
      // follows the play's long side.
      if (size.Height > size.Width)
      {
        width = Constants.VideoExportHeight[videoExportSlideSize];
        height = Constants.VideoExportWidth[videoExportSlideSize];
        ps.SlideOrientation = MsoOrientation.msoOrientationVertical;
      }
      else
      {
        width = Constants.VideoExportWidth[videoExportSlideSize];
        height = Constants.VideoExportHeight[videoExportSlideSize];
        ps.SlideOrientation = MsoOrientation.msoOrientationHorizontal;
      }

      ps.SlideWidth = width;
      ps.SlideHeight = height;
      // The page setup is released as soon as its size is set, because nothing below reads it
      // again.
      System.Runtime.InteropServices.Marshal
        .ReleaseComObject(ps);

      var slides = playPresentation.Slides;
      // A blank layout is used so the slide has no placeholders; Count + 1 appends the slide after
      // any existing slides.
      var slide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);
      var shapes = slide.Shapes;

      // Source coordinates are pixels at play.Dpi, while PowerPoint works in points at 72 per
      // inch. At 96 DPI each axis scales by 0.75.
      var dpiTransform = new ScaleTransform(72 / play.Dpi.X, 72 / play.Dpi.Y);
      var bounds = dpiTransform.TransformBounds(play.BoxBounds);
      var widthRatio = width / bounds.Width;
      var heightRatio = height / bounds.Height;
      // The smaller ratio keeps the whole play on the slide and preserves its aspect ratio. For
      // example, a 720 by 540 slide and 360 by 360 bounds give ratios 2 and 1.5, so scale is 1.5
      // and the play covers 540 by 540.
      var scale = widthRatio > heightRatio ? heightRatio : widthRatio;
      var fitToPage = new ScaleTransform(scale, scale);
      var fpBounds = fitToPage.TransformBounds(bounds);
      // The negative offset moves the fitted bounds' top-left corner to (0, 0), so
      // offTransformBounds always starts at the slide origin.
      var offTransform = new TranslateTransform(-fpBounds.X, -fpBounds.Y);
      var offTransformBounds = offTransform.TransformBounds(fpBounds);

      // Box Shape
      var boxShape =
        shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)offTransformBounds.X, (float)offTransformBounds.Y,
          (float)offTransformBounds.Width, (float)offTransformBounds.Height);
      // The box rectangle has no fill and no outline; it only occupies the fitted play area on the
      // slide.
      boxShape.NoFill();
      boxShape.HideLine();

      // Full placement transform: pixels to points, fit to the slide, then shift to the origin.
      // Every position of a player, text block or line goes through it.
      var transformGroup = new TransformGroup();
      transformGroup.Children.Add(dpiTransform);
      transformGroup.Children.Add(fitToPage);
      transformGroup.Children.Add(offTransform);

      // Size-only transform without the origin shift. Applying it to a width or a font size
      // therefore never adds an offset.
      var tg = new TransformGroup();
      tg.Children.Add(dpiTransform);
      tg.Children.Add(fitToPage);

      // The zigzag and bumpy sizes are taken here, before the tenfold scale is added below, so
      // they carry only DPI and fit scaling.
      var zzs = tg.Transform(zigZag);
      var zzss = tg.Transform(bumpy);
      var zigZagSize = new Size(zzs.X, zzs.Y);
      var bumpySize = new Size(zzss.X, zzss.Y);
      // From this point tg also multiplies by 10. It is the scale used for player shape sizes,
      // player text sizes, and text block sizes and fonts.
      tg.Children.Add(new ScaleTransform(10, 10));

      // Only visible players are drawn. Offense passes flip false and defense passes flip true;
      // flip only turns triangles upside down.
      foreach (var player in play.Offense)
      {
        if (player.Visible) Render(slide, player, transformGroup, tg, false, oval);
      }

      foreach (var player in play.Defense)
      {
        if (player.Visible) Render(slide, player, transformGroup, tg, true, oval);
      }

      // Text blocks receive tg as their scale, so both their box size and their font size include
      // the tenfold factor.
      foreach (var textBlock in play.TextBlocks)
      {
        Render(slide, textBlock, transformGroup, tg);
      }

      foreach (var line in play.Lines)
      {
        Render(slide, line, zigZagSize, bumpySize, transformGroup);
      }

      // The invisible box reference is released early; saving does not need it.
      System.Runtime.InteropServices.Marshal.ReleaseComObject(boxShape);

      // The presentation is saved before Close. The references are then released from the
      // innermost object outward: shapes, slide, slides, presentation, collection.
      playPresentation.SaveAs(path);
      playPresentation.Close();
      System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(slides);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(playPresentation);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(presentations);
    }

    /// <summary>
    /// Builds a new presentation from the template file plus every file under exportPath that
    /// matches *.ppt*, filling one slot per file. Each slide gets a Template that is filled slot by
    /// slot, and a fresh blank slide with the template applied starts whenever the current one
    /// reports IsFull. Any exception is reported through MessageHandler. The finally block runs
    /// even after an error: it closes the template, deletes the exportPath folder and closes the
    /// progress form.
    /// </summary>
    protected override void TransferToTemplate(string templateName, string exportPath, FillOptions fillOptions, bool flip)
    {
      Presentation templatePpt = null;
      TransformProgress form = null;
      try
      {
        var presentations = application.Presentations;
        // The template is opened read-only, untitled and without a window. It serves only as the
        // source for ApplyTemplate and is closed in finally.
        templatePpt = presentations.Open(templateName, MsoTriState.msoTrue, MsoTriState.msoTrue, MsoTriState.msoFalse);
        // The output presentation is created with a window and is not closed here, so it stays
        // open in PowerPoint after the method ends.
        var newPpt = presentations.Add(MsoTriState.msoTrue);
        // The collection is released right after use and set to null, so the conditional release
        // at the end of the try block skips it.
        System.Runtime.InteropServices.Marshal.ReleaseComObject(presentations);
        presentations = null;
        var slides = newPpt.Slides;
        var book = new PowerPointPlayBook(newPpt);
        // The *.ppt* pattern also matches .pptx files, and AllDirectories includes subfolders. The
        // number of matches sets the progress form's step count.
        var playMakerFiles = Directory.GetFiles(exportPath, "*.ppt*", SearchOption.AllDirectories);
        form = new TransformProgress();
        form.PlayCount = playMakerFiles.Count();
        form.TemplateName = Path.GetFileNameWithoutExtension(templateName);
        form.Show(GetWindowWrapper());
        // The first slide and its Template are prepared before the loop, so the loop adds a slide
        // only when the current page is full.
        var slide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);
        var pageTemplate = new Template(slide);
        book.ActiveTemplate = pageTemplate;
        book.ApplyTemplate(templatePpt, null);
        foreach (var fileName in playMakerFiles)
        {
          // A full page is replaced in three steps: the old slide reference is released, a blank
          // slide is appended, and the template design is applied to it. This happens before any
          // slot is requested.
          if (pageTemplate.IsFull)
          {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            slide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);
            pageTemplate = new Template(slide);
            book.ActiveTemplate = pageTemplate;
            book.ApplyTemplate(templatePpt, null);
            // DoEvents lets the progress form repaint while the long COM calls keep this thread
            // busy.
            Application.DoEvents();
          }

          // A slot is requested only after the IsFull check, so GetNextAvailableSlot is never
          // asked on a page known to be full.
          var slot = pageTemplate.GetNextAvailableSlot();
          slot.FillSlot(fileName, fillOptions, true, false);
          // IsFlippedLos is set after FillSlot, once the slot holds its play.
          slot.IsFlippedLos = flip;
          Application.DoEvents();
          form.PerformStep();
        }

        ((IPlayBook)book).UpdateNumbering(false, "1");
        // References are released from the current slide out to the presentation. presentations is
        // already null here, so its check does nothing.
        System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(slides);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(newPpt);
        if (presentations != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(presentations);
      }
      catch (Exception e)
      {
        MessageHandler.HandleException("PowerPoint", string.Format("An error occurred while transforming the PlayMaker Pro File: {0}", e.Message), e);
      }
      finally
      {
        // The template was opened only for reading, so it is marked as saved to let Close run
        // without a save prompt. A failure while setting Saved is swallowed so that Close and the
        // release still run.
        if (templatePpt != null)
        {
          try
          {
            try
            {
              if (templatePpt.Saved != MsoTriState.msoTrue)
                templatePpt.Saved = MsoTriState.msoTrue;
            }
            catch
            {
              // that's fine!
            }
          }
          finally
          {
            templatePpt.Close();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(templatePpt);
          }
        }

        // The export folder and everything under it are removed. A failed delete is ignored so the
        // progress form is still closed afterwards.
        try
        {
          Directory.Delete(exportPath, true);
        }
        catch
        {
          // that's fine!
        }

        if (form != null)
        {
          form.Close();
          form.Dispose();
        }
      }
    }

    /// <summary>
    /// Turns every page of a playbook into one blank slide of a new, visible presentation. The
    /// slide size and a DPI-plus-fit transform come from the playbook page size. There is no origin
    /// shift, so page coordinates map straight onto the slide. Each slide receives its boxes, the
    /// visible players of every play, its text blocks and its lines, in that order.
    /// </summary>
    protected override void Convert(PlayBook playbook, bool oval)
    {
      var presentations = application.Presentations;
      var newPpt = presentations.Add(MsoTriState.msoTrue);
      var ps = newPpt.PageSetup;
      var size = playbook.PageInfo.Size;

      float width;
      float height;
      var videoExportSlideSize = VideoExportSlideSize.Standard;

      ps.SlideSize = PpSlideSizeType.ppSlideSizeCustom;

      if (size.Height > size.Width)
      {
        width = Constants.VideoExportHeight[videoExportSlideSize];
        height = Constants.VideoExportWidth[videoExportSlideSize];
        ps.SlideOrientation = MsoOrientation.msoOrientationVertical;
      }
      else
      {
        width = Constants.VideoExportWidth[videoExportSlideSize];
        height = Constants.VideoExportHeight[videoExportSlideSize];
        ps.SlideOrientation = MsoOrientation.msoOrientationHorizontal;
      }

      ps.SlideWidth = width;
      ps.SlideHeight = height;
      System.Runtime.InteropServices.Marshal
        .ReleaseComObject(ps);

      // Converts the page size from pixels to points, with X as the width and Y as the height. For
      // example, an 816 by 1056 page at 96 DPI gives 612 by 792.
      var dpiTransform = new ScaleTransform(72 / playbook.PageInfo.Dpi.X, 72 / playbook.PageInfo.Dpi.Y);
      var pageBounds = dpiTransform.Transform(new Point(playbook.PageInfo.Size.Width, playbook.PageInfo.Size.Height));
      var widthRatio = width / pageBounds.X;
      var heightRatio = height / pageBounds.Y;
      // pageScale ends up as the smaller of the two ratios, so the whole page fits on the slide.
      var pageScale = widthRatio;
      if (widthRatio > heightRatio)
      {
        pageScale = heightRatio;
      }

      var fitToPage = new ScaleTransform(pageScale, pageScale);

      var transformGroup = new TransformGroup();
      transformGroup.Children.Add(dpiTransform);
      transformGroup.Children.Add(fitToPage);

      // The segment sizes are computed here, before the tenfold scale is applied.
      var zzs = transformGroup.Transform(zigZag);
      var zzss = transformGroup.Transform(bumpy);
      var zigZagSize = new Size(zzs.X, zzs.Y);
      var bumpySize = new Size(zzss.X, zzss.Y);
      // tg is a separate copy, so adding the tenfold scale to it leaves transformGroup unchanged
      // for positions and line segments.
      var tg = transformGroup.Clone();
      tg.Children.Add(new ScaleTransform(10, 10));

      // The collection was needed only for Add and is released before the slides are built.
      if (presentations != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(presentations);
      var slides = newPpt.Slides;
      foreach (var page in playbook.Pages)
      {
        // One blank slide per page, appended after the existing slides.
        var slide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);
        foreach (var box in page.Boxes)
        {
          Render(slide, box, transformGroup);
        }

        foreach (var play in page.Plays)
        {
          foreach (var player in play.Offense)
          {
            if (player.Visible) Render(slide, player, transformGroup, tg, false, oval);
          }

          foreach (var player in play.Defense)
          {
            if (player.Visible) Render(slide, player, transformGroup, tg, true, oval);
          }
        }

        // No scale is passed for text blocks here. Their box keeps its source size and their fonts
        // keep their source point size; only the position goes through transformGroup.
        foreach (var textBlock in page.TextBlocks)
        {
          Render(slide, textBlock, transformGroup);
        }

        foreach (var line in page.Lines)
        {
          Render(slide, line, zigZagSize, bumpySize, transformGroup);
        }
      }

      System.Runtime.InteropServices.Marshal.ReleaseComObject(slides);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(newPpt);
    }

    /// <summary>
    /// Draws each rectangle from GetBoxesBounds as a separate shape, using the box's outline
    /// colour, thickness, dash and fill. Thin, Medium and Thick map to 0.75, 1.5 and 2.5 points;
    /// any other value keeps 0.75.
    /// </summary>
    private void Render(Slide slide, Box box, Transform scale)
    {
      var shapes = slide.Shapes;
      foreach (var bounds in box.GetBoxesBounds())
      {
        var plot = scale.TransformBounds(bounds);

        var boxShape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)plot.Left, (float)plot.Top,
          (float)plot.Width, (float)plot.Height);
        float thickness = 0.75f;
        switch (PlayMakerProHelper.GetLineThickness(box.Thickness))
        {
          case LineThickness.Thin:
            thickness = 0.75f;
            break;
          case LineThickness.Medium:
            thickness = 1.5f;
            break;
          case LineThickness.Thick:
            thickness = 2.5f;
            break;
        }
        boxShape.SetLine(PlayMakerProHelper.PMPColorMapping[box.Color], thickness);
        if (box.IsDashed) boxShape.SetDashStyle();
        // Fill
        if (PlayMakerProHelper.IsPatternFill(box.Fill))
        {
          // When the fill is a pattern, a Fill value of 1 gives wide upward diagonal hatching and
          // every other pattern value gives wide downward diagonal hatching, both in black.
          var patternType = box.Fill == 1 ? MsoPatternType.msoPatternWideUpwardDiagonal : MsoPatternType.msoPatternWideDownwardDiagonal;
          boxShape.SetFillPattern(patternType, Colors.Black);
        }
        else
        {
          var fillColor = PlayMakerProHelper.PMPFillColorMapping[box.Fill];
          // A white fill becomes no fill, so whatever lies beneath a white box stays visible.
          if (fillColor == Colors.White)
          {
            boxShape.NoFill();
          }
          else
          {
            boxShape.SetFillColor(PlayMakerProHelper.PMPFillColorMapping[box.Fill]);
          }
        }
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
    }

    /// <summary>
    /// Draws a line as a chain of segments, each starting where the previous one ended. It then
    /// adds an optional arrow or block end and groups all parts into one shape when there are two
    /// or more. Colour and thickness are shared by every part; Thin or an unrecognised thickness
    /// gives 0.75 points.
    /// </summary>
    private void Render(Slide slide, Line line, Size zigZagSize, Size bumpySize, Transform transform)
    {
      var plot = transform.TransformBounds(line.Bounds);
      var start = transform.Transform(line.Begin);
      var shapes = slide.Shapes;
      var pptShapes = new List<Shape>();
      var thickness = 0.75f;
      if (line.LineThickness == LineThickness.Medium) thickness = 1.5f;
      else if (line.LineThickness == LineThickness.Thick) thickness = 2.5f;
      for (var i = 0; i < line.LineSegments.Count; i++)
      {
        var lineSegment = line.LineSegments[i];
        var end = transform.Transform(lineSegment.Point);
        // Only the last segment, and only when the line has an end, shortens its zigzag or bumpy
        // pattern to leave room for the end shape.
        var isLastSegment = i == line.LineSegments.Count - 1;
        Shape lsShape = null;
        switch (lineSegment.LineType)
        {
          case LineType.Line:
            lsShape = CreateLineSegment(shapes, start, end);
            break;
          case LineType.ConcaveDown:
            lsShape = CreateConcaveDownSegment(shapes, start, end);
            break;
          case LineType.ConcaveUp:
            lsShape = CreateConcaveUpSegment(shapes, start, end);
            break;
          case LineType.ZigZag:
            lsShape = CreateZigZagSegment(shapes, start, end, line.LineType != LineEnd.None && isLastSegment, zigZagSize);
            break;
          case LineType.Bumpy:
            lsShape = CreateBumpySegment(shapes, start, end, line.LineType != LineEnd.None && isLastSegment, bumpySize);
            break;
        }

        // An unknown segment type produces no shape, but the chain still advances because start is
        // updated below.
        if (lsShape != null)
        {
          lsShape.SetLine(PlayMakerProHelper.PMPColorMapping[line.Color], thickness);
          // Long dashes apply only to straight and curved segments; zigzag and bumpy segments stay
          // solid.
          if (line.IsDashed && lineSegment.LineType != LineType.ZigZag && lineSegment.LineType != LineType.Bumpy) lsShape.SetDashStyleLong();
          pptShapes.Add(lsShape);
        }

        // The next segment begins at this segment's end point.
        start = end;
      }

      Shape lineEnd = null;
      switch (line.LineType)
      {
        // Arrow heads are filled with the line colour; block ends are only outlined.
        case LineEnd.Arrow:
          lineEnd = CreateArrowLineEnd(shapes, line.LineEndPoints, transform);
          lineEnd.SetFillColor(PlayMakerProHelper.PMPColorMapping[line.Color]);
          break;
        case LineEnd.Block:
          lineEnd = CreateBlockLineEnd(shapes, line.LineEndPoints, transform);
          break;
      }

      if (lineEnd != null)
      {
        lineEnd.SetLine(PlayMakerProHelper.PMPColorMapping[line.Color], thickness);
        if (line.IsDashed) lineEnd.SetDashStyle();
        pptShapes.Add(lineEnd);
      }

      // A single part needs no group. Range selects the parts by their Name on the slide.
      if (pptShapes.Count > 1)
      {
        var range = shapes.Range(pptShapes.Select(x => x.Name).ToArray());
        var group = range.Group();
        System.Runtime.InteropServices.Marshal.ReleaseComObject(group);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
      }

      // The part references are released after grouping; the shapes themselves stay on the slide.
      foreach (var shape in pptShapes)
      {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
      }

      System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
    }

    /// <summary>
    /// Picks the drawing routine from the shape kind that PlayMakerProHelper.Shape returns for the
    /// player type: cross, outlined shape, or letter. Any other kind draws nothing. The returned
    /// shape is released here because no caller keeps it.
    /// </summary>
    private void Render(Slide slide, Player player, Transform translate, Transform scale, bool flip, bool oval = false)
    {
      Shape shape = null;
      switch (PlayMakerProHelper.Shape(player.PlayerType))
      {
        case ShapeType.Cross:
          shape = RenderPlayerCross(slide, player, translate, scale);
          break;
        case ShapeType.Circle:
        case ShapeType.Square:
        case ShapeType.Triangle:
          shape = RenderPlayerShape(slide, player, translate, scale, flip, oval);
          break;
        case ShapeType.Letter:
          shape = RenderPlayerText(slide, player, translate, scale);
          break;
      }

      if (shape != null)
      {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
      }
    }

    /// <summary>
    /// Places a text box at the translated top-left of the block. Its size comes from scale when
    /// one is given and from the raw bounds otherwise. Autosize is off, word wrap is on and all
    /// margins are zero, so the text sits centred inside exactly those bounds. CNTexts and Fonts
    /// are parallel lists: run j takes Fonts[j], so Fonts needs at least as many entries as
    /// CNTexts.
    /// </summary>
    private void Render(Slide slide, TextBlock textBlock, Transform translate, Transform scale = null)
    {
      var shapes = slide.Shapes;
      var p = translate.Transform(textBlock.Bounds.Location);
      var s = scale == null ? textBlock.Bounds : scale.TransformBounds(textBlock.Bounds);
      var plot = new Rect(p, s.Size);
      var shape = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, (float)plot.Left, (float)plot.Top, (float)plot.Width, (float)plot.Height);
      var textFrame = shape.TextFrame;
      textFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
      textFrame.WordWrap = MsoTriState.msoTrue;
      textFrame.MarginLeft = 0;
      textFrame.MarginRight = 0;
      textFrame.MarginTop = 0;
      textFrame.MarginBottom = 0;
      textFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
      textFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
      var textRange = textFrame.TextRange;
      // Each formatted run is addressed by its start and length inside the text range before the
      // line text is written below.
      for (var j = 0; j < textBlock.CNTexts.Count; j++)
      {
        var cnText = textBlock.CNTexts[j];
        var textBlockFont = textBlock.Fonts[j];
        var r = textRange.Runs(cnText.Start, cnText.Length);
        var font = r.Font;
        var fontColor = font.Color;
        var tbFontSize = textBlockFont.Size;
        font.Name = textBlockFont.Name;
        font.Size = TransformFontSize(tbFontSize, scale);
        font.Bold = textBlockFont.Bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        font.Italic = textBlockFont.Italic ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        font.Underline = textBlockFont.Underline ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        fontColor.RGB = PlayMakerProHelper.PMPColorMapping[textBlockFont.Color].ToRGB();
        System.Runtime.InteropServices.Marshal.ReleaseComObject(fontColor);
        System.Runtime.InteropServices.Marshal.ReleaseComObject(font);
      }

      var lines = textBlock.Lines;
      // PowerPoint line indexes start at 1, so line j of the block is Lines(j + 1), and that
      // range's text is replaced with the stored line.
      for (var j = 0; j < lines.Count; j++)
      {
        var line = lines[j];
        var rl = textRange.Lines(j + 1, line.Length);
        rl.Text = line;
        System.Runtime.InteropServices.Marshal.ReleaseComObject(rl);
      }

      System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
    }

    /// <summary>
    /// Scales a font size through the x axis of transform; with no transform the size is returned
    /// unchanged. For example, size 10 through tg at 96 DPI with a fit of 1.5 gives 10 × 0.75 × 1.5
    /// × 10 = 112.5. A transform that contains a translation would add its X offset, so pass only
    /// scale transforms.
    /// </summary>
    private float TransformFontSize(float fontSize, Transform transform = null)
    {
      if (transform != null)
      {
        return (float)transform.Transform(new Point(fontSize, 0)).X;
      }

      return fontSize;
    }

    /// <summary>
    /// Draws an X from two diagonal lines across a square of the scaled shape size centred on the
    /// player. Both lines are 1.5 points in the player's colour, and the grouped result is returned
    /// for the caller to release.
    /// </summary>
    private Shape RenderPlayerCross(Slide slide, Player player, Transform transform, Transform scale)
    {
      var shapes = slide.Shapes;
      // Only X of the transformed point is used, so the size follows the horizontal scale factor.
      var shapeSize = scale.Transform(new Point(player.Size.ShapeSize, 0)).X;
      var center = transform.Transform(player.Center);
      var plot = PlayMakerProHelper.BoundsFromCenter(center, shapeSize);
      var p = center;
      var offset = plot.Width / 2;
      var xLine = shapes.AddLine((float)(p.X - offset), (float)(p.Y - offset), (float)(p.X + offset),
        (float)(p.Y + offset));
      var yLine = shapes.AddLine((float)(p.X - offset), (float)(p.Y + offset), (float)(p.X + offset),
        (float)(p.Y - offset));
      xLine.SetLine(PlayMakerProHelper.PMPColorMapping[player.Color], 1.5f);
      yLine.SetLine(PlayMakerProHelper.PMPColorMapping[player.Color], 1.5f);
      var range = shapes.Range(new[]
      {
        xLine.Name, yLine.Name
      });
      var group = range.Group();
      System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(yLine);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(xLine);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
      return group;
    }

    /// <summary>
    /// Creates the player's outline shape (oval, rectangle or isosceles triangle), then adds its
    /// inner marking according to FillType and groups the parts into one shape. Dash, rotation and
    /// bring-to-front are applied to the final shape, which may be a group. That shape is returned
    /// for the caller to release.
    /// </summary>
    private Shape RenderPlayerShape(Slide slide, Player player, Transform transform, Transform scale, bool flip, bool oval)
    {
      var shapes = slide.Shapes;
      var shapeSize = scale.Transform(new Point(player.Size.ShapeSize, 0)).X;
      var textSize = scale.Transform(new Point(player.Size.TextSize, 0)).X;
      var center = transform.Transform(player.Center);
      var plot = PlayMakerProHelper.BoundsFromCenter(center, shapeSize);
      // The font size is first computed for the non-oval case and is recomputed below only for
      // circles drawn as ovals.
      var fontSize = PlayMakerProHelper.AdjustFontSize(player.ShapeType, textSize, false);
      Shape shape = null;
      switch (player.ShapeType)
      {
        case ShapeType.Circle:
          if (oval)
          {
            plot = PlayMakerProHelper.BoundsFromCenter(center, shapeSize, oval);
            fontSize = PlayMakerProHelper.AdjustFontSize(player.ShapeType, textSize, oval);
          }
          shape = shapes.AddShape(MsoAutoShapeType.msoShapeOval, (float)plot.Left, (float)plot.Top,
            (float)plot.Width, (float)plot.Height);
          break;
        case ShapeType.Square:
          shape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)plot.Left, (float)plot.Top,
            (float)plot.Width, (float)plot.Height);
          break;
        case ShapeType.Triangle:
          shape = shapes.AddShape(MsoAutoShapeType.msoShapeIsoscelesTriangle, (float)plot.Left, (float)plot.Top,
            (float)plot.Width, (float)plot.Height);
          // For flipped players, a 180-degree Z rotation turns the triangle upside down.
          // ProjectText is switched off so the text does not rotate with the shape.
          if (flip)
        {
          var threeD = shape.ThreeD;
          threeD.RotationZ = 180;
          threeD.ProjectText = MsoTriState.msoFalse;
          System.Runtime.InteropServices.Marshal.ReleaseComObject(threeD);
        }
          break;
      }

      // The border is 1.5 points unless the player's border type is Thin.
      var lineThickness = 1.5f;
      if (player.BorderType == LineThickness.Thin)
      {
        lineThickness = 0.75f;
      }

      shape.SetLine(PlayMakerProHelper.PMPColorMapping[player.Color], lineThickness);

      // Non-fillable players stay transparent, and transparent becomes no fill rather than a
      // colour fill.
      var fillColor = Colors.Transparent;
      if (player.IsFillable) fillColor = PlayMakerProHelper.PMPColorMapping[player.Fill];

      if (fillColor == Colors.Transparent) shape.NoFill();
      else shape.SetFillColor(fillColor);

      switch (player.FillType)
      {
        // A Letter fill writes the player's text inside the shape, in the player colour at the
        // adjusted font size.
        case FillType.Letter:
          shape.SetTextFrame(player.Text);
          shape.SetFontColor(player.Font.Name, (float)fontSize, player.Font.Bold, player.Font.Italic,
            player.Font.Underline, PlayMakerProHelper.PMPColorMapping[player.Color]);
          break;
        // Fill replaces any fill colour set above with solid black.
        case FillType.Fill:
          shape.SetFillColor(Colors.Black);
          break;
        // Left and Right fill half the shape in black with a half-width rectangle. It starts at
        // the left edge for Left and at the middle for Right. For example, plot Left 100 and Width
        // 40 give x = 100 for Left, x = 120 for Right, and w = 20 in both cases.
        case FillType.Left:
        case FillType.Right:
          var x = (float)plot.Left;
          var y = (float)plot.Top;
          var w = (float)plot.Width / 2;
          var h = (float)plot.Height;
          if (player.FillType == FillType.Right)
          {
            x = (float)plot.Left + ((float)plot.Width) / 2; // Position X + Width / 2...
          }

          // For a circle, a black copy of the oval is intersected with the half rectangle, which
          // leaves a half disc inside the outline.
          if (player.ShapeType == ShapeType.Circle)
          {
            var newOval = shapes.AddShape(MsoAutoShapeType.msoShapeOval, (float)plot.Left, (float)plot.Top,
              (float)plot.Width, (float)plot.Height);
            newOval.SetFillColor(Colors.Black);
            newOval.HideLine();
            var fill = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x, y, w, h);
            fill.SetFillColor(Colors.Black);
            fill.HideLine();
            var range = shapes.Range(new[]
            {
              newOval.Name, fill.Name
            });
            range.MergeShapes(MsoMergeCmd.msoMergeIntersect);
            // The intersect result is read as the last shape in the slide's collection.
            var mergedShape = shapes[shapes.Count];
            var finalRange = shapes.Range(new[]
            {
              shape.Name, mergedShape.Name
            });
            // The outline and the half disc are grouped so they move and rotate together. The old
            // references are released and shape now refers to the group.
            var finalGroup = finalRange.Group();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(finalRange);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(mergedShape);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(newOval);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(fill);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            shape = finalGroup;
          }
          else
          {
            // Squares and triangles use the half rectangle as it is, grouped with the outline.
            var fill = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x, y, w, h);
            fill.SetFillColor(Colors.Black);
            fill.HideLine();
            var range = shapes.Range(new[]
            {
              shape.Name, fill.Name
            });
            var groupedShapes = range.Group();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(fill);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            shape = groupedShapes;
          }

          break;
        // A Line fill draws a vertical line through the centre, from the top to the bottom of the
        // bounds, at 1.5 points.
        case FillType.Line:
          var x2 = (float)plot.Left + (float)plot.Width / 2;
          var y2 = (float)plot.Top + (float)plot.Height;
          var line = shapes.AddLine(x2, (float)plot.Top, x2, y2);
          line.SetLine(PlayMakerProHelper.PMPColorMapping[player.Color], 1.5f);
          var rS = shapes.Range(new[]
          {
            shape.Name, line.Name
          });
          var gS = rS.Group();
          System.Runtime.InteropServices.Marshal.ReleaseComObject(rS);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(line);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
          shape = gS;
          break;
        // A Cross fill draws both diagonals of the bounds at 0.75 points and groups them with the
        // outline.
        case FillType.Cross:
          var center2 = center;
          var xOffset = plot.Width / 2;
          var yOffset = plot.Height / 2;
          var xCheck = shapes.AddLine((float)(center2.X - xOffset), (float)(center2.Y - yOffset),
            (float)(center2.X + xOffset), (float)(center2.Y + yOffset));
          var yCheck = shapes.AddLine((float)(center2.X - xOffset), (float)(center2.Y + yOffset),
            (float)(center2.X + xOffset), (float)(center2.Y - yOffset));
          xCheck.SetLine(PlayMakerProHelper.PMPColorMapping[player.Color], 0.75f);
          yCheck.SetLine(PlayMakerProHelper.PMPColorMapping[player.Color], 0.75f);
          var rC = shapes.Range(new[]
          {
            shape.Name, xCheck.Name, yCheck.Name
          });
          var gC = rC.Group();
          System.Runtime.InteropServices.Marshal.ReleaseComObject(rC);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(yCheck);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(xCheck);
          System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
          shape = gC;
          break;
      }

      // The dash is set on the final shape, which after grouping is the group itself.
      if (player.IsDashed)
      {
        shape.SetDashStyle();
      }

      // Rotation and bring-to-front act on the whole group, so the marking turns with the outline.
      // The group lands above every shape added to the slide so far.
      shape.Rotation = player.Rotation;
      shape.ZOrder(MsoZOrderCmd.msoBringToFront);
      System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
      return shape;
    }

    /// <summary>
    /// Draws a letter player as a borderless, unfilled rectangle that holds the player's text.
    /// Unlike RenderPlayerShape, the font size is the scaled text size with no further adjustment.
    /// </summary>
    private Shape RenderPlayerText(Slide slide, Player player, Transform transform, Transform scale)
    {
      var shapes = slide.Shapes;
      var shapeSize = scale.Transform(new Point(player.Size.ShapeSize, 0)).X;
      var textSize = scale.Transform(new Point(player.Size.TextSize, 0)).X;
      var center = transform.Transform(player.Center);
      var plot = PlayMakerProHelper.BoundsFromCenter(center, shapeSize);
      var shape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)plot.Left, (float)plot.Top,
        (float)plot.Width, (float)plot.Height);
      shape.SetText(player.Text);
      shape.SetFontColor(player.Font.Name, (float)textSize, player.Font.Bold, player.Font.Italic,
        player.Font.Underline, PlayMakerProHelper.PMPColorMapping[player.Color]);
      shape.HideLine();
      shape.NoFill();
      System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
      return shape;
    }

    private Shape CreateLineSegment(Shapes shapes, Point begin, Point end)
    {
      return shapes.AddLine((float)begin.X, (float)begin.Y, (float)end.X, (float)end.Y);
    }

    /// <summary>
    /// Builds a four-point cubic curve from begin to end, with both inner control points offset by
    /// 0.5522848 of the horizontal and vertical span. When begin.Y &gt; end.Y, the first control
    /// point sits directly above begin and the second sits level with end. Otherwise the first sits
    /// level with begin and the second directly above end. For example, begin (0, 100) and end
    /// (100, 0) give controls (0, 44.77) and (44.77, 0).
    /// </summary>
    private Shape CreateConcaveDownSegment(Shapes shapes, Point begin, Point end)
    {
      var points = new float[4, 2];
      points[0, 0] = (float)begin.X;
      points[0, 1] = (float)begin.Y;
      var offX = Math.Abs(begin.X - end.X) * .5522848;
      var offY = Math.Abs(begin.Y - end.Y) * .5522848;
      if (begin.Y > end.Y)
      {
        if (begin.X > end.X)
        {
          points[1, 0] = (float)begin.X;
          points[1, 1] = (float)(begin.Y - offY);
          points[2, 0] = (float)(end.X + offX);
          points[2, 1] = (float)end.Y;
        }
        else
        {
          points[1, 0] = (float)begin.X;
          points[1, 1] = (float)(begin.Y - offY);
          points[2, 0] = (float)(end.X - offX);
          points[2, 1] = (float)end.Y;
        }
      }
      else
      {
        if (begin.X > end.X)
        {
          points[1, 0] = (float)(begin.X - offX);
          points[1, 1] = (float)begin.Y;
          points[2, 0] = (float)end.X;
          points[2, 1] = (float)(end.Y - offY);
        }
        else
        {
          points[1, 0] = (float)(begin.X + offX);
          points[1, 1] = (float)begin.Y;
          points[2, 0] = (float)end.X;
          points[2, 1] = (float)(end.Y - offY);
        }
      }

      points[3, 0] = (float)end.X;
      points[3, 1] = (float)end.Y;
      // For now let PowerPoint calculate the segment
      return shapes.AddCurve(points);
    }

    /// <summary>
    /// Mirrors CreateConcaveDownSegment: the two control points swap roles, so the curve bulges the
    /// other way. For example, begin (0, 100) and end (100, 0) give controls (55.23, 100) and (100,
    /// 55.23).
    /// </summary>
    private Shape CreateConcaveUpSegment(Shapes shapes, Point begin, Point end)
    {
      var points = new float[4, 2];
      points[0, 0] = (float)begin.X;
      points[0, 1] = (float)begin.Y;
      var offX = Math.Abs(begin.X - end.X) * .5522848;
      var offY = Math.Abs(begin.Y - end.Y) * .5522848;
      if (begin.Y > end.Y)
      {
        if (begin.X > end.X)
        {
          points[1, 0] = (float)(begin.X - offX);
          points[1, 1] = (float)begin.Y;
          points[2, 0] = (float)end.X;
          points[2, 1] = (float)(end.Y + offY);
        }
        else
        {
          points[1, 0] = (float)(begin.X + offX);
          points[1, 1] = (float)begin.Y;
          points[2, 0] = (float)end.X;
          points[2, 1] = (float)(end.Y + offY);
        }
      }
      else
      {
        if (begin.X > end.X)
        {
          points[1, 0] = (float)begin.X;
          points[1, 1] = (float)(begin.Y + offY);
          points[2, 0] = (float)(end.X + offX);
          points[2, 1] = (float)end.Y;
        }
        else
        {
          points[1, 0] = (float)begin.X;
          points[1, 1] = (float)(begin.Y + offY);
          points[2, 0] = (float)(end.X - offX);
          points[2, 1] = (float)end.Y;
        }
      }

      points[3, 0] = (float)end.X;
      points[3, 1] = (float)end.Y;
      // For now let PowerPoint calculate the segment
      return shapes.AddCurve(points);
    }

    /// <summary>
    /// Lays out a zigzag polyline horizontally from begin, moves its midpoint onto the segment's
    /// midpoint, and rotates it to the segment's slope. size.Width sets the spacing, with one point
    /// every Width / 4, and size.Height sets the amplitude. When hasEnd is true, 2 × Width is left
    /// out of the point count so the line end fits. A segment too short for one step falls back to
    /// a straight line.
    /// </summary>
    private Shape CreateZigZagSegment(Shapes shapes, Point begin, Point end, bool hasEnd, Size size)
    {
      double height = size.Height;
      double width = size.Width;
      double opx = end.Y - begin.Y;
      double apx = end.X - begin.X;
      // Atan gives an angle between -90 and 90 degrees, so a leftward run is handled by
      // leftOrRight instead. A vertical segment divides by zero, and Atan of the resulting
      // infinity gives ±90 degrees. A zero-length segment returns a straight line before the angle
      // is used.
      var alpha = Math.Atan(opx / apx);
      var hypox = Math.Sqrt(opx * opx + apx * apx);

      var distance = hypox;
      if (hasEnd)
      {
        hypox -= 2 * width;
      }

      var cycle = width / 4;
      var c = (int)Math.Floor(hypox / cycle);
      if (c < 1)
      {
        return CreateLineSegment(shapes, begin, end);
      }

      var leftOrRight = 1;
      if (end.X < begin.X) leftOrRight = -1;
      // c is forced odd so that the last zigzag point sits on the baseline. Sin over 0, π/2, π and
      // 3π/2 gives 0, 1, about 0 and -1: baseline, one side, baseline, other side. For example,
      // Width 8 gives a step of 2, and a 10-point segment gives c = 5 points at x 0, 2, 4, 6 and
      // 8.
      if (c % 2 == 0) c--;
      var points = new List<Point>();
      var spaces = new double[] { 0, Math.PI / 2, Math.PI, 3 * Math.PI / 2 };
      for (var i = 0; i < c; i++)
      {
        var a = i % 4;
        var x = begin.X + i * cycle * leftOrRight;
        var y = begin.Y + Math.Sin(spaces[a]) * height;
        points.Add(new Point(x, y));
      }
      // The final point reaches the full segment length, including any room kept for the line end,
      // at the height of the last zigzag point. The tail is therefore a straight run.
      points.Add(new Point(points[0].X + distance * leftOrRight, points[c - 1].Y));

      // c1 is the segment's midpoint and c2 the polyline's midpoint. Shifting by their difference
      // centres the polyline on the segment, so rotating about the shape centre lays it along the
      // segment.
      var c1 = new Point((end.X + begin.X) / 2, (end.Y + begin.Y) / 2);
      var c2 = new Point((points[0].X + points[points.Count - 1].X) / 2, (points[0].Y + points[points.Count - 1].Y) / 2);
      var transform = new TranslateTransform(c1.X - c2.X, c1.Y - c2.Y);
      var plot = new float[points.Count, 2];
      for (var i = 0; i < points.Count; i++)
      {
        var p = transform.Transform(points[i]);
        plot[i, 0] = (float)p.X;
        plot[i, 1] = (float)p.Y;
      }

      // For now let PowerPoint calculate the segment
      var shape = shapes.AddPolyline(plot);
      shape.Rotation = (float)(alpha * 180 / Math.PI);
      return shape;
    }

    /// <summary>
    /// Uses the same layout as CreateZigZagSegment but builds the pattern from half-sine humps,
    /// each Width wide and Width / 2 high. c counts the whole humps that fit in the length, less 2
    /// × Width when hasEnd is true.
    /// </summary>
    private Shape CreateBumpySegment(Shapes shapes, Point begin, Point end, bool hasEnd, Size size)
    {
      double height = size.Height;
      double width = size.Width;
      double opx = end.Y - begin.Y;
      double apx = end.X - begin.X;
      var alpha = Math.Atan(opx / apx);
      var hypox = Math.Sqrt(opx * opx + apx * apx);

      var distance = hypox;
      if (hasEnd)
      {
        hypox -= 2 * width;
      }

      // c is the number of whole humps that fit. If none fit, a plain straight line is drawn
      // instead.
      var c = (int)Math.Floor(hypox / width);
      if (c < 1)
      {
        return CreateLineSegment(shapes, begin, end);
      }
      var leftOrRight = 1;
      if (end.X < begin.X) leftOrRight = -1;
      // Each hump is sampled in steps of Width / 30 while the angle runs from 0 to π, so y goes
      // from 0 to -Width / 2 and back. Negative y is upward on the slide. For example, Width 30
      // gives steps of 1 and a hump 15 high.
      var steps = 30;
      var stepWidth = width / steps;
      var stepRadians = Math.PI / steps;
      var r = 0.0;
      var base0 = new List<Point>();
      for (double x = 0; x < width; x += stepWidth)
      {
        var y = -Math.Sin(r) * (width / 2);
        // Multiplying x by leftOrRight mirrors the hump when the segment runs to the left.
        base0.Add(new Point(x * leftOrRight, y));
        r += stepRadians;
      }

      var points = new List<Point>();
      for (var i = 0; i < c; i++)
      {
        for (var j = 0; j < base0.Count; j++)
        {
          var x = begin.X + i * width * leftOrRight + base0[j].X;
          var y = begin.Y + base0[j].Y;
          points.Add(new Point(x, y));
        }
      }

      // A final point on the baseline at the full segment length ends the run after the last hump.
      points.Add(new Point(begin.X + distance * leftOrRight, begin.Y));

      var c1 = new Point((end.X + begin.X) / 2, (end.Y + begin.Y) / 2);
      var c2 = new Point((points[0].X + points[points.Count - 1].X) / 2, (points[0].Y + points[points.Count - 1].Y) / 2);
      var transform = new TranslateTransform(c1.X - c2.X, c1.Y - c2.Y);
      var plot = new float[points.Count, 2];
      for (var i = 0; i < points.Count; i++)
      {
        var p = transform.Transform(points[i]);
        plot[i, 0] = (float)p.X;
        plot[i, 1] = (float)p.Y;
      }

      // For now let PowerPoint calculate the segment
      var shape = shapes.AddPolyline(plot);
      shape.Rotation = (float)(alpha * 180 / Math.PI);
      return shape;
    }

    /// <summary>
    /// Maps the arrow head's points through transform and repeats the first point at the end to
    /// close the outline. The closing point is written to row 4, so this expects exactly four
    /// points.
    /// </summary>
    private Shape CreateArrowLineEnd(Shapes shapes, LineEndPoints lineEndPoints, Transform transform)
    {
      var plot = new float[lineEndPoints.Points.Count + 1, 2];
      for (var i = 0; i < lineEndPoints.Points.Count; i++)
      {
        var point = transform.Transform(lineEndPoints.Points[i]);
        plot[i, 0] = (float)point.X;
        plot[i, 1] = (float)point.Y;
      }

      var lastPoint = transform.Transform(lineEndPoints.Points[0]);
      plot[4, 0] = (float)lastPoint.X;
      plot[4, 1] = (float)lastPoint.Y;
      return shapes.AddPolyline(plot);
    }

    /// <summary>
    /// The block end is an open polyline through the transformed points; it is neither closed nor
    /// filled here.
    /// </summary>
    private Shape CreateBlockLineEnd(Shapes shapes, LineEndPoints lineEndPoints, Transform transform)
    {
      var plot = new float[lineEndPoints.Points.Count, 2];
      for (var i = 0; i < lineEndPoints.Points.Count; i++)
      {
        var point = transform.Transform(lineEndPoints.Points[i]);
        plot[i, 0] = (float)point.X;
        plot[i, 1] = (float)point.Y;
      }

      return shapes.AddPolyline(plot);
    }
  }
}
