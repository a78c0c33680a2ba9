using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MileNor.Core;

namespace MileNor.PlayEditor.Office.Visio
{
    /// <summary>
    /// Helper class used to interact with Shapes.
    /// </summary>
    internal class ShapeHelper
    {
        #region Constants

        /// <summary>
        /// Splitting on this character must match the separator used when joining in SetRouteShape.
        /// </summary>
        private static readonly char[] routeParms = { ',' };
        private const string RouteShapeIndex = "RouteShape";
        private const char RouteShapeSeparator = ',';

        #endregion Constants

        #region Methods

        /// <summary>
        /// Gets a routed shape from a shape.
        /// </summary>
        /// <param name="shape">Instance of the Shape.</param>
        /// <returns>Collection of route parameters.</returns>
        internal static string[] GetRouteShapes(Shape shape)
        {
            // get the route string
            var route = shape.GetUserPropertyAsString(RouteShapeIndex);

            // A missing or empty property yields an empty array, never null.
            if (!string.IsNullOrEmpty(route))
            {
                // Double quotes in shape names are stored as "|~|" and restored here. A comma
                // inside a name still splits that name in two.
                route = route.Replace("|~|", "\"");                
                return route.Split(routeParms);
            }

            return new string[0];
        }

        /// <summary>
        /// Writes the RouteShape User row, tolerating a shape that cannot carry one.
        /// </summary>
        /// <remarks>
        /// When Visio refuses the write with a COM error, the link is simply not recorded;
        /// it must never bring the calling operation down.
        /// </remarks>
        /// <param name="shape">Shape the route applies to.</param>
        /// <param name="name">New value of the route.</param>
        private static void TrySetRouteProperty(Shape shape, string name)
        {
            try
            {
                shape.SetUserProperty(RouteShapeIndex, name);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // Diagnostics must never bring the write back down.
                IAddInLoggingService log = ServiceRegistry.AddInLogService;

                // The log entry reads several COM properties of a shape that has just failed. That
                // is why the logging has its own catch.
                if (log.IsDebugEnabled)
                {
                    try
                    {
                        log.AddDebug(
                            "Route link not written: the shape refused the User row.",
                            new
                            {
                                ShapeName = shape.Name,
                                VisioShapeType = shape.Type,
                                IsMember = shape.MemberOfContainers?.Length > 0,
                                IsContainer = shape.ContainerProperties != null,
                                ErrorCode = $"0x{ex.ErrorCode:X8}",
                            });
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Sets the route shape.
        /// </summary>
        /// <param name="shape">Instance of shape.</param>
        /// <param name="names">Names of route shapes.</param>
        internal static void SetRouteShape(Shape shape, string[] names)
        {
            if (shape == null || names == null) return;

            var route = string.Join(RouteShapeSeparator.ToString(), names);

            // Quotes are swapped for "|~|" before writing. GetRouteShapes reverses this.
            if (!string.IsNullOrEmpty(route)) route = route.Replace("\"", "|~|");
            TrySetRouteProperty(shape, route);
        }

        /// <summary>
        /// Sets the route shape.
        /// </summary>
        /// <param name="shape">Instance of shape.</param>
        /// <param name="route">Instance of route shape.</param>
        internal static void SetRouteShape(Shape shape, Shape route)
        {
            if (shape == null || route == null) return;

            var key = route.Name;

            // A single route shape is stored as its bare name, which reads back as a one-element
            // array.
            if (!string.IsNullOrEmpty(key)) key = key.Replace("\"", "|~|");
            TrySetRouteProperty(shape, key);
        }

        /// <summary>
        /// Sets the route shape.
        /// </summary>
        /// <param name="shape">Instance of shape.</param>
        /// <param name="selection">Instance of selection.</param>
        internal static void SetRouteShape(Shape shape, Selection selection)
        {
            if (shape == null || selection == null) return;

            List<string> names = new List<string>();

            for (int i = 1; i <= selection.Count; i++)
            {
                // Visio selection indexes are 1-based, so the loop runs from 1 to Count.
                Shape s = selection[i];

                try
                {
                    names.Add(s.Name);
                }
                finally
                {
                    // Each Shape taken from the selection is released right away, so no COM
                    // reference to it stays alive after the loop.
                    if (s != null) Marshal.ReleaseComObject(s);
                }
            }

            // An empty selection writes an empty string, which clears the stored route.
            var route = string.Join(RouteShapeSeparator.ToString(), names);

            if (!string.IsNullOrEmpty(route)) route = route.Replace("\"", "|~|");
            TrySetRouteProperty(shape, route);
        }

        #endregion Methods
    }
}
