/*
 * Title display modes Hide, Field and Hover; Hide is the zero default.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
{
    public enum TitleDisplay
    {
        Hide,
        Field,
        Hover
    }
}
