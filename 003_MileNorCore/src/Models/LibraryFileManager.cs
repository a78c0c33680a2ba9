/*
 * Checks whether a library file exists. When it does not, it can retry the same path with another
 * user's profile folder replaced by the current user's. The profile settings are worked out lazily
 * on the first remap attempt and kept in the private fields once that succeeds.
 */
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using System;
using System.IO;

namespace MileNor.Core.Models
{
    public class LibraryFileManager : ILibraryFileManager
    {
        private string username;
        private int baseUserPathLen;
        private string baseUserPath;
        private string baseUserNamePath;
        private readonly bool _enableSharePoint;
        private bool initialized = false;

        public LibraryFileManager(bool enableSharePoint)
        {
            _enableSharePoint = enableSharePoint;
        }
        bool ILibraryFileManager.TryFileExists(string fileName, out bool changed, out string existsFileName)
        {
            bool retVal = false;
            changed = false;
            existsFileName = string.Empty;
            if (!string.IsNullOrEmpty(fileName))
            {
                // A file found as given is reported with changed false and existsFileName empty,
                // so the caller must keep using fileName itself in that case.
                if (File.Exists(fileName))
                {
                    retVal = true;
                }
                else
                {
                    if (TrySharePoint(fileName, out existsFileName))
                    {
                        changed = true;
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

		private bool TrySharePoint(string fileName, out string existsFileName)
		{
			bool retVal = false;
			existsFileName = string.Empty;
			if (_enableSharePoint)
			{
				// If initialization fails, initialized stays false, so initialization runs again,
				// and reports the problem again, on each later call.
				if (!initialized)
				{
					InitializeSharePointSettings();
				}
				// A path is remapped only if it sits under the profile's parent folder and not
				// under the current user's own folder.
				if (initialized
					&& fileName.StartsWith(baseUserPath, StringComparison.InvariantCultureIgnoreCase)
					&& !fileName.StartsWith(baseUserNamePath, StringComparison.InvariantCultureIgnoreCase))
				{
					// Example: with profile C:\Users\me the prefix is C:\Users\ (length 9). For
					// C:\Users\other\Docs\a.pptx the next backslash from index 9 is at 14, so
					// subname is \Docs\a.pptx and the new path is C:\Users\me\Docs\a.pptx.
					int idx = fileName.IndexOf("\\", baseUserPathLen, StringComparison.InvariantCultureIgnoreCase);
					string subname = fileName.Substring(idx);
					string newFileName = baseUserNamePath + subname;
					if (File.Exists(newFileName))
					{
						existsFileName = newFileName;
						retVal = true;
					}
				}
			}
			return retVal;
		}

        private void InitializeSharePointSettings()
        {
            username = Environment.UserName;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            // The index where the username first appears is also the prefix length. It must be
            // above 0, so a profile path that lacks the name, or starts with it, leaves the
            // settings uninitialized.
            baseUserPathLen = path.IndexOf(username, 0, StringComparison.InvariantCultureIgnoreCase);
            if (baseUserPathLen > 0)
            {
                baseUserPath = path.Substring(0, baseUserPathLen);
                baseUserNamePath = baseUserPath + username;
                initialized = true;
            }
            else
            {
                var msg = "Problem finding the username: " + username + " in User Profile path: " + path;
                MessageHandler.HandleException("Library", msg);
                initialized = false;
            }
        }
    }
}
