/*
 * Lets the template editor place and edit template items in a Visio drawing. AddTemplateItems
 * drops text boxes and containers onto the active page and tags each shape with User.MileNor*
 * properties: type, group number, library, file and column set. SelectedItem and ApplyGroupNo
 * later find the tagged shape from the current selection through TryGetSelectedTemplateItemShape,
 * then read or rewrite those properties. EnsureFileSaved closes the active document and can open a
 * new one, and OpenTemplateFile opens a template file. Most methods release the COM objects they
 * obtain in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using MileNor.Core.Services;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using Application = Microsoft.Office.Interop.Visio.Application;
using DialogResult = System.Windows.Forms.DialogResult;
using Shape = Microsoft.Office.Interop.Visio.Shape;
using MileNor.Core;

namespace MileNor.Playbook.Core.Controllers
{
	/// <summary>
	/// Passes all six values straight to the base SelectedTemplateItem and adds nothing of its own.
	/// </summary>
	public class VisioSelectedTemplateItem : SelectedTemplateItem
	{
		public VisioSelectedTemplateItem(string shapeName,
			string templateItemType,
			int groupNo,
			string templateLibrary,
			string templateFile,
			string columnSet)
			: base(shapeName, templateItemType, groupNo, templateLibrary, templateFile, columnSet)
		{
		}
	}

	public class VisioTemplateEditorController : TemplateEditorController
	{
		/// <summary>
		/// All Visio calls go through this instance. It is set once, and the constructor throws if
		/// it is null.
		/// </summary>
		private readonly Application _app;
		/// <summary>
		/// Select argument used after DeselectAll so that each new shape is added to the window
		/// selection.
		/// </summary>
		private const short SELECT_SHAPE = 2;
		private readonly float startTop = 1f;
		private readonly float startLeft = 1f;
		/// <summary>
		/// Each group number past 1 moves the start point this far right and down. Group 3 starts
		/// 1.0 right of startLeft and 1.0 below startTop.
		/// </summary>
		private readonly float offsetIncrement = 0.5f;

		/// <summary>
		/// Returns null when the selection has no tagged owner shape. A missing MileNorValue gives
		/// group -1.
		/// </summary>
		protected override ISelectedTemplateItem SelectedItem
		{
			get
			{
				Shape shape = null;
				try
				{
					if (!TryGetSelectedTemplateItemShape(out shape))
						return null;
					var templateItemType = shape.GetUserPropertyAsString("User.MileNorType");
					var groupno = shape.GetUserPropertyAsInt("User.MileNorValue") ?? -1;
					var templateLibrary = shape.GetUserPropertyAsString("User.MileNorTemplateLibrary");
					var templateFile = shape.GetUserPropertyAsString("User.MileNorTemplateFile");
					var columnSet = shape.GetUserPropertyAsString("User.MileNorColumnSet");

					// The values are copied out before the finally block releases the shape, so
					// the returned item holds no COM reference.
					return new VisioSelectedTemplateItem(shape.NameU, templateItemType, groupno, templateLibrary, templateFile, columnSet );
				}
				finally
				{
					if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
				}
			}
		}

		public VisioTemplateEditorController(Application app)
		{
			_app = app ?? throw new ArgumentNullException(nameof(app), "Visio application instance cannot be null.");
		}

		/// <summary>
		/// Stacks the items downward from the group's start point, tags each shape, then leaves
		/// exactly the new shapes selected.
		/// </summary>
		protected override void AddTemplateItems(int groupNo, List<TemplateItem> itemsToAdd)
		{
			Page page = null;
			var selecteditems = new List<Shape>();
			Window activeWindow = null;

			try
			{
				if (_app.TryGetActivePage(out page))
				{
					_app.BeginUpdate();
					var pagesize = page.GetSizeF();
					var unit = page.GetMeasurementUnits();
					// Example: with page height 8.5 and group 2, top = 8.5 - 1 - 0.5 = 7 and left
					// = 1 + 0.5 = 1.5.
					var top = pagesize.Height - startTop - ((groupNo - 1) * offsetIncrement);
					var left = startLeft + ((groupNo - 1) * offsetIncrement);
					foreach (var item in itemsToAdd)
					{
						Shape shape;
						// Converts the item size into the page's measurement units so it matches
						// the page coordinates.
						var size = _app.SizeForUnit(item.Size, unit);
						switch (item.ItemType)
						{
							case "Count":
							case "Title":
								// The box's lower corner sits one item height below the running
								// top, so its upper edge lands on top.
								shape = AddTextBox(page, item.GetItemText(groupNo), new PointF(left, top - size.Height), size);
								shape.SetUserProperty("User.MileNorType", item.ItemType);
								shape.SetUserProperty("User.MileNorValue", groupNo.ToString());
								selecteditems.Add(shape);
								break;
							case "Drawing":
								// Containers receive the top-left point, and AddContainer
								// subtracts the height itself.
								shape = AddContainer(page, item.GetItemText(groupNo), new PointF(left, top), size);
								shape.SetUserProperty("User.MileNorType", item.ItemType);
								shape.SetUserProperty("User.MileNorValue", groupNo.ToString());
								selecteditems.Add(shape);
								break;
							case "Template":
								shape = AddContainer(page, item.GetItemText(groupNo), new PointF(left, top), size);	
								// Tagged as Drawing, but the template library name and file path
								// are also stored so SelectedItem can read them back.
								shape.SetUserProperty("User.MileNorType", "Drawing");
								shape.SetUserProperty("User.MileNorValue", groupNo.ToString());
								shape.SetUserProperty("User.MileNorTemplateLibrary", item.TemplateLibrary.Name);
								shape.SetUserProperty("User.MileNorTemplateFile", item.Template.FilePath);
								selecteditems.Add(shape);
								break;
							default:
								// Column boxes stack downward, one box height apart, as each item
								// does. The last box's height is subtracted after the switch.
								var columnTop = top;
								foreach (var column in item.Columns)
								{
									var tbShape = AddTextBox(page, item.GetItemText(groupNo, column),
										new PointF(left, columnTop - size.Height), size);
									tbShape.SetUserProperty("User.MileNorType", item.GetItemType(column));
									tbShape.SetUserProperty("User.MileNorValue", groupNo.ToString());
									tbShape.SetUserProperty("User.MileNorColumnSet", item.ColumnSetType);
									selecteditems.Add(tbShape);
									// Example: three columns of height 0.25 starting at 7 give box
									// tops of 7, 6.75 and 6.5, and the next item starts at 6.25.
									// With no columns, top still drops by one height.
									top = columnTop;
									columnTop -= size.Height;
								}
								break;
						}
						top -= size.Height;
					}
				}
			}
			finally
			{
				// Runs in finally, so the update batch ends even if adding a shape throws.
				_app.EndUpdate();
				if (_app.TryGetActiveWindow(out activeWindow))
				{
					// Deselects first so the final selection is exactly the shapes added in this
					// call, including any added before an exception.
					activeWindow.DeselectAll();
					foreach (var shape in selecteditems)
					{
						activeWindow.Select(shape, SELECT_SHAPE);
					}
				}
				if (activeWindow != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow);

				// The shapes are released only after selection, because Select needs the live
				// references.
				foreach (var shape in selecteditems)
				{
					if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
				}
				if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
			}
		}

		/// <summary>
		/// Closes the active document and asks to save first if it has changes. Returns false only
		/// on Cancel, which leaves the document open. With openNew, a new document is then created,
		/// and whether that succeeds does not change the true result.
		/// </summary>
		protected override bool EnsureFileSaved(bool openNew)
		{
			Document activedoc = null;
			Document newdoc = null;

			try
			{
				_app.BeginUpdate();
				if (_app.TryGetActiveDocument(out activedoc))
				{
					if (!activedoc.Saved)
					{
						var result = XtraMessageBox.Show("Do you want to save your changes to the file before continuing?",
							"Unsaved Document", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
						switch (result)
						{
							case DialogResult.Yes:
								activedoc.Save();
								activedoc.Close();
								break;

							case DialogResult.No:
								// Marking the document saved lets Close discard the changes
								// without Visio prompting again.
								activedoc.Saved = true;
								activedoc.Close();
								break;

							case DialogResult.Cancel:
								// Returning inside try still runs finally, so EndUpdate and the
								// releases happen on Cancel too.
								return false;
						}
					}
					else
					{
						activedoc.Close();
					}
				}

				if (openNew)
				{
					_app.TryAddNewDocument(out newdoc);
				}

				return true;
			}
			finally
			{
				if (newdoc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(newdoc);
				if (activedoc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(activedoc);
				_app.EndUpdate();
			}
		}

		/// <summary>
		/// Opens the file through the shared application service. The opened document is only
		/// released, not kept, so the caller gets just the success flag.
		/// </summary>
		protected override bool OpenTemplateFile(ITemplateItem templateItem)
		{
			Document doc = null;
			try
			{
				var appService = ServiceRegistry.Get<IOfficeApplicationService>();
				return appService.TryOpenVisioFile(templateItem.FilePath, false, out doc);
			}
			finally
			{
				if (doc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(doc);
			}
		}

		/// <summary>
		/// Stores the new group on the tagged shape. If the shape's text has a colon, everything
		/// after the first colon is replaced. For example, "Group:2" with 5 becomes "Group:5", and
		/// "A:B:C" becomes "A:5".
		/// </summary>
		protected override void ApplyGroupNo(int groupNo)
		{
			Shape shape = null;
			try
			{
				if (!TryGetSelectedTemplateItemShape(out shape)) return;
				shape.SetUserProperty("User.MileNorValue", groupNo.ToString());
				var text = shape.GetContainerText();
				if (!string.IsNullOrEmpty(text))
				{
					var textparts = text.Split(':');
					if (textparts.Length > 1)
					{
						text = $"{textparts[0]}:{groupNo}";
						shape.SetText(text);
					}
				}
			}
			finally
			{
				if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
			}
		}

		/// <summary>
		/// Walks from the selected shape up to the owner that carries User.MileNorType. On true,
		/// the caller owns the returned shape and must release it.
		/// </summary>
		private bool TryGetSelectedTemplateItemShape(out Shape shape)
		{
			shape = null;
			Shape selectedShape = null;
            Shape templateItemShape = null;
            
            try
            {
				if (!_app.TryGetSelectedShape(out selectedShape)) return false;
                if (!selectedShape.TryGetOwnerWithUserProperty("User.MileNorType", out templateItemShape)) return false;
				shape = templateItemShape;
                if(templateItemShape == selectedShape) selectedShape = null; // Prevent a double COM object release
				return true;
            }
			finally
			{
				if (selectedShape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedShape);
			}
		}

		/// <summary>
		/// Opens the built-in US containers stencil and drops whichever of "Plain" or "Container 1"
		/// it lists first. Removes the heading, auto-resize and margin, sizes and labels the
		/// container, then hides its border. Returns null when the stencil cannot be opened.
		/// </summary>
		private Shape AddContainer(Page page, string text, PointF location, SizeF size)
		{
			Documents docs = null;
			Document doc = null;
			Masters masters = null;
			Master container1Master = null;
			Shape shape = null;
			ContainerProperties contProps = null;

			try
			{
				var stencilpath = _app.GetBuiltInStencilFile(VisBuiltInStencilTypes.visBuiltInStencilContainers, VisMeasurementSystem.visMSUS);
				var appService = ServiceRegistry.Get<IOfficeApplicationService>();
				if (appService.TryOpenVisioFile(stencilpath, true, false, out doc))
				{
					// Find the container master
					Array names = Array.Empty<string>();
					masters = doc.Masters;
					masters.GetNames(out names);
					foreach (string name in names)
					{
						if (name == "Plain")
						{
							container1Master = masters["Plain"];
							break;
						}
						else if (name == "Container 1")
						{
							container1Master = masters["Container 1"];
							break;
						}
					}

					// Add the master onto our page
					shape = page.DropContainer(container1Master, null);

					// Remove the heading, turn off auto resize and set the margin to zero
					contProps = shape.ContainerProperties;
					contProps.HeadingStyle = 0;
					contProps.ResizeAsNeeded = VisContainerAutoResize.visContainerAutoResizeNone;
					contProps.SetMargin(VisUnitCodes.visInches, 0);

					// Resize the container
					var newLocation = new PointF(location.X, location.Y - size.Height);
					// The origin is moved down one height, so the container fills the same band
					// below the given top as text boxes placed at top - height.
					shape.ResizeTo(new RectangleF(newLocation, size));
					
					// Set the container text
					shape.SetText(text);

					// Hide the border and make the fill almost transparent
					shape.HideBorder();
					shape.AddRectangleGeometry();
					shape.SolidFill();
					shape.MakeFillTransparent(0.99);
					
					// Return the container
					return shape;
				}

				return null;
			}
			finally
			{
				// The stencil document is closed before it is released. The dropped shape stays on
				// the page and is returned to the caller to release.
				if (doc != null) doc.Close();
				if (contProps != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(contProps);
				if (container1Master != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(container1Master);
				if (masters != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(masters);
				if (doc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(doc);
				if (docs != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(docs);
			}
		}

		/// <summary>
		/// Draws a rectangle from the lower-left location to location plus size, with text, no
		/// border and no fill. The caller releases the returned shape.
		/// </summary>
		private Shape AddTextBox(Page page, string text, PointF location, SizeF size)
		{
			var shape = page.DrawRectangle(location.X, location.Y, location.X + size.Width, location.Y + size.Height);
			shape.SetText(text);
			shape.HideBorder();
			shape.NoFill();
			return shape;
		}
	}
}
