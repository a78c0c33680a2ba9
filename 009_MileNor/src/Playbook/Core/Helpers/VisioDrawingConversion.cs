using Microsoft.Office.Interop.Visio;
using MileNor.Core.Helpers;
using System.Runtime.InteropServices;

namespace MileNor.Playbook.Core.Helpers
{
    /// <summary>
    /// Fits a play's selection into a slot's container: one scale factor, the larger that keeps
    /// the whole drawing inside the container, applied to the shapes' positions and sizes, their
    /// line weights and (unless asked not to) their font sizes.
    /// </summary>
    public class VisioDrawingConversion
    {
        // ShapeSheet cells: section, row and cell indexes
        private const short visSectionObject = 1;
        private const short visRowXFormOut = 1;
        private const short visRowLine = 2;
        private const short visLineWeight = 0;
        private const short visSectionCharacter = 3;
        private const short visCharacterSize = 7;
        private const short visSectionControls = 9;
        private const short visCtlX = 0;
        private const short visCtlY = 1;

        /// <summary>
        /// PinX, PinY, Width and Height of the shape's transform.
        /// </summary>
        private static readonly short[] transformCells = { 0, 1, 2, 3 };

        public double BestFitWidth { get; private set; }
        public double BestFitHeight { get; private set; }
        public double Multiplier { get; private set; } = 1;

        /// <summary>
        /// With the width or height of either box unknown, the drawing keeps its size.
        /// </summary>
        public VisioDrawingConversion(SizePosition container, SizePosition selection)
        {
            BestFitWidth = selection.Width ?? 0;
            BestFitHeight = selection.Height ?? 0;

            if (container.Width > 0 && container.Height > 0 && selection.Width > 0 && selection.Height > 0)
            {
                // Matching the height would make the drawing too wide: the width sets the scale.
                if (container.Height.Value / selection.Height.Value * selection.Width.Value > container.Width.Value)
                    Multiplier = container.Width.Value / selection.Width.Value;
                else
                    Multiplier = container.Height.Value / selection.Height.Value;

                BestFitWidth = selection.Width.Value * Multiplier;
                BestFitHeight = selection.Height.Value * Multiplier;
            }
        }

        /// <summary>
        /// Scales the selection's shapes: positions and sizes, line weights, fonts unless
        /// doNotResizeFont, and control points when resizeControls.
        /// </summary>
        public void ApplyAllTransforms(Selection selection, bool doNotResizeFont, bool resizeControls)
        {
            for (int i = 1; i <= selection.Count; i++)
            {
                Shape shape = selection[i];
                try
                {
                    ScaleCells(shape, visSectionObject, visRowXFormOut, transformCells);
                    ScaleDetails(shape, doNotResizeFont, resizeControls);
                }
                finally
                {
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// For a drawing from another source: its geometry's control points are scaled as well.
        /// </summary>
        public void ApplyAllTransformsWithGeometryScale(Selection selection, bool doNotResizeFont)
        {
            ApplyAllTransforms(selection, doNotResizeFont, true);
        }

        /// <summary>
        /// Line weight, fonts and control points of the shape and of the shapes grouped in it
        /// (whose positions follow their group's size).
        /// </summary>
        private void ScaleDetails(Shape shape, bool doNotResizeFont, bool resizeControls)
        {
            ScaleCells(shape, visSectionObject, visRowLine, new[] { visLineWeight });

            if (!doNotResizeFont)
            {
                for (short row = 0; shape.get_CellsSRCExists(visSectionCharacter, row, visCharacterSize, 0) != 0; row++)
                    ScaleCells(shape, visSectionCharacter, row, new[] { visCharacterSize });
            }

            if (resizeControls)
            {
                for (short row = 0; shape.get_CellsSRCExists(visSectionControls, row, visCtlX, 0) != 0; row++)
                    ScaleCells(shape, visSectionControls, row, new[] { visCtlX, visCtlY });
            }

            Shapes children = shape.Shapes;
            try
            {
                for (int i = 1; i <= children.Count; i++)
                {
                    Shape child = children[i];
                    try { ScaleDetails(child, doNotResizeFont, resizeControls); }
                    finally { Marshal.ReleaseComObject(child); }
                }
            }
            finally
            {
                Marshal.ReleaseComObject(children);
            }
        }

        private void ScaleCells(Shape shape, short section, short row, short[] cells)
        {
            foreach (var column in cells)
            {
                if (shape.get_CellsSRCExists(section, row, column, 0) == 0)
                    continue;

                Cell cell = shape.get_CellsSRC(section, row, column);
                try { cell.ResultIUForce = cell.ResultIU * Multiplier; }
                finally { Marshal.ReleaseComObject(cell); }
            }
        }
    }
}
