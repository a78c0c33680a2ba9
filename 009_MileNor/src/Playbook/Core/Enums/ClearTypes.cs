/*
 * Three named clear options; with no explicit values they number 0, 1 and 2.
 */
namespace MileNor.Playbook.Core.Enums
{
    public enum ClearTypes
    {
        NoSlide,
        SlideUpPage,
        SlideUpBook,
    }
}
