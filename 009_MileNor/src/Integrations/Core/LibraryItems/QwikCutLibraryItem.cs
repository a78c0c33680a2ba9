/*
 * Supplies the QwikCut type key and display name to MediaLibraryItem, which does all the work,
 * while the constructors only pass their arguments on.
 */
using MileNor.Core;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using MileNor.Playbook.Core.Models;
using System.Collections.Generic;
using System.Drawing;
using System.Text.Json;

namespace MileNor.Integrations.Core.LibraryItems
{
    /// <summary>
    /// Media library item tagged for the QwikCut partner. Playback and storage logic live in the base
    /// class.
    /// </summary>
    public class QwikCutLibraryItem : MediaLibraryItem
    {
        public QwikCutLibraryItem(VideoInfo videoInfo) : base(videoInfo)
        {
        }

        public QwikCutLibraryItem(string name, Play play, int playNumber, List<JALRITECAngle> angles, bool still, SizeF size)
            : base(name, play, playNumber, angles, still, size)
        {
        }

        /// <summary>
        /// Wraps the single angle in a one-element list and forces still to true, giving a picture
        /// item for that angle, for example one item for each angle that StillImageAngles returns.
        /// </summary>
        public QwikCutLibraryItem(string name, Play play, int playNumber, JALRITECAngle angles, SizeF size)
            : base(name, play, playNumber,  new List<JALRITECAngle>() { angles }, true, size)
        {
        }

        /// <summary>
        /// GenerateFillItem writes this value into the VideoInfo that the fill carries.
        /// </summary>
        protected override string ItemType => "qwikcut";

        protected override string ApplicationName => "QwikCut";
    }
}
