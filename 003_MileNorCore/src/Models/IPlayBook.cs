/*
 * Declares what a host's playbook does to its slots: fill them with plays (FileHelper) or videos
 * (VideoInfo), blank or clear them, renumber them, list file names and slot details by page, and
 * refresh and flip the plays. Most members that draw take the FillOptions the plays are drawn
 * with. Each host's playbook gives these members their behaviour.
 */
using System.Collections.Generic;
using System.IO;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.ThunderCloud;

namespace MileNor.Core.Models
{
    /// <summary>
    /// A playbook open in the host (a Visio document or a PowerPoint presentation) made of pages
    /// of numbered slots: what the playbook controllers and panels do to its slots and plays.
    /// </summary>
    public interface IPlayBook
    {
        bool IsFull { get; }
        bool IsActiveFull { get; }
        bool IsTemplatePlaybook { get; }
        bool ResetNumbering { get; set; }
        bool ResetNumberingAllPages { get; set; }
        bool HasVideo { get; }

        /// <summary>
        /// force defaults to false, and a call made through this interface gets that default
        /// whatever the implementing class declares.
        /// </summary>
        void ViewChanged(object view, bool force = false);
        void AddPlayToNextEmptySlot(FileHelper selectedFileInfo, FillOptions fillOptions);
        void UpdateSlotWithPlay(FileHelper selectedFileInfo, ISlot slot, FillOptions fillOptions);
        void InsertSlotWithPlay(FileHelper selectedFileInfo, ISlot slotToInsert, FillOptions fillOptions);
        void MakeBlankToNextEmptySlot();
        void MakeSlotBlank(ISlot slot);
        /// <summary>
        /// deleteType chooses, as DeleteType describes, whether the later plays stay where they are
        /// or move back on the page or through the book.
        /// </summary>
        void ClearSlot(ISlot slotToDelete, DeleteType deleteType, FillOptions fillOptions);
        ISlot GetSlotForSelection(object selection);
        void UpdateNumbering();
        void UpdateNumbering(bool useLettering, string startNumber);
        /// <summary>
        /// includeBlanks has no default here, unlike the controller's matching overload, so every
        /// caller of the playbook must choose it.
        /// </summary>
        IEnumerable<string> GetFileNames(bool includeBlanks);
        IEnumerable<string> GetFileNames(int[] pagesToExport, bool includeBlanks);
        IEnumerable<FilenamesNotes> GetFileNamesAndNotes(int[] pagesToExport);
        void RenameFile(string fileName, string newFileName);
        IEnumerable<SlotInfo> GetSlotInfo(int[] pagesToExport, bool includeBlanks);
        void RefreshPlays(FillOptions fillOptions);
        void RefreshActivePagePlays(FillOptions fillOptions);
        void FlipPlaysLos(FillOptions fillOptions);
        void FlipPlaysHash(FillOptions fillOptions);
        void AppendFile(FileInfo fileInfo, int fileNo, bool playEditoryLibrary);
        void InsertSlotWithVideo(VideoInfo video, ISlot slotToInsert, FillOptions fillOptions);
        void UpdateSlotWithVideo(VideoInfo video, ISlot slot, FillOptions fillOptions);
        void AddVideoToNextEmptySlot(VideoInfo video, FillOptions fillOptions);
        void PrepareVideoForPresentation(PrepareProgress progress, ThunderPlayerSettings playerSettings, string folder, FillOptions fillOptions, ILicenseManager licenseManager);
        void ConvertToPowerPoint(string filename, string templatePath, bool useNewVisioFill, FillOptions options);
    }
}
