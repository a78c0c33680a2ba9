/*
 * Wraps one Visio container shape and the optional counter, title, blank-marker and play-info text
 * shapes around it, and fills that container with a drawing taken from a file. FillSlot is the
 * entry point. It checks the file, clears the slot (except for Media and Thunder files, which only
 * add a hyperlink to an image already there), stores the file name on the container, and then
 * dispatches by file type. Visio files are copied and pasted, PowerPoint slides are rendered to
 * EMF and imported, images are imported directly, and media gets a hyperlink. Each fill path
 * scales and aligns the content to the container's bounds and registers it as container members.
 * ClearSlot, IsFilled, HasShape and GetLinkShape read that membership back through
 * ContainerProperties.GetMemberShapes, and COM wrappers are released explicitly with
 * Marshal.ReleaseComObject as the code goes.
 */
using AddinExpress.MSO;
using Newtonsoft.Json;
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Visio.Helpers;
using Syncfusion.Presentation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using VideoInfo = MileNor.Core.VideoInfo;
using FillType = Syncfusion.Presentation.FillType;

namespace MileNor.Visio.Models
{
    using Visio = Microsoft.Office.Interop.Visio;

    internal class Slot : ISlot
    {
        private const string ShapeTypeIndex = "MileNorType";
        private const string ShapeValueIndex = "MileNorValue";
        /// <summary>
        /// These are the User-section cell names formed by putting "User." in front of the two
        /// index names above.
        /// </summary>
        private const string ShapeType = "User.MileNorType";
        private const string ShapeValue = "User.MileNorValue";
        /// <summary>
        /// Backing field for Container; its setter also refreshes centerShape and toBoxSizePos from
        /// the shape assigned.
        /// </summary>
        private Visio.Shape container;
        /// <summary>
        /// Target point for the Visio center-shape placement: when non-null, VisioFill looks for a
        /// center shape in the source drawing and pastes so that this shape lands here. It is set
        /// from the container and can be replaced by SetGridlineCenter.
        /// </summary>
        private CenterPosition toBoxSizePos;
        /// <summary>
        /// A container member that IsFilled does not count as content and ClearSlot never deletes;
        /// null when the container has none.
        /// </summary>
        private Visio.Shape centerShape;
        /// <summary>
        /// The form and options recorded by EditWith; FillSlotInvoke marshals through this form and
        /// then sets it back to null.
        /// </summary>
        private Form form = null;
        private FillOptions fillOptions = null;
        /// <summary>
        /// Gap in drawing units left between the pasted play and the slot edge by the Bottom, Top,
        /// Left and Right alignments in VisioFill.
        /// </summary>
        const double PasteMargin = 0.02;    

        #region Constructors

        /// <summary>
        /// Only ParentId is set here; Number, Counter, Title, Container, PlayInfo and Blank are
        /// assigned afterwards through their setters.
        /// </summary>
        public Slot(int parentId)
        {
            this.ParentId = parentId;
        }

        public int ParentId { get; private set; }

        public int Number { get; set; }

        public Visio.Shape Counter { get; set; }

        public Visio.Shape Title { get; set; }

        /// <summary>
        /// Assign this before using most other members: FileName, the user-property accessors and
        /// every fill path dereference Container without a null check of their own.
        /// </summary>
        public Visio.Shape Container
        {
            get
            {
                return this.container;
            }
            set
            {
                this.container = value;
                // The center shape and its position are captured only at assignment, so members
                // added to or removed from the container later do not update these two fields.
                this.centerShape = value.GetCenterShapeIfExists();
                this.toBoxSizePos = value.GetCenterPositionIfExists();
            }
        }

        /// <summary>
        /// Maps play-info keys to text shapes on the page; FillPlayInfo and FillPlayData read
        /// .Count or enumerate it, so it must be non-null before a Visio or image fill.
        /// </summary>
        public Dictionary<string, Visio.Shape> PlayInfo { get; set; }

