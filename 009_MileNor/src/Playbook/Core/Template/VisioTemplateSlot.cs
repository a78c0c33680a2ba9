/*
 * Binds one slot of a Visio template page to a play. It fills the slot's counter, title and
 * container shapes from a library item, clears them again, and reads or writes tagged values on
 * named slot shapes. Every operation resolves the page again from FileId and Parent and looks
 * shapes up by the names the slot holds (Counter, Title, Container, SlotPlayInfo). Each COM object
 * it obtains is released in a finally block. Filling takes one of three routes by item type and
 * options: a video inserted into the container, a legacy route that opens the source Visio file
 * and copies its shapes through the clipboard, or an image imported and fitted into the container.
 * Whether an arbitrary shape belongs to the slot is decided first by container ownership and then
 * by a bounds test widened by a tolerance.
 */
using IOPath = System.IO.Path;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using Page = Microsoft.Office.Interop.Visio.Page;
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MileNor.Core;

namespace MileNor.Playbook.Core.Template
{
  using JetBrains.Annotations;

  /// <summary>
  /// Visio-backed slot. After a fill it sets the slot's Filename, IsFilled, IsBlank, VideoInfo and
  /// play-data dictionaries, and it reloads counter and container state from shape tags after a
  /// clear.
  /// </summary>
  public class VisioTemplateSlot : TemplateSlot
  {
    /// <summary>
    /// Application wrapper used to resolve pages by id, to bracket batched changes with
    /// BeginUpdate/EndUpdate and to look up selected shapes. It is never null after construction.
    /// </summary>
    private readonly IVApplication _app;
    private readonly ITemplate _template;

    // Visio paste flags
    private const short containerFlags = 0;

    private const double PasteMargin = 0.02;	  // inches of extra headroom between pasted drawing and container top

    // Tolerance (in inches) applied to shape-center containment checks
    const double SpatialTolerance = 0.05;  // ~3.6 points

    /// <summary>
    /// Maps play-data keys to the names of shapes whose text receives the value during Fill. Keys
    /// compare case-insensitively, so "Formation" and "formation" hit the same entry. Nothing in
    /// this class adds entries; callers fill it through PlayInfo, which exposes this same
    /// dictionary.
    /// </summary>
    private Dictionary<string, string> _playInfo = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, string> PlayInfo => _playInfo;

    /// <summary>
    /// documentId becomes FileId and pageId becomes Parent, the pair every method later passes to
    /// GetPageById. index becomes Index, which appears in slot-match debug messages. A null app,
    /// template or document id throws ArgumentNullException before any field is used.
    /// </summary>
    public VisioTemplateSlot(IVApplication app, ITemplate template, [NotNull] string documentId, int pageId, int index)
    {
      _app = app ?? throw new ArgumentNullException(nameof(app), "Visio application instance cannot be null.");
      _template = template ?? throw new ArgumentNullException(nameof(template), "Template instance cannot be null.");
      FileId = documentId ?? throw new ArgumentNullException(nameof(documentId), "Document ID cannot be null.");
      Parent = pageId;
      Index = index;
    }

    /// <summary>
    /// Empties the slot in one batched update. It clears the counter text and its skipped flag, the
    /// title text and any title-style shape, and the container's tags, text and member shapes, then
    /// blanks every play-info shape. Finally it reloads counter and container state from their
    /// tags. When select is true, the container is selected in the page window only after
    /// EndUpdate, in a separate try.
    /// </summary>
    public override void Clear(bool select = false)
    {
      Page page = null;
      Shapes shapes = null;
      bool skip = false;
      // Declared outside the first try so they survive its finally and can be used for the
      // selection afterwards. They are released in the second finally.
      Shape containerShape = null;
      Window window = null;

      try
      {
        // Paired with EndUpdate in the finally, so an exception while clearing still ends the
        // batch.
        _app.BeginUpdate();
        // A null page means nothing is cleared or reloaded; only the update bracket runs.
        page = _app.GetPageById(FileId, Parent);

        if (page != null)
        {
          shapes = page.Shapes;

          // Each slot part is cleared only if a shape with its name exists. A template without a
          // counter simply skips this step.
          if (shapes.TryGetShapeByName(Counter, out var counterShape))
          {
            ClearCounter(counterShape);

            // ReleaseComObject
            Marshal.ReleaseComObject(counterShape);
          }

          if (shapes.TryGetShapeByName(Title, out var titleShape))
          {
            ClearTitle(shapes, titleShape);

            // ReleaseComObject
            Marshal.ReleaseComObject(titleShape);
          }

          // ClearContainer deletes the member shapes, so the play drawing placed by Fill is
          // removed here, not just emptied.
          if (shapes.TryGetShapeByName(Container, out var containerShapeToClear))
          {
            ClearContainer(containerShapeToClear);

            // ReleaseComObject
            Marshal.ReleaseComObject(containerShapeToClear);
          }

          // clear the playinfo text

          foreach (var shapeName in SlotPlayInfo.Values)
          {
            // SlotPlayInfo values are shape names. A name with no matching shape on the page is
            // skipped silently.
            if (shapes.TryGetShapeByName(shapeName, out var shape))
            {
              try
              {
                shape.ClearText();
              }
              finally
              {
                // ReleaseComObject, we don't want to delete because they are part of the slot, just clear the text
                if (shape != null) Marshal.ReleaseComObject(shape);
              }
            }
          }

          if (select)
          {
            // The container is looked up again because the reference used for clearing was already
            // released. This one is held past EndUpdate for the selection.
            if (shapes.TryGetShapeByName(Container, out containerShape))
            {
              page.TryGetWindow(out window);
            }
          }

          // Runs after the tags were removed, so the counter and container values loaded here
          // reflect the cleared shapes.
          LoadState(page, shapes);
        }
      }
      finally
      {
        // Shapes is released before page, in reverse order of acquisition.
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (!skip && page != null) Marshal.ReleaseComObject(page);
        _app.EndUpdate();
      }

      // A COMException from selecting is swallowed, because the clear itself has already been
      // committed by then.
      try
      {

        if (window != null && containerShape != null)
        {
          window.Select(containerShape, VisSelectArgs.visSelect);
        }
      }
      catch (COMException)
      {
      }
      finally
      {
        // Released whether or not the selection succeeded.
        if (containerShape != null) Marshal.ReleaseComObject(containerShape);
        if (window != null) Marshal.ReleaseComObject(window);
      }
    }

