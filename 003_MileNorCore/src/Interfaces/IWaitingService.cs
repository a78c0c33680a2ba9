/*
 * Declares a wait panel that is shown with a message over a named or given form, then updated and
 * hidden.
 */
using System.Windows.Forms;

namespace MileNor.Core.Interfaces
{
	public interface IWaitingService
	{
		bool IsShowing { get; }

		void ShowPanelWait(string message, string name = null);

		void ShowPanelWait(string message, Form form);

		void UpdateMessage(string message);

		void Hide();

		void SetOwner(Form form);

		void AddOwner(string name, Form form);
	}
}
