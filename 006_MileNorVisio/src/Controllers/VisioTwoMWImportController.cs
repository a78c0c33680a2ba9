/*
 * Adapts the Two Minute Warning import base to Visio: the constructor stores the application and
 * license manager and sets the base's hostType to "Visio". Creating a play card checks the license
 * first. Without Allow2MWExtension it throws an Exception saying the plays are not licensed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.TwoMinuteWarning;
using MileNor.Core.Models;
using Document = Microsoft.Office.Interop.Visio.Document;

namespace MileNor.Visio.Controllers
{
    public class VisioTwoMWImportController : TwoMWImportController
    {
        private readonly IVApplication application;
        private readonly ILicenseManager licenseManager;

        public VisioTwoMWImportController(IVApplication application, ILicenseManager licenseManager)
        {
            this.application = application;
            this.licenseManager = licenseManager;
            this.hostType = "Visio";
        }

        protected override IPlayCard CreatePlayCard(IEnumerable<PlayTrackingData> playTrackingData, PlayData playData, string filename, ImportOptions options, Dictionary<string, string> data)
        {
            if (licenseManager.Allow2MWExtension)
            {
                throw new NotImplementedException();
            }
            throw new Exception("Not Licensed to Import Two Minute Warning Plays!");
        }
    }
}