    /// <summary>
    /// First half of filling. It rejects a damaged package, asks the item for a FillItem built for
    /// this slot (title flag, options and template file name), and passes it to the four-argument
    /// Fill. A null FillItem ends the fill without touching the page.
    /// </summary>
    protected override void Fill([NotNull] ILibraryItem item, [NotNull] FillOptions fillOptions, int? counter = null)
    {
      // A damaged package has already been reported, so don't generate a fill item for it.
      if (OfficeFileCheck.IsDamagedPackage(item.FilePath))
      {
        // Reports the damaged file again through WarnDamaged and returns before any shape is
        // changed.
        OfficeFileCheck.WarnDamaged(item.FilePath, null, true);
        return;
      }

      // Recovered: the file is readable again, so let it warn afresh next time.
      OfficeFileCheck.ForgetWarning(item.FilePath);

      // Disposed when this method returns, which is after the overload below has finished with it.
      using var itemToAdd = item.GenerateFillItem(IsTitled, fillOptions, TemplateFilename);

      // Don't warn again about a file the user was already warned about.
      if (itemToAdd == null)
      {
        // A file that already produced a warning, for example through WarnDamaged, returns without
        // a second message.
        if (OfficeFileCheck.WasWarned(item.FilePath))
          return;

        // The warning is shown and the slot is left exactly as it was.
        ServiceRegistry.MessageService.HandleWarning(
          $"Could not generate the drawing from '{item.FilePath}'.  The file may be cloud-only (OneDrive), open in another program, or in a format this application cannot open.  If it came from the library, try re-importing the play to download a fresh copy.");

        return;
      }

      // The caller's fillOptions are passed on; the overload may replace them with
      // GetBlankFillOptions.
      Fill(item, itemToAdd, fillOptions, counter);
    }

    /// <summary>
    /// This will enter the template slot the values from the object template
    /// </summary>
    /// <param name="item"></param>
    /// <param name="itemToAdd"></param>
    /// <param name="fillOptions">Fill options</param>
    /// <param name="counter">The number for the play, leave null to not set the number</param>
    protected override void Fill([NotNull] ILibraryItem item, [NotNull] FillItem itemToAdd, [NotNull] FillOptions fillOptions, int? counter = null)
    {
      Page page = null;
      Shapes shapes = null;
      bool skip = false;

      try
      {
        _app.BeginUpdate();
        {
          // A null FillItem leaves the slot untouched; only the update bracket runs.
          if (itemToAdd != null)
          {
            // Computed before the options are replaced, from the caller's UseLegacy flag, and true
            // only for "visio" items. For example, UseLegacy with an image item still takes the
            // image route.
            var legacy = fillOptions.UseLegacy && item.ItemType == "visio";

            // Everything below reads the options returned here, not the ones the caller passed.
            fillOptions = GetBlankFillOptions(item, fillOptions);

            page = _app.GetPageById(FileId, Parent);

            if (page != null)
            {
              shapes = page.Shapes;

              // fill the number
              if (counter.HasValue && IsNumbered && !IsNumberingSkipped)
              {
                // The counter is written only when a value is given on a numbered slot whose
                // numbering is not skipped. Otherwise the shape keeps its current number.
                if (shapes.TryGetShapeByName(Counter, out var counterShape))
                {
                  try
                  {
                    counterShape.SetText(counter.Value.ToString());
                  }
                  finally
                  {
                    // ReleaseComObject
                    if (counterShape != null) Marshal.ReleaseComObject(counterShape);
                  }
                }
              }

              // fill the title
              if (!legacy && IsTitled && shapes.TryGetShapeByName(Title, out var titleShape))
              {
                try
                {
                  // Legacy fills skip this whole title block because FillContainerWithShapes
                  // writes the title itself. The style image is used only when the option is on
                  // and the style file exists; otherwise the plain title text is written.
                  if (fillOptions.UsePlayTitleStyle && File.Exists(itemToAdd.TitleStyle))
                  {
                    FillTitleWithImage(page, titleShape, itemToAdd.TitleStyle, fillOptions);
                  }
                  else
                  {
                    titleShape.SetText(itemToAdd.Title);
                  }
                }
                finally
                {
                  // ReleaseComObject
                  if (titleShape != null) Marshal.ReleaseComObject(titleShape);
                }
              }

              // fill the container
              if (shapes.TryGetShapeByName(Container, out var containerShape))
              {
                try
                {
                  // Checked first, so the image branch below is never taken for a video item.
                  if (item.ItemType == "video") // video only supported in new style online
                  {
                    FillContainerWithVideo(
                      page,
                      containerShape,
                      item.FilePath,
                      fillOptions);
                  }
                  else if (legacy)
                  {
                    // Stays null for untitled slots, which tells FillContainerWithShapes to leave
                    // the title alone.
                    Shape titleContainerShape = null;

                    try
                    {
                      if (IsTitled)
                      {
                        // The lookup result is not checked; a missing title shape leaves
                        // titleContainerShape null, with the same effect as an untitled slot.
                        shapes.TryGetShapeByName(Title, out titleContainerShape);
                      }

                      FillContainerWithShapes(
                        page,
                        containerShape,
                        titleContainerShape,
                        item.FilePath,
                        itemToAdd.Title,
                        fillOptions);
                    }
                    finally
                    {
                      // ReleaseComObject
                      if (titleContainerShape != null) Marshal.ReleaseComObject(titleContainerShape);
                    }
                  }
                  else if (!itemToAdd.IsBlank)
                  {
                    // Blank items skip the import but still fall through to be marked filled
                    // below.
                    FillContainerWithImage(
                      page,
                      containerShape,
                      itemToAdd.Drawing,
                      itemToAdd.DrawingSize,
                      fillOptions);
                  }

                  // set item as filled
                  Filename = item.FilePath;
                  // Reached only when the container shape exists. A template without a container
                  // is never marked filled, even if its counter and title were written above.
                  IsFilled = true;
                  // Only the "blank" item type sets IsBlank; an item whose FillItem reports
                  // IsBlank for another reason leaves it false.
                  IsBlank = item.ItemType == "blank";
                  VideoInfo = itemToAdd.VideoInfo;

                  // apply the play data information to the template
                  if (itemToAdd.PlayData != null)
                  {
                    // Each known PlayData section is copied with values turned into strings. A
                    // null value stays null rather than becoming an empty string.
                    if (itemToAdd.PlayData.TryGetValue("PlayData", out var templatePlayData))
                    {
                      PlayData = templatePlayData.ToDictionary(k => k.Key, v => v.Value?.ToString());
                    }

                    if (itemToAdd.PlayData.TryGetValue("LantatraPlayData", out var templateLANTATRAPlayData))
                    {
                      LantatraPlayData = templateLANTATRAPlayData.ToDictionary(k => k.Key, v => v.Value?.ToString());
                    }

                    if (itemToAdd.PlayData.TryGetValue("HudlIqPlayData", out var templateHudlIQPlayData))
                    {
                      HudlIqPlayData = templateHudlIQPlayData.ToDictionary(k => k.Key, v => v.Value?.ToString());
                    }
                  }
                }
                finally
                {
                  // ReleaseComObject
                  if (containerShape != null) Marshal.ReleaseComObject(containerShape);
                }
              }

              // Every PlayData section is searched for every mapped key. When two sections hold
              // the same key, the section enumerated later overwrites the shape text.
              foreach (var keyValuePair in itemToAdd.PlayData ?? Enumerable.Empty<KeyValuePair<string, Dictionary<string, object>>>())
              {
                foreach (var shapeMap in SlotPlayInfo)
                {
                  // 1. Try exact key (e.g. "formation")
                  // 2. Fallback: strip prefix (e.g. "Play.formation" -> "formation")
                  object valueToSet = null;
                  // The exact key is tried first. Example: the key "Play.formation" with no exact
                  // entry falls back to "formation". Split with a count of 2 keeps later dots, so
                  // "a.b.c" looks up "b.c".
                  if (keyValuePair.Value.TryGetValue(shapeMap.Key, out var val))
                  {
                    valueToSet = val;
                  }
                  else if (shapeMap.Key.Contains("."))
                  {
                    var parts = shapeMap.Key.Split(new[] { '.' }, 2);
                    if (parts.Length == 2 && keyValuePair.Value.TryGetValue(parts[1], out var val2))
                    {
                      valueToSet = val2;
                    }
                  }

                  // A missing value leaves the shape's current text unchanged instead of clearing
                  // it.
                  if (valueToSet != null)
                  {
                    if (shapes.TryGetShapeByName(shapeMap.Value, out var shape))
                    {
                      shape.SetText(valueToSet.ToString());
                    }
                  }
                }

                // The same two-step lookup as above, driven by the PlayInfo map instead of the
                // slot's own SlotPlayInfo.
                foreach (var filePropertyMap in PlayInfo)
                {
                  object valueToSet = null;
                  if (keyValuePair.Value.TryGetValue(filePropertyMap.Key, out var val))
                  {
                    valueToSet = val;
                  }
                  else if (filePropertyMap.Key.Contains("."))
                  {
                    var parts = filePropertyMap.Key.Split(new[] { '.' }, 2);
                    if (parts.Length == 2 && keyValuePair.Value.TryGetValue(parts[1], out var val2))
                    {
                      valueToSet = val2;
                    }
                  }

                  if (valueToSet != null)
                  {
                    if (shapes.TryGetShapeByName(filePropertyMap.Value, out var shape))
                    {
                      shape.SetText(valueToSet.ToString());
                    }
                  }
                }
              }
            }
          }
        }
      }
      finally
      {
        // Runs even when the fill throws, so EndUpdate always closes the batch this method opened.
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (!skip && page != null) Marshal.ReleaseComObject(page);
        _app.EndUpdate();
      }
    }

