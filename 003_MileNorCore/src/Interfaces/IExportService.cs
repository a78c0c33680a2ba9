/*
 * Contract for exporting drawing files, either the active one or one given by path, into a folder.
 * It also renders their pages to EMF or PNG images.
 */
using System.Collections.Generic;
using MileNor.Core.Models;

namespace MileNor.Core.Interfaces
{
    public interface IExportService
    {
        IEnumerable<string> ExportActiveFile(string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData = null);

        IEnumerable<string> ExportFile(string fileToExport, string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData = null);

        /// <summary>
        /// This overload takes an explicit list of page names in place of the useNotes flag and
        /// play data.
        /// </summary>
        IEnumerable<string> ExportFile(string fileToExport, string exportFolder, string pageOrFile, string fileType, List<string> pageNames, bool numberPrefix, int[] range);

        IEnumerable<string> Export(string exportFolder, string fileName, string name, TagPlayData playData);

        List<string> FileToEmfs(string filePath);

        List<string> ActiveFileToEmfs(int[] range);

        List<string> ActiveFileToPngs(int[] range);

        List<string> FileToPngs(string filePath);
    }
}
