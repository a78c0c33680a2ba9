/*
 * Groups four small enums: item kinds with five shade directions, standard field types, video
 * source types and the two LANTATRA position types.
 */
namespace MileNor.Core.Models
{
    public enum ItemType
    {
        Shape,
        ShadeLeft,
        ShadeRight,
        ShadeTop,
        ShadeBottom,
        ShadeCenter,
        Line,
        Drawing
    }

    public enum StandardFieldTypes
    {
        NFL,
        College,
        HighSchool,
        CFL
    }

    public enum VideoTypes
    {
        Catapult,
        CatapultEmbed,
        Hudl,
        QuickCut
    }

    public enum LANTATRAPositionType
    {
        AsPlayed,
        Roster
    }
}
