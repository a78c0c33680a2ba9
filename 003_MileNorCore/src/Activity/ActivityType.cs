namespace MileNor.Core
{
    /// <summary>
    /// Activity codes that IActivityService.AddActivity and ILicenseManager.AddActivity send with
    /// each activity message. Startup is 0, the opened-plugin activity that ActivityService skips
    /// on an automated launch.
    /// </summary>
    public static class ActivityType
    {
        public const int Startup = 0;
        public const int Playbook = 1;
        public const int PlayData = 2;
        public const int Integrations = 3;
        public const int Download = 4;
        public const int LibraryImported = 5;
        public const int Import = 6;
        public const int OpenHudlPanel = 7;
        public const int OpenQwikCutPanel = 8;
        public const int OpenCatapultPanel = 9;
    }
}
