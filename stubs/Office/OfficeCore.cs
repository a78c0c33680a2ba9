// Stands in for the shared Office object library (Microsoft.Office.Core, office.dll): the enums and
// the command bars that the parts use with PowerPoint and Visio. MsoTriState, MsoFillType and
// MsoZOrderCmd come from 009's embedded Office.Interfaces.cs.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoShapeType
    {
        msoShapeTypeMixed = -2, msoAutoShape = 1, msoCallout = 2, msoChart = 3, msoComment = 4, msoFreeform = 5,
        msoGroup = 6, msoEmbeddedOLEObject = 7, msoFormControl = 8, msoLine = 9, msoLinkedOLEObject = 10,
        msoLinkedPicture = 11, msoOLEControlObject = 12, msoPicture = 13, msoPlaceholder = 14, msoTextEffect = 15,
        msoMedia = 16, msoTextBox = 17, msoScriptAnchor = 18, msoTable = 19, msoCanvas = 20, msoDiagram = 21,
        msoInk = 22, msoInkComment = 23, msoSmartArt = 24
    }

    /// <summary>
    /// Only a few of the library's auto shape types are named here, while the real enum has well
    /// over a hundred, so other values cast from int print as bare numbers.
    /// </summary>
    public enum MsoAutoShapeType
    {
        msoShapeMixed = -2, msoShapeRectangle = 1, msoShapeRoundedRectangle = 5, msoShapeIsoscelesTriangle = 7,
        msoShapeOval = 9, msoShapeArc = 25, msoShape5pointStar = 92, msoShapeNotPrimitive = 138, msoShapeChord = 161
    }

    public enum MsoArrowheadStyle
    {
        msoArrowheadStyleMixed = -2, msoArrowheadNone = 1, msoArrowheadTriangle = 2, msoArrowheadOpen = 3,
        msoArrowheadStealth = 4, msoArrowheadDiamond = 5, msoArrowheadOval = 6
    }

    public enum MsoArrowheadLength { msoArrowheadLengthMixed = -2, msoArrowheadShort = 1, msoArrowheadLengthMedium = 2, msoArrowheadLong = 3 }

    public enum MsoArrowheadWidth { msoArrowheadWidthMixed = -2, msoArrowheadNarrow = 1, msoArrowheadWidthMedium = 2, msoArrowheadWide = 3 }

    public enum MsoLineDashStyle
    {
        msoLineDashStyleMixed = -2, msoLineSolid = 1, msoLineSquareDot = 2, msoLineRoundDot = 3, msoLineDash = 4,
        msoLineDashDot = 5, msoLineDashDotDot = 6, msoLineLongDash = 7, msoLineLongDashDot = 8, msoLineSysDash = 10,
        msoLineSysDot = 11, msoLineSysDashDot = 12
    }

    public enum MsoLineJoinStyle { msoLineJoinMixed = -2, msoLineJoinRound = 1, msoLineJoinBevel = 2, msoLineJoinMiter = 3 }

    public enum MsoFlipCmd { msoFlipHorizontal = 0, msoFlipVertical = 1 }

    public enum MsoTextOrientation { msoTextOrientationMixed = -2, msoTextOrientationHorizontal = 1, msoTextOrientationUpward = 2, msoTextOrientationDownward = 3, msoTextOrientationVertical = 5 }

    public enum MsoOrientation { msoOrientationMixed = -2, msoOrientationHorizontal = 1, msoOrientationVertical = 2 }

    public enum MsoVerticalAnchor { msoVerticalAnchorMixed = -2, msoAnchorTop = 1, msoAnchorTopBaseline = 2, msoAnchorMiddle = 3, msoAnchorBottom = 4, msoAnchorBottomBaseLine = 5 }

    public enum MsoHorizontalAnchor { msoHorizontalAnchorMixed = -2, msoAnchorNone = 1, msoAnchorCenter = 2 }

    public enum MsoAlignCmd { msoAlignLefts = 0, msoAlignCenters = 1, msoAlignRights = 2, msoAlignTops = 3, msoAlignMiddles = 4, msoAlignBottoms = 5 }

    public enum MsoTextEffectAlignment { msoTextEffectAlignmentMixed = -2, msoTextEffectAlignmentLeft = 1, msoTextEffectAlignmentCentered = 2, msoTextEffectAlignmentRight = 3 }

    public enum MsoPatternType { msoPatternMixed = -2, msoPatternWideDownwardDiagonal = 27, msoPatternWideUpwardDiagonal = 28 }

    public enum MsoSegmentType { msoSegmentLine = 0, msoSegmentCurve = 1 }



    public enum MsoMergeCmd { msoMergeUnion = 1, msoMergeCombine = 2, msoMergeIntersect = 3, msoMergeSubtract = 4, msoMergeFragment = 5 }

    public enum MsoAutoSize { msoAutoSizeMixed = -2, msoAutoSizeNone = 0, msoAutoSizeShapeToFitText = 1, msoAutoSizeTextToFitShape = 2 }

    /// <summary>
    /// The host's built-in commands by id: ExecuteMso runs a command, which for a toggle (the
    /// ones GetPressedMso reads) turns it on or off.
    /// </summary>
    public class CommandBars
    {
        private readonly Dictionary<string, bool> _pressed = new Dictionary<string, bool>();

        /// <summary>
        /// Any id only flips a stored pressed flag, while Office runs the named command, so a
        /// command that is not a toggle does nothing here except change what GetPressedMso reports.
        /// </summary>
        public void ExecuteMso(string idMso) => _pressed[idMso] = !GetPressedMso(idMso);

        public bool GetPressedMso(string idMso) => _pressed.TryGetValue(idMso, out var pressed) && pressed;
    }
}
