/*
 * Lets the user re-point paths that could not be resolved by choosing one folder. GroupStaleRoots
 * sorts unresolved paths into groups by drive or share root and narrows each group's Root to the
 * directory prefix its paths share. TryDeriveMapping turns one group and a chosen folder into a
 * single prefix-swap mapping. ApplyMapping runs that mapping over both archived settings in a
 * prepared archive. It updates the same HealResult that SettingsPathHealer fills: the healed
 * count, the unresolved list and the suggested mappings.
 */
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Archive
{
  /// <summary>One stale machine root across a prepared archive's unresolved paths, with the paths that sit under it.</summary>
  internal class StaleRootGroup
  {
    /// <summary>
    /// Starts as the group's first full path and shrinks to the common directory prefix as more
    /// paths join.
    /// </summary>
    public string Root { get; set; }
    public List<string> Paths { get; } = new List<string>();
  }

  /// <summary>
  /// Carries a moved file store into this machine's tree: unresolved paths are grouped by their
  /// stale roots, a RootPathMapping (one prefix swap) is derived from a folder the user picks, and
  /// ApplyMapping rewrites every path that the mapping makes resolvable.
  /// </summary>
  internal static class SettingsRootRelocator
  {
    /// <summary>
    /// Groups come out in first-seen order. Slashes become backslashes, and blank, relative or
    /// unparsable entries are skipped. For example, C:\Old\Lib\a.pl then C:\Old\Tpl\b.dot form one
    /// group with Root C:\Old.
    /// </summary>
    public static List<StaleRootGroup> GroupStaleRoots(IEnumerable<string> unresolvedPaths)
    {
      Dictionary<string, StaleRootGroup> byRoot = new Dictionary<string, StaleRootGroup>(StringComparer.OrdinalIgnoreCase);
      List<StaleRootGroup> ordered = new List<StaleRootGroup>();
      foreach (string raw in unresolvedPaths ?? Enumerable.Empty<string>())
      {
        if (string.IsNullOrWhiteSpace(raw)) continue;
        string path = raw.Replace('/', '\\').Trim();
        string root;
        try
        {
          if (!Path.IsPathRooted(path)) continue;
          root = Path.GetPathRoot(path);
        }
        catch { continue; }
        if (string.IsNullOrEmpty(root)) continue;

        if (!byRoot.TryGetValue(root, out StaleRootGroup group))
        {
          // A group holding a single path keeps that whole path, file name included, as its Root.
          group = new StaleRootGroup { Root = path };
          byRoot.Add(root, group);
          ordered.Add(group);
        }
        else
        {
          group.Root = CommonDirectoryPrefix(group.Root, path);
        }
        group.Paths.Add(path);
      }
      return ordered;
    }

    /// <summary>
    /// For each path, this tries every tail after a backslash beyond the drive root, longest first,
    /// under the chosen folder, and stops at the first hit. For example, C:\Old\Store\Lib\a.pl with
    /// D:\Store first probes D:\Store\Old\Store\Lib\a.pl, then D:\Store\Store\Lib\a.pl, then
    /// D:\Store\Lib\a.pl. A hit on the last one maps C:\Old\Store → D:\Store.
    /// </summary>
    public static bool TryDeriveMapping(StaleRootGroup group, string chosenFolder, out RootPathMapping mapping)
    {
      mapping = null;
      if (group == null || string.IsNullOrWhiteSpace(chosenFolder)) return false;
      chosenFolder = chosenFolder.Replace('/', '\\').Trim().TrimEnd('\\');
      if (!Directory.Exists(chosenFolder)) return false;

      foreach (string path in group.Paths)
      {
        string root;
        try { root = Path.GetPathRoot(path); }
        catch { continue; }
        for (int i = path.IndexOf('\\', root.Length); i > 0; i = path.IndexOf('\\', i + 1))
        {
          string tail = path.Substring(i + 1);
          // A trailing backslash leaves an empty tail, so there is nothing further to probe in
          // this path.
          if (tail.Length == 0) break;
          string probe;
          try { probe = Path.Combine(chosenFolder, tail); }
          catch { break; }
          if (File.Exists(probe) || Directory.Exists(probe))
          {
            mapping = new RootPathMapping { SourceRoot = path.Substring(0, i), NewRoot = chosenFolder };
            return true;
          }
        }
      }

      // When no probe hits, the whole group root is mapped if its last folder name equals the
      // picked folder's name. For example, C:\Old\Store with D:\Store maps C:\Old\Store →
      // D:\Store.
      string sourceName = Path.GetFileName(group.Root?.TrimEnd('\\') ?? string.Empty);
      string pickedName = Path.GetFileName(chosenFolder);
      if (!string.IsNullOrEmpty(sourceName) && string.Equals(sourceName, pickedName, StringComparison.OrdinalIgnoreCase))
      {
        mapping = new RootPathMapping
        {
          SourceRoot = group.Root.TrimEnd('\\'),
          NewRoot = chosenFolder
        };
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns the number of rewritten occurrences across both settings objects. There is no cache,
    /// so a path held in two fields counts twice. The mapping is recorded as a suggestion only if
    /// something was rewritten.
    /// </summary>
    public static int ApplyMapping(SettingsArchivePrepared prepared, RootPathMapping mapping)
    {
      if (prepared == null || mapping == null) return 0;
      List<RootPathMapping> mappings = new List<RootPathMapping> { mapping };
      int healed = 0;

      void Pass(Settings settings)
      {
        if (settings == null) return;
        SettingsPathVisitor.Visit(settings, (path, kind) =>
        {
          // A candidate is used only when the mapping applies and the candidate exists as the
          // expected kind; otherwise the field keeps its value.
          if (!PathMapperHelper.TryGetMappedFilePath(path, mappings, out string candidate)) return path;
          bool exists = kind == SettingsPathKind.Folder ? Directory.Exists(candidate) : File.Exists(candidate);
          if (!exists) return path;
          healed++;
          // Removes every case-insensitive copy of the original path from the unresolved list.
          prepared.HealResult.UnresolvedPaths.RemoveAll(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
          return candidate;
        });
      }

      Pass(prepared.ArchivedCurrent);
      Pass(prepared.ArchivedOther);

      if (healed > 0)
      {
        prepared.HealResult.HealedCount += healed;
        bool dup = prepared.HealResult.SuggestedMappings.Any(m =>
          string.Equals(m.SourceRoot, mapping.SourceRoot, StringComparison.OrdinalIgnoreCase) &&
          string.Equals(m.NewRoot, mapping.NewRoot, StringComparison.OrdinalIgnoreCase));
        if (!dup) prepared.HealResult.SuggestedMappings.Add(mapping);
      }
      return healed;
    }

    private static string CommonDirectoryPrefix(string a, string b)
    {
      // The comparison works on whole segments, so C:\Old\Store and C:\Old\Stores share only
      // C:\Old. Segments match ignoring case, and the result keeps the casing of a.
      string[] segA = a.Split('\\');
      string[] segB = b.Split('\\');
      int shared = Math.Min(segA.Length, segB.Length);
      int common = 0;
      while (common < shared && string.Equals(segA[common], segB[common], StringComparison.OrdinalIgnoreCase)) common++;
      return string.Join("\\", segA.Take(common));
    }
  }
}
