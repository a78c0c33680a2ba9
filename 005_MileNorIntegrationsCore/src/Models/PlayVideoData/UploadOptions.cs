namespace MileNor.Integrations.Core.Models.PlayVideoData
{
    /// <summary>
    /// What the Hudl and QwikCut upload forms chose: the target folder and its root, the name and
    /// notify email of the job, which plays go ("all" or the selected ones), and for a playbook
    /// upload its page range and template transform.
    /// </summary>
    public class UploadOptions
    {
        public string FolderId { get; set; }
        public string RootId { get; set; }
        public string EditName { get; set; }
        public string Email { get; set; }
        public string PlaysToUpload { get; set; } = "all";
        public bool UploadPlaybook { get; set; }
        public int[] ExportRange { get; set; }
        public bool TransformTemplate { get; set; }
        public string TransformTemplateFilepath { get; set; }
        public bool FlipDrawing { get; set; }
    }
}
