/*
 * Sets up a play card from one DataRow by storing the application and options and passing the row
 * to the inherited Initialize.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.LANTATRA;
using System.Data;
using MileNor.Core.Models;

namespace MileNor.PowerPoint.LANTATRA
{
    public class PowerPointPlayCardData : PlayCardData
    {
        // properties and variables
        private readonly _Application application;
        private readonly ImportOptions options;

        internal PowerPointPlayCardData(_Application application, DataRow row, ImportOptions options)
        {
            this.application = application;
            this.options = options;
            Initialize(row, options);
        }

        public override string CreateDrawing(bool overwrite = true, string playName = null)
        {
            // Ignores overwrite and playName and gives null.
            return null;
        }
    }
}
