using AddinExpress.MSO;
using AddinExpress.PP;
using MileNor.Core.Models;
using MileNor.PowerPoint.Controllers;
using MileNor.Visio.Controllers;
using System;

namespace MileNor.Helpers
{
    /// <summary>
    /// Picks the ribbon panel menu controller for the host Office application. Only Visio and
    /// PowerPoint are handled; any other host fails at creation.
    /// </summary>
    internal static class PanelMenuControllerFactory
    {
        /// <summary>
        /// Method to create for the Application specific <see cref="IPanelMenuController"/> instance.
        /// </summary>
        /// <param name="hostType">The host type.</param>
        /// <param name="taskPanesManager">The task panes manager.</param>
        /// <param name="mainMenu">The main menu.</param>
        /// <param name="templateMenu">The template menu.</param>
        /// <returns>Returns an <see cref="IPanelMenuController"/> instance.</returns>
        /// <exception cref="System.Exception">{hostType} is not a supported Host Type!</exception>
        internal static IPanelMenuController Create(ADXOfficeHostApp hostType, ADXPowerPointTaskPanesManager taskPanesManager, ADXRibbonTab mainMenu, ADXRibbonTab templateMenu)
        {
            switch (hostType)
            {
                case ADXOfficeHostApp.ohaVisio:
                    // Visio gets no task panes manager, so the argument passed for it is ignored
                    // on this path.
                    return new VisioPanelMenuController(mainMenu, templateMenu);

                case ADXOfficeHostApp.ohaPowerPoint:
                    return new PowerPointPanelMenuController(taskPanesManager, mainMenu, templateMenu);

                default:
                    // Throws a plain Exception rather than returning null, so callers never
                    // receive a controller they must null-check.
                    throw new Exception($"{hostType} is not a supported Host Type!");
            }
        }
    }
}
