/*
 * Turns a playbook list into a player package, serializes it to JSON and uploads it, while showing
 * a wait panel and reporting the outcome to the user. Upload drives the flow: ToPackageAsJson
 * builds the package through ToPackage, and the package API sends it. ToPackage walks the list
 * once, storing each distinct slide and play only once in lookup dictionaries, while every item
 * keeps its own ordered entry under a single root playlist. Slides become PNG data URIs read from
 * a temp folder, and plays carry their view angles plus field values parsed from their own JSON.
 */
using MileNor.Core.ClientAPIs;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.PlayListTree;
using MileNor.Shared.Models.Packages;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using MileNor.Core.Helpers;
using System.IO;
using IPackageAPI = MileNor.Core.ClientAPIs.IPackageAPI;
using MileNor.Core.Models.Settings;
using MileNor.Core;
using MileNor.Playbook.Core.Models;
using MileNor.Integrations.Core.Models;

namespace MileNor.Integrations.Core.Services
{
	public class PackageService : IPackageService
	{
		

        /// <summary>
        /// Returns true only when the API reports success and also returns a folder item.
        /// Exceptions from building the JSON or from the API call are not caught here; they
        /// propagate after the finally block hides the wait panel.
        /// </summary>
        bool IPackageService.Upload(PackageUploadOptions uploadOptions, JALRITECColumnSet columnSet, IEnumerable<PlayBookPlayList> playbookList,string imageFolder )
        {
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Uploading package " + uploadOptions.PackageName + "...");

                var json = ToPackageAsJson(uploadOptions.Partner, uploadOptions.PackageName, columnSet, playbookList, imageFolder);
                var result = ServiceRegistry.Get<IPackageAPI>().Upload(uploadOptions, json);

                if (result.Success)
                {
                    // The wait panel is hidden before any warning or message box appears, so it is
                    // not left on screen while the user reads the message.
                    ServiceRegistry.WaitingService.Hide();
                    // A success without folder details is still reported to the caller as false.
                    if (result.FolderItem == null)
                    {
                        ServiceRegistry.MessageService.HandleWarning("The package " + uploadOptions.PackageName + " was uploaded but we were not able to retrieve the details of the uploaded package.", null, false);
                        return false;
                    }
                    XtraMessageBox.Show("The package " + uploadOptions.PackageName + " has been uploaded.", "Uploaded", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return true;
                }

                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleWarning("There was a problem uploading the package " + result.Message, null, false);
                return false;
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// With DefaultIgnoreCondition.Never, null properties are still written, for example "url":
        /// null for a slide whose image could not be read. Enum values are written as camelCase
        /// strings rather than numbers.
        /// </summary>
        private static readonly JsonSerializerOptions PackageJsonOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase) },
            DefaultIgnoreCondition = JsonIgnoreCondition.Never
        };

        private static string ToPackageAsJson(
                      string partner,
                      string name,
                      JALRITECColumnSet columnSet,
                      IEnumerable<PlayBookPlayList> playbookList,string tempFolder)
        {
            var package = ToPackage(partner, name, columnSet, playbookList, tempFolder);
            return JsonSerializer.Serialize(package, PackageJsonOptions);
        }

        private static CutupPlayerPackage ToPackage(
            string partner,
            string name,
            JALRITECColumnSet columnSet,
            IEnumerable<PlayBookPlayList> playbookList,
            string tempFolder)
        {
            // Slides and plays are de-duplicated by key, while entries keep every occurrence in
            // list order. For example, the list [slide A, play P, slide A] gives slides {A}, plays
            // {P} and entries [slide A, play P, slide A].
            var plays = new Dictionary<string, PlayerPlay>();
            var slides = new Dictionary<string, SlideRef>();
            var entries = new List<PlayerEntry>();

            foreach (var item in playbookList)
            {
                // SlideGuid is checked first, so an item that has both keys becomes a slide. An
                // item that has neither key is dropped and gets no entry.
                if (!string.IsNullOrEmpty(item.SlideGuid))
                {
                    if (!slides.ContainsKey(item.SlideGuid))
                    {
                        slides[item.SlideGuid] = ToSlideRef(item, tempFolder);
                    }

                    entries.Add(new PlayerEntry
                    {
                        Kind = "slide",
                        SlideGuid = item.SlideGuid,
                        Name = item.Name
                    });
                }
                else if (!string.IsNullOrEmpty(item.PlayId))
                {
                    if (!plays.ContainsKey(item.PlayId))
                    {
                        plays[item.PlayId] = ToPlayerPlay(item);
                    }

                    entries.Add(new PlayerEntry
                    {
                        Kind = "play",
                        PlayId = item.PlayId
                    });
                }
            }

            // PackageId is a new GUID on every call, so uploading the same list twice gives two
            // different ids. The root is the only folder and holds all entries directly.
            return new CutupPlayerPackage
            {
                SchemaVersion = 1,
                PackageId = Guid.NewGuid().ToString(),
                Name = name,
                Partner = partner,
                ColumnSet = ToPlayerColumnSet(columnSet),
                Root = new PlayerFolder
                {
                    Id = "root",
                    Name = name,
                    IsPlaylist = true,
                    Children = new List<PlayerFolder>(),
                    Entries = entries
                },
                Plays = plays,
                Slides = slides
            };
        }

