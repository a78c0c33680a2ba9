// Stands in for Add-in Express's application-events components (AddinExpress.MSO.ADXPowerPointAppEvents,
// ADXVisioAppEvents): each connects to the host Application's events of the same name and raises its own
// event with the host's object when the host fires them.
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace AddinExpress.MSO
{
    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);
    public delegate void ADXHostWindow_EventHandler(object sender, object hostObj, object window);
    public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);

    public class ADXHostBeforeActionEventArgs : EventArgs
    {
        public ADXHostBeforeActionEventArgs(object hostObject) { HostObject = hostObject; }
        public object HostObject { get; }
    }

    public abstract class ADXAppEventsBase : Component
    {
        protected ADXAppEventsBase(IContainer container)
        {
            container?.Add(this);
        }

        internal abstract ADXOfficeHostApp Host { get; }

        /// <summary>Subscribes to each event of the application that has the name of one of this component's events
        /// (as a host's event sink is connected by name); the application's arguments are handed on.</summary>
        internal void Connect(object application)
        {
            var forward = typeof(ADXAppEventsBase).GetMethod(nameof(Forward), BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var mine in GetType().GetEvents())
            {
                var theirs = FindEvent(application.GetType(), mine.Name);
                if (theirs == null)
                    continue;
                var parameters = theirs.EventHandlerType.GetMethod("Invoke").GetParameters()
                    .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                var call = Expression.Call(Expression.Constant(this), forward, Expression.Constant(mine.Name),
                    Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
                theirs.AddEventHandler(application, Expression.Lambda(theirs.EventHandlerType, call, parameters).Compile());
            }
        }

        private static EventInfo FindEvent(Type type, string name)
        {
            return type.GetEvent(name) ?? type.GetInterfaces().Select(i => i.GetEvent(name)).FirstOrDefault(e => e != null);
        }

        private void Forward(string name, object[] args)
        {
            // Only events kept in a field of their own name are raised. Handler types other than
            // these three are ignored, and missing host arguments arrive as null.
            var handler = (Delegate)GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(this);
            object Arg(int i) => i < args.Length ? args[i] : null;
            switch (handler)
            {
                case ADXHostActiveObject_EventHandler h:
                    ADXAddinModule.RunHandler(() => h(this, Arg(0)));
                    break;
                case ADXHostWindow_EventHandler h:
                    ADXAddinModule.RunHandler(() => h(this, Arg(0), Arg(1)));
                    break;
                case ADXHostBeforeAction_EventHandler h:
                    ADXAddinModule.RunHandler(() => h(this, new ADXHostBeforeActionEventArgs(Arg(0))));
                    break;
            }
        }
    }

    public class ADXPowerPointAppEvents : ADXAppEventsBase
    {
        public ADXPowerPointAppEvents() : this(null) { }
        public ADXPowerPointAppEvents(IContainer container) : base(container) { }

        internal override ADXOfficeHostApp Host => ADXOfficeHostApp.ohaPowerPoint;

        public event ADXHostActiveObject_EventHandler WindowSelectionChange;
        public event ADXHostActiveObject_EventHandler PresentationClose;
        public event ADXHostActiveObject_EventHandler PresentationOpen;
        public event ADXHostActiveObject_EventHandler NewPresentation;
        public event ADXHostActiveObject_EventHandler SlideSelectionChanged;
        public event ADXHostWindow_EventHandler WindowActivate;
        public event ADXHostBeforeAction_EventHandler PresentationBeforeSave;
    }

    public class ADXVisioAppEvents : ADXAppEventsBase
    {
        public ADXVisioAppEvents() : this(null) { }
        public ADXVisioAppEvents(IContainer container) : base(container) { }

        internal override ADXOfficeHostApp Host => ADXOfficeHostApp.ohaVisio;

        public event ADXHostActiveObject_EventHandler WindowOpened;
        public event ADXHostActiveObject_EventHandler WindowActivated;
        public event ADXHostActiveObject_EventHandler WindowTurnedToPage;
        public event ADXHostActiveObject_EventHandler BeforeWindowClosed;
        public event ADXHostActiveObject_EventHandler SelectionChanged;
        public event ADXHostActiveObject_EventHandler ViewChanged;
        public event ADXHostActiveObject_EventHandler DocumentOpened;
        public event ADXHostActiveObject_EventHandler DocumentCreated;
        public event ADXHostActiveObject_EventHandler BeforeDocumentClose;
        public event ADXHostActiveObject_EventHandler BeforeDocumentSave;
    }
}
