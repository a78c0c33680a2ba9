using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using IOPath = System.IO.Path;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using MileNor.Core.Helpers;
using MileNor.Core;

namespace MileNor.PlayEditor.Office.Visio
{
	internal class PlayEditorShapesLibrary : IPlayEditorLibrary
	{
		private readonly Microsoft.Office.Interop.Visio.Application _application;
		private string _name;
		private string _libraryFilename;
		private string _libraryFilenameCopy;
		private int _zOrder;
		private IEnumerable<PlayEditorShapesItem> _items;
		private Document _library;

		internal PlayEditorShapesLibrary(Microsoft.Office.Interop.Visio.Application application, PlayEditorLibrarySettings library)
		{
			this._application = application;
			this._name = library.Name;
			this._libraryFilename = library.FileName;
			this._zOrder = library.ZOrder;
		}

		string IPlayEditorLibrary.Filename => this._libraryFilename;


		public string Name => this._name;

		public int ZOrder => this._zOrder;

		string IPlayEditorLibrary.LibraryType => "ShapeLibrary";

		/// <summary>
		/// Gets a value indicating whether this library file is a stencil (.vssx).
		/// </summary>
		public bool IsStencil => IOPath.GetExtension(this._libraryFilename) == ".vssx";

		void IPlayEditorLibrary.SetZOrder(int zOrder) {
			this._zOrder = zOrder;
		}

		/// <summary>
		/// Marks the library document as saved without actually saving it.
		/// </summary>
		internal void MarkAsSaved()
		{
			if (this._library != null) {
				this._library.Saved = true;
			}
		}

		IEnumerable<IPlayEditorItem> IPlayEditorLibrary.Items {
			get {
				this.LoadLibraryInternal();
				return this._items;
			}
		}

		IPlayEditorLibrary IPlayEditorLibrary.Clone() {
			return new PlayEditorShapesLibrary(this._application, new PlayEditorLibrarySettings() { Name = this._name, FileName = this._libraryFilename, ZOrder = this._zOrder });
		}

		void IPlayEditorLibrary.CloseLibrary() {
			this.CloseLibrary();
		}

		void IPlayEditorLibrary.LoadLibrary() {
			this.LoadLibraryInternal();
		}

		/// <summary>
		/// Closes the current library and loads a new one with updated settings.
		/// </summary>
		/// <param name="settings">The new library settings.</param>
		void IPlayEditorLibrary.ReloadLibrary(PlayEditorLibrarySettings settings) {
			// Close current library
			this.CloseLibrary();
			
			// Update settings
			this._name = settings.Name;
			this._libraryFilename = settings.FileName;
			this._zOrder = settings.ZOrder;
			
			// Open new library
			this.OpenLibrary();
		}

		private void LoadLibraryInternal() {
			// Opening and shape loading run at most once each; after CloseLibrary both fields are
			// null again, so the next access reopens the file.
			if ( this._library is null ) this.OpenLibrary();
			// _items is built only once the library opened, and stays set until CloseLibrary
			// clears it.
			if (this._library != null && this._items == null ) this.InitializeShapes();
		}

