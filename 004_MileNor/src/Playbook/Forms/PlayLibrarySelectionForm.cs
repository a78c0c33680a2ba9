using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Playbook.Controls;
using MileNor.Playbook.Core.Interfaces;

namespace MileNor.Playbook.Forms
{
	/// <summary>
	/// Dialog that shows the play library and hands the items the user adds to
	/// <see cref="ItemsSelected"/>. Its resources hold the library's folder and file icons.
	/// </summary>
	public class PlayLibrarySelectionForm : XtraForm
	{
		private readonly PlayLibraryControl _library;

		/// <summary>Raised with the items the user adds from the library; the dialog then closes.</summary>
		public event EventHandler<IEnumerable<ILibraryItem>> ItemsSelected;

		public PlayLibrarySelectionForm()
		{
			Text = "Play Library";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			Size = new Size(420, 600);

			_library = new PlayLibraryControl { Dock = DockStyle.Fill };
			_library.ItemsSelected += (s, items) =>
			{
				ItemsSelected?.Invoke(this, items);
				DialogResult = DialogResult.OK;
			};
			Controls.Add(_library);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Load runs once, when the dialog is first shown; a reused dialog keeps its libraries.
			_library.LoadLibraries();
		}
	}
}
