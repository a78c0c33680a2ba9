using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.PlayVideoData;
using System.Collections.Generic;
using System.Linq;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using PlayListJobLogMessage = MileNor.Core.Models.PlayVideoData.PlayListJobLogMessage;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// A partner's cutup generator jobs, shown in the job log form of the upload jobs
    /// (IntegrationJobLogForm): each job and its log read as a play list job.
    /// </summary>
    public static class CutupGeneratorJobLogForm
    {
        /// <summary>Shows the partner's cutup jobs; a failed request is reported and shows none.</summary>
        public static void ShowJobLogForm(string partner)
        {
            IntegrationJobLogForm.ShowJobLogForm(partner, "Cutup", () => GetJobs(partner)?.Select(job => new PlayListJob
            {
                Name = job.Name, FolderName = job.FolderName, Created = job.Created, Status = job.Status, Message = job.Message,
                Log = job.Log?.Select(x => new PlayListJobLogMessage { LogDate = x.LogDate, Message = x.Message }).ToList()
            }).ToList());
        }

        private static List<CutupGeneratorJob> GetJobs(string partner)
        {
            switch (partner)
            {
                case "QwikCut":
                    return ServiceRegistry.TryGet<IQwikCutAPIService>(out var qwikCut) ? qwikCut.GetGenerateCutupJobs() : null;
                case "Catapult":
                    return ServiceRegistry.TryGet<ICatapultAPIService>(out var catapult) ? catapult.GetGenerateCutupJobs() : null;
                case "Hudl":
                    return ServiceRegistry.TryGet<IHudlAPIService>(out var hudl) ? hudl.GetGenerateCutupJobs() : null;
                default:
                    return null;
            }
        }
    }
}
