/*
 * Credential target strings, all sharing the "JALRITEC." prefix followed by an integration name.
 */
namespace MileNor.Core.Structs
{
    public struct CredentialTargets
    {
        public const string Hudl = "JALRITEC.Hudl";
        public const string L2W = "JALRITEC.LearnToWin";
        public const string Catapult = "JALRITEC.Catapult";
        public const string QwikCut = "JALRITEC.QwikCut";
        public const string GoRout = "JALRITEC.GoRout";
    }
}
