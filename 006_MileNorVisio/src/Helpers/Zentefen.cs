/*
 * Prepares the first page of a Visio document around a central shape. It finds the window showing
 * the document, selects all shapes (optionally ungrouping them first), and uses ShapeHelper to
 * drop shapes off the page and to locate the center and title shapes. A rectangle of fixed width,
 * placed relative to the center shape, is drawn. Shapes that ShapeHelper picks against that
 * rectangle and the title are then deleted one at a time. Finally the rectangle is made invisible
 * and placed on a locked "Background" layer.
 */
using MileNor.Core.Helpers;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace MileNor.Visio.Helpers
{
        public static class Zentefen
        {
                private static readonly System.Windows.Size boundsSize = new System.Windows.Size(5.5344, 3.2083);
                private static readonly double lineSpacing = 0.5;
                private static readonly double lineLength = 5.1719;
                private static readonly Color lineColor = Color.FromArgb(216, 216, 216);

                /// <summary>
                /// boundsCenter is half of boundsSize, that is (2.7672, 1.60415), and its X value
                /// sets the rectangle's half-width in Convert.
                /// </summary>
                private static readonly System.Windows.Point boundsCenter = new System.Windows.Point(boundsSize.Width / 2, boundsSize.Height / 2);
                private static readonly double halfLineLength = lineLength / 2;

                public static void Convert(Microsoft.Office.Interop.Visio.Document document, bool ungroup)
                {
                        var app = document.Application;
                        var windows = app.Windows;
                        Microsoft.Office.Interop.Visio.Window window = null;
                        // Windows are matched by document ID. A matching window is kept for the
                        // rest of the method and every other window is released at once; if
                        // several windows match, the last one is used.
                        for (short i = 1; i <= windows.Count; i++)
                        {
                                var loopWindow = windows[i];
                                var loopDocument = loopWindow.Document;
                                if (loopDocument.ID == document.ID)
                                {
                                        window = loopWindow;
                                }
                                else
                                {
                                        Marshal.ReleaseComObject(loopWindow);
                                }
                                Marshal.ReleaseComObject(loopDocument);
                        }
                        Marshal.ReleaseComObject(windows);
                        windows = null;
                        var pages = document.Pages;
                        var page = pages[1];
                        var innerShapes = page.Shapes;
                        // The window has to show page 1 before SelectAll so that the selection
                        // covers that page's shapes.
                        window.Page = page;

                        window.SelectAll();
                        var selection = window.Selection;
                        // Ungrouping changes which shapes exist, so the old selection is released
                        // and everything is selected again before it is used further.
                        if (ungroup)
                        {
                                ShapeHelper.UngroupShapes(selection);
                                Marshal.ReleaseComObject(selection);
                                window.SelectAll();
                                selection = window.Selection;
                        }
                        ShapeHelper.RemoveShapesNotOnPage(page, selection);
                        var center = ShapeHelper.FindCenterShape(selection);
                        // Without a center shape there is nothing to anchor the rectangle to, so
                        // the method throws before the layer or the rectangle is created.
                        if (center == null) { throw new Exception("Center shape not found!"); }
                        var layer = PageHelper.AddLayer(page, "Background");

                        var centerPosition = new SizePosition(center, true);
                        // Horizontally, the rectangle spans boundsSize.Width centered on the
                        // center shape's PinX. Vertically, it runs from Top − 1.025 to Top + 2.2,
                        // which is 2.05 and 4.4 times lineSpacing. Example: PinX 4.25 and Top 6
                        // give left 1.4828, right 7.0172, top 4.975 and bottom 8.2.
                        var originLeft = (double)centerPosition.PinX - boundsCenter.X;
                        var originTop = centerPosition.Bounds.Top - 2.05 * lineSpacing;
                        var originRight = (double)centerPosition.PinX + boundsCenter.X;
                        var originBottom = centerPosition.Bounds.Top + 4.4 * lineSpacing;
                        var originPoints = new System.Windows.Rect(new System.Windows.Point(originLeft, originTop), new System.Windows.Point(originRight, originBottom));
                        var background = page.DrawRectangle(originLeft, originTop, originRight, originBottom);

                        var titleShape = ShapeHelper.FindTitleShape(innerShapes);
                        Marshal.ReleaseComObject(innerShapes);
                        var shapeToDelete = ShapeHelper.FindShapesToDelete(selection, titleShape, originPoints);
                        // FindShapesToDelete is called again after each deletion and returns null
                        // when no shapes remain. Each shape is selected before Delete, and its
                        // reference is released afterwards.
                        while (shapeToDelete != null)
                        {
                                selection.Select(shapeToDelete, 1);
                                shapeToDelete.Delete();
                                Marshal.ReleaseComObject(shapeToDelete);
                                shapeToDelete = ShapeHelper.FindShapesToDelete(selection, titleShape, originPoints);
                        }
                        Marshal.ReleaseComObject(titleShape);

                        // The rectangle gets no border and no fill, is then assigned to the
                        // Background layer, and that layer's lock cell is set to 1.
                        ShapeHelper.HideBorder(background);
                        ShapeHelper.NoFill(background);
                        layer.Add(background, 0);

                        var layerLock = layer[(short)Microsoft.Office.Interop.Visio.VisCellIndices.visLayerLock];
                        layerLock.ResultIU = 1;

                        Marshal.ReleaseComObject(layerLock);
                        Marshal.ReleaseComObject(layer);
                        Marshal.ReleaseComObject(background);
                        Marshal.ReleaseComObject(center);
                        Marshal.ReleaseComObject(page);
                        Marshal.ReleaseComObject(pages);
                        Marshal.ReleaseComObject(window);
                        // windows was already released earlier, so it is only released here if it
                        // is still held.
                        if (windows != null) Marshal.ReleaseComObject(windows);
                        Marshal.ReleaseComObject(app);
                }
        }
}
