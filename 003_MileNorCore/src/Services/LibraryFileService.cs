/*
 * Resolves where a library file or folder really is when the authored path does not exist, and
 * logs enough detail to show why a path could not be found. Each lookup tries the authored path
 * first, then a swap of the user folder under the profile root for the current user's folder, then
 * a configured root mapping, and stops at the first candidate that exists. The swap depends on
 * user path fields that InitializeSharePointSettings fills lazily and only once, and it is gated
 * by a license check made on each call. Every candidate is collected in one list, so a failed
 * lookup can report all locations tried, the deepest folder that exists and any near-miss file
 * names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;

namespace MileNor.Core.Services
{
    public class LibraryFileService : ILibraryFileService
    {
        /// <summary>
        /// The current user's profile folder name and the paths built from it stay unset until
        /// InitializeSharePointSettings succeeds, and TrySharePoint reads them only after checking
        /// initialized.
        /// </summary>
        string username;
        int baseUserPathLen;
        string baseUserPath;
        string baseUserNamePath;
        /// <summary>
        /// initialized says the fields above are usable. initializeAttempted makes setup run at
        /// most once per instance, so a failed setup is never retried.
        /// </summary>
        bool initialized = false;
        bool initializeAttempted = false;
        /// <summary>
        /// Fallback used whenever the licensing service is missing or throws.
        /// </summary>
        readonly bool _enableSharePointAtStartup;

        // If an Elite license is confirmed when the services are created then this is set to true.
        public LibraryFileService(bool enableSharePoint)
        {
            _enableSharePointAtStartup = enableSharePoint;
            Log($"Created. EnableSharePoint (at startup): {_enableSharePointAtStartup}");
        }

        /// <summary>
        /// Evaluated on every read rather than cached, so a license change takes effect on the next
        /// lookup. It is true when either the Elite or the Archive extension is present.
        /// </summary>
        bool EnableSharePoint
        {
            get
            {
                try {
                    ILicensingService licensingService = ServiceRegistry.LicensingService;

                    if (licensingService != null) {
                        return licensingService.HasExtension(ExtensionTypes.Elite) ||
                               licensingService.HasExtension(ExtensionTypes.Archive);
                    }

                    Log("Licensing service unavailable. Falling back to the startup Elite value.", true);
                }
                catch (Exception ex) {
                    // A failed license check is reported as log only and does not stop the lookup;
                    // control falls through to the startup value.
                    ServiceRegistry.MessageService.HandleException(
						"An error occurred checking the Elite extension license", ex, null, true, null);
                }

                return _enableSharePointAtStartup;
			}
		}

        /// <summary>
        /// The out values start as not found, so every early return and failure leaves them
        /// consistent. changed is true only when an alternative location was used.
        /// </summary>
        bool ILibraryFileService.TryFileExists(string fileName, out bool changed, out string existsFileName)
        {
            bool exists = false;
            changed = false;
            existsFileName = string.Empty;

            // Null or empty input is rejected before the try, so nothing is probed on disk or
            // added to the attempted list.
            if (string.IsNullOrEmpty(fileName)) {
                Log("TryFileExists called with a null or empty file name.", true);
                return false;
            }

            Log($"Resolving library file. Authored location: {fileName}");

            // Holds every candidate in the order tried. The helpers append to it so LogUnresolved
            // can list them all.
            List<string> attempted = new List<string> { fileName };

            try {
				// 1. Test if authored location exists
				if (File.Exists(fileName)) {
                    Log($"FOUND at the authored location: {fileName}");
					exists = true;
				}
                else {
                    Log($"NOT FOUND at the authored location: {fileName}");

                    // The length check only adds a diagnostic; the alternatives below are still
                    // tried.
                    if (PathLimits.IsFileTooLong(fileName)) {
                        Log($"The authored location is {fileName.Length} characters long, at or over the {260} character limit.", true);
                    }

                    // 2. Attempt SharePoint user path swap
                    if (TrySharePoint(fileName, attempted, File.Exists, out existsFileName)) {
                        Log($"RESOLVED via SharePoint user swap.{Environment.NewLine}  Authored: {fileName}{Environment.NewLine}  Resolved: {existsFileName}");
					    changed = true;
					    exists = true;
				    }
				    // 3. Attempt path root mapping
				    else if (TryPathMapping(fileName, attempted, File.Exists, out existsFileName)) {
                        // Mapping is reached only when the swap was not applicable or its
                        // candidate was missing. File.Exists is passed so the same helpers also
                        // serve folder lookups with Directory.Exists.
                        Log($"RESOLVED via path mapping.{Environment.NewLine}  Authored: {fileName}{Environment.NewLine}  Resolved: {existsFileName}");
					    changed = true;
					    exists = true;
				    }
                }

				// 4. Unable to find library file - log what was tried
				if (!exists) {
					// Ensures a false result always comes with an empty resolved name.
					existsFileName = string.Empty;
					LogUnresolved(fileName, attempted);
				}
            }
            catch (Exception ex) {
                // Any exception during probing or logging is reported as log only and becomes a
                // plain not-found result, with all outs reset.
                ServiceRegistry.MessageService.HandleException($"An error occurred resolving the file location for {fileName}", ex, null, true, null);
				changed = false;
				existsFileName = string.Empty;
				exists = false;
			}

            return exists;
        }

        /// <summary>
        /// Follows the same order of attempts as the file lookup, but probes with Directory.Exists
        /// and also fills existsFolderPath when the authored path itself exists.
        /// </summary>
        bool ILibraryFileService.TryFolderExists(string folderPath, out bool changed, out string existsFolderPath)
        {
            bool exists = false;
            changed = false;
            existsFolderPath = string.Empty;

            if (string.IsNullOrEmpty(folderPath)) {
                Log("TryFolderExists called with a null or empty folder path.", true);
                return false;
            }

            // Normalize to no trailing separator
            folderPath = folderPath.TrimEnd('\\', '/');

            // For example, "C:\Data\" becomes "C:\Data", so the swap and the mapping rebuild a
            // single form of the path and the logged location matches the probed one.
            Log($"Resolving folder. Authored location: {folderPath}");

            List<string> attempted = new List<string> { folderPath };

            try {
				// 1. Test if authored location exists
				if (Directory.Exists(folderPath)) {
                    Log($"FOUND at the authored location: {folderPath}");
					existsFolderPath = folderPath;
					exists = true;
				}
                else {
                    Log($"NOT FOUND at the authored location: {folderPath}");

                    // 2. Attempt SharePoint user path swap
                    if (TrySharePoint(folderPath, attempted, Directory.Exists, out existsFolderPath)) {
                        Log($"RESOLVED via SharePoint user swap.{Environment.NewLine}  Authored: {folderPath}{Environment.NewLine}  Resolved: {existsFolderPath}");
					    changed = true;
					    exists = true;
				    }
				    // 3. Attempt path root mapping
				    else if (TryPathMapping(folderPath, attempted, Directory.Exists, out existsFolderPath)) {
                        Log($"RESOLVED via path mapping.{Environment.NewLine}  Authored: {folderPath}{Environment.NewLine}  Resolved: {existsFolderPath}");
					    changed = true;
					    exists = true;
				    }
                }

				// 4. Unable to find library folder - log what was tried
				if (!exists) {
					// Reset so a failed lookup never returns a partial path.
					existsFolderPath = string.Empty;
					LogUnresolved(folderPath, attempted);
				}
			}
            catch (Exception ex) {
                // Exceptions are logged and turned into not found, exactly as in the file lookup.
                ServiceRegistry.MessageService.HandleException($"An error occurred resolving the folder location for {folderPath}", ex, null, true, null);
				changed = false;
				existsFolderPath = string.Empty;
				exists = false;
			}

            return exists;
        }

        /// <summary>
        /// Stores a new root mapping through the registered settings, if there are any, then logs
        /// the full list so the effect is visible. Failures are reported as log only and never
        /// reach the caller.
        /// </summary>
        void ILibraryFileService.AddPathMapping(string originalFilePath, string newFilePath)
        {
			try {
                Log($"AddPathMapping requested. Original: {originalFilePath} New: {newFilePath}");

                // The settings are optional, so TryGet is checked together with null. Without them
                // this call only logs a warning.
                if (!ServiceRegistry.TryGet<IPathMappingSettings>(out IPathMappingSettings pathSettings) || pathSettings == null) {
                    Log("AddPathMapping skipped. IPathMappingSettings is not registered.", true);
                    return;
                }

				pathSettings.AddPathMapping(originalFilePath, newFilePath);
                LogCurrentPathMappings(pathSettings);
			}
            catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException($"An error occurred adding a path mapping from {originalFilePath} to {newFilePath}", ex, null, true, null);
			}
        }

        // Replaces the configured source root on the file path with the configured new root and tests it.
        bool TryPathMapping(string fileName, List<string> attempted, Func<string, bool> exists, out string existsFileName)
        {
            // The exists delegate decides whether file or folder rules apply. The mapped candidate
            // is added to attempted before probing, so it is listed even when it is missing.
            bool result = false;
            existsFileName = string.Empty;

            if (!ServiceRegistry.TryGet<IPathMappingSettings>(out IPathMappingSettings pathSettings) || pathSettings == null) {
                Log("Path mapping skipped. IPathMappingSettings is not registered.", true);
                return false;
            }

            // When nothing matches, the configured mappings are logged so it is clear which source
            // roots were compared.
            if (!pathSettings.TryGetMappedPath(fileName, out string mappedFileName)) {
                Log($"Path mapping found no mapping for: {fileName}");
                LogCurrentPathMappings(pathSettings);
                return false;
            }

            attempted.Add(mappedFileName);
            Log($"Path mapping.{Environment.NewLine}  Authored:  {fileName}{Environment.NewLine}  Attempting: {mappedFileName}");

            if (exists(mappedFileName)) {
                existsFileName = mappedFileName;
                result = true;
            }
            else {
                Log($"NOT FOUND at the mapped location.{Environment.NewLine}  Authored:  {fileName}{Environment.NewLine}  Attempted: {mappedFileName}", true);
                // Shows how far the mapped path gets on disk, pointing at the first folder level
                // that is absent.
                LogDeepestExistingAncestor(mappedFileName);
            }

            return result;
        }

        // If working with SharePoint then the authored file name could be based on a different SharePoint user and not the current one so we swap out the
        // username in the path with the current users' in order to try to find a match.
        bool TrySharePoint(string fileName, List<string> attempted, Func<string, bool> exists, out string existsFileName)
        {
            // Returns false without probing in five cases: not licensed, setup failed, path
            // outside the profile root, path already under the current user, or no separator after
            // the user folder.
            bool result = false;
            existsFileName = string.Empty;

            if (!EnableSharePoint) {
                Log($"SharePoint user swap skipped. Neither the Elite nor Archive extension is licensed. EnableSharePoint at startup was: {_enableSharePointAtStartup}", true);
                return false;
            }

            // Lazy one-time setup, placed after the license check so unlicensed runs never read
            // the profile folder.
            InitializeSharePointSettings();

            if (!initialized) {
                Log("SharePoint user swap skipped. SharePoint settings failed to initialize.", true);
                return false;
            }

            // Case-insensitive prefix test against the profile root, for example "C:\Users\".
            if (!fileName.StartsWith(this.baseUserPath, StringComparison.InvariantCultureIgnoreCase)) {
                Log($"SharePoint user swap not applicable. Filename does not start with the base user path: {this.baseUserPath}");
                return false;
            }
            else if (fileName.StartsWith(this.baseUserNamePath + @"\", StringComparison.InvariantCultureIgnoreCase) ||
                     fileName.Equals(this.baseUserNamePath, StringComparison.InvariantCultureIgnoreCase)) {
                // Authored already under the current user so there is nothing to swap.
                Log($"SharePoint user swap not applicable. Filename is already under the current user path: {this.baseUserNamePath}");
                // Appending the separator keeps a sibling such as "C:\Users\me2\..." from being
                // treated as lying under "C:\Users\me". The Equals branch catches the user folder
                // itself.
                return false;
            }

            // Finds the separator that ends the authoring user's folder name. Example: the base
            // "C:\Users\" has length 9, and for "C:\Users\other\Docs\a.txt" the search from index
            // 9 finds the separator at 14.
            int pathSeperatorPos = fileName.IndexOf(@"\", this.baseUserPathLen, StringComparison.InvariantCultureIgnoreCase);

            // No separator means the path stops at the user folder, as a trimmed folder path like
            // "C:\Users\other" does, so there is no remainder to move under the current user.
            if (pathSeperatorPos < 0) {
                Log($"SharePoint user swap failed. No path separator found after the base user path in: {fileName}", true);
                return false;
            }

            // Continuing the example, the authoring name is "other" (5 characters from index 9).
            // The remainder "\Docs\a.txt" is appended to "C:\Users\me" to give
            // "C:\Users\me\Docs\a.txt".
            string logFileUserName = fileName.Substring(this.baseUserPathLen, pathSeperatorPos - this.baseUserPathLen);
            string endOfFileName = fileName.Substring(pathSeperatorPos);
            string newFileName = baseUserNamePath + endOfFileName;

            attempted.Add(newFileName);
            Log($"SharePoint user swap. Replacing authoring user '{logFileUserName}' with current user '{this.username}'.{Environment.NewLine}  Authored:  {fileName}{Environment.NewLine}  Attempting: {newFileName}");

            if (exists(newFileName)) {
                existsFileName = newFileName;
                result = true;
            }
            else {
                Log($"NOT FOUND at the swapped location.{Environment.NewLine}  Authored:  {fileName}{Environment.NewLine}  Attempted: {newFileName}", true);
                LogDeepestExistingAncestor(newFileName);
            }

            return result;
        }

        /// <summary>
        /// Takes the current user name from the last segment of the profile folder; the login name
        /// is only logged. Example: profile "C:\Users\me" gives username "me", baseUserPath
        /// "C:\Users\" and baseUserNamePath "C:\Users\me".
        /// </summary>
        void InitializeSharePointSettings()
        {
            if (initializeAttempted)
                return;

            // Set before the try, so an exception also counts as an attempt and later calls return
            // at once with initialized still false.
            initializeAttempted = true;

            try {
                string loginName = Environment.UserName;
                // Trailing separators are trimmed first, because otherwise GetFileName would
                // return an empty string and GetDirectoryName would return the profile folder
                // itself.
                string userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile).TrimEnd('\\', '/');
                string profileFolder = Path.GetFileName(userProfile);
                string userRoot = Path.GetDirectoryName(userProfile);

                // If either part is empty, the profile path cannot be split into a root and a user
                // name, so setup fails with a warning and the swap stays disabled.
                if (!string.IsNullOrEmpty(profileFolder) && !string.IsNullOrEmpty(userRoot)) {
                    username = profileFolder;
                    // Always ends with exactly one separator, so baseUserPathLen is the index
                    // where the user folder name starts.
                    baseUserPath = $"{userRoot.TrimEnd('\\', '/')}\\";
                    baseUserPathLen = baseUserPath.Length;
                    baseUserNamePath = baseUserPath + username;
                    initialized = true;
                    Log($"SharePoint settings initialized. LoginName: {loginName} ProfileFolder: {profileFolder} UserProfile: {userProfile} BaseUserPath: {baseUserPath} BaseUserNamePath: {baseUserNamePath}");
                }
                else {
                    string message = $"Problem determining the profile folder from User Profile path: {userProfile} (LoginName: {loginName})";
                    ServiceRegistry.MessageService.HandleWarning(message, null, true);
                    initialized = false;
                }
            }
            catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException("An error occurred initializing the SharePoint path settings", ex, null, true, null);
                initialized = false;
            }
        }

        /// <summary>
        /// Emits one warning with the numbered candidates and the state behind each decision, then
        /// traces the deepest existing folder of the authored path. When no alternative applied,
        /// the count shows 1.
        /// </summary>
        void LogUnresolved(string fileName, List<string> attempted)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine($"Unable to resolve library file: {fileName}");
            sb.AppendLine($"  Locations tried ({attempted.Count}):");

            for (int i = 0; i < attempted.Count; i++) {
                sb.AppendLine($"    {i + 1}. {attempted[i]}");
            }

            // Reads the property again, so the license is rechecked here and the check may log a
            // fallback message of its own.
            sb.AppendLine($"  EnableSharePoint (current): {EnableSharePoint}");
            sb.AppendLine($"  EnableSharePoint (at startup): {_enableSharePointAtStartup}");
            sb.AppendLine($"  SharePointInitialized: {initialized}");
            sb.AppendLine($"  CurrentUser: {this.username}");
            sb.AppendLine($"  BaseUserPath: {this.baseUserPath}");
            sb.AppendLine($"  BaseUserNamePath: {this.baseUserNamePath}");
            sb.AppendLine($"  UserProfile: {SafeGetUserProfile()}");
            sb.AppendLine($"  IsRooted: {SafeIsRooted(fileName)}");
            sb.AppendLine($"  PathLength: {fileName.Length}");

            ServiceRegistry.MessageService.HandleWarning(sb.ToString(), null, true);
            LogDeepestExistingAncestor(fileName);
        }

        // Walks back up the authored path to find the deepest existing ancestor folder and logs how far the path gets.
        void LogDeepestExistingAncestor(string candidate)
        {
            // Wrapped so that diagnostics cannot throw back into a lookup that is already failing.
            try {
                if (string.IsNullOrWhiteSpace(candidate))
                    return;

                // Starts at the parent, since the candidate itself is already known to be missing.
                string current = Path.GetDirectoryName(candidate);
                string candidateDirectory = current;
                string firstMissing = null;

                // Walks upward until GetDirectoryName returns null or empty at the root. Example:
                // for "C:\A\B\f.txt" with only "C:\A" present, firstMissing ends as "C:\A\B" and
                // both folders are logged.
                while (!string.IsNullOrEmpty(current)) {
                    if (Directory.Exists(current)) {
                        Log($"  Deepest existing folder: {current}");

                        // firstMissing is still null only when the candidate's own folder exists
                        // on the first pass; that case goes to the file name comparison.
                        if (!string.IsNullOrEmpty(firstMissing)) {
                            Log($"  First missing folder: {firstMissing}");
                        }
                        else if (string.Equals(current, candidateDirectory, StringComparison.OrdinalIgnoreCase)) {
                            // The whole chain exists, so the folder is there and only the file is missing.
                            // List the files that are actually there that look like near misses of the authored name.
                            LogFileNameComparison(candidate, current);
                        }
                        return;
                    }

                    // Remembers the last missing level. Once the loop reaches an existing folder,
                    // this is the first missing level below it.
                    firstMissing = current;
                    current = Path.GetDirectoryName(current);
                }

                // Reached when no level exists at all, for example when the drive or share root is
                // unavailable.
                Log($"  No existing ancestor folder found for: {candidate}", true);
            }
            catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException($"An error occurred inspecting the folder chain for {candidate}", ex, null, true, null);
            }
        }

        // Compares the authored file name against everything in the containing folder and lists the files
        // whose names match once case, whitespace and apostrophe, quote and dash variants are laid aside,
        // so that a near miss such as a curly apostrophe against a straight one does not go unnoticed.
        void LogFileNameComparison(string candidate, string directory)
        {
            try {
                string requestedName = Path.GetFileName(candidate);

                Log($"  Containing folder exists but the file was not found. Requested name: {requestedName}");
                Log($"  Requested name code points: {DescribeCodePoints(requestedName)}");

                // Lists only the folder's direct files, reduces each to its name, and keeps it
                // when FoldName makes it equal to the requested name. Names that differ only in
                // case also count.
                List<string> similar = Directory.EnumerateFiles(directory)
                    .Select(Path.GetFileName)
                    .Where(name => IsProbableMatch(requestedName, name))
                    .ToList();

                if (similar.Count == 0) {
                    Log("  No similarly named file found in the folder. The file appears to be genuinely absent.", true);
                    return;
                }

                // Each near miss is logged with its code points, so a difference that is invisible
                // in the log font can be read from the escapes.
                foreach (string name in similar) {
                    Log($"  Similar file on disk: {name}", true);
                    Log($"  Similar file code points: {DescribeCodePoints(name)}");
                }
            }
            catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException($"An error occurred comparing file names in {directory}", ex, null, true, null);
            }
        }

        /// <summary>
        /// Both sides go through the same folding, and the ignore-case comparison then removes
        /// differences in letter case.
        /// </summary>
        static bool IsProbableMatch(string requested, string candidate)
        {
            return string.Equals(FoldName(requested), FoldName(candidate), StringComparison.OrdinalIgnoreCase);
        }

        // What makes two file names match when punctuation variants and spacing are laid aside.
        // Curly single quotes, the modifier apostrophe, grave and acute accents all become a straight quote.
        // Curly double quotes become a straight double quote.
        // En and em dashes become a hyphen. Whitespace is then dropped.
        // The result is folded to lower case by the caller's OrdinalIgnoreCase comparison.
        static string FoldName(string value)
        {
            // Null and empty both fold to an empty string, so two empty names count as a match.
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            var result = new StringBuilder(value.Length);
            // NFKC first, so an alternative dash or quote character folds to the one expected.
            string decomposed = value.Normalize(NormalizationForm.FormKC);

            // Example: "Q1’s – plan.txt" folds to "Q1's-plan.txt", which equals "q1's-plan.txt"
            // once case is ignored.
            foreach (char ch in decomposed) {
                switch (ch) {
                    case '`':
                    case '´':
                    case '\u02BC':
                    case '\u2018':
                    case '\u2019':
                        result.Append('\'');
                        break;
                    case '\u201C':
                    case '\u201D':
                        result.Append('"');
                        break;
                    case '\u2013':
                    case '\u2014':
                        result.Append('-');
                        break;
                    default:
                        // Any whitespace is dropped, so "a b.txt" and "ab.txt" fold to the same
                        // name.
                        if (!char.IsWhiteSpace(ch)) {
                            result.Append(ch);
                        }
                        break;
                }
            }

            return result.ToString();
        }

        // Renders a string as text with each non ASCII character shown by its code point, for example a curly quote as \u2019.
        // This is the only reliable way to see a difference between apostrophe characters that look identical in the console font.
        static string DescribeCodePoints(string value)
        {
            // Returns a marker so an empty name is still visible in the log.
            if (string.IsNullOrEmpty(value))
                return "(empty)";

            var sb = new StringBuilder(value.Length);

            foreach (char ch in value) {
                if (ch < 0x20 || ch > 0x7E) {
                    sb.Append($"\\u{((int)ch):X4}");
                }
                else {
                    sb.Append(ch);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Null settings or an empty list log a single line. Otherwise all pairs go out in one
        /// multi-line message so they stay together in the log.
        /// </summary>
        void LogCurrentPathMappings(IPathMappingSettings pathSettings)
        {
            try {
                List<Models.RootPathMapping> mappings = pathSettings?.PathMappings;

                if (mappings == null || mappings.Count == 0) {
                    Log("  Path mappings: (none configured)");
                    return;
                }

                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"  Path mappings ({mappings.Count}):");

                foreach (Models.RootPathMapping mapping in mappings) {
                    sb.AppendLine($"    {mapping.SourceRoot} -> {mapping.NewRoot}");
                }

                Log(sb.ToString());
            }
            catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException("An error occurred reading the configured path mappings", ex, null, true, null);
            }
        }

        /// <summary>
        /// Any exception becomes placeholder text, so building the unresolved report cannot fail
        /// partway through.
        /// </summary>
        static string SafeGetUserProfile()
        {
            try {
                return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            }
            catch {
                return "(unavailable)";
            }
        }

        /// <summary>
        /// Reports an unusable path as "(invalid)" instead of throwing while the diagnostic report
        /// is being built.
        /// </summary>
        static string SafeIsRooted(string path)
        {
            try {
                return Path.IsPathRooted(path).ToString();
            }
            catch {
                return "(invalid)";
            }
        }

        /// <summary>
        /// Every message carries the class prefix and is passed with logOnly set to true, so with
        /// MessageService these lines go to the add-in log without showing a dialog.
        /// </summary>
        static void Log(string message, bool warning = false)
        {
            if (warning) {
                ServiceRegistry.MessageService.HandleWarning($"[LibraryFileService] {message}", null, true);
            }
            else {
                ServiceRegistry.MessageService.HandleInformation($"[LibraryFileService] {message}", null, true);
            }
        }
    }
}
