using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace MileNor.Tests.Older
{
    /// <summary>
    /// What the older add-in's job tests share: the settings that point its hosts at the server stand-in, and the
    /// messages and dialogs that its jobs show, answered as a user would (recorded, then closed).
    /// </summary>
    internal static class OlderJobs
    {
        private sealed class Settings : AddInSettings
        {
            public override void Save() { }
            protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets() => new Dictionary<string, List<JALRITECColumnSet>>();
            public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) { }
            protected override bool IsConfigured => true;
        }

        /// <summary>The stand-in's windows have no handle that WinForms knows, so the add-in's messages are owned by a form of the test.</summary>
        private sealed class OwnerProxy : RealProxy
        {
            private readonly object target;
            private readonly Form owner;
            public OwnerProxy(object target, Form owner) : base(typeof(PPT._Application)) { this.target = target; this.owner = owner; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var result = call.MethodName == "get_HWND" ? (int)owner.Handle : ((MethodInfo)call.MethodBase).Invoke(target, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static readonly Form owner = new Form();

        /// <summary>Registers settings with the given hosts on Dev and gives the message handler the application.</summary>
        public static void Start(PPT._Application app, params string[] devHosts)
        {
            Registry.Start(new Settings { HostEnvironments = devHosts.ToDictionary(h => h, h => "dev") });
            MessageHandler.PowerPointApp = (PPT._Application)new OwnerProxy(app, owner).GetTransparentProxy();
        }

        /// <summary>Runs the job, recording the text of each modal form or message it shows, and closing it.</summary>
        public static List<string> Run(Action job)
        {
            var shown = new List<string>();
            void OnIdle(object sender, EventArgs e)
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    shown.Add(Texts(form));
                    form.Close();
                }
            }
            Application.Idle += OnIdle;
            try { job(); }
            finally { Application.Idle -= OnIdle; }
            return shown;
        }

        // Mono's message box draws its text: it stands in a field of its own.
        private static string Texts(Control control) =>
            string.Join(" ", new[] { control.Text, control.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(control) as string }.Concat(control.Controls.Cast<Control>().Select(Texts)).Where(t => !string.IsNullOrWhiteSpace(t)));
    }
}
