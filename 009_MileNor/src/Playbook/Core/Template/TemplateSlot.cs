using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.FFMpeg;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Structs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;

namespace MileNor.Playbook.Core.Template
{
    /// <summary>
    /// The host-independent part of a template slot. A slot is made of named shapes on a page or
    /// slide: a counter (the play number), a title and a container (the drawing frame), and text
    /// boxes for play data. The slot's state (file, filled, blank, flips, play data) is kept as
    /// user values on the container shape; the host subclass reads and writes those values and
    /// does the drawing.
    /// </summary>
    public abstract class TemplateSlot : ITemplateSlot
    {
        private readonly Dictionary<string, string> _slotPlayInfo = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Values captured from the container's and the counter's tags when the slot was loaded;
        /// setters write through to the shape and keep these current.
        /// </summary>
        private readonly Dictionary<string, string> _containerValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _counterValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string FileId { get; set; }

        public long Parent { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Name of the title shape.
        /// </summary>
        public string Title { get; set; }

        public string TitleText => GetTitleText();

        public string Text { get; set; }

        /// <summary>
        /// Name of the counter (play number) shape.
        /// </summary>
        public string Counter { get; set; }

        /// <summary>
        /// Name of the container (drawing frame) shape.
        /// </summary>
        public string Container { get; set; }

        public string TemplateLibrary { get; set; }

        public string TemplateFilename { get; set; }

        /// <summary>
        /// A slot needs its container to take a play.
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(Container);

        public string Filename
        {
            get => ContainerValue(TemplateShapeTags.FileName);
            set => SetContainerValue(TemplateShapeTags.FileName, value);
        }

        public VideoInfo VideoInfo
        {
            get => FromJson<VideoInfo>(GetJsonValue(Container, PlayDataTags.VideoInfoIndex));
            set => SetJsonValue(Container, PlayDataTags.VideoInfoIndex, value == null ? null : JsonSerializer.Serialize(value));
        }

        public Dictionary<string, string> PlayData
        {
            get => FromJson<Dictionary<string, string>>(GetJsonValue(Container, PlayDataTags.PlayDataIndex));
            set => SetJsonValue(Container, PlayDataTags.PlayDataIndex, value == null ? null : JsonSerializer.Serialize(value));
        }

        public Dictionary<string, string> LantatraPlayData
        {
            get => FromJson<Dictionary<string, string>>(GetJsonValue(Container, PlayDataTags.LantatraPlayDataIndex));
            set => SetJsonValue(Container, PlayDataTags.LantatraPlayDataIndex, value == null ? null : JsonSerializer.Serialize(value));
        }

        public Dictionary<string, string> HudlIqPlayData
        {
            get => FromJson<Dictionary<string, string>>(GetJsonValue(Container, PlayDataTags.HudlIqPlayDataIndex));
            set => SetJsonValue(Container, PlayDataTags.HudlIqPlayDataIndex, value == null ? null : JsonSerializer.Serialize(value));
        }

        /// <summary>
        /// Play data key to the name of the text shape that shows it.
        /// </summary>
        public Dictionary<string, string> SlotPlayInfo => _slotPlayInfo;

        public bool IsFilled
        {
            get => GetFlag(TemplateShapeTags.Filled);
            set => SetFlag(TemplateShapeTags.Filled, value);
        }

        public bool IsBlank
        {
            get => GetFlag(TemplateShapeTags.Blank);
            set => SetFlag(TemplateShapeTags.Blank, value);
        }

        public bool IsFlippedLos
        {
            get => GetFlag(TemplateShapeTags.FlippedLos);
            set => SetFlag(TemplateShapeTags.FlippedLos, value);
        }

        public bool IsFlippedHash
        {
            get => GetFlag(TemplateShapeTags.FlippedHash);
            set => SetFlag(TemplateShapeTags.FlippedHash, value);
        }

        /// <summary>
        /// Kept on the counter shape, which holds the number.
        /// </summary>
        public bool IsNumberingSkipped
        {
            get => string.Equals(_counterValues.TryGetValue(TemplateShapeTags.Skipped, out var v) ? v : GetStringValue(Counter, TemplateShapeTags.Skipped), "true", StringComparison.OrdinalIgnoreCase);
            set
            {
                _counterValues[TemplateShapeTags.Skipped] = value ? "true" : "false";
                SetValue(Counter, TemplateShapeTags.Skipped, _counterValues[TemplateShapeTags.Skipped]);
            }
        }

        /// <summary>
        /// The slot has a counter shape to hold its play number.
        /// </summary>
        public bool IsNumbered => !string.IsNullOrEmpty(Counter);

        /// <summary>
        /// Slots numbered one or more are titled.
        /// </summary>
        public bool IsTitled => Index >= 1;

        public virtual bool IsEditable => true;

        public abstract int MemberShapeCount { get; }

        /// <summary>
        /// The container tags that clearing a slot removes: its file, state and play data.
        /// </summary>
        protected IEnumerable<string> TagsToClear => new[]
        {
            TemplateShapeTags.FileName, TemplateShapeTags.Filled, TemplateShapeTags.Blank,
            TemplateShapeTags.FlippedLos, TemplateShapeTags.FlippedHash,
            PlayDataTags.PlayDataIndex, PlayDataTags.LantatraPlayDataIndex, PlayDataTags.HudlIqPlayDataIndex, PlayDataTags.VideoInfoIndex
        };

        /// <summary>
        /// Takes a shape of the slot by its type and tags it with its type and the slot's index, so
        /// the template editor and later loads find it.
        /// </summary>
        public void InitializeSlotShape(string slotShapeType, string shapeName, string templateLibrary = null, string templateFile = null)
        {
            RegisterShape(slotShapeType, shapeName, templateLibrary, templateFile);

            SetValue(shapeName, TemplateShapeTags.ShapeType, slotShapeType);
            SetValue(shapeName, TemplateShapeTags.ShapeValue, Index.ToString());
            if (slotShapeType == TemplateShapeValues.DRAWING)
            {
                if (!string.IsNullOrEmpty(templateLibrary)) SetValue(shapeName, TemplateShapeTags.ShapeTemplateLibrary, templateLibrary);
                if (!string.IsNullOrEmpty(templateFile)) SetValue(shapeName, TemplateShapeTags.ShapeTemplateFile, templateFile);
            }
        }

        /// <summary>
        /// Takes a shape of the slot by its type: "Count", "Title" and "Drawing" are the counter,
        /// title and container (a template frame also names its library and file); any other type is
        /// a play data key shown by that text shape.
        /// </summary>
        internal void RegisterShape(string slotShapeType, string shapeName, string templateLibrary = null, string templateFile = null)
        {
            switch (slotShapeType)
            {
                case TemplateShapeValues.COUNT:
                    Counter = shapeName;
                    break;
                case TemplateShapeValues.TITLE:
                    Title = shapeName;
                    break;
                case TemplateShapeValues.DRAWING:
                    Container = shapeName;
                    TemplateLibrary = templateLibrary;
                    TemplateFilename = templateFile;
                    break;
                default:
                    _slotPlayInfo[slotShapeType] = shapeName;
                    break;
            }
        }

        public bool IsSlotShape(string shapeName) => IsSlotShapeInternal(shapeName);

        public abstract void Clear(bool select = false);

        void ITemplateSlot.Fill(ILibraryItem item, FillOptions fillOptions, int? counter) => Fill(item, fillOptions, counter);

        /// <summary>
        /// Fills the slot again with its own play (or blank, or partner media) in place of its
        /// drawing. flipLos and flipHash flip it once more over the line of scrimmage and across
        /// the hash; without them it keeps the flips it has. A play whose file is gone is reported,
        /// and the slot kept as it is.
        /// </summary>
        public void Refresh(FillOptions fillOptions, bool flipLos = false, bool flipHash = false)
        {
            // The state as the shapes hold it now: another slot object of the page (a flip or refresh
            // of the whole document) may have changed it since this one was loaded.
            InitializeContainerValues(GetValues(Container));
            InitializeCounterValues(GetValues(Counter));
            if (!IsFilled) return;
            if (!IsFileValid())
            {
                ServiceRegistry.AlertService.ShowWarning("The drawing's file was not found: " + Filename, "File not found");
                return;
            }

            var videoInfo = VideoInfo;
            ILibraryItem item = IsBlank ? new BlankItem()
                : videoInfo != null ? LibraryFactory.CreateItem(videoInfo)
                : LibraryFactory.CreateItem(Filename, PlayData);

            bool los = IsFlippedLos != flipLos;
            bool hash = IsFlippedHash != flipHash;
            bool skipped = IsNumberingSkipped;

            var options = fillOptions.Clone();
            options.FlipDrawingLos = los;
            options.FlipDrawingHash = hash;
            Clear();
            Fill(item, options);

            IsFlippedLos = los;
            IsFlippedHash = hash;
            if (skipped) IsNumberingSkipped = true;
        }

        public abstract bool TrySetNumber(int? number);

        /// <summary>
        /// The slot's play can be found: a blank, partner media, or a file that exists.
        /// </summary>
        public bool IsFileValid()
        {
            return IsBlank || VideoInfo != null || (!string.IsNullOrEmpty(Filename) && File.Exists(Filename));
        }

        /// <summary>
        /// Before presenting, a slot holding partner media gets its video: the clips of its angles
        /// are joined into one video in the folder, which then replaces the drawing.
        /// </summary>
        public void PrepareToPresent(FillOptions fillOptions, string folder)
        {
            var videoInfo = VideoInfo;
            if (videoInfo == null || videoInfo.ViewAngles == null || videoInfo.ViewAngles.Count == 0) return;
            if (!ServiceRegistry.TryGet<IVideoService>(out var videoService)) return;

            var clips = videoInfo.ViewAngles.Select(a => new ClipRequest
            {
                Url = a.Url,
                Angle = a.Name,
                Start = a.Start,
                End = a.End,
                StartFrame = a.StartFrame,
                EndFrame = a.EndFrame
            }).ToList();

            var videoFile = videoService.GetClip(folder, FileHelper.MakeValidFileName(videoInfo.Name ?? videoInfo.Id, "_"), clips);
            if (!string.IsNullOrEmpty(videoFile))
                ToVideo(videoFile, fillOptions);
        }

        /// <summary>
        /// A blank fill shows no title style.
        /// </summary>
        protected FillOptions GetBlankFillOptions(ILibraryItem item, FillOptions fillOptions)
        {
            if (item.ItemType != ItemTypes.Blank) return fillOptions;

            var options = fillOptions.Clone();
            options.UsePlayTitleStyle = false;
            return options;
        }

        protected abstract void Fill(ILibraryItem item, FillOptions fillOptions, int? counter = null);

        protected abstract void Fill(ILibraryItem item, FillItem itemToAdd, FillOptions fillOptions, int? counter = null);

        protected abstract string GetTitleText();

        protected abstract void ToVideo(string videoFilePath, FillOptions fillOptions);

        protected abstract string GetStringValue(string shapeName, string key);

        protected abstract string GetJsonValue(string shapeName, string key);

        protected abstract Dictionary<string, string> GetValues(string shapeName);

        protected abstract void SetValue(string shapeName, string key, string value);

        protected abstract void SetJsonValue(string shapeName, string key, string value);

        protected abstract bool IsSlotShapeInternal(string shapeName);

        /// <summary>
        /// Captures the counter shape's tags (as the host read them when loading the slot).
        /// </summary>
        protected void InitializeCounterValues(Dictionary<string, string> tags)
        {
            _counterValues.Clear();
            foreach (var tag in tags ?? new Dictionary<string, string>()) _counterValues[tag.Key] = tag.Value;
        }

        /// <summary>
        /// Captures the container shape's tags, with the template frame's library and file.
        /// </summary>
        protected void InitializeContainerValues(Dictionary<string, string> tags)
        {
            _containerValues.Clear();
            foreach (var tag in tags ?? new Dictionary<string, string>()) _containerValues[tag.Key] = tag.Value;

            if (_containerValues.TryGetValue(TemplateShapeTags.ShapeTemplateLibrary, out var library)) TemplateLibrary = library;
            if (_containerValues.TryGetValue(TemplateShapeTags.ShapeTemplateFile, out var file)) TemplateFilename = file;
        }

        private string ContainerValue(string key) => _containerValues.TryGetValue(key, out var value) ? value : GetStringValue(Container, key);

        private void SetContainerValue(string key, string value)
        {
            _containerValues[key] = value;
            SetValue(Container, key, value);
        }

        private bool GetFlag(string key) => string.Equals(ContainerValue(key), "true", StringComparison.OrdinalIgnoreCase);

        private void SetFlag(string key, bool value) => SetContainerValue(key, value ? "true" : "false");

        private static T FromJson<T>(string json) where T : class
        {
            return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize<T>(json);
        }
    }
}
