/*
 * Holds the shapes parsed for one play page and cuts the page into region rectangles. GetBounds
 * uses the boxes when there are any; otherwise it tries long rule lines, then a grid sized by how
 * the plays cluster. The title comes from a text block index in the source record, applied by
 * TrySetTitle, or else from the block with the largest font. The shape lists are filled from
 * outside after construction, so the title and bounds methods belong after that.
 */
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace MileNor.Core.PlayMakerPro
{
    public class PlayPage
    {
        /// <summary>
        /// Field 1 of the record is parsed as the title block's index; a non-integer value makes
        /// Int32.Parse throw.
        /// </summary>
        public PlayPage(IList<string> r)
        {
            _r = r;
            _pageTitleIdx = Int32.Parse(_r[1]);
            Boxes = new List<Box>();
            TextBlocks = new List<TextBlock>();
            Lines = new List<Line>();
            Plays = new List<Play>();
        }

        public IList<Box> Boxes { get; private set; }
        public IList<TextBlock> TextBlocks { get; private set; }
        public IList<Line> Lines { get; private set; }
        public IList<Play> Plays { get; private set; }

        /// <summary>
        /// Prefers the title set by TrySetTitle; otherwise finds the largest font size over all
        /// blocks and, among blocks using that size in any run, takes the one with the greatest
        /// Top. Each block needs at least one font, since Max over an empty Fonts list throws. With
        /// no text blocks it returns false and a null title.
        /// </summary>
        public bool TryGetTitle(out string title)
        {
            title = null;
            bool result = false;

            if (!string.IsNullOrEmpty(_pageTitle))
            {
                title = _pageTitle;
                result = true;
            }
            else
            if (this.TextBlocks.Count > 0)
            {
                var tbSizeMax = TextBlocks
                    .OrderByDescending(x => x.Fonts.Max(y => y.Size))
                    .FirstOrDefault();
                
                if (tbSizeMax != null)
                {                    
                    float fontSize = tbSizeMax.Fonts.Max(x => x.Size);
                    var tbMaxTop = TextBlocks
                        .Where(x => x.Fonts.Any(y => y.Size == fontSize))
                        .OrderByDescending(x => x.Top)
                        .FirstOrDefault();

                    if (tbMaxTop != null)
                    {
                        title = tbMaxTop.Text;
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Index 0 and any index at or past the block count are ignored, leaving _pageTitle null so
        /// TryGetTitle falls back to the font search.
        /// </summary>
        internal void TrySetTitle()
        {
            if (_pageTitleIdx > 0 && _pageTitleIdx < TextBlocks.Count)
            {
                _pageTitle = TextBlocks[_pageTitleIdx].Text;
            }
        }

        /// <summary>
        /// Replaces Plays with a new list ordered by box Top, then by Left among equal Tops.
        /// </summary>
        internal void OrderPlays()
        {
            var plays = Plays
                .OrderBy(x => x.BoxBounds.Top)
                .ThenBy(x => x.BoxBounds.Left)
                .ToList();

            Plays = plays;
        }

        /// <summary>
        /// Boxes take priority: when any exist, the line and play strategies are not tried.
        /// </summary>
        internal Rect[] GetBounds(Size pageSize)
        {
            var bounds = new List<Rect>();

            if (Boxes.Count > 0)
            {
                Rect? boxesBounds = null;
                foreach (var box in Boxes)
                {
                    var rArray = box.GetBoxesBounds();
                    bounds.AddRange(rArray);

                    if (boxesBounds != null)
                    {
                        boxesBounds = Rect.Union(boxesBounds.Value, box.Bounds);
                    }
                    else
                    {
                        boxesBounds = box.Bounds;
                    }
                }

                // Adds a strip from the page top down to the union of all box bounds and one from
                // its bottom to the page height, both as wide as the union. Example: a union
                // spanning y 100 to 700 on an 800-high page adds strips at y 0..100 and 700..800.
                if (boxesBounds.HasValue)
                {
                    var r = boxesBounds.Value;
                    if (r.Top > 0)
                    {
                        bounds.Add(new Rect(r.Left, 0, r.Width, r.Top));
                    }

                    if (r.Bottom < pageSize.Height)
                    {
                        bounds.Add(new Rect(r.Left, r.Bottom, r.Width, pageSize.Height - r.Bottom));
                    }
                }
            }
            else
            {
                Rect[] linesBounds;
                Rect[] playsBounds;

                if (TryGetBoundsByLines(pageSize, out linesBounds))
                {
                    bounds.AddRange(linesBounds);
                }
                else if (TryGetBoundsByPlay(pageSize, out playsBounds))
                {
                    bounds.AddRange(playsBounds);
                }
            }

            return bounds.ToArray();
        }

        /// <summary>
        /// Long solid lines (LineType 0) split the page: vertical ones taller than a third of the
        /// page, horizontal ones reaching within 200 units of both side edges. Y is flipped as page
        /// height minus Y. On success the lines used are removed from Lines, which later readers of
        /// Lines will see.
        /// </summary>
        private bool TryGetBoundsByLines(Size pageSize, out Rect[] bounds)
        {
            bounds = null;

            double minVerticalHeight = pageSize.Height / 3;
            int minFromPageEdge = 200;

            var linesV = this.Lines
                .Where(x => x.IsVertical && x.LineType == 0 && Math.Abs(x.BeginY - x.EndY) > minVerticalHeight)
                .OrderBy(x => x.BeginX); //Множество промежуточных линий

            var linesH = this.Lines
                .Where(x => x.IsHorizontal && x.LineType == 0 && Math.Min(x.BeginX, x.EndX) < minFromPageEdge && Math.Max(x.BeginX, x.EndX) > pageSize.Width - minFromPageEdge)
                .OrderByDescending(x => x.BeginY); //Множество промежуточных линий

            var linesVToRemove = new List<Line>();
            var linesHToRemove = new List<Line>();
            var linesToRemove = new List<Line>();


            if (linesV.Count() > 0 || linesH.Count() > 0)
            {
                var retangelsV = new List<Rect>();
                var retangelsH = new List<Rect>();

                double x = 0;
                double y = 0;
                double bottom = 0;
                double r = pageSize.Height;
                double b = pageSize.Height;
                // Each vertical line closes a column from the previous x to its BeginX, using that
                // line's vertical span; the last column runs to the right edge. Example: lines at
                // x 300 and 600 on a 900-wide page give columns 0..300, 300..600 and 600..900.
                foreach (var l in linesV)
                {
                    r = pageSize.Height - Math.Min(l.BeginY, l.EndY);
                    bottom = pageSize.Height - Math.Max(l.BeginY, l.EndY);

                    retangelsV.Add(new Rect(x, bottom, (l.BeginX - x), r - bottom));
                    x = l.BeginX;

                    linesToRemove.Add(l);
                }
                retangelsV.Add(new Rect(x, bottom, pageSize.Width - x, r - bottom));

                // Lines come highest BeginY first, so after the flip each closes a band from the
                // previous y up to its own; the last band reaches the page height.
                foreach (var l in linesH)
                {
                    int left = Math.Min(l.BeginX, l.EndX);
                    int right = Math.Max(l.BeginX, l.EndX);
                    b = pageSize.Height - l.BeginY;

                    retangelsH.Add(new Rect(0, y, pageSize.Width, b - y));
                    y = b;

                    linesToRemove.Add(l);
                }
                retangelsH.Add(new Rect(0, y, pageSize.Width, pageSize.Height - y));


                // Crosses every column with every band; overlaps over 50 units in both width and
                // height become regions, and where an overlap is smaller the whole band is added
                // once instead.
                var actualRetangels = new List<Rect>();
                foreach (var rV in retangelsV)
                {
                    foreach (var rH in retangelsH)
                    {
                        var rectA = Rect.Intersect(rV, rH);
                        if (rectA.Height > 50 && rectA.Width > 50)
                        {
                            actualRetangels.Add(rectA);
                        }
                        else
                        {
                            if(actualRetangels.Contains(rH) == false)
                            {
                                actualRetangels.Add(rH);
                            }
                        }
                    }
                }


                if (actualRetangels.Count > 0)
                {
                    foreach (var ls in linesToRemove)
                    {
                        Lines.Remove(ls);
                    }

                    bounds = actualRetangels.ToArray();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts columns by sorting plays on center X and adding one whenever the gap to the
        /// previous center exceeds half that previous player's width; rows work the same way with Y
        /// and height. The page is then split into equal cells. Example: centers at x 100, 105, 400
        /// and 700 with width 40 give gaps 5, 295 and 300, so three columns. With no plays the grid
        /// is a single cell covering the page, so this always returns true.
        /// </summary>
        private bool TryGetBoundsByPlay(Size pageSize, out Rect[] bounds)
        {
            bounds = null;

            int plusCols = 1;
            int plusRows = 1;

            var plays = Plays.OrderBy(x => x.PlayerCenter.X).ToArray();
            for (int i = 1; i < plays.Length; i++)
            {
                if (Math.Abs(plays[i].PlayerCenter.X - plays[i - 1].PlayerCenter.X) > (plays[i - 1].PlayerBounds.Width / 2))
                {
                    plusCols++;
                }
            }

            plays = Plays.OrderBy(x => x.PlayerCenter.Y).ToArray();
            for (int i = 1; i < plays.Length; i++)
            {
                if (Math.Abs(plays[i].PlayerCenter.Y - plays[i - 1].PlayerCenter.Y) > (plays[i - 1].PlayerBounds.Height / 2))
                {
                    plusRows++;
                }
            }

            Rect r = new Rect(pageSize);
            Size cellSize = new Size(pageSize.Width / plusCols, pageSize.Height / plusRows);
            var rl = new List<Rect>();
            for (int row = 0; row < plusRows; row++)
            {
                for (int col = 0; col < plusCols; col++)
                {
                    Point p = new Point(cellSize.Width * col, cellSize.Height * row);
                    Rect rr = new Rect(p, cellSize);
                    rl.Add(rr);
                }
            }

            bounds = rl.ToArray();
            return bounds.Length > 0;
        }




        IList<string> _r;

        int _pageTitleIdx;
        string _pageTitle = null;
    }
}
