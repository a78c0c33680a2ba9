using System;
using System.Globalization;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// Reads a Hub Pro coaching list id out of what a user copied.
    /// </summary>
    /// <remarks>
    /// A copied list arrives as a voltron link carrying the list id, or as the bare id itself.
    /// </remarks>
    public static class HubProListLink
    {
        /// <summary>
        /// The same scheme as HubProInstallation.Scheme, kept separately here.
        /// </summary>
        public const string Scheme = "voltron";

        /// <summary>
        /// The host of a copied coaching list link.
        /// </summary>
        public const string ListHost = "list";

        const string LinkPrefix = Scheme + "://" + ListHost + "/";

        /// <summary>
        /// Characters people leave around a pasted link that are never part of it.
        /// </summary>
        static readonly char[] Wrappers = { '"', '\'', '<', '>', '\u201C', '\u201D', '\u2018', '\u2019' };

        /// <summary>
        /// Reads a list id from a copied link, or from a bare guid.
        /// </summary>
        public static bool TryParse(string text, out string listId)
        {
            listId = null;

            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            string candidate = text.Trim().Trim(Wrappers).Trim();

            if (candidate.Length == 0)
            {
                return false;
            }

            // Pasting an id by itself is the simplest case, and the only one without the prefix.
            if (IsListId(candidate))
            {
                listId = candidate;
                return true;
            }

            if (TryParseWithUri(candidate, out listId))
            {
                return true;
            }

            // A link the Uri type rejects is scanned for its prefix instead.
            return TryParseByScan(candidate, out listId);
        }

        static bool TryParseWithUri(string candidate, out string listId)
        {
            listId = null;

            // An unusual scheme may not parse as an absolute Uri; the scan in TryParseByScan
            // covers that case.
            if (!Uri.TryCreate(candidate, UriKind.Absolute, out Uri uri))
            {
                return false;
            }

            if (!string.Equals(uri.Scheme, Scheme, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (!string.Equals(uri.Host, ListHost, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Only the first path segment is read, so extra segments after the id are ignored.
            string id = FirstSegment(uri.AbsolutePath);

            if (!IsListId(id))
            {
                return false;
            }

            listId = id;
            return true;
        }

        static bool TryParseByScan(string candidate, out string listId)
        {
            listId = null;

            // The prefix with nothing after it has no id, so it fails before scanning.
            if (candidate.Length <= LinkPrefix.Length)
            {
                return false;
            }

            if (!candidate.StartsWith(LinkPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string rest = candidate.Substring(LinkPrefix.Length);

            // The id ends at a query, fragment or further path segment, as with the Uri route.
            int stop = rest.IndexOfAny(new[] { '?', '#', '/' });
            if (stop >= 0)
            {
                rest = rest.Substring(0, stop);
            }

            if (!IsListId(rest))
            {
                return false;
            }

            listId = rest;
            return true;
        }

        static string FirstSegment(string absolutePath)
        {
            if (string.IsNullOrEmpty(absolutePath))
            {
                return string.Empty;
            }

            string trimmed = absolutePath.Trim('/');

            int slash = trimmed.IndexOf('/');

            return slash < 0 ? trimmed : trimmed.Substring(0, slash);
        }

        /// <summary>
        /// Checks a value is one Hub Pro itself would have issued.
        /// </summary>
        public static bool IsListId(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            Guid parsed;
            // Only the hyphenated 36-character form passes; braces, parentheses and plain 32
            // digits fail.
            return Guid.TryParseExact(value, "D", out parsed);
        }

        /// <summary>
        /// Builds the link for an id, for showing a user what the right thing to copy looks like.
        /// </summary>
        public static string ToLink(string listId)
        {
            if (!IsListId(listId))
            {
                throw new ArgumentException("Not a Hub Pro coaching list id.", "listId");
            }

            // The invariant culture keeps the link text independent of the machine's locale.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}", LinkPrefix, listId);
        }
    }
}
