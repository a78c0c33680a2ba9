/*
 * Names of settings folders, plus a helper that turns one into an existing directory under the
 * add-in documents path.
 */
using static MileNor.Core.ServiceRegistry;
using System.IO;

namespace MileNor.Integrations.Core.Structs
{
    public class SettingsFolderTypes
    {
        #region Public Methods

        /// <summary>
        /// Joins AddInEnvironment.AppDocumentsPath with folderType, for example Hudl, and creates
        /// that directory along with any missing parents when absent, so the returned path exists
        /// on return.
        /// </summary>
        public static string DefaultFolder(string folderType)
        {
            string defaultFolder = Path.Combine(AddInEnvironment.AppDocumentsPath, folderType);
            if (!Directory.Exists(defaultFolder)) { Directory.CreateDirectory(defaultFolder); }
            return defaultFolder;
        }

        #endregion Public Methods

        #region Public Fields

        public const string PrepareAndPresent = "PrepareAndPresent";
        public const string PrepareForOffline = "Offline";
        public const string QwikCut = "QwikCut";
        public const string Hudl = "Hudl";
        public const string Catapult = "Catapult";

        #endregion Public Fields
    }
}
