/*
 * Runs the TwoMinuteWarningAPIService calls end to end against a local HostServer. The test logs
 * in with saved credentials, creates a job with one play, then reads that play's data, tracking
 * and PowerPoint scorecard. The order matters: play data and cards exist only after CreateJob, and
 * Login needs both the host URL from Registry.Start and the credential saved under the service's
 * target name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using AdysTech.CredentialManager;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Core.TwoMinuteWarning;
using MileNor.Servers;
using Xunit;

namespace MileNor.Tests.Core
{
    public class TwoMinuteWarningAPIServiceTests
    {
        /// <summary>
        /// These settings report themselves as configured, and their Save and AddSettings do
        /// nothing, so Registry.Start can run without writing anything.
        /// </summary>
        private sealed class Settings : AddInSettings
        {
            public override void Save() { }
            protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets() => new Dictionary<string, List<JALRITECColumnSet>>();
            public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) { }
            protected override bool IsConfigured => true;
        }

        // A panel's job is analysed by the server stand-in: its plays' data carry the job id that
        // feedback needs, their tracking and score cards follow, and a play of no job has no data.
        [Fact]
        public void AJobsPlaysGetDataTrackingAndScoreCards()
        {
            var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/";
            using (var server = new HostServer())
            {
                server.Start("TwoMinuteWarning", url);
                // The API host setting takes the URL without its trailing slash, so ".../api/"
                // becomes ".../api".
                Registry.Start(new Settings { TwoMinuteWarningAPIHost = url.TrimEnd('/') });
                CredentialManager.SaveCredentials("JALRITEC.TwoMinuteWarning", new NetworkCredential("coach@example.org", "secret"));
                try
                {
                    Assert.True(TwoMinuteWarningAPIService.Login());
                    TwoMinuteWarningAPIService.CreateJob(new CreateJob
                    {
                        Id = "folder7", Name = "Week 1", League = "NCAA", AnalysisFor = "Tigers", CreateReports = true,
                        Plays = new List<JobPlay> { new JobPlay { Id = "p1", Name = "01-Week 1", UrlToVideo = "http://127.0.0.1/p1.mp4" } },
                    });

                    // Asking for p1 and p2 yields a single entry, because p2 belongs to no job and
                    // only p1 comes back.
                    var data = TwoMinuteWarningAPIService.GetPlaysData(new[] { "p1", "p2" }).Single();
                    // JobId is the job's Id, "folder7", which is the id that feedback calls need.
                    Assert.Equal("folder7", data.JobId);
                    // The "2MW Play" column's FieldKey indexes the play name that was given to
                    // CreateJob.
                    Assert.Equal("01-Week 1", data.PlayFieldValues[TwoMinuteWarningAPIService.Columns.Single(c => c.Name == "2MW Play").FieldKey]);
                    Assert.Null(TwoMinuteWarningAPIService.GetPlayData("p2"));
                    Assert.Contains(TwoMinuteWarningAPIService.GetTrackingData("p1"), t => t.Position == "QB" && t.Team == "Tigers");
                    var card = TwoMinuteWarningAPIService.PowerPointScorecard("p1", Path.GetTempPath(), "p1-2MWCard");
                    // A .pptx file is a zip archive, whose bytes begin with 'P', so the first byte
                    // is enough to show a card file was written.
                    Assert.Equal((byte)'P', File.ReadAllBytes(card)[0]);
                    File.Delete(card);
                }
                finally
                {
                    // The credential is removed even when an assert fails, so it does not outlive
                    // the test.
                    CredentialManager.RemoveCredentials("JALRITEC.TwoMinuteWarning");
                }
            }
        }
    }
}
