/*
 * Adapts the PlayMaker Pro import base to Visio. The constructor hands the base the host name
 * "Visio" and the license manager, the controller reports vsdx as its file extension, and it
 * builds the window wrapper from the application's 32-bit window handle. The private helpers
 * convert geometry from the "pt" unit held in pixelUnit into a unit the caller names. They do this
 * through the application's ConvertResult, one component at a time.
 */
using Microsoft.Office.Interop.Visio;
using System;
using System.Windows;
using MileNor.Core.PlayMakerPro;
using MileNor.Core.Models;
using Application = Microsoft.Office.Interop.Visio.Application;
using VisioShape = Microsoft.Office.Interop.Visio.Shape;

namespace MileNor.Visio.Controllers
{
    public class VisioPMPImportController : PMPImportController
    {
        private readonly IVApplication application;
        private readonly Point zigZag = new Point(60, 30);
        private readonly Point bumpy = new Point(90, 30);
        /// <summary>
        /// Source unit for every conversion helper below; each ConvertResult call converts from
        /// this unit into the requested one.
        /// </summary>
        private readonly string pixelUnit = "pt";

        public VisioPMPImportController(IVApplication application, ILicenseManager licenseManager) : base("Visio", licenseManager)
        {
            this.application = application;
        }

        protected override string Extension
        {
            get { return "vsdx"; }
        }

        protected override Core.Helpers.WindowWrapper GetWindowWrapper()
        {
            return new Core.Helpers.WindowWrapper(application.WindowHandle32);
        }

        protected override void ExportPlayToLibrary(Play play, string path, bool oval)
        {
            throw new NotImplementedException("This feature has not yet been implemented.");
        }

        protected override void Convert(PlayBook playbook, bool oval)
        {
            throw new NotImplementedException("Visio does not support PlayMaker Pro Conversion");
        }

        protected override void TransferToTemplate(string templateName, string exportPath, FillOptions fillOptions, bool flip)
        {
            throw new NotImplementedException("Visio does not support PlayMaker Pro Export");
        }

        /// <summary>
        /// Each of the four components is converted on its own by the same factor, so position and
        /// size scale together. For example, a 72×144 pt rect at (36, 0) becomes a 1×2 rect at
        /// (0.5, 0) when unit is "in".
        /// </summary>
        private Rect BoundsForUnit(Rect bounds, string unit)
        {
            var x = (double)application.ConvertResult(bounds.X, pixelUnit, unit);
            var y = (double) application.ConvertResult(bounds.Y, pixelUnit, unit);
            var width = (double) application.ConvertResult(bounds.Width, pixelUnit, unit);
            var height = (double) application.ConvertResult(bounds.Height, pixelUnit, unit);
            var rect = new Rect(x, y, width, height);
            return rect;
        }

        private Size SizeForUnit(Size size, string unit)
        {
            var width = (double)application.ConvertResult(size.Width, pixelUnit, unit);
            var height = (double)application.ConvertResult(size.Height, pixelUnit, unit);
            var result = new Size(width, height);
            return result;
        }

        private Point PointForUnit(Point point, string unit)
        {
            return PointForUnit(point.X, point.Y, unit);
        }

        /// <summary>
        /// ConvertResult returns an object, and the cast unboxes it to double; X and Y use the same
        /// source and target units.
        /// </summary>
        private Point PointForUnit(double x, double y, string unit)
        {
            var xVal = (double)application.ConvertResult(x, pixelUnit, unit);
            var yVal = (double)application.ConvertResult(y, pixelUnit, unit);
            var result = new Point(xVal, yVal);
            return result;
        }

        /// <summary>
        /// Single-value form of the conversions above, for lengths such as a line width or radius
        /// that have no X/Y pair.
        /// </summary>
        private double ValueForUnit(double value, string unit)
        {
            return (double)application.ConvertResult(value, pixelUnit, unit);
        }
    }
}
