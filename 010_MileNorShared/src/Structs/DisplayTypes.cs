/*
 * String constants naming the display types Image, Video and Catapult.
 */
namespace MileNor.Shared.Structs
{
    public struct DisplayTypes
    {
        public const string Image = "Image";
        public const string Video = "Video";
        public const string Catapult = "Catapult";
    }
}