		private void OpenLibrary() {
			var tempFolder = IOPath.Combine(IOPath.GetTempPath(), "JALRITECPlayEditorShapesLibrary");
			if (!Directory.Exists(tempFolder)) Directory.CreateDirectory(tempFolder);

			// Make sure the library file is available locally before copying it.
			if (!OneDriveHelper.TryEnsureLibraryFileReady(this._libraryFilename,
				out var resolvedLibraryFilename,
				out var ensureDownloadUserMessage))
			{
				ServiceRegistry.MessageService.HandleWarning(ensureDownloadUserMessage);
				// On failure _library stays null, so LoadLibraryInternal skips InitializeShapes
				// and Items returns null instead of throwing.
				return;
			}

			// Create a uniquely named temp copy of the library, so that each instance
			// works on its own file and the original file is not locked.
			var extension = IOPath.GetExtension(resolvedLibraryFilename);
			// Eight hex characters from a GUID keep copies from different instances of the same
			// library apart in the shared temp folder.
			var uniqueId = Guid.NewGuid().ToString("N").Substring(0, 8);
			var copyName = IOPath.GetFileNameWithoutExtension(resolvedLibraryFilename) + "_" + uniqueId + extension;
			this._libraryFilenameCopy = IOPath.Combine(tempFolder, copyName);

			string copyUserMessage = null;
			if (!OneDriveHelper.TryCopyLocalFile(resolvedLibraryFilename, this._libraryFilenameCopy,
				ref copyUserMessage, 3, 500))
			{
				ServiceRegistry.MessageService.HandleWarning(copyUserMessage);
				return;
			}

			Documents documents = this._application.Documents;

			// Only stencils are converted into dropped shapes; any other file is opened read-only
			// and its first page is read as it stands.
			if (IOPath.GetExtension(this._libraryFilenameCopy) == ".vssx")
			{
				Microsoft.Office.Interop.Visio.Pages? physicalPages = null;
				Page? physicalPage = null;
				Masters? physicalMasters = null;
				this._library = documents.AddEx(this._libraryFilenameCopy, VisMeasurementSystem.visMSDefault, 72, 0);

				try
				{
					physicalPages = this._library.Pages;
					physicalPage = physicalPages[1];
					physicalMasters = this._library.Masters;

					if (physicalMasters.Count > 0)
					{
						for (var componentIndex = 1; componentIndex <= physicalMasters.Count; componentIndex++)
						{
							Master? physicalMaster = null;
							Shapes? physicalMasterShapes = null;
							Shape? physicalMasterShape = null;
							Shapes? physicalMasterShapesGroup = null;
							Selection? physicalMasterSelection = null;
							Shape? componentGroup = null;
							Shape? dropShape = null;
							try
							{
								// Visio collections are 1-based, so the loop runs from 1 to Count
								// inclusive.
								physicalMaster = physicalMasters[componentIndex];
								physicalMasterShapes = physicalMaster.Shapes;

								// Ungroup the component, then regroup all of its shapes.
								if (physicalMasterShapes.Count > 0)
								{
									physicalMasterShape = physicalMasterShapes[1];
									physicalMasterShapesGroup = physicalMasterShape.Shapes;

									if (physicalMasterShapesGroup.Count > 0)
									{
										// Sub-shapes are ungrouped first and then the outer shape,
										// so the selection of every shape in the master sees only
										// leaf shapes before they are regrouped into a single
										// group.
										physicalMasterShapesGroup.UngroupShapes();
										physicalMasterShape.Ungroup();
										// visSelModeSkipSuper leaves the master's own top-level
										// shape out of the selection, so only the shapes inside it
										// are grouped.
										physicalMasterSelection = physicalMaster.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper);
										componentGroup = physicalMasterSelection.Group();
									}
								}

								// A single 1-D shape is turned into a 2-D shape before the drop.
								bool handleWasOneD = false;
								// With exactly one master shape the top-level shape is dropped;
								// otherwise the regrouped group is used, so componentGroup is only
								// set when that shape had sub-shapes.
								Shape shapeToDrop = physicalMasterShapes.Count == 1 ? physicalMasterShape! : componentGroup!;
								if (physicalMasterShapes.Count == 1 && shapeToDrop.OneD != 0)
								{
									shapeToDrop.OneD = 0; // force to a 2-D shape before drop
									handleWasOneD = true;
								}

								// Each master is dropped at a distinct offset (componentIndex * 10
								// on both axes, so the third lands at 30, 30), keeping the dropped
								// shapes from stacking on one spot.
								dropShape = physicalPage.Drop(physicalMaster, componentIndex * 10, componentIndex * 10);
								
								// Name the dropped shape after its master, with the JALRITEC prefix for "Master." names
								if (physicalMaster.Name.StartsWith("Master."))
								{
									dropShape.Name = physicalMaster.Name.Replace("Master.", "JALRITEC.Master.");
								}
								else
								{
									dropShape.Name = physicalMaster.Name;
								}

								// Record that the shape was 1-D before the drop
								if (handleWasOneD)
								{
									// The marker lets later code restore the 1-D behaviour that
									// was switched off before the drop.
									dropShape.SetUserProperty("HandleOneD", "True");
								}
							}
							finally
							{
								// Every COM wrapper taken in this iteration is released in
								// finally, so a master that throws still frees its references
								// before the exception leaves the loop.
								if (dropShape != null) Marshal.ReleaseComObject(dropShape);
								if (componentGroup != null) Marshal.ReleaseComObject(componentGroup);
								if (physicalMasterSelection != null) Marshal.ReleaseComObject(physicalMasterSelection);
								if (physicalMasterShape != null) Marshal.ReleaseComObject(physicalMasterShape);
								if (physicalMasterShapesGroup != null) Marshal.ReleaseComObject(physicalMasterShapesGroup);
								if (physicalMasterShapes != null) Marshal.ReleaseComObject(physicalMasterShapes);
								if (physicalMaster != null) Marshal.ReleaseComObject(physicalMaster);
							}
						}
					}
					// The page edits above only build an in-memory view of the temp copy; marking
					// it saved keeps Visio from prompting about them later.
					this._library.Saved = true;
				}
				finally
				{
					if (physicalMasters != null) Marshal.ReleaseComObject(physicalMasters);
					if (physicalPage != null) Marshal.ReleaseComObject(physicalPage);
					if (physicalPages != null) Marshal.ReleaseComObject(physicalPages);
				}
			}
			else
			{
				// Not adding to the recent-files list keeps the temp copy out of the user's Visio
				// history.
				this._library = this._application.OpenDocument(this._libraryFilenameCopy, readOnly: true);
			}

