/*
 * Turns an SVG document into a WPF element tree, a Viewbox wrapping Canvases of shapes, text and
 * images, or, through GeometryConverter, into an Image of drawings, and then serves XAML export,
 * bitmap rendering, name lookup, custom properties and layers from that result. Each Read or
 * ReadGeometry call resets per-read state, sets up progress stages, loads the document from a URL
 * or stream (gunzipping when needed), and builds the tree in CreateViewbox, which recurses through
 * ProcessChildNodes and CreateElement. CreateElement dispatches on the SVG element type, then
 * applies clip path, opacity, visibility, transform, callbacks and markers, and registers the
 * element's name. The results live in instance fields that later calls such as GetXaml, Transform,
 * RenderToBitmap and GetObjectName read, so those calls only work after a read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml;
using System.Xml.XPath;
using Cyvivia.Common.ReaderSvg;

namespace Cyvivia
{
    /// <summary>
    /// All results of a conversion are held in instance fields. Each Read or ReadGeometry call
    /// begins with ResetState, so the results of the previous read are replaced as soon as a new
    /// read starts.
    /// </summary>
    public class ReaderSvg
    {
        /// <summary>
        /// Stage keys for the progress tracker. InitShapesProgress and InitGeometryProgress
        /// register them with percentage ranges, and ProcessChildNodes and
        /// OnGeometryProgressChanged report progress against them.
        /// </summary>
        internal const string ReadingFileStage = "ReadingFile";
        internal const string ProcessingShapesStage = "ProcessingShapes";
        internal const string ProcessingGeometryStage = "ProcessingGeometry";

        /// <summary>
        /// Passed to Measure so that markers, characters on a path and text elements report their
        /// natural, unconstrained size.
        /// </summary>
        private static readonly Size InfiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

        /// <summary>
        /// Backing field for the lazily created shared instance returned by Instance.
        /// </summary>
        private static ReaderSvg _instance;

        /// <summary>
        /// Set by the constructor when Application.Current existed before
        /// ReaderRegistry.EnsureInitialized ran and is null afterwards. When set, the Read and
        /// ReadGeometry methods return null right after ResetState, and GetXaml returns an empty
        /// string.
        /// </summary>
        private bool _isBlocked;
        /// <summary>
        /// True while ProcessGeometry builds the tree. It is passed to BrushFactory and
        /// StyleApplier, and it stops the shape creators from calling OffsetVisualBrush.
        /// </summary>
        private bool _isReadingGeometry;
        /// <summary>
        /// Parsed source document. ResetState replaces it with a fresh SvgDocument before each
        /// load, so GetElementSvgText queries the most recently loaded file.
        /// </summary>
        private SvgDocument _svgDocument;
        /// <summary>
        /// Created anew by each ProcessGeometry call. GetXaml reads its Settings and collected
        /// resources when it writes an Image result.
        /// </summary>
        private GeometryConverter _geometryConverter;
        /// <summary>
        /// Reverse map from converted object to name. EnsureObjectNames builds it lazily from
        /// _namedObjects, ResetState clears it to null, and ProcessGeometry replaces it with the
        /// converter's ConvertedObjectNames.
        /// </summary>
        private Dictionary<object, string> _objectNames;
        /// <summary>
        /// Cached WPF converter for path markup, created on the first ParseGeometry call and reused
        /// after that.
        /// </summary>
        private TypeConverter _geometryTypeConverter;
        /// <summary>
        /// Cached converter for "points" attributes, shared by CreatePolyline and CreatePolygon and
        /// created on first use.
        /// </summary>
        private TypeConverter _pointCollectionConverter;
        /// <summary>
        /// Unit-qualified size strings such as "21cm". CreateViewbox sets them only when AutoSize
        /// is false and the root width or height uses pt, cm, mm or in, and leaves them null
        /// otherwise. GetXaml hands them to the XAML writer.
        /// </summary>
        private string _widthInUnits;
        private string _heightInUnits;
        /// <summary>
        /// Custom property sets keyed by the WPF container that was passed to ProcessChildNodes
        /// when the metadata node was met. The map stays null until the first set is read.
        /// </summary>
        private Dictionary<object, Dictionary<string, object>> _customProperties;
        /// <summary>
        /// Set to true in the constructor. Together with SvgCreators.Visio it gates the reading of
        /// custom-property and layer nodes and the recording of layer membership.
        /// </summary>
        private bool _readVisioMetadata;
        /// <summary>
        /// Carries a flag from one group canvas to the next one handled by
        /// ApplyDiagnosticHighlight.
        /// </summary>
        private bool _highlightNextGroup;
        /// <summary>
        /// Created when the first layer node is met and stays null otherwise, which GetLayerNames
        /// and GetElementsForLayerName report as null.
        /// </summary>
        private LayerCollection _layers;
        /// <summary>
        /// Matches newline, form feed and tab. NormalizeWhitespace creates it on first use.
        /// </summary>
        private Regex _whitespaceRegex;
        /// <summary>
        /// Number of elements already reported in this read. CreateViewbox resets it, and
        /// ProcessChildNodes increments it after each report.
        /// </summary>
        private int _processedElementsCount;
        /// <summary>
        /// Denominator of the progress percentage. CreateViewbox computes it only when the progress
        /// tracker is enabled.
        /// </summary>
        private int _totalElementsCount;
        private string _title;
        private string _description;
        /// <summary>
        /// Name-to-object map filled by CreateElement as elements are created. When MakeNamesUnique
        /// is set, names are made unique against its keys. ResetState replaces it with an empty
        /// dictionary.
        /// </summary>
        private Dictionary<string, object> _namedObjects;
        /// <summary>
        /// Width of the content as measured by CreateViewbox. In the old measurement mode it
        /// includes the left offset of the bounds, and Transform updates it from the transformed
        /// bounds.
        /// </summary>
        private double _innerWidth;
        private double _innerHeight;
        /// <summary>
        /// Result of CreateViewbox: content bounds under AutoSize, otherwise the root viewBox, or
        /// the content bounds when there is no viewBox and a percentage size is used. Transform
        /// replaces it with the transformed bounds.
        /// </summary>
        private Rect _svgBounds;
        /// <summary>
        /// Naming scheme actually in use. UpdateNamedObjectsSource resolves Auto to a concrete
        /// value before the tree is built, and GetElementName and GetElementSvgText read it.
        /// </summary>
        private NamedObjectsSourceType _usedNamedObjectsSource;
        /// <summary>
        /// Canvas that directly holds the converted content. Outside the old measurement mode it
        /// sits inside an outer canvas that carries the final size.
        /// </summary>
        private Canvas _innerCanvas;
        /// <summary>
        /// Keeps the intermediate Viewbox after ProcessGeometry clears _lastReadViewbox, so the
        /// shape tree stays referenced while only the Image is exposed.
        /// </summary>
        private Viewbox _lastGeometryViewbox;
        /// <summary>
        /// ProcessShapes clears _lastReadImage and ProcessGeometry clears this field, so after a
        /// read at most one of the two results is set. GetXaml, Transform and RenderToBitmap pick
        /// their path from which one is present.
        /// </summary>
        private Viewbox _lastReadViewbox;
        private Image _lastReadImage;
        /// <summary>
        /// Every BitmapSource met during a read: image elements, Visio images and image-brush
        /// fills. BrushFactory and StyleApplier also receive this list.
        /// </summary>
        private List<BitmapSource> _bitmapImages;
        /// <summary>
        /// Created once by the constructor and handed to every new SvgDocument in ResetState, so
        /// load progress and shape progress go through the same tracker and the ProgressChanged
        /// event.
        /// </summary>
        private ProgressTracker _progressTracker;

        /// <summary>
        /// When set, its return value replaces the derived name of each created element before name
        /// correction and uniqueness are applied.
        /// </summary>
        public GetCustomSvgElementNameDelegate GetCustomSvgElementNameCallback;
        /// <summary>
        /// When it returns a non-null element, that element is added to the parent and returned as
        /// is. The default conversion, naming, clipping and markers are skipped for it.
        /// </summary>
        public BeforeWpfObjectCreatedDelegate BeforeWpfObjectCreatedCallback;
        /// <summary>
        /// Called after transforms are applied and before the element is added. Returning null
        /// drops the element entirely. A non-null return becomes the value that CreateElement
        /// returns and registers by name, while the transformed element is what gets added to the
        /// parent.
        /// </summary>
        public AfterWpfObjectCreatedDelegate AfterWpfObjectCreatedCallback;

        /// <summary>
        /// Copied from the loaded document by LoadFromUrl and LoadFromStream. It selects the Visio
        /// metadata handling, the Visio image support and the Auto naming rule.
        /// </summary>
        public SvgCreators SvgCreator { get; private set; }

        /// <summary>
        /// Text of the last title element reached while building the tree. It is empty when there
        /// is none.
        /// </summary>
        public string Title
        {
            get { return _title; }
        }

        /// <summary>
        /// Text of the last desc element reached while building the tree. It is empty when there is
        /// none.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Names mapped to the created WPF objects. After a geometry read, the name-to-object
        /// lookups use the converter's mapping instead.
        /// </summary>
        public Dictionary<string, object> NamedObjects
        {
            get { return _namedObjects; }
        }

        /// <summary>
        /// When true, SetElementNames copies each dictionary key into the FrameworkElement.Name of
        /// its element after the tree is built.
        /// </summary>
        public bool SetNameProperty { get; set; }

        /// <summary>
        /// When non-zero, it becomes the Viewbox width, or the Image width for a geometry read, and
        /// overrides the computed size.
        /// </summary>
        public double Width { get; set; }

        public double Height { get; set; }

        public string WidthInUnits
        {
            get { return _widthInUnits; }
        }

        public string HeightInUnits
        {
            get { return _heightInUnits; }
        }

        /// <summary>
        /// In the old measurement mode this value includes the X offset of the bounds, so it can
        /// differ from SvgBounds.Width.
        /// </summary>
        [Obsolete("Use SvgBounds.Width instead.")]
        public double InnerWidth
        {
            get { return _innerWidth; }
        }

        [Obsolete("Use SvgBounds.Height instead.")]
        public double InnerHeight
        {
            get { return _innerHeight; }
        }

        /// <summary>
        /// Content bounds under AutoSize, otherwise the viewBox rectangle. After a Transform call
        /// with updating enabled, these are the transformed bounds.
        /// </summary>
        public Rect SvgBounds
        {
            get { return _svgBounds; }
        }

        /// <summary>
        /// Auto resolves to TitleIfExist for SvgCreators.Visio documents and to Id for all others.
        /// </summary>
        public NamedObjectsSourceType NamedObjectsSource { get; set; }

        /// <summary>
        /// When true, a name maps to the canvas that wraps a transformed element instead of to the
        /// shape inside it.
        /// </summary>
        public bool SetSvgNameToParentTransformCanvas { get; set; }

        /// <summary>
        /// Format for the extra name given to a wrapper canvas that holds exactly one child; {0} is
        /// the element's name, so "door" becomes "door_transform". A null or empty string disables
        /// the extra name.
        /// </summary>
        public string TransformCanvasNameFormatString { get; set; }

        /// <summary>
        /// When true, names are corrected before they are stored as dictionary keys. When false,
        /// the keys keep the original text and only the Name property is corrected, in
        /// SetElementNames.
        /// </summary>
        public bool IsCorrectingNamesForWpf { get; set; }

        /// <summary>
        /// When true, a name that is already taken gets a numeric suffix from GetUniqueName instead
        /// of overwriting the earlier entry.
        /// </summary>
        public bool MakeNamesUnique { get; set; }

        /// <summary>
        /// True sizes the result to the drawn content and stretches the Viewbox uniformly. False
        /// sizes it from the root width, height and viewBox and uses Stretch.None.
        /// </summary>
        public bool AutoSize { get; set; }

        /// <summary>
        /// Only takes effect when AutoSize is false, where it clips the outer canvas.
        /// </summary>
        public bool ClipToBounds { get; set; }

        /// <summary>
        /// Forces TextBlock output even for text with a stroke or a non-solid fill, which would
        /// otherwise become a geometry Path.
        /// </summary>
        public bool UseSimpleText { get; set; }

        /// <summary>
        /// Selects the older bounds routine, which sizes the inner canvas to the right and bottom
        /// edges of the content instead of shifting the content to the origin.
        /// </summary>
        public bool UseOldSizeMeasurement { get; set; }

        public bool ConvertTransformationsToMatrixTransform { get; set; }

        /// <summary>
        /// When true, every transformed element is wrapped in a new Canvas that carries the
        /// transform, instead of the transform being set on the element itself.
        /// </summary>
        public bool AddNewCanvasForTransformations { get; set; }

        public Canvas InnerCanvas
        {
            get { return _innerCanvas; }
        }

        /// <summary>
        /// Passed to every StyleApplier.ApplyStroke call. The constructor sets it to zero.
        /// </summary>
        public double OverrideMiterLimit { get; set; }

        /// <summary>
        /// Viewbox produced by the last Read call. It is null after a geometry read or a failed
        /// read.
        /// </summary>
        public Viewbox LastReadViewbox
        {
            get { return _lastReadViewbox; }
        }

        /// <summary>
        /// Image produced by the last ReadGeometry call. It is null after a shape read.
        /// </summary>
        public Image LastReadImage
        {
            get { return _lastReadImage; }
        }

        [Obsolete("ShowDemoTextInEvaluation is not used any more.")]
        public bool ShowDemoTextInEvaluation { get; set; }

        /// <summary>
        /// False parses a path's "d" text directly with the WPF path-markup converter. True routes
        /// the path through a GraphicsPath and PathBuilder.
        /// </summary>
        public bool ReadPathAsPathGeometry { get; set; }

        public List<BitmapSource> BitmapImages
        {
            get { return _bitmapImages; }
        }

        /// <summary>
        /// Set when at least one custom-property node yielded properties during the current read.
        /// </summary>
        public bool HasCustomProperties { get; private set; }

        /// <summary>
        /// Copied into the static StyleProcessingState.IsOptimized by ResetState, so a change takes
        /// effect at the next read.
        /// </summary>
        public bool OptimizeStyleProcessing { get; set; }

        /// <summary>
        /// Applied by GroupOptimizer after names are set, using NamedObjects.
        /// </summary>
        public bool OptimizeObjectGroups { get; set; }

        /// <summary>
        /// Applied by GroupOptimizer before group optimisation, using NamedObjects.
        /// </summary>
        public bool FlattenHierarchies { get; set; }

        /// <summary>
        /// Passed to GroupOptimizer.TransformShapes with the Viewbox child canvas after the other
        /// optimisations.
        /// </summary>
        public bool TransformShapes { get; set; }

        /// <summary>
        /// When false, elements whose visibility resolves to Hidden or Collapsed are skipped before
        /// anything is built for them.
        /// </summary>
        public bool AddHiddenElements { get; set; }

        /// <summary>
        /// Decides what happens to the converted children of a switch element after the first one.
        /// Disabled drops the whole switch.
        /// </summary>
        public SwitchElementProcessingTypes SwitchElementProcessingType { get; set; }

        /// <summary>
        /// Only affects Visio image elements, which are converted only when this is true and the
        /// document came from SvgCreators.Visio.
        /// </summary>
        public bool ReadForeignObjects { get; set; }

        /// <summary>
        /// Copied to FontFamilyResolver.UseFallbackFont when a document is loaded from a URL.
        /// </summary>
        public bool UseOnlyInstalledFontFamilies { get; set; }

        /// <summary>
        /// Forwarded to the shared progress tracker, so subscribers see reports for every read made
        /// by this instance.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged
        {
            add { _progressTracker.ProgressChanged += value; }
            remove { _progressTracker.ProgressChanged -= value; }
        }

        /// <summary>
        /// Creates the shared instance on first access and returns that same object on every later
        /// access.
        /// </summary>
        public static ReaderSvg Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReaderSvg();

                return _instance;
            }
        }

        /// <summary>
        /// The Application.Current checks surround ReaderRegistry.EnsureInitialized so the reader
        /// can notice when an application that existed before the call is gone afterwards. The
        /// defaults follow, and ResetState then prepares empty result state.
        /// </summary>
        public ReaderSvg()
        {
            // Any exception thrown while reading Application.Current is swallowed, which leaves
            // hadApplication false.
            bool hadApplication = false;
            try
            {
                if (Application.Current != null)
                    hadApplication = true;
            }
            catch
            {
            }

            ReaderRegistry.EnsureInitialized(this);
            _readVisioMetadata = true;

            try
            {
                // Only a transition from "an application existed" to "no application" blocks the
                // reader. A process without an application is never blocked here.
                if (hadApplication && Application.Current == null)
                    _isBlocked = true;
            }
            catch
            {
            }

            AutoSize = true;
            UseSimpleText = false;
            ReadPathAsPathGeometry = false;
            NamedObjectsSource = NamedObjectsSourceType.Auto;
            // Starts as Id so that names resolve sensibly even before UpdateNamedObjectsSource has
            // run.
            _usedNamedObjectsSource = NamedObjectsSourceType.Id;
            SetNameProperty = true;
            AddNewCanvasForTransformations = false;
            OptimizeStyleProcessing = true;
            AddHiddenElements = true;
            SwitchElementProcessingType = SwitchElementProcessingTypes.ShowFirstCollapseOthers;
            OverrideMiterLimit = 0;
            ReadForeignObjects = true;
            IsCorrectingNamesForWpf = true;
            MakeNamesUnique = true;

            // The tracker must exist before ResetState, which assigns it to the new SvgDocument.
            _progressTracker = new ProgressTracker();
            _progressTracker.Owner = this;

            TransformCanvasNameFormatString = "{0}_transform";

            ResetState();
        }

        private void ResetState()
        {
            _title = "";
            _description = "";
            _namedObjects = new Dictionary<string, object>();
            _bitmapImages = new List<BitmapSource>();
            _objectNames = null;
            _svgBounds = new Rect();

            _svgDocument = new SvgDocument();
            _svgDocument.ProgressTracker = _progressTracker;

            _lastReadViewbox = null;
            _lastReadImage = null;
            _customProperties = null;
            HasCustomProperties = false;
            _layers = null;

            // This static setting is shared by all code that reads StyleProcessingState, so the
            // most recent reset decides its value.
            StyleProcessingState.IsOptimized = OptimizeStyleProcessing;
        }

        /// <summary>
        /// Order matters: ResetState clears old results even when the reader is blocked, progress
        /// stages are registered before loading starts, and ProcessShapes needs the loaded root. It
        /// returns null when the root is not an svg element or when ProcessShapes returns early.
        /// </summary>
        public Viewbox Read(string url)
        {
            ResetState();
            if (_isBlocked)
                return null;

            InitShapesProgress();
            LoadFromUrl(url);
            ProcessShapes();

            return _lastReadViewbox;
        }

        /// <summary>
        /// Same sequence as the URL overload. A null or unreadable stream leaves the document
        /// empty, so the result is null.
        /// </summary>
        public Viewbox Read(System.IO.Stream stream)
        {
            ResetState();
            if (_isBlocked)
                return null;

            InitShapesProgress();
            LoadFromStream(stream);
            ProcessShapes();

            return _lastReadViewbox;
        }

        /// <summary>
        /// Uses GeometrySettings.NoOptimization.
        /// </summary>
        public Image ReadGeometry(string uri)
        {
            return ReadGeometry(uri, GeometrySettings.NoOptimization);
        }

        /// <summary>
        /// Uses GeometrySettings.NoOptimization.
        /// </summary>
        public Image ReadGeometry(System.IO.Stream stream)
        {
            return ReadGeometry(stream, GeometrySettings.NoOptimization);
        }

        /// <summary>
        /// Builds the full shape tree first and then converts it to drawings, which is why its
        /// progress layout has three stages.
        /// </summary>
        public Image ReadGeometry(string uri, GeometrySettings settings)
        {
            ResetState();
            if (_isBlocked)
                return null;

            InitGeometryProgress();
            LoadFromUrl(uri);
            ProcessGeometry(settings);

            return _lastReadImage;
        }

        public Image ReadGeometry(System.IO.Stream stream, GeometrySettings settings)
        {
            ResetState();
            if (_isBlocked)
                return null;

            InitGeometryProgress();
            LoadFromStream(stream);
            ProcessGeometry(settings);

            return _lastReadImage;
        }

        /// <summary>
        /// Writes WPF XAML with default settings.
        /// </summary>
        public string GetXaml()
        {
            return GetXaml(new WpfXamlWriterSettings());
        }

        /// <summary>
        /// Picks the writer from the settings type and from which result exists. RootObject is
        /// temporarily cleared when it names the element that is already the root, and is restored
        /// after writing. It returns null when the licence was checked and is invalid, and it
        /// throws when nothing has been read yet.
        /// </summary>
        public string GetXaml(BaseXamlWriterSettings settings)
        {
            if (!LicenseChecker.Current.IsValid && LicenseChecker.Current.IsChecked)
                return null;

            if (_lastReadImage == null && _lastReadViewbox == null)
                throw new Exception("Call Read or ReadGeometry before using GetXaml!");

            string originalRootObject = settings.RootObject;
            WpfXamlWriter xamlWriter;
            object rootObject;

            // Drawing results are only written as WPF XAML. The Silverlight and WinRT settings
            // types throw before any writer is created.
            if (_lastReadImage != null)
            {
                if (settings is SilverlightXamlWriterSettings)
                    throw new Exception("Silverlight does not support DrawingGeometries! Call GetXaml with WpfXamlWriterSettings instead!");

                if (settings is WinRtXamlWriterSettings)
                    throw new Exception("Windows Runtime does not support DrawingGeometries! Call GetXaml with WpfXamlWriterSettings instead!");

                if (settings is WpfXamlWriterSettings)
                    xamlWriter = new WpfXamlWriter((WpfXamlWriterSettings)settings, _geometryConverter.Settings);
                else
                    throw new Exception("Not supported XamlWriter type!");

                // Shared resources collected by the converter are written only when its
                // ResourcesCountLimit is positive.
                if (_geometryConverter.Settings.ResourcesCountLimit > 0)
                    xamlWriter.AddResources(_geometryConverter.ResourceDictionary, _geometryConverter.ResourceNames, true);

                // The root being written is already the Image, so a RootObject of "Image" is
                // cleared for the write.
                if (settings.RootObject == "Image")
                    settings.RootObject = "";

                rootObject = _lastReadImage;
            }
            else
            {
                if (settings is SilverlightXamlWriterSettings)
                    xamlWriter = new SilverlightXamlWriter((SilverlightXamlWriterSettings)settings);
                else if (settings is WpfXamlWriterSettings)
                    xamlWriter = new WpfXamlWriter((WpfXamlWriterSettings)settings);
                else
                    throw new Exception("Not supported XamlWriter type!");

                // The Viewbox itself is written when RootObject is "Viewbox", so the setting is
                // cleared.
                if (settings.RootObject == "Viewbox")
                    settings.RootObject = "";

                // "Canvas" makes the writer start at the Viewbox child, which is the outer canvas,
                // or the inner canvas in the old measurement mode.
                if (settings.RootObject == "Canvas")
                {
                    settings.RootObject = "";
                    rootObject = _lastReadViewbox.Child;
                }
                else
                {
                    rootObject = _lastReadViewbox;
                }
            }

            // Unit strings exist only for non-AutoSize reads with absolute units. When they are
            // present the writer emits sizes with two decimals, and when absent it gets nulls so
            // values from an earlier call do not persist.
            if (_widthInUnits != null)
            {
                xamlWriter.WidthInUnits = _widthInUnits;
                xamlWriter.HeightInUnits = _heightInUnits;
                xamlWriter.UnitsDecimals = 2;
            }
            else
            {
                xamlWriter.WidthInUnits = null;
                xamlWriter.HeightInUnits = null;
            }

            string xaml = xamlWriter.WriteXaml(rootObject);

            // Restores the caller's setting, because the settings object may be reused for later
            // calls.
            settings.RootObject = originalRootObject;

            if (_isBlocked)
                xaml = "";

            return xaml;
        }

        /// <summary>
        /// Returns the OuterXml of the source element that carries the given name, or null when no
        /// element matches or any error occurs. Auto means the scheme resolved for the last read.
        /// </summary>
        public string GetElementSvgText(string elementName, NamedObjectsSourceType elementNameType = NamedObjectsSourceType.Auto)
        {
            if (_svgDocument == null)
                return null;

            try
            {
                XPathNavigator navigator = _svgDocument.CreateNavigator();

                if (elementNameType == NamedObjectsSourceType.Auto)
                {
                    elementNameType = _usedNamedObjectsSource;
                    if (elementNameType == NamedObjectsSourceType.Auto)
                        elementNameType = NamedObjectsSourceType.Id;
                }

                // Quoting through ToXPathLiteral keeps names that contain quote characters from
                // breaking the query.
                string elementNameLiteral = ToXPathLiteral(elementName);

                // Finds elements whose text equals the name, keeps only those named "title", and
                // returns the XML of the element that owns the title. TitleIfExist falls through
                // to the id search when no title matches, while Title returns null.
                if (elementNameType == NamedObjectsSourceType.Title || elementNameType == NamedObjectsSourceType.TitleIfExist)
                {
                    XPathNodeIterator iterator = navigator.Select("//*[text()=" + elementNameLiteral + "]");
                    while (iterator.MoveNext())
                    {
                        if (iterator.Current.Name == "title")
                        {
                            // MoveToParent moves the iterator's current navigator in place, so the
                            // next line reads the parent element.
                            iterator.Current.MoveToParent();
                            if (iterator.Current != null)
                                return iterator.Current.OuterXml;
                        }
                    }

                    if (elementNameType == NamedObjectsSourceType.Title)
                        return null;
                }

                if (elementNameType == NamedObjectsSourceType.Id || elementNameType == NamedObjectsSourceType.TitleIfExist)
                {
                    // The document's id index is tried first, and an XPath search on @id follows
                    // when the index lacks the name.
                    if (_svgDocument.IdElements != null)
                    {
                        var element = _svgDocument.IdElements[elementName] as XmlElement;
                        if (element != null)
                            return element.OuterXml;
                    }

                    XPathNavigator node = navigator.SelectSingleNode("//*[@id=" + elementNameLiteral + "]");
                    if (node != null)
                        return node.OuterXml;
                }

                if (elementNameType == NamedObjectsSourceType.InkscapeLabel)
                {
                    // The inkscape prefix must be bound in a namespace manager for the attribute
                    // test in the query to resolve.
                    var namespaceManager = new XmlNamespaceManager(new NameTable());
                    namespaceManager.AddNamespace("inkscape", "http://www.inkscape.org/namespaces/inkscape");

                    XPathNavigator node = navigator.SelectSingleNode("//*[@inkscape:label=" + elementNameLiteral + "]", namespaceManager);
                    if (node != null)
                        return node.OuterXml;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// XPath 1.0 string literals cannot escape quotes. A value with no single quote is wrapped
        /// in single quotes, and one with no double quote is wrapped in double quotes. A value with
        /// both is split into concat parts: a'b"c becomes concat('a',"'",'b"c'). Null becomes ''.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
                return "''";

            if (!value.Contains("'"))
                return "'" + value + "'";

            if (!value.Contains("\""))
                return "\"" + value + "\"";

            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Only Viewbox results can be transformed, and an Image result throws. With
        /// updateLastReadViewbox set, the stored Viewbox is replaced and SvgBounds becomes the
        /// axis-aligned box around the transformed bounds, with the inner sizes following it.
        /// </summary>
        public Viewbox Transform(Transform transformation, bool updateLastReadViewbox)
        {
            if (_lastReadImage == null && _lastReadViewbox == null)
                throw new Exception("Cannot call Transform before reading svg file!");

            Viewbox transformedViewbox;
            if (_lastReadViewbox != null)
                transformedViewbox = Cyvivia.Utility.ReaderSvg.TrueTransform.Transform(_lastReadViewbox, transformation);
            else
                throw new Exception("This version or ReaderSvg cannot transform geomerty!");

            if (updateLastReadViewbox)
            {
                _lastReadViewbox = transformedViewbox;
                _svgBounds = transformation.TransformBounds(_svgBounds);
                _innerWidth = _svgBounds.Width;
                _innerHeight = _svgBounds.Height;
            }

            return transformedViewbox;
        }

        /// <summary>
        /// 25.4 millimetres per inch divided by the dpi gives millimetres per pixel. At 96 dpi the
        /// scale is about 0.2646, so a 96-pixel-wide drawing becomes 25.4 units wide.
        /// </summary>
        public Viewbox TransformFromPixelsToMM(int dpi, bool updateLastReadViewbox)
        {
            double scale = 25.4 / dpi;
            var scaleTransform = new ScaleTransform(scale, scale);

            return Transform(scaleTransform, updateLastReadViewbox);
        }

        /// <summary>
        /// Reverse lookup through the lazily built object-to-name map. It returns null for objects
        /// without a name and throws when no read has produced a name dictionary.
        /// </summary>
        public string GetObjectName(object objectToFind)
        {
            EnsureObjectNames();

            string name;
            if (!_objectNames.TryGetValue(objectToFind, out name))
                name = null;

            return name;
        }

        /// <summary>
        /// The reverse map is built only once per read, and later calls reuse it. When one object
        /// is registered under several names, the first name met during enumeration is kept and the
        /// rest are ignored.
        /// </summary>
        private void EnsureObjectNames()
        {
            if (_namedObjects == null)
                throw new Exception("NamedObjects Dictionary is not defined! Read a svg file before calling GetObjectName.");

            if (_objectNames == null)
            {
                _objectNames = new Dictionary<object, string>();
                foreach (KeyValuePair<string, object> namedObject in _namedObjects)
                {
                    if (!_objectNames.ContainsKey(namedObject.Value))
                        _objectNames.Add(namedObject.Value, namedObject.Key);
                }
            }
        }

        /// <summary>
        /// Renders at 96 dpi.
        /// </summary>
        public BitmapSource RenderToBitmap(Brush backgroundBrush)
        {
            return RenderToBitmap(backgroundBrush, 96);
        }

        /// <summary>
        /// Prefers the Viewbox result and falls back to the Image result. It returns null when
        /// nothing has been read.
        /// </summary>
        public BitmapSource RenderToBitmap(Brush backgroundBrush, int dpi)
        {
            if (LastReadViewbox != null)
                return ElementRenderer.RenderAtDpi(LastReadViewbox, backgroundBrush, dpi);

            if (LastReadImage != null)
                return ElementRenderer.RenderAtDpi(LastReadImage, backgroundBrush, dpi);

            return null;
        }

        /// <summary>
        /// Same choice of source as the dpi overloads, rendered to fit the requested pixel size.
        /// </summary>
        public BitmapSource RenderToBitmap(int customWidth, int customHeight, Brush backgroundBrush)
        {
            if (LastReadViewbox != null)
                return ElementRenderer.RenderFitted(LastReadViewbox, customWidth, customHeight, backgroundBrush);

            if (LastReadImage != null)
                return ElementRenderer.RenderFitted(LastReadImage, customWidth, customHeight, backgroundBrush);

            return null;
        }

        /// <summary>
        /// Same choice of source, fitted to the requested size at the given dpi.
        /// </summary>
        public BitmapSource RenderToBitmap(int customWidth, int customHeight, int dpi, Brush backgroundBrush)
        {
            if (LastReadViewbox != null)
                return ElementRenderer.RenderFittedAtDpi(LastReadViewbox, customWidth, customHeight, dpi, backgroundBrush);

            if (LastReadImage != null)
                return ElementRenderer.RenderFittedAtDpi(LastReadImage, customWidth, customHeight, dpi, backgroundBrush);

            return null;
        }

        /// <summary>
        /// Null means no layer node was read in the last document, as opposed to an empty list.
        /// </summary>
        public List<string> GetLayerNames()
        {
            if (_layers == null)
                return null;

            return _layers.GetLayerNames();
        }

        /// <summary>
        /// Null when no layers were read. Otherwise the lookup is handled by the layer collection.
        /// </summary>
        public List<UIElement> GetElementsForLayerName(string layerName)
        {
            if (_layers == null)
                return null;

            return _layers.GetElementsForLayer(layerName);
        }

        /// <summary>
        /// Resolves the name through NamedObjects. The dictionary indexer throws
        /// KeyNotFoundException for an unknown name, and EnsureObjectNames throws when nothing has
        /// been read.
        /// </summary>
        public Dictionary<string, object> GetCustomProperties(string objectName)
        {
            EnsureObjectNames();
            return GetCustomProperties(_namedObjects[objectName]);
        }

        /// <summary>
        /// The key is the container object that held the metadata node, so the properties belong to
        /// the group canvas and not to its individual shapes. It returns null when nothing matches.
        /// </summary>
        public Dictionary<string, object> GetCustomProperties(object objectWithCustomProperties)
        {
            Dictionary<string, object> properties;

            if (_customProperties == null)
                properties = null;
            else if (!_customProperties.TryGetValue(objectWithCustomProperties, out properties))
                properties = null;

            return properties;
        }

        /// <summary>
        /// Returns a new list, which is empty rather than null when no properties were read.
        /// </summary>
        public List<object> GetObjectsWithCustomProperties()
        {
            var objects = new List<object>();

            if (_customProperties != null)
            {
                foreach (object key in _customProperties.Keys)
                    objects.Add(key);
            }

            return objects;
        }

        /// <summary>
        /// The object-to-name map is built first because the table labels each property set by its
        /// object's name.
        /// </summary>
        public System.Data.DataTable GetCustomPropertiesDataTable()
        {
            EnsureObjectNames();
            return CustomPropertiesBuilder.CreateDataTable(_customProperties, _objectNames);
        }

        /// <summary>
        /// Converts the children of one SVG node into parent. Element children go through
        /// CreateElement and advance the progress report. Other nodes in SvgCreators.Visio
        /// documents are checked for custom-property and layer metadata. Width and height are
        /// passed through only for sizing of use content.
        /// </summary>
        internal void ProcessChildNodes(IAddChild parent, SvgElementBase svgElement, double width, double height)
        {
            foreach (XmlNode node in svgElement.Children)
            {
                var childElement = node as SvgElementBase;
                if (childElement != null)
                {
                    CreateElement(parent, childElement, width, height);

                    if (_progressTracker.IsEnabled)
                    {
                        // Integer arithmetic with the count taken before incrementing, so the
                        // first element reports 0 and 37 of 150 gives 3700 / 150 = 24.
                        _progressTracker.ReportProgress(this, Convert.ToInt32(_processedElementsCount * 100 / _totalElementsCount), null, ProcessingShapesStage);
                        _processedElementsCount++;
                    }
                }
                else if (SvgCreator == SvgCreators.Visio && _readVisioMetadata)
                {
                    if (CustomPropertiesBuilder.IsCustomPropertiesNode(node))
                    {
                        Dictionary<string, object> properties = CustomPropertiesBuilder.ReadCustomProperties(node);
                        if (properties != null)
                        {
                            if (_customProperties == null)
                                _customProperties = new Dictionary<object, Dictionary<string, object>>();

                            // Properties are attached to the container being filled, which is the
                            // group canvas of the element that holds the metadata node.
                            _customProperties.Add(parent, properties);
                            HasCustomProperties = true;
                        }
                    }
                    else if (LayerParser.IsLayerNode(node))
                    {
                        if (_layers == null)
                            _layers = new LayerCollection();

                        SvgLayer layer = LayerParser.ReadLayer(node);
                        if (layer != null)
                            _layers.AddLayer(layer);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the WPF element for one SVG element, adds it to parent and registers its name. It
        /// returns the created element, or the callback's replacement, or null when nothing is
        /// produced. Group-like elements recurse through ProcessChildNodes, so the whole tree is
        /// built from here.
        /// </summary>
        private FrameworkElement CreateElement(IAddChild parent, SvgElementBase svgElement, double width, double height)
        {
            FrameworkElement createdElement = null;
            // Used for the end marker. int.MinValue means AddMarkers must read the count from the
            // path data itself.
            int pointCount = 0;
            bool resetCurrentElement = false;
            // Set for use elements, whose canvas already carries the use transform, so
            // ApplyElementTransform is not applied again.
            bool skipTransform = false;

            string elementName = GetElementName(svgElement);

            if (BeforeWpfObjectCreatedCallback != null)
            {
                createdElement = BeforeWpfObjectCreatedCallback(svgElement.OuterXml, elementName, parent);
                if (createdElement != null)
                {
                    if (parent != null)
                        parent.AddChild(createdElement);

                    return createdElement;
                }
            }

            // Visibility is resolved first so that hidden elements can be dropped before any work
            // is done when AddHiddenElements is false.
            Visibility visibility = GetVisibility(svgElement as StyledSvgElement);
            if (!AddHiddenElements && visibility != Visibility.Visible)
                return null;

            bool addMarkers = false;

            // A use element becomes a canvas sized by its width and height when positive, carrying
            // the use transform, with the x/y translation placed before it. For transform scale(2)
            // and x=10, the content origin moves to (10,0) and then scales to (20,0).
            if (svgElement is SvgUseElement)
            {
                var useElement = (SvgUseElement)svgElement;
                var referencedElement = useElement.ReferencedElement as SvgElementBase;
                // An unresolved reference produces nothing, not even an empty canvas.
                if (referencedElement == null)
                    return null;

                double x = useElement.X.BaseVal.Value;
                double y = useElement.Y.BaseVal.Value;
                double useWidth = useElement.Width.BaseVal.Value;
                double useHeight = useElement.Height.BaseVal.Value;

                MatrixTransform useTransform = TransformReader.GetUseTransform(useElement);

                var useCanvas = new Canvas();

                if (useWidth > 0)
                    useCanvas.Width = useWidth;

                if (useHeight > 0)
                    useCanvas.Height = useHeight;

                if (useTransform != null && !useTransform.Value.IsIdentity)
                    useCanvas.RenderTransform = useTransform;

                if (x != 0 || y != 0)
                    AppendTransform(useCanvas, new TranslateTransform(x, y));

                skipTransform = true;

                // While a text block referenced through use is being built, the use element is
                // made current in CurrentContext. The flag resets it at the end of this method.
                if (referencedElement is SvgTextBlockElement)
                {
                    CurrentContext.Element = useElement;
                    resetCurrentElement = true;
                }

                // The use width and height are passed down, where they size a nested svg root or
                // scale a text block's viewBox.
                CreateElement(useCanvas, referencedElement, useWidth, useHeight);
                createdElement = useCanvas;
            }
            else if (svgElement is SvgGroupElement || svgElement is SvgSwitchElement || svgElement is SvgRootElement || svgElement.ElementName == "a")
            {
                if (svgElement is SvgSwitchElement && SwitchElementProcessingType == SwitchElementProcessingTypes.Disabled)
                    return null;

                var groupCanvas = new Canvas();
                // BeginInit and EndInit bracket the child population, so initialisation of the
                // canvas completes only after every child has been added.
                groupCanvas.BeginInit();

                // Zero sizes are passed, so nested content uses its own attributes.
                ProcessChildNodes(groupCanvas, svgElement, 0, 0);

                // Only the first converted child stays normal. The others are removed, collapsed
                // or hidden according to SwitchElementProcessingType, and ShowAll leaves them
                // untouched. The first converted child is not necessarily the first child in the
                // source, since skipped children add nothing.
                if (svgElement is SvgSwitchElement)
                {
                    if (groupCanvas.Children.Count > 1)
                    {
                        if (SwitchElementProcessingType == SwitchElementProcessingTypes.ShowFirstDiscardOthers)
                        {
                            groupCanvas.Children.RemoveRange(1, groupCanvas.Children.Count - 1);
                        }
                        else if (SwitchElementProcessingType == SwitchElementProcessingTypes.ShowFirstCollapseOthers)
                        {
                            for (int i = 1; i < groupCanvas.Children.Count; i++)
                                groupCanvas.Children[i].Visibility = Visibility.Collapsed;
                        }
                        else if (SwitchElementProcessingType == SwitchElementProcessingTypes.ShowFirstHideOthers)
                        {
                            for (int i = 1; i < groupCanvas.Children.Count; i++)
                                groupCanvas.Children[i].Visibility = Visibility.Hidden;
                        }
                    }
                }
                else if (svgElement is SvgRootElement)
                {
                    // A nested svg is positioned by its x and y, sized by the use dimensions when
                    // given and by its own width and height otherwise, and scaled from its viewBox
                    // to that size.
                    var rootElement = (SvgRootElement)svgElement;

                    double x = rootElement.X.BaseVal.Value;
                    double y = rootElement.Y.BaseVal.Value;

                    if (x != 0)
                        Canvas.SetLeft(groupCanvas, x);

                    if (y != 0)
                        Canvas.SetTop(groupCanvas, y);

                    double rootWidth;
                    if (width > 0)
                        rootWidth = width;
                    else
                        rootWidth = new SvgLength(rootElement, "width", LengthDirection.Attribute, LengthUsage.Horizontal, rootElement.Width.BaseVal.Value.ToString()).Value;

                    double rootHeight;
                    if (height > 0)
                        rootHeight = height;
                    else
                        rootHeight = new SvgLength(rootElement, "height", LengthDirection.Attribute, LengthUsage.Vertical, rootElement.Height.BaseVal.Value.ToString()).Value;

                    // A zero or NaN size leaves the canvas unsized, which also turns off scaling
                    // along that axis in GetViewBoxTransform.
                    if (rootWidth != 0 && !double.IsNaN(rootWidth))
                        groupCanvas.Width = rootWidth;

                    if (rootHeight != 0 && !double.IsNaN(rootHeight))
                        groupCanvas.Height = rootHeight;

                    Transform viewBoxTransform = GetViewBoxTransform(svgElement, rootWidth, rootHeight, rootElement.PreserveAspectRatio.BaseVal);
                    AppendTransform(groupCanvas, viewBoxTransform);
                }

                groupCanvas.EndInit();

                // Must run after the canvas is complete, because it inspects the number of
                // children.
                ApplyDiagnosticHighlight(svgElement, groupCanvas);

                // Layer membership is only recorded for g elements that carry v:layerMember, and
                // only after a layer node has created the layer collection.
                if (SvgCreator == SvgCreators.Visio && _readVisioMetadata && _layers != null && svgElement is SvgGroupElement && svgElement.SvgAttributes["v:layerMember"] != null)
                    _layers.AddLayerMember(svgElement.SvgAttributes["v:layerMember"].Value, groupCanvas);

                createdElement = groupCanvas;
            }
            else if (svgElement is SvgClipPath)
            {
                createdElement = null;
            }
            else if (svgElement is SvgTextElement)
            {
                createdElement = CreateText((SvgTextElement)svgElement);
            }
            else if (svgElement is SvgEllipseElement)
            {
                createdElement = CreateEllipse((SvgEllipseElement)svgElement);
            }
            else if (svgElement is SvgLineElement)
            {
                createdElement = CreateLine((SvgLineElement)svgElement);
            }
            else if (svgElement is SvgCircleElement)
            {
                createdElement = CreateCircle((SvgCircleElement)svgElement);
            }
            else if (svgElement is SvgRectangleElement)
            {
                createdElement = CreateRectangle((SvgRectangleElement)svgElement);
            }
            else if (svgElement is SvgPolylineElement)
            {
                // The point count of the polyline feeds the end-marker position.
                Polyline polyline = CreatePolyline((SvgPolylineElement)svgElement);
                createdElement = polyline;
                pointCount = polyline.Points.Count;
                addMarkers = true;
            }
            else if (svgElement is SvgPolygonElement)
            {
                createdElement = CreatePolygon((SvgPolygonElement)svgElement);
            }
            else if (svgElement is SvgGeometryPath)
            {
                // pointCount is passed by reference because the two path routes report it
                // differently.
                createdElement = CreatePathElement(svgElement, ref pointCount);
                addMarkers = true;
            }
            else if (svgElement is SvgVisioImage)
            {
                // An image whose loaded Source is null is discarded instead of being added as an
                // empty Image.
                if (ReadForeignObjects && SvgCreator == SvgCreators.Visio)
                {
                    createdElement = CreateVisioImage(svgElement as SvgVisioImage);

                    var image = createdElement as Image;
                    if (image != null && image.Source == null)
                        createdElement = null;
                }
            }
            else if (svgElement is SvgImageElement)
            {
                createdElement = CreateImage((SvgImageElement)svgElement);
            }
            else if (svgElement is SvgTitleElement)
            {
                // Title and desc produce no element. Each one reached overwrites the stored text,
                // so the last one processed wins.
                if (svgElement.Children != null && svgElement.Children.Count > 0)
                    _title = svgElement.Children[0].Value;
            }
            else if (svgElement is SvgDescriptionElement)
            {
                if (svgElement.Children != null && svgElement.Children.Count > 0)
                    _description = svgElement.Children[0].Value;
            }
            else if (svgElement is SvgTextBlockElement)
            {
                createdElement = CreateTextBlockElement((SvgTextBlockElement)svgElement, width, height);

                // Only a text block reached with use dimensions gets viewBox scaling.
                if (width > 0 || height > 0)
                {
                    Transform viewBoxTransform = GetViewBoxTransform(svgElement, width, height, ((SvgTextBlockElement)svgElement).PreserveAspectRatio.BaseVal);
                    AppendTransform(createdElement, viewBoxTransform);
                }
            }

            if (createdElement != null)
            {
                // The clip is set on the shape itself, before any wrapper canvas is added, so the
                // clip geometry shares the shape's local coordinates.
                ApplyClipPath(createdElement, svgElement);

                if (_svgDocument.SvgCreator == SvgCreators.Inkscape)
                    ApplyInkscapeTransformCenter(createdElement, svgElement);

                // The element's Opacity is set from the style. When the solid fill already carries
                // that same alpha, the fill is made opaque so that the opacity is not applied
                // twice. With opacity 0.5 the alpha is (byte)127.5 = 127, so a fill of alpha 127
                // becomes 255, and the element ends at 0.5 instead of 0.25. The text "1" skips
                // parsing for the common case.
                string opacityText = (svgElement as StyledSvgElement).GetStyleValue("opacity");
                double opacity;
                if (opacityText.Length > 0 && opacityText != "1" &&
                    double.TryParse(opacityText, NumberStyles.Float, CultureInfo.InvariantCulture, out opacity) && opacity != 1)
                {
                    createdElement.Opacity = opacity;

                    var opacityShape = createdElement as Shape;
                    if (opacityShape != null)
                    {
                        var fillBrush = opacityShape.Fill as SolidColorBrush;
                        if (fillBrush != null)
                        {
                            byte opacityAlpha = (byte)(255 * opacity);
                            Color fillColor = fillBrush.Color;
                            if (opacityAlpha == fillColor.A)
                                fillBrush.Color = Color.FromRgb(fillColor.R, fillColor.G, fillColor.B);
                        }
                    }
                }

                // Only non-visible values are set, so visible elements keep the default.
                if (visibility != Visibility.Visible)
                    createdElement.Visibility = visibility;

                var filledShape = createdElement as Shape;
                if (filledShape != null)
                {
                    // Image-brush fills are tracked with the other bitmaps so that callers can
                    // reach every embedded image through BitmapImages.
                    var imageBrush = filledShape.Fill as ImageBrush;
                    if (imageBrush != null && imageBrush.ImageSource is BitmapSource)
                        _bitmapImages.Add((BitmapSource)imageBrush.ImageSource);
                }

                FrameworkElement addedElement;
                // addedElement is either the element itself with its transform applied, or a
                // wrapper canvas that carries the transform.
                if (skipTransform)
                    addedElement = createdElement;
                else
                    addedElement = ApplyElementTransform(createdElement, svgElement);

                if (AfterWpfObjectCreatedCallback != null)
                {
                    createdElement = AfterWpfObjectCreatedCallback(svgElement.OuterXml, elementName, parent, addedElement);
                    if (createdElement == null)
                        return null;
                }

                // The parent receives addedElement, the wrapper when one was created, so a
                // transformed shape sits inside its canvas.
                parent.AddChild(addedElement);

                // Markers go into the same parent after the shape, so they draw on top of it.
                if (addMarkers)
                    AddMarkers(svgElement, (Shape)createdElement, pointCount, parent);

                if (GetCustomSvgElementNameCallback != null)
                    elementName = GetCustomSvgElementNameCallback(elementName, addedElement);

                // Correction runs before uniqueness, so the suffix is checked against corrected
                // names. Two elements with id "door" become "door" and "door_1".
                if (!string.IsNullOrEmpty(elementName))
                {
                    if (IsCorrectingNamesForWpf)
                        elementName = NameCorrector.CorrectName(ref elementName);

                    if (MakeNamesUnique)
                        elementName = GetUniqueName(elementName);

                    if (SetSvgNameToParentTransformCanvas)
                    {
                        _namedObjects[elementName] = addedElement;
                    }
                    else
                    {
                        _namedObjects[elementName] = createdElement;

                        // A wrapper canvas holding only this element also gets its own entry, for
                        // example "door_transform", which is corrected and made unique the same
                        // way.
                        if (addedElement != createdElement && addedElement is Canvas &&
                            ((Canvas)addedElement).Children.Count == 1 &&
                            !string.IsNullOrEmpty(TransformCanvasNameFormatString))
                        {
                            string transformCanvasName = string.Format(TransformCanvasNameFormatString, elementName);

                            if (IsCorrectingNamesForWpf)
                                transformCanvasName = NameCorrector.CorrectName(ref transformCanvasName);

                            if (MakeNamesUnique)
                                transformCanvasName = GetUniqueName(transformCanvasName);

                            _namedObjects[transformCanvasName] = addedElement;
                        }
                    }
                }
            }

            // Undoes the CurrentContext assignment made for text referenced through use.
            if (resetCurrentElement)
                CurrentContext.Element = null;

            return createdElement;
        }

        /// <summary>
        /// An identity transform is ignored. When no transform is set, the new one becomes the
        /// render transform. An existing group gets the new transform at its end. A single existing
        /// transform is placed behind the new one in a new group, so the new transform applies
        /// first.
        /// </summary>
        private void AppendTransform(FrameworkElement element, Transform transform)
        {
            if (transform == null || transform.Value.IsIdentity)
                return;

            if (element.RenderTransform == null || element.RenderTransform.Value.IsIdentity)
            {
                element.RenderTransform = transform;
                return;
            }

            var existingGroup = element.RenderTransform as TransformGroup;
            if (existingGroup != null)
            {
                existingGroup.Children.Add(transform);
                return;
            }

            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(transform);
            transformGroup.Children.Add(element.RenderTransform);
            element.RenderTransform = transformGroup;
        }

        /// <summary>
        /// Scales the viewBox to the given size, returning null when there is no viewBox or both
        /// scales are 1. With viewBox 0 0 100 50 and size 200×200, scaleX is 2 and scaleY is 4.
        /// Meet, the default, uses 2 on both axes, slice uses 4, and none keeps (2,4). The result
        /// is a pure scale.
        /// </summary>
        private Transform GetViewBoxTransform(SvgElementBase svgElement, double width, double height, AspectRatio aspectRatio)
        {
            Transform transform = null;
            Rect viewBox = GetViewBox(svgElement);

            if (!viewBox.IsEmpty)
            {
                double scaleX;
                // A zero or NaN size, or a zero-width viewBox, leaves that axis at scale 1.
                if (width != 0 && !double.IsNaN(width) && viewBox.Width != 0)
                    scaleX = width / viewBox.Width;
                else
                    scaleX = 1;

                double scaleY;
                if (height != 0 && !double.IsNaN(height) && viewBox.Height != 0)
                    scaleY = height / viewBox.Height;
                else
                    scaleY = 1;

                if (scaleX != 1 || scaleY != 1)
                {
                    if (aspectRatio.Align != AspectAlignment.None)
                    {
                        double scale;
                        if (aspectRatio.MeetOrSlice == AspectMeetOrSlice.Slice)
                            scale = Math.Max(scaleX, scaleY);
                        else
                            scale = Math.Min(scaleX, scaleY);

                        transform = new ScaleTransform(scale, scale);
                    }
                    else
                    {
                        transform = new ScaleTransform(scaleX, scaleY);
                    }
                }
            }

            return transform;
        }

        /// <summary>
        /// Derives the element's name from the resolved scheme. Id uses a non-empty id.
        /// InkscapeLabel uses the inkscape:label value with a leading '#' removed. Title and
        /// TitleIfExist use the text of the first title child, and TitleIfExist falls back to the
        /// id when there is no title text. It returns null when nothing applies.
        /// </summary>
        private string GetElementName(SvgElementBase svgElement)
        {
            string name = null;

            if (_usedNamedObjectsSource == NamedObjectsSourceType.Id)
            {
                if (svgElement.Id != "")
                    name = svgElement.Id;
            }
            else if (_usedNamedObjectsSource == NamedObjectsSourceType.InkscapeLabel)
            {
                XmlAttribute labelAttribute = svgElement.SvgAttributes["inkscape:label"];
                if (labelAttribute != null)
                {
                    name = labelAttribute.Value;
                    if (name != null && name.Length > 0 && name[0] == '#')
                        name = name.Substring(1);
                }
            }
            else if (svgElement.CanHaveTitle)
            {
                XmlNode titleNode = null;
                foreach (XmlNode childNode in svgElement.Children)
                {
                    if (childNode.Name == "title")
                    {
                        titleNode = childNode;
                        break;
                    }
                }

                if (titleNode != null)
                    name = titleNode.InnerText;

                if (string.IsNullOrEmpty(name) && _usedNamedObjectsSource == NamedObjectsSourceType.TitleIfExist && svgElement.Id != "")
                    name = svgElement.Id;
            }

            return name;
        }

        /// <summary>
        /// Converts inkscape:transform-center offsets into a RenderTransformOrigin. x is measured
        /// rightwards and y upwards from the element's centre, as fractions of its size. For a
        /// 100×50 element with x=10 and y=5 the origin is (0.6, 0.4). Elements with their own
        /// transform attribute are left alone.
        /// </summary>
        private void ApplyInkscapeTransformCenter(FrameworkElement element, SvgElementBase svgElement)
        {
            // Elements with their own transform attribute keep the default origin.
            if (svgElement.SvgAttributes["transform"] != null)
                return;

            XmlAttribute centerXAttribute = svgElement.SvgAttributes["inkscape:transform-center-x"];
            XmlAttribute centerYAttribute = svgElement.SvgAttributes["inkscape:transform-center-y"];

            if (centerXAttribute == null && centerYAttribute == null)
                return;

            double centerX = 0;
            double centerY = 0;

            // A value that fails to parse leaves that offset at zero.
            if (centerXAttribute != null)
                double.TryParse(centerXAttribute.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out centerX);

            if (centerYAttribute != null)
                double.TryParse(centerYAttribute.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out centerY);

            double width = element.Width;
            double height = element.Height;

            // Explicit Width and Height are used when valid, and otherwise the size comes from
            // computed bounds. If both are unusable, the origin is not changed.
            if (double.IsNaN(width) || width == 0 || double.IsNaN(height) || height == 0)
            {
                Rect bounds = BoundsCalculator.GetElementBounds(element);
                width = bounds.Width;
                height = bounds.Height;
            }

            if (double.IsNaN(width) || width == 0 || double.IsNaN(height) || height == 0)
                return;

            double originX = centerX / width + 0.5;
            double originY = 0.5 - centerY / height;

            element.RenderTransformOrigin = new Point(originX, originY);
        }

        /// <summary>
        /// Returns a Path, or null for a GraphicsPath with fewer than two points. In that case
        /// pointCount becomes 0, which rules out the end marker.
        /// </summary>
        private FrameworkElement CreatePathElement(SvgElementBase svgElement, ref int pointCount)
        {
            FrameworkElement element;
            var pathElement = svgElement as SvgPathElement;

            if (!ReadPathAsPathGeometry && pathElement != null)
            {
                element = CreatePathFromData(pathElement);
                // The sentinel defers counting until an end marker needs the count, since the
                // markup route has no cheap point count.
                pointCount = int.MinValue;
            }
            else
            {
                System.Drawing.Drawing2D.GraphicsPath graphicsPath = ((SvgGeometryPath)svgElement).GetGraphicsPath();

                if (graphicsPath == null || graphicsPath.PointCount < 2)
                {
                    element = null;
                    pointCount = 0;
                }
                else
                {
                    Path path = PathBuilder.ConvertPath(graphicsPath);
                    // Brushes are built against the geometry bounds, so gradient and pattern fills
                    // follow the shape's own box.
                    path.Fill = BrushFactory.CreateFillBrush(svgElement, path.Data.Bounds, _isReadingGeometry, _bitmapImages);
                    StyleApplier.ApplyStroke(path, svgElement as StyledSvgElement, path.Data.Bounds, _isReadingGeometry, OverrideMiterLimit, _bitmapImages);

                    element = path;
                    pointCount = graphicsPath.PointCount;
                }
            }

            return element;
        }

        /// <summary>
        /// Builds the Viewbox: children go into the inner canvas, then the content is sized and
        /// placed from its measured bounds (AutoSize), or from the root width, height, viewBox and
        /// preserveAspectRatio. Sets SvgBounds, the inner sizes and the unit strings as side
        /// effects.
        /// </summary>
        private Viewbox CreateViewbox(SvgRootElement rootElement)
        {
            // The unit strings are cleared first, so they stay null unless the non-AutoSize
            // absolute-units branch sets them.
            _widthInUnits = null;
            _heightInUnits = null;
            _processedElementsCount = 0;

            var viewbox = new Viewbox();

            _innerCanvas = new Canvas();
            _innerCanvas.BeginInit();

            var outerCanvas = new Canvas();

            // Counting walks the tree again, so it is done only when someone is listening for
            // progress.
            if (_progressTracker.IsEnabled)
                _totalElementsCount = CountElements(rootElement);

            ProcessChildNodes(_innerCanvas, rootElement, 0, 0);

            // EndInit must come before measuring, since the bounds are computed from the finished
            // canvas.
            _innerCanvas.EndInit();

            _svgBounds = Rect.Empty;

            if (AutoSize)
            {
                // A failure while measuring falls back to a fixed 1200×900 rectangle at the
                // origin.
                try
                {
                    if (UseOldSizeMeasurement)
                        _svgBounds = BoundsCalculator.GetOldBounds(_innerCanvas);
                    else
                        _svgBounds = BoundsCalculator.GetBounds(_innerCanvas);
                }
                catch
                {
                    _svgBounds = new Rect(0, 0, 1200, 900);
                }

                // The old mode sizes the inner canvas to the right and bottom edges, so any margin
                // before the content is kept. Bounds (10,20,100,50) give 110×70.
                if (UseOldSizeMeasurement)
                {
                    _innerWidth = _svgBounds.X + _svgBounds.Width;
                    _innerHeight = _svgBounds.Y + _svgBounds.Height;

                    _innerCanvas.Width = _innerWidth;
                    _innerCanvas.Height = _innerHeight;

                    viewbox.Child = _innerCanvas;
                }
                else
                {
                    // The current mode sizes the outer canvas to the bounds and shifts the inner
                    // canvas so the content starts at 0,0. Bounds (10,20,100,50) give an outer
                    // canvas of 100×50 with the inner canvas at left -10, top -20.
                    _innerWidth = _svgBounds.Width;
                    _innerHeight = _svgBounds.Height;

                    outerCanvas.Width = _innerWidth;
                    outerCanvas.Height = _innerHeight;

                    // Offsets smaller than 1e-05 of the size are treated as zero, so tiny
                    // measurement noise does not produce a shift.
                    if (Math.Abs(_svgBounds.X) > _innerWidth * 1e-05)
                        Canvas.SetLeft(_innerCanvas, -_svgBounds.X);

                    if (Math.Abs(_svgBounds.Y) > _innerHeight * 1e-05)
                        Canvas.SetTop(_innerCanvas, -_svgBounds.Y);

                    outerCanvas.Children.Add(_innerCanvas);
                    viewbox.Child = outerCanvas;
                }
            }
            else
            {
                // Empty when the root has no viewBox or the viewBox fails to parse.
                _svgBounds = GetViewBox(rootElement);

                var widthLength = new SvgLength(rootElement, "width", LengthDirection.Attribute, LengthUsage.Horizontal, rootElement.Width.BaseVal.Value.ToString());
                var heightLength = new SvgLength(rootElement, "height", LengthDirection.Attribute, LengthUsage.Vertical, rootElement.Height.BaseVal.Value.ToString());

                // The content bounds serve as a fallback whenever the root attributes give no size
                // or no viewBox.
                Rect contentBounds = BoundsCalculator.GetBounds(_innerCanvas);

                // With a percentage size, the outer canvas takes the viewBox size and is scaled by
                // the percentage. With viewBox 0 0 200 100, width 50%, and content right edge 200,
                // the x scale is 200 / 200 × 0.5 = 0.5.
                if (widthLength.UnitType == Unit.Percentage || heightLength.UnitType == Unit.Percentage)
                {
                    if (_svgBounds.IsEmpty)
                        _svgBounds = contentBounds;

                    outerCanvas.Width = _svgBounds.Width;
                    outerCanvas.Height = _svgBounds.Height;

                    if (widthLength.Value != 100 || heightLength.Value != 100)
                    {
                        outerCanvas.RenderTransform = new ScaleTransform(contentBounds.Right / _svgBounds.Width * (widthLength.ValueInSpecifiedUnits / 100),
                                                                         contentBounds.Bottom / _svgBounds.Height * (heightLength.ValueInSpecifiedUnits / 100));
                    }

                    // The viewBox origin is shifted to 0,0 ahead of the scale.
                    PrependTranslation(outerCanvas, _svgBounds);

                    _innerCanvas.Width = contentBounds.Right;
                    _innerCanvas.Height = contentBounds.Bottom;

                    outerCanvas.Children.Add(_innerCanvas);
                    viewbox.Child = outerCanvas;
                }
                else
                {
                    double widthInUnits = 0;
                    double heightInUnits = 0;
                    _widthInUnits = _heightInUnits = null;

                    double canvasWidth, canvasHeight, scaleX, scaleY;

                    if (widthLength.Value != 0 || heightLength.Value != 0)
                    {
                        // pt is kept in points, cm and mm are both reported in centimetres, and in
                        // is reported in inches. Other units leave the strings null. width="210mm"
                        // yields 21 and the string "21cm".
                        if (widthLength.UnitType == Unit.Pt)
                        {
                            widthInUnits = widthLength.ValueInSpecifiedUnits;
                            _widthInUnits = FormatPoints(widthInUnits);
                        }
                        else if (widthLength.UnitType == Unit.Cm || widthLength.UnitType == Unit.Mm)
                        {
                            widthInUnits = widthLength.ValueInUnit(Unit.Cm);
                            _widthInUnits = FormatCm(widthInUnits);
                        }
                        else if (widthLength.UnitType == Unit.In)
                        {
                            widthInUnits = widthLength.ValueInUnit(Unit.In);
                            _widthInUnits = FormatInches(widthInUnits);
                        }

                        if (heightLength.UnitType == Unit.Pt)
                        {
                            heightInUnits = heightLength.ValueInSpecifiedUnits;
                            _heightInUnits = FormatPoints(heightInUnits);
                        }
                        else if (heightLength.UnitType == Unit.Cm || heightLength.UnitType == Unit.Mm)
                        {
                            heightInUnits = heightLength.ValueInUnit(Unit.Cm);
                            _heightInUnits = FormatCm(heightInUnits);
                        }
                        else if (heightLength.UnitType == Unit.In)
                        {
                            heightInUnits = heightLength.ValueInUnit(Unit.In);
                            _heightInUnits = FormatInches(heightInUnits);
                        }

                        canvasWidth = widthLength.ValueInUnit(Unit.Px);
                        canvasHeight = heightLength.ValueInUnit(Unit.Px);

                        // A missing dimension is derived from the other one through the content's
                        // aspect ratio, and when both are missing the content size is used. Width
                        // 300px with content 200×100 gives aspect 2 and height 150.
                        if (canvasWidth == 0 || canvasHeight == 0)
                        {
                            double aspectRatio;
                            if (contentBounds.Right == 0)
                                aspectRatio = 1;
                            else
                                aspectRatio = contentBounds.Right / contentBounds.Bottom;

                            if (canvasWidth == 0 && canvasHeight == 0)
                            {
                                canvasWidth = contentBounds.Right;
                                canvasHeight = contentBounds.Bottom;
                            }
                            else if (canvasWidth == 0)
                            {
                                canvasWidth = canvasHeight * aspectRatio;
                            }
                            else
                            {
                                canvasHeight = canvasWidth / aspectRatio;
                            }

                            // The unit string of a missing dimension is derived in the other
                            // dimension's unit. Width "10cm" with aspect 2 gives height "5cm".
                            if (widthInUnits != 0 && heightInUnits == 0)
                            {
                                heightInUnits = widthInUnits / aspectRatio;

                                if (widthLength.UnitType == Unit.Pt)
                                    _heightInUnits = FormatPoints(heightInUnits);
                                else if (widthLength.UnitType == Unit.In)
                                    _heightInUnits = FormatInches(heightInUnits);
                                else
                                    _heightInUnits = FormatCm(heightInUnits);
                            }

                            if (heightInUnits != 0 && widthInUnits == 0)
                            {
                                widthInUnits = heightInUnits * aspectRatio;

                                if (heightLength.UnitType == Unit.Pt)
                                    _widthInUnits = FormatPoints(widthInUnits);
                                else if (heightLength.UnitType == Unit.In)
                                    _widthInUnits = FormatInches(widthInUnits);
                                else
                                    _widthInUnits = FormatCm(widthInUnits);
                            }
                        }

                        // Without a viewBox, both axes use the smaller scale to the content's
                        // right and bottom edges. A 400×300 canvas with content reaching (200,200)
                        // gives scales of 2 and 1.5, and both become 1.5.
                        if (_svgBounds.IsEmpty)
                        {
                            if (!double.IsNaN(contentBounds.Right) && contentBounds.Right != 0)
                                scaleX = canvasWidth / contentBounds.Right;
                            else
                                scaleX = 1;

                            if (!double.IsNaN(contentBounds.Bottom) && contentBounds.Bottom != 0)
                                scaleY = canvasHeight / contentBounds.Bottom;
                            else
                                scaleY = 1;

                            scaleY = scaleX = Math.Min(scaleX, scaleY);
                        }
                        else
                        {
                            if (!double.IsNaN(_svgBounds.Width) && _svgBounds.Width != 0)
                                scaleX = canvasWidth / _svgBounds.Width;
                            else
                                scaleX = 1;

                            if (!double.IsNaN(_svgBounds.Height) && _svgBounds.Height != 0)
                                scaleY = canvasHeight / _svgBounds.Height;
                            else
                                scaleY = 1;

                            AspectRatio preserveAspectRatio = rootElement.PreserveAspectRatio.BaseVal;
                            if (preserveAspectRatio.Align != AspectAlignment.None)
                            {
                                if (preserveAspectRatio.MeetOrSlice == AspectMeetOrSlice.Slice)
                                    scaleY = scaleX = Math.Max(scaleX, scaleY);
                                else
                                    scaleY = scaleX = Math.Min(scaleX, scaleY);
                            }
                        }
                    }
                    else
                    {
                        // With neither width nor height, the canvas takes the viewBox size, or the
                        // content size when there is no viewBox, and no scaling is applied.
                        if (!_svgBounds.IsEmpty)
                        {
                            canvasWidth = _svgBounds.Width;
                            canvasHeight = _svgBounds.Height;
                        }
                        else
                        {
                            canvasWidth = contentBounds.Right;
                            canvasHeight = contentBounds.Bottom;
                        }

                        scaleX = 1;
                        scaleY = 1;
                    }

                    outerCanvas.Width = canvasWidth;
                    outerCanvas.Height = canvasHeight;

                    // The transform starts at scale 1, so a NaN or infinite scale leaves that axis
                    // unscaled.
                    var scaleTransform = new ScaleTransform();

                    if (!double.IsNaN(scaleX) && !double.IsInfinity(scaleX))
                        scaleTransform.ScaleX = scaleX;

                    if (!double.IsNaN(scaleY) && !double.IsInfinity(scaleY))
                        scaleTransform.ScaleY = scaleY;

                    // The scale is applied only beyond a 1e-05 tolerance. The inner canvas is then
                    // given an explicit size, the larger of the content's right edge and its
                    // width, and the same for the height.
                    if (Math.Abs(scaleTransform.ScaleX - 1) > 1e-05 || Math.Abs(scaleTransform.ScaleY - 1) > 1e-05)
                    {
                        _innerCanvas.RenderTransform = scaleTransform;

                        if (contentBounds.Right > contentBounds.Width)
                            _innerCanvas.Width = contentBounds.Right;
                        else
                            _innerCanvas.Width = contentBounds.Width;

                        if (contentBounds.Bottom > contentBounds.Height)
                            _innerCanvas.Height = contentBounds.Bottom;
                        else
                            _innerCanvas.Height = contentBounds.Height;
                    }

                    // The translation is placed ahead of the scale, so the viewBox origin moves to
                    // 0,0 first. With viewBox 50 50 100 100 and scale 2, the point (150,150) moves
                    // to (100,100) and then to (200,200).
                    if (!_svgBounds.IsEmpty && (_svgBounds.Left != 0 || _svgBounds.Top != 0))
                        PrependTranslation(_innerCanvas, _svgBounds);

                    outerCanvas.Children.Add(_innerCanvas);
                    viewbox.Child = outerCanvas;
                }
            }

            // An explicit Width or Height wins. Otherwise a non-AutoSize result takes the outer
            // canvas size, and an AutoSize result leaves the Viewbox unsized.
            if (Width != 0 || Height != 0)
            {
                if (Width != 0)
                    viewbox.Width = Width;

                if (Height != 0)
                    viewbox.Height = Height;
            }
            else if (!AutoSize)
            {
                viewbox.Width = outerCanvas.Width;
                viewbox.Height = outerCanvas.Height;
            }

            if (AutoSize)
                viewbox.Stretch = Stretch.Uniform;
            else
                viewbox.Stretch = Stretch.None;

            if (ClipToBounds && !AutoSize)
                outerCanvas.ClipToBounds = true;

            return viewbox;
        }

        /// <summary>
        /// Counts SVG element children, descending only into g, switch and a. Content of nested svg
        /// roots, use references, markers and text is not included in the total.
        /// </summary>
        private int CountElements(XmlNode node)
        {
            int count = 0;
            CountElementsRecursive(node, ref count);
            return count;
        }

        private void CountElementsRecursive(XmlNode node, ref int count)
        {
            if (node.ChildNodes != null && node.ChildNodes.Count > 0)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode is SvgElementBase)
                        count = count + 1;

                    if (childNode is SvgGroupElement || childNode is SvgSwitchElement || childNode.Name == "a")
                        CountElementsRecursive(childNode, ref count);
                }
            }
        }

        /// <summary>
        /// Produces invariant-culture strings with the unit appended, such as 2.5 → "2.5cm". Full
        /// double precision is kept here, and GetXaml limits the output to two decimals.
        /// </summary>
        private string FormatCm(double value)
        {
            return FormatUnits(value, "cm");
        }

        private string FormatInches(double value)
        {
            return FormatUnits(value, "in");
        }

        private string FormatPoints(double value)
        {
            return FormatUnits(value, "pt");
        }

        private string FormatUnits(double value, string unit)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}" + unit, value);
        }

        /// <summary>
        /// Places a (-X,-Y) translation first in the transform chain, so it runs before any scale
        /// already set. Bounds at the origin make the call a no-op.
        /// </summary>
        private void PrependTranslation(Canvas canvas, Rect bounds)
        {
            if (bounds.X == 0 && bounds.Y == 0)
                return;

            var translateTransform = new TranslateTransform(-bounds.X, -bounds.Y);

            if (canvas.RenderTransform == null)
            {
                canvas.RenderTransform = translateTransform;
                return;
            }

            var existingGroup = canvas.RenderTransform as TransformGroup;
            if (existingGroup != null)
            {
                existingGroup.Children.Insert(0, translateTransform);
                return;
            }

            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(translateTransform);
            transformGroup.Children.Add(canvas.RenderTransform);
            canvas.RenderTransform = transformGroup;
        }

        /// <summary>
        /// Parses the viewBox attribute into a Rect and returns Rect.Empty when the attribute is
        /// missing, empty or unparsable. A negative width or height makes the Rect constructor
        /// throw, which also yields Empty.
        /// </summary>
        private Rect GetViewBox(SvgElementBase svgElement)
        {
            Rect viewBox = Rect.Empty;

            XmlAttribute viewBoxAttribute = svgElement.SvgAttributes["viewBox"];
            if (viewBoxAttribute != null)
            {
                string viewBoxText = viewBoxAttribute.Value;
                if (!string.IsNullOrEmpty(viewBoxText))
                {
                    try
                    {
                        var parser = new ViewBoxParser(viewBoxText);
                        viewBox = new Rect(parser.GetItem(0).Value, parser.GetItem(1).Value, parser.GetItem(2).Value, parser.GetItem(3).Value);
                    }
                    catch
                    {
                    }
                }
            }

            return viewBox;
        }

        /// <summary>
        /// Files ending in svgz are opened as a stream and decompressed here, while all other URLs
        /// are loaded by the document itself. A stream that cannot be opened, or content that is
        /// not gzip, leaves the document without a root, which later produces a null result.
        /// </summary>
        private void LoadFromUrl(string url)
        {
            FontFamilyResolver.UseFallbackFont = UseOnlyInstalledFontFamilies;

            if (url.Trim().ToLower().EndsWith("svgz"))
            {
                Exception loadException;
                System.IO.Stream stream = UriStreamLoader.OpenStream(new Uri(url, UriKind.RelativeOrAbsolute), null, out loadException);

                if (stream != null)
                {
                    System.IO.Stream svgStream = Decompress(stream);
                    if (svgStream != null)
                        _svgDocument.LoadStream(svgStream, url);
                }
            }
            else
            {
                _svgDocument.Load(url);
            }

            if (_svgDocument != null)
                SvgCreator = _svgDocument.SvgCreator;
        }

        /// <summary>
        /// A null or unreadable stream returns at once and leaves the document empty. A
        /// non-seekable stream is copied into memory, because gzip detection must seek back. Only
        /// that copy is closed here, and the caller's stream is not.
        /// </summary>
        private void LoadFromStream(System.IO.Stream stream)
        {
            System.IO.Stream seekableStream = null;
            bool ownsStream = false;

            if (stream == null || !stream.CanRead)
                return;

            try
            {
                if (!stream.CanSeek)
                {
                    seekableStream = new System.IO.MemoryStream();
                    CopyStream(stream, seekableStream);
                    seekableStream.Seek(0, System.IO.SeekOrigin.Begin);
                    ownsStream = true;
                }
                else
                {
                    seekableStream = stream;
                }

                System.IO.Stream svgStream;
                if (IsGZipStream(seekableStream))
                    svgStream = Decompress(seekableStream);
                else
                    svgStream = seekableStream;

                _svgDocument.Load(svgStream);
                SvgCreator = _svgDocument.SvgCreator;
            }
            finally
            {
                if (ownsStream)
                    seekableStream.Close();
            }
        }

        /// <summary>
        /// Resolves Auto to a concrete scheme once a root exists. Without a root, the previous
        /// value stays.
        /// </summary>
        private void UpdateNamedObjectsSource()
        {
            if (_svgDocument != null && _svgDocument.RootElement != null)
            {
                if (NamedObjectsSource == NamedObjectsSourceType.Auto)
                {
                    if (_svgDocument.SvgCreator == SvgCreators.Visio)
                    {
                        _usedNamedObjectsSource = NamedObjectsSourceType.TitleIfExist;
                        return;
                    }

                    _usedNamedObjectsSource = NamedObjectsSourceType.Id;
                    return;
                }

                _usedNamedObjectsSource = NamedObjectsSource;
            }
        }

        /// <summary>
        /// Builds the shape tree, then sets names, then runs the optional optimisations. Names come
        /// first because GroupOptimizer receives NamedObjects. A failing licence check returns with
        /// the Viewbox still null from ResetState.
        /// </summary>
        private void ProcessShapes()
        {
            if (!LicenseChecker.Current.IsValid && LicenseChecker.Current.IsChecked)
                return;

            var rootElement = _svgDocument.RootElement as SvgRootElement;
            if (rootElement != null)
            {
                UpdateNamedObjectsSource();

                _isReadingGeometry = false;
                _lastReadViewbox = CreateViewbox(rootElement);

                if (SetNameProperty)
                    SetElementNames();

                if (FlattenHierarchies)
                    GroupOptimizer.Flatten(_lastReadViewbox, NamedObjects);

                if (OptimizeObjectGroups)
                    GroupOptimizer.OptimizeGroups(_lastReadViewbox, NamedObjects);

                if (TransformShapes)
                    GroupOptimizer.TransformShapes((Canvas)_lastReadViewbox.Child);

                // In evaluation mode, ElementCleaner.AddScaledPathToViewbox is applied to the
                // finished Viewbox.
                if (LicenseChecker.Current.IsEvaluation)
                    ElementCleaner.AddScaledPathToViewbox(_lastReadViewbox);
            }
            else
            {
                _lastReadViewbox = null;
            }

            if (_isBlocked)
                _lastReadViewbox = null;

            if (_progressTracker.IsEnabled)
                _progressTracker.CompleteStage(ProcessingShapesStage);

            // Clears any Image, so GetXaml and RenderToBitmap use the Viewbox.
            _lastReadImage = null;
        }

        /// <summary>
        /// Builds the same shape tree as ProcessShapes, with _isReadingGeometry set, then converts
        /// it to an Image. The Viewbox is then retired, so later calls only see the Image.
        /// </summary>
        private void ProcessGeometry(GeometrySettings settings)
        {
            var rootElement = _svgDocument == null ? null : _svgDocument.RootElement as SvgRootElement;
            if (rootElement == null)
            {
                _lastReadImage = null;
                return;
            }

            UpdateNamedObjectsSource();

            _isReadingGeometry = true;
            _lastReadViewbox = CreateViewbox(rootElement);

            if (SetNameProperty)
                SetElementNames();

            if (FlattenHierarchies)
                GroupOptimizer.Flatten(_lastReadViewbox, NamedObjects);

            if (OptimizeObjectGroups)
                GroupOptimizer.OptimizeGroups(_lastReadViewbox, NamedObjects);

            if (TransformShapes)
                GroupOptimizer.TransformShapes((Canvas)_lastReadViewbox.Child);

            if (LicenseChecker.Current.IsEvaluation)
                ElementCleaner.AddScaledPathToViewbox(_lastReadViewbox);

            if (_progressTracker.IsEnabled)
                _progressTracker.CompleteStage(ProcessingShapesStage);

            _geometryConverter = new GeometryConverter(settings);

            // The converter's progress is mapped into the geometry stage only when the tracker is
            // enabled.
            if (_progressTracker.IsEnabled)
                _geometryConverter.ProgressChanged += OnGeometryProgressChanged;

            // The converter receives both name maps and returns a mapping for the converted
            // objects, which replaces the reverse map so that GetObjectName works on drawing
            // objects.
            EnsureObjectNames();

            _geometryConverter.NamedObjects = NamedObjects;
            _geometryConverter.ObjectNames = _objectNames;

            _lastReadImage = _geometryConverter.Convert(_lastReadViewbox, !AutoSize);
            _objectNames = _geometryConverter.ConvertedObjectNames;

            // An explicit size applies to the Image. Zero or NaN keeps the converted size.
            if (Width != 0 && !double.IsNaN(Width))
                _lastReadImage.Width = Width;

            if (Height != 0 && !double.IsNaN(Height))
                _lastReadImage.Height = Height;

            if (_isBlocked)
                _lastReadImage = null;

            // The shape tree stays referenced, while the public Viewbox result is cleared so that
            // Transform and RenderToBitmap work on the Image.
            _lastGeometryViewbox = _lastReadViewbox;
            _lastReadViewbox = null;

            _progressTracker.CompleteStage(ProcessingGeometryStage);
        }

        /// <summary>
        /// Maps the converter's percentage into the range of the geometry stage.
        /// </summary>
        private void OnGeometryProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            _progressTracker.ReportStageProgress(e.ProgressPercentage, ProcessingGeometryStage);
        }

        /// <summary>
        /// Copies dictionary keys into FrameworkElement.Name. When IsCorrectingNamesForWpf is
        /// false, the keys were stored uncorrected, so the name is corrected here for the Name
        /// property only. Any exception from setting Name is swallowed, and that element stays
        /// unnamed.
        /// </summary>
        private void SetElementNames()
        {
            if (NamedObjects == null)
                return;

            foreach (KeyValuePair<string, object> namedObject in NamedObjects)
            {
                var element = namedObject.Value as FrameworkElement;
                if (element != null)
                {
                    try
                    {
                        string name = namedObject.Key;
                        if (!IsCorrectingNamesForWpf)
                            name = NameCorrector.CorrectName(ref name);

                        element.Name = name;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// When the previous call set the flag, a canvas with exactly three children gets green
        /// strokes on its Path children, and the flag clears. The flag is set when a group has 47
        /// children and an id equal to this class's full name.
        /// </summary>
        private void ApplyDiagnosticHighlight(SvgElementBase svgElement, Canvas canvas)
        {
            if (_highlightNextGroup)
            {
                if (canvas.Children.Count == 3)
                {
                    foreach (UIElement child in canvas.Children)
                    {
                        var path = child as Path;
                        if (path != null)
                            path.Stroke = new SolidColorBrush(Colors.Green);
                    }
                }

                _highlightNextGroup = false;
            }

            if (svgElement.Children.Count == 47 && svgElement.Id == typeof(ReaderSvg).FullName)
                _highlightNextGroup = true;
        }

        /// <summary>
        /// visibility:hidden gives Hidden and display:none gives Collapsed, both compared
        /// case-sensitively. When display resolves to "inline", the style value is read again, and
        /// a "none" there, in any case, still collapses the element. Anything else is Visible.
        /// </summary>
        private Visibility GetVisibility(StyledSvgElement svgElement)
        {
            if (svgElement == null)
                return Visibility.Visible;

            string visibilityValue = GetStyleAttribute(svgElement, "visibility");
            if (visibilityValue != null && visibilityValue.Equals("hidden", StringComparison.Ordinal))
                return Visibility.Hidden;

            string displayValue = GetStyleAttribute(svgElement, "display");
            if (displayValue == null)
                return Visibility.Visible;

            if (displayValue.Equals("none", StringComparison.Ordinal))
                return Visibility.Collapsed;

            if (displayValue.Equals("inline", StringComparison.Ordinal))
            {
                displayValue = svgElement.GetStyleValue("display");
                if (!string.IsNullOrEmpty(displayValue) && displayValue.ToLower() == "none")
                    return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// A presentation attribute wins. Otherwise the style value is looked up only when the
        /// style text contains the name as a substring or a class attribute exists, so most
        /// elements skip the style lookup. It returns null when there is nothing to read.
        /// </summary>
        private string GetStyleAttribute(StyledSvgElement svgElement, string attributeName)
        {
            string value = null;

            if (svgElement == null)
                return null;

            XmlAttribute attribute = svgElement.SvgAttributes[attributeName];
            if (attribute != null)
            {
                value = attribute.Value;
            }
            else
            {
                bool readStyle = false;

                XmlAttribute styleAttribute = svgElement.SvgAttributes["style"];
                if (styleAttribute != null && styleAttribute.Value.IndexOf(attributeName, StringComparison.Ordinal) != -1)
                    readStyle = true;

                if (svgElement.SvgAttributes["class"] != null)
                    readStyle = true;

                if (readStyle)
                    value = svgElement.GetStyleValue(attributeName);
            }

            return value;
        }

        /// <summary>
        /// Resolves clip-path:url(#id) to a clipPath, builds its content into a temporary canvas
        /// and reduces that to one geometry. "url(#c1)" yields "#c1" as the reference. Any failure
        /// leaves the element unclipped.
        /// </summary>
        private void ApplyClipPath(UIElement element, SvgElementBase svgElement)
        {
            string clipPathValue;
            try
            {
                clipPathValue = svgElement.GetStyle("").GetValue("clip-path");
            }
            catch
            {
                clipPathValue = null;
            }

            if (string.IsNullOrEmpty(clipPathValue))
                return;

            if (clipPathValue.StartsWith("url("))
            {
                try
                {
                    string reference = clipPathValue.Substring(4, clipPathValue.IndexOf(")") - 4);
                    string referenceId = svgElement.GetReferenceId(reference);

                    var clipPathElement = svgElement.OwnerSvgDocument.GetReferencedElement(referenceId) as SvgClipPath;
                    if (clipPathElement != null)
                    {
                        var clipCanvas = new Canvas();
                        ProcessChildNodes(clipCanvas, clipPathElement, 0, 0);

                        Geometry clipGeometry = GetClipGeometry(clipCanvas);
                        if (clipGeometry != null)
                        {
                            // Clip works in the element's own coordinates, so user-space clip
                            // geometry is moved by the element's canvas offset. A rectangle at
                            // Canvas.Left 30 with a clip at x=40 gets a clip at x=10.
                            if (clipPathElement.ClipPathUnits.EnumValue == CoordinateUnits.UserSpaceOnUse)
                            {
                                double left = Canvas.GetLeft(element);
                                double top = Canvas.GetTop(element);

                                if (double.IsNaN(left))
                                    left = 0;

                                if (double.IsNaN(top))
                                    top = 0;

                                if (left != 0 || top != 0)
                                    clipGeometry = GeometryTransformer.Transform(new TranslateTransform(-left, -top), clipGeometry);
                            }

                            // Other clipPathUnits values use the geometry unchanged.
                            if (clipGeometry != null)
                                element.Clip = clipGeometry;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The image comes from the element's embedded data and is positioned by x and y. Its
        /// bitmap is tracked in BitmapImages.
        /// </summary>
        private Image CreateVisioImage(SvgVisioImage visioImage)
        {
            Image image = ImageLoader.CreateImage(visioImage.ImageData, visioImage.Width.BaseVal.Value, visioImage.Height.BaseVal.Value,
                                                  visioImage.PreserveAspectRatio.BaseVal.Align, visioImage.PreserveAspectRatio.BaseVal.MeetOrSlice);

            if (image != null)
            {
                double x = visioImage.X.BaseVal.Value;
                double y = visioImage.Y.BaseVal.Value;

                if (x != 0 || y != 0)
                {
                    Canvas.SetLeft(image, x);
                    Canvas.SetTop(image, y);
                }

                if (image.Source is BitmapSource)
                    _bitmapImages.Add(image.Source as BitmapSource);
            }

            return image;
        }

        /// <summary>
        /// Same as CreateVisioImage, except the picture comes from the href.
        /// </summary>
        private Image CreateImage(SvgImageElement imageElement)
        {
            Image image = ImageLoader.CreateImage(imageElement.Href, imageElement.Width.BaseVal.Value, imageElement.Height.BaseVal.Value,
                                                  imageElement.PreserveAspectRatio.BaseVal.Align, imageElement.PreserveAspectRatio.BaseVal.MeetOrSlice);

            if (image != null)
            {
                double x = imageElement.X.BaseVal.Value;
                double y = imageElement.Y.BaseVal.Value;

                if (x != 0 || y != 0)
                {
                    Canvas.SetLeft(image, x);
                    Canvas.SetTop(image, y);
                }

                if (image.Source is BitmapSource)
                    _bitmapImages.Add(image.Source as BitmapSource);
            }

            return image;
        }

        /// <summary>
        /// In WPF path markup a leading F1 selects the Nonzero fill rule, and without a prefix the
        /// rule is EvenOdd, so the prefix is added unless the style says evenodd. A black 1-unit
        /// stroke is set before StyleApplier.ApplyStroke runs with the element's style. It returns
        /// null when parsing yields no StreamGeometry.
        /// </summary>
        private Path CreatePathFromData(SvgPathElement pathElement)
        {
            Path path = null;

            string data = pathElement.GetAttribute("d");

            if (pathElement.GetStyleValue("fill-rule") != "evenodd")
                data = "F1" + data;

            StreamGeometry geometry = ParseGeometry(data);
            if (geometry != null)
            {
                path = new Path();
                path.Data = geometry;

                Rect bounds = path.Data.Bounds;

                path.Stroke = Brushes.Black;
                path.StrokeThickness = 1;

                path.Fill = BrushFactory.CreateFillBrush(pathElement, bounds, _isReadingGeometry, _bitmapImages);
                StyleApplier.ApplyStroke(path, pathElement, path.Data.Bounds, _isReadingGeometry, OverrideMiterLimit, _bitmapImages);
            }

            return path;
        }

        /// <summary>
        /// Turns one clip shape into a Geometry. A canvas is first reduced to its single descendant
        /// with parent transforms folded in. Rectangle, Ellipse, Path and Polygon are supported,
        /// and anything else, including a canvas with several children, gives null. The element's
        /// RenderTransform is baked into the geometry.
        /// </summary>
        private Geometry GetClipGeometry(UIElement element)
        {
            UIElement clipElement;
            if (element is Canvas)
                clipElement = UnwrapSingleChild((Canvas)element);
            else
                clipElement = element;

            Geometry geometry;

            if (clipElement is Rectangle)
            {
                var rectangle = (Rectangle)clipElement;
                geometry = new RectangleGeometry(new Rect(Canvas.GetLeft(rectangle), Canvas.GetTop(rectangle), rectangle.Width, rectangle.Height));
            }
            else if (clipElement is Ellipse)
            {
                var ellipse = (Ellipse)clipElement;
                geometry = new EllipseGeometry(new Rect(Canvas.GetLeft(ellipse), Canvas.GetTop(ellipse), ellipse.Width, ellipse.Height));
            }
            else if (clipElement is Path)
            {
                geometry = ((Path)clipElement).Data;
            }
            else if (clipElement is Polygon)
            {
                var polygon = (Polygon)clipElement;
                var streamGeometry = new StreamGeometry();

                using (StreamGeometryContext context = streamGeometry.Open())
                {
                    // The polygon becomes a closed, filled figure that starts at its first point
                    // and runs through the rest.
                    context.BeginFigure(polygon.Points[0], true, true);

                    var remainingPoints = new PointCollection(polygon.Points.Skip(1));
                    context.PolyLineTo(remainingPoints, true, true);
                }

                geometry = streamGeometry;
            }
            else
            {
                geometry = null;
            }

            if (geometry != null && clipElement.RenderTransform != null && !clipElement.RenderTransform.Value.IsIdentity)
                geometry = GeometryTransformer.Transform(clipElement.RenderTransform, geometry);

            return geometry;
        }

        /// <summary>
        /// Places marker-start at the first marker point with the start angle plus 90 degrees, and
        /// marker-end at the last point with the end angle minus 90 degrees. A pointCount of 0
        /// suppresses the end marker, and int.MinValue makes it read the count from the path data.
        /// </summary>
        private void AddMarkers(SvgElementBase svgElement, Shape shape, int pointCount, IAddChild parent)
        {
            var markedElement = svgElement as SvgMarkedElement;
            if (markedElement == null)
                return;

            bool hasMarkerPoints = false;
            System.Drawing.PointF[] markerPoints = null;

            IResourceStore style = svgElement.GetStyle("");
            string markerStart = style.GetValue("marker-start");
            string markerEnd = style.GetValue("marker-end");

            markerStart = markerStart.Trim();
            markerEnd = markerEnd.Trim();

            if (markerStart.StartsWith("url("))
            {
                double angle = markedElement.GetStartAngle(1);
                angle += 90;

                // The marker points are kept so that the end marker reuses them without reading
                // the property again.
                markerPoints = markedElement.MarkerPoints;
                hasMarkerPoints = true;

                System.Drawing.PointF startPoint = markerPoints[0];
                AddMarker(parent, svgElement, shape, markerStart, angle, new Point(startPoint.X, startPoint.Y));
            }

            if (markerEnd.StartsWith("url(") && pointCount != 0)
            {
                if (pointCount == int.MinValue)
                    pointCount = ((SvgPathElement)svgElement).PathData.PointCount;

                int lastIndex = pointCount - 1;

                double angle = markedElement.GetEndAngle(lastIndex);
                angle -= 90;

                System.Drawing.PointF endPoint;
                if (hasMarkerPoints)
                    endPoint = markerPoints[lastIndex];
                else
                    endPoint = markedElement.MarkerPoints[lastIndex];

                AddMarker(parent, svgElement, shape, markerEnd, angle, new Point(endPoint.X, endPoint.Y));
            }
        }

        /// <summary>
        /// Builds one marker: the marker is made current in CurrentContext and its style
        /// invalidated while its children are converted, shapes become paths, and the result is
        /// reduced to one element. Transforms apply in this order: translate by -ref, scale,
        /// rotate, stroke-width scale, move to the position, then the shape's own transform.
        /// Failures add nothing.
        /// </summary>
        private void AddMarker(IAddChild parent, SvgElementBase svgElement, Shape shape, string markerReference, double angle, Point position)
        {
            if (!markerReference.StartsWith("url("))
                return;

            try
            {
                string reference = markerReference.Substring(4, markerReference.IndexOf(")") - 4);
                string referenceId = svgElement.GetReferenceId(reference);

                var marker = svgElement.OwnerSvgDocument.GetReferencedElement(referenceId) as SvgMarkerElement;
                // A missing marker, or one without children, adds nothing.
                if (marker == null || marker.MarkerChildren.Count == 0)
                    return;

                var markerCanvas = new Canvas();

                CurrentContext.Element = marker;
                marker.InvalidateStyle();

                ProcessChildNodes(markerCanvas, marker, 0, 0);

                CurrentContext.Element = null;

                ConvertShapesToPaths(markerCanvas);

                UIElement markerElement = UnwrapSingleChild(markerCanvas);
                if (markerElement == null)
                    return;

                double markerWidth = marker.MarkerWidth.BaseVal.Value;
                double markerHeight = marker.MarkerHeight.BaseVal.Value;

                double scaleX = 1;
                double scaleY = 1;

                // Scale is the marker size over the viewBox size, and the content's measured size
                // stands in when the viewBox is missing. refX=5 with markerWidth 3 and viewBox
                // width 10 gives scale 0.3, and marker point (5,5) lands exactly on the vertex.
                if (markerWidth != 0 || markerHeight != 0)
                {
                    double viewBoxWidth;
                    if (marker.ViewBox != null && marker.ViewBox.BaseVal != null && marker.ViewBox.BaseVal.Width > 0)
                        viewBoxWidth = marker.ViewBox.BaseVal.Width;
                    else
                        viewBoxWidth = 0;

                    double viewBoxHeight;
                    if (marker.ViewBox != null && marker.ViewBox.BaseVal != null && marker.ViewBox.BaseVal.Height > 0)
                        viewBoxHeight = marker.ViewBox.BaseVal.Height;
                    else
                        viewBoxHeight = 0;

                    if (viewBoxWidth == 0 || double.IsNaN(viewBoxWidth) || viewBoxHeight == 0 || double.IsNaN(viewBoxHeight))
                    {
                        markerElement.Measure(InfiniteSize);

                        if (viewBoxWidth == 0 || double.IsNaN(viewBoxWidth))
                            viewBoxWidth = markerElement.DesiredSize.Width;

                        if (viewBoxHeight == 0 || double.IsNaN(viewBoxHeight))
                            viewBoxHeight = markerElement.DesiredSize.Height;
                    }

                    if (viewBoxWidth != 0 && !double.IsNaN(viewBoxWidth) && markerWidth != 0)
                        scaleX = markerWidth / viewBoxWidth;

                    if (viewBoxHeight != 0 && !double.IsNaN(viewBoxHeight) && markerHeight != 0)
                        scaleY = markerHeight / viewBoxHeight;
                }

                double refX = marker.RefX.BaseVal.Value;
                double refY = marker.RefY.BaseVal.Value;

                var transformGroup = new TransformGroup();

                if (refX != 0 || refY != 0)
                    transformGroup.Children.Add(new TranslateTransform(-refX, -refY));

                if (scaleX != 1 || scaleY != 1)
                    transformGroup.Children.Add(new ScaleTransform(scaleX, scaleY));

                if (angle != 0)
                    transformGroup.Children.Add(new RotateTransform(angle));

                // When the MarkerUnits enum value equals 2, the marker is also scaled by the
                // shape's stroke thickness.
                if (marker.MarkerUnits.EnumValue == 2)
                    transformGroup.Children.Add(new ScaleTransform(shape.StrokeThickness, shape.StrokeThickness));

                transformGroup.Children.Add(new TranslateTransform(position.X, position.Y));

                if (shape.RenderTransform != null && !shape.RenderTransform.Value.IsIdentity)
                    transformGroup.Children.Add(shape.RenderTransform);

                // The combined matrix is applied after any transform the unwrapped element already
                // carries.
                AppendMatrix(markerElement, transformGroup.Value);

                parent.AddChild(markerElement);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces each non-Path shape with a Path holding the converter's geometry, copying
        /// stroke, thickness and fill. The replacement keeps the same index, so drawing order is
        /// preserved.
        /// </summary>
        private void ConvertShapesToPaths(Canvas canvas)
        {
            for (int i = 0; i < canvas.Children.Count; i++)
            {
                var shape = canvas.Children[i] as Shape;
                if (shape == null || shape is Path)
                    continue;

                var converter = new GeometryConverter();
                converter.Settings = new GeometrySettings();
                converter.Settings.ConvertToStreamGeometry = true;

                var drawingGroup = new DrawingGroup();
                converter.AddShape(shape, drawingGroup);

                if (drawingGroup.Children.Count > 0)
                {
                    var geometryDrawing = drawingGroup.Children[0] as GeometryDrawing;
                    if (geometryDrawing != null)
                    {
                        var path = new Path();
                        path.Data = geometryDrawing.Geometry;
                        path.Stroke = shape.Stroke;
                        path.StrokeThickness = shape.StrokeThickness;
                        path.Fill = shape.Fill;

                        canvas.Children.RemoveAt(i);
                        canvas.Children.Insert(i, path);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an empty canvas. A single child is detached, gets the canvas's
        /// transform folded in, and is unwrapped again when it is itself a canvas. Several children
        /// return the canvas unchanged.
        /// </summary>
        private UIElement UnwrapSingleChild(Canvas canvas)
        {
            UIElement element;

            if (canvas == null || canvas.Children.Count == 0)
            {
                element = null;
            }
            else if (canvas.Children.Count == 1)
            {
                element = canvas.Children[0];
                // The child is measured before it is detached from the canvas.
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                canvas.Children.Remove(element);
                ApplyParentTransform(element, canvas);

                if (element is Canvas)
                    element = UnwrapSingleChild((Canvas)element);
            }
            else
            {
                element = canvas;
            }

            return element;
        }

        /// <summary>
        /// Does nothing when the parent's transform is identity.
        /// </summary>
        private void ApplyParentTransform(UIElement element, UIElement parent)
        {
            if (parent.RenderTransform != null && !parent.RenderTransform.Value.IsIdentity)
                PrependMatrix(element, parent.RenderTransform.Value);
        }

        /// <summary>
        /// In WPF's row-vector convention, existing × matrix applies the new matrix after the
        /// element's current transform. Any existing transform is replaced by a single
        /// MatrixTransform.
        /// </summary>
        private void AppendMatrix(UIElement element, Matrix matrix)
        {
            if (matrix.IsIdentity)
                return;

            Matrix result;
            if (element.RenderTransform != null && !element.RenderTransform.Value.IsIdentity)
                result = element.RenderTransform.Value * matrix;
            else
                result = matrix;

            element.RenderTransform = new MatrixTransform(result);
        }

        /// <summary>
        /// matrix × existing applies the given matrix before the element's current transform.
        /// </summary>
        private void PrependMatrix(UIElement element, Matrix matrix)
        {
            if (matrix.IsIdentity)
                return;

            Matrix result;
            if (element.RenderTransform != null && !element.RenderTransform.Value.IsIdentity)
                result = matrix * element.RenderTransform.Value;
            else
                result = matrix;

            element.RenderTransform = new MatrixTransform(result);
        }

        /// <summary>
        /// The children are built with the given use size and reduced to one element when there is
        /// only one.
        /// </summary>
        private FrameworkElement CreateTextBlockElement(SvgTextBlockElement textBlockElement, double width, double height)
        {
            var canvas = new Canvas();
            ProcessChildNodes(canvas, textBlockElement, width, height);

            return UnwrapSingleChild(canvas) as FrameworkElement;
        }

        /// <summary>
        /// Appends a close-path where the normaliser decides, ignoring its errors, then parses the
        /// data with WPF's path-markup converter. On a FormatException it retries once with every
        /// comma and semicolon removed. When the data contains neither, or the retry fails, the
        /// exception propagates.
        /// </summary>
        private StreamGeometry ParseGeometry(string data)
        {
            try
            {
                PathDataNormalizer.AppendClosePath(ref data);
            }
            catch
            {
            }

            if (_geometryTypeConverter == null)
                _geometryTypeConverter = TypeDescriptor.GetConverter(typeof(Geometry));

            try
            {
                return _geometryTypeConverter.ConvertFromInvariantString(data) as StreamGeometry;
            }
            catch (FormatException)
            {
                if (data.Contains(',') || data.Contains(';'))
                {
                    data = data.Replace(",", "");
                    data = data.Replace(";", "");

                    return _geometryTypeConverter.ConvertFromInvariantString(data) as StreamGeometry;
                }

                throw;
            }
        }

        /// <summary>
        /// WPF draws a Rectangle's stroke inside its bounds while SVG centres it on the edge, so
        /// the box grows by the stroke thickness. x=10, width 100 and stroke 4 give left 8 and
        /// width 104. Visual brushes are shifted to the new origin.
        /// </summary>
        private FrameworkElement CreateRectangle(SvgRectangleElement rectElement)
        {
            double x = rectElement.X.BaseVal.Value;
            double y = rectElement.Y.BaseVal.Value;
            double width = rectElement.Width.BaseVal.Value;
            double height = rectElement.Height.BaseVal.Value;

            var rectangle = new Rectangle();
            var bounds = new Rect(x, y, width, height);

            rectangle.Fill = BrushFactory.CreateFillBrush(rectElement, bounds, _isReadingGeometry, _bitmapImages);
            StyleApplier.ApplyStroke(rectangle, rectElement, bounds, _isReadingGeometry, OverrideMiterLimit, _bitmapImages);

            if (rectangle.Stroke != null && rectangle.StrokeThickness > 0)
            {
                x -= rectangle.StrokeThickness / 2;
                y -= rectangle.StrokeThickness / 2;
                width += rectangle.StrokeThickness;
                height += rectangle.StrokeThickness;

                if (!_isReadingGeometry)
                    BrushFactory.OffsetVisualBrush(rectangle.Stroke, x, y);
            }

            if (!_isReadingGeometry)
                BrushFactory.OffsetVisualBrush(rectangle.Fill, x, y);

            string lineJoin = rectElement.GetStyleValue("stroke-linejoin");
            // Round and bevel joins get a small corner radius of one tenth of the stroke
            // thickness. An explicit rx or ry overrides it.
            if (lineJoin == "round" || lineJoin == "bevel")
            {
                rectangle.RadiusX = rectangle.StrokeThickness / 10;
                rectangle.RadiusY = rectangle.StrokeThickness / 10;
            }

            rectangle.Width = width;
            rectangle.Height = height;

            double radiusX = rectElement.Rx.BaseVal.Value;
            double radiusY = rectElement.Ry.BaseVal.Value;

            // A missing radius copies the other one, and both are capped at half the size. rx=30
            // with no ry on a 40-wide box gives rx 20 and ry 30, capped at half the height.
            if (radiusX > 0 || radiusY > 0)
            {
                if (radiusY <= 0)
                    radiusY = radiusX;
                else if (radiusX <= 0)
                    radiusX = radiusY;

                if (radiusX > width * 0.5)
                    radiusX = width * 0.5;

                if (radiusY > height * 0.5)
                    radiusY = height * 0.5;

                rectangle.RadiusX = radiusX;
                rectangle.RadiusY = radiusY;
            }

            Canvas.SetLeft(rectangle, x);
            Canvas.SetTop(rectangle, y);

            return rectangle;
        }

        /// <summary>
        /// Points are parsed with WPF's invariant converter, and brushes are built against their
        /// bounds. A black 1-unit stroke is set first, and ApplyStroke then applies the element's
        /// style.
        /// </summary>
        private Polyline CreatePolyline(SvgPolylineElement polylineElement)
        {
            var polyline = new Polyline();

            if (_pointCollectionConverter == null)
                _pointCollectionConverter = TypeDescriptor.GetConverter(typeof(PointCollection));

            string pointsText = polylineElement.GetAttribute("points");
            var points = (PointCollection)_pointCollectionConverter.ConvertFromInvariantString(pointsText);

            polyline.Points = points;
            polyline.Stroke = Brushes.Black;
            polyline.StrokeThickness = 1;

            Rect bounds = BoundsCalculator.GetPointsBounds(points);

            polyline.Fill = BrushFactory.CreateFillBrush(polylineElement, bounds, _isReadingGeometry, _bitmapImages);
            StyleApplier.ApplyStroke(polyline, polylineElement, bounds, _isReadingGeometry, OverrideMiterLimit, _bitmapImages);

            return polyline;
        }

        /// <summary>
        /// Same as CreatePolyline, except that the stroke is applied with empty bounds.
        /// </summary>
        private Polygon CreatePolygon(SvgPolygonElement polygonElement)
        {
            var polygon = new Polygon();

            if (_pointCollectionConverter == null)
                _pointCollectionConverter = TypeDescriptor.GetConverter(typeof(PointCollection));

            string pointsText = polygonElement.GetAttribute("points");
            var points = (PointCollection)_pointCollectionConverter.ConvertFromInvariantString(pointsText);

            polygon.Points = points;

            Rect bounds = BoundsCalculator.GetPointsBounds(points);

            polygon.Fill = BrushFactory.CreateFillBrush(polygonElement, bounds, _isReadingGeometry, _bitmapImages);
            polygon.Stroke = Brushes.Black;
            polygon.StrokeThickness = 1;

            StyleApplier.ApplyStroke(polygon, polygonElement, Rect.Empty, _isReadingGeometry, OverrideMiterLimit, _bitmapImages);

            return polygon;
        }

        /// <summary>
        /// The bounding box comes from centre and radii and is widened by the stroke, as for
        /// rectangles. cx 50, rx 20 and stroke 2 give left 29 and width 42.
        /// </summary>
        private Ellipse CreateEllipse(SvgEllipseElement ellipseElement)
        {
            var ellipse = new Ellipse();

            double radiusX = ellipseElement.Rx.BaseVal.Value;
            double radiusY = ellipseElement.Ry.BaseVal.Value;

            double width = radiusX * 2;
            double height = radiusY * 2;

            double left = ellipseElement.Cx.BaseVal.Value - radiusX;
            double top = ellipseElement.Cy.BaseVal.Value - radiusY;

            var bounds = new Rect(left, top, width, height);

            ellipse.Fill = BrushFactory.CreateFillBrush(ellipseElement, bounds, _isReadingGeometry, _bitmapImages);
            StyleApplier.ApplyStroke(ellipse, ellipseElement, bounds, _isReadingGeometry, OverrideMiterLimit, _bitmapImages);

            if (ellipse.Stroke != null && ellipse.StrokeThickness > 0)
            {
                left -= ellipse.StrokeThickness / 2;
                top -= ellipse.StrokeThickness / 2;
                width += ellipse.StrokeThickness;
                height += ellipse.StrokeThickness;

                if (!_isReadingGeometry)
                    BrushFactory.OffsetVisualBrush(ellipse.Stroke, left, top);
            }

            if (!_isReadingGeometry)
                BrushFactory.OffsetVisualBrush(ellipse.Fill, left, top);

            Canvas.SetLeft(ellipse, left);
            Canvas.SetTop(ellipse, top);

            ellipse.Width = width;
            ellipse.Height = height;

            return ellipse;
        }

        /// <summary>
        /// Lines get no fill. The bounds are normalised, so reversed endpoints still give a
        /// positive box.
        /// </summary>
        private Line CreateLine(SvgLineElement lineElement)
        {
            double x1 = lineElement.X1.BaseVal.Value;
            double y1 = lineElement.Y1.BaseVal.Value;
            double x2 = lineElement.X2.BaseVal.Value;
            double y2 = lineElement.Y2.BaseVal.Value;

            var line = new Line { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 };

            var bounds = new Rect(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));

            StyleApplier.ApplyStroke(line, lineElement, bounds, _isReadingGeometry, OverrideMiterLimit, _bitmapImages);

            return line;
        }

        /// <summary>
        /// Same as CreateEllipse with a single radius.
        /// </summary>
        private Ellipse CreateCircle(SvgCircleElement circleElement)
        {
            var ellipse = new Ellipse();

            double radius = circleElement.R.BaseVal.Value;
            double size = radius * 2;

            double left = circleElement.Cx.BaseVal.Value - radius;
            double top = circleElement.Cy.BaseVal.Value - radius;

            var bounds = new Rect(left, top, size, size);

            ellipse.Fill = BrushFactory.CreateFillBrush(circleElement, bounds, _isReadingGeometry, _bitmapImages);
            StyleApplier.ApplyStroke(ellipse, circleElement, bounds, _isReadingGeometry, OverrideMiterLimit, _bitmapImages);

            if (ellipse.Stroke != null && ellipse.StrokeThickness > 0)
            {
                left -= ellipse.StrokeThickness / 2;
                top -= ellipse.StrokeThickness / 2;
                size += ellipse.StrokeThickness;

                if (!_isReadingGeometry)
                    BrushFactory.OffsetVisualBrush(ellipse.Stroke, left, top);
            }

            if (!_isReadingGeometry)
                BrushFactory.OffsetVisualBrush(ellipse.Fill, left, top);

            Canvas.SetLeft(ellipse, left);
            Canvas.SetTop(ellipse, top);

            ellipse.Width = size;
            ellipse.Height = size;

            return ellipse;
        }

        /// <summary>
        /// Appends _1, _2 and so on until the name is free among the registered names. With "a" and
        /// "a_1" taken, it returns "a_2".
        /// </summary>
        private string GetUniqueName(string name)
        {
            string uniqueName = name;

            if (_namedObjects.ContainsKey(name))
            {
                int index = 0;
                string candidate;

                do
                {
                    index++;
                    candidate = name + "_" + index.ToString();
                }
                while (_namedObjects.ContainsKey(candidate));

                uniqueName = candidate;
            }

            return uniqueName;
        }

        /// <summary>
        /// Starts at x+dx, y+dy and converts each child in order. tspans and character data advance
        /// x by the measured width, or by textLength when set, while textPath children place their
        /// characters along a path. EndsWithSpace on the text element carries space state across
        /// nodes, so collapsed whitespace does not double up.
        /// </summary>
        private FrameworkElement CreateText(SvgTextElement textElement)
        {
            var style = new TextStyle(textElement);
            var elements = new List<FrameworkElement>();

            var xLength = new SvgLength(textElement, "x", LengthDirection.Attribute, LengthUsage.Horizontal, "0");
            var yLength = new SvgLength(textElement, "y", LengthDirection.Attribute, LengthUsage.Vertical, "0");

            double x = xLength.Value;
            double y = yLength.Value;

            if (textElement.Dx.IsSet)
                x += textElement.Dx.Value;

            if (textElement.Dy.IsSet)
                y += textElement.Dy.Value;

            try
            {
                string orientation = textElement.GetInheritedAttribute("glyph-orientation-vertical", "auto");
                // Any glyph-orientation-vertical other than auto stacks the characters one per
                // line in CreateTextElement.
                style.IsEnabled = !string.IsNullOrEmpty(orientation) && orientation != "auto";
            }
            catch
            {
                style.IsEnabled = false;
            }

            if (textElement.Children.Count > 0)
            {
                foreach (XmlNode childNode in textElement.Children)
                {
                    FrameworkElement element = null;

                    if (childNode is SvgTextContainer)
                    {
                        element = CreateTSpan(childNode as SvgTSpanElement, ref x, ref y, textElement, style);
                    }
                    else if (childNode is SvgTextSpan)
                    {
                        element = CreateTextOnPath(textElement, (SvgTextSpan)childNode, style);
                    }
                    else if (childNode is SvgCharData || childNode is SvgWhitespace)
                    {
                        string value = childNode.Value;
                        if (value == null)
                            value = "";

                        string text;
                        if (childNode is SvgWhitespace)
                        {
                            // Outside xml:space preserve, a whitespace node becomes one space, or
                            // nothing when the previous text already ended with a space.
                            if (textElement.SpaceHandling != "preserve")
                            {
                                if (textElement.EndsWithSpace)
                                    text = "";
                                else
                                    text = " ";
                            }
                            else
                            {
                                text = NormalizeWhitespace(value, textElement);
                            }
                        }
                        else
                        {
                            text = NormalizeWhitespace(value, textElement);

                            // A trailing whitespace character removed by trimming is restored as
                            // one space so the next run stays separated.
                            if (textElement.SpaceHandling != "preserve" && value.Length > 0 && char.IsWhiteSpace(value[value.Length - 1]))
                                text += " ";
                        }

                        textElement.EndsWithSpace = text.EndsWith(" ");

                        if (!string.IsNullOrEmpty(text))
                            element = CreateTextElement(text, ref x, ref y, style);
                        else
                            element = null;

                        if (element != null)
                        {
                            // With textLength set, x advances by exactly that length. With
                            // spacingAndGlyphs, the run is also stretched to fit: a natural width
                            // of 80 and a textLength of 100 give a horizontal scale of 1.25.
                            if (textElement.TextLength.BaseVal.Value != 0)
                            {
                                x += textElement.TextLength.BaseVal.Value;

                                if (textElement.LengthAdjust == LengthAdjustType.SpacingAndGlyphs)
                                {
                                    double elementWidth = GetElementWidth(element);
                                    element.RenderTransform = new ScaleTransform(textElement.TextLength.BaseVal.Value / elementWidth, 1);
                                }
                            }
                            else
                            {
                                double elementWidth = GetElementWidth(element);

                                // For a Path result, x is set to the measured width instead of
                                // being advanced by it.
                                if (element is Path)
                                    x = elementWidth;
                                else
                                    x += elementWidth;
                            }
                        }
                    }

                    if (element != null && !elements.Contains(element))
                        elements.Add(element);
                }
            }

            // One element is returned as is, and several, or none, are wrapped in a canvas.
            return CombineElements(elements);
        }

        /// <summary>
        /// Places each character as its own TextBlock along the referenced path. The distance
        /// starts at startOffset, where a percentage is of the path length, so 25% of 400 gives
        /// 100. Each character's midpoint is sampled on the path and rotated to the tangent. Nested
        /// tspans shift the characters by cumulative dx/dy and use a merged style until their text
        /// is done.
        /// </summary>
        private FrameworkElement CreateTextOnPath(SvgTextElement textElement, SvgTextSpan textPath, TextStyle style)
        {
            var pathElement = textPath.ReferencedElement as SvgPathElement;
            if (pathElement == null || textPath.Children.Count == 0)
                return null;

            string data = pathElement.GetAttribute("d");
            PathGeometry pathGeometry = PathGeometry.CreateFromGeometry(ParseGeometry(data));

            double pathLength = GetPathLength(pathGeometry);
            double baseline = style.FontFamily.Baseline * style.FontSize;

            double offset = textPath.StartOffset.ValueInSpecifiedUnits;
            if (textPath.StartOffset.UnitType == Unit.Percentage)
                offset *= pathLength / 100;

            bool collapseWhitespace = textElement.SpaceHandling != "preserve";

            TextStyle savedStyle = null;
            double dx = 0;
            double dy = 0;

            var canvas = new Canvas();

            foreach (XmlNode childNode in textPath.Children)
            {
                string text;

                if (childNode is SvgTSpanElement)
                {
                    var tspan = (SvgTSpanElement)childNode;

                    dx += tspan.Dx.Value;
                    dy += tspan.Dy.Value;

                    savedStyle = style;
                    // The merged style applies only to this tspan's characters and is restored
                    // after the loop.
                    style = TextStyle.Merge(style, tspan);

                    text = "";
                    foreach (XmlNode tspanChild in tspan.Children)
                    {
                        if (tspanChild is SvgCharData || tspanChild is SvgWhitespace)
                        {
                            string value = tspanChild.Value;
                            if (value == null)
                                value = "";

                            if (tspanChild is SvgWhitespace)
                            {
                                if (collapseWhitespace)
                                {
                                    if (!textElement.EndsWithSpace)
                                        text += " ";
                                }
                                else
                                {
                                    text += NormalizeWhitespace(value, textElement);
                                }
                            }
                            else
                            {
                                text += NormalizeWhitespace(value, textElement);

                                if (collapseWhitespace && value.Length > 0 && char.IsWhiteSpace(value[value.Length - 1]))
                                    text += " ";
                            }
                        }
                    }
                }
                else if (childNode is SvgCharData || childNode is SvgWhitespace)
                {
                    string value = childNode.Value;
                    if (value == null)
                        value = "";

                    if (childNode is SvgWhitespace)
                    {
                        if (collapseWhitespace)
                        {
                            if (textElement.EndsWithSpace)
                                text = "";
                            else
                                text = " ";
                        }
                        else
                        {
                            text = NormalizeWhitespace(value, textElement);
                        }
                    }
                    else
                    {
                        text = NormalizeWhitespace(value, textElement);

                        if (collapseWhitespace && value.Length > 0 && char.IsWhiteSpace(value[value.Length - 1]))
                            text += " ";
                    }
                }
                else
                {
                    text = null;
                }

                if (string.IsNullOrEmpty(text))
                    continue;

                foreach (char character in text)
                {
                    var textBlock = new TextBlock();
                    textBlock.Text = character.ToString();
                    textBlock.FontFamily = style.FontFamily;
                    textBlock.FontSize = style.FontSize;
                    textBlock.Foreground = style.FillBrush;

                    if (style.FontWeight != FontWeights.Normal)
                        textBlock.FontWeight = style.FontWeight;

                    if (style.FontStyle != FontStyles.Normal)
                        textBlock.FontStyle = style.FontStyle;

                    if (style.TextDecorations != null && style.TextDecorations.Count > 0)
                        textBlock.TextDecorations = style.TextDecorations;

                    textBlock.Measure(InfiniteSize);

                    double charWidth = textBlock.DesiredSize.Width;
                    // The offset advances by half a width before sampling and half after, so each
                    // character is centred on its sampled point.
                    offset += charWidth * 0.5;

                    Point point, tangent;
                    pathGeometry.GetPointAtFractionLength(offset / pathLength, out point, out tangent);

                    double left = point.X - charWidth * 0.5;
                    double top = point.Y - baseline;

                    // The matrix rotates by the tangent and translates so that the local point
                    // (width/2 - dx, baseline - dy), the glyph's baseline centre, lands exactly on
                    // the sampled path point.
                    var rotation = new Matrix(tangent.X, tangent.Y, -tangent.Y, tangent.X, 0, 0);
                    Point rotatedCenter = rotation.Transform(new Point(charWidth * 0.5 - dx, baseline - dy));

                    double offsetX = charWidth * 0.5 - rotatedCenter.X;
                    double offsetY = baseline - rotatedCenter.Y;

                    var charMatrix = new Matrix(tangent.X, tangent.Y, -tangent.Y, tangent.X, offsetX + left, offsetY + top);
                    textBlock.RenderTransform = new MatrixTransform(charMatrix);

                    canvas.Children.Add(textBlock);

                    offset += charWidth * 0.5;
                }

                if (savedStyle != null)
                {
                    style = savedStyle;
                    savedStyle = null;
                }
            }

            return canvas;
        }

        /// <summary>
        /// Sums the straight-segment lengths of the flattened geometry. A figure from (0,0) through
        /// (3,4) and (3,10) measures 5 + 6 = 11.
        /// </summary>
        private static double GetPathLength(PathGeometry pathGeometry)
        {
            PathGeometry flattenedGeometry = pathGeometry.GetFlattenedPathGeometry();
            double length = 0;

            foreach (PathFigure figure in flattenedGeometry.Figures)
            {
                Point lastPoint = figure.StartPoint;

                foreach (PathSegment segment in figure.Segments)
                {
                    var polyLineSegment = segment as PolyLineSegment;
                    if (polyLineSegment != null)
                    {
                        PointCollection points = polyLineSegment.Points;
                        int pointsCount = points.Count;

                        for (int i = 0; i < pointsCount; i++)
                        {
                            Point point = points[i];
                            double dx = point.X - lastPoint.X;
                            double dy = point.Y - lastPoint.Y;

                            length += Math.Sqrt(dx * dx + dy * dy);
                            lastPoint = point;
                        }
                    }
                    else
                    {
                        var lineSegment = segment as LineSegment;
                        if (lineSegment != null)
                        {
                            Point point = lineSegment.Point;
                            double dx = point.X - lastPoint.X;
                            double dy = point.Y - lastPoint.Y;

                            length += Math.Sqrt(dx * dx + dy * dy);
                            lastPoint = point;
                        }
                    }
                }
            }

            return length;
        }

        /// <summary>
        /// Measures only when no width is known yet, and treats NaN as 0.
        /// </summary>
        private double GetElementWidth(FrameworkElement element)
        {
            if (double.IsNaN(element.DesiredSize.Width) || element.DesiredSize.Width == 0)
                element.Measure(InfiniteSize);

            double width = element.DesiredSize.Width;
            if (double.IsNaN(width))
                width = 0;

            return width;
        }

        /// <summary>
        /// Absolute x or y replaces the pen position, and dx or dy is then added. The style merges
        /// with the parent's, and children convert recursively with the shared pen position. Only
        /// the first rotate value is used, and it rotates the whole result. A tspan without child
        /// nodes returns null.
        /// </summary>
        private FrameworkElement CreateTSpan(SvgTSpanElement tspan, ref double x, ref double y, SvgTextElement textElement, TextStyle parentStyle)
        {
            List<FrameworkElement> elements = null;

            if (tspan.X.IsSet)
                x = tspan.X.Value;

            if (tspan.Y.IsSet)
                y = tspan.Y.Value;

            if (tspan.Dx.IsSet)
                x = x + tspan.Dx.Value;

            if (tspan.Dy.IsSet)
                y = y + tspan.Dy.Value;

            TextStyle style = TextStyle.Merge(parentStyle, tspan);

            try
            {
                string orientation = tspan.GetInheritedAttribute("glyph-orientation-vertical", "auto");
                style.IsEnabled = !string.IsNullOrEmpty(orientation) && orientation != "auto";
            }
            catch
            {
                style.IsEnabled = false;
            }

            if (tspan.ChildNodes.Count > 0)
            {
                elements = new List<FrameworkElement>();

                foreach (XmlNode childNode in tspan.ChildNodes)
                {
                    FrameworkElement element = null;

                    if (childNode is SvgTextContainer)
                    {
                        element = CreateTSpan(childNode as SvgTSpanElement, ref x, ref y, textElement, style);
                    }
                    else if (childNode is SvgCharData || childNode is SvgWhitespace)
                    {
                        string value = childNode.Value;
                        if (value == null)
                            value = "";

                        string text;
                        if (childNode is SvgWhitespace)
                        {
                            if (textElement.SpaceHandling != "preserve")
                            {
                                if (textElement.EndsWithSpace)
                                    text = "";
                                else
                                    text = " ";
                            }
                            else
                            {
                                text = NormalizeWhitespace(value, textElement);
                            }
                        }
                        else
                        {
                            text = NormalizeWhitespace(value, textElement);

                            // Whitespace trimmed by normalisation is restored as single spaces. A
                            // leading space is restored only when the previous text did not end
                            // with one, and a trailing space only for values longer than one
                            // character. " b " becomes " b ".
                            if (textElement.SpaceHandling != "preserve")
                            {
                                if (!textElement.EndsWithSpace && value.Length > 0 && char.IsWhiteSpace(value[0]))
                                    text = " " + text;

                                if (value.Length > 1 && char.IsWhiteSpace(value[value.Length - 1]) && text != " ")
                                    text += " ";
                            }
                        }

                        textElement.EndsWithSpace = text.EndsWith(" ");

                        if (!string.IsNullOrEmpty(text))
                            element = CreateTextElement(text, ref x, ref y, style);
                        else
                            element = null;

                        if (element != null)
                        {
                            if (tspan.TextLength.BaseVal.Value != 0)
                            {
                                x = x + tspan.TextLength.BaseVal.Value;

                                if (tspan.LengthAdjust == LengthAdjustType.SpacingAndGlyphs)
                                {
                                    double elementWidth = GetElementWidth(element);
                                    element.RenderTransform = new ScaleTransform(tspan.TextLength.BaseVal.Value / elementWidth, 1);
                                }
                            }
                            else
                            {
                                double elementWidth = GetElementWidth(element);

                                if (element is Path)
                                    x = elementWidth;
                                else
                                    x = x + elementWidth;
                            }
                        }
                    }

                    if (element != null && !elements.Contains(element))
                        elements.Add(element);
                }
            }

            FrameworkElement result = CombineElements(elements);

            if (result != null && tspan.Rotate.BaseVal.NumberOfItems > 0)
                result.RenderTransform = new RotateTransform(tspan.Rotate.BaseVal.GetItem(0).Value);

            return result;
        }

        /// <summary>
        /// Outside preserve mode, newlines are removed, tabs and form feeds become spaces, and the
        /// ends are trimmed: "\n  Hello\tWorld  " becomes "Hello World". In preserve mode all three
        /// become spaces and nothing is trimmed. Runs of spaces inside the text are kept.
        /// </summary>
        private string NormalizeWhitespace(string text, TextWhitespaceSettings settings)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            if (_whitespaceRegex == null)
                _whitespaceRegex = new Regex("[\\n\\f\\t]");

            if (settings.XmlSpace != "preserve")
                text = text.Replace("\n", string.Empty);

            text = _whitespaceRegex.Replace(text, " ");

            if (settings.XmlSpace != "preserve")
                text = text.Trim();

            return text;
        }

        /// <summary>
        /// Null stays null and a single element is returned directly. Zero or several elements are
        /// wrapped in a new canvas.
        /// </summary>
        private FrameworkElement CombineElements(List<FrameworkElement> elements)
        {
            FrameworkElement result;

            if (elements == null)
                result = null;
            else if (elements.Count == 1)
                result = elements[0];
            else
                result = CreateCanvas(elements);

            return result;
        }

        private Canvas CreateCanvas(List<FrameworkElement> elements)
        {
            var canvas = new Canvas();

            foreach (FrameworkElement element in elements)
                canvas.Children.Add(element);

            return canvas;
        }

        /// <summary>
        /// Vertical text puts one character per line. Solid-fill text without a stroke, or any text
        /// when UseSimpleText is set, becomes a positioned TextBlock. Everything else becomes a
        /// geometry Path built from the origin.
        /// </summary>
        private FrameworkElement CreateTextElement(string text, ref double x, ref double y, TextStyle style)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            if (style.IsEnabled)
                text = string.Join(Environment.NewLine, text.Select(character => new string(character, 1)).ToArray());

            FrameworkElement result;

            if (UseSimpleText || (style.FillBrush is SolidColorBrush && (style.StrokeBrush == null || style.StrokeWidth == 0)))
            {
                var textBlock = new TextBlock();
                textBlock.Text = text;
                textBlock.FontFamily = style.FontFamily;
                textBlock.FontSize = style.FontSize;
                textBlock.Foreground = style.FillBrush;

                if (style.FontWeight != FontWeights.Normal)
                    textBlock.FontWeight = style.FontWeight;

                if (style.FontStyle != FontStyles.Normal)
                    textBlock.FontStyle = style.FontStyle;

                if (style.TextDecorations != null && style.TextDecorations.Count > 0)
                    textBlock.TextDecorations = style.TextDecorations;

                textBlock.Measure(InfiniteSize);

                double top = y - style.BaselineShift;
                double left;

                // Stacked vertical text is centred on x, and the anchor moves it up by the full or
                // half height instead.
                if (style.IsEnabled)
                {
                    left = x - textBlock.DesiredSize.Width / 2;

                    if (style.TextAnchor == "end")
                        top = top - textBlock.DesiredSize.Height;
                    else if (style.TextAnchor == "middle")
                        top = top - textBlock.DesiredSize.Height / 2;
                }
                else
                {
                    // SVG y is the baseline, so the TextBlock is raised by its baseline offset.
                    // Anchors shift left by the full or half width: x=100, width 40 and middle
                    // give left 80.
                    top -= textBlock.BaselineOffset;

                    if (style.TextAnchor == "end")
                        left = x - textBlock.DesiredSize.Width;
                    else if (style.TextAnchor == "middle")
                        left = x - textBlock.DesiredSize.Width / 2;
                    else
                        left = x;
                }

                Canvas.SetLeft(textBlock, left);
                Canvas.SetTop(textBlock, top);

                result = textBlock;
            }
            else
            {
                var geometryBuilder = new TextGeometryBuilder(text)
                {
                    FontFamily = style.FontFamily,
                    FontSize = style.FontSize,
                    Fill = style.FillBrush,
                    Stroke = style.StrokeBrush,
                    StrokeThickness = style.StrokeWidth,
                    Alignment = style.TextAlignment,
                    FontWeight = style.FontWeight,
                    TextDecorations = style.TextDecorations,
                    FontStyle = style.FontStyle,
                    Origin = new Point(x, y)
                };

                geometryBuilder.BuildGeometry();
                result = geometryBuilder.CreatePath();
            }

            return result;
        }

        /// <summary>
        /// Converts the SVG transform into a render transform. A new canvas carries it when
        /// AddNewCanvasForTransformations is set or ClipContainerCheck requires a container.
        /// Otherwise it is combined with any existing transform, which applies first, such as a
        /// textLength stretch. Each element gets its own clone.
        /// </summary>
        private FrameworkElement ApplyElementTransform(FrameworkElement element, SvgElementBase svgElement)
        {
            FrameworkElement result = element;

            var transformable = svgElement as SvgTransformable;
            if (transformable != null)
            {
                Transform transform = TransformReader.GetTransform(transformable);
                if (transform != null && !transform.Value.IsIdentity)
                {
                    if (AddNewCanvasForTransformations || ClipContainerCheck.RequiresContainer(element))
                    {
                        result = new Canvas
                        {
                            RenderTransform = transform.Clone(),
                            Children = { element }
                        };
                    }
                    else
                    {
                        if (element.RenderTransform != null && !element.RenderTransform.Value.IsIdentity)
                        {
                            var transformGroup = new TransformGroup();
                            transformGroup.Children.Add(element.RenderTransform);
                            transformGroup.Children.Add(transform.Clone());
                            element.RenderTransform = transformGroup;
                        }
                        else
                        {
                            element.RenderTransform = transform.Clone();
                        }

                        result = element;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decompresses the whole gzip content into a memory stream positioned at its start, or
        /// returns null when the stream is not gzip. Disposing the GZipStream also closes the input
        /// stream, since it is created without leaveOpen.
        /// </summary>
        private System.IO.Stream Decompress(System.IO.Stream stream)
        {
            System.IO.MemoryStream decompressedStream = null;

            if (IsGZipStream(stream))
            {
                decompressedStream = new System.IO.MemoryStream();

                using (var gzipStream = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Decompress))
                {
                    CopyStream(gzipStream, decompressedStream);
                }

                decompressedStream.Seek(0, System.IO.SeekOrigin.Begin);
            }

            return decompressedStream;
        }

        /// <summary>
        /// Reads the first two bytes, compares them with the two gzip signature bytes and restores
        /// the original position. The stream must support Length and Seek.
        /// </summary>
        private bool IsGZipStream(System.IO.Stream stream)
        {
            var header = new byte[2];

            if (stream == null || stream.Length < 2)
                return false;

            long originalPosition = stream.Position;

            stream.Seek(0, System.IO.SeekOrigin.Begin);
            stream.Read(header, 0, 2);

            bool isGZip = header[0] == 31 && header[1] == 139;

            stream.Seek(originalPosition, System.IO.SeekOrigin.Begin);

            return isGZip;
        }

        /// <summary>
        /// Copies in 1024-byte chunks until Read returns 0, then flushes the destination and
        /// returns the number of bytes copied.
        /// </summary>
        private int CopyStream(System.IO.Stream source, System.IO.Stream destination)
        {
            var buffer = new byte[1024];
            int totalBytes = 0;
            int readBytes;

            while ((readBytes = source.Read(buffer, 0, 1024)) != 0)
            {
                destination.Write(buffer, 0, readBytes);
                totalBytes += readBytes;
            }

            destination.Flush();

            return totalBytes;
        }

        /// <summary>
        /// The geometry read splits progress into file 0–15, shapes 15–80 and geometry 80–100.
        /// </summary>
        private void InitGeometryProgress()
        {
            if (_progressTracker.IsEnabled)
            {
                _progressTracker.ClearStages();
                _progressTracker.AddStage(ReadingFileStage, 0, 15);
                _progressTracker.AddStage(ProcessingShapesStage, 15, 80);
                _progressTracker.AddStage(ProcessingGeometryStage, 80, 100);
            }
        }

        /// <summary>
        /// The shape read splits progress into file 0–20 and shapes 20–100.
        /// </summary>
        private void InitShapesProgress()
        {
            if (_progressTracker.IsEnabled)
            {
                _progressTracker.ClearStages();
                _progressTracker.AddStage(ReadingFileStage, 0, 20);
                _progressTracker.AddStage(ProcessingShapesStage, 20, 100);
            }
        }

        /// <summary>
        /// Receives the source XML, the derived name, the parent and the element as it will be
        /// added. Returning null cancels the add.
        /// </summary>
        public delegate FrameworkElement AfterWpfObjectCreatedDelegate(string svgElementOuterXml, string objectName, IAddChild parentObject, FrameworkElement createdWpfObject);

        /// <summary>
        /// Returning a non-null element replaces the default conversion for that SVG element.
        /// </summary>
        public delegate FrameworkElement BeforeWpfObjectCreatedDelegate(string svgElementOuterXml, string objectName, IAddChild parentObject);

        public delegate string GetCustomSvgElementNameDelegate(string originalSvgElementName, object createdWpfObject);

        /// <summary>
        /// Auto is resolved per document by UpdateNamedObjectsSource, and the other values select
        /// how GetElementName derives names.
        /// </summary>
        public enum NamedObjectsSourceType
        {
            Auto = 0,
            Id = 1,
            Title = 2,
            TitleIfExist = 3,
            InkscapeLabel = 4
        }

        /// <summary>
        /// Detected by the document during loading and exposed through SvgCreator.
        /// </summary>
        public enum SvgCreators
        {
            Unknown = 0,
            Visio = 1,
            CorelDraw = 2,
            AdobeIllustrator = 3,
            Inkscape = 4
        }

        /// <summary>
        /// Applied to the converted children of a switch element. Disabled drops the switch, and
        /// ShowAll keeps every child as converted.
        /// </summary>
        public enum SwitchElementProcessingTypes
        {
            Disabled = 0,
            ShowFirstDiscardOthers = 1,
            ShowFirstHideOthers = 2,
            ShowFirstCollapseOthers = 3,
            ShowAll = 4
        }
    }
}
