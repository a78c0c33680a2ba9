/*
 * Reads the text shapes on a PowerPoint notes page through COM interop, and defines small holders
 * for filename ids and per-play notes. The constructor that takes a SlideRange walks its shapes
 * and passes each text frame's text to ParseText. Filenames starts out empty in both constructors.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MileNor.Core.Models
{
    public class FilenamesNotes
    {
        public FilenamesNotes()
        {
            Filenames = new List<FilenameId>();
        }

        public FilenamesNotes(SlideRange notesPage)
        {
            Filenames = new List<FilenameId>();
            var shapes = notesPage.Shapes;
            // PowerPoint collections are 1-based, so the loop runs from 1 to Count inclusive.
            for (int i = 1; i <= shapes.Count; i++)
            {
                var shape = shapes[i];
                if (shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    var txt = shape.TextEffect;
                    ParseText(txt.Text);
                    // Each COM wrapper taken here is released explicitly so the PowerPoint object
                    // is not held until the finalizer runs.
                    Marshal.ReleaseComObject(txt);
                    Marshal.ReleaseComObject(shape);
                }
            }
            Marshal.ReleaseComObject(shapes);
        }

        private void ParseText(string text)
        {
            int num = 0;
            // The split uses each character of Environment.NewLine on its own, so a CRLF break
            // produces an empty entry between lines, which the length check below skips.
            var strs = text.Split(Environment.NewLine.ToCharArray());
            foreach (var str in strs)
            {
                // Lines shorter than four characters are skipped so that Substring(0, 4) cannot
                // throw.
                if (!string.IsNullOrEmpty(str) && str.Length > 3)
                {

                    // The first four characters are compared in lower case, so "Play", "PLAY" and
                    // "play" all match. A line that is exactly "play" adds to num, while "play7"
                    // yields the rest, "7", as playNo.
                    switch (str.Substring(0, 4).ToLower())
                    {
                        case "play":
                            if (str.Length == 4)
                            {
                                num++;
                            }
                            else
                            {
                                var playNo = str.Substring(4);
                            }
                            break;

                        case "note":
                            break;

                        default:
                            break;
                    }
                }
            }

        }

        public List<FilenameId> Filenames { get; private set; }

        public void AddSlideNotes()
        {
        }

    }

    public class FilenameId
    {
        public FilenameId(string filename)
        {
            // Each FilenameId gets a new GUID string, so two instances for the same filename still
            // have different Ids.
            Id = Guid.NewGuid().ToString();
            Filename = filename;
        }

        public string Id { get; private set; }
        public string Filename { get; private set; }
    }

    public class FileNameNote
    {
        public string Id { get; set; }
        public int PlayNo { get; set; }
        public string Note { get; set; }

    }
}
