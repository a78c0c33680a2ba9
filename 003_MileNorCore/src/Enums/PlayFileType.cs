namespace MileNor.Core.Enums
{
    /// <summary>
    /// The kind of file a playbook slot holds, as PlayFile.GetTypeForFile reads it from the name.
    /// </summary>
    public enum PlayFileType
    {
        Unknown,
        PowerPoint,
        Visio,
        Image,
        Media,
        Video,
        Thunder,
        XPS
    }
}
