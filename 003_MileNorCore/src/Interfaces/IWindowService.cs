/*
 * Declares opening URLs and the support, help and trial pages in a browser; TryOpenUrl also
 * returns a failure reason.
 */
namespace MileNor.Core.Interfaces
{
	public interface IWindowService
	{
		void OpenBrowserWindow(string url);

		bool TryOpenUrl(string url, out string failureReason);

		void OpenSupportBrowser();

		void OpenHelpBrowser();

		void OpenTrialBrowser();
    }
}
