/*
 * Supplies the Visio card types for LANTATRA imports: an SVG card from a stream, cloud cards
 * downloaded in a batch, and cards built from data rows. The base controller calls these factory
 * overrides. The licence manager is handed to the base constructor and read again on every call,
 * so a change to the flag applies to the next card request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using MileNor.Visio.LANTATRA;
using System.Linq;
using MileNor.Core.Helpers;

namespace MileNor.Visio.Controllers
{
    /// <summary>
    /// Visio host for LANTATRA imports, covering single files, cloud downloads and data rows; each path
    /// checks the same licence flag before building a card.
    /// </summary>
    public class VisioLANTATRAImportController : LANTATRAImportController
    {
        private readonly IVApplication application;

        public VisioLANTATRAImportController(IVApplication application, ILicenseManager licenseManager) : base(licenseManager)
        {
            this.application = application;
            hostType = "Visio";
        }

        protected override IPlayCard CreatePlayCard(Stream stream, string filename, ImportOptions options, Dictionary<string, string> data = null)
        {
            if (licenseManager.AllowLANTATRAExtension)
            {
                // Both roster settings from options are passed next to the options object itself.
                // data is null when the caller supplies no field values.
                return new VisioPlayCardSvg(application, stream, filename, options, data, options.OffLANTATRARoster, options.DefLANTATRARoster);
            }
            else
            {
                throw new Exception("Not Licensed to Import LANTATRA!");
            }
        }

        protected override IEnumerable<IPlayCard> CreatePlayCards(IEnumerable<PlayData> playData, ImportOptions options)
        {
            if (licenseManager.AllowLANTATRAExtension)
            {
                // The download runs at once, before anything is enumerated, and uses the licence
                // key. A null result becomes an empty list, so callers can always enumerate what
                // comes back.
                var cards = PFFAPIService.DownloadPlayCards(playData, options, licenseManager.Key);

                if (cards != null)
                {
                    // Select is lazy, so each enumeration of the returned sequence builds new
                    // VisioPlayCardCloud wrappers over the same downloaded cards.
                    return cards.Select(x => new VisioPlayCardCloud(application, options, x));
                }
                else
                {
                    return new List<IPlayCard>();
                }
            }
            else
            {
                throw new Exception("Not Licensed to Import LANTATRA!");
            }
        }

        protected override IPlayCard CreatePlayCard(DataRow row, ImportOptions options)
        {
            if (licenseManager.AllowLANTATRAExtension)
            {
                return new VisioPlayCardData(application, row, options);
            }
            else
            {
                throw new Exception("Not Licensed to Import LANTATRA!");
            }
        }

        protected override WindowWrapper GetWindowWrapper()
        {
            // Wraps the Visio application's 32-bit window handle.
            return new WindowWrapper(application.WindowHandle32);
        }

    }
}