    /// <summary>
    /// Legacy route. It opens the source Visio file, writes the title or pastes the source's
    /// title-style shape over the slot title, and copies every shape of the source's first page
    /// through the clipboard. The copy is pasted at a point set by AlignPlay, and the pasted shapes
    /// are added to the container, reordered and optionally flipped. The user's clipboard is saved
    /// first and restored in finally. The source document is marked saved and then closed.
    /// </summary>
    private void FillContainerWithShapes(Page toPage, Shape containerShape, Shape titleContainerShape,
      string drawingToAdd, string title, FillOptions fillOptions)
    {
      Document document = null;
      Microsoft.Office.Interop.Visio.Pages pages = null;

      // Visio page and shape handling
      Page fromPage = null;
      Selection selection = null;
      Selection pasted = null;

      // Container Properties
      ContainerProperties containerProperties = null;

      // Title shape style
      Shape titleStyleShape = null;

      // Window handling for selection and focus
      Window window = null;

      Dictionary<string, object> clipboardContent = null;
      try
      {
        // Saved before any copy, because this method can copy to the clipboard twice (title style
        // and drawing) and would otherwise overwrite the user's content.
        clipboardContent = ServiceRegistry.ClipboardService.Store();
        bool opened = false;

        var osService = ServiceRegistry.Get<IOfficeApplicationService>();

        // Inside Visio the file opens in the running application; in any other host an invisible
        // instance opens it.
        if (ServiceRegistry.AddInEnvironment.OfficeApplication == "Visio")
        {
          opened = osService.TryOpenVisioFile(drawingToAdd, true, false, out document);
        }
        else // we are in project using invisible app to open the play
        {
          opened = osService.TryOpenVisioInvisibleFile(drawingToAdd, true, out document);
        }

        // If the file cannot be opened, nothing is pasted and the container stays empty, but the
        // calling Fill still marks the slot filled.
        if (opened)
        {
          // The destination page's window is used only as the fallback source of the pasted
          // selection below.
          toPage.TryGetWindow(out window);

          pages = document.Pages;

          // Only the first page of the source is used, and Visio collections are 1-based. A
          // document with no pages pastes nothing.
          if (pages.Count > 0)
          {
            fromPage = pages[1];

            // Unlock layers to allow copying
            fromPage.UnlockLayers();

            // Remove shape not part of the page
            fromPage.RemoveShapesNotOnPage();

            // enables resizing the page when copying to clipboard
            fromPage.AllowSelectResize();

            // Every branch writes the title text except one. When UseFileName is off, the source
            // has a title shape and UsePlayTitleStyle is on, that shape is resized to the slot
            // title and pasted at its pin instead.
            if (titleContainerShape != null)
            {
              if (!fillOptions.UseFileName)
              {
                // Check if the titleStyle exists and fill it
                if (fromPage.TryGetTitleShape(out titleStyleShape))
                {
                  try
                  {
                    if (fillOptions.UsePlayTitleStyle)
                    {
                      var sizePosition = new SizePosition(titleContainerShape);
                      // Resizing the source title shape to the slot title's size and position
                      // makes the pasted copy cover the slot title.
                      titleStyleShape.Resize(sizePosition);

                      // Copy the shape to the document
                      titleStyleShape.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNormal);
                      Selection sel = null;
                      Shape shape = null;
                      try
                      {
                        sel = toPage.PasteToLocationRetry(sizePosition.PinX.Value, sizePosition.PinY.Value, containerFlags);
                        if (sel.Count > 0)
                        {
                          shape = sel[1];
                          // The pasted shape's name is stored on the slot title so
                          // RemoveTitleStyleShape can find and delete it when the slot is cleared.
                          titleContainerShape.SetUserProperty("User.MileNorTitleStyle", shape.Name);
                        }
                      }
                      finally
                      {
                        if (shape != null) Marshal.ReleaseComObject(shape);
                        if (sel != null) Marshal.ReleaseComObject(sel);
                      }
                    }
                    else
                    {
                      titleContainerShape.SetText(title);
                    }
                  }
                  finally
                  {
                    // The title shape is deleted from the source page in every case, so the
                    // all-shapes copy below does not paste it again. The source is closed without
                    // saving.
                    titleStyleShape?.Delete();
                  }
                }
                else
                {
                  titleContainerShape.SetText(title);
                }
              }
              else
              {
                titleContainerShape.SetText(title);
              }
            }

            // Taken after the title-style shape was deleted, so the selection holds the remaining
            // shapes of the source page.
            selection = fromPage.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper);

            // set the source sizePosition
            var sourcePosition = new SizePosition(selection);

            // target sizePosition
            var targetPosition = new SizePosition(containerShape);

            // get the visio resizing object
            var dwgConvert = new VisioDrawingConversion(targetPosition, sourcePosition);

            // The drawing is pasted at its own size. Example: a 6×4 in container and a 5×3 in
            // drawing give offsets of 0.5 and 0.5, so the paste point is 0.5 in left of and 0.5 in
            // below the container pin. Because of Math.Abs, a drawing larger than the container is
            // shifted the same way, not the opposite way.
            if (fillOptions.AlignPlay == "No Resize")
            {
              // we do not resize the play, but need to center it in the container
              // calculate the offsets to center the play in the container
              var offsetTop = Math.Abs((targetPosition.Height.Value - sourcePosition.Height.Value) / 2);
              var offsetLeft = Math.Abs((targetPosition.Width.Value - sourcePosition.Width.Value) / 2);

              // copy what we have and go render it
              selection.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNormal);

              // stop the Visio update before loading it on the page
              _app.EndUpdate();

              pasted = toPage.PasteToLocationRetry(targetPosition.PinX.Value - offsetLeft, targetPosition.PinY.Value - offsetTop, containerFlags);
            }
            else if (fillOptions.AlignPlay == "No Resize Bottom Center")
            {
              // we do not resize the play, but need to center it horizontally and align to bottom in the container
              // calculate the vertical offset to align the play to the bottom of the container
              double? top = targetPosition.Height - sourcePosition.Height.Value;
              // Example: a 4 in tall container and a 3 in drawing give top 1 and offsetTop 0.5, so
              // the paste point is 0.5 in below the container pin. X stays at the container pin,
              // and no PasteMargin is applied in this mode.
              double? offsetTop = top / 2;

              // copy what we have and go render it
              selection.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNormal);

              // stop the Visio update before loading it on the page
              _app.EndUpdate();

              pasted = toPage.PasteToLocationRetry(targetPosition.PinX.Value, targetPosition.PinY.Value - offsetTop.Value, containerFlags);
            }
            else
            {
              // Scaled modes convert shapes to 2D and transform the selection to the best fit
              // before copying. NormalizeForeignVisio also scales geometry, and DoNotResizeFont is
              // passed to both transforms.
              fromPage.ShapesTo2D(true);

              if (fillOptions.NormalizeForeignVisio)
                dwgConvert.ApplyAllTransformsWithGeometryScale(selection, fillOptions.DoNotResizeFont);
              else
                dwgConvert.ApplyAllTransforms(selection, fillOptions.DoNotResizeFont, false);

              // copy what we have and go render it
              selection.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNormal);

