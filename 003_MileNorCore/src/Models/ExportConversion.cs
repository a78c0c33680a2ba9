namespace MileNor.Core.Models
{
    /// <summary>
    /// What an export turns the playbook's pages into, as ExportOptions.ConvertType: None keeps the
    /// host file; the others convert to a PDF, images, a playlist for Hudl, QwikCut or Hublisher,
    /// or a LearnToWin export or upload.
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
        L2WUpload
    }
}
