using System;
using System.Collections.Generic;
using ClosedXML.Excel;

namespace MileNor.Playbook.Core.Services;

/// <summary>
/// Groups a named ClosedXML range with the named ranges found inside it.
/// </summary>
public class TemplateRange
{
    /// <summary>
    /// The container is fixed here; children are added afterwards through the dictionary.
    /// </summary>
    public TemplateRange(IXLRange range) => Container = range;

    /// <summary>
    ///     A dictionary of nested ranges. Uses a case-insensitive StringComparer.
    /// </summary>
    public Dictionary<string, IXLRange> Children { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    ///     The outer-most range, including the name.
    /// </summary>
    public IXLRange Container { get; }
}
