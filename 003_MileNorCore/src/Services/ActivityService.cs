/*
 * Sends activity reports to the injected activity API without blocking the caller. AddActivity
 * drops the Startup activity when the add-in was launched by automation. Any other activity is
 * handed to a background task. That task builds a message from the environment and the license
 * key, and sends it only when a key is set and the internet is reachable. Any exception in the
 * task is reported through the message service and does not reach the caller.
 */
using MileNor.Core.Interfaces;
using MileNor.Core.Activity;
using System;
using System.Threading.Tasks;

namespace MileNor.Core.Services
{
    public class ActivityService : IActivityService
    {
        private readonly IActivityAPI _activityAPI;

        public ActivityService(IActivityAPI activityAPI)
        {
            // The API is required: a null argument fails at construction, not later inside the
            // background task.
            _activityAPI = activityAPI ?? throw new ArgumentNullException(nameof(activityAPI), "Activity API cannot be null.");
        }

        void IActivityService.AddActivity(int activityType, string details)
        {
            // Both services are read on the calling thread and captured by the task closure.
            var licenseService = ServiceRegistry.LicensingService;
            var environment = ServiceRegistry.AddInEnvironment;

            // An automated launch does not report the opened-plugin activity.
            if (activityType == ActivityType.Startup && environment.IsAutomationLaunch)
                return;

            // The task is never awaited, so the method returns before the send is attempted.
            Task.Run(() =>
            {
                try
                {
                    if (!string.IsNullOrEmpty(licenseService.Key) && environment.IsInternetAvailable())
                    {
                        var activity = new ActivityMessage
                        {
                            ActivityType = activityType,
                            ApplicationType = environment.OfficeApplicationType,
                            Details = details,
                            Version = environment.AppVersion,
                            Key = licenseService.Key,
                        };
                        _activityAPI.AddActivity(activity);
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException($"An Unknown Error Occurred Adding Activity {activityType}", ex, null, true);
                }
            });
        }
    }
}