              // stop the Visio update before loading it on the page
              _app.EndUpdate();

              // An AlignPlay value not listed here pastes nothing, leaving pasted null so the
              // window-selection fallback below is used.
              switch (fillOptions.AlignPlay)
              {
                case "Bottom":
                  {
                    // Center on X and bottom align on Y
                    var offsetY = (targetPosition.Height - dwgConvert.BestFitHeight) / 2;

                    // Example: a 4 in tall container and a 3 in best-fit height give offsetY 0.5,
                    // reduced by PasteMargin to 0.48, so the paste point is 0.48 in below the
                    // container pin. Offsets of 0.02 or less are left as they are.
                    if (offsetY > PasteMargin)
                    {
                      offsetY -= PasteMargin;
                    }

                    pasted = toPage.PasteToLocationRetry(targetPosition.PinX.Value, targetPosition.PinY.Value - offsetY.Value, containerFlags);
                    break;
                  }

                case "Top":
                  {
                    // Center on X and top align on Y
                    var offsetY = -(targetPosition.Height - dwgConvert.BestFitHeight) / 2;

                    // offsetY is negative here when the fit is shorter. Example: a 4 in container
                    // and a 3 in best fit give −0.5, which is not above −0.02, so the paste point
                    // is 0.5 in above the pin, unchanged. Only offsets above −0.02 get the margin
                    // added; −0.01 (a 3.98 in fit) becomes 0.01.
                    if (offsetY > -PasteMargin)
                    {
                      offsetY += PasteMargin;
                    }

                    pasted = toPage.PasteToLocationRetry(targetPosition.PinX.Value, targetPosition.PinY.Value - offsetY.Value, containerFlags);
                    break;
                  }

                case "Left":
                  {
                    // Center on Y and left align on X
                    var offsetX = (targetPosition.Width - dwgConvert.BestFitWidth) / 2;

                    // Mirrors Bottom on the X axis. Example: a 6 in wide container and a 5 in best
                    // fit give 0.5, reduced to 0.48, so the paste point is 0.48 in left of the
                    // container pin.
                    if (offsetX > PasteMargin)
                    {
                      offsetX -= PasteMargin;
                    }

                    pasted = toPage.PasteToLocationRetry(targetPosition.PinX.Value - offsetX.Value, targetPosition.PinY.Value, containerFlags);
                    break;
                  }

                case "Right":
                  {
                    // Center on Y and right align on X
                    var offsetX = -(targetPosition.Width - dwgConvert.BestFitWidth) / 2;

                    // Mirrors Top on the X axis. Example: a 6 in container and a 5 in fit give
                    // −0.5, which is kept, so the paste point is 0.5 in right of the pin. Only
                    // offsets above −0.02 receive the margin.
                    if (offsetX > -PasteMargin)
                    {
                      offsetX += PasteMargin;
                    }

                    pasted = toPage.PasteToLocationRetry(targetPosition.PinX.Value - offsetX.Value, targetPosition.PinY.Value, containerFlags);
                    break;
                  }

                case "Center":
                  {
                    // Pin to pin, with no offset or margin.
                    pasted = toPage.PasteToLocationRetry(targetPosition.PinX.Value, targetPosition.PinY.Value, containerFlags);
                    break;
                  }
              }
            }

            // When PasteToLocationRetry returns nothing, the window's current selection is taken
            // as the pasted shapes.
            if (pasted == null || pasted.Count == 0)
            {
              if (pasted != null) Marshal.ReleaseComObject(pasted);
              pasted = window.Selection;
            }

