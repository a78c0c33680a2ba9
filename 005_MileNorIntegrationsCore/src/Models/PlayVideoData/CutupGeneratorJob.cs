/*
 * Models a cutup generation job: the requester, the target folder, its status, a timestamped log,
 * and the resulting cutups with their plays. The job and each log entry offer a local-time view of
 * their timestamp.
 */
using System;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Models.PlayVideoData
{
    public class CutupGeneratorJob
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Partner { get; set; }
        public string SchoolId { get; set; }
        public string FolderId { get; set; }
        public string FolderName { get; set; }
        public DateTime Created { get; set; }
        /// <summary>
        /// Converted on each read; if Created has Kind Unspecified, ToLocalTime treats it as UTC.
        /// </summary>
        public DateTime CreatedLocalTime => Created.ToLocalTime();
        public string Status { get; set; }
        public string Message { get; set; }
        public List<CutupGeneratorJobLogMessage> Log { get; set; }
        public List<CutupGeneratorJobCutup> Cutups { get; set; }
    }

    public class CutupGeneratorJobLogMessage
    {
        public DateTime LogDate { get; set; }
        public DateTime LogDateLocalTime => LogDate.ToLocalTime();
        public string Message { get; set; }
        public bool IsError { get; set; }
        /// <summary>
        /// Holds the exception as two strings, a message and a full text, rather than an Exception
        /// object.
        /// </summary>
        public CutupGeneratorJobLogMessageException Exception { get; set; }
    }

    public class CutupGeneratorJobLogMessageException
    {
        public string ExceptionMessage { get; set; }
        public string Exception { get; set; }
    }

    public class CutupGeneratorJobCutup
    {
        public int Idx { get; set; }
        public string Name { get; set; }
        public string Folder { get; set; }
        public List<CutupGeneratorJobPlay> Plays { get; set; }
    }

    public class CutupGeneratorJobPlay
    {
        public int Idx { get; set; }
        public string Name { get; set; }
        public string PlayId { get; set; }
    }
}
