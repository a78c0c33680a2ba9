// Stands in for Add-in Express's helpers in AddinExpress.Extensions: finding a control in a ribbon's tree.
using System;
using System.Collections.Generic;
using AddinExpress.MSO;

namespace AddinExpress.Extensions
{
    public static class ADXRibbonExtensions
    {
        /// <summary>The first control (depth first) that matches, with the controls above it from this one down;
        /// null when none matches.</summary>
        public static List<IADXRibbonComponent> PathTo(this IADXRibbonComponent component, Func<IADXRibbonComponent, bool> match)
        {
            if (match(component))
                return new List<IADXRibbonComponent> { component };
            foreach (var child in component.Controls)
            {
                var path = child.PathTo(match);
                if (path != null)
                {
                    path.Insert(0, component);
                    return path;
                }
            }
            return null;
        }
    }
}
