namespace MileNor.Core.Models
{
    /// <summary>
    /// An entry of a template combo box: the file's name shown, the TemplateFile as its value.
    /// </summary>
    public class TemplateItem
    {
        public string Name { get; set; }
        public TemplateFile Value { get; set; }
    }
}
