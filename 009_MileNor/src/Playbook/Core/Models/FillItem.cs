/*
 * Holds the title, drawing and play data used to fill a slot. Dispose deletes the files named by
 * TitleStyle and Drawing, so a FillItem owns those files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MileNor.Core.Helpers;

namespace MileNor.Playbook.Core.Models
{
    public class FillItem : IDisposable
    {
        public string Title { get; set; }
        public string TitleStyle { get; set; }
        public SizeF TitleStyleSize { get; set; }
        public string Drawing { get; set; }
        public SizeF DrawingSize { get; set; }
        public bool IsBlank { get; set; }
        /// <summary>
        /// Outer keys match regardless of case, so "Offense" and "offense" reach the same inner
        /// dictionary.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> PlayData { get; set; } = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
        public MileNor.Core.VideoInfo VideoInfo { get; set; } = null;
        public void Dispose()
        {
            FileHelper.SafeDeleteFile(TitleStyle);
            FileHelper.SafeDeleteFile(Drawing);
        }
    }
}
