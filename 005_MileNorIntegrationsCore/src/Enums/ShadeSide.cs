/*
 * Gives the three alignments of a shaded player: left, head-up or right.
 */
namespace MileNor.Integrations.Core.Enums
{
    public enum ShadeSide
    {
        Left,
        HeadUp,
        Right
    }
}