        public Visio.Shape Blank { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Counts the container's members (GetMemberShapes(0) returns their IDs) and treats a lone
        /// center shape as empty. For example, members {centerId} give false, while {centerId, 17}
        /// give true. With no center shape, any member at all counts as filled. An invalid
        /// container gives false.
        /// </summary>
        public bool IsFilled
        {
            get
            {
                if (IsValid)
                {
                    var containerProperties = Container.ContainerProperties;
                    var shapes = containerProperties.GetMemberShapes(0);

                    // The member list is a plain array of IDs, so the ContainerProperties wrapper
                    // can be released before the array is inspected.
                    Marshal.ReleaseComObject(containerProperties);

                    if (this.centerShape == null)
                    {
                        return shapes != null && shapes.Length > 0;
                    }
                    else if (shapes.Length == 1)
                    {
                        // There is exactly one ID here, so the loop returns on its first pass;
                        // filled means that one member is not the center shape.
                        foreach (int id in shapes)
                        {
                            return id != centerShape.ID;
                        }
                    }
                    else
                    {
                        return shapes != null && shapes.Length > 0;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The flip flags are stored on the container shape itself; while IsValid is false, the
        /// getter reports false and the setter does nothing.
        /// </summary>
        public bool IsFlippedLos
        {
            get
            {
                if (IsValid)
                {
                    return Container.GetIsFlippedLos();
                }
                return false;
            }
            set
            {
                if (IsValid)
                {
                    Container.SetIsFlippedLos(value);
                }
            }
        }

        public bool IsFlippedHash
        {
            get
            {
                if (IsValid)
                {
                    return Container.GetIsFlippedHash();
                }
                return false;
            }
            set
            {
                if (IsValid)
                {
                    Container.SetIsFlippedHash(value);
                }
            }
        }

        public bool IsNumbered
        {
            get
            {
                return Counter != null;
            }
        }

        /// <summary>
        /// Stored as the counter's "skipped" user property (1 or 0). Without a counter, reads
        /// return false and writes are ignored.
        /// </summary>
        public bool IsNumberingSkipped
        {
            get
            {
                if (IsNumbered)
                    return Counter.GetUserProperyAsInt("skipped") == 1;
                else
                    return false;
            }
            set
            {
                if (IsNumbered)
                {
                    this.Counter.SetUserProperty("skipped", Convert.ToInt32(value));
                    // Skipping blanks the counter text and sets LinePattern to 0 so its outline
                    // disappears; un-skipping restores LinePattern 1 but leaves the text empty
                    // until SetCounterValue writes a number again.
                    if (value)
                    {
                        this.Counter.Text = null;
                        this.Counter.CellsU["LinePattern"].FormulaU = "0";
                    }
                    else
                    {
                        this.Counter.CellsU["LinePattern"].FormulaU = "1";
                    }
                }
            }
        }

        public bool IsTitled
        {
            get
            {
                return Title != null;
            }
        }

        /// <summary>
        /// Derived from the stored file name each time; after FillSlot with editable false, the
        /// name is "readonly", and the type lookup runs on that string.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                var type = PlayFile.GetTypeForFile(FileName);
                return type == PlayFileType.PowerPoint || type == PlayFileType.Visio;
            }
        }

        public ResizeType Resize { get; set; }

        public string FileName
        {
            get
            {
                return Container.GetFilename();
            }
            set
            {
                Container.SetFilename(value);
            }
        }

        public bool IsBlank
        {
            get
            {
                return Blank != null;
            }
        }

        /// <summary>
        /// Returns Unknown when there is no container; otherwise it classifies whatever name
        /// FileName currently returns.
        /// </summary>
        public PlayFileType FileType
        {
            get
            {
                if (Container != null)
                {
                    return PlayFile.GetTypeForFile(FileName);
                }
                return PlayFileType.Unknown;
            }
        }

        /// <summary>
        /// The JSON is stored in the container's "VideoInfo" user property with every double quote
        /// turned into '|'. Passing null stores null, which is how ClearSlot wipes it.
        /// </summary>
        public void SetVideoInfo(VideoInfo info)
        {
            string json = null;
            if (info != null)
            {
                json = JsonConvert.SerializeObject(info);
                json = json.Replace("\"", "|");
            }
            this.Container.SetUserProperty("VideoInfo", json);
        }

        /// <summary>
        /// Reverses SetVideoInfo by turning '|' back into double quotes before deserializing; an
        /// empty or missing property gives null.
        /// </summary>
        public VideoInfo GetVideoInfo()
        {
            var json = this.Container.GetUserProperyAsString("VideoInfo");
            if (!string.IsNullOrEmpty(json))
            {
                json = json.Replace("|", "\"");
                return JsonConvert.DeserializeObject<VideoInfo>(json);
            }

            return null;
        }

        /// <summary>
        /// Round trip example: {"a":"x|y"} is serialized, its '|' becomes "!$!", and then its
        /// quotes become '|', giving |a|:|x!$!y|. Reading reverses the steps in the opposite order:
        /// '|' back to quotes first, then "!$!" back to '|'. Swapping that order would turn the
        /// restored '|' into quotes and break the JSON.
        /// </summary>
        public Dictionary<string, string> PlayData
        {
            get
            {
                var json = this.Container.GetUserProperyAsString("PlayData");
                if (!string.IsNullOrEmpty(json))
                {
                    json = json.Replace("|", "\"");
                    json = json.Replace("!$!", "|");
                    return JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                }
                return null;
            }
            // A null value stores null in the "PlayData" property; escaping '|' must come before
            // the quote replacement, or the new '|' characters would be escaped too.
            set
            {
                string json = null;
                if (value != null)
                {
                    json = JsonConvert.SerializeObject(value);
                    json = json.Replace("|", "!$!");
                    json = json.Replace("\"", "|");
                }
                this.Container.SetUserProperty("PlayData", json);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Picks the point in centerPts nearest to the container's pin by squared distance (no
        /// square root is needed to compare). An empty list leaves largestPos null, and the
        /// assignment after the loop then throws.
        /// </summary>
        internal void SetGridlineCenter(List<PointF> centerPts)
        {
            if (this.container != null)
            {
                var sizeposition = new SizePosition(this.container, boundingBox: false);
                var centerpos = new PointF((float)sizeposition.PinX.Value, (float)sizeposition.PinY.Value);
                CenterPosition largestPos = null;
                float largestDist = float.MaxValue;
                foreach (var newpos in centerPts)
                {
                    // Example: pin (2,3) against points (1,1) and (2.2,3.1) gives 5 and 0.05, so
                    // the second point wins.
                    var dist = ((centerpos.X - newpos.X) * (centerpos.X - newpos.X)) + ((centerpos.Y - newpos.Y) * (centerpos.Y - newpos.Y));
                    if (dist < largestDist)
                    {
                        largestDist = dist;
                        largestPos = new CenterPosition { PinX = newpos.X, PinY = newpos.Y };
                    }
                }

                // The chosen point is shifted by 0.1 on both axes; the example above yields
                // toBoxSizePos (2.3, 3.2).
                this.toBoxSizePos = new CenterPosition { PinX = largestPos.PinX + 0.1, PinY = largestPos.PinY + 0.1 };
            }
        }

        /// <summary>
        /// Requires a counter; letter mode passes the number through LetterConverter.ToLetter,
        /// otherwise the decimal digits are written.
        /// </summary>
        internal void SetCounterValue(int value, bool letter)
        {
            if (letter)
            {
                Counter.Text = LetterConverter.ToLetter(value);
            }
            else
            {
                Counter.Text = value.ToString();
            }
        }

        /// <summary>
        /// Clears the slot, then draws a 1 x 1 rectangle centered on the container's pin, labels
        /// it, moves it to the page's do-not-print layer, tags it with this slot's Number, and
        /// finally hides the counter through IsNumberingSkipped.
        /// </summary>
        public void BlankSlot()
        {
            // clear the slot
            this.ClearSlot(true);

            // add new "blank"
            var sposition = new SizePosition(Container, boundingBox: false);

            // Corners lie 0.5 from the pin on each axis; a pin at (4,5) gives a rectangle from
            // (3.5,5.5) to (4.5,4.5).
            var x1 = sposition.PinX.Value - 0.5;
            var y1 = sposition.PinY.Value + 0.5;

            var x2 = sposition.PinX.Value + 0.5;
            var y2 = sposition.PinY.Value - 0.5;
            var visPage = Container.ContainingPage;
            this.Blank = visPage.DrawRectangle(x1, y1, x2, y2);
            this.Blank.Text = "Blank Drawing";
            var layer = visPage.GetDoNotPrintPageLayer();
            layer.Add(this.Blank, 0);

            this.Blank.SetAsBlank(this.Number);

            Marshal.ReleaseComObject(layer);
            Marshal.ReleaseComObject(visPage);

            // Done last because ClearSlot(true) had just set skipping back to false.
            this.IsNumberingSkipped = true;
        }

        /// <summary>
        /// Order: counter, title, file name, container text, container members, blank marker, then
        /// video info. With resetNumber false, the counter text and skip state are kept, which is
        /// how Media and Thunder fills avoid touching numbering.
        /// </summary>
        public void ClearSlot(bool resetNumber = true)
        {
            if (resetNumber && IsNumbered)
            {
                Counter.Text = null;
                IsNumberingSkipped = false;
            }

            if (IsTitled)
            {
                try
                {
                    Title.Text = null;
                    // Passing null deletes the page shape named by the title's stored style name
                    // and records that no style shape is attached.
                    SetTitleStyle(null);
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException("Visio", "An error occurred trying to clear title text.", ex, logOnly: true);
                }
            }

            this.FileName = string.Empty;

            if (Container != null)
            {
                Container.Text = null;

                var visPage = Container.ContainingPage;
                // Members are gathered into one empty selection and deleted with a single call,
                // rather than being deleted one by one while the member list is being walked.
                var selection = visPage.CreateSelection(Visio.VisSelectionTypes.visSelTypeEmpty, Visio.VisSelectMode.visSelModeSkipSuper, Type.Missing);

                var containerProperties = Container.ContainerProperties;
                var shapes = Container.Shapes;

                // The member ID list is fetched once, and every member except the center shape
                // goes through AllowSelectResize before being selected for deletion.
                foreach (int id in containerProperties.GetMemberShapes(0))
                {
                    var s = shapes.get_ItemFromID(id);
                    if (s != this.centerShape)
                    {
                        s.AllowSelectResize();
                        selection.Select(s, (short)Visio.VisSelectArgs.visSelect);
                    }
                    Marshal.ReleaseComObject(s);
                }
                if (selection.Count > 0)
                {
                    selection.Delete();
                }

                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(containerProperties);
                Marshal.ReleaseComObject(selection);

                // The blank marker is removed only when the do-not-print layer can be found;
                // otherwise Blank stays set and IsBlank stays true.
                if (Blank != null)
                {
                    var layer = visPage.GetDoNotPrintPageLayer();
                    if (layer != null)
                    {
                        layer.Remove(this.Blank, 0);
                        this.Blank.Delete();
                        Marshal.ReleaseComObject(this.Blank);
                        Marshal.ReleaseComObject(layer);
                        this.Blank = null;
                    }
                }

                this.SetVideoInfo(null);
                Marshal.ReleaseComObject(visPage);
            }
        }

        /// <summary>
        /// Returns silently for an empty name, a file that does not exist, or a missing container.
        /// An unknown type throws, but only after the slot has been cleared and FileName set. Media
        /// and Thunder files skip the clear so that VideoLinkFill can attach a link to the image
        /// already in the slot.
        /// </summary>
        public void FillSlot(string filename, FillOptions fillOptions, bool resetNumber = true, bool editable = true)
        {
            if (string.IsNullOrEmpty(filename))
                return;

            if (!FileHelper.Exists(filename))
                return;

            if (Container == null)
                return;

            var type = PlayFile.GetTypeForFile(filename);

            // only clear if not adding to play
            if (type != PlayFileType.Media && type != PlayFileType.Thunder)
            {
                ClearSlot(resetNumber);
            }

            // FileName has to be stored before dispatch, because each fill method reads the path
            // back from this property rather than from the parameter.
            this.FileName = filename;

            switch (type)
            {
                case PlayFileType.Visio:
                    this.VisioFillWithRetry(fillOptions);
                    break;
                case PlayFileType.PowerPoint:
                    this.PowerPointFill(fillOptions);
                    break;
                case PlayFileType.Image:
                    this.ImageFill(fillOptions);
                    break;
                case PlayFileType.Thunder:
                case PlayFileType.Media:
                    // fillOptions is dereferenced here, so it must be non-null even for link-only
                    // fills.
                    this.VideoLinkFill(fillOptions.RelativeLinkMedia);
                    break;
                default:
                    throw new Exception("Unknown File Type: " + Path.GetExtension(filename));
            }

            // Overwriting the name after the fill makes IsEditable false and makes FileType
            // classify the string "readonly".
            if (!editable)
            {
                this.FileName = "readonly";
            }
        }

        /// <summary>
        /// Opens the source hidden, read-only, without a workspace and without adding it to the
        /// recent-file list. It retries only the one COM error code named below, for at most three
        /// attempts with 500 ms pauses; any other exception propagates at once. Example: two
        /// failures mean the third attempt runs after two sleeps, and a third failure rethrows.
        /// </summary>
        private void VisioFillWithRetry(FillOptions fillOptions)
        {
            Visio.Document fromDocument = null;

            try
            {
                Visio.Application app = Container.Application;
                Visio.Documents documents = app.Documents;

                int retryCount = 0;
                bool success = false;

                while (retryCount < 3 && !success)
                {
                    try
                    {
                        fromDocument = documents.OpenEx(this.FileName, (short)(Visio.VisOpenSaveArgs.visOpenNoWorkspace | Visio.VisOpenSaveArgs.visOpenHidden | Visio.VisOpenSaveArgs.visOpenDontList | Visio.VisOpenSaveArgs.visOpenRO));
                        success = true;
                    }
                    catch (COMException ex) when (ex.HResult == unchecked((int)0x86DB1130))
                    {
                        retryCount++;
                        if (retryCount >= 3)
                        {
                            throw;
                        }
                        Console.WriteLine($"Retry {retryCount}/3 for OpenEx due to COMException (0x86DB1130). Waiting 500ms...");
                        Thread.Sleep(500);
                    }
                }

                this.VisioFill(fromDocument, fillOptions);
                Marshal.ReleaseComObject(documents);
                Marshal.ReleaseComObject(app);
            }
            finally
            {
                if (fromDocument != null)
                {
                    // The fill changes the source (layers removed, shapes resized, title deleted),
                    // so it is marked saved before Close to keep Visio from asking whether to save
                    // it.
                    if (!fromDocument.Saved)
                        fromDocument.Saved = true;

                    fromDocument.Close();
                    Marshal.ReleaseComObject(fromDocument);
                }
            }
        }

        /// <summary>
        /// Same open, fill and close sequence as VisioFillWithRetry but with a single open attempt,
        /// so any open failure propagates directly.
        /// </summary>
        private void VisioFill(FillOptions fillOptions)
        {
            Visio.Document fromDocument = null;

            try
            {
                Visio.Application app = Container.Application;
                Visio.Documents documents = app.Documents;
                fromDocument = documents.OpenEx(this.FileName, (short)(Visio.VisOpenSaveArgs.visOpenNoWorkspace | Visio.VisOpenSaveArgs.visOpenHidden | Visio.VisOpenSaveArgs.visOpenDontList | Visio.VisOpenSaveArgs.visOpenRO));
                this.VisioFill(fromDocument, fillOptions);
                Marshal.ReleaseComObject(documents);
                Marshal.ReleaseComObject(app);
            }
            finally
            {
                if (fromDocument != null)
                {
                    if (!fromDocument.Saved)
                        fromDocument.Saved = true;

                    fromDocument.Close();
                    Marshal.ReleaseComObject(fromDocument);
                }
            }
        }

        /// <summary>
        /// Copies page 1 of an already open source document into the slot through the clipboard. It
        /// prepares the source shapes, handles the title, then places the drawing by one of three
        /// routes: exact size, scaled to fit, or aligned on a center shape. Afterwards it adds the
        /// pasted shapes to the container and applies the flip and z-order options. The user's
        /// clipboard is saved first and restored in the finally block even if a step throws.
        /// </summary>
        private void VisioFill(Visio.Document fromDocument, FillOptions fillOptions)
        {
            try
            {
                MileNor.Core.Helpers.Clipboard.Store();

                Visio.Page toPage = this.Container.ContainingPage;
                Visio.Document toDocument = toPage.Document;
                Visio.Application app = fromDocument.Application;
                Visio.Windows windows = app.Windows;
                Visio.Window fromWindow = null;
                Visio.Window toWindow = null;

                // Both documents need an open window: the source window supplies SelectAll and
                // Selection, and the destination window's Selection is where pasted shapes are
                // read back. Windows belonging to neither document are released immediately.
                for (short i = 1; i <= windows.Count; i++)
                {
                    Visio.Window window = windows[i];
                    Visio.Document doc = window.Document;

                    if (doc.ID == fromDocument.ID)
                    {
                        fromWindow = window;
                    }
                    else if (doc.ID == toDocument.ID)
                    {
                        toWindow = window;
                    }
                    else
                    {
                        Marshal.ReleaseComObject(window);
                    }
                    Marshal.ReleaseComObject(doc);
                }

                // Points the destination window at the slot's page so its Selection reflects what
                // is pasted onto that page.
                if (toWindow.Page != toPage)
                {
                    toWindow.Page = toPage;
                }

                Marshal.ReleaseComObject(windows);

                var pages = fromDocument.Pages;

                if (pages != null && pages.Count > 0)
                {
                    // Only the first page of the source is used. Its layers are unlocked and
                    // removed, everything is selected, and shapes lying outside the page are
                    // removed from the selection's page before any measuring.
                    var playPage = pages[1];

                    ShapePropertyHelper powerPointPlayHelper = null;

                    playPage.UnlockLayers();
                    playPage.RemoveLayers();

                    fromWindow.SelectAll();

                    var fromSelection = fromWindow.Selection;

                    playPage.RemoveShapesNotOnPage(fromSelection);

                    // With UsePerformanceFeatures, font, margin, line and title operations go
                    // through a ShapePropertyHelper built once from the page and selection;
                    // otherwise the equivalent operations run on the selection itself.
                    if (fillOptions.UsePerformanceFeatures)
                    {
                        powerPointPlayHelper = new ShapePropertyHelper(playPage, fromSelection);
                    }

                    if (fillOptions.UsePerformanceFeatures)
                    {
                        powerPointPlayHelper.AllowSelectResize();
                    }
                    else
                    {
                        fromSelection.AllowSelectResize();
                    }

                    fromSelection.ClearUserDefinedCells(false);

                    // Title source order: the file name when UseFileName is set, else a title
                    // shape found in the source, else the file name again. A found title shape is
                    // always deselected and deleted from the source so it is not pasted into the
                    // slot as well.
                    if (IsTitled)
                    {
                        if (fillOptions.UseFileName)
                        {
                            Title.Text = Path.GetFileNameWithoutExtension(fromDocument.Name);
                        }
                        else
                        {                        
                            Visio.Shape playTitle = null;
                            if (fillOptions.UsePerformanceFeatures)
                            {
                                playTitle = powerPointPlayHelper.FindTitleShape();
                            }
                            else
                            {
                                playTitle = playPage.Shapes.FindTitleShape();
                            }

                            if (playTitle != null)
                            {
                                if (fillOptions.UsePlayTitleStyle)
                                {
                                    var titleSizePos = new SizePosition(Title, false);

                                    // The source title is resized to the slot title's box, copied
                                    // and pasted at the title's pin. The pasted shape is then
                                    // recorded as the title style shape, replacing any earlier
                                    // one.
                                    playTitle.ResizeTitle(titleSizePos);
                                    ShapeHelper.Copy(playTitle);
                                    toPage.PasteToLocation(titleSizePos.PinX.Value, titleSizePos.PinY.Value, compensateForTopLayerScale: 0);
                                    var titleSelection = toWindow.Selection;
                                    if (titleSelection.Count > 0)
                                    {
                                        var pastedTitle = titleSelection[1];
                                        SetTitleStyle(pastedTitle);
                                        Marshal.ReleaseComObject(pastedTitle);
                                    }
                                    Marshal.ReleaseComObject(titleSelection);
                                }
                                else
                                {
                                    Title.Text = playTitle.Text;
                                }

                                if (fillOptions.UsePerformanceFeatures)
                                {
                                    // The helper is told first so that it holds no reference to a
                                    // shape that is about to be deleted.
                                    powerPointPlayHelper.RemoveShape(playTitle);
                                }
                                fromSelection.Select(playTitle, (short)Visio.VisSelectArgs.visDeselect);
                                playTitle.Delete();
                            }
                            else
                            {
                                Title.Text = Path.GetFileNameWithoutExtension(fromDocument.Name);
                            }

                        }
                    }

                    Visio.Shape blankBlock = null;

                    // A center shape is looked for in the source only when a target position
                    // exists; without one, the fit or exact paths below are used.
                    if (toBoxSizePos != null)
                    {
                        blankBlock = fromSelection.FindCenterShape();
                    }

                    if (blankBlock == null)
                    {
                        // Exact or No Resize pastes at natural size. The paste pin is the slot pin
                        // minus half the absolute width difference on X and half the absolute
                        // height difference on Y. Example: a 4 x 3 slot at (5,5) and a 2 x 1
                        // drawing give offsets of 1 and 1, so the paste point is (4,4).
                        if (Resize == ResizeType.Exact || fillOptions.AlignPlay == "No Resize")
                        {
                            var slotSizePositionFromActualPlay = new SizePosition(fromSelection, false);
                            var sizePosition = new SizePosition(Container, boundingBox: false);

                            var leftMove = Math.Abs((sizePosition.Height.Value - slotSizePositionFromActualPlay.Height.Value) / 2);
                            var topMove = Math.Abs((sizePosition.Width.Value - slotSizePositionFromActualPlay.Width.Value) / 2);

                            // copy shapes
                            DocumentHelper.Copy(fromSelection, Visio.VisCutCopyPasteCodes.visCopyPasteNormal);

                            // paste shapes to page with the suggested coordinates
                            toPage.PasteToLocation(sizePosition.PinX.Value - topMove, sizePosition.PinY.Value - leftMove, compensateForTopLayerScale: 0);
                        }
                        else
                        {
                            // size is the same width and height of the shapes selected
                            var sourceSelection = fromWindow.Selection;
                            // UseLegacySizeCalculation is passed as SizePosition's second
                            // argument, the same position that elsewhere carries boundingBox.
                            var shapesSize = new SizePosition(sourceSelection, fillOptions.UseLegacySizeCalculation);
                            Marshal.ReleaseComObject(sourceSelection);

                            // Recalculation is deferred while many cells are rewritten, and the
                            // previous mode is put back once resizing is done.
                            var originalDeferMode = app.DeferRecalc;
                            app.DeferRecalc = 1;

                            var playpageShapes = playPage.Shapes;

                            playpageShapes.ShapesTo2D(fillOptions.EnsureLineStyle);

                            Marshal.ReleaseComObject(playpageShapes);
                            // work with these placemark coordinates
                            var slotSizePosition = new SizePosition(Container, boundingBox: false);

                            // first resize text...
                            var resize = new DrawingConversion(slotSizePosition, shapesSize);

                            // DoNotResizeFont selects the compress variants instead of the resize
                            // variants. In the helper path, text margins are scaled by the same
                            // FontMultiplier unless SkipMarginResize is set.
                            if (fillOptions.DoNotResizeFont)
                            {
                                if (fillOptions.UsePerformanceFeatures)
                                {
                                    powerPointPlayHelper.CompressFont(resize.FontMultiplier);
                                    if (!fillOptions.SkipMarginResize)
                                    {
                                        powerPointPlayHelper.ResizeMargins(resize.FontMultiplier);
                                    }
                                }
                                else
                                {
                                    resize.CompressShapesFont(fromSelection);
                                }
                            }
                            else
                            {
                                if (fillOptions.UsePerformanceFeatures)
                                {
                                    powerPointPlayHelper.ResizeFonts(resize.FontMultiplier);
                                    if (!fillOptions.SkipMarginResize)
                                    {
                                        powerPointPlayHelper.ResizeMargins(resize.FontMultiplier);
                                    }
                                }
                                else
                                {
                                    resize.ResizeShapesFont(fromSelection);
                                }
                            }

                            if (fillOptions.UsePerformanceFeatures)
                            {
                                powerPointPlayHelper.ResizeLineWidth(resize.FontMultiplier);
                            }
                            else
                            {
                                resize.ResizeLinesWidth(fromSelection);
                            }

                            // Shape geometry is resized over every shape on the source page, while
                            // row controls are resized over the selection only.
                            var allplaypageShapes = playPage.Shapes;
                            resize.ResizeShapes(allplaypageShapes);
                            Marshal.ReleaseComObject(allplaypageShapes);

                            resize.ResizeRowControls(fromSelection);

                            app.DeferRecalc = originalDeferMode;

                            // this is a workaround because resizing before selecting is just slow.  The display updates in the
                            // loop above but if you call Select the drawing redraw is done immediately
                            System.Windows.Forms.Application.DoEvents();
                            // The source is reselected and copied only after all resizing, so the
                            // clipboard holds the resized shapes.
                            fromWindow.SelectAll();
                            var selection1 = fromWindow.Selection;
                            DocumentHelper.Copy(selection1, Visio.VisCutCopyPasteCodes.visCopyPasteNormal);
                            Marshal.ReleaseComObject(selection1);

                            // The paste pin is the slot pin moved along one axis by half the gap
                            // between the slot and the best-fit size; an AlignPlay value other
                            // than these five pastes nothing here.
                            switch (fillOptions.AlignPlay)
                            {
                                case "Bottom":
                                    // Example: slot height 3 and best-fit height 2 give 0.5,
                                    // reduced by PasteMargin to 0.48. The content center then sits
                                    // 0.48 below the slot pin, so its bottom is 0.02 above the
                                    // slot's bottom.
                                    var bottomMove = slotSizePosition.Height - resize.BestFitHeight;
                                    bottomMove = bottomMove / 2;
                                    if (bottomMove > PasteMargin) bottomMove = bottomMove.Value - PasteMargin;
                                    toPage.PasteToLocation(slotSizePosition.PinX.Value, slotSizePosition.PinY.Value - bottomMove.Value, compensateForTopLayerScale: 0);
                                    break;
                                case "Top":
                                    // Top and Right negate the gap so the pin moves the other way,
                                    // and their margin test compares against -PasteMargin instead.
                                    var topMove = -(slotSizePosition.Height - resize.BestFitHeight);
                                    topMove = topMove / 2;
                                    if (topMove > -PasteMargin) topMove = topMove.Value + PasteMargin;
                                    toPage.PasteToLocation(slotSizePosition.PinX.Value, slotSizePosition.PinY.Value - topMove.Value, compensateForTopLayerScale: 0);
                                    break;
                                case "Left":
                                    var leftMove = slotSizePosition.Width - resize.BestFitWidth;
                                    leftMove = leftMove / 2;
                                    if (leftMove > PasteMargin) leftMove = leftMove.Value - PasteMargin;
                                    toPage.PasteToLocation(slotSizePosition.PinX.Value - leftMove.Value, slotSizePosition.PinY.Value, compensateForTopLayerScale: 0);
                                    break;
                                case "Right":
                                    var rightMove = -(slotSizePosition.Width - resize.BestFitWidth);
                                    rightMove = rightMove / 2;
                                    if (rightMove > -PasteMargin) rightMove = rightMove.Value + PasteMargin;
                                    toPage.PasteToLocation(slotSizePosition.PinX.Value - rightMove.Value, slotSizePosition.PinY.Value, compensateForTopLayerScale: 0);
                                    break;
                                case "Center":
                                    toPage.PasteToLocation(slotSizePosition.PinX.Value, slotSizePosition.PinY.Value, compensateForTopLayerScale: 0);
                                    break;
                            }
                        }

                        // and the window we pasted into
                        // do this so the page that the drawing is pasted into is activated.  It will
                        // keep the page even when the destination page is not the active page.
                        if (toWindow.Page != toPage) toWindow.Page = toPage;

                        var win = app.ActiveWindow;
                        if (win.Page != toPage) win.Page = toPage;
                        Marshal.ReleaseComObject(win);

                        // After PasteToLocation, the destination window's selection is the pasted
                        // shapes; they join the container without the container growing to fit
                        // them.
                        var playSelection = toWindow.Selection;

                        var containerProperties = Container.ContainerProperties;
                        containerProperties.AddMember(playSelection, Visio.VisMemberAddOptions.visMemberAddDoNotExpand);
                        Marshal.ReleaseComObject(containerProperties);
                        Marshal.ReleaseComObject(playSelection);
                    }
                    else
                    {
                        // Groups in the source are ungrouped first; AlertResponse 1 answers any
                        // alert Visio raises during the ungroup, and 0 restores normal prompting.
                        if (ShapeHelper.HasGroups(fromWindow.Selection))
                        {
                            app.AlertResponse = 1;
                            fromWindow.Selection.Ungroup();
                            app.AlertResponse = 0;
                        }

                        // Measures the center shape, the whole 2D-converted drawing and the
                        // container; the offsets below are built from these three boxes and
                        // toBoxSizePos.
                        SizePosition blankSizePosition = new SizePosition(blankBlock, false);
                        ShapeHelper.ShapesTo2D(fromWindow.Selection, fillOptions.EnsureLineStyle);
                        SizePosition drawingSizePosition = new SizePosition(fromWindow.Selection, false);

                        SizePosition tileSizePosition = new SizePosition(Container, false);

                        // The Bottom and Left terms cancel out: yMove reduces to toBox.PinY -
                        // blank.PinY + drawing.PinY - tile.PinY, so the paste Y is toBox.PinY plus
                        // the drawing center's offset from the center shape.
                        var toYPostion = blankSizePosition.PinY;
                        var fromYPosition = drawingSizePosition.Bottom;
                        var yBlankMove = toYPostion - fromYPosition;

                        var toYPostionEnd = toBoxSizePos.PinY;
                        var fromYPostionPlace = tileSizePosition.Bottom;
                        var yEndMove = toYPostionEnd - fromYPostionPlace;

                        var yDiff = yEndMove - yBlankMove;

                        var oldYPostion = drawingSizePosition.PinY;
                        var oldFromYPosition = drawingSizePosition.Bottom;
                        var oldYMove = oldYPostion - oldFromYPosition;

                        var oldYPostionPlace = tileSizePosition.PinY;
                        var oldFromYPostionPlace = tileSizePosition.Bottom;
                        var oldYPlaceMove = oldYPostionPlace - oldFromYPostionPlace;

                        var oldDiff = oldYPlaceMove - oldYMove;

                        var yMove = yDiff - oldDiff;

                        // X follows the same pattern. Example: drawing pin (3,4), center shape pin
                        // (2.5,3) and toBoxSizePos (6.1,7.1) make the paste point (6.6,8.1), which
                        // puts the center shape on the target point.
                        var toXPostion = blankSizePosition.PinX;
                        var fromXPosition = drawingSizePosition.Left;
                        var xBlankMove = toXPostion - fromXPosition;

                        var toXPostionEnd = toBoxSizePos.PinX;
                        var fromXPostionPlace = tileSizePosition.Left;
                        var xEndMove = toXPostionEnd - fromXPostionPlace;

                        var xDiff = xEndMove - xBlankMove;

                        var oldXPostion = drawingSizePosition.PinX;
                        var oldFromXPosition = drawingSizePosition.Left;
                        var oldXMove = oldXPostion - oldFromXPosition;

                        var oldXPostionPlace = tileSizePosition.PinX;
                        var oldFromXPostionPlace = tileSizePosition.Left;
                        var oldXPlaceMove = oldXPostionPlace - oldFromXPostionPlace;

                        var oldXDiff = oldXMove - oldXPlaceMove;

                        var xMove = oldXDiff + xDiff;

                        // copy shapes
                        var copySelection = fromWindow.Selection;
                        DocumentHelper.Copy(copySelection, Visio.VisCutCopyPasteCodes.visCopyPasteNormal);
                        Marshal.ReleaseComObject(copySelection);

                        // The page is made current in both the destination and active windows
                        // before pasting, as in the other branch.
                        if (toWindow.Page != toPage) toWindow.Page = toPage;

                        var win = app.ActiveWindow;
                        if (win.Page != toPage) win.Page = toPage;
                        Marshal.ReleaseComObject(win);

                        // paste shapes to page with the suggested coordinates
                        toPage.PasteToLocation(tileSizePosition.PinX.Value + xMove.Value, tileSizePosition.PinY.Value + yMove.Value, compensateForTopLayerScale: 1);

                        // Here the pasted shapes are read straight from the destination window's
                        // selection and added without expanding the container.
                        var containerProperties = Container.ContainerProperties;
                        containerProperties.AddMember(toWindow.Selection, Visio.VisMemberAddOptions.visMemberAddDoNotExpand);
                        Marshal.ReleaseComObject(containerProperties);
                    }

                    // Shared finishing for all three branches: this selection is the freshly
                    // pasted content in the slot's page.
                    var selection = toWindow.Selection;

                    // save play data
                    FillPlayInfo(playPage);

                    // Play info is taken from the source page, which is still open here, before
                    // the flips and z-order changes are applied to the pasted shapes.
                    if (fillOptions.FlipDrawingLos)
                    {
                        ShapeHelper.FlipShapes(selection);
                        // a rotate will leave the selection intact
                    }

                    if (fillOptions.FlipDrawingHash)
                    {
                        var sizepositionsel = new SizePosition(selection, false);
                        PageHelper.RemoveLayerFromSelection(selection, "Background");
                        ShapeHelper.FlipShapesHorizontal(selection, sizepositionsel);
                        // a rotate will leave the selection intact
                    }

                    // BringPlayToFront takes precedence; SendPlayToBack only applies when it is
                    // false.
                    if (fillOptions.BringPlayToFront)
                        selection.BringToFront();
                    else if (fillOptions.SendPlayToBack)
                        selection.SendToBack();

                    // Adding the container leaves it selected together with the pasted shapes when
                    // the fill finishes.
                    selection.Select(this.Container, (short)Visio.VisSelectArgs.visSelect);
                    Marshal.ReleaseComObject(selection);

                    // A successful fill makes the counter visible again after ClearSlot or
                    // BlankSlot may have hidden it.
                    this.IsNumberingSkipped = false;

                    // cleanup
                    if (fromSelection != null) Marshal.ReleaseComObject(fromSelection);
                }

                if (toDocument != null) Marshal.ReleaseComObject(toDocument);
                if (pages != null) Marshal.ReleaseComObject(pages);
                if (app != null) Marshal.ReleaseComObject(app);
            }
            finally
            {
                MileNor.Core.Helpers.Clipboard.Restore();
            }
        }

        /// <summary>
        /// Deletes the first page shape whose name equals the title's stored style name, then
        /// records the new style shape, which may be null. Errors during the search are written to
        /// the console and do not stop the new shape from being recorded.
        /// </summary>
        private void SetTitleStyle(Visio.Shape style)
        {
            var styleName = this.Title.GetTitleStyleName();
            if (!string.IsNullOrEmpty(styleName))
            {
                var toPage = Container.ContainingPage;
                var shapes = toPage.Shapes;
                try
                {
                    for (int i = 1; i <= shapes.Count; i++)
                    {
                        var s = toPage.Shapes[i];
                        if (s.Name == styleName)
                        {
                            s.Delete();
                            Marshal.ReleaseComObject(s);
                            break;
                        }
                        Marshal.ReleaseComObject(s);
                    }                    
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
                finally
                {
                    if (shapes != null) Marshal.ReleaseComObject(shapes);
                    if (toPage != null) Marshal.ReleaseComObject(toPage);
                }
            }

            Title.SetTitleStyleShape(style);
        }

        /// <summary>
        /// Fills the play-info shapes from this slot's own stored PlayData property rather than
        /// from a source page; it does nothing when that data is missing or empty.
        /// </summary>
        private void FillPlayData()
        {
            var playData = this.PlayData;

            if (playData != null && playData.Count > 0)
            {
                foreach (var info in this.PlayInfo)
                {
                    // The exact key is tried first and then its lowercase form. For example, a
                    // PlayInfo key "Formation" matches a stored "formation"; if neither is
                    // present, the shape's text is left as it is.
                    var key = playData.ContainsKey(info.Key) ? info.Key : info.Key.ToLower();
                    if (playData.TryGetValue(key, out string value))
                    {
                        info.Value.Text = value;
                    }
                }
            }
        }

        /// <summary>
        /// Two passes over the source page: values from GetPlayInfo, then values from GetPlayData.
        /// The second pass runs later, so it overwrites the first for any key both supply. Nothing
        /// happens when PlayInfo is empty.
        /// </summary>
        private void FillPlayInfo(Visio.Page page)
        {
            if (PlayInfo.Count > 0)
            {
                // v2.0 play information
                IPlayInfo playInfo = page.GetPlayInfo();
                if (playInfo != null)
                {
                    foreach (var info in this.PlayInfo)
                    {
                        if (playInfo.TryGetValue(info.Key, out string value))
                        {
                            info.Value.Text = value;
                        }
                    }
                }

                // v3.0 play information
                var data = page.GetPlayData();
                if (data != null && data.Count > 0)
                {
                    foreach (var info in this.PlayInfo)
                    {
                        // Same key fallback as FillPlayData: exact key, then its lowercase form.
                        var key = data.ContainsKey(info.Key) ? info.Key : info.Key.ToLower();

                        if (data.TryGetValue(key, out string value))
                        {
                            info.Value.Text = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renders the first slide to an EMF and imports it into the slot. Before rendering,
        /// off-slide shapes and the shape named "LineEndRange" are removed, the title is handled,
        /// the slide is cropped to its shapes' bounds, and a background may be applied. Temporary
        /// EMF and converted files are deleted afterwards, and delete failures are ignored.
        /// </summary>
        private void PowerPointFill(FillOptions fillOptions)
        {
            var filename = this.FileName;
            // The extension test is case-sensitive, so only a lowercase ".ppt" is converted; the
            // converted copy gets a random temporary path.
            if (Path.GetExtension(this.FileName) == ".ppt")
            {
                // convert from powerpoint 95 to keep compatibility with Syncfusion
                using (var converter = new Aspose.Slides.Presentation(this.FileName))
                {
                    filename = PlayFile.GetRandomFilePathForExtension("pptx");
                    converter.Save(filename, Aspose.Slides.Export.SaveFormat.Pptx);
                }
            }
            using (var fromPowerpoint = Syncfusion.Presentation.Presentation.Open(filename))
            {
                Visio.Page toPage = this.Container.ContainingPage;

                Visio.Application app = toPage.Application;
                Visio.Windows windows = app.Windows;
                Visio.Document toDocument = toPage.Document;
                Visio.Window toWindow = null;
                // Stops at the first window showing the destination document; without one,
                // toWindow stays null and reading its Selection later throws.
                for (short i = 1; i <= windows.Count; i++)
                {
                    Visio.Window window = windows[i];

                    Visio.Document doc = window.Document;

                    if (doc.ID == toDocument.ID)
                    {
                        toWindow = window;
                        break;
                    }
                    Marshal.ReleaseComObject(window);
                    Marshal.ReleaseComObject(doc);
                }
                Marshal.ReleaseComObject(toDocument);
                Marshal.ReleaseComObject(windows);
                Marshal.ReleaseComObject(app);

                if (fromPowerpoint.Slides != null && fromPowerpoint.Slides.Count > 0)
                {
                    var slide = fromPowerpoint.Slides[0];
                    // Empty shapes that might be off the slide
                    slide.RemoveShapesNotOnPage(slide.SlideSize);

                    // Removing this shape before measuring keeps it out of the bounds used to crop
                    // the slide.
                    slide.RemoveShapeByName("LineEndRange");

                    if (IsTitled)
                    {
                        if (fillOptions.UseFileName)
                        {
                            Title.Text = Path.GetFileNameWithoutExtension(this.FileName);
                        }
                        else
                        {
                            var playTitle = slide.Shapes.FindTitleShape();

                            if (playTitle != null)
                            {
                                if (fillOptions.UsePlayTitleStyle)
                                {
                                    // The styled title is isolated by copying it into a new
                                    // one-slide presentation saved to a temporary file, reopening
                                    // that file, cropping the slide to the title's bounds with no
                                    // background fill, and rendering it as an EMF.
                                    var presPath = PlayFile.GetRandomFilePathForExtension("pptx");
                                    using (Syncfusion.Presentation.IPresentation pres = Syncfusion.Presentation.Presentation.Create())
                                    {
                                        Syncfusion.Presentation.ISlide slideTile = pres.Slides.Add(SlideLayoutType.Blank);
                                        slideTile.Shapes.Add(playTitle);
                                        pres.Save(presPath);
                                    }

                                    using (Syncfusion.Presentation.IPresentation pres = Syncfusion.Presentation.Presentation.Open(presPath))
                                    {
                                        var slideTile = pres.Slides[0];
                                        var bounds = slideTile.Shapes.GetBounds();
                                        slideTile.Shapes.MoveToTopLeft(bounds.Location);
                                        slideTile.Background.Fill.FillType = FillType.None;

                                        slideTile.SlideSize.Type = SlideSizeType.Custom;
                                        slideTile.SlideSize.Height = bounds.Height;
                                        slideTile.SlideSize.Width = bounds.Width;

                                        var emfPath = PlayFile.GetRandomFilePathForExtension("emf");

                                        using (FileStream ms = File.Create(emfPath))
                                        {
                                            using (var txtPlayStream = pres.Slides[0].ConvertToImage(Syncfusion.Drawing.ImageFormat.Emf))
                                            {
                                                txtPlayStream.CopyTo(ms);
                                            }
                                        }

                                        var titlePic = toPage.Import(emfPath);
                                        var sizePostion = new SizePosition(titlePic, false);
                                        var titleIc = new SizePosition(Title, false);
                                        // The rendered title is fitted inside the slot title's
                                        // bounds with the same aspect-ratio logic as the play
                                        // itself, always centered.
                                        var rect = GetSizePostion(titleIc.Bounds, sizePostion.Bounds, "Center"); // always center titles

                                        // Section 1, row 1 is the shape's transform row; width,
                                        // height and pin are written as inch formulas.
                                        var currentWidth = titlePic.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormWidth];
                                        currentWidth.FormulaU = rect.Width.ToString() + " in";
                                        Marshal.ReleaseComObject(currentWidth);

                                        var currentHeight = titlePic.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormHeight];
                                        currentHeight.FormulaU = rect.Height.ToString() + " in";
                                        Marshal.ReleaseComObject(currentHeight);

                                        // The pin is the center: Left + Width/2 and Top -
                                        // Height/2. A rectangle with Left 1, Top 5, Width 2 and
                                        // Height 1 gives a pin of (2, 4.5).
                                        var currentX = titlePic.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormPinX];
                                        currentX.FormulaU = (rect.Left + rect.Width / 2).ToString() + " in";
                                        Marshal.ReleaseComObject(currentX);

                                        var currentY = titlePic.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormPinY];
                                        currentY.FormulaU = (rect.Top - rect.Height / 2).ToString() + " in";
                                        Marshal.ReleaseComObject(currentY);

                                        if (!fillOptions.BringPlayToFront)
                                            titlePic.SendToBack();

                                        this.SetTitleStyle(titlePic);
                                        Marshal.ReleaseComObject(titlePic);

                                        // Cleanup
                                        try
                                        {
                                            File.Delete(presPath);
                                        }
                                        catch { }
                                        try
                                        {
                                            File.Delete(emfPath);
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    Title.Text = playTitle.TextBody.Text;
                                }
                                // Removing the title from the slide keeps it out of the play image
                                // rendered below.
                                slide.Shapes.Remove(playTitle);
                            }
                            else
                            {
                                Title.Text = Path.GetFileNameWithoutExtension(this.FileName);
                            }
                        }
                    }

                    // Shapes are moved to the top-left and the slide is resized to their bounds,
                    // so the rendered image covers only the content.
                    var bounds2 = slide.Shapes.GetBounds();
                    slide.Shapes.MoveToTopLeft(bounds2.Location);
                    slide.SlideSize.Type = SlideSizeType.Custom;
                    slide.SlideSize.Height = bounds2.Height;
                    slide.SlideSize.Width = bounds2.Width;

                    // get background
                    var backgroundImage = string.Empty;
                    var deleteBackground = false;
                    if (!fillOptions.ExcludeBackground)
                    {
                        // A default background is only offered when AddBackground is set; an empty
                        // string fails the file check in TryGetBackground, which then falls back
                        // to the slide's own picture fill.
                        var defaultBackground = fillOptions.AddBackground ? fillOptions.BackgroundImage : "";
                        if (TryGetBackground(slide, defaultBackground, fillOptions.FlipDrawingLos, out backgroundImage, out deleteBackground))
                        {
                            using (var image = System.Drawing.Image.FromFile(backgroundImage))
                            {
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    // The transparent rectangle is sized to the image in points:
                                    // pixels divided by DPI times 72. For example, 1920 px at 96
                                    // dpi is 20 inches, or 1440 points.
                                    var autoshape = slide.Shapes.AddShape(AutoShapeType.Rectangle, 0, 0, (image.Width / image.HorizontalResolution) * 72, (image.Height / image.VerticalResolution) * 72);
                                    autoshape.Fill.FillType = FillType.None;
                                    autoshape.LineFormat.Fill.FillType = FillType.None;
                                    image.Save(ms, image.RawFormat);
                                    slide.Background.Fill.FillType = FillType.Picture;
                                    slide.Background.Fill.PictureFill.TileMode = TileMode.None;
                                    slide.Background.Fill.PictureFill.ImageBytes = ms.ToArray();
                                }
                            }
                        }
                    }

                    var powerpointPath = PlayFile.GetRandomFilePathForExtension("emf");
                    using (FileStream ms = File.Create(powerpointPath))
                    {
                        using (var pptStream = slide.ConvertToImage(Syncfusion.Drawing.ImageFormat.Emf))
                        {
                            pptStream.CopyTo(ms);
                        }
                    }

                    var pasteShape = toPage.Import(powerpointPath);

                    var play = new SizePosition(pasteShape, false);
                    var place = new SizePosition(Container, false);
                    // Fits the imported EMF into the container's bounds according to AlignPlay,
                    // using the same pin conversion as the title above.
                    var newRect = GetSizePostion(place.Bounds, play.Bounds, fillOptions.AlignPlay);

                    var width = pasteShape.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormWidth];
                    width.FormulaU = newRect.Width.ToString() + " in";

                    var height = pasteShape.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormHeight];
                    height.FormulaU = newRect.Height.ToString() + " in";

                    var pinX = pasteShape.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormPinX];
                    pinX.FormulaU = (newRect.Left + newRect.Width / 2).ToString() + " in";

                    var pinY = pasteShape.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormPinY];
                    pinY.FormulaU = (newRect.Top - newRect.Height / 2).ToString() + " in";

                    // The image goes behind other shapes and joins the container without expanding
                    // it; the container itself goes to the back unless BringPlayToFront is set.
                    pasteShape.SendToBack();

                    var containerProperties = Container.ContainerProperties;
                    containerProperties.AddMember(pasteShape, Visio.VisMemberAddOptions.visMemberAddDoNotExpand);
                    Marshal.ReleaseComObject(containerProperties);

                    if (!fillOptions.BringPlayToFront)
                        Container.SendToBack();

                    var selection = toWindow.Selection;
                    selection.Select(this.Container, (short)Visio.VisSelectArgs.visSelect);
                    Marshal.ReleaseComObject(selection);

                    this.IsNumberingSkipped = false;

                    if (pasteShape != null) Marshal.ReleaseComObject(pasteShape);
                    if (width != null) Marshal.ReleaseComObject(width);
                    if (height != null) Marshal.ReleaseComObject(height);
                    if (pinX != null) Marshal.ReleaseComObject(pinX);
                    if (pinY != null) Marshal.ReleaseComObject(pinY);

                    // Cleanup
                    try
                    {
                        File.Delete(powerpointPath);
                    }
                    catch { }
                }
            }

            // A different path means a .ppt was converted, so the temporary .pptx is deleted; the
            // user's original file is never touched here.
            if (filename != this.FileName)
            {
                // conversion
                try
                {
                    File.Delete(filename);
                }
                catch { }
            }
        }

        /// <summary>
        /// The default background wins when the file exists and its lowercase extension is in the
        /// allowed list; with flip, a rotated temporary copy is used and marked for deletion.
        /// Otherwise a picture-fill background is extracted to a temporary PNG, rotated when flip
        /// is set. Returns false when neither source applies.
        /// </summary>
        private bool TryGetBackground(Syncfusion.Presentation.ISlide slide, string defaultBackground, bool flip, out string backgroundFilename, out bool delete)
        {
            var found = false;
            backgroundFilename = null;
            delete = false; // don't delete if the ppt uses a single png

            var bg = slide.Background;
            var bgFill = bg.Fill;

            if (File.Exists(defaultBackground) && Constants.PowerPointImageExtensions.Contains(Path.GetExtension(defaultBackground.ToLower())))
            {
                if (flip)
                {
                    backgroundFilename = FlipImage(defaultBackground);
                    delete = true;
                    found = (backgroundFilename != null);
                }
                else
                {
                    backgroundFilename = defaultBackground;
                    delete = false; // we don't want to delete this file!
                    found = !string.IsNullOrEmpty(backgroundFilename) && File.Exists(backgroundFilename);
                }
            }
            else if (bgFill.FillType == FillType.Picture)
            {
                // extract image into file probably easier to go from System.Image to a file and resave
                using (var bitmapStream = new MemoryStream(bgFill.PictureFill.ImageBytes))
                {
                    // The fill's image bytes are decoded through System.Drawing so they can be
                    // rotated and saved as PNG.
                    using (var bitmapToExtract = System.Drawing.Image.FromStream(bitmapStream))
                    {

                        backgroundFilename = PlayFile.GetRandomFilePathForExtension(".png");
                        if (flip)
                        {
                            bitmapToExtract.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        }
                        bitmapToExtract.Save(backgroundFilename, ImageFormat.Png);
                    }
                }
                found = true;
                delete = true;
            }

            return found;
        }

        /// <summary>
        /// Writes a copy rotated 180 degrees (which is not a mirror) to a random temporary path
        /// with the same extension; returns null for an empty or missing file name.
        /// </summary>
        private string FlipImage(string filename)
        {
            string flippedFile = null;

            if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
            {
                flippedFile = PlayFile.GetRandomFilePathForExtension(Path.GetExtension(filename));
                using (var image = System.Drawing.Image.FromFile(filename))
                {
                    image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    image.Save(flippedFile);
                }
            }

            return flippedFile;
        }

        /// <summary>
        /// Imports the image file directly, titles the slot with the file name, fills play info
        /// from the slot's stored PlayData, names the image so it can be found for links, fits it
        /// with GetSizePostion, and adds it as a member. Unlike the other fill paths, it lets the
        /// container expand to fit the image.
        /// </summary>
        private void ImageFill(FillOptions fillOptions)
        {
            Visio.Page page = this.Container.ContainingPage;
            Visio.Window window = null;

            // Needs a window showing the page's document; without one, window stays null and the
            // final Select throws.
            foreach (Visio.Window w in page.Application.Windows)
            {
                if (w.Document.ID == page.Document.ID)
                {
                    window = w;
                    break;
                }
            }

            var playImage = page.Import(this.FileName);

            if (IsTitled)
            {
                Title.Text = Path.GetFileNameWithoutExtension(this.FileName);
            }

            FillPlayData();

            var play = new SizePosition(playImage, false);
            var place = new SizePosition(this.Container, false);

            // The "JALRITEC.ClickMe" prefix is how GetLinkShape later finds this image to attach a
            // video hyperlink.
            playImage.Name = string.Format("{0}.{1}", "JALRITEC.ClickMe", this.Number);

            // The pin conversion that follows is the same Left + Width/2, Top - Height/2 used for
            // PowerPoint fills.
            var newRect = this.GetSizePostion(place.Bounds, play.Bounds, fillOptions.AlignPlay);

            // set new location and size
            var width = playImage.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormWidth];
            width.FormulaU = newRect.Width.ToString() + " in";

            var height = playImage.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormHeight];
            height.FormulaU = newRect.Height.ToString() + " in";

            var pinX = playImage.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormPinX];
            pinX.FormulaU = (newRect.Left + newRect.Width / 2).ToString() + " in";

            var pinY = playImage.CellsSRC[1, 1, (int)Visio.VisCellIndices.visXFormPinY];
            pinY.FormulaU = (newRect.Top - newRect.Height / 2).ToString() + " in";

            playImage.SendToBack();

            var containerProperties = Container.ContainerProperties;
            containerProperties.AddMember(playImage, Visio.VisMemberAddOptions.visMemberAddExpandContainer);
            Marshal.ReleaseComObject(containerProperties);

            if (!fillOptions.BringPlayToFront)
                Container.SendToBack();

            // The container ends up selected and the counter is shown again, as in the other fill
            // paths.
            window.Selection.Select(this.Container, (short)Visio.VisSelectArgs.visSelect);

            this.IsNumberingSkipped = false;

            if (width != null) Marshal.ReleaseComObject(width);
            if (height != null) Marshal.ReleaseComObject(height);
            if (pinX != null) Marshal.ReleaseComObject(pinX);
            if (pinY != null) Marshal.ReleaseComObject(pinY);
        }

        /// <summary>
        /// Adds a hyperlink to the named image inside this slot and does nothing when there is
        /// none. Because FillSlot does not clear the slot for media, each media fill adds one more
        /// hyperlink to the same image.
        /// </summary>
        private void VideoLinkFill(bool relativeLink)
        {
            var image = this.GetLinkShape();
            if (image != null)
            {
                var links = image.Hyperlinks;
                var link = links.Add();
                link.Description = "Click to open video";
                // A relative link stores only the file name; otherwise the full path is stored.
                link.Address = relativeLink ? Path.GetFileName(this.FileName) : this.FileName;
                Marshal.ReleaseComObject(link);
                Marshal.ReleaseComObject(links);
                Marshal.ReleaseComObject(image);
            }
        }

        /// <summary>
        /// Returns the first page shape whose name starts with the image prefix and which is a
        /// member of this container; the caller releases it. The result is null when the container
        /// is invalid or its Parent is not a Page.
        /// </summary>
        private Visio.Shape GetLinkShape()
        {
            Visio.Shape shape = null;
            // this should be a rectangle shape
            if (this.IsValid)
            {
                var containerProperties = this.Container.ContainerProperties;
                var shapeIds = containerProperties.GetMemberShapes(0);
                Marshal.ReleaseComObject(containerProperties);
                var ids = shapeIds.Cast<int>().ToArray();

                if (this.Container.Parent is Visio.Page page)
                {
                    var shapes = page.Shapes;
                    for (int i = 1; i <= shapes.Count; i++)
                    {
                        var s = shapes[i];
                        // The name prefix alone is not enough, because other slots on the page
                        // name their images with the same prefix; membership ties the match to
                        // this container.
                        if (s.Name.StartsWith("JALRITEC.ClickMe"))
                        {
                            if (ids.Contains(s.ID))
                            {
                                shape = s;
                                break;
                            }
                        }
                        else
                        {
                            Marshal.ReleaseComObject(s);
                        }
                    }
                    Marshal.ReleaseComObject(shapes);
                    Marshal.ReleaseComObject(page);
                }
            }
            return shape;
        }

        /// <summary>
        /// Exports the container to a PNG in the temp folder named after the given file; an
        /// existing file of that name is overwritten, and without a container the result is null.
        /// </summary>
        public string ExtractImage(string filename)
        {
            string image = null;
            if (this.Container != null)
            {
                image = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(filename) + ".png");
                this.Container.Export(image);
            }

            return image;
        }

