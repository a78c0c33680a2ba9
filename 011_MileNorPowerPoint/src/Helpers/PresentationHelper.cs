/*
 * Lets PowerPoint open and save presentations whose path is longer than 254 characters. It works
 * on a randomly named short .pptx path and copies or moves files to the real path around that.
 * SafeOpen and SafeClose are a pair that share one SafeFileInfo: opening records both names and
 * the opened Presentation, and closing moves the short file back over the original.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.IO;

namespace MileNor.PowerPoint.Helpers
{
    public static class PresentationHelper
    {
        /// <summary>
        /// Paths over 254 characters are saved under a short temporary name and moved into place
        /// after closing. The move must follow Close, which releases the file, and an existing
        /// target is deleted first, since File.Move fails on it.
        /// </summary>
        public static void SafeSaveAsAndClose(this Presentation presentation, string fileName, PpSaveAsFileType fileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState embedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            string safeFileName = fileName;
            bool hasFileNameTooLong = false;

            if (fileName.Length > 254)
            {
                hasFileNameTooLong = true;
                safeFileName = Core.Helpers.PlayFile.GetRandomFilePathForExtension("pptx"); ;
            }

            presentation.SaveAs(safeFileName, fileFormat, embedTrueTypeFonts);
            presentation.Close();

            if (hasFileNameTooLong)
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);
                File.Move(safeFileName, fileName);
            }
        }

        /// <summary>
        /// When the path is long, the original is copied to the short path and that copy is opened.
        /// If the original does not exist, nothing is copied and Open is still given the short
        /// path.
        /// </summary>
        public static SafeFileInfo SafeOpen(this Presentations presentations, string fileName, MsoTriState readOnly = MsoTriState.msoFalse, MsoTriState untitled = MsoTriState.msoFalse, MsoTriState withWindow = MsoTriState.msoTrue)
        {
            SafeFileInfo safeFileInfo = SafeFileInfo.Create(fileName);
            if (safeFileInfo.FileName != safeFileInfo.SafeFileName && File.Exists(fileName))
                File.Copy(fileName, safeFileInfo.SafeFileName);
            safeFileInfo.presentation = presentations.Open(safeFileInfo.SafeFileName, readOnly, untitled, withWindow);
            return safeFileInfo;
        }

        /// <summary>
        /// The fileInfo passed here must come from SafeOpen. Close runs first so the file is
        /// released before the original is replaced by the copy that was worked on.
        /// </summary>
        public static void SafeClose(this Presentation presentation, SafeFileInfo fileInfo)
        {
            presentation.Close();

            if (fileInfo.FileName != fileInfo.SafeFileName)
            {
                if (File.Exists(fileInfo.FileName))
                    File.Delete(fileInfo.FileName);
                File.Move(fileInfo.SafeFileName, fileInfo.FileName);
            }
        }
    }

    public class SafeFileInfo
    {
        private SafeFileInfo() { }

        /// <summary>
        /// A null or empty name is kept as-is for both properties. Only names over 254 characters
        /// get a random short path.
        /// </summary>
        public static SafeFileInfo Create(string fileName)
        {
            return new SafeFileInfo()
            {
                FileName = fileName,
                SafeFileName = (!string.IsNullOrEmpty(fileName) && fileName.Length > 254) ?
                    Core.Helpers.PlayFile.GetRandomFilePathForExtension("pptx") :
                    fileName
            };
        }

        public string FileName { get; private set; }
        public string SafeFileName { get; private set; }
        public Presentation presentation { get; set; }
    }
}
