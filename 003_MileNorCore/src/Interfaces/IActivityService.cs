namespace MileNor.Core.Interfaces
{
    /// <summary>
    /// Interface for logging user activity.
    /// </summary>
    public interface IActivityService
    {
        /// <summary>
        /// Log a user activity event.
        /// </summary>
        /// <param name="activityType">Numeric activity type code</param>
        /// <param name="details">Additional detail string</param>
        void AddActivity(int activityType, string details = null);
    }
}