        /// <summary>
        /// Copies another slot's state into this one. A filled source is refilled from its file
        /// with the default resetNumber and editable values, and its skip flag is carried over
        /// afterwards; a blank source is blanked; anything else is cleared.
        /// </summary>
        internal void FillSlot(Slot slot, FillOptions fillOptions)
        {
            if (slot.IsFilled)
            {
                this.FillSlot(slot.FileName, fillOptions);
                this.IsNumberingSkipped = slot.IsNumberingSkipped;
            }
            else if (slot.IsBlank)
            {
                this.BlankSlot();
            }
            else
            {
                this.ClearSlot();
            }
        }

        /// <summary>
        /// Scales the current selection to fit the container through DrawingConversion, then moves
        /// it so its bottom-left corner matches the container's. Nothing happens without a
        /// container, a window for its document, or a non-empty selection.
        /// </summary>
        internal void DockSelection(DockSide dock)
        {
            if (this.Container != null)
            {
                Visio.Window window = null;
                foreach (Visio.Window w in this.Container.Application.Windows)
                {
                    if (w.Document.ID == this.Container.ContainingPage.Document.ID)
                    {
                        window = w;
                        break;
                    }
                }
                if (window != null)
                {
                    var selection = window.Selection;
                    if (selection != null && selection.Count > 0)
                    {
                        var slotSizePosition = new SizePosition(this.Container, false);
                        var shapesSize = selection.GetShapesSize();
                        var resize = new DrawingConversion(slotSizePosition, shapesSize);

                        resize.ResizeShapesFont(selection);
                        resize.ResizeShapes(selection);

                        var newSize = selection.GetShapesSize();
                        // Example: a container at Left 1, Bottom 2 and a resized selection at Left
                        // 3.5, Bottom 4 give a move of (-2.5, -2).
                        selection.Move(slotSizePosition.Left.Value - newSize.Left.Value, slotSizePosition.Bottom.Value - newSize.Bottom.Value);
                    }
                }
            }
        }