            // check if any copied
            if (pasted != null && pasted.Count > 0)
            {
              // add the shapes to the container
              containerProperties = containerShape.ContainerProperties;

              // Shapes are added without expanding the container, so it keeps its size even if the
              // paste overhangs it. A shape Visio rejects is logged and skipped, and the rest are
              // still added.
              foreach (Shape shape in pasted)
              {
                try
                {
                  containerProperties.AddMember(shape, VisMemberAddOptions.visMemberAddDoNotExpand);
                }
                catch (COMException comEx)
                {
                  // One shape was rejected by AddMember. Skip it so we don't strand the rest of the fill.
                  string details;
                  try
                  {
                    // Reading metadata can itself throw on a rejected shape, hence the nested
                    // catch with a fixed fallback text.
                    details = $"ID={shape.ID} Name='{shape.Name}' NameU='{shape.NameU}' Type={shape.Type} OneD={shape.OneD}";
                  }
                  catch
                  {
                    details = "(failed to read shape metadata)";
                  }

                  ServiceRegistry.MessageService.HandleWarning(
                    $"Skipped adding shape to container [{details}] from '{drawingToAdd}' — Visio rejected it (HResult=0x{comEx.HResult:X8}).",
                    logOnly: true);
                }
                finally
                {
                  if (shape != null) Marshal.ReleaseComObject(shape);
                }
              }

              // do we bring the play to the front
              if (fillOptions.BringPlayToFront)
              {
                // Front: container first, then the drawing, so the drawing ends above its
                // container. Back: drawing first, then container, so the container ends behind the
                // drawing.
                containerShape.BringToFront();
                pasted.BringToFront();
              }
              else if (fillOptions.SendPlayToBack)
              {
                pasted.SendToBack();
                containerShape.SendToBack();
              }

              // check if we need to flip the pasted drawing
              if (fillOptions.FlipDrawingLos)
              {
                // The two flip options are independent, so both can apply in one fill.
                pasted.FlipShapes();
              }

              if (fillOptions.FlipDrawingHash)
              {
                pasted.RemoveLayerFromSelection("Background");
                pasted.FlipShapesHorizontal();
              }
            }
          }
        }
      }
      finally
      {
        // ReleaseComObjects
        if (pasted != null) Marshal.ReleaseComObject(pasted);
        if (window != null) Marshal.ReleaseComObject(window);
        if (titleStyleShape != null) Marshal.ReleaseComObject(titleStyleShape);
        if (containerProperties != null) Marshal.ReleaseComObject(containerProperties);
        if (selection != null) Marshal.ReleaseComObject(selection);
        if (fromPage != null) Marshal.ReleaseComObject(fromPage);
        if (pages != null) Marshal.ReleaseComObject(pages);
        if (document != null)
        {
          // The source was changed here (layers unlocked, shapes removed, title shape deleted).
          // Marking it saved lets Close discard those changes without asking to save.
          if (!document.Saved)
          {
            document.Saved = true;
          }

          document.Close();
          Marshal.ReleaseComObject(document);
        }

        // put the clipboard back the way the customers had it
        if (clipboardContent != null)
          ServiceRegistry.ClipboardService.Restore(clipboardContent);
      }
    }

    /// <summary>
    /// Writes the number to the counter shape outside any update batch; a null number writes an
    /// empty string. Returns true only when the counter shape was found, and false when the page or
    /// counter is missing.
    /// </summary>
    public override bool TrySetNumber(int? number)
    {
      Page page = null;
      Shapes shapes = null;

      try
      {
        page = _app.GetPageById(FileId, Parent);

        if (page != null)
        {
          shapes = page.Shapes;

          if (shapes.TryGetShapeByName(Counter, out var counterShape))
          {
            try
            {
              string valueToSet = number.HasValue ? number.Value.ToString() : "";
              counterShape.SetText(valueToSet);
              return true;
            }
            finally
            {
              // ReleaseComObject
              if (counterShape != null) Marshal.ReleaseComObject(counterShape);
            }
          }
        }

        return false;
      }
      finally
      {
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Returns null when either name is empty or when the page or shape is missing. Otherwise
    /// returns the shape's user property for key as a string.
    /// </summary>
    protected override string GetStringValue(string shapeName, string key)
    {
      Page page = null;
      Shapes shapes = null;
      string result = null;
      Shape shape = null;
      try
      {
        if (!string.IsNullOrEmpty(shapeName) && !string.IsNullOrEmpty(key))
        {
          page = _app.GetPageById(FileId, Parent);

          if (page != null)
          {
            shapes = page.Shapes;

            if (shapes.TryGetShapeByName(shapeName, out shape))
            {
              result = shape.GetUserPropertyAsString(key);
            }
          }
        }
        return result;
      }
      finally
      {
        if (shape != null) Marshal.ReleaseComObject(shape);
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Same lookup and null cases as GetStringValue, but reads the property through
    /// GetJsonUserProperty.
    /// </summary>
    protected override string GetJsonValue(string shapeName, string key)
    {
      Page page = null;
      Shapes shapes = null;
      string result = null;
      Shape shape = null;
      try
      {
        if (!string.IsNullOrEmpty(shapeName) && !string.IsNullOrEmpty(key))
        {
          page = _app.GetPageById(FileId, Parent);

          if (page != null)
          {
            shapes = page.Shapes;

            if (shapes.TryGetShapeByName(shapeName, out shape))
            {
              result = shape.GetJsonUserProperty(key);
            }
          }
        }
        return result;
      }
      finally
      {
        if (shape != null) Marshal.ReleaseComObject(shape);
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Returns the shape's tags as a dictionary. When the name is empty or the page or shape is
    /// missing, it returns a new empty dictionary rather than null.
    /// </summary>
    protected override Dictionary<string, string> GetValues(string shapeName)
    {
      Page page = null;
      Shapes shapes = null;
      Shape shape = null;
      try
      {
        if (!string.IsNullOrEmpty(shapeName))
        {
          page = _app.GetPageById(FileId, Parent);

          if (page != null)
          {
            shapes = page.Shapes;

            if (shapes.TryGetShapeByName(shapeName, out shape))
            {
              return shape.TagsToDictionary();
            }
          }
        }
        return new Dictionary<string, string>();
      }
      finally
      {
        if (shape != null) Marshal.ReleaseComObject(shape);
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Empty names are ignored, and a missing page or shape makes the call a silent no-op. Nothing
    /// reports whether the value was written.
    /// </summary>
    protected override void SetValue(string shapeName, string key, string value)
    {
      Page page = null;
      Shapes shapes = null;
      Shape shape = null;

      try
      {
        if (!string.IsNullOrEmpty(shapeName) && !string.IsNullOrEmpty(key))
        {
          page = _app.GetPageById(FileId, Parent);

          if (page != null)
          {
            shapes = page.Shapes;

            if (shapes.TryGetShapeByName(shapeName, out shape))
            {
              shape.SetUserProperty(key, value);
            }
          }
        }
      }
      finally
      {
        if (shape != null) Marshal.ReleaseComObject(shape);
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    /// <summary>
    /// Same guards as SetValue, but the value is written through SetJsonUserProperty.
    /// </summary>
    protected override void SetJsonValue(string shapeName, string key, string value)
    {
      Page page = null;
      Shapes shapes = null;
      Shape shape = null;

      try
      {
        if (!string.IsNullOrEmpty(shapeName) && !string.IsNullOrEmpty(key))
        {
          page = _app.GetPageById(FileId, Parent);

          if (page != null)
          {
            shapes = page.Shapes;

            if (shapes.TryGetShapeByName(shapeName, out shape))
            {
              shape.SetJsonUserProperty(key, value);
            }
          }
        }
      }
      finally
      {
        if (shape != null) Marshal.ReleaseComObject(shape);
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    // Whether the named shape belongs to this slot. The primary (and cheapest) test is
    // membership in the slot's container. The spatial fallback covers shapes that lie
    // within the slot's bounds but were never linked to a container.
    protected override bool IsSlotShapeInternal(string shapeName)
    {
      // no named slots to match against
      if (string.IsNullOrEmpty(Container) || string.IsNullOrEmpty(shapeName))
        return false;

      Page page = null;
      Shapes shapes = null;
      Shape containerShape = null;
      Shape shape = null;
      Shape owner = null;
      Shape topLevelShape = null;

      try
      {
        page = _app.GetPageById(FileId, Parent);
        if (page == null)
          return false;

        shapes = page.Shapes;

        if (!shapes.TryGetShapeByName(Container, out containerShape))
          return false;

        // Resolve the candidate shape on the page, falling back to the current selection.
        if (!shapes.TryGetShapeByName(shapeName, out shape) && !_app.TryGetSelectedShapeByName(shapeName, out shape))
          return false;

        // Read once for the owner comparison below.
        int containerId = containerShape.ID;

        // Primary rule: the shape — or what it is grouped inside — is a member of this
        // slot's container.
        if (shape.TryGetOwnerWithUserProperty("User.MileNorType", out owner))
        {
          // Once an owner carrying User.MileNorType is found, the answer is final. A mismatch
          // returns false without trying the spatial rule.
          bool matched = owner.ID == containerId;
          if (matched)
            LogSlotMatch(shapeName, "member");
          return matched;
        }

        // A tagged top-level shape is never spatially classified as a slot shape.
        topLevelShape = GetTopLevelShape(shape);

        // A top-level shape that carries a MileNor type or value belongs to some slot component
        // of its own. Classifying it by position could claim it for the wrong slot.
        if (!string.IsNullOrEmpty(topLevelShape.GetUserPropertyAsString("User.MileNorType"))
            || !string.IsNullOrEmpty(topLevelShape.GetUserPropertyAsString("User.MileNorValue")))
        {
          return false;
        }

        // Spatial fallback: shape center falls within the slot's bounds.
        var containerBounds = containerShape.GetRectangleF();
        var topLevelBounds = topLevelShape.GetRectangleF();
        double centerX = topLevelBounds.X + (topLevelBounds.Width / 2.0);
        double centerY = topLevelBounds.Y + (topLevelBounds.Height / 2.0);

        // RectangleF.Top is Y and Bottom is Y + Height, so the test only needs a non-negative
        // height from GetRectangleF. Example: a shape at X 1 with width 2 has centre X 2. A
        // container whose Left is 2.03 is widened to 1.98, so the centre counts as inside.
        bool inBounds = centerX >= containerBounds.Left - SpatialTolerance
                        && centerX <= containerBounds.Right + SpatialTolerance
                        && centerY >= containerBounds.Top - SpatialTolerance
                        && centerY <= containerBounds.Bottom + SpatialTolerance;

        if (!inBounds)
          return false;

        LogSlotMatch(shapeName, "spatial");
        return true;
      }
      finally
      {
        // owner and topLevelShape can be the very object held in shape. They are released only
        // when distinct, so shape is released exactly once on the next line.
        if (topLevelShape != null && !ReferenceEquals(topLevelShape, shape)) Marshal.ReleaseComObject(topLevelShape);
        if (owner != null && !ReferenceEquals(owner, shape)) Marshal.ReleaseComObject(owner);
        if (shape != null) Marshal.ReleaseComObject(shape);
        if (containerShape != null) Marshal.ReleaseComObject(containerShape);
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }

    // Walks from a (possibly grouped) shape up to its outermost ancestor on the page, so slot
    // membership is decided by the shape the user actually sees.
    private static Shape GetTopLevelShape(Shape shape)
    {
      // The caller's shape is never released here. Only intermediate ancestors are, and the
      // returned shape may be the input itself.
      var current = shape;

      // The walk is capped at 32 steps. Deeper nesting returns the ancestor reached after 32 steps
      // as if it were outermost.
      for (var i = 0; i < 32; i++)
      {
        object parent = null;

        try
        {
          parent = current.Parent;
        }
        catch (COMException)
        {
          // No parent accessor (e.g. top-level page shape) — stop the walk.
          parent = null;
        }

        // An enclosing shape is the group parent...
        if (parent is Shape parentShape)
        {
          // Each ancestor passed on the way up is released, except the caller's original shape.
          if (!ReferenceEquals(current, shape)) Marshal.ReleaseComObject(current);
          current = parentShape;
          continue;
        }

        // ...whereas any other parent means `current` is outermost. Release whatever
        // non-Shape parent we got, as it is a live COM reference.
        if (parent != null && Marshal.IsComObject(parent)) Marshal.ReleaseComObject(parent);
        return current;
      }

      return current;
    }

    /// <summary>
    /// Writes a debug line naming the rule that matched. It does nothing unless a logging service
    /// is registered and debug output is on.
    /// </summary>
    private void LogSlotMatch(string shapeName, string rule)
    {
      if (ServiceRegistry.TryGet<IAddInLoggingService>(out var logging) && logging.IsDebugEnabled)
      {
        logging.AddDebug($"Slot lookup: shape '{shapeName}' resolved to slot #{Index} on page {Parent} (container '{Container}') by {rule} rule");
      }
    }

    // Member count of the slot's container. Read-only probe: COM failures are swallowed
    // and reported as -1 with no side effects.
    public override int MemberShapeCount
    {
      get
      {
        if (string.IsNullOrEmpty(Container))
          return -1;

        Page page = null;
        Shapes shapes = null;
        Shape containerShape = null;
        ContainerProperties containerProperties = null;

        try
        {
          page = _app.GetPageById(FileId, Parent);
          if (page == null)
            return -1;

          shapes = page.Shapes;

          if (!shapes.TryGetShapeByName(Container, out containerShape))
            return -1;

          containerProperties = containerShape.ContainerProperties;

          // GetMemberShapes returns an array of IDs. A null ContainerProperties or a non-array
          // result counts as 0, which keeps an empty container distinct from the -1 failure cases.
          var members = containerProperties?.GetMemberShapes((int)VisContainerFlags.visContainerFlagsDefault) as Array;

          return members?.Length ?? 0;
        }
        catch (COMException)
        {
          return -1;
        }
        finally
        {
          if (containerProperties != null) Marshal.ReleaseComObject(containerProperties);
          if (containerShape != null) Marshal.ReleaseComObject(containerShape);
          if (shapes != null) Marshal.ReleaseComObject(shapes);
          if (page != null) Marshal.ReleaseComObject(page);
        }
      }
    }

    /// <summary>
    /// Captures slot shape values
    /// </summary>
    /// <param name="page"></param>
    /// <param name="shapes"></param>
    internal void LoadState(Page page, Shapes shapes)
    {
      Shape counterShape = null;
      Shape containerShape = null;

      try
      {
        // Load Counter
        if (string.IsNullOrEmpty(Counter) && string.IsNullOrEmpty(Container))
          return;

        // Counter and container are each loaded only when named and found. The caller keeps
        // ownership of page and shapes, which are not released here.
        if (!string.IsNullOrEmpty(Counter) && shapes.TryGetShapeByName(Counter, out counterShape))
        {
          InitializeCounterValues(counterShape.TagsToDictionary());
        }

        // Load Container
        if (!string.IsNullOrEmpty(Container) && shapes.TryGetShapeByName(Container, out containerShape))
        {
          InitializeContainerValues(containerShape.TagsToDictionary());
        }
      }
      finally
      {
        // ReleaseComObject
        if (containerShape != null) Marshal.ReleaseComObject(containerShape);
        if (counterShape != null) Marshal.ReleaseComObject(counterShape);
      }
    }

    /// <summary>
    /// Imports the title-style image onto the page, fits it into the title shape's bounds with
    /// Center alignment, and records the image name on the title so RemoveTitleStyleShape can
    /// delete it on clear. A missing file throws InvalidOperationException, which propagates out of
    /// Fill after its finally ends the update.
    /// </summary>
    private void FillTitleWithImage(
      Page page,
      Shape title,
      string filename,
      FillOptions options)
    {
      Shape titleImage = null;

      try
      {
        if (!File.Exists(filename))
        {
          throw new InvalidOperationException($"The image file {filename} does not exist.");
        }

        titleImage = page.Import(filename);

        // Get the dimensions to scale the PNG to fit within the container
        RectangleF imageBounds = titleImage.GetRectangleF();
        RectangleF containerBounds = title.GetRectangleF();

        // Fits the imported image's size into the title rectangle; the rectangle returned is what
        // the image is resized to.
        RectangleF bounds = SizePositionHelper.GetSize(containerBounds, imageBounds.Size, "Center");

        titleImage.ResizeTo(bounds);

        title.SetUserProperty("User.MileNorTitleStyle", titleImage.Name);

        // Brought to the top of the page order so it is drawn over the title shape.
        titleImage.BringToFront();

      }
      finally
      {
        // ReleaseComObject
        if (titleImage != null) Marshal.ReleaseComObject(titleImage);
      }
    }

    /// <summary>
    /// Image route. It imports the rendered drawing file, fits it into the container with
    /// AlignPlay, adds it as a container member and applies the front/back options. Nothing passes
    /// through the clipboard.
    /// </summary>
    private void FillContainerWithImage(
  Page page,
  Shape containerShape,
  string drawing,
  SizeF drawingSize,
  FillOptions fillOptions)
    {
      Shape imageContainerShape = null;
      ContainerProperties containerProperties = null;

      try
      {
        // Get the container's bounds for scaling
        RectangleF containerBounds = containerShape.GetRectangleF();

        // Import the PNG
        imageContainerShape = page.Import(drawing);

        RectangleF imageBounds = imageContainerShape.GetRectangleF();

        // Align - PNG is visually higher than expected when using bottom, so use top instead
        string align = fillOptions.AlignPlay;
        // Top and Bottom are swapped before fitting; AlignPlay "Bottom" fits the image with "Top".
        // Other values, including "Center", pass through unchanged.
        switch (fillOptions.AlignPlay)
        {
          case "Bottom":
            align = "Top";
            break;
          case "Top":
            align = "Bottom";
            break;
        }

        RectangleF bounds = SizePositionHelper.GetSize(containerBounds, imageBounds.Size, align);

        imageContainerShape.ResizeTo(bounds);

        // Logs the inserted size, source page size, slot bounds and final placement, so a
        // misplaced picture can be traced from the log.
        ServiceRegistry.MessageService.HandleDebug(
          $"Slot picture placed: picture as inserted {imageBounds.Width:0.###}x{imageBounds.Height:0.###} in, " +
          $"source page {drawingSize.Width:0.###}x{drawingSize.Height:0.###}, " +
          $"slot {containerBounds.Width:0.###}x{containerBounds.Height:0.###} in at {containerBounds.Left:0.###},{containerBounds.Top:0.###}, " +
          $"placed {bounds.Width:0.###}x{bounds.Height:0.###} in at {bounds.Left:0.###},{bounds.Top:0.###}, align {align}. {drawing}");

        // Brought to front before joining the container, then reordered again if the options ask
        // for it.
        imageContainerShape.BringToFront();

        containerProperties = containerShape.ContainerProperties;
        // Added without expanding the container. A COMException here is not caught and ends the
        // fill.
        containerProperties.AddMember(imageContainerShape, VisMemberAddOptions.visMemberAddDoNotExpand);

        if (fillOptions.BringPlayToFront)
        {
          containerShape.BringToFront();
          imageContainerShape.BringToFront();
        }
        else if (fillOptions.SendPlayToBack)
        {
          imageContainerShape.SendToBack();
          containerShape.SendToBack();
        }
      }
      finally
      {
        // ReleaseComObject
        if (containerProperties != null) Marshal.ReleaseComObject(containerProperties);
        if (imageContainerShape != null) Marshal.ReleaseComObject(imageContainerShape);
      }
    }

    /// <summary>
    /// Inserts the video file as a shape and fits it with AlignPlay unchanged, with no Top/Bottom
    /// swap. It then adds the shape to the container and applies the same front/back ordering as
    /// the image route. A missing file throws InvalidOperationException.
    /// </summary>
    private void FillContainerWithVideo(
      Page page,
      Shape containerShape,
      string videoFilePath,
      FillOptions fillOptions)
    {
      Shape videoContainerShape = null;
      ContainerProperties containerProperties = null;

      try
      {
        if (!File.Exists(videoFilePath))
        {
          throw new InvalidOperationException($"The video file {videoFilePath} does not exist.");
        }

        // Get the container's bounds for scaling
        RectangleF containerBounds = containerShape.GetRectangleF();

        // Import the video
        videoContainerShape = page.InsertFromFile(videoFilePath, 0);

        RectangleF videoBounds = videoContainerShape.GetRectangleF();
        // GetSize fits the video's inserted size into the container using the caller's alignment.
        RectangleF bounds = SizePositionHelper.GetSize(containerBounds, videoBounds.Size, fillOptions.AlignPlay);

        videoContainerShape.ResizeTo(bounds);

        videoContainerShape.BringToFront();

        containerProperties = containerShape.ContainerProperties;
        containerProperties.AddMember(videoContainerShape, VisMemberAddOptions.visMemberAddDoNotExpand);

        if (fillOptions.BringPlayToFront)
        {
          containerShape.BringToFront();
          videoContainerShape.BringToFront();
        }
        else if (fillOptions.SendPlayToBack)
        {
          videoContainerShape.SendToBack();
          containerShape.SendToBack();
        }
      }
      finally
      {
        // ReleaseComObject
        if (containerProperties != null) Marshal.ReleaseComObject(containerProperties);
        if (videoContainerShape != null) Marshal.ReleaseComObject(videoContainerShape);
      }
    }

    /// <summary>
    /// Called from Clear before LoadState, so the counter tags reloaded there no longer carry
    /// User.Skipped.
    /// </summary>
    private void ClearCounter(Shape shape)
    {
      shape.ClearText();
      shape.RemoveUserProperty("User.Skipped");
    }

    /// <summary>
    /// A title-style image or pasted shape is a separate page shape, so besides the text, the shape
    /// linked through User.MileNorTitleStyle is deleted.
    /// </summary>
    private void ClearTitle(Shapes shapes, Shape shape)
    {
      shape.ClearText();
      RemoveTitleStyleShape(shapes, shape);
    }

    /// <summary>
    /// Removes every tag in TagsToClear and the container's own text, then deletes every member
    /// shape. Shapes lying over the container without being members are left in place.
    /// </summary>
    private void ClearContainer(Shape shapeToClear)
    {
      // Reset the Tags
      ContainerProperties containerProperties = null;
      Shapes shapes = null;
      try
      {
        foreach (string deleteTag in TagsToClear)
        {
          shapeToClear.RemoveUserProperty(deleteTag);
        }

        shapeToClear.ClearText();

        // Remove the member shapes of the container
        containerProperties = shapeToClear.ContainerProperties;
        // Member IDs are resolved through the containing page's Shapes, a separate reference
        // released in this method's finally.
        shapes = shapeToClear.ContainingPage.Shapes;

        // The member ID array is fetched once before the loop, so deleting members does not change
        // the IDs being iterated.
        foreach (int memberShapeID in containerProperties.GetMemberShapes(
          (int)VisContainerFlags.visContainerFlagsDefault))
        {
          Shape memberShape = null;
          try
          {
            memberShape = shapes.get_ItemFromID(memberShapeID);
            memberShape.Delete();
          }
          finally
          {
            if (memberShape != null) Marshal.ReleaseComObject(memberShape);
          }
        }
      }
      finally
      {
        // ReleaseComObject
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (containerProperties != null) Marshal.ReleaseComObject(containerProperties);
      }
    }

    /// <summary>
    /// Deletes the shape named by the title's User.MileNorTitleStyle property when such a shape
    /// exists. The property is removed either way, so a second clear has no name to follow.
    /// </summary>
    private void RemoveTitleStyleShape(
      Shapes shapes,
      Shape title)
    {
      string sName = title.GetUserPropertyAsString("User.MileNorTitleStyle");
      if (shapes.TryGetShapeByName(sName, out Shape titleStyleShape))
      {
        titleStyleShape.Delete();
        Marshal.ReleaseComObject(titleStyleShape);
      }

      title.RemoveUserProperty("User.MileNorTitleStyle");
    }

    /// <summary>
    /// Returns the title shape's text, or null when the page or title shape is missing. The return
    /// inside the inner try still runs both finally blocks.
    /// </summary>
    protected override string GetTitleText()
    {
      Page page = null;
      Shapes shapes = null;
      bool skip = false;

      try
      {
        page = _app.GetPageById(FileId, Parent);

        if (page != null)
        {
          shapes = page.Shapes;

          if (shapes.TryGetShapeByName(Title, out var titleShape))
          {
            try
            {
              return titleShape.GetText();
            }
            finally
            {
              // ReleaseComObject
              if (titleShape != null) Marshal.ReleaseComObject(titleShape);
            }
          }
        }
      }
      finally
      {
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (!skip && page != null) Marshal.ReleaseComObject(page);
      }

      return null;
    }

    /// <summary>
    /// Places a video in the slot without going through Fill. Titled slots get the current Filename
    /// without folder or extension, and the video is inserted into the container. It runs outside
    /// any update batch, does not remove existing members and does not change Filename, IsFilled or
    /// VideoInfo.
    /// </summary>
    protected override void ToVideo(string videoFilePath, FillOptions fillOptions)
    {
      Page page = null;
      Shapes shapes = null;

      try
      {

        page = _app.GetPageById(FileId, Parent);

        if (page != null)
        {
          shapes = page.Shapes;

          // fill the title
          if (IsTitled)
          {
            if (shapes.TryGetShapeByName(Title, out var titleShape))
            {
              try
              {
                // Example: a Filename of "Sweep.vsdx" gives the title "Sweep".
                titleShape.SetText(IOPath.GetFileNameWithoutExtension(Filename));
              }
              finally
              {
                // ReleaseComObject
                if (titleShape != null) Marshal.ReleaseComObject(titleShape);
              }
            }
          }

          // fill the container
          if (shapes.TryGetShapeByName(Container, out var containerShape))
          {
            try
            {
              // Fit uses fillOptions.AlignPlay as given, the same as the video branch of Fill.
              FillContainerWithVideo(
                page,
                containerShape,
                videoFilePath,
                fillOptions);
            }
            finally
            {
              // ReleaseComObject
              if (containerShape != null) Marshal.ReleaseComObject(containerShape);
            }
          }
        }

      }
      finally
      {
        if (shapes != null) Marshal.ReleaseComObject(shapes);
        if (page != null) Marshal.ReleaseComObject(page);
      }
    }
  }
}
