using MileNor.Integrations.Core.Models.PlayVideoData;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IJobAPIService
    {
        UploadPlayListJobResult CreateJob(UploadPlayListJob job);
        IEnumerable<PlayListJob> GetJobs();
        void UploadPng(string filename);
    }
}
