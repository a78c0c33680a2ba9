/*
 * Rewrites rooted paths in an archived Settings object in place so that they point at locations
 * found on this machine, and records the outcome in a caller-supplied result. Heal passes
 * SettingsPathVisitor.Visit a transform that resolves each distinct path once through ResolvePath.
 * ResolvePath tries the path as it is, then the library file service, then the archived mappings.
 * Each rewrite is kept as an original/resolved pair. After the walk, those pairs go to
 * SuggestUserRootMapping, which uses TryGetUserRoots to turn rewrites that only swap the user
 * folder into suggested root mappings.
 */
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace MileNor.Playbook.Archive
{
  /// <summary>
  /// First pass over a prepared archive's settings: rewrite every rooted path
  /// to a location that exists on this machine, through the library file
  /// service or the archived path mappings, and suggest a user-profile
  /// root-swap mapping from what was healed. Anything still unresolved is
  /// reported.
  /// </summary>
  internal static class SettingsPathHealer
  {
    /// <summary>
    /// Returns without doing anything when either argument is null. A non-empty sourceUser limits
    /// suggestions to paths whose old user folder matches it. HealedCount and the two result lists
    /// are added to, not reset.
    /// </summary>
    public static void Heal(Settings archived, string sourceUser, SettingsPathHealResult result)
    {
      if (archived == null || result == null) return;
      // The lookup's return value is ignored, so fileService can stay null; ResolvePath then skips
      // the service step.
      ServiceRegistry.TryGet<ILibraryFileService>(out ILibraryFileService fileService);

      // Unresolved paths are cached as themselves too, so a path repeated across settings fields
      // is probed once and counted or reported only once.
      Dictionary<string, string> resolutionCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      // Guards against reporting the same unresolved path twice under case-insensitive comparison.
      HashSet<string> unresolvedSeen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      List<KeyValuePair<string, string>> healedPairs = new List<KeyValuePair<string, string>>();

      SettingsPathVisitor.Visit(archived, (path, kind) =>
      {
        // Relative paths, and strings that make Path.IsPathRooted throw, are returned unchanged
        // and are neither cached nor reported.
        try { if (!Path.IsPathRooted(path)) return path; }
        catch { return path; }
        if (resolutionCache.TryGetValue(path, out string cached)) return cached;

        string resolved = ResolvePath(path, kind, fileService, archived.PathMappings);
        if (resolved == null)
        {
          // Only the first sighting is added to UnresolvedPaths.
          if (unresolvedSeen.Add(path)) result.UnresolvedPaths.Add(path);
          resolutionCache[path] = path;
          return path;
        }
        // A path found as it is, or found only in different letter case, is not counted as healed
        // and produces no pair. For example, C:\Lib\a.pl resolving to c:\lib\a.pl changes nothing
        // in the result.
        if (!string.Equals(resolved, path, StringComparison.OrdinalIgnoreCase))
        {
          result.HealedCount++;
          healedPairs.Add(new KeyValuePair<string, string>(path, resolved));
        }
        resolutionCache[path] = resolved;
        return resolved;
      });

      // This runs only after the walk, so suggestions draw on every pair collected.
      SuggestUserRootMapping(healedPairs, sourceUser, result);
    }

    /// <summary>Resolution order: as-is → the library file service's TryFolderExists/TryFileExists → the archived path mappings, used only when the mapped candidate exists on disk. Returns null when nothing resolves.</summary>
    private static string ResolvePath(string path, SettingsPathKind kind, ILibraryFileService fileService, List<RootPathMapping> archivedMappings)
    {
      bool isFolder = kind == SettingsPathKind.Folder;
      // The kind chooses the existence check; a file path that names a folder is not accepted
      // here.
      if (isFolder ? Directory.Exists(path) : File.Exists(path)) return path;

      if (fileService != null)
      {
        if (isFolder)
        {
          // The service's answer is used only when the call succeeds, reports a hit and returns a
          // non-empty path. That path is not checked on disk here.
          if (fileService.TryFolderExists(path, out bool resolved, out string foundPath) && resolved && !string.IsNullOrEmpty(foundPath)) return foundPath;
        }
        else
        {
          if (fileService.TryFileExists(path, out bool resolved, out string foundPath) && resolved && !string.IsNullOrEmpty(foundPath)) return foundPath;
        }
      }

      // A mapped candidate must exist as the expected kind, otherwise the path stays unresolved.
      if (archivedMappings != null && archivedMappings.Count > 0 &&
          PathMapperHelper.TryGetMappedFilePath(path, archivedMappings, out string mapped) &&
          (isFolder ? Directory.Exists(mapped) : File.Exists(mapped))) return mapped;

      return null;
    }

    /// <summary>Adds a `<prefix><olduser>` → `<prefix><newuser>` mapping for each healed pair that differs only in the user folder under the current profile prefix, skipping duplicates.</summary>
    private static void SuggestUserRootMapping(List<KeyValuePair<string, string>> healedPairs, string sourceUser, SettingsPathHealResult result)
    {
      foreach (KeyValuePair<string, string> pair in healedPairs)
      {
        if (!TryGetUserRoots(pair.Key, pair.Value, sourceUser, out string oldRoot, out string newRoot)) continue;
        bool duplicate = false;
        // The duplicate check covers every mapping already in the result, including any that were
        // there before this call.
        foreach (RootPathMapping existing in result.SuggestedMappings)
        {
          if (string.Equals(existing.SourceRoot, oldRoot, StringComparison.OrdinalIgnoreCase) &&
              string.Equals(existing.NewRoot, newRoot, StringComparison.OrdinalIgnoreCase))
          {
            duplicate = true;
            break;
          }
        }
        if (!duplicate)
          result.SuggestedMappings.Add(new RootPathMapping { SourceRoot = oldRoot, NewRoot = newRoot });
      }
    }

    /// <summary>
    /// The profile prefix is the current profile folder cut at the first occurrence of the current
    /// user name. For example, C:\Users\newuser gives C:\Users\. Then C:\Users\olduser\Docs\x.pl
    /// healed to C:\Users\newuser\Docs\x.pl gives users olduser and newuser and the same tail
    /// \Docs\x.pl. That yields C:\Users\olduser → C:\Users\newuser. Any exception produces false.
    /// </summary>
    private static bool TryGetUserRoots(string original, string healed, string sourceUser, out string oldRoot, out string newRoot)
    {
      oldRoot = null;
      newRoot = null;
      try
      {
        string profileDir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        string username = Environment.UserName;

        int usernameIndex = profileDir.IndexOf(username, 0, StringComparison.InvariantCultureIgnoreCase);
        // A user name that is missing, or that sits at index 0, leaves no prefix to compare
        // against.
        if (usernameIndex <= 0) return false;
        string profilePrefix = profileDir.Substring(0, usernameIndex);

        if (!original.StartsWith(profilePrefix, StringComparison.OrdinalIgnoreCase) ||
            !healed.StartsWith(profilePrefix, StringComparison.OrdinalIgnoreCase)) return false;

        // Only backslashes end the user segment, so a path that is just the user folder itself is
        // rejected.
        int oldSeparator = original.IndexOf('\\', profilePrefix.Length);
        int newSeparator = healed.IndexOf('\\', profilePrefix.Length);
        if (oldSeparator < 0 || newSeparator < 0) return false;

        string oldUser = original.Substring(profilePrefix.Length, oldSeparator - profilePrefix.Length);
        string newUser = healed.Substring(profilePrefix.Length, newSeparator - profilePrefix.Length);
        if (string.Equals(oldUser, newUser, StringComparison.OrdinalIgnoreCase)) return false;
        if (!string.IsNullOrEmpty(sourceUser) && !string.Equals(oldUser, sourceUser, StringComparison.OrdinalIgnoreCase)) return false;
        // Tails are compared from the separator onward, so a pair qualifies only when the user
        // folder is the sole difference.
        if (!string.Equals(original.Substring(oldSeparator), healed.Substring(newSeparator), StringComparison.OrdinalIgnoreCase)) return false;

        oldRoot = profilePrefix + oldUser;
        newRoot = profilePrefix + newUser;
        return true;
      }
      catch { return false; }
    }
  }
}
