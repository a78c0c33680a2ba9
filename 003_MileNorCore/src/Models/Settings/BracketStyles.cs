/*
 * Bracket style choices: none, parentheses or brackets, with None the default value.
 */
namespace MileNor.Core.Models.Settings
{
    public enum BracketStyles
    {
        None,
        Parentheses,
        Brackets
    }
}
