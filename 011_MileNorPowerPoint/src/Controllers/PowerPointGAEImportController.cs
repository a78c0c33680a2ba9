/*
 * Supplies the PowerPoint-specific pieces of the Go Army Edge import: a play-card factory gated by
 * the license and the window handle of the host application.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.PowerPoint.GoArmyEdge;
using System.Runtime.Remoting;

namespace MileNor.PowerPoint.Controllers
{
    public class PowerPointGAEImportController : GAEImportController
    {
        private readonly _Application application;
        private readonly ILicenseManager licenseManager;

        public PowerPointGAEImportController(_Application application, ILicenseManager licenseManager)
        {
            this.application = application;
            this.licenseManager = licenseManager;

            hostType = "Visio";
        }

        /// <summary>
        /// Throws a plain Exception instead of creating a card when the license does not allow the
        /// Go Army Edge extension.
        /// </summary>
        protected override IPlayCard CreatePlayCard(Play play, StandardFieldTypes fieldType, ImportOptions options)
        {
            if (licenseManager.AllowGoArmyEdgeExtension)
                return new PowerPointPlayCardGae(application, play, fieldType, options);
            else
                throw new System.Exception("Not Licensed to Import Go Army Edge!");
        }

        /// <summary>
        /// Wraps the PowerPoint window handle read from application.HWND.
        /// </summary>
        protected override WindowWrapper GetWindowWrapper()
        {
            return new WindowWrapper(application.HWND);
        }
    }
}
