namespace MileNor.Core.Enums
{
    /// <summary>
    /// The slide size a video export is made at; Standard (4:3) is the default.
    /// </summary>
    public enum VideoExportSlideSize
    {
        Standard,
        Widescreen,
    }
}
