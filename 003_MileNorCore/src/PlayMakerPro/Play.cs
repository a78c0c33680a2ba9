namespace MileNor.Core.PlayMakerPro
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// A play of a page: its players from the O (offense) and D (defense) records, and the page
	/// rectangles, text blocks and lines that FileManager gives it once the page is read.
	/// </summary>
	public class Play
	{
		private readonly Font _font;
		private readonly Transform _transform;
		private readonly PlayerSize _offenseSize = new PlayerSize();
		private readonly PlayerSize _defenseSize = new PlayerSize();

		public Play(Font font, Point dpi, Transform transform)
		{
			_font = font;
			_transform = transform;
			Dpi = dpi;
			Offense = new List<Player>();
			Defense = new List<Player>();
			Boxes = new List<Rect>();
			TextBlocks = new List<TextBlock>();
			Lines = new List<Line>();
		}

		public Point Dpi { get; private set; }
		public IList<Player> Offense { get; private set; }
		public IList<Player> Defense { get; private set; }
		public IList<Rect> Boxes { get; private set; }
		public IList<TextBlock> TextBlocks { get; private set; }
		public IList<Line> Lines { get; private set; }

		/// <summary>
		/// The union of the play's page rectangles; Rect.Empty while it has none.
		/// </summary>
		public Rect BoxBounds { get { return Union(Boxes); } }
		/// <summary>
		/// The union of the visible players' markers; Rect.Empty when none is visible.
		/// </summary>
		public Rect PlayerBounds { get { return Union(Offense.Concat(Defense).Where(x => x.Visible).Select(x => x.Bounds)); } }
		public Point PlayerCenter
		{
			get
			{
				var bounds = PlayerBounds;
				return new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			}
		}

		/// <summary>
		/// The X record makes one player per value; the other records give each player, in order,
		/// its Y, type, letter (a character code), visibility ("1"), rotation and colour.
		/// </summary>
		internal void SetOX(List<string> ox) { Offense = NewPlayers(ox, _offenseSize); }
		internal void SetOY(List<string> oy) { Set(Offense, oy, (p, v) => p.Y = int.Parse(v)); }
		internal void SetOType(List<string> oType) { Set(Offense, oType, (p, v) => p.PlayerType = int.Parse(v)); }
		internal void SetOSType(List<string> oSType) { Set(Offense, oSType, SetText); }
		internal void SetOV(List<string> ov) { Set(Offense, ov, (p, v) => p.Visible = v.Trim() == "1"); }
		internal void SetOR(List<string> or) { Set(Offense, or, (p, v) => p.Rotation = int.Parse(v)); }
		internal void SetOC(List<string> oc) { Set(Offense, oc, (p, v) => p.Color = int.Parse(v)); }
		internal void SetDX(List<string> dx) { Defense = NewPlayers(dx, _defenseSize); }
		internal void SetDY(List<string> dy) { Set(Defense, dy, (p, v) => p.Y = int.Parse(v)); }
		internal void SetDType(List<string> dType) { Set(Defense, dType, (p, v) => p.PlayerType = int.Parse(v)); }
		internal void SetDSType(List<string> dSType) { Set(Defense, dSType, SetText); }
		internal void SetDV(List<string> dv) { Set(Defense, dv, (p, v) => p.Visible = v.Trim() == "1"); }
		internal void SetDR(List<string> dr) { Set(Defense, dr, (p, v) => p.Rotation = int.Parse(v)); }
		internal void SetDC(List<string> dc) { Set(Defense, dc, (p, v) => p.Color = int.Parse(v)); }

		/// <summary>
		/// S fields: 1 and 2 the offense marker and letter sizes, 3 and 4 the defense ones.
		/// </summary>
		internal void SetS(List<string> s)
		{
			_offenseSize.ShapeSize = int.Parse(s[1]);
			_offenseSize.TextSize = int.Parse(s[2]);
			_defenseSize.ShapeSize = int.Parse(s[3]);
			_defenseSize.TextSize = int.Parse(s[4]);
		}

		private IList<Player> NewPlayers(List<string> x, PlayerSize size)
		{
			return x.Skip(1).Select(v => new Player(int.Parse(v), size, _font, _transform)).ToList();
		}

		/// <summary>
		/// Value 0 is the record tag, so value i + 1 belongs to player i. A record with fewer values
		/// than players throws.
		/// </summary>
		private static void Set(IList<Player> players, List<string> values, Action<Player, string> set)
		{
			for (var i = 0; i < players.Count; i++)
				set(players[i], values[i + 1]);
		}

		private static void SetText(Player player, string value)
		{
			var code = int.Parse(value);
			player.Text = code == 0 ? string.Empty : ((char)code).ToString();
		}

		private static Rect Union(IEnumerable<Rect> rects)
		{
			var union = Rect.Empty;
			foreach (var rect in rects)
				union.Union(rect);
			return union;
		}
	}
}
