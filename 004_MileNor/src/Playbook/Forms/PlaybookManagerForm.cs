/*
 * Gives the user a dialog to edit a playbook's pages and slots in a tree, fill slots from a play
 * library, and add or replace pages from templates, then writes the result into the document
 * through the controller. Loading reads the document's slots into a per-page cache and loads the
 * tree from the controller. Every edit sets a dirty flag, and that flag enables Apply. Apply first
 * creates, updates, deletes, moves and renames pages. It then rereads the slot cache and compares
 * each page's desired contents with its real slots, filling or clearing only the slots that
 * differ, and finally reloads. Closing or reloading while edits are unapplied asks the user first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Extensions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Integrations.Core;
using MileNor.Playbook.Controls;
using MileNor.Playbook.Core;
using MileNor.Playbook.Core.Enums;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Forms;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using MileNor.Playbook.Core.Template;
using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Models;

namespace MileNor.Playbook.Forms
{
	/// <summary>
	/// Form for curating a coach's reusable playbook.
	///
	/// Edits live on the <seealso cref="PlaybookTreeListControl"/> until the user
	/// applies the layout, which pushes the pages and slot contents back through
	/// the playbook controller. Plays can be added from the library into empty
	/// slots, inserted at or updated into the focused slot, and pages can be added
	/// or replaced from templates. Reloading discards unapplied edits.
	/// </summary>
	public class PlaybookManagerForm : XtraForm
	{
		#region Fields

		/// <summary>
		/// Supplies the document's slots and receives every page and slot change. It is required,
		/// so the constructor throws on null.
		/// </summary>
		private readonly IPlaybookController _controller;
		private readonly PlaybookTreeListControl _tree;
		private readonly PlayLibraryControl _library;
		private readonly SimpleButton _btnSave;
		private readonly SimpleButton _btnReload;
		private readonly SimpleButton _btnClose;
		private readonly SimpleButton _btnRemove;
		private readonly SimpleButton _btnImportList;
		private readonly ComboBoxEdit _cmbTemplateLibraries;
		private readonly ComboBoxEdit _cmbTemplates;
		private readonly SimpleButton _btnAddTemplate;
		private readonly SimpleButton _btnUpdateTemplate;
		/// <summary>
		/// Set by tree layout changes and template updates, and cleared after each load. It always
		/// matches the Apply button's enabled state because both are set together in SetDirty.
		/// </summary>
		private bool _isDirty;

		/// <summary>
		/// True when the document has PowerPoint slides rather than Word pages.
		/// </summary>
		private static bool IsPowerPoint => AddInSettings.OfficeType == "ppt";

		/// <summary>
		/// Word used in user-facing messages and menu captions, chosen by the document type.
		/// </summary>
		private static string PageTerm => IsPowerPoint ? "slide" : "page";
		private static string PageTermTitle => IsPowerPoint ? "Slide" : "Page";

		/// <summary>Document pages deleted since the last apply.</summary>
		private readonly List<long> _deletedPageIds = new List<long>();

		/// <summary>Current slots for each document page keyed by page id.
		/// Cached so page-by-page operations do not rescan the whole
		/// document.</summary>
		private Dictionary<long, List<ITemplateSlot>> _pageSlots = new Dictionary<long, List<ITemplateSlot>>();

		#endregion

		#region Constructor

		public PlaybookManagerForm(IPlaybookController controller)
		{
			_controller = controller ?? throw new ArgumentNullException(nameof(controller));

			// Runs first so that the title, size and start position set below replace the designer
			// values (ClientSize 298x268, CenterScreen).
			InitializeComponent();

			Text = "Playbook Manager";
			StartPosition = FormStartPosition.CenterParent;
			MinimumSize = new Size(800, 400);
			Size = new Size(1100, 650);

			// Tree
			_tree = new PlaybookTreeListControl
			{
				Dock = DockStyle.Fill,
				AllowReorder = true,
				AllowFileLocationUpdates = true
			};
			// Any reorder, add or remove reported by the tree marks the form dirty and enables
			// Apply.
			_tree.LayoutChanged += (s, e) => SetDirty(true);
			// Tells the tree how many slots a page really holds. A page already in the document
			// uses its cached slot count; anything else, such as a pending template page, falls
			// back to the model's own SlotCount. For example, if page 7 is cached with 4 slots,
			// the answer is 4 whatever the model says.
			_tree.SlotCapacityResolver = model =>
			{
				if (model.PageInfo != null &&
				    _pageSlots.TryGetValue(model.PageInfo.PageId, out var slots))
				{
					return slots.Count;
				}

				return model.SlotCount;
			};
			// Builds an extra pending page from the dropdown template when the tree asks for one.
			// It returns null when no template is selected or the template file yields no slots.
			_tree.OverflowPageFactory = () =>
			{
				ITemplateItem template = SelectedDropdownTemplate;
				if (template == null)
				{
					return null;
				}

				int slotCount = TemplateSlotCounter.GetSlotCount(template.FilePath);
				return slotCount > 0
					? PlaybookTreeNode.ForTemplatePage(template, slotCount)
					: null;
			};
			// Adds this form's own context menu entries to the tree's right-click menu.
			_tree.TreeList.PopupMenuShowing += TreeList_PopupMenuShowing;

			// Bottom buttons
			PanelControl buttonPanel = new PanelControl
			{
				Dock = DockStyle.Bottom,
				Height = 46,
				BorderStyle = BorderStyles.NoBorder
			};

			_btnClose = new SimpleButton { Text = "Close", Width = 90 };
			_btnClose.Click += (s, e) => Close();

			_btnReload = new SimpleButton { Text = "Reload", Width = 90 };
			_btnReload.Click += BtnReload_Click;

			// Apply starts disabled; only SetDirty(true) enables it.
			_btnSave = new SimpleButton { Text = "Apply", Width = 90, Enabled = false };
			_btnSave.Click += BtnSave_Click;

			// Library
			_library = new PlayLibraryControl { Dock = DockStyle.Fill };
			// The library raises four requests: add selected plays, update the focused slot,
			// insert at the focused slot, and clear the focused slot.
			_library.ItemsSelected += Library_ItemsSelected;
			_library.UpdateRequested += Library_UpdateRequested;
			_library.InsertRequested += Library_InsertRequested;
			_library.ClearRequested += Library_ClearRequested;

			// Template chooser - adds the library page directly into the tree.
			_cmbTemplateLibraries = new ComboBoxEdit { Width = 180 };
			// The text editor is disabled, so the user can only pick listed libraries.
			_cmbTemplateLibraries.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			// Choosing a library refills the template combo with that library's templates.
			_cmbTemplateLibraries.SelectedIndexChanged += CmbTemplateLibraries_SelectedIndexChanged;

			_cmbTemplates = new ComboBoxEdit { Width = 220 };
			_cmbTemplates.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

			_btnAddTemplate = new SimpleButton { Text = "Add", Width = 70 };
			// Adds a page from the dropdown's template (useSelected true), without inserting at
			// the focused node.
			_btnAddTemplate.Click += (s, e) => AddTemplatePage(false, true);

			_btnUpdateTemplate = new SimpleButton { Text = "Update", Width = 70 };
			_btnUpdateTemplate.Click += (s, e) => UpdateFocusedPageTemplate();

			PanelControl templatePanel = new PanelControl
			{
				Dock = DockStyle.Top,
				BorderStyle = BorderStyles.NoBorder
			};
			templatePanel.Controls.Add(_cmbTemplateLibraries);
			templatePanel.Controls.Add(_cmbTemplates);
			templatePanel.Controls.Add(_btnAddTemplate);
			templatePanel.Controls.Add(_btnUpdateTemplate);
			templatePanel.Height = _cmbTemplateLibraries.Height + 6;
			// Lays the panel out from the right edge. Update sits flush right, Add sits 6 px to
			// its left, the library combo sits at the far left, and the template combo stretches
			// across the gap but never shrinks below 120 px.
			templatePanel.Resize += (s, e) =>
			{
				_btnAddTemplate.Height = _cmbTemplateLibraries.Height;
				_btnUpdateTemplate.Height = _cmbTemplateLibraries.Height;
				_btnUpdateTemplate.Location = new Point(
					templatePanel.Width - _btnUpdateTemplate.Width, 0);
				_btnAddTemplate.Location = new Point(
					_btnUpdateTemplate.Left - _btnAddTemplate.Width - 6, 0);
				_cmbTemplateLibraries.Location = new Point(0, 0);
				_cmbTemplates.Location = new Point(
					_cmbTemplateLibraries.Right + 6, 0);
				_cmbTemplates.Width = Math.Max(120,
					_btnAddTemplate.Left - 6 - _cmbTemplates.Left);
			};

			_btnRemove = new SimpleButton { Text = "Remove", Width = 90 };
			_btnRemove.Click += BtnRemove_Click;

			// The Import List button is created only when the license includes the import
			// extension. Otherwise the field stays null, and the layout code checks for that.
			if (ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.ImportPlayNames))
			{
				_btnImportList = new SimpleButton { Text = "Import List...", Width = 100 };
				_btnImportList.Click += BtnImportList_Click;
			}

			buttonPanel.Controls.Add(_btnClose);
			buttonPanel.Controls.Add(_btnReload);
			buttonPanel.Controls.Add(_btnSave);
			buttonPanel.Controls.Add(_btnRemove);
			if (_btnImportList != null)
			{
				buttonPanel.Controls.Add(_btnImportList);
			}
			// Buttons are repositioned on every resize and once now, for the initial size.
			buttonPanel.Resize += (s, e) => LayoutButtons(buttonPanel);
			LayoutButtons(buttonPanel);

			PanelControl treePanel = new PanelControl { Dock = DockStyle.Fill };
			treePanel.Controls.Add(_tree);

			// Give the tree (playbook) most of the width, with the library
			// beside it and the splitter draggable between them.
			SplitContainerControl split = new SplitContainerControl
			{
				Dock = DockStyle.Fill,
				Horizontal = true,
				ShowSplitGlyph = DefaultBoolean.True
			};
			split.Panel1.Controls.Add(treePanel);
			// The template panel is added after the fill-docked tree panel, so WinForms docks it
			// first at the top and the tree fills the space below. The button panel in the root
			// works the same way.
			split.Panel1.Controls.Add(templatePanel);
			split.Panel2.Controls.Add(_library);
			// With a form 1100 px wide, a 720 px splitter gives the playbook tree most of the
			// width.
			split.SplitterPosition = 720;

			PanelControl root = new PanelControl
			{
				Dock = DockStyle.Fill,
				BorderStyle = BorderStyles.NoBorder,
				Padding = new Padding(8, 8, 8, 0)
			};
			root.Controls.Add(split);
			root.Controls.Add(buttonPanel);
			Controls.Add(root);
		}

		private void LayoutButtons(PanelControl panel)
		{
			// Centres the buttons vertically. Close and Apply sit at the right edge. Reload,
			// Remove and, when present, Import List run left to right from the left edge, 6 px
			// apart.
			int y = (panel.Height - _btnClose.Height) / 2;
			_btnClose.Location = new Point(panel.Width - _btnClose.Width - 10, y);
			_btnSave.Location = new Point(_btnClose.Left - _btnSave.Width - 6, y);
			_btnReload.Location = new Point(10, y);
			_btnRemove.Location = new Point(_btnReload.Right + 6, y);
			if (_btnImportList != null)
				_btnImportList.Location = new Point(_btnRemove.Right + 6, y);
		}

		#endregion

		#region Loading / Lifecycle

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The playbook is loaded before the play libraries and template libraries.
			LoadPlaybook();

			// Load any drawings the user has saved to their Play Library.
			IPlaybookUIController ui = ServiceRegistry.Get<IPlaybookUIController>();
			// The UI controller is optional here; the null-conditional call skips the load when it
			// is not registered.
			ui?.LoadLibraries();

			// Populate the library control directly.
			_library.LoadLibraries();

			// Selecting a default library here raises SelectedIndexChanged, which fills the
			// template combo.
			LoadTemplateLibraries();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Asks only when there are unapplied edits. Cancel keeps the form open, No closes and
			// discards the edits, and Yes applies them and keeps the form open if the apply fails.
			if (_isDirty)
			{
				DialogResult result = XtraMessageBox.Show(this,
					"You have unapplied changes. Apply them to the playbook before closing?",
					"Playbook Manager", MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question);

				if (result == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
				else if (result == DialogResult.Yes)
				{
					e.Cancel = !TrySave();
				}
			}

			base.OnFormClosing(e);
		}

		private void SetDirty(bool dirty)
		{
			_isDirty = dirty;
			_btnSave.Enabled = dirty;
		}

		private void BtnReload_Click(object sender, EventArgs e)
		{
			if (_isDirty)
			{
				DialogResult result = XtraMessageBox.Show(this,
					"Reloading will discard your unapplied changes. Continue?",
					"Playbook Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				// Any answer other than Yes leaves the edits in place.
				if (result != DialogResult.Yes) return;
			}

			LoadPlaybook();
		}

		private void LoadPlaybook()
		{
			// Resets the pending deletions and the slot cache, then reloads the tree. The cache is
			// rebuilt first, so the tree's capacity callback reads the current document.
			Cursor = Cursors.WaitCursor;
			try
			{
				_deletedPageIds.Clear();
				// Starts from an empty cache, so a failed or null read leaves no stale counts
				// behind.
				_pageSlots = new Dictionary<long, List<ITemplateSlot>>();
				if (_controller.TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots) &&
				    slots != null)
				{
					// Groups slots by Parent (the page id) and orders them by Index, so position s
					// in a list is the page's s-th slot. For example, slots on page 5 with Index
					// 2, 0, 1 are stored as [0, 1, 2].
					_pageSlots = slots
						.GroupBy(s => s.Parent)
						.ToDictionary(
							g => g.Key,
							g => g.OrderBy(s => s.Index).ToList());
				}

				_tree.LoadPlaybook(_controller);
				// The freshly loaded tree matches the document, so there is nothing to apply.
				SetDirty(false);
			}
			finally
			{
				// Restores the cursor even if loading throws.
				Cursor = Cursors.Default;
			}
		}

		#endregion

		#region Apply layout

		private void BtnSave_Click(object sender, EventArgs e)
		{
			TrySave();
		}

		#endregion

		#region Library

		private void Library_ItemsSelected(object sender, IEnumerable<ILibraryItem> items)
		{
			// Only non-null items that report CanFill are used.
			List<ILibraryItem> fillable = items?.Where(i => i != null && i.CanFill)
											   .ToList();
			if (fillable == null || fillable.Count == 0) return;

			// Each pass fills empty slots, then adds one template page for the leftover plays and
			// tries again. For example, 10 plays and 6 empty slots leave 4 plays; a 4-slot
			// template page is added, and the next pass places them and returns.
			while (fillable.Count > 0)
			{
				int added = _tree.AddLibraryItemsToEmptySlots(fillable);
				// Drops the first 'added' items and treats them as the ones placed.
				fillable = fillable.Skip(added).ToList();
				if (fillable.Count == 0) return;

				ITemplateItem template = SelectedDropdownTemplate;
				if (template == null)
				{
					// With no template selected, the tree places the plays another way. A warning
					// appears only if none could be placed.
					if (_tree.AddLibraryItems(fillable) == 0)
					{
						ServiceRegistry.AlertService.ShowWarning(
							"The selected plays could not be added. Make sure the playbook has " + PageTerm + "s.",
							"Add Plays");
					}
					return;
				}

				int slotCount = TemplateSlotCounter.GetSlotCount(template.FilePath);
				// AddTemplatePage is always called first because || short-circuits. The slotCount
				// check then stops the loop when the new page would offer no slots, which would
				// otherwise loop forever.
				if (!_tree.AddTemplatePage(template, slotCount, false) || slotCount <= 0)
				{
					ServiceRegistry.AlertService.ShowWarning(
						"There are no empty slots left and a new template " + PageTerm + " could not be added.",
						"Add Plays");
					return;
				}
			}
		}

		private void BtnRemove_Click(object sender, EventArgs e)
		{
			RemoveFocusedNode();
		}

		private void BtnImportList_Click(object sender, EventArgs e)
		{
			try
			{
				// Collects, case-insensitively, the filenames already in the tree layout,
				// including unapplied edits. The import flow receives them as the plays already
				// present.
				HashSet<string> existing = new HashSet<string>(
					_tree.GetLayout()
						.SelectMany(page => page.Value)
						.Select(node => SlotContent.From(node)?.Filename)
						.Where(f => !string.IsNullOrEmpty(f)),
					StringComparer.OrdinalIgnoreCase);

				// Imported plays go through the same path as plays picked in the library.
				PlayNameImportFlow.Import(this, existing,
					items => Library_ItemsSelected(this, items));
			}
			catch (Exception ex)
			{
				ServiceRegistry.MessageService.HandleException(
					"Error importing a play list.", ex);
			}
		}

		#endregion

		#region Template dropdown commands

		/// <summary>
		/// Each of these four wrappers passes a different (insertAtFocused, useSelected) pair to
		/// AddTemplatePage.
		/// </summary>
		private void AddSelectedTemplate() => AddTemplatePage(false, true);

		private void AddNewTemplate() => AddTemplatePage(false, false);

		private void InsertSelectedTemplate() => AddTemplatePage(true, true);

		private void InsertNewTemplate() => AddTemplatePage(true, false);

		private void LoadTemplateLibraries()
		{
			try
			{
				// Reads the "Templates" entry of the libraries setting.
				List<JALRITECLibrary> libraries = ServiceRegistry.SettingsService.Default.Libraries["Templates"];
				_cmbTemplateLibraries.Properties.Items.Clear();

				foreach (JALRITECLibrary library in libraries)
					_cmbTemplateLibraries.Properties.Items.Add(library);

				if (_cmbTemplateLibraries.Properties.Items.Count > 0)
				{
					int index = 0;
					if (ServiceRegistry.TryGet(out IPlaybookSettings settings))
					{
						// Matches the configured default library by exact Path. Index stays 0 when
						// there is no match, and Math.Max also guards against -1.
						JALRITECLibrary defaultLibrary = libraries.FirstOrDefault(l => l.Path == settings.DefaultLibrary);
						if (defaultLibrary != null)
							index = Math.Max(0, libraries.IndexOf(defaultLibrary));
					}

					// Changing the index raises SelectedIndexChanged, which loads that library's
					// templates.
					_cmbTemplateLibraries.SelectedIndex = index;
				}
			}
			catch (Exception ex)
			{
				ServiceRegistry.MessageService.HandleException(
					"An error occurred while loading template libraries.", ex);
			}
		}

		private void CmbTemplateLibraries_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores a selection that is not a library, such as a cleared combo.
			if (!(_cmbTemplateLibraries.SelectedItem is JALRITECLibrary jalritecLibrary)) return;

			Cursor = Cursors.WaitCursor;
			try
			{
				_cmbTemplates.Properties.Items.Clear();
				var templates = ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(jalritecLibrary).ToList();
				foreach (var template in templates)
					_cmbTemplates.Properties.Items.Add(template);

				if (_cmbTemplates.Properties.Items.Count > 0)
				{
					int index = 0;
					if (ServiceRegistry.TryGet(out IPlaybookSettings settings))
					{
						// The default template is matched by file path, ignoring case. Without a
						// match, the first template is selected.
						int found = templates.FindIndex(t => t.FilePath.Equals(settings.DefaultTemplate, StringComparison.OrdinalIgnoreCase));
						if (found >= 0)
							index = found;
					}

					_cmbTemplates.SelectedIndex = index;
				}
			}
			catch (Exception ex)
			{
				ServiceRegistry.MessageService.HandleException(
					"An error occurred while loading templates.", ex);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Null when no template is selected in the dropdown.
		/// </summary>
		private ITemplateItem SelectedDropdownTemplate =>
			_cmbTemplates.SelectedItem as ITemplateItem;

		private void UpdateFocusedPageTemplate()
		{
			ITemplateItem template = SelectedDropdownTemplate;
			if (template == null)
			{
				ServiceRegistry.AlertService.ShowWarning(
					"Please select a template to update with.", "Update Template");
				return;
			}

			// The slot count is read from the template file and handed to the tree together with
			// the template.
			int slotCount = TemplateSlotCounter.GetSlotCount(template.FilePath);
			PlaybookTreeNode updated = _tree.UpdateFocusedPageTemplate(template, slotCount);
			// A null result means the tree had no focused page to update, so the form stays clean.
			if (updated == null)
			{
				ServiceRegistry.AlertService.ShowWarning(
					"Please select a " + PageTerm + " in the tree to update.", "Update Template");
				return;
			}

			SetDirty(true);
		}

		private void AddTemplatePage(bool insertAtFocused, bool useSelected)
		{
			ITemplateItem template;
			// When useSelected is true, the dropdown template is used; otherwise the template
			// dialog opens, and cancelling it ends the command.
			if (useSelected)
			{
				template = SelectedDropdownTemplate;
				if (template == null)
				{
					ServiceRegistry.AlertService.ShowWarning(
						"No template is currently selected. Choose a template in the dropdown first.", "Add Template");
					return;
				}
			}
			else
			{
				if (!SelectTemplateForm.TryGetTemplateToEdit(out template)) return;
			}

			int slotCount = TemplateSlotCounter.GetSlotCount(template.FilePath);
			// insertAtFocused asks the tree to place the page at the focused node. The page is
			// added even when slotCount is zero.
			_tree.AddTemplatePage(template, slotCount, insertAtFocused);
		}

		#endregion

		#region Tree right-click commands

		private void TreeList_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			// Clicks outside any node show no extra entries.
			TreeListNode node = e.HitInfo?.Node;
			if (node == null) return;

			// Focuses the right-clicked node first, because every menu action works on the focused
			// node.
			_tree.TreeList.FocusedNode = node;

			PlaybookTreeNode model = node.Tag as PlaybookTreeNode;
			// Root nodes and nodes without a model get no entries.
			if (model == null || model.NodeType == PlaybookTreeNodeType.Root) return;

			if (model.IsPlaceholderSlot)
			{
				e.Menu.Items.Add(new DXMenuItem("Blank Slot",
					new EventHandler((s, args) => _tree.UpdateFocusedSlot(new BlankItem())))
				{
					// Starts a new group only when the menu already has entries, so no leading
					// separator appears.
					BeginGroup = e.Menu.Items.Count > 0
				});

				// For placeholder slots, "Slide Up Page" removes the node inside its page, while
				// "Slide Up Book" uses the tree's book-wide removal.
				e.Menu.Items.Add(new DXMenuItem("Remove Slot (Slide Up Page)",
					new EventHandler((s, args) => _tree.RemoveFocusedNode()))
				{
					BeginGroup = true
				});
				e.Menu.Items.Add(new DXMenuItem("Remove Slot (Slide Up Book)",
					new EventHandler((s, args) => _tree.RemoveFocusedSlotSlideUpBook())));

				return;
			}

			if (model.NodeType == PlaybookTreeNodeType.Slot)
			{
				e.Menu.Items.Add(new DXMenuItem("Blank Slot",
					new EventHandler((s, args) => _tree.UpdateFocusedSlot(new BlankItem())))
				{
					BeginGroup = e.Menu.Items.Count > 0
				});

				// Filled slots can be cleared in place or cleared with the following plays shifted
				// up, either within the page or across the book.
				e.Menu.Items.Add(new DXMenuItem("Clear Slot",
					new EventHandler((s, args) => _tree.ClearFocusedSlot()))
				{
					BeginGroup = true
				});
				e.Menu.Items.Add(new DXMenuItem("Clear Slide Up Page",
					new EventHandler((s, args) => _tree.RemoveFocusedNode())));
				e.Menu.Items.Add(new DXMenuItem("Clear Slide Up Book",
					new EventHandler((s, args) => _tree.RemoveFocusedSlotSlideUpBook())));

				return;
			}

			if (model.NodeType == PlaybookTreeNodeType.Page)
			{
				e.Menu.Items.Add(new DXMenuItem($"Insert Template",
					new EventHandler((s, args) => InsertSelectedTemplate()))
				{
					BeginGroup = e.Menu.Items.Count > 0
				});
				e.Menu.Items.Add(new DXMenuItem($"Insert New Template...",
					new EventHandler((s, args) => InsertNewTemplate())));

				e.Menu.Items.Add(new DXMenuItem($"Rename {PageTermTitle}...",
					new EventHandler((s, args) => RenameFocusedNode()))
				{
					BeginGroup = true
				});
				// Pages already in the document are deleted on apply, so they say "Delete".
				// Pending pages are only dropped from the tree, so they say "Remove".
				e.Menu.Items.Add(new DXMenuItem(model.DocumentPage == null ? $"Remove {PageTermTitle}" : $"Delete {PageTermTitle}",
					new EventHandler((s, args) => RemoveFocusedNode())));
			}
		}

		private void Library_UpdateRequested(object sender, IEnumerable<ILibraryItem> items)
		{
			// Only the first selected item is used to replace the slot.
			ILibraryItem item = items?.FirstOrDefault();
			if (item == null)
			{
				ServiceRegistry.AlertService.ShowWarning(
					"Please select a drawing before updating.", "No drawing selected");
				return;
			}
			// TryGetFocusedSlot shows its own warning when no slot is focused.
			if (!TryGetFocusedSlot(out _)) return;

			// Replace the focused slot's contents with the selected item.
			_tree.UpdateFocusedSlot(item);
		}

		private void Library_InsertRequested(object sender, IEnumerable<ILibraryItem> items)
		{
			List<ILibraryItem> fillable = items?.Where(i => i != null && i.CanFill)
											   .ToList();
			if (fillable == null || fillable.Count == 0)
			{
				ServiceRegistry.AlertService.ShowWarning(
					"Please select a drawing before inserting.", "No drawing selected");
				return;
			}
			if (!TryGetFocusedSlot(out TreeListNode focused)) return;

			// Insert at the focused slot's position in its page.
			TreeListNode page = focused.ParentNode;
			// Inserts at the focused slot's index among its page's children. For example, when the
			// third slot is focused, the items go in at index 2.
			_tree.InsertLibraryItems(page, page.Nodes.IndexOf(focused), fillable);
		}

		private void Library_ClearRequested(object sender, ClearTypes clearType)
		{
			if (!TryGetFocusedSlot(out TreeListNode focused)) return;

			// Slide Up Page removes the node, and Slide Up Book uses the tree's book-wide removal.
			// Every other clear type empties the slot in place.
			switch (clearType)
			{
				case ClearTypes.SlideUpPage:
					_tree.RemoveFocusedNode();
					break;
				case ClearTypes.SlideUpBook:
					_tree.RemoveFocusedSlotSlideUpBook();
					break;
				default:
					_tree.ClearFocusedSlot();
					break;
			}
		}

		/// <summary>
		/// Library actions apply to the focused drawing slot; surface a
		/// clear prompt rather than silently doing nothing.
		/// </summary>
		private bool TryGetFocusedSlot(out TreeListNode focused)
		{
			// On failure, the out value is reset to null, so callers never receive a non-slot
			// node.
			focused = _tree.TreeList.FocusedNode;
			PlaybookTreeNode model = focused?.Tag as PlaybookTreeNode;
			if (model == null || model.NodeType != PlaybookTreeNodeType.Slot)
			{
				focused = null;
				ServiceRegistry.AlertService.ShowWarning(
					"Please select a slot in the playbook tree first.", "No slot selected");
				return false;
			}

			return true;
		}

		private void RenameFocusedNode()
		{
			PlaybookTreeNode model = _tree.FocusedModel;
			// Only pages can be renamed.
			if (model == null || model.NodeType != PlaybookTreeNodeType.Page) return;

			// The prompt starts with the pending rename if there is one. Otherwise it uses the
			// template's NameToEdit or Name for pending pages, and the caption for document pages.
			string currentName = model.PendingRename ?? (model.IsPendingPage ? model.TemplateItem.NameToEdit ?? model.TemplateItem.Name : model.Caption);
			if (!Rename.TryGetName(currentName, out string newName, false)) return;

			_tree.RenameFocusedPage(newName);
		}

		private void RemoveFocusedNode()
		{
			PlaybookTreeNode model = _tree.FocusedModel;
			// Root nodes and placeholder slots cannot be removed; a warning explains what to
			// select.
			if (model == null || model.NodeType == PlaybookTreeNodeType.Root || model.IsPlaceholderSlot)
			{
				ServiceRegistry.AlertService.ShowWarning(
					"Select a play or " + PageTerm + " to remove.", "Remove");
				return;
			}

			// Only document pages ask for confirmation, because applying will delete them with all
			// their plays.
			if (model.NodeType == PlaybookTreeNodeType.Page && model.DocumentPage != null)
			{
				DialogResult result = XtraMessageBox.Show(this,
					$"Delete \"{model.Caption}\" and all of its plays when changes are applied?",
					$"Delete {PageTermTitle}", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result != DialogResult.Yes) return;
			}

			PlaybookTreeNode removed = _tree.RemoveFocusedNode();
			if (removed?.NodeType == PlaybookTreeNodeType.Page && removed.DocumentPage != null)
			{
				// The page id is recorded only after the tree actually removed the page, so
				// ApplyLayout can delete it from the document.
				_deletedPageIds.Add(removed.DocumentPage.PageId);
			}
		}

		#endregion

		#region Saving to the playbook

		/// <summary>
		/// Applies the layout and reloads the tree from the document, so the tree shows the real
		/// result and the dirty flag clears. It returns false after reporting an exception, and
		/// OnFormClosing relies on that to keep the form open.
		/// </summary>
		private bool TrySave()
		{
			ServiceRegistry.WaitingService.ShowPanelWait("Applying playbook changes...");
			try
			{
				ApplyLayout();
				ServiceRegistry.WaitingService.Hide();
				LoadPlaybook();
				return true;
			}
			catch (Exception ex)
			{
				ServiceRegistry.WaitingService.Hide();
				ServiceRegistry.MessageService.HandleException(
					"An error occurred applying the playbook changes.", ex);
				return false;
			}
			finally
			{
				ServiceRegistry.WaitingService.Hide();
			}
		}

		private void ApplyLayout()
		{
			List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>> pages = _tree.GetLayout();
			// Nothing is touched when the tree has no pages and no deletions are pending.
			if (pages.Count == 0 && _deletedPageIds.Count == 0) return;

			// The desired contents are taken from the tree before the document changes. Entry p
			// describes page p's slots in order.
			List<List<SlotContent>> layout = pages
				.Select(page => page.Value.Select(SlotContent.From).ToList())
				.ToList();

			// Runs parallel to pages. An entry is null where creating or replacing the page
			// failed, and the move and fill steps skip those entries.
			List<long?> pageIds = new List<long?>();

			// Bring the document up to date - create or retarget pending pages,
			// delete removed pages, move pages into their new positions and
			// apply renames - then fill/clear slots page by page.
			int overflowCount = 0;
			foreach (var page in pages)
			{
				if (page.Key.IsPendingPage)
				{
					long pageId;
					bool added;
					// A replacing page keeps the old page id and swaps its template. A new page
					// gets its id from the controller.
					if (page.Key.ReplacesPage != null)
					{
						pageId = page.Key.ReplacesPage.PageId;
						added = _controller.TryUpdateTemplatePage(pageId, page.Key.TemplateItem);
					}
					else
					{
						added = _controller.TryAddTemplatePage(page.Key.TemplateItem, out pageId);
					}

					if (added)
					{
						if (!string.IsNullOrEmpty(page.Key.PendingRename))
						{
							// The rename is applied as soon as the page exists and then cleared,
							// so the later rename pass does not repeat it.
							_controller.TryRenamePage(pageId, page.Key.PendingRename);
							page.Key.PendingRename = null;
						}

						pageIds.Add(pageId);
					}
					else
					{
						pageIds.Add(null);
					}
				}
				else
				{
					// Existing pages keep their document id.
					pageIds.Add(page.Key.PageInfo.PageId);
				}
			}

			foreach (long deletedId in _deletedPageIds)
			{
				// Deletions run after pages are created and before the slot cache is reread. The
				// list is then emptied so a second apply does not repeat them.
				_controller.TryDeletePage(deletedId);
			}
			_deletedPageIds.Clear();

			// Refresh the slot cache before any fill work, since the
			// controller may have added, replaced or deleted pages.
			if (_controller.TryGetDocumentSlots(out var allSlots) && allSlots != null)
			{
				// If the read fails, the previous cache is kept, and pages missing from it are
				// skipped during filling.
				_pageSlots = allSlots
					.GroupBy(s => s.Parent)
					.ToDictionary(
						g => g.Key,
						g => g.OrderBy(s => s.Index).ToList());
			}

			for (int i = 0; i < pageIds.Count; i++)
			{
				if (pageIds[i].HasValue)
				{
					// Positions are 1-based and follow tree order. Failed pages keep their index,
					// so pageIds [12, null, 7] move page 12 to position 1 and page 7 to position
					// 3.
					_controller.TryMovePage(pageIds[i].Value, i + 1);
				}
			}

			// Apply any pending renames for pages that still exist.
			foreach (var page in pages)
			{
				if (page.Key.PageInfo != null && !string.IsNullOrEmpty(page.Key.PendingRename))
				{
					_controller.TryRenamePage(page.Key.PageInfo.PageId, page.Key.PendingRename);
					page.Key.PendingRename = null;
				}
			}

			// Uses Get rather than TryGet, so the playbook settings must be registered for slots
			// to be filled.
			FillOptions options = ServiceRegistry.Get<IPlaybookSettings>().FillOptions;

			for (int p = 0; p < pages.Count; p++)
			{
				if (!pageIds[p].HasValue) continue;

				long pageId = pageIds[p].Value;
				// Pages with no cached slots are moved and renamed but not filled.
				if (!_pageSlots.TryGetValue(pageId, out List<ITemplateSlot> currentSlots))
				{
					continue;
				}

				List<SlotContent> desired = layout[p];
				// Extra plays beyond a page's real slots are counted and dropped. For example, 6
				// plays on a 4-slot page add 2 to overflowCount and keep the first 4.
				if (desired.Count > currentSlots.Count)
				{
					overflowCount += desired.Count - currentSlots.Count;
					desired = desired.Take(currentSlots.Count).ToList();
				}

				// Every real slot is visited. Slots beyond the desired list get null content and
				// are emptied.
				for (int s = 0; s < currentSlots.Count; s++)
				{
					ITemplateSlot slot = currentSlots[s];
					SlotContent content = s < desired.Count ? desired[s] : null;

					if (content == null)
					{
						// Only slots holding a play are cleared; empty and blank slots are left as
						// they are.
						if (slot.IsFilled && !slot.IsBlank) slot.Clear(false);
						continue;
					}

					// Slots that already match are skipped, so unchanged plays are not refilled.
					if (content.IsSameAs(slot)) continue;

					slot.Clear(false);
					// Blank content fills a BlankItem. Other content creates a library item from
					// the stored filename.
					ILibraryItem item = content.IsBlank
						? new BlankItem()
						: LibraryFactory.CreateItem(content.Filename, null);

					slot.Fill(item, options, null);
					// Flips are applied after the fill, and only when one is set. Content from
					// pending tree nodes never carries flips, so only content read from existing
					// slots can trigger this.
					if (content.FlipLos || content.FlipHash)
					{
						slot.Refresh(options, content.FlipLos, content.FlipHash);
					}
				}
			}

			// Tells the controller once, after all pages and slots are written.
			_controller.LayoutApplied();

			if (overflowCount > 0)
			{
				// The wording follows the count: 1 gives "1 play was dropped" and 3 gives "3 plays
				// were dropped".
				ServiceRegistry.AlertService.ShowWarning(
					$"{overflowCount} play{(overflowCount == 1 ? " was" : "s were")} dropped because the target {PageTerm}(s) did not have enough slots.",
					"Not enough slots");
			}
		}

		/// <summary>
		/// Value object mirroring slot content without touching the document
		/// until the final application step.
		/// </summary>
		private class SlotContent
		{
			public string Filename;
			public bool FlipLos;
			public bool FlipHash;
			public bool IsBlank;

			/// <summary>
			/// A blank entry matches only a blank slot. Otherwise the filename must match ignoring
			/// case, and both flips must match, so "Run.ppt" equals "run.PPT" when the flips agree.
			/// </summary>
			public bool IsSameAs(ITemplateSlot slot)
			{
				if (IsBlank) return slot.IsBlank;
				return string.Equals(Filename, slot.Filename, StringComparison.OrdinalIgnoreCase)
					   && FlipLos == slot.IsFlippedLos
					   && FlipHash == slot.IsFlippedHash;
			}

			public static SlotContent From(ITemplateSlot slot)
			{
				// Empty slots, and filled slots with no filename that are not blank, give null,
				// which ApplyLayout treats as "clear".
				if (slot == null || !slot.IsFilled) return null;
				if (slot.IsBlank) return new SlotContent { IsBlank = true };
				if (string.IsNullOrEmpty(slot.Filename))
				{
					return null;
				}

				return new SlotContent
				{
					Filename = slot.Filename,
					FlipLos = slot.IsFlippedLos,
					FlipHash = slot.IsFlippedHash
				};
			}

			public static SlotContent From(PlaybookTreeNode model)
			{
				if (model == null) return null;
				// Pending nodes are read from their library item: ItemType "blank" becomes a blank
				// entry, a file path becomes a filename entry without flips, and anything else
				// gives null. Nodes already in the document are read from their real slot.
				if (model.IsPending)
				{
					return model.LibraryItem.ItemType == "blank"
						? new SlotContent { IsBlank = true }
						: !string.IsNullOrEmpty(model.LibraryItem.FilePath) 
							? new SlotContent { Filename = model.LibraryItem.FilePath } 
							: null;
				}

				return From(model.Slot);
			}
		}

		#endregion

		/// <summary>
		/// Designer setup: the icon comes from the form's resources and the maximize and minimize
		/// boxes are hidden. The constructor then overrides the size and start position.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybookManagerForm));
			this.SuspendLayout();
			// 
			// PlaybookManagerForm
			// 
			this.ClientSize = new System.Drawing.Size(298, 268);
			this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("PlaybookManagerForm.IconOptions.Image")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlaybookManagerForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);

		}
	}
}
