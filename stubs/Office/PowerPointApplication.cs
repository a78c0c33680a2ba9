// Stands in for PowerPoint's application (Microsoft.Office.Interop.PowerPoint.Application and its
// presentations, document windows, views, panes and selection), kept in memory. The application
// raises its events (presentation opened, created, saved, closed; window activated; selection and
// slide selection changed) when its state changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// PowerPoint itself. `new Application()` gives an empty application; Presentations.Add opens a
    /// new presentation in a window.
    /// </summary>
    public class Application : _Application
    {
        private static int _nextHwnd = 0x1000;
        private readonly List<DocumentWindow> _windows = new List<DocumentWindow>();
        private DocumentWindow _activeWindow;

        /// <summary>
        /// Each new Application is its own empty instance with its own presentations and windows,
        /// while the interop class attaches to PowerPoint itself; HWND is a counter starting at
        /// 0x1000 that every application and window draws from, not a real window handle.
        /// </summary>
        public Application()
        {
            Presentations = new Presentations(this);
            Windows = new DocumentWindowsClass(_windows);
            HWND = _nextHwnd++;
        }

        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event EApplication_WindowActivateEventHandler WindowActivate;
        public event EApplication_PresentationOpenEventHandler PresentationOpen;
        public event EApplication_PresentationCloseEventHandler PresentationClose;
        public event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        public event EApplication_NewPresentationEventHandler NewPresentation;
        public event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;

        public Presentations Presentations { get; }

        public Presentation ActivePresentation
        {
            get
            {
                if (_activeWindow != null) return _activeWindow.Presentation;
                if (Presentations.Count == 0) throw new COMException("No presentation is open.");
                return Presentations[Presentations.Count];
            }
        }

        public DocumentWindow ActiveWindow => _activeWindow ?? throw new COMException("No window is open.");

        public DocumentWindows Windows { get; }

        public CommandBars CommandBars { get; } = new CommandBars();

        public string Name => "Microsoft PowerPoint";

        /// <summary>
        /// This is a fixed value, whatever Office is installed.
        /// </summary>
        public string Version => "16.0";

        public int HWND { get; set; } // the host example sets its window's handle

        /// <summary>
        /// The value is only stored: setting it shows or hides nothing.
        /// </summary>
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public ProtectedViewWindows ProtectedViewWindows { get; } = new ProtectedViewWindows();

        /// <summary>
        /// Undo entries started (the stand-in keeps no undo history).
        /// </summary>
        internal int UndoEntries { get; private set; }

        public void StartNewUndoEntry() => UndoEntries++;

        public void Activate()
        {
            if (_activeWindow != null) WindowActivate?.Invoke(_activeWindow.Presentation, _activeWindow);
        }

        /// <summary>
        /// Each presentation is closed without prompting and the application stays usable, while
        /// the interop Quit ends PowerPoint itself.
        /// </summary>
        public void Quit()
        {
            foreach (var presentation in Presentations.Cast<Presentation>().ToList()) presentation.Close();
        }

        internal DocumentWindow OpenWindow(Presentation presentation)
        {
            var window = new DocumentWindow(presentation, _nextHwnd++);
            _windows.Add(window);
            ActivateWindow(window);
            return window;
        }

        internal void CloseWindow(DocumentWindow window)
        {
            _windows.Remove(window);
            if (_activeWindow == window)
            {
                _activeWindow = null;
                if (_windows.Count > 0) ActivateWindow(_windows[_windows.Count - 1]);
            }
        }

        internal void ActivateWindow(DocumentWindow window)
        {
            if (_activeWindow == window) return;
            _activeWindow = window;
            WindowActivate?.Invoke(window.Presentation, window);
        }

        internal void OnPresentationOpen(Presentation presentation) => PresentationOpen?.Invoke(presentation);
        internal void OnNewPresentation(Presentation presentation) => NewPresentation?.Invoke(presentation);
        internal void OnPresentationClose(Presentation presentation) => PresentationClose?.Invoke(presentation);

        /// <summary>
        /// Raises PresentationBeforeSave; true when a handler cancelled the save.
        /// </summary>
        internal bool OnPresentationBeforeSave(Presentation presentation)
        {
            bool cancel = false;
            PresentationBeforeSave?.Invoke(presentation, ref cancel);
            return cancel;
        }
        internal void OnSelectionChange(Selection selection) => WindowSelectionChange?.Invoke(selection);
        internal void OnSlideSelectionChanged(SlideRange slides) => SlideSelectionChanged?.Invoke(slides);

        /// <summary>
        /// The shapes last copied or cut, as copies, for Paste.
        /// </summary>
        internal static List<Shape> Clipboard { get; set; } = new List<Shape>();


    }

    /// <summary>
    /// Files opened in Protected View: the stand-in opens none that way.
    /// </summary>
    public class ProtectedViewWindows : Collection
    {
        public int Count => 0;

        public IEnumerator GetEnumerator() => new List<object>().GetEnumerator();
    }

    public class Presentations : Collection
    {
        private readonly List<Presentation> _items = new List<Presentation>();

        internal Presentations(Application application) => Application = application;

        public Application Application { get; }

        public int Count => _items.Count;

        public Presentation this[object Index]
        {
            get
            {
                if (Index is string name)
                    return _items.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(p.FullName, name, StringComparison.OrdinalIgnoreCase))
                        ?? throw new COMException($"Item '{name}' not found in the Presentations collection.");
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > _items.Count) throw new COMException($"Presentations index {i} out of range.");
                return _items[i - 1];
            }
        }

        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            var presentation = new Presentation(Application, null);
            _items.Add(presentation);
            Application.OnNewPresentation(presentation);
            if (WithWindow != MsoTriState.msoFalse) Application.OpenWindow(presentation);
            return presentation;
        }

        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            if (!File.Exists(FileName)) throw new COMException($"PowerPoint could not open the file {FileName}.");
            var presentation = new Presentation(Application, Untitled == MsoTriState.msoTrue ? null : Path.GetFullPath(FileName));
            PowerPointFile.Read(presentation, FileName);
            presentation.ReadOnly = ReadOnly == MsoTriState.msoTrue ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            presentation.Saved = MsoTriState.msoTrue;
            _items.Add(presentation);
            if (WithWindow != MsoTriState.msoFalse) Application.OpenWindow(presentation);
            Application.OnPresentationOpen(presentation);
            return presentation;
        }

        internal void Remove(Presentation presentation) => _items.Remove(presentation);

        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    public class Presentation
    {
        private static int _untitled = 1;
        private string _fullName;
        internal int NextShapeId = 2;
        internal int NextSlideId = 256;

        internal Presentation(Application application, string fullName)
        {
            Application = application;
            _fullName = fullName;
            if (fullName == null) UntitledName = "Presentation" + _untitled++;
            Slides = new SlidesClass(this);
            SlideMaster = new Master(this);
        }

        internal string UntitledName { get; }

        public Application Application { get; }

        public dynamic Parent => Application;

        public Slides Slides { get; }

        public PageSetup PageSetup { get; } = new PageSetup();

        public Master SlideMaster { get; }

        public Tags Tags { get; } = new Tags();

        public SlideShowSettings SlideShowSettings => new SlideShowSettingsClass(this);

        public DocumentWindows Windows => new DocumentWindowsClass(Application.Windows.Cast<DocumentWindow>().Where(w => w.Presentation == this).ToList());

        public string FullName => _fullName ?? UntitledName;

        public string Name => _fullName == null ? UntitledName : System.IO.Path.GetFileName(_fullName);

        public string Path => _fullName == null ? "" : System.IO.Path.GetDirectoryName(_fullName);

        public MsoTriState Saved { get; set; } = MsoTriState.msoTrue;

        public MsoTriState ReadOnly { get; internal set; } = MsoTriState.msoFalse;

        public bool Final { get; set; }

        public bool ReadOnlyRecommended { get; set; }

        internal bool Closed { get; private set; }

        internal void Changed() => Saved = MsoTriState.msoFalse;

        public void Save()
        {
            if (_fullName == null) throw new COMException("The presentation has no file name yet: use SaveAs.");
            SaveAs(_fullName);
        }

        /// <summary>
        /// EmbedTrueTypeFonts is ignored, and FileFormat matters only for PDF and PNG, which give
        /// images; any other format writes the package or the plain XML by the file's extension, so
        /// ppSaveAsOpenXMLPresentation with a .ppt name writes plain XML, while PowerPoint writes
        /// the format asked for.
        /// </summary>
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            if (ReadOnly == MsoTriState.msoTrue && string.Equals(System.IO.Path.GetFullPath(FileName), _fullName, StringComparison.OrdinalIgnoreCase))
                throw new COMException("The presentation is read-only.");
            if (Application.OnPresentationBeforeSave(this)) return;
            Write(FileName, FileFormat);
            _fullName = System.IO.Path.GetFullPath(FileName);
            ReadOnly = MsoTriState.msoFalse;
            Saved = MsoTriState.msoTrue;
        }

        /// <summary>
        /// EmbedTrueTypeFonts is ignored here too.
        /// </summary>
        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
            => Write(FileName, FileFormat);

        private void Write(string fileName, PpSaveAsFileType format)
        {
            if (format == PpSaveAsFileType.ppSaveAsPDF || format == PpSaveAsFileType.ppSaveAsPNG)
                StandInImage.WriteSlides(this, fileName);
            else
                PowerPointFile.Write(this, fileName);
        }

        public void Close()
        {
            if (Closed) return;
            Application.OnPresentationClose(this);
            foreach (DocumentWindow window in Windows) Application.CloseWindow(window);
            Application.Presentations.Remove(this);
            Closed = true;
        }

    }

    public class PageSetup
    {
        public float SlideWidth { get; set; } = 960f;
        public float SlideHeight { get; set; } = 540f;
        public PpSlideSizeType SlideSize { get; set; } = PpSlideSizeType.ppSlideSizeOnScreen16x9;
        public MsoOrientation SlideOrientation { get; set; } = MsoOrientation.msoOrientationHorizontal;
    }

    /// <summary>
    /// A presentation's or slide's tags: names are kept upper-case, as PowerPoint does.
    /// </summary>
    public class Tags
    {
        private readonly List<KeyValuePair<string, string>> _items = new List<KeyValuePair<string, string>>();

        public int Count => _items.Count;

        public string this[string Name] => _items.FirstOrDefault(t => t.Key == Name.ToUpperInvariant()).Value ?? "";

        public void Add(string Name, string Value)
        {
            Delete(Name);
            _items.Add(new KeyValuePair<string, string>(Name.ToUpperInvariant(), Value ?? ""));
        }

        public void Delete(string Name) => _items.RemoveAll(t => t.Key == Name.ToUpperInvariant());

        public string Name(int Index) => _items[Index - 1].Key;

        public string Value(int Index) => _items[Index - 1].Value;

        internal void CopyTo(Tags other)
        {
            foreach (var t in _items) other.Add(t.Key, t.Value);
        }
    }

    internal class SlideShowSettingsClass : SlideShowSettings
    {
        private readonly Presentation _presentation;

        public SlideShowSettingsClass(Presentation presentation) => _presentation = presentation;

        /// <summary>
        /// No show starts here: the returned window only records the presentation, and nothing else
        /// changes.
        /// </summary>
        public SlideShowWindow Run() => new SlideShowWindowClass(_presentation);
    }

    internal class SlideShowWindowClass : SlideShowWindow
    {
        public SlideShowWindowClass(Presentation presentation) => Presentation = presentation;

        public Presentation Presentation { get; }

        /// <summary>
        /// The body is empty here, while PowerPoint brings the slide show window to the front.
        /// </summary>
        public void Activate() { }
    }

    public class DocumentWindowsClass : DocumentWindows
    {
        private readonly List<DocumentWindow> _items;

        internal DocumentWindowsClass(List<DocumentWindow> items) => _items = items;

        public int Count => _items.Count;

        public DocumentWindow this[int Index] => _items[Index - 1];

        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    public class DocumentWindow
    {
        internal DocumentWindow(Presentation presentation, int hwnd)
        {
            Presentation = presentation;
            HWND = hwnd;
            View = new View(this);
            Selection = new Selection(this);
            Panes = new Panes(this);
        }

        public Presentation Presentation { get; }

        public Application Application => Presentation.Application;

        public View View { get; }

        public PpViewType ViewType { get; set; } = PpViewType.ppViewNormal;

        public Selection Selection { get; }

        public Panes Panes { get; }

        public Pane ActivePane => Panes.Active;

        public int HWND { get; }

        public string Caption => Presentation.Name;

        public void Activate() => Application.ActivateWindow(this);

        /// <summary>
        /// This only removes the window: a presentation whose last window closes stays open here,
        /// while PowerPoint closes it.
        /// </summary>
        public void Close() => Application.CloseWindow(this);
    }

    public class Panes : Collection
    {
        private readonly List<Pane> _items;

        /// <summary>
        /// The panes of the normal view: thumbnails (1), the slide (2) and the notes (3).
        /// </summary>
        internal Panes(DocumentWindow window)
        {
            _items = new List<Pane> { new Pane(window, PpViewType.ppViewOutline, this), new Pane(window, PpViewType.ppViewSlide, this), new Pane(window, PpViewType.ppViewNotesPage, this) };
            Active = _items[1];
        }

        internal Pane Active { get; set; }

        public int Count => _items.Count;

        public Pane this[int Index] => _items[Index - 1];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class Pane
    {
        private readonly DocumentWindow _window;

        private readonly Panes _panes;

        internal Pane(DocumentWindow window, PpViewType viewType, Panes panes)
        {
            _window = window;
            ViewType = viewType;
            _panes = panes;
        }

        public PpViewType ViewType { get; }

        public void Activate()
        {
            _panes.Active = this;
            _window.Activate();
        }
    }

    /// <summary>
    /// The window's view: the slide it shows, and pasting onto that slide.
    /// </summary>
    public class View
    {
        private readonly DocumentWindow _window;
        private Slide _slide;

        internal View(DocumentWindow window) => _window = window;

        public PpViewType Type => _window.ViewType;

        /// <summary>
        /// The value is only stored, and nothing is scaled.
        /// </summary>
        public int Zoom { get; set; } = 100;

        public dynamic Slide
        {
            get
            {
                var slides = _window.Presentation.Slides;
                if (_slide == null || _slide.Deleted) _slide = slides.Count > 0 ? slides[1] : null;
                return _slide;
            }
            set => GotoSlide(((Slide)value).SlideIndex);
        }

        public void GotoSlide(int Index)
        {
            var slide = _window.Presentation.Slides[Index];
            if (slide == _slide) return;
            _slide = slide;
            _window.Selection.Set(PpSelectionType.ppSelectionSlides, new List<Shape>());
            _window.Application.OnSlideSelectionChanged(new SlideRange(new List<Slide> { slide }));
        }

        public void Paste() => ((Slide)Slide).Shapes.Paste().Select();

        public void PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteDefault) => ((Slide)Slide).Shapes.PasteSpecial(DataType).Select();
    }

    /// <summary>
    /// What is selected in a window: shapes (ShapeRange), possibly inside a group (ChildShapeRange),
    /// or the current slide.
    /// </summary>
    public class Selection
    {
        private readonly DocumentWindow _window;
        private List<Shape> _shapes = new List<Shape>();

        internal Selection(DocumentWindow window) => _window = window;

        public PpSelectionType Type { get; private set; } = PpSelectionType.ppSelectionNone;

        public ShapeRange ShapeRange
        {
            get
            {
                if (Type != PpSelectionType.ppSelectionShapes && Type != PpSelectionType.ppSelectionText) throw new COMException("Nothing appropriate is currently selected.");
                return new ShapeRange(_shapes.Select(s => s.TopLevel).Distinct().ToList());
            }
        }

        public bool HasChildShapeRange => _shapes.Any(s => s.ParentGroupShape != null);

        public ShapeRange ChildShapeRange => new ShapeRange(_shapes.Where(s => s.ParentGroupShape != null).ToList());

        public SlideRange SlideRange => new SlideRange(_window.View.Slide is Slide slide ? new List<Slide> { slide } : new List<Slide>());

        /// <summary>
        /// This gives the whole text of the first selected shape, whatever the selection type,
        /// while PowerPoint gives only the text that is selected.
        /// </summary>
        public TextRange TextRange => _shapes.Count > 0 ? _shapes[0].TextFrame.TextRange : throw new COMException("No text is selected.");

        internal void Set(PpSelectionType type, List<Shape> shapes)
        {
            Type = shapes.Count > 0 ? type : (_window.View.Slide != null && type != PpSelectionType.ppSelectionNone ? PpSelectionType.ppSelectionSlides : PpSelectionType.ppSelectionNone);
            _shapes = shapes;
            _window.Application.OnSelectionChange(this);
        }

        internal void Select(IEnumerable<Shape> shapes, bool replace)
        {
            var list = shapes.ToList();
            if (list.Count > 0 && list[0].Slide != null && _window.View.Slide != list[0].Slide) _window.View.GotoSlide(list[0].Slide.SlideIndex);
            Set(PpSelectionType.ppSelectionShapes, replace ? list : _shapes.Concat(list).Distinct().ToList());
        }

        internal void Forget(Shape shape)
        {
            if (_shapes.Remove(shape) && _shapes.Count == 0) Type = PpSelectionType.ppSelectionSlides;
        }
    }
}
