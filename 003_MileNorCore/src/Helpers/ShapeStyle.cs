/*
 * Copies text formatting between Visio shapes, PowerPoint interop shapes and Syncfusion
 * presentation paragraphs, with one overload per source and target pair. Visio targets are written
 * through character-section cells with FormulaForceU; the paragraph-to-Visio copy touches only row
 * 0. PowerPoint targets are set through the font of the whole text range. Visio colors pass
 * through TryParseVisioRGB to become packed RGB integers, and PowerPoint tri-state flags are
 * reduced to true or false before being set.
 */
using System;
using SPreso = Syncfusion.Presentation;
using PP = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace MileNor.Core.Helpers
{
	using Visio = Microsoft.Office.Interop.Visio;
	public static class ShapeStyle
	{
		/// <summary>
		/// Character-section cell indices copied, in this order, by the Visio-to-Visio Copy.
		/// </summary>
		static readonly short[] characterSettings = [0, 1, 2, 3, 4, 17, 8, 5, 57, 16, 9, 10];

		/// <summary>
		/// For each listed character cell, copies the formula row by row until the source or the
		/// target has no such row. FormulaForceU writes even guarded cells.
		/// </summary>
		public static void Copy(Visio.Shape fromShape, Visio.Shape toShape)
		{
			foreach (short setting in characterSettings)
			{
				short row = 0;
				// Stops at the first row missing in either shape. A source with three character
				// rows and a target with one copies only row 0.
				while (fromShape.CellsSRCExists[(short)Visio.VisSectionIndices.visSectionCharacter, (short)(0 + row), setting, 0] != 0
					&& toShape.CellsSRCExists[(short)Visio.VisSectionIndices.visSectionCharacter, (short)(0 + row), setting, 0] != 0)
				{
					Visio.Cell fromCell = fromShape.CellsSRC[(short)Visio.VisSectionIndices.visSectionCharacter, (short)(0 + row), setting];
					Visio.Cell toCell = toShape.CellsSRC[(short)Visio.VisSectionIndices.visSectionCharacter, (short)(0 + row), setting];
					toCell.FormulaForceU = fromCell.FormulaU;
					row++;
				}
			}
		}

		public static void Copy(SPreso.IParagraph from, Visio.Shape toShape)
		{
			// Only the first text run's font is read, and every value goes to character row 0.
			SPreso.IFont fromFont = from.TextParts[0].Font;

			// The font is looked up by name in the active document's font table and stored as its
			// numeric ID.
			Visio.Font font = toShape.Application.ActiveDocument.Fonts[fromFont.FontName];
			Visio.Cell cell = toShape.CellsSRC[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterFont];
			cell.FormulaForceU = font.ID.ToString();

			cell = toShape.CellsSRC[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterColor];
			cell.FormulaForceU = $"RGB({fromFont.Color.R},{fromFont.Color.G},{fromFont.Color.B})";

			if (fromFont.CapsType == SPreso.TextCapsType.All)
			{
				cell = toShape.CellsSRC[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterCase];
				cell.FormulaForceU = "1";
			}

			// Each flag is a distinct bit, so adding them builds the style mask.
			int characterStyle = 0;
			if (fromFont.Bold)
				characterStyle += (int)Visio.VisCellVals.visBold;
			if (fromFont.Italic)
				characterStyle += (int)Visio.VisCellVals.visItalic;
			if (fromFont.Underline != SPreso.TextUnderlineType.None)
				characterStyle += (int)Visio.VisCellVals.visUnderLine;
			if (fromFont.CapsType == SPreso.TextCapsType.Small)
				characterStyle += (int)Visio.VisCellVals.visSmallCaps;

			cell = toShape.CellsSRC[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterStyle];
			cell.FormulaForceU = characterStyle.ToString();
		}

		public static void Copy(PP.Shape fromShape, PP.Shape toShape)
		{
			PP.Font fromFont = fromShape.TextFrame.TextRange.Font;
			PP.Font toFont = toShape.TextFrame.TextRange.Font;

			toFont.Name = fromFont.Name;
			toFont.Color.RGB = fromFont.Color.RGB;
			toFont.Bold = HandleTriState(fromFont.Bold);
			toFont.Italic = HandleTriState(fromFont.Italic);
			toFont.Underline = HandleTriState(fromFont.Underline);
		}

		private static Office.MsoTriState HandleTriState(Office.MsoTriState state)
		{
			// Mixed and toggle both become false, while true and false pass through unchanged.
			if (state == Office.MsoTriState.msoTriStateMixed || state == Office.MsoTriState.msoTriStateToggle)
			{
				return Office.MsoTriState.msoFalse;
			}

			return state;
		}

		public static void Copy(Visio.Shape fromShape, PP.Shape toShape)
		{
			PP.Font toFont = toShape.TextFrame.TextRange.Font;

			if (fromShape.CellsSRCExists[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterFont, 0] != 0)
			{
				Visio.Cell rgbCell = fromShape.CellsSRC[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterFont];
				// The font cell's integer result is the font ID in the document's font collection.
				Visio.Font rgbFont = fromShape.Application.ActiveDocument.Fonts.get_ItemFromID((int)rgbCell.ResultIU);
				toFont.Name = rgbFont.Name;
			}

			// Fill Text Color
			if (fromShape.CellsSRCExists[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterColor, 0] != 0)
			{
				Visio.Cell rgbCell = fromShape.CellsSRC[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterColor];

				// Reads the cell as a string in color units and applies it only if it parses.
				if (TryParseVisioRGB(rgbCell[Visio.VisUnitCodes.visUnitsColor], out int rgb))
				{
					toFont.Color.RGB = rgb;
				}
			}

			if (fromShape.CellsSRCExists[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterStyle, 0] != 0)
			{
				Visio.Cell character = fromShape.CellsSRC[(short)Visio.VisSectionIndices.visSectionCharacter, 0, (short)Visio.VisCellIndices.visCharacterStyle];

				// Get Bold, Italic and Underline
				uint style = System.Convert.ToUInt32(character.ResultIU);
				// Bits can only switch the PowerPoint flags on. A Visio shape without bold leaves
				// the target's current bold setting unchanged.
				if ((style & (uint)Visio.VisCellVals.visBold) != 0)
					toFont.Bold = Office.MsoTriState.msoTrue;
				if ((style & (uint)Visio.VisCellVals.visItalic) != 0)
					toFont.Italic = Office.MsoTriState.msoTrue;
				if ((style & (uint)Visio.VisCellVals.visUnderLine) != 0)
					toFont.Underline = Office.MsoTriState.msoTrue;
			}
		}

		private static bool TryGetPointSize(string description, out double size)
		{
			// Expects exactly two space-separated parts with a number first. For example, "12 pt"
			// gives 12, while "12" alone or "12 pt bold" fails with size 0.
			string[] parts = description.Split(' ');
			if (parts.Length == 2 && float.TryParse(parts[0], out float result))
			{
				size = result;
				return true;
			}
			else
			{
				size = 0;
				return false;
			}
		}

		private static bool TryParseVisioRGB(string formula, out int rgb)
		{
			rgb = 0;
			bool gotColor = false;
			if (!string.IsNullOrEmpty(formula))
			{
				// in case rgb is saved as integer?
				if (int.TryParse(formula, out int color))
				{
					rgb = color;
					gotColor = true;
				}
				else // try parsing as string
				{
					string upper = formula.ToUpper();
					// For "RGB(255,128,0)", the text between the parentheses splits into three
					// parts and packs as blue × 65536 + green × 256 + red, giving 0 + 32768 + 255
					// = 33023, with red in the low byte.
					int start = upper.IndexOf("RGB(") + 4;
					int end = upper.IndexOf(")", start);
					if (end > start)
					{
						string value = upper.Substring(start, end - start);
						string[] parts = value.Split(',');
						if (parts.Length == 3)
						{
							int red = Convert.ToInt32(parts[0]);
							int green = Convert.ToInt32(parts[1]);
							int blue = Convert.ToInt32(parts[2]);
							rgb = blue * 256 * 256 + green * 256 + red;
							gotColor = true;
						}
					}
				}
			}
			return gotColor;
		}
	}
}
