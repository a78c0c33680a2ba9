/*
 * Runs a two-phase wizard. It first steps through the drawing libraries in the order given, then
 * through one flat list of the shapes registered with AddShapes, raising SelectShape with the
 * names to select at each step. _isDrawingState tells which phase is active. Shape state is
 * entered only from the last drawing library, so the drawing node stays on that library for the
 * whole phase. AddShapes must be called for each drawing library before the wizard leaves the last
 * one, because the flat list is rebuilt from _drawingShapes at that point.
 */
using MileNor.Core.PlayEditing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.Models
{
    public class WizardManager
    {
        private readonly LinkedList<PlayLibrary> _libraries;
        private LinkedListNode<PlayLibrary> _currentDrawingNode;
        /// <summary>
        /// Shapes registered for each drawing library name; both GetShapes and the flat shape list
        /// are built from this.
        /// </summary>
        private Dictionary<string, IEnumerable<WizardShape>> _drawingShapes = new Dictionary<string, IEnumerable<WizardShape>>();
        private LinkedList<WizardShape> _shapes;
        private LinkedListNode<WizardShape> _currentShapeNode;
        private bool _isDrawingState = false;
        private readonly bool _firstAdded;

        public WizardManager(bool firstAdded, IEnumerable<PlayLibrary> libraries)
        {
            _firstAdded = firstAdded;
            _libraries = new LinkedList<PlayLibrary>(libraries);
            _currentDrawingNode = _libraries.First;
            _isDrawingState = true;
        }

        private void SelectShapeInternal(IEnumerable<string> shapeNames)
        {
            SelectShape?.Invoke(this, shapeNames);
        }
        public event EventHandler<IEnumerable<string>> SelectShape;

        public bool IsDrawingLibrary { get => _isDrawingState; }
        public bool IsFirst { get => _currentDrawingNode == _libraries.First; }
        public bool IsLast { get => _currentDrawingNode == _libraries.Last; }
        /// <summary>
        /// True only while on the first drawing library of a wizard created with firstAdded false.
        /// </summary>
        public bool AddLockedShapes { get => !_firstAdded && IsFirst; }
        public IEnumerable<PlayLibrary> DrawingLibraries { get => _libraries.ToList(); }
        public IEnumerable<WizardShape> ShapeLibraries { get => _shapes == null ? new List<WizardShape>() : _shapes.ToList(); }
        public PlayLibrary Current { get => _currentDrawingNode.Value; }
        public string CurrentLibraryName 
        {
            get
            {
                if (_isDrawingState)
                {
                    return _currentDrawingNode.Value.Name;
                }
                else
                {
                    // In shape state this is the current shape's ShapeLibrary, not its drawing
                    // library, and it is null when there is no current shape.
                    return _currentShapeNode?.Value.ShapeLibrary;
                }
            }
        }

        public void Next()
        {
            // In shape state this test is false, because the drawing node stays on the last
            // library, so control always goes to the shape branch.
            if (_currentDrawingNode != _libraries.Last)
            {
                _currentDrawingNode = _currentDrawingNode.Next; 
                SelectShapeInternal(GetShapes(_currentDrawingNode.Value.Name));
            }
            else
            {
                bool gotoLast = false;
                if (_isDrawingState)
                {
                    // The flat list follows the dictionary's enumeration order, and within each
                    // library the order the shapes were passed to AddShapes.
                    _shapes = new LinkedList<WizardShape>(_drawingShapes.Values.SelectMany(x => x).ToList());
                    _isDrawingState = false;
                    _currentShapeNode = _shapes.First;
                }
                else if (_currentShapeNode != _shapes.Last)
                {
                    _currentShapeNode = _currentShapeNode.Next;
                }
                else
                {
                    // At the last shape Next does nothing and raises no event.
                    gotoLast = true;
                }

                if (!gotoLast && _currentShapeNode != null)
                {
                    if (!string.IsNullOrEmpty(_currentShapeNode.Value.ShapeLibrary))
                    {
                        SelectShapeInternal(new List<string> { _currentShapeNode.Value.ShapeName });
                    }
                    else
                    {
                        // Shapes with no ShapeLibrary are skipped by recursing. If every remaining
                        // shape is like that, the recursion stops at the last shape without
                        // raising SelectShape.
                        Next();
                    }
                }
            }
        }

        public void Previous()
        {
            // The only dead end is the first drawing library in drawing state; from the first
            // shape, Previous goes back to the last drawing library.
            if (!IsFirst || !_isDrawingState)
            {
                if (_isDrawingState)
                {
                    _currentDrawingNode = _currentDrawingNode.Previous; 
                    SelectShapeInternal(GetShapes(_currentDrawingNode.Value.Name));
                }
                else
                {
                    if (_currentShapeNode == _shapes.First )
                    {
                        _isDrawingState = true;
                        _currentDrawingNode = _libraries.Last;
                        SelectShapeInternal(GetShapes(_currentDrawingNode.Value.Name));
                    }
                    else
                    {
                        _currentShapeNode = _currentShapeNode.Previous;

                        if (!string.IsNullOrEmpty(_currentShapeNode.Value.ShapeLibrary))
                        {
                            SelectShapeInternal(new List<string> { _currentShapeNode.Value.ShapeName });
                        }
                        else
                        {
                            // Shapes with no ShapeLibrary are skipped the same way, and reaching
                            // the first shape like this switches back to drawing state.
                            Previous();
                        }
                    }
                }
            }
        }

        public void AddShapes(IEnumerable<string> shapeNames, string shapeLibrary, string drawingLibrary)
        {
            // The shapes are collected with ToList so later enumeration sees a fixed list. A
            // second call for the same drawing library replaces its shapes rather than adding to
            // them.
            var shapes = shapeNames.Select(x => new WizardShape(x, shapeLibrary, drawingLibrary)).ToList();
            if (!_drawingShapes.ContainsKey(drawingLibrary))
            {
                _drawingShapes.Add(drawingLibrary, shapes);
            }
            else
            {
                _drawingShapes[drawingLibrary] = shapes;
            }
        }

        public IEnumerable<string> GetShapes(string drawingLibrary)
        {
            var retVal = new List<string>();
            // An unknown drawing library gives an empty list, not null.
            if (_drawingShapes.ContainsKey(drawingLibrary))
            {
                retVal.AddRange(_drawingShapes[drawingLibrary].Select(x => x.ShapeName));
            }
            return retVal;
        }

        public void SelectionChanged(string selectedShapeName)
        {
            if (!_isDrawingState)
            {
                // Ignored in drawing state. If names repeat, the first match in the flat list
                // becomes current, and an unknown name leaves the current shape unchanged.
                var sh = _shapes.FirstOrDefault(x => x.ShapeName == selectedShapeName);
                if (sh != null)
                {
                    _currentShapeNode = _shapes.Find(sh);
                }
            }
        }

        public void GotoDrawing(string name)
        {
            // Drawing state is set even when no library has that name; in that case the current
            // library stays as it was and no event is raised.
            _isDrawingState = true;
            var drawingLib = _libraries.FirstOrDefault(x => x.Name == name);
            if (drawingLib != null)
            {
                _currentDrawingNode = _libraries.Find(drawingLib);
                SelectShapeInternal(GetShapes(_currentDrawingNode.Value.Name));
            }
        }
        public void EnableShapeState()
        {
            // The shape list must already exist, through InitializeShapes or an earlier pass. Next
            // then rebuilds it from _drawingShapes and moves to its first shape that has a
            // ShapeLibrary.
            if (_shapes != null)
            {
                _isDrawingState = true;
                _currentDrawingNode = _libraries.Last;
                Next();
            }
        }

        public void InitializeShapes()
        {
            // Builds the flat list without changing phase, which makes ShapeLibraries non-empty
            // and lets EnableShapeState work before the wizard reaches the end.
            _shapes = new LinkedList<WizardShape>(_drawingShapes.Values.SelectMany(x => x).ToList());
        }
    }

    public class WizardShape
    {
        public WizardShape(string shapeName, string shapeLibrary, string drawingLibrary)
        {
            ShapeName = shapeName;
            ShapeLibrary = shapeLibrary;
            DrawingLibrary = drawingLibrary;
        }

        public string ShapeName { get; private set; }
        public string ShapeLibrary { get; private set; }
        public string DrawingLibrary { get; private set; }
    }
}