        /// <summary>The slot's play is being edited: FillSlotInvoke fills it again with these options, on the form's thread.</summary>
        internal void EditWith(Form form, FillOptions fillOptions)
        {
            this.form = form;
            this.fillOptions = fillOptions;
        }

        /// <summary>
        /// Uses the filename and options passed in, not the fields stored by EditWith. Invoke
        /// blocks until the fill has run on the form's thread, and the form is then dropped, so
        /// each EditWith covers a single invocation.
        /// </summary>
        internal void FillSlotInvoke(string filename, FillOptions fillOptions, bool resetNumber = true)
        {
            if (form != null && form.InvokeRequired)
            {
                // This fills with the given filename and fillOptions, marshalled to the form's
                // thread when needed.
                form.Invoke(new Action(() => this.FillSlot(filename, fillOptions, resetNumber)));
            }
            else
            {
                this.FillSlot(filename, fillOptions, resetNumber);
            }
            this.form = null;
        }

        /// <summary>
        /// A shape belongs to the slot when it is the title, the title's style shape (matched by
        /// name), the counter, the blank marker, the container, or any container member. The
        /// play-info shapes are not checked.
        /// </summary>
        internal bool HasShape(Visio.Shape shape)
        {
            if (shape != null)
            {
                if (this.IsTitled)
                {
                    if (shape.ID == this.Title.ID)
                        return true;

                    if (shape.Name == this.Title.GetTitleStyleName())
                        return true;
                }

                if (this.IsNumbered && shape.ID == this.Counter.ID)
                    return true;

                if (this.IsBlank && shape.ID == this.Blank.ID)
                    return true;

                if (this.Container != null)
                {
                    if (shape.ID == this.Container.ID)
                        return true;

                    if (IsValid)
                    {
                        var containerProperties = this.Container.ContainerProperties;
                        var shapeIds = containerProperties.GetMemberShapes(0);
                        foreach (int id in shapeIds)
                        {
                            if (shape.ID == id) return true;
                        }
                        Marshal.ReleaseComObject(containerProperties);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Format is Number followed by "|"-separated parts "#+" counter, "T+" title, "C+"
        /// container and "B+" blank names, each present only when that shape exists. For example,
        /// Number 3 with a title and container gives "3|T+" + title name + "|C+" + container name.
        /// </summary>
        public string ToTag()
        {
            StringBuilder tag = new StringBuilder();

            tag.Append(this.Number);

            if (this.IsNumbered)
            {
                tag.Append("|");
                tag.Append("#+");
                tag.Append(this.Counter.Name);
            }

            if (this.IsTitled)
            {
                tag.Append("|");
                tag.Append("T+");
                tag.Append(this.Title.Name);
            }

            if (this.Container != null)
            {
                tag.Append("|");
                tag.Append("C+");
                tag.Append(this.Container.Name);
            }

            if (this.IsBlank)
            {
                tag.Append("|");
                tag.Append("B+");
                tag.Append(this.Blank.Name);
            }

            return tag.ToString();
        }

        /// <summary>
        /// Returns the first window whose document ID matches, or null when the document has no
        /// window.
        /// </summary>
        public Visio.Window GetWindowForDocument(Visio.Document document)
        {
            foreach (Visio.Window window in document.Application.Windows)
            {
                if (window.Document.ID == document.ID)
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// True only when Container is non-null and exposes non-null ContainerProperties; any
        /// exception while reading them counts as invalid.
        /// </summary>
        private bool IsValid
        {
            get
            {
                bool valid = false;
                try
                {
                    if (this.Container != null)
                    {
                        var containerProperties = this.Container.ContainerProperties;
                        valid = containerProperties != null;
                        Marshal.ReleaseComObject(containerProperties);
                    }
                }
                catch
                {
                }
                return valid;
            }
        }

        #endregion

        #region HELPER_METHODS

        /// <summary>
        /// Fits the drawing inside the placeholder while keeping its aspect ratio. The arithmetic
        /// treats Top as the upper edge with Y growing upward, matching how callers turn the result
        /// into a pin with Top - Height/2. A zero drawing height or width makes the float divisions
        /// produce infinity or NaN rather than throwing.
        /// </summary>
        private RectangleF GetSizePostion(RectangleF placeholder, RectangleF drawing, string align)
        {
            RectangleF rect = new RectangleF();

            // No Resize keeps the drawing's own size, anchored at the placeholder's top-left
            // corner.
            if (align == "No Resize")
            {
                rect.Height = drawing.Height;
                rect.Width = drawing.Width;
                rect.X = placeholder.Left;
                rect.Y = placeholder.Top;
            }
            else if (((placeholder.Height / drawing.Height) * drawing.Width) > placeholder.Width)
            {
                // Width-bound case. Example: a placeholder with Left 1, Top 6, W 4, H 3 and a 2 x
                // 1 drawing: (3/1)*2 = 6 > 4, so the result is 4 wide and 2 high at X 1. Only
                // Bottom and Top change Y here; Left, Right and any other value center it.
                rect.Height = (placeholder.Width / drawing.Width) * drawing.Height;
                rect.Width = placeholder.Width;
                rect.X = placeholder.Left;
                // set y
                switch (align)
                {
                    case "Bottom":
                        rect.Y = placeholder.Top - (placeholder.Height - rect.Height);
                        break;
                    case "Top":
                        rect.Y = placeholder.Top;
                        break;
                    case "Center":
                    default:
                        // Centering gives Y = 6 - (3-2)/2 = 5.5, and the caller's pin Y of 5.5 - 1
                        // = 4.5 is the placeholder's vertical center.
                        rect.Y = placeholder.Top - (placeholder.Height - rect.Height) / 2;
                        break;
                }
            }
            else
            {
                // Height-bound case. Example: a 1 x 2 drawing in the same placeholder gives
                // (3/2)*1 = 1.5, which is not more than 4, so the result is 3 high and 1.5 wide at
                // Y 6. Only Left and Right change X here.
                rect.Height = placeholder.Height;
                rect.Width = (placeholder.Height / drawing.Height) * drawing.Width;
                rect.Y = placeholder.Top;
                switch (align)
                {
                    case "Right":
                        rect.X = placeholder.Left + (placeholder.Width - rect.Width);
                        break;
                    case "Left":
                        rect.X = placeholder.Left;
                        break;
                    case "Center":
                    default:
                        // Centering gives X = 1 + (4-1.5)/2 = 2.25.
                        rect.X = placeholder.Left + (placeholder.Width - rect.Width) / 2;
                        break;
                }
            }
            return rect;
        }
        #endregion
    }
}
