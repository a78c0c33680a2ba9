/*
 * Names two color modes, single color or gradient, numbered explicitly.
 */
namespace MileNor.Core.Enums
{
    public enum ColorType
    {
        SingleColor = 0,
        Gradient = 1
    }
}
