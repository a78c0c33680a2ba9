/*
 * Turns folder rules into a tree of GeneratedFolder objects. Generate builds a root with one
 * folder per enabled rule, and GenerateRuleFolder splits that rule's plays into playlists by game,
 * down and distance, field position, column value, filter or a hand-made layout. SortRule and
 * SortGroup rules leave a single playlist, which ExpandSortRuleFolders and ExpandSortRuleGroups
 * later split into per-value playlists or group headings using the column set's sort rules. Tree
 * and rules are matched by FolderRuleId and SortRuleId, so renaming by ApplySortPrefix does not
 * break the matching.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using MileNor.Core.Controls;
using MileNor.Core.Indexing;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Helpers;
using MileNor.Playbook.Core.Models;

namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    /// <summary>
    /// Builds a cutup definition's folder tree from its rules: one folder per enabled rule, in
    /// order, holding playlists of the plays that the rule puts there.
    /// </summary>
    public static class CutupGeneratorEngine
    {
        /// <summary>
        /// The field key that holds each play's game; plays without it group together under an
        /// empty key.
        /// </summary>
        private const string GameSourceKey = "jalritec.cutup.gamesource";

        /// <summary>
        /// Rules are taken in the given order; disabled rules, and rules whose folder comes back
        /// null, leave no folder.
        /// </summary>
        public static GeneratedFolder Generate(IEnumerable<FolderRule> rules, List<Play> plays, JALRITECColumnSet columnSet)
        {
            var root = new GeneratedFolder { Name = "Cutups" };
            foreach (var rule in rules.Where(r => r.Enabled))
            {
                var folder = GenerateRuleFolder(rule, plays, columnSet);
                if (folder != null)
                    root.Children.Add(folder);
            }
            return root;
        }

        /// <summary>
        /// The folder of one rule, named after the rule; null for a rule whose config is missing.
        /// </summary>
        public static GeneratedFolder GenerateRuleFolder(FolderRule rule, List<Play> plays, JALRITECColumnSet columnSet)
        {
            // A rule's filter rule narrows the plays before the rule splits them.
            var filterRule = columnSet?.Rules?.FirstOrDefault(r => r.Id == rule.FilterRuleId && r.FilterConfig != null);
            // Only the first rule with a matching Id and a filter config applies; with none, all
            // plays pass on.
            if (filterRule != null)
                plays = FilterPlays(plays, filterRule.FilterConfig.FilterString, columnSet);

            var folder = new GeneratedFolder { Name = rule.Name, FolderRuleId = rule.Id };
            switch (rule.Type)
            {
                case FolderRuleType.Games:
                    // Games keep the order in which they first appear among the plays.
                    var games = plays.GroupBy(p => Value(p, GameSourceKey)).ToList();
                    foreach (var game in games)
                        folder.Children.Add(Playlist(rule, game.Key, game.ToList(), "Game", game.Key));
                    if (rule.GamesConfig?.IncludeAllGames == true)
                    {
                        // Holds every play that reached this rule, after its filter.
                        var all = Playlist(rule, "All Games", plays, "Game", "All Games");
                        if (rule.GamesConfig.AllGamesPosition == AllGamesPosition.Before)
                            folder.Children.Insert(0, all);
                        else
                            folder.Children.Add(all);
                    }
                    break;
                case FolderRuleType.DownDistance:
                    // A rule without the config its type needs gives null, and Generate drops it.
                    if (rule.DownDistanceConfig == null) return null;
                    // Each range string gives one playlist named after it; a play can land in
                    // several ranges or in none.
                    foreach (var range in rule.DownDistanceConfig.Ranges)
                        folder.Children.Add(Playlist(rule, range, plays.Where(p => InDownDistance(p, range)).ToList(), "DownDistance", range));
                    break;
                case FolderRuleType.FieldPosition:
                    if (rule.FieldPositionConfig == null) return null;
                    foreach (var range in rule.FieldPositionConfig.Ranges)
                        folder.Children.Add(Playlist(rule, range, plays.Where(p => InRange(Number(p, "yard_line"), range)).ToList(), "FieldPosition", range));
                    break;
                case FolderRuleType.Column:
                    var column = rule.ColumnConfig?.ColumnName;
                    if (string.IsNullOrEmpty(column)) return null;
                    // Plays with an empty value in the column get no playlist; each name is the
                    // prefix plus the value, so prefix "vs " and value "Cover 3" give "vs Cover
                    // 3".
                    foreach (var group in OrderedGroups(plays, column, rule.ColumnConfig.SortOrder))
                        folder.Children.Add(Playlist(rule, (rule.ColumnConfig.Prefix ?? string.Empty) + group.Key, group.ToList(), column, group.Key));
                    break;
                case FolderRuleType.Filter:
                    if (rule.FilterConfig == null) return null;
                    var name = string.IsNullOrEmpty(rule.FilterConfig.FolderName) ? rule.Name : rule.FilterConfig.FolderName;
                    folder.Children.Add(Playlist(rule, name, FilterPlays(plays, rule.FilterConfig.FilterString, columnSet), "Filter", name));
                    break;
                case FolderRuleType.AdHoc:
                    if (rule.AdHocConfig == null) return null;
                    // The ad hoc config's folder name replaces the rule name, and its node tree
                    // becomes the children.
                    folder.Name = rule.AdHocConfig.FolderName ?? rule.Name;
                    folder.IsAdHoc = true;
                    foreach (var node in rule.AdHocConfig.Folders)
                        folder.Children.Add(AdHocFolder(rule, node));
                    break;
                case FolderRuleType.SortRule:
                case FolderRuleType.SortGroup:
                    // Split into folders or headings afterwards by ExpandSortRuleFolders and ExpandSortRuleGroups.
                    folder.Children.Add(Playlist(rule, rule.Name, plays, null, null));
                    break;
            }
            return folder;
        }

        /// <summary>
        /// Replaces the playlist of each SortRule rule folder with one playlist per value of its
        /// sort rule's first column, in that column's order.
        /// </summary>
        public static void ExpandSortRuleFolders(GeneratedFolder folder, JALRITECColumnSet columnSet)
        {
            foreach (var ruleFolder in RuleFolders(folder, columnSet, FolderRuleType.SortRule))
            {
                // Only the folder's first playlist is split; the folder then holds the copies,
                // each with the sort rule's first column as a title element.
                var playlist = ruleFolder.Children.FirstOrDefault(c => c.IsPlaylist);
                var column = SortRuleOf(playlist, columnSet)?.Columns.FirstOrDefault();
                // A playlist with no sort rule, or one whose rule has no columns, is left as it
                // is.
                if (column == null) continue;
                // The groups come from OrderedGroups, so plays with an empty value in that column
                // reach no new playlist.
                ruleFolder.Children = OrderedGroups(playlist.Plays, column.ColumnName, column.SortOrder)
                    .Select(g => CopyPlaylist(playlist, g.Key, g.ToList(), column.ColumnName, g.Key))
                    .ToList();
            }
        }

        /// <summary>
        /// Orders the playlists of each SortGroup rule folder by their sort rule, keeping the plays of
        /// one value of its first column together, and marks where each value's plays begin.
        /// </summary>
        public static void ExpandSortRuleGroups(GeneratedFolder folder, JALRITECColumnSet columnSet)
        {
            foreach (var ruleFolder in RuleFolders(folder, columnSet, FolderRuleType.SortGroup))
            {
                foreach (var playlist in ruleFolder.Children.Where(c => c.IsPlaylist))
                {
                    var rule = SortRuleOf(playlist, columnSet);
                    // The heading column is the first one marked to show a count or percentage, or
                    // else the rule's first column.
                    var column = rule?.Columns.FirstOrDefault(c => c.Count || c.Percentage) ?? rule?.Columns.FirstOrDefault();
                    if (column == null) continue;
                    // The plays are sorted by the whole rule, and GroupBy then gathers each
                    // heading value's plays together: groups come in order of their first play,
                    // and plays keep their sorted order within a group.
                    var groups = PlaylistSortHelper.SortPlaysBySortRule(playlist.Plays, rule.Id, columnSet)
                        .GroupBy(p => Value(p, column.ColumnName)).ToList();
                    // total is the playlist's size before regrouping; the same plays come back,
                    // only reordered.
                    int total = playlist.Plays.Count, index = 0;
                    playlist.Plays = groups.SelectMany(g => g).ToList();
                    // The boundaries are built anew, so a second run replaces them rather than
                    // adding to them.
                    playlist.GroupBoundaries = new List<GroupBoundary>();
                    foreach (var group in groups)
                    {
                        int count = group.Count();
                        // The percent of the playlist, rounded to one decimal: 6 of 10 gives 60,
                        // and 1 of 3 gives 33.3.
                        double percentage = total == 0 ? 0 : Math.Round(100.0 * count / total, 1);
                        var text = group.Key;
                        if (column.Count) text += $" ({count} of {total})";
                        // With both flags set, a heading reads like "Shotgun (6 of 10) 60%"; the
                        // number is written with a point in any culture.
                        if (column.Percentage) text += $" {percentage.ToString(CultureInfo.InvariantCulture)}%";
                        // With groups of 6 and 4, the boundaries go before indexes 0 and 6.
                        var boundary = new GroupBoundary { InsertBeforeIndex = index, GroupText = text, Count = count, ParentCount = total, Percentage = percentage };
                        boundary.TitleElements[column.ColumnName] = group.Key;
                        playlist.GroupBoundaries.Add(boundary);
                        index += count;
                    }
                }
            }
        }

        /// <summary>
        /// Numbers every folder and playlist within its parent: "01 Offense", "02 Defense".
        /// </summary>
        public static void ApplySortPrefix(GeneratedFolder folder)
        {
            // Prefixes have two digits from 01 to 99, then 100 and up; the walk is depth first,
            // and a second call adds a second prefix.
            for (int i = 0; i < folder.Children.Count; i++)
            {
                folder.Children[i].Name = $"{i + 1:00} {folder.Children[i].Name}";
                ApplySortPrefix(folder.Children[i]);
            }
        }

        /// <summary>
        /// Gives a loaded hierarchy back its plays and what is not saved with it: each rule's title
        /// page settings and the group headings of its sort groups.
        /// </summary>
        public static void RehydrateHierarchy(GeneratedFolder hierarchy, IEnumerable<FolderRule> rules, JALRITECColumnSet columnSet)
        {
            hierarchy.Hydrate();
            foreach (var ruleFolder in hierarchy.Children)
            {
                // A rule folder without a matching rule keeps its loaded title page settings.
                var rule = rules.FirstOrDefault(r => r.Id == ruleFolder.FolderRuleId);
                if (rule != null)
                    SetTitlePage(ruleFolder, rule);
            }
            // Headings are worked out again from the current plays and sort rules.
            ExpandSortRuleGroups(hierarchy, columnSet);
        }

        /// <summary>
        /// Sets the rule's settings on the folder and on every folder and playlist under it,
        /// overwriting what was there.
        /// </summary>
        private static void SetTitlePage(GeneratedFolder folder, FolderRule rule)
        {
            folder.GenerateTitlePage = rule.GenerateTitlePage;
            folder.TitlePageConfig = rule.TitlePageConfig;
            foreach (var child in folder.Children)
                SetTitlePage(child, rule);
        }

        /// <summary>
        /// A folder with no FolderRuleId, such as the root, stands for its direct children, while a
        /// rule folder stands for itself. Only folders whose rule in the column set has the given
        /// type are kept.
        /// </summary>
        private static IEnumerable<GeneratedFolder> RuleFolders(GeneratedFolder folder, JALRITECColumnSet columnSet, FolderRuleType type)
        {
            var candidates = string.IsNullOrEmpty(folder.FolderRuleId) ? folder.Children : new List<GeneratedFolder> { folder };
            return candidates.Where(f => columnSet?.Rules?.Any(r => r.Id == f.FolderRuleId && r.Type == type) == true).ToList();
        }

        /// <summary>
        /// Gives null for no playlist, an unknown SortRuleId or a rule with no columns, so callers
        /// can use Columns and Id without further checks.
        /// </summary>
        private static SortRule SortRuleOf(GeneratedFolder playlist, JALRITECColumnSet columnSet)
        {
            if (playlist == null) return null;
            var rule = columnSet?.SortRules?.FirstOrDefault(r => r.Id == playlist.SortRuleId);
            return rule?.Columns == null || rule.Columns.Count == 0 ? null : rule;
        }

        /// <summary>
        /// Every playlist of a rule carries the rule's sort rule and title page settings; title
        /// element keys ignore case, and a null key adds no element.
        /// </summary>
        private static GeneratedFolder Playlist(FolderRule rule, string name, List<Play> plays, string elementKey, string elementValue)
        {
            var playlist = new GeneratedFolder
            {
                Name = name,
                IsPlaylist = true,
                Plays = plays,
                PlayCount = plays.Count,
                SortRuleId = rule.SortRuleId,
                GenerateTitlePage = rule.GenerateTitlePage,
                TitlePageConfig = rule.TitlePageConfig,
                TitleElements = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            };
            if (elementKey != null)
                playlist.TitleElements[elementKey] = elementValue;
            return playlist;
        }

        /// <summary>
        /// Works like Playlist, but the settings and title elements come from an existing playlist,
        /// with the new key and value added.
        /// </summary>
        private static GeneratedFolder CopyPlaylist(GeneratedFolder source, string name, List<Play> plays, string elementKey, string elementValue)
        {
            var playlist = new GeneratedFolder
            {
                Name = name, IsPlaylist = true, Plays = plays, PlayCount = plays.Count, SortRuleId = source.SortRuleId,
                GenerateTitlePage = source.GenerateTitlePage, TitlePageConfig = source.TitlePageConfig,
                TitleElements = new Dictionary<string, string>(source.TitleElements, StringComparer.OrdinalIgnoreCase)
            };
            playlist.TitleElements[elementKey] = elementValue;
            return playlist;
        }

        private static GeneratedFolder AdHocFolder(FolderRule rule, AdHocFolderNode node)
        {
            // A node without children is a playlist that the user fills by hand.
            if (node.Children == null || node.Children.Count == 0)
                return Playlist(rule, node.Name, new List<Play>(), null, null);
            // Inner folders carry no FolderRuleId.
            var folder = new GeneratedFolder { Name = node.Name, IsAdHoc = true };
            foreach (var child in node.Children)
                folder.Children.Add(AdHocFolder(rule, child));
            return folder;
        }

        /// <summary>
        /// Groups the plays by trimmed value, drops the empty-value group and orders the rest;
        /// Ascending falls to the default case. Frequency orders break ties by value, so two values
        /// with 5 plays each come A before B.
        /// </summary>
        private static IEnumerable<IGrouping<string, Play>> OrderedGroups(List<Play> plays, string column, ColumnRuleSortOrder order)
        {
            var groups = plays.GroupBy(p => Value(p, column)).Where(g => g.Key.Length > 0);
            switch (order)
            {
                case ColumnRuleSortOrder.Descending: return groups.OrderByDescending(g => g.Key, Comparer<string>.Create(CompareValues));
                case ColumnRuleSortOrder.MostFrequent: return groups.OrderByDescending(g => g.Count()).ThenBy(g => g.Key, Comparer<string>.Create(CompareValues));
                case ColumnRuleSortOrder.LeastFrequent: return groups.OrderBy(g => g.Count()).ThenBy(g => g.Key, Comparer<string>.Create(CompareValues));
                default: return groups.OrderBy(g => g.Key, Comparer<string>.Create(CompareValues));
            }
        }

        /// <summary>
        /// Compares as numbers when both values parse in the invariant culture, so "9" comes before
        /// "10"; otherwise it compares as text ignoring case, so "10" comes before "A".
        /// </summary>
        private static int CompareValues(string x, string y)
        {
            if (double.TryParse(x, NumberStyles.Any, CultureInfo.InvariantCulture, out var a) && double.TryParse(y, NumberStyles.Any, CultureInfo.InvariantCulture, out var b))
                return a.CompareTo(b);
            return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
        }

        private static string Value(Play play, string key)
        {
            // Missing fields, null values and a null field map all read as empty; values are
            // trimmed.
            return play.PlayFieldValues != null && play.PlayFieldValues.TryGetValue(key, out var value) ? value?.Trim() ?? string.Empty : string.Empty;
        }

        /// <summary>A play field read under its canonical name (down, distance, yard_line), as a number.</summary>
        private static double? Number(Play play, string canonicalName)
        {
            // Takes the first signed number in the text, so "3rd" reads 3 and "-12" reads -12;
            // text with no digits gives null.
            var fields = PlayDataFieldNormalizer.Normalize(play.PlayFieldValues);
            return fields.TryGetValue(canonicalName, out var text)
                && double.TryParse(Regex.Match(text, @"-?\d+(\.\d+)?").Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var number)
                ? number : (double?)null;
        }

        /// <summary>
        /// A down and distance range: the down (1st..4th or 1..4), then after "&amp;" the distance range,
        /// as "3rd &amp; 4-6", "3rd &amp; 7+" or "1st" (any distance).
        /// </summary>
        private static bool InDownDistance(Play play, string range)
        {
            // For "3rd & 4-6", the down is the first digit before '&', here 3, and must equal the
            // play's down; " 4-6" is then checked against the distance.
            var parts = range.Split('&');
            var down = Regex.Match(parts[0], @"\d").Value;
            // A down part with no digit matches every down; a play with no readable down fails
            // whenever a down is given.
            if (down.Length > 0 && Number(play, "down") != double.Parse(down, CultureInfo.InvariantCulture))
                return false;
            // Without '&' the distance is not checked.
            return parts.Length < 2 || InRange(Number(play, "distance"), parts[1]);
        }

        /// <summary>A number range as "4-6", "7+", "-10--1" or a single number.</summary>
        private static bool InRange(double? value, string range)
        {
            // Group 1 is the low end, group 2 a trailing plus and group 3 the high end; spaces
            // around the parts are allowed.
            var match = Regex.Match(range, @"^\s*(-?\d+(?:\.\d+)?)\s*(?:(\+)|-\s*(-?\d+(?:\.\d+)?))?\s*$");
            // A missing value, or a range that does not parse, matches nothing.
            if (value == null || !match.Success) return false;
            var low = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            if (match.Groups[2].Success) return value >= low;
            // A single number is both ends, so "5" matches only 5; both ends are inclusive, so
            // "4-6" takes 4 and 6.
            var high = match.Groups[3].Success ? double.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture) : low;
            return value >= low && value <= high;
        }

        /// <summary>
        /// The plays that pass a filter string in the grid's own filter syntax; all of them when
        /// there is no filter string or column set.
        /// </summary>
        private static List<Play> FilterPlays(List<Play> plays, string filterString, JALRITECColumnSet columnSet)
        {
            if (string.IsNullOrEmpty(filterString) || columnSet == null) return plays;
            using (var grid = new FrequencyGridControl())
            {
                grid.Visible = false;
                // A control not placed on a form gets no BindingContext from a parent, so one is
                // set here for SetData to bind through.
                grid.BindingContext = new BindingContext();
                grid.ApplyColumnSet(columnSet, null);
                // The plays become a table of the column set's columns, and the filter string is
                // then set on the grid's main view.
                grid.SetData(Play.ToDataTable(plays, columnSet, null));
                ((ColumnView)grid.MainView).ActiveFilterString = filterString;
                // Plays are read back from the grid's rows once the filter is set, and the grid is
                // disposed on leaving.
                return Play.ToPlays(grid.GetAllRows()).ToList();
            }
        }
    }
}
