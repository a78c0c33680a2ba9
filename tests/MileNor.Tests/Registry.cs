using System;
using System.IO;
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Services;
using MileNor.PlayEditor.Services;

namespace MileNor.Tests
{
    /// <summary>
    /// ServiceRegistry as the add-ins' Startup fills it before Initialize (the host environment and the
    /// configuration service), once per test run, then the given settings as the settings service's
    /// Default: ServiceRegistry is static, so a test that reads a setting registers its own.
    /// </summary>
    internal static class Registry
    {
        public static void Start(IAddInSettings settings)
        {
            // Registered each time: an add-in started earlier in the run registers its own.
            ServiceRegistry.Add<IConfigurationService>(new PlayEditorConfigurationService());
            if (!ServiceRegistry.IsInitialized)
            {
                var environment = Type.GetType("MileNor.Playbook.Addin.AddInEnvironment, 003_MileNorCore", true);
                ServiceRegistry.Add((IAddInEnvironment)Activator.CreateInstance(environment,
                    new Microsoft.Office.Interop.PowerPoint.Application(), "Test", "1.0", Path.GetTempPath()));
                ServiceRegistry.Initialize(settings);
            }
            ServiceRegistry.Add<ISettingsService>(new SettingsService(settings));
        }
    }
}
