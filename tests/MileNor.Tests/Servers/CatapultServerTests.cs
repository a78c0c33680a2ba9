/*
 * Starts HostServer for "Catapult" and selects its "dev" host through the settings. It seeds a
 * play, an angle, a side and a game plan by raw JSON posts. It then drives the static
 * ThunderCloudAPIService calls and checks what they read back. Seeding must come before the reads,
 * and the saved credential must exist before Login(null).
 */
using System.Collections.Generic;
using System.Net;
using AdysTech.CredentialManager;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Core.ThunderCloud;
using MileNor.Servers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MileNor.Tests.Servers
{
    /// <summary>The older add-in's Catapult calls through ThunderCloudAPIService, on the Dev endpoint that HostEnvironments selects.</summary>
    public class CatapultServerTests
    {
        /// <summary>
        /// Minimal AddInSettings for the test: Save and AddSettings do nothing, there are no column
        /// sets, and IsConfigured reports true.
        /// </summary>
        private sealed class Settings : AddInSettings
        {
            public override void Save() { }
            protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets() => new Dictionary<string, List<JALRITECColumnSet>>();
            public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) { }
            protected override bool IsConfigured => true;
        }

        [Fact]
        public void WhatCatapultHoldsIsReadBackByTheOlderAddin()
        {
            using (var server = new HostServer())
            {
                server.Start("Catapult");
                Registry.Start(new Settings { HostEnvironments = new Dictionary<string, string> { { "Catapult", "dev" } } });
                var web = new WebClient { BaseAddress = HostServer.DevHosts["Catapult"] };
                // Sets the JSON content type and returns the response body, which is parsed for
                // the token and ids.
                string Post(string route, JObject body) { web.Headers[HttpRequestHeader.ContentType] = "application/json"; return web.UploadString(route, body.ToString()); }
                // The token from auth/login stays in web.Headers, so every later post carries it.
                web.Headers["Authorization"] = "Bearer " + JObject.Parse(Post("auth/login", new JObject { ["email"] = "coach@example.org" }))["token"];
                // Only play id 41 is posted, so the lookup of "42" below must come back null.
                Post("plays", new JObject { ["name"] = "Trips Right", ["playFieldValues"] = new JObject { ["lantatra.lantatra_playid"] = "41", ["down"] = "3" } });
                Post("lookups/angles", new JObject { ["id"] = "a7", ["name"] = "Sideline" });
                // The side's id comes from the server's reply and is reused for the game plan and
                // for GetGamePlanFolders.
                var side = (string)JObject.Parse(Post("sobs", new JObject { ["name"] = "Offense" }))["id"];
                Post("gameplans", new JObject { ["sobId"] = side, ["name"] = "Week 1" });
                // The credential is saved under the target that Login(null) is expected to find.
                // It is removed in finally, even when an assertion fails.
                CredentialManager.SaveCredentials("JALRITEC.ThunderCloud", new NetworkCredential("coach@example.org", "secret"));
                try
                {
                    Assert.True(ThunderCloudAPIService.Login(null));

                    Assert.Equal("3", ThunderCloudAPIService.GetPlayData("41")["down"]);
                    Assert.Null(ThunderCloudAPIService.GetPlayData("42"));
                    Assert.Equal("Week 1", ThunderCloudAPIService.GetGamePlanFolders(side).GameplanSummaries[0].Name);
                    // The angle name "Sideline" must come back as the id "a7" posted to
                    // lookups/angles.
                    Assert.Contains("playIds=41&angleIds=a7", ThunderCloudApplicationService.ThunderCommand(new ThunderPlayerSettings(), new[] { "41" }, new[] { "Sideline" }));
                    Assert.Equal("Week 1", ThunderCloudAPIService.GetHubSSO("Week 1").Name);
                }
                finally
                {
                    CredentialManager.RemoveCredentials("JALRITEC.ThunderCloud");
                }
            }
        }
    }
}
