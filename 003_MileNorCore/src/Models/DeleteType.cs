namespace MileNor.Core.Models
{
    /// <summary>
    /// What happens to the slots after a cleared one, as the main panel's delete combo chooses:
    /// Leave clears only that slot; ScrollUpPage moves the later plays of its page back one place;
    /// ScrollUpBook moves every later play of the book back one place.
    /// </summary>
    public enum DeleteType
    {
        Leave,
        ScrollUpPage,
        ScrollUpBook
    }
}
