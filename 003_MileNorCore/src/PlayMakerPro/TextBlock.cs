/*
 * Holds one text block from an imported page. Its text is built by appending fragments, and its
 * line starts come from AddCB. Each character's font is found by matching its position against the
 * CNTexts runs and taking the font at the same index in Fonts. Bounds measures each line run by
 * run with a GDI text measure and anchors the box at the transformed Left and Top. Bounds and
 * Center are computed once and cached, so every fragment, line start and font should be added
 * before either is read.
 */
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace MileNor.Core.PlayMakerPro
{
    public class TextBlock : Shape
    {
        /// <summary>
        /// Fields 6 and 7 of the record are parsed as the untransformed left and top position.
        /// </summary>
        public TextBlock(List<string> cr, Transform transform)
            : base(transform)
        {
            _cr = cr;
            Left = Int32.Parse(_cr[6]);
            Top = Int32.Parse(_cr[7]);

            _cb = new List<Tuple<int, int>>();
            _text = new StringBuilder();
            this.Fonts = new List<TextBlockFont>();
            this.CNTexts = new List<CNText>();
        }

        public string Text
        {
            get
            {
                return _text.ToString();
            }
        }

        public IList<TextBlockFont> Fonts { get; private set; }
        public IList<CNText> CNTexts { get; private set; }

        public int Left { get; private set; }
        public int Top { get; private set; }

        /// <summary>
        /// Each _cb entry's Item2 is a line's start offset; a line runs to the next start, and the
        /// last line to the end of the text. Example: text "Play 1Right" with starts 0 and 6 gives
        /// "Play 1" and "Right". At least one entry is needed, since the last one is indexed
        /// directly.
        /// </summary>
        public IList<string> Lines
        {
            get
            {
                var cbLines = new List<string>();

                string allT = this.Text;

                for (int row = 0; row < _cb.Count - 1; row++)
                {
                    int lLen = _cb[row + 1].Item2 - _cb[row].Item2; //Длина строки
                    cbLines.Add(allT.Substring(_cb[row].Item2, lLen));
                }

                int lLen2 = allT.Length - _cb[_cb.Count - 1].Item2;
                cbLines.Add(allT.Substring(_cb[_cb.Count - 1].Item2, lLen2));

                return cbLines;
            }
        }

        public Rect Bounds
        {
            get
            {
                if (_bounds == null)
                {
                    _bounds = GetBounds();
                }
                return _bounds.Value;
            }
        }
        Rect? _bounds = null;

        /// <summary>
        /// Midpoint of Bounds, cached separately, so it reflects Bounds as first computed.
        /// </summary>
        internal Point Center
        {
            get
            {
                if (_center == null)
                {
                    double x = (this.Bounds.Left + this.Bounds.Right) / 2;
                    double y = (this.Bounds.Top + this.Bounds.Bottom) / 2;

                    _center = new Point(x, y);
                }
                return _center.Value;
            }
        }
        Point? _center = null;

        internal void AddCB(List<string> cb)
        {
            // Item2 is the line start offset that Lines reads.
            _cb.Add(new Tuple<int, int>(Int32.Parse(cb[1]), Int32.Parse(cb[2])));
        }

        /// <summary>
        /// Takes the fragment from field 3. An empty fragment stands for a line break, and a
        /// leading character with code 1 becomes a newline, so that character followed by "Go"
        /// appends a newline and then "Go".
        /// </summary>
        internal void SetCT(List<string> ct)
        {
            string text = ct[3];
            if (text.Length == 0)
            {
                text = Environment.NewLine;
            }
            else
            {
                if (text[0] == 1)
                {
                    if (text.Length == 1)
                    {
                        text = Environment.NewLine;
                    }
                    else
                    {
                        text = Environment.NewLine + text.Substring(1);
                    }
                }
            }

            _text.Append(text);
        }

        /// <summary>
        /// Drops the fragment's first character and appends the rest on a new line; null or empty
        /// input adds nothing.
        /// </summary>
        internal void AppendCT(string ct)
        {
            if (!string.IsNullOrEmpty(ct))
            {
                var addT = ct.Substring(1);
                _text.Append(Environment.NewLine + addT);
            }
        }


        /// <summary>
        /// Lines that are empty or exactly a newline get the height of "X" in the font at the
        /// preceding character. Other lines are measured in runs: consecutive characters sharing
        /// one font object are measured together, widths add up, and the tallest run sets the line
        /// height. Newline characters advance position but join no run. Width is the widest line
        /// plus 10 percent, height is the sum of line heights, and the top is shifted down by the
        /// height divided by the fixed factor below.
        /// </summary>
        Rect GetBounds()
        {
            int position = 0;
            double width = 0;
            double height = 0;

            var lines = this.Lines;
            for (int line = 0; line < lines.Count; line++)
            {
                Size size = new Size();
                double finalW = 0;
                double finalH = 0;

                if (lines[line].Length == 0 || lines[line] == Environment.NewLine)
                {
                    //Определим шрифт на предыдущей строке, себе шрифтов мы таки и не нашли, а пустую строку мы таки посчитали, значить она должна иметь высоту строки выше
                    int pp = position == 0 ? 0 : position - 1;
                    var currentFont = GetFontForPosition(pp);
                    size = WPFHelper.GetSizeForTextGDI("X", currentFont.Name, currentFont.Size, currentFont.Bold, currentFont.Italic, true);
                    finalH = size.Height;
                }
                else
                {
                    var currentText = new StringBuilder();
                    TextBlockFont newFont = null;
                    TextBlockFont prevFont = null;

                    // Example: with CNTexts [0,3) and [3,8) and the line "Hi there", "Hi " is
                    // measured in the first font and "there" in the second.
                    for (int c = 0; c < lines[line].Length; c++)
                    {
                        if (!EOLChars.Contains(lines[line][c]))
                        {
                            newFont = GetFontForPosition(position);

                            if (prevFont != newFont)
                            {
                                if (prevFont != null)
                                {
                                    size = WPFHelper.GetSizeForTextGDI(currentText.ToString(), prevFont.Name, prevFont.Size, prevFont.Bold, prevFont.Italic, true);
                                    finalW += size.Width;
                                    if (size.Height > finalH)
                                        finalH = size.Height;
                                }

                                currentText = new StringBuilder();
                                prevFont = newFont;
                                currentText.Append(lines[line][c]);
                            }
                            else
                            {
                                currentText.Append(lines[line][c]);
                            }
                        }
                        position++;
                    }


                    // Measures the last pending run, which the loop leaves open because it only
                    // measures a run when the font changes.
                    size = WPFHelper.GetSizeForTextGDI(currentText.ToString(), newFont.Name, newFont.Size, newFont.Bold, newFont.Italic, true);
                    finalW += size.Width;
                    if (size.Height > finalH)
                        finalH = size.Height;
                }

                if (finalW > width)
                    width = finalW;

                height = height + finalH;
            }

            var finalSize = new Size(width * 1.10, height);

            double yAdjust = finalSize.Height / 4.733333333;

            // Only the corner goes through the transform; width and height stay in measured units.
            var leftTop = this.Transform.Transform(new Point(this.Left, this.Top));

            return new Rect(leftTop.X, leftTop.Y + yAdjust, finalSize.Width, finalSize.Height);
        }

        TextBlockFont[] BuildFontArray()
        {
            var fontArray = new List<TextBlockFont>();

            for (int i = 0; i < _text.Length; i++)
            {
                var ctItem = CNTexts.Where(x => i >= x.Start && i < x.End).FirstOrDefault();
                if (ctItem != null)
                {
                    int index = this.CNTexts.IndexOf(ctItem);
                    fontArray.Add(this.Fonts[index]);
                }
                else
                {
                    fontArray.Add(this.Fonts.Last());
                }
            }

            return fontArray.ToArray();
        }

        /// <summary>
        /// Takes the first CNText whose half-open range [Start, End) holds the position and returns
        /// the font at that run's index, so Fonts and CNTexts must line up one to one. Positions
        /// outside every run get the last font, so Fonts must not be empty.
        /// </summary>
        TextBlockFont GetFontForPosition(int position)
        {
            var ctItem = CNTexts.Where(x => position >= x.Start && position < x.End).FirstOrDefault();
            if (ctItem != null)
            {
                int index = this.CNTexts.IndexOf(ctItem);
                return this.Fonts[index];
            }
            else
            {
                return this.Fonts.Last();
            }
        }

        Dictionary<int, Tuple<int, int>> BuildLineDictionary()
        {
            var ld = new Dictionary<int, Tuple<int, int>>();

            //Текущая последняя позиция в тексте.
            int currentPosition = _text.Length;

            for (int i = _text.Length - 1; i <= 0; i--)
            {
                ld.Add(i, new Tuple<int, int>(_cb[i].Item2, currentPosition));
                currentPosition = _cb[i].Item2;
            }

            return ld;
        }


        /// <summary>
        /// Characters of the platform newline, skipped when building runs.
        /// </summary>
        static readonly char[] EOLChars = Environment.NewLine.ToCharArray();
        List<string> _cr = null;
        List<Tuple<int, int>> _cb;
        StringBuilder _text = null;
    }
}
