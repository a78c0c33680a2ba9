/*
 * Applies bulk edits to Visio shape cells for a fixed set of shapes. The constructor flattens a
 * selection or shape collection, nested sub-shapes included, into one list. Each operation builds
 * a flat array of shape ID, section, row and cell indices for that list, then reads or writes the
 * cells in one page-level GetResults or SetResults call. Scaling operations multiply point or inch
 * values by a factor. The font, spacing and indent operations walk section rows one at a time
 * until a row yields nothing to change. RemoveShape shrinks the list, so later calls skip that
 * shape. Every SetResults call passes visSetBlastGuards, so guarded cells are overwritten too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace MileNor.Core.Helpers
{
	public class ShapePropertyHelper
	{
		/// <summary>
		/// Cells cleared by AllowSelectResize. With k shapes the results hold 7k values,
		/// shape-major, so index i belongs to shape i / 7 and cell i % 7.
		/// </summary>
		static readonly short[] resizeCellLocks = [
			(short)VisCellIndices.visLockHeight,
			(short)VisCellIndices.visLockWidth,
			(short)VisCellIndices.visLockMoveX,
			(short)VisCellIndices.visLockMoveY,
			(short)VisCellIndices.visLockDelete,
			(short)VisCellIndices.visLockAspect,
			(short)VisCellIndices.visLockSelect];

		static readonly short[] textBlockMargins = [
			(short)VisCellIndices.visTxtBlkLeftMargin,
			(short)VisCellIndices.visTxtBlkBottomMargin,
			(short)VisCellIndices.visTxtBlkRightMargin,
			(short)VisCellIndices.visTxtBlkTopMargin];

		/// <summary>
		/// Pin and size cells of the transform row, all scaled together by ResizeShapes.
		/// </summary>
		static readonly short[] shapeSizes = [
			(short)VisCellIndices.visXFormPinX,
			(short)VisCellIndices.visXFormPinY,
			(short)VisCellIndices.visXFormHeight,
			(short)VisCellIndices.visXFormWidth];

		readonly Page page;

		/// <summary>
		/// Shapes and all their nested sub-shapes, parents before children. Every bulk call
		/// addresses exactly these shapes.
		/// </summary>
		readonly List<Shape> shapes;

		/// <summary>
		/// Section and row indices used only by AllowSelectResize to address the lock cells.
		/// </summary>
		const short sectionObject = 1;
		const short rowLock = 15;

		public ShapePropertyHelper(Page page, Selection selection)
		{
			this.page = page;
			shapes = [.. GetAllShapes(selection)];
		}

		public ShapePropertyHelper(Page page, Shapes shapes)
		{
			this.page = page;
			this.shapes = [.. GetAllShapes(shapes)];
		}

		public void AllowSelectResize()
		{
			// Seven lock cells per shape, in the order of resizeCellLocks.
			Array sectionRowColumns = BulidSectionRowColumn(sectionObject, rowLock, resizeCellLocks);
			Array units = new object[] { VisUnitCodes.visNoCast };
			// Flags 0 with visNoCast reads the lock values as plain numbers without unit
			// conversion.
			page.GetResults(ref sectionRowColumns, 0, ref units, out Array results);

			// if it's locked to resizing, set cell to false
			bool changed = false;
			for (int i = 0; i < results.Length; i++)
			{
				double cell = (double)results.GetValue(i);
				if (cell == 1)
				{
					results.SetValue(0, i);
					changed = true;
				}
			}

			// Writes back only when at least one lock was cleared. Passing null units leaves the
			// written numbers unconverted.
			if (changed)
			{
				Array noUnits = null;
				page.SetResults(ref sectionRowColumns, ref noUnits, ref results, (int)VisGetSetArgs.visSetBlastGuards);
			}
		}

		/// <summary>
		/// Converts each shape's pin to page coordinates and keeps the shape highest on the page
		/// whose text is longer than three characters. A tie goes to the earlier shape, because the
		/// comparison is strict. Returns null when no shape qualifies, or when every candidate sits
		/// at y of -1 or lower.
		/// </summary>
		public Shape FindTitleShape()
		{
			Shape titleShape = null;
			double maxTitleHeight = -1;
			double x = 0;
			double y = 0;

			foreach (Shape aShape in shapes)
			{
				SizePosition pinLoc = new(aShape, true);
				aShape.XYToPage(pinLoc.PinX.Value, pinLoc.PinY.Value, out x, out y);

				// use the topmost shape with text as title
				string text = aShape.Text;
				if (y > maxTitleHeight && !string.IsNullOrEmpty(aShape.Text) && aShape.Text.Length > 3)
				{
					maxTitleHeight = y;
					titleShape = aShape;
				}
			}

			return titleShape;
		}

		/// <summary>
		/// Matches by ID and removes only the first list entry with that ID. An unknown ID changes
		/// nothing.
		/// </summary>
		public void RemoveShape(Shape shape)
		{
			Shape currentShape = shapes.FirstOrDefault(x => x.ID == shape.ID);
			if (currentShape != null)
				shapes.Remove(currentShape);
		}

		/// <summary>
		/// Sets OneD to 0 on every listed shape, sub-shapes included.
		/// </summary>
		public void ShapeTo2D()
		{
			foreach (Shape shape in shapes)
				shape.OneD = 0;
		}

		/// <summary>
		/// Walks character rows 0, 1, 2 and so on, scaling each row's size across all shapes. The
		/// walk stops at the first row where no shape has a positive size. For example, with
		/// multiplier 0.5, 13 pt becomes floor(6.5) = 6 pt.
		/// </summary>
		public void ResizeFonts(double fontMultiplier)
		{
			Array sectionRowColumns = null;

			bool noMoreFontResizes;
			short row = 0;
			do
			{
				sectionRowColumns = BulidSectionRowColumn((short)VisSectionIndices.visSectionCharacter, (short)(0 + row), (short)(VisCellIndices.visCharacterSize));
				noMoreFontResizes = ResizePtByMultiplier(fontMultiplier, sectionRowColumns);
				row++;
			}
			while (!noMoreFontResizes);
		}

		/// <summary>
		/// Uses the same row walk as ResizeFonts, but over letter spacing. Each positive spacing
		/// value in a row is set to -0.5 pt, and the walk ends at the first row with no positive
		/// spacing.
		/// </summary>
		public void CompressFont(double fontMultiplier)
		{
			Array sectionRowColumns = null;

			bool notMore;
			short row = 0;
			do
			{
				sectionRowColumns = BulidSectionRowColumn((short)VisSectionIndices.visSectionCharacter, (short)(0 + row), (short)(VisCellIndices.visCharacterLetterspace));
				notMore = CompressMarginPt(fontMultiplier, sectionRowColumns);
				row++;
			}
			while (!notMore);
		}

		/// <summary>
		/// Scales the line weight first, then the begin arrow size and the end arrow size. Each
		/// arrow size is paired with its own arrow-type formula.
		/// </summary>
		public void ResizeLineWidth(double fontMultiplier)
		{
			// Resize Line Weight
			ResizeLineWeight(fontMultiplier);

			// Arrow Beginpoint
			Array sectionRowColumn = BulidSectionRowColumn(
				(short)VisSectionIndices.visSectionObject,
				(short)VisRowIndices.visRowLine,
				(short)VisCellIndices.visLineBeginArrowSize);

			Array patternRowColumn = BulidSectionRowColumn(
				(short)VisSectionIndices.visSectionObject,
				(short)VisRowIndices.visRowLine,
				(short)VisCellIndices.visLineBeginArrow);

			ResizeLineArrow(fontMultiplier, sectionRowColumn, patternRowColumn);

			// Arrow Endpoint
			sectionRowColumn = BulidSectionRowColumn(
				(short)VisSectionIndices.visSectionObject,
				(short)VisRowIndices.visRowLine,
				(short)VisCellIndices.visLineEndArrowSize);

			patternRowColumn = BulidSectionRowColumn(
				(short)VisSectionIndices.visSectionObject,
				(short)VisRowIndices.visRowLine,
				(short)VisCellIndices.visLineEndArrow);

			ResizeLineArrow(fontMultiplier, sectionRowColumn, patternRowColumn);
		}

		/// <summary>
		/// Multiplies PinX, PinY, Height and Width, in inches, by the factor. Because pins scale
		/// too, positions move away from the origin of the parent's coordinates. For example, a 1
		/// in wide shape at PinX 2 in with factor 1.5 becomes 1.5 in wide at PinX 3 in.
		/// </summary>
		public void ResizeShapes(double fontMultiplier)
		{
			Array units = new object[] { VisUnitCodes.visInches };

			Array resultsResize;
			Array resultsSectionRowColumn = BulidSectionRowColumn((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, shapeSizes);
			page.GetResults(ref resultsSectionRowColumn, 0, ref units, out resultsResize);
			for (int i = 0; i < resultsResize.Length; i++)
			{
				double result = (double)resultsResize.GetValue(i);
				resultsResize.SetValue(result * fontMultiplier, i);
			}

			page.SetResults(ref resultsSectionRowColumn, ref units, ref resultsResize, (int)VisGetSetArgs.visSetBlastGuards);
		}

		private void ResizeLineWeight(double fontMultiplier)
		{
			Array units = new object[] { VisUnitCodes.visPoints };

			// Get Pattern on Line
			Array resultsPattern;
			Array sectionRowColumnPattern = BulidSectionRowColumn(
				(short)VisSectionIndices.visSectionObject,
				(short)VisRowIndices.visRowLine,
				(short)VisCellIndices.visLinePattern);
			// Line pattern formulas, not values, are read so that their text can be tested for a
			// leading "USE".
			page.GetResults(ref sectionRowColumnPattern, (int)VisGetSetArgs.visGetFormulasU, ref units, out resultsPattern);

			// Resize Line Weight
			Array resultsResize;
			Array sectionRowColumnResize = BulidSectionRowColumn(
				(short)VisSectionIndices.visSectionObject,
				(short)VisRowIndices.visRowLine,
				(short)VisCellIndices.visLineWeight);
			page.GetResults(ref sectionRowColumnResize, 0, ref units, out resultsResize);
			for (int i = 0; i < resultsResize.Length; i++)
			{
				double result = (double)resultsResize.GetValue(i);
				string pattern = resultsPattern.GetValue(i) as string;

				// Weights whose pattern formula starts with USE are divided instead of multiplied.
				// With factor 2, 1 pt becomes 0.5 pt there and 2 pt elsewhere.
				if (!string.IsNullOrEmpty(pattern) && pattern.StartsWith("USE", StringComparison.InvariantCultureIgnoreCase))
				{
					resultsResize.SetValue(result / fontMultiplier, i);
				}
				else
				{
					resultsResize.SetValue(result * fontMultiplier, i);
				}
			}

			page.SetResults(ref sectionRowColumnResize, ref units, ref resultsResize, (int)VisGetSetArgs.visSetBlastGuards);
		}

		private void ResizeLineArrow(double fontMultiplier, Array sectionRowColumn, Array patternRowColumn)
		{
			Array units = new object[] { VisUnitCodes.visPoints };

			// Get Pattern on Line
			Array resultsPattern;
			// Arrow-type formulas are read so that arrows whose formula starts with USE keep their
			// size untouched.
			page.GetResults(ref patternRowColumn, (int)VisGetSetArgs.visGetFormulasU, ref units, out resultsPattern);

			// Resize Line Arrow
			units = new object[] { VisUnitCodes.visNumber };
			Array resultsResizeArrow;
			// visGetFloats with visNumber returns the arrow size as a unitless number.
			page.GetResults(ref sectionRowColumn, (int)VisGetSetArgs.visGetFloats, ref units, out resultsResizeArrow);
			for (int i = 0; i < resultsResizeArrow.Length; i++)
			{
				double result = (double)resultsResizeArrow.GetValue(i);
				string pattern = resultsPattern.GetValue(i) as string;

				if (string.IsNullOrEmpty(pattern) || !pattern.StartsWith("USE", StringComparison.InvariantCultureIgnoreCase))
				{
					// Arrow size is an index clamped to 0 to 6. For example, size 3 with factor 2
					// gives floor(3 × 2 × 0.6) = 3, and size 5 with factor 4 gives 12, clamped to
					// 6.
					int size = (int)Math.Floor(result * fontMultiplier * 0.6);
					if (size < 0)
						size = 0;
					else if (size > 6)
						size = 6;

					resultsResizeArrow.SetValue(size, i);
				}
			}
			page.SetResults(ref sectionRowColumn, ref units, ref resultsResizeArrow, (int)VisGetSetArgs.visSetBlastGuards);
		}

		// Resize margins
		public void ResizeMargins(double fontMultiplier)
		{
			Array sectionRowColumn = BulidSectionRowColumn((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowText, textBlockMargins);
			ResizePtByMultiplier(fontMultiplier, sectionRowColumn, false);

			ResizeParagraphIndent(fontMultiplier);
		}

		/// <summary>
		/// Returns false after writing when at least one cell was positive, and true when none was;
		/// the row loops treat true as the stop signal. Zero and negative cells are left as they
		/// are. With min1Pt, 0.8 pt × 0.5 = 0.4 floors to 0 and is raised to 1.
		/// </summary>
		private bool ResizePtByMultiplier(double fontMultiplier, Array sectionRowColumn, bool min1Pt = true)
		{
			// get the current size
			Array units = new object[] { VisUnitCodes.visPoints };
			page.GetResults(ref sectionRowColumn, 0, ref units, out Array results);
			bool notMore = false;

			for (int i = 0; i < results.Length; i++)
			{
				double result = (double)results.GetValue(i);
				if (result > 0)
				{
					double size = result * fontMultiplier;

					// when only the margin changes, the text stays the same, leading to the text being cut off. 
					// To prevent that, don't let the change get below a certain size
					int newSize = (int)Math.Floor(size);
					if (min1Pt && newSize < 1) newSize = 1;
					results.SetValue(newSize, i);

					notMore = true;
				}
			}

			if (notMore)
			{
				notMore = false;  // set back to false so we can check if need another go roudn
				page.SetResults(ref sectionRowColumn, ref units, ref results, (int)VisGetSetArgs.visSetBlastGuards);
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Returns false after writing when any cell in the row was positive, and true otherwise,
		/// matching ResizePtByMultiplier's stop signal.
		/// </summary>
		private bool CompressMarginPt(double fontMultiplier, Array sectionRowColumn)
		{
			// get the current size
			Array units = new object[] { VisUnitCodes.visPoints };
			page.GetResults(ref sectionRowColumn, 0, ref units, out Array results);
			bool notMore = false;

			for (int i = 0; i < results.Length; i++)
			{
				double result = (double)results.GetValue(i);
				if (result > 0)
				{
					double size = -0.5;

					results.SetValue(size, i);

					notMore = true;
				}
			}

			if (notMore)
			{
				notMore = false;  // set back to false so we can check if need another go round
				page.SetResults(ref sectionRowColumn, ref units, ref results, (int)VisGetSetArgs.visSetBlastGuards);
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// For each paragraph row in turn, scales the left indent, in inches, where both the
		/// companion cell read from the same row and the indent are positive. The walk advances
		/// only after something was written, so it ends at the first row with nothing to scale.
		/// </summary>
		private void ResizeParagraphIndent(double fontMultiplier)
		{
			Array resultsTypesLines;
			Array resultsTypesIndent;

			Array units = new object[] { VisUnitCodes.visInches };

			// Resize Untyped Lines
			bool noMoreResizes = false;
			short untypedLinesRow = 0;
			bool update = false;
			do
			{
				Array sectionRowColumnUntypedLines = BulidSectionRowColumn((short)VisSectionIndices.visSectionParagraph, (short)(0 + untypedLinesRow), (short)VisCellIndices.visCharacterSize);
				Array sectionRowColumnIndebnt = BulidSectionRowColumn((short)VisSectionIndices.visSectionParagraph, (short)(0 + untypedLinesRow), (short)VisCellIndices.visIndentLeft);

				page.GetResults(ref sectionRowColumnUntypedLines, 0, ref units, out resultsTypesLines);
				page.GetResults(ref sectionRowColumnIndebnt, 0, ref units, out resultsTypesIndent);

				for (int i = 0; i < resultsTypesLines.Length; i++)
				{
					double resultLines = (double)resultsTypesLines.GetValue(i);
					if (resultLines > 0)
					{
						// get indent
						double resultIndent = (double)resultsTypesIndent.GetValue(i);
						if (resultIndent > 0)
						{
							resultsTypesIndent.SetValue(resultIndent * fontMultiplier, i);
							update = true;
						}
					}
				}

				if (update)
				{
					update = false;  // set back to false so we can check if need another go roudn
					page.SetResults(ref sectionRowColumnIndebnt, ref units, ref resultsTypesIndent, (int)VisGetSetArgs.visSetBlastGuards);
					untypedLinesRow++;
				}
				else
				{
					noMoreResizes = true;
				}
			}
			while (!noMoreResizes);
		}

		private Array BulidSectionRowColumn(short section, short row, short column)
		{
			return BulidSectionRowColumn(section, row, [column]);
		}

		/// <summary>
		/// Builds the flat quadruple array that GetResults and SetResults expect: for each shape,
		/// and each column within it, the shape's ID16, section, row and column. Two shapes with
		/// two columns give 16 shorts, ordered shape 1 col 1, shape 1 col 2, shape 2 col 1, shape 2
		/// col 2. Results come back in the same order.
		/// </summary>
		private Array BulidSectionRowColumn(short section, short row, short[] columns)
		{
			List<short> sectionRowColumn = new();

			foreach (Shape shape in shapes)
			{
				foreach (short column in columns)
				{
					sectionRowColumn.Add(shape.ID16);
					sectionRowColumn.Add(section);
					sectionRowColumn.Add(row);
					sectionRowColumn.Add(column);
				}
			}

			return sectionRowColumn.ToArray();
		}

		private IEnumerable<Shape> GetAllShapes(Selection shapes)
		{
			List<Shape> list = [];
			GetAllShapes(shapes, ref list);
			return list;
		}

		private IEnumerable<Shape> GetAllShapes(Shapes shapes)
		{
			List<Shape> list = [];
			GetAllShapes(shapes, ref list);
			return list;
		}

		/// <summary>
		/// Visio collections are 1-based. Each shape is added before recursing into its own Shapes,
		/// so the list is depth-first with parents first. A null or empty collection adds nothing.
		/// </summary>
		private static void GetAllShapes(Selection shapes, ref List<Shape> list)
		{
			if (shapes != null && shapes.Count > 0)
			{
				for (int index = 1; index <= shapes.Count; index++)
				{
					Shape shape = shapes[index];
					list.Add(shape);
					GetAllShapes(shape.Shapes, ref list);
				}
			}
		}

		private static void GetAllShapes(Shapes shapes, ref List<Shape> list)
		{
			if (shapes != null && shapes.Count > 0)
			{
				for (int index = 1; index <= shapes.Count; index++)
				{
					Shape shape = shapes[index];
					list.Add(shape);
					GetAllShapes(shape.Shapes, ref list);
				}
			}
		}
	}
}
