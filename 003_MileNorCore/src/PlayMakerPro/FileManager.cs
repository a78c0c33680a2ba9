/*
 * Reads a playbook text file line by line. The first three lines of fixed-width fields build the
 * PlayBook, and each later line is dispatched on its first character (sometimes its second) to
 * create a page, box, play, line or text block, or to fill the most recently created one. Order in
 * the file therefore matters: an R line opens the page for later records, OX starts a play that O,
 * D and S lines fill, L starts a line that P and A lines extend, and CR opens a text block for the
 * C lines that follow. When parsePlays is set, a second pass assigns boxes, stray players, text
 * blocks and lines to plays.
 */
namespace MileNor.Core.PlayMakerPro
{
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Windows;

	public static class FileManager
	{
		/// <summary>
		/// A line starting with character code 1 continues the text of the current text block.
		/// </summary>
		private const char StartOfHeading = (char)1;
		/// <summary>
		/// Widths of the successive header fields. Field 0 is compared with "Playbook 4.0" to
		/// choose the layouts below.
		/// </summary>
		private static readonly int[] headerLayout = new[] { 12, 33, 3, 3, 3, 3, 7 };

		/// <summary>
		/// The 45 and 40 variants are selected by that header check: only the exact "Playbook 4.0"
		/// text gets the 40 layouts, and every other header gets the 45 ones.
		/// </summary>
		private static readonly int[] z45Layout = new[] { 1, 34, 32, 3, 3, 3, 3 };
		private static readonly int[] z40Layout = new[] { 1, 34, 22, 3, 3, 3, 3 };
		private static readonly int[] mLayout = new[] { 1, 5, 5, 5, 5, 5 };
		private static readonly int[] rLayout = new[] { 1, 4 };
		private static readonly int[] b45Layout = new[] { 1, 6, 6, 6, 6, 5, 3, 4, 3, 3, 3, 3, 4, 4, 3, 3, 3, 3 };
		private static readonly int[] b40Layout = new[] { 1, 6, 6, 6, 6, 5, 3, 4, 3, 3, 3, 3, 4, 4, 3 };

		/// <summary>
		/// Player records are cut after their two-character tag into repeating chunks of these
		/// widths, one chunk per player.
		/// </summary>
		private static readonly int playerPositionWidth = 6;
		private static readonly int playerTypeWidth = 3;
		private static readonly int playerVisibleWidth = 3;
		private static readonly int playerRotationWidth = 5;
		private static readonly int playerColorWidth = 3;

		private static readonly int[] sLayout = new[] { 1, 4, 4, 4, 4 };
		private static readonly int[] lLayout = new[] { 1, 3, 3, 6, 6, 6, 6, 6, 6, 6, 6, 4, 3, 4 };
		private static readonly int[] pLayout = new[] { 1, 6, 6, 3 };
		private static readonly int[] aLayout = new[] { 1, 3 };
		/// <summary>
		/// The C-prefixed layouts start with a field of width 2, which holds the two-character tag.
		/// </summary>
		private static readonly int[] crLayout = new[] { 2, 36, 3, 4, 4, 6, 6, 6 };
		private static readonly int[] cbLayout = new[] { 2, 4, 5 };
		private static readonly int[] ctLayout = new[] { 2, 5, 4 };
		private static readonly int[] csLayout = new[] { 2, 5, 4, 3, 4, 34 };
		private static readonly int[] cnLayout = new[] { 2, 5, 4, 4 };


