namespace MileNor.Core.PlayMakerPro
{
	using System.Collections.Generic;
	using System.Windows.Media;

	/// <summary>
	/// A playbook file: its header, its Z settings record (the players' font) and M page record,
	/// and its pages.
	/// </summary>
	public class PlayBook
	{
		private readonly string _filename;
		private readonly IList<string> _heading;

		public PlayBook(string filename, IList<string> heading, IList<string> settings, IList<string> metrics)
		{
			_filename = filename;
			_heading = heading;
			Font = new PlayBookFont(settings);
			PageInfo = new PageInfo(metrics);
			// The file counts Y upward from the bottom of the page; the page counts it downward from
			// the top, so a point at file Y 100 on a 1100-high page lands at 1000.
			Transform = new MatrixTransform(1, 0, 0, -1, 0, PageInfo.Size.Height);
			Pages = new List<PlayPage>();
		}

		public PlayBookFont Font { get; private set; }
		public PageInfo PageInfo { get; private set; }
		public Transform Transform { get; private set; }
		public IList<PlayPage> Pages { get; private set; }
	}
}