        private static SlideRef ToSlideRef(PlayBookPlayList item, string tempFolder)
        {
            // The image file name in tempFolder is exactly the SlideGuid, with no extension added.
            // An empty result leaves Url null, but Mime is still set.
            var slideBase64=ImageConverter.ImageToBase64(Path.Combine( tempFolder,item.SlideGuid));
            return new SlideRef
            {
                Name = item.Name,
                Kind = "title",
                Url = string.IsNullOrEmpty(slideBase64) ? null : "data:image/png;base64," + slideBase64,
                Mime = "image/png"
            };
        }
    private static PlayerPlay ToPlayerPlay(PlayBookPlayList item)
    {
        // Image is always null for plays; the only visuals come from the view angles.
        return new PlayerPlay
        {
            Id = item.PlayId,
            Name = item.Name,
            FormattedNo = item.FormattedNo,
            Image = null,
            ViewAngles = ToPlayerViewAngles(item.ViewAngles),
            PlayAsJson = item.PlayAsJson,
            Fields = ExtractFields(item.PlayAsJson)
        };
    }

    private static List<PlayerViewAngle> ToPlayerViewAngles(IEnumerable<MileNor.Core.ViewAngle> viewAngles)
    {
        // A null view-angle collection becomes an empty list, so the JSON holds [] rather than
        // null.
        if (viewAngles == null)
        {
            return new List<PlayerViewAngle>();
        }

        return viewAngles.Select(viewAngle => new PlayerViewAngle
        {
            Id = viewAngle.Id,
            Name = viewAngle.Name,
            IsCutup = viewAngle.IsCutup,
            Url = viewAngle.Url,
            MediaRef = viewAngle.MediaRef,
            Start = viewAngle.Start,
            End = viewAngle.End,
            StartFrame = viewAngle.StartFrame,
            EndFrame = viewAngle.EndFrame,
            Fps = viewAngle.Fps
        }).ToList();
    }

    /// <summary>
    /// Returns an empty dictionary when the JSON is empty, fails to parse, or yields no field
    /// values, so a bad play never stops the package from being built.
    /// </summary>
    private static Dictionary<string, string> ExtractFields(string playAsJson)
    {
        if (string.IsNullOrEmpty(playAsJson))
        {
            return new Dictionary<string, string>();
        }

        try
        {
            // Uses default serializer options, not PackageJsonOptions, so the JSON property names
            // must match Play's own casing.
            var playResponse = JsonSerializer.Deserialize<Play>(playAsJson);
                return playResponse?.PlayFieldValues ?? new Dictionary<string, string>();
            
        }
        catch
        {
        }

        return new Dictionary<string, string>();
    }

    /// <summary>
    /// A null column set stays null and is written as null, because of the Never ignore condition.
    /// </summary>
    private static PlayerColumnSet ToPlayerColumnSet(JALRITECColumnSet columnSet)
    {
        if (columnSet == null)
        {
            return null;
        }

        return new PlayerColumnSet
        {
            Name = columnSet.Name,
            Columns = columnSet.Columns?.Select(ToPlayerColumn).ToList() ?? new List<PlayerColumn>(),
            Angles = columnSet.Angles?.Select(a => new PlayerAngle
            {
                Id = a.Id,
                Value = a.Value
            }).ToList() ?? new List<PlayerAngle>()
        };
    }

    private static PlayerColumn ToPlayerColumn(JALRITECColumnSet.JALRITECColumn column)
    {
        // The enum name is lowercased and used for both ColumnType and LayoutType; for example, a
        // value named Text becomes "text".
        var lowerType = column.ColumnType.ToString().ToLowerInvariant();
        return new PlayerColumn
        {
            Name = column.Name,
            TemplateName = column.TemplateName,
            ColumnType =     lowerType,
            LayoutType=        lowerType,
            Options = column.Options?.Select(o => o.Value).ToList()
        };
    }
		public PackageService()
		{
			
		}
	}
}
