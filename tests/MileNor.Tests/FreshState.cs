using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using MileNor.Core;
using Xunit.Sdk;

[assembly: MileNor.Tests.FreshState]

namespace MileNor.Tests
{
    /// <summary>
    /// Each test starts as in a new process: the whole run is one process, and an add-in started by an earlier
    /// test leaves static state behind (ServiceRegistry's services, which a host's shutdown mutes and disposes,
    /// their owners bound to its forms and thread; its panes and host windows, still open forms; its servers' ports).
    /// Before each test the forms still open are closed and ServiceRegistry is emptied, so the next start
    /// (the add-in's own, or Registry.Start) registers and initializes afresh, and the Dev hosts move to free ports. Every test runs on the runner's thread.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class FreshStateAttribute : BeforeAfterTestAttribute
    {
        private static readonly Type RegistryType = typeof(ServiceRegistry);

        public override void Before(MethodInfo methodUnderTest)
        {
            // Mono's WinForms context posts every continuation through one control, made on the thread that
            // first creates a control: that must be the tests' own thread, not a test's STA thread that ends.
            RuntimeHelpers.RunClassConstructor(typeof(WindowsFormsSynchronizationContext).TypeHandle);
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            // The earlier add-in's services are disposed as its host's shutdown does (its edit watcher stops).
            ServiceRegistry.BeginShutdown();
            ((IDictionary)Field("_services").GetValue(null)).Clear();
            Field("_initialized").SetValue(null, false);
            LocalPort.DevHosts();
            // The library items resolve the Office service once a process: here it is the one of the add-in now started.
            typeof(MileNor.Playbook.Core.LibraryItems.LocalLibraryItem).GetField("_officeAppService", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new Current<MileNor.Core.Interfaces.IOfficeApplicationService>().GetTransparentProxy());
            // The Playbook add-in keeps its settings beside its assembly: each start begins from the defaults, as a new install.
            foreach (var file in System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(typeof(MileNor.Core.Models.AddInSettings).Assembly.Location), "settings.*.json*"))
                System.IO.File.Delete(file);
        }

        /// <summary>Calls on T go to the T registered when they are made.</summary>
        private sealed class Current<T> : System.Runtime.Remoting.Proxies.RealProxy where T : class
        {
            public Current() : base(typeof(T)) { }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage message)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)message;
                var args = call.Args;
                try
                {
                    var result = call.MethodBase.Invoke(ServiceRegistry.Get<T>(), args);
                    return new System.Runtime.Remoting.Messaging.ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException ex)
                {
                    return new System.Runtime.Remoting.Messaging.ReturnMessage(ex.InnerException, call);
                }
            }
        }

        private static FieldInfo Field(string name) => RegistryType.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
    }
}
