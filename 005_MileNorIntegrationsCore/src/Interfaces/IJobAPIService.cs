/*
 * Covers playlist job creation, job listing and PNG upload. The signatures match the same members
 * on IHudlAPIService.
 */
using MileNor.Integrations.Core.Models.PlayVideoData;
using System.Collections.Generic;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using UploadPlayListJob = MileNor.Core.Models.PlayVideoData.UploadPlayListJob;
using UploadPlayListJobResult = MileNor.Core.Models.PlayVideoData.UploadPlayListJobResult;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IJobAPIService
    {
        UploadPlayListJobResult CreateJob(UploadPlayListJob job);
        IEnumerable<PlayListJob> GetJobs();
        void UploadPng(string filename);
    }
}
