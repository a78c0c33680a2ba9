using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

/// <summary>
/// The computed style of one element: GetValue gives a property's value, or "" when none applies.
/// </summary>
internal interface IResourceStore
{
    string GetValue(string name);
}

/// <summary>
/// When set, the declarations of each element are parsed once and kept until InvalidateStyle.
/// </summary>
internal static class StyleProcessingState
{
    public static bool IsOptimized;
}

/// <summary>
/// The element whose style a referenced symbol inherits while a use element builds it.
/// </summary>
internal static class CurrentContext
{
    public static SvgElementBase Element;
}

/// <summary>
/// The rules of the document's style elements, for tag, .class and #id selectors (comma lists allowed).
/// </summary>
internal class StyleSheet
{
    private static readonly Regex RuleRegex = new Regex(@"([^{}]+)\{([^}]*)\}", RegexOptions.Compiled);

    private readonly List<KeyValuePair<string, Dictionary<string, string>>> _rules = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public StyleSheet(XmlDocument document)
    {
        foreach (XmlNode styleNode in document.GetElementsByTagName("style"))
        {
            string css = Regex.Replace(styleNode.InnerText, @"/\*.*?\*/", "", RegexOptions.Singleline);
            foreach (Match match in RuleRegex.Matches(css))
            {
                Dictionary<string, string> declarations = ElementStyle.ParseDeclarations(match.Groups[2].Value);
                foreach (string selector in match.Groups[1].Value.Split(','))
                    _rules.Add(new KeyValuePair<string, Dictionary<string, string>>(selector.Trim(), declarations));
            }
        }
    }

    /// <summary>
    /// Adds the declarations of the rules that match the element, later rules overriding earlier ones.
    /// </summary>
    public void Apply(XmlElement element, Dictionary<string, string> values)
    {
        if (_rules.Count == 0)
            return;

        string id = element.GetAttribute("id");
        string[] classes = element.GetAttribute("class").Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var rule in _rules)
        {
            string selector = rule.Key;
            bool matches = selector == element.LocalName
                           || (selector.StartsWith("#") && selector.Substring(1) == id)
                           || (selector.StartsWith(".") && Array.IndexOf(classes, selector.Substring(1)) >= 0)
                           || selector == "*";
            if (matches)
            {
                foreach (var declaration in rule.Value)
                    values[declaration.Key] = declaration.Value;
            }
        }
    }
}

/// <summary>
/// Resolves a property the CSS way: the style attribute, then matching style rules, then the
/// presentation attribute, then for inherited properties the parent's value.
/// </summary>
internal class ElementStyle : IResourceStore
{
    private static readonly HashSet<string> InheritedProperties = new HashSet<string>
    {
        "fill", "fill-opacity", "fill-rule", "stroke", "stroke-width", "stroke-opacity", "stroke-dasharray",
        "stroke-dashoffset", "stroke-linecap", "stroke-linejoin", "stroke-miterlimit", "font-family", "font-size",
        "font-style", "font-weight", "font-variant", "text-anchor", "direction", "writing-mode", "visibility",
        "color", "marker-start", "marker-mid", "marker-end", "letter-spacing", "word-spacing", "clip-rule",
        "glyph-orientation-vertical", "color-interpolation"
    };

    private readonly SvgElementBase _element;
    private Dictionary<string, string> _declarations;

    public ElementStyle(SvgElementBase element)
    {
        _element = element;
    }

    public string GetValue(string name)
    {
        string value;
        if (Declarations.TryGetValue(name, out value) && value != "inherit")
            return value;

        if (value != "inherit" && !InheritedProperties.Contains(name))
            return "";

        XmlNode parent = _element is SvgTextBlockElement && CurrentContext.Element != null ? CurrentContext.Element : _element.ParentNode;
        var parentElement = parent as SvgElementBase;
        return parentElement != null ? parentElement.GetStyle("").GetValue(name) : "";
    }

    private Dictionary<string, string> Declarations
    {
        get
        {
            if (_declarations != null)
                return _declarations;

            var values = new Dictionary<string, string>();
            foreach (XmlAttribute attribute in _element.Attributes)
            {
                if (attribute.NamespaceURI == "" && attribute.Name != "style" && attribute.Name != "class" && attribute.Name != "transform")
                    values[attribute.Name] = attribute.Value.Trim();
            }

            _element.OwnerSvgDocument.StyleSheet.Apply(_element, values);

            foreach (var declaration in ParseDeclarations(_element.GetAttribute("style")))
                values[declaration.Key] = declaration.Value;

            if (StyleProcessingState.IsOptimized)
                _declarations = values;

            return values;
        }
    }

    /// <summary>
    /// "fill:red; stroke : blue" gives fill=red and stroke=blue; "!important" is dropped.
    /// </summary>
    public static Dictionary<string, string> ParseDeclarations(string text)
    {
        var result = new Dictionary<string, string>();
        if (string.IsNullOrEmpty(text))
            return result;

        foreach (string declaration in text.Split(';'))
        {
            int colon = declaration.IndexOf(':');
            if (colon <= 0)
                continue;

            string name = declaration.Substring(0, colon).Trim();
            string value = declaration.Substring(colon + 1).Replace("!important", "").Trim();
            if (name.Length > 0)
                result[name] = value;
        }

        return result;
    }
}
