/*
 * Enumerations for Office shape values: fill kinds, a true/false/mixed state that FillFormat.Type
 * and LineFormat.Visible return, and z-order commands.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
   public enum MsoFillType
   {
      msoFillMixed = -2,
      msoFillSolid = 1,
      msoFillPatterned = 2,
      msoFillGradient = 3,
      msoFillTextured = 4,
      msoFillBackground = 5,
      msoFillPicture = 6,
   }

   public enum MsoTriState
   {
      /// <summary>
      /// True is -1 here, and msoCTrue is the one that carries 1.
      /// </summary>
      msoTrue = -1,
      msoFalse = 0,
      msoCTrue = 1,
      msoTriStateToggle = -3,
      msoTriStateMixed = -2
   }

   public enum MsoZOrderCmd
	{
		msoBringToFront,
		msoSendToBack,
		msoBringForward,
		msoSendBackward,
		msoBringInFrontOfText,
		msoSendBehindText
	}
}
