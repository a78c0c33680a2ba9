using AddinExpress.MSO;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.PowerPoint.Controllers;
using MileNor.Visio.Controllers;
using System;

namespace MileNor.Helpers
{
    /// <summary>
    /// Picks the playbook controller for the host, giving it the drawing folder for that host and
    /// whether the other application is installed.
    /// </summary>
    internal static class PlayBookControllerFactory
    {
        /// <summary>
        /// Method to create for the Application specific <see cref="IPlayBookController"/> instance.
        /// </summary>
        /// <param name="hostType">The host type.</param>
        /// <param name="hostApplication">The host application.</param>
        /// <param name="licenseManager">The license manager.</param>
        /// <param name="panelMenuController">The panel menu controller.</param>
        /// <param name="libraryFileManager">The library file manager.</param>
        /// <returns>Returns an <see cref="IPlayBookController"/> instance.</returns>
        /// <exception cref="System.Exception">{hostType} is not a supported Host Type!</exception>
        internal static IPlayBookController Create(ADXOfficeHostApp hostType, object hostApplication, ILicenseManager licenseManager, IPanelMenuController panelMenuController, ILibraryFileManager libraryFileManager)
        {
            switch (hostType)
            {
                case ADXOfficeHostApp.ohaVisio:
                    // The "as" cast yields null instead of throwing if the host object is not a
                    // Visio application. The check looks for PowerPoint, the other host, not Visio
                    // itself.
                    return new VisioPlayBookController(hostApplication as Microsoft.Office.Interop.Visio.IVApplication, panelMenuController, licenseManager, libraryFileManager, ApplicationHelper.IsOfficeAppInstalledByProgId("Powerpoint.Application")) { DrawingFolder = Settings.Default.DrawingPathVisio };

                case ADXOfficeHostApp.ohaPowerPoint:
                    // Mirrors the Visio case: checks for Visio and uses the PowerPoint drawing
                    // path setting. DrawingFolder is set through the object initializer, so it is
                    // assigned only after the constructor runs.
                    return new PowerPointPlayBookController(hostApplication as Microsoft.Office.Interop.PowerPoint._Application, panelMenuController, licenseManager, libraryFileManager, ApplicationHelper.IsOfficeAppInstalledByProgId("Visio.Application")) { DrawingFolder = Settings.Default.DrawingPathPowerPoint };
                default:
                    throw new Exception($"{hostType} is not a supported Host Type!");
            }
        }
    }
}
