/*
 * Defines JSON data classes for angles, folders, game plans, hub edit lists, plays, clips,
 * commands and column sets, mapped to their keys through Newtonsoft.Json JsonProperty attributes
 * wherever a key differs from the member name. Folder and game-plan classes form trees by nesting
 * their own type in a SubFolders list, plays carry their clips and field values, and the command
 * classes carry play and angle ids in and a URL back. PlayDataTypes ties the integer data-type
 * codes stored in DataColumn to CLR types and to JALRITEC column types, which
 * DataColumn.ToJALRITECColumn depends on. The job classes record playlist jobs with a log and give
 * local-time views of their stored times.
 */
using Newtonsoft.Json;
using MileNor.Core.Models.Settings;
using MileNor.Core.ThunderCloud;
using System;
using System.Collections.Generic;

namespace MileNor.Core.Models.PlayVideoData
{
    public class Angle
    {
        /// <summary>
        /// Id and Name are public fields rather than properties; Newtonsoft.Json still maps them
        /// through their JsonProperty attributes.
        /// </summary>
        [JsonProperty("id")]
        public string Id;
        [JsonProperty("name")]
        public string Name;
    }
    public class AngleSet
    {
        [JsonProperty("id")]
        public string Id;
        [JsonProperty("name")]
        public string Name;
        /// <summary>
        /// Declared as IEnumerable, so when reading JSON Newtonsoft.Json supplies a list instance
        /// of its own choosing.
        /// </summary>
        [JsonProperty("angles")]
        public IEnumerable<Angle> Angles;
    }
    public class CommandParams
    {
        [JsonProperty("playIds")]
        public List<string> PlayIds { get; set; }
        [JsonProperty("angleIds")]
        public List<string> AngleIds { get; set; }
        [JsonProperty("launchPlayer")]
        public bool LaunchPlayer { get; set; }
        [JsonProperty("openThunderPlaylist")]
        public bool OpenThunderPlaylist { get; set; }
        /// <summary>
        /// Written with the capitalized key "Value", unlike the camel-case keys around it.
        /// </summary>
        [JsonProperty("Value")]
        public string Value { get; set; }
        [JsonProperty("playerType")]
        public ThunderPlayerType PlayerType { get; set; }
    }

