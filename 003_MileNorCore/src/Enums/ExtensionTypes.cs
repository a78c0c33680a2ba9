namespace MileNor.Core.Enums
{
    /// <summary>
    /// Identifies an extension, integration or product module.
    /// </summary>
    public enum ExtensionTypes
    {
        /// <summary>
        /// Every member has an explicit value, so reordering members keeps their numbers. Code that
        /// casts these to or from int relies on each number staying fixed.
        /// </summary>
        LearnToWin    = 0,
        StatusPro     = 1,
        LANTATRAImport     = 2,
        Hudl          = 3,
        GoArmyEdge    = 4,
        PlayMakerPro  = 5,
        JALRITECDevelopment = 6,
        Catapult      = 7,
        QwikCut       = 8,
        TwoMinuteWarning = 9,
        Elite         = 10,
        PlayEditor    = 11,
        ScoutPE       = 12,
        Wizard        = 13,
        ScoutPB       = 14,
        GoRoutPB      = 15,
        GoRoutPE      = 16,
        AccelPB       = 17,
        AccelPE       = 18,
        PackagesPB    = 19,
        AccelPEV      = 20,
        GoRoutPEV     = 21,
        CutupGenerator = 22,
        AIPB          = 23,
        AIPE          = 24,
        AIPEV         = 25,
        Archive       = 26,
        HudlIq        = 27,
    }
}
