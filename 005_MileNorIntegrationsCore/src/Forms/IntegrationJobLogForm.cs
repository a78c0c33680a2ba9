using MileNor.Core.Forms;
using MileNor.Integrations.Core.Interfaces;
using System;
using System.Collections.Generic;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Shows a partner's play list upload jobs (or cutup jobs, CutupGeneratorJobLogForm) in the job log form.
    /// </summary>
    public static class IntegrationJobLogForm
    {
        /// <summary>Shows the partner's jobs; a failed request is reported and shows none.</summary>
        public static void ShowJobLogForm(IIntegrationController controller)
        {
            if (controller == null)
                return;
            ShowJobLogForm(controller.PartnerName, "Upload", controller.GetJobs);
        }

        /// <summary>Shows the jobs that getJobs reads, titled "{partner} {kind} Jobs".</summary>
        internal static void ShowJobLogForm(string partner, string kind, Func<IEnumerable<PlayListJob>> getJobs)
        {
            using (var form = new JobLogForm(partner, kind, getJobs))
            {
                form.ShowDialog();
            }
        }
    }
}
