namespace MileNor.Core.Structs
{
    /// <summary>
    /// These are fixed names used to find legacy licence and settings files; changing a value means
    /// those files are no longer found.
    /// </summary>
    public struct LegacyConstants
    {
        public const string ProductNameJALRITEC = "MileNor";
        public const string LicenseFile = "licesnse.lic"; // do not change the name, there is a typo
        public const string Manufacturer = "JALRITEC";
        public const string ProductName = "MileNor4";
        public const string SettingsFile = "settings.json";
    }
}
