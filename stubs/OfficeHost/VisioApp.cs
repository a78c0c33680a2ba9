// Host example (stands in for Visio starting an add-in): the stand-in Visio application of stubs/Office,
// its new drawing and the lines that show its pages and shapes.
using System.Collections.Generic;
using AddinExpress.MSO;
using Visio = Microsoft.Office.Interop.Visio;

namespace OfficeHost
{
    public class VisioApp : HostApp
    {
        private readonly Visio.Application _application = new Visio.Application();

        public override object Application => _application;
        public override ADXOfficeHostApp HostType => ADXOfficeHostApp.ohaVisio;
        public override ADXRibbons Ribbon => ADXRibbons.msrVisioDrawing;
        public override object ActiveWindow => _application.Windows.Count > 0 ? _application.ActiveWindow : null;
        public override string Name => "Visio";

        /// <summary>A new blank drawing with its window and one page, as Visio opens a new drawing.</summary>
        public override void NewDocument()
        {
            _application.Documents.Add("");
        }

        public override IEnumerable<string> Describe()
        {
            if (_application.Documents.Count == 0)
                yield break;
            var document = _application.ActiveDocument;
            yield return $"{document.Name}\t\t\t\t\t\t\t";
            for (int i = 1; i <= document.Pages.Count; i++)
            {
                var page = document.Pages[i];
                yield return $"{page.Name}\t\t\t\t\t\t\t";
                for (int j = 1; j <= page.Shapes.Count; j++)
                {
                    var shape = page.Shapes[j];
                    string Cell(string name) => shape.get_CellsU(name).ResultIU.ToString("0.###");
                    var flip = (shape.get_CellsU("FlipX").ResultIU != 0 ? "H" : "") + (shape.get_CellsU("FlipY").ResultIU != 0 ? "V" : "");
                    yield return $"{page.Name}\t{shape.Name}\t{shape.Text}\t{Cell("PinX")}\t{Cell("PinY")}\t{Cell("Width")}\t{Cell("Height")}\t{flip}";
                }
            }
        }
    }
}
