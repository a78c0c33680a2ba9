using MileNor.Core.Models.PlayVideoData;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace MileNor.Core.ThunderCloud
{
    /// <summary>
    /// The Thunder applications on the user's machine: the player commands (URLs) that a slot
    /// holds to play Catapult video, and Hublisher, which a playlist is handed to for the Hub.
    /// </summary>
    public static class ThunderCloudApplicationService
    {
        /// <summary>
        /// The command that plays the plays, in order, in the chosen view angles (by name).
        /// </summary>
        public static string ThunderCommand(ThunderPlayerSettings playerSettings, IEnumerable<string> playIds, IEnumerable<string> angleNames)
        {
            var names = angleNames.ToList();
            return ThunderCloudAPIService.GetCommand(new CommandParams
            {
                PlayIds = playIds.ToList(),
                AngleIds = ThunderCloudAPIService.Angles.Where(x => names.Contains(x.Name)).Select(x => x.Id).ToList(),
                LaunchPlayer = playerSettings.LaunchPlayer,
                OpenThunderPlaylist = playerSettings.OpenThunderPlaylist,
                PlayerType = playerSettings.PlayerType
            });
        }

        /// <summary>
        /// The command that plays one play, for a slide or page of its own.
        /// </summary>
        public static string PresentationThunderCommand(ThunderPlayerSettings playerSettings, string playId, IEnumerable<string> angleNames)
        {
            return ThunderCommand(playerSettings, new[] { playId }, angleNames);
        }

        /// <summary>
        /// Writes the playlist (slide images by path, plays by id) as a Hub title-slide file
        /// in the temporary folder (beside the slide images) and opens it in Hublisher with the Hub's sign-on.
        /// </summary>
        public static void HublisherOpenFile(string fileName, ThunderEditResult result, List<HubPlayList> playList)
        {
            var hubFile = new HubTitleSlide
            {
                SourceApp = "MileNor",
                Server = result?.Server,
                HeadingGroupList = new List<HubHeadingGroupList>(),
                EditList = new List<HubEditList>
                {
                    new HubEditList
                    {
                        Id = result?.Id,
                        Name = result?.Name,
                        TitleSlideList = new List<HubTitleSlideList>(),
                        FolderList = new List<HubFolderList> { new HubFolderList { Name = result?.Name, PlayList = playList } }
                    }
                }
            };

            var hubFileName = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName) + ".hub");
            File.WriteAllText(hubFileName, JsonConvert.SerializeObject(hubFile, Formatting.Indented));

            Process.Start(new ProcessStartInfo("Hublisher.exe", $"\"{hubFileName}\" {result?.Token}") { UseShellExecute = true });
        }
    }
}
