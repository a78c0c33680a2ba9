/*
 * Message severities Error, Warning and Info; Error is the zero default.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
{
    public enum SummaryType
    {
        Error,
        Warning,
        Info
    }
}
