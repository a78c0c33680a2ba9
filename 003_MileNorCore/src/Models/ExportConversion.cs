namespace MileNor.Core.Models
{
    /// <summary>
    /// What an export turns the playbook's pages into, as ExportOptions.ConvertType: None keeps the
    /// host file; the others convert to a PDF, images, a playlist for Hudl, QwikCut or Hublisher,
    /// or a LearnToWin upload (the LearnToWin dialog names it LearnToWin, the export L2WUpload: one conversion).
    /// </summary>
    public enum ExportConversion
    {
        None,
        PDF,
        MileNorPdf,
        ImageFolder,
        PowerPointImages,
        HudlPlaylist,
        QwikCutPlaylist,
        HublisherPlaylist,
        LearnToWin,
        L2WUpload = LearnToWin
    }
}
