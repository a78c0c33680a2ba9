namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// The template item options kept in the add-in's settings file.
    /// </summary>
    public class TemplateItemSettings
    {
    }
}
