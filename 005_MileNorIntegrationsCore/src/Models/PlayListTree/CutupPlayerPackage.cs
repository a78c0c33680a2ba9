using System.Collections.Generic;

namespace MileNor.Integrations.Core.Models.PlayListTree
{
    /// <summary>
    /// The cut-up player package that PackageService writes as camel-case JSON: the column set,
    /// one folder tree of entries, and the plays and slides that the entries name by id.
    /// </summary>
    public class CutupPlayerPackage
    {
        public int SchemaVersion { get; set; }
        public string PackageId { get; set; }
        public string Name { get; set; }
        public string Partner { get; set; }
        public PlayerColumnSet ColumnSet { get; set; }
        public PlayerFolder Root { get; set; }
        public Dictionary<string, PlayerPlay> Plays { get; set; }
        public Dictionary<string, SlideRef> Slides { get; set; }
    }

    public class PlayerFolder
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsPlaylist { get; set; }
        public List<PlayerFolder> Children { get; set; }
        public List<PlayerEntry> Entries { get; set; }
    }

    /// <summary>
    /// One place in a playlist: Kind "play" names a play by PlayId, Kind "slide" a slide by
    /// SlideGuid.
    /// </summary>
    public class PlayerEntry
    {
        public string Kind { get; set; }
        public string PlayId { get; set; }
        public string SlideGuid { get; set; }
        public string Name { get; set; }
    }

    public class SlideRef
    {
        public string Name { get; set; }
        public string Kind { get; set; }
        public string Url { get; set; }
        public string Mime { get; set; }
    }

    public class PlayerPlay
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string FormattedNo { get; set; }
        public string Image { get; set; }
        public List<PlayerViewAngle> ViewAngles { get; set; }
        public string PlayAsJson { get; set; }
        public Dictionary<string, string> Fields { get; set; }
    }

    /// <summary>
    /// A play's angle in the package: the members of MileNor.Core.ViewAngle.
    /// </summary>
    public class PlayerViewAngle : MileNor.Core.ViewAngle
    {
    }

    public class PlayerColumnSet
    {
        public string Name { get; set; }
        public List<PlayerColumn> Columns { get; set; }
        public List<PlayerAngle> Angles { get; set; }
    }

    public class PlayerColumn
    {
        public string Name { get; set; }
        public string TemplateName { get; set; }
        public string ColumnType { get; set; }
        public string LayoutType { get; set; }
        public List<string> Options { get; set; }
    }

    public class PlayerAngle
    {
        public string Id { get; set; }
        public string Value { get; set; }
    }
}
