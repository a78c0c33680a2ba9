/*
 * Implements a page for picking plays: a library combo, a folder tree and a file list, with an
 * optional preview pane placed under the list by a vertical splitter. The constructor builds that
 * splitter and adds controls and menu items that depend on the license. It also subscribes to
 * library-change notifications, which reload the folder tree while keeping its view state.
 * ViewActivated fetches the controller, reloads folders, applies the saved sort order and
 * refreshes the UI. Showing and Hiding create and tear down a timer that shows a folder tooltip
 * once the mouse rests on a tree node. The preview height is read from and saved to the shared
 * playbook settings, and a flag separates splitter moves made by code from moves made by the user.
 */
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Extensions;
using DevExpress.Utils.Svg;
using DevExpress.Utils.Text;
using DevExpress.Utils.Text.Internal;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Extensions;
using MileNor.Core.Forms;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Playbook.Core;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Forms;
using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using MileNor.Playbook.Controls;

namespace MileNor.Playbook.Pages
{
    public partial class PlaySelectorPage : MultiViewPage
    {
        /// <summary>
        /// The host view passed to the constructor. It is required, so a null argument throws
        /// before any UI is built.
        /// </summary>
        private readonly MultiViewControl _multiViewControl;
        private IPlaybookController _controller = null;
        /// <summary>
        /// Shared settings from the service registry. The preview visibility, the preview height,
        /// the sort order and the library-change event all come from this one object.
        /// </summary>
        private readonly IPlaybookSettings _settings = ServiceRegistry.Get<IPlaybookSettings>();
        /// <summary>
        /// Maps the sort menu's item index to the string stored in the sort-order setting.
        /// InitializeSettings searches it by value to pick the menu index, so a stored "newToOld"
        /// selects index 2.
        /// </summary>
        private Dictionary<int, string> _sortOrders = new Dictionary<int, string>()
        {
            {0, "nameAsc" },
            {1, "nameDesc" },
            {2, "newToOld" },
            {3, "oldToNew" },
        };

        private int _folderLoadGeneration;
        private bool _suppressFolderReload;
        private bool _folderWaitShown;
        private System.Windows.Forms.Timer _loadWaitTimer;
        /// <summary>
        /// Pending view state to restore. Any mouse-down or key-down in the folder tree sets it
        /// back to null.
        /// </summary>
        private LibraryViewState _restoreState;
        private string _searchFilter = null;
        private bool _loadingLibraries;
        /// <summary>
        /// Hover polling for the folder tree. The timer restarts on every mouse move, _tlLastMouse
        /// holds the last position, and _tlCurrentHoverObject records which node's hint is showing
        /// so the same hint is not shown again.
        /// </summary>
        private System.Windows.Forms.Timer _tlHoverTimer;
        private Point _tlLastMouse;
        private object _tlCurrentHoverObject;
        /// <summary>
        /// Starts at the system mouse hover time. The timer built in Showing never uses less than
        /// 100 ms.
        /// </summary>
        private int _tlHoverDelayMs = SystemInformation.MouseHoverTime;

        // Integration filtering
        private ExtensionTypes? _singleIntegration = null;

        // Cache manager
        private ToolTipCacheManager _toolTipCacheManager = new ToolTipCacheManager();

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Null when the combo has no selection or the selected entry is not a JALRITECLibrary.
        /// </summary>
        private JALRITECLibrary SelectedLibraryFolder => cmbLibraries.SelectedItem as JALRITECLibrary;

        /// <summary>
        /// Null when no tree node is focused or the focused node's Tag is not a folder, for example
        /// when it holds a library.
        /// </summary>
        private ILibraryFolder SelectedFolder => tlFolders.FocusedNode?.Tag as ILibraryFolder;
        private ILibraryItem SelectedItem => lbItems.SelectedValue as ILibraryItem;
        private IEnumerable<ILibraryItem> SelectedItems => lbItems.SelectedItems.Cast<ILibraryItem>();
        /// <summary>
        /// Copies the list box's data source and removes the copy's element at index 0, so the
        /// result leaves out that first entry without changing the control's own list. A source of
        /// four entries yields the last three.
        /// </summary>
        private IEnumerable<ILibraryItem> AllItems
        {
            get
            {
                var itemDataSource = lbItems.DataSource as List<ILibraryItem>;

                itemDataSource = itemDataSource.Select(x => x).ToList();
                itemDataSource.RemoveAt(0);

                return itemDataSource;
            }
        }

