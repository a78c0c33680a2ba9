using MileNor.Core.Models.Settings;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Generic wrapper for the result returned by folder rule editors.
    /// </summary>
    /// <typeparam name="T">The type of config being edited</typeparam>
    public class FolderRuleEditResult<T> where T : class
    {
        /// <summary>
        /// The edited configuration
        /// </summary>
        public T Config { get; set; }

        /// <summary>
        /// The selected sort rule ID (null = none)
        /// </summary>
        public string SortRuleId { get; set; }

        /// <summary>
        /// The folder name (used by rules that output a folder name)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The selected filter rule ID (null = none)
        /// </summary>
        public string FilterRuleId { get; set; }

        /// <summary>
        /// Whether to generate a title page for this rule's videos
        /// </summary>
        public bool GenerateTitlePage { get; set; }

        /// <summary>
        /// The full title page configuration, or null if not enabled
        /// </summary>
        public TitlePageConfig TitlePageConfig { get; set; }
    }
}
