/*
 * A two-step DevExpress dialog for exporting part of a playbook. Step 1 shows the playbook tree
 * with checkboxes, where whole pages or single plays are picked. Step 2 collects the output
 * folder, the file name and the options on tabs. BtnExport_Click reads the checked layout from the
 * tree again and takes one of three paths. The selected tab picks PowerPoint conversion, template
 * conversion, or plain export. Plain export renders to EMF files and packs them into a temporary
 * presentation. AsposeSlidesHelper.Export turns that presentation into the final files. The shared
 * static settings fill the controls in OnLoad, and SaveExportSettings writes them back after a
 * successful run; when plays are checked without their page, only the template-based paths are
 * used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using MileNor;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Indexing;
using MileNor.Core.Models;
using MileNor.Core.Models.Export;
using MileNor.Core.Services;
using MileNor.Core.Structs;
using MileNor.Playbook;
using MileNor.Playbook.Controls;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using MileNor.Playbook.Core.Services;
using MileNor.Playbook.Core.Template;
using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Models;

namespace MileNor.Playbook.Forms
{
    /// <summary>
    /// Pick a selection of playbook pages and plays and export it, or convert it to another template.
    /// </summary>
    public class PlaybookExportForm : XtraForm
    {
        /// <summary>
        /// Supplies the playbook that the tree loads and the file names used for the default output
        /// name; the constructor rejects null.
        /// </summary>
        private readonly IPlaybookController _controller;
        /// <summary>
        /// Decided once from the host Office application. It controls whether the Convert to
        /// PowerPoint tab exists and whether PowerPoint template libraries are loaded in OnLoad.
        /// </summary>
        private readonly bool _isVisio;

        // Step 1 - page / play picker.
        private readonly PanelControl _panelStep1;
        /// <summary>
        /// The selection is never cached: GetCheckedLayout is called again on every summary update,
        /// step change and export, so each decision sees the current check state.
        /// </summary>
        private readonly PlaybookTreeListControl _tree;
        private readonly SimpleButton _btnCheckAll;
        private readonly SimpleButton _btnUncheckAll;
        private readonly LabelControl _lblSummary;
        /// <summary>
        /// Starts disabled; UpdateSummary enables it only while at least one page or play is
        /// checked.
        /// </summary>
        private readonly SimpleButton _btnNext;
        private readonly SimpleButton _btnCancel1;

        // Step 2 - output options.
        private readonly PanelControl _panelStep2;
        /// <summary>
        /// Its text is set each time step 2 is shown, depending on whether individual plays are in
        /// the selection.
        /// </summary>
        private readonly LabelControl _lblModeInfo;
        private readonly ButtonEdit _editExportFolder;
        private readonly TextEdit _txtFileName;
        /// <summary>
        /// The selected tab page decides which branch BtnExport_Click runs.
        /// </summary>
        private readonly XtraTabControl _tabControl;
        private readonly XtraTabPage _tabExport;
        private readonly XtraTabPage _tabConvertTemplate;
        /// <summary>
        /// Added to the tab control only when running in Visio, so in other hosts it can never be
        /// the selected page.
        /// </summary>
        private readonly XtraTabPage _tabConvertToPpt;
        /// <summary>
        /// The radio groups store short string keys such as "slide", "standard" or "pptx" in
        /// EditValue. These keys are passed as-is to AsposeSlidesHelper and saved to the export
        /// settings.
        /// </summary>
        private readonly RadioGroup _rgPage;
        private readonly RadioGroup _rgSlideSize;
        private readonly RadioGroup _rgFileType;
        private readonly CheckEdit _cbxUseNote;
        private readonly CheckEdit _cbxNumber;
        /// <summary>
        /// When checked on the Export tab, the selection is first filled into a template; ShowStep
        /// forces it checked and disabled when individual plays are selected.
        /// </summary>
        private readonly CheckEdit _cbxTransform;
        /// <summary>
        /// Picking a folder here repopulates _cmbTemplates through
        /// CmbTemplateFolders_SelectedIndexChanged.
        /// </summary>
        private readonly ComboBoxEdit _cmbTemplateFolders;
        private readonly ComboBoxEdit _cmbTemplates;
        private readonly CheckEdit _cbxFlipLos;
        private readonly ComboBoxEdit _cmbConvTemplateFolders;
        private readonly ComboBoxEdit _cmbConvTemplates;
        private readonly CheckEdit _cbxConvFlipLos;
        private readonly ComboBoxEdit _cmbPptTemplateFolders;
        private readonly ComboBoxEdit _cmbPptTemplates;
        private readonly SimpleButton _btnBack;
        private readonly SimpleButton _btnExport;
        private readonly SimpleButton _btnCancel2;

        /// <summary>
        /// Shared by every instance of the form: OnLoad reads ExportSettings and FillOptions from
        /// it, and SaveExportSettings writes back and saves.
        /// </summary>
        private static readonly IPlaybookSettings _settings = ServiceRegistry.Get<IPlaybookSettings>();

        public PlaybookExportForm(IPlaybookController controller)
        {
            _controller = controller ?? throw new ArgumentNullException("controller");
            // Case-sensitive comparison with the application name reported by the add-in
            // environment.
            _isVisio = ServiceRegistry.AddInEnvironment.OfficeApplication == "Visio";

            // Runs first so the size, caption and start position set below override the values it
            // assigns.
            InitializeComponent();

            this.Text = "Playbook Export";
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimumSize = new Size(640, 560);
            this.Size = new Size(700, 660);

            // ---------------------------------------------------------------
            // Step 1 - the page / play tree.
            // ---------------------------------------------------------------
            _panelStep1 = new PanelControl { Dock = DockStyle.Fill, BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder, Padding = new Padding(8, 8, 8, 0) };

            // Checkboxes are what make page and play selection possible; the rest of the form only
            // reads the check states.
            _tree = new PlaybookTreeListControl
            {
                Dock = DockStyle.Fill,
                ShowCheckBoxes = true
            };
            // Every check change recomputes the counts label and whether Next is enabled.
            _tree.CheckStateChanged += (s, e) => UpdateSummary();

            var step1Buttons = new PanelControl { Dock = DockStyle.Bottom, Height = 46, BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder };
            _btnCancel1 = new SimpleButton { Text = "Cancel", Width = 90 };
            _btnCancel1.Click += (s, e) => this.Close();
            _btnNext = new SimpleButton { Text = "Next >", Width = 90, Enabled = false };
            _btnNext.Click += BtnNext_Click;
            _btnCheckAll = new SimpleButton { Text = "Check All", Width = 90 };
            _btnCheckAll.Click += (s, e) => SetAllChecked(true);
            _btnUncheckAll = new SimpleButton { Text = "Uncheck All", Width = 90 };
            _btnUncheckAll.Click += (s, e) => SetAllChecked(false);
            _lblSummary = new LabelControl { Text = string.Empty };
            step1Buttons.Controls.Add(_btnCancel1);
            step1Buttons.Controls.Add(_btnNext);
            step1Buttons.Controls.Add(_btnCheckAll);
            step1Buttons.Controls.Add(_btnUncheckAll);
            step1Buttons.Controls.Add(_lblSummary);
            // The buttons are positioned by hand, so they are re-laid out on every resize and once
            // now for the initial size.
            step1Buttons.Resize += (s, e) => LayoutStep1Buttons(step1Buttons);
            LayoutStep1Buttons(step1Buttons);

            // The Fill tree is added before the Bottom button strip. WinForms docks in reverse
            // z-order, so the strip takes its 46 pixels first and the tree fills the rest.
            _panelStep1.Controls.Add(_tree);
            _panelStep1.Controls.Add(step1Buttons);

            // ---------------------------------------------------------------
            // Step 2 - the export options, in tabs.
            // ---------------------------------------------------------------
            _panelStep2 = new PanelControl { Dock = DockStyle.Fill, BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder, Visible = false, AutoScroll = true };

            // Running vertical offset for the absolutely positioned rows of step 2; each row
            // advances it by its own height.
            int y = 12;
            _lblModeInfo = new LabelControl
            {
                Location = new Point(24, y),
                AutoSizeMode = LabelAutoSizeMode.Vertical,
                Width = 620
            };
            _lblModeInfo.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            // Leaves room for up to two wrapped lines of the mode text.
            y += 34;

            var lblFolder = new LabelControl { Text = "Export Folder:", Location = new Point(24, y + 3) };
            _editExportFolder = new ButtonEdit { Location = new Point(140, y), Width = 500 };
            _editExportFolder.Properties.Buttons.Clear();
            _editExportFolder.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            _editExportFolder.Properties.ButtonClick += EditExportFolder_ButtonClick;
            y += 30;

            var lblFileName = new LabelControl { Text = "File Name:", Location = new Point(24, y + 3) };
            _txtFileName = new TextEdit { Location = new Point(140, y), Width = 380 };
            y += 36;

            // The tab control fills the space below the rows, which ends at y = 12 + 34 + 30 + 36
            // = 112.
            _tabControl = new XtraTabControl { Location = new Point(16, y) };
            int tabTop = y;
            // The panel starts hidden, so its size is applied again on resize and whenever it
            // becomes visible.
            _panelStep2.Resize += (s, e) => SizeTabControl(tabTop);
            _panelStep2.VisibleChanged += (s, e) => { if (_panelStep2.Visible) SizeTabControl(tabTop); };
            SizeTabControl(tabTop);
            // Switching tabs re-applies the enable rules of the Export tab options.
            _tabControl.SelectedPageChanged += (s, e) => UpdateOptionsUI();

            _tabExport = new XtraTabPage { Text = "Export" };
            int t = 12;
            var lblPage = new LabelControl { Text = "Page Export:", Location = new Point(12, t + 6) };
            _rgPage = CreateRadioGroup(new Point(128, t), 340, 30, 2,
                new RadioGroupItem("slide", "File for each Slide"),
                new RadioGroupItem("single", "Single File"));
            t += 36;
            var lblSlideSize = new LabelControl { Text = "Slide Size:", Location = new Point(12, t + 6) };
            _rgSlideSize = CreateRadioGroup(new Point(128, t), 340, 30, 2,
                new RadioGroupItem("standard", "Standard (4:3)"),
                new RadioGroupItem("widescreen", "Widescreen (16:9)"));
            t += 36;
            var lblFileType = new LabelControl { Text = "File Type:", Location = new Point(12, t + 6) };
            // Four items in two columns need two rows, hence the 60 pixel height and the larger
            // step in t below.
            _rgFileType = CreateRadioGroup(new Point(128, t), 340, 60, 2,
                new RadioGroupItem("pptx", "PowerPoint"),
                new RadioGroupItem("png", "PNG Image"),
                new RadioGroupItem("pdf", "PDF File"),
                new RadioGroupItem("svg", "SVG Image"));
            // The file type decides whether the page-export choice applies, so a change re-runs
            // the enable rules.
            _rgFileType.EditValueChanged += (s, e) => UpdateOptionsUI();
            t += 68;
            _cbxUseNote = new CheckEdit { Text = "Slide Notes Text for Filename", Location = new Point(12, t), Width = 220 };
            _cbxNumber = new CheckEdit { Text = "Prefix Slide No", Location = new Point(248, t), Width = 160 };
            t += 34;
            _cbxTransform = new CheckEdit { Text = "Transpose to Template", Location = new Point(12, t), Width = 180 };
            // Toggling transpose enables or disables the template pickers and the Flip LOS box.
            _cbxTransform.CheckedChanged += (s, e) => UpdateOptionsUI();
            _cbxFlipLos = new CheckEdit { Text = "Flip LOS", Location = new Point(198, t), Width = 80 };
            t += 28;
            var lblTemplateFolders = new LabelControl { Text = "Template Folder:", Location = new Point(32, t + 3) };
            _cmbTemplateFolders = CreateCombo(new Point(168, t), 440);
            // Changing the folder reloads the template list and preselects the last-used template
            // if it is in that folder.
            _cmbTemplateFolders.SelectedIndexChanged += CmbTemplateFolders_SelectedIndexChanged;
            t += 28;
            var lblTemplates = new LabelControl { Text = "Template:", Location = new Point(32, t + 3) };
            _cmbTemplates = CreateCombo(new Point(168, t), 440);
            _tabExport.Controls.AddRange(new Control[] { lblPage, _rgPage, lblSlideSize, _rgSlideSize, lblFileType, _rgFileType, _cbxUseNote, _cbxNumber, _cbxTransform, _cbxFlipLos, lblTemplateFolders, _cmbTemplateFolders, lblTemplates, _cmbTemplates });

            _tabConvertTemplate = new XtraTabPage { Text = "Convert Template" };
            int c = 12;
            var lblConvInfo = new LabelControl
            {
                Text = "Converts the selection from its current template to another template. The converted file is saved to the export folder.",
                Location = new Point(12, c),
                AutoSizeMode = LabelAutoSizeMode.Vertical,
                Width = 600
            };
            lblConvInfo.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            c += 40;
            var lblConvFolders = new LabelControl { Text = "Template Folder:", Location = new Point(12, c + 3) };
            _cmbConvTemplateFolders = CreateCombo(new Point(148, c), 460);
            // Reloads the conversion template list for the chosen folder and selects its first
            // entry.
            _cmbConvTemplateFolders.SelectedIndexChanged += CmbConvTemplateFolders_SelectedIndexChanged;
            c += 40;
            var lblConvTemplates = new LabelControl { Text = "Template:", Location = new Point(12, c + 3) };
            _cmbConvTemplates = CreateCombo(new Point(148, c), 460);
            c += 44;
            _cbxConvFlipLos = new CheckEdit { Text = "Flip LOS", Location = new Point(12, c), Width = 80 };
            _tabConvertTemplate.Controls.AddRange(new Control[] { lblConvInfo, lblConvFolders, _cmbConvTemplateFolders, lblConvTemplates, _cmbConvTemplates, _cbxConvFlipLos });

            _tabConvertToPpt = new XtraTabPage { Text = "Convert to PowerPoint" };
            int p = 12;
            var lblPptInfo = new LabelControl
            {
                Text = "Converts the selected Visio drawings to a PowerPoint template. The new presentation is saved to the export folder.",
                Location = new Point(12, p),
                AutoSizeMode = LabelAutoSizeMode.Vertical,
                Width = 600
            };
            lblPptInfo.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            p += 40;
            var lblPptFolders = new LabelControl { Text = "PowerPoint Folder:", Location = new Point(12, p + 3) };
            _cmbPptTemplateFolders = CreateCombo(new Point(160, p), 448);
            // Reloads the PowerPoint template list for the chosen folder from the PowerPoint
            // template service.
            _cmbPptTemplateFolders.SelectedIndexChanged += CmbPptTemplateFolders_SelectedIndexChanged;
            p += 40;
            var lblPptTemplates = new LabelControl { Text = "PowerPoint Template:", Location = new Point(12, p + 3) };
            _cmbPptTemplates = CreateCombo(new Point(160, p), 448);
            _tabConvertToPpt.Controls.AddRange(new Control[] { lblPptInfo, lblPptFolders, _cmbPptTemplateFolders, lblPptTemplates, _cmbPptTemplates });

            _tabControl.TabPages.Add(_tabExport);
            _tabControl.TabPages.Add(_tabConvertTemplate);
            // Convert to PowerPoint only makes sense when the source drawings come from Visio.
            if (_isVisio)
                _tabControl.TabPages.Add(_tabConvertToPpt);

            var step2Buttons = new PanelControl { Dock = DockStyle.Bottom, Height = 46, BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder };
            _btnCancel2 = new SimpleButton { Text = "Cancel", Width = 90 };
            _btnCancel2.Click += (s, e) => this.Close();
            _btnExport = new SimpleButton { Text = "Export", Width = 90 };
            _btnExport.Click += BtnExport_Click;
            _btnBack = new SimpleButton { Text = "< Back", Width = 90 };
            // Going back only swaps panels; the step-2 mode is worked out again when Next is
            // pressed.
            _btnBack.Click += (s, e) => ShowStep(1);
            step2Buttons.Controls.Add(_btnCancel2);
            step2Buttons.Controls.Add(_btnExport);
            step2Buttons.Controls.Add(_btnBack);
            step2Buttons.Resize += (s, e) => LayoutStep2Buttons(step2Buttons);
            LayoutStep2Buttons(step2Buttons);

            // These children sit at fixed positions; only the button strip added next is docked.
            _panelStep2.Controls.AddRange(new Control[] { _lblModeInfo, lblFolder, _editExportFolder, lblFileName, _txtFileName, _tabControl });
            _panelStep2.Controls.Add(step2Buttons);

            // Both panels are docked Fill on top of each other, and ShowStep keeps exactly one of
            // them visible for steps 1 and 2.
            this.Controls.Add(_panelStep2);
            this.Controls.Add(_panelStep1);
        }

        /// <summary>
        /// Sets the base form properties and loads the window icon image from the form's resource
        /// file.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PlaybookExportForm));
            this.SuspendLayout();
            this.ClientSize = new Size(298, 268);
            this.IconOptions.Image = (Image)resources.GetObject("PlaybookExportForm.IconOptions.Image");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlaybookExportForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        // Creates a transparent, borderless radio group.
        private static RadioGroup CreateRadioGroup(Point location, int width, int height, int columns, params RadioGroupItem[] items)
        {
            var group = new RadioGroup { Location = location, Size = new Size(width, height) };
            // The transparent back colour only takes effect with UseBackColor set, so the tab page
            // background shows through.
            group.Properties.Appearance.BackColor = Color.Transparent;
            group.Properties.Appearance.Options.UseBackColor = true;
            group.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // Items flow across the columns: with 2 columns, two items give one row and four give
            // two rows.
            group.Properties.Columns = columns;
            group.Properties.Items.AddRange(items);
            return group;
        }

        private static ComboBoxEdit CreateCombo(Point location, int width)
        {
            var combo = new ComboBoxEdit { Location = location, Width = width };
            // With the text editor disabled, the user can only pick listed objects. The
            // SelectedItem type checks in the handlers and in BtnExport_Click rely on this.
            combo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            return combo;
        }

        private void SizeTabControl(int tabTop)
        {
            // Width leaves 16 pixels on each side to match the tab control's x of 16. Height
            // subtracts the top offset, the 46 pixel button strip and an 8 pixel gap, with at
            // least 100. Example: a client height of 600 with tabTop 112 gives 600 - 112 - 46 - 8
            // = 434. A client height of 200 would give 34, which is raised to 100, and the panel's
            // AutoScroll lets the rest scroll.
            _tabControl.Size = new Size(_panelStep2.ClientSize.Width - 32, Math.Max(100, _panelStep2.ClientSize.Height - tabTop - 46 - 8));
        }

        private void LayoutStep1Buttons(PanelControl panel)
        {
            // Centres the buttons vertically in the strip.
            int y = (panel.Height - _btnCancel1.Height) / 2;
            // Cancel and Next are right-aligned with 6 pixel gaps; Check All and Uncheck All start
            // at the left. The summary label follows them, 5 pixels lower so its text lines up
            // with the button captions.
            _btnCancel1.Location = new Point(panel.Width - _btnCancel1.Width - 10, y);
            _btnNext.Location = new Point(_btnCancel1.Left - _btnNext.Width - 6, y);
            _btnCheckAll.Location = new Point(10, y);
            _btnUncheckAll.Location = new Point(_btnCheckAll.Right + 6, y);
            _lblSummary.Location = new Point(_btnUncheckAll.Right + 12, y + 5);
        }

        private void LayoutStep2Buttons(PanelControl panel)
        {
            // Same arrangement as step 1: Cancel and Export on the right, Back on the left.
            int y = (panel.Height - _btnCancel2.Height) / 2;
            _btnCancel2.Location = new Point(panel.Width - _btnCancel2.Width - 10, y);
            _btnExport.Location = new Point(_btnCancel2.Left - _btnExport.Width - 6, y);
            _btnBack.Location = new Point(10, y);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base call raises the Load event before the controls are filled from settings.
            base.OnLoad(e);

            ExportSettings settings = _settings.ExportSettings;
            // Each control falls back to a fixed default when no export settings exist. The folder
            // falls back to the add-in's documents path.
            _editExportFolder.EditValue = settings?.ExportFolder ?? ServiceRegistry.AddInEnvironment.AppDocumentsPath;
            // Default file name: the first playbook file name without its extension, with invalid
            // characters replaced by "_". "Playbook Export" is used when the controller returns no
            // file names.
            _txtFileName.Text = FileHelper.MakeValidFileName(Path.GetFileNameWithoutExtension(_controller.GetFileNames().FirstOrDefault() ?? "Playbook Export"), "_");
            _rgPage.EditValue = settings?.PageFile ?? "slide";
            _rgSlideSize.EditValue = settings?.SlideSize ?? "standard";
            _rgFileType.EditValue = settings?.FileType ?? "pptx";
            _cbxUseNote.Checked = settings?.UseNotes ?? false;
            _cbxNumber.Checked = settings?.NumberPrefix ?? false;
            _cbxFlipLos.Checked = settings?.FlipLos ?? false;

            // Template folders from the configured template libraries.
            List<JALRITECLibrary> libraries = ServiceRegistry.SettingsService.Default.Libraries["Templates"];
            // Both template-folder combos are cleared and given the same library objects, so a
            // second load never duplicates entries.
            _cmbTemplateFolders.Properties.Items.Clear();
            _cmbConvTemplateFolders.Properties.Items.Clear();
            if (libraries != null)
            {
                _cmbTemplateFolders.Properties.Items.AddRange(libraries);
                _cmbConvTemplateFolders.Properties.Items.AddRange(libraries);
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which fills the matching template
            // combo. Both combos hold the same items, so checking one count covers both.
            if (_cmbTemplateFolders.Properties.Items.Count > 0)
            {
                _cmbTemplateFolders.SelectedIndex = 0;
                _cmbConvTemplateFolders.SelectedIndex = 0;
            }

            if (_isVisio)
            {
                // PowerPoint template libraries come from the separately loaded PowerPoint
                // settings, not from the current add-in's settings.
                Settings pptSettings = Settings.LoadPowerPointSettings();
                List<JALRITECLibrary> pptLibraries = pptSettings?.Libraries["Templates"];
                _cmbPptTemplateFolders.Properties.Items.Clear();
                if (pptLibraries != null && pptLibraries.Count > 0)
                {
                    _cmbPptTemplateFolders.Properties.Items.AddRange(pptLibraries);
                    _cmbPptTemplateFolders.SelectedIndex = 0;
                }
                else
                {
                    // Without PowerPoint libraries the tab stays visible but disabled, so it
                    // cannot be chosen and the convert-to-PowerPoint branch cannot run.
                    _tabConvertToPpt.PageEnabled = false;
                }
            }

            // Shows a wait cursor while the tree loads; the finally block restores it even if
            // loading throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                _tree.LoadPlaybook(_controller);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            // Sets the label and the Next button for whatever is checked after loading.
            UpdateSummary();
        }

        private void SetAllChecked(bool isChecked)
        {
            var treeList = _tree.TreeList;
            // BeginUpdate/EndUpdate batch the check changes into one repaint; EndUpdate sits in
            // finally so the tree is never left locked.
            treeList.BeginUpdate();
            try
            {
                // GetNodeList returns the nodes as one flat list, so pages and their plays are all
                // set to the same state.
                foreach (TreeListNode node in treeList.GetNodeList())
                    node.CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked;
            }
            finally
            {
                treeList.EndUpdate();
            }
            // Runs once after the batch so the label and the Next button reflect the final state.
            UpdateSummary();
        }

        private void UpdateSummary()
        {
            // The layout pairs each page node with its checked play nodes.
            var layout = _tree.GetCheckedLayout();
            // A page counts when it is checked as a whole.
            int pageCount = layout.Count(p => _tree.IsPageChecked(p.Key));
            // Plays count only under pages that are not wholly checked, so a whole page is not
            // counted twice. Example: page A fully checked with 3 plays, and page B unchecked with
            // 2 of its plays checked, gives "1 page, 2 plays selected".
            int playCount = layout.Where(p => !_tree.IsPageChecked(p.Key)).Sum(p => p.Value.Count);
            _btnNext.Enabled = pageCount > 0 || playCount > 0;
            _lblSummary.Text = _btnNext.Enabled
                ? string.Format("{0} page{1}, {2} play{3} selected", pageCount, pageCount == 1 ? "" : "s", playCount, playCount == 1 ? "" : "s")
                : "Nothing selected";
        }

        // True when any checked play belongs to a page that isn't checked as a whole, which means the
        // export has to be template-based (it transposes those plays into template slots).
        private bool HasIndividualSlots(List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>> layout)
        {
            // A page that is neither wholly checked nor has checked plays does not count. Example:
            // the layout from the summary example is true because of page B; with page B removed
            // it is false.
            return layout.Any(p => !_tree.IsPageChecked(p.Key) && p.Value.Count > 0);
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            var layout = _tree.GetCheckedLayout();
            // The layout can be empty when Next is triggered without any checked items; nothing
            // happens then.
            if (layout.Count == 0) return;

            // Warn about checked plays whose file could not be found before going on to the options.
            var missing = layout.SelectMany(p => p.Value).Where(m => m.IsFileMissing).Select(m => Path.GetFileName(m.FilePath)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (missing.Count > 0)
            {
                // Lists at most 10 names. Example: 13 missing files show 10 names followed by
                // "...and 3 more".
                string message = "The following selected plays reference files that could not be found:" + Environment.NewLine + Environment.NewLine +
                    string.Join(Environment.NewLine, missing.Take(10)) + (missing.Count > 10 ? Environment.NewLine + "...and " + (missing.Count - 10) + " more" : string.Empty) + Environment.NewLine + Environment.NewLine +
                    "Open the Playbook Manager and use \"Update File Location...\" on the highlighted plays, then try the export again.";
                XtraMessageBox.Show(this, message, "Files Not Found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The warning blocks the move to step 2; the user stays on the picker.
                return;
            }

            ShowStep(2);
        }

        private void ShowStep(int step)
        {
            if (step == 2)
            {
                // Recomputed on every entry to step 2 because the selection may have changed after
                // Back.
                bool individualSlots = HasIndividualSlots(_tree.GetCheckedLayout());
                if (individualSlots)
                {
                    // Checked before UpdateOptionsUI runs so the template pickers come out
                    // enabled. Individual plays can only be exported by filling them into a
                    // template.
                    _cbxTransform.Checked = true;
                    _cbxTransform.Enabled = false;
                    _lblModeInfo.Text = "Individual plays are selected, so the export must be transposed to a template.";
                }
                else
                {
                    // When the selection is only whole pages again, the box becomes editable but
                    // keeps its previous checked state.
                    _cbxTransform.Enabled = true;
                    _lblModeInfo.Text = "Whole pages/slides are selected. They will be merged into the new presentation, or optionally transposed to a template.";
                }
                UpdateOptionsUI();
            }

            _panelStep1.Visible = step == 1;
            _panelStep2.Visible = step == 2;
        }

        // Enables/disables the dependent option controls based on the current type / template checkbox.
        private void UpdateOptionsUI()
        {
            string fileType = _rgFileType.EditValue as string;
            // Page export (one file per slide or a single file) only applies to PowerPoint and
            // PDF. For PNG and SVG the group is disabled, but its value is still passed to
            // AsposeSlidesHelper.Export.
            _rgPage.Enabled = fileType == "pptx" || fileType == "pdf";

            bool individual = HasIndividualSlots(_tree.GetCheckedLayout());
            // Repeats ShowStep's rule so tab switches and file-type changes cannot re-enable the
            // box while individual plays are selected.
            _cbxTransform.Enabled = !individual;

            bool transform = _cbxTransform.Checked;
            // The template controls follow the checkbox, including when it is forced checked and
            // disabled.
            _cmbTemplateFolders.Enabled = transform;
            _cmbTemplates.Enabled = transform;
            _cbxFlipLos.Enabled = transform;
        }

        private void CmbConvTemplateFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // If the folder has no templates, the list is left empty with no selection, and
            // BtnExport_Click then warns that no template is selected.
            if (_cmbConvTemplateFolders.SelectedItem is JALRITECLibrary library)
            {
                var items = ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(library).ToList();
                _cmbConvTemplates.Properties.Items.Clear();
                _cmbConvTemplates.Properties.Items.AddRange(items);
                if (items.Count > 0)
                {
                    _cmbConvTemplates.SelectedIndex = 0;
                }
            }
        }

        private void CmbTemplateFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_cmbTemplateFolders.SelectedItem is JALRITECLibrary library)
            {
                // Jump straight to the template last used for export, if it's in this folder.
                string settingsTemplate = !string.IsNullOrEmpty(_settings.ExportSettings?.SelectedTemplate)
                    ? Path.GetFileNameWithoutExtension(_settings.ExportSettings.SelectedTemplate) : null;
                var items = ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(library).ToList();
                // The comparison ignores case, and FindIndex returns -1 when there is no match;
                // the -1 is replaced by 0 below.
                int index = items.FindIndex(t => t.NameToEdit.Equals(settingsTemplate, StringComparison.OrdinalIgnoreCase));
                _cmbTemplates.Properties.Items.Clear();
                _cmbTemplates.Properties.Items.AddRange(items);
                if (items.Count > 0)
                {
                    _cmbTemplates.SelectedIndex = index < 0 ? 0 : index;
                }
            }
        }

        private void CmbPptTemplateFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_cmbPptTemplateFolders.SelectedItem is JALRITECLibrary library)
            {
                // PowerPoint templates are listed through the static PowerPointTemplateService,
                // not the registered ITemplateService used for the other two tabs.
                var items = PowerPointTemplateService.GetLibraryTemplateItems(library).ToList();
                _cmbPptTemplates.Properties.Items.Clear();
                _cmbPptTemplates.Properties.Items.AddRange(items);
                if (items.Count > 0)
                {
                    _cmbPptTemplates.SelectedIndex = 0;
                }
            }
        }

        private void EditExportFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The picker starts in the folder currently in the box.
            var folderPicker = new FolderPicker { Title = "Select Export Folder", InputPath = _editExportFolder.EditValue as string };
            // The box changes only when the dialog returns true; cancelling keeps the old value.
            if (folderPicker.ShowDialog(Handle, false) == true)
            {
                _editExportFolder.EditValue = folderPicker.ResultPath;
            }
        }

        private void BtnExport_Click(object sender, EventArgs e)
        {
            // Validation happens before any work, and each failure leaves the form open on step 2.
            string folder = _editExportFolder.EditValue as string;
            if (string.IsNullOrWhiteSpace(folder))
            {
                ServiceRegistry.AlertService.ShowWarning("Select an export folder first.", "Playbook Export");
                return;
            }
            if (string.IsNullOrWhiteSpace(_txtFileName.Text))
            {
                ServiceRegistry.AlertService.ShowWarning("Enter a file name first.", "Playbook Export");
                return;
            }

            // CreateDirectory does nothing when the folder already exists. If creating it fails,
            // the error is reported and the export stops.
            try { Directory.CreateDirectory(folder); } catch (Exception ex) { ServiceRegistry.MessageService.HandleException("The export folder " + folder + " could not be created.", ex); return; }

            // Read again so the export uses the current checks; an empty selection sends the user
            // back to the picker.
            var layout = _tree.GetCheckedLayout();
            if (layout.Count == 0)
            {
                ShowStep(1);
                return;
            }

            // The selected tab picks the mode. Transpose is only considered on the Export tab, so
            // a checked box has no effect on the conversion tabs.
            bool convertToPpt = _tabControl.SelectedTabPage == _tabConvertToPpt;
            bool convertTemplate = _tabControl.SelectedTabPage == _tabConvertTemplate;
            bool transpose = !convertToPpt && !convertTemplate && _cbxTransform.Checked;

            // Each mode needs a template of its own tab to be selected before the wait panel is
            // shown.
            if (convertToPpt && !(_cmbPptTemplates.SelectedItem is ITemplateItem))
            {
                ServiceRegistry.AlertService.ShowWarning("Select a PowerPoint template to convert to.", "Playbook Export");
                return;
            }
            if (convertTemplate && !(_cmbConvTemplates.SelectedItem is ITemplateItem))
            {
                ServiceRegistry.AlertService.ShowWarning("Select a template to convert to.", "Playbook Export");
                return;
            }
            if (transpose && !(_cmbTemplates.SelectedItem is ITemplateItem))
            {
                ServiceRegistry.AlertService.ShowWarning("Select a template to transpose to.", "Playbook Export");
                return;
            }

            // Declared outside the try so the finally block can delete the rendered images and the
            // temporary transposed file on every exit, including the early returns.
            var filePaths = new List<string>();
            string tempPptx = null;
            try
            {
                // The wait panel is hidden before each message box, because otherwise it would
                // stay over the dialog.
                ServiceRegistry.WaitingService.ShowPanelWait("Exporting playbook selection...");

                // Individually selected plays are handled through the template path, item by item.
                bool slotMode = HasIndividualSlots(layout);
                // The same sanitising as the default name, so typed names with invalid characters
                // still make a valid path.
                string fileName = FileHelper.MakeValidFileName(_txtFileName.Text, "_");
                FillOptions options = _settings.FillOptions;
                // Convert Template uses its own Flip LOS box. The Export tab applies its box only
                // when transposing. Convert to PowerPoint always gets false, because transpose is
                // false on that tab.
                options.FlipDrawingLos = convertTemplate ? _cbxConvFlipLos.Checked : (transpose && _cbxFlipLos.Checked);
                // Ordinals of the wholly checked pages in ascending order. Example: pages with
                // ordinals 5 and 2 checked give [2, 5]. The array is empty when only individual
                // plays are checked.
                int[] currentPages = layout.Where(p => _tree.IsPageChecked(p.Key) && p.Key.PageInfo != null).Select(p => p.Key.PageInfo.Ordinal).OrderBy(o => o).ToArray();

                if (convertToPpt)
                {
                    // Visio-only conversion to a PowerPoint template.
                    var pptItem = (ITemplateItem)_cmbPptTemplates.SelectedItem;
                    // Never overwrites: an existing output gets a numbered name instead.
                    string outPath = GetUniquePath(folder, fileName, ".pptx");

                    // In whole-page mode these are the fillable items of the active file on the
                    // checked pages; in slot mode they are the checked plays.
                    List<ILibraryItem> items = GetSelectedItems(layout, slotMode, currentPages);
                    if (items.Count == 0)
                    {
                        ServiceRegistry.WaitingService.Hide();
                        ServiceRegistry.AlertService.ShowWarning("No drawings were found in the selection, please ensure the selection contains JALRITEC Templates.", "No Files");
                        return;
                    }

                    PowerPointTemplateExportService.ItemsToPowerPointTemplate(pptItem.FilePath, items, outPath, false, options);

                    ServiceRegistry.WaitingService.Hide();
                    SaveExportSettings(folder);
                    // The form closes before the success prompt, so that prompt is shown without
                    // an owner window.
                    this.Close();
                    if (XtraMessageBox.Show("Conversion has successfully completed.  Did you want to view the output folder?", "Conversion Completed", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        FileHelper.ExploreFolder(folder, true);
                    return;
                }

                // Template-based outputs use the file extension of the host Office application
                // type.
                string extension = OfficeSettingTypes.GetExtension(AddInSettings.OfficeType);

                if (convertTemplate)
                {
                    // Template-to-template convert; works on whole pages as well as individually selected plays.
                    var targetItem = (ITemplateItem)_cmbConvTemplates.SelectedItem;
                    string outPath = GetUniquePath(folder, fileName, extension);
                    var service = ServiceRegistry.Get<ITemplateExportService>();
                    // Individual plays are rebuilt item by item into the target template. Whole
                    // pages are converted from the active file, limited to the checked page
                    // ordinals.
                    if (slotMode)
                    {
                        List<ILibraryItem> items = GetSelectedItems(layout, true, currentPages);
                        if (items.Count == 0)
                        {
                            ServiceRegistry.WaitingService.Hide();
                            ServiceRegistry.AlertService.ShowWarning("No drawings were found in the selection.", "No Files");
                            return;
                        }
                        service.ItemsToTemplate(targetItem.FilePath, items, outPath, false, options);
                    }
                    else
                    {
                        service.ActiveFileToNewTemplate(targetItem.FilePath, outPath, options, currentPages);
                    }

                    ServiceRegistry.WaitingService.Hide();
                    SaveExportSettings(folder);
                    this.Close();
                    if (XtraMessageBox.Show("Template conversion has successfully completed.  Did you want to view the output folder?", "Conversion Completed", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        FileHelper.ExploreFolder(folder, true);
                    return;
                }

                // Names are gathered only when the slide-notes option is on; a null list means
                // Export builds file names without them.
                List<string> pageNames = _cbxUseNote.Checked ? GetSelectedPageNames(layout, slotMode) : null;
                if (transpose)
                {
                    var templateItem = (ITemplateItem)_cmbTemplates.SelectedItem;
                    // The transposed file goes to a random temporary path rather than the export
                    // folder, and the finally block deletes it.
                    tempPptx = FileHelper.GetRandomFilePathForExtension("JALRITECExport", extension);
                    var service = ServiceRegistry.Get<ITemplateExportService>();
                    if (slotMode)
                    {
                        List<ILibraryItem> items = GetSelectedItems(layout, true, currentPages);
                        if (items.Count == 0)
                        {
                            ServiceRegistry.WaitingService.Hide();
                            ServiceRegistry.AlertService.ShowWarning("No drawings were found in the selection.", "No Files");
                            return;
                        }
                        service.ItemsToTemplate(templateItem.FilePath, items, tempPptx, false, options);
                    }
                    else
                    {
                        service.ActiveFileToNewTemplate(templateItem.FilePath, tempPptx, options, currentPages);
                    }
                    // Renders each page of the transposed file to an image file; these paths are
                    // deleted in finally.
                    filePaths = ServiceRegistry.ExportService.FileToEmfs(tempPptx);
                    // The transposed pages are named for the plays they hold.
                    if (pageNames != null) pageNames = MileNor.Playbook.Core.Template.PlaybookFileMetadataRewriter.GetPagePlayNames(tempPptx);
                }
                else
                {
                    // No transpose - render the checked pages of the active file directly.
                    filePaths = ServiceRegistry.ExportService.ActiveFileToEmfs(currentPages);
                }

                // Every non-PowerPoint path ends here: the rendered files are packed into a
                // presentation in a private temporary folder. That presentation is only an intermediate and
                // is deleted once Export has written the real outputs, so the final files come
                // from AsposeSlidesHelper.Export, not from this call.
                string intermediateFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                // The temporary folder name is a GUID in the "N" format (32 hex digits, no
                // hyphens), so each export gets its own folder.
                Directory.CreateDirectory(intermediateFolder);
                // The slide size falls back to "standard" if the radio group holds no string.
                string pptx = AsposeSlidesHelper.EmfsToPowerPointTemplate(Path.Combine(intermediateFolder, fileName + ".pptx"), filePaths, _rgSlideSize.EditValue as string ?? "standard");
                // The real outputs: page mode, file type, optional note names and the slide-number
                // prefix choice control how the intermediate is split and written into the export
                // folder.
                AsposeSlidesHelper.Export(pptx, folder, _rgPage.EditValue as string ?? "slide", _rgFileType.EditValue as string ?? "pptx", pageNames, _cbxNumber.Checked, null, null);
                // Deleting the intermediate presentation relies on Export having already written
                // its files. The intermediate lives outside the export folder, so this delete
                // never touches an output or an existing file there.
                FileHelper.SafeDeleteFile(pptx);
                // Directory.Delete is not recursive and fails on a non-empty folder. Those errors
                // are ignored so leftover temp files never turn a finished export into a failure.
                try { Directory.Delete(intermediateFolder); } catch (IOException) { } catch (UnauthorizedAccessException) { }
                // Reports the export folder as changed to the play index.
                PlayIndexChanges.FolderChanged(folder);

                ServiceRegistry.WaitingService.Hide();
                SaveExportSettings(folder);
                // Unlike the conversion branches, the prompt is owned by this form and the form
                // closes only after it is answered.
                if (XtraMessageBox.Show(this, "Export has successfully completed.  Did you want to view the output folder?", "Export Completed", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    FileHelper.ExploreFolder(folder, true);
                this.Close();
            }
            catch (Exception ex)
            {
                // On failure the form stays open so the options can be changed and Export pressed
                // again.
                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleException("An error occurred exporting the playbook selection.", ex);
            }
            finally
            {
                // Cleanup runs after success, failure and early returns alike; the wait panel is
                // hidden again on every exit path.
                if (tempPptx != null)
                    FileHelper.SafeDeleteFile(tempPptx);
                foreach (string file in filePaths)
                    FileHelper.SafeDeleteFile(file);
                ServiceRegistry.WaitingService.Hide();
            }
        }

        // The template items to export: either every fillable item on the checked pages
        // (no individual plays selected) or the checked individual plays.
        private List<ILibraryItem> GetSelectedItems(List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>> layout, bool slotMode, int[] pageRange)
        {
            if (!slotMode)
            {
                // An empty page range is passed as null to the export service. Only items that can
                // be filled are kept.
                return ServiceRegistry.Get<ITemplateExportService>().GetItemsFromActiveFile(pageRange.Length > 0 ? pageRange : null).Where(x => x.CanFill).ToList();
            }

            // Slot mode walks every page in the layout, so plays under wholly checked pages are
            // included too; pageRange is not used here.
            var items = new List<ILibraryItem>();
            foreach (var pair in layout)
            {
                foreach (var play in pair.Value)
                {
                    var slot = play.Slot;
                    // Empty, blank or unnamed slots have no drawing to fill and are skipped.
                    if (slot == null || !slot.IsFilled || slot.IsBlank || string.IsNullOrEmpty(slot.Filename))
                        continue;
                    // The item is built from the slot's file name. Null results and items that
                    // cannot be filled are dropped, so the list can end up empty and the callers
                    // then warn.
                    ILibraryItem item = LibraryFactory.CreateItem(slot.Filename);
                    if (item != null && item.CanFill)
                        items.Add(item);
                }
            }
            return items;
        }

        // The playbook pages of the selection, used as slide notes text for "Slide Notes Text for Filename".
        private List<string> GetSelectedPageNames(List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>> layout, bool slotMode)
        {
            if (slotMode)
            {
                // In slot mode the names are the play file names without extension, taken from
                // every page in the layout, in layout order.
                return layout.SelectMany(p => p.Value).Where(s => s.Slot != null && !string.IsNullOrEmpty(s.Slot.Filename)).Select(s => Path.GetFileNameWithoutExtension(s.Slot.Filename)).ToList();
            }
            // Otherwise the names are the captions of the wholly checked pages, in layout order.
            return layout.Where(p => _tree.IsPageChecked(p.Key)).Select(p => p.Key.Caption).ToList();
        }

        private void SaveExportSettings(string exportFolder)
        {
            ExportSettings es = _settings.ExportSettings;
            // Nothing is saved when there is no ExportSettings object.
            if (es == null) return;
            // Runs after conversions as well, so the Export tab values and folder are saved even
            // when another tab was used.
            es.ExportFolder = exportFolder;
            es.PageFile = _rgPage.EditValue as string ?? es.PageFile;
            es.SlideSize = _rgSlideSize.EditValue as string ?? es.SlideSize;
            es.FileType = _rgFileType.EditValue as string ?? es.FileType;
            es.UseNotes = _cbxUseNote.Checked;
            es.NumberPrefix = _cbxNumber.Checked;
            es.FlipLos = _cbxFlipLos.Checked;
            // The saved template only changes when transpose is checked. It is the one
            // CmbTemplateFolders_SelectedIndexChanged preselects next time.
            if (_cbxTransform.Checked && _cmbTemplates.SelectedItem is ITemplateItem templateItem)
                es.SelectedTemplate = templateItem.FilePath;
            _settings.Save();
        }

        /// <summary>
        /// Returns the first non-existent file path in the sequence <paramref name="folder"/>\<paramref name="name"/><paramref name="extension"/>,
        /// <paramref name="folder"/>\<paramref name="name"/> (1)<paramref name="extension"/>, <paramref name="folder"/>\<paramref name="name"/> (2)<paramref name="extension"/>, ...
        /// </summary>
        private static string GetUniquePath(string folder, string name, string extension)
        {
            // A blank name becomes "Export" before invalid characters are replaced.
            string baseName = FileHelper.MakeValidFileName(string.IsNullOrWhiteSpace(name) ? "Export" : name, "_");
            string path = PathLimits.FitFilePath(folder, baseName, extension);
            int num = 1;
            // The counter starts at 1 and goes up until a free path is found. Example: if
            // "Game.pptx" and "Game (1).pptx" exist, the result is "Game (2).pptx". The suffix is
            // passed together with the extension, so the base name goes to FitFilePath unchanged.
            while (File.Exists(path))
            {
                path = PathLimits.FitFilePath(folder, baseName, " (" + (num++) + ")" + extension);
            }
            return path;
        }
    }
}
