namespace MileNor.Core.Models.Licensing
{
    /// <summary>
    /// Represents the current license validation context
    /// </summary>
    public enum LicenseStatus
    {
        /// <summary>
        /// No license has been activated
        /// </summary>
        None,

        /// <summary>
        /// License is valid and active
        /// </summary>
        Valid,

        /// <summary>
        /// License has expired
        /// </summary>
        Expired,

        /// <summary>
        /// License has been suspended (across all extensions)
        /// </summary>
        Suspended
    }
}
