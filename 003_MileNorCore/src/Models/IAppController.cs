namespace MileNor.Core.Models
{
    /// <summary>
    /// The host applications an add-in works with: the Visio application and its documents, and
    /// the PowerPoint application (null when PowerPoint is not there).
    /// </summary>
    public interface IAppController : System.IDisposable
    {
        Microsoft.Office.Interop.Visio.Document ActiveDocument { get; }
        Microsoft.Office.Interop.Visio.Documents Documents { get; }
        Microsoft.Office.Interop.PowerPoint._Application PowerPointApp { get; }
        object VisioApp { get; }
    }
}
