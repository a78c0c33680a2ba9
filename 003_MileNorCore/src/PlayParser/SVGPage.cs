/*
 * Collects what is known about one parsed page: its file, title, any parse Error, play and parser
 * settings, play info, key-value play data, and thumbnail and title images as System.Drawing
 * images. It only holds data; no member checks or fills in any other.
 */
using MileNor.Core.RenlaNo;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MileNor.Core.PlayParser
{
    public class SVGPage
    {
        public string Filename { get; set; }

        public string Title { get; set; }

        public Exception Error { get; set; }

        public PlaySettings PlaySettings { get; set; }

        public GAESettings GAESettings { get; set; }
        public List<GAEDrillNote> GAEDrillNotes { get; set; }

        public ParserSettings ParserSettings { get; set; }

        public IPlayInfo PlayInfo { get; set; }

        /// <summary>
        /// Stays null until assigned, as do the other reference-type members.
        /// </summary>
        public Dictionary<string,string> PlayData { get; set; }

        public WRSettings WRSettings { get; set; }

        public SourceType SourceType { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail.
        /// </summary>
        /// <value>The thumbnail.</value>
        public Image Thumbnail { get; set; }

        /// <summary>
        /// Gets or sets the title image.
        /// </summary>
        /// <value>The title image.</value>
        public Image TitleAsImage { get; set; }
    }
}
