namespace MileNor.Core.Models
{
    /// <summary>
    /// Contract for the LANTATRA import controller: downloads one play's diagram from the LANTATRA
    /// service and draws it, returning the drawing's file name.
    /// </summary>
    public interface IPFFImportController
    {
        string DownloadPlay(PlayToDownload playToDownload, ImportOptions options);
    }
}
