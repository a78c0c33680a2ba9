/*
 * Runs the Hudl, QwikCut and Catapult API clients against a HostServer started for each test on a
 * free local port. Each client gets delegates for its base URL, key and credential. Each test
 * signs in, sends a file or a job, then reads the job list back from the same server to see what
 * was stored. The Catapult test also requires a data call made before Login to throw.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.PlayVideoData;
using PlayBookPlayList = MileNor.Playbook.Core.Models.PlayBookPlayList;
using MileNor.Integrations.Core.ClientAPIs;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Servers;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// The partner services' upload and job calls against the servers' stand-in: each signs in,
    /// sends, and lists back what it sent.
    /// </summary>
    public class PartnerAPIServiceTests
    {
        private static string Start(HostServer server, string hostKey)
        {
            // LocalPort.Free supplies the port so the tests do not rely on a fixed one.
            var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/";
            server.Start(hostKey, url);
            return url;
        }

        /// <summary>
        /// The smallest upload job the tests send: a name, the coach's email and a playlist of one
        /// slide file name.
        /// </summary>
        private static UploadPlayListJob Job(string name) => new UploadPlayListJob
        {
            Name = name,
            Email = "coach@example.org",
            PlayList = new List<PlayBookPlayList> { new PlayBookPlayList { SlideFile = "slide1.png" } }
        };

        [Fact]
        public void HudlUploadsAnImageAndListsTheJobItCreated()
        {
            using (var server = new HostServer())
            {
                var url = Start(server, "Hudl");
                IHudlAPIService hudl = new HudlAPIService(() => url, () => "key", "fn", () => new Credential("coach@example.org", "pw"), () => null);

                // Login must succeed first; Username then reads back the credential's email.
                Assert.True(hudl.Login());
                Assert.Equal("coach@example.org", hudl.Username);
                var png = Path.GetTempFileName();
                File.WriteAllBytes(png, new byte[] { 0x89, 0x50, 0x4E, 0x47 });
                // The temp file is deleted right after this call, so the upload has to finish
                // reading it before returning.
                hudl.UploadPng(png);
                File.Delete(png);
                hudl.CreateJob(Job("Red zone"));

                // Assert.Single also checks that the server holds exactly one job: the one just
                // created.
                var job = Assert.Single(hudl.GetJobs());
                Assert.Equal("Red zone", job.Name);
                Assert.Equal("coach@example.org", job.Email);
            }
        }

        [Fact]
        public void QwikCutSignsInToTheUsersTeamUploadsAVideoAndListsTheJob()
        {
            using (var server = new HostServer())
            {
                var url = Start(server, "QwikCut");
                IQwikCutAPIService qwikCut = new QwikCutAPIService(() => url, () => "key", "fn", () => new Credential("coach@example.org", "pw"));

                Assert.True(qwikCut.Login());
                // Teams maps a team id to its name. After Login, TeamId is a key in it whose name
                // at this server is the coach's email.
                Assert.Equal("coach@example.org", qwikCut.Teams[qwikCut.TeamId]);
                var mp4 = Path.GetTempFileName();
                File.WriteAllBytes(mp4, new byte[] { 0, 0, 0, 0x18 });
                qwikCut.UploadMP4(mp4);
                File.Delete(mp4);
                qwikCut.CreateJob(Job("Third down"));

                // The job list comes back as names only, and exactly one is expected.
                Assert.Equal(new[] { "Third down" }, qwikCut.GetJobs().Select(j => j.Name));
            }
        }

        [Fact]
        public void CatapultRefusesDataBeforeSignInAndListsTheCutupJobItCreated()
        {
            using (var server = new HostServer())
            {
                var url = Start(server, "Catapult");
                ICatapultAPIService catapult = new CatapultAPIService(() => url, () => "key", "fn", () => new Credential("coach@example.org", "pw"));

                // Before Login the call must fail; ThrowsAny accepts any exception type.
                Assert.ThrowsAny<System.Exception>(() => catapult.GetGenerateCutupJobs());
                Assert.True(catapult.Login());
                // A cutup job naming a Catapult folder and one cutup placed in that folder.
                catapult.CreateGenerateCutupJob(new UploadCutupGeneratorJob
                {
                    Name = "Opponent tendencies",
                    Partner = "Catapult",
                    CatapultFolder = new FolderDataCatapult { Id = "f1", SobId = "o", Name = "Week 3" },
                    Cutups = new List<UploadCutupGeneratorJobCutup> { new UploadCutupGeneratorJobCutup { Name = "Runs", Folder = "Week 3" } }
                });

                // Exactly one cutup job is listed after sign-in: the one just created.
                var job = Assert.Single(catapult.GetGenerateCutupJobs());
                Assert.Equal("Opponent tendencies", job.Name);
            }
        }
    }
}
