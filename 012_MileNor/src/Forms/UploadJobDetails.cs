using MileNor.Core.Forms;
using MileNor.Core.Hudl;
using MileNor.Core.QwikCut;

namespace MileNor.Forms
{
    /// <summary>The partner whose upload jobs the job list shows.</summary>
    public enum JobTypes
    {
        Hudl,
        QwikCut
    }

    /// <summary>
    /// The partner's playlist upload jobs and the log of the job selected, in the job log form; Refresh
    /// asks the partner again. Written from the add-in module's calls; no file held it.
    /// </summary>
    public class UploadJobDetails : JobLogForm
    {
        public UploadJobDetails(JobTypes jobType)
            : base(jobType.ToString(), "Upload", jobType == JobTypes.Hudl ? HudlAPIService.GetJobs : QwikCutAPIService.GetJobs)
        {
        }
    }
}
