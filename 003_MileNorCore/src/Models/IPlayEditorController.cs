/*
 * Declares the play editor's contract: shape and drawing libraries that are loaded, reloaded and
 * closed as sets or one at a time, items added with styling, and a wizard that moves next, back or
 * to a named drawing library. Shape and drawing libraries come in as PlayLibrary settings and are
 * exposed as IPlayEditorLibrary instances, while wizard libraries stay as PlayLibrary. Three
 * events report that shapes or drawings have loaded or that the wizard library changed.
 */
using MileNor.Core.PlayEditing;
using System;
using System.Collections.Generic;

namespace MileNor.Core.Models
{
    public interface IPlayEditorController
    {
        IEnumerable<IPlayEditorLibrary> ShapeLibraries { get; }
        IEnumerable<IPlayEditorLibrary> DrawingLibraries { get; }
        IEnumerable<PlayLibrary> WizardLibraries { get; }

        /// <summary>
        /// These events use plain EventHandler and carry no payload, so subscribers must read the
        /// properties for the new state.
        /// </summary>
        event EventHandler ShapesLoaded;
        event EventHandler DrawingsLoaded;
        event EventHandler WizardLibraryChanged;

        void SelectionChanged(object hostObj);

        void LoadShapeLibraries(IEnumerable<PlayLibrary> libraries);

        void LoadDrawingLibraries(IEnumerable<PlayLibrary> libraries);

        void ReLoadShapeLibraries(IEnumerable<PlayLibrary> libraries);

        void ReLoadDrawingLibraries(IEnumerable<PlayLibrary> libraries);

        void CloseShapeLibraries();

        void CloseDrawingLibraries();

        /// <summary>
        /// Reloading a single library pairs an IPlayEditorLibrary instance with a PlayLibrary
        /// settings object.
        /// </summary>
        void ReLoadShapeLibrary(IPlayEditorLibrary library, PlayLibrary settings);

        void ReLoadDrawingLibrary(IPlayEditorLibrary library, PlayLibrary settings);

        void AddShape(IPlayEditorItem item, ItemStyling styling);

        void AddDrawing(IPlayEditorItem item, ItemStyling styling, string backgroundFile);

        void EditLibrary(string library, IPlayEditorItem selectedItem);

        string WizardId { get; }

        IPlayEditorLibrary CurrentWizardLibrary { get; }

        /// <summary>
        /// StartWizard's background file defaults to null, so callers may leave it out; OpenWizard
        /// takes no background file at all.
        /// </summary>
        void StartWizard(PlayWizard config, ItemStyling styling, string backgroundFile = null);
        void OpenWizard(PlayWizard config, ItemStyling itemStyling);
        void CloseWizard();

        void NextWizardLibrary();

        void PreviousWizardLibrary();

        void GotoWizardDrawingLibrary(string name);

        void EnableWizardStateShape();

        bool HasWizardShapes { get; }

        void AddWizardItem(IPlayEditorItem item, ItemStyling styling);

        bool PageIsEmpty();

        void ClearWizardSelection();

        /// <summary>
        /// Loading is the only property here with a setter.
        /// </summary>
        bool Loading { get; set; }
        bool CanRunEditWizard { get; }
    }
}
