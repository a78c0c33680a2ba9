/*
 * Drives a ribbon tab and its galleries, check boxes and split-button menus for a task pane,
 * passing user actions on to the playbook controller and settings services held in
 * ServiceRegistry. The constructor finds each control by fixed Id, then applies captions and
 * visibility from virtual properties that subclasses override. Choosing a library fills the
 * template gallery: loads go through a locked queue so that only one library loads at a time, and
 * a BackgroundWorker sends thumbnail copies back to the gallery through progress reports. The
 * _isLoadingTemplates flag is cleared only when a load finishes or when there is nothing to load.
 * LibraryChanged subscriptions are added when the pane opens and removed when it closes or the
 * object is disposed.
 */
using AddinExpress.MSO;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Playbook.TemplateItem;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Forms;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MileNor.Playbook.Controllers
{
    /// <summary>
    /// Subclasses supply the pane itself (visibility, toggling, window checks, export texts)
    /// through the abstract members. Captions and feature switches come from the virtual
    /// properties.
    /// </summary>
    public abstract class PlaybookUIController : IPlaybookUIController
    {
        private readonly string _name;
        private readonly ADXRibbonTab _ribbonTab;
        /// <summary>
        /// Buttons supplied by the host, looked up by key. UpdateUI reads only the "PlayEditor"
        /// entry, and a missing key leaves that button untouched.
        /// </summary>
        private readonly Dictionary<string, ADXRibbonButton> _buttons;
        /// <summary>
        /// Each nullable control field stays null when its Id is not found under the expected
        /// group. Code that uses the ! operator on one of them assumes the control exists.
        /// </summary>
        private readonly ADXRibbonGallery? _libraryGallery;
        private readonly ADXRibbonGallery? _templateGallery;
        private readonly ADXRibbonButton? _addButton;
        private readonly ADXRibbonButton? _updateButton;
        private readonly ADXRibbonEditBox? _startNumberEditBox;
        private readonly ADXRibbonCheckBox? _skipDrawingChkBox;
        private readonly ADXRibbonCheckBox? _resetPageChkBox;
        private readonly ADXRibbonCheckBox? _resetAllPagesChkBox;
        private readonly ADXRibbonCheckBox? _removeBackgroundChkBox;
        private readonly IADXRibbonComponent? _advancedGroup;
        private readonly ADXRibbonButton? _advancedManageButton;
        private readonly ADXRibbonButton? _advancedExportButton;

        /// <summary>
        /// Resolved lazily and cached by ??= on the first non-null result. Until the service is
        /// registered, every access throws InvalidOperationException, so neither property may be
        /// read during construction.
        /// </summary>
        private IPlaybookController _controller => __controller ??= ServiceRegistry.Get<IPlaybookController>()
            ?? throw new InvalidOperationException("IPlaybookController service is not registered.");
        private ITemplateEditorController _templateEditorController => __templateEditorController ??= ServiceRegistry.Get<ITemplateEditorController>()
            ?? throw new InvalidOperationException("ITemplateEditorController service is not registered.");
        private IPlaybookController? __controller = null;
        private ITemplateEditorController? __templateEditorController = null;

        /// <summary>
        /// Libraries waiting for a template load. The queue and _isLoadingTemplates are read and
        /// changed only under _loadQueueLock, so at most one library is being loaded at any time.
        /// </summary>
        private readonly Queue<JALRITECLibrary> _loadTemplatesQueue = new Queue<JALRITECLibrary>();
        private readonly object _loadQueueLock = new object();
        /// <summary>
        /// True from the moment a library is dequeued until its worker completes, or until
        /// InternalStartLoadTemplates finds nothing to load. While it is true,
        /// ProcessLoadTemplatesQueue leaves queued libraries alone.
        /// </summary>
        private bool _isLoadingTemplates = false;

        /// <summary>
        /// Pane-specific hooks. TogglePlaybook flips the pane, and the ribbon code then reads
        /// IsTaskPaneVisible to learn the new state.
        /// </summary>
        protected abstract bool IsTaskPaneVisible { get; }
        protected abstract ITaskPane? TaskPaneInstance { get; }
        protected abstract void TogglePlaybook();
        protected abstract bool IsWindowOpened(object hostObj);
        protected abstract IPlaybookExportUIText ExportUIText { get; }
        protected abstract bool HasPlayEditor { get; }

        /// <summary>
        /// Created once in the constructor and reused for every library load. A new load waits for
        /// a busy run to stop, because RunWorkerAsync cannot start while IsBusy is true.
        /// </summary>
        private BackgroundWorker? _loadImagesWorker;
        /// <summary>
        /// _imageList holds real thumbnails keyed by template file path. _loadingImageList holds
        /// the two placeholders, "Loading..." at index 0 and "Not Found!" at index 1.
        /// </summary>
        private readonly ImageList _imageList;
        private readonly ImageList _loadingImageList;

        public PlaybookUIController(string name, ADXRibbonTab ribbonTab, Dictionary<string, ADXRibbonButton> buttons)
        {
            // Only the three arguments are null-checked. Every ribbon control below is found by
            // searching the tab's groups for fixed Id strings.
            _name = name ?? throw new ArgumentNullException(nameof(name));
            _ribbonTab = ribbonTab ?? throw new ArgumentNullException(nameof(ribbonTab));
            _buttons = buttons ?? throw new ArgumentNullException(nameof(buttons));
            _imageList = new ImageList();
            _loadingImageList = new ImageList();

            // Deteminate Document Group
            var topGroups = _ribbonTab.Controls.Cast<IADXRibbonComponent>();
            // Each group is matched by Id among the tab's top-level controls, and each control is
            // then matched inside its own group. A control placed in another group is not found.
            var documentGroup = topGroups.FirstOrDefault(g => g.Id == "adxRibbonGroup_a340374ee59349bca44ffc6b32f08383");
            var documentComponents = documentGroup?.Controls.Cast<IADXRibbonComponent>();
            _libraryGallery = documentComponents?.FirstOrDefault(c => c.Id == "adxRibbonGallery_4d12e1229ddf4c5f83f69c190267eb01") as ADXRibbonGallery;
            _templateGallery = documentComponents?.FirstOrDefault(c => c.Id == "adxRibbonGallery_4048561b1c3046c4a8054e29d506329a") as ADXRibbonGallery;
            _addButton = documentComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_f312d132d43849209dc6f0df96fa5cca") as ADXRibbonButton;
            _updateButton = documentComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_04c72dc6d1894597853fe5463a3bf11d") as ADXRibbonButton;

            // Determinate Numbering Group
            var numberingGroup = topGroups.FirstOrDefault(g => g.Id == "adxRibbonGroup_f6d5373760214fe78975dd1606ccaadf");
            var numberingComponents = numberingGroup?.Controls.Cast<IADXRibbonComponent>();
            _startNumberEditBox = numberingComponents?.FirstOrDefault(c => c.Id == "adxRibbonEditBox_a21c3987727b4472afd40d742a2eb770") as ADXRibbonEditBox;
            _skipDrawingChkBox = numberingComponents?.FirstOrDefault(c => c.Id == "adxRibbonCheckBox_ef3509937e404c55aed45c6380d19f89") as ADXRibbonCheckBox;
            _resetPageChkBox = numberingComponents?.FirstOrDefault(c => c.Id == "adxRibbonCheckBox_0720a47770f5463c8320a4bc54870560") as ADXRibbonCheckBox;
            _resetAllPagesChkBox = numberingComponents?.FirstOrDefault(c => c.Id == "adxRibbonCheckBox_42bab8b34c204b7486466746ba69cf8f") as ADXRibbonCheckBox;
            // These lines and later ones call the virtual caption properties from the base
            // constructor. Overrides therefore run before the derived constructor body, so an
            // override must not depend on fields that constructor sets.
            _resetPageChkBox!.Caption = ResetPageNumbering;
            _resetAllPagesChkBox!.Caption = ResetAllPagesNumbering;

            // Determinate Graphic Content Group
            var documentOperationsGroup = topGroups.FirstOrDefault(g => g.Id == "adxRibbonGroup_2a4583cfb1554b078702b31eedc9cf36");
            // The ! operator makes the Document group required: if the Id is missing, setting the
            // caption throws and construction fails.
            documentOperationsGroup!.Caption = DocumentText;
            var documentOperationsComponents = documentOperationsGroup?.Controls.Cast<IADXRibbonComponent>();
            var refreshSplitButton = documentOperationsComponents?.FirstOrDefault(c => c.Id == "adxRibbonSplitButton_51fbdd94d86647c7976a552ddaadffdd") as ADXRibbonSplitButton;

            if (refreshSplitButton != null)
            {
                ADXRibbonMenu? drawingMenu = null;
                // foreach casts every child of the split button to ADXRibbonMenu, so any child of
                // another type throws InvalidCastException. Cast<ADXRibbonButton> below is lazy,
                // and FirstOrDefault throws on the first non-button it meets before a match.
                foreach (ADXRibbonMenu menu in refreshSplitButton.Controls)
                {
                    if (menu.Id == "adxRibbonMenu_ca615795b4e34a8e8836cabb96752dd3")
                    {
                        drawingMenu = menu;
                        break;
                    }
                }
                if (drawingMenu != null)
                {
                    var drawingMenuComponents = drawingMenu.Controls.Cast<ADXRibbonButton>();
                    var refreshDrawingButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_52b0e37f535a43f686e7601f4e416c1a");
                    if (refreshDrawingButton != null) refreshDrawingButton.Caption = RefreshDrawingText;
                    var refreshPageButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_ae465bde94cc401e89a7a8f062ab9dec");
                    if (refreshPageButton != null) refreshPageButton.Caption = RefreshPageText;
                    var refreshDocumentButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_27383ead870449d6bbb0cd54f3c32968");
                    if (refreshDocumentButton != null) refreshDocumentButton.Caption = RefreshDocumentText;
                }
            }
            // Same lookup as the refresh menu: find the menu by Id, then set captions on the three
            // buttons that are found, skipping missing ones.
            var removeSplitButton = documentOperationsComponents?.FirstOrDefault(c => c.Id == "adxRibbonSplitButton_63c7388f0ada489cb6d372a8b99d3ab6") as ADXRibbonSplitButton;
            if (removeSplitButton != null)
            {
                ADXRibbonMenu? drawingMenu = null;
                foreach (ADXRibbonMenu menu in removeSplitButton.Controls)
                {
                    if (menu.Id == "adxRibbonMenu_c0b13946b16e4c76b70d68d97a85ca3f")
                    {
                        drawingMenu = menu;
                        break;
                    }
                }
                if (drawingMenu != null)
                {
                    var drawingMenuComponents = drawingMenu.Controls.Cast<ADXRibbonButton>();
                    var removeDrawingButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_d504a93e6b3648d99ed068cdabe9a444");
                    if (removeDrawingButton != null) removeDrawingButton.Caption = RefreshDrawingText;
                    var removePageButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_25394113bd2e4732b0d53f341b63fd66");
                    if (removePageButton != null) removePageButton.Caption = RefreshPageText;
                    var removeDocumentButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_5bb2da756da44fefb5d15748f526dba6");
                    if (removeDocumentButton != null) removeDocumentButton.Caption = RefreshDocumentText;
                }
            }
            // Same menu pattern again, with its own menu and button Ids.
            var landscapeSplitButton = documentOperationsComponents?.FirstOrDefault(c => c.Id == "adxRibbonSplitButton_a6ee1b87a44e4dc3b49bb12d63e57397") as ADXRibbonSplitButton;
            if (landscapeSplitButton != null)
            {
                ADXRibbonMenu? drawingMenu = null;
                foreach (ADXRibbonMenu menu in landscapeSplitButton.Controls)
                {
                    if (menu.Id == "adxRibbonMenu_7616d339814a4b2cba36887c8179ca67")
                    {
                        drawingMenu = menu;
                        break;
                    }
                }
                if (drawingMenu != null)
                {
                    var drawingMenuComponents = drawingMenu.Controls.Cast<ADXRibbonButton>();
                    var landscapeDrawingButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_62d1cc768e4d4edeaff8ef1cb9e94453");
                    if (landscapeDrawingButton != null) landscapeDrawingButton.Caption = RefreshDrawingText;
                    var landscapePageButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_8fa8c0214b104027aed449399283d804");
                    if (landscapePageButton != null) landscapePageButton.Caption = RefreshPageText;
                    var landscapeDocumentButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_43742e440c774085b0a4732d94ec797f");
                    if (landscapeDocumentButton != null) landscapeDocumentButton.Caption = RefreshDocumentText;
                }
            }

            // Determinate Graphic Editing Group
            var operationsGroup = topGroups.FirstOrDefault(g => g.Id == "adxRibbonGroup_0fc334082e584e9bba861bc5a3589eca");
            var graphicEditingComponents = operationsGroup?.Controls.Cast<IADXRibbonComponent>();
            // The Graphic Editing group's save and email split buttons follow the same
            // menu-and-caption pattern.
            var saveSplitButton = graphicEditingComponents?.FirstOrDefault(c => c.Id == "adxRibbonSplitButton_a3a09ad5fbee4392a70e139fcd35a3ee") as ADXRibbonSplitButton;
            if (saveSplitButton != null)
            {
                ADXRibbonMenu? drawingMenu = null;
                foreach (ADXRibbonMenu menu in saveSplitButton.Controls)
                {
                    if (menu.Id == "adxRibbonMenu_32dd6d810a1b4548aab004f48be34805")
                    {
                        drawingMenu = menu;
                        break;
                    }
                }
                if (drawingMenu != null)
                {
                    var drawingMenuComponents = drawingMenu.Controls.Cast<ADXRibbonButton>();
                    var refreshDrawingButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_ce0f9a17246142b99032ddd6499cd80d");
                    if (refreshDrawingButton != null) refreshDrawingButton.Caption = RefreshDrawingText;
                    var refreshPageButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_544fb93e437149af9680e0449a1878bd");
                    if (refreshPageButton != null) refreshPageButton.Caption = RefreshPageText;
                    var refreshDocumentButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_e4820c5443c14755b27ab640375a1cf0");
                    if (refreshDocumentButton != null) refreshDocumentButton.Caption = RefreshDocumentText;
                }
            }
            var emailSplitButton = graphicEditingComponents?.FirstOrDefault(c => c.Id == "adxRibbonSplitButton_4c9cd3149e044e6988a3cfaa9ad505a3") as ADXRibbonSplitButton;
            if (emailSplitButton != null)
            {
                ADXRibbonMenu? drawingMenu = null;
                foreach (ADXRibbonMenu menu in emailSplitButton.Controls)
                {
                    if (menu.Id == "adxRibbonMenu_49562bc4bca74c50868c687e2b94b179")
                    {
                        drawingMenu = menu;
                        break;
                    }
                }
                if (drawingMenu != null)
                {
                    var drawingMenuComponents = drawingMenu.Controls.Cast<ADXRibbonButton>();
                    var emailDrawingButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_003a19b6d0164ad0962cc860b2dd9b9f");
                    if (emailDrawingButton != null) emailDrawingButton.Caption = RefreshDrawingText;
                    var emailPageButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_d906676294584865b4b1b749c169bad6");
                    if (emailPageButton != null) emailPageButton.Caption = RefreshPageText;
                    var emailDocumentButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_acf036b52387489b83915604cd213d25");
                    if (emailDocumentButton != null) emailDocumentButton.Caption = RefreshDocumentText;
                }
            }

            // Determinate Background Image Group
            var backgroundGroup = topGroups.FirstOrDefault(g => g.Id == "adxRibbonGroup_3650accb30614a99a2a15f8b4b958bfc");
            var backgroundComponents = backgroundGroup?.Controls.Cast<IADXRibbonComponent>();
            _removeBackgroundChkBox = backgroundComponents?.FirstOrDefault(c => c.Id == "adxRibbonCheckBox_9c859a30d09b40d6b0ef9dee38c0af31") as ADXRibbonCheckBox;
            // The chained assignment gives all four properties the one RemoveBackgroundSupported
            // value. With the default false, the whole background group is hidden and disabled.
            // Both the group and the check box are required to exist.
            backgroundGroup!.Visible = backgroundGroup.Enabled = _removeBackgroundChkBox!.Visible = _removeBackgroundChkBox.Enabled = RemoveBackgroundSupported;

            // Determinate Export Group
            var exportGroup = topGroups.FirstOrDefault(g => g.Id == "adxRibbonGroup_071f98ff95b44617a1e890581fa16e79");
            var exportComponents = exportGroup?.Controls.Cast<IADXRibbonComponent>();
            var exportSplitButton = exportComponents?.FirstOrDefault(c => c.Id == "adxRibbonSplitButton_9c50badb98d5417d87362b4343a56288") as ADXRibbonSplitButton;
            if (exportSplitButton != null)
            {
                ADXRibbonMenu? drawingMenu = null;
                foreach (ADXRibbonMenu menu in exportSplitButton.Controls)
                {
                    if (menu.Id == "adxRibbonMenu_ed19aeab989b4a40a889212e317ec0c0")
                    {
                        drawingMenu = menu;
                        break;
                    }
                }
                if (drawingMenu != null)
                {
                    var drawingMenuComponents = drawingMenu.Controls.Cast<ADXRibbonButton>();
                    var convertToPowerPointButton = drawingMenuComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_90ff899b21ea4f5989dcbd7d7573e230");
                    // Only visibility and enablement are set for this button. Its caption is left
                    // as defined in the ribbon.
                    if (convertToPowerPointButton != null) convertToPowerPointButton.Visible = convertToPowerPointButton.Enabled = ConvertToPowerPointEnabled;
                }
            }

            // Determinate Advanced Group
            _advancedGroup = topGroups.FirstOrDefault(g => g.Id == "adxRibbonGroup_7c95a4d8d52144d79eb26d87d0883b57");
            if (_advancedGroup != null)
            {
                var advancedComponents = _advancedGroup?.Controls.Cast<IADXRibbonComponent>();
                // The advanced group and its buttons start hidden. UpdateUI later shows them when
                // AdvancedFeaturesEnabled is true.
                _advancedGroup!.Visible = _advancedGroup.Enabled = false;
                _advancedManageButton = advancedComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_d7ee5c236bfa48f3b9afe75923ae8149") as ADXRibbonButton;
                if (_advancedManageButton != null)
                {
                    _advancedManageButton!.Visible = _advancedManageButton.Enabled = false;
                }
                _advancedExportButton = advancedComponents?.FirstOrDefault(c => c.Id == "adxRibbonButton_4420490f673c40b7b0142aedad448287") as ADXRibbonButton;
                if (_advancedExportButton != null)
                {
                    _advancedExportButton!.Visible = _advancedExportButton.Enabled = false;
                }
            }
            // The worker gets its DoWork and ProgressChanged handlers here. RunWorkerCompleted is
            // attached only when a load starts.
            _loadImagesWorker = CreateLoadImagesWorker();
        }

        /// <summary>
        /// Default English captions and feature switches. Subclasses override them to rename
        /// controls or turn features on.
        /// </summary>
        protected virtual string DocumentText => "Document";
        protected virtual string RefreshDrawingText => "Selected Drawing";
        protected virtual string RefreshPageText => "Page Drawings";
        protected virtual string RefreshDocumentText => "Document Drawings";
        protected virtual string ResetPageNumbering => "Reset Page Numbering";
        protected virtual string ResetAllPagesNumbering => "Reset Numbering All Pages";
        protected virtual bool RemoveBackgroundSupported => false;
        protected virtual bool PlayEditorEnabled => true;
        protected virtual bool ConvertToPowerPointEnabled => false;

        /// <summary>
        /// False when the registry is not initialized or has no licensing service, so calling it
        /// early does not throw.
        /// </summary>
        protected virtual bool AdvancedFeaturesEnabled
        {
            get
            {
                return ServiceRegistry.IsInitialized &&
                    ServiceRegistry.TryGet<ILicensingService>(out var svc) &&
                    svc.HasExtension(MileNor.Core.Enums.ExtensionTypes.Advanced);
            }
        }

        bool IPlaybookUIController.IsTaskPaneVisible => IsTaskPaneVisible;
        bool IPlaybookUIController.PlayEditorEnabled => PlayEditorEnabled;

        IPlaybookExportUIText IPlaybookUIController.ExportUIText => ExportUIText;

        /// <summary>
        /// Copies the persisted settings into the two document-wide check boxes. Both check boxes
        /// must exist.
        /// </summary>
        void IPlaybookUIController.InitializeUI()
        {
            var settings = ServiceRegistry.Get<IPlaybookSettings>();
            _resetAllPagesChkBox!.Pressed = settings.ResetNumbering;
            _removeBackgroundChkBox!.Pressed = settings.ExcludeBackgroundImage;
        }

        void IPlaybookUIController.ActivateRibbon()
        {
            _ribbonTab.Visible = true;
            _ribbonTab.Activate();
        }

        /// <summary>
        /// The tab is shown and activated only while the pane is visible and the license is valid
        /// without error. Otherwise its visibility follows the license state alone, without
        /// activation.
        /// </summary>
        void IPlaybookUIController.UpdateUI()
        {
            if (IsTaskPaneVisible && ServiceRegistry.LicensingService.IsLicensed && !ServiceRegistry.LicensingService.HasError)
            {
                _ribbonTab.Visible = true;
                _ribbonTab.Activate();
            }
            else
            {
                if (ServiceRegistry.IsInitialized &&
                    ServiceRegistry.TryGet<ILicensingService>(out var licensingService))
                {
                    // Reached when the pane is hidden or the license check failed. A licensed
                    // install keeps the tab visible even with the pane closed.
                    _ribbonTab.Visible = licensingService.IsLicensed && !ServiceRegistry.LicensingService.HasError;
                }
            }

            // The play-editor button's visibility and enablement follow HasPlayEditor on every UI
            // update.
            if (_buttons.TryGetValue("PlayEditor", out var playEditorBtn))
            {
                playEditorBtn.Visible = playEditorBtn.Enabled = HasPlayEditor;
            }

            // Update advanced controls based on licensing
            var advancedEnabled = AdvancedFeaturesEnabled;
            // Each advanced control is updated only when its Id was found in the constructor.
            if (_advancedGroup != null)
            {
                _advancedGroup.Enabled = _advancedGroup.Visible = advancedEnabled;
            }
            if (_advancedManageButton != null)
            {
                _advancedManageButton.Enabled = _advancedManageButton.Visible = advancedEnabled;
            }
            if (_advancedExportButton != null)
            {
                _advancedExportButton.Enabled = _advancedExportButton.Visible = advancedEnabled;
            }
        }

        /// <summary>
        /// The edit box and the checkboxes are filled after the controller handles the new file,
        /// so they reflect the state the controller has for the file just opened.
        /// </summary>
        void IPlaybookUIController.FileOpened(object hostObj, string officeAppName)
        {
            // A null StartNumber clears the edit box, for example when the file has no start
            // number set.
            _controller.FileOpened(hostObj, officeAppName);
            int? startNumber = _controller.StartNumber;
            string text = string.Empty;
            if (startNumber.HasValue)
            {
                text = startNumber.Value.ToString();
            }
            _startNumberEditBox!.Text = text;
            _skipDrawingChkBox!.Pressed = _controller.SkipDrawing;
            _resetPageChkBox!.Pressed = _controller.ResetNumbering;
        }

        /// <summary>
        /// IsWindowOpened decides whether the host object counts as an opened window. Only then
        /// does the AlwaysOpenPlaybook setting open the pane.
        /// </summary>
        void IPlaybookUIController.WindowOpened(object hostObj)
        {
            if (IsWindowOpened(hostObj))
            {
                var settings = ServiceRegistry.Get<IPlaybookSettings>();
                if (settings.AlwaysOpenPlaybook)
                {
                    ShowPlaybook();
                }
            }
        }

        void IPlaybookUIController.LoadLibraries()
        {
            try
            {
                // Get the configured template libraries
                var musterFolderPath = ServiceRegistry.SettingsService.Default.Libraries["Templates"];
                // An empty "Templates" list shows a message and returns before the gallery is
                // cleared, so the gallery keeps whatever it showed before.
                if (musterFolderPath.Count == 0)
                {
                    ServiceRegistry.MessageService.HandleInformation($"No libraries have been configured for {_name}. Please configure a library to access templates and drawings.",
                        $"{_name} Libraries Not Configured");
                    return;
                }

                // Set up the library gallery
                if (_libraryGallery != null)
                {
                    // The gallery is rebuilt from scratch. Each item carries its library object in
                    // Tag2, which SelectedLibraryChanged reads back later.
                    _libraryGallery!.Items.Clear();
                    foreach (var source in musterFolderPath)
                    {
                        var item = new ADXRibbonItem
                        {
                            Caption = source.Name,
                            ScreenTip = $"Select library {source.Name}",
                            Tag2 = source,
                        };
                        _libraryGallery!.Items.Add(item);
                    }

                    // Select the first item if there are any
                    if (_libraryGallery!.Items.Count > 0)
                    {
                        // Check which item is the default
                        var selectedIndex = 0;
                        if (ServiceRegistry.TryGet<IPlaybookSettings>(out var settings))
                        {
                            // Get default property item
                            var defaultItem = musterFolderPath.FirstOrDefault(l => l.Path == settings.DefaultLibrary);
                            if (defaultItem != null)
                            {
                                // The saved DefaultLibrary is matched by Path. With no match,
                                // index 0 is used, so the first configured library becomes the
                                // selection.
                                selectedIndex = musterFolderPath.IndexOf(defaultItem);
                                // If item is not found, default to first item
                                if (selectedIndex == -1)
                                {
                                    selectedIndex = 0;
                                }
                            }
                        }

                        // Selecting the item does not by itself run the selection logic, so
                        // SelectedLibraryChanged is called directly. It saves the library again
                        // and starts the template load.
                        _libraryGallery.SelectedItemIndex = selectedIndex;
                        SelectedLibraryChanged(selectedIndex);
                    }
                }

                // reload libraries if Play Editor is active too
                if (ServiceRegistry.TryGet<PlayEditor.Interfaces.IPlayEditorUIController>(out var controller))
                {
                    // Runs whenever the library list is non-empty, even if the library gallery
                    // control is missing.
                    controller.ReloadLibraries();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing "Templates" key in the libraries dictionary,
                // ends up in this message instead of reaching the ribbon event.
                ServiceRegistry.MessageService.HandleException($"An error occurred while trying to load {_name} libraries.", ex);
            }
        }

        /// <summary>
        /// Persists the all-pages flag before notifying the controller, so the controller reads the
        /// saved value.
        /// </summary>
        void IPlaybookUIController.ResetNumberingAllPages(bool pressed)
        {
            var settings = ServiceRegistry.Get<IPlaybookSettings>();
            settings.ResetNumbering = pressed;
            settings.Save();
            _controller.ResetNumberingChanged();
        }

        void IPlaybookUIController.RemoveBackground(bool pressed)
        {
            var settings = ServiceRegistry.Get<IPlaybookSettings>();
            settings.ExcludeBackgroundImage = pressed;
            settings.Save();
        }

        /// <summary>
        /// When the controller refuses the change, the check box is unticked so that it does not
        /// show a state the controller rejected.
        /// </summary>
        void IPlaybookUIController.ResetNumbering(bool pressed)
        {
            if (!_controller.TryResetNumbering(pressed))
            {
                _resetPageChkBox!.Pressed = false;
            }
        }

        /// <summary>
        /// Same refusal handling as ResetNumbering, applied to the skip-drawing check box.
        /// </summary>
        void IPlaybookUIController.SkipNumbering(bool pressed)
        {
            if (!_controller.TrySkipNumbering(pressed))
            {
                _skipDrawingChkBox!.Pressed = false;
            }
        }

        /// <summary>
        /// The raw edit-box text is passed on unparsed. Validating it is left to the controller.
        /// </summary>
        void IPlaybookUIController.SetStartNumber(string text)
        {
            _controller.StartNumberChanged(text);
        }

        public void SelectedLibraryChanged(int selectedIndex)
        {
            // Out-of-range indexes are ignored. For example, with 3 items, index 3 or -1 returns
            // without change.
            if (_libraryGallery?.Items.Count == 0 || selectedIndex < 0) return;
            if (selectedIndex >= _libraryGallery!.Items.Count) return;
            var item = _libraryGallery?.Items[selectedIndex];
            // Only items whose Tag2 holds a library react. Choosing a library saves it as the
            // default, renames the gallery caption and queues its templates.
            if (item!.Tag2 is JALRITECLibrary source)
            {
                // update value in settings
                if (ServiceRegistry.TryGet<IPlaybookSettings>(out var settings))
                {
                    settings.DefaultLibrary = source.Path;
                    settings.Save();
                }
                _libraryGallery!.Caption = source.Name;

                // update template gallery
                LoadTemplates(source);
            }
        }

        /// <summary>
        /// Called from the ribbon and from InternalStartLoadTemplates. The same range checks as the
        /// library gallery apply.
        /// </summary>
        public void SelectedTemplateChanged(int selectedIndex)
        {
            if (_templateGallery?.Items.Count == 0 || selectedIndex < 0) return;
            if (selectedIndex >= _templateGallery!.Items.Count) return;
            if (_templateGallery!.Items[selectedIndex] is ADXRibbonItem item)
            {
                if (item.Tag2 is ITemplateItem template)
                {
                    // The gallery header copies the chosen item's image and image list, so it
                    // shows the same thumbnail or placeholder as the item.
                    _templateGallery!.Caption = template.NameToEdit;
                    _templateGallery!.Image = item.Image;
                    _templateGallery!.ImageList = item.ImageList;
                    _templateGallery!.ScreenTip = $"{template.NameToEdit} template is currently active";
                    // Both ScreenTips embed the library gallery caption, which
                    // SelectedLibraryChanged sets to the selected library's name. The add and
                    // update buttons must exist.
                    _addButton!.ScreenTip = $"Adds a new slide and initializes the slide with the template {_libraryGallery!.Caption}";
                    _updateButton!.ScreenTip = $"Initializes the active slide with the template {_libraryGallery!.Caption}";
                    // save this template as the active one for the library
                    var settings = ServiceRegistry.Get<IPlaybookSettings>();
                    // Saving FilePath lets the next template load pick this template again through
                    // the case-insensitive match in InternalStartLoadTemplates.
                    settings.DefaultTemplate = template.FilePath;
                    settings.Save();
                    _controller.SelectedTemplateChanged(template);
                }
                else
                {
                    _templateGallery!.Caption = "Select Template";
                    _templateGallery!.ScreenTip = "No template has been selected";
                    // An item without a template tag resets the header and tells the controller
                    // that no template is selected.
                    _controller.SelectedTemplateChanged(null);
                }
            }
        }

        /// <summary>
        /// The controller handles the selection first, so the check boxes then show its updated
        /// SkipDrawing and ResetNumbering values.
        /// </summary>
        void IPlaybookUIController.SelectionChanged()
        {
            _controller.SelectionChanged();
            _templateEditorController.RaiseSelectionChanged();

            // Update UI
            _skipDrawingChkBox!.Pressed = _controller.SkipDrawing;
            _resetPageChkBox!.Pressed = _controller.ResetNumbering;
        }

        /// <summary>
        /// After the abstract toggle, the tab follows the pane's new state. It is activated only
        /// when the pane is visible and licensed, and hidden otherwise.
        /// </summary>
        void IPlaybookUIController.TogglePlaybook()
        {
            try
            {
                TogglePlaybook();
                var settings = ServiceRegistry.Get<IPlaybookSettings>();
                _ribbonTab.Visible = IsTaskPaneVisible;
                if (IsTaskPaneVisible && ServiceRegistry.LicensingService.IsLicensed) _ribbonTab.Activate(); else _ribbonTab.Visible = false;
                if (IsTaskPaneVisible)
                {
                    // Subscribing on open and unsubscribing on close keep one handler per open
                    // pane, as long as opens and closes alternate.
                    settings.LibraryChanged += Default_LibraryChanged;
                }
                else
                {
                    settings.LibraryChanged -= Default_LibraryChanged;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while trying to open the Playbook task pane.", ex);
            }
        }

        /// <summary>
        /// Without a valid license, this only makes sure the Playbook pane is open and returns,
        /// whatever the Play Editor state.
        /// </summary>
        void IPlaybookUIController.TogglePlayEditorPane()
        {
            if (!ServiceRegistry.LicensingService.IsLicensed || ServiceRegistry.LicensingService.HasError)
            {
                if (!IsTaskPaneVisible)
                    TogglePlaybook();
                return;
            }
            // Both the license extension and a registered Play Editor controller are required.
            // Otherwise a warning is shown and nothing toggles.
            if (ServiceRegistry.LicensingService.HasPlayEditorExtension &&
                ServiceRegistry.TryGet<PlayEditor.Interfaces.IPlayEditorUIController>(out var playEditorController))
            {
                playEditorController.TogglePlayEditorPane();
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning("The Play Editor pane is not available. Please ensure you have activated your license.");
            }
        }

        void IPlaybookUIController.ShowPlaybook()
        {
            ShowPlaybook();
        }

        /// <summary>
        /// Opens the pane if needed, then switches it to the "TemplateEditor" view. A null
        /// TaskPaneInstance skips the switch.
        /// </summary>
        void IPlaybookUIController.ShowTemplateEditor()
        {
            ShowPlaybook();
            var taskPane = TaskPaneInstance;
            taskPane?.SetActiveView("TemplateEditor");
        }

        /// <summary>
        /// Does nothing when the pane is already visible, which keeps LibraryChanged from being
        /// subscribed twice.
        /// </summary>
        private void ShowPlaybook()
        {
            if (!IsTaskPaneVisible)
            {
                TogglePlaybook();
                _ribbonTab.Visible = true;
                _ribbonTab.Activate();
                var settings = ServiceRegistry.Get<IPlaybookSettings>();
                settings.LibraryChanged += Default_LibraryChanged;
            }
        }

        /// <summary>
        /// Mirror of ShowPlaybook: it toggles, hides the tab and unsubscribes only when the pane is
        /// actually visible.
        /// </summary>
        void IPlaybookUIController.HidePlaybook()
        {
            if (IsTaskPaneVisible)
            {
                TogglePlaybook();
                _ribbonTab.Visible = false;
                var settings = ServiceRegistry.Get<IPlaybookSettings>();
                settings.LibraryChanged -= Default_LibraryChanged;
            }
        }

        /// <summary>
        /// These wrappers forward to the controller and report any exception through the message
        /// service, so a failure never escapes the ribbon handler.
        /// </summary>
        void IPlaybookUIController.ExportFile()
        {
            try
            {
                _controller.ExportFile();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while trying to export the file.", ex);
            }
        }

        void IPlaybookUIController.ConvertToPowerPoint()
        {
            try
            {
                _controller.ConvertToPowerPoint();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while trying to convert to PowerPoint.", ex);
            }
        }

        void IPlaybookUIController.ConvertTemplate()
        {
            try
            {
                _controller.ConvertTemplate();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while trying to convert the file template.", ex);
            }
        }

        /// <summary>
        /// The license is checked again here, so the dialog stays closed even if the button was
        /// left enabled. The dialog is modal and disposed when it closes.
        /// </summary>
        void IPlaybookUIController.AdvancedManager()
        {
            if (!AdvancedFeaturesEnabled) return;
            try
            {
                using (var managerForm = new PlaybookManagerForm(_controller))
                {
                    managerForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while opening the Playbook Manager.", ex);
            }
        }

        void IPlaybookUIController.AdvancedExport()
        {
            if (!AdvancedFeaturesEnabled) return;
            try
            {
                using (var exportForm = new PlaybookExportForm(_controller))
                {
                    exportForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while opening the Playbook Export.", ex);
            }
        }

        void IPlaybookUIController.MergeFiles()
        {
            try
            {
                _controller.MergeFiles();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while trying to export merge files.", ex);
            }
        }

        void IPlaybookUIController.ExportToExcel()
        {
            try
            {
                _controller.ExportToExcel();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while trying to export to Excel.", ex);
            }
        }

        /// <summary>
        /// Each teardown step has its own swallowing try, so a failure to unsubscribe still lets
        /// the tab be hidden. The outer catch covers a failed settings lookup.
        /// </summary>
        protected void HandleTaskPaneClosed()
        {
            try
            {
                var settings = ServiceRegistry.Get<IPlaybookSettings>();

                // Unsubscribe from settings changes
                try { settings.LibraryChanged -= Default_LibraryChanged; } catch { }

                // Hide ribbon to match behavior when the pane is toggled
                try { _ribbonTab.Visible = false; } catch { }
            }
            catch (Exception ex)
            {
                // Avoid throwing from UI teardown paths
                ServiceRegistry.MessageService.HandleException("Error while handling task pane closed cleanup.", ex);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It copies each template's thumbnail and hands it to the UI
        /// thread through ReportProgress, never touching the gallery itself.
        /// </summary>
        private void LoadImagesWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            // Anything other than a template sequence ends the run at once. The run still
            // completes, which advances the queue.
            if (e.Argument is not IEnumerable<ITemplateItem> templates) return;
            // Duplicate paths are compared ignoring case, so "Folder\One" and "folder\one" yield
            // one report.
            var processedTemplates = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var template in templates)
            {
                if (template is null || string.IsNullOrEmpty(template.FilePath)) continue;
                // Skip if we've already processed this template (prevent duplicates)
                if (processedTemplates.Contains(template.FilePath)) continue;
                // The path is recorded before the cancellation check. After a cancel, the run ends
                // with e.Cancel set and no further reports.
                processedTemplates.Add(template.FilePath);
                // Check if cancellation is pending
                if (_loadImagesWorker!.CancellationPending)
                {
                    // Setting Cancel tells RunWorkerCompleted that the run was cancelled. The
                    // completion handler still clears the loading flag either way.
                    e.Cancel = true;
                    return;
                }

                // create a copy of the image that can be disposed
                System.Drawing.Image? copiedImage = null;
                try
                {
                    var thumbnail = template.Thumbnail;
                    if (thumbnail != null)
                    {
                        // The Bitmap copy is a separate image owned by the receiver of the report,
                        // so the template's own thumbnail is never handed over or disposed here.
                        copiedImage = new System.Drawing.Bitmap(thumbnail);
                    }
                }
                catch
                {
                    // A thumbnail that fails to load or copy is reported with a null image, which
                    // the UI side shows as the "Not Found" placeholder.
                    copiedImage?.Dispose();
                    copiedImage = null;
                }

                // Report progress with the loaded image
                _loadImagesWorker.ReportProgress(0, new ImageProgress
                {
                    Image = copiedImage,
                    Template = template
                });
            }
        }

        /// <summary>
        /// Runs on the thread that started the worker. The report's image is either moved into
        /// _imageList or disposed, so every copy has exactly one owner.
        /// </summary>
        private void LoadImagesWorker_ProgressChanged(object? sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is not ImageProgress progress) return;
            var items = _templateGallery!.Items.Cast<ADXRibbonItem>();
            // Items are matched on FilePath with ordinal, case-sensitive equality, unlike the
            // case-insensitive duplicate check in DoWork.
            var item = items.FirstOrDefault(i =>
            {
                var template = i.Tag2 as ITemplateItem;
                return template != null && template.FilePath == progress.Template.FilePath;
            });

            // A missing item means the gallery was rebuilt for another library after this report
            // was queued.
            if (item != null)
            {
                // update the image in the control
                if (progress.Image != null)
                {
                    try
                    {
                        // The selected template's thumbnail was already added under its path
                        // before the run started, so its second copy is disposed here.
                        if (!_imageList.Images.ContainsKey(progress.Template.FilePath))
                        {
                            // add clone copy to list
                            _imageList.Images.Add(progress.Template.FilePath, progress.Image);
                        }
                        else
                        {
                            // image already exists, dispose copy
                            progress.Image.Dispose();
                        }
                        // reset image list
                        item.ImageList = _imageList;
                        // The index is looked up again after adding, because the position depends
                        // on how many images came before.
                        var imageIndex = _imageList.Images.IndexOfKey(progress.Template.FilePath);
                        // Index 1 is the second entry of whichever list the item points to. In
                        // _loadingImageList that is the "Not Found!" placeholder.
                        item.Image = imageIndex >= 0 ? imageIndex : 1; // Default to index 1 if not found
                    }
                    catch (InvalidOperationException)
                    {
                        // Image collection was modified during enumeration or image is invalid
                        // Just skip this image and continue  
                        progress.Image.Dispose();
                        item.Image = 1;
                    }
                    catch
                    {
                        // Any other error, just use default image
                        progress.Image.Dispose();
                        item.Image = 1;
                    }
                }
                else
                {
                    // No image available, use default
                    item.Image = 1; // Default "Not Found" image
                }
            }
            else
            {
                // Item not found (probably already replaced by newer load), dispose the orphaned image
                progress.Image?.Dispose();
            }
        }

        /// <summary>
        /// Every selection is queued, with no merging. Picking library A and then B while A loads
        /// runs A's load, then B's when A's worker completes.
        /// </summary>
        private void LoadTemplates(JALRITECLibrary library)
        {
            // Enqueue the library and try to start processing if idle
            lock (_loadQueueLock)
            {
                // Only the enqueue is locked. Processing takes the lock again, which is safe
                // because C# lock is reentrant on the same thread.
                _loadTemplatesQueue.Enqueue(library);
            }

            ProcessLoadTemplatesQueue();
        }

        /// <summary>
        /// Starts at most one load: it returns while a load is running or the queue is empty.
        /// Otherwise it dequeues one library and marks the state busy before starting.
        /// </summary>
        private void ProcessLoadTemplatesQueue()
        {
            lock (_loadQueueLock)
            {
                if (_isLoadingTemplates) return;
                if (_loadTemplatesQueue.Count == 0) return;

                var next = _loadTemplatesQueue.Dequeue();
                _isLoadingTemplates = true;
                try
                {
                    // Runs inside the lock. InternalStartLoadTemplates may call back into this
                    // method, and the reentrant lock lets that happen on the same thread.
                    InternalStartLoadTemplates(next);
                }
                catch
                {
                    // If starting the load throws, for example because RunWorkerAsync finds the
                    // worker still busy, the flag is cleared so later selections can load. The
                    // exception is still rethrown.
                    _isLoadingTemplates = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Rebuilds the template gallery for one library and starts the thumbnail worker. It must
        /// end either with a worker run whose completion clears the flag, or by clearing the flag
        /// and advancing the queue itself.
        /// </summary>
        private void InternalStartLoadTemplates(JALRITECLibrary library)
        {
            // Without a template gallery there is nothing to show, so this library is dropped and
            // the next queued one is tried.
            if (_templateGallery is null)
            {
                _isLoadingTemplates = false;
                ProcessLoadTemplatesQueue();
                return;
            }

            // Cancel any existing background worker
            if (_loadImagesWorker != null && _loadImagesWorker.IsBusy)
            {
                // Only a request. DoWork sees it at its next template, and the wait loop below
                // gives the run time to stop.
                _loadImagesWorker.CancelAsync();
            }

            // Clear existing items and their resources
            for (int i = 0; i < _templateGallery!.Items.Count; i++)
            {
                // Template items of type LocalTemplateItem from the previous library are disposed
                // before their gallery items are removed.
                var control = _templateGallery.Items[i];
                if (control.Tag2 is LocalTemplateItem localTemplate)
                {
                    localTemplate.Dispose();
                }
            }

            // Clean up each image individually
            for (int i = 0; i < _loadingImageList.Images.Count; i++)
            {
                // Placeholder images are disposed one by one, then the lists and gallery are
                // cleared. The lists are rebuilt for the new library.
                var image = _loadingImageList.Images[i];
                image.Dispose();
            }

            _imageList.Images.Clear();
            _loadingImageList.Images.Clear();
            _templateGallery!.Items.Clear();

            // Add template list items
            int count = 0;
            // Defaults to 0, so the first template is selected when none matches the saved
            // DefaultTemplate. If several match, the last one wins.
            int selectedIndexItem = 0;

            // Set current template
            var settings = ServiceRegistry.Get<IPlaybookSettings>();
            var currentTemplate = settings.DefaultTemplate;

            // get template item lists from template service
            var tempalteService = ServiceRegistry.Get<ITemplateService>();
            // Materialized once, so the gallery items and the worker's input come from the same
            // sequence.
            var templateItems = tempalteService.GetLibraryTemplateItems(library).ToList();

            foreach (var template in templateItems)
            {
                var item = new ADXRibbonItem
                {
                    Caption = template.Name,
                    ScreenTip = $"Use template {template.Name}",
                    Tag2 = template,
                    // set default image to loading
                    Image = 0,
                    ImageList = _loadingImageList
                };
                // Case-insensitive, so a saved path differing only in case still selects the
                // template.
                if (template.FilePath.Equals(currentTemplate, StringComparison.OrdinalIgnoreCase))
                {
                    selectedIndexItem = count;
                }
                _templateGallery!.Items.Add(item);
                count++;
            }
            // Select the active template if there are any
            if (_templateGallery!.Items.Count > 0 && selectedIndexItem >= 0 &&
                selectedIndexItem < _templateGallery!.Items.Count)
            {
                // Get selected item
                if (_templateGallery!.Items[selectedIndexItem] is ADXRibbonItem selectedItem &&
                    selectedItem.Tag2 is ITemplateItem sourceObj)
                {
                    var image = sourceObj.Thumbnail;
                    if (image != null)
                    {
                        //set image size and initial gallery image
                        var size = ImageHelper.GetResizedSize(image.Size, 128);
                        // The size is based on the selected template's thumbnail and set before
                        // any image is added. All gallery images and placeholders then share the
                        // size the selected thumbnail resizes to at 128.
                        _imageList.ImageSize = size;
                        _imageList.Images.Add(sourceObj.FilePath, image);
                        selectedItem.Image = _imageList.Images.IndexOfKey(sourceObj.FilePath); // Use index of the added image
                        selectedItem.ImageList = _imageList;

                        // set loading image size
                        _loadingImageList.ImageSize = size;
                        // The placeholders are built only in this branch, in order "Loading..."
                        // then "Not Found!", which gives the indexes 0 and 1 the other handlers
                        // rely on.
                        _loadingImageList.Images.Add(ImageHelper.CreateImageWithText("Loading...", size.Width, size.Height));
                        _loadingImageList.Images.Add(ImageHelper.CreateImageWithText("Not Found!", size.Width, size.Height));
                    }
                }
                // Sets the selection and runs SelectedTemplateChanged directly, so the header and
                // saved DefaultTemplate are updated before the thumbnails arrive.
                _templateGallery!.SelectedItemIndex = selectedIndexItem;
                SelectedTemplateChanged(selectedIndexItem);

                // Wait for any cancelled background worker to finish, then start new one
                var retryCount = 0;
                // Polls up to ten times, 500 ms apart, at most about five seconds on the calling
                // thread, asking the old run to cancel each time.
                while (_loadImagesWorker!.IsBusy && retryCount < 10)
                {
                    System.Threading.Thread.Sleep(500);
                    _loadImagesWorker.CancelAsync();
                    retryCount++;
                }

                // Unsubscribe any existing RunWorkerCompleted handler and subscribe a new one
                _loadImagesWorker.RunWorkerCompleted -= LoadImagesWorker_RunWorkerCompleted;
                // Removing the handler before adding it keeps exactly one completion handler,
                // however many loads have run.
                _loadImagesWorker.RunWorkerCompleted += LoadImagesWorker_RunWorkerCompleted;

                // The full list goes to the worker, including the already-shown selected template.
                // Its duplicate image is disposed in ProgressChanged.
                _loadImagesWorker.RunWorkerAsync(templateItems);
            }
            else
            {
                // An empty library leaves the gallery empty with these captions. The previously
                // selected template is not reported to the controller.
                _templateGallery!.Caption = "No templates found";
                _templateGallery!.ScreenTip = "No templates were found in the selected library";
                // No templates were loaded for this library - advance the queue
                _isLoadingTemplates = false;
                // Because no worker run will complete for this library, the flag is cleared here
                // and the next queued library starts right away.
                ProcessLoadTemplatesQueue();
            }
        }

        /// <summary>
        /// Runs after every worker run, whether it was cancelled, failed or finished, and lets the
        /// next queued library load.
        /// </summary>
        private void LoadImagesWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            // Mark as idle and process queued library if any
            _isLoadingTemplates = false;
            ProcessLoadTemplatesQueue();
        }

        /// <summary>
        /// Cancellation and progress reporting are both turned on, since DoWork checks
        /// CancellationPending and sends each thumbnail through ReportProgress.
        /// </summary>
        private BackgroundWorker CreateLoadImagesWorker()
        {
            var worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            worker.DoWork += LoadImagesWorker_DoWork;
            worker.ProgressChanged += LoadImagesWorker_ProgressChanged;
            return worker;
        }

        /// <summary>
        /// Only changes to the "Templates" folder type reload the libraries. Other folder types are
        /// ignored.
        /// </summary>
        void Default_LibraryChanged(object? sender, LibraryChangeEventArgs e)
        {
            if (e.FolderType == "Templates")
            {
                ((IPlaybookUIController)this).LoadLibraries();
            }
        }

        /// <summary>
        /// Detaches every handler before disposing the worker, so a run still ending cannot reach
        /// the disposed image lists through ProgressChanged or RunWorkerCompleted.
        /// </summary>
        public void Dispose()
        {
            // Detach library change handler
            var settings = ServiceRegistry.Get<IPlaybookSettings>();
            settings.LibraryChanged -= Default_LibraryChanged;

            // Clean up background worker
            if (_loadImagesWorker != null && _loadImagesWorker.IsBusy)
            {
                // Only a cancel request: the running DoWork may still be in progress when the
                // worker and image lists are disposed.
                _loadImagesWorker.CancelAsync();
            }

            // Clean up background worker
            if (_loadImagesWorker != null)
            {
                _loadImagesWorker.DoWork -= LoadImagesWorker_DoWork;
                _loadImagesWorker.ProgressChanged -= LoadImagesWorker_ProgressChanged;
                _loadImagesWorker.RunWorkerCompleted -= LoadImagesWorker_RunWorkerCompleted;
                _loadImagesWorker.Dispose();
            }

            // Dispose image lists
            _imageList.Dispose();
            // Disposing the lists releases their images. The gallery items still point at these
            // lists after disposal.
            _loadingImageList.Dispose();
        }

        /// <summary>
        /// Carries one template and its copied thumbnail from the worker to the UI thread. Image is
        /// null when the template had no thumbnail or the copy failed.
        /// </summary>
        private class ImageProgress
        {
            public ITemplateItem Template { get; set; } = null!;
            public System.Drawing.Image? Image { get; set; }
        }
    }
}
