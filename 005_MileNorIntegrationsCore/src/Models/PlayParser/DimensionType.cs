/*
 * Shape proportion kinds Equal, Tall and Flat; Unkown is the zero default.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
{
    public enum DimensionType
    {
        Unkown,
        Equal,
        Tall,
        Flat
    }
}