    public class CommandResult
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }
    public class FolderDataHudl
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("linkId")]
        public string LinkId { get; set; }
        [JsonProperty("classification")]
        public int Classification { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// HasPlays is virtual, so a subclass can compute or override the value.
        /// </summary>
        [JsonProperty("hasPlays")]
        public virtual bool HasPlays { get; set; }
        /// <summary>
        /// The key here is the singular "subFolder", as in the QwikCut and Catapult folder classes,
        /// while GamePlan uses "subFolders". A missing key leaves SubFolders null rather than
        /// empty.
        /// </summary>
        [JsonProperty("subFolder")]
        public List<FolderDataHudl> SubFolders { get; set; }
        /// <summary>
        /// Which folder layout the folder is from; a folder of the new layout is known by
        /// NewFolderRootId.
        /// </summary>
        [JsonProperty("mode")]
        public MileNor.Integrations.Core.Models.PlayVideoData.HudlFolderMode Mode { get; set; }
        [JsonProperty("newFolderRootId")]
        public string NewFolderRootId { get; set; }
    }
    public class FolderDataQwikCut
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("playsId")]
        public string PlaysId { get; set; }
        [JsonProperty("isGame")]
        public virtual bool IsGame { get; set; }
        [JsonProperty("isPlayList")]
        public virtual bool IsPlayList { get; set; }
        [JsonProperty("subFolder")]
        public List<FolderDataQwikCut> SubFolders { get; set; }
    }
    /// <summary>
    /// Nests other game plans under SubFolders and lists gameplan summaries at each level; Id and
    /// Name are fields, and the two lists are properties.
    /// </summary>
    public class GamePlan
    {
        [JsonProperty("id")]
        public string Id;
        [JsonProperty("name")]
        public string Name;
        [JsonProperty("subFolders")]
        public List<GamePlan> SubFolders { get; set; }
        [JsonProperty("gameplanSummaries")]
        public List<GameplanSummary> GameplanSummaries { get; set; }
    }
    public class GameplanSummary
    {
        [JsonProperty("id")]
        public string Id;
        [JsonProperty("name")]
        public string Name;
    }
    /// <summary>
    /// The hub classes use hyphenated keys such as "heading-group-list" and "source-app", which
    /// can't be property names, so every member maps through JsonProperty.
    /// </summary>
    public class HubTitleSlide
    {
        [JsonProperty("source-app")]
        public string SourceApp { get; set; }
        [JsonProperty("server")]
        public string Server { get; set; }
        [JsonProperty("heading-group-list")]
        public List<HubHeadingGroupList> HeadingGroupList { get; set; }
        [JsonProperty("edit-list")]
        public List<HubEditList> EditList { get; set; }
    }
    public class HubEditList
    {
        [JsonProperty("title-slide-list")]
        public List<HubTitleSlideList> TitleSlideList { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("folder-list")]
        public List<HubFolderList> FolderList { get; set; }
    }
    /// <summary>
    /// Recursive: its "folder-list" key nests further HubFolderList objects, the same key
    /// HubEditList uses for its top-level folders.
    /// </summary>
    public class HubFolderList
    {
        [JsonProperty("folder-list")]
        public List<HubFolderList> Folders { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("color")]
        public string Color { get; set; }
        [JsonProperty("flat")]
        public string Flat { get; set; }
        [JsonProperty("play-list")]
        public List<HubPlayList> PlayList { get; set; }
    }
    public class HubPlayList
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("path")]
        public string Path { get; set; }
    }
    public class HubHeadingGroupList
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
    }
    public class HubTitleSlideList
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("path")]
        public string Path { get; set; }
    }
    /// <summary>
    /// Has no JsonProperty attributes, so Newtonsoft.Json uses the property names, such as PlayId
    /// and SlideGuid, as keys.
    /// </summary>
    public class PlayBookPlayList
    {
        public string PlayId { get; set; }
        public string Name { get; set; }
        public string FormattedNo { get; set; }
        public string SlideFile { get; set; }
        public string SlideGuid { get; set; }
    }
    /// <summary>
    /// Holds the integer data-type codes stored in DataColumn.DataType. Going to a JALRITEC type
    /// and back does not return every code unchanged: Integer (1) maps to Number and comes back as
    /// Double (2), and TimeSpan (4) maps to Date and comes back as DateTime (3). String and Boolean
    /// return unchanged.
    /// </summary>
    public static class PlayDataTypes
    {
        public const int String = 0;
        public const int Integer = 1;
        public const int Double = 2; 
        public const int DateTime = 3; 
        public const int TimeSpan = 4; 
        public const int Boolean = 5;

        /// <summary>
        /// Each of the six codes maps to a CLR type. A code outside 0 to 5 is missing from both
        /// Types and JALRITECColumnTypeMapping.
        /// </summary>
        public static readonly Dictionary<int, Type> Types = new Dictionary<int, Type>()
        {
            { String, typeof(string) },
            { Integer, typeof (int)},
            { Double, typeof (double)},
            { DateTime, typeof (DateTime)},
            { TimeSpan, typeof (TimeSpan)},
            { Boolean, typeof (bool)}
        };

        /// <summary>
        /// The JALRITEC column type of each code, as JALRITEC columns type their values: numbers
        /// as Number, dates and times as Date, the rest as Text.
        /// </summary>
        public static readonly Dictionary<int, JALRITECColumnSet.JALRITECColumnTypes> JALRITECColumnTypeMapping = new Dictionary<int, JALRITECColumnSet.JALRITECColumnTypes>()
        {
            { String, JALRITECColumnSet.JALRITECColumnTypes.Text },
            { Integer, JALRITECColumnSet.JALRITECColumnTypes.Number },
            { Double, JALRITECColumnSet.JALRITECColumnTypes.Number },
            { DateTime, JALRITECColumnSet.JALRITECColumnTypes.Date },
            { TimeSpan, JALRITECColumnSet.JALRITECColumnTypes.Date },
            { Boolean, JALRITECColumnSet.JALRITECColumnTypes.Boolean }
        };

        /// <summary>The code of each JALRITEC column type (a Number is a Double).</summary>
        public static readonly Dictionary<JALRITECColumnSet.JALRITECColumnTypes, int> DataTypeFromJALRITECColumnType = new Dictionary<JALRITECColumnSet.JALRITECColumnTypes, int>()
        {
            { JALRITECColumnSet.JALRITECColumnTypes.Text, String },
            { JALRITECColumnSet.JALRITECColumnTypes.Number, Double },
            { JALRITECColumnSet.JALRITECColumnTypes.Date, DateTime },
            { JALRITECColumnSet.JALRITECColumnTypes.Boolean, Boolean }
        };
    }
    public class Credentials
    {
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("password")]
        public string Password { get; set; }
    }

    /// <summary>
    /// DataType holds one of the PlayDataTypes codes; FieldKey is the column's identity for
    /// DataColumnComparer.
    /// </summary>
    public class DataColumn
    {
        [JsonProperty("fieldKey")]
        public string FieldKey { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("dataType")]
        public int DataType { get; set; }

        /// <summary>
        /// Returns Name, so the column shows as its name wherever it is turned into text.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// FieldKey becomes the TemplateName, and the column type comes from
        /// JALRITECColumnTypeMapping; for example DataType 4 (TimeSpan) gives a Date column. A
        /// DataType outside the six codes makes that indexer throw KeyNotFoundException.
        /// </summary>
        public JALRITECColumnSet.JALRITECColumn ToJALRITECColumn()
        {
            return new JALRITECColumnSet.JALRITECColumn
            {
                Name = Name,
                ColumnType = PlayDataTypes.JALRITECColumnTypeMapping[DataType],
                TemplateName = FieldKey
            };
        }
    }

    public class ColumnSet
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("columns")]
        public IEnumerable<DataColumn> Columns { get; set; }
    }

    /// <summary>
    /// Treats two columns as equal when their FieldKey strings match exactly (ordinal,
    /// case-sensitive), ignoring Name and DataType, so Distinct with this comparer keeps the first
    /// column of each key.
    /// </summary>
    public class DataColumnComparer : IEqualityComparer<DataColumn>
    {
        public bool Equals(DataColumn x, DataColumn y)
        {
            return x.FieldKey == y.FieldKey;
        }

        public int GetHashCode(DataColumn obj)
        {
            // Hashes the same FieldKey that Equals compares, which keeps the two methods
            // consistent for hash-based collections.
            return obj.FieldKey.GetHashCode();
        }
    }

    public class FolderDataCatapult
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("sobId")]
        public string SobId { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("hasPlays")]
        public virtual bool HasPlays { get; set; }
        [JsonProperty("isAutocutupEdit")]
        public bool IsAutocutupEdit { get; set; }
        [JsonProperty("autocutupFolderGuid")]
        public string AutocutupFolderGuid { get; set; }
        [JsonProperty("autocutupFilterGuid")]
        public string AutocutupFilterGuid { get; set; }
        [JsonProperty("autocutupPlayerGuid")]
        public string AutocutupPlayerGuid { get; set; }
        [JsonProperty("subFolder")]
        public List<FolderDataCatapult> SubFolders { get; set; }
        /// <summary>
        /// Computed on each read as Id, a hyphen, then the hash code of Name; for example Id "7"
        /// gives "7-" followed by that number. It has only a getter, so it is written under
        /// "cutupId" when serializing and ignored when reading.
        /// </summary>
        [JsonProperty("cutupId")]
        public string CutupId
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(Id);
                sb.Append("-");
                sb.Append(Name.GetHashCode());
                return sb.ToString();
            }
        }
    }
    public class Play
    {
        [JsonProperty("id")]
        public string Id;
        [JsonProperty("name")]
        public string Name;
        [JsonProperty("playFieldValues")]
        public Dictionary<string, string> PlayFieldValues { get; set; }
        [JsonProperty("originalOrder")]
        public int OriginalOrder { get; set; }
        [JsonProperty("clips")]
        public List<Clip> Clips { get; set; }
    }

    /// <summary>
    /// FrameStart and FrameEnd are whole-frame integers, while Duration and SnapConfidence are
    /// doubles.
    /// </summary>
    public class Clip
    {
        [JsonProperty("id")]
        public string Id;
        [JsonProperty("angle")]
        public string Angle;
        [JsonProperty("angleId")]
        public string AngleId;
        [JsonProperty("frameStart")]
        public int FrameStart;
        [JsonProperty("frameEnd")]
        public int FrameEnd;
        [JsonProperty("isCutup")]
        public bool IsCutup { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("duration")]
        public double Duration { get; set; }
        [JsonProperty("snapTime")]
        public int SnapTime { get; set; }
        [JsonProperty("snapConfidence")]
        public double SnapConfidence { get; set; }
        [JsonProperty("mediaTime")]
        public DateTime MediaTime { get; set; }
    }
    public class SideOfBall
    {
        [JsonProperty("id")]
        public string Id;
        [JsonProperty("name")]
        public string Name;
    }

    /// <summary>
    /// Has no JsonProperty attributes, so its keys are the property names as written, including
    /// SchooId.
    /// </summary>
    public class PlayListJob
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Partner { get; set; }
        public string SchooId { get; set; }
        public string FolderId { get; set; }
        public string FolderName { get; set; }
        public DateTime Created { get; set; }
        /// <summary>
        /// ToLocalTime shifts a Utc or Unspecified Created value into the machine's time zone,
        /// treating Unspecified as UTC, and returns a Local value unchanged.
        /// </summary>
        public DateTime CreatedLocalTime => Created.ToLocalTime();
        public string Status { get; set; }
        public string Message { get; set; }
        public List<PlayListJobLogMessage> Log { get; set; }
    }

    public class PlayListJobLogMessage
    {
        public DateTime LogDate { get; set; }
        /// <summary>
        /// Uses the same local-time conversion as PlayListJob.CreatedLocalTime, recomputed on each
        /// read.
        /// </summary>
        public DateTime LogDateLocalTime => LogDate.ToLocalTime();
        public string Message { get; set; }
        public bool IsError { get; set; }
        public string ExceptionMessage { get; set; }
        public string Exception { get; set; }
    }
}
