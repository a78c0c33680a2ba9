/*
 * Routes the host add-in's UI calls to two task panes and to other controllers found in
 * ServiceRegistry. Each interface member is an explicit implementation that forwards either to the
 * protected abstract members each host subclass supplies, or to an IPlayDataController or
 * ITemplateEditorController when one is registered, and does nothing when none is. Opening,
 * toggling or showing the Play Data pane depends on the Accel extension being licensed. Disposing
 * raises ShuttingDown once.
 */
using MileNor.PlayEditor.Interfaces;
using MileNor.Playbook.Core.Interfaces;
using System;
using System.Linq;
using MileNor.Core;

namespace MileNor.PlayEditor.Controllers
{
    /// <summary>
    /// Callers reach the pane operations only through IPlayEditorUIController, because its members
    /// are explicit and the per-host work is protected and abstract.
    /// </summary>
    public abstract class PlayEditorUIController : IPlayEditorUIController, IDisposable
    {
        #region Public Events
        /// <summary>
        /// Raised only from Dispose(true), with this controller as sender and EventArgs.Empty; a
        /// finalizer-style Dispose(false) never raises it.
        /// </summary>
        public event EventHandler? ShuttingDown;
        #endregion

        #region IPlayEditorUIController
        bool IPlayEditorUIController.PlayEditorVisible => IsPlayEditorTaskPaneVisible;
        bool IPlayEditorUIController.PlayDataVisible => IsPlayDataTaskPaneVisible;

        void IPlayEditorUIController.TogglePlayEditorPane()
        {
            TogglePlayEditorPane();
        }

        void IPlayEditorUIController.HidePlayEditorPane()
        {
            HidePlayEditorPane();
        }

        void IPlayEditorUIController.HidePlayDataPane()
        {
            HidePlayDataPane();
        }

        void IPlayEditorUIController.ShowPlayDataPane()
        {
            // Without the extension this returns silently, unlike TogglePlayDataPane, which shows
            // a warning.
            if (ServiceRegistry.LicensingService.HasAccelExtension) 
                ShowPlayDataPane();
        }

        void IPlayEditorUIController.TogglePlayDataPane()
        {
            if (ServiceRegistry.LicensingService.HasAccelExtension)
            {
                TogglePlayDataPane();
            }
            else
            {
                // The pane is left untouched; the user only sees this warning.
                ServiceRegistry.MessageService.HandleWarning(
                    "The Play Data pane is not available. Please ensure you have the Accel extension installed and activated.");
            }
        }

        void IPlayEditorUIController.SelectedSlideChanged()
        {
            // propagate the slide change event to the Play Data controller
            if (ServiceRegistry.TryGet<IPlayDataController>(out var playDataController))
            {
                playDataController.RaiseSelectedSlideChanged();
            }
        }

        void IPlayEditorUIController.SelectionChanged()
        {
            // propagate the selection change event to the Play Data controller
            if (ServiceRegistry.TryGet<IPlayDataController>(out var playDataController))
            {
                playDataController.RaiseSelectionChanged();
            }

            // Play Data is notified first, then the template editor; either step is skipped on its
            // own when that controller is not registered.
            if (ServiceRegistry.TryGet<ITemplateEditorController>(out var templateController))
            {
                templateController.RaiseSelectionChanged();
            }
        }

        void IPlayEditorUIController.FileOpened(object hostObj)
        {
            if (ServiceRegistry.TryGet<IPlayDataController>(out var playDataController))
            {
                // File lifecycle calls pass the host object through unchanged and are dropped when
                // no Play Data controller is registered.
                playDataController.FileOpened(hostObj);
            }
        }

        void IPlayEditorUIController.BeforeSave(object hostObj)
        {
            if (ServiceRegistry.TryGet<IPlayDataController>(out var playDataController))
            {
                playDataController.BeforeSave(hostObj);
            }
        }

        void IPlayEditorUIController.WindowOpened(object hostObj)
        {
            // Load setting to determine whether Play Editor should open automatically when a new file is loaded
            var settings = ServiceRegistry.Get<IPlayEditorSettings>();
            // When the setting is off, nothing happens; an open pane is never closed here.
            if (settings.AlwaysOpenPlayEditor)
            {
                // This goes through ShowPlayEditorPane, so a pane that is already visible stays
                // open instead of being toggled shut.
                this.ShowPlayEditorPane();
            }
        }

        void IPlayEditorUIController.FileClosed(object hostObj)
        {
            if (ServiceRegistry.TryGet<IPlayDataController>(out var playDataController))
            {
                playDataController.FileClosed(hostObj);
            }
        }

        /// <summary>
        /// Show is built on toggle: toggling a hidden pane shows it, and the visibility check keeps
        /// a visible pane from being hidden.
        /// </summary>
        private void ShowPlayEditorPane()
        {
            if (!IsPlayEditorTaskPaneVisible)
            {
                TogglePlayEditorPane();
            }
        }

        void IPlayEditorUIController.ReloadLibraries()
        {
            // A hidden pane is not refreshed.
            if (IsPlayEditorTaskPaneVisible)
                ReloadPlayEditorLibraries();
        }

        /// <summary>
        /// Returns true only when the key was consumed; keystrokeFlags is not used. A key outside
        /// VirtualKeys.KeysToHandle, or any key while the pane is hidden, returns false without
        /// reaching HandleKeyDown.
        /// </summary>
        bool IPlayEditorUIController.OnKeyDown(int virtualKey, int keystrokeFlags)
        {
            // Only handle keys when the taskpane is visible
            if (IsPlayEditorTaskPaneVisible && VirtualKeys.KeysToHandle.Contains(virtualKey))
            {
                return HandleKeyDown(virtualKey);
            }

            // Not handled
            return false;
        }


        #endregion

        #region Abstract Members
        /// <summary>
        /// Each host subclass implements these against its own task pane objects; the members above
        /// rely on them for all visibility state.
        /// </summary>
        protected abstract bool IsPlayEditorTaskPaneVisible { get; }
        protected abstract bool IsPlayDataTaskPaneVisible { get; }

        protected abstract void TogglePlayEditorPane();
        protected abstract void HidePlayEditorPane();
        protected abstract void ReloadPlayEditorLibraries();
        protected abstract void TogglePlayDataPane();
        protected abstract void HidePlayDataPane();
        protected abstract void ShowPlayDataPane();

        /// <summary>
        /// Handle a keydown for the PlayEditor TaskPane; implement per-host taskpane forwarding.
        /// </summary>
        protected abstract bool HandleKeyDown(int keyDown);
        #endregion


        #region IDisposable
        // Backing flag for cleanup
        private bool _disposed = false;

        /// <summary>
        /// Performs cleanup and raises ShuttingDown when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes Dispose idempotent: a second call does nothing, so ShuttingDown fires
            // at most once.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Raise ShuttingDown to notify other components
                    ShuttingDown?.Invoke(this, EventArgs.Empty);
                }

                // Set even when disposing is false, so a later Dispose(true) will not raise the
                // event.
                _disposed = true;
            }
        }

        /// <summary>
        /// Implements IDisposable. Calls Dispose(true) and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Cleanup has already run, so the runtime is told not to finalize this object.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
