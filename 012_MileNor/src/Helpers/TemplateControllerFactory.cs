/*
 * Builds the template controller for the Office host the add-in runs in, giving it the host
 * application object, the panel menu controller and the license manager, and pointing it at the
 * template folder saved in settings for that host.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Models;
using MileNor.PowerPoint.Controllers;
using MileNor.Visio.Controllers;
using System;
using AddinExpress.MSO;


namespace MileNor.Helpers
{
    internal static class TemplateControllerFactory
    {
        internal static ITemplateController Create(ADXOfficeHostApp hostType, object hostApplication, ILicenseManager licenseManager, IPanelMenuController panelMenuController)
        {
            switch (hostType)
            {
                case ADXOfficeHostApp.ohaVisio:
                    // The as cast yields null when hostApplication is not a Visio application, and
                    // the constructor then receives that null.
                    VisioTemplateController vtc =  new VisioTemplateController(hostApplication as IVApplication, panelMenuController, licenseManager);
                    vtc.TemplateFolder = Settings.Default.TemplatePathVisio;
                    return vtc;

                case ADXOfficeHostApp.ohaPowerPoint:
                    PowerPointTemplateController ptc = new PowerPointTemplateController(hostApplication as _Application, panelMenuController, licenseManager);
                    ptc.TemplateFolder = Settings.Default.TemplatePathPowerPoint;
                    return ptc;

                default:
                    // Hosts other than Visio and PowerPoint throw instead of getting a controller.
                    throw new Exception($"{hostType} is not a supported Host Type!");
            }
        }
    }
}
