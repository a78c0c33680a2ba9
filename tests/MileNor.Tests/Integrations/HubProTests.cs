/*
 * Tests the Hub Pro builders. HubProBatchBuilder turns a list of play and image rows into JSON
 * manifest text and a voltron import link for a given manifest path. HubProUrlBuilder spreads
 * image file paths over several import links, each under a length cap. The first test traces a
 * mixed row list into its grouped steps. The second checks that each refused input gives false,
 * null outputs and a failure text naming the reason. The third checks that splitting keeps every
 * file, in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using MileNor.Integrations.Core.Services;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// Catapult's "send to Hub Pro": the playbook rows become a manifest file and a voltron link.
    /// </summary>
    public class HubProTests
    {
        /// <summary>
        /// Only used to build absolute paths; none of these tests creates the folder.
        /// </summary>
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "hubpro");
        /// <summary>
        /// A fresh GUID in hyphenated "D" form each run, the form a list id must take; "list-7" is
        /// refused further down.
        /// </summary>
        static readonly string ListId = Guid.NewGuid().ToString("D");

        [Fact]
        public void ManifestKeepsRowOrderAndGroupsConsecutivePlays()
        {
            // Worked grouping: p1 and p2 start a run of plays. The blank " " play is skipped
            // without ending the run, so p3 joins it. The image ends the run and becomes its own
            // step, and p4 and p5 form the third step.
            var rows = new List<HubProRow>
            {
                HubProRow.Play("p1"), HubProRow.Play("p2"), HubProRow.Play(" "), HubProRow.Play("p3"),
                HubProRow.Image(Path.Combine(Folder, "diagram 1.png")),
                HubProRow.Play("p4"), HubProRow.Play("p5"),
            };
            string manifestPath = Path.Combine(Folder, "manifest.json");

            // The source argument is only whitespace, yet the manifest's source reads "MileNor",
            // so a blank source falls back to that name. failure doubles as the assertion message,
            // so a false result shows why.
            Assert.True(HubProBatchBuilder.TryBuildManifestFile(HubProTarget.ExistingList(ListId), rows, "  ", manifestPath,
                out string json, out string url, out string failure), failure);

            var manifest = JsonDocument.Parse(json).RootElement;
            Assert.Equal(ListId, manifest.GetProperty("list").GetString());
            Assert.Equal("MileNor", manifest.GetProperty("source").GetString());
            Assert.True(manifest.GetProperty("deleteWhenRead").GetBoolean());
            var steps = manifest.GetProperty("steps").EnumerateArray().ToList();
            Assert.Equal(3, steps.Count);
            Assert.Equal(new[] { "p1", "p2", "p3" }, steps[0].GetProperty("plays").EnumerateArray().Select(p => p.GetString()));
            Assert.Equal(Path.Combine(Folder, "diagram 1.png"), steps[1].GetProperty("image").GetString());
            Assert.Equal(new[] { "p4", "p5" }, steps[2].GetProperty("plays").EnumerateArray().Select(p => p.GetString()));
            // The whole manifest path is escaped with Uri.EscapeDataString, so its spaces and
            // backslashes stay inside the manifest parameter.
            Assert.Equal("voltron://import/batch?manifest=" + Uri.EscapeDataString(manifestPath) + "&source=MileNor", url);
        }

        [Fact]
        public void ManifestRefusesWhatHubProCannotTake()
        {
            var image = HubProRow.Image(Path.Combine(Folder, "d.png"));
            string manifestPath = Path.Combine(Folder, "m.json");

            // Diagrams cannot go on a temporary list.
            Assert.False(HubProBatchBuilder.TryBuildManifestFile(HubProTarget.NewTemporaryList("Today"),
                new[] { HubProRow.Play("p1"), image }, null, manifestPath, out var json, out var url, out var failure));
            // A refusal sets both json and url to null rather than returning part of a result.
            Assert.Null(json);
            Assert.Null(url);
            Assert.Contains("temporary list", failure);

            // Files on a network share or given by a relative path are refused, not dropped.
            Assert.False(HubProBatchBuilder.TryBuildManifestFile(HubProTarget.ExistingList(ListId),
                new[] { HubProRow.Image(@"\\server\share\d.png") }, null, manifestPath, out json, out url, out failure));
            Assert.Contains("network share", failure);
            Assert.False(HubProBatchBuilder.TryBuildManifestFile(HubProTarget.ExistingList(ListId),
                new[] { HubProRow.Image("d.png") }, null, manifestPath, out json, out url, out failure));
            Assert.Contains("full path", failure);

            // A list id must be a hyphenated GUID.
            Assert.False(HubProBatchBuilder.TryBuildManifestFile(HubProTarget.ExistingList("list-7"),
                new[] { HubProRow.Play("p1") }, null, manifestPath, out json, out url, out failure));
            Assert.Contains("list id", failure);
        }

        [Fact]
        public void ImageImportsSplitIntoRequestsUnderTheLengthCap()
        {
            // Each name is 180 'x' characters plus an index, so 60 long escaped file parameters
            // cannot fit in one link and the builder must split them.
            var files = Enumerable.Range(1, 60).Select(i => Path.Combine(Folder, new string('x', 180) + i + ".png")).ToList();

            Assert.True(HubProUrlBuilder.TryBuildImageImports(ListId, files, "Team", out var urls, out var failure), failure);

            Assert.True(urls.Count > 1);
            // The cap is strict: every link must be shorter than MaxUrlLength, not equal to it.
            Assert.All(urls, u => Assert.True(u.Length < HubProUrlBuilder.MaxUrlLength));
            Assert.All(urls, u => Assert.StartsWith("voltron://import/image?list=" + ListId + "&file=", u));
            Assert.All(urls, u => Assert.EndsWith("&source=Team", u));
            // Takes every file= parameter from every link in order and unescapes it, with
            // Substring(5) dropping "file=". Equality with files shows that no path was lost,
            // repeated or reordered across links.
            var sent = urls.SelectMany(u => u.Split('&').Where(p => p.StartsWith("file=")))
                           .Select(p => Uri.UnescapeDataString(p.Substring(5))).ToList();
            Assert.Equal(files, sent);
        }
    }
}
