/*
 * Static helpers for PowerPoint shapes through the Office interop API. Route shape names are kept
 * as one comma-joined tag on a shape, with double quotes stored as "|~|". GetRouteShapes reverses
 * that encoding for either SetRouteShape overload. FlipShapes mirrors a slide's shapes about its
 * centre in three passes: it detaches connector ends, moves and flips each unlocked shape, then
 * reattaches the ends and releases the COM references.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace MileNor.PlayEditor.Office.PowerPoint
{
    using Core = Microsoft.Office.Core;

    internal class ShapeHelper
    {
        private const string RouteShapeIndex = "RouteShape";
        private const char RouteShapeSeparator = ',';
        private static readonly char[] routeParms = new char[] { RouteShapeSeparator };

        internal static string[] GetRouteShapes(PPT.Shape shape)
        {
            if (shape != null)
            {
                string settings = shape.GetTag(RouteShapeIndex);
                if (!string.IsNullOrEmpty(settings))
                {
                    settings = settings.Replace("|~|", "\"");
                    return settings.Split(routeParms);
                }
            }
            // A null shape or a missing or empty tag gives an empty array, never null.
            return new string[0];
        }

        internal static void SetRouteShape(PPT.Shape shape, string[] names)
        {
            if (shape != null && names != null)
            {
                // Names are joined first and escaped once, so {"a", "b\"c"} is stored as a,b|~|c.
                string settings = string.Join(RouteShapeSeparator.ToString(), names);
                if (!string.IsNullOrEmpty(settings)) settings = settings.Replace("\"", "|~|");
                shape.SetTag(RouteShapeIndex, settings);
            }
        }

        /// <summary>
        /// Tags shape with the names of a just-added range and returns the range names. With
        /// ungroup, all names from GetRangeNames(true) are returned, and the tag holds all but the
        /// first, or the first alone when there is only one; [A, B, C] stores "B,C".
        /// </summary>
        internal static string[] SetRouteShape(PPT.Shape shape, PPT.ShapeRange range, bool ungroup)
        {
            string[] rangeNames = null;
            if (shape != null && range != null)
            {
                string setValue = null;
                if (ungroup)
                {
                    List<string> names = range.GetRangeNames(true).ToList();
                    rangeNames = names.ToArray();
                    setValue = names[0];
                    if (names.Count > 1)
                    {
                        names.RemoveAt(0);
                        setValue = string.Join(RouteShapeSeparator.ToString(), names);
                    }
                }
                else
                {
                    rangeNames = range.GetRangeNames(false).ToArray();
                    string name = range.GetRangeName();
                    // The range is renamed to its old name plus an underscore and a 32-digit hex
                    // GUID. That name becomes the tag and replaces the first returned name.
                    setValue = $"{name}_{Guid.NewGuid():N}";
                    range.SetRangeName(setValue);
                    if (rangeNames.Length > 0) rangeNames[0] = setValue;
                }
                if (!string.IsNullOrEmpty(setValue)) setValue = setValue.Replace("\"", "|~|");
                shape.SetTag(RouteShapeIndex, setValue);
            }
            // Stays null when shape or range is null.
            return rangeNames;
        }

        /// <summary>
        /// Mirrors shapes left to right about the slide's vertical centre line, and with flipBoth
        /// also top to bottom. Size gives the slide dimensions in the shapes' units.
        /// </summary>
        internal static void FlipShapes(PPT.Shapes shapes, Size size, bool flipBoth)
        {
            double slideHeight = size.Height;
            double slideWidth = size.Width;
            double centerHeight = slideHeight / 2;
            double centerWidth = slideWidth / 2;
            List<ConnectorSite> connectors = new List<ConnectorSite>();
            for (int i = 1; i <= shapes.Count; i++)
            {
                PPT.Shape shape = shapes[i];
                ConnectorSite conn = new ConnectorSite() { Shape = shape };
                // handle connectors up front
                if (shape.Connector == Core.MsoTriState.msoTrue)
                {
                    var cf = shape.ConnectorFormat;
                    conn.Format = cf;
                    // Beginning of connectorFormat
                    if (cf.BeginConnected == Core.MsoTriState.msoTrue)
                    {
                        conn.BeginShape = cf.BeginConnectedShape;
                        conn.BeginSite = cf.BeginConnectionSite;
                        // Ends are detached before any shape moves, and the recorded shape and
                        // site let the last pass reattach them.
                        cf.BeginDisconnect();
                    }
                    // End of connectorFormat
                    if (cf.EndConnected == Core.MsoTriState.msoTrue)
                    {
                        conn.EndShape = cf.EndConnectedShape;
                        conn.EndSite = cf.EndConnectionSite;
                        cf.EndDisconnect();
                    }
                }
                // Every shape gets an entry, connector or not, so that each reference is released
                // once at the end.
                connectors.Add(conn);
            }
            foreach (var connector in connectors)
            {
                var shape = connector.Shape;
                if (!IsLocked(shape))
                {
                    if (shape.AutoShapeType == Core.MsoAutoShapeType.msoShapeArc)
                    {
                        var adjustments = shape.Adjustments;
                        float adj1 = adjustments[1];
                        float adj2 = adjustments[2];
                        // The arc's two angle adjustments are set to -180 and 180 for the move and
                        // restored afterwards, leaving its own angles unchanged.
                        adjustments[1] = -180;
                        adjustments[2] = 180;
                        shape.Top = flipBoth ? (float)(shape.Top + (centerHeight - shape.Top) * 2 - shape.Height) : (float)shape.Top;
                        // Left + (centre - Left) * 2 - Width equals slideWidth - Left - Width. On
                        // a 960-wide slide, a 200-wide shape at Left 100 moves to 660. Top uses
                        // the same formula with Height, but only when flipBoth.
                        shape.Left = (float)(shape.Left + (centerWidth - shape.Left) * 2 - shape.Width);
                        adjustments[1] = adj1;
                        adjustments[2] = adj2;
                        Marshal.ReleaseComObject(adjustments);
                    }
                    else
                    {
                        // A failure setting Top is ignored so the horizontal move still happens.
                        try
                        {
                            shape.Top = flipBoth ? (float)(shape.Top + (centerHeight - shape.Top) * 2 - shape.Height) : (float)shape.Top;
                        }
                        catch (Exception ex)
                        {
                            string s = ex.Message;
                        }
                        shape.Left = (float)(shape.Left + (centerWidth - shape.Left) * 2 - shape.Width);
                    }
                    // On a horizontal-only flip, freeform and mixed shapes are also turned half a
                    // turn.
                    if (!flipBoth && (shape.AutoShapeType == Core.MsoAutoShapeType.msoShapeNotPrimitive || shape.AutoShapeType == Core.MsoAutoShapeType.msoShapeMixed))
                    {
                        shape.IncrementRotation(180);
                    }

                    // variable will be set to true if we found some text, which will be flipped with flipBoth
                    bool hasText = false;
                    if (shape.Type == Core.MsoShapeType.msoTextBox) hasText = true;
                    if (shape.HasTextFrame == Core.MsoTriState.msoTrue)
                    {
                        TextFrame textFrame = shape.TextFrame;
                        TextRange textRange = textFrame.TextRange;
                        if (!string.IsNullOrEmpty(textRange.Text)) hasText = true;
                        Marshal.ReleaseComObject(textRange);
                        Marshal.ReleaseComObject(textFrame);
                    }

                    // Shapes without text, including those whose text frame is empty, get a
                    // vertical flip, while text boxes and shapes with text skip it. With flipBoth,
                    // every unlocked shape also gets a horizontal flip.
                    if (!hasText)
                    {
                        shape.Flip(Core.MsoFlipCmd.msoFlipVertical);
                    }
                    if (flipBoth)
                    {
                        shape.Flip(Core.MsoFlipCmd.msoFlipHorizontal);
                    }
                }
            }
            // Each COM reference gathered in the first pass is released here, after all moves are
            // done. The recorded connection sites are reattached before release.
            foreach (var connector in connectors)
            {
                if (connector.Format != null)
                {
                    if (connector.BeginShape != null)
                    {
                        // Each end is reattached to the same shape and site index it had, and then
                        // that shape's reference is released.
                        connector.Format.BeginConnect(connector.BeginShape, connector.BeginSite);
                        Marshal.ReleaseComObject(connector.BeginShape);
                    }
                    if (connector.EndShape != null)
                    {
                        connector.Format.EndConnect(connector.EndShape, connector.EndSite);
                        Marshal.ReleaseComObject(connector.EndShape);
                    }
                    Marshal.ReleaseComObject(connector.Format);
                }
                Marshal.ReleaseComObject(connector.Shape);
            }
        }

        private class ConnectorSite
        {
            public PPT.Shape Shape { get; set; }
            public PPT.ConnectorFormat Format { get; set; }
            public PPT.Shape BeginShape { get; set; }
            public int BeginSite { get; set; }
            public PPT.Shape EndShape { get; set; }
            public int EndSite { get; set; }
        }

        private static bool IsLocked(PPT.Shape shape)
        {
            bool returnValue = false;
            try
            {
                // Locked is read by late-bound reflection. If the call throws or returns null, the
                // shape counts as unlocked.
                object isLocked = shape.GetType().InvokeMember("Locked", BindingFlags.GetProperty, null, shape, null);
                if (isLocked != null)
                {
                    int v = Convert.ToInt32(isLocked);
                    returnValue = (v == (int)Core.MsoTriState.msoTrue);
                }
            }
            catch { }
            return returnValue;
        }
    }
}
