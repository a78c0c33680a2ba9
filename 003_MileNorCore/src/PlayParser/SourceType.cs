/*
 * Lists diagram source types, with Visio as the default zero value.
 */
namespace MileNor.Core.PlayParser
{
    public enum SourceType
    {
        Visio,
        PowerPoint,
        LANTATRA
    }
}