		public static PlayBook Import(string filename, bool parsePlays)
		{
			PlayPage page = null;
			Play play = null;
			Line line = null;
			TextBlock textblock = null;
			PlayBook playBook = null;
			using (var sr = File.OpenText(filename))
			{
				// The header, settings and metrics lines are consumed in this fixed order before
				// the tagged records begin.
				var heading = ProcessLine(sr.ReadLine(), headerLayout);
				var zLayout = z45Layout;
				var bLayout = b45Layout;
				if (heading[0].Trim() == "Playbook 4.0")
				{
					zLayout = z40Layout;
					bLayout = b40Layout;
				}

				var settings = ProcessLine(sr.ReadLine(), zLayout);
				var metrics = ProcessLine(sr.ReadLine(), mLayout);
				playBook = new PlayBook(filename,heading,settings,metrics);
				string text;
				// Lines whose tag matches no case, and the U, W, M, N, Q, CO, CP and CQ tags, are
				// read and skipped.
				while ((text = sr.ReadLine()) != null)
				{
					switch (text[0])
					{
						case 'R':
							var rPage = ProcessLine(text, rLayout);
							page = new PlayPage(rPage);
							playBook.Pages.Add(page);
							break;
						case 'B':
							var boxes = ProcessLine(text, bLayout);
							page.Boxes.Add(new Box(boxes, playBook.Transform));
							break;
						case 'O':
							switch (text[1])
							{
								case 'X':
									// The result is the tag followed by one string per player
									// chunk. OX is the only record that creates a new play, and it
									// adds that play to the current page.
									var ox= ProcessLine(text, 2, playerPositionWidth);
									play = new Play(playBook.Font, playBook.PageInfo.Dpi, playBook.Transform);
									page.Plays.Add(play);
									play.SetOX(ox);							
									break;
								case 'Y':
									var oY = ProcessLine(text, 2, playerPositionWidth);
									play.SetOY(oY);
									break;
								case 'T':
									var oType = ProcessLine(text, 2, playerTypeWidth);
									play.SetOType(oType);
									break;
								case 'S':
									var oSType = ProcessLine(text, 2, playerTypeWidth);
									play.SetOSType(oSType);
									break;
								case 'V':
									var v = ProcessLine(text, 2, playerVisibleWidth);
									play.SetOV(v);
									break;
								case 'R':
									var r = ProcessLine(text, 2, playerRotationWidth);
									play.SetOR(r);
									break;
								case 'C':
									var c = ProcessLine(text, 2, playerColorWidth);
									play.SetOC(c);
									break;
								case 'U':
									break;
								case 'W':
									break;
							}				
							break;
						case 'D':
							switch (text[1])
							{
								case 'X':
									var dx = ProcessLine(text, 2, playerPositionWidth);
									play.SetDX(dx);
									break;
								case 'Y':
									var dY = ProcessLine(text, 2, playerPositionWidth);
									play.SetDY(dY);
									break;
								case 'T':
									var dType = ProcessLine(text, 2, playerTypeWidth);
									play.SetDType(dType);
									break;
								case 'S':
									var dSType = ProcessLine(text, 2, playerTypeWidth);
									play.SetDSType(dSType);
									break;
								case 'V':
									var v= ProcessLine(text, 2, playerVisibleWidth);
									play.SetDV(v);
									break;
								case 'R':
									var r = ProcessLine(text, 2, playerRotationWidth);
									play.SetDR(r);
									break;
								case 'C':
									var c = ProcessLine(text, 2, playerColorWidth);
									play.SetDC(c);
									break;
								case 'U':
									break;
								case 'W':
									break;
							}						
							break;
						case 'S':
							var sLine = ProcessLine(text, sLayout);
							play.SetS(sLine);
							break;
						case 'L':
							var lLine = ProcessLine(text, lLayout);
							// Each L record is followed by its starting point in P layout. Reading
							// it here keeps the main loop from treating that point as a segment.
							var pLine = ProcessLine(sr.ReadLine(), pLayout);
							line = new Line(lLine, pLine, playBook.Transform);
							page.Lines.Add(line);
							break;
						case 'P':
							// Later P lines add straight segments to the most recently started
							// line.
							var p0 = ProcessLine(text, pLayout);
							line.LineSegments.Add(new LinePoint(p0, playBook.Transform));
							break;
						case 'A':
							var aLine = ProcessLine(text, aLayout);
							// An A record is followed by a P-layout line that supplies the arc's
							// point and segment type.
							var pArc = ProcessLine(sr.ReadLine(), pLayout);
							line.LineSegments.Add(new LineArc(aLine, pArc, playBook.Transform));
							break;
						case 'C':
							switch (text[1])
							{
								case 'R':
									var cr = ProcessLine(text, crLayout);
									textblock = new TextBlock(cr, playBook.Transform);
									page.TextBlocks.Add(textblock);
									break;
								case 'B':
									var cb = ProcessLine(text, cbLayout);
									textblock.AddCB(cb);
									break;
								case 'T':
									// The CT text has no fixed length, so the variable split keeps
									// everything after the fixed fields as one last entry.
									var ct = ProcessVariableLine(text, ctLayout);
									textblock.SetCT(ct);
									break;
								case 'S':
									var cs = ProcessLine(text, csLayout);
									textblock.Fonts.Add(new TextBlockFont(cs,playBook.PageInfo.ScaleTextFont));
									break;
								case 'N':
									var cn = ProcessLine(text, cnLayout);
									textblock.CNTexts.Add(new CNText(cn));
									break;
								case 'O':
									break;
								case 'P':
									break;
								case 'Q':
									break;
							}							
							break;
						case StartOfHeading:
							textblock.AppendCT(text);
							break;
						case 'M':
							break;
						case 'N':
							break;
						case 'Q':
							break;
					}
				}
			}
			if (parsePlays)
				foreach (var playPage in playBook.Pages)
				{
					playPage.TrySetTitle();
					// Every page rectangle that fully contains a play's PlayerBounds is added to
					// that play's Boxes.
					var playPageBounds = playPage.GetBounds(playBook.PageInfo.Size);
					foreach (var rectangle in playPageBounds)
					{
						var plays = playPage.Plays.Where(x => rectangle.Contains(x.PlayerBounds));
						foreach (var p in plays)
							p.Boxes.Add(rectangle);
					}
					// For plays whose BoxBounds is Rect.Empty, each visible player moves to the
					// first play with a box containing the player's center. A player no play
					// claims instead adds the page rectangle around it, once, to this play's
					// Boxes.
					foreach (var box in playPage.Plays.Where(x => x.BoxBounds == Rect.Empty))
					{
						// ToList takes a snapshot, so players can be removed from box.Offense
						// inside the loop.
						var offense = box.Offense.Where(x => x.Visible).ToList();
						var rects = new List<Rect>();
						foreach (var player in offense)
						{
							var p = playPage.Plays.Where(x => x.Boxes.Any(y => y.Contains(player.Center))).FirstOrDefault();
							if (p != null)
							{
								box.Offense.Remove(player);
								p.Offense.Add(player);
							}
							else
							{
								var rect = playPageBounds.Where(x => x.Contains(player.Center)).FirstOrDefault();
								if (!rects.Contains(rect))
									rects.Add(rect);
							}
						}
						var defense = box.Defense.Where(x => x.Visible).ToList();
						foreach (var player in defense)
						{
							var p = playPage.Plays.FirstOrDefault(x => x.Boxes.Any(y => y.Contains(player.Center)));
							if (p != null)
							{
								box.Defense.Remove(player);
								p.Defense.Add(player);
							}
							else
							{
								var rect = playPageBounds.FirstOrDefault(x => x.Contains(player.Center));
								if (!rects.Contains(rect))
									rects.Add(rect);
							}
						}
						foreach (var rect in rects)
							box.Boxes.Add(rect);
					}
					foreach (var pagePlay in playPage.Plays)
					{
						// ToArray is needed because the loop removes these text blocks from
						// playPage.TextBlocks while walking them.
						var textBlocks = playPage.TextBlocks.Where(x => pagePlay.BoxBounds.Contains(x.Center)).ToArray();
						foreach (var tb in textBlocks)
						{
							pagePlay.TextBlocks.Add(tb);
							playPage.TextBlocks.Remove(tb);
						}
						// The same snapshot applies to lines. A line moves only when its whole
						// Bounds lies inside the play's BoxBounds, and a text block needs only its
						// Center inside.
						var lines = playPage.Lines.ToArray();
						foreach (var l in lines.Where(x => pagePlay.BoxBounds.Contains(x.Bounds)))
						{
							pagePlay.Lines.Add(l);
							playPage.Lines.Remove(l);
						}
					}
					// Ordering runs after all players, text blocks and lines have been assigned.
					playPage.OrderPlays();
				}
			return playBook;
		}

