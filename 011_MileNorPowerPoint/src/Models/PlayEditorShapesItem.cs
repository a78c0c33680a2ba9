/*
 * Wraps one slide shape captured from Aspose.Slides (name, size, interop shape id and preview
 * image) and, once SetShape is called, the matching live PowerPoint interop Shape that most other
 * members read. SetShape classifies the shape into an ItemType from a "SHADE" name prefix,
 * freeform node geometry or the children of a group. GetPosition picks an anchor point (first
 * node, line start or centre) and returns the offset from the anchor to the shape's top-left,
 * optionally mirrored. Copy records the top-left before handing the shape to ShapeHelper, and
 * Release frees the COM shape and disposes the image. GetPosition and Flip read _shapePPT
 * directly, so SetShape must run before them.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Models;
using MileNor.PowerPoint.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
namespace MileNor.PowerPoint.Models
{
	internal class PlayEditorShapesItem : IPlayEditorItem
	{
		private readonly IPlayEditorLibrary _library;

		private readonly Image _image;

		private readonly string _shapeName;

		private readonly SizeF _shapeSize;

		private readonly long _shapeOfficeInteropShapeId;

		private Shape _shapePPT;

		private PointF _copyLocation;

		/// <summary>
		/// Stays at the default unless SetShape recognises the shape; a plain rectangle, for
		/// example, keeps this value.
		/// </summary>
		private ItemType _type = default(ItemType);

		IPlayEditorLibrary IPlayEditorItem.Library => _library;

		string IPlayEditorItem.Name => _shapeName;

		ItemType IPlayEditorItem.Type => _type;

		SizeF IPlayEditorItem.Size => _shapeSize;

		Image IPlayEditorItem.Image => _image;

		IEnumerable<string> IPlayEditorItem.LockedLayers => new List<string>();

		internal long ShapId => _shapeOfficeInteropShapeId;

		internal PlayEditorShapesItem(IPlayEditorLibrary library, Aspose.Slides.IShape shape, Image image)
		{
			_library = library;
			_shapeName = shape.Name;
			_shapeSize = new SizeF(shape.Width, shape.Height);
			_shapeOfficeInteropShapeId = shape.OfficeInteropShapeId;
			_image = image;
		}

		internal void SetShape(Shape shape)
		{
			_shapePPT = shape;
			// A name such as "SHADE lt" splits on spaces, and "LT" after upper-casing gives
			// ShadeLeft; a missing or unknown second word leaves _type unchanged.
			if (shape.Name.StartsWith("SHADE"))
			{
				string[] array = shape.Name.Split(' ');
				if (array.Length > 1)
				{
					switch (array[1].ToUpper())
					{
					case "LEFT":
					case "L":
					case "LT":
						_type = ItemType.ShadeLeft;
						break;
					case "RIGHT":
					case "R":
					case "RT":
						_type = ItemType.ShadeRight;
						break;
					case "TOP":
					case "T":
						_type = ItemType.ShadeTop;
						break;
					case "BOTTOM":
					case "B":
						_type = ItemType.ShadeBottom;
						break;
					case "CENTER":
					case "C":
						_type = ItemType.ShadeCenter;
						break;
					}
				}
			}
			else if (_shapePPT.Type == MsoShapeType.msoFreeform)
			{
				ShapeNodes nodes = shape.Nodes;
				_type = GetTypeForNodes(nodes);
				Marshal.ReleaseComObject(nodes);
			}
			else if (_shapePPT.Type == MsoShapeType.msoGroup)
			{
				// Ungrouping is needed to reach the children, and it invalidates the group object,
				// which is released; each freeform or line child overwrites _type, so the last
				// matching child wins.
				ShapeRange shapeRange = _shapePPT.Ungroup();
				Marshal.ReleaseComObject(_shapePPT);
				for (int i = 1; i <= shapeRange.Count; i++)
				{
					Shape shape2 = shapeRange[i];
					if (shape2.Type == MsoShapeType.msoFreeform)
					{
						ShapeNodes nodes2 = shape2.Nodes;
						_type = GetTypeForNodes(nodes2);
						Marshal.ReleaseComObject(nodes2);
					}
					else if (shape2.AutoShapeType == MsoAutoShapeType.msoShapeMixed || shape2.Type == MsoShapeType.msoLine)
					{
						_type = ItemType.Line;
					}
					Marshal.ReleaseComObject(shape2);
				}
				// Regrouping creates a new Shape, which replaces the released reference for later
				// calls.
				_shapePPT = shapeRange.Group();
				Marshal.ReleaseComObject(shapeRange);
			}
			else if (_shapePPT.AutoShapeType == MsoAutoShapeType.msoShapeMixed || _shapePPT.Type == MsoShapeType.msoLine)
			{
				_type = ItemType.Line;
			}
		}

		private ItemType GetTypeForNodes(ShapeNodes nodes)
		{
			ItemType result = ItemType.Line;
			if (nodes.Count > 0)
			{
				List<PointF> list = new List<PointF>();
				for (int i = 1; i <= nodes.Count; i++)
				{
					ShapeNode shapeNode = nodes[i];
					// Points is a one-based 2D array: [1,1] is the node's X and [1,2] its Y; only
					// this first pair is kept per node.
					float[,] obj = (float[,])shapeNode.Points;
					Marshal.ReleaseComObject(shapeNode);
					var point = new PointF(obj[1, 1], obj[1, 2]);
					list.Add(point);
				}
				// A closed outline, where the first and last node coincide, is read by which
				// rounded X column holds the most nodes; an open outline counts as Line.
				if (list.First() == list.Last())
				{
					var source = from x in (from x in list
							group x by Math.Round(x.X))
						orderby x.Count()
						descending
							select x;
					// The query is evaluated again for each call here. With node X values
					// 10,10,10,50,10, the group for key 10 (count 4) comes first and the group for
					// 50 (count 1) comes last; 10 > 50 is false, so the result is ShadeRight.
					var value = source.First<IGrouping<double, PointF>>();
					var value2 = source.Last<IGrouping<double, PointF>>();
					result = ((value.Key > value2.Key) ? ItemType.ShadeLeft : ItemType.ShadeRight);
					return result;
				}
				result = ItemType.Line;
			}
			return result;
		}

		PointF IPlayEditorItem.GetPosition(bool horizontal, bool vertical, bool i)
		{
			PointF startPoint;
			if (_shapePPT.Type == MsoShapeType.msoFreeform)
			{
				startPoint = GetFreeFormPoint(_shapePPT);
			}
			else if (_shapePPT.Type == MsoShapeType.msoGroup)
			{
				// The group is taken apart again to find an anchor in its first freeform or line
				// child. An anchor at exactly (0,0) equals PointF.Empty and is treated like no
				// anchor, which falls back to the centre.
				ShapeRange shapeRange = _shapePPT.Ungroup();
				Marshal.ReleaseComObject(_shapePPT);
				var groupStartPoint = GetGroupStartPoint(shapeRange);
				_shapePPT = shapeRange.Group();
				if (groupStartPoint == PointF.Empty)
				{
					startPoint = GetCenterPoint(_shapePPT);
				}
				else
				{
					startPoint = groupStartPoint;
				}
			}
			else if (_shapePPT.AutoShapeType == MsoAutoShapeType.msoShapeMixed || _shapePPT.Type == MsoShapeType.msoLine)
			{
				startPoint = GetLineStartPoint(_shapePPT);
			}
			else
			{
				startPoint = GetCenterPoint(_shapePPT);
			}
			float x = startPoint.X;
			float y = startPoint.Y;
			if (horizontal)
			{
				// Mirrors the anchor across the shape: with Left 100, Width 50 and anchor X 110,
				// num is -10 and x becomes 140, which is 10 in from the right edge.
				float num = _shapePPT.Left - startPoint.X;
				x = _shapePPT.Left + _shapePPT.Width + num;
			}
			if (vertical)
			{
				float num2 = _shapePPT.Top - startPoint.Y;
				y = _shapePPT.Top + _shapePPT.Height + num2;
			}
			// Continuing the example, the result X is 100 - 140 = -40, or 100 - 110 = -10 without
			// the horizontal flag.
			return new PointF(_shapePPT.Left - x, _shapePPT.Top - y);
		}

		private PointF GetCenterPoint(Shape shape)
		{
			return new PointF(shape.Left + shape.Width / 2f, shape.Top + shape.Height / 2f);
		}

		/// <summary>
		/// A closed outline, whose first and last node match, is anchored at its centre, and an
		/// open one at its first node; with no nodes, the line start of the bound _shapePPT is
		/// used.
		/// </summary>
		private PointF GetFreeFormPoint(Shape shape)
		{
			PointF result;
			ShapeNodes nodes = shape.Nodes;
			if (nodes.Count > 0)
			{
				ShapeNode node = nodes[1];
				ShapeNode node2 = nodes[nodes.Count];
				float[,] obj = (float[,])node.Points;
				float[,] obj2 = (float[,])node2.Points;
				Marshal.ReleaseComObject(node);
				Marshal.ReleaseComObject(node2);
				var pointF = new PointF(obj[1, 1], obj[1, 2]);
				PointF other = new PointF(obj2[1, 1], obj2[1, 2]);
				if (pointF == other)
				{
					result = GetCenterPoint(shape);
				}
				else
				{
					result = pointF;
				}
			}
			else
			{
				result = GetLineStartPoint(_shapePPT);
			}
			Marshal.ReleaseComObject(nodes);
			return result;
		}

		/// <summary>
		/// Stops at the first freeform or line child and returns PointF.Empty when there is none.
		/// </summary>
		private PointF GetGroupStartPoint(ShapeRange range)
		{
			PointF result = PointF.Empty;
			for (int i = 1; i <= range.Count; i++)
			{
				Shape shape = range[i];
				if (shape.Type == MsoShapeType.msoFreeform)
				{
					result = GetFreeFormPoint(shape);
					break;
				}
				if (shape.AutoShapeType == MsoAutoShapeType.msoShapeMixed || shape.Type == MsoShapeType.msoLine)
				{
					result = GetLineStartPoint(shape);
					break;
				}
				Marshal.ReleaseComObject(shape);
			}
			return result;
		}

		private PointF GetLineStartPoint(Shape shape)
		{
			// A vertical line starts at its top, or at its bottom when flipped: with Left 20, Top
			// 30 and Height 40, flipped, the start is (20, 70).
			if (shape.Width == 0f)
			{
				float y = (shape.VerticalFlip == MsoTriState.msoTrue) ? shape.Height : 0f;
				return new PointF(shape.Left, shape.Top + y);
			}
			if (shape.Height == 0f)
			{
				float x = (shape.HorizontalFlip == MsoTriState.msoTrue) ? shape.Width : 0f;
				return new PointF(shape.Left + x, shape.Top);
			}
			// For a sloped line, each flip moves the start to the opposite edge on that axis.
			float y2 = (shape.VerticalFlip == MsoTriState.msoTrue) ? shape.Height : 0f;
			float x2 = (shape.HorizontalFlip == MsoTriState.msoTrue) ? shape.Width : 0f;
			return new PointF(shape.Left + x2, shape.Top + y2);
		}

		bool IPlayEditorItem.CanCopy => _shapePPT != null;

		bool IPlayEditorItem.Copy()
		{
			return CopyInternal();
		}

		bool IPlayEditorItem.Copy(IEnumerable<string> lockedLayers)
		{
			return CopyInternal();
		}

		/// <summary>
		/// Both Copy overloads end here without consulting any locked layers. The top-left is
		/// stored before copying so that GetCopyLocation can report it, and without a bound shape
		/// nothing is copied and false is returned.
		/// </summary>
		private bool CopyInternal()
		{
			bool flag = _shapePPT != null;
			if (flag)
			{
				_copyLocation = new PointF(_shapePPT.Left, _shapePPT.Top);
				ShapeHelper.Copy(_shapePPT);
			}
			return flag;
		}

		PointF IPlayEditorItem.GetCopyLocation()
		{
			return _copyLocation;
		}

		/// <summary>
		/// Ends the item's use of the interop shape and the preview image; both are only released
		/// when set.
		/// </summary>
		void IPlayEditorItem.Release()
		{
			if (_shapePPT != null)
			{
				Marshal.ReleaseComObject(_shapePPT);
			}
			if (_image != null)
			{
				_image.Dispose();
			}
		}

		/// <summary>
		/// This item never supplies a background file.
		/// </summary>
		bool IPlayEditorItem.TryGetBackground(string defaultBackground, bool flip, out string backgroundFilename, out bool delete)
		{
			backgroundFilename = null;
			delete = false;
			return false;
		}

		/// <summary>
		/// Flips the live PowerPoint shape in place, horizontally first and then vertically.
		/// </summary>
		void IPlayEditorItem.Flip(bool horizontal, bool vertical)
		{
			if (horizontal)
			{
				_shapePPT.Flip(MsoFlipCmd.msoFlipHorizontal);
			}
			if (vertical)
			{
				_shapePPT.Flip(MsoFlipCmd.msoFlipVertical);
			}
		}
	}
}
