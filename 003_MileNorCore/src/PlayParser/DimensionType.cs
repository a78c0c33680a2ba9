/*
 * Lists shape proportion kinds, with the unknown value first as the default zero.
 */
namespace MileNor.Core.PlayParser
{
    public enum DimensionType
    {
        Unkown,
        Equal,
        Tall,
        Flat
    }
}
