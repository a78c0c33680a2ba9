using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using MileNor.Integrations.Core.Models.Catapult;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// Builds the import address for one run of the play book, or for a range of it.
    ///
    /// A run built up out of several playlists and media files is sent to Hub Pro as a batch
    /// manifest, either encoded into the address or written to a file the address points at.
    /// </summary>
    public static class HubProBatchBuilder
    {
        /// <summary>The address every batch import starts with.</summary>
        public const string BatchImportPrefix = "voltron://import/batch";

        /// <summary>The most steps Hub Pro will do from one import.</summary>
        public const int MaxSteps = 2000;

        /// <summary>The largest manifest Hub Pro is allowed to read off disk.</summary>
        public const int MaxManifestFileBytes = 4 * 1024 * 1024;

        /// <summary>
        /// The most plays put on one step.
        /// </summary>
        public const int MaxPlaysPerStep = 100;

        /// <summary>
        /// The manifest for a run sent through a file: its contents, and the address pointing at
        /// the file it is to be written to.
        /// </summary>
        public static bool TryBuildManifestFile(
            HubProTarget target,
            IReadOnlyList<HubProRow> rows,
            string source,
            string manifestPath,
            out string manifestJson,
            out string url,
            out string failureReason)
        {
            manifestJson = null;
            url = null;
            failureReason = null;

            // IsValid fills failureReason itself. A null target returns false with no reason set.
            if (target == null || !target.IsValid(out failureReason))
            {
                return false;
            }

            if (rows == null || rows.Count == 0)
            {
                failureReason = "There is nothing to send.";
                return false;
            }

            if (!HubProUrlBuilder.IsSendablePath(manifestPath, out string pathProblem))
            {
                failureReason = pathProblem;
                return false;
            }

            // ToSteps sets failureReason whenever it returns null.
            var steps = ToSteps(rows, out failureReason);

            if (steps == null)
            {
                return false;
            }

            // Any media step fails the whole run for a temporary list, so nothing is partly sent.
            if (target.IsTemporaryList && steps.Any(s => s.IsMedia))
            {
                failureReason = "A temporary list takes plays only. Hub Pro will not put diagrams on "
                                + "one, so choose or create a saved list instead.";
                return false;
            }

            // Exactly MaxSteps (2000) steps still pass, and 2001 fail.
            if (steps.Count > MaxSteps)
            {
                failureReason =
                    $"This playbook makes {steps.Count} rows, and Hub Pro takes at most {MaxSteps} " +
                    "in one import. Send part of the playbook using the range option.";
                return false;
            }

            // The whole run travels in one manifest, so it is built as the first step.
            HubProManifest manifest = target.ToManifest(true);
            // A blank source becomes "MileNor"; anything else is trimmed and cut to 40
            // characters.
            manifest.Source = NormalizeSource(source);

            // The file is one written for this one import and nothing else will read.
            manifest.DeleteWhenRead = true;
            manifest.Steps = steps;

            manifestJson = JsonSerializer.Serialize(manifest, SerializerOptions);

            // The limit is in UTF-8 bytes, not characters: 4 * 1024 * 1024 = 4,194,304 bytes, and
            // non-ASCII names take more than one byte each.
            if (Encoding.UTF8.GetByteCount(manifestJson) > MaxManifestFileBytes)
            {
                // Hub Pro refuses a manifest this big.
                manifestJson = null;
                failureReason =
                    "This playbook is too large for Hub Pro to import in one go. Send part of the "
                    + "playbook using the range option.";
                return false;
            }

            // The address is built only after every check passes, so on failure both url and
            // manifestJson are null.
            url = ToManifestFileUrl(manifestPath, source);
            return true;
        }

        /// <summary>
        /// The import address that points at a manifest file, with the source it comes from.
        /// </summary>
        public static string ToManifestFileUrl(string manifestPath, string source)
        {
            return BatchImportPrefix + "?manifest=" + HubProUrlBuilder.Escape(manifestPath)
                   + "&source=" + HubProUrlBuilder.Escape(NormalizeSource(source));
        }

        private const string SourceName = "MileNor";

        /// <summary>
        /// As many import addresses as the run needs, in order.
        ///
        /// A request is only so long, and Hub Pro takes at most 2000 steps from a single import,
        /// so a long run is split across several addresses. Every address carries the source.
        /// </summary>
        public static bool TryBuildBatches(
            HubProTarget target,
            IReadOnlyList<HubProRow> rows,
            string source,
            out IReadOnlyList<string> urls,
            out string failureReason)
        {
            urls = null;
            failureReason = null;

            if (target == null || !target.IsValid(out failureReason))
            {
                return false;
            }

            if (rows == null || rows.Count == 0)
            {
                failureReason = "There is nothing to send.";
                return false;
            }

            var steps = ToSteps(rows, out failureReason);

            if (steps == null)
            {
                return false;
            }

            if (target.IsTemporaryList && steps.Any(s => s.IsMedia))
            {
                failureReason = "A temporary list takes plays only. Hub Pro will not put diagrams on "
                                + "one, so choose or create a saved list instead.";
                return false;
            }

            var result = new List<string>();
            var remaining = new List<HubProStep>(steps);

            // Steps are taken from the front, so the addresses keep playbook order. Only the first
            // is built with ToManifest(true).
            while (remaining.Count > 0)
            {
                if (!TryBuildOne(target, remaining, source, result.Count == 0,
                                 out string url, out int taken, out failureReason))
                {
                    return false;
                }

                result.Add(url);
                remaining.RemoveRange(0, taken);

                // Checked only after the first address is built, so a list-creating target that
                // fits in one address still succeeds. On any failure urls stays null, even when
                // earlier addresses were already built.
                if (remaining.Count > 0 && target.CreatesList)
                {
                    // Every request after the first would start a list of its own in Hub Pro.
                    failureReason =
                        $"This playbook needs {result.Count + 1} requests to send, and each one would " +
                        "create its own list in Hub Pro. Send it to a list that already exists, or " +
                        "send fewer plays at a time.";
                    return false;
                }
            }

            urls = result;
            return true;
        }

        /// <summary>
        /// One request: as many of the first steps as still fit in a single address.
        ///
        /// The first request is the one that names the target; the rest each carry the same target
        /// and go on adding to it.
        /// </summary>
        private static bool TryBuildOne(
            HubProTarget target,
            IReadOnlyList<HubProStep> steps,
            string source,
            bool isFirstChunk,
            out string url,
            out int stepsTaken,
            out string failureReason)
        {
            url = null;
            stepsTaken = 0;
            failureReason = null;

            // Starts from as many steps as allowed and drops one at a time until the address fits.
            // Each try serializes and encodes again, so a long run may be encoded many times
            // before one fits.
            int count = Math.Min(steps.Count, MaxSteps);

            while (count > 0)
            {
                HubProManifest manifest = target.ToManifest(isFirstChunk);
                manifest.Source = NormalizeSource(source);
                manifest.Steps = steps.Take(count).ToList();

                string chunk = ToUrl(manifest);

                // An address of 7999 characters is accepted; one of 8000 is not.
                if (chunk.Length < 8000)
                {
                    url = chunk;
                    stepsTaken = count;
                    return true;
                }

                // When even one step does not fit, count reaches zero and the run fails.
                count--;
            }

            failureReason = "The first step is too large to fit in a single request. Move the export to "
                            + "a shorter folder and try again.";
            return false;
        }

        private static readonly JsonSerializerOptions SerializerOptions = new JsonSerializerOptions
        {
            // No indentation keeps the encoded manifest as short as it can be.
            WriteIndented = false
        };

        /// <summary>
        /// The whole manifest, URL-safe base64 encoded for a link.
        /// </summary>
        public static string ToUrl(HubProManifest manifest)
        {
            string json = JsonSerializer.Serialize(manifest, SerializerOptions);
            // The JSON is turned into UTF-8 bytes first, so non-ASCII text is encoded byte for
            // byte.
            string encoded = ToBase64Url(Encoding.UTF8.GetBytes(json));

            return BatchImportPrefix + "?m=" + encoded;
        }

        public static string ToBase64Url(byte[] bytes)
        {
            // '+' and '/' become '-' and '_', and the '=' padding is dropped, so the value needs
            // no further escaping in a query. Five bytes give eight characters with one '=' in
            // standard base64, and seven characters here.
            return Convert.ToBase64String(bytes)
                .Replace('+', '-')
                .Replace('/', '_')
                .TrimEnd('=');
        }

        /// <summary>
        /// The inverse of <see cref="ToBase64Url"/>. Accepts standard base64 too.
        /// </summary>
        public static byte[] FromBase64Url(string value)
        {
            // Standard base64 passes through unchanged, since it has no '-' or '_'. A null value
            // throws here.
            string normal = value.Replace('-', '+').Replace('_', '/');

            // Restore the padding that base64 needs.
            switch (normal.Length % 4)
            {
                case 2: normal += "=="; break;
                case 3: normal += "="; break;
            }

            // A length of 1 mod 4 is never produced by ToBase64Url and gets no padding, so
            // Convert.FromBase64String throws FormatException for it.
            return Convert.FromBase64String(normal);
        }

        /// <summary>
        /// One step per row, taken in order -- which is what the playbook reads as.
        ///
        /// Consecutive plays are held back and put on a single step together, and the step is cut
        /// whenever a non-play comes between them, or when it holds <see cref="MaxPlaysPerStep"/> plays.
        /// So "three plays then a diagram then two plays" is still imported in that order.
        /// </summary>
        public static List<HubProStep> ToSteps(IReadOnlyList<HubProRow> rows, out string failureReason)
        {
            failureReason = null;

            var steps = new List<HubProStep>();
            var pending = new List<string>();

            foreach (var row in rows)
            {
                if (row.IsPlay)
                {
                    // A play row without an id is skipped without ending the pending group.
                    if (string.IsNullOrWhiteSpace(row.PlayId))
                    {
                        continue;
                    }

                    pending.Add(row.PlayId);

                    // 250 consecutive plays give steps of 100, 100 and 50.
                    if (pending.Count == MaxPlaysPerStep)
                    {
                        steps.Add(HubProStep.ForPlays(pending));
                        pending.Clear();
                    }

                    continue;
                }

                // A non-play closes the open group first, so those plays keep their place before
                // it.
                if (pending.Count > 0)
                {
                    steps.Add(HubProStep.ForPlays(pending));
                    pending.Clear();
                }

                // The path is checked even when the row carries its own step, and one bad path
                // fails the whole run.
                if (!HubProUrlBuilder.IsSendablePath(row.FilePath, out string rowProblem))
                {
                    failureReason = rowProblem;
                    return null;
                }

                // A row's own step, when it has one, is used in place of a plain image step.
                steps.Add(row.Step ?? HubProStep.ForImage(row.FilePath));
            }

            if (pending.Count > 0)
            {
                steps.Add(HubProStep.ForPlays(pending));
            }

            // Rows that were all plays without ids leave no steps and count as nothing to send.
            if (steps.Count == 0)
            {
                failureReason = "There is nothing to send.";
                return null;
            }

            return steps;
        }

        private static string NormalizeSource(string source)
        {
            // Trimmed before cutting, so surrounding spaces do not use up the 40 characters.
            var value = string.IsNullOrWhiteSpace(source) ? SourceName : source.Trim();

            // The source is kept to at most 40 characters.
            return value.Length > 40 ? value.Substring(0, 40) : value;
        }
    }
}
