using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.PlayEditor.Models;

namespace MileNor.Playbook.Archive
{
	/// <summary>
	/// Applies a LibraryMergeResolver run's verdicts to the incoming Settings before they are merged:
	/// Skip removes the incoming library (and every archived library that lived under a skipped content root);
	/// AddAsNew renames it; Overwrite leaves the incoming library as it is.
	///
	/// Renames and removals also patch the satellite dictionaries carried alongside the library
	/// tree — play editor settings, walkthrough settings, DefaultTemplates, LibrarySettings.
	/// </summary>
	public class SettingsMergeResolutions
	{
		// Incoming fingerprint.OriginalPath -> the destination asserted in the resolver (or a skip)
		private readonly Dictionary<string, ContentRootPlacement> _rootPlacements = new Dictionary<string, ContentRootPlacement>(StringComparer.OrdinalIgnoreCase);

		public SettingsMergeResolutions(IEnumerable<LibraryMergeConflict> conflicts)
		{
			Conflicts = (conflicts ?? Enumerable.Empty<LibraryMergeConflict>()).ToList();
			BuildRootPlacements();
		}

		public List<LibraryMergeConflict> Conflicts { get; }

		/// <summary>Incoming content root original path -> asserted destination folder or root-level skip.</summary>
		internal IReadOnlyDictionary<string, ContentRootPlacement> RootPlacements => _rootPlacements;

		public int OverwriteCount => Conflicts.Count(c => c.Resolution == MergeResolution.Overwrite);
		public int AddAsNewCount => Conflicts.Count(c => c.Resolution == MergeResolution.AddAsNew);
		public int SkipCount => Conflicts.Count(c => c.Resolution == MergeResolution.Skip);

		private void BuildRootPlacements()
		{
			foreach (LibraryMergeConflict conflict in Conflicts)
			{
				// Only non-wizard content roots with a known original path get a placement;
				// everything else is resolved by name in ApplyTo.
				if (conflict.IsWizard || !conflict.IsContentRoot || string.IsNullOrEmpty(conflict.IncomingOriginalPath))
					continue;

				var placement = new ContentRootPlacement();
				switch (conflict.Resolution)
				{
					case MergeResolution.Skip:
						placement.Skip = true;
						break;
					case MergeResolution.Overwrite:
						// Overwrite falls back to PlannedPath when no folder was typed, so the
						// root merges into the existing destination.
						placement.DestinationFolder = string.IsNullOrWhiteSpace(conflict.Folder) ? conflict.PlannedPath : conflict.Folder.Trim();
						placement.MergeIntoExisting = true;
						break;
					default: // AddAsNew
						placement.DestinationFolder = !string.IsNullOrWhiteSpace(conflict.Folder) ? conflict.Folder.Trim() : DefaultDestination(conflict);
						break;
				}

				// A non-skip placement with no destination is dropped, so every stored placement
				// is either a skip or has a folder.
				if (placement.Skip || !string.IsNullOrEmpty(placement.DestinationFolder))
					_rootPlacements[conflict.IncomingOriginalPath] = placement;
			}
		}

		private static string DefaultDestination(LibraryMergeConflict conflict)
		{
			string parent = conflict.PlannedParentFolder;
			// Without a planned parent the planned path is used unchanged; otherwise the effective
			// name is made file-safe with "_" and joined under the parent.
			if (string.IsNullOrEmpty(parent))
				return conflict.PlannedPath;

			return Path.Combine(parent, FileHelper.MakeValidFileName(conflict.EffectiveName, "_"));
		}

