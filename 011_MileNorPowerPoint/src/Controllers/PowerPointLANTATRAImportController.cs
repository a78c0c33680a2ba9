/*
 * Supplies the PowerPoint-specific play-card factories for the LANTATRA import, one per source:
 * cloud downloads, SVG streams and data rows. Every factory first checks the license's LANTATRA
 * flag and throws when it is not set. The base controller receives the license manager through its
 * constructor, and the window handle comes from the PowerPoint application.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using MileNor.PowerPoint.LANTATRA;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;

namespace MileNor.PowerPoint.Controllers
{
    public class PowerPointLANTATRAImportController : LANTATRAImportController
    {
        private readonly _Application application;

        public PowerPointLANTATRAImportController(_Application application, ILicenseManager licenseManager) : base(licenseManager)
        {
            this.application = application;
            hostType = "PowerPoint";
        }

        protected override IEnumerable<IPlayCard> CreatePlayCards(IEnumerable<PlayData> playData, ImportOptions options)
        {
            if (licenseManager.AllowLANTATRAExtension)
            {
                // Downloads all requested cards in one call, passing the license key; a null
                // result becomes an empty list rather than null.
                IEnumerable<PlayCardCloud> playCardsCloud = PFFAPIService.DownloadPlayCards(playData, options, licenseManager.Key);

                // Select is deferred, so each PowerPointPlayCardCloud is constructed only when the
                // caller enumerates the result, and again on every further enumeration.
                if (playCardsCloud != null)
                    return playCardsCloud.Select(x => new PowerPointPlayCardCloud(application, options, x));
                else
                    return new List<IPlayCard>();
            }
            else
                throw new System.Exception("Not Licensed to Import LANTATRA!");
        }

        /// <summary>
        /// Each factory checks AllowLANTATRAExtension itself and throws rather than creating a card. SVG
        /// cards also receive OffLANTATRARoster and DefLANTATRARoster from the options.
        /// </summary>
        protected override IPlayCard CreatePlayCard(Stream stream, string filename, ImportOptions options, Dictionary<string, string> data = null)
        {
            if (licenseManager.AllowLANTATRAExtension)
                return new PowerPointPlayCardSvg(application, stream, filename, options, data, options.OffLANTATRARoster, options.DefLANTATRARoster);
            else
                throw new System.Exception("Not Licensed to Import LANTATRA!");
        }

        /// <summary>
        /// A row-based card is built from a single DataRow, without the roster arguments the SVG
        /// factory passes.
        /// </summary>
        protected override IPlayCard CreatePlayCard(DataRow row, ImportOptions options)
        {
            if (licenseManager.AllowLANTATRAExtension)
                return new PowerPointPlayCardData(application, row, options);
            else
                throw new System.Exception("Not Licensed to Import LANTATRA!");
        }

        protected override WindowWrapper GetWindowWrapper()
        {
            return new WindowWrapper(application.HWND);
        }
    }
}
