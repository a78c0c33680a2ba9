/*
 * Sorts archived content into a fixed set of named buckets and maps each bucket to a display label
 * and a default import subfolder. Normalize runs first in every lookup, so null, empty or
 * unrecognized category strings all end up in the Other bucket. CategoriesIn and
 * BuildDefaultTargets build on these lookups to list the buckets in a manifest and to work out the
 * folder each one imports into.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Playbook.Archive
{
    // Display/grouping buckets for archived content.
    internal static class ArchiveContentCategories
    {
        public const string PlaybookFolders = "PlaybookFolders";
        public const string Other = "Other";

        /// <summary>
        /// Serves as both the set of known categories and their display order, so a category
        /// missing here is treated as Other everywhere.
        /// </summary>
        private static readonly string[] _ordered = new string[]
        {
            "Library", "Templates", "ExcelTemplates", "ShapeLibrary", "DrawingLibrary",
            "WalkThroughLibrary", "Backgrounds", PlaybookFolders, Other
        };

        public static string DisplayName(string category)
        {
            // Normalizing first sends unknown names to the default branch, which also covers Other
            // itself.
            switch (Normalize(category))
            {
                case "Library": return "Play Libraries";
                case "Templates": return "Templates";
                case "ExcelTemplates": return "Excel Templates";
                case "ShapeLibrary": return "Shape Libraries";
                case "DrawingLibrary": return "Drawing Libraries";
                case "WalkThroughLibrary": return "Walkthrough Libraries";
                case "Backgrounds": return "Field Backgrounds";
                case PlaybookFolders: return "Playbook Folders";
                default: return "Other Files";
            }
        }

        public static string DefaultSubfolder(string category)
        {
            switch (Normalize(category))
            {
                case "Library": return "Play Library";
                case "Templates": return "Templates";
                // Excel templates share the play library folder rather than having a folder of
                // their own.
                case "ExcelTemplates": return "Play Library";
                case "ShapeLibrary": return "Play Editor Libraries\\Shapes";
                case "DrawingLibrary": return "Play Editor Libraries\\Drawings";
                case "WalkThroughLibrary": return "Play Editor Libraries\\Walkthroughs";
                case "Backgrounds": return "Field Backgrounds";
                case PlaybookFolders: return "Playbooks";
                // The empty result tells BuildDefaultTargets to use the root folder itself.
                default: return string.Empty; // import root
            }
        }

        public static string Normalize(string category)
        {
            // The match is exact and case-sensitive, so "library" becomes Other.
            return string.IsNullOrEmpty(category) || !_ordered.Contains(category)
                ? Other
                : category;
        }

        // Ordered, distinct categories present in the manifest's content roots (display order).
        public static List<string> CategoriesIn(SettingsArchiveManifest manifest)
        {
            // A null manifest or null ContentRoots gives an empty set; the set also removes
            // duplicate buckets.
            var present = new HashSet<string>(
                (manifest?.ContentRoots ?? new List<ContentRootEntry>())
                    .Select(r => Normalize(r.Category)));
            // Walking _ordered rather than the set keeps the result in display order.
            return _ordered.Where(present.Contains).ToList();
        }

        // Default target folder per category: the main folder's known subfolder for the bucket,
        // else the main folder itself
        public static Dictionary<string, string> BuildDefaultTargets(string root, IEnumerable<string> categories)
        {
            var map = new Dictionary<string, string>();
            foreach (var category in categories ?? Enumerable.Empty<string>())
            {
                var normalized = Normalize(category);
                var sub = DefaultSubfolder(normalized);
                // Duplicate or unknown inputs collapse onto one key; for example, "ShapeLibrary"
                // maps to root joined with Play Editor Libraries\Shapes, and "xyz" maps Other to
                // root.
                map[normalized] = string.IsNullOrEmpty(sub) ? root : System.IO.Path.Combine(root, sub);
            }
            return map;
        }
    }
}
