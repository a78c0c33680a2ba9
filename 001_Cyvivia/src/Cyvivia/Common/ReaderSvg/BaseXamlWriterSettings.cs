using System;
using System.Collections.Generic;

namespace Cyvivia.Common.ReaderSvg
{
    /// <summary>
    /// BaseXamlWriterSettings class contains all the settings needed for XamlWritter class.
    /// </summary>
    public abstract class BaseXamlWriterSettings
    {
        /// <summary>
        /// DefaultXamlNamespaceDeclaration property is 'xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"'.
        /// </summary>
        public const string DefaultXamlNamespaceDeclaration = @"xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""";

        /// <summary>
        /// ResolveImagePath is an optional delegate that is called by XamlWriter for image nodes (<see cref="SvgImageNode"/>).
        /// Default this value is null and then the default Uri value is build.
        /// </summary>
        public ResolveImagePathDelegate ResolveImagePath { get; set; }

        /// <summary>
        /// Collection that keeps objects that needs to be accessed directly from XAML.
        /// </summary>
        public Dictionary<string, object> NamedObjects { get; set; }

        /// <summary>
        /// Default value is XMLNS="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"
        /// </summary>
        public string XamlNamespace { get; set; }

        /// <summary>
        /// By default a Canvas will be set as root object.
        /// </summary>
        public string RootObject { get; set; }

        /// <summary>
        /// Default value is "Converted from svg with Cyvivia.ReaderSvg."
        /// StartComment contains the text that is placed at the beginning of XAML output.
        /// </summary>
        public string StartComment { get; set; }

        /// <summary>
        /// Number of characters used for one level of indentation in XAML output.
        /// </summary>
        public int IndentStep { get; set; }

        /// <summary>
        /// StartIndent specifies a number of characters used for initial indentation in XAML output.
        /// </summary>
        public int StartIndent { get; set; }

        private string _fullNumberFormatString;

        /// <summary>
        /// FullNumberFormatString is a string that contains full number format for {0} parameter that is then used in StringFormat call.
        /// This property is set by the NumberFormatString property and should not be set directly.
        /// By default '{0:0.###}' is used.
        /// </summary>
        public string FullNumberFormatString 
        { 
            get { return _fullNumberFormatString; }
            private set { _fullNumberFormatString = value; }
        }

        private string _numberFormatString;

        /// <summary>
        /// NumberFormatString contains the string that formats the numbers in XAML.
        /// Default value is "0.###".
        /// Only this number format string should be set. In this case the FullNumberFormatString is automatically set to {0:{NumberFormatString}}.
        /// </summary>
        public string NumberFormatString
        {
            get { return _numberFormatString; }
            set
            {
                // Setting this property is the only way FullNumberFormatString changes, because
                // its setter is private.
                _numberFormatString = value;

                // Null or empty gives "{0}", which uses default formatting. "0.###" gives
                // "{0:0.###}", so 1.23456 is written as "1.235" and 2.0 as "2".
                if (string.IsNullOrEmpty(_numberFormatString))
                    FullNumberFormatString = "{0}";
                else
                    FullNumberFormatString = "{0:" + _numberFormatString + "}"; // set full number format
            }
        }

        /// <summary>
        /// WriteElementNames property specifies should x:Name attributes be written for elements that have the ElementName property set.
        /// This can slower down the drawing times.
        /// Default value is true.
        /// </summary>
        public bool WriteElementNames { get; set; }


        /// <summary>
        /// WriteRootObjectResouceKey specifies should x:Key property be set for root element or not.
        /// </summary>
        public bool WriteRootObjectResouceKey { get; set; }


        /// <summary>
        /// RootElementKeyValue specifies the value of x:Key property of root element.
        /// </summary>
        public string RootElementKeyValue { get; set; }


        /// <summary>
        /// IsResourceDictionary specifies should root ResourceDictionary element be written or not.
        /// </summary>
        public bool IsResourceDictionary { get; set; }


        /// <summary>
        /// Specifies the maximum length of Data attribute before the attribute will be split into several lines.
        /// If this value is less than 50 (because of command names and spaces) then the break lines will not be created.
        /// Default value is 0 - no break lines will be created.
        /// </summary>
        public int MaxDataTextLength { get; set; }

        /// <summary>
        /// Specifies should color names be used instead of RGB when writing solid brushes.
        /// </summary>
        public bool UseColorNames { get; set; }



        /// <summary>
        /// Contains the default format string to use for creating uri for embedded images.
        /// Uri will be built from this string by using string.Format(format, imageIndex, imageExtensions) method - it contains optional index and image extension.
        /// </summary>
        public string DefaultImageUriFormatString { get; set; }

        /// <summary>
        /// Specifies the format string to use for algorithmically creating names for elements (and resource keys).
        /// If value is null or empty string then no names for elements will be created by default.
        /// Name format must contain {0} that will be replaced by an index for the element.
        /// The index will start with 0 for the first element, 1 for the second element etc. However index will count only existing elements so if some node has 0 width it will not be counted.
        /// If some of the child target nodes are repeated (are referenced by use element) then a new name is generated only once for the base element.
        /// Example for setting the Name for elements (for a created <see cref="XamlWriterSettings"/> class):
        /// <para>settings.NameFormatString = "Path{0}";</para>
        /// </summary>
        public string NameFormatString { get; set; }


        /// <summary>
        /// If UseCanvasPositionForTranslateTransform is set to true then the output will be Canvas with the drawn image and the whole content will be shitted with Canvas.Left and Canvas.Top.
        /// This creates a smaller file size and is preferred way for converting SVG to XAML.
        /// If the UseCanvasPositionForTranslateTransform is set to false then all node element are wrapped in TranslateTransform and Canvas element is not used.
        /// This creates slightly bigger XAML files.
        /// </summary>
        public bool UseCanvasPositionForTranslateTransform { get; set; }

        /// <summary>
        /// Specifies should transformations be written as sub-element of <see cref="System.Windows.UIElement.RenderTransform" /> or as a <see cref="System.Windows.Media.Transform.Transform" /> attached to geometry.
        /// The default value is false. There is no difference for rendering.
        /// </summary>
        public bool WriteTransformationsAsElement { get; set; }

        /// <summary>
        /// Constructor that sets default properties for the XamlWriterSettings settings.
        /// </summary>
        public BaseXamlWriterSettings()
        {
            // Starts as an empty collection rather than null. Properties not assigned here keep
            // their type defaults: ResolveImagePath and NameFormatString are null, StartIndent is
            // 0, and the resource-key and ResourceDictionary flags are false.
            NamedObjects = new Dictionary<string, object>();

            XamlNamespace        = DefaultXamlNamespaceDeclaration;
            RootObject           = ""; // If root is not specified that a Canvas will be created
            StartComment         = "Converted from svg with Cyvivia.ReaderSvg.";

            MaxDataTextLength    = 0;  // Data will not be splitted into more lines

            IndentStep           = 4;
            UseColorNames        = true;

            WriteElementNames    = true;

            UseCanvasPositionForTranslateTransform = true;

            WriteTransformationsAsElement = false;

            // Assigned through the property so that FullNumberFormatString is filled in as well.
            // Assigning the backing field would leave it null.
            NumberFormatString   = "0.###";

            // {0} is the image index and {1} the extension. Index 3 with "png" gives
            // "image_3.png".
            DefaultImageUriFormatString = "image_{0}.{1}";
        }
    }
}