        private const int PreviewMinHeight = 80;   // smallest the preview pane can be
        private const int PreviewMinListHeight = 72; // minimum file list height
        private PlayPreviewPanel _previewPanel;
        private SplitContainerControl _previewSplit;
        private bool _fittingPreviewPanel;
        /// <summary>
        /// Footer tooltip built in the constructor; its HTML text links to the "Play Libraries"
        /// help topic.
        /// </summary>
        private readonly ToolTipItem toolTipPlayLibraryFooter;
        private readonly SvgImage books;
        private TableLayoutPanel tableLayoutPanel;
        private PanelControl panelControl;
        private PageHeader pageHeader;
        private PanelControl panelControlMain;
        private PanelControl panelControlFolderSelector;
        private ComboBoxEdit cmbLibraries;
        private SplitContainerControl splitContainerControl;
        private TreeList tlFolders;
        private PanelControl panelControlFolders;
        private PanelControl panelControlItems;
        private PanelControl panelControlSearch;
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private PanelControl panelControlFiles;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit riSearch;

        private DevExpress.XtraBars.Bar searchBar;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlFileAction;
        private DevExpress.XtraBars.Bar barFileActions;
        private DevExpress.XtraBars.BarButtonItem bbtnAdd;
        private DevExpress.XtraBars.BarButtonItem bbtnBlank;
        private DevExpress.XtraBars.BarButtonItem bbtnUpdate;
        private DevExpress.XtraBars.BarButtonItem bbtnInsert;
        private DevExpress.XtraBars.BarEditItem barEditItemDeleteType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDeleteType;
        private DevExpress.XtraBars.BarSubItem barSubItemClearOptions;
        private BarButtonItem barButtonItemEditPlay;
        private BarButtonItem barButtonItemSaveAs;
        private BarButtonItem barButtonItemLeave;
        private BarButtonItem barButtonItemSlideUpPage;
        private BarButtonItem barButtonItemSlideUpBook;
        private BarButtonItem barButtonItemClear;
        private PopupMenu popupMenuClearSlideItems;
        private BarButtonItem barButtonItemSettings;
        private BarButtonItem barButtonItemManagePlayLibraries;
        private BarButtonItem barButtonItemManageTemplateLibraries;
        private BarButtonItem barButtonItemInstallPackages;
        private BarButtonItem barButtonItemSubmitTicket;
        private BarButtonItem barButtonItemHelpCenter;
        private BarButtonItem barButtonItemDeactivate;
        private PopupMenu popupMenuSettings;
        private TreeListColumn coltreeListColumnFileName;
        private ImageListBoxControl lbItems;
        private SvgImageCollection svgImageCollection;
        private DevExpress.Utils.ToolTipController toolTipController;
        private BarButtonItem barButtonItemViewInFolder;
        private BarButtonItem barButtonItemRename;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.PopupMenu popupMenuItems;
        private BarButtonItem barButtonItemOpenFolder;
        private BarButtonItem barButtonItemMakeLibrary;
        private PopupMenu popupMenuFolders;
        private BarListItem barListItemSortBy;
        private BarButtonItem barButtonItemEditAndAdd;
        private BarButtonItem barButtonItemCopyAndAdd;
        private PopupMenu popupMenuEditAndAdd;
        private PopupMenu popupMenuCopyAndAdd;
        private FlowLayoutPanel flowLayoutPanelActionMenu;
        private DropDownButton ddbtnSettings;
        private DropDownButton ddbtnLibraries;
        private DropDownButton ddbtnSupport;
        private PopupMenu popupMenuLibraries;
        private PopupMenu popupMenuSupport;
        private SvgImageCollection svgImageCollectionState;
        private DropDownButton ddnbtnEditTemplate;
        private DropDownButton ddbtnAdvanced;
        private ImageList imageList;
        private DropDownButton ddnbtnIntegrations;
        private BarButtonItem barButtonItemIntegrationHudl;
        private PopupMenu popupMenuIntegrations;
        private BarButtonItem barButtonItemIntegrationCatapult;
        private BarButtonItem barButtonItemIntegrationQwikCut;
        private BarButtonItem barButtonItemIntegrationHudlIq;
        private BarButtonItem barButtonItemIntegrationLearnToWin;
        private DropDownButton ddnbtnIntegration;
        private BarButtonItem barButtonItemIntegrationLANTATRA;
        private BarButtonItem barButtonItemIntegrationGoArmyEdge;
        private DropDownButton ddnbtnExportPartner;
        private BarButtonItem barButtonItemGAESwapLineEnds;
        private BarButtonItem barButtonItemGAEShowHideLineEnds;
        private BarButtonItem barButtonItemGAEExport;
        private BarButtonItem barButtonItemGAEImport;
        private PopupMenu popupMenuGAE;
        private BarButtonItem barButtonItemLANTATRAImport;
        private BarButtonItem barButtonItemLANTATRADataFileSettings;
        private PopupMenu popupMenuLANTATRA;
        private BarButtonItem barButtonItemIntegrationGoRout;
        private DevExpress.XtraEditors.ButtonEdit txtSearch;
        private LabelControl labelControl1;
        private BarButtonItem barButtonItemClipboard;
        private DevExpress.XtraBars.PopupMenu popupMenuClipboard;
        private BarButtonItem barButtonItemClipboardUpdate;
        private BarButtonItem barButtonItemDownloadBackgrounds;
        private BarButtonItem barButtonItemInstallLANTATRAImportConfigurations;
        private BarButtonItem barButtonItemLicenseDetails;
        private DropDownButton ddnbtnMessage;
        private BarButtonItem barButtonItemNewVersionAvailable;
        private BarButtonItem barButtonItemLicenseExpiringSoon;
        private PopupMenu popupMenuMessage;
        private BarButtonItem barButtonItemRefresh;
        private BarButtonItem barButtonItemPackages;
        private BarButtonItem barButtonItemAddAll;
        private PopupMenu popupMenuAdd;
        private BarButtonItem barButtonItemAddToAdvance;
        private BarButtonItem barButtonItemPlayLibrarySettings;
        private BarButtonItem barButtonItemIntegrationCatapultCutupGenerator;
        private BarButtonItem barButtonItemIntegrationQwikCutCutupGenerator;
        private BarButtonItem barButtonItemIntegrationHudlCutupGenerator;
        private BarButtonItem barButtonItemIntegrationQwikCutMenu;
        private PopupMenu popupMenuQwikCut;
        private BarButtonItem barButtonItemIntegrationQwikCutPlayLists;
        private BarButtonItem barButtonItemIntegrationHudlMenu;
        private PopupMenu popupMenuHudl;
        private BarButtonItem barButtonItemIntegrationHudlPlayLists;
        private BarButtonItem barButtonItemIntegrationCatapultMenu;
        private PopupMenu popupMenuCatapult;
        private BarButtonItem barButtonItemIntegrationCatapultPlayLists;
        private BarButtonItem barButtonItemInstallCutupDefinitions;
        private BarButtonItem barButtonItemPlaybookDiagnostics;
        private BarButtonItem barButtonItemBackupSettings;
        private BarButtonItem barButtonItemRestoreSettings;
        private BarButtonItem barButtonItemReleaseNotes;

