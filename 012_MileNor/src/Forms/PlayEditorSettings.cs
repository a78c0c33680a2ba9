/*
 * A settings dialog for editing two ordered lists of library files, shape libraries and drawing
 * libraries, plus two flags, for either the PowerPoint host or the Visio host. OnLoad reads that
 * host's lists from Settings.Default into two list views and stores a copy of each library in the
 * item's Tag. Moving, removing, renaming and setting the order change only those items and copies.
 * Only buttonOk turns the views back into new PlayLibrary objects, numbered by position, and saves
 * them, so Cancel drops list edits; the last-used folders are saved as soon as files are picked.
 * UpdateUI runs after selection and list changes to keep buttons and the order groups in step with
 * the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using MileNor.Core.PlayEditing;
using MileNor.Properties;

namespace MileNor.Forms
{
    public class PlayEditorSettings : Form
    {
        #region Fields

        /// <summary>
        /// Host chosen by the caller. PowerPoint selects the PowerPoint lists, file filters and
        /// background checkbox; any other value selects the Visio lists.
        /// </summary>
        readonly ADXOfficeHostApp _hostType;

        #endregion // Fields

        #region Construction

        public PlayEditorSettings(ADXOfficeHostApp hostType)
        {
            _hostType = hostType;
            // Only stores the host here; the controls are filled later in OnLoad.
            InitializeComponent();
        }

        #endregion // Construction

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Creates an empty settings object when none is stored, so later reads here and in the
            // add handlers can dereference it; it is saved only by an add or by OK.
            if (Settings.Default.PlayEditorSettings == null)
            {
                Settings.Default.PlayEditorSettings = new Core.PlayEditing.PlayEditorSettings();
            }
            
            var settings = Settings.Default.PlayEditorSettings;

            // Any host other than PowerPoint reads the Visio lists. The setters drop entries whose
            // file no longer exists.
            SelectedShapeLibraries = _hostType == ADXOfficeHostApp.ohaPowerPoint ? settings.PowerPointShapeLibraries : settings.VisioShapeLibraries;
            SelectedDrawingLibraries = _hostType == ADXOfficeHostApp.ohaPowerPoint ? settings.PowerPointDrawingLibraries : settings.VisioDrawingLibraries;
            AlwaysOpenPlayEditor = settings.AlwaysOpenPlayEditor;
            OverwriteBackground = settings.OverwriteBackground;
            // For Visio the checkbox is hidden, but its value is still loaded and written back
            // unchanged on OK.
            cbxOverwriteBackground.Visible = _hostType == ADXOfficeHostApp.ohaPowerPoint;

            // Sets the enabled state of the buttons and order groups for the selection as loaded.
            UpdateUI();
        }

        #endregion // Event Handlers

        #region Public Interface

        /// <summary>
        /// Returns the Tag objects themselves, not copies, so setting ZOrder on a result changes
        /// the copy held by that list item. A new list is built on each read.
        /// </summary>
        IEnumerable<PlayLibrary> UISelectedShapeLibraries
        {
            get
            {
                var result = new List<PlayLibrary>();
                foreach (ListViewItem listViewItem in lvShapeLibraries.SelectedItems)
                {
                    result.Add(listViewItem.Tag as PlayLibrary);
                }
                return result;
            }
        }

        IEnumerable<PlayLibrary> UISelectedDrawingLibraries
        {
            get
            {
                var result = new List<PlayLibrary>();
                foreach (ListViewItem listViewItem in lvDrawingLibraries.SelectedItems)
                {
                    result.Add(listViewItem.Tag as PlayLibrary);
                }
                return result;
            }
        }

        /// <summary>
        /// The getter builds new PlayLibrary objects in display order. Name comes from the item
        /// text, so label renames are kept, and Order is the position: the third item gets Order 2.
        /// FileName and ZOrder come from the Tag. The setter clears the list and adds one item per
        /// library whose file exists; null leaves the list empty.
        /// </summary>
        IEnumerable<PlayLibrary> SelectedShapeLibraries
        {
            get
            {
                return lvShapeLibraries.Items.Cast<ListViewItem>().Select((x, index) => 
                {
                    var playLibrary = x.Tag as PlayLibrary;

                    return new PlayLibrary
                    {
                        Name = x.Text, FileName = playLibrary.FileName, Order = index, ZOrder = playLibrary.ZOrder
                    };
                }).ToList();
            }

            set
            {
                lvShapeLibraries.Items.Clear();
                if (value != null)
                {
                    foreach (var library in value)
                    {
                        // Missing files are skipped without notice, so they drop out of the
                        // settings on the next OK.
                        if (System.IO.File.Exists(library.FileName))
                        {
                            // Stores a copy, so order edits made in the dialog leave the objects
                            // held in Settings alone until OK replaces them.
                            var lvi = new ListViewItem(library.Name) {Tag = CopyLibrary(library)};
                            lvShapeLibraries.Items.Add(lvi);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drawing-list counterpart of SelectedShapeLibraries, with the same renumbering and the
        /// same skipping of missing files.
        /// </summary>
        IEnumerable<PlayLibrary> SelectedDrawingLibraries
        {
            get
            {
                return lvDrawingLibraries.Items.Cast<ListViewItem>().Select((x, index) => 
                {
                    var playLibrary = x.Tag as PlayLibrary;

                    return new PlayLibrary
                    {
                        Name = x.Text, FileName = playLibrary.FileName, Order = index, ZOrder = playLibrary.ZOrder
                    };
                }).ToList();
            }

            set
            {
                lvDrawingLibraries.Items.Clear();
                if (value != null)
                {
                    foreach (var library in value)
                    {
                        if (System.IO.File.Exists(library.FileName))
                        {
                            var lvi = new ListViewItem(library.Name) {Tag = CopyLibrary(library)};
                            lvDrawingLibraries.Items.Add(lvi);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the four properties the dialog reads or writes.
        /// </summary>
        static PlayLibrary CopyLibrary(PlayLibrary library)
        {
            return new PlayLibrary
            {
                Name = library.Name, FileName = library.FileName, Order = library.Order, ZOrder = library.ZOrder
            };
        }

        bool AlwaysOpenPlayEditor
        {
            get { return cbxAlwaysOpen.Checked; }
            set { cbxAlwaysOpen.Checked = value; }
        }

        bool OverwriteBackground
        {
            get { return cbxOverwriteBackground.Checked; }
            set { cbxOverwriteBackground.Checked = value; }
        }

        /// <summary>
        /// Unchecks all three drawing radios so no order is shown. It is used when zero or several
        /// drawing items are selected, and each change raises rbDrawingOrder_CheckedChanged.
        /// </summary>
        void ClearDrawingZOrder()
        {
            rbDrawingOrderDefault.Checked = false;
            rbDrawingOrderFront.Checked = false;
            rbDrawingOrderBack.Checked = false;
        }

        /// <summary>
        /// Encodes the radios as -1 for back, 1 for front, and 0 for default or when none is
        /// checked.
        /// </summary>
        int DrawingZOrder
        {
            get
            {
                int result = 0;
                if (rbDrawingOrderBack.Checked)
                    result = -1;
                else if (rbDrawingOrderFront.Checked)
                    result = 1;
                return result;
            }
            set
            {
                // The value argument was read before this clear. CheckedChanged may briefly write
                // 0 to the single selected item, but checking the final radio below writes the
                // value back. A value other than -1 or 1, for example 5, checks Default.
                ClearDrawingZOrder();

                switch (value)
                {
                    case -1:
                        rbDrawingOrderBack.Checked = true;
                        break;
                    case 1:
                        rbDrawingOrderFront.Checked = true;
                        break;
                    default:
                        rbDrawingOrderDefault.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Shape-list counterpart of ClearDrawingZOrder; each change raises
        /// rbShapeOrder_CheckedChanged.
        /// </summary>
        void ClearShapeZOrder()
        {
            rbShapeOrderDefault.Checked = false;
            rbShapeOrderFront.Checked = false;
            rbShapeOrderBack.Checked = false;
        }

        /// <summary>
        /// Same encoding as DrawingZOrder: -1 back, 1 front, 0 default or none checked. The setter
        /// clears first and maps any other value to Default.
        /// </summary>
        int ShapeZOrder
        {
            get
            {
                int result = 0;
                if (rbShapeOrderBack.Checked)
                    result = -1;
                else if (rbShapeOrderFront.Checked)
                    result = 1;
                return result;
            }
            set
            {
                ClearShapeZOrder();

                switch (value)
                {
                    case -1:
                        rbShapeOrderBack.Checked = true;
                        break;
                    case 1:
                        rbShapeOrderFront.Checked = true;
                        break;
                    default:
                        rbShapeOrderDefault.Checked = true;
                        break;
                }
            }
        }

        #endregion // Public Interface

        #region Control Event Handlers

        /// <summary>
        /// Sets up the shared file dialog for the host; for a host that is neither PowerPoint nor
        /// Visio, the filter from the previous use stays. Adds one item per chosen file.
        /// </summary>
        void btnAddLibraryShape_Click(object sender, EventArgs e)
        {
            openFileDialog.InitialDirectory = Settings.Default.PlayEditorSettings.ShapeLibraryFolder;
            switch (_hostType)
            {
                case ADXOfficeHostApp.ohaPowerPoint:
                    openFileDialog.DefaultExt = "pptx";
                    openFileDialog.Filter = "PowerPoint Presentation|*.pptx|PowerPoint Presentation 97-2003|*.ppt";
                    break;
                case ADXOfficeHostApp.ohaVisio:
                    openFileDialog.DefaultExt = "vsdx";
                    openFileDialog.Filter = "Visio Drawing|*.vsdx|Visio Stencil|*.vssx|Visio 2003-2010 Drawing|*.vsd";
                    break;
            }
            openFileDialog.Title = "Select Shapes Library Files";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Guards the FileNames[0] read below.
                if (openFileDialog.FileNames.Length == 0)
                    return;

                // The first file's folder is saved at once, so it persists even if the settings
                // dialog is later cancelled.
                Settings.Default.PlayEditorSettings.ShapeLibraryFolder = Path.GetDirectoryName(openFileDialog.FileNames[0]);
                Settings.Default.Save();

                foreach (var fileName in openFileDialog.FileNames)
                {
                    // New entries set only Name and FileName. Order is recomputed from position on
                    // OK, and ZOrder keeps the PlayLibrary default.
                    lvShapeLibraries.Items.Add(new ListViewItem(Path.GetFileNameWithoutExtension(fileName))
                    {
                        Tag = new PlayLibrary
                        {
                            Name = Path.GetFileNameWithoutExtension(fileName),
                            FileName = fileName
                        },
                    });
                }
            }
        }

        void btnRemoveSelectedShape_Click(object sender, EventArgs e)
        {
            // Removes every selected shape item.
            RemoveShapeItems(lvShapeLibraries, lvShapeLibraries.SelectedItems.Cast<ListViewItem>());
            UpdateUI();
        }

        void buttonTopShape_Click(object sender, EventArgs e)
        {
            MoveToTop(lvShapeLibraries);
        }

        void buttonUpShape_Click(object sender, EventArgs e)
        {
            MoveUp(lvShapeLibraries);
        }

        void buttonDownShape_Click(object sender, EventArgs e)
        {
            MoveDown(lvShapeLibraries);
        }

        void buttonBottomShape_Click(object sender, EventArgs e)
        {
            MoveToBottom(lvShapeLibraries);
        }

        /// <summary>
        /// Drawing-list counterpart of the shape add handler. Its Visio filter offers drawings
        /// only, without the stencil type offered for shapes.
        /// </summary>
        void btnAddLibraryDrawing_Click(object sender, EventArgs e)
        {
            openFileDialog.InitialDirectory = Settings.Default.PlayEditorSettings.DrawingLibraryFolder;

            switch (_hostType)
            {
                case ADXOfficeHostApp.ohaPowerPoint:
                    openFileDialog.DefaultExt = "pptx";
                    openFileDialog.Filter = "PowerPoint Presentation|*.pptx|PowerPoint Presentation 97-2003|*.ppt";
                    break;
                case ADXOfficeHostApp.ohaVisio:
                    openFileDialog.DefaultExt = "vsdx";
                    openFileDialog.Filter = "Visio Drawing|*.vsdx|Visio 2003-2010 Drawing|*.vsd";
                    break;
            }
            openFileDialog.Title = "Select Drawings Library Files";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (openFileDialog.FileNames.Length == 0)
                    return;

                Settings.Default.PlayEditorSettings.DrawingLibraryFolder = Path.GetDirectoryName(openFileDialog.FileNames[0]);
                Settings.Default.Save();

                foreach (var fileName in openFileDialog.FileNames)
                {
                    lvDrawingLibraries.Items.Add(new ListViewItem(Path.GetFileNameWithoutExtension(fileName))
                    {
                        Tag = new PlayLibrary
                        {
                            Name = Path.GetFileNameWithoutExtension(fileName),
                            FileName = fileName
                        },
                    });
                }
            }
        }

        void btnRemoveSelectedDrawing_Click(object sender, EventArgs e)
        {
            RemoveShapeItems(lvDrawingLibraries, lvDrawingLibraries.SelectedItems.Cast<ListViewItem>());
            UpdateUI();
        }

        void buttonTopDrawing_Click(object sender, EventArgs e)
        {
            MoveToTop(lvDrawingLibraries);
        }

        void buttonUpDrawing_Click(object sender, EventArgs e)
        {
            MoveUp(lvDrawingLibraries);
        }

        void buttonDownDrawing_Click(object sender, EventArgs e)
        {
            MoveDown(lvDrawingLibraries);
        }

        void buttonBottomDrawing_Click(object sender, EventArgs e)
        {
            MoveToBottom(lvDrawingLibraries);
        }

        /// <summary>
        /// Moves all selected items to the top as one block and keeps their relative order.
        /// insertIndex is the next free slot after the items already placed. A selected item that
        /// already sits in a top run stays put and only advances the slot. Example: [A,B,C,D] with
        /// A and C selected. A at 0 sets insertIndex to 1; C is removed from 2 and inserted at 1,
        /// giving [A,C,B,D].
        /// </summary>
        void MoveToTop(ListView listView)
        {
            // index where we place our items
            int insertIndex = 0;
            for (int i = 0; i < listView.Items.Count; ++i)
            {
                var listViewItem = listView.Items[i];
                if (listViewItem.Selected)
                {
                    // already at top of the list?
                    if (i == 0 || listView.Items[i - 1].Selected)
                    {
                        insertIndex = i + 1;
                        continue;
                    }

                    // remove it and insert it at index
                    listView.Items.RemoveAt(i);
                    listView.Items.Insert(insertIndex, listViewItem);
                    // Marks the moved item selected at its new index, so the selection is kept for
                    // later clicks.
                    listView.Items[insertIndex].Selected = true;

                    // increment for next insert
                    ++insertIndex;
                }
            }
        }

        /// <summary>
        /// Moves each selected item up one place unless it is first or the item above is also
        /// selected, so a selected block moves as one and stops at the top. Scanning from the top
        /// matters: with [A,B,C] and B and C selected, B moves first, so C then sees A above it and
        /// also moves, giving [B,C,A].
        /// </summary>
        void MoveUp(ListView listView)
        {
            for (int i = 0; i < listView.Items.Count; i++)
            {
                var listViewItem = listView.Items[i];
                if (listViewItem.Selected)
                {
                    // it's safe to move the item up ...
                    if (i > 0 && !listView.Items[i - 1].Selected)
                    {
                        listView.Items.RemoveAt(i);
                        listView.Items.Insert(i - 1, listViewItem);
                        listView.Items[i - 1].Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveUp that scans from the bottom, so a block moves down together: [A,B,C]
        /// with A and B selected becomes [C,A,B].
        /// </summary>
        void MoveDown(ListView listView)
        {
            int maxIndex = listView.Items.Count - 1;
            for (int i = maxIndex; i > -1; i--)
            {
                var listViewItem = listView.Items[i];
                if (listViewItem.Selected)
                {
                    // it's safe to move the item down ...
                    if (i < maxIndex && !listView.Items[i + 1].Selected)
                    {
                        listView.Items.RemoveAt(i);
                        listView.Items.Insert(i + 1, listViewItem);
                        listView.Items[i + 1].Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveToTop. insertIndex counts down from the last slot, past selected items
        /// already at the bottom. Example: [A,B,C,D] with B and D selected. D at 3 sets insertIndex
        /// to 2; B is removed and inserted at 2, giving [A,C,B,D].
        /// </summary>
        void MoveToBottom(ListView listView)
        {
            int maxIndex = listView.Items.Count - 1;
            int insertIndex = maxIndex;
            for (int i = maxIndex; i > -1; i--)
            {
                var listViewItem = listView.Items[i];
                if (listViewItem.Selected)
                {
                    // Already at bottom?
                    if (i == maxIndex || listView.Items[i + 1].Selected)
                    {
                        insertIndex = i - 1;
                        continue;
                    }

                    // remove it and insert it at index
                    listView.Items.RemoveAt(i);
                    listView.Items.Insert(insertIndex, listViewItem);
                    listView.Items[insertIndex].Selected = true;
                    
                    // decrement for next insert
                    --insertIndex;
                }
            }
        }

        /// <summary>
        /// Shared by both lists: removes the given items from listView and then refreshes the
        /// enabled states.
        /// </summary>
        void RemoveShapeItems(ListView listView, IEnumerable<ListViewItem> items)
        {
            foreach (var item in items)
            {
                listView.Items.Remove(item);
            }
            UpdateUI();
        }

        #endregion // Control Event Handlers

        #region Private Methods

        /// <summary>
        /// The move and remove buttons need at least one selected item. The order groups need
        /// exactly one, since they show and edit a single ZOrder.
        /// </summary>
        void UpdateUI()
        {
            bool hasShapeSelection = lvShapeLibraries.SelectedItems.Count > 0;
            btnRemoveSelectedShape.Enabled = hasShapeSelection;
            buttonTopShape.Enabled = hasShapeSelection;
            buttonUpShape.Enabled = hasShapeSelection;
            buttonDownShape.Enabled = hasShapeSelection;
            buttonBottomShape.Enabled = hasShapeSelection;

            bool hasDrawingSelection = lvDrawingLibraries.SelectedItems.Count > 0;
            btnRemoveSelectedDrawing.Enabled = hasDrawingSelection;
            buttonTopDrawing.Enabled = hasDrawingSelection;
            buttonUpDrawing.Enabled = hasDrawingSelection;
            buttonDownDrawing.Enabled = hasDrawingSelection;
            buttonBottomDrawing.Enabled = hasDrawingSelection;

            gbShapeOrder.Enabled = UISelectedShapeLibraries.Count() == 1;
            gbDrawingOrder.Enabled = UISelectedDrawingLibraries.Count() == 1;
        }

        #endregion // Private Methods

        #region Control Handlers

        /// <summary>
        /// Rebuilds both lists from the views and renumbers Order. They are stored only under the
        /// current host's pair of settings, so the other host's lists are left as they were. Then
        /// everything is saved and the form closes with OK.
        /// </summary>
        void buttonOk_Click(object sender, EventArgs e)
        {
            Settings.Default.PlayEditorSettings.AlwaysOpenPlayEditor = AlwaysOpenPlayEditor;
            Settings.Default.PlayEditorSettings.OverwriteBackground = OverwriteBackground;

            if (_hostType == ADXOfficeHostApp.ohaPowerPoint)
            {
                Settings.Default.PlayEditorSettings.PowerPointShapeLibraries = SelectedShapeLibraries;
                Settings.Default.PlayEditorSettings.PowerPointDrawingLibraries = SelectedDrawingLibraries;
            }
            else
            {
                Settings.Default.PlayEditorSettings.VisioShapeLibraries = SelectedShapeLibraries;
                Settings.Default.PlayEditorSettings.VisioDrawingLibraries = SelectedDrawingLibraries;
            }
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// With one selected item, the radios show its ZOrder; otherwise they are cleared. Setting
        /// the radios raises rbShapeOrder_CheckedChanged, which writes the same value back to that
        /// item.
        /// </summary>
        void lvShapeLibraries_SelectedIndexChanged(object sender, EventArgs e)
        {
            var items = UISelectedShapeLibraries;
            if (items.Count() == 1)
            {
                ShapeZOrder = items.First().ZOrder;
            }
            else
            {
                ClearShapeZOrder();
            }

            UpdateUI();
        }

        /// <summary>
        /// Drawing-list counterpart of the shape selection handler.
        /// </summary>
        void lvDrawingLibraries_SelectedIndexChanged(object sender, EventArgs e)
        {
            var items = UISelectedDrawingLibraries;
            if (items.Count() == 1)
            {
                DrawingZOrder = items.First().ZOrder;
            }
            else
            {
                ClearDrawingZOrder();
            }

            UpdateUI();
        }

        /// <summary>
        /// Runs for every drawing radio whose state changes, including one unchecked by a sibling.
        /// With exactly one selected item it writes the radio state into that item's Tag copy;
        /// otherwise it clears the radios.
        /// </summary>
        void rbDrawingOrder_CheckedChanged(object sender, EventArgs e)
        {
            var items = UISelectedDrawingLibraries;
            if (items.Count() == 1)
            {
                items.First().ZOrder = DrawingZOrder;
            }
            else
            {
                ClearDrawingZOrder();
            }

            UpdateUI();
        }

        /// <summary>
        /// Shape counterpart: stores the radio state in the single selected item's Tag copy, which
        /// SelectedShapeLibraries reads on OK.
        /// </summary>
        void rbShapeOrder_CheckedChanged(object sender, EventArgs e)
        {
            var items = UISelectedShapeLibraries;
            if (items.Count() == 1)
            {
                items.First().ZOrder = ShapeZOrder;
            }
            else
            {
                ClearShapeZOrder();
            }

            UpdateUI();
        }

        /// <summary>
        /// Starts in-place editing of the first selected item's label; LabelEdit is on for the list
        /// view, and the edited text becomes Name on OK.
        /// </summary>
        void renameShapesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lvShapeLibraries.SelectedItems.Count > 0)
            {
                var item = lvShapeLibraries.SelectedItems[0];    
                item.BeginEdit();
            }
        }

        /// <summary>
        /// Drawing-list rename, with the same first-selected-item behaviour.
        /// </summary>
        void drawingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lvDrawingLibraries.SelectedItems.Count > 0)
            {
                var item = lvDrawingLibraries.SelectedItems[0];
                item.BeginEdit();
            }
        }

        #endregion // Control Handlers

        #region Dispose

        /// <summary>
        /// Disposing the designer container also disposes the two context menus created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion // Dispose

        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button buttonOk;
        /// <summary>
        /// Set as the form's CancelButton with DialogResult Cancel, so it closes the form without
        /// running any save code.
        /// </summary>
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxShape;
        private System.Windows.Forms.GroupBox groupBoxDrawing;
        private System.Windows.Forms.Button btnAddLibraryShape;
        private System.Windows.Forms.Button btnRemoveSelectedShape;
        private System.Windows.Forms.Button buttonBottomShape;
        private System.Windows.Forms.Button buttonDownShape;
        private System.Windows.Forms.Button buttonTopShape;
        private System.Windows.Forms.Button buttonUpShape;
        /// <summary>
        /// Each item's Text is the shown, editable library name and its Tag a PlayLibrary copy.
        /// HideSelection is off, so the selection stays visible while a button has focus.
        /// </summary>
        private System.Windows.Forms.ListView lvShapeLibraries;
        private System.Windows.Forms.ColumnHeader selectedHeadings;
        private System.Windows.Forms.Button btnAddLibraryDrawing;
        private System.Windows.Forms.Button btnRemoveSelectedDrawing;
        private System.Windows.Forms.Button buttonBottomDrawing;
        private System.Windows.Forms.Button buttonDownDrawing;
        private System.Windows.Forms.Button buttonTopDrawing;
        private System.Windows.Forms.Button buttonUpDrawing;
        private System.Windows.Forms.ListView lvDrawingLibraries;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.CheckBox cbxAlwaysOpen;
        /// <summary>
        /// Read and written for both hosts but shown only for PowerPoint.
        /// </summary>
        private System.Windows.Forms.CheckBox cbxOverwriteBackground;
        private System.Windows.Forms.GroupBox gbDrawingOrder;
        private System.Windows.Forms.RadioButton rbDrawingOrderFront;
        private System.Windows.Forms.RadioButton rbDrawingOrderBack;
        private System.Windows.Forms.RadioButton rbDrawingOrderDefault;
        private System.Windows.Forms.GroupBox gbShapeOrder;
        private System.Windows.Forms.RadioButton rbShapeOrderFront;
        private System.Windows.Forms.RadioButton rbShapeOrderBack;
        private System.Windows.Forms.RadioButton rbShapeOrderDefault;
        /// <summary>
        /// Shared by both add buttons. Multiselect is on, so FileNames may hold several paths.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripShapes;
        private System.Windows.Forms.ToolStripMenuItem renameShapesToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextDrawingsMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem drawingsToolStripMenuItem;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayEditorSettings));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxShape = new System.Windows.Forms.GroupBox();
            this.gbShapeOrder = new System.Windows.Forms.GroupBox();
            this.rbShapeOrderFront = new System.Windows.Forms.RadioButton();
            this.rbShapeOrderBack = new System.Windows.Forms.RadioButton();
            this.rbShapeOrderDefault = new System.Windows.Forms.RadioButton();
            this.btnAddLibraryShape = new System.Windows.Forms.Button();
            this.btnRemoveSelectedShape = new System.Windows.Forms.Button();
            this.buttonBottomShape = new System.Windows.Forms.Button();
            this.buttonDownShape = new System.Windows.Forms.Button();
            this.buttonTopShape = new System.Windows.Forms.Button();
            this.buttonUpShape = new System.Windows.Forms.Button();
            this.lvShapeLibraries = new System.Windows.Forms.ListView();
            this.selectedHeadings = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripShapes = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.renameShapesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxDrawing = new System.Windows.Forms.GroupBox();
            this.gbDrawingOrder = new System.Windows.Forms.GroupBox();
            this.rbDrawingOrderFront = new System.Windows.Forms.RadioButton();
            this.rbDrawingOrderBack = new System.Windows.Forms.RadioButton();
            this.rbDrawingOrderDefault = new System.Windows.Forms.RadioButton();
            this.btnAddLibraryDrawing = new System.Windows.Forms.Button();
            this.btnRemoveSelectedDrawing = new System.Windows.Forms.Button();
            this.buttonBottomDrawing = new System.Windows.Forms.Button();
            this.buttonDownDrawing = new System.Windows.Forms.Button();
            this.buttonTopDrawing = new System.Windows.Forms.Button();
            this.buttonUpDrawing = new System.Windows.Forms.Button();
            this.lvDrawingLibraries = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.cbxAlwaysOpen = new System.Windows.Forms.CheckBox();
            this.cbxOverwriteBackground = new System.Windows.Forms.CheckBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.contextDrawingsMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.drawingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxShape.SuspendLayout();
            this.gbShapeOrder.SuspendLayout();
            this.contextMenuStripShapes.SuspendLayout();
            this.groupBoxDrawing.SuspendLayout();
            this.gbDrawingOrder.SuspendLayout();
            this.contextDrawingsMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(462, 426);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(381, 426);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // groupBoxShape
            // 
            this.groupBoxShape.Controls.Add(this.gbShapeOrder);
            this.groupBoxShape.Controls.Add(this.btnAddLibraryShape);
            this.groupBoxShape.Controls.Add(this.btnRemoveSelectedShape);
            this.groupBoxShape.Controls.Add(this.buttonBottomShape);
            this.groupBoxShape.Controls.Add(this.buttonDownShape);
            this.groupBoxShape.Controls.Add(this.buttonTopShape);
            this.groupBoxShape.Controls.Add(this.buttonUpShape);
            this.groupBoxShape.Controls.Add(this.lvShapeLibraries);
            this.groupBoxShape.Location = new System.Drawing.Point(12, 12);
            this.groupBoxShape.Name = "groupBoxShape";
            this.groupBoxShape.Size = new System.Drawing.Size(257, 408);
            this.groupBoxShape.TabIndex = 2;
            this.groupBoxShape.TabStop = false;
            this.groupBoxShape.Text = "Manage Shape Libraries";
            // 
            // gbShapeOrder
            // 
            this.gbShapeOrder.Controls.Add(this.rbShapeOrderFront);
            this.gbShapeOrder.Controls.Add(this.rbShapeOrderBack);
            this.gbShapeOrder.Controls.Add(this.rbShapeOrderDefault);
            this.gbShapeOrder.Location = new System.Drawing.Point(6, 284);
            this.gbShapeOrder.Name = "gbShapeOrder";
            this.gbShapeOrder.Size = new System.Drawing.Size(214, 88);
            this.gbShapeOrder.TabIndex = 23;
            this.gbShapeOrder.TabStop = false;
            this.gbShapeOrder.Text = "Order";
            // 
            // rbShapeOrderFront
            // 
            this.rbShapeOrderFront.AutoSize = true;
            this.rbShapeOrderFront.Location = new System.Drawing.Point(6, 65);
            this.rbShapeOrderFront.Name = "rbShapeOrderFront";
            this.rbShapeOrderFront.Size = new System.Drawing.Size(88, 17);
            this.rbShapeOrderFront.TabIndex = 2;
            this.rbShapeOrderFront.TabStop = true;
            this.rbShapeOrderFront.Text = "Bring to Front";
            this.rbShapeOrderFront.UseVisualStyleBackColor = true;
            this.rbShapeOrderFront.CheckedChanged += new System.EventHandler(this.rbShapeOrder_CheckedChanged);
            // 
            // rbShapeOrderBack
            // 
            this.rbShapeOrderBack.AutoSize = true;
            this.rbShapeOrderBack.Location = new System.Drawing.Point(6, 42);
            this.rbShapeOrderBack.Name = "rbShapeOrderBack";
            this.rbShapeOrderBack.Size = new System.Drawing.Size(94, 17);
            this.rbShapeOrderBack.TabIndex = 1;
            this.rbShapeOrderBack.TabStop = true;
            this.rbShapeOrderBack.Text = "Send To Back";
            this.rbShapeOrderBack.UseVisualStyleBackColor = true;
            this.rbShapeOrderBack.CheckedChanged += new System.EventHandler(this.rbShapeOrder_CheckedChanged);
            // 
            // rbShapeOrderDefault
            // 
            this.rbShapeOrderDefault.AutoSize = true;
            this.rbShapeOrderDefault.Location = new System.Drawing.Point(6, 19);
            this.rbShapeOrderDefault.Name = "rbShapeOrderDefault";
            this.rbShapeOrderDefault.Size = new System.Drawing.Size(59, 17);
            this.rbShapeOrderDefault.TabIndex = 0;
            this.rbShapeOrderDefault.TabStop = true;
            this.rbShapeOrderDefault.Text = "Default";
            this.rbShapeOrderDefault.UseVisualStyleBackColor = true;
            this.rbShapeOrderDefault.CheckedChanged += new System.EventHandler(this.rbShapeOrder_CheckedChanged);
            // 
            // btnAddLibraryShape
            // 
            this.btnAddLibraryShape.Location = new System.Drawing.Point(6, 16);
            this.btnAddLibraryShape.Name = "btnAddLibraryShape";
            this.btnAddLibraryShape.Size = new System.Drawing.Size(214, 23);
            this.btnAddLibraryShape.TabIndex = 20;
            this.btnAddLibraryShape.Text = "Add Shape Library...";
            this.btnAddLibraryShape.UseVisualStyleBackColor = true;
            this.btnAddLibraryShape.Click += new System.EventHandler(this.btnAddLibraryShape_Click);
            // 
            // btnRemoveSelectedShape
            // 
            this.btnRemoveSelectedShape.Location = new System.Drawing.Point(116, 378);
            this.btnRemoveSelectedShape.Name = "btnRemoveSelectedShape";
            this.btnRemoveSelectedShape.Size = new System.Drawing.Size(104, 23);
            this.btnRemoveSelectedShape.TabIndex = 18;
            this.btnRemoveSelectedShape.Text = "Remove Selected";
            this.btnRemoveSelectedShape.UseVisualStyleBackColor = true;
            this.btnRemoveSelectedShape.Click += new System.EventHandler(this.btnRemoveSelectedShape_Click);
            // 
            // buttonBottomShape
            // 
            this.buttonBottomShape.BackgroundImage = global::MileNor.Properties.Resources.Bottom;
            this.buttonBottomShape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonBottomShape.Location = new System.Drawing.Point(226, 132);
            this.buttonBottomShape.Name = "buttonBottomShape";
            this.buttonBottomShape.Size = new System.Drawing.Size(21, 23);
            this.buttonBottomShape.TabIndex = 17;
            this.buttonBottomShape.UseVisualStyleBackColor = true;
            this.buttonBottomShape.Click += new System.EventHandler(this.buttonBottomShape_Click);
            // 
            // buttonDownShape
            // 
            this.buttonDownShape.BackgroundImage = global::MileNor.Properties.Resources.Down;
            this.buttonDownShape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonDownShape.Location = new System.Drawing.Point(226, 103);
            this.buttonDownShape.Name = "buttonDownShape";
            this.buttonDownShape.Size = new System.Drawing.Size(21, 23);
            this.buttonDownShape.TabIndex = 16;
            this.buttonDownShape.UseVisualStyleBackColor = true;
            this.buttonDownShape.Click += new System.EventHandler(this.buttonDownShape_Click);
            // 
            // buttonTopShape
            // 
            this.buttonTopShape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonTopShape.BackgroundImage")));
            this.buttonTopShape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonTopShape.Location = new System.Drawing.Point(226, 45);
            this.buttonTopShape.Name = "buttonTopShape";
            this.buttonTopShape.Size = new System.Drawing.Size(21, 23);
            this.buttonTopShape.TabIndex = 14;
            this.buttonTopShape.UseVisualStyleBackColor = true;
            this.buttonTopShape.Click += new System.EventHandler(this.buttonTopShape_Click);
            // 
            // buttonUpShape
            // 
            this.buttonUpShape.BackgroundImage = global::MileNor.Properties.Resources.Up;
            this.buttonUpShape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonUpShape.Location = new System.Drawing.Point(226, 74);
            this.buttonUpShape.Name = "buttonUpShape";
            this.buttonUpShape.Size = new System.Drawing.Size(21, 23);
            this.buttonUpShape.TabIndex = 15;
            this.buttonUpShape.UseVisualStyleBackColor = true;
            this.buttonUpShape.Click += new System.EventHandler(this.buttonUpShape_Click);
            // 
            // lvShapeLibraries
            // 
            this.lvShapeLibraries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.selectedHeadings});
            this.lvShapeLibraries.ContextMenuStrip = this.contextMenuStripShapes;
            this.lvShapeLibraries.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvShapeLibraries.HideSelection = false;
            this.lvShapeLibraries.LabelEdit = true;
            this.lvShapeLibraries.Location = new System.Drawing.Point(6, 45);
            this.lvShapeLibraries.Name = "lvShapeLibraries";
            this.lvShapeLibraries.Size = new System.Drawing.Size(214, 233);
            this.lvShapeLibraries.TabIndex = 13;
            this.lvShapeLibraries.UseCompatibleStateImageBehavior = false;
            this.lvShapeLibraries.View = System.Windows.Forms.View.Details;
            this.lvShapeLibraries.SelectedIndexChanged += new System.EventHandler(this.lvShapeLibraries_SelectedIndexChanged);
            // 
            // selectedHeadings
            // 
            this.selectedHeadings.Width = 214;
            // 
            // contextMenuStripShapes
            // 
            this.contextMenuStripShapes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameShapesToolStripMenuItem});
            this.contextMenuStripShapes.Name = "contextMenuStrip";
            this.contextMenuStripShapes.Size = new System.Drawing.Size(118, 26);
            // 
            // renameShapesToolStripMenuItem
            // 
            this.renameShapesToolStripMenuItem.Name = "renameShapesToolStripMenuItem";
            this.renameShapesToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.renameShapesToolStripMenuItem.Text = "Rename";
            this.renameShapesToolStripMenuItem.Click += new System.EventHandler(this.renameShapesToolStripMenuItem_Click);
            // 
            // groupBoxDrawing
            // 
            this.groupBoxDrawing.Controls.Add(this.gbDrawingOrder);
            this.groupBoxDrawing.Controls.Add(this.btnAddLibraryDrawing);
            this.groupBoxDrawing.Controls.Add(this.btnRemoveSelectedDrawing);
            this.groupBoxDrawing.Controls.Add(this.buttonBottomDrawing);
            this.groupBoxDrawing.Controls.Add(this.buttonDownDrawing);
            this.groupBoxDrawing.Controls.Add(this.buttonTopDrawing);
            this.groupBoxDrawing.Controls.Add(this.buttonUpDrawing);
            this.groupBoxDrawing.Controls.Add(this.lvDrawingLibraries);
            this.groupBoxDrawing.Location = new System.Drawing.Point(280, 12);
            this.groupBoxDrawing.Name = "groupBoxDrawing";
            this.groupBoxDrawing.Size = new System.Drawing.Size(257, 408);
            this.groupBoxDrawing.TabIndex = 3;
            this.groupBoxDrawing.TabStop = false;
            this.groupBoxDrawing.Text = "Manage Drawing Libraries";
            // 
            // gbDrawingOrder
            // 
            this.gbDrawingOrder.Controls.Add(this.rbDrawingOrderFront);
            this.gbDrawingOrder.Controls.Add(this.rbDrawingOrderBack);
            this.gbDrawingOrder.Controls.Add(this.rbDrawingOrderDefault);
            this.gbDrawingOrder.Location = new System.Drawing.Point(6, 284);
            this.gbDrawingOrder.Name = "gbDrawingOrder";
            this.gbDrawingOrder.Size = new System.Drawing.Size(214, 88);
            this.gbDrawingOrder.TabIndex = 22;
            this.gbDrawingOrder.TabStop = false;
            this.gbDrawingOrder.Text = "Order";
            // 
            // rbDrawingOrderFront
            // 
            this.rbDrawingOrderFront.AutoSize = true;
            this.rbDrawingOrderFront.Location = new System.Drawing.Point(6, 65);
            this.rbDrawingOrderFront.Name = "rbDrawingOrderFront";
            this.rbDrawingOrderFront.Size = new System.Drawing.Size(88, 17);
            this.rbDrawingOrderFront.TabIndex = 2;
            this.rbDrawingOrderFront.TabStop = true;
            this.rbDrawingOrderFront.Text = "Bring to Front";
            this.rbDrawingOrderFront.UseVisualStyleBackColor = true;
            this.rbDrawingOrderFront.CheckedChanged += new System.EventHandler(this.rbDrawingOrder_CheckedChanged);
            // 
            // rbDrawingOrderBack
            // 
            this.rbDrawingOrderBack.AutoSize = true;
            this.rbDrawingOrderBack.Location = new System.Drawing.Point(6, 42);
            this.rbDrawingOrderBack.Name = "rbDrawingOrderBack";
            this.rbDrawingOrderBack.Size = new System.Drawing.Size(94, 17);
            this.rbDrawingOrderBack.TabIndex = 1;
            this.rbDrawingOrderBack.TabStop = true;
            this.rbDrawingOrderBack.Text = "Send To Back";
            this.rbDrawingOrderBack.UseVisualStyleBackColor = true;
            this.rbDrawingOrderBack.CheckedChanged += new System.EventHandler(this.rbDrawingOrder_CheckedChanged);
            // 
            // rbDrawingOrderDefault
            // 
            this.rbDrawingOrderDefault.AutoSize = true;
            this.rbDrawingOrderDefault.Location = new System.Drawing.Point(6, 19);
            this.rbDrawingOrderDefault.Name = "rbDrawingOrderDefault";
            this.rbDrawingOrderDefault.Size = new System.Drawing.Size(59, 17);
            this.rbDrawingOrderDefault.TabIndex = 0;
            this.rbDrawingOrderDefault.TabStop = true;
            this.rbDrawingOrderDefault.Text = "Default";
            this.rbDrawingOrderDefault.UseVisualStyleBackColor = true;
            this.rbDrawingOrderDefault.CheckedChanged += new System.EventHandler(this.rbDrawingOrder_CheckedChanged);
            // 
            // btnAddLibraryDrawing
            // 
            this.btnAddLibraryDrawing.Location = new System.Drawing.Point(6, 16);
            this.btnAddLibraryDrawing.Name = "btnAddLibraryDrawing";
            this.btnAddLibraryDrawing.Size = new System.Drawing.Size(214, 23);
            this.btnAddLibraryDrawing.TabIndex = 21;
            this.btnAddLibraryDrawing.Text = "Add Drawing Library...";
            this.btnAddLibraryDrawing.UseVisualStyleBackColor = true;
            this.btnAddLibraryDrawing.Click += new System.EventHandler(this.btnAddLibraryDrawing_Click);
            // 
            // btnRemoveSelectedDrawing
            // 
            this.btnRemoveSelectedDrawing.Location = new System.Drawing.Point(116, 378);
            this.btnRemoveSelectedDrawing.Name = "btnRemoveSelectedDrawing";
            this.btnRemoveSelectedDrawing.Size = new System.Drawing.Size(104, 23);
            this.btnRemoveSelectedDrawing.TabIndex = 18;
            this.btnRemoveSelectedDrawing.Text = "Remove Selected";
            this.btnRemoveSelectedDrawing.UseVisualStyleBackColor = true;
            this.btnRemoveSelectedDrawing.Click += new System.EventHandler(this.btnRemoveSelectedDrawing_Click);
            // 
            // buttonBottomDrawing
            // 
            this.buttonBottomDrawing.BackgroundImage = global::MileNor.Properties.Resources.Bottom;
            this.buttonBottomDrawing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonBottomDrawing.Location = new System.Drawing.Point(226, 132);
            this.buttonBottomDrawing.Name = "buttonBottomDrawing";
            this.buttonBottomDrawing.Size = new System.Drawing.Size(21, 23);
            this.buttonBottomDrawing.TabIndex = 17;
            this.buttonBottomDrawing.UseVisualStyleBackColor = true;
            this.buttonBottomDrawing.Click += new System.EventHandler(this.buttonBottomDrawing_Click);
            // 
            // buttonDownDrawing
            // 
            this.buttonDownDrawing.BackgroundImage = global::MileNor.Properties.Resources.Down;
            this.buttonDownDrawing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonDownDrawing.Location = new System.Drawing.Point(226, 103);
            this.buttonDownDrawing.Name = "buttonDownDrawing";
            this.buttonDownDrawing.Size = new System.Drawing.Size(21, 23);
            this.buttonDownDrawing.TabIndex = 16;
            this.buttonDownDrawing.UseVisualStyleBackColor = true;
            this.buttonDownDrawing.Click += new System.EventHandler(this.buttonDownDrawing_Click);
            // 
            // buttonTopDrawing
            // 
            this.buttonTopDrawing.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonTopDrawing.BackgroundImage")));
            this.buttonTopDrawing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonTopDrawing.Location = new System.Drawing.Point(226, 45);
            this.buttonTopDrawing.Name = "buttonTopDrawing";
            this.buttonTopDrawing.Size = new System.Drawing.Size(21, 23);
            this.buttonTopDrawing.TabIndex = 14;
            this.buttonTopDrawing.UseVisualStyleBackColor = true;
            this.buttonTopDrawing.Click += new System.EventHandler(this.buttonTopDrawing_Click);
            // 
            // buttonUpDrawing
            // 
            this.buttonUpDrawing.BackgroundImage = global::MileNor.Properties.Resources.Up;
            this.buttonUpDrawing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonUpDrawing.Location = new System.Drawing.Point(226, 74);
            this.buttonUpDrawing.Name = "buttonUpDrawing";
            this.buttonUpDrawing.Size = new System.Drawing.Size(21, 23);
            this.buttonUpDrawing.TabIndex = 15;
            this.buttonUpDrawing.UseVisualStyleBackColor = true;
            this.buttonUpDrawing.Click += new System.EventHandler(this.buttonUpDrawing_Click);
            // 
            // lvDrawingLibraries
            // 
            this.lvDrawingLibraries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvDrawingLibraries.ContextMenuStrip = this.contextDrawingsMenuStrip;
            this.lvDrawingLibraries.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvDrawingLibraries.HideSelection = false;
            this.lvDrawingLibraries.LabelEdit = true;
            this.lvDrawingLibraries.Location = new System.Drawing.Point(6, 45);
            this.lvDrawingLibraries.Name = "lvDrawingLibraries";
            this.lvDrawingLibraries.Size = new System.Drawing.Size(214, 233);
            this.lvDrawingLibraries.TabIndex = 13;
            this.lvDrawingLibraries.UseCompatibleStateImageBehavior = false;
            this.lvDrawingLibraries.View = System.Windows.Forms.View.Details;
            this.lvDrawingLibraries.SelectedIndexChanged += new System.EventHandler(this.lvDrawingLibraries_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 212;
            // 
            // cbxAlwaysOpen
            // 
            this.cbxAlwaysOpen.AutoSize = true;
            this.cbxAlwaysOpen.Location = new System.Drawing.Point(12, 430);
            this.cbxAlwaysOpen.Name = "cbxAlwaysOpen";
            this.cbxAlwaysOpen.Size = new System.Drawing.Size(141, 17);
            this.cbxAlwaysOpen.TabIndex = 4;
            this.cbxAlwaysOpen.Text = "Always Open Play Editor";
            this.cbxAlwaysOpen.UseVisualStyleBackColor = true;
            // 
            // cbxOverwriteBackground
            // 
            this.cbxOverwriteBackground.AutoSize = true;
            this.cbxOverwriteBackground.Location = new System.Drawing.Point(179, 430);
            this.cbxOverwriteBackground.Name = "cbxOverwriteBackground";
            this.cbxOverwriteBackground.Size = new System.Drawing.Size(168, 17);
            this.cbxOverwriteBackground.TabIndex = 5;
            this.cbxOverwriteBackground.Text = "Always Overwrite Background";
            this.cbxOverwriteBackground.UseVisualStyleBackColor = true;
            // 
            // openFileDialog
            // 
            this.openFileDialog.Multiselect = true;
            // 
            // contextDrawingsMenuStrip
            // 
            this.contextDrawingsMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.drawingsToolStripMenuItem});
            this.contextDrawingsMenuStrip.Name = "contextMenuStrip";
            this.contextDrawingsMenuStrip.Size = new System.Drawing.Size(118, 26);
            // 
            // drawingsToolStripMenuItem
            // 
            this.drawingsToolStripMenuItem.Name = "drawingsToolStripMenuItem";
            this.drawingsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.drawingsToolStripMenuItem.Text = "Rename";
            this.drawingsToolStripMenuItem.Click += new System.EventHandler(this.drawingsToolStripMenuItem_Click);
            // 
            // PlayEditorSettings
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(546, 461);
            this.Controls.Add(this.cbxOverwriteBackground);
            this.Controls.Add(this.cbxAlwaysOpen);
            this.Controls.Add(this.groupBoxDrawing);
            this.Controls.Add(this.groupBoxShape);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlayEditorSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Play Editor Settings";
            this.groupBoxShape.ResumeLayout(false);
            this.gbShapeOrder.ResumeLayout(false);
            this.gbShapeOrder.PerformLayout();
            this.contextMenuStripShapes.ResumeLayout(false);
            this.groupBoxDrawing.ResumeLayout(false);
            this.gbDrawingOrder.ResumeLayout(false);
            this.gbDrawingOrder.PerformLayout();
            this.contextDrawingsMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion   // Designer generated code

    }
}
