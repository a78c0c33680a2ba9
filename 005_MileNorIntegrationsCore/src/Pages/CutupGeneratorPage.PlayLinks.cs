using MileNor.Core;
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MileNor.Integrations.Core.Models;
using MileNor.Core.Controls;
using MileNor.Core.Models;
using MileNor.Core.Services;
using MileNor.Playbook.Core;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Playbook.Core.Services;


namespace MileNor.Integrations.Core.Pages
{
    public partial class CutupGeneratorPage : MultiViewPage
    {
        // Play links event handler
        private void FreqGridControl_OpenPlayLinks(object sender, Controls.PlayLinkEventArgs e)
        {
            // The handler does nothing when there is no current hierarchy, no link map, an empty
            // play ID or no entry for that ID. Because the whole loop sits in one try, an
            // exception on any link ends it and the links after it are not opened.
            try
            {
                // Get play ID from the event args
                if (_currentHierarchy?.PlayLinks == null || string.IsNullOrEmpty(e.PlayId))
                    return;
                
                // Look up the play links using the play ID
                if (!_currentHierarchy.PlayLinks.TryGetValue(e.PlayId, out var linksList) || linksList == null)
                    return;
                
                // Open each link's path
                foreach (var link in linksList)
                {
                    // Null or empty paths are skipped because Process.Start throws on an empty
                    // FileName, which would stop the remaining links.
                    if (string.IsNullOrEmpty(link.Path))
                        continue;
                    
                    // UseShellExecute makes the shell open each path with its associated default
                    // program, so documents and links work, not only executables.
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = link.Path,
                        UseShellExecute = true
                    });
                }
            }
            catch (Exception ex)
            {
                // Reporting through the message service keeps the exception from escaping this
                // event handler into the grid control.
                ServiceRegistry.MessageService.HandleException("Error Opening Play Links", ex, null, false, null);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false the call comes from the finalizer, and managed objects must
            // not be touched. The components container is null when the designer added no
            // components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always runs, whatever the flag, so MultiViewPage can release its own resources.
            base.Dispose(disposing);
        }
    }
}
