/*
 * Opens web pages through the shell, with UseShellExecute set so that the system's registered
 * handler for the address starts, normally the default browser. Three fixed addresses cover the
 * support, trial and help pages, and any other address can be passed in. Failures are handled in
 * two ways: OpenBrowserWindow and the fixed-page methods throw, while TryOpenUrl returns false
 * with a readable reason.
 */
using MileNor.Core.Interfaces;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace MileNor.Core.Services
{
    public class WindowService : IWindowService
    {
        #region Constants
        /// <summary>
        /// Fixed addresses used by the support, trial and help methods, in that order.
        /// </summary>
        private const string supportUrl = "https://www.vendor-site.example/help/kb-tickets/new";
        private const string trialUrl = "https://www.vendor-site.example/trial";
        private const string helpUrl = "https://www.vendor-site.example/help";
        #endregion

        #region Methods
        void IWindowService.OpenSupportBrowser()
        {
            this.OpenBrowserWindowInternal(supportUrl);
        }

        void IWindowService.OpenTrialBrowser()
        {
            this.OpenBrowserWindowInternal(trialUrl);
        }

        void IWindowService.OpenHelpBrowser()
        {
            this.OpenBrowserWindowInternal(helpUrl);
        }

        void IWindowService.OpenBrowserWindow(string url)
        {
            this.OpenBrowserWindowInternal(url);
        }

        bool IWindowService.TryOpenUrl(string url, out string failureReason)
        {
            failureReason = null;

            // Blank or whitespace-only input is refused before any process start is tried.
            if (string.IsNullOrWhiteSpace(url))
            {
                failureReason = "There is no address to open.";
                return false;
            }

            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });
                return true;
            }
            catch (Win32Exception ex)
            {
                failureReason = ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                failureReason = ex.Message;
                return false;
            }
        }

        private void OpenBrowserWindowInternal(string url)
        {
            // Blank input throws ArgumentException, which is not wrapped; only failures from
            // Process.Start become InvalidOperationException, with the original exception kept as
            // the inner exception.
            if (string.IsNullOrWhiteSpace(url))
                throw new ArgumentException("URL cannot be null or empty.", nameof(url));

            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Failed to open browser window.", ex);
            }
        }
        #endregion
    }
}
