using MileNor.Core;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using MileNor.Playbook.Core.Models;
using System.Collections.Generic;
using System.Drawing;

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

        public CatapultLibraryItem(string name, Play play, int playNumber, List<JALRITECAngle> angles, bool still, SizeF size)
            : base(name, play, playNumber, angles, still, size)
        {
        }

        protected override string ItemType => "catapult";

        protected override string ApplicationName => "Catapult";
    }
}