		public void ApplyTo(Settings archived)
		{
			if (archived == null)
				return;

			foreach (LibraryMergeConflict conflict in Conflicts)
			{
				// Overwrite keeps the incoming library as is, so it needs no change to the
				// archive.
				if (conflict.Resolution == MergeResolution.Overwrite)
					continue;

				if (conflict.IsWizard)
				{
					ApplyToWizard(archived, conflict);
					continue;
				}

				// Verdicts whose folder type has no archived list, or whose entry cannot be found,
				// are ignored rather than treated as errors.
				if (!(archived.Libraries?.Libraries != null && archived.Libraries.Libraries.TryGetValue(conflict.FolderType, out List<JALRITECLibrary> list)) || list == null)
					continue;

				JALRITECLibrary entry = FindArchivedEntry(list, conflict);
				if (entry == null)
					continue;

				if (conflict.Resolution == MergeResolution.Skip)
				{
					list.Remove(entry);
					// Satellites are removed by the entry's own name and path, not the verdict's,
					// since the archived entry was matched by path and its name may differ from
					// IncomingName.
					LibrarySatellites.Remove(archived, conflict.FolderType, entry.Name, entry.Path);
				}
				else if (conflict.Resolution == MergeResolution.AddAsNew && !string.IsNullOrWhiteSpace(conflict.NewName))
				{
					string newName = conflict.NewName.Trim();
					// Satellites are renamed before entry.Name changes because Rename looks them
					// up by the old name; swapping the order would leave the satellite keys under
					// the old name.
					LibrarySatellites.Rename(archived, conflict.FolderType, entry.Name, newName);
					entry.Name = newName;
				}
			}

			// Skipping a content root also drops every archived library that lives below it
			List<string> skippedRoots = _rootPlacements.Where(kvp => kvp.Value.Skip).Select(kvp => kvp.Key).ToList();
			if (skippedRoots.Count > 0 && archived.Libraries?.Libraries != null)
			{
				foreach (KeyValuePair<string, List<JALRITECLibrary>> pair in archived.Libraries.Libraries)
				{
					if (pair.Value == null)
						continue;

					// The .ToList() snapshots the matches so pair.Value can be modified inside the
					// loop; removing from the list being enumerated would throw. Matching is
					// strictly below the root, so a library at the root path itself is left to the
					// verdict loop above.
					foreach (JALRITECLibrary lib in pair.Value.Where(lib => skippedRoots.Any(root => LibrarySatellites.IsUnder(lib.Path, root))).ToList())
					{
						pair.Value.Remove(lib);
						LibrarySatellites.Remove(archived, pair.Key, lib.Name, lib.Path);
					}
				}
			}
		}

		/// <summary>Prefers the verdict's OriginalPath fingerprint (its own Name may already be the renamed
		/// target), then falls back to the incoming name.</summary>
		private static JALRITECLibrary FindArchivedEntry(List<JALRITECLibrary> list, LibraryMergeConflict conflict)
		{
			JALRITECLibrary entry = null;
			if (!string.IsNullOrEmpty(conflict.IncomingOriginalPath))
				entry = list.FirstOrDefault(lib => LibrarySatellites.PathEquals(lib.Path, conflict.IncomingOriginalPath));

			return entry ?? list.FirstOrDefault(lib => LibrarySatellites.NameEquals(lib.Name, conflict.IncomingName));
		}

		private static void ApplyToWizard(Settings archived, LibraryMergeConflict conflict)
		{
			if (archived.Configs == null)
				return;

			string key = archived.Configs.Keys.FirstOrDefault(k => LibrarySatellites.NameEquals(k, conflict.IncomingName));
			if (key == null)
				return;

			if (conflict.Resolution == MergeResolution.Skip)
			{
				archived.Configs.Remove(key);
			}
			else if (conflict.Resolution == MergeResolution.AddAsNew && !string.IsNullOrWhiteSpace(conflict.NewName))
			{
				PlayWizard config = archived.Configs[key];
				// The old key is removed before the new one is set, so a rename whose new name
				// collides with another key replaces that entry rather than throwing.
				archived.Configs.Remove(key);
				string newName = conflict.NewName.Trim();
				// A null config is still carried across under the new name.
				if (config != null)
					config.Name = newName;
				archived.Configs[newName] = config;
			}
		}
	}

	/// <summary>
	/// Keeps the satellite collections consistent with library renames, path changes and removals.
	/// </summary>
	internal static class LibrarySatellites
	{
		public static bool NameEquals(string a, string b)
		{
			// Blank names never match anything, including each other, so an empty IncomingName
			// cannot select an arbitrary entry.
			return !string.IsNullOrWhiteSpace(a) && !string.IsNullOrWhiteSpace(b) && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
		}

