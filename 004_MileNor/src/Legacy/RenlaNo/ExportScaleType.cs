/*
 * Export scaling choices; None is 0, so it is the default value.
 */
namespace MileNor.Legacy.RenlaNo
{
    internal enum ExportScaleType
    {
        None,
        FitToWidth,
        FitToHeight,
        Custom,
    }
}
