// Stands in for Add-in Express's AddinExpress.MSO.ADXAddinModule: the add-in module that an Office
// host creates and drives, with the members that the two AddinModules call. The host (stubs/OfficeHost)
// calls OnConnection / OnStartupComplete / OnBeginShutdown as the host's add-in loader would.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    /// <summary>The Office hosts an add-in can run in (HostType) and supports (SupportedApps).</summary>
    [Flags]
    public enum ADXOfficeHostApp
    {
        ohaPowerPoint = 1,
        ohaVisio = 2,
        ohaPowerPointApplication = ohaPowerPoint,
        ohaVisioApplication = ohaVisio,
    }

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);
    public delegate void ADXKeyDown_EventHandler(object sender, ADXKeyDownEventArgs e);
    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);
    public delegate void ADXRibbonLoaded_EventHandler(object sender, IRibbonUI ribbon);

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error) { ADXError = error; }
        public Exception ADXError { get; }
        public bool Handled { get; set; }
    }

    public class ADXKeyDownEventArgs : EventArgs
    {
        public ADXKeyDownEventArgs(int virtualKey, int keystrokeFlags, bool shift, bool ctrl)
        {
            VirtualKey = virtualKey; KeystrokeFlags = keystrokeFlags; Shift = shift; Ctrl = ctrl;
        }
        public int VirtualKey { get; }
        public int KeystrokeFlags { get; }
        public bool Shift { get; }
        public bool Ctrl { get; }
        public bool Handled { get; set; }
    }

    public class ADXSendMessageEventArgs : EventArgs
    {
        public ADXSendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam) { Message = message; WParam = wParam; LParam = lParam; }
        public int Message { get; }
        public IntPtr WParam { get; }
        public IntPtr LParam { get; }
    }

    /// <summary>The host's ribbon, handed to OnRibbonLoaded; Invalidate asks the host to re-read every control.</summary>
    public interface IRibbonUI
    {
        void Invalidate();
    }

    public class ADXAddinModule : Component
    {
        private Control _messageWindow;

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        /// <summary>The module the host created last.</summary>
        public static ADXAddinModule CurrentInstance { get; private set; }

        /// <summary>The host's Application object, set when the host connects the add-in.</summary>
        public object HostApplication { get; private set; }

        public ADXOfficeHostApp HostType { get; private set; }

        /// <summary>The handle of the host's main window, to own the add-in's dialogs.</summary>
        public IntPtr NativeWindowHandle { get; private set; }

        public ADXOfficeHostApp SupportedApps { get; set; }

        public string AddinName { get; set; }

        public bool HandleShortcuts { get; set; }

        public bool UnmanagedHooks { get; set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXError_EventHandler OnError;
        public event ADXKeyDown_EventHandler OnKeyDown;
        public event ADXSendMessage_EventHandler OnSendMessage;
        public event ADXRibbonLoaded_EventHandler OnRibbonLoaded;

        /// <summary>Raised when a task pane instance is created, so that the host can place it in its window.</summary>
        public event EventHandler<AddinExpress.PP.ADXTaskPaneCreatedEventArgs> TaskPaneCreated;

        public virtual IContainer GetContainer()
        {
            return null;
        }

        /// <summary>Removes controls that the add-in installed in the host; the ribbon goes with the module.</summary>
        public virtual void UninstallControls()
        {
        }

        /// <summary>Writes the keys under which PowerPoint and Visio find a COM add-in for the current user.</summary>
        public static void ADXRegister(Type t)
        {
            var progId = t.GetCustomAttribute<ProgIdAttribute>()?.Value ?? t.FullName;
            foreach (var app in new[] { "PowerPoint", "Visio" })
            {
                using (var key = Registry.CurrentUser.CreateSubKey($@"Software\Microsoft\Office\{app}\Addins\{progId}"))
                {
                    key.SetValue("FriendlyName", progId);
                    key.SetValue("LoadBehavior", 3);
                    key.SetValue("Manifest", t.Assembly.Location);
                }
            }
        }

        public static void ADXUnregister(Type t)
        {
            var progId = t.GetCustomAttribute<ProgIdAttribute>()?.Value ?? t.FullName;
            foreach (var app in new[] { "PowerPoint", "Visio" })
                Registry.CurrentUser.DeleteSubKeyTree($@"Software\Microsoft\Office\{app}\Addins\{progId}", false);
        }

        /// <summary>What the host calls when it loads the add-in: the application is handed over, the
        /// app-events components are connected to it and AddinInitialize is raised.</summary>
        public void OnConnection(object application, ADXOfficeHostApp hostType, IntPtr hostWindowHandle)
        {
            HostApplication = application;
            HostType = hostType;
            NativeWindowHandle = hostWindowHandle;
            _messageWindow = new Control();
            _messageWindow.CreateControl();
            foreach (var events in Components.OfType<ADXAppEventsBase>().Where(c => c.Host == hostType))
                events.Connect(application);
            Raise(AddinInitialize);
        }

        public void OnStartupComplete()
        {
            Raise(AddinStartupComplete);
        }

        public void OnBeginShutdown()
        {
            Raise(AddinBeginShutdown);
        }

        /// <summary>The host's ribbon has been built from the module's ribbon tabs.</summary>
        public void RibbonLoaded(IRibbonUI ribbon)
        {
            Run(() => OnRibbonLoaded?.Invoke(this, ribbon));
        }

        /// <summary>A key went down in the host window; returns true when the add-in handled it.</summary>
        public bool KeyDown(int virtualKey, int keystrokeFlags, bool shift, bool ctrl)
        {
            if (!HandleShortcuts || OnKeyDown == null)
                return false;
            var e = new ADXKeyDownEventArgs(virtualKey, keystrokeFlags, shift, ctrl);
            Run(() => OnKeyDown(this, e));
            return e.Handled;
        }

        /// <summary>Queues a message to the add-in's own window; OnSendMessage receives it on the UI thread.</summary>
        public void PostMessage(int message, IntPtr wParam, IntPtr lParam)
        {
            _messageWindow.BeginInvoke(new Action(() => Run(() => OnSendMessage?.Invoke(this, new ADXSendMessageEventArgs(message, wParam, lParam)))));
        }

        /// <summary>The components in the module's container: ribbon tabs, app events, task pane managers.</summary>
        public System.Collections.Generic.IEnumerable<IComponent> Components =>
            GetContainer()?.Components.Cast<IComponent>() ?? Enumerable.Empty<IComponent>();

        internal void TaskPaneInstanceCreated(AddinExpress.PP.ADXTaskPaneCreatedEventArgs e)
        {
            TaskPaneCreated?.Invoke(this, e);
        }

        private void Raise(ADXEvents_EventHandler handler)
        {
            Run(() => handler?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>Runs an add-in handler; an exception goes to OnError and is thrown on when OnError does not handle it.</summary>
        internal void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                var e = new ADXErrorEventArgs(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
                OnError?.Invoke(e);
                if (!e.Handled)
                    throw;
            }
        }

        /// <summary>Runs a component's handler through the current module's error handling.</summary>
        internal static void RunHandler(Action action)
        {
            var module = CurrentInstance;
            if (module == null)
                action();
            else
                module.Run(action);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _messageWindow?.Dispose();
            base.Dispose(disposing);
        }
    }
}
