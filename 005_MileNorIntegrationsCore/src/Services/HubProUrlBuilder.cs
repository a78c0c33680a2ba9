using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// Builds the voltron:// handoffs that put files into Hub Pro.
    /// </summary>
    /// <remarks>
    /// A request that would not fit under 8,000 characters carries as many files as fit, and the
    /// number included is reported back to the caller.
    /// </remarks>
    public static class HubProUrlBuilder
    {
        /// <summary>
        /// The overall ceiling on a playbook request.
        /// </summary>
        public const int MaxUrlLength = 8000;

        /// <summary>
        /// Hub Pro carries at most 40 characters of source name.
        /// </summary>
        public const int MaxSourceLength = 40;

        public const string DefaultSource = "MileNor";

        /// <summary>
        /// The handoff that brings files in as images.
        /// </summary>
        public const string ImageImportPrefix = "voltron://import/image";

        public static bool TryBuildImageImport(
            string listId,
            IReadOnlyList<string> filePaths,
            string source,
            int? insertAtRow,
            out string url,
            out int filesIncluded,
            out string failureReason)
        {
            // Image imports send no extra options, only the list, files, position and source.
            return TryBuild(ImageImportPrefix, listId, filePaths, source, null, insertAtRow, out url, out filesIncluded, out failureReason);
        }

        static bool TryBuild(
            string prefix,
            string listId,
            IReadOnlyList<string> filePaths,
            string source,
            IReadOnlyList<KeyValuePair<string, string>> options,
            int? insertAtRow,
            out string url,
            out int filesIncluded,
            out string failureReason)
        {
            url = null;
            filesIncluded = 0;
            failureReason = null;

            // Null and empty are refused before anything is built, so a success always includes at
            // least one file.
            if (filePaths == null || filePaths.Count == 0)
            {
                failureReason = "There are no files to send.";
                return false;
            }

            // A null or empty list id is allowed; the request then has no list parameter and the
            // files go first.
            if (!string.IsNullOrEmpty(listId) && !HubProListLink.IsListId(listId))
            {
                failureReason = "The coaching list id is not in the expected form.";
                return false;
            }

            if (insertAtRow.HasValue && insertAtRow.Value < 1)
            {
                failureReason = "The row to insert above must be 1 or greater.";
                return false;
            }

            // A path Hub Pro cannot use is reported for what it is rather than
            // dropped silently.
            for (int i = 0; i < filePaths.Count; i++)
            {
                string pathProblem;
                if (!IsSendablePath(filePaths[i], out pathProblem))
                {
                    failureReason = pathProblem;
                    return false;
                }
            }

            var builder = new StringBuilder(prefix);
            builder.Append('?');

            // Whether list is written decides which parameter is first and so which one drops its
            // leading '&'.
            bool appendToSelectedList = !string.IsNullOrEmpty(listId);

            if (appendToSelectedList)
            {
                AppendParameter(builder, "list", listId, first: true);
            }

            // Options go after every file; their length is reserved before files are added.
            var tail = new StringBuilder();

            if (options != null)
            {
                for (int i = 0; i < options.Count; i++)
                {
                    AppendParameter(tail, options[i].Key, options[i].Value, first: false);
                }
            }

            if (insertAtRow.HasValue)
            {
                AppendParameter(tail, "at", insertAtRow.Value.ToString(CultureInfo.InvariantCulture), first: false);
            }

            string sourceName = NormalizeSource(source);
            if (!string.IsNullOrEmpty(sourceName))
            {
                AppendParameter(tail, "source", sourceName, first: false);
            }

            // Options, position and source are written after the files but counted first, so a
            // long source or name leaves less room for paths.
            int tailReserve = tail.Length;

            // Leaving one character spare keeps the request below the length cap.
            int maxUrlLength = (MaxUrlLength - 1) - builder.Length - tailReserve;

            var files = new StringBuilder();

            for (int i = 0; i < filePaths.Count; i++)
            {
                // With no list, the first file parameter is the first in the query and has no '&'.
                bool isFirstParameter = !appendToSelectedList && files.Length == 0;

                var candidate = new StringBuilder();
                AppendParameter(candidate, "file", filePaths[i], first: isFirstParameter);

                // Stopping at the first file that does not fit keeps the order; later, shorter
                // files are not tried.
                if (files.Length + candidate.Length > maxUrlLength)
                {
                    break;
                }

                files.Append(candidate);
                filesIncluded++;
            }

            // Zero can only mean the first path alone was too long, since at least one path was
            // given.
            if (filesIncluded == 0)
            {
                failureReason = "The first file path is too long to fit in a single request. "
                              + "Move the export to a shorter folder and try again.";
                return false;
            }

            builder.Append(files);
            builder.Append(tail);

            url = builder.ToString();
            return true;
        }

        /// <summary>
        /// The deck formats Hub Pro knows how to place, named exactly as its request parameter takes them.
        /// </summary>
        public static class Formats
        {
            public const string Slideshow = "slideshow";
            public const string Slides = "slides";
            public const string Images = "images";

            public static bool IsKnown(string value)
            {
                // Exact, case-sensitive match; "Slides" is not accepted.
                return value == Slideshow || value == Slides || value == Images;
            }
        }

        public const string PowerPointImportPrefix = "voltron://import/powerpoint";

        /// <summary>
        /// Asks Hub Pro to bring PowerPoint decks in as their own steps.
        /// </summary>
        /// <remarks>
        /// <para>
        /// <paramref name="format"/>, when given, must be one of <see cref="Formats"/>.
        /// </para>
        /// <para>
        /// <paramref name="slides"/> is a 1-based, ascending selection such as 1,3,5-9. It is not
        /// sent when the format is slideshow.
        /// </para>
        /// <para>
        /// Every deck has to fit in the one request; otherwise nothing is built.
        /// </para>
        /// </remarks>
        public static bool TryBuildPowerPointImport(
            string listId,
            IReadOnlyList<string> filePaths,
            string source,
            string format,
            string slides,
            string name,
            int? insertAtRow,
            out string url,
            out string failureReason)
        {
            url = null;
            failureReason = null;

            // Empty format leaves the choice to Hub Pro and is not sent.
            if (!string.IsNullOrEmpty(format) && !Formats.IsKnown(format))
            {
                failureReason = "Format must be slideshow, slides or images.";
                return false;
            }

            if (!string.IsNullOrEmpty(slides) && !IsSlideSelection(slides))
            {
                failureReason = "Slides must look like 1,3,5-9.";
                return false;
            }

            var options = new List<KeyValuePair<string, string>>();

            if (!string.IsNullOrEmpty(format))
            {
                options.Add(new KeyValuePair<string, string>("format", format));
            }

            // Any slide selection is dropped for slideshow, even a valid one.
            if (!string.IsNullOrEmpty(slides) && format != Formats.Slideshow)
            {
                options.Add(new KeyValuePair<string, string>("slides", slides));
            }

            // A blank name is left out rather than sent empty.
            if (!string.IsNullOrWhiteSpace(name))
            {
                options.Add(new KeyValuePair<string, string>("name", name));
            }

            int filesIncluded;
            if (!TryBuild(PowerPointImportPrefix, listId, filePaths, source, options, insertAtRow,
                          out url, out filesIncluded, out failureReason))
            {
                return false;
            }

            // A deck dropped here would never play, and the user would only learn it by noticing
            // one had gone missing.
            if (filesIncluded != filePaths.Count)
            {
                url = null;
                failureReason = string.Format(CultureInfo.InvariantCulture,
                    "Only {0} of {1} decks fit in one request. ", filesIncluded, filePaths.Count)
                    + "Send them in separate requests.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports whether a path names a PowerPoint deck.
        /// </summary>
        public static bool IsPowerPointFile(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            string extension = Path.GetExtension(path);
            // Only these three extensions count; .ppsx and others do not.
            return string.Equals(extension, ".pptx", StringComparison.OrdinalIgnoreCase)
                || string.Equals(extension, ".ppt", StringComparison.OrdinalIgnoreCase)
                || string.Equals(extension, ".pptm", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reports whether a value is a slide selection such as 1,3,5-9.
        /// </summary>
        public static bool IsSlideSelection(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            string[] ranges = value.Split(',');

            for (int i = 0; i < ranges.Length; i++)
            {
                string[] parts = ranges[i].Trim().Split('-');

                // More than one dash, as in "1-2-3", or a leading dash, as in "-3", fails.
                if (parts.Length > 2 || parts[0].Trim().Length == 0)
                {
                    return false;
                }

                // Ascending order is checked only within a range: "5-9" passes, "9-5" fails, but
                // "5,3" passes.
                int previous = 0;

                for (int j = 0; j < parts.Length; j++)
                {
                    int page;
                    // int.TryParse accepts surrounding spaces, so "1, 3 - 5" passes; an empty part
                    // as in "3-" fails.
                    if (!int.TryParse(parts[j], out page) || page < 1)
                    {
                        return false;
                    }

                    if (j == 1 && page < previous)
                    {
                        return false;
                    }

                    previous = page;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one or more image requests, splitting where the selection will not fit in one.
        /// </summary>
        /// <remarks>
        /// When the selection is larger than one request allows, the requests are built in order
        /// rather than refused.
        /// </remarks>
        public static bool TryBuildImageImports(
            string listId,
            IReadOnlyList<string> filePaths,
            string source,
            out IReadOnlyList<string> urls,
            out string failureReason)
        {
            urls = null;
            failureReason = null;

            var results = new List<string>();
            // A null list becomes empty, so the loop never runs and the empty-selection error
            // below is reported.
            var remaining = new List<string>(filePaths ?? new string[0]);

            while (remaining.Count > 0)
            {
                string url;
                int filesIncluded;

                // Each pass sends as many of the remaining files as fit; when even the first
                // remaining file cannot fit, the whole call fails.
                if (!TryBuildImageImport(listId, remaining, source, null, out url, out filesIncluded, out failureReason))
                {
                    return false;
                }

                results.Add(url);
                // filesIncluded is at least 1 on success, so the loop always shrinks the list and
                // ends.
                remaining.RemoveRange(0, filesIncluded);
            }

            if (results.Count == 0)
            {
                failureReason = "There are no files to send.";
                return false;
            }

            urls = results;
            return true;
        }

        /// <summary>
        /// Checks a single path before it is sent.
        /// </summary>
        /// <remarks>
        /// Network share paths and relative paths are refused.
        /// </remarks>
        public static bool IsSendablePath(string path, out string failureReason)
        {
            failureReason = null;

            if (string.IsNullOrWhiteSpace(path))
            {
                failureReason = "One of the files has no path.";
                return false;
            }

            // Both slash styles are refused, since either starts a network share path.
            if (path.StartsWith(@"\\", StringComparison.Ordinal)
                || path.StartsWith("//", StringComparison.Ordinal))
            {
                failureReason = "Hub Pro cannot read files on a network share. Export to a local folder first.";
                return false;
            }

            bool rooted;
            try
            {
                // On .NET Framework, IsPathRooted throws for paths with invalid characters,
                // reported here as an invalid path.
                rooted = Path.IsPathRooted(path);
            }
            catch (ArgumentException)
            {
                failureReason = "One of the file paths is not valid.";
                return false;
            }

            // "\foo" is rooted without a drive and passes; "foo\bar" fails.
            if (!rooted)
            {
                failureReason = "Hub Pro needs a full path to each file.";
                return false;
            }

            return true;
        }

        // --- encoding -------------------------------------------------------

        static string NormalizeSource(string source)
        {
            string value = string.IsNullOrWhiteSpace(source) ? DefaultSource : source.Trim();

            // Example: a 50-character source is cut to its first 40 characters.
            return value.Length > MaxSourceLength ? value.Substring(0, MaxSourceLength) : value;
        }

        static void AppendParameter(StringBuilder target, string name, string value, bool first)
        {
            if (!first)
            {
                target.Append('&');
            }

            target.Append(name).Append('=').Append(Escape(value));
        }

        /// <summary>
        /// Percent-encodes a single query value as UTF-8, also encoding ! ' ( ) and *.
        /// </summary>
        public static string Escape(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // EscapeDataString leaves these five characters as they are, so they are replaced
            // afterwards.
            string encoded = Uri.EscapeDataString(value);

            return encoded
                .Replace("!", "%21")
                .Replace("'", "%27")
                .Replace("(", "%28")
                .Replace(")", "%29")
                .Replace("*", "%2A");
        }
    }
}
