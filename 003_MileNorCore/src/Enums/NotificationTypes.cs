namespace MileNor.Core.Enums
{
    /// <summary>
    /// Contains NotificationTypes used for Snackbar
    /// </summary>
    public enum NotificationTypes
    {
        /// <summary>
        /// Values are implicit, numbered 0 to 3 in order, so reordering changes them.
        /// </summary>
        Information,
        Warning,
        Error,
        Success
    }
}
