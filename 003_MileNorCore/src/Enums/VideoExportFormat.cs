namespace MileNor.Core.Enums
{
    /// <summary>
    /// The file format a video export is written in; Ppt is the default value.
    /// </summary>
    public enum VideoExportFormat
    {
        Ppt,
        PptX,
        Pdf,
        Png,
        Bmp,
        PowerPoint,
    }
}
