/*
 * Contract for moving library items into templates and out to files: filling a template with one
 * item or many, copying the active file into a new template, writing tag play data to an Excel
 * template, and reading items from the active file or page or pushing updated items back.
 */
using MileNor.Core.Models;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using System.Collections.Generic;

namespace MileNor.Playbook.Core.Interfaces
{
    public interface ITemplateExportService
    {
        void FilesToExcelTemplate(string filePath, TagPlayData data, string exportTemplateFileName, bool tabForPeriod);
        string ItemToTemplate(string template, ILibraryItem item, FillOptions fillOptions, int? counter = null);
        void ItemsToTemplate(string template, IEnumerable<ILibraryItem> items, string fileName, bool readOnly, FillOptions fillOptions);
        void ActiveFileToNewTemplate(string template, string fileName, FillOptions fillOptions, int[] range);
        /// <summary>
        /// range is optional and defaults to null.
        /// </summary>
        List<ILibraryItem> GetItemsFromActiveFile(int[] range = null);
        List<ILibraryItem> GetItemsFromActivePage();
        void UpdateActivePage(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions);
        void UpdateActiveDocument(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions);
    }
}
