// Stands in for Add-in Express's PowerPoint task panes (AddinExpress.PP.ADXPowerPointTaskPanesManager,
// ADXPowerPointTaskPanesCollectionItem, ADXPowerPointTaskPane): the manager's items name the pane
// classes of the add-in, create one pane (a Form) for the host window, hand it to the host to place, and
// raise ADXBeforeTaskPaneShow each time the pane is about to show, where the add-in may keep it hidden.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.PP
{
    public enum ADXPowerPointTaskPanePosition
    {
        LEFT = 2,
        RIGHT = 3,
        FLOATING = 6,
    }

    public enum ADXPowerPointVisualStyle
    {
        DEFAULT = 0,
    }

    public delegate void ADXBeforeTaskPaneShowEventHandler(object sender, ADXBeforeTaskPaneShowEventArgs e);

    public class ADXBeforeTaskPaneShowEventArgs : EventArgs
    {
    }

    /// <summary>A pane instance that the host is to place in its window.</summary>
    public class ADXTaskPaneCreatedEventArgs : EventArgs
    {
        public ADXTaskPaneCreatedEventArgs(ADXPowerPointTaskPane taskPane, ADXPowerPointTaskPanePosition position)
        {
            TaskPane = taskPane; Position = position;
        }
        public ADXPowerPointTaskPane TaskPane { get; }
        public ADXPowerPointTaskPanePosition Position { get; }
    }

    public class ADXPowerPointTaskPane : Form
    {
        private bool _showing;

        public event ADXBeforeTaskPaneShowEventHandler ADXBeforeTaskPaneShow;

        /// <summary>The host's document window the pane belongs to.</summary>
        public object WindowObj { get; internal set; }

        /// <summary>Each show raises ADXBeforeTaskPaneShow as the pane comes up; a pane that the handler hides
        /// again goes straight back down. A pane no manager created (a plain form in a Visio add-on window) gets no event.</summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            if (!value || _showing || WindowObj == null)
                return;
            _showing = true;
            try
            {
                ADXAddinModule.RunHandler(() => ADXBeforeTaskPaneShow?.Invoke(this, new ADXBeforeTaskPaneShowEventArgs()));
            }
            finally
            {
                _showing = false;
            }
        }
    }

    public class ADXPowerPointTaskPanesCollection : Collection<ADXPowerPointTaskPanesCollectionItem>
    {
        private readonly ADXPowerPointTaskPanesManager _manager;
        internal ADXPowerPointTaskPanesCollection(ADXPowerPointTaskPanesManager manager) { _manager = manager; }
        protected override void InsertItem(int index, ADXPowerPointTaskPanesCollectionItem item)
        {
            item.Manager = _manager;
            base.InsertItem(index, item);
        }
    }

    public class ADXPowerPointTaskPanesManager : Component
    {
        public ADXPowerPointTaskPanesManager() : this(null) { }
        public ADXPowerPointTaskPanesManager(IContainer container)
        {
            container?.Add(this);
            Items = new ADXPowerPointTaskPanesCollection(this);
        }

        public ADXPowerPointTaskPanesCollection Items { get; }
        public ADXPowerPointVisualStyle VisualStyle { get; set; }
        internal ADXAddinModule Owner { get; private set; }

        /// <summary>The host's active document window, whose panes the items create and return.</summary>
        internal object ActiveWindow { get; private set; }

        public void SetOwner(ADXAddinModule owner)
        {
            Owner = owner;
        }

        /// <summary>A host document window is open and active: in PowerPoint each enabled item gets its pane for it,
        /// as the host shows a window's panes. Returns the errors of the items whose pane could not be created.</summary>
        public List<Exception> WindowOpened(object window)
        {
            ActiveWindow = window;
            var errors = new List<Exception>();
            if (Owner?.HostType != ADXOfficeHostApp.ohaPowerPoint)
                return errors;
            foreach (var item in Items.Where(i => i.Enabled))
            {
                try
                {
                    ADXAddinModule.RunHandler(() => item.CreateTaskPaneInstance());
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                }
            }
            return errors;
        }
    }

    public class ADXPowerPointTaskPanesCollectionItem : Component
    {
        public ADXPowerPointTaskPanesCollectionItem() : this(null) { }
        public ADXPowerPointTaskPanesCollectionItem(IContainer container)
        {
            container?.Add(this);
        }

        internal ADXPowerPointTaskPanesManager Manager { get; set; }

        public string TaskPaneClassName { get; set; }
        public ADXPowerPointTaskPanePosition Position { get; set; }
        public bool Enabled { get; set; } = true;
        public bool IsHiddenStateAllowed { get; set; } = true;
        public bool IsMinimizedStateAllowed { get; set; } = true;
        public bool UseOfficeThemeForBackground { get; set; } = true;

        /// <summary>One instance per host document window.</summary>
        public List<ADXPowerPointTaskPane> TaskPaneInstances { get; } = new List<ADXPowerPointTaskPane>();

        /// <summary>The pane of the active host window, or null while none is created.</summary>
        public ADXPowerPointTaskPane TaskPaneInstance
        {
            get
            {
                TaskPaneInstances.RemoveAll(p => p.IsDisposed);
                return TaskPaneInstances.FirstOrDefault(p => p.WindowObj == Manager?.ActiveWindow);
            }
        }

        /// <summary>Creates the pane of the active host window from TaskPaneClassName (a type of the add-in's assembly),
        /// hands it to the host and shows it; returns the existing pane when there is one.</summary>
        public ADXPowerPointTaskPane CreateTaskPaneInstance()
        {
            var pane = TaskPaneInstance;
            if (pane != null)
                return pane;
            var owner = Manager?.Owner ?? throw new InvalidOperationException("The task panes manager has no owner module.");
            var type = owner.GetType().Assembly.GetType(TaskPaneClassName, true);
            pane = (ADXPowerPointTaskPane)Activator.CreateInstance(type);
            pane.WindowObj = Manager.ActiveWindow;
            TaskPaneInstances.Add(pane);
            owner.TaskPaneInstanceCreated(new ADXTaskPaneCreatedEventArgs(pane, Position));
            pane.Visible = true;
            return pane;
        }
    }
}
