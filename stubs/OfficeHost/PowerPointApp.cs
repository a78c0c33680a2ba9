// Host example (stands in for PowerPoint starting an add-in): the stand-in PowerPoint application of
// stubs/Office, its new presentation and the lines that show its slides and shapes.
using System.Collections.Generic;
using AddinExpress.MSO;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace OfficeHost
{
    public class PowerPointApp : HostApp
    {
        private readonly PowerPoint.Application _application = new PowerPoint.Application();

        public override object Application => _application;
        public override ADXOfficeHostApp HostType => ADXOfficeHostApp.ohaPowerPoint;
        public override ADXRibbons Ribbon => ADXRibbons.msrPowerPointPresentation;
        public override object ActiveWindow => _application.Windows.Count > 0 ? _application.ActiveWindow : null;
        public override string Name => "PowerPoint";

        /// <summary>A new blank presentation with its window and its title slide, as PowerPoint opens at its start.</summary>
        public override void NewDocument()
        {
            var presentation = _application.Presentations.Add(MsoTriState.msoTrue);
            presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutTitle);
        }

        public override IEnumerable<string> Describe()
        {
            if (_application.Presentations.Count == 0)
                yield break;
            var presentation = _application.ActivePresentation;
            yield return $"{presentation.Name}\t\t\t\t\t\t\t";
            for (int i = 1; i <= presentation.Slides.Count; i++)
            {
                var slide = presentation.Slides[i];
                yield return $"Slide {i}\t\t\t\t\t\t\t";
                for (int j = 1; j <= slide.Shapes.Count; j++)
                {
                    var shape = slide.Shapes[j];
                    var text = shape.HasTextFrame == MsoTriState.msoTrue ? shape.TextFrame.TextRange.Text : "";
                    var flip = (shape.HorizontalFlip == MsoTriState.msoTrue ? "H" : "") + (shape.VerticalFlip == MsoTriState.msoTrue ? "V" : "");
                    yield return $"Slide {i}\t{shape.Name}\t{text}\t{shape.Left:0.##}\t{shape.Top:0.##}\t{shape.Width:0.##}\t{shape.Height:0.##}\t{flip}";
                }
            }
        }
    }
}