        public PlaySelectorPage(MultiViewControl multiViewControl)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            // The controls created here must exist before InitializePreviewPanel moves lbItems
            // into the splitter.
            InitializeComponent();
            InitializePreviewPanel();
            pageHeader.Readonly = false;
            var playLibrariesTopic = ServiceRegistry.HelpService.GetHelpTopicUrl("Play Libraries");
            toolTipPlayLibraryFooter = new ToolTipItem
            {
                Appearance =
                {
                    TextOptions = {WordWrap = WordWrap.NoWrap},
                    FontStyleDelta = FontStyle.Bold,
                },
                Text = @"<a href='" + playLibrariesTopic + @"'><color=black>Learn more</color></a>",
                AllowHtmlText = DefaultBoolean.True
            };
            // The SVG is parsed from an embedded resource byte array, and the stream is disposed
            // once parsing is done.
            using (var ms = new MemoryStream(Resources.books_50))
            {
                this.books = SvgImage.FromStream(ms);
            }

            // Drag-and-drop is attached only when the license includes this extension. With
            // AllowDrop off, the file list can start drags and show a drag preview but does not
            // accept drops.
            if (ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.PlayLibraryDragDrop))
            {
                var behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(components);
                behaviorManager.Attach<DevExpress.Utils.DragDrop.DragDropBehavior>(lbItems, behavior =>
                {
                    behavior.Properties.AllowDrop = false;
                    behavior.Properties.PreviewVisible = true;
                }, new object[0]);
            }

