/*
 * Supplies the fixed Visio wording for the playbook export dialog through explicit interface
 * members, so the strings are only reachable through an IPlaybookExportUIText reference.
 */
using MileNor.Playbook.Interfaces;

namespace MileNor.Playbook.Controllers
{
    public class VisioPlaybookExportUIText : IPlaybookExportUIText
    {
        string IPlaybookExportUIText.CtlExport => "File for each Page";

        string IPlaybookExportUIText.LblExport => "Page Export:";

        string IPlaybookExportUIText.CtlUseNote => "Page Name for Filename";

        string IPlaybookExportUIText.LblUseNote => "When exported the page name will become your filename";

        string IPlaybookExportUIText.CtlNumber => "Prefix Page No";

        string IPlaybookExportUIText.LblNumber => "This will add a page position prior to the file name";

        /// <summary>
        /// Tells the user the page-range syntax, with single pages and hyphenated ranges separated
        /// by commas.
        /// </summary>
        string IPlaybookExportUIText.LblRange => "Type page numbers and/or page ranges separated by commas.  For example: 1, 3, 5-12";

        string IPlaybookExportUIText.ExcelNameColumn => "Page Name";
    }
}
