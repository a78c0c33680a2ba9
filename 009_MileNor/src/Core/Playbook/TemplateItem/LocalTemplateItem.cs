/*
 * Wraps a template file on disk and routes file operations through one FileInfo: opening, showing
 * in Explorer, copying, renaming and saving under a new name. Create picks the concrete subclass
 * from the file extension, and subclasses supply the thumbnail and image index. Copy, Rename and
 * TrySaveAs resolve the new name in the current file's folder with the original extension added.
 * They ask before overwriting an existing file. Copy, Rename, Edit and ViewInFolder report
 * failures only to the console. TrySaveAs reports them through MessageService.
 */
using Aspose.Slides;
using DevExpress.XtraEditors;
using MileNor.Core.Helpers;
using static MileNor.Core.ServiceRegistry;
using MileNor.Playbook.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace MileNor.Core.Playbook.TemplateItem
{
    public abstract class LocalTemplateItem : ITemplateItem, IDisposable
    {
        /// <summary>
        /// FileInfo caches Exists and LastWriteTimeUtc after first access, and MoveTo in Rename
        /// repoints it at the new path, so Name and FilePath follow a rename.
        /// </summary>
        protected readonly FileInfo _fileInfo;
        protected Image _thumbnail = null;

        protected LocalTemplateItem(string filePath)
        {
            // A null path throws here, before FileInfo is built.
            _fileInfo = new FileInfo(filePath ?? throw new ArgumentNullException(nameof(filePath)));
        }

        public static ITemplateItem Create(string filePath)
        {
            // The extension is lower-cased, so "Plan.PPTX" matches ".pptx". A file with no
            // extension yields "" and reaches the default branch.
            string extension = Path.GetExtension(filePath).ToLowerInvariant();
            switch (extension)
            {
                case ".ppt":
                case ".pptx":
                case ".pps":
                case ".ppsx":
                    return new PowerPointTemplateItem(filePath);
                case ".vsdx":
                    return new VisioTemplateItem(filePath);
                default:
                    throw new NotSupportedException($"File type '{extension}' is not supported.");
            }
        }

        #region ITemplateItem
        public string Name => _fileInfo.Name;

        public string FilePath => _fileInfo.FullName;

        /// <summary>
        /// Strips only the last extension, e.g. "Base.pptx" gives "Base".
        /// </summary>
        public string NameToEdit => Path.GetFileNameWithoutExtension(_fileInfo.Name);

        public DateTime LastWriteTimeUtc => _fileInfo.LastWriteTimeUtc;


        /// <summary>
        /// Every read calls GetThumbnail, so the subclass decides whether an image is reused or
        /// rebuilt.
        /// </summary>
        public Image Thumbnail => GetThumbnail();

        protected abstract Image GetThumbnail();

        public abstract int ImageIndex { get; }
        #endregion ITemplateItem

        #region ToString
        public override string ToString() => Name;

        #endregion

        /// <summary>
        /// A missing file is silently ignored. Exceptions from Process.Start are caught and written
        /// to the console, never rethrown.
        /// </summary>
        public virtual void Edit()
        {
            try
            {
                if (_fileInfo.Exists)
                {
                    System.Diagnostics.Process.Start(_fileInfo.FullName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred: {ex.Message}");
            }
        }

        public virtual void ViewInFolder()
        {
            try
            {
                if (_fileInfo.Exists)
                {
                    // Explorer's /select switch opens the containing folder with the file
                    // highlighted. The quotes keep a path with spaces as one argument.
                    string args = $"/select, \"{_fileInfo.FullName}\"";
                    System.Diagnostics.Process.Start("explorer.exe", args);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred: {ex.Message}");
            }
        }

        /// <summary>
        /// The copy goes beside the original. After the user confirms, CopyTo overwrites. Declining
        /// leaves both files untouched.
        /// </summary>
        public virtual void Copy(string copyName)
        {
            try
            {
                if (_fileInfo.Exists)
                {
                    bool shouldProceed = true;
                    string newPath = CreateNewFilePath(copyName);

                    if (File.Exists(newPath))
                    {
                        shouldProceed = XtraMessageBox.Show(
                            $"The file {Path.GetFileName(newPath)} already exists, do you want to overwrite it?",
                            "Confirm Overwrite", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    }

                    if (shouldProceed)
                    {
                        _fileInfo.CopyTo(newPath, true);

                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred: {ex.Message}");
            }
        }

        public virtual void Rename(string newName)
        {
            try
            {
                if (_fileInfo.Exists)
                {
                    bool shouldProceed = true;
                    string newPath = CreateNewFilePath(newName);

                    if (File.Exists(newPath))
                    {
                        shouldProceed = XtraMessageBox.Show(
                            $"The file {Path.GetFileName(newPath)} already exists, do you want to overwrite it?",
                            "Confirm Overwrite", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    }

                    if (shouldProceed)
                    {
                        // MoveTo does not replace an existing target, so the target is deleted
                        // first. The case-insensitive check skips the delete for a case-only
                        // rename such as "play" to "Play", which would otherwise delete the source
                        // itself.
                        if (File.Exists(newPath) && !string.Equals(newPath, _fileInfo.FullName, StringComparison.OrdinalIgnoreCase))
                            File.Delete(newPath);
                        _fileInfo.MoveTo(newPath);

                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred: {ex.Message}");
            }
        }

        /// <summary>
        /// Appends the current extension unless the name already ends with it, ignoring case. On
        /// "Base.pptx", "Copy" gives "&lt;folder&gt;\Copy.pptx", "Copy.PPTX" stays as is, and
        /// "Copy.ppt" gives "Copy.ppt.pptx".
        /// </summary>
        private string CreateNewFilePath(string newName)
        {
            string extension = Path.GetExtension(_fileInfo.Name);
            if (!newName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
            {
                newName += extension;
            }
            return Path.Combine(_fileInfo.DirectoryName, newName);
        }

        #region Disposable
        /// <summary>
        /// Setting the field to null after disposing makes a second Dispose call a no-op.
        /// </summary>
        public void Dispose()
        {
            if (_thumbnail != null)
            {
                _thumbnail.Dispose();
                _thumbnail = null;
            }
        }
        #endregion Disposable

        #region future support

        /// <summary>
        /// This is an explicit interface member, so it can only be called through an ITemplateItem
        /// reference. The steps run in order: the file must exist, the name must pass validation,
        /// then the path is built and an overwrite is confirmed. The file is copied and passed to
        /// OneDriveHelper.StripCloudMetadata. filePath is set only on success. A declined overwrite
        /// falls through to false with filePath still null.
        /// </summary>
        bool ITemplateItem.TrySaveAs(string copyName, out string filePath)
        {
            string action = "Save As";
            filePath = null;

            if (!_fileInfo.Exists)
            {
                return false;
            }

            try
            {
                if (!ValidateFileName(copyName))
                    return false;

                string newPath = GetRenamedFilePath(copyName);

                bool shouldProceed = true;
                if (File.Exists(newPath))
                {
                    shouldProceed = XtraMessageBox.Show(
                        $"The file {Path.GetFileName(newPath)} already exists. Overwrite?",
                        "Confirm Overwrite",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes;
                }

                if (shouldProceed)
                {
                    _fileInfo.CopyTo(newPath, overwrite: true);
                    OneDriveHelper.StripCloudMetadata(newPath);
                    filePath = newPath;
                    return true;
                }
            }
            catch (IOException ex)
            {
                MessageService.HandleException($"Error during {action.ToLower()}", ex, action);
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageService.HandleException($"Access denied during {action.ToLower()}", ex, action);
            }
            catch (ArgumentException ex)
            {
                MessageService.HandleException($"Invalid file name during {action.ToLower()}", ex, action);
            }
            catch (Exception ex)
            {
                MessageService.HandleException($"Unexpected error during {action.ToLower()}", ex, action);
            }

            return false;
        }


        /// <summary>
        /// Rejects null, blank, or any name containing a character from
        /// Path.GetInvalidFileNameChars, such as "a/b" or "x:y". The user is warned before false is
        /// returned.
        /// </summary>
        static bool ValidateFileName(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                AlertService.ShowWarning("Invalid File Name", "The provided file name is invalid. Please avoid using special characters.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Produces the same result as CreateNewFilePath for the same input.
        /// </summary>
        private string GetRenamedFilePath(string newName)
        {
            // Get the original extension from the current file
            var extension = Path.GetExtension(_fileInfo.Name);

            // Append the extension if the new name doesn't already end with it
            if (!newName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
            {
                newName += extension;
            }

            // Use the directory of the current file for the new path
            return Path.Combine(_fileInfo.DirectoryName, newName);
        }
        #endregion

    }
}
