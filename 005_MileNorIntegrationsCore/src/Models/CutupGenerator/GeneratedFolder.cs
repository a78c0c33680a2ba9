/*
 * Tree of generated folders whose playlist nodes hold Play objects and embedded media in memory,
 * plus a compact form for JSON. Dehydrate, called on the root, walks the tree depth-first. It
 * moves each playlist's plays into one root PlayCatalog keyed by ID and its referenced media into
 * one root MediaCatalog, leaving only ID lists on each node. Hydrate, called on the same root
 * after loading, walks the tree again and rebuilds Plays and the media caches from those catalogs.
 * PlaylistEntries holds play IDs and "media:" IDs in one mixed order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using MileNor.Core.Models.Settings;
using MileNor.Playbook.Core.Models;

namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    public class GeneratedFolder
    {
        public string Name { get; set; }
        public bool IsPlaylist { get; set; }

        /// <summary>Legacy/test-facing: set full Play objects which are preserved in memory but NOT serialized.</summary>
        [JsonPropertyName("Plays")]
        public List<Play> LegacyPlays { get => null; set { if (value != null && value.Count > 0) Plays = value; } }
        /// <summary>Play IDs for serialization (populated by Dehydrate()).</summary>
        public List<string> PlayIds { get; set; }
        /// <summary>Compact play catalog — populated by Dehydrate(), used by Hydrate().</summary>
        public Dictionary<string, Play> PlayCatalog { get; set; }
        public Dictionary<string, List<PlayLink>> PlayLinks { get; set; }
        /// <summary>Compact media catalog — stores only media items referenced by playlists.</summary>
        public Dictionary<string, MediaItem> MediaCatalog { get; set; }

        /// <summary>
        /// Ordered list of entries inside this folder. String-based — IDs can reference
        /// either a PowerPoint slide (Play.Id) or a media asset (MediaItem.Id) persisted in
        /// <see cref="MediaCatalog"/>.
        /// </summary>
        public List<string> PlaylistEntries { get; set; }
        /// <summary>
        /// True only when at least one entry carries the "media:" prefix; computed, so it is not
        /// stored in JSON.
        /// </summary>
        [JsonIgnore]
        public bool HasMediaItems => PlaylistEntries != null && PlaylistEntries.Any(MediaItem.IsMediaId);
        /// <summary>
        /// Nothing here keeps this in step with Plays; ToString displays it for playlists.
        /// </summary>
        public int PlayCount { get; set; }
        public bool IsAdHoc { get; set; }
        public string SortRuleId { get; set; }
        public bool GenerateTitlePage { get; set; }
        public string FolderRuleId { get; set; }
        /// <summary>
        /// Not serialized, so after a JSON round trip this and GroupBoundaries come back unset.
        /// </summary>
        [JsonIgnore]
        public TitlePageConfig TitlePageConfig { get; set; }
        public List<GeneratedFolder> Children { get; set; } = new List<GeneratedFolder>();
        /// <summary>
        /// In-memory plays. Dehydrate empties this list, and Hydrate assigns a rebuilt list.
        /// </summary>
        [JsonIgnore]
        public List<Play> Plays { get; set; } = new List<Play>();
        public Dictionary<string, string> TitleElements { get; set; }
        [JsonIgnore]
        public List<GroupBoundary> GroupBoundaries { get; set; }

        /// <summary>
        /// Per-node media cache keyed by media ID. Dehydrate nulls it on every node, and Hydrate
        /// rebuilds it for playlists that have entries.
        /// </summary>
        [JsonIgnore] internal Dictionary<string, MediaItem> _mediaItems;
        /// <summary>Read-only view of embedded media items. Populated after <see cref="Hydrate"/>.</summary>
        [JsonIgnore]
        public IReadOnlyDictionary<string, MediaItem> MediaItems => _mediaItems ?? new Dictionary<string, MediaItem>();

        public void InsertMediaItem(MediaItem item, int index = -1)
        {
            // On the first insert the entry list is seeded from the current Plays, in order, so
            // media can sit between plays. For example, plays A,B with index 1 give A, media, B. A
            // negative or out-of-range index appends. A null item throws when its Id is read.
            if (PlaylistEntries == null)
            {
                PlaylistEntries = new List<string>();
                foreach (var play in Plays)
                    if (!string.IsNullOrEmpty(play.Id)) PlaylistEntries.Add(play.Id);
            }
            if (_mediaItems == null) _mediaItems = new Dictionary<string, MediaItem>();
            _mediaItems[item.Id] = item;
            if (index < 0 || index >= PlaylistEntries.Count)
                PlaylistEntries.Add(item.Id);
            else
                PlaylistEntries.Insert(index, item.Id);
        }

        /// <summary>Removes a media entry from the playlist and its catalog. Returns true if present.</summary>
        public bool RemoveMediaItem(string mediaId)
        {
            // The result reflects only the playlist entry, and only its first occurrence is
            // removed. The cache entry is dropped either way.
            bool removed = false;
            if (PlaylistEntries != null)
                removed = PlaylistEntries.Remove(mediaId);
            _mediaItems?.Remove(mediaId);
            return removed;
        }

        /// <summary>
        /// Moves Play objects into PlayCatalog and clears the inline Plays list.
        /// Called before JSON serialization to avoid duplicating shared Play objects.
        /// </summary>
        public void Dehydrate()
        {
            // The catalogs are rebuilt on every call and live on this root, so a Play shared by
            // several playlists is stored once.
            PlayCatalog = new Dictionary<string, Play>();
            MediaCatalog = new Dictionary<string, MediaItem>();
            DehydrateRecursive(this);
            // Left null rather than empty; Hydrate treats both the same way.
            if (MediaCatalog.Count == 0) MediaCatalog = null;
        }

        /// <summary>
        /// Reconstitutes Plays from PlayCatalog using PlaylistEntries order.
        /// No-op if no catalog is present (e.g. in-memory generated folders).
        /// </summary>
        public void Hydrate()
        {
            // With no catalogs the folder is still in its in-memory form, so returning here keeps
            // existing Plays from being replaced with empty lists.
            bool hasPlayCatalog  = PlayCatalog  != null && PlayCatalog.Count  > 0;
            bool hasMediaCatalog = MediaCatalog != null && MediaCatalog.Count > 0;
            if (!hasPlayCatalog && !hasMediaCatalog) return;
            HydrateRecursive(this);
        }

        private void DehydrateRecursive(GeneratedFolder node)
        {
            // Applies only to playlists that have plays. Both branches record each play with a
            // non-empty ID into PlayIds in Plays order; plays without an ID are dropped.
            if (node.IsPlaylist && node.Plays != null && node.Plays.Count > 0)
            {
                // Populate Play catalog
                if (node.PlaylistEntries != null && node.PlaylistEntries.Count > 0)
                {
                    node.PlayIds = new List<string>();
                    foreach (var play in node.Plays)
                    {
                        if (!string.IsNullOrEmpty(play.Id))
                        {
                            // The first Play object seen for an ID wins. A later, different object
                            // with the same ID is replaced by the first one on Hydrate.
                            if (!PlayCatalog.ContainsKey(play.Id))
                                PlayCatalog[play.Id] = play;
                            node.PlayIds.Add(play.Id);
                        }
                    }
                }
                else
                {
                    node.PlayIds = new List<string>(node.Plays.Count);
                    foreach (var play in node.Plays)
                    {
                        if (!string.IsNullOrEmpty(play.Id))
                        {
                            if (!PlayCatalog.ContainsKey(play.Id))
                                PlayCatalog[play.Id] = play;
                            node.PlayIds.Add(play.Id);
                        }
                    }
                }

                // This clears the same list instance, so any holder of that list sees it empty
                // until Hydrate assigns a new one.
                node.Plays.Clear();
            }
            else if (node.IsPlaylist)
            {
                // An empty playlist loses any PlayIds left from an earlier Dehydrate.
                node.PlayIds = null;
            }

            // Catalog referenced media into the top-level MediaCatalog.
            if (node.IsPlaylist && node.PlaylistEntries != null && node._mediaItems != null)
            {
                // Only media whose IDs are still in PlaylistEntries are catalogued; cached items
                // no longer listed are discarded when the cache is nulled below.
                foreach (var entry in node.PlaylistEntries)
                {
                    if (MediaItem.IsMediaId(entry) && node._mediaItems.TryGetValue(entry, out var mi))
                    {
                        if (!MediaCatalog.ContainsKey(entry))
                            MediaCatalog[entry] = mi;
                    }
                }
            }

            // Free node's _mediaItems cache — already in catalog.
            node._mediaItems = null;

            if (node.Children != null)
                foreach (var child in node.Children)
                    DehydrateRecursive(child);
        }

        private void HydrateRecursive(GeneratedFolder node)
        {
            if (node.IsPlaylist)
            {
                // Entries take precedence over PlayIds. For example, [A, media:x, B] gives Plays
                // [A, B] and a cache holding media:x. IDs missing from the catalogs are skipped.
                if (node.PlaylistEntries != null && node.PlaylistEntries.Count > 0)
                {
                    node.Plays = new List<Play>();
                    node._mediaItems = new Dictionary<string, MediaItem>();
                    foreach (var entry in node.PlaylistEntries)
                    {
                        if (MediaItem.IsMediaId(entry))
                        {
                            if (MediaCatalog != null && MediaCatalog.TryGetValue(entry, out var mi))
                                node._mediaItems[entry] = mi;
                        }
                        else if (PlayCatalog != null && PlayCatalog.TryGetValue(entry, out var play))
                        {
                            node.Plays.Add(play);
                        }
                    }
                }
                else if (node.PlayIds != null && node.PlayIds.Count > 0)
                {
                    // Used when the node has no entries; rebuilds Plays in PlayIds order.
                    node.Plays = new List<Play>(node.PlayIds.Count);
                    foreach (string id in node.PlayIds)
                    {
                        if (PlayCatalog.TryGetValue(id, out var play))
                            node.Plays.Add(play);
                    }
                }
            }

            // Non-playlist nodes keep their own Plays untouched; only their children are visited.
            if (node.Children != null)
                foreach (var child in node.Children)
                    HydrateRecursive(child);
        }

        public override string ToString()
        {
            // A playlist shows its count, e.g. "Offense (12)".
            return IsPlaylist ? $"{Name} ({PlayCount})" : (Name ?? string.Empty);
        }
    }
}
