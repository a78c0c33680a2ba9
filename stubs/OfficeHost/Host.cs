// Host example (stands in for PowerPoint or Visio starting an add-in): creates the add-in's module, hands
// it the application and raises its start events as the host does, opens the document and the window,
// and fires ribbon controls as a click would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AddinExpress.Extensions;
using AddinExpress.Loader;
using AddinExpress.MSO;
using AddinExpress.PP;

namespace OfficeHost
{
    public class Host
    {
        private Host(HostApp app, ADXAddinModule module)
        {
            App = app;
            Module = module;
            Window = new HostWindow(this);
        }

        public HostApp App { get; }

        /// <summary>The add-in's module, or null when the host runs without an add-in.</summary>
        public ADXAddinModule Module { get; }

        public HostWindow Window { get; }

        /// <summary>Errors the add-in raised while the host started it or created its panes.</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        public static Host Start(HostApp app, string addinPath)
        {
            return Start(app, addinPath == null ? null : ADXLoader.CreateModule(addinPath));
        }

        public static Host Start(HostApp app, Type moduleType)
        {
            return Start(app, ADXLoader.CreateModule(moduleType));
        }

        /// <summary>The host's start: the add-in is connected and told that start-up is complete, its ribbon is
        /// built, then the new document's window opens and shows, and the add-in's enabled panes are created for it.</summary>
        public static Host Start(HostApp app, ADXAddinModule module)
        {
            if (module != null && (module.SupportedApps & app.HostType) == 0)
                throw new InvalidOperationException($"The add-in {module.AddinName} does not support {app.Name}.");
            var host = new Host(app, module);
            // The application's window is the host's: what the add-in owns by the application's handle opens over it.
            if (app.Application is Microsoft.Office.Interop.PowerPoint.Application powerPoint) powerPoint.HWND = (int)host.Window.Handle;
            if (app.Application is Microsoft.Office.Interop.Visio.Application visio) { visio.WindowHandle32 = (int)host.Window.Handle; visio.AddonWindowOpening = host.Window.OpenAddonWindow; }
            if (module != null)
            {
                module.TaskPaneCreated += (s, e) => host.Window.PlaceTaskPane(e.TaskPane, e.Position);
                host.Try(() => module.OnConnection(app.Application, app.HostType, host.Window.Handle));
                host.Try(module.OnStartupComplete);
                host.Window.BuildRibbon(host.Tabs);
                host.Try(() => module.RibbonLoaded(host.Window));
            }
            host.Try(app.NewDocument);
            host.Window.Show();
            if (module != null)
                foreach (var manager in module.Components.OfType<ADXPowerPointTaskPanesManager>())
                    host.Errors.AddRange(manager.WindowOpened(app.ActiveWindow));
            host.Window.ShowDocument();
            return host;
        }

        /// <summary>The add-in's ribbon tabs that appear in this host's ribbon.</summary>
        public IEnumerable<ADXRibbonTab> Tabs =>
            Module?.Components.OfType<ADXRibbonTab>().Where(t => (t.Ribbons & App.Ribbon) != 0) ?? Enumerable.Empty<ADXRibbonTab>();

        /// <summary>Fires a ribbon control as the user would: "id" or "field" clicks it, "id=value" types the value
        /// into an edit or combo box or picks the gallery item with that index or caption. A hidden or disabled
        /// control (or one in a hidden or disabled tab, group or menu) cannot be clicked.</summary>
        public void Click(string target)
        {
            var parts = target.Split(new[] { '=' }, 2);
            var name = parts[0];
            var value = parts.Length > 1 ? parts[1] : null;
            var path = FindPath(name) ?? throw new ArgumentException($"No ribbon control with the id or field name '{name}'.");
            var blocked = path.FirstOrDefault(c => !c.Visible || !c.Enabled);
            if (blocked != null)
                throw new InvalidOperationException($"'{name}' cannot be clicked: '{blocked.Caption ?? blocked.Id}' is {(blocked.Visible ? "disabled" : "hidden")}.");
            switch (path.Last())
            {
                case ADXRibbonButton button: button.Click(); break;
                case ADXRibbonSplitButton splitButton: splitButton.Click(); break;
                case ADXRibbonCheckBox checkBox: checkBox.Click(); break;
                case ADXRibbonDialogBoxLauncher launcher: launcher.Click(); break;
                case ADXRibbonMenu menu: menu.Opening(); break;
                case ADXRibbonEditBox editBox: editBox.Change(value ?? ""); break;
                case ADXRibbonComboBox comboBox: comboBox.Change(value ?? ""); break;
                case ADXRibbonGallery gallery:
                    var index = int.TryParse(value, out var i) ? i : gallery.Items.IndexOf(gallery.Items.FirstOrDefault(item => item.Caption == value));
                    if (index < 0 || index >= gallery.Items.Count)
                        throw new ArgumentException($"The gallery '{name}' has no item '{value}'.");
                    gallery.Select(index);
                    break;
                default:
                    throw new InvalidOperationException($"'{name}' is not a control that can be clicked.");
            }
            Window.ShowDocument();
        }

        /// <summary>The slides or pages of the active document and their shapes, as text.</summary>
        public string Dump()
        {
            return string.Join(Environment.NewLine, App.Describe().Select(line => line.TrimEnd('\t')));
        }

        public void Shutdown()
        {
            if (Module != null)
                Try(Module.OnBeginShutdown);
        }

        /// <summary>The control with the id (or in the module's field of that name) and the tab, group and menus above it.</summary>
        private List<IADXRibbonComponent> FindPath(string name)
        {
            var field = Module?.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(Module) as IADXRibbonComponent;
            foreach (var tab in Tabs)
            {
                var path = tab.PathTo(c => c.Id == name || c == field);
                if (path != null)
                    return path;
            }
            return null;
        }

        private void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Errors.Add(ex);
            }
        }
    }
}
