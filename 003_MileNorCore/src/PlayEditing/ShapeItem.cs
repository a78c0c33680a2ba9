/*
 * Holds one shape's route direction and start, which default to up and center as in PlayLibrary.
 */
namespace MileNor.Core.PlayEditing
{
    public class ShapeItem
    {
        public string RouteDirection { get; set; } = "up";

        public string RouteStart { get; set; } = "center";
    }
}
