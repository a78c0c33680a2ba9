using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Playbook.Controls;
using MileNor.Playbook.Interfaces;

namespace MileNor.Playbook.Forms
{
	/// <summary>
	/// Dialog that shows the active playbook as the controller reads it: the host document, its
	/// pages and the slots on each page. Its resources hold the host file icons.
	/// </summary>
	public class PlaybookDiagnosticsForm : XtraForm
	{
		private readonly IPlaybookController _controller;
		private readonly PlaybookTreeListControl _tree;

		public PlaybookDiagnosticsForm(IPlaybookController controller)
		{
			_controller = controller ?? throw new ArgumentNullException(nameof(controller));

			Text = "Playbook Diagnostics";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			Size = new Size(600, 650);

			_tree = new PlaybookTreeListControl { Dock = DockStyle.Fill };
			Controls.Add(_tree);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			_tree.LoadPlaybook(_controller);
		}
	}
}
