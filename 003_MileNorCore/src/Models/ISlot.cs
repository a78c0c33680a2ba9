/*
 * Declares a slot that holds one play file. It can be filled from a file name with fill options,
 * cleared or blanked, and flipped on two axes. It also carries a number, video info and a
 * dictionary of play data.
 */
using MileNor.Core.Enums;
using System.Collections.Generic;

namespace MileNor.Core.Models
{
    public interface ISlot
    {
        int ParentId { get; }
        int Number { get; set; }
        bool IsFilled { get; }
        bool IsBlank { get; }
        bool IsNumberingSkipped { get; set; }
        bool IsEditable { get; }
        string FileName { get; set; }
        bool IsFlippedLos { get; set; }
        bool IsFlippedHash { get; set; }
        void BlankSlot();
        /// <summary>
        /// resetNumber defaults to true in both ClearSlot and FillSlot, and editable defaults to
        /// true in FillSlot.
        /// </summary>
        void ClearSlot(bool resetNumber = true);
        void FillSlot(string filename, FillOptions fillOptions, bool resetNumber = true, bool editable = true);

        string ExtractImage(string filename);
        PlayFileType FileType { get; }

        void SetVideoInfo(VideoInfo video);
        VideoInfo GetVideoInfo();
        Dictionary<string, string> PlayData { get; set; }
    }
}