		/// <summary>
		/// Cuts consecutive substrings of the given widths. For example, rLayout {1,4} turns
		/// "R0012" into "R" and "0012". A line shorter than the width total makes Substring throw.
		/// </summary>
		private static List<string> ProcessLine(string line, int[] widths)
		{
			var list = new List<string>();
			var start = 0;

			foreach (var width in widths)
			{
				list.Add(line.Substring(start, width));
				start += width;
			}

			return list;
		}

		/// <summary>
		/// Same cut as ProcessLine, plus the remainder as a final entry. With ctLayout the fixed
		/// fields cover 11 characters, so a 15-character line ends with a 4-character entry, and an
		/// 11-character line ends with an empty one.
		/// </summary>
		private static List<string> ProcessVariableLine(string line, int[] widths)
		{
			var list = new List<string>();
			var start = 0;
			foreach (var width in widths)
			{
				list.Add(line.Substring(start, width));
				start += width;
			}
			var lastwidth = line.Length - start;
			list.Add(line.Substring(start, lastwidth));
			return list;
		}

		/// <summary>
		/// The first entry is the prefix of length start, then whole chunks follow and any partial
		/// tail is dropped. For example, "OX000100000200" with width 6 gives "OX", "000100" and
		/// "000200".
		/// </summary>
		private static List<string> ProcessLine(string line, int start, int width)
		{
			var list = new List<string>();
			list.Add(line.Substring(0, start));
			var s = start;
			while (s + width <= line.Length)
			{
				list.Add(line.Substring(s, width));
				s += width;
			}

			return list;
		}
	}
}
