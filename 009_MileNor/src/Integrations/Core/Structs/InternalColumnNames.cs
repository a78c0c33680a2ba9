/*
 * Holds one column name as a compile-time string constant.
 */
namespace MileNor.Integrations.Core.Structs
{
    public struct InternalColumnNames
    {
        public const string JALRITECPlay = "jalritec.play";
    }
}
