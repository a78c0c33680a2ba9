// Stands in for PowerPoint's object library (Microsoft.Office.Interop.PowerPoint): its enums, the
// Collection base interface, the event delegates, and the members that the parts call on the
// embedded interfaces (004's Shapes and Slides, 009's ColorFormat, Font, FillFormat, LineFormat and
// DocumentWindows), added to them as partial declarations.
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Only a subset of PowerPoint's save formats is declared; PowerPoint has many more, such as
    /// ppSaveAsJPG and ppSaveAsRTF.
    /// </summary>
    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1, ppSaveAsTemplate = 5, ppSaveAsDefault = 11, ppSaveAsPNG = 18,
        ppSaveAsOpenXMLPresentation = 24, ppSaveAsOpenXMLTemplate = 26, ppSaveAsPDF = 32
    }

    /// <summary>
    /// Only a few of PowerPoint's slide layouts are declared, so naming any other layout member
    /// does not compile against this stub.
    /// </summary>
    public enum PpSlideLayout { ppLayoutMixed = -2, ppLayoutTitle = 1, ppLayoutText = 2, ppLayoutTitleOnly = 11, ppLayoutBlank = 12, ppLayoutCustom = 32 }

    public enum PpViewType { ppViewSlide = 1, ppViewSlideMaster = 2, ppViewNotesPage = 3, ppViewOutline = 6, ppViewSlideSorter = 7, ppViewNormal = 9 }

    public enum PpPasteDataType
    {
        ppPasteDefault = 0, ppPasteBitmap = 1, ppPasteEnhancedMetafile = 2, ppPasteMetafilePicture = 3, ppPasteGIF = 4,
        ppPasteJPG = 5, ppPastePNG = 6, ppPasteText = 7, ppPasteHTML = 8, ppPasteRTF = 9, ppPasteOLEObject = 10, ppPasteShape = 11
    }

    public enum PpShapeFormat { ppShapeFormatGIF = 0, ppShapeFormatJPG = 1, ppShapeFormatPNG = 2, ppShapeFormatBMP = 3, ppShapeFormatWMF = 4, ppShapeFormatEMF = 5 }

    public enum PpSelectionType { ppSelectionNone = 0, ppSelectionSlides = 1, ppSelectionShapes = 2, ppSelectionText = 3 }

    public enum PpExportMode { ppRelativeToSlide = 1, ppClipRelativeToSlide = 2, ppScaleToFit = 3, ppScaleXY = 4 }

    public enum PpSlideSizeType { ppSlideSizeOnScreen = 1, ppSlideSizeCustom = 7, ppSlideSizeOnScreen16x9 = 15 }

    /// <summary>
    /// Only five of PowerPoint's placeholder types are declared; object, chart, picture and
    /// PowerPoint's other placeholder kinds have no member here.
    /// </summary>
    public enum PpPlaceholderType { ppPlaceholderMixed = -2, ppPlaceholderTitle = 1, ppPlaceholderBody = 2, ppPlaceholderCenterTitle = 3, ppPlaceholderSubtitle = 4 }

    public enum PpMouseActivation { ppMouseClick = 1, ppMouseOver = 2 }

    public enum PpAutoSize { ppAutoSizeMixed = -2, ppAutoSizeNone = 0, ppAutoSizeShapeToFitText = 1 }

    public enum PpActionType { ppActionMixed = -2, ppActionNone = 0, ppActionHyperlink = 7 }

    /// <summary>
    /// Base of PowerPoint's collections: enumerable, with a count.
    /// </summary>
    public interface Collection : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Shapes
    {
        Shape this[object Index] { get; }
        Application Application { get; }
        dynamic Parent { get; }
        Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height);
        Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height);
        Shape AddLine(float BeginX, float BeginY, float EndX, float EndY);
        Shape AddPolyline(object SafeArrayOfPoints);
        Shape AddCurve(object SafeArrayOfPoints);
        ShapeRange Paste();
        Shape AddMediaObject2(string FileName, MsoTriState LinkToFile = MsoTriState.msoFalse, MsoTriState SaveWithDocument = MsoTriState.msoTrue, float Left = 0, float Top = 0, float Width = -1, float Height = -1);
        ShapeRange PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteDefault, MsoTriState DisplayAsIcon = MsoTriState.msoFalse, string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse);
        Placeholders Placeholders { get; }
    }

    public partial interface _Application
    {
        DocumentWindow ActiveWindow { get; }
        DocumentWindows Windows { get; }
        ProtectedViewWindows ProtectedViewWindows { get; }
        int HWND { get; }
        string Version { get; }
        void Quit();
        void Activate();
        void StartNewUndoEntry();
    }

    /// <summary>
    /// Its Item: the indexer's own DefaultMember("Item") takes the place of the embedded file's attribute.
    /// </summary>
    public partial interface DocumentWindows
    {
        DocumentWindow this[int Index] { get; }
    }

    public partial interface Slides
    {
        Slide Add(int Index, PpSlideLayout Layout);
        SlideRange Range(object Index = null);
        Slide FindBySlideID(int SlideID);
        SlideRange Paste(int Index = -1);
    }

    public partial interface Font
    {
        float Size { get; set; }
        string Name { get; set; }
        MsoTriState Bold { get; set; }
        MsoTriState Italic { get; set; }
        MsoTriState Underline { get; set; }
    }

    public partial interface FillFormat
    {
        ColorFormat ForeColor { get; }
        ColorFormat BackColor { get; }
        MsoTriState Visible { get; set; }
        void Solid();
        void Background();
        void Patterned(MsoPatternType Pattern);
        MsoPatternType Pattern { get; }
    }

    public partial interface LineFormat
    {
        ColorFormat ForeColor { get; }
        ColorFormat BackColor { get; }
        float Weight { get; set; }
        MsoLineDashStyle DashStyle { get; set; }
        MsoArrowheadStyle BeginArrowheadStyle { get; set; }
        MsoArrowheadStyle EndArrowheadStyle { get; set; }
        MsoArrowheadLength EndArrowheadLength { get; set; }
        MsoArrowheadWidth EndArrowheadWidth { get; set; }
        float Transparency { get; set; }
    }

    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_PresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);
    public delegate void EApplication_NewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationBeforeSaveEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_SlideSelectionChangedEventHandler(SlideRange SldRange);
}
