/*
 * Shows a debounced, background-rendered preview image of a library item. ShowItem stores the
 * latest item and restarts a short UI timer, so only the item left selected when the timer fires
 * is rendered. The tick renders on a worker task and posts the bitmap back to the UI thread with
 * BeginInvoke. A generation counter, bumped by Clear, each tick and Dispose, lets ApplyResult drop
 * results that are no longer wanted. The path and write time of the shown file let an unchanged
 * file skip re-rendering.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Interfaces;

namespace MileNor.Playbook.Controls
{
    public class PlayPreviewPanel : XtraUserControl
    {
        private const string NoPreviewText = "No preview";
        private const string NotAvailableText = "Preview not available";
        /// <summary>
        /// Bound passed both to GetImage and to the resize helper in Render.
        /// </summary>
        private const int MaxImageSize = 1600;

        private readonly PictureEdit _picture;
        private readonly Timer _loadTimer;
        /// <summary>
        /// Latest requested item, waiting for the timer; the tick takes it and sets it back to
        /// null.
        /// </summary>
        private ILibraryItem _pendingItem;
        /// <summary>
        /// Identifies the file now on screen; SetImage resets it to null whenever the image is
        /// cleared.
        /// </summary>
        private string _shownPath;
        private DateTime _shownWriteTimeUtc;
        /// <summary>
        /// Token matched in ApplyResult; a result whose captured value differs from the current one
        /// is discarded.
        /// </summary>
        private int _generation;

        public PlayPreviewPanel()
        {
            _picture = new PictureEdit
            {
                Dock = DockStyle.Fill,
                TabStop = false
            };
            _picture.Properties.SizeMode = PictureSizeMode.Zoom;
            _picture.Properties.PictureInterpolationMode = InterpolationMode.HighQualityBicubic;
            _picture.Properties.ShowMenu = false;
            _picture.Properties.ReadOnly = true;
            _picture.Properties.AllowFocused = false;
            _picture.Properties.NullText = NoPreviewText;
            _picture.BorderStyle = BorderStyles.NoBorder;
            Controls.Add(_picture);

            // WinForms timer, so ticks run on the UI thread; ShowItem restarts it on each call, so
            // five selections within 150 ms cause one render.
            _loadTimer = new Timer { Interval = 150 };
            _loadTimer.Tick += LoadTimer_Tick;
        }

        /// <summary>Shows a preview of the given item, rendered in the background as the selection settles.</summary>
        public void ShowItem(ILibraryItem item)
        {
            if (item == null || !item.HasImage)
            {
                Clear();
                return;
            }

            // Later calls overwrite earlier ones, so only the last item before the tick is
            // rendered.
            _pendingItem = item;
            // Stop then Start restarts the full interval rather than keeping the earlier
            // countdown.
            _loadTimer.Stop();
            _loadTimer.Start();
        }

        public void Clear()
        {
            _loadTimer.Stop();
            _pendingItem = null;
            // Invalidates any render still running so its result cannot replace the cleared view.
            _generation++;
            SetImage(null, NoPreviewText);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // A tick that fired before the handle existed did nothing, so re-arm the timer
            // when a preview is still wanted.
            if (_pendingItem != null)
            {
                _loadTimer.Stop();
                _loadTimer.Start();
            }
        }

        private void LoadTimer_Tick(object sender, EventArgs e)
        {
            _loadTimer.Stop();

            // No handle means no BeginInvoke target; the pending kick from OnHandleCreated picks this up.
            if (!IsHandleCreated) { return; }

            var item = _pendingItem;
            _pendingItem = null;
            if (item == null) { return; }

            // Bumped even when the early return below is taken, so an older in-flight render
            // cannot overwrite the unchanged image.
            unchecked { _generation++; }
            var generation = _generation;
            var path = item.FilePath;
            var writeTimeUtc = item.LastWriteTimeUtc;

            // Unchanged file already on screen: re-rendering would churn the image for nothing.
            if (_picture.Image != null
                && string.Equals(path, _shownPath, StringComparison.OrdinalIgnoreCase)
                && writeTimeUtc == _shownWriteTimeUtc)
            {
                return;
            }

            Task.Run(() =>
            {
                Bitmap bitmap = null;
                Exception error = null;

                try
                {
                    bitmap = Render(item);
                }
                catch (Exception loadError)
                {
                    error = loadError;
                }

                try
                {
                    // Posts to the UI thread; the bitmap passes to ApplyResult, which either shows
                    // or disposes it.
                    BeginInvoke(new Action(() => ApplyResult(generation, path, writeTimeUtc, bitmap, error)));
                }
                catch (InvalidOperationException)
                {
                    // Handle lost between render and delivery: don't leak the bitmap.
                    bitmap?.Dispose();
                }
            });
        }

        private static Bitmap Render(ILibraryItem item)
        {
            using (var image = item.GetImage(MaxImageSize))
            {
                // A null source image leads to a null bitmap, which ApplyResult shows as "Preview
                // not available".
                if (image == null) { return null; }

                // Copies into a new bitmap at the helper's size; the using block disposes the
                // source.
                return new Bitmap(image, ImageHelper.GetResizedSize(image.Size, MaxImageSize));
            }
        }

        private void ApplyResult(int generation, string path, DateTime writeTimeUtc, Bitmap bitmap, Exception error)
        {
            // Discard results that lost a race against Clear, a newer request or Dispose.
            if (generation != _generation || IsDisposed)
            {
                bitmap?.Dispose();
                return;
            }

            if (error != null)
            {
                // The bitmap is null here, so SetImage shows the not-available text.
                ServiceRegistry.AddInLogService.AddError($"Could not render a preview of {path}.", error, null);
            }

            // Set before SetImage, which clears _shownPath again when the bitmap is null, so a
            // failed preview is never treated as already shown.
            _shownPath = path;
            _shownWriteTimeUtc = writeTimeUtc;
            SetImage(bitmap, NotAvailableText);
        }

        private void SetImage(Image image, string nullText)
        {
            var previous = _picture.Image;
            _picture.Properties.NullText = nullText;
            _picture.Image = image;
            // Disposed only after the control holds the new image, so it never draws a disposed
            // one.
            previous?.Dispose();

            if (image == null)
            {
                _shownPath = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _loadTimer.Stop();
                _loadTimer.Dispose();
                // Makes any ApplyResult still queued discard its bitmap.
                _generation++;

                var image = _picture.Image;
                // Detached before disposal so the control no longer references the image.
                _picture.Image = null;
                image?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
