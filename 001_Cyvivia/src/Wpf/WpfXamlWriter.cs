using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;
using Cyvivia.Common.ReaderSvg;

/// <summary>
/// Writes the read drawing as XAML text, following the writer settings: start comment,
/// indentation, a wrapping root object, element names, resources and physical sizes.
/// </summary>
internal class WpfXamlWriter
{
    private readonly BaseXamlWriterSettings _settings;
    private readonly IResourceXamlWriterSettings _resourceSettings;
    private ResourceDictionary _resources;

    public WpfXamlWriter(WpfXamlWriterSettings settings) : this(settings, null)
    {
    }

    public WpfXamlWriter(WpfXamlWriterSettings settings, IResourceXamlWriterSettings resourceSettings)
        : this((BaseXamlWriterSettings)settings, resourceSettings)
    {
    }

    protected WpfXamlWriter(BaseXamlWriterSettings settings, IResourceXamlWriterSettings resourceSettings)
    {
        _settings = settings;
        _resourceSettings = resourceSettings;
    }

    /// <summary>
    /// A size such as "5cm" written as the root's Width instead of its pixel width.
    /// </summary>
    public string WidthInUnits { get; set; }

    public string HeightInUnits { get; set; }

    /// <summary>
    /// Decimals kept in WidthInUnits and HeightInUnits.
    /// </summary>
    public int UnitsDecimals { get; set; }

    /// <summary>
    /// Resources written with the root; only the ones named in names are kept.
    /// </summary>
    public void AddResources(ResourceDictionary dictionary, Dictionary<object, string> names, bool namedOnly)
    {
        _resources = new ResourceDictionary();
        foreach (object key in dictionary.Keys)
        {
            if (!namedOnly || names.ContainsValue(key as string))
                _resources[key] = dictionary[key];
        }
    }

    public string WriteXaml(object rootObject)
    {
        var frameworkElement = rootObject as FrameworkElement;
        bool addResources = frameworkElement != null && _resources != null && _resources.Count > 0 && (_resourceSettings == null || _resourceSettings.ResourcesCountLimit > 0);
        if (addResources)
            frameworkElement.Resources.MergedDictionaries.Add(_resources);

        XElement root;
        try
        {
            root = XElement.Parse(XamlWriter.Save(rootObject));
        }
        finally
        {
            if (addResources)
                frameworkElement.Resources.MergedDictionaries.Remove(_resources);
        }

        if (WidthInUnits != null)
            root.SetAttributeValue("Width", RoundUnits(WidthInUnits));

        if (HeightInUnits != null)
            root.SetAttributeValue("Height", RoundUnits(HeightInUnits));

        if (!_settings.WriteElementNames)
        {
            foreach (XElement element in root.DescendantsAndSelf())
                element.Attributes().Where(a => a.Name.LocalName == "Name").Remove();
        }

        if (!string.IsNullOrEmpty(_settings.RootObject))
            root = new XElement(root.Name.Namespace + _settings.RootObject, root);

        var writerSettings = new XmlWriterSettings
        {
            Indent = true,
            IndentChars = new string(' ', _settings.IndentStep),
            OmitXmlDeclaration = true
        };

        using (var text = new StringWriter(CultureInfo.InvariantCulture))
        {
            using (XmlWriter writer = XmlWriter.Create(text, writerSettings))
            {
                if (!string.IsNullOrEmpty(_settings.StartComment))
                    writer.WriteComment(" " + _settings.StartComment + " ");

                root.WriteTo(writer);
            }

            string indent = new string(' ', _settings.StartIndent);
            return indent.Length == 0 ? text.ToString() : indent + text.ToString().Replace("\n", "\n" + indent);
        }
    }

    /// <summary>
    /// "5.1234cm" with two decimals gives "5.12cm".
    /// </summary>
    private string RoundUnits(string value)
    {
        Match match = Regex.Match(value, @"^([0-9.+-eE]+)(\D*)$");
        double number;
        if (!match.Success || !double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            return value;

        return System.Math.Round(number, UnitsDecimals).ToString(CultureInfo.InvariantCulture) + match.Groups[2].Value;
    }
}

/// <summary>
/// The same XAML for Silverlight, which reads the same shapes and brushes.
/// </summary>
internal class SilverlightXamlWriter : WpfXamlWriter
{
    public SilverlightXamlWriter(SilverlightXamlWriterSettings settings) : base(settings, null)
    {
    }
}
