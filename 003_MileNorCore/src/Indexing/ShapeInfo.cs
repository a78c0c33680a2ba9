using System;
using System.Collections.Generic;

namespace MileNor.Core.Indexing;

/// <summary>
/// Information about a shape in a PowerPoint or Visio file.
/// </summary>
public class ShapeInfo
{
    /// <summary>Shape name/identifier.</summary>
    public string Name { get; set; }

    /// <summary>Visio master name or PPTX AutoShape type.</summary>
    public string Type { get; set; }

    /// <summary>Text content if any.</summary>
    public string Text { get; set; }

    /// <summary>X position in file coordinates (points for PPTX, inches for Visio).</summary>
    public double X { get; set; }

    /// <summary>Y position.</summary>
    public double Y { get; set; }

    /// <summary>Width in the same units as X/Y.</summary>
    public double Width { get; set; }

    /// <summary>Height.</summary>
    public double Height { get; set; }

    /// <summary>Whether this is a group shape.</summary>
    public bool IsGroup { get; set; }

    /// <summary>Number of child shapes (for groups).</summary>
    public int ChildCount { get; set; }

    /// <summary>Custom data/tags on the shape.</summary>
    public Dictionary<string, string> Tags { get; set; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Whether this shape has geometry (routes/paths).</summary>
    public bool HasGeometry { get; set; }

    /// <summary>Number of geometry path points.</summary>
    public int GeometryPointCount { get; set; }

    /// <summary>Visio shape NameU (unique identifier).</summary>
    public string NameU { get; set; }
}
