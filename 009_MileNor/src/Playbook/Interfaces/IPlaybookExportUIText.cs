namespace MileNor.Playbook.Interfaces
{
    /// <summary>
    /// Supplies export UI text as Ctl/Lbl string pairs, plus a range label and an Excel column
    /// name.
    /// </summary>
    public interface IPlaybookExportUIText
    {
        string CtlExport { get; }
        string LblExport { get; }

        string CtlUseNote { get; }
        string LblUseNote { get; }

        string CtlNumber { get; }
        string LblNumber { get; }

        string LblRange { get; }

        string ExcelNameColumn { get; }
    }
}
