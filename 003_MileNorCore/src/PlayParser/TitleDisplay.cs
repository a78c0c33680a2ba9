/*
 * Lists title display modes, with Hide as the default zero value.
 */
namespace MileNor.Core.PlayParser
{
    public enum TitleDisplay
    {
        Hide,
        Field,
        Hover
    }
}