		public static bool PathEquals(string a, string b)
		{
			return !string.IsNullOrWhiteSpace(a) && !string.IsNullOrWhiteSpace(b) && string.Equals(Normalize(a), Normalize(b), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>True when <paramref name="path"/> lives strictly under <paramref name="folder"/>.</summary>
		public static bool IsUnder(string path, string folder)
		{
			if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(folder))
				return false;

			string p = Normalize(path);
			string f = Normalize(folder);
			// The separator check after the prefix keeps sibling folders apart: "C:\Plays2\x" is
			// not under "C:\Plays", while "C:\Plays\x" is; equal paths return false.
			return p.Length > f.Length &&
				   p.StartsWith(f, StringComparison.OrdinalIgnoreCase) &&
				   (p[f.Length] == Path.DirectorySeparatorChar || p[f.Length] == Path.AltDirectorySeparatorChar);
		}

		/// <summary>
		/// Only surrounding whitespace and trailing separators are stripped, so "C:\Plays\" and
		/// "C:\Plays" compare equal, but relative and absolute forms of one folder do not.
		/// </summary>
		private static string Normalize(string path) => path.Trim().TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

		/// <summary>True for the folder types that carry satellite settings.</summary>
		public static bool HasSatellites(string folderType)
		{
			return folderType == "Library" ||
				   folderType == "ShapeLibrary" ||
				   folderType == "DrawingLibrary" ||
				   folderType == "WalkThroughLibrary";
		}

		/// <summary>
		/// A renamed library keeps its settings by inheriting the old name's entries: shape, drawing and
		/// walkthrough libraries carry their play editor settings across, a Library its DefaultTemplates entry.
		/// </summary>
		public static void Rename(Settings settings, string folderType, string oldName, string newName)
		{
			if (settings == null || string.IsNullOrWhiteSpace(oldName) || string.IsNullOrWhiteSpace(newName) || NameEquals(oldName, newName))
				return;

			Dictionary<string, List<PlayEditorLibrarySettings>> playEditorDict = PlayEditorDictionary(settings, folderType);
			if (playEditorDict != null)
				RenameKey(playEditorDict, oldName, newName);

			if (folderType == "Library" && settings.DefaultTemplates != null)
				RenameKey(settings.DefaultTemplates, oldName, newName);
		}

		/// <summary>
		/// Repoints the <paramref name="oldPath"/> key — settings are stored under the absolute library path,
		/// so the LibrarySettings entry and the current and default library follow it to <paramref name="newPath"/>.
		/// </summary>
		public static void Repath(Settings settings, string folderType, string oldPath, string newPath)
		{
			if (settings == null || folderType != "Library" || string.IsNullOrWhiteSpace(oldPath) || string.IsNullOrWhiteSpace(newPath) || PathEquals(oldPath, newPath))
				return;

			if (settings.LibrarySettings != null)
			{
				string key = settings.LibrarySettings.Keys.FirstOrDefault(k => PathEquals(k, oldPath));
				if (key != null)
				{
					var config = settings.LibrarySettings[key];
					settings.LibrarySettings.Remove(key);
					// The config is re-added under newPath exactly as given, not normalized, so
					// later lookups must go through PathEquals.
					settings.LibrarySettings[newPath] = config;
				}
			}

			if (PathEquals(settings.CurrentPlayLibrary, oldPath))
				settings.CurrentPlayLibrary = newPath;

			if (PathEquals(settings.DefaultLibrary, oldPath))
				settings.DefaultLibrary = newPath;
		}

		public static void Remove(Settings settings, string folderType, string name, string path)
		{
			if (settings == null)
				return;

			Dictionary<string, List<PlayEditorLibrarySettings>> playEditorDict = PlayEditorDictionary(settings, folderType);
			if (playEditorDict != null)
				RemoveKey(playEditorDict, name);

			if (folderType == "Library")
			{
				if (settings.DefaultTemplates != null)
					RemoveKey(settings.DefaultTemplates, name);

				if (settings.LibrarySettings != null && !string.IsNullOrWhiteSpace(path))
				{
					// Every key equal to the path after normalization is removed, since several
					// spellings of one path can coexist in the dictionary.
					foreach (string key in settings.LibrarySettings.Keys.Where(k => PathEquals(k, path)).ToList())
						settings.LibrarySettings.Remove(key);
				}

				// A removed library clears the current and default selections rather than pointing
				// them at another library.
				if (PathEquals(settings.CurrentPlayLibrary, path))
					settings.CurrentPlayLibrary = null;

				if (PathEquals(settings.DefaultLibrary, path))
					settings.DefaultLibrary = null;
			}
		}

		private static Dictionary<string, List<PlayEditorLibrarySettings>> PlayEditorDictionary(Settings settings, string folderType)
		{
			switch (folderType)
			{
				case "ShapeLibrary":
					return settings.ShapeLibraries;
				case "DrawingLibrary":
					return settings.DrawingLibraries;
				case "WalkThroughLibrary":
					return settings.WalkthroughLibraries;
				default:
					return null;
			}
		}

		private static void RenameKey<T>(Dictionary<string, T> dictionary, string oldName, string newName)
		{
			// Only the first case-insensitive match is moved; RemoveKey by contrast removes all
			// matches.
			string key = dictionary.Keys.FirstOrDefault(k => NameEquals(k, oldName));
			if (key == null)
				return;

			T value = dictionary[key];
			dictionary.Remove(key);
			// The indexer overwrites any existing entry already stored under newName.
			dictionary[newName] = value;
		}

		private static void RemoveKey<T>(Dictionary<string, T> dictionary, string name)
		{
			if (string.IsNullOrWhiteSpace(name))
				return;

			foreach (string key in dictionary.Keys.Where(k => NameEquals(k, name)).ToList())
				dictionary.Remove(key);
		}
	}
}
