namespace MileNor.Core.RenlaNo
{
    /// <summary>
    /// Which section of a playbook is exported: its plays, its formations, or both.
    /// </summary>
    public enum PlaybookSectionType
    {
        Plays,
        Formations,
        Both,
    }
}
