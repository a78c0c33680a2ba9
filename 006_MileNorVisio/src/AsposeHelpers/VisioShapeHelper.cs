/*
 * Declares an internal helper class that has no members.
 */
namespace MileNor.Visio.AsposeHelpers
{
    internal class VisioShapeHelper
    {
    }
}
