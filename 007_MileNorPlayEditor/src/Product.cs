namespace MileNor.PlayEditor
{
    /// <summary>
    /// The play editor's product ids on the application API (the ids that DownloadAPI's beta map
    /// holds besides the Playbook's 1).
    /// </summary>
    public enum Product
    {
        PlayEditor = 12,
        PlayEditorVisio = 13
    }
}
