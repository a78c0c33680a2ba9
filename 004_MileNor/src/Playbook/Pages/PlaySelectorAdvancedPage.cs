/*
 * Keeps an ordered, in-memory list of library items bound to the image list box, lets the user
 * fill and reorder it, and hands the whole list to the playbook controller to update or extend the
 * current page or document. Every source of items funnels through AddAdvancedItems: the library
 * dialog's ItemsSelected event, the controller's AddFromPage and AddFromDocument, file dialogs via
 * LibraryFactory.CreateItems, the list import flow and the blank button. _controller is assigned
 * only in ViewActivated, so the handlers that call it rely on the page having been activated
 * first. Preview tooltips are built on hover and cached per item.
 */
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Structs;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Forms;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Playbook.Pages
{
	public partial class PlaySelectorAdvancedPage : MileNor.Core.Controls.MultiViewPage
	{
		/// <summary>
		/// Host view switcher; Done asks it for the OK view. The constructor rejects null, so it is
		/// always set afterwards.
		/// </summary>
		readonly MileNor.Core.Controls.MultiViewControl _multiViewControl;
        /// <summary>
        /// Maps items to tooltips already built in BeforeShow, so a preview image is decoded once
        /// per item and reused on later hovers.
        /// </summary>
        ToolTipCacheManager _toolTipCacheManager = new();
		/// <summary>
		/// A single dialog instance is reused for every Play Library click, so the one
		/// ItemsSelected subscription made in the constructor covers all of them.
		/// </summary>
		PlayLibrarySelectionForm playSelector = new();

		/// <summary>
		/// The full list in display order, which is the order sent to the controller; it is null
		/// when the data source is not an item sequence.
		/// </summary>
		IEnumerable<ILibraryItem> AdvancedItems
		{
			get
			{
				return lbItemsAdvanced.DataSource as IEnumerable<ILibraryItem> ;
			}
		}

		/// <summary>
		/// One item from the list's SelectedValue even when several rows are selected, or null when
		/// none is.
		/// </summary>
		ILibraryItem SelectedItem
		{
			get
			{
				return lbItemsAdvanced.SelectedValue as ILibraryItem;
			}
		}

		IPlaybookController? _controller = null;

		/// <summary>
		/// Read at hover time, so ShowPreview and PreviewSize changes apply to new tooltips, while
		/// tooltips already cached keep the size they were built with.
		/// </summary>
		readonly IPlaybookSettings _settings = ServiceRegistry.Get<IPlaybookSettings>();

		public PlaySelectorAdvancedPage(MileNor.Core.Controls.MultiViewControl multiViewControl)
		{
			_multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));

			InitializeComponent();
			// The designer marks the header read-only; this page makes it editable.
			pageHeader.Readonly = false;
			UpdateAddFromListVisibility();
			// Checked again each time the Add Files menu opens, so a licence change made while the
			// page is open is picked up.
			popupMenuAddFrom.BeforePopup += (s, e) => UpdateAddFromListVisibility();

			lbItemsAdvanced.DisplayMember = nameof(ILibraryItem.Name);
			// Item images are indexes into svgImageCollection, which the designer assigns as the
			// list's ImageList.
			lbItemsAdvanced.ImageIndexMember = nameof(ILibraryItem.ImageIndex);
			// start with an empty list
			lbItemsAdvanced.DataSource = new BindingList<ILibraryItem>();

			// Subscribed once here; repeated dialog use does not add further handlers.
			playSelector.ItemsSelected += PlaySelector_ItemsSelected;

			// Subscribe drag-drop handler for reordering the in-memory list (no file rename on drop)
			behaviorManager.Attach<DevExpress.Utils.DragDrop.DragDropBehavior>(lbItemsAdvanced, behavior =>
			{
				// Reordering happens only inside the list, and EndDragDrop rewrites the bound list
				// itself.
				behavior.Properties.AllowDrop = true;
				behavior.Properties.InsertIndicatorVisible = true;
				behavior.Properties.PreviewVisible = true;
				behavior.EndDragDrop += LbItemsAdvanced_EndDragDrop;
			});

			// Only "ppt" switches the captions to slide and presentation wording; any other value,
			// including null, falls to the default page and document wording.
			switch (AddInSettings.OfficeType)
			{
				case "ppt":
                    barButtonItemAddFromPage.Caption = "Slide";
					barButtonItemAddFromDocument.Caption = "Presentation";
					barButtonItemUpdatePage.Caption = "Update Slide";
					barButtonItemUpdateDocument.Caption = "Update Presentation";
					barButtonItemAddToDocument.Caption = "Add To Presentation";
					break;
				default:
					barButtonItemAddFromPage.Caption = "Page";
					barButtonItemAddFromDocument.Caption = "Document";
					barButtonItemUpdatePage.Caption = "Update Page";
					barButtonItemUpdateDocument.Caption = "Update Document";
					barButtonItemAddToDocument.Caption = "Add To Document";
					break;
			}
		}

		/// <summary>
		/// Moves the selected items to the row under the cursor. For example, with [A,B,C,D,E], B
		/// and D selected and a drop on E (index 4): removedBefore is 2, removal leaves [A,C,E],
		/// insertIndex is min(4-2,3)=2, and inserting gives [A,C,B,D,E].
		/// </summary>
		private void LbItemsAdvanced_EndDragDrop(object sender, DevExpress.Utils.DragDrop.EndDragDropEventArgs e)
		{
            // If invoked off the UI thread, marshal to UI thread
            if (InvokeRequired)
            {
                // Re-runs the handler on the UI thread and stops here, so the list is never
                // changed from another thread.
                BeginInvoke(new System.Action(() => LbItemsAdvanced_EndDragDrop(sender, e)));
                return;
            }

			try
			{
                // Ignore drops that occur outside the listbox (e.g., onto the tab header).
                Point clientPoint = lbItemsAdvanced.PointToClient(System.Windows.Forms.Cursor.Position);
                // A drop whose cursor ends outside the list's client area leaves the order
                // untouched.
                if (!lbItemsAdvanced.ClientRectangle.Contains(clientPoint))
                    return;

				var bound = lbItemsAdvanced.DataSource as BindingList<ILibraryItem>;
				if (bound == null) return;

                // Collect selected items
                List<ILibraryItem> selected = lbItemsAdvanced.SelectedItems.Cast<ILibraryItem>().ToList();
                // A drag with nothing selected has nothing to move.
                if (selected.Count == 0) return;

                // Determine drop index from the cursor position
                clientPoint = lbItemsAdvanced.PointToClient(System.Windows.Forms.Cursor.Position);
                var dropIndex = lbItemsAdvanced.IndexFromPoint(clientPoint);
                // IndexFromPoint returns a negative value below the last row, which is treated as
                // a drop after the last item.
                if (dropIndex < 0) // dropped in empty area -> append to end
                    dropIndex = bound.Count;
                // Selected items above the drop row shift the target up by one each once they are
                // removed; the count must be taken before removal, while their indexes still
                // exist.
                int removedBefore = selected.Count(it => { int i = bound.IndexOf(it); return i >= 0 && i < dropIndex; });

                // Remove selected items from the binding list
                foreach (var it in selected)
                {
                    if (bound.Contains(it)) bound.Remove(it);
                }

                // Compute insert index and clamp
                int insertIndex = Math.Min(dropIndex - removedBefore, bound.Count);

                // Insert items preserving their relative order
                foreach (var it in selected)
                {
                    // Items go in one after another, in the order SelectedItems returned them,
                    // starting at the adjusted drop index.
                    bound.Insert(insertIndex, it);
                    insertIndex++; // next item goes after previous
                }

                // Force UI refresh and update selection
                try
                {
                    lbItemsAdvanced.Refresh();
                }
                catch { }

                // Ensure listbox clears selection after reorder
                try
                {
                    // Clears the selection so that the moved rows are not left highlighted at
                    // their old positions.
                    lbItemsAdvanced.SelectedIndex = -1;
                    try { lbItemsAdvanced.Refresh(); } catch { }
                }
                catch { }
            }
			catch (Exception ex)
			{
				// Any failure in the reorder goes to the message service instead of escaping the
				// drag-drop event.
				ServiceRegistry.MessageService.HandleException("Failed reordering advanced items after drag/drop.", ex);
			}
		}

		private void PlaySelector_ItemsSelected(object? sender, IEnumerable<ILibraryItem> e)
		{
			// Items picked in the library dialog are appended to the end of the list.
			AddAdvancedItems(e);
		}

		/// <summary>
		/// Pulls items the controller queued for this page and then clears the queue, so a later
		/// activation does not add them again.
		/// </summary>
		public override void ViewActivated()
		{
			Cursor = Cursors.WaitCursor;
			try
			{
                // Transfer pending advance items, then clear them
                _controller = ServiceRegistry.Get<IPlaybookController>();
				this.AddAdvancedItems(_controller.AdvanceItems);
				_controller.ClearAdvanceItems();
            }
			finally
            {
                Cursor = Cursors.Default;
            }
        }

		/// <summary>
		/// Supplies the image preview for the item that GetActiveObjectInfo attached to the
		/// tooltip, either from the cache or by building it once and caching it.
		/// </summary>
		private void toolTipController_BeforeShow(object? sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
		{
            if (_settings.ShowPreview)
            {
                var item = e.SelectedObject as ILibraryItem;
                if (item != null)
                {
                    // use cache to avoid rebuilding tooltips repeatedly
                    if (_toolTipCacheManager.TryGet(item, out var cached) && cached != null)
                    {
                        // assign cached SuperToolTip
                        e.SuperTip = cached;
                    }
                    else
                    {
                        var superToolTip = new DevExpress.Utils.SuperToolTip();
                        var toolTipItem = new DevExpress.Utils.ToolTipItem { Text = string.Empty };

                        // Falls back to the tooltip's default maximum width when the item yields
                        // no image.
                        int tipWidth = superToolTip.MaxWidth;

                        try
                        {
                            // An SVG is preferred over a raster image when the item reports both.
                            if (item.HasSVGImage)
                            {
                                // The stream is disposed once SvgImage has been built from it.
                                using (var svgStream = item.ImageAsSVG)
                                {
                                    if (svgStream != null)
                                    {
                                        toolTipItem.ImageOptions.SvgImage = new DevExpress.Utils.Svg.SvgImage(svgStream);
                                        var svgSize = toolTipItem.ImageOptions.GetImageSize();
                                        // The SVG is scaled to the configured preview size, and
                                        // the scaled width becomes the tooltip width.
                                        toolTipItem.ImageOptions.SvgImageSize = ImageHelper.GetResizedSize(svgSize, _settings.PreviewSize);
                                        var displayed = toolTipItem.ImageOptions.SvgImageSize;
                                        tipWidth = displayed.Width;
                                    }
                                }
                            }
                            else if (item.HasImage)
                            {
                                var loaded = item.Image;
                                if (loaded != null)
                                {
                                    toolTipItem.ImageOptions.Image = ImageHelper.GetResizedImage(loaded, _settings.PreviewSize);
                                    tipWidth = toolTipItem.ImageOptions.Image.Width;
                                }
                            }
                        }
                        catch (Exception ex) when (OfficeFileCheck.IsDamagedPackage(item.FilePath))
                        {
                            // A damaged Office package gets its own warning. Returning here leaves
                            // no tooltip and no cache entry, so the next hover tries again.
                            OfficeFileCheck.WarnDamaged(item.FilePath, ex, true);
                            return;
                        }
                        catch (Exception ex)
                        {
                            // Other load failures are reported, and the item is not cached.
                            ServiceRegistry.MessageService.HandleException($"Error loading image for item {item.Name}.", ex);
                            return;
                        }

                        superToolTip.Padding = new System.Windows.Forms.Padding(15, 3, 0, 0);
                        // Caps the tooltip at the image width so no empty space is left beside the
                        // preview.
                        superToolTip.MaxWidth = tipWidth;
                        superToolTip.Items.Add(toolTipItem);
                        e.SuperTip = superToolTip;

                        // cache for reuse
                        _toolTipCacheManager.Set(item, superToolTip);
                    }
                }
            }
        }
        /// <summary>
        /// Attaches the hovered item as the tooltip's object, with its name as text, so BeforeShow
        /// can build a preview; this happens only over the list box and only while previews are
        /// enabled.
        /// </summary>
        private void toolTipController_GetActiveObjectInfo(object? sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == lbItemsAdvanced)
            {
				if (_settings.ShowPreview)
				{
					var list = e.SelectedControl as DevExpress.XtraEditors.ImageListBoxControl;
					Point controlMousePosition = e.ControlMousePosition;
					// A point below the last row gives a negative index, and no tooltip info is
					// set.
					int index = list.IndexFromPoint(controlMousePosition);
					if (index >= 0)
					{
						var item = list.GetItem(index) as ILibraryItem;
						if (item != null)
						{
							string text = item.Name;
							e.Info = new DevExpress.Utils.ToolTipControlInfo(item, text);
						}
					}
				}
			}
        }

        private void bbtnBlank_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Wrapped in a one-item list so it takes the same path as every other addition.
            AddAdvancedItems(new List<ILibraryItem> { new BlankItem() });
        }

		/// <summary>
		/// Appends items in their given order. A null sequence is ignored and null entries are
		/// skipped, but duplicates are not checked, so the same item added twice shows twice.
		/// </summary>
		private void AddAdvancedItems(IEnumerable<ILibraryItem> items)
		{
			if (items == null) return;

			if (InvokeRequired)
			{
				// Calls from other threads are queued to the UI thread and return at once, so the
				// items appear later.
				BeginInvoke(new System.Action(() => AddAdvancedItems(items)));
				return;
			}

			var bound = lbItemsAdvanced.DataSource as BindingList<ILibraryItem>;
			if (bound == null)
			{
				// Lazy-initialize the BindingList if it still exposes an IEnumerable placeholder
				bound = new BindingList<ILibraryItem>((lbItemsAdvanced.DataSource as IEnumerable<ILibraryItem>)?.ToList() ?? new List<ILibraryItem>());
				// Replaces a data source that is not a BindingList with one holding the same
				// items, so later edits update the list box.
				lbItemsAdvanced.DataSource = bound;
			}

			// Batches the additions so the list repaints once rather than once per item.
			lbItemsAdvanced.BeginUpdate();
			try
			{
				foreach (var item in items)
				{
					if (item != null)
					{
						bound.Add(item);
					}
				}
			}
			finally
			{
				lbItemsAdvanced.EndUpdate();
				try { lbItemsAdvanced.Refresh(); } catch { }
			}
		}

		private void btnDone_Click(object sender, EventArgs e)
		{
			// Leaves this page through the host's OK view; the list is not sent anywhere here.
			_multiViewControl.SetOkView();
		}

		private void barButtonItemRemoveSelected_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new System.Action(() => barButtonItemRemoveSelected_ItemClick(sender, e)));
				return;
			}

			Cursor = Cursors.WaitCursor;
			try
			{
				var bound = lbItemsAdvanced.DataSource as BindingList<ILibraryItem>;
				if (bound == null) return;

				var selected = lbItemsAdvanced.SelectedItems.Cast<ILibraryItem>().ToList();
				if (selected.Count == 0) return;

				lbItemsAdvanced.BeginUpdate();
				try
				{
					foreach (var it in selected)
					{
						// Removes each selected instance from the bound list; if one instance
						// appears twice, only its first occurrence goes.
						bound.Remove(it);
					}
				}
				finally
				{
					lbItemsAdvanced.EndUpdate();
					try { lbItemsAdvanced.Refresh(); } catch { }
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void barButtonItemRemoveAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new System.Action(() => barButtonItemRemoveAll_ItemClick(sender, e)));
				return;
			}

			Cursor = Cursors.WaitCursor;
			try
			{
				// If the data source is still an IEnumerable placeholder, reset it and exit
				var bound = lbItemsAdvanced.DataSource as BindingList<ILibraryItem>;
				if (bound == null)
				{
					// A data source that is not a BindingList is replaced with an empty one, which
					// leaves the same empty result.
					lbItemsAdvanced.DataSource = new BindingList<ILibraryItem>();
					return;
				}

				lbItemsAdvanced.BeginUpdate();
				try
				{
					bound.Clear();
				}
				finally
				{
					lbItemsAdvanced.EndUpdate();
					try { lbItemsAdvanced.Refresh(); } catch { }
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void barButtonItemAddFromLibrary_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Modal; chosen items arrive through the ItemsSelected handler and not through a
			// return value.
			playSelector.ShowDialog();
		}

		private void barButtonItemAddFromPage_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;

				// Asks the controller for items from the current page and appends them.
				IEnumerable<ILibraryItem> items = _controller.AddFromPage();

				AddAdvancedItems(items);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void barButtonItemAddFromDocument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				try
				{
					Cursor = Cursors.WaitCursor;

					IEnumerable<ILibraryItem> items = _controller.AddFromDocument();

					AddAdvancedItems(items);
				}
				catch (Exception ex)
				{
					// Errors from the document scan are reported, and the list is left as it was.
					ServiceRegistry.MessageService.HandleException("Error adding items from document.", ex);
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void barButtonItemAddFromPlaybook_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			var title = "Select Playbooks to Import";
			var filter = LibraryFactory.GeneratePlaybookFileDialogFilter();
			// Playbook files default to the extension of the current Office host type.
			var defaultExt = OfficeSettingTypes.GetExtension(AddInSettings.OfficeType);

			if (InvokeRequired)
				BeginInvoke(new System.Action(() => SelectFiles(title, defaultExt, filter)));
			else
				SelectFiles(title, defaultExt, filter);
		}

		private void barButtonItemImageFiles_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			var title = "Select Image Files to Import";
			var filter = LibraryFactory.GenerateImageFileDialogFilter();
			var defaultExt = "png";

			if (InvokeRequired)
				BeginInvoke(new System.Action(() => SelectFiles(title, defaultExt, filter)));
			else
				SelectFiles(title, defaultExt, filter);
		}

		private void barButtonItemAddFromPDFFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			var title = "Select PDF to Import";
			var filter = LibraryFactory.GeneratePDFFileDialogFilter();
			// The PDF dialog also defaults to the Office host's extension, while the filter comes
			// from the PDF filter.
			var defaultExt = OfficeSettingTypes.GetExtension(AddInSettings.OfficeType);

			if (InvokeRequired)
				BeginInvoke(new System.Action(() => SelectFiles(title, defaultExt, filter)));
			else
				SelectFiles(title, defaultExt, filter);
		}

		/// <summary>
		/// Passes the import flow the set of paths already in the list, compared
		/// case-insensitively, so it can tell which plays are already loaded. Items with null or
		/// empty paths are left out of that set.
		/// </summary>
		private void barButtonItemAddFromList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new System.Action(() => barButtonItemAddFromList_ItemClick(sender, e)));
				return;
			}

			try
			{
				// Collect currently loaded file paths (case-insensitive) from AdvancedItems
				HashSet<string> existingPaths = new HashSet<string>(
					(AdvancedItems ?? Enumerable.Empty<ILibraryItem>())
						.Select(i => i?.FilePath)
						.Where(p => !string.IsNullOrEmpty(p)),
					StringComparer.OrdinalIgnoreCase);

				// The flow hands its resulting items to AddAdvancedItems through this callback.
				PlayNameImportFlow.Import(
					this,
					existingPaths,
					items => AddAdvancedItems(items));
			}
			catch (Exception ex)
			{
				ServiceRegistry.MessageService.HandleException("Error importing a play list.", ex);
			}
		}

		/// <summary>
		/// Shared by the playbook, image and PDF buttons: multi-file selection, items built from
		/// the chosen paths, then appended. A cancelled dialog adds nothing.
		/// </summary>
		private void SelectFiles(string title, string defaultExt, string filter)
		{
            try
            {
				using (OpenFileDialog ofd = new OpenFileDialog())
				{
					ofd.DefaultExt = defaultExt;
					ofd.Filter = filter;
					ofd.FileName = string.Empty;
					ofd.Multiselect = true;
					ofd.Title = title;

					if (ofd.ShowDialog(this) == DialogResult.OK)
					{
						try
						{
							// The wait panel covers item creation, which reads every selected
							// file.
							ServiceRegistry.WaitingService.ShowPanelWait("Adding drawings from selected files...");
							var items = LibraryFactory.CreateItems(ofd.FileNames);
							AddAdvancedItems(items);
						}
						finally
						{
							// ensure wait dialog is closed even if items enumeration fails
							ServiceRegistry.WaitingService.Hide();
						}
					}
				}
			}
            catch (Exception ex)
            {
				ServiceRegistry.MessageService.HandleException("Error adding items from files.", ex);
			}
        }

		private void barButtonItemUpdatePage_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				ServiceRegistry.WaitingService.ShowPanelWait("Updating with selected files...");
				Cursor = Cursors.WaitCursor;

				// Sends the whole list in its current order, not just the selected rows. No catch
				// is present, so errors surface after the finally block hides the panel.
				_controller.UpdatePage(AdvancedItems);
			}
			finally
			{
                ServiceRegistry.WaitingService.Hide();
				Cursor = Cursors.Default;
			}
		}

		private void barButtonItemUpdateDocument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				ServiceRegistry.WaitingService.ShowPanelWait("Updating with selected files...");
				Cursor = Cursors.WaitCursor;

				_controller.UpdateDocument(AdvancedItems);
			}
			finally
			{
				ServiceRegistry.WaitingService.Hide();
				Cursor = Cursors.Default;
			}
		}

		private void barButtonItemAddToDocument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				ServiceRegistry.WaitingService.ShowPanelWait("Adding selected files...");
				Cursor = Cursors.WaitCursor;

				_controller.AddToDocument(AdvancedItems);
			}
			finally
			{
				ServiceRegistry.WaitingService.Hide();
				Cursor = Cursors.Default;
			}
		}

		private void barButtonItemViewInFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Does nothing when no item is selected.
			SelectedItem?.ViewInFolder();
		}

		private void barButtonItemRename_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            if (SelectedItem != null)
            {
                // A copy of the item is built from the path before renaming, so the controller
                // receives both the old item and the new one.
                ILibraryItem original = LibraryFactory.CreateItem(SelectedItem.FilePath);

				// determine current index in the bound list (we use BindingList for the datasource)
				BindingList<ILibraryItem>? bound = lbItemsAdvanced.DataSource as BindingList<ILibraryItem>;
                int selectedIndex = -1;
                if (bound != null)
                {
                    // The row index is taken before the rename, so the new item can be put back at
                    // the same place.
                    selectedIndex = bound.IndexOf(SelectedItem);
                }
                else
                {
                    selectedIndex = lbItemsAdvanced.Items.IndexOf(lbItemsAdvanced.SelectedItem);
                }

				// get a new path/filename
				if (MileNor.Core.Forms.Rename.TryGetName(SelectedItem.NameToEdit, out string newName, false))
				{
                    // TryRename returns the new file path; when it fails, the list is left
                    // unchanged.
                    if (SelectedItem.TryRename(newName, out var outPath))
                    {
                        try
                        {
                            ILibraryItem renamedItem = LibraryFactory.CreateItem(outPath);
							// Notify the controller
                            _controller.RenameItem(original, renamedItem);

							// update the bound list and selection
							if (bound != null)
							{
								// Swaps the new item into the old row, keeping the list order. If
								// the index is no longer valid, the new item is appended instead.
								if (selectedIndex >= 0 && selectedIndex < bound.Count)
								{
									bound.RemoveAt(selectedIndex);
									bound.Insert(selectedIndex, renamedItem);
								}
								else
								{
									bound.Add(renamedItem);
									selectedIndex = bound.IndexOf(renamedItem);
								}

								// Reselects the renamed row so the context menu keeps acting on
								// it.
								lbItemsAdvanced.SelectedIndex = selectedIndex;
								try { lbItemsAdvanced.Refresh(); } catch { }
							}
							else
							{
                                // fallback (shouldn't occur since we always use BindingList) - try the Items collection
                                if (selectedIndex >= 0 && selectedIndex < lbItemsAdvanced.Items.Count)
                                {
                                    lbItemsAdvanced.Items.RemoveAt(selectedIndex);
                                    lbItemsAdvanced.Items.Insert(selectedIndex, renamedItem);
                                }
                                else
                                {
                                    lbItemsAdvanced.Items.Add(renamedItem);
                                    selectedIndex = lbItemsAdvanced.Items.IndexOf(renamedItem);
                                }

                                lbItemsAdvanced.SelectedIndex = selectedIndex;
                                try { lbItemsAdvanced.Refresh(); } catch { }
                            }
                        }
                        catch (Exception ex)
						{
                            ServiceRegistry.MessageService.HandleException("Error updating renamed item in list.", ex);
                        }
                    }
                }
            }
        }

		private void UpdateAddFromListVisibility()
		{
			// The Excel/CSV list entry is shown only when the licence includes the lists
			// extension.
			barButtonItemAddFromList.Visibility = ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.LISTS)
				? DevExpress.XtraBars.BarItemVisibility.Always
				: DevExpress.XtraBars.BarItemVisibility.Never;
		}

		private void popupMenuItems_BeforePopup(object sender, CancelEventArgs e)
		{
			// Rename is offered only with the rename-files extension and a selected item; this is
			// re-evaluated each time the context menu opens.
			var canRename = ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.RENAME_FILES);
			barButtonItemRename.Visibility = (canRename && SelectedItem != null)
				? DevExpress.XtraBars.BarItemVisibility.Always
				: DevExpress.XtraBars.BarItemVisibility.Never;
		}
	}
}