            // With the AI extension licensed, a 30×30 button goes 34 px left of ddbtnAdvanced (its
            // 30 px width plus a 4 px gap) in the same parent. The library combo is then narrowed
            // to end 6 px before the button. For example, ddbtnAdvanced at X=500 and the combo at
            // X=10 put the button at X=466 and make the combo 466 - 10 - 6 = 450 wide.
            if (ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.AI))
            {
                var ddbtnAI = new DropDownButton
                {
                    Anchor = AnchorStyles.Top | AnchorStyles.Right,
                    DropDownArrowStyle = DropDownArrowStyle.Show
                };
                using (var ms = new MemoryStream(Resources.ai))
                {
                    ddbtnAI.ImageOptions.SvgImage = SvgImage.FromStream(ms);
                }

                ddbtnAI.ImageOptions.SvgImageSize = new Size(22, 22);
                ddbtnAI.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
                ddbtnAI.Location = new Point(ddbtnAdvanced.Location.X - 34, ddbtnAdvanced.Location.Y);
                ddbtnAI.Size = new Size(30, 30);
                ddbtnAI.TabIndex = 11;
                ddbtnAI.ToolTip = "Open AI Play Search";
                ddbtnAI.Click += ddbtnAI_Click;
                ddbtnAdvanced.Parent.Controls.Add(ddbtnAI);
                cmbLibraries.Width = ddbtnAI.Location.X - cmbLibraries.Location.X - 6;
            }

            // Both helpers catch and report their own errors, so a failing license check does not
            // stop construction.
            TryAddApiEnvironmentsMenuItem();
            TryAddSettingsArchiveMenuItems();

            // The handler is removed on dispose so the settings object keeps no reference to a
            // disposed page. Default_LibraryChanged also checks IsDisposed.
            _settings.LibraryChanged += Default_LibraryChanged;
            this.Disposed += (s, e) => _settings.LibraryChanged -= Default_LibraryChanged;
            // Any user interaction with the tree drops the pending view state restore.
            tlFolders.MouseDown += (s, e) => _restoreState = null;
            tlFolders.KeyDown += (s, e) => _restoreState = null;
        }

        /// <summary>
        /// Builds the preview panel and re-parents the file list into a vertical splitter so
        /// the preview can be shown below the list. The splitter takes the list's former
        /// position in the panel's control order.
        /// </summary>
        private void InitializePreviewPanel()
        {
            _previewPanel = new PlayPreviewPanel { Dock = DockStyle.Fill };
            _previewSplit = new SplitContainerControl
            {
                Dock = DockStyle.Fill,
                Horizontal = false,
                // The preview panel keeps its height when the splitter is resized.
                FixedPanel = SplitFixedPanel.Panel2,
                PanelVisibility = SplitPanelVisibility.Panel1, // collapsed until the preview is turned on
                ShowSplitGlyph = DefaultBoolean.True,
                SplitterPosition = Math.Max(PreviewMinHeight, _settings.PreviewPanelHeight),
            };
            // These minimums keep the list at 72 px or more and the preview at 80 px or more while
            // the user drags the splitter.
            _previewSplit.Panel1.MinSize = PreviewMinListHeight;
            _previewSplit.Panel2.MinSize = PreviewMinHeight;

            // Layout is suspended while the controls move, so panelControlFiles lays out once with
            // the splitter in place rather than after each change.
            panelControlFiles.SuspendLayout();
            // The index is read before lbItems moves, because adding it to Panel1 removes it from
            // panelControlFiles' collection.
            var listIndex = panelControlFiles.Controls.GetChildIndex(lbItems);
            _previewSplit.Panel1.Controls.Add(lbItems);
            _previewSplit.Panel2.Controls.Add(_previewPanel);
            // Keep the list's docking order so the splitter fills the area below the search row.
            panelControlFiles.Controls.Add(_previewSplit);
            panelControlFiles.Controls.SetChildIndex(_previewSplit, listIndex);
            panelControlFiles.ResumeLayout();

            // SizeChanged re-fits the preview so a shrinking page clamps it. The clamped value is
            // not saved, because FitPreviewPanel sets _fittingPreviewPanel around its change.
            _previewSplit.SplitterMoved += PreviewSplit_SplitterMoved;
            _previewSplit.SizeChanged += (s, e) => FitPreviewPanel();

            // Also called from Showing, so a changed setting takes effect the next time the page
            // is shown.
            ApplyPreviewPanelSetting();
        }

        /// <summary>
        /// Applies the Playbook → Play Library Settings "Preview panel" option.
        /// </summary>
        private void ApplyPreviewPanelSetting()
        {
            var show = _settings.ShowPreviewPanel;

            // When the preview is off, only Panel1 (the list) is visible. When it is on, the
            // height is fitted before the current selection is loaded into the preview.
            _previewSplit.PanelVisibility = show ? SplitPanelVisibility.Both : SplitPanelVisibility.Panel1;

            if (show)
            {
                FitPreviewPanel();
                _previewPanel.ShowItem(SelectedItem);
            }
            else
            {
                // Clearing empties the preview so it holds nothing while hidden.
                _previewPanel.Clear();
            }

            toolTipController?.HideHint();
        }

        /// <summary>
        /// Feeds the preview panel the current selection. No layout work happens here, so the
        /// list keeps its size and scroll position while play after play is selected.
        /// </summary>
        private void UpdatePreviewPanel()
        {
            // Returns early when the panel is not built yet or the preview is off, so a hidden
            // preview is never loaded.
            if (_previewPanel is null || !_settings.ShowPreviewPanel) return;

            _previewPanel.ShowItem(SelectedItem);
        }

        /// <summary>
        /// Keeps the splitter at the saved preview height, limited so the file list keeps its
        /// minimum height and the preview never drops below its own minimum.
        /// </summary>
        private void FitPreviewPanel()
        {
            if (!_settings.ShowPreviewPanel) return;

            // maxFit is the space left after the splitter bar and the list's minimum height. With
            // a 400 px splitter and a 6 px bar, maxFit is 400 - 6 - 72 = 322, so a saved height of
            // 500 becomes 322 while 200 stays 200. At 100 px, maxFit is 22 and the 80 px floor
            // wins, which leaves the list under its minimum.
            var maxFit = _previewSplit.Height - _previewSplit.SplitterBounds.Height - PreviewMinListHeight;
            var fit = Math.Max(PreviewMinHeight, Math.Min(_settings.PreviewPanelHeight, maxFit));
            // Setting the same position again is skipped, so an unchanged size does no further
            // work.
            if (_previewSplit.SplitterPosition == fit) return;

            // The flag tells PreviewSplit_SplitterMoved to ignore this move, so a height clamped
            // by a small window does not overwrite the saved preference. The finally block clears
            // it even if the assignment throws.
            _fittingPreviewPanel = true;
            try
            {
                _previewSplit.SplitterPosition = fit;
            }
            finally
            {
                _fittingPreviewPanel = false;
            }
        }

        private void PreviewSplit_SplitterMoved(object sender, EventArgs e)
        {
            // Only moves made by the user while the preview is visible are stored. Each one writes
            // the new height to settings and saves at once.
            if (_fittingPreviewPanel || !_settings.ShowPreviewPanel) return;

            _settings.PreviewPanelHeight = _previewSplit.SplitterPosition;
            _settings.Save();
        }

        private void Default_LibraryChanged(object sender, LibraryChangeEventArgs e)
        {
            // Only changes whose FolderType is "Library" reload the tree. Other folder types and
            // events after disposal are ignored, and reload errors are reported rather than
            // escaping the event.
            if (e.FolderType != "Library" || IsDisposed) return;

            try
            {
                ReloadLibraryFoldersKeepingState();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred refreshing the play libraries.", ex);
            }
        }
        private void TryAddApiEnvironmentsMenuItem()
        {
            try
            {
                var licSvc = ServiceRegistry.LicensingService;
                // A null licensing service counts as not a beta tester, because `?.` then yields
                // null, which is not true. Only beta testers get the "API Environments…" item in
                // the support menu.
                if (licSvc?.IsBetaTester != true)
                {
                    return;
                }

                var item = new DevExpress.XtraBars.BarButtonItem(barManager, "API Environments…")
                {
                    Name = "barButtonItemApiEnvironments"
                };
                item.ItemClick += (s, e) =>
                {
                    try
                    {
                        // The dialog is modal to this page and is disposed when it closes. Errors
                        // from opening it are reported inside the click handler, apart from the
                        // outer catch, which covers only building the item.
                        using (var dlg = new MileNor.Playbook.Forms.EnvironmentSelectorForm())
                        {
                            dlg.ShowDialog(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("Unable to open API Environments dialog.", ex);
                    }
                };
                popupMenuSupport.AddItem(item);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Unable to add API Environments menu item.", ex);
            }
        }

        private void TryAddSettingsArchiveMenuItems()
        {
            try
            {
                var licSvc = ServiceRegistry.LicensingService;
                // With SettingsArchive licensed, both backup and restore items become always
                // visible. Without it, they keep whatever visibility they already had.
                if (licSvc?.HasExtension(MileNor.Core.Enums.ExtensionTypes.SettingsArchive) != true)
                {
                    return;
                }

                barButtonItemBackupSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButtonItemRestoreSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Unable to show Backup/Restore Settings menu items.", ex);
            }
        }

        private void barButtonItemBackupSettings_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Export errors go to the message service instead of escaping the click handler.
                // The restore handler below works the same way with the import form.
                SettingsArchiveExportForm.TryExport(this);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Unable to back up settings.", ex, null, false);
            }
        }

        private void barButtonItemRestoreSettings_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                SettingsArchiveImportForm.TryImport(this);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Unable to restore settings.", ex, null, false);
            }
        }

        public override void ViewActivated()
        {
            // The wait cursor is reset in finally even if a later step throws.
            Cursor = Cursors.WaitCursor;

            try
            {
                // The controller is fetched from the registry again on each activation.
                _controller = ServiceRegistry.Get<IPlaybookController>();

                // Folders are reloaded first with their view state kept. The saved sort order and
                // the UI refresh follow.
                ReloadLibraryFoldersKeepingState();

                InitializeSettings();
                UpdateUI();

                var controller = ServiceRegistry.Get<IPlaybookUIController>();
                // The UI controller is optional. When it is registered, its libraries load after
                // this page's own refresh.
                if (controller != null)
                {
                    controller.LoadLibraries();

                    controller.UpdateUI();
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        public override void Showing()
        {
            var uiController = ServiceRegistry.Get<IPlaybookUIController>();
            if (uiController != null)
            {
                uiController.ActivateRibbon();
            }

            // Re-applied on every show, so a preview setting changed while the page was hidden
            // takes effect now.
            ApplyPreviewPanelSetting();

            // Set up tooltip hover polling for TreeList
            if (_tlHoverTimer == null)
            {
                _tlHoverTimer = new System.Windows.Forms.Timer { Interval = Math.Max(100, _tlHoverDelayMs) };
                _tlHoverTimer.Tick += TlHoverTimer_Tick;
            }
            if (_loadWaitTimer == null)
            {
                _loadWaitTimer = new System.Windows.Forms.Timer { Interval = 250 };
                _loadWaitTimer.Tick += LoadWaitTimer_Tick;
            }
            // Removing each handler before adding it keeps a single subscription when Showing runs
            // more than once without Hiding in between.
            tlFolders.MouseMove -= TlFolders_MouseMove;
            tlFolders.MouseMove += TlFolders_MouseMove;
            tlFolders.MouseLeave -= TlFolders_MouseLeave;
            tlFolders.MouseLeave += TlFolders_MouseLeave;
        }

        /// <summary>
        /// Every move restarts the timer, so a tick fires only after the mouse has stayed still for
        /// the full interval.
        /// </summary>
        private void TlFolders_MouseMove(object sender, MouseEventArgs e)
        {
            _tlLastMouse = e.Location;
            _tlHoverTimer.Stop();
            _tlHoverTimer.Start();
        }

        private void TlFolders_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the tree forgets the hovered node, so re-entering the same node shows its
            // hint again.
            _tlHoverTimer.Stop();
            _tlCurrentHoverObject = null;
            toolTipController?.HideHint();
        }

        public override void Hiding()
        {
            base.Hiding();
            _tlHoverTimer?.Stop();
            _tlCurrentHoverObject = null;
            toolTipController?.HideHint();
            // The mouse handlers are unhooked before the timer is disposed and set to null, so no
            // MouseMove reaches the missing timer.
            tlFolders.MouseMove -= TlFolders_MouseMove;
            tlFolders.MouseLeave -= TlFolders_MouseLeave;

            if (_tlHoverTimer != null)
            {
                _tlHoverTimer.Tick -= TlHoverTimer_Tick;
                _tlHoverTimer.Dispose();
                _tlHoverTimer = null;
            }
        }

        private void TlHoverTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first means each pause of the mouse triggers one check rather than
                // repeated ones.
                _tlHoverTimer.Stop();
                if (toolTipController == null || tlFolders.IsDisposed || !tlFolders.Visible) return;

                // Get node under mouse
                var hi = tlFolders.GetNodeAt(_tlLastMouse);
                if (hi != null)
                {
                    var folder = hi.Tag as ILibraryFolder;
                    if (folder != null)
                    {
                        // Only show/update when hovering a different folder than last
                        if (!Equals(_tlCurrentHoverObject, folder))
                        {
                            _tlCurrentHoverObject = folder;
                            var ti = new DevExpress.Utils.ToolTipControlInfo(folder, folder.FullName);
                            toolTipController.ShowHint(ti);
                        }
                        return;
                    }

                    var library = hi.Tag as JALRITECLibrary;
                    if (library != null)
                    {
                        if (!Equals(_tlCurrentHoverObject, library))
                        {
                            _tlCurrentHoverObject = library;
                            var ti = new DevExpress.Utils.ToolTipControlInfo(library, library.Path);
                            toolTipController.ShowHint(ti);
                        }
                        return;
                    }
                }

                // Not over a folder node
                _tlCurrentHoverObject = null;
                toolTipController.HideHint();
            }
            catch
            {
                // Ignore tooltip errors
            }
        }

        private void InitializeSettings()
        {
            // FirstOrDefault returns a default pair whose key is 0 when no value matches, so an
            // unknown or missing setting selects index 0, "nameAsc".
            barListItemSortBy.ItemIndex = _sortOrders.FirstOrDefault(x => x.Value == _settings.LocalFilesSortOrder).Key;
        }
    }
}
