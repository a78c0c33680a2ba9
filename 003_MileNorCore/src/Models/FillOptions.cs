using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using System.Drawing;
using System.IO;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Fill screen options
    /// </summary>
    public class FillOptions
    {
        /// <summary>
        /// Use filenames over play titles
        /// </summary>
        public bool UseFileName { get; set; }

        /// <summary>
        /// Do not resize text
        /// </summary>
        public bool DoNotResizeFont { get; set; }

        /// <summary>
        /// Align play to border, none or margin
        /// </summary>
        public string AlignPlay { get; set; }

        /// <summary>
        /// Use play title text style
        /// </summary>
        public bool UsePlayTitleStyle { get; set; }

        /// <summary>
        /// Use performance features
        /// </summary>
        public bool UsePerformanceFeatures { get; set; }

        /// <summary>
        /// Ensure there is a line
        /// </summary>
        public bool EnsureLineStyle { get; set; } = true;

        /// <summary>
        /// Skip margin resize
        /// </summary>
        public bool SkipMarginResize { get; set; }

        /// <summary>
        /// Use legacy size calculation model
        /// </summary>
        public bool UseLegacySizeCalculation { get; set; }

        /// <summary>
        /// Bring play to front
        /// </summary>
        public bool BringPlayToFront { get; set; }

        /// <summary>
        /// Send play to back
        /// </summary>
        public bool SendPlayToBack { get; set; }

        /// <summary>
        /// Fill full screen
        /// </summary>
        public bool PlayFullScreen { get; set; }

        /// <summary>
        /// Link play to picture
        /// </summary>
        public bool LinkMedia { get; set; }

        /// <summary>
        /// Should we use the background image we created
        /// </summary>
        public bool AddBackground { get; set; }

        /// <summary>
        /// Exclude background
        /// </summary>
        public bool ExcludeBackground { get; set; }

        /// <summary>
        /// Use a link to picture or video
        /// </summary>
        public bool RelativeLinkMedia { get; set; } = false;

        /// <summary>
        /// The path to any background image
        /// </summary>
        public string BackgroundImage { get; set; }

        /// <summary>
        /// Powerpoint slide size
        /// </summary>
        public VideoExportSlideSize ExportSlideSize { get; set; }

        /// <summary>
        /// Flip induction, rollout and safety drawing
        /// </summary>
        public bool FlipDrawingLos { get; set; }

        /// <summary>
        /// Flip hash marks
        /// </summary>
        public bool FlipDrawingHash { get; set; }

        /// <summary>
        /// Make LANTATRA playback image
        /// </summary>
        public string LantatraPlayId { get; set; }

        /// <summary>
        /// Show refresh button
        /// </summary>
        public bool ShowRefresh { get; set; }

        /// <summary>
        /// Create a flipped iamge
        /// </summary>
        public string CreateFlippedBackgroundFile()
        {
            // Stays null when there is no background path or the file does not exist, so callers
            // must check for null.
            string path = null;

            if (!string.IsNullOrEmpty(this.BackgroundImage) && File.Exists(this.BackgroundImage))
            {
                // The new file keeps the source extension and is never deleted here, so the caller
                // owns it.
                path = PlayFile.GetRandomFilePathForExtension(Path.GetExtension(this.BackgroundImage));

                // Image.FromFile keeps the source file locked until the image is disposed, so the
                // using block releases it as soon as the copy is saved.
                using (var image = Image.FromFile(this.BackgroundImage))
                {
                    // A 180 degree rotation turns the picture upside down and reverses it left to
                    // right, unlike a single-axis flip.
                    image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    // The save has to happen inside the using block, because the image cannot be
                    // used after it is disposed.
                    image.Save(path);
                }
            }

            return path;
        }

        /// <summary>
        /// Copies every setting except RelativeLinkMedia, which the copy leaves at its default.
        /// </summary>
        public FillOptions MakeCopy(string backgroundImage = null)
        {
            // A non-empty backgroundImage replaces the background and forces AddBackground to
            // true; null or empty keeps both values from this instance.
            return new FillOptions
            {
                UseFileName = this.UseFileName,
                DoNotResizeFont = this.DoNotResizeFont,
                AlignPlay = this.AlignPlay,
                UsePlayTitleStyle = this.UsePlayTitleStyle,
                UsePerformanceFeatures = this.UsePerformanceFeatures,
                EnsureLineStyle = this.EnsureLineStyle,
                SkipMarginResize = this.SkipMarginResize,
                UseLegacySizeCalculation = this.UseLegacySizeCalculation,
                BringPlayToFront = this.BringPlayToFront,
                SendPlayToBack = this.SendPlayToBack,
                PlayFullScreen = this.PlayFullScreen,
                LinkMedia = this.LinkMedia,
                ExcludeBackground = this.ExcludeBackground,
                AddBackground = string.IsNullOrEmpty(backgroundImage) ? this.AddBackground : true,
                BackgroundImage = string.IsNullOrEmpty(backgroundImage) ? this.BackgroundImage : backgroundImage,
                ExportSlideSize = this.ExportSlideSize,
                FlipDrawingLos = this.FlipDrawingLos,
                FlipDrawingHash = this.FlipDrawingHash,
                LantatraPlayId = this.LantatraPlayId,
                ShowRefresh = this.ShowRefresh
            };
        }
    }
}
