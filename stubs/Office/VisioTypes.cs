// Stands in for Visio's object library constants (Microsoft.Office.Interop.Visio enums), the event
// sink interface IVisEventProc and the event delegates of the stand-in's Visio application. The
// enums that 007's Visio.Document.cs and 004's Microsoft.Office.Interop.Visio.cs declare are not
// repeated here.
namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// Each enum here declares only some of the members of the Visio enum of the same name, unlike
    /// the Visio object library, whose enums carry many more constants; code that names a member
    /// absent here will not compile against this stub.
    /// </summary>
    public enum VisSectionIndices
    {
        visSectionNone = -1, visSectionFirst = 0, visSectionObject = 1, visSectionMember = 2, visSectionCharacter = 3,
        visSectionParagraph = 4, visSectionTab = 5, visSectionScratch = 6, visSectionConnectionPts = 7,
        visSectionTextField = 8, visSectionControls = 9, visSectionFirstComponent = 10, visSectionLastComponent = 239,
        visSectionAction = 240, visSectionLayer = 241, visSectionUser = 242, visSectionProp = 243,
        visSectionHyperlink = 244, visSectionGuide = 250
    }

    public enum VisRowIndices
    {
        visRowFirst = 0, visRowComponent = 0, visRowVertex = 1, visRowXFormOut = 1, visRowLine = 2, visRowFill = 3,
        visRowXForm1D = 4, visRowEvent = 5, visRowLayerMem = 6, visRowStyle = 7, visRowMisc = 8, visRowTextXForm = 9,
        visRowPage = 10, visRowText = 11, visRowPrintProperties = 25, visRowLock = 15, visRowShapeLayout = 16
    }

    public enum VisCellIndices
    {
        visXFormPinX = 0, visXFormPinY = 1, visXFormWidth = 2, visXFormHeight = 3, visXFormLocPinX = 4,
        visXFormLocPinY = 5, visXFormAngle = 6, visXFormFlipX = 7, visXFormFlipY = 8,
        visLineWeight = 0, visLineColor = 1, visLinePattern = 2, visLineRounding = 3, visLineEndArrowSize = 4,
        visLineBeginArrow = 5, visLineEndArrow = 6, visLineCap = 7, visLineBeginArrowSize = 8,
        visFillForegnd = 0, visFillForegndTrans = 1, visFillBkgnd = 2, visFillBkgndTrans = 3, visFillPattern = 4,
        visBeginX = 0, visBeginY = 1, visEndX = 2, visEndY = 3,
        visCharacterFont = 0, visCharacterColor = 1, visCharacterStyle = 2, visCharacterCase = 3, visCharacterSize = 7,
        visCharacterLetterspace = 16,
        visIndentFirst = 0, visIndentLeft = 1, visIndentRight = 2, visHorzAlign = 6,
        visUserValue = 0, visUserPrompt = 1,
        visCustPropsValue = 0, visCustPropsPrompt = 1, visCustPropsLabel = 2,
        visLayerColor = 2, visLayerVisible = 4, visLayerPrint = 5, visLayerActive = 6, visLayerLock = 7,
        visLockWidth = 0, visLockHeight = 1, visLockMoveX = 2, visLockMoveY = 3, visLockAspect = 4, visLockDelete = 5, visLockSelect = 15,
        visPageWidth = 0, visPageHeight = 1, visPageScale = 4, visPageDrawingScale = 5, visPageDrawSizeType = 6,
        visPageDrawResizeType = 38,
        visPrintPropertiesPageOrientation = 16,
        visTxtBlkLeftMargin = 0, visTxtBlkRightMargin = 1, visTxtBlkTopMargin = 2, visTxtBlkBottomMargin = 3,
        visCtlX = 0, visCtlY = 1, visX = 0, visY = 1
    }

    public enum VisCellVals
    {
        visPPOSameAsPrinter = 0, visPPOPortrait = 1, visPPOLandscape = 2,
        visBold = 1, visItalic = 2, visUnderLine = 4, visSmallCaps = 8
    }

    public enum VisRowTags
    {
        visTagDefault = 0, visTagComponent = 137, visTagMoveTo = 138, visTagLineTo = 139, visTagArcTo = 140,
        visTagInfiniteLine = 141, visTagEllipse = 143, visTagEllipticalArcTo = 144, visTagPolylineTo = 193, visTagNURBSTo = 195
    }

    public enum VisExistsFlags { visExistsAnywhere = 0, visExistsLocally = 1, visExistsInherited = 2 }

    public enum VisOpenSaveArgs
    {
        visOpenCopy = 1, visOpenRO = 2, visOpenRW = 32, visOpenDocked = 4, visOpenDontList = 8, visOpenMinimized = 16,
        visOpenHidden = 64, visOpenMacrosDisabled = 128, visOpenNoWorkspace = 256,
        visAddHidden = 64, visAddDocked = 4, visAddStencil = 2048
    }

    public enum VisCutCopyPasteCodes { visCopyPasteNormal = 0, visCopyPasteNoTranslate = 1, visCopyPasteCenter = 2 }

    public enum VisSelectArgs { visDeselect = 1, visSelect = 2, visSubSelect = 3, visSelectAll = 4, visDeselectAll = 256 }

    public enum VisFlipTypes { visFlipSelection = 0, visFlipShapes = 1, visFlipSelectionWithPin = 2, visFlipShapesWithPin = 3 }

    public enum VisUnitCodes
    {
        visNumber = 32, visNoCast = 252, visInches = 65, visFeet = 66, visCentimeters = 69, visMillimeters = 70,
        visPoints = 50, visDegrees = 81, visRadians = 83, visUnitsColor = 251
    }

    public enum VisRasterExportResolution { visRasterUseScreenResolution = 0, visRasterUsePrinterResolution = 1, visRasterUseSourceResolution = 2, visRasterUseCustomResolution = 3 }

    public enum VisRasterExportResolutionUnits { visRasterPixelsPerInch = 0, visRasterPixelsPerCm = 1 }

    public enum VisRasterExportSize { visRasterFitToScreenSize = 0, visRasterFitToPrinterSize = 1, visRasterFitToSourceSize = 2, visRasterFitToCustomSize = 3 }

    public enum VisRasterExportSizeUnits { visRasterPixel = 0, visRasterCm = 1, visRasterInch = 2 }

    public enum VisWindowStates
    {
        visWSNone = 0, visWSFloating = 1, visWSAnchorTop = 2, visWSAnchorBottom = 4, visWSAnchorLeft = 8, visWSAnchorRight = 16,
        visWSAnchorAutoHide = 32, visWSAnchorMerged = 64, visWSDockedTop = 128, visWSDockedBottom = 256, visWSDockedLeft = 512,
        visWSDockedRight = 1024, visWSVisible = 0x40000000
    }

    /// <summary>
    /// Only three event codes are declared in this stub, while Visio's VisEventCodes lists many
    /// more.
    /// </summary>
    public enum VisEventCodes { visEvtWindow = 1, visEvtDel = 16384, visEvtAdd = 32768 }

    public enum VisWinTypes { visDrawing = 1, visStencil = 2, visSheet = 3, visIcon = 4, visAnchorBarBuiltIn = 6, visAnchorBarAddon = 7 }

    public enum VisGetSetArgs { visGetFloats = 1, visGetFormulasU = 8, visSetBlastGuards = 2, visSetFormulas = 1 }

    public enum VisShapeTypes
    {
        visTypePage = 1, visTypeGroup = 2, visTypeShape = 3, visTypeForeignObject = 4, visTypeGuide = 5, visTypeDoc = 6,
        visTypeMetafile = 16, visTypeBitmap = 32, visTypeIsLinked = 256, visTypeIsEmbedded = 512, visTypeIsControl = 1024,
        visTypeIsOLE2 = 32768
    }

    public enum VisForeignObjTypes { visTypeMetafile = 16, visTypeBitmap = 32, visTypeIsLinked = 256, visTypeIsEmbedded = 512, visTypeIsControl = 1024, visTypeIsOLE2 = 32768 }

    public enum VisContainerFlags { visContainerFlagsDefault = 0, visContainerFlagsExcludeContainers = 1 }

    public enum VisBoundingBoxArgs
    {
        visBBoxUprightWH = 1, visBBoxUprightText = 2, visBBoxExtents = 3, visBBoxIncludeHidden = 16, visBBoxIgnoreVisible = 32,
        visBBoxIncludeDataGraphics = 64, visBBoxNoNonPrint = 128, visBBoxDrawingCoords = 4096
    }

    public enum VisDocVersions { visVersionUnsaved = 0, visVersion140 = 917504 }

    public enum VisBuiltInStencilTypes
    {
        visBuiltInStencilBackgrounds = 0, visBuiltInStencilBorders = 1, visBuiltInStencilContainers = 2,
        visBuiltInStencilCallouts = 3, visBuiltInStencilLegends = 4
    }

    public enum VisContainerAutoResize { visContainerAutoResizeNone = 0, visContainerAutoResizeExpand = 1, visContainerAutoResizeExpandContract = 2 }

    public enum VisMemberAddOptions { visMemberAddUseResizeSetting = 0, visMemberAddExpandContainer = 1, visMemberAddDoNotExpand = 2 }

    /// <summary>
    /// Receives the events an add-on asked for with EventList.AddAdvise.
    /// </summary>
    public interface IVisEventProc
    {
        object VisEventProc(short nEventCode, object pSourceObj, int nEventID, int nEventSeqNum, object pSubjectObj, object vMoreInfo);
    }

    public delegate void EApplication_DocumentOpenedEventHandler(Document Doc);
    public delegate void EApplication_DocumentCreatedEventHandler(Document Doc);
    public delegate void EApplication_BeforeDocumentCloseEventHandler(Document Doc);
    public delegate void EApplication_SelectionChangedEventHandler(Window Window);
    public delegate void EApplication_WindowActivatedEventHandler(Window Window);
    public delegate void EApplication_WindowTurnedToPageEventHandler(Window Window);
    public delegate void EApplication_BeforeWindowClosedEventHandler(Window Window);
    public delegate void EApplication_WindowOpenedEventHandler(Window Window);
    public delegate void EApplication_ViewChangedEventHandler(Window Window);
    public delegate void EApplication_BeforeDocumentSaveEventHandler(Document Doc);
}
