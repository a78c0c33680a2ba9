using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;

namespace MileNor.Integrations.Core.LibraryItems
{
    /// <summary>
    /// A play from a video partner (Hudl, QwikCut, Catapult) as a library item: a video, GIF or
    /// still of the play's clips at the chosen angles. It has no file of its own; its fill carries
    /// the play's VideoInfo (angles, clip addresses, the play as JSON), from which the slot makes
    /// the media, and the play's field values as play data.
    /// </summary>
    public abstract class MediaLibraryItem : ILibraryItem
    {
        private readonly Dictionary<string, string> _playFieldValues;

        /// <summary>
        /// Rebuilds the item from the VideoInfo saved in a filled slot.
        /// </summary>
        protected MediaLibraryItem(VideoInfo videoInfo)
        {
            VideoInfo = videoInfo ?? throw new ArgumentNullException(nameof(videoInfo));
            Name = videoInfo.Name;
        }

        /// <summary>
        /// The item for one play of the named game or folder, numbered in the list, with the clips
        /// of the selected angles; still makes it a picture (or GIF) rather than a video.
        /// </summary>
        protected MediaLibraryItem(string name, Play play, int playNumber, List<JALRITECAngle> angles, bool still, SizeF size)
        {
            _playFieldValues = play.PlayFieldValues;
            Name = $"{playNumber} {play.Name}";
            VideoInfo = new VideoInfo
            {
                Id = play.Id,
                Name = Name,
                WithImage = still,
                Size = size,
                ViewAngles = (angles ?? new List<JALRITECAngle>())
                    .SelectMany(angle => (play.Clips ?? new List<Clip>())
                        .Where(clip => IsClipOf(clip, angle))
                        .Select(clip => new ViewAngle
                        {
                            Id = clip.AngleId ?? angle.Id,
                            Name = angle.Value,
                            IsCutup = clip.IsCutup,
                            Url = clip.Url,
                            MediaRef = clip.Id,
                            StartFrame = clip.FrameStart,
                            EndFrame = clip.FrameEnd,
                        }))
                    .ToList(),
                PlayAsJson = JsonSerializer.Serialize(play)
            };
            Folder = name;
        }

        /// <summary>
        /// The selected angles that the play has a clip for: a still image is made for each of
        /// them separately.
        /// </summary>
        public static IEnumerable<JALRITECAngle> StillImageAngles(List<JALRITECAngle> selectedAngles, Play play)
        {
            return (selectedAngles ?? new List<JALRITECAngle>())
                .Where(angle => (play.Clips ?? new List<Clip>()).Any(clip => IsClipOf(clip, angle)));
        }

        private static bool IsClipOf(Clip clip, JALRITECAngle angle)
        {
            return (!string.IsNullOrEmpty(clip.AngleId) && clip.AngleId == angle.Id)
                || string.Equals(clip.Angle, angle.Value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Type key this subclass reports, saved in the VideoInfo so the slot can rebuild the item.
        /// </summary>
        protected abstract string ItemType { get; }

        /// <summary>
        /// The partner's name, as shown to the user.
        /// </summary>
        protected abstract string ApplicationName { get; }

        public VideoInfo VideoInfo { get; }

        /// <summary>
        /// The game or folder the play was added from.
        /// </summary>
        private string Folder { get; }

        public string Name { get; }

        public string NameToEdit => Name;

        /// <summary>
        /// The item's place: partner, folder and play, as "Hudl/Week 3/2 Trips Right Sail".
        /// </summary>
        public string FilePath => string.Join("/", new[] { ApplicationName, Folder, Name }.Where(x => !string.IsNullOrEmpty(x)));

        public DateTime LastWriteTimeUtc => DateTime.MinValue;

        string ILibraryItem.ItemType => ItemType;

        public bool HasSVGImage => false;
        public bool HasEMFImage => false;
        public bool HasImage => false;
        public Image Image => null;
        public Image GetImage(int maxSize) => null;
        public Stream ImageAsSVG => null;
        public Image ImageAsEMF => null;
        public bool HasContent => VideoInfo.ViewAngles != null && VideoInfo.ViewAngles.Count > 0;
        public int ImageIndex => 1;
        public IEnumerable<string> Stencils { get; set; }
        public bool CanFill => HasContent;

        public IntPtr Edit() => IntPtr.Zero;

        public void ViewInFolder()
        {
        }

        public bool TrySaveAs(string copyName, out string filePath)
        {
            filePath = null;
            return false;
        }

        public bool TryRename(string newName, out string filePath)
        {
            filePath = null;
            return false;
        }

        /// <summary>
        /// A fill that carries the play's VideoInfo and field values; the slot makes the media from
        /// the VideoInfo.
        /// </summary>
        public FillItem GenerateFillItem(bool isTitled, FillOptions fillOptions, string templateFilename = null, int? counter = null)
        {
            VideoInfo.ItemType = ItemType;
            var fillItem = new FillItem
            {
                DrawingSize = VideoInfo.Size,
                VideoInfo = VideoInfo
            };

            if (isTitled)
                fillItem.Title = Name;

            if (_playFieldValues != null && _playFieldValues.Count > 0)
                fillItem.PlayData.Add("PlayData", _playFieldValues.ToDictionary(kv => kv.Key, kv => (object)kv.Value));

            return fillItem;
        }

        public bool SupportsSVGExport => false;

        public SVGExportItem GenerateSVGExportItem(bool isTitled, FillOptions fillOptions, IExportSVGSettings exportSettings)
            => throw new NotSupportedException($"{ApplicationName} items have no SVG export.");

        public IEnumerable<string> GetLayers() => Enumerable.Empty<string>();
    }
}
