/*
 * Four media file kinds; Image is the zero default value.
 */
namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    public enum MediaFileType
    {
        Image,
        PowerPoint,
        Visio,
        Pdf
    }
}
