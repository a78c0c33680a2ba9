using MileNor.Integrations.Core.Models.Catapult;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    ///     Where in a Hub Pro coaching list a playbook should land.
    ///     </summary>
    public class HubProTarget
    {
        /// <summary>
        /// The id of an existing coaching list, or null when the list is being created.
        /// </summary>
        public string ListId { get; private set; }

        /// <summary>
        /// Set when a list should be created from content alone.
        /// </summary>
        public string NewListName { get; private set; }

        /// <summary>
        /// The destination folder for a list created from content.
        /// </summary>
        public string NewListFolderId { get; private set; }

        /// <summary>
        /// Set when a list should be created that Hub Pro will not keep.
        /// </summary>
        public string TempListName { get; private set; }

        /// <summary>
        /// Where in the list the playbook should start, as a 1-based row.
        /// </summary>
        /// <remarks>
        /// Optional. Left unset, the playbook goes at the end.
        /// </remarks>
        public int? At { get; set; }

        /// <summary>
        /// Only the temporary name decides this; a target with a saved list name is never
        /// temporary.
        /// </summary>
        public bool IsTemporaryList => TempListName != null;

        /// <summary>
        /// An existing-list target leaves both names null, so this is false for it.
        /// </summary>
        public bool CreatesList => NewListName != null || TempListName != null;

        public static HubProTarget ExistingList(string listId)
        {
            return new HubProTarget { ListId = listId };
        }

        public static HubProTarget NewSavedList(string name, string folderId)
        {
            return new HubProTarget
            {
                NewListName = name,
                NewListFolderId = folderId
            };
        }

        public static HubProTarget NewTemporaryList(string name)
        {
            return new HubProTarget { TempListName = name };
        }

        /// <summary>
        /// Checks the target is one the request can describe.
        /// </summary>
        public bool IsValid(out string failureReason)
        {
            failureReason = null;

            // Checked first, so a bad position fails even when no list is set. Zero and negatives
            // fail; 1 is the top row.
            if (At.HasValue && At.Value < 1)
            {
                failureReason = "The row to insert above must be 1 or greater.";
                return false;
            }

            // The checks follow the factory order: an existing list wins over a new or temporary
            // one if more than one is set.
            if (ListId != null)
            {
                if (!HubProListLink.IsListId(ListId))
                {
                    failureReason = "The coaching list id is not in the expected form.";
                    return false;
                }

                return true;
            }

            if (NewListName != null)
            {
                // An empty or blank name or folder fails here, although the property is non-null.
                if (string.IsNullOrWhiteSpace(NewListName) || string.IsNullOrWhiteSpace(NewListFolderId))
                {
                    failureReason = "A new list needs both a name and a folder.";
                    return false;
                }

                return true;
            }

            if (TempListName != null)
            {
                if (string.IsNullOrWhiteSpace(TempListName))
                {
                    failureReason = "A temporary list needs a name.";
                    return false;
                }

                return true;
            }

            // Reached only when no list id and no name of either kind was given.
            failureReason = "There is no coaching list to send to.";
            return false;
        }

        /// <summary>
        /// The manifest the request carries. The position is left out unless <paramref name="includeAt"/> is set.
        /// </summary>
        public HubProManifest ToManifest(bool includeAt)
        {
            // Only the fields the factory set are non-null, so the manifest carries one kind of
            // list target.
            return new HubProManifest
            {
                List = ListId,
                NewList = NewListName == null ? null : new HubProNewList { Name = NewListName, FolderId = NewListFolderId },
                NewTempList = TempListName == null ? null : new HubProNewTempList { Name = TempListName },
                At = includeAt ? At : null
            };
        }
    }
}
