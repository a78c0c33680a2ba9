using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;
using Colors = System.Windows.Media.Colors;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Service to manage line operations in Visio.
    /// </summary>
    public class VisioLineService : ILineService
    {
        #region Private Fields

        /// <summary>
        /// The layer that holds the line end markers; its visibility is the toggle state.
        /// </summary>
        private const string DisplayEndsLayer = "Display.Ends.Layer";

        private readonly IVApplication _app;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the VisioLineService class.
        /// </summary>
        /// <param name="application">The Visio application instance.</param>
        public VisioLineService(IVApplication application)
        {
            _app = application ?? throw new ArgumentNullException(nameof(application));
        }

        #endregion

        #region ILineService

        /// <summary>
        /// Flips the ends of the selected line shape.
        /// </summary>
        void ILineService.FlipLineEnds(IEnumerable<string> ignoreLayers)
        {
            Shape selectedLine = null;
            Page page = null;
            try
            {
                if (_app.TryGetSelectedShape(out selectedLine) && selectedLine.IsLine() && selectedLine.FlipLine())
                {
                    // The markers show the old line directions, so they are redrawn only when
                    // they are already shown.
                    if (_app.TryGetActivePage(out page) && page.LayerIsVisible(DisplayEndsLayer))
                    {
                        ShowLineEnds(page, ignoreLayers);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"An Exception occurred trying to flip line ends.", ex);
            }
            finally
            {
                if (selectedLine != null) Marshal.ReleaseComObject(selectedLine);
                if (page != null) Marshal.ReleaseComObject(page);
            }
        }

        /// <summary>
        /// Toggles the visibility of line ends in the active page.
        /// </summary>
        void ILineService.ToggleLineEnds(IEnumerable<string> ignoreLayers)
        {
            Page page = null;
            try
            {
                if (_app.TryGetActivePage(out page))
                {
                    if (page.LayerIsVisible(DisplayEndsLayer))
                    {
                        page.RemoveLayer(DisplayEndsLayer);
                    }
                    else
                    {
                        ShowLineEnds(page, ignoreLayers);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"An Exception occurred trying to toggle line ends.", ex);
            }
            finally
            {
                if (page != null) Marshal.ReleaseComObject(page);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Drops a green marker on each line's begin point and a red one on its end point, on the
        /// display-ends layer.
        /// </summary>
        private void ShowLineEnds(Page page, IEnumerable<string> ignoreLayers)
        {
            // GetDisplayEndsLayer replaces the layer, so earlier markers go with it.
            Layer displayLayer = page.GetDisplayEndsLayer();
            Documents docs = null;
            Document stencil = null;
            Masters masters = null;
            Master master = null;
            try
            {
                foreach (Shape line in page.GetLines(ignoreLayers))
                {
                    if (master == null)
                    {
                        // The stencil is opened hidden, and only when there is a line to mark.
                        docs = _app.Documents;
                        stencil = docs.OpenEx("Basic Shapes.vss", (short)VisOpenSaveArgs.visOpenHidden);
                        masters = stencil.Masters;
                        master = masters["Diamond"];
                    }

                    LinePoints points = line.GetLinePoints();
                    if (points != null)
                    {
                        AddMarker(page, displayLayer, master, points.Begin, Colors.Green);
                        AddMarker(page, displayLayer, master, points.End, Colors.Red);
                    }
                    Marshal.ReleaseComObject(line);
                }

                displayLayer[(short)VisCellIndices.visLayerVisible].ResultIU = 1;
            }
            finally
            {
                if (master != null) Marshal.ReleaseComObject(master);
                if (masters != null) Marshal.ReleaseComObject(masters);
                if (stencil != null)
                {
                    stencil.Close();
                    Marshal.ReleaseComObject(stencil);
                }
                if (docs != null) Marshal.ReleaseComObject(docs);
                Marshal.ReleaseComObject(displayLayer);
            }
        }

        private static void AddMarker(Page page, Layer layer, Master master, System.Windows.Point point, System.Windows.Media.Color color)
        {
            Shape marker = page.Drop(master, point.X, point.Y);
            try
            {
                marker.Resize(new SizePosition { Width = 0.075, Height = 0.075 });
                marker.SetLineColor(color);
                marker.SetFillColor(color, 0.5);
                layer.Add(marker, 0);
            }
            finally
            {
                Marshal.ReleaseComObject(marker);
            }
        }

        #endregion
    }
}