			Marshal.ReleaseComObject(documents);
		}

		private void CloseLibrary() {
			// Items are released before the document closes, since they hold shapes that belong to
			// it.
			if ( this._items != null ) {
				foreach ( PlayEditorShapesItem i in this._items ) {
					( i as IPlayEditorItem ).Release();
				}
				this._items = null;
			}

			if ( this._library != null ) {
				// Mark the temp copy as saved so Close() doesn't prompt the user to save.
				if (!this._library.Saved)
					this._library.Saved = true;
				
				this._library.Close();
				Marshal.ReleaseComObject(this._library);
				this._library = null;

				// Delete the temp copy now that Visio has closed its handle on it.
				FileHelper.SafeDeleteFile(this._libraryFilenameCopy);
			}
		}

		private void InitializeShapes() {
			Microsoft.Office.Interop.Visio.Pages? pages = null;
			Page? page = null;
			Shapes? shapes = null;
			try
			{
				pages = this._library.Pages;
				if (pages.Count > 0)
				{
					page = pages[1];
					shapes = page.Shapes;
					// An empty page gives an empty list, not null, so LoadLibraryInternal does not
					// try again.
					if (shapes.Count == 0)
					{
						this._items = new List<PlayEditorShapesItem>();
						return;
					}

					var libraryShapes = shapes.Cast<Shape>();
					var maxSize = libraryShapes.ToArray().GetMaxSize();
					// GetMaxSize gives inches (the internal unit), whatever the page's unit.
					var width = this._application.UnitToPoint(maxSize.Width, "in");
					var height = this._application.UnitToPoint(maxSize.Height, "in");
					// Icons are scaled against a square whose side is the larger of the widest and
					// tallest shape, converted to points.
					var maxSquareSideInches = Math.Max(width, height);
					
					var loadedItems = new List<PlayEditorShapesItem>();
					
					// Load shapes in navigation order
					var sortedShapes = libraryShapes.OrderBy(x => x.GetNavigationOrderIndex());
					foreach (var shape in sortedShapes)
					{
						try
						{
							loadedItems.Add(new PlayEditorShapesItem(this, this._application, shape, maxSquareSideInches));
						}
						catch (Exception innerEx)
						{
							// Report but continue - don't let one bad shape block entire library
							ServiceRegistry.MessageService.HandleException(
								$"A shape in the '{this._name}' library could not be loaded and was skipped.",
								innerEx);
						}
					}
					
					// Shapes that threw are left out, so _items may hold fewer entries than the
					// page has shapes.
					this._items = loadedItems;
				}
			}
			finally
			{
				if (shapes != null) Marshal.ReleaseComObject(shapes);
				if (page != null) Marshal.ReleaseComObject(page);
				if (pages != null) Marshal.ReleaseComObject(pages);
			}
		}

		float IPlayEditorLibrary.ToInches( double asPoints ) {
			throw new NotSupportedException();
		}
	}
}
