/*
 * Shows two sets of libraries from the play editor controller, shapes and drawings, as a library
 * list and an item list. The user filters items by search text, picks line and shape styling and
 * adds the selected item to the page through the controller. A second, header-less tab runs the
 * wizard over the controller's current wizard library. Every styling choice lives in
 * Settings.Default.PlayEditorSettings and is saved at once; UpdateUI copies those values back onto
 * the menu checks and button states. OnLoad must run before anything else, because it fetches the
 * controller and creates the settings object that almost every handler dereferences.
 */
using AddinExpress.MSO;
using AddinExpress.PP;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.PlayEditing;
using MileNor.Forms;
using MileNor.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.TaskPanels
{
    /// <summary>
    /// Task pane behind the play editor. Through IPanel, Showing attaches to the controller's load
    /// events and starts loading; Hiding detaches. The private fields mostly hold designer
    /// controls; the first few hold the controller, the active library kind, the host type and the
    /// two search assistants.
    /// </summary>
    public class ShapesPanel : ADXPowerPointTaskPane, IPanel
    {
        /// <summary>
        /// Chooses which library set the editor tab shows. Only the Shapes and Drawings toolbar
        /// buttons change it.
        /// </summary>
        private enum ShapesLibraryType { Shapes, Drawings };

        /// <summary>
        /// Libraries of the active kind. Search-all mode reads it both to gather items and to size
        /// the image lists.
        /// </summary>
        private IEnumerable<IPlayEditorLibrary> CurrentLibraries
        {
            get
            {
                if (_selectedLibraryButton == ShapesLibraryType.Shapes)
                {
                    return _playEditorController.ShapeLibraries;
                }
                else
                {
                    return _playEditorController.DrawingLibraries;
                }
            }
        }

        /// <summary>
        /// Library behind the selected row of lvLibraries, taken from the row's Tag. The designer
        /// sets MultiSelect to false, so at most one row is selected. Returns null when no row is
        /// selected or the Tag is not a library.
        /// </summary>
        private IPlayEditorLibrary SelectedLibrary
        {
            get
            {
                if (lvLibraries.SelectedItems.Count > 0)
                {
                    return (lvLibraries.SelectedItems[0].Tag as IPlayEditorLibrary);
                }

                return null;
            }
        }

        /// <summary>
        /// Item behind the selected row of lvItemsToAdd, or null when nothing is selected. The add
        /// buttons and the item context menu depend on it.
        /// </summary>
        private IPlayEditorItem SelectedItem
        {
            get
            {
                if (lvItemsToAdd.SelectedItems.Count > 0)
                {
                    return (lvItemsToAdd.SelectedItems[0].Tag as IPlayEditorItem);
                }

                return null;
            }
        }

        /// <summary>
        /// Item selected in the wizard list, or null. AddWizardItem forwards it even when it is
        /// null.
        /// </summary>
        private IPlayEditorItem SelectedWizardItem
        {
            get
            {
                if (lvWizard.SelectedItems.Count > 0)
                {
                    return lvWizard.SelectedItems[0].Tag as IPlayEditorItem;
                }

                return null;
            }
        }

        /// <summary>
        /// Assigned in OnLoad. Until then every member that dereferences it would throw, so OnLoad
        /// has to come before Showing and before any click.
        /// </summary>
        private IPlayEditorController _playEditorController = null;

        /// <summary>
        /// Starts as Shapes, which matches the designer having the Shapes button checked.
        /// </summary>
        private ShapesLibraryType _selectedLibraryButton = ShapesLibraryType.Shapes;
        /// <summary>
        /// Read in OnCreateControl and again in OnLoad. The settings-collection properties use it
        /// to choose between PowerPoint and Visio collections.
        /// </summary>
        private ADXOfficeHostApp _hostType = default(ADXOfficeHostApp);
        /// <summary>
        /// Container for the designer components. Dispose releases it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Assistant for the editor search box. TextChanged notifies it, and its Idled event runs
        /// Assistant_Idled, where the filtering actually happens.
        /// </summary>
        private readonly TypeAssistant _assistant;
        /// <summary>
        /// Same role for the wizard search box. It triggers AssistantWizard_Idled.
        /// </summary>
        private readonly TypeAssistant _assistantWizard;
        private PictureBox pictureBoxHeader;
        private Label label4;
        private Label label1;
        private ToolStrip toolStripMain;
        private Panel panelHeader;
        private ToolStripButton toolStripButtonShapes;
        private ToolStripButton toolStripButtonDrawings;
        private ToolStripButton toolStripButtonSettings;
        private SplitContainer splitContainer;
        private Panel panelFooter;
        private ListView lvItemsToAdd;
        private ListView lvLibraries;
        private ColumnHeader columnHeader;
        private ImageList imageListLarge;
        private ColorDialog colorDialog;
        private ToolStrip toolStripStyle;
        private ToolStripDropDownButton toolStripDDBLineStyle;
        private ToolStripMenuItem lineColorToolStripMenuItem;
        private ToolStripMenuItem defaultLineColorToolStripMenuItem;
        private ToolStripMenuItem matchLineColorToolStripMenuItem;
        private ToolStripMenuItem chooseLineColorToolStripMenuItem;
        private ToolStripMenuItem lineDashTypeToolStripMenuItem;
        private ToolStripMenuItem defaultDashTypeToolStripMenuItem;
        private ToolStripMenuItem solidDashTypeToolStripMenuItem;
        private ToolStripMenuItem squareDotDashTypeToolStripMenuItem;
        private ToolStripMenuItem roundDotDashTypeToolStripMenuItem;
        private ToolStripMenuItem dashDashTypeToolStripMenuItem1;
        private ToolStripMenuItem lineEndToolStripMenuItem;
        private ToolStripMenuItem defaultLineEndToolStripMenuItem;
        private ToolStripMenuItem noneLineEndToolStripMenuItem;
        private ToolStripMenuItem arrowLineEndToolStripMenuItem;
        private ToolStripMenuItem openArrowLineEndToolStripMenuItem;
        private ToolStripMenuItem stealthArrowLineEndToolStripMenuItem;
        private ToolStripMenuItem ovalLineEndToolStripMenuItem;
        private ToolStripMenuItem diamondLineEndToolStripMenuItem;
        private ToolStripMenuItem lineEndSizeToolStripMenuItem;
        private ToolStripMenuItem defaultEndSizeToolStripMenuItem;
        private ToolStripMenuItem size1EndSizeStripMenuItem;
        private ToolStripMenuItem size2EndSizeStripMenuItem;
        private ToolStripMenuItem size3EndSizeStripMenuItem;
        private ToolStripMenuItem size4EndSizeStripMenuItem;
        private ToolStripMenuItem size5EndSizeStripMenuItem;
        private ToolStripMenuItem size6EndSizeStripMenuItem;
        private ToolStripMenuItem size7EndSizeStripMenuItem;
        private ToolStripMenuItem size8EndSizeStripMenuItem;
        private ToolStripMenuItem size9EndSizeStripMenuItem;
        private ToolStripButton toolStripButtonFlipH;
        private ToolStripButton toolStripButtonFlipV;
        private ImageList imageListMedium;
        private ContextMenuStrip contextMenuStripItemsToAdd;
        private ToolStripMenuItem layoutToolStripMenuItem;
        private ToolStripMenuItem detailsToolStripMenuItem;
        private ToolStripMenuItem mediumIconsToolStripMenuItem;
        private ToolStripMenuItem largeIconsToolStripMenuItem;
        private ColumnHeader columnHeaderToAdd;
        private ImageList imageListSmall;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem thicknessToolStripMenuItem;
        private ToolStripMenuItem defaultLineThicknessToolStripMenuItem;
        private ToolStripMenuItem enterValueLineThicknessToolStripMenuItem;
        private Panel panelSearch;
        private Label label5;
        private Button btnClearSearch;
        private TextBox txtSearch;
        private ContextMenuStrip contextMenuStripLibraries;
        private ToolStripMenuItem reloadLibraryToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem sendLineToBackToolStripMenuItem;
        private ToolStripMenuItem groupLineToolStripMenuItem;
        private ToolStripDropDownButton toolStripDDBShapeStyle;
        private ToolStripMenuItem groupShapeWithSelectedShapeToolStripMenuItem;
        private ToolStripMenuItem editLibraryToolStripMenuItem;
        private ToolStripDropDownButton toolStripDDBWizard;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStrip toolStripAddButtons;
        private ToolStripButton toolStripButtonAdd;
        private ToolStripButton toolStripButtonAddHorizontal;
        private ToolStripButton toolStripButtonAddVertical;
        private ToolStripButton toolStripButtonAddBoth;
        private TabControl tabControl;
        private TabPage tabPageEditor;
        private TabPage tabPageWizard;
        private ToolStrip toolStripNavigation;
        private ToolStripButton toolStripButtonPrevious;
        private ToolStripButton toolStripButtonNext;
        private ListView lvWizard;
        private ColumnHeader columnHeader1;
        private Panel panelSearchWizard;
        private Label label2;
        private Button btnSearchWizard;
        private TextBox txtSearchWizard;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabelConfig;
        private ToolStripLabel toolStripLabelLibrary;
        private ImageList imageListLargeWizard;
        private ImageList imageListMediumWizard;
        private ImageList imageListSmallWizard;
        private ToolStripButton toolStripButtonDone;
        private ToolStrip toolStripWizardAdd;
        private ToolStripButton toolStripButtonWizardAddBoth;
        private ToolStripButton toolStripButtonWizardAddVertical;
        private ToolStripButton toolStripButtonWizardAddHorizontal;
        private ToolStripButton toolStripButtonWizardAdd;
        private ToolStripSeparator toolStripSeparator5;
        private CheckBox checkBoxSearchAll;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem settingsItemToolStripMenuItem;
        private ToolStripDropDownButton toolStripDropDownButtonGoto;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton toolStripButtonClear;
        private ToolStripSeparator toolStripSeparator7;

        /// <summary>
        /// Builds the designer controls, hides the tab strip, wires the two search assistants and
        /// sizes the single list columns. InitializeComponent must run first, because every step
        /// below touches controls it creates.
        /// </summary>
        public ShapesPanel()
        {
            InitializeComponent();

            // With empty captions and the item size shrunk below, no tab header is visible. Code
            // switches pages only through tabControl.SelectedIndex: 0 is the editor and 1 is the
            // wizard.
            tabPageEditor.Text = "";
            tabPageWizard.Text = "";

            // Gives the header strip's height back to the page area. For example, with a 20-pixel
            // header the 423-pixel-high control at y 57 becomes 403 high at y 77. ItemSize is then
            // set to 0 by 1, so the header takes almost no room.
            tabControl.Size = new Size(tabControl.Width, tabControl.Height - tabControl.ItemSize.Height);
            tabControl.Location = new Point(tabControl.Location.X, tabControl.Location.Y + tabControl.ItemSize.Height);
            tabControl.ItemSize = new Size(0, 1);

            _assistant = new TypeAssistant(600);
            _assistant.Idled += Assistant_Idled;

            _assistantWizard = new TypeAssistant(600);
            _assistantWizard.Idled += AssistantWizard_Idled;

            // Keeps each single column a few pixels narrower than its list. The SizeChanged
            // handlers repeat this whenever a list is resized.
            lvItemsToAdd.Columns[0].Width = lvItemsToAdd.Width - 8;
            lvLibraries.Columns[0].Width = lvLibraries.Width - 8;
        }

        private void Assistant_Idled(object sender, System.EventArgs e)
        {
            // Invoke runs the filtering on the thread that owns the controls, so the list views
            // and image lists are only touched there, whatever thread raised Idled.
            Invoke(new MethodInvoker(() =>
            {
                lvItemsToAdd.Items.Clear();

                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Splits the text on single spaces. A doubled space yields empty tokens, and
                    // the whitespace check below skips them.
                    var strings = txtSearch.Text.Split(' ');
                    // By default only the selected library is searched. With no library selected
                    // and search-all unchecked, items stays null and the list stays empty.
                    var items = SelectedLibrary?.Items?.ToList();
                    if (checkBoxSearchAll.Checked)
                    {
                        // Search-all replaces the scope with every item of every library of the
                        // active kind, in library order.
                        items = CurrentLibraries.SelectMany(x => x.Items).ToList();
                    }
                    // Each token narrows the previous result, so all tokens must match. They match
                    // as case-insensitive substrings: "red arr" keeps "Red Arrow" but drops "Red
                    // Box". Items with empty names fall out once any token is applied.
                    foreach (var token in strings)
                    {
                        if( items != null && !string.IsNullOrWhiteSpace(token) )
                        {
                            items = items.Where(x => !string.IsNullOrEmpty(x.Name) && x.Name.IndexOf(token, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                        }
                    }
                    // Images from several libraries can differ in size, so the image lists use the
                    // largest width and the largest height in each size class. For example, widths
                    // 64 and 96 with heights 80 and 48 give 96x80. This branch only runs when there
                    // is at least one library.
                    if (checkBoxSearchAll.Checked && CurrentLibraries.Any())
                    {
                        var libraries = CurrentLibraries;
                        var maxLargeWidth = libraries.Max(x => x.LargeImageSize.Width);
                        var maxLargeHeight = libraries.Max(x => x.LargeImageSize.Height);
                        var maxMediumWidth = libraries.Max(x => x.MediumImageSize.Width);
                        var maxMediumHeight = libraries.Max(x => x.MediumImageSize.Height);
                        var maxSmallWidth = libraries.Max(x => x.SmallImageSize.Width);
                        var maxSmallHeight = libraries.Max(x => x.SmallImageSize.Height);
                        LoadImageLists(items, new Size(maxLargeWidth, maxLargeHeight), new Size(maxMediumWidth, maxMediumHeight), new Size(maxSmallWidth, maxSmallHeight));
                    }
                    else if (SelectedLibrary != null)
                    {
                        var library = SelectedLibrary;
                        LoadImageLists(items, library.LargeImageSize, library.MediumImageSize, library.SmallImageSize);
                    }

                    // ImageIndex is the item's position in the filtered list. This matches the
                    // image lists because they were rebuilt from the same filtered list above.
                    for (int i = 0; items != null && i < items.Count; i++)
                    {
                        lvItemsToAdd.Items.Add(new ListViewItem(items[i].Name) { ImageIndex = i, Tag = items[i] });
                    }
                }
                else
                {
                    // An empty search box means no filter, so the full selected library is
                    // reloaded instead.
                    LoadItemsToAdd();
                }
            }));
        }

        /// <summary>
        /// Wizard counterpart of Assistant_Idled. It filters only the current wizard library and
        /// rebuilds the wizard image lists from the filtered list, so ImageIndex is the position
        /// in the filtered list.
        /// </summary>
        private void AssistantWizard_Idled(object sender, System.EventArgs e)
        {
            // Runs on the owning thread for the same reason as Assistant_Idled.
            Invoke(new MethodInvoker(() =>
            {
                lvWizard.Items.Clear();

                // Filters only when there is text and the controller has a current wizard library
                // with items. Otherwise the unfiltered list is rebuilt below.
                if (!string.IsNullOrEmpty(txtSearchWizard.Text) && _playEditorController?.CurrentWizardLibrary?.Items != null)
                {
                    var strings = txtSearchWizard.Text.Split(' ');
                    var items = _playEditorController.CurrentWizardLibrary.Items.ToList();
                    // Same rule as the editor search: every non-blank token must occur in the
                    // name, ignoring case.
                    foreach (var token in strings)
                    {
                        if (!string.IsNullOrWhiteSpace(token))
                        {
                            items = items.Where(x => !string.IsNullOrEmpty(x.Name) && x.Name.IndexOf(token, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                        }
                    }

                    var wizardLibrary = _playEditorController.CurrentWizardLibrary;
                    LoadWizardImageLists(items, wizardLibrary.LargeImageSize, wizardLibrary.MediumImageSize, wizardLibrary.SmallImageSize);

                    for (int i = 0; i < items.Count; i++)
                    {
                        lvWizard.Items.Add(new ListViewItem(items[i].Name) { ImageIndex = i, Tag = items[i] });
                    }
                }
                else
                {
                    // force is true because the label can already show this library's name, and
                    // then the cached check in LoadWizardItems would skip rebuilding the filtered
                    // list.
                    LoadWizardItems(true);
                }
            }));
        }

        /// <summary>
        /// Hides the pane as soon as its control is created. It also reads the host type early, so
        /// the host-dependent settings properties have a value before OnLoad.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.Visible = false;

            _hostType = AddinModule.CurrentInstance.HostType;
        }

        /// <summary>
        /// Wires the panel to the controller and the stored settings, then applies them to the
        /// controls. The order matters: the settings object must exist before the thumbnail,
        /// thickness and flip values are read from it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _hostType = AddinModule.CurrentInstance.HostType;

            _playEditorController = AddinModule.CurrentInstance.PlayEditorController;
            // Creates and saves an empty settings object on first use. Nearly every handler
            // dereferences PlayEditorSettings and would throw on null.
            if (Settings.Default.PlayEditorSettings == null)
            {
                Settings.Default.PlayEditorSettings = new MileNor.Core.PlayEditing.PlayEditorSettings();
                Settings.Default.Save();
            }

            // Lets the wizard list follow the controller when it moves to another wizard library.
            _playEditorController.WizardLibraryChanged += PlayEditorController_WizardLibraryChanged;

            // Null when the stored colour is "Default" or "Match", so the menu item then shows no
            // swatch.
            chooseLineColorToolStripMenuItem.Image = MakeColorThumbnail(Settings.Default.PlayEditorSettings.LineColor);

            // Shows a stored custom thickness on the menu item. For example, "2.50" is shown as
            // "2.50 pts...".
            if (Settings.Default.PlayEditorSettings.LineThickness != "Default")
            {
                enterValueLineThicknessToolStripMenuItem.Text = $"{Settings.Default.PlayEditorSettings.LineThickness} pts...";
            }

            toolStripButtonFlipH.Checked = Settings.Default.PlayEditorSettings.FlipHorizontal;
            toolStripButtonFlipV.Checked = Settings.Default.PlayEditorSettings.FlipVertical;

            // The wizard drop-down appears only under the Visio host, and only when the controller
            // reports that the edit wizard can run.
            if (_hostType == ADXOfficeHostApp.ohaVisio && _playEditorController.CanRunEditWizard)
            {
                LoadWizardConfigs();
                toolStripDDBWizard.Visible = true;
            }
            else
            {
                toolStripDDBWizard.Visible = false;
            }

            // The two Settings menu items are offered only under Visio and only while shapes are
            // shown. UpdateUI applies the same rule again.
            var visible = _hostType == ADXOfficeHostApp.ohaVisio;
            settingsToolStripMenuItem.Visible = visible && (_selectedLibraryButton == ShapesLibraryType.Shapes);
            settingsItemToolStripMenuItem.Visible = visible && (_selectedLibraryButton == ShapesLibraryType.Shapes);

            UpdateUI();
        }

        /// <summary>
        /// Calls without force, so the wizard list is rebuilt only when the new library's name
        /// differs from the label.
        /// </summary>
        private void PlayEditorController_WizardLibraryChanged(object sender, EventArgs e)
        {
            LoadWizardItems();
        }

        /// <summary>
        /// Rebuilds the wizard drop-down as the configurations, each tagged with its PlayWizard,
        /// then a separator if there are any, then "Edit", a separator and "Configure...". The
        /// click handler goes by Tag first and then by the exact text "Edit". Every other untagged
        /// item is treated as Configure, so a change to these texts must be matched there.
        /// </summary>
        private void LoadWizardConfigs()
        {
            toolStripDDBWizard.DropDownItems.Clear();

            foreach (var config in WizardConfigurations)
            {
                var item = toolStripDDBWizard.DropDownItems.Add(config.Name);
                item.Tag = config;
            }

            if (WizardConfigurations.Count() > 0)
            {
                toolStripDDBWizard.DropDownItems.Add(new ToolStripSeparator());
            }

            toolStripDDBWizard.DropDownItems.Add("Edit");

            toolStripDDBWizard.DropDownItems.Add(new ToolStripSeparator());
            toolStripDDBWizard.DropDownItems.Add("Configure...");
        }

        #region IPanel

        /// <summary>
        /// The pane has no tree, so it exposes no selected node.
        /// </summary>
        TreeNode IPanel.SelectedNode => null;

        /// <summary>
        /// Undoes the subscriptions made in Showing, so loads that finish while the pane is hidden
        /// do not rebuild its lists.
        /// </summary>
        void IPanel.Hiding()
        {
            _playEditorController.ShapesLoaded -= PlayEditorController_ShapesLoaded;
            _playEditorController.DrawingsLoaded -= PlayEditorController_DrawingsLoaded;
        }

        /// <summary>
        /// Shows the wait cursor and marks the controller as loading while both library kinds load.
        /// The subscriptions come before the loads, so load events raised during loading already
        /// reach the panel. Showing and Hiding must alternate: each Showing adds the handlers
        /// again, so two Showing calls in a row would run each refresh twice.
        /// </summary>
        void IPanel.Showing()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                _playEditorController.Loading = true;
                _playEditorController.ShapesLoaded += PlayEditorController_ShapesLoaded;
                _playEditorController.DrawingsLoaded += PlayEditorController_DrawingsLoaded;
                _playEditorController.LoadShapeLibraries(this.ShapeSettingLibraries);
                _playEditorController.LoadDrawingLibraries(this.DrawingSettingLibraries);
            }
            catch (Exception ex)
            {
                // A failed load is reported through MessageHandler and not rethrown, so the pane
                // still opens, possibly with empty lists.
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                // Resets the flag in finally, so an exception cannot leave the controller stuck in
                // the loading state.
                _playEditorController.Loading = false;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Ignored while shapes are shown. The drawing list is rebuilt from the controller when the
        /// Drawings button is pressed.
        /// </summary>
        private void PlayEditorController_DrawingsLoaded(object sender, EventArgs e)
        {
            if (_selectedLibraryButton == ShapesLibraryType.Drawings)
            {
                LoadLibraryListView();
                UpdateUI();
            }
        }

        /// <summary>
        /// Ignored while drawings are shown. The shape list is rebuilt from the controller when the
        /// Shapes button is pressed.
        /// </summary>
        private void PlayEditorController_ShapesLoaded(object sender, EventArgs e)
        {
            if (_selectedLibraryButton == ShapesLibraryType.Shapes)
            {
                LoadLibraryListView();
                UpdateUI();
            }
        }
        #endregion

        /// <summary>
        /// The PowerPoint host uses the PowerPoint collections; every other host value, not only
        /// Visio, falls through to the Visio collections. The drawing property works the same way.
        /// </summary>
        private IEnumerable<PlayLibrary> ShapeSettingLibraries => _hostType == ADXOfficeHostApp.ohaPowerPoint ? Settings.Default.PlayEditorSettings.PowerPointShapeLibraries : Settings.Default.PlayEditorSettings.VisioShapeLibraries;
        private IEnumerable<PlayLibrary> DrawingSettingLibraries => _hostType == ADXOfficeHostApp.ohaPowerPoint ? Settings.Default.PlayEditorSettings.PowerPointDrawingLibraries : Settings.Default.PlayEditorSettings.VisioDrawingLibraries;

        /// <summary>
        /// Wizard configurations for the current host, with the same PowerPoint-or-else-Visio
        /// choice. The setter saves the settings immediately.
        /// </summary>
        private IEnumerable<PlayWizard> WizardConfigurations
        {
            get
            {
                return _hostType == ADXOfficeHostApp.ohaPowerPoint ? Settings.Default.PlayEditorSettings.PowerPointConfigs : Settings.Default.PlayEditorSettings.VisioConfigs;
            }

            set
            {
                if (_hostType == ADXOfficeHostApp.ohaPowerPoint)
                {
                    Settings.Default.PlayEditorSettings.PowerPointConfigs = value;
                }
                else
                {
                    Settings.Default.PlayEditorSettings.VisioConfigs = value;
                }
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Selection only affects which buttons and menu items are enabled, and UpdateUI recomputes
        /// those.
        /// </summary>
        private void lvItemsToAdd_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// After the settings dialog returns OK, both library kinds are reloaded from the edited
        /// settings. A cancelled dialog changes nothing here.
        /// </summary>
        private void toolStripButtonSettings_Click(object sender, EventArgs e)
        {
            using (var form = new MileNor.Forms.PlayEditorSettings(_hostType))
            {
                var result = form.ShowDialog();

                if (result == DialogResult.OK)
                {
                    try
                    {
                        Cursor = Cursors.WaitCursor;
                        _playEditorController.ReLoadShapeLibraries(this.ShapeSettingLibraries);
                        _playEditorController.ReLoadDrawingLibraries(this.DrawingSettingLibraries);
                    }
                    catch (Exception ex)
                    {
                        MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the item list as well as the library list, so after a mode switch or reload no
        /// item is shown until a library is selected again.
        /// </summary>
        private void LoadLibraryListView()
        {
            lvItemsToAdd.Items.Clear();
            lvLibraries.Items.Clear();

            if (_selectedLibraryButton == ShapesLibraryType.Shapes)
            {
                foreach (var library in _playEditorController.ShapeLibraries)
                {
                    lvLibraries.Items.Add(new ListViewItem(library.Name) { Tag = library });
                }
            }
            else
            {
                foreach (var library in _playEditorController.DrawingLibraries)
                {
                    lvLibraries.Items.Add(new ListViewItem(library.Name) { Tag = library });
                }
            }
        }

        /// <summary>
        /// Fills the item list with every item of the selected library. The image lists are rebuilt
        /// first from the same sequence, because the ImageIndex value i means position i in
        /// library.Items, and both loops must see the same order. When no library is selected the
        /// list ends up empty and the column header keeps its previous text.
        /// </summary>
        private void LoadItemsToAdd()
        {
            Cursor = Cursors.WaitCursor;
            // If the box held text, clearing it raises TextChanged. The assistant then fires Idled
            // with empty text, which calls this method again and reloads the same list.
            txtSearch.Text = "";
            try
            {
                lvItemsToAdd.Items.Clear();

                var library = SelectedLibrary;
                if (library != null)
                {
                    lvItemsToAdd.Columns[0].Text = library.Name;

                    LoadImageLists(library.Items, library.LargeImageSize, library.MediumImageSize, library.SmallImageSize);

                    int i = 0;
                    foreach (var item in library.Items)
                    {
                        lvItemsToAdd.Items.Add(new ListViewItem(item.Name) { ImageIndex = i, Tag = item });
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            // Runs after the cursor is restored, so the add buttons reflect the new list, which
            // has no selection.
            UpdateUI();
        }

        /// <summary>
        /// Rebuilds the editor's image lists from the given items, one image per item in the same
        /// order. The medium list is the list view's SmallImageList. In the "Detail" layout it
        /// takes the small size, so rows get small icons; otherwise it takes the medium size. For
        /// example, "Detail" with a 16 by 16 small size gives 16 by 16 row icons. When items is
        /// null both lists stay empty and their sizes are left as they were.
        /// </summary>
        private void LoadImageLists(IEnumerable<IPlayEditorItem> items, Size large, Size medium, Size small)
        {
            imageListLarge.Images.Clear();
            imageListMedium.Images.Clear();

            if (items != null)
            {
                imageListLarge.ImageSize = large;

                if (Settings.Default.PlayEditorSettings.LibraryView == "Detail")
                {
                    imageListMedium.ImageSize = small;
                }
                else
                {
                    imageListMedium.ImageSize = medium;
                }

                foreach (var item in items)
                {
                    imageListLarge.Images.Add(item.Image);
                    imageListMedium.Images.Add(item.Image);
                }
            }
        }

        /// <summary>
        /// Wizard counterpart of LoadImageLists. It fills the wizard image lists with the same size
        /// rule.
        /// </summary>
        private void LoadWizardImageLists(IEnumerable<IPlayEditorItem> items, Size large, Size medium, Size small)
        {
            imageListLargeWizard.Images.Clear();
            imageListMediumWizard.Images.Clear();

            if (items != null)
            {
                imageListLargeWizard.ImageSize = large;

                if (Settings.Default.PlayEditorSettings.LibraryView == "Detail")
                {
                    imageListMediumWizard.ImageSize = small;
                }
                else
                {
                    imageListMediumWizard.ImageSize = medium;
                }

                foreach (var item in items)
                {
                    imageListLargeWizard.Images.Add(item.Image);
                    imageListMediumWizard.Images.Add(item.Image);
                }
            }
        }

        /// <summary>
        /// Copies the stored settings onto the controls: visibility, enabled states, the list
        /// layout and one check mark per option group. Each group is cleared before one item is
        /// checked. For layout and colour an unknown value falls to the default branch. For dash
        /// type, line end and end size an unknown value leaves every item in that group unchecked.
        /// </summary>
        private void UpdateUI()
        {
            // Line and shape styling apply only to shapes, so both drop-downs are hidden in
            // drawings mode.
            toolStripDDBLineStyle.Visible = toolStripDDBShapeStyle.Visible = _selectedLibraryButton == ShapesLibraryType.Shapes;

            var visible = _hostType == ADXOfficeHostApp.ohaVisio;
            settingsToolStripMenuItem.Visible = visible && (_selectedLibraryButton == ShapesLibraryType.Shapes);
            settingsItemToolStripMenuItem.Visible = visible && (_selectedLibraryButton == ShapesLibraryType.Shapes);

            // Library settings need a selected library. Item settings need a selected item in
            // either the editor list or the wizard list, because both lists share that context
            // menu.
            settingsToolStripMenuItem.Enabled = (SelectedLibrary != null);
            settingsItemToolStripMenuItem.Enabled = (SelectedItem != null) || SelectedWizardItem != null;

            ClearLayoutChecks();

            // Both item lists share one layout setting. "Detail" maps to Details, "Medium" to
            // SmallIcon (which uses the medium list), and anything else to LargeIcon.
            switch (Settings.Default.PlayEditorSettings.LibraryView)
            {
                case "Detail":
                    lvItemsToAdd.View = lvWizard.View = View.Details;
                    detailsToolStripMenuItem.Checked = true;
                    break;

                case "Medium":
                    lvItemsToAdd.View = lvWizard.View = View.SmallIcon;
                    mediumIconsToolStripMenuItem.Checked = true;
                    break;

                default:
                    lvItemsToAdd.View = lvWizard.View = View.LargeIcon;
                    largeIconsToolStripMenuItem.Checked = true;
                    break;
            }

            ClearLineColorChecks();

            // Anything other than "Default" or "Match" is taken as a custom ARGB colour, so
            // "Color..." gets the check.
            switch (Settings.Default.PlayEditorSettings.LineColor)
            {
                case "Default":
                    defaultLineColorToolStripMenuItem.Checked = true;
                    break;

                case "Match":
                    matchLineColorToolStripMenuItem.Checked = true;
                    break;

                default:
                    chooseLineColorToolStripMenuItem.Checked = true;
                    break;
            }

            ClearDashTypeChecks();

            switch (Settings.Default.PlayEditorSettings.LineDashType)
            {
                case "Default":
                    defaultDashTypeToolStripMenuItem.Checked = true;
                    break;

                case "Solid":
                    solidDashTypeToolStripMenuItem.Checked = true;
                    break;

                case "SquareDot":
                    squareDotDashTypeToolStripMenuItem.Checked = true;
                    break;

                case "RoundDot":
                    roundDotDashTypeToolStripMenuItem.Checked = true;
                    break;

                case "Dash":
                    dashDashTypeToolStripMenuItem1.Checked = true;
                    break;
            }

            ClearLineEndChecks();

            switch (Settings.Default.PlayEditorSettings.LineEnd)
            {
                case "Default":
                    defaultLineEndToolStripMenuItem.Checked = true;
                    break;

                case "None":
                    noneLineEndToolStripMenuItem.Checked = true;
                    break;

                case "Arrow":
                    arrowLineEndToolStripMenuItem.Checked = true;
                    break;

                case "OpenArrow":
                    openArrowLineEndToolStripMenuItem.Checked = true;
                    break;

                case "StealthArrow":
                    stealthArrowLineEndToolStripMenuItem.Checked = true;
                    break;

                case "Oval":
                    ovalLineEndToolStripMenuItem.Checked = true;
                    break;

                case "Diamond":
                    diamondLineEndToolStripMenuItem.Checked = true;
                    break;
            }

            ClearLineEndSizeChecks();

            switch (Settings.Default.PlayEditorSettings.LineEndSize)
            {
                case "Default":
                    defaultEndSizeToolStripMenuItem.Checked = true;
                    break;

                case "Size1":
                    size1EndSizeStripMenuItem.Checked = true;
                    break;

                case "Size2":
                    size2EndSizeStripMenuItem.Checked = true;
                    break;

                case "Size3":
                    size3EndSizeStripMenuItem.Checked = true;
                    break;

                case "Size4":
                    size4EndSizeStripMenuItem.Checked = true;
                    break;

                case "Size5":
                    size5EndSizeStripMenuItem.Checked = true;
                    break;

                case "Size6":
                    size6EndSizeStripMenuItem.Checked = true;
                    break;

                case "Size7":
                    size7EndSizeStripMenuItem.Checked = true;
                    break;

                case "Size8":
                    size8EndSizeStripMenuItem.Checked = true;
                    break;

                case "Size9":
                    size9EndSizeStripMenuItem.Checked = true;
                    break;
            }

            // Any stored thickness other than "Default" counts as a custom value.
            defaultLineThicknessToolStripMenuItem.Checked = (Settings.Default.PlayEditorSettings.LineThickness == "Default");
            enterValueLineThicknessToolStripMenuItem.Checked = Settings.Default.PlayEditorSettings.LineThickness != "Default";

            groupLineToolStripMenuItem.Checked = Settings.Default.PlayEditorSettings.GroupLine;
            sendLineToBackToolStripMenuItem.Checked = Settings.Default.PlayEditorSettings.SendLineToBack;

            groupShapeWithSelectedShapeToolStripMenuItem.Checked = Settings.Default.PlayEditorSettings.GroupShape;

            // Each set of add buttons is enabled only while its own list has a selected item.
            toolStripButtonAdd.Enabled = toolStripButtonAddHorizontal.Enabled = toolStripButtonAddVertical.Enabled = toolStripButtonAddBoth.Enabled = (SelectedItem != null);
            toolStripButtonWizardAdd.Enabled = toolStripButtonWizardAddHorizontal.Enabled = toolStripButtonWizardAddVertical.Enabled = toolStripButtonWizardAddBoth.Enabled = (SelectedWizardItem != null);
        }

        /// <summary>
        /// Switches to shapes. The two mode buttons are kept as an exclusive pair by hand, and the
        /// library list is rebuilt from the controller's shape libraries.
        /// </summary>
        private void toolStripButtonShapes_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                toolStripButtonShapes.Checked = true;
                toolStripButtonDrawings.Checked = false;
                lvItemsToAdd.Items.Clear();
                _selectedLibraryButton = ShapesLibraryType.Shapes;

                LoadLibraryListView();

                UpdateUI();
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Mirror of the Shapes handler for drawings. Because _selectedLibraryButton changes,
        /// UpdateUI hides the line and shape styling.
        /// </summary>
        private void toolStripButtonDrawings_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                toolStripButtonDrawings.Checked = true;
                toolStripButtonShapes.Checked = false;
                lvItemsToAdd.Items.Clear();
                _selectedLibraryButton = ShapesLibraryType.Drawings;

                LoadLibraryListView();

                UpdateUI();
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A ListView raises this both when the old row is deselected and when the new row is
        /// selected. The item list can therefore be cleared once and then filled.
        /// </summary>
        private void lvLibraries_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadItemsToAdd();
        }

        private void lvItemsToAdd_DoubleClick(object sender, EventArgs e)
        {
            AddItem();
        }

        /// <summary>
        /// Adds the selected item to the page through the controller. horizontal and vertical stay
        /// null unless a flip button passes true; ItemStyling receives them along with the stored
        /// settings and the item and library names. Shapes go to AddShape. Drawings go to
        /// AddDrawing, with the background image only when AddBackgroundImage is set. With nothing
        /// selected, nothing happens.
        /// </summary>
        private void AddItem(bool? horizontal = null, bool? vertical = null)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                var item = SelectedItem;
                if (item != null)
                {
                    var styling = new ItemStyling(Settings.Default.PlayEditorSettings, item.Name, item.Library.Name, horizontal, vertical);
                    switch (_selectedLibraryButton)
                    {
                        case ShapesLibraryType.Shapes:
                            _playEditorController.AddShape(item, styling);
                            break;

                        case ShapesLibraryType.Drawings:
                            var backgroundImage = Settings.Default.AddBackgroundImage ? Settings.Default.BackgroundImage : null;
                            _playEditorController.AddDrawing(item, styling, backgroundImage);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Toggles the stored horizontal flip and saves it at once. The button's check is flipped
        /// here, not by the control itself. The vertical flip handler below works the same way.
        /// </summary>
        private void toolStripButtonFlipH_Click(object sender, EventArgs e)
        {
            toolStripButtonFlipH.Checked = !toolStripButtonFlipH.Checked;
            Settings.Default.PlayEditorSettings.FlipHorizontal = toolStripButtonFlipH.Checked;
            Settings.Default.Save();
        }

        private void toolStripButtonFlipV_Click(object sender, EventArgs e)
        {
            toolStripButtonFlipV.Checked = !toolStripButtonFlipV.Checked;
            Settings.Default.PlayEditorSettings.FlipVertical = toolStripButtonFlipV.Checked;
            Settings.Default.Save();
        }

        /// <summary>
        /// Stores the Details layout. It then rebuilds the image lists from the whole selected
        /// library, so the medium list takes the small size for this layout. Finally UpdateUI sets
        /// the list views' View.
        /// </summary>
        private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                ClearLayoutChecks();
                detailsToolStripMenuItem.Checked = true;

                Settings.Default.PlayEditorSettings.LibraryView = "Detail";
                Settings.Default.Save();

                var library = SelectedLibrary;
                if (library != null)
                {
                    LoadImageLists(library.Items, library.LargeImageSize, library.MediumImageSize, library.SmallImageSize);
                }

                UpdateUI();
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stores the "Medium" layout, which makes the medium list use the library's medium size,
        /// then rebuilds the images and updates the view.
        /// </summary>
        private void mediumIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                ClearLayoutChecks();
                mediumIconsToolStripMenuItem.Checked = true;

                Settings.Default.PlayEditorSettings.LibraryView = "Medium";
                Settings.Default.Save();

                var library = SelectedLibrary;
                if (library != null)
                {
                    LoadImageLists(library.Items, library.LargeImageSize, library.MediumImageSize, library.SmallImageSize);
                }

                UpdateUI();
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stores "Large". UpdateUI's default branch maps it to LargeIcon, which draws from the
        /// large image list.
        /// </summary>
        private void largeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                ClearLayoutChecks();
                largeIconsToolStripMenuItem.Checked = true;

                Settings.Default.PlayEditorSettings.LibraryView = "Large";
                Settings.Default.Save();

                var library = SelectedLibrary;
                if (library != null)
                {
                    LoadImageLists(library.Items, library.LargeImageSize, library.MediumImageSize, library.SmallImageSize);
                }

                UpdateUI();
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ClearLayoutChecks()
        {
            detailsToolStripMenuItem.Checked = false;
            mediumIconsToolStripMenuItem.Checked = false;
            largeIconsToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// The line colour setting holds one of three forms: "Default", "Match" or an "A,R,G,B"
        /// string written by ColorToString.
        /// </summary>
        private void defaultLineColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineColor = "Default";
            Settings.Default.Save();
            UpdateUI();
        }

        private void matchLineColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineColor = "Match";
            Settings.Default.Save();
            UpdateUI();
        }

        /// <summary>
        /// Lets the user pick a custom line colour. The dialog opens on the stored colour only when
        /// that is a parsable ARGB string. On OK the colour is stored as text and the menu swatch
        /// is rebuilt. The old swatch bitmap is disposed before it is replaced, so each pick does
        /// not leave a bitmap undisposed.
        /// </summary>
        private void chooseLineColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Settings.Default.PlayEditorSettings.LineColor != "Default" &&
                Settings.Default.PlayEditorSettings.LineColor != "Match" &&
                TryParseColor(Settings.Default.PlayEditorSettings.LineColor, out Color color))
            {
                colorDialog.Color = color;
            }

            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                ClearLineColorChecks();

                // Stored in the same A,R,G,B order that TryParseColor reads back. For example,
                // opaque red is stored as "255,255,0,0".
                Settings.Default.PlayEditorSettings.LineColor = ColorToString(colorDialog.Color);
                Settings.Default.Save();

                if (chooseLineColorToolStripMenuItem.Image != null)
                {
                    chooseLineColorToolStripMenuItem.Image.Dispose();
                }

                chooseLineColorToolStripMenuItem.Image = MakeColorThumbnail(Settings.Default.PlayEditorSettings.LineColor);

                UpdateUI();
            }
        }

        /// <summary>
        /// Returns a 16 by 16 bitmap filled with the colour, or null. The Default and Match test
        /// reads the stored setting, not the argument; both callers pass that same stored value.
        /// </summary>
        private Image MakeColorThumbnail(string color)
        {
            Image image = null;

            if (Settings.Default.PlayEditorSettings.LineColor != "Default" &&
                Settings.Default.PlayEditorSettings.LineColor != "Match" &&
                TryParseColor(color, out Color colorColor))
            {
                image = new Bitmap(16, 16);

                using (var graphics = Graphics.FromImage(image))
                {
                    graphics.Clear(colorColor);
                }
            }

            return image;
        }

        /// <summary>
        /// Reads an "A,R,G,B" string into a Color. Exactly four comma-separated parts are required,
        /// so "255,0,128,0" gives opaque green (0,128,0), while "0,128,0" returns false with
        /// Transparent. int.Parse throws on a non-numeric part, and Color.FromArgb throws when a
        /// part lies outside 0 to 255; neither exception is caught here.
        /// </summary>
        private bool TryParseColor(string strColor, out Color color)
        {
            var result = false;
            color = Color.Transparent;

            if (!string.IsNullOrEmpty(strColor))
            {
                var split = strColor.Split(',');

                if (split.Length == 4)
                {
                    color = Color.FromArgb(int.Parse(split[0]), int.Parse(split[1]), int.Parse(split[2]), int.Parse(split[3]));

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Inverse of TryParseColor: alpha first, then red, green and blue, separated by commas
        /// with no spaces.
        /// </summary>
        private string ColorToString(Color color)
        {
            return $"{color.A},{color.R},{color.G},{color.B}";
        }

        private void ClearLineColorChecks()
        {
            defaultLineColorToolStripMenuItem.Checked = false;
            matchLineColorToolStripMenuItem.Checked = false;
            chooseLineColorToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// Each dash-type handler stores one of the literal strings that UpdateUI switches on,
        /// saves it and lets UpdateUI move the check mark. A string with no matching case there
        /// would leave every dash item unchecked.
        /// </summary>
        private void defaultDashTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineDashType = "Default";
            Settings.Default.Save();
            UpdateUI();
        }

        private void solidDashTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineDashType = "Solid";
            Settings.Default.Save();
            UpdateUI();
        }

        private void squareDotDashTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineDashType = "SquareDot";
            Settings.Default.Save();
            UpdateUI();
        }

        private void roundDotDashTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineDashType = "RoundDot";
            Settings.Default.Save();
            UpdateUI();
        }

        private void dashDashTypeToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineDashType = "Dash";
            Settings.Default.Save();
            UpdateUI();
        }

        private void ClearDashTypeChecks()
        {
            defaultDashTypeToolStripMenuItem.Checked = false;
            solidDashTypeToolStripMenuItem.Checked = false;
            squareDotDashTypeToolStripMenuItem.Checked = false;
            roundDotDashTypeToolStripMenuItem.Checked = false;
            dashDashTypeToolStripMenuItem1.Checked = false;
        }

        /// <summary>
        /// The line-end handlers follow the same pattern. "Default", "None", "Arrow", "OpenArrow",
        /// "StealthArrow", "Oval" and "Diamond" must match UpdateUI's cases exactly.
        /// </summary>
        private void defaultLineEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEnd = "Default";
            Settings.Default.Save();
            UpdateUI();
        }

        private void noneLineEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEnd = "None";
            Settings.Default.Save();
            UpdateUI();
        }

        private void arrowLineEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEnd = "Arrow";
            Settings.Default.Save();
            UpdateUI();
        }

        private void openArrowLineEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEnd = "OpenArrow";
            Settings.Default.Save();
            UpdateUI();
        }

        private void stealthArrowLineEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEnd = "StealthArrow";
            Settings.Default.Save();
            UpdateUI();
        }

        private void ovalLineEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEnd = "Oval";
            Settings.Default.Save();
            UpdateUI();
        }

        private void diamondLineEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEnd = "Diamond";
            Settings.Default.Save();
            UpdateUI();
        }

        private void ClearLineEndChecks()
        {
            defaultLineEndToolStripMenuItem.Checked = false;
            noneLineEndToolStripMenuItem.Checked = false;
            arrowLineEndToolStripMenuItem.Checked = false;
            openArrowLineEndToolStripMenuItem.Checked = false;
            stealthArrowLineEndToolStripMenuItem.Checked = false;
            ovalLineEndToolStripMenuItem.Checked = false;
            diamondLineEndToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// The end-size handlers store "Default" or "Size1" to "Size9". These are the same strings
        /// UpdateUI compares against.
        /// </summary>
        private void defaultEndSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Default";
            Settings.Default.Save();
            UpdateUI();
        }

        private void size1EndSizeStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Size1";
            Settings.Default.Save();
            UpdateUI();
        }

        private void size2EndSizeStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Size2";
            Settings.Default.Save();
            UpdateUI();
        }

        private void size3EndSizeStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Size3";
            Settings.Default.Save();
            UpdateUI();
        }

        private void size4EndSizeStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Size4";
            Settings.Default.Save();
            UpdateUI();
        }

        private void size5EndSizeStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Size5";
            Settings.Default.Save();
            UpdateUI();
        }

        private void size6EndSizeStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Size6";
            Settings.Default.Save();
            UpdateUI();
        }

        private void size7EndSizeStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Size7";
            Settings.Default.Save();
            UpdateUI();
        }

        private void size8EndSizeStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Size8";
            Settings.Default.Save();
            UpdateUI();
        }

        private void size9EndSizeStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineEndSize = "Size9";
            Settings.Default.Save();
            UpdateUI();
        }

        private void ClearLineEndSizeChecks()
        {
            defaultEndSizeToolStripMenuItem.Checked = false;
            size1EndSizeStripMenuItem.Checked = false;
            size2EndSizeStripMenuItem.Checked = false;
            size3EndSizeStripMenuItem.Checked = false;
            size4EndSizeStripMenuItem.Checked = false;
            size5EndSizeStripMenuItem.Checked = false;
            size6EndSizeStripMenuItem.Checked = false;
            size7EndSizeStripMenuItem.Checked = false;
            size8EndSizeStripMenuItem.Checked = false;
            size9EndSizeStripMenuItem.Checked = false;
        }

        /// <summary>
        /// "Default" is the one value that UpdateUI and the thickness dialog treat as "no custom
        /// thickness".
        /// </summary>
        private void defaultLineThicknessToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.LineThickness = "Default";
            Settings.Default.Save();
            UpdateUI();
        }

        /// <summary>
        /// The menu item's check is flipped here, then stored and saved. UpdateUI re-reads the same
        /// value, so the check stays in step with the setting. The two grouping toggles below work
        /// the same way.
        /// </summary>
        private void sendLineToBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            sendLineToBackToolStripMenuItem.Checked = !sendLineToBackToolStripMenuItem.Checked;
            Settings.Default.PlayEditorSettings.SendLineToBack = sendLineToBackToolStripMenuItem.Checked;
            Settings.Default.Save();
            UpdateUI();
        }

        private void groupLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            groupLineToolStripMenuItem.Checked = !groupLineToolStripMenuItem.Checked;
            Settings.Default.PlayEditorSettings.GroupLine = groupLineToolStripMenuItem.Checked;
            Settings.Default.Save();
            UpdateUI();
        }

        private void groupShapeWithSelectedShapeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            groupShapeWithSelectedShapeToolStripMenuItem.Checked = !groupShapeWithSelectedShapeToolStripMenuItem.Checked;
            Settings.Default.PlayEditorSettings.GroupShape = groupShapeWithSelectedShapeToolStripMenuItem.Checked;
            Settings.Default.Save();
            UpdateUI();
        }

        /// <summary>
        /// Asks for a custom line thickness. The dialog starts at the stored value, or at 2.50 when
        /// the value is "Default" or does not parse as a float. On OK the setting gets two
        /// decimals, so 3 becomes "3.00". The menu text uses the float's default formatting, "3
        /// pts...", while OnLoad later shows the stored "3.00 pts...".
        /// </summary>
        private void enterValueLineThicknessToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var dlg = new SelectLineThickness())
            {
                if (Settings.Default.PlayEditorSettings.LineThickness != "Default" &&
                    float.TryParse(Settings.Default.PlayEditorSettings.LineThickness, out float lineThickness))
                {
                    dlg.LineWidth = lineThickness;
                }
                else
                {
                    dlg.LineWidth = 2.50f;
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Settings.Default.PlayEditorSettings.LineThickness = dlg.LineWidth.ToString("0.00");
                    enterValueLineThicknessToolStripMenuItem.Text = $"{dlg.LineWidth} pts...";

                    UpdateUI();
                }
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddItem();
        }

        /// <summary>
        /// Only notifies the assistant; the filtering runs later in Assistant_Idled.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            _assistant.TextChanged();
        }

        /// <summary>
        /// Reloads the full selected library. LoadItemsToAdd also empties the search box.
        /// </summary>
        private void btnClearSearch_Click(object sender, EventArgs e)
        {
            LoadItemsToAdd();
        }

        private void reloadLibraryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReloadSelectedLibrary();
        }

        /// <summary>
        /// Reloads the selected library through the controller. It passes the matching settings
        /// entry, found by comparing the settings FileName with the library's Filename; when no
        /// entry matches, null is passed. The item list is rebuilt in finally, so it refreshes even
        /// after a failed reload, and it is cleared when no library is selected.
        /// </summary>
        private void ReloadSelectedLibrary()
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                var library = SelectedLibrary;

                if (library != null)
                {
                    switch (_selectedLibraryButton)
                    {
                        case ShapesLibraryType.Shapes:
                            var shapeLibrary = ShapeSettingLibraries.Where(x => x.FileName == library.Filename).FirstOrDefault();
                            _playEditorController.ReLoadShapeLibrary(library, shapeLibrary);
                            break;
                        case ShapesLibraryType.Drawings:
                            var drawingLibrary = DrawingSettingLibraries.Where(x => x.FileName == library.Filename).FirstOrDefault();
                            _playEditorController.ReLoadDrawingLibrary(library, drawingLibrary);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;

                LoadItemsToAdd();
            }
        }

        /// <summary>
        /// Opens the selected library for editing. The selected item, which may be null, is passed
        /// along.
        /// </summary>
        private void editLibraryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var library = SelectedLibrary;
                if (library != null)
                {
                    _playEditorController.EditLibrary(library.Filename, SelectedItem);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
        }

        /// <summary>
        /// Edits the route direction and route start stored for the selected library. The entry is
        /// looked up by name in the Visio shape libraries, and UpdateUI shows this menu only under
        /// Visio in shapes mode. Changes are written to that entry and saved only on OK.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_selectedLibraryButton == ShapesLibraryType.Shapes)
            {
                var library = Settings.Default.PlayEditorSettings.VisioShapeLibraries.FirstOrDefault(x => x.Name == SelectedLibrary?.Name);
                if (library != null)
                {
                    using (var dlg = new PlayEditorShapeLibrarySettings())
                    {
                        dlg.RouteDirection = library.RouteDirection;
                        dlg.RouteStart = library.RouteStart;

                        var result = dlg.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            library.RouteDirection = dlg.RouteDirection;
                            library.RouteStart = dlg.RouteStart;

                            Settings.Default.Save();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both item lists share this context menu. Tab index 1, the wizard page, means the wizard
        /// selection is edited; otherwise the editor selection is.
        /// </summary>
        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var item = SelectedItem;
                if (tabControl.SelectedIndex == 1)
                {
                    item = SelectedWizardItem;
                }

                if (item != null)
                {
                    _playEditorController.EditLibrary(item.Library.Filename, item);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
        }

        /// <summary>
        /// Edits route settings for a single item. The dialog starts from the item's own entry in
        /// the library's ShapeSettings, or from the library's values when the item has none. On OK
        /// an entry keyed by item name is created if missing and then updated. For example, item
        /// "A" without an entry opens with the library's route and gains ShapeSettings["A"] on
        /// save. Items that share a name share one entry.
        /// </summary>
        private void settingsItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var library = Settings.Default.PlayEditorSettings.VisioShapeLibraries.FirstOrDefault(x => x.Name == SelectedLibrary?.Name);
            var item = SelectedItem;
            // On the wizard tab both the library and the item come from the wizard. The library is
            // found by matching the controller's current wizard library name.
            if (tabControl.SelectedIndex == 1)
            {
                library = Settings.Default.PlayEditorSettings.VisioShapeLibraries.FirstOrDefault(x => x.Name == _playEditorController.CurrentWizardLibrary?.Name);
                item = SelectedWizardItem;
            }
            if (library != null && item != null)
            {
                using (var dlg = new PlayEditorShapeLibrarySettings())
                {
                    if (library.ShapeSettings.TryGetValue(item.Name, out ShapeItem shapeItem))
                    {
                        dlg.RouteDirection = shapeItem.RouteDirection;
                        dlg.RouteStart = shapeItem.RouteStart;
                    }
                    else
                    {
                        dlg.RouteDirection = library.RouteDirection;
                        dlg.RouteStart = library.RouteStart;
                    }

                    var result = dlg.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        if (!library.ShapeSettings.ContainsKey(item.Name))
                        {
                            library.ShapeSettings.Add(item.Name, new ShapeItem());
                        }

                        library.ShapeSettings[item.Name].RouteDirection = dlg.RouteDirection;
                        library.ShapeSettings[item.Name].RouteStart = dlg.RouteStart;

                        Settings.Default.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the single column just inside the list's new width. The library list below does
        /// the same.
        /// </summary>
        private void lvItemsToAdd_SizeChanged(object sender, EventArgs e)
        {
            lvItemsToAdd.Columns[0].Width = lvItemsToAdd.Width - 8;
        }

        private void lvLibraries_SizeChanged(object sender, EventArgs e)
        {
            lvLibraries.Columns[0].Width = lvLibraries.Width - 5;
        }

        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
            AddItem();
        }

        /// <summary>
        /// The flip add buttons pass true for their own direction and leave the other direction
        /// null. "Flip Both" passes true for both.
        /// </summary>
        private void toolStripButtonAddHorizontal_Click(object sender, EventArgs e)
        {
            AddItem(horizontal: true);
        }

        private void toolStripButtonAddVertical_Click(object sender, EventArgs e)
        {
            AddItem(vertical: true);
        }

        private void toolStripButtonAddBoth_Click(object sender, EventArgs e)
        {
            AddItem(horizontal: true, vertical: true);
        }

        /// <summary>
        /// Handles the wizard drop-down. A configuration item starts that wizard, but only on an
        /// empty page; otherwise the user is offered the edit wizard instead. "Edit" opens the edit
        /// wizard. Any other item opens the configuration dialog.
        /// </summary>
        private void toolStripDDBWizard_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag is PlayWizard wizard)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    if (_playEditorController.PageIsEmpty())
                    {
                        toolStripLabelConfig.Text = wizard.Name + ":";
                        // Styling for the wizard uses the configuration's first library name, or
                        // null when it lists none. After starting, the goto list is refreshed and
                        // the wizard tab is shown.
                        _playEditorController.StartWizard(wizard, new ItemStyling(Settings.Default.PlayEditorSettings, libraryName: wizard.Libraries.FirstOrDefault()?.Name));
                        LoadGotoDropDown();
                        tabControl.SelectedIndex = 1;
                    }
                    else
                    {
                        var result = MessageBox.Show("The page must be empty to start new Play Editor Wizard, did you want to edit the play using the Play Wizard instead?", "Play Editor Wizard", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            StartEditWizard();
                        }
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            else
            {
                if (e.ClickedItem.Text == "Edit")
                {
                    StartEditWizard();
                }
                else
                {
                    // The configuration dialog receives Clone() results of the current library
                    // settings along with the host type.
                    var shapeLibraries = ShapeSettingLibraries.Select(x => x.Clone());
                    var drawingLibraries = DrawingSettingLibraries.Select(x => x.Clone());
                    using (var dlg = new PlayEditorWizardSettings(_hostType, shapeLibraries, drawingLibraries))
                    {
                        dlg.PlayWizardConfigurations = WizardConfigurations.ToList();

                        var result = dlg.ShowDialog();

                        // Configurations are replaced and saved only on OK, and the drop-down is
                        // rebuilt from them. The libraries are reloaded after the dialog whatever
                        // its result.
                        if (result == DialogResult.OK)
                        {
                            WizardConfigurations = dlg.PlayWizardConfigurations;
                            LoadWizardConfigs();
                        }
                        _playEditorController.ReLoadShapeLibraries(this.ShapeSettingLibraries);
                        _playEditorController.ReLoadDrawingLibraries(this.DrawingSettingLibraries);
                        ReloadSelectedLibrary();
                    }
                }
            }
        }

        /// <summary>
        /// Reopens the wizard recorded on the page. The controller's WizardId is looked up among
        /// the current host's configurations. A missing id and an unknown id give the same warning,
        /// and the tab is not switched.
        /// </summary>
        private void StartEditWizard()
        {
            var configurationId = _playEditorController.WizardId;
            if (configurationId != null)
            {
                var wizard = WizardConfigurations.FirstOrDefault(x => x.Id == configurationId);
                if (wizard != null)
                {
                    toolStripLabelConfig.Text = wizard.Name + ":";
                    _playEditorController.OpenWizard(wizard, new ItemStyling(Settings.Default.PlayEditorSettings, libraryName: wizard.Libraries.FirstOrDefault()?.Name));
                    LoadGotoDropDown();
                    tabControl.SelectedIndex = 1;
                }
                else
                {
                    MessageHandler.HandleWarning(Utility.HostTypeToString(), "Could not find the Wizard Configuration cannot start the Edit Wizard.");
                }
            }
            else
            {
                MessageHandler.HandleWarning(Utility.HostTypeToString(), "Could not find the Wizard Configuration cannot start the Edit Wizard.");
            }
        }

        /// <summary>
        /// Lists one goto entry per wizard library, tagged with that library. When the controller
        /// has wizard shapes, an untagged "Shapes" entry follows, with a separator before it only
        /// if a library precedes it. The goto click handler relies on this tagging.
        /// </summary>
        private void LoadGotoDropDown()
        {
            toolStripDropDownButtonGoto.DropDownItems.Clear();

            foreach (var drawingLibrary in _playEditorController.WizardLibraries)
            {
                var item = toolStripDropDownButtonGoto.DropDownItems.Add(drawingLibrary.Name);
                item.Tag = drawingLibrary;
            }

            if (_playEditorController.HasWizardShapes)
            {
                if (_playEditorController.WizardLibraries.Count() > 0)
                {
                    toolStripDropDownButtonGoto.DropDownItems.Add(new ToolStripSeparator());
                }

                toolStripDropDownButtonGoto.DropDownItems.Add("Shapes");
            }
        }

        private void toolStripButtonPrevious_Click(object sender, EventArgs e)
        {
            Previous();
        }

        /// <summary>
        /// The goto list is rebuilt after moving on, from the controller's state.
        /// </summary>
        private void toolStripButtonNext_Click(object sender, EventArgs e)
        {
            Next();
            LoadGotoDropDown();
        }

        /// <summary>
        /// Ends the wizard and returns to the editor page.
        /// </summary>
        private void toolStripButtonDone_Click(object sender, EventArgs e)
        {
            _playEditorController.CloseWizard();
            tabControl.SelectedIndex = 0;
        }

        private void lvWizard_DoubleClick(object sender, EventArgs e)
        {
            AddWizardItem();
        }

        private void toolStripButtonWizardAdd_Click(object sender, EventArgs e)
        {
            AddWizardItem();
        }

        private void toolStripButtonWizardAddHorizontal_Click(object sender, EventArgs e)
        {
            AddWizardItem(horizontal: true);
        }

        private void toolStripButtonWizardAddVertical_Click(object sender, EventArgs e)
        {
            AddWizardItem(vertical: true);
        }

        private void toolStripButtonWizardAddBoth_Click(object sender, EventArgs e)
        {
            AddWizardItem(horizontal: true, vertical: true);
        }

        private void lvWizard_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void Next()
        {
            _playEditorController.NextWizardLibrary();
        }

        private void Previous()
        {
            _playEditorController.PreviousWizardLibrary();
        }

        private void txtSearchWizard_TextChanged(object sender, EventArgs e)
        {
            _assistantWizard.TextChanged();
        }

        /// <summary>
        /// Clearing the text raises TextChanged. The wizard assistant then fires Idled with empty
        /// text, which reloads the whole wizard library.
        /// </summary>
        private void btnSearchWizard_Click(object sender, EventArgs e)
        {
            txtSearchWizard.Text = "";
        }

        /// <summary>
        /// Adds the selected wizard item with the given flips, then rebuilds the goto list from the
        /// controller. The item is forwarded even when nothing is selected; its name and library
        /// name then become null.
        /// </summary>
        private void AddWizardItem(bool? horizontal = null, bool? vertical = null)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                _playEditorController.AddWizardItem(SelectedWizardItem, new ItemStyling(Settings.Default.PlayEditorSettings, SelectedWizardItem?.Name, SelectedWizardItem?.Library?.Name, horizontal, vertical));

                LoadGotoDropDown();
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the controller's current wizard library. toolStripLabelLibrary doubles as a cache
        /// key: unless force is set, the list is rebuilt only when the label's text differs from
        /// the library name. The search box is cleared first. With no current library the list and
        /// the label are emptied. Image indices follow the same position rule as the editor list.
        /// </summary>
        private void LoadWizardItems(bool force = false)
        {
            Cursor = Cursors.WaitCursor;
            txtSearchWizard.Text = "";
            try
            {
                var library = _playEditorController.CurrentWizardLibrary;
                if (library != null)
                {
                    if (force || toolStripLabelLibrary.Text != library.Name)
                    {
                        lvWizard.Items.Clear();
                        toolStripLabelLibrary.Text = library.Name;
                        LoadWizardImageLists(library.Items, library.LargeImageSize, library.MediumImageSize, library.SmallImageSize);

                        int i = 0;
                        foreach (var item in library.Items)
                        {
                            lvWizard.Items.Add(new ListViewItem(item.Name) { ImageIndex = i, Tag = item });
                            i++;
                        }
                    }
                }
                else
                {
                    lvWizard.Items.Clear();
                    toolStripLabelLibrary.Text = "";
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            UpdateUI();
        }

        /// <summary>
        /// A tagged entry jumps to that wizard library by name. The untagged "Shapes" entry, and
        /// any other untagged item, switches the wizard to its shape state.
        /// </summary>
        private void toolStripDropDownButtonGoto_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag is PlayLibrary drawingLibrary)
            {
                _playEditorController.GotoWizardDrawingLibrary(drawingLibrary.Name);
            }
            else
            {
                _playEditorController.EnableWizardStateShape();
            }
        }

        private void toolStripButtonClear_Click(object sender, EventArgs e)
        {
            _playEditorController.ClearWizardSelection();
        }

        /// <summary>
        /// Toggling search-all re-runs the current search through the assistant with the new scope.
        /// </summary>
        private void checkBoxSearchAll_CheckedChanged(object sender, EventArgs e)
        {
            _assistant.TextChanged();
        }

        /// <summary>
        /// Releases the designer container, which disposes the components registered in it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, lays out and wires every control, menu and image list, including the designer
        /// defaults such as the checked Shapes button and the 128 by 128 and 64 by 64 image sizes.
        /// The constructor's header hiding and column sizing run after it and depend on the
        /// controls it creates.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShapesPanel));
            this.pictureBoxHeader = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonShapes = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDrawings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDDBWizard = new System.Windows.Forms.ToolStripDropDownButton();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lvLibraries = new System.Windows.Forms.ListView();
            this.columnHeader = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripLibraries = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.reloadLibraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editLibraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lvItemsToAdd = new System.Windows.Forms.ListView();
            this.columnHeaderToAdd = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripItemsToAdd = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.layoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mediumIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.largeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.imageListMedium = new System.Windows.Forms.ImageList(this.components);
            this.toolStripStyle = new System.Windows.Forms.ToolStrip();
            this.toolStripDDBLineStyle = new System.Windows.Forms.ToolStripDropDownButton();
            this.lineColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultLineColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.matchLineColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chooseLineColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thicknessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultLineThicknessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enterValueLineThicknessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineDashTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultDashTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.solidDashTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.squareDotDashTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.roundDotDashTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dashDashTypeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lineEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultLineEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noneLineEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arrowLineEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openArrowLineEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stealthArrowLineEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ovalLineEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.diamondLineEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineEndSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultEndSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.size1EndSizeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.size2EndSizeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.size3EndSizeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.size4EndSizeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.size5EndSizeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.size6EndSizeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.size7EndSizeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.size8EndSizeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.size9EndSizeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.sendLineToBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonFlipV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFlipH = new System.Windows.Forms.ToolStripButton();
            this.toolStripDDBShapeStyle = new System.Windows.Forms.ToolStripDropDownButton();
            this.groupShapeWithSelectedShapeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelSearch = new System.Windows.Forms.Panel();
            this.checkBoxSearchAll = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnClearSearch = new System.Windows.Forms.Button();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.toolStripAddButtons = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddBoth = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddVertical = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddHorizontal = new System.Windows.Forms.ToolStripButton();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageEditor = new System.Windows.Forms.TabPage();
            this.tabPageWizard = new System.Windows.Forms.TabPage();
            this.toolStripWizardAdd = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonWizardAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonWizardAddBoth = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonWizardAddVertical = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonWizardAddHorizontal = new System.Windows.Forms.ToolStripButton();
            this.lvWizard = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageListLargeWizard = new System.Windows.Forms.ImageList(this.components);
            this.imageListMediumWizard = new System.Windows.Forms.ImageList(this.components);
            this.panelSearchWizard = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSearchWizard = new System.Windows.Forms.Button();
            this.txtSearchWizard = new System.Windows.Forms.TextBox();
            this.toolStripNavigation = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPrevious = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButtonGoto = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelConfig = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelLibrary = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonDone = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.imageListSmallWizard = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeader)).BeginInit();
            this.toolStripMain.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.contextMenuStripLibraries.SuspendLayout();
            this.contextMenuStripItemsToAdd.SuspendLayout();
            this.toolStripStyle.SuspendLayout();
            this.panelSearch.SuspendLayout();
            this.panelFooter.SuspendLayout();
            this.toolStripAddButtons.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageEditor.SuspendLayout();
            this.tabPageWizard.SuspendLayout();
            this.toolStripWizardAdd.SuspendLayout();
            this.panelSearchWizard.SuspendLayout();
            this.toolStripNavigation.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxHeader
            // 
            this.pictureBoxHeader.Image = MileNor.Properties.Resources.QualeRo_DrawLogo_BLACK;
            this.pictureBoxHeader.Location = new System.Drawing.Point(0, 5);
            this.pictureBoxHeader.Name = "pictureBoxHeader";
            this.pictureBoxHeader.Size = new System.Drawing.Size(288, 48);
            this.pictureBoxHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxHeader.TabIndex = 27;
            this.pictureBoxHeader.TabStop = false;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Location = new System.Drawing.Point(0, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(288, 2);
            this.label4.TabIndex = 29;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(0, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(288, 2);
            this.label1.TabIndex = 30;
            // 
            // toolStripMain
            // 
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonShapes,
            this.toolStripButtonDrawings,
            this.toolStripButtonSettings,
            this.toolStripSeparator4,
            this.toolStripDDBWizard});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(289, 25);
            this.toolStripMain.TabIndex = 31;
            this.toolStripMain.Text = "toolStripShapes";
            // 
            // toolStripButtonShapes
            // 
            this.toolStripButtonShapes.Checked = true;
            this.toolStripButtonShapes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonShapes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonShapes.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShapes.Image")));
            this.toolStripButtonShapes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShapes.Name = "toolStripButtonShapes";
            this.toolStripButtonShapes.Size = new System.Drawing.Size(48, 22);
            this.toolStripButtonShapes.Text = "Shapes";
            this.toolStripButtonShapes.Click += new System.EventHandler(this.toolStripButtonShapes_Click);
            // 
            // toolStripButtonDrawings
            // 
            this.toolStripButtonDrawings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonDrawings.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDrawings.Image")));
            this.toolStripButtonDrawings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDrawings.Name = "toolStripButtonDrawings";
            this.toolStripButtonDrawings.Size = new System.Drawing.Size(60, 22);
            this.toolStripButtonDrawings.Text = "Drawings";
            this.toolStripButtonDrawings.Click += new System.EventHandler(this.toolStripButtonDrawings_Click);
            // 
            // toolStripButtonSettings
            // 
            this.toolStripButtonSettings.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSettings.Image = MileNor.Properties.Resources.icons8_settings_50;
            this.toolStripButtonSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSettings.Name = "toolStripButtonSettings";
            this.toolStripButtonSettings.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSettings.Text = "Play Editor Settings";
            this.toolStripButtonSettings.ToolTipText = "Manage Shape/Drawing Libraries";
            this.toolStripButtonSettings.Click += new System.EventHandler(this.toolStripButtonSettings_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDDBWizard
            // 
            this.toolStripDDBWizard.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDDBWizard.Image = MileNor.Properties.Resources.lightning_50;
            this.toolStripDDBWizard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDDBWizard.Name = "toolStripDDBWizard";
            this.toolStripDDBWizard.Size = new System.Drawing.Size(72, 22);
            this.toolStripDDBWizard.Text = "Wizard";
            this.toolStripDDBWizard.ToolTipText = "Play Editor Wizard";
            this.toolStripDDBWizard.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDDBWizard_DropDownItemClicked);
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.label1);
            this.panelHeader.Controls.Add(this.label4);
            this.panelHeader.Controls.Add(this.pictureBoxHeader);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(303, 57);
            this.panelHeader.TabIndex = 32;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(3, 3);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lvLibraries);
            this.splitContainer.Panel1.Controls.Add(this.toolStripMain);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.lvItemsToAdd);
            this.splitContainer.Panel2.Controls.Add(this.toolStripStyle);
            this.splitContainer.Panel2.Controls.Add(this.panelSearch);
            this.splitContainer.Size = new System.Drawing.Size(289, 363);
            this.splitContainer.SplitterDistance = 114;
            this.splitContainer.TabIndex = 33;
            // 
            // lvLibraries
            // 
            this.lvLibraries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
            this.lvLibraries.ContextMenuStrip = this.contextMenuStripLibraries;
            this.lvLibraries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLibraries.FullRowSelect = true;
            this.lvLibraries.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvLibraries.HideSelection = false;
            this.lvLibraries.Location = new System.Drawing.Point(0, 25);
            this.lvLibraries.MultiSelect = false;
            this.lvLibraries.Name = "lvLibraries";
            this.lvLibraries.Size = new System.Drawing.Size(289, 89);
            this.lvLibraries.TabIndex = 0;
            this.lvLibraries.UseCompatibleStateImageBehavior = false;
            this.lvLibraries.View = System.Windows.Forms.View.Details;
            this.lvLibraries.SelectedIndexChanged += new System.EventHandler(this.lvLibraries_SelectedIndexChanged);
            this.lvLibraries.SizeChanged += new System.EventHandler(this.lvLibraries_SizeChanged);
            // 
            // columnHeader
            // 
            this.columnHeader.Width = 299;
            // 
            // contextMenuStripLibraries
            // 
            this.contextMenuStripLibraries.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reloadLibraryToolStripMenuItem,
            this.editLibraryToolStripMenuItem,
            this.settingsToolStripMenuItem});
            this.contextMenuStripLibraries.Name = "contextMenuStripLibraries";
            this.contextMenuStripLibraries.Size = new System.Drawing.Size(150, 70);
            // 
            // reloadLibraryToolStripMenuItem
            // 
            this.reloadLibraryToolStripMenuItem.Name = "reloadLibraryToolStripMenuItem";
            this.reloadLibraryToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.reloadLibraryToolStripMenuItem.Text = "Reload Library";
            this.reloadLibraryToolStripMenuItem.Click += new System.EventHandler(this.reloadLibraryToolStripMenuItem_Click);
            // 
            // editLibraryToolStripMenuItem
            // 
            this.editLibraryToolStripMenuItem.Name = "editLibraryToolStripMenuItem";
            this.editLibraryToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.editLibraryToolStripMenuItem.Text = "Edit Library...";
            this.editLibraryToolStripMenuItem.Click += new System.EventHandler(this.editLibraryToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.settingsToolStripMenuItem.Text = "Settings...";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // lvItemsToAdd
            // 
            this.lvItemsToAdd.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderToAdd});
            this.lvItemsToAdd.ContextMenuStrip = this.contextMenuStripItemsToAdd;
            this.lvItemsToAdd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvItemsToAdd.FullRowSelect = true;
            this.lvItemsToAdd.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvItemsToAdd.HideSelection = false;
            this.lvItemsToAdd.LargeImageList = this.imageListLarge;
            this.lvItemsToAdd.Location = new System.Drawing.Point(0, 57);
            this.lvItemsToAdd.MultiSelect = false;
            this.lvItemsToAdd.Name = "lvItemsToAdd";
            this.lvItemsToAdd.Size = new System.Drawing.Size(289, 188);
            this.lvItemsToAdd.SmallImageList = this.imageListMedium;
            this.lvItemsToAdd.TabIndex = 0;
            this.lvItemsToAdd.UseCompatibleStateImageBehavior = false;
            this.lvItemsToAdd.View = System.Windows.Forms.View.Details;
            this.lvItemsToAdd.SelectedIndexChanged += new System.EventHandler(this.lvItemsToAdd_SelectedIndexChanged);
            this.lvItemsToAdd.SizeChanged += new System.EventHandler(this.lvItemsToAdd_SizeChanged);
            this.lvItemsToAdd.DoubleClick += new System.EventHandler(this.lvItemsToAdd_DoubleClick);
            // 
            // columnHeaderToAdd
            // 
            this.columnHeaderToAdd.Text = "Select Library";
            this.columnHeaderToAdd.Width = 180;
            // 
            // contextMenuStripItemsToAdd
            // 
            this.contextMenuStripItemsToAdd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.settingsItemToolStripMenuItem,
            this.toolStripSeparator2,
            this.layoutToolStripMenuItem});
            this.contextMenuStripItemsToAdd.Name = "contextMenuStripItemsToAdd";
            this.contextMenuStripItemsToAdd.Size = new System.Drawing.Size(126, 76);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.editToolStripMenuItem.Text = "Edit...";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // settingsItemToolStripMenuItem
            // 
            this.settingsItemToolStripMenuItem.Name = "settingsItemToolStripMenuItem";
            this.settingsItemToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.settingsItemToolStripMenuItem.Text = "Settings...";
            this.settingsItemToolStripMenuItem.Click += new System.EventHandler(this.settingsItemToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(122, 6);
            // 
            // layoutToolStripMenuItem
            // 
            this.layoutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.detailsToolStripMenuItem,
            this.mediumIconsToolStripMenuItem,
            this.largeIconsToolStripMenuItem});
            this.layoutToolStripMenuItem.Name = "layoutToolStripMenuItem";
            this.layoutToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.layoutToolStripMenuItem.Text = "Layout";
            // 
            // detailsToolStripMenuItem
            // 
            this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            this.detailsToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.detailsToolStripMenuItem.Text = "Details";
            this.detailsToolStripMenuItem.Click += new System.EventHandler(this.detailsToolStripMenuItem_Click);
            // 
            // mediumIconsToolStripMenuItem
            // 
            this.mediumIconsToolStripMenuItem.Checked = true;
            this.mediumIconsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mediumIconsToolStripMenuItem.Name = "mediumIconsToolStripMenuItem";
            this.mediumIconsToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.mediumIconsToolStripMenuItem.Text = "Medium Icons";
            this.mediumIconsToolStripMenuItem.Click += new System.EventHandler(this.mediumIconsToolStripMenuItem_Click);
            // 
            // largeIconsToolStripMenuItem
            // 
            this.largeIconsToolStripMenuItem.Name = "largeIconsToolStripMenuItem";
            this.largeIconsToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.largeIconsToolStripMenuItem.Text = "Large Icons";
            this.largeIconsToolStripMenuItem.Click += new System.EventHandler(this.largeIconsToolStripMenuItem_Click);
            // 
            // imageListLarge
            // 
            this.imageListLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListLarge.ImageSize = new System.Drawing.Size(128, 128);
            this.imageListLarge.TransparentColor = System.Drawing.Color.White;
            // 
            // imageListMedium
            // 
            this.imageListMedium.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListMedium.ImageSize = new System.Drawing.Size(64, 64);
            this.imageListMedium.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolStripStyle
            // 
            this.toolStripStyle.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStyle.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDDBLineStyle,
            this.toolStripButtonFlipV,
            this.toolStripButtonFlipH,
            this.toolStripDDBShapeStyle});
            this.toolStripStyle.Location = new System.Drawing.Point(0, 32);
            this.toolStripStyle.Name = "toolStripStyle";
            this.toolStripStyle.Size = new System.Drawing.Size(289, 25);
            this.toolStripStyle.TabIndex = 1;
            this.toolStripStyle.Text = "toolStrip1";
            // 
            // toolStripDDBLineStyle
            // 
            this.toolStripDDBLineStyle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDDBLineStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lineColorToolStripMenuItem,
            this.thicknessToolStripMenuItem,
            this.lineDashTypeToolStripMenuItem,
            this.toolStripSeparator1,
            this.lineEndToolStripMenuItem,
            this.lineEndSizeToolStripMenuItem,
            this.toolStripSeparator3,
            this.sendLineToBackToolStripMenuItem,
            this.groupLineToolStripMenuItem});
            this.toolStripDDBLineStyle.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDDBLineStyle.Image")));
            this.toolStripDDBLineStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDDBLineStyle.Name = "toolStripDDBLineStyle";
            this.toolStripDDBLineStyle.Size = new System.Drawing.Size(42, 22);
            this.toolStripDDBLineStyle.Text = "Line";
            this.toolStripDDBLineStyle.ToolTipText = "Line Properties";
            // 
            // lineColorToolStripMenuItem
            // 
            this.lineColorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultLineColorToolStripMenuItem,
            this.matchLineColorToolStripMenuItem,
            this.chooseLineColorToolStripMenuItem});
            this.lineColorToolStripMenuItem.Name = "lineColorToolStripMenuItem";
            this.lineColorToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.lineColorToolStripMenuItem.Text = "Color";
            this.lineColorToolStripMenuItem.ToolTipText = "Using Shape Setting";
            // 
            // defaultLineColorToolStripMenuItem
            // 
            this.defaultLineColorToolStripMenuItem.Checked = true;
            this.defaultLineColorToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.defaultLineColorToolStripMenuItem.Name = "defaultLineColorToolStripMenuItem";
            this.defaultLineColorToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.defaultLineColorToolStripMenuItem.Text = "Default";
            this.defaultLineColorToolStripMenuItem.ToolTipText = "Used Shapes Line Color";
            this.defaultLineColorToolStripMenuItem.Click += new System.EventHandler(this.defaultLineColorToolStripMenuItem_Click);
            // 
            // matchLineColorToolStripMenuItem
            // 
            this.matchLineColorToolStripMenuItem.Name = "matchLineColorToolStripMenuItem";
            this.matchLineColorToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.matchLineColorToolStripMenuItem.Text = "Match";
            this.matchLineColorToolStripMenuItem.ToolTipText = "Match Shapes Line Color to Selected Shape";
            this.matchLineColorToolStripMenuItem.Click += new System.EventHandler(this.matchLineColorToolStripMenuItem_Click);
            // 
            // chooseLineColorToolStripMenuItem
            // 
            this.chooseLineColorToolStripMenuItem.Name = "chooseLineColorToolStripMenuItem";
            this.chooseLineColorToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.chooseLineColorToolStripMenuItem.Text = "Color...";
            this.chooseLineColorToolStripMenuItem.ToolTipText = "Select Shape Line Color";
            this.chooseLineColorToolStripMenuItem.Click += new System.EventHandler(this.chooseLineColorToolStripMenuItem_Click);
            // 
            // thicknessToolStripMenuItem
            // 
            this.thicknessToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultLineThicknessToolStripMenuItem,
            this.enterValueLineThicknessToolStripMenuItem});
            this.thicknessToolStripMenuItem.Name = "thicknessToolStripMenuItem";
            this.thicknessToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.thicknessToolStripMenuItem.Text = "Thickness";
            // 
            // defaultLineThicknessToolStripMenuItem
            // 
            this.defaultLineThicknessToolStripMenuItem.Checked = true;
            this.defaultLineThicknessToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.defaultLineThicknessToolStripMenuItem.Name = "defaultLineThicknessToolStripMenuItem";
            this.defaultLineThicknessToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.defaultLineThicknessToolStripMenuItem.Text = "Default";
            this.defaultLineThicknessToolStripMenuItem.Click += new System.EventHandler(this.defaultLineThicknessToolStripMenuItem_Click);
            // 
            // enterValueLineThicknessToolStripMenuItem
            // 
            this.enterValueLineThicknessToolStripMenuItem.Name = "enterValueLineThicknessToolStripMenuItem";
            this.enterValueLineThicknessToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.enterValueLineThicknessToolStripMenuItem.Text = "Enter Value...";
            this.enterValueLineThicknessToolStripMenuItem.Click += new System.EventHandler(this.enterValueLineThicknessToolStripMenuItem_Click);
            // 
            // lineDashTypeToolStripMenuItem
            // 
            this.lineDashTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultDashTypeToolStripMenuItem,
            this.solidDashTypeToolStripMenuItem,
            this.squareDotDashTypeToolStripMenuItem,
            this.roundDotDashTypeToolStripMenuItem,
            this.dashDashTypeToolStripMenuItem1});
            this.lineDashTypeToolStripMenuItem.Name = "lineDashTypeToolStripMenuItem";
            this.lineDashTypeToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.lineDashTypeToolStripMenuItem.Text = "Dash Type";
            this.lineDashTypeToolStripMenuItem.ToolTipText = "Select Line Dash Type";
            // 
            // defaultDashTypeToolStripMenuItem
            // 
            this.defaultDashTypeToolStripMenuItem.Checked = true;
            this.defaultDashTypeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.defaultDashTypeToolStripMenuItem.Name = "defaultDashTypeToolStripMenuItem";
            this.defaultDashTypeToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.defaultDashTypeToolStripMenuItem.Text = "Default";
            this.defaultDashTypeToolStripMenuItem.Click += new System.EventHandler(this.defaultDashTypeToolStripMenuItem_Click);
            // 
            // solidDashTypeToolStripMenuItem
            // 
            this.solidDashTypeToolStripMenuItem.Name = "solidDashTypeToolStripMenuItem";
            this.solidDashTypeToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.solidDashTypeToolStripMenuItem.Text = "Solid";
            this.solidDashTypeToolStripMenuItem.Click += new System.EventHandler(this.solidDashTypeToolStripMenuItem_Click);
            // 
            // squareDotDashTypeToolStripMenuItem
            // 
            this.squareDotDashTypeToolStripMenuItem.Name = "squareDotDashTypeToolStripMenuItem";
            this.squareDotDashTypeToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.squareDotDashTypeToolStripMenuItem.Text = "Square Dot";
            this.squareDotDashTypeToolStripMenuItem.Click += new System.EventHandler(this.squareDotDashTypeToolStripMenuItem_Click);
            // 
            // roundDotDashTypeToolStripMenuItem
            // 
            this.roundDotDashTypeToolStripMenuItem.Name = "roundDotDashTypeToolStripMenuItem";
            this.roundDotDashTypeToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.roundDotDashTypeToolStripMenuItem.Text = "Round Dot";
            this.roundDotDashTypeToolStripMenuItem.Click += new System.EventHandler(this.roundDotDashTypeToolStripMenuItem_Click);
            // 
            // dashDashTypeToolStripMenuItem1
            // 
            this.dashDashTypeToolStripMenuItem1.Name = "dashDashTypeToolStripMenuItem1";
            this.dashDashTypeToolStripMenuItem1.Size = new System.Drawing.Size(132, 22);
            this.dashDashTypeToolStripMenuItem1.Text = "Dash";
            this.dashDashTypeToolStripMenuItem1.Click += new System.EventHandler(this.dashDashTypeToolStripMenuItem1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(212, 6);
            // 
            // lineEndToolStripMenuItem
            // 
            this.lineEndToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultLineEndToolStripMenuItem,
            this.noneLineEndToolStripMenuItem,
            this.arrowLineEndToolStripMenuItem,
            this.openArrowLineEndToolStripMenuItem,
            this.stealthArrowLineEndToolStripMenuItem,
            this.ovalLineEndToolStripMenuItem,
            this.diamondLineEndToolStripMenuItem});
            this.lineEndToolStripMenuItem.Name = "lineEndToolStripMenuItem";
            this.lineEndToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.lineEndToolStripMenuItem.Text = "End";
            this.lineEndToolStripMenuItem.ToolTipText = "Select Line End";
            // 
            // defaultLineEndToolStripMenuItem
            // 
            this.defaultLineEndToolStripMenuItem.Checked = true;
            this.defaultLineEndToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.defaultLineEndToolStripMenuItem.Name = "defaultLineEndToolStripMenuItem";
            this.defaultLineEndToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.defaultLineEndToolStripMenuItem.Text = "Default";
            this.defaultLineEndToolStripMenuItem.ToolTipText = "Using Shape Setting";
            this.defaultLineEndToolStripMenuItem.Click += new System.EventHandler(this.defaultLineEndToolStripMenuItem_Click);
            // 
            // noneLineEndToolStripMenuItem
            // 
            this.noneLineEndToolStripMenuItem.Image = MileNor.Properties.Resources.PPT_None;
            this.noneLineEndToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.noneLineEndToolStripMenuItem.Name = "noneLineEndToolStripMenuItem";
            this.noneLineEndToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.noneLineEndToolStripMenuItem.Text = "None";
            this.noneLineEndToolStripMenuItem.Click += new System.EventHandler(this.noneLineEndToolStripMenuItem_Click);
            // 
            // arrowLineEndToolStripMenuItem
            // 
            this.arrowLineEndToolStripMenuItem.Image = MileNor.Properties.Resources.PPT_Arrow;
            this.arrowLineEndToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.arrowLineEndToolStripMenuItem.Name = "arrowLineEndToolStripMenuItem";
            this.arrowLineEndToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.arrowLineEndToolStripMenuItem.Text = "Arrow";
            this.arrowLineEndToolStripMenuItem.Click += new System.EventHandler(this.arrowLineEndToolStripMenuItem_Click);
            // 
            // openArrowLineEndToolStripMenuItem
            // 
            this.openArrowLineEndToolStripMenuItem.Image = MileNor.Properties.Resources.PPT_OpenArrow;
            this.openArrowLineEndToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.openArrowLineEndToolStripMenuItem.Name = "openArrowLineEndToolStripMenuItem";
            this.openArrowLineEndToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.openArrowLineEndToolStripMenuItem.Text = "Open Arrow";
            this.openArrowLineEndToolStripMenuItem.Click += new System.EventHandler(this.openArrowLineEndToolStripMenuItem_Click);
            // 
            // stealthArrowLineEndToolStripMenuItem
            // 
            this.stealthArrowLineEndToolStripMenuItem.Image = MileNor.Properties.Resources.PPT_StealthArrow;
            this.stealthArrowLineEndToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.stealthArrowLineEndToolStripMenuItem.Name = "stealthArrowLineEndToolStripMenuItem";
            this.stealthArrowLineEndToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.stealthArrowLineEndToolStripMenuItem.Text = "Stealth Arrow";
            this.stealthArrowLineEndToolStripMenuItem.Click += new System.EventHandler(this.stealthArrowLineEndToolStripMenuItem_Click);
            // 
            // ovalLineEndToolStripMenuItem
            // 
            this.ovalLineEndToolStripMenuItem.Image = MileNor.Properties.Resources.PPT_Oval;
            this.ovalLineEndToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.ovalLineEndToolStripMenuItem.Name = "ovalLineEndToolStripMenuItem";
            this.ovalLineEndToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.ovalLineEndToolStripMenuItem.Text = "Oval";
            this.ovalLineEndToolStripMenuItem.Click += new System.EventHandler(this.ovalLineEndToolStripMenuItem_Click);
            // 
            // diamondLineEndToolStripMenuItem
            // 
            this.diamondLineEndToolStripMenuItem.Image = MileNor.Properties.Resources.PPT_Diamond;
            this.diamondLineEndToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.diamondLineEndToolStripMenuItem.Name = "diamondLineEndToolStripMenuItem";
            this.diamondLineEndToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.diamondLineEndToolStripMenuItem.Text = "Diamond";
            this.diamondLineEndToolStripMenuItem.Click += new System.EventHandler(this.diamondLineEndToolStripMenuItem_Click);
            // 
            // lineEndSizeToolStripMenuItem
            // 
            this.lineEndSizeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultEndSizeToolStripMenuItem,
            this.size1EndSizeStripMenuItem,
            this.size2EndSizeStripMenuItem,
            this.size3EndSizeStripMenuItem,
            this.size4EndSizeStripMenuItem,
            this.size5EndSizeStripMenuItem,
            this.size6EndSizeStripMenuItem,
            this.size7EndSizeStripMenuItem,
            this.size8EndSizeStripMenuItem,
            this.size9EndSizeStripMenuItem});
            this.lineEndSizeToolStripMenuItem.Name = "lineEndSizeToolStripMenuItem";
            this.lineEndSizeToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.lineEndSizeToolStripMenuItem.Text = "End Size";
            this.lineEndSizeToolStripMenuItem.ToolTipText = "Select Line End Size";
            // 
            // defaultEndSizeToolStripMenuItem
            // 
            this.defaultEndSizeToolStripMenuItem.Checked = true;
            this.defaultEndSizeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.defaultEndSizeToolStripMenuItem.Name = "defaultEndSizeToolStripMenuItem";
            this.defaultEndSizeToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.defaultEndSizeToolStripMenuItem.Text = "Default";
            this.defaultEndSizeToolStripMenuItem.Click += new System.EventHandler(this.defaultEndSizeToolStripMenuItem_Click);
            // 
            // size1EndSizeStripMenuItem
            // 
            this.size1EndSizeStripMenuItem.Name = "size1EndSizeStripMenuItem";
            this.size1EndSizeStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.size1EndSizeStripMenuItem.Text = "1";
            this.size1EndSizeStripMenuItem.Click += new System.EventHandler(this.size1EndSizeStripMenuItem_Click);
            // 
            // size2EndSizeStripMenuItem
            // 
            this.size2EndSizeStripMenuItem.Name = "size2EndSizeStripMenuItem";
            this.size2EndSizeStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.size2EndSizeStripMenuItem.Text = "2";
            this.size2EndSizeStripMenuItem.Click += new System.EventHandler(this.size2EndSizeStripMenuItem_Click);
            // 
            // size3EndSizeStripMenuItem
            // 
            this.size3EndSizeStripMenuItem.Name = "size3EndSizeStripMenuItem";
            this.size3EndSizeStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.size3EndSizeStripMenuItem.Text = "3";
            this.size3EndSizeStripMenuItem.Click += new System.EventHandler(this.size3EndSizeStripMenuItem_Click);
            // 
            // size4EndSizeStripMenuItem
            // 
            this.size4EndSizeStripMenuItem.Name = "size4EndSizeStripMenuItem";
            this.size4EndSizeStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.size4EndSizeStripMenuItem.Text = "4";
            this.size4EndSizeStripMenuItem.Click += new System.EventHandler(this.size4EndSizeStripMenuItem_Click);
            // 
            // size5EndSizeStripMenuItem
            // 
            this.size5EndSizeStripMenuItem.Name = "size5EndSizeStripMenuItem";
            this.size5EndSizeStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.size5EndSizeStripMenuItem.Text = "5";
            this.size5EndSizeStripMenuItem.Click += new System.EventHandler(this.size5EndSizeStripMenuItem_Click);
            // 
            // size6EndSizeStripMenuItem
            // 
            this.size6EndSizeStripMenuItem.Name = "size6EndSizeStripMenuItem";
            this.size6EndSizeStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.size6EndSizeStripMenuItem.Text = "6";
            this.size6EndSizeStripMenuItem.Click += new System.EventHandler(this.size6EndSizeStripMenuItem_Click);
            // 
            // size7EndSizeStripMenuItem
            // 
            this.size7EndSizeStripMenuItem.Name = "size7EndSizeStripMenuItem";
            this.size7EndSizeStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.size7EndSizeStripMenuItem.Text = "7";
            this.size7EndSizeStripMenuItem.Click += new System.EventHandler(this.size7EndSizeStripMenuItem_Click);
            // 
            // size8EndSizeStripMenuItem
            // 
            this.size8EndSizeStripMenuItem.Name = "size8EndSizeStripMenuItem";
            this.size8EndSizeStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.size8EndSizeStripMenuItem.Text = "8";
            this.size8EndSizeStripMenuItem.Click += new System.EventHandler(this.size8EndSizeStripMenuItem_Click);
            // 
            // size9EndSizeStripMenuItem
            // 
            this.size9EndSizeStripMenuItem.Name = "size9EndSizeStripMenuItem";
            this.size9EndSizeStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.size9EndSizeStripMenuItem.Text = "9";
            this.size9EndSizeStripMenuItem.Click += new System.EventHandler(this.size9EndSizeStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(212, 6);
            // 
            // sendLineToBackToolStripMenuItem
            // 
            this.sendLineToBackToolStripMenuItem.Name = "sendLineToBackToolStripMenuItem";
            this.sendLineToBackToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.sendLineToBackToolStripMenuItem.Text = "Send Line to Back";
            this.sendLineToBackToolStripMenuItem.Click += new System.EventHandler(this.sendLineToBackToolStripMenuItem_Click);
            // 
            // groupLineToolStripMenuItem
            // 
            this.groupLineToolStripMenuItem.Name = "groupLineToolStripMenuItem";
            this.groupLineToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.groupLineToolStripMenuItem.Text = "Group with Selected Shape";
            this.groupLineToolStripMenuItem.Click += new System.EventHandler(this.groupLineToolStripMenuItem_Click);
            // 
            // toolStripButtonFlipV
            // 
            this.toolStripButtonFlipV.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonFlipV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFlipV.Image = MileNor.Properties.Resources.flip_V_30;
            this.toolStripButtonFlipV.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFlipV.Name = "toolStripButtonFlipV";
            this.toolStripButtonFlipV.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFlipV.Text = "Flip Vertical";
            this.toolStripButtonFlipV.Click += new System.EventHandler(this.toolStripButtonFlipV_Click);
            // 
            // toolStripButtonFlipH
            // 
            this.toolStripButtonFlipH.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonFlipH.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFlipH.Image = MileNor.Properties.Resources.flip_H_30;
            this.toolStripButtonFlipH.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFlipH.Name = "toolStripButtonFlipH";
            this.toolStripButtonFlipH.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFlipH.Text = "Flip Horizontal";
            this.toolStripButtonFlipH.Click += new System.EventHandler(this.toolStripButtonFlipH_Click);
            // 
            // toolStripDDBShapeStyle
            // 
            this.toolStripDDBShapeStyle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDDBShapeStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.groupShapeWithSelectedShapeToolStripMenuItem});
            this.toolStripDDBShapeStyle.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDDBShapeStyle.Image")));
            this.toolStripDDBShapeStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDDBShapeStyle.Name = "toolStripDDBShapeStyle";
            this.toolStripDDBShapeStyle.Size = new System.Drawing.Size(52, 22);
            this.toolStripDDBShapeStyle.Text = "Shape";
            this.toolStripDDBShapeStyle.ToolTipText = "Shape Properties";
            // 
            // groupShapeWithSelectedShapeToolStripMenuItem
            // 
            this.groupShapeWithSelectedShapeToolStripMenuItem.Name = "groupShapeWithSelectedShapeToolStripMenuItem";
            this.groupShapeWithSelectedShapeToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.groupShapeWithSelectedShapeToolStripMenuItem.Text = "Group with Selected Shape";
            this.groupShapeWithSelectedShapeToolStripMenuItem.Click += new System.EventHandler(this.groupShapeWithSelectedShapeToolStripMenuItem_Click);
            // 
            // panelSearch
            // 
            this.panelSearch.Controls.Add(this.checkBoxSearchAll);
            this.panelSearch.Controls.Add(this.label5);
            this.panelSearch.Controls.Add(this.btnClearSearch);
            this.panelSearch.Controls.Add(this.txtSearch);
            this.panelSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSearch.Location = new System.Drawing.Point(0, 0);
            this.panelSearch.Name = "panelSearch";
            this.panelSearch.Size = new System.Drawing.Size(289, 32);
            this.panelSearch.TabIndex = 1;
            // 
            // checkBoxSearchAll
            // 
            this.checkBoxSearchAll.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.checkBoxSearchAll.AutoSize = true;
            this.checkBoxSearchAll.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxSearchAll.Location = new System.Drawing.Point(52, 7);
            this.checkBoxSearchAll.Name = "checkBoxSearchAll";
            this.checkBoxSearchAll.Size = new System.Drawing.Size(79, 17);
            this.checkBoxSearchAll.TabIndex = 7;
            this.checkBoxSearchAll.Text = "All Libraries";
            this.checkBoxSearchAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxSearchAll.UseVisualStyleBackColor = true;
            this.checkBoxSearchAll.CheckedChanged += new System.EventHandler(this.checkBoxSearchAll_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(95, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Search";
            // 
            // btnClearSearch
            // 
            this.btnClearSearch.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnClearSearch.Location = new System.Drawing.Point(262, 3);
            this.btnClearSearch.Name = "btnClearSearch";
            this.btnClearSearch.Size = new System.Drawing.Size(24, 23);
            this.btnClearSearch.TabIndex = 5;
            this.btnClearSearch.Text = "X";
            this.btnClearSearch.UseVisualStyleBackColor = true;
            this.btnClearSearch.Click += new System.EventHandler(this.btnClearSearch_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtSearch.Location = new System.Drawing.Point(142, 5);
            this.txtSearch.Multiline = true;
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(114, 20);
            this.txtSearch.TabIndex = 4;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.toolStripAddButtons);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Location = new System.Drawing.Point(3, 366);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(289, 28);
            this.panelFooter.TabIndex = 34;
            // 
            // toolStripAddButtons
            // 
            this.toolStripAddButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAddButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAdd,
            this.toolStripButtonAddBoth,
            this.toolStripButtonAddVertical,
            this.toolStripButtonAddHorizontal});
            this.toolStripAddButtons.Location = new System.Drawing.Point(0, 0);
            this.toolStripAddButtons.Name = "toolStripAddButtons";
            this.toolStripAddButtons.Size = new System.Drawing.Size(289, 25);
            this.toolStripAddButtons.TabIndex = 1;
            this.toolStripAddButtons.Text = "toolStrip1";
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.AutoSize = false;
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAdd.Image")));
            this.toolStripButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Size = new System.Drawing.Size(33, 22);
            this.toolStripButtonAdd.Text = "Add";
            this.toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
            // 
            // toolStripButtonAddBoth
            // 
            this.toolStripButtonAddBoth.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonAddBoth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonAddBoth.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddBoth.Image")));
            this.toolStripButtonAddBoth.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddBoth.Name = "toolStripButtonAddBoth";
            this.toolStripButtonAddBoth.Size = new System.Drawing.Size(58, 22);
            this.toolStripButtonAddBoth.Text = "Flip Both";
            this.toolStripButtonAddBoth.Click += new System.EventHandler(this.toolStripButtonAddBoth_Click);
            // 
            // toolStripButtonAddVertical
            // 
            this.toolStripButtonAddVertical.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonAddVertical.Image = MileNor.Properties.Resources.flip_V_30;
            this.toolStripButtonAddVertical.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddVertical.Name = "toolStripButtonAddVertical";
            this.toolStripButtonAddVertical.Size = new System.Drawing.Size(87, 22);
            this.toolStripButtonAddVertical.Text = "Flip Vertical";
            this.toolStripButtonAddVertical.Click += new System.EventHandler(this.toolStripButtonAddVertical_Click);
            // 
            // toolStripButtonAddHorizontal
            // 
            this.toolStripButtonAddHorizontal.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonAddHorizontal.Image = MileNor.Properties.Resources.flip_H_30;
            this.toolStripButtonAddHorizontal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddHorizontal.Name = "toolStripButtonAddHorizontal";
            this.toolStripButtonAddHorizontal.Size = new System.Drawing.Size(104, 22);
            this.toolStripButtonAddHorizontal.Text = "Flip Horizontal";
            this.toolStripButtonAddHorizontal.Click += new System.EventHandler(this.toolStripButtonAddHorizontal_Click);
            // 
            // colorDialog
            // 
            this.colorDialog.SolidColorOnly = true;
            // 
            // imageListSmall
            // 
            this.imageListSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListSmall.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageEditor);
            this.tabControl.Controls.Add(this.tabPageWizard);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 57);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(303, 423);
            this.tabControl.TabIndex = 35;
            // 
            // tabPageEditor
            // 
            this.tabPageEditor.Controls.Add(this.splitContainer);
            this.tabPageEditor.Controls.Add(this.panelFooter);
            this.tabPageEditor.Location = new System.Drawing.Point(4, 22);
            this.tabPageEditor.Name = "tabPageEditor";
            this.tabPageEditor.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEditor.Size = new System.Drawing.Size(295, 397);
            this.tabPageEditor.TabIndex = 0;
            this.tabPageEditor.Text = "Play Editor";
            this.tabPageEditor.UseVisualStyleBackColor = true;
            // 
            // tabPageWizard
            // 
            this.tabPageWizard.Controls.Add(this.toolStripWizardAdd);
            this.tabPageWizard.Controls.Add(this.lvWizard);
            this.tabPageWizard.Controls.Add(this.panelSearchWizard);
            this.tabPageWizard.Controls.Add(this.toolStripNavigation);
            this.tabPageWizard.Controls.Add(this.toolStrip2);
            this.tabPageWizard.Location = new System.Drawing.Point(4, 22);
            this.tabPageWizard.Name = "tabPageWizard";
            this.tabPageWizard.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageWizard.Size = new System.Drawing.Size(295, 397);
            this.tabPageWizard.TabIndex = 1;
            this.tabPageWizard.Text = "Play Wizard";
            this.tabPageWizard.UseVisualStyleBackColor = true;
            // 
            // toolStripWizardAdd
            // 
            this.toolStripWizardAdd.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripWizardAdd.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripWizardAdd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonWizardAdd,
            this.toolStripButtonWizardAddBoth,
            this.toolStripButtonWizardAddVertical,
            this.toolStripButtonWizardAddHorizontal});
            this.toolStripWizardAdd.Location = new System.Drawing.Point(3, 369);
            this.toolStripWizardAdd.Name = "toolStripWizardAdd";
            this.toolStripWizardAdd.Size = new System.Drawing.Size(289, 25);
            this.toolStripWizardAdd.TabIndex = 5;
            this.toolStripWizardAdd.Text = "toolStrip1";
            // 
            // toolStripButtonWizardAdd
            // 
            this.toolStripButtonWizardAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonWizardAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonWizardAdd.Image")));
            this.toolStripButtonWizardAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonWizardAdd.Name = "toolStripButtonWizardAdd";
            this.toolStripButtonWizardAdd.Size = new System.Drawing.Size(33, 22);
            this.toolStripButtonWizardAdd.Text = "Add";
            this.toolStripButtonWizardAdd.Click += new System.EventHandler(this.toolStripButtonWizardAdd_Click);
            // 
            // toolStripButtonWizardAddBoth
            // 
            this.toolStripButtonWizardAddBoth.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonWizardAddBoth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonWizardAddBoth.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonWizardAddBoth.Image")));
            this.toolStripButtonWizardAddBoth.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonWizardAddBoth.Name = "toolStripButtonWizardAddBoth";
            this.toolStripButtonWizardAddBoth.Size = new System.Drawing.Size(58, 22);
            this.toolStripButtonWizardAddBoth.Text = "Flip Both";
            this.toolStripButtonWizardAddBoth.Click += new System.EventHandler(this.toolStripButtonWizardAddBoth_Click);
            // 
            // toolStripButtonWizardAddVertical
            // 
            this.toolStripButtonWizardAddVertical.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonWizardAddVertical.Image = MileNor.Properties.Resources.flip_V_30;
            this.toolStripButtonWizardAddVertical.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonWizardAddVertical.Name = "toolStripButtonWizardAddVertical";
            this.toolStripButtonWizardAddVertical.Size = new System.Drawing.Size(87, 22);
            this.toolStripButtonWizardAddVertical.Text = "Flip Vertical";
            this.toolStripButtonWizardAddVertical.Click += new System.EventHandler(this.toolStripButtonWizardAddVertical_Click);
            // 
            // toolStripButtonWizardAddHorizontal
            // 
            this.toolStripButtonWizardAddHorizontal.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonWizardAddHorizontal.Image = MileNor.Properties.Resources.flip_H_30;
            this.toolStripButtonWizardAddHorizontal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonWizardAddHorizontal.Name = "toolStripButtonWizardAddHorizontal";
            this.toolStripButtonWizardAddHorizontal.Size = new System.Drawing.Size(104, 22);
            this.toolStripButtonWizardAddHorizontal.Text = "Flip Horizontal";
            this.toolStripButtonWizardAddHorizontal.Click += new System.EventHandler(this.toolStripButtonWizardAddHorizontal_Click);
            // 
            // lvWizard
            // 
            this.lvWizard.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvWizard.ContextMenuStrip = this.contextMenuStripItemsToAdd;
            this.lvWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvWizard.FullRowSelect = true;
            this.lvWizard.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvWizard.HideSelection = false;
            this.lvWizard.LargeImageList = this.imageListLargeWizard;
            this.lvWizard.Location = new System.Drawing.Point(3, 85);
            this.lvWizard.MultiSelect = false;
            this.lvWizard.Name = "lvWizard";
            this.lvWizard.Size = new System.Drawing.Size(289, 309);
            this.lvWizard.SmallImageList = this.imageListMediumWizard;
            this.lvWizard.TabIndex = 2;
            this.lvWizard.UseCompatibleStateImageBehavior = false;
            this.lvWizard.View = System.Windows.Forms.View.Details;
            this.lvWizard.SelectedIndexChanged += new System.EventHandler(this.lvWizard_SelectedIndexChanged);
            this.lvWizard.DoubleClick += new System.EventHandler(this.lvWizard_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Select Library";
            this.columnHeader1.Width = 180;
            // 
            // imageListLargeWizard
            // 
            this.imageListLargeWizard.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListLargeWizard.ImageSize = new System.Drawing.Size(128, 128);
            this.imageListLargeWizard.TransparentColor = System.Drawing.Color.White;
            // 
            // imageListMediumWizard
            // 
            this.imageListMediumWizard.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListMediumWizard.ImageSize = new System.Drawing.Size(64, 64);
            this.imageListMediumWizard.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelSearchWizard
            // 
            this.panelSearchWizard.Controls.Add(this.label2);
            this.panelSearchWizard.Controls.Add(this.btnSearchWizard);
            this.panelSearchWizard.Controls.Add(this.txtSearchWizard);
            this.panelSearchWizard.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSearchWizard.Location = new System.Drawing.Point(3, 53);
            this.panelSearchWizard.Name = "panelSearchWizard";
            this.panelSearchWizard.Size = new System.Drawing.Size(289, 32);
            this.panelSearchWizard.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(95, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Search";
            // 
            // btnSearchWizard
            // 
            this.btnSearchWizard.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnSearchWizard.Location = new System.Drawing.Point(262, 3);
            this.btnSearchWizard.Name = "btnSearchWizard";
            this.btnSearchWizard.Size = new System.Drawing.Size(24, 23);
            this.btnSearchWizard.TabIndex = 5;
            this.btnSearchWizard.Text = "X";
            this.btnSearchWizard.UseVisualStyleBackColor = true;
            this.btnSearchWizard.Click += new System.EventHandler(this.btnSearchWizard_Click);
            // 
            // txtSearchWizard
            // 
            this.txtSearchWizard.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtSearchWizard.Location = new System.Drawing.Point(142, 5);
            this.txtSearchWizard.Multiline = true;
            this.txtSearchWizard.Name = "txtSearchWizard";
            this.txtSearchWizard.Size = new System.Drawing.Size(114, 20);
            this.txtSearchWizard.TabIndex = 4;
            this.txtSearchWizard.TextChanged += new System.EventHandler(this.txtSearchWizard_TextChanged);
            // 
            // toolStripNavigation
            // 
            this.toolStripNavigation.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripNavigation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNext,
            this.toolStripSeparator6,
            this.toolStripButtonPrevious,
            this.toolStripButtonClear,
            this.toolStripSeparator7,
            this.toolStripDropDownButtonGoto});
            this.toolStripNavigation.Location = new System.Drawing.Point(3, 28);
            this.toolStripNavigation.Name = "toolStripNavigation";
            this.toolStripNavigation.Size = new System.Drawing.Size(289, 25);
            this.toolStripNavigation.TabIndex = 0;
            this.toolStripNavigation.Text = "toolStrip1";
            // 
            // toolStripButtonNext
            // 
            this.toolStripButtonNext.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonNext.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNext.Image")));
            this.toolStripButtonNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNext.Name = "toolStripButtonNext";
            this.toolStripButtonNext.Size = new System.Drawing.Size(51, 22);
            this.toolStripButtonNext.Text = "Next";
            this.toolStripButtonNext.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.toolStripButtonNext.Click += new System.EventHandler(this.toolStripButtonNext_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonPrevious
            // 
            this.toolStripButtonPrevious.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonPrevious.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPrevious.Image")));
            this.toolStripButtonPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPrevious.Name = "toolStripButtonPrevious";
            this.toolStripButtonPrevious.Size = new System.Drawing.Size(72, 22);
            this.toolStripButtonPrevious.Text = "Previous";
            this.toolStripButtonPrevious.Click += new System.EventHandler(this.toolStripButtonPrevious_Click);
            // 
            // toolStripButtonClear
            // 
            this.toolStripButtonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonClear.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonClear.Image")));
            this.toolStripButtonClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClear.Name = "toolStripButtonClear";
            this.toolStripButtonClear.Size = new System.Drawing.Size(38, 22);
            this.toolStripButtonClear.Text = "Clear";
            this.toolStripButtonClear.Click += new System.EventHandler(this.toolStripButtonClear_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButtonGoto
            // 
            this.toolStripDropDownButtonGoto.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonGoto.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonGoto.Image")));
            this.toolStripDropDownButtonGoto.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonGoto.Name = "toolStripDropDownButtonGoto";
            this.toolStripDropDownButtonGoto.Size = new System.Drawing.Size(46, 22);
            this.toolStripDropDownButtonGoto.Text = "Goto";
            this.toolStripDropDownButtonGoto.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDropDownButtonGoto_DropDownItemClicked);
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelConfig,
            this.toolStripLabelLibrary,
            this.toolStripButtonDone,
            this.toolStripSeparator5});
            this.toolStrip2.Location = new System.Drawing.Point(3, 3);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(289, 25);
            this.toolStrip2.TabIndex = 4;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabelConfig
            // 
            this.toolStripLabelConfig.Name = "toolStripLabelConfig";
            this.toolStripLabelConfig.Size = new System.Drawing.Size(46, 22);
            this.toolStripLabelConfig.Text = "Config:";
            // 
            // toolStripLabelLibrary
            // 
            this.toolStripLabelLibrary.Name = "toolStripLabelLibrary";
            this.toolStripLabelLibrary.Size = new System.Drawing.Size(43, 22);
            this.toolStripLabelLibrary.Text = "Library";
            // 
            // toolStripButtonDone
            // 
            this.toolStripButtonDone.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonDone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonDone.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDone.Image")));
            this.toolStripButtonDone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDone.Name = "toolStripButtonDone";
            this.toolStripButtonDone.Size = new System.Drawing.Size(39, 22);
            this.toolStripButtonDone.Text = "Done";
            this.toolStripButtonDone.Click += new System.EventHandler(this.toolStripButtonDone_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // imageListSmallWizard
            // 
            this.imageListSmallWizard.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListSmallWizard.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListSmallWizard.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ShapesPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(303, 480);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panelHeader);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(303, 480);
            this.Name = "ShapesPanel";
            this.ShowIcon = false;
            this.Text = "MileNor 4 - Drawing";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeader)).EndInit();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.contextMenuStripLibraries.ResumeLayout(false);
            this.contextMenuStripItemsToAdd.ResumeLayout(false);
            this.toolStripStyle.ResumeLayout(false);
            this.toolStripStyle.PerformLayout();
            this.panelSearch.ResumeLayout(false);
            this.panelSearch.PerformLayout();
            this.panelFooter.ResumeLayout(false);
            this.panelFooter.PerformLayout();
            this.toolStripAddButtons.ResumeLayout(false);
            this.toolStripAddButtons.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPageEditor.ResumeLayout(false);
            this.tabPageWizard.ResumeLayout(false);
            this.tabPageWizard.PerformLayout();
            this.toolStripWizardAdd.ResumeLayout(false);
            this.toolStripWizardAdd.PerformLayout();
            this.panelSearchWizard.ResumeLayout(false);
            this.panelSearchWizard.PerformLayout();
            this.toolStripNavigation.ResumeLayout(false);
            this.toolStripNavigation.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
