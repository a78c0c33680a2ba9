/*
 * Adapts the Go Army Edge import flow to Visio. The base controller drives the import and calls
 * back here to build each play card and to get the host window. Building a card depends on the
 * licence manager's Go Army Edge flag.
 */
using System;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Visio.GoArmyEdge;

namespace MileNor.Visio.Controllers
{
    public class VisioGAEImportController : GAEImportController
    {
        private readonly IVApplication application;
        private readonly ILicenseManager licenseManager;

        /// <summary>
        /// The base constructor takes no arguments, so the licence manager is kept in this class.
        /// hostType is assigned after the base constructor has run.
        /// </summary>
        public VisioGAEImportController(IVApplication application, ILicenseManager licenseManager)
            : base()
        {
            this.application = application;
            this.licenseManager = licenseManager;
            hostType = "Visio";
        }

        protected override IPlayCard CreatePlayCard(Play play, StandardFieldTypes fieldType, ImportOptions options)
        {
            if (licenseManager.AllowGoArmyEdgeExtension)
            {
                return new VisioPlayCardGae(application, play, fieldType, options);
            }
            else
            {
                // Without the licence a plain Exception is thrown, so the base never receives a
                // card.
                throw new Exception("Not Licensed to Import Go Army Edge!");
            }
        }

        protected override WindowWrapper GetWindowWrapper()
        {
            return new WindowWrapper(application.WindowHandle32);
        }

    }
}
