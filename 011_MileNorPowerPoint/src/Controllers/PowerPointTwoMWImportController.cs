using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Models;
using MileNor.Core.TwoMinuteWarning;
using MileNor.PowerPoint.TwoMinuteWarning;

namespace MileNor.PowerPoint.Controllers
{
    /// <summary>
    /// PowerPoint host for Two Minute Warning imports: each tracked play becomes a PowerPointPlayCard2MW, under
    /// the Two Minute Warning licence. Written beside VisioTwoMWImportController for the Hudl and QwikCut
    /// panels, which import through the add-in's TwoMWImportController in either host; no file held it.
    /// </summary>
    public class PowerPointTwoMWImportController : TwoMWImportController
    {
        private readonly _Application application;
        private readonly ILicenseManager licenseManager;

        public PowerPointTwoMWImportController(_Application application, ILicenseManager licenseManager)
        {
            this.application = application;
            this.licenseManager = licenseManager;
            this.hostType = "PowerPoint";
        }

        protected override IPlayCard CreatePlayCard(IEnumerable<PlayTrackingData> playTrackingData, PlayData playData, string filename, ImportOptions options, Dictionary<string, string> data)
        {
            if (licenseManager.Allow2MWExtension)
            {
                return new PowerPointPlayCard2MW(application, playTrackingData, playData, filename, options) { Data = data };
            }
            throw new Exception("Not Licensed to Import Two Minute Warning Plays!");
        }
    }
}
