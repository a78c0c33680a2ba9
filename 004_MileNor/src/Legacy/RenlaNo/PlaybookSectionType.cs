/*
 * Playbook section kinds; Plays is 0, so it is the default.
 */
namespace MileNor.Legacy.RenlaNo
{
    internal enum PlaybookSectionType
    {
        Plays,
        Drills,
        Notes,
    }
}
