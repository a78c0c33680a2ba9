/*
 * Builds a Visio play card entry from a database row: the constructor keeps the Visio application
 * and import options in read-only fields and then lets the base class Initialize read the row.
 */
using System.Data;

using MileNor.Core.Models;
using MileNor.Core.LANTATRA;

using Microsoft.Office.Interop.Visio;

namespace MileNor.Visio.LANTATRA
{
    public class VisioPlayCardData : PlayCardData
    {
        private readonly IVApplication application;
        private readonly ImportOptions options;

        internal VisioPlayCardData(IVApplication application, DataRow row, ImportOptions options)
        {
            this.application = application;
            this.options = options;

            Initialize(row, options);
        }

        public override string CreateDrawing(bool overwrite = true, string playName = null)
        {
            return null;
        }
    }
}
