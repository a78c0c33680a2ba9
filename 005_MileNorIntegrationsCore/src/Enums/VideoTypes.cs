/*
 * Lists three video partner kinds: Catapult, Hudl and QuickCut.
 */
namespace MileNor.Integrations.Core.Enums
{
    public enum VideoTypes
    {
        Catapult,
        Hudl,
        QuickCut
    }
}
