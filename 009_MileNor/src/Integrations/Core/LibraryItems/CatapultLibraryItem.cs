using MileNor.Core;

namespace MileNor.Integrations.Core.LibraryItems
{
    /// <summary>
    /// Media library item tagged for the Catapult partner, rebuilt from a filled slot's VideoInfo.
    /// </summary>
    public class CatapultLibraryItem : MediaLibraryItem
    {
        public CatapultLibraryItem(VideoInfo videoInfo) : base(videoInfo)
        {
        }

        protected override string ItemType => "catapult";

        protected override string ApplicationName => "Catapult";
    }
}
