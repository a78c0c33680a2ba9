using MileNor.Core.Models;

namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// One per incoming folder mapping or config that collides on name or path with an existing library entry.
    /// </summary>
    public class LibraryMergeConflict
    {
        /// <summary><see cref="FolderType"/> value for config conflicts</summary>
        public const string WizardConfigsType = "Configs";

        /// <summary>"Folders", or <see cref="WizardConfigsType"/></summary>
        public string FolderType { get; set; }

        /// <summary>Category shown for the conflict</summary>
        public string DisplayCategory { get; set; }

        /// <summary>The library from the archive.</summary>
        public JALRITECLibrary Incoming { get; set; }

        /// <summary>Cached <c>Incoming.Name</c></summary>
        public string IncomingName { get; set; }

        /// <summary>Cached <c>Incoming.OriginalPath</c></summary>
        public string IncomingOriginalPath { get; set; }

        /// <summary>Where <c>Incoming</c>'s path lands</summary>
        public string PlannedPath { get; set; }

        /// <summary>Existing entry (of <c>FolderType</c>) whose <c>Name</c> matches <c>IncomingName</c>; null if none</summary>
        public JALRITECLibrary ExistingByName { get; set; }

        /// <summary>Other existing entry (of <c>FolderType</c>) whose <c>OriginalPath</c> matches <c>PlannedPath</c>; null if none</summary>
        public JALRITECLibrary ExistingByPath { get; set; }

        /// <summary>
        /// Flags enum; a conflict can carry several reasons, tested with HasReason.
        /// </summary>
        public MergeConflictReasons Reasons { get; set; }

        /// <summary>True when <c>IncomingOriginalPath</c> is already bound to a content root</summary>
        public bool IsContentRoot { get; set; }

        /// <summary>Path of the content root this incoming library is bound to — only meaningful when <c>IsContentRoot</c></summary>
        public string BoundToRootPath { get; set; }

        /// <summary>Name entered when renaming; null otherwise</summary>
        public string NewName { get; set; }

        /// <summary>Folder mappings only: this library's original folder path as recorded in the archive.
        /// Configs: null.</summary>
        public string Folder { get; set; }

        /// <summary>
        /// Defaults to true, so overwriting is allowed unless something clears it.
        /// </summary>
        public bool CanOverwrite { get; set; } = true;


        public bool HasReason(MergeConflictReasons reason)
        {
            // True only when every bit in reason is set; passing a combined value needs all of
            // them.
            return (Reasons & reason) == reason;
        }

        /// <summary>True when this conflict concerns configs (<see cref="WizardConfigsType"/>)</summary>
        public bool IsWizard => FolderType == WizardConfigsType;

        /// <summary>Directory portion of <see cref="PlannedPath"/>. Null if <c>PlannedPath</c> is empty or has no
        /// directory part.</summary>
        public string PlannedParentFolder
        {
            get
            {
                // GetDirectoryName can throw on invalid path characters; that case is reported as
                // null, the same as no directory part.
                try { return string.IsNullOrEmpty(PlannedPath) ? null : System.IO.Path.GetDirectoryName(PlannedPath); }
                catch { return null; }
            }
        }

        /// <summary>The name that will actually land — <c>NewName</c> when adding as new and a new name is set,
        /// otherwise the incoming library's own Name</summary>
        public string EffectiveName => Resolution == MergeResolution.AddAsNew && !string.IsNullOrWhiteSpace(NewName)
            ? NewName.Trim()
            : IncomingName;

        /// <summary>
        /// New conflicts start as AddAsNew, so EffectiveName uses NewName until another resolution
        /// is chosen.
        /// </summary>
        public MergeResolution Resolution { get; set; } = MergeResolution.AddAsNew;
    }
}
