/*
 * Holds named slide images and owns their disposal. Disposing the collection disposes every image
 * and empties the list. The indexer returns null for any index outside the list instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MileNor.PlayEditor.Controllers
{
    public class PlayDataThumbnails : IDisposable
    {
        List<PlayDataThumbnail> _thumbnails = new List<PlayDataThumbnail>();
        public void Add(string name, Image thumbnail)
        {
            _thumbnails.Add(new PlayDataThumbnail { Name = name, Thumbnail = thumbnail });
        }
        public PlayDataThumbnail this[int idx]
        {
            get
            {
                return idx >= 0 && idx < _thumbnails.Count ? _thumbnails[idx] : null;
            }
        }
        public void Dispose()
        {
            foreach (var thumbnail in _thumbnails)
            {
                thumbnail.Dispose();
            }
            _thumbnails.Clear();
        }
    }
    public class PlayDataThumbnail : IDisposable
    {
        public string Name { get; set; }
        public Image Thumbnail { get; set; }

        /// <summary>
        /// Sets the image to null after disposing it, so calling Dispose again does nothing.
        /// </summary>
        public void Dispose()
        {
            if (Thumbnail != null)
            {
                Thumbnail.Dispose();
                Thumbnail = null;
            }
        }
    }
}
