/*
 * Extends the frequency grid with its own context menus and row highlighting. The host sets the
 * public properties, and the handlers read them each time a menu opens or a row is painted. Column
 * menus lose their sort, group and filter entries while IsSortLocked is set. Row menus get ad-hoc
 * playlist actions and one "Add to Ad-Hoc" entry per root folder. Every menu action only raises an
 * event carrying its context (a row handle, a media item or a folder), leaving the work to
 * subscribers. Rows whose play id has links in PlayLinks are drawn in bold.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using MileNor.Core.Controls;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Controls
{
	public class CutupFrequencyGridControl : FrequencyGridControl
	{
		/// <summary>
		/// The focused row is checked for this column, and its value is used as the row's media
		/// item only if it is one.
		/// </summary>
		private const string MediaItemColumnName = "jalritec.mediaitem";

		public event EventHandler<AdHocFolderSelectedEventArgs> AdHocFolderSelected;

		public event EventHandler DeleteSelectedPlays;

		public event EventHandler<PlayLinkEventArgs> ManagePlayLinks;

		public event EventHandler<PlayLinkEventArgs> OpenPlayLinks;

		public event EventHandler<MediaInsertEventArgs> InsertMediaFiles;

		public event EventHandler AddMediaFiles;

		public event EventHandler<MediaItemEventArgs> OpenMediaFile;

		public event EventHandler<MediaItemEventArgs> QuickViewMediaFile;

		/// <summary>
		/// Each folder here adds one "Add to Ad-Hoc" menu entry; null or empty adds none.
		/// </summary>
		public IList<GeneratedFolder> AdHocRoots { get; set; }

		public bool IsAdHocPlaylist { get; set; }

		/// <summary>
		/// Keyed by play id; a play whose list is non-empty is drawn bold.
		/// </summary>
		public Dictionary<String, List<PlayLink>> PlayLinks { get; set; }
		public bool IsSortLocked { get; set; }

		public CutupFrequencyGridControl() : base()
		{
			// Both handlers listen to the same event, and each returns early unless the menu type
			// is its own: Row for the first, Column for the second.
			this.MainView.PopupMenuShowing += this.MainView_PopupMenuShowing;
			this.MainView.PopupMenuShowing += this.MainView_ColumnPopupMenuFilter;
			this.MainView.RowStyle += MainView_RowStyle;
		}

		private void MainView_ColumnPopupMenuFilter(object sender, PopupMenuShowingEventArgs e)
		{
			if (e.MenuType != GridMenuType.Column) return;
			if (!this.IsSortLocked) return;

			GridViewMenu columnMenu = e.Menu as GridViewMenu;
			if (columnMenu == null) return;

			// Walks backwards so RemoveAt does not shift items that have not been checked yet.
			// Matching is a case-insensitive substring test, so any caption containing one of the
			// four words is removed, not only exact captions.
			for (int i = columnMenu.Items.Count - 1; i >= 0; i--)
			{
				var caption = columnMenu.Items[i].Caption;
				if (caption == null) continue;

				if ((caption.IndexOf("Sort", StringComparison.OrdinalIgnoreCase) >= 0) ||
					(caption.IndexOf("Frequent", StringComparison.OrdinalIgnoreCase) >= 0) ||
					(caption.IndexOf("Group", StringComparison.OrdinalIgnoreCase) >= 0) ||
					(caption.IndexOf("Filter", StringComparison.OrdinalIgnoreCase) >= 0)
				)
				{
					columnMenu.Items.RemoveAt(i);
				}
			}
		}

		private void MainView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			if (e.MenuType != GridMenuType.Row) return;

			GridView view = sender as GridView;
			if (view == null) return;

			//  select focused row if nothing is selected so the user can right+click without having to manually select a row
			if ((view.SelectedRowsCount == 0) && (view.FocusedRowHandle >= 0))
				view.SelectRow(view.FocusedRowHandle);

			// With no selection and no focused data row, no items are added at all.
			if (view.SelectedRowsCount == 0) return;

			DataRow focusedRow = view.GetFocusedDataRow();

			// Get the selected play info
			string selectedPlayId = null;

			// Check if FocusedRowHandle
			if (focusedRow != null)
			{
				// create Play
				Play selectedPlay = Play.ToPlay(focusedRow);
				selectedPlayId = selectedPlay?.Id;
			}

			// The "== true" comparison turns a null focused row into false. A missing column, or a
			// value that is not a MediaItem, both yield null.
			var mediaItem = focusedRow?.Table.Columns.Contains(MediaItemColumnName) == true
					? focusedRow[MediaItemColumnName] as MediaItem
					: null;

			if (this.IsAdHocPlaylist)
			{
				DXMenuItem miRemovePlay = new DXMenuItem("Delete Selected");
				miRemovePlay.Click += (s, args) =>
				{
					this.DeleteSelectedPlays?.Invoke(this, EventArgs.Empty);
				};
				// The separator is only drawn when the menu already has items above this one.
				if (e.Menu?.Items.Count > 0)
					miRemovePlay.BeginGroup = true;
				e.Menu?.Items.Add(miRemovePlay);

				DXMenuItem miInsertMedia = new DXMenuItem("Insert Media Files...");
				miInsertMedia.BeginGroup = true;

				// The handle is copied when the menu opens, so a click later reports that row even
				// if focus has moved since.
				int focusedRowHandle = view.FocusedRowHandle;
				miInsertMedia.Click += (s, args) =>
				{
					this.InsertMediaFiles?.Invoke(this, new MediaInsertEventArgs(focusedRowHandle));
				};
				e.Menu?.Items.Add(miInsertMedia);

				DXMenuItem miAddMedia = new DXMenuItem("Add Media Files...");
				miAddMedia.Click += (s, args) =>
				{
					this.AddMediaFiles?.Invoke(this, EventArgs.Empty);
				};
				e.Menu?.Items.Add(miAddMedia);

				// Open and Quick View appear only for rows holding a media item, and Quick View
				// only when that item has a thumbnail string.
				if (mediaItem != null)
				{
					var openMediaFilesMenu = new DXMenuItem("Open " + mediaItem.DisplayName);
					openMediaFilesMenu.BeginGroup = true;
					openMediaFilesMenu.Click += (s, args) =>
						this.OpenMediaFile?.Invoke(this, new MediaItemEventArgs(mediaItem));
					e.Menu?.Items.Add(openMediaFilesMenu);

					if (!String.IsNullOrEmpty(mediaItem.ThumbnailBase64))
					{
						var quickView = new DXMenuItem("Quick View");
						quickView.Click += (s, args) =>
							this.QuickViewMediaFile?.Invoke(this, new MediaItemEventArgs(mediaItem));
						e.Menu?.Items.Add(quickView);
					}
				}
			}

			// This runs for both playlist modes; with no roots, only the ad-hoc items above (if
			// any) are shown.
			if ((this.AdHocRoots == null) || (this.AdHocRoots.Count == 0)) return;

			// Only the first ad-hoc entry starts a group, and only when items already precede it.
			bool beginAdHoc = true;

			// Add ad-hoc folder options
			foreach (var adHocRoot in this.AdHocRoots)
			{
				// Capture the specific 'root' for the lambda closure
				var capturedRoot = adHocRoot;

				DXMenuItem miAddToAdHocPlaylist = new DXMenuItem($"Add to Ad-Hoc: {capturedRoot.Name}");

				// Add click handler
				miAddToAdHocPlaylist.Click += (s, args) => OnAdHocFolderSelected(capturedRoot);

				if ((beginAdHoc) && (e.Menu?.Items.Count > 0)) 
				{
					miAddToAdHocPlaylist.BeginGroup = true;
					beginAdHoc = false;
				}

				e.Menu?.Items.Add(miAddToAdHocPlaylist);
			}
		}

		private void OnAdHocFolderSelected(GeneratedFolder adHocRoot)
		{
			AdHocFolderSelected?.Invoke(this, new AdHocFolderSelectedEventArgs(adHocRoot));
		}

		/// <summary>
		/// Runs for each row as it is styled, rebuilding a Play from the row to read its id. Rows
		/// with no id, no entry or an empty list keep their default appearance.
		/// </summary>
		private void MainView_RowStyle(object sender, RowStyleEventArgs e)
		{
			// If no links are provided, do nothing (rows appear normal)
			if (this.PlayLinks == null || this.PlayLinks.Count == 0) return;

			GridView view = sender as GridView;
			if (view == null) return;

			DataRow row = view.GetDataRow(e.RowHandle);
			if (row == null) return;

			Play play = Play.ToPlay(row);
			if (play == null || String.IsNullOrEmpty(play.Id)) return;

			// Check the Dictionary (Instant Lookup)
			if (this.PlayLinks.TryGetValue(play.Id, out var links) && 
				(links != null) && 
				(links.Count > 0))
			{
				// Highlight: Bold Font
				e.Appearance.Font = new Font(e.Appearance.Font, e.Appearance.Font.Style | FontStyle.Bold);
			}
		}
	}

	/// <summary>
	/// Carries the root folder whose menu entry was clicked.
	/// </summary>
	public class AdHocFolderSelectedEventArgs : EventArgs
	{
		public GeneratedFolder AdHocRoot { get; }

		public AdHocFolderSelectedEventArgs(GeneratedFolder adHocRoot)
		{
			AdHocRoot = adHocRoot;
		}
	}

	public class PlayLinkEventArgs : EventArgs
	{
		public string PlayId { get; }

		public PlayLinkEventArgs(string playId)
		{
			PlayId = playId;
		}
	}

	/// <summary>
	/// Carries the row handle that was focused when the row menu opened.
	/// </summary>
	public class MediaInsertEventArgs : EventArgs
	{
		public int FocusedRowHandle { get; }

		public MediaInsertEventArgs(int focusedRowHandle)
		{
			FocusedRowHandle = focusedRowHandle;
		}
	}

	/// <summary>
	/// Carries the media item of the row the menu was opened on.
	/// </summary>
	public class MediaItemEventArgs : EventArgs
	{
		public MediaItem MediaItem { get; }

		public MediaItemEventArgs(MediaItem mediaItem)
		{
			MediaItem = mediaItem;
		}
	}
}
