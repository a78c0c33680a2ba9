using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Xml;

/// <summary>
/// Reads the shape data (v:custProps) that Visio writes into its SVG, and lists it as a table.
/// </summary>
internal static class CustomPropertiesBuilder
{
    public static bool IsCustomPropertiesNode(XmlNode node)
    {
        return node is XmlElement && node.LocalName == "custProps";
    }

    /// <summary>
    /// One entry per v:cp child: its label (or universal name) with its value; null when there is none.
    /// </summary>
    public static Dictionary<string, object> ReadCustomProperties(XmlNode node)
    {
        var properties = new Dictionary<string, object>();
        foreach (XmlNode child in node.ChildNodes)
        {
            var property = child as XmlElement;
            if (property == null || property.LocalName != "cp")
                continue;

            string name = Attribute(property, "lbl") ?? Attribute(property, "nameU");
            if (!string.IsNullOrEmpty(name))
                properties[name] = ReadValue(Attribute(property, "val"));
        }

        return properties.Count > 0 ? properties : null;
    }

    /// <summary>
    /// A Name column, then one column per property name found on any object.
    /// </summary>
    public static DataTable CreateDataTable(Dictionary<object, Dictionary<string, object>> customProperties, Dictionary<object, string> objectNames)
    {
        var table = new DataTable("CustomProperties");
        table.Columns.Add("Name", typeof(string));
        if (customProperties == null)
            return table;

        foreach (string propertyName in customProperties.Values.SelectMany(p => p.Keys).Distinct())
            table.Columns.Add(propertyName, typeof(object));

        foreach (var entry in customProperties)
        {
            DataRow row = table.NewRow();
            string name;
            row["Name"] = objectNames != null && objectNames.TryGetValue(entry.Key, out name) ? name : null;
            foreach (var property in entry.Value)
                row[property.Key] = property.Value ?? System.DBNull.Value;

            table.Rows.Add(row);
        }

        return table;
    }

    /// <summary>
    /// Visio values look like "VT4(Text)": the text inside the parentheses is the value.
    /// </summary>
    private static object ReadValue(string value)
    {
        if (value == null)
            return null;

        int open = value.IndexOf('(');
        if (open >= 0 && value.EndsWith(")"))
            return value.Substring(open + 1, value.Length - open - 2);

        return value;
    }

    internal static string Attribute(XmlElement element, string localName)
    {
        foreach (XmlAttribute attribute in element.Attributes)
        {
            if (attribute.LocalName == localName)
                return attribute.Value;
        }

        return null;
    }
}

internal class SvgLayer
{
    public string Name;
    public string Index;
}

/// <summary>
/// Reads the layers (v:layer) that Visio declares.
/// </summary>
internal static class LayerParser
{
    public static bool IsLayerNode(XmlNode node)
    {
        return node is XmlElement && node.LocalName == "layer";
    }

    public static SvgLayer ReadLayer(XmlNode node)
    {
        string name = CustomPropertiesBuilder.Attribute((XmlElement)node, "name");
        if (name == null)
            return null;

        return new SvgLayer { Name = name, Index = CustomPropertiesBuilder.Attribute((XmlElement)node, "index") };
    }
}

/// <summary>
/// The Visio layers and the elements that belong to each; a group names its layers by index in
/// v:layerMember, separated by ';'.
/// </summary>
internal class LayerCollection
{
    private readonly List<SvgLayer> _layers = new List<SvgLayer>();
    private readonly Dictionary<string, List<UIElement>> _members = new Dictionary<string, List<UIElement>>();

    public void AddLayer(SvgLayer layer)
    {
        _layers.Add(layer);
    }

    public void AddLayerMember(string layerIndexes, UIElement element)
    {
        foreach (string index in layerIndexes.Split(';'))
        {
            List<UIElement> elements;
            if (!_members.TryGetValue(index.Trim(), out elements))
                _members[index.Trim()] = elements = new List<UIElement>();

            elements.Add(element);
        }
    }

    public List<string> GetLayerNames()
    {
        return _layers.Select(layer => layer.Name).ToList();
    }

    /// <summary>
    /// Null when no layer has that name.
    /// </summary>
    public List<UIElement> GetElementsForLayer(string layerName)
    {
        SvgLayer layer = _layers.FirstOrDefault(l => l.Name == layerName);
        if (layer == null)
            return null;

        List<UIElement> elements;
        return layer.Index != null && _members.TryGetValue(layer.Index, out elements) ? elements : new List<UIElement>();
    }
}
