/*
 * Supplies the PowerPoint wording for the playbook export dialog, such as labels, tooltips and the
 * range-entry hint. All members are explicit interface implementations, so callers can read these
 * strings only through an IPlaybookExportUIText reference, such as the one the PowerPoint
 * controller returns from ExportUIText.
 */
using MileNor.Playbook.Interfaces;

namespace MileNor.Playbook.Controllers
{
    public class PowerPointPlaybookExportUIText : IPlaybookExportUIText
    {
        string IPlaybookExportUIText.CtlExport => "File for each Slide";
        string IPlaybookExportUIText.LblExport => "Slide Export:";
        string IPlaybookExportUIText.CtlUseNote => "Slide Notes Text for Filename";
        string IPlaybookExportUIText.LblUseNote => "When exported your slide note will become your filename";
        string IPlaybookExportUIText.CtlNumber => "Prefix Slide No";
        string IPlaybookExportUIText.LblNumber => "This will add a slide position prior to the file name";
        string IPlaybookExportUIText.LblRange => "Type slide numbers and/or slide ranges separated by commas.  For example: 1, 3, 5-12";
        string IPlaybookExportUIText.ExcelNameColumn => "Slide Name";
    }
}
