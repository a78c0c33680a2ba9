using System.Threading.Tasks;
using MileNor.Core.Activity;

namespace MileNor.Core.Interfaces
{
    /// <summary>
    /// Defines an API for managing activities, including the ability to add a new activity asynchronously.
    /// </summary>
    public interface IActivityAPI
    {
        /// <summary>
        /// Asynchronously add an activity message to the user's Hudl activity log
        /// </summary>
        /// <param name="activity">Message to log</param>
        Task AddActivity(ActivityMessage activity);
    }
}
