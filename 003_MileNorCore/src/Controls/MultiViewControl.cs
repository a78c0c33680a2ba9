/*
 * Hosts a set of named pages in one fill-docked panel and shows one at a time, building each page
 * only the first time it is activated. SetViews registers a factory per name plus optional next
 * and previous links, then activates index 0. Every later switch ends in SetActiveViewByIndex,
 * whether it comes by name, by index, by sliding, or from the wizard, configuration, activation
 * and default entry points. A view's index is its position when enumerating the _views keys, so
 * name and index lookups share that order. _isWizardStarted decides whether SetOkView follows
 * next-page links or returns to the default view.
 */
using MileNor.Core.Properties;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Core.Controls
{
    public class MultiViewControl : XtraUserControl
    {
        private readonly PanelControl _contentPanel;
        /// <summary>
        /// Maps each name to a deferred page. On the first read of Value, the Lazy runs the factory
        /// once, docks the page and announces it through ControlCreated.
        /// </summary>
        private readonly Dictionary<string, Lazy<MultiViewPage>> _views;
        /// <summary>
        /// Filled by SetViews from each definition's NextPage and read by SetOkView only while
        /// _isWizardStarted is true.
        /// </summary>
        private Dictionary<string, string> _viewsNext;
        /// <summary>
        /// Filled from each definition's PreviouPage and read by SetCancelView whatever the wizard
        /// flag.
        /// </summary>
        private Dictionary<string, string> _viewsPrevious;
        /// <summary>
        /// Set by StartWizard, StartConfiguration and StartActivation, and cleared by SetDefault.
        /// </summary>
        private bool _isWizardStarted = false;
        /// <summary>
        /// These names are stored by SetViews without checking. They are checked against _views
        /// only when the matching Start method or SetDefault runs.
        /// </summary>
        private string _wizardViewName;
        private string _defaultViewName;
        private string _configureViewName;
        /// <summary>
        /// -1 means no view has been activated yet. SetViews resets it to -1 and then auto-activates
        /// the first view.
        /// </summary>
        private int _currentIndex = -1;

        // ✅ ONLY emit when a de-novo MultiViewPage is actually created (first SetActiveView that instantiates it)
        public event EventHandler<ControlCreatedEventArgs> ControlCreated;

        /// <summary>
        /// _contentPanel is the only direct child. Pages are placed inside it, never directly on
        /// this control.
        /// </summary>
        public MultiViewControl()
        {
            _views = new Dictionary<string, Lazy<MultiViewPage>>();
            _contentPanel = new PanelControl
            {
                Dock = DockStyle.Fill,
                BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder
            };
            Controls.Add(_contentPanel);
        }

        /// <summary>
        /// Replaces all views: it clears the dictionaries and the index, validates each definition,
        /// and registers a Lazy per name without calling any factory. An empty or duplicate name
        /// throws part-way through the loop. After the loop, index 0 is activated, which runs that
        /// view's factory and calls ViewActivated. An empty list leaves _currentIndex at -1.
        /// </summary>
        public void SetViews(
            IEnumerable<ViewDefinition> views,
            string wizardViewName = null,
            string defaultViewName = null,
            string configureViewName = null,
            int activeViewIdx = 0)
        {
            if (views == null) throw new ArgumentNullException(nameof(views));

            _views.Clear();
            _currentIndex = -1;
            _viewsNext = new Dictionary<string, string>();
            _viewsPrevious = new Dictionary<string, string>();

            _wizardViewName = wizardViewName;
            _defaultViewName = defaultViewName;
            _configureViewName = configureViewName;

            var keys = new List<string>();

            foreach (var view in views)
            {
                if (string.IsNullOrEmpty(view.Name))
                    throw new ArgumentException("View name cannot be null or empty.", nameof(views));

                if (_views.ContainsKey(view.Name))
                    throw new ArgumentException($"Duplicate view name '{view.Name}' detected.", nameof(views));

                keys.Add(view.Name);

                // ✅ Instantiate on demand, and emit ONLY at creation time (inside Lazy factory)
                _views[view.Name] = new Lazy<MultiViewPage>(() =>
                {
                    var control = view.Factory();
                    control.Dock = DockStyle.Fill;

                    // ✅ Now it's a real de-novo create: let host inject services/handlers once
                    ControlCreated?.Invoke(this, new ControlCreatedEventArgs(view.Name, control));

                    return control;
                });

                // Null or empty links are not stored. With no stored link, SetOkView and
                // SetCancelView find no entry and stay on the current view.
                if (!string.IsNullOrEmpty(view.NextPage))
                    _viewsNext[view.Name] = view.NextPage;

                if (!string.IsNullOrEmpty(view.PreviouPage))
                    _viewsPrevious[view.Name] = view.PreviouPage;
            }

            // Only auto-pick first view if nothing chosen yet
            if (_currentIndex == -1 && keys.Count > 0)
            {
                // This goes straight to SetActiveViewByIndex, so a failing first factory throws to
                // the SetViews caller. It is not handed to the message service as it would be
                // through SetActiveView.
                SetActiveViewByIndex(0);
            }
        }

        /// <summary>
        /// Always returns to the default view first, which clears the wizard flag and throws if no
        /// valid default was given. The page hook then runs on whichever page is active, if that
        /// page has been created.
        /// </summary>
        public void Showing()
        {
            SetDefault();
            if (TryGetActiveUserControl(out var page))
                page.Showing();
        }

        /// <summary>
        /// Only notifies an already-created active page and does not change the active view.
        /// </summary>
        public void Hiding()
        {
            if (TryGetActiveUserControl(out var page))
                page.Hiding();
        }


        /// <summary>
        /// Wraps around: with 3 views and _currentIndex 2, (2+1)%3 = 0.
        /// </summary>
        public void SlideNext()
        {
            int nextIndex = (_currentIndex + 1) % _views.Count;
            SetActiveViewByIndex(nextIndex);
        }

        public void SlidePrev()
        {
            // Adding the count keeps the dividend non-negative: with 3 views and index 0,
            // (0-1+3)%3 = 2.
            int prevIndex = (_currentIndex - 1 + _views.Count) % _views.Count;
            SetActiveViewByIndex(prevIndex);
        }

        /// <summary>
        /// Gets or sets the index of the active view.
        /// </summary>
        public int CurrentIndex
        {
            get => _currentIndex;
            // Out-of-range or unchanged values are ignored silently. Creation exceptions
            // propagate, because this bypasses SetActiveView's handler.
            set => SetActiveViewByIndex(value);
        }

        public IEnumerable<string> GetViewNames() => _views.Keys;

        /// <summary>
        /// Rebuilds the key list on each call to map _currentIndex back to a name. Returns null
        /// while no view has been activated.
        /// </summary>
        public string GetActiveView()
        {
            var keys = _views.Keys.ToList();
            return (_currentIndex >= 0 && _currentIndex < keys.Count)
                ? keys[_currentIndex]
                : null;
        }

        /// <summary>
        /// Because this only reports pages that already exist, the hooks that use it (Showing,
        /// Hiding, Reload, SetParam, HandleKeyDown) never trigger a factory.
        /// </summary>
        public bool TryGetActiveUserControl(out MultiViewPage userControl)
        {
            userControl = null;
            string activeViewName = GetActiveView();
            if (activeViewName == null) return false;
            if (!_views.TryGetValue(activeViewName, out var lazyPage)) return false; // ✅ Don't force-create
            if (!lazyPage.IsValueCreated) return false; // ✅ Not created yet
            userControl = lazyPage.Value;
            return true;
        }

        /// <summary>
        /// Marks the wizard flow, so that SetOkView follows NextPage links from the wizard view
        /// onward.
        /// </summary>
        public void StartWizard()
        {
            if (string.IsNullOrEmpty(_wizardViewName) || !_views.ContainsKey(_wizardViewName))
                throw new InvalidOperationException($"Wizard view is not set or does not exist: {_wizardViewName}.");
            _isWizardStarted = true;
            SetActiveView(_wizardViewName);
        }

        /// <summary>
        /// Sets the same wizard flag as StartWizard, so OK from the configuration view also follows
        /// NextPage links.
        /// </summary>
        public void StartConfiguration()
        {       
            if (string.IsNullOrEmpty(_configureViewName) || !_views.ContainsKey(_configureViewName))
                throw new InvalidOperationException($"Configuration view is not set or does not exist: {_configureViewName}.");
            _isWizardStarted = true;
            SetActiveView(_configureViewName);
        }

        /// <summary>
        /// Does not check the name first. An unknown name is reported by SetActiveView to the
        /// message service, and the wizard flag stays set.
        /// </summary>
        public void StartActivation()
        {
            _isWizardStarted = true;
            SetActiveView("GetStartedPage");
        }

        /// <summary>
        /// Throws directly instead of reporting, so Showing and SetOkView pass a missing default on
        /// to their callers.
        /// </summary>
        public void SetDefault()
        {
            if (string.IsNullOrEmpty(_defaultViewName) || !_views.ContainsKey(_defaultViewName))
                throw new InvalidOperationException($"Default view is not set or does not exist: {_defaultViewName}.");
            _isWizardStarted = false;
            SetActiveView(_defaultViewName);
        }

        /// <summary>
        /// The value is dropped when the active page has not been created yet.
        /// </summary>
        public void SetParam<T>(T param)
        {
            if (TryGetActiveUserControl(out var page))
            {
                page.SetParam(param);
            }
        }

        public event EventHandler<OkViewEventArgs> OkClicked;

        /// <summary>
        /// Resolves the name to its key position and catches every exception from the switch,
        /// including those from the factory, ControlCreated handlers and ViewActivated. Lazy caches
        /// a factory exception, so later switches to that name fail the same way.
        /// </summary>
        public void SetActiveView(string viewName)
        {
            try
            {
                if (string.IsNullOrEmpty(viewName) || !_views.ContainsKey(viewName))
                    throw new ArgumentException($"View '{viewName}' does not exist.", nameof(viewName));

                // Convert Keys collection to a list and find the index of the view.
                var keys = _views.Keys.ToList();
                SetActiveViewByIndex(keys.IndexOf(viewName));
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"Failed to set active view to '{viewName}'.", ex);
            }
        }

        /// <summary>
        /// Returns without effect when disposed, out of range, or already active, so re-selecting
        /// the current view never re-runs ViewActivated. Otherwise it removes the panel's page and
        /// shows the target. Controls.Clear does not dispose the removed page, and its Lazy keeps
        /// it for reuse.
        /// </summary>
        private void SetActiveViewByIndex(int index)
        {
            if (IsDisposed || Disposing) return;
            if (index < 0 || index >= _views.Count) return;
            if (index == _currentIndex) return;

            var keys = _views.Keys.ToList();
            string viewName = keys[index];

            // Hide current control if any
            if (_contentPanel.Controls.Count > 0)
            {
                _contentPanel.Controls[0].Visible = false;
            }

            // Clear and add new control
            _contentPanel.Controls.Clear();

            var control = _views[viewName].Value; // ✅ De-novo only on creation (and Lazy caches after)
            _contentPanel.Controls.Add(control);
            control.Dock = DockStyle.Fill;

            // Sizing the page to the panel's client area before PerformLayout lets it lay out its
            // children at the final size before ViewActivated runs.
            control.Size = _contentPanel.ClientSize;
            control.Visible = true;
            control.PerformLayout();

            // Set before ViewActivated, so a page that moves on from there (SetOkView) moves on
            // from itself; if creation throws, the index still names the previous view.
            _currentIndex = index;
            control.ViewActivated();
            _contentPanel.Refresh();
        }


        public void ReloadView()
        {
            if (TryGetActiveUserControl(out var page))
            {
                page.Reload();
            }
        }

        /// <summary>
        /// The event fires before any switch, so handlers receive the view being left. In the
        /// wizard flow, a missing NextPage link leaves the view unchanged. Outside it, the default
        /// view is activated.
        /// </summary>
        public void SetOkView()
        {
            OkClicked?.Invoke(this, new OkViewEventArgs(GetActiveView()));

            // If we’re in a wizard flow, follow the wizard’s defined sequence;
            // otherwise fall back to the “default” view.
            string next;
            if (_isWizardStarted)
            {
                if (_viewsNext.TryGetValue(GetActiveView(), out next) &&
                    next != null)
                {
                    SetActiveView(next);
                }
            }
            else
            {
                SetDefault();
            }
        }

        /// <summary>
        /// Follows the active view's PreviouPage link whatever the wizard flag. With no link, the
        /// view stays put.
        /// </summary>
        internal void SetCancelView()
        {
            string current = GetActiveView();
            if (_viewsPrevious.TryGetValue(current, out var previous) && previous != null)
            {
                SetActiveView(previous);
            }
        }

        /// <summary>
        /// Returns the page's own answer on whether it handled the key, or false when the active
        /// page was never created.
        /// </summary>
        public bool HandleKeyDown(int keyDown)
        {
            if (TryGetActiveUserControl(out var page))
            {
               return page.HandleKeyDown(keyDown);
            }
            return false;
        }

        /// <summary>
        /// Disposes every page that was created, including pages no longer in the panel, since
        /// removal did not dispose them. Each page's exception is swallowed so the remaining pages
        /// and the base disposal still run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // ✅ Only dispose views that were actually created
                foreach (var lazy in _views.Values)
                {
                    if (lazy.IsValueCreated)
                    {
                        try { lazy.Value.Dispose(); } catch { }
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised inside the Lazy factory, before the new page is added to the panel or activated.
        /// </summary>
        public class ControlCreatedEventArgs : EventArgs
        {
            public string ViewName { get; }
            public XtraUserControl Control { get; }

            public ControlCreatedEventArgs(string viewName, XtraUserControl control)
            {
                ViewName = viewName;
                Control = control;
            }
        }

        /// <summary>
        /// ViewName is null when no view was active.
        /// </summary>
        public class OkViewEventArgs : EventArgs
        {
            public string ViewName { get; }

            public OkViewEventArgs(string viewName)
            {
                ViewName = viewName;
            }
        }
    }
}
