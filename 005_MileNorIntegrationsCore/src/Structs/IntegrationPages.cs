/*
 * Page keys built with nameof, so each constant's value equals its own name: for example, Hudl
 * holds the string "Hudl" and HudlIq holds "HudlIq".
 */
namespace MileNor.Integrations.Core.Structs
{
    public struct IntegrationPages
    {
        public const string Loading = nameof(Loading);

        public const string Hudl = nameof(Hudl);

        public const string Catapult = nameof(Catapult);

        public const string QwikCut = nameof(QwikCut);
        public const string CutupGenerator = nameof(CutupGenerator);
        public const string HudlIq = nameof(HudlIq);
    }
}
